/*
 * Loads a picture, runs it through the current frame style and shows the framed result in a
 * scrolling panel, then saves it as a JPEG, prints it or mails it. A style is a SimpleAction
 * wrapping a Framer; styleList maps style names to actions, is stored as a SOAP file and is
 * mirrored as menu items after the namedStyleItems separator. Per-region override colors sit in
 * overrideColors and are swapped into the framer only while a render runs, then swapped back out.
 * Most actions first check the active flag, which ConfirmRegistration resets after saving,
 * printing and mailing. A single undo snapshot and a single redo snapshot hold the framer, the
 * colors and the checked style.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DigitalPhotoUtilities;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;

namespace PhotoFramer {
   public partial class PhotoFramer : System.Windows.Forms.Form, DigitalPhotoUtilities.IDPUContext {

      /// <summary>
      /// Show command passed to ShowWindowAsync when an already running instance is brought
      /// forward.
      /// </summary>
      private const int WS_SHOWNORMAL=1;

      /// <summary>
      /// Framer of the selected style; activateStyle, selectStyleFromMenuItem and undo replace it.
      /// </summary>
      private DigitalPhotoUtilities.Framer framer;
      private DigitalPhotoUtilities.Mailer mailer;
      private string setupFileName;
      /// <summary>
      /// Bitmap on display: right after loading it is the loaded picture itself, and after each
      /// RunAction it is the framed render.
      /// </summary>
      private System.Drawing.Bitmap image;
      /// <summary>
      /// Unframed picture as loaded or rotated; every render and every sized save, print or mail
      /// starts from it.
      /// </summary>
      private System.Drawing.Image sourceImage;
      /// <summary>
      /// Downsampled copy of sourceImage used by the last RunAction; pictureBox_Click passes it to
      /// GetRegion so regions match what was rendered.
      /// </summary>
      private System.Drawing.Bitmap resizedImage;
      /// <summary>
      /// Action of the selected style; the same object is stored as the value in styleList.
      /// </summary>
      private SimpleAction action;
      private SimpleAction mailerAction;
      /// <summary>
      /// Style name to SimpleAction; loadStyleList replaces it and saveStyleList writes it back.
      /// </summary>
      private System.Collections.Hashtable styleList;
      /// <summary>
      /// Display zoom factor; -1 means fit to window, and any other value is multiplied by
      /// printScale in scaleImage.
      /// </summary>
      private float zoom;
      /// <summary>
      /// Target print size; a negative width means the page margin bounds are used instead.
      /// </summary>
      public System.Drawing.Size PrintSize;
      /// <summary>
      /// Extra display factor in scaleImage; calculateSizingFactor resets it to 1 when downsampling
      /// is on.
      /// </summary>
      private float printScale;
      public bool AdjustPrintAspectRatio;
      public bool CenterPrint;
      private string sourceFile;
      /// <summary>
      /// Gate for rendering, loading, saving and style file actions; assigned from
      /// ConfirmRegistration.
      /// </summary>
      private bool active;
      /// <summary>
      /// Color picked with the eyedropper or dialog; Transparent means none, and writing it into a
      /// region lets the style's own color show again.
      /// </summary>
      private System.Drawing.Color currentColor;
      /// <summary>
      /// numColorSchemeColors colors sampled from the picture, brightest first, as filled by
      /// calcColorScheme.
      /// </summary>
      private System.Drawing.Color[] colorScheme;
      /// <summary>
      /// Override for each framer color index: 0 inner matte, 1 outer matte, 2 frame, 3 wall,
      /// matching the status bar swatches. A null or Transparent entry leaves the style's color in
      /// place.
      /// </summary>
      private System.Collections.ArrayList overrideColors;
      private System.Windows.Forms.Cursor eyedropper;
      private System.Windows.Forms.Cursor paintbucket;
      /// <summary>
      /// Area of the picture box that shows the photo itself, in picture box coordinates; MouseMove
      /// uses it to choose the cursor.
      /// </summary>
      private System.Drawing.Rectangle imageRect;
      /// <summary>
      /// JPEG quality from 0 to 100 used by saveImage; restoreRegistrySizeMode defaults it to 80.
      /// </summary>
      public int SaveQuality;
      public int EmailQuality;
      public bool querySaveSize;
      public bool queryEmailSize;
      public bool queryPrintSize;
      public bool Downsample;
      /// <summary>
      /// Set by every render and cleared by loading, closing and saving; checkDirtyBit offers a
      /// save while it is set.
      /// </summary>
      private bool saveDirty;
      /// <summary>
      /// One level each; see restoreState for how the two trade places.
      /// </summary>
      private UndoState undoState,redoState;
      private System.Random rand;
      /// <summary>
      /// Text appended to the source file's base name when the save dialog proposes a name.
      /// </summary>
      private string fileNameTag;
      private System.Drawing.Printing.PrintDocument prnDoc;
      private System.Windows.Forms.MainMenu mainMenu1;
      private System.Windows.Forms.MenuItem openItem;
      private System.Windows.Forms.MenuItem menuItem6;
      private System.Windows.Forms.MenuItem exitItem;
      private System.Windows.Forms.MenuItem cutItem;
      private System.Windows.Forms.MenuItem copyItem;
      private System.Windows.Forms.MenuItem pasteItem;
      private System.Windows.Forms.PictureBox pictureBox;
      private System.Windows.Forms.OpenFileDialog openFileDialog1;
      private System.Windows.Forms.Panel panel;
      private System.ComponentModel.Container components;
      private System.Windows.Forms.MenuItem frameMenu;
      private System.Windows.Forms.MenuItem autoFitItem;
      private System.Windows.Forms.MenuItem percent100Item;
      private System.Windows.Forms.MenuItem zoomInItem;
      private System.Windows.Forms.MenuItem zoomOutItem;
      private System.Windows.Forms.MenuItem saveItem;
      private System.Windows.Forms.MenuItem aboutMenuItem;
      private System.Windows.Forms.MenuItem menuItem16;
      private System.Windows.Forms.MenuItem menuItem13;
      private System.Windows.Forms.MenuItem percent50Item;
      private System.Windows.Forms.MenuItem percent25Item;
      private System.Windows.Forms.MenuItem percent200Item;
      private System.Windows.Forms.MenuItem aboutItem;
      private System.Windows.Forms.MenuItem versionInfoItem;
      private System.Windows.Forms.MenuItem colorsItem;
      private System.Windows.Forms.MenuItem exportStyleItem;
      private System.Windows.Forms.MenuItem importStyleItem;
      private System.Windows.Forms.StatusBar statusBar;
      private System.Windows.Forms.StatusBarPanel colorSwatch;
      private System.Windows.Forms.StatusBarPanel statusBox;
      private System.Windows.Forms.StatusBarPanel statusBarPanel1;
      private System.Windows.Forms.StatusBarPanel statusBarPanel2;
      private System.Windows.Forms.StatusBarPanel statusBarPanel3;
      private System.Windows.Forms.StatusBarPanel swatchGreen;
      private System.Windows.Forms.StatusBarPanel statusBarPanel4;
      private System.Windows.Forms.StatusBarPanel swatchBlue;
      private System.Windows.Forms.StatusBarPanel swatchRed;
      private System.Windows.Forms.MenuItem manageStylesItem;
      private System.Windows.Forms.MenuItem namedStyleItems;
      private System.Windows.Forms.MenuItem styleColorItem;
      private System.Windows.Forms.MenuItem saveAllStylesItem;
      private System.Windows.Forms.MenuItem loadAllStylesMenu;
      private System.Windows.Forms.MenuItem menuItem11;
      private System.Windows.Forms.StatusBarPanel statusBarPanel6;
      private System.Windows.Forms.StatusBarPanel statusBarPanel7;
      private System.Windows.Forms.StatusBarPanel innerMatteSwatch;
      private System.Windows.Forms.StatusBarPanel statusBarPanel5;
      private System.Windows.Forms.StatusBarPanel outerMatteSwatch;
      private System.Windows.Forms.StatusBarPanel statusBarPanel8;
      private System.Windows.Forms.StatusBarPanel frameSwatch;
      private System.Windows.Forms.StatusBarPanel statusBarPanel9;
      private System.Windows.Forms.StatusBarPanel wallSwatch;
      private System.Windows.Forms.MenuItem newStyleItem;
      private System.Windows.Forms.MenuItem renameStyleItem;
      private System.Windows.Forms.MenuItem editStyleItem;
      private System.Windows.Forms.MenuItem deleteStyleItem;
      private System.Windows.Forms.MenuItem customColorItem;
      private System.Windows.Forms.MenuItem viewItem;
      private System.Windows.Forms.MenuItem optionItem;
      private System.Windows.Forms.MenuItem checkNewVersionItem;
      private System.Windows.Forms.MenuItem menuItem5;
      private System.Windows.Forms.MenuItem printItem;
      private System.Windows.Forms.MenuItem emailItem;
      private System.Windows.Forms.MenuItem menuItem12;
      private System.Windows.Forms.MenuItem undoItem;
      private System.Windows.Forms.MenuItem closeItem;
      private System.Windows.Forms.MenuItem editMenuItem;
      private System.Windows.Forms.MenuItem rotateMenuItem;
      private System.Windows.Forms.MenuItem rotateRightItem;
      private System.Windows.Forms.MenuItem rotateLeftItem;
      private System.Windows.Forms.MenuItem openNextItem;
      private System.Windows.Forms.MenuItem openPreviousItem;
      private System.Windows.Forms.MenuItem fileMenuItem;
      private System.Windows.Forms.MenuItem suggestColorsItem;
      private System.Windows.Forms.MenuItem moreColorsItem;
      private System.Windows.Forms.MenuItem RegInfoItem;
      private System.Windows.Forms.MenuItem helpItem;
      private System.Windows.Forms.MenuItem menuBugReport;
      private System.Windows.Forms.MenuItem duplicateStyleItem;
      private System.Windows.Forms.MenuItem pictureColorsItem;
      /// <summary>
      /// Font used to measure and draw the owner-drawn suggested color items.
      /// </summary>
      private System.Drawing.Font menuFont;
      private System.Drawing.Size menuSwatchSize;
      /// <summary>
      /// Extensions compared against a lowercased Path.GetExtension result, so each entry must be
      /// lowercase and include the leading dot.
      /// </summary>
      private string[] supportedTypes;
      /// <summary>
      /// Click handler attached to every style menu item that stuffStyleMenu adds.
      /// </summary>
      private System.EventHandler menuHandler;
      /// <summary>
      /// Index within frameMenu.MenuItems of the checked style, not a position among styles; it can
      /// go stale when the menu is rebuilt.
      /// </summary>
      private int checkedMenuItem;

      /// <summary>
      /// Win32 imports; the handles come back as int, and ShowWindowAsync and the IntPtr overload
      /// of SetForegroundWindow are used to raise another instance.
      /// </summary>
      [DllImport("user32.dll")]
      public static extern int LoadCursorFromFile(string FileName); 
      [DllImport("User32")]
      private static extern int FindWindow(string lpClassName, string lpWindowName);
      [DllImport("User32")] 
      private static  extern bool SetForegroundWindow(int hwnd);
      [DllImport("User32.dll")]
      private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
      [DllImport("User32.dll")]
      private static extern bool SetForegroundWindow(IntPtr hWnd);

      /// <summary>
      /// The stored value is the tick count of the next time a check is due, so a check runs only
      /// once that time has passed and the update mode is "automatic". A missing or unreadable
      /// value of either key lands in the catch, which treats the check as due right now.
      /// </summary>
      private void CheckVersion() { 
         //check the registry for a last version check time
         DateTime versionCheckDate;
         bool checkForUpdate=false;
         try {
            versionCheckDate=new DateTime(Int64.Parse(Application.UserAppDataRegistry.GetValue(PhotoFramerInstaller.VersionCheckKey).ToString()));
            if(Application.UserAppDataRegistry.GetValue(PhotoFramerInstaller.OnlineUpdateKey).ToString()=="automatic") {
               checkForUpdate=true;
            }
         } catch {
            versionCheckDate=DateTime.Now;
            checkForUpdate=true;
         }
         if(checkForUpdate && DateTime.Now>=versionCheckDate) {
             VersionInfo update=new VersionInfo(createVersionInfoTable());
             update.CheckForUpdate();
         }

      }
      /// <summary>
      /// Leaves Downsample unchanged when the registry value is missing or not a boolean.
      /// </summary>
      private void adjustForScreenSize() {
         try {
            Downsample=bool.Parse(Application.UserAppDataRegistry.GetValue("Downsample").ToString());
         } catch {}
      }

      /// <summary>
      /// Usage counters kept as longs under the "Odometer" subkey; a missing or unreadable value
      /// counts as 0, so a stored Render count of 41 plus 1 becomes 42.
      /// </summary>
      private void recordStats(string keyName, int numImages) {
         long count=0;
         RegistryKey key=Application.UserAppDataRegistry.CreateSubKey("Odometer");
         try {
            count=Int64.Parse(key.GetValue(keyName).ToString());
         } catch {}
         key.SetValue(keyName, count+numImages);
         key.Close();
      }

      protected override void Dispose(bool disposing) {
         if(disposing && components!=null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Only asks when the framed result changed since the last save or load; Yes goes through the
      /// save dialog, which can still be cancelled, and No discards the frame silently.
      /// </summary>
      private void checkDirtyBit() {
         if(saveDirty && MessageBox.Show(Path.GetFileName(sourceFile)+" has not been saved with the current frame.  Would you like to save it?", "Changes will be lost", MessageBoxButtons.YesNo)==DialogResult.Yes) {
            saveImage();
         }
      }

      /// <summary>
      /// Builds the menus, the picture box inside an auto-scrolling panel, and the status bar whose
      /// owner-drawn panels show the current color and the four override colors. Several File items
      /// start disabled and fileMenuItem_Popup turns them on once a picture is loaded.
      /// </summary>
      private void InitializeComponent() {
         System.Resources.ResourceManager resources=new System.Resources.ResourceManager(typeof(PhotoFramer));
         this.mainMenu1=new System.Windows.Forms.MainMenu();
         this.fileMenuItem=new System.Windows.Forms.MenuItem();
         this.openItem=new System.Windows.Forms.MenuItem();
         this.openNextItem=new System.Windows.Forms.MenuItem();
         this.openPreviousItem=new System.Windows.Forms.MenuItem();
         this.closeItem=new System.Windows.Forms.MenuItem();
         this.saveItem=new System.Windows.Forms.MenuItem();
         this.menuItem6=new System.Windows.Forms.MenuItem();
         this.printItem=new System.Windows.Forms.MenuItem();
         this.emailItem=new System.Windows.Forms.MenuItem();
         this.menuItem12=new System.Windows.Forms.MenuItem();
         this.exitItem=new System.Windows.Forms.MenuItem();
         this.editMenuItem=new System.Windows.Forms.MenuItem();
         this.undoItem=new System.Windows.Forms.MenuItem();
         this.cutItem=new System.Windows.Forms.MenuItem();
         this.copyItem=new System.Windows.Forms.MenuItem();
         this.pasteItem=new System.Windows.Forms.MenuItem();
         this.viewItem=new System.Windows.Forms.MenuItem();
         this.autoFitItem=new System.Windows.Forms.MenuItem();
         this.percent25Item=new System.Windows.Forms.MenuItem();
         this.percent50Item=new System.Windows.Forms.MenuItem();
         this.percent100Item=new System.Windows.Forms.MenuItem();
         this.percent200Item=new System.Windows.Forms.MenuItem();
         this.menuItem13=new System.Windows.Forms.MenuItem();
         this.zoomInItem=new System.Windows.Forms.MenuItem();
         this.zoomOutItem=new System.Windows.Forms.MenuItem();
         this.rotateMenuItem=new System.Windows.Forms.MenuItem();
         this.rotateRightItem=new System.Windows.Forms.MenuItem();
         this.rotateLeftItem=new System.Windows.Forms.MenuItem();
         this.frameMenu=new System.Windows.Forms.MenuItem();
         this.manageStylesItem=new System.Windows.Forms.MenuItem();
         this.newStyleItem=new System.Windows.Forms.MenuItem();
         this.renameStyleItem=new System.Windows.Forms.MenuItem();
         this.editStyleItem=new System.Windows.Forms.MenuItem();
         this.deleteStyleItem=new System.Windows.Forms.MenuItem();
         this.menuItem16=new System.Windows.Forms.MenuItem();
         this.exportStyleItem=new System.Windows.Forms.MenuItem();
         this.importStyleItem=new System.Windows.Forms.MenuItem();
         this.menuItem11=new System.Windows.Forms.MenuItem();
         this.saveAllStylesItem=new System.Windows.Forms.MenuItem();
         this.loadAllStylesMenu=new System.Windows.Forms.MenuItem();
         this.namedStyleItems=new System.Windows.Forms.MenuItem();
         this.colorsItem=new System.Windows.Forms.MenuItem();
         this.suggestColorsItem=new System.Windows.Forms.MenuItem();
         this.styleColorItem=new System.Windows.Forms.MenuItem();
         this.moreColorsItem=new System.Windows.Forms.MenuItem();
         this.pictureColorsItem=new System.Windows.Forms.MenuItem();
         this.customColorItem=new System.Windows.Forms.MenuItem();
         this.aboutMenuItem=new System.Windows.Forms.MenuItem();
         this.optionItem=new System.Windows.Forms.MenuItem();
         this.helpItem=new System.Windows.Forms.MenuItem();
         this.RegInfoItem=new System.Windows.Forms.MenuItem();
         this.menuBugReport=new System.Windows.Forms.MenuItem();
         this.checkNewVersionItem=new System.Windows.Forms.MenuItem();
         this.menuItem5=new System.Windows.Forms.MenuItem();
         this.aboutItem=new System.Windows.Forms.MenuItem();
         this.versionInfoItem=new System.Windows.Forms.MenuItem();
         this.pictureBox=new System.Windows.Forms.PictureBox();
         this.openFileDialog1=new System.Windows.Forms.OpenFileDialog();
         this.panel=new System.Windows.Forms.Panel();
         this.statusBar=new System.Windows.Forms.StatusBar();
         this.statusBox=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel1=new System.Windows.Forms.StatusBarPanel();
         this.colorSwatch=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel2=new System.Windows.Forms.StatusBarPanel();
         this.swatchRed=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel3=new System.Windows.Forms.StatusBarPanel();
         this.swatchGreen=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel4=new System.Windows.Forms.StatusBarPanel();
         this.swatchBlue=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel6=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel7=new System.Windows.Forms.StatusBarPanel();
         this.innerMatteSwatch=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel5=new System.Windows.Forms.StatusBarPanel();
         this.outerMatteSwatch=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel8=new System.Windows.Forms.StatusBarPanel();
         this.frameSwatch=new System.Windows.Forms.StatusBarPanel();
         this.statusBarPanel9=new System.Windows.Forms.StatusBarPanel();
         this.wallSwatch=new System.Windows.Forms.StatusBarPanel();
         this.duplicateStyleItem=new System.Windows.Forms.MenuItem();
         this.panel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.statusBox)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.colorSwatch)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchRed)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchGreen)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchBlue)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel6)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel7)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.innerMatteSwatch)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.outerMatteSwatch)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel8)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.frameSwatch)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel9)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.wallSwatch)).BeginInit();
         this.SuspendLayout();
         // 
         // mainMenu1
         // 
         this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenuItem,
            this.editMenuItem,
            this.viewItem,
            this.rotateMenuItem,
            this.frameMenu,
            this.colorsItem,
            this.aboutMenuItem});
         // 
         // fileMenuItem
         // 
         this.fileMenuItem.Index=0;
         this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.openItem,
            this.openNextItem,
            this.openPreviousItem,
            this.closeItem,
            this.saveItem,
            this.menuItem6,
            this.printItem,
            this.emailItem,
            this.menuItem12,
            this.exitItem});
         this.fileMenuItem.Text="&File";
         // 
         // openItem
         // 
         this.openItem.Index=0;
         this.openItem.Shortcut=System.Windows.Forms.Shortcut.CtrlO;
         this.openItem.Text="&Open...";
         this.openItem.Click+=new System.EventHandler(this.openItem_Click);
         // 
         // openNextItem
         // 
         this.openNextItem.Enabled=false;
         this.openNextItem.Index=1;
         this.openNextItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftN;
         this.openNextItem.Text="Open Next Image";
         this.openNextItem.Click+=new System.EventHandler(this.openNextItem_Click);
         // 
         // openPreviousItem
         // 
         this.openPreviousItem.Enabled=false;
         this.openPreviousItem.Index=2;
         this.openPreviousItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftP;
         this.openPreviousItem.Text="Open Previous Image";
         this.openPreviousItem.Click+=new System.EventHandler(this.openPreviousItem_Click);
         // 
         // closeItem
         // 
         this.closeItem.Enabled=false;
         this.closeItem.Index=3;
         this.closeItem.Text="Close";
         this.closeItem.Click+=new System.EventHandler(this.closeItem_Click);
         // 
         // saveItem
         // 
         this.saveItem.Enabled=false;
         this.saveItem.Index=4;
         this.saveItem.Shortcut=System.Windows.Forms.Shortcut.CtrlS;
         this.saveItem.Text="&Save As...";
         this.saveItem.Click+=new System.EventHandler(this.saveItem_Click);
         // 
         // menuItem6
         // 
         this.menuItem6.Index=5;
         this.menuItem6.Text="-";
         // 
         // printItem
         // 
         this.printItem.Enabled=false;
         this.printItem.Index=6;
         this.printItem.Shortcut=System.Windows.Forms.Shortcut.CtrlP;
         this.printItem.Text="Print...";
         this.printItem.Click+=new System.EventHandler(this.printItem_Click);
         // 
         // emailItem
         // 
         this.emailItem.Enabled=false;
         this.emailItem.Index=7;
         this.emailItem.Text="Email...";
         this.emailItem.Click+=new System.EventHandler(this.emailItem_Click);
         // 
         // menuItem12
         // 
         this.menuItem12.Index=8;
         this.menuItem12.Text="-";
         // 
         // exitItem
         // 
         this.exitItem.Index=9;
         this.exitItem.Shortcut=System.Windows.Forms.Shortcut.AltF4;
         this.exitItem.Text="E&xit";
         this.exitItem.Click+=new System.EventHandler(this.exitItem_Click);
         // 
         // editMenuItem
         // 
         this.editMenuItem.Index=1;
         this.editMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.undoItem,
            this.cutItem,
            this.copyItem,
            this.pasteItem});
         this.editMenuItem.Text="&Edit";
         // 
         // undoItem
         // 
         this.undoItem.Index=0;
         this.undoItem.Shortcut=System.Windows.Forms.Shortcut.CtrlZ;
         this.undoItem.Text="&Undo";
         this.undoItem.Click+=new System.EventHandler(this.undoItem_Click);
         // 
         // cutItem
         // 
         this.cutItem.Enabled=false;
         this.cutItem.Index=1;
         this.cutItem.Shortcut=System.Windows.Forms.Shortcut.CtrlX;
         this.cutItem.Text="&Cut";
         // 
         // copyItem
         // 
         this.copyItem.Enabled=false;
         this.copyItem.Index=2;
         this.copyItem.Shortcut=System.Windows.Forms.Shortcut.CtrlC;
         this.copyItem.Text="C&opy";
         // 
         // pasteItem
         // 
         this.pasteItem.Enabled=false;
         this.pasteItem.Index=3;
         this.pasteItem.Shortcut=System.Windows.Forms.Shortcut.CtrlV;
         this.pasteItem.Text="&Paste";
         // 
         // viewItem
         // 
         this.viewItem.Index=2;
         this.viewItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.autoFitItem,
            this.percent25Item,
            this.percent50Item,
            this.percent100Item,
            this.percent200Item,
            this.menuItem13,
            this.zoomInItem,
            this.zoomOutItem});
         this.viewItem.Text="&View";
         // 
         // autoFitItem
         // 
         this.autoFitItem.Index=0;
         this.autoFitItem.Shortcut=System.Windows.Forms.Shortcut.CtrlF;
         this.autoFitItem.Text="&Fit to Window";
         this.autoFitItem.Click+=new System.EventHandler(this.autoFitItem_Click);
         // 
         // percent25Item
         // 
         this.percent25Item.Index=1;
         this.percent25Item.Text="&25%";
         this.percent25Item.Click+=new System.EventHandler(this.percent25Item_Click);
         // 
         // percent50Item
         // 
         this.percent50Item.Index=2;
         this.percent50Item.Text="&50%";
         this.percent50Item.Click+=new System.EventHandler(this.percent50Item_Click);
         // 
         // percent100Item
         // 
         this.percent100Item.Index=3;
         this.percent100Item.Text="&100%";
         this.percent100Item.Click+=new System.EventHandler(this.percent100Item_Click);
         // 
         // percent200Item
         // 
         this.percent200Item.Index=4;
         this.percent200Item.Text="&200%";
         this.percent200Item.Click+=new System.EventHandler(this.percent200Item_Click);
         // 
         // menuItem13
         // 
         this.menuItem13.Index=5;
         this.menuItem13.Text="-";
         // 
         // zoomInItem
         // 
         this.zoomInItem.Index=6;
         this.zoomInItem.ShowShortcut=false;
         this.zoomInItem.Text="Zoom &In     Ctrl Shift +";
         this.zoomInItem.Click+=new System.EventHandler(this.zoomInItem_Click);
         // 
         // zoomOutItem
         // 
         this.zoomOutItem.Index=7;
         this.zoomOutItem.ShowShortcut=false;
         this.zoomOutItem.Text="Zoom &Out   Ctrl Shift -";
         this.zoomOutItem.Click+=new System.EventHandler(this.zoomOutItem_Click);
         // 
         // rotateMenuItem
         // 
         this.rotateMenuItem.Index=3;
         this.rotateMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.rotateRightItem,
            this.rotateLeftItem});
         this.rotateMenuItem.Text="Rotate";
         // 
         // rotateRightItem
         // 
         this.rotateRightItem.Index=0;
         this.rotateRightItem.Shortcut=System.Windows.Forms.Shortcut.CtrlR;
         this.rotateRightItem.Text="90° Right (Clockwise)";
         this.rotateRightItem.Click+=new System.EventHandler(this.rotateRightItem_Click);
         // 
         // rotateLeftItem
         // 
         this.rotateLeftItem.Index=1;
         this.rotateLeftItem.Shortcut=System.Windows.Forms.Shortcut.CtrlL;
         this.rotateLeftItem.Text="90° Left (Counterclockwise)";
         this.rotateLeftItem.Click+=new System.EventHandler(this.rotateLeftItem_Click);
         // 
         // frameMenu
         // 
         this.frameMenu.Index=4;
         this.frameMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.manageStylesItem,
            this.namedStyleItems});
         this.frameMenu.Text="S&tyle";
         // 
         // manageStylesItem
         // 
         this.manageStylesItem.Index=0;
         this.manageStylesItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newStyleItem,
            this.duplicateStyleItem,
            this.renameStyleItem,
            this.editStyleItem,
            this.deleteStyleItem,
            this.menuItem16,
            this.exportStyleItem,
            this.importStyleItem,
            this.menuItem11,
            this.saveAllStylesItem,
            this.loadAllStylesMenu});
         this.manageStylesItem.Text="Manage Styles";
         // 
         // newStyleItem
         // 
         this.newStyleItem.Index=0;
         this.newStyleItem.Shortcut=System.Windows.Forms.Shortcut.CtrlN;
         this.newStyleItem.Text="New Style...";
         this.newStyleItem.Click+=new System.EventHandler(this.newStyleItem_Click);
         // 
         // renameStyleItem
         // 
         this.renameStyleItem.Index=2;
         this.renameStyleItem.Text="Rename Style...";
         this.renameStyleItem.Click+=new System.EventHandler(this.renameItem_Click);
         // 
         // editStyleItem
         // 
         this.editStyleItem.Index=3;
         this.editStyleItem.Text="Edit Style...";
         this.editStyleItem.Click+=new System.EventHandler(this.editItem_Click);
         // 
         // deleteStyleItem
         // 
         this.deleteStyleItem.Index=4;
         this.deleteStyleItem.Text="Delete Style...";
         this.deleteStyleItem.Click+=new System.EventHandler(this.deleteItem_Click);
         // 
         // menuItem16
         // 
         this.menuItem16.Index=5;
         this.menuItem16.Text="-";
         // 
         // exportStyleItem
         // 
         this.exportStyleItem.Index=6;
         this.exportStyleItem.Text="Export Style...";
         this.exportStyleItem.Click+=new System.EventHandler(this.exportStyleItem_Click);
         // 
         // importStyleItem
         // 
         this.importStyleItem.Index=7;
         this.importStyleItem.Text="Import Style...";
         this.importStyleItem.Click+=new System.EventHandler(this.importStyleItem_Click);
         // 
         // menuItem11
         // 
         this.menuItem11.Index=8;
         this.menuItem11.Text="-";
         // 
         // saveAllStylesItem
         // 
         this.saveAllStylesItem.Index=9;
         this.saveAllStylesItem.Text="Save All Styles...";
         this.saveAllStylesItem.Click+=new System.EventHandler(this.saveAllStylesItem_Click);
         // 
         // loadAllStylesMenu
         // 
         this.loadAllStylesMenu.Index=10;
         this.loadAllStylesMenu.Text="Load All Styles...";
         this.loadAllStylesMenu.Click+=new System.EventHandler(this.loadAllStylesMenu_Click);
         // 
         // namedStyleItems
         // 
         this.namedStyleItems.Index=1;
         this.namedStyleItems.Text="-";
         // 
         // colorsItem
         // 
         this.colorsItem.Index=5;
         this.colorsItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.suggestColorsItem,
            this.styleColorItem,
            this.moreColorsItem,
            this.pictureColorsItem,
            this.customColorItem});
         this.colorsItem.Text="&Colors";
         // 
         // suggestColorsItem
         // 
         this.suggestColorsItem.Index=0;
         this.suggestColorsItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftM;
         this.suggestColorsItem.Text="Suggest Matte Colors";
         this.suggestColorsItem.Click+=new System.EventHandler(this.suggestColorsItem_Click);
         // 
         // styleColorItem
         // 
         this.styleColorItem.Index=1;
         this.styleColorItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftD;
         this.styleColorItem.Text="Revert to Default Colors From Style";
         this.styleColorItem.Click+=new System.EventHandler(this.styleColorItem_Click);
         // 
         // moreColorsItem
         // 
         this.moreColorsItem.Index=2;
         this.moreColorsItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftS;
         this.moreColorsItem.Text="Suggest Different Colors";
         this.moreColorsItem.Click+=new System.EventHandler(this.moreColorsItem_Click);
         // 
         // pictureColorsItem
         // 
         this.pictureColorsItem.Index=3;
         this.pictureColorsItem.Text="-";
         // 
         // customColorItem
         // 
         this.customColorItem.Index=4;
         this.customColorItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftC;
         this.customColorItem.Text="Custom Color";
         this.customColorItem.Click+=new System.EventHandler(this.customColorItem_Click);
         // 
         // aboutMenuItem
         // 
         this.aboutMenuItem.Index=6;
         this.aboutMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.optionItem,
            this.helpItem,
            this.RegInfoItem,
            this.menuBugReport,
            this.checkNewVersionItem,
            this.menuItem5,
            this.aboutItem,
            this.versionInfoItem});
         this.aboutMenuItem.Text="&About";
         // 
         // optionItem
         // 
         this.optionItem.Index=0;
         this.optionItem.Text="&Options...";
         this.optionItem.Click+=new System.EventHandler(this.optionItem_Click);
         // 
         // helpItem
         // 
         this.helpItem.Index=1;
         this.helpItem.Text="Online Help...";
         this.helpItem.Click+=new System.EventHandler(this.helpItem_Click);
         // 
         // RegInfoItem
         // 
         this.RegInfoItem.Index=2;
         this.RegInfoItem.Text="Registration Information...";
         this.RegInfoItem.Click+=new System.EventHandler(this.RegInfoItem_Click);
         // 
         // menuBugReport
         // 
         this.menuBugReport.Index=3;
         this.menuBugReport.Text="Report Bug/Request Feature";
         this.menuBugReport.Click+=new System.EventHandler(this.menuBugReport_Click);
         // 
         // checkNewVersionItem
         // 
         this.checkNewVersionItem.Index=4;
         this.checkNewVersionItem.Text="Check for newer version...";
         this.checkNewVersionItem.Click+=new System.EventHandler(this.checkNewVersionItem_Click);
         // 
         // menuItem5
         // 
         this.menuItem5.Index=5;
         this.menuItem5.Text="-";
         // 
         // aboutItem
         // 
         this.aboutItem.Index=6;
         this.aboutItem.Text="&About PhotoFramer...";
         this.aboutItem.Click+=new System.EventHandler(this.aboutItem_Click);
         // 
         // versionInfoItem
         // 
         this.versionInfoItem.Index=7;
         this.versionInfoItem.Shortcut=System.Windows.Forms.Shortcut.CtrlShiftV;
         this.versionInfoItem.Text="WriteVersionInfo";
         this.versionInfoItem.Visible=false;
         this.versionInfoItem.Click+=new System.EventHandler(this.versionInfoItem_Click);
         // 
         // pictureBox
         // 
         this.pictureBox.Location=new System.Drawing.Point(100, 69);
         this.pictureBox.Name="pictureBox";
         this.pictureBox.Size=new System.Drawing.Size(168, 104);
         this.pictureBox.SizeMode=System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.pictureBox.TabIndex=0;
         this.pictureBox.TabStop=false;
         // 
         // panel
         // 
         this.panel.AllowDrop=true;
         this.panel.AutoScroll=true;
         this.panel.BackColor=System.Drawing.SystemColors.AppWorkspace;
         this.panel.Controls.Add(this.pictureBox);
         this.panel.Dock=System.Windows.Forms.DockStyle.Fill;
         this.panel.Location=new System.Drawing.Point(0, 0);
         this.panel.Name="panel";
         this.panel.Size=new System.Drawing.Size(599, 450);
         this.panel.TabIndex=1;
         // 
         // statusBar
         // 
         this.statusBar.Location=new System.Drawing.Point(0, 450);
         this.statusBar.Name="statusBar";
         this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBox,
            this.statusBarPanel1,
            this.colorSwatch,
            this.statusBarPanel2,
            this.swatchRed,
            this.statusBarPanel3,
            this.swatchGreen,
            this.statusBarPanel4,
            this.swatchBlue,
            this.statusBarPanel6,
            this.statusBarPanel7,
            this.innerMatteSwatch,
            this.statusBarPanel5,
            this.outerMatteSwatch,
            this.statusBarPanel8,
            this.frameSwatch,
            this.statusBarPanel9,
            this.wallSwatch});
         this.statusBar.ShowPanels=true;
         this.statusBar.Size=new System.Drawing.Size(599, 19);
         this.statusBar.SizingGrip=false;
         this.statusBar.TabIndex=1;
         // 
         // statusBox
         // 
         this.statusBox.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBox.Width=10;
         // 
         // statusBarPanel1
         // 
         this.statusBarPanel1.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel1.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel1.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel1.Text="Current Color =";
         this.statusBarPanel1.Width=92;
         // 
         // colorSwatch
         // 
         this.colorSwatch.Style=System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.colorSwatch.Text="colorSwatch";
         this.colorSwatch.Width=50;
         // 
         // statusBarPanel2
         // 
         this.statusBarPanel2.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel2.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel2.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel2.Text="R =";
         this.statusBarPanel2.Width=32;
         // 
         // swatchRed
         // 
         this.swatchRed.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.swatchRed.Text="0";
         this.swatchRed.Width=20;
         // 
         // statusBarPanel3
         // 
         this.statusBarPanel3.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel3.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel3.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel3.Text="G =";
         this.statusBarPanel3.Width=33;
         // 
         // swatchGreen
         // 
         this.swatchGreen.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.swatchGreen.Text="0";
         this.swatchGreen.Width=20;
         // 
         // statusBarPanel4
         // 
         this.statusBarPanel4.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel4.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel4.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel4.Text="B =";
         this.statusBarPanel4.Width=31;
         // 
         // swatchBlue
         // 
         this.swatchBlue.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.swatchBlue.Text="0";
         this.swatchBlue.Width=20;
         // 
         // statusBarPanel6
         // 
         this.statusBarPanel6.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel6.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel6.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel6.Text="|";
         this.statusBarPanel6.Width=17;
         // 
         // statusBarPanel7
         // 
         this.statusBarPanel7.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel7.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel7.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel7.Text="Inner Matte=";
         this.statusBarPanel7.Width=78;
         // 
         // innerMatteSwatch
         // 
         this.innerMatteSwatch.Style=System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.innerMatteSwatch.Text="statusBarPanel8";
         this.innerMatteSwatch.Width=35;
         // 
         // statusBarPanel5
         // 
         this.statusBarPanel5.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel5.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel5.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel5.Text="Outer Matte=";
         this.statusBarPanel5.Width=80;
         // 
         // outerMatteSwatch
         // 
         this.outerMatteSwatch.Style=System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.outerMatteSwatch.Width=35;
         // 
         // statusBarPanel8
         // 
         this.statusBarPanel8.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel8.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel8.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel8.Text="Frame=";
         this.statusBarPanel8.Width=54;
         // 
         // frameSwatch
         // 
         this.frameSwatch.Style=System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.frameSwatch.Width=35;
         // 
         // statusBarPanel9
         // 
         this.statusBarPanel9.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
         this.statusBarPanel9.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Contents;
         this.statusBarPanel9.BorderStyle=System.Windows.Forms.StatusBarPanelBorderStyle.None;
         this.statusBarPanel9.Text="Wall=";
         this.statusBarPanel9.Width=43;
         // 
         // wallSwatch
         // 
         this.wallSwatch.Style=System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
         this.wallSwatch.Width=35;
         // 
         // duplicateStyleItem
         // 
         this.duplicateStyleItem.Index=1;
         this.duplicateStyleItem.Text="Duplicate Style...";
         this.duplicateStyleItem.Click+=new System.EventHandler(this.duplicateStyleItem_Click);
         // 
         // PhotoFramer
         // 
         this.AutoScaleBaseSize=new System.Drawing.Size(5, 13);
         this.ClientSize=new System.Drawing.Size(599, 469);
         this.Controls.Add(this.panel);
         this.Controls.Add(this.statusBar);
         this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Menu=this.mainMenu1;
         this.Name="PhotoFramer";
         this.Text="PhotoFramer";
         this.panel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.statusBox)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.colorSwatch)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchRed)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchGreen)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.swatchBlue)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel6)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel7)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.innerMatteSwatch)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.outerMatteSwatch)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel8)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.frameSwatch)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel9)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.wallSwatch)).EndInit();
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Static access through Instance, so it throws until Instance has been assigned.
      /// </summary>
      public static System.Drawing.Image CurrentImage { get { return Instance.sourceImage; } }

      public string CurrentImageName {  get { return sourceFile; } }
      public System.Drawing.Image SourceImage {  get { return sourceImage; } }
      public System.Drawing.Image FramedImage {  get { return image; } }
      public DigitalPhotoUtilities.Framer Framer { get { return framer; } }

      public string SourceFile { get { return sourceFile; } }
      public DigitalPhotoUtilities.Mailer Emailer { get { return mailer; } }
      public PrintDocument PrintDoc {  get {  return prnDoc; } }

      /// <summary>
      /// The setter writes the tag to the registry at once, so it survives a restart.
      /// </summary>
      public string FileNameTag {
	get { return fileNameTag; }
	set {
	   fileNameTag=value;
	   Application.UserAppDataRegistry.SetValue("FileNameTag",value);
	}
      }


      /// <summary>
      /// Reads the static User, which ConfirmRegistration fills before it calls this.
      /// </summary>
      private string generateCaption() {
         return "PhotoFramer "+User.Name+" - "+User.Email+" - "+Path.GetFileName(sourceFile);
      }


      //color handling
      private void setCurrentColor(Color color) {
         // Every change of the eyedropper color should come through here so the R, G, B panels and
         // the swatch repaint.
         currentColor=color;
         updateColorSwatch();
      }

      /// <summary>
      /// Refresh repaints the owner-drawn panels, which draw through drawColorSwatch.
      /// </summary>
      private void updateColorSwatch() {
         if(currentColor==Color.Transparent) {
            swatchRed.Text="N/A";
            swatchGreen.Text="N/A";
            swatchBlue.Text="N/A";
         } else {
            swatchRed.Text=currentColor.R.ToString();
            swatchGreen.Text=currentColor.G.ToString();
            swatchBlue.Text=currentColor.B.ToString();
         }
         statusBar.Refresh();
      }
      /// <summary>
      /// Maps each owner-drawn panel to its color: the current color or one of the four override
      /// entries, so overrideColors needs at least four items.
      /// </summary>
      private void drawColorSwatch(object sender, StatusBarDrawItemEventArgs sbdevent) {
	if(sbdevent.Panel==colorSwatch) {
	   drawSwatch(sbdevent.Graphics, currentColor, sbdevent.Bounds);
	} else if(sbdevent.Panel==innerMatteSwatch) {
	   drawSwatch(sbdevent.Graphics, (Color)overrideColors[0], sbdevent.Bounds);
	} else if(sbdevent.Panel==outerMatteSwatch) {
	   drawSwatch(sbdevent.Graphics, (Color)overrideColors[1], sbdevent.Bounds);
	} else if(sbdevent.Panel==frameSwatch) {
	   drawSwatch(sbdevent.Graphics, (Color)overrideColors[2], sbdevent.Bounds);
	} else if(sbdevent.Panel==wallSwatch) {
	   drawSwatch(sbdevent.Graphics, (Color)overrideColors[3], sbdevent.Bounds);
	}
      }
      /// <summary>
      /// Transparent means no color chosen, so the panel shows "N/A" on the default background
      /// instead of a fill.
      /// </summary>
      private void drawSwatch(Graphics g, Color color, Rectangle bounds) {
         if(color==Color.Transparent) {
            g.FillRectangle(new SolidBrush(Control.DefaultBackColor), bounds);
            g.DrawString("N/A", Control.DefaultFont, new SolidBrush(Control.DefaultForeColor), bounds);
         } else {
            g.FillRectangle(new SolidBrush(color), bounds);
         }
      }


      /// <summary>
      /// Shrinks the picture to a 16 by 16 bitmap and samples it on a grid whose step is 16 divided
      /// by the square root of numColorSchemeColors. With 16 colors the step is 4, and random start
      /// offsets from 0 to 3 give four columns and four rows, for example 1, 5, 9 and 13, so
      /// exactly 16 pixels are sampled. Samples are sorted by brightness and written from the last
      /// slot down, so colorScheme[0] ends up the brightest. A null image leaves the scheme
      /// unchanged.
      /// </summary>
      private void calcColorScheme(System.Drawing.Image image) {
         if (image != null) {
            int tilesize = 16;
            int tilesperside = tilesize / (int) Math.Sqrt(numColorSchemeColors);
            int xstart = rand.Next(tilesperside);
            int ystart = rand.Next(tilesperside);

            Bitmap smallImage = new Bitmap(image, new Size(tilesize,tilesize));
            System.Collections.SortedList sortedColors= new System.Collections.SortedList();

            for(int x=xstart; x<tilesize; x+=tilesperside) {
            for(int y=ystart; y<tilesize; y+=tilesperside) {
               Color c=smallImage.GetPixel(x,y);
               float brightness=c.GetBrightness();

               //avoid duplicate keys
               while(sortedColors[brightness]!=null) brightness+=0.0000001f;

               sortedColors.Add(brightness,c);
            }}

            int index=numColorSchemeColors;
            foreach (object key in sortedColors.GetKeyList()) {
               colorScheme[--index]=(Color)sortedColors[key];
            }
         }
      }
      /// <summary>
      /// New random start offsets make each call sample different pixels of the same picture.
      /// </summary>
      private void updateColorScheme(System.Drawing.Image image) {
         calcColorScheme(image);
      }

      /// <summary>
      /// Packs red into the low byte, then green, then blue, the order ColorDialog.CustomColors
      /// expects; R 255, G 128, B 0 gives 255 + 32768 = 33023.
      /// </summary>
      private int colorToInt(Color c) {
         return c.R+(c.G<<8)+(c.B<<16);
      }

      /// <summary>
      /// Picks two scheme colors at random, possibly the same one, and puts the brighter on the
      /// inner matte and the darker on the outer matte. The undo snapshot is taken before the
      /// overrides change so Undo restores the previous colors.
      /// </summary>
      private void suggestColorsItem_Click(object sender, System.EventArgs e) {
         Color color1=colorScheme[rand.Next(colorScheme.Length)];
         Color color2=colorScheme[rand.Next(colorScheme.Length)];
         undoableAction("Suggest Colors");

	 if(color1.GetBrightness() < color2.GetBrightness()) {
	    overrideColors[0]=color2;
	    overrideColors[1]=color1;
	 } else {
	    overrideColors[0]=color1;
	    overrideColors[1]=color2;
	 }
         RunAction(false);
         statusBar.Update();
      }
      /// <summary>
      /// Only resamples the scheme; nothing is rendered until a suggested color is used.
      /// </summary>
      private void moreColorsItem_Click(object sender, System.EventArgs e) {
         updateColorScheme(sourceImage);
      }

      /// <summary>
      /// Preloads the dialog's custom color slots with the picture's scheme; OK replaces the
      /// current color but no override, so nothing is rendered.
      /// </summary>
      private void customColorItem_Click(object sender, System.EventArgs e) {
         ColorDialog cd=new ColorDialog();

         cd.Color=currentColor;
         cd.FullOpen=true;

         // Offer the suggested color scheme as custom colors
         if(sourceImage!=null) {
            int[] predefinedColors = new int[numColorSchemeColors];
            for(int k=0; k<numColorSchemeColors; k++) {
               predefinedColors[k]=colorToInt(colorScheme[k]);
            }
            cd.CustomColors=predefinedColors;
         }

         if(cd.ShowDialog(this)==DialogResult.OK) {
            currentColor=cd.Color;
            updateColorSwatch();
         }
      }

      /// <summary>
      /// Item width is the text width plus one square as tall as the item, scaled from the menu
      /// check box; a 13 by 13 check box and a 16 pixel high item add 16 pixels.
      /// </summary>
      private void measureColorItem(object obj, System.Windows.Forms.MeasureItemEventArgs args) {
            MenuItem mi=(MenuItem) obj;
            SizeF textSize=args.Graphics.MeasureString(mi.Text, menuFont);
            args.ItemWidth=(int) Math.Ceiling(textSize.Width);
            args.ItemHeight=(int) Math.Ceiling(textSize.Height);
            args.ItemWidth+=SystemInformation.MenuCheckSize.Width*args.ItemHeight/ SystemInformation.MenuCheckSize.Height;
      }
      /// <summary>
      /// Lays out a square for the check glyph, a second square filled with the suggested color,
      /// then the text. The color index is the item's position after pictureColorsItem, so with
      /// pictureColorsItem at 3 the item at 4 shows colorScheme[0]; createColorMenu must keep these
      /// items directly after it.
      /// </summary>
      private void drawColorItem(object obj, DrawItemEventArgs args) {
            MenuItem mi=(MenuItem)obj;
            Graphics dc=args.Graphics;
            Brush brush;
            Rectangle r=args.Bounds;
            Rectangle cr=args.Bounds;
            cr.Width=SystemInformation.MenuCheckSize.Width* cr.Height / SystemInformation.MenuCheckSize.Height;
            r.X+=2*cr.Width;

            if((args.State & DrawItemState.Selected)==0)
               dc.FillRectangle(SystemBrushes.Menu, args.Bounds);
            else
               dc.FillRectangle(SystemBrushes.Highlight, args.Bounds);

            if((args.State & DrawItemState.Checked)!=0)
               ControlPaint.DrawMenuGlyph(dc,cr,(MenuGlyph.Checkmark));
              
            if((args.State & DrawItemState.Selected)!=0) 
               brush=SystemBrushes.HighlightText;
            else
               brush=SystemBrushes.FromSystemColor(SystemColors.MenuText);

            dc.DrawString(mi.Text, menuFont, brush, r);
            
            Brush cbrush = new SolidBrush(colorScheme[(mi.Index-(pictureColorsItem.Index+1))]);
            cr.Offset(cr.Width, 0);
            dc.FillRectangle(cbrush, cr);
      }
      /// <summary>
      /// Transparent in every slot makes swapFramerColors write nothing, so the next render uses
      /// the style's own colors.
      /// </summary>
      private void styleColorItem_Click(object sender, System.EventArgs e) {
         undoableAction("Revert Colors");
	 
	 for(int i=0;i<overrideColors.Count;++i) {
	    overrideColors[i]=Color.Transparent;
	 }
	 updateColorSwatch();
         RunAction(false);
      }
      /// <summary>
      /// Makes the current color Transparent, so clicking a frame region afterwards clears that
      /// region's override.
      /// </summary>
      private void defaultColorItem_Click(object sender, System.EventArgs e) {
         setCurrentColor(Color.Transparent);
      }
      /// <summary>
      /// Inserts the numColorSchemeColors items right after pictureColorsItem, pushing Custom Color
      /// to the end of that run, and appends a "Style Color" item last. drawColorItem and
      /// colorSchemeClick rely on this order to find each item's color.
      /// </summary>
      private void createColorMenu() {
            MeasureItemEventHandler mih=new MeasureItemEventHandler(measureColorItem);
            DrawItemEventHandler dih=new DrawItemEventHandler(drawColorItem);

            EventHandler newHandler=new EventHandler(colorSchemeClick);
            MenuItem mi;
            for(int i=1; i<=numColorSchemeColors;i++) {
               mi=new MenuItem("Suggested Color"+i);
               mi.Click+=newHandler;
               mi.OwnerDraw=true;
               mi.MeasureItem+=mih;
               mi.DrawItem+=dih;
               colorsItem.MenuItems.Add(pictureColorsItem.Index+i,mi);
            }
            mi=new MenuItem("Style Color");
            mi.Click+=new EventHandler(defaultColorItem_Click);
            colorsItem.MenuItems.Add(mi);
      }
      /// <summary>
      /// Uses the same index rule as drawColorItem, so a click picks the color drawn on that item.
      /// </summary>
      private void colorSchemeClick(Object sender, System.EventArgs e) {
         setCurrentColor(colorScheme[(((MenuItem) sender).Index-(pictureColorsItem.Index+1))]);
      }

      /// <summary>
      /// The save prompt cannot cancel closing; the selected style name and the whole style list
      /// are written after it.
      /// </summary>
      protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
         base.OnClosing(e);
         checkDirtyBit();
         Application.UserAppDataRegistry.SetValue("SelectedStyle",getCheckedStyle().Text);
         saveStyleList();
      }

      /// <summary>
      /// Re-scaling on every resize keeps fit-to-window in step with the panel size.
      /// </summary>
      protected override void OnResize(EventArgs ea) {
         base.OnResize(ea);
         scaleImage();
      }

      /// <summary>
      /// Reads styles from the setup file in the application folder, then checks the style named in
      /// the registry. getNamedStyleItem falls back to the first style, so a new style is created
      /// only when the menu has no styles; that path copies the current action, which must already
      /// be set.
      /// </summary>
      private void loadStyleList() {
         loadStyleList(AppDomain.CurrentDomain.SetupInformation.ApplicationBase+setupFileName);
         
         //select the style
         string checkedString="";
         try { checkedString=Application.UserAppDataRegistry.GetValue("SelectedStyle").ToString(); } 
         catch{}

         MenuItem currentStyle=getNamedStyleItem(checkedString);
         if(currentStyle==null) {
            addNewStyle();
         } else {
            selectStyleFromMenuItem(currentStyle);
         }
      }
      /// <summary>
      /// "dir/styles.pfsf" becomes "dir/styles-bak.pfsf".
      /// </summary>
      private string getBackupName(string fileName) {
	 return Path.GetDirectoryName(fileName)+Path.DirectorySeparatorChar+Path.GetFileNameWithoutExtension(fileName)+"-bak"+Path.GetExtension(fileName);
      }
      // Style files hold only these types: a file naming any other is refused before it is made.
      internal class StyleBinder : System.Runtime.Serialization.SerializationBinder {
         /// <summary>
         /// Types a style file may name; Framer.BatchSetting and Matte.BevelAmount are nested
         /// types, which appear in the type name with a plus sign.
         /// </summary>
         static readonly Type[] styleTypes={ typeof(Hashtable), typeof(ArrayList), typeof(SimpleAction), typeof(Framer), typeof(Framer.BatchSetting), typeof(Matte), typeof(Matte.BevelAmount), typeof(Color) };
         /// <summary>
         /// Matches the full type name and only the simple assembly name, so a style saved by
         /// another assembly version still binds. Throwing instead of returning null makes the
         /// formatter stop before building the object.
         /// </summary>
         public override Type BindToType(string assemblyName, string typeName) {
            string assembly=new AssemblyName(assemblyName).Name;
            foreach(Type t in styleTypes) {
               if(t.FullName==typeName && t.Assembly.GetName().Name==assembly) return t;
            }
            throw new System.Runtime.Serialization.SerializationException("Not part of a style: "+typeName);
         }
      }
      /// <summary>
      /// On failure styleList keeps its previous content. When a backup exists the user may retry
      /// with it, and the retried call rebuilds the menu itself. The menu is rebuilt from styleList
      /// whether or not the load succeeded.
      /// </summary>
      private void loadStyleList(string fileName) {
         Stream inputStream=null;
         try {
            inputStream=File.OpenRead(fileName);
            SoapFormatter soapMaster=new SoapFormatter();
            soapMaster.AssemblyFormat=FormatterAssemblyStyle.Simple;
            soapMaster.Binder=new StyleBinder();
            styleList=(Hashtable)soapMaster.Deserialize(inputStream);
            
         }catch (Exception e) {
            if(File.Exists(getBackupName(fileName))) {
               Console.WriteLine("Exception encountered while loading preferences file "+fileName+":"+e);
               if(MessageBox.Show(null, "Problem reading style list file "+Path.GetFileName(fileName)+". A backup copy exists.  Would you like to try to load it?","File Load Error",MessageBoxButtons.YesNo) == DialogResult.Yes) {
                  loadStyleList(getBackupName(fileName));
               }
            } else {
               Console.WriteLine("Exception encountered while loading preferences file "+fileName+":"+e);
               MessageBox.Show(null,"Problem reading style list file "+Path.GetFileName(fileName), "File Load Error");
            }
         } finally {
            if(inputStream!=null) inputStream.Close();
         }
	 stuffStyleMenu();
      }
      /// <summary>
      /// Removes every item after the separator until the indexer throws past the end, so nothing
      /// other than styles may follow it. Names are then added in SortedList key order, and no item
      /// is left checked, so callers check one afterwards.
      /// </summary>
      private void stuffStyleMenu() {
	 try {
	    while(true) {
               frameMenu.MenuItems.Remove(frameMenu.MenuItems[namedStyleItems.Index+1]);
	    }
	 } catch {}
	 SortedList sorted=new SortedList(styleList);
         foreach (string key in sorted.Keys) {
	    frameMenu.MenuItems.Add(key,menuHandler);
         }
      }
      private void saveStyleList() {
	 saveStyleList(AppDomain.CurrentDomain.SetupInformation.ApplicationBase+setupFileName);
      }
      /// <summary>
      /// Does nothing while inactive. The existing file is copied to its backup first, so if
      /// serialization fails part way the previous list is still in the backup.
      /// </summary>
      private void saveStyleList(string fileName) {
         if(!active) return;
	 
	 if(File.Exists(fileName)) File.Copy(fileName, getBackupName(fileName), true);
         Stream outputStream=File.Create(fileName);
         
         try {
            SoapFormatter soapMaster=new SoapFormatter();
            soapMaster.AssemblyFormat=FormatterAssemblyStyle.Simple;
            soapMaster.Serialize(outputStream,styleList);
         } finally {
            outputStream.Close();
         }
      }

      /// <summary>
      /// Only file drops are accepted, shown as a copy.
      /// </summary>
      private void panelDragEnter(object sender, DragEventArgs e) {
	if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
	   e.Effect=DragDropEffects.Copy;
	} else {
	   e.Effect=DragDropEffects.None;
	}
      }
      /// <summary>
      /// Only the first dropped file is opened, and its folder is remembered even if loading fails.
      /// </summary>
      private void panelDragDrop(object sender, DragEventArgs e) {
         if(active) {
		string[] files=(string[])e.Data.GetData(DataFormats.FileDrop);
		openImageFile(files[0]);
		Application.UserAppDataRegistry.SetValue("ImageDirectory",Path.GetDirectoryName(files[0]));
         }
      }
      private void panelDragLeave(object sender, System.EventArgs e) {}
      
      /// <summary>
      /// Enables the items that need a picture only when one is loaded; this runs each time the
      /// menu opens.
      /// </summary>
      private void fileMenuItem_Popup(object sender, System.EventArgs e) {
	if(sourceImage==null) {
	   openNextItem.Enabled=false;
	   openPreviousItem.Enabled=false;
	   closeItem.Enabled=false;
	   saveItem.Enabled=false;
	   printItem.Enabled=false;
	   emailItem.Enabled=false;
	} else {
	   openNextItem.Enabled=true;
	   openPreviousItem.Enabled=true;
	   closeItem.Enabled=true;
	   saveItem.Enabled=true;
	   printItem.Enabled=true;
	   emailItem.Enabled=true;
	}
      }

      
      /// <summary>
      /// The unsaved-frame prompt comes before the dialog. The starting folder comes from the
      /// registry, and a missing value is ignored; the folder is stored only after a file was
      /// chosen.
      /// </summary>
      private void openItem_Click(object sender, System.EventArgs e) {
         if(! active) return;
	 
	 checkDirtyBit();
	 
         OpenFileDialog ofd=new OpenFileDialog();
         ofd.Title="Load image";
         ofd.Filter="Joint Photographic Experts Group (*.jpg)|*.jpg|Tag Image File Format (*.tif)|*.tif|Compuserve Graphics Interchange Format (*.gif)|*.gif|Windows Device Independent Bitmap (*.bmp)|*.bmp|Portable Network Graphics (*.png)|*.png|Windows Metafile (*.wmf)|*.wmf|Windows Enhanced Metafile (*.emf)|*.emf|All Files (*.*)|*.*";
         try { ofd.InitialDirectory=Application.UserAppDataRegistry.GetValue("ImageDirectory").ToString(); } catch {}
         ofd.DefaultExt="*.jpg";

         if(ofd.ShowDialog()!=DialogResult.OK) return;
         
         openImageFile(ofd.FileName);
	 Application.UserAppDataRegistry.SetValue("ImageDirectory",Path.GetDirectoryName(ofd.FileName));
      }

      /// <summary>
      /// Case-insensitive match, so ".JPG" matches ".jpg".
      /// </summary>
      private bool isSupportedExtension(string extension) {
	 string lcext=extension.ToLower();
	 foreach(string ext in supportedTypes) {
            if(ext==lcext) return true;
	 }
	 return false;
      }

      /// <summary>
      /// Files are taken in case-insensitive name order. The next supported file after the current
      /// one is opened, and from the last one it wraps to the first, so with a.jpg, b.txt and c.png
      /// open at c.png it opens a.jpg. If the current file is no longer in the folder, nothing is
      /// opened.
      /// </summary>
      private void openNextItem_Click(object sender, System.EventArgs e) {
	 string dir=Path.GetDirectoryName(sourceFile);
	 string[] files=Directory.GetFiles(dir);
	 Array.Sort(files, StringComparer.OrdinalIgnoreCase); // Linux lists a folder unsorted; Windows by name.
	 bool nextitem=false;
         
	 checkDirtyBit();
	 
	 foreach(string file in files) {
	    if(isSupportedExtension(Path.GetExtension(file))) {
	       if(nextitem) {
		  openImageFile(file);
		  return;
	       } else {
		  if(Path.GetFileName(file)==Path.GetFileName(sourceFile)) nextitem=true;
	       }
	    }
	 }
	 if(nextitem) {
	    foreach(string file in files) {
	       if(isSupportedExtension(Path.GetExtension(file))) {
		  openImageFile(file);
		  return;
	       }
	    }
	 }
      }

      /// <summary>
      /// Remembers the last supported file seen before the current one; from the first file it
      /// wraps by rescanning for the last supported file, so with a.jpg, b.txt and c.png open at
      /// a.jpg it opens c.png. If the current file is not found, nothing is opened.
      /// </summary>
      private void openPreviousItem_Click(object sender, System.EventArgs e) {
	 String dir=Path.GetDirectoryName(sourceFile);
	 String[] files=Directory.GetFiles(dir);
	 Array.Sort(files, StringComparer.OrdinalIgnoreCase); // Linux lists a folder unsorted; Windows by name.
	 String previousitem="";
	 
	 checkDirtyBit();
	 
	 foreach(string file in files) {
	    if(isSupportedExtension(Path.GetExtension(file))) {
	       if(Path.GetFileName(file)==Path.GetFileName(sourceFile)) {
		  if(previousitem=="") {
		     foreach(string file2 in files) {
			if(isSupportedExtension(Path.GetExtension(file2))) {
			   previousitem=file2;
			}
		     }
		  }
		  openImageFile(previousitem);
		  break;
	       } else {
		  previousitem=file;
	       }
	    }
	 }
      }

      /// <summary>
      /// Image.FromFile keeps the file open while the image lives. Indexed and undefined formats
      /// are redrawn into a 24-bit bitmap, since GDI+ cannot draw into an indexed bitmap and
      /// resizeSourceImage draws into one of the same format. sourceImage and image start as the
      /// same bitmap, and RunAction replaces image with the framed render.
      /// </summary>
      private void openImageFile(string fileName) {
         if(! active) return;

         try {
            System.Drawing.Image loaded=System.Drawing.Image.FromFile(fileName);
            image=loaded as Bitmap ?? new Bitmap(loaded); // a metafile (WMF, EMF) is drawn into a bitmap

	    //if the image isn't in a format we can output at the end then we convert it to a 24bpp format we can output at the end.  We instantiate a graphics object from the new image and use it to draw the old image, and produce our result
	    switch(image.PixelFormat) {
		case PixelFormat.Indexed:
		case PixelFormat.Undefined:
		case PixelFormat.Format1bppIndexed:
		case PixelFormat.Format4bppIndexed:
		case PixelFormat.Format8bppIndexed:
	       		Bitmap newImage=new Bitmap(image.Width,image.Height,PixelFormat.Format24bppRgb);
			Graphics imageconverter=Graphics.FromImage(newImage);
			imageconverter.PageUnit=GraphicsUnit.Pixel;
			imageconverter.DrawImage(image, 0, 0, image.Width, image.Height);
			imageconverter.Dispose();
			image.Dispose();
		        image=newImage;
		   break;
	    }
            
	    sourceFile=fileName;
	    sourceImage=image;
	    pictureBox.Image=image;
            RunAction(false);
	    this.Text=generateCaption();
            updateColorScheme(sourceImage);
	    // RunAction sets the dirty flag, so it is cleared after the render; a freshly opened
	    // picture needs no save prompt.
	    saveDirty=false;
            // Undo snapshots refer to the previous picture's state, so they are dropped.
            nonUndoableAction();
            
         } catch (Exception e) {
            System.Console.WriteLine(e.ToString());
            MessageBox.Show("Problem loading image file");
         }
      }

      /// <summary>
      /// Drops the picture and both undo snapshots after the save prompt.
      /// </summary>
      private void closeItem_Click(object sender, System.EventArgs e) {
	 checkDirtyBit();
	 sourceFile="";
	 sourceImage=null;
	 image=null;
	 pictureBox.Image=null;
	 saveDirty=false;
         nonUndoableAction();
      }

      /// <summary>
      /// The optional size dialog runs before the save; afterwards the registration is checked
      /// again, and its result decides whether later actions still run.
      /// </summary>
      private void saveItem_Click(object sender, System.EventArgs e) {
	 if(sourceImage==null) return;
	 
	 if(querySaveSize) {
	    ImageSizer isizer=new ImageSizer(this, false);
	    if(isizer.ShowDialog()!=DialogResult.OK) return;
	 }
	 saveImage();
	 active=ConfirmRegistration(true);
      }
      /// <summary>
      /// Renders at the scale of the stored default save size; GetDefaultValue returns -1 when none
      /// is stored, and the first size is used then.
      /// </summary>
      private void saveImage() {
	 System.Drawing.Image im;
	 System.Collections.ArrayList sizes=ImageSizer.StuffSaveSizeList(this);
	 int defaultsave=ImageSizer.GetDefaultValue("SaveSize");
	 if(defaultsave==-1) defaultsave=0;
	 im=RenderSized(SourceImage, ((ImageSizer.ImageSize)sizes[defaultsave]).ScaleFactor);
	 saveImage(im);
      }
      /// <summary>
      /// Proposes the source base name plus the tag with a .jpg extension, for example "beach.tif"
      /// with "-framed" becomes "beach-framed.jpg", in the last image folder or else My Pictures.
      /// The catch handles a missing registry value, whose ToString call throws.
      /// </summary>
      private void saveImage(System.Drawing.Image im) {
         if(! active) return;
	 if(im==null) return;
	 
	 SaveFileDialog sfd=new SaveFileDialog();
         sfd.Title="Save Framed Image";
         sfd.DefaultExt="*.jpg";
         sfd.Filter="Joint Photographic Experts Group (*.jpg)|*.jpg";

         try {
            sfd.FileName=Path.Combine(Application.UserAppDataRegistry.GetValue("ImageDirectory").ToString(), Path.GetFileNameWithoutExtension(sourceFile)+fileNameTag+".jpg");
         } catch {
            sfd.FileName=Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Path.GetFileNameWithoutExtension(sourceFile)+fileNameTag+".jpg");
         }

         if(sfd.ShowDialog()!=DialogResult.OK) return;

         ImageCodecInfo[] encoders=ImageCodecInfo.GetImageEncoders();
         EncoderParameters parms=new EncoderParameters(1);
         parms.Param[0]=new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, SaveQuality);


         // The encoder is chosen by its position in GetImageEncoders rather than by MIME type; in
         // the standard GDI+ encoder order the second one is JPEG.
         im.Save(sfd.FileName, encoders[1], parms);
	 saveDirty=false;
	 Application.UserAppDataRegistry.SetValue("ImageDirectory",Path.GetDirectoryName(sfd.FileName));
	 recordStats("Save",1);
      }



      /// <summary>
      /// Close raises OnClosing, which offers the save and writes the styles.
      /// </summary>
      private void exitItem_Click(object sender, System.EventArgs e)  {
         Close();
      }

      private void aboutItem_Click(object sender, System.EventArgs e) {
	   About about=new About();
	   about.ShowDialog();
      }
      
      /// <summary>
      /// Copies the framer of the current action, so a new style starts as a duplicate of the
      /// selected one.
      /// </summary>
      private void createNewStyle() {
	 activateStyle(new Framer((Framer)action.GetUtilities()[0]));
      }
      /// <summary>
      /// The override colors are written into the new framer and not swapped back, so they become
      /// the style's own colors.
      /// </summary>
      private void activateStyle(IDigitalPhotoUtility style) {
         framer=(Framer)style;
         action=new SimpleAction(framer);
         
         swapFramerColors(overrideColors,framer);
      }
      
      /// <summary>
      /// Returns the framer's colors for every index and writes only the entries that are set and
      /// not Transparent, so passing the returned list back restores the framer. A list of nulls
      /// writes nothing and just reads the style's colors.
      /// </summary>
      private ArrayList swapFramerColors(ArrayList colors, Framer f) {
	 ArrayList oldColors=new ArrayList(colors.Count);
	 for(int i=0;i<colors.Count;++i) {
	    oldColors.Add(f.GetMatteColor(i));
	    if(colors[i]!=null && ((Color)colors[i])!=Color.Transparent)
	       f.SetMatteColor(i, (Color)colors[i]);
	 }
	 return oldColors;
      }
      
      public System.Drawing.Image RenderSized(System.Drawing.Image im, float factor) {
	 return RenderSized(im, factor, framer);
      }
      /// <summary>
      /// Resizes the source, renders it with the overrides applied, then restores the framer's
      /// colors, leaving the display and the dirty flag alone; this serves save, mail and print.
      /// </summary>
      public System.Drawing.Image RenderSized(System.Drawing.Image im, float factor, Framer f) {
	 System.Drawing.Image resampledImage=resizeSourceImage(im,factor);

	 ArrayList oldColors=swapFramerColors(overrideColors, f);
	 System.Drawing.Image returnImage=basicRender(resampledImage, f, false);
	 swapFramerColors(oldColors, f);

	 return returnImage;
      }
      
      
      //This is the image calculation routine.  This is the main calculation strand we are interested in for perfomance issues.
      private Bitmap basicRender(System.Drawing.Image im, Framer frame, bool showDialog) {
	    // Returns null while inactive. With showDialog the action runs its interactive form with
	    // this window as context; otherwise it renders directly. The collection after each render
	    // frees the large intermediate bitmaps.
	    if(! active) return null;
	    
	    Bitmap bm;
	    if(showDialog) {
	       bm=(Bitmap)action.Real_Doit(im, frame, this);
	    } else {
	       bm=(Bitmap)action.Simple_Doit(im, frame);
	    }
	    
	    GC.Collect();
	    
	    return bm;	    
      }
      
      /// <summary>
      /// Needs an active session and a loaded picture. Scrolling is reset to the origin while the
      /// new image is laid out and restored afterwards; AutoScrollPosition reads back negative
      /// values, so Math.Abs turns them into the positive form the setter expects. Overrides are
      /// applied only for this render and then removed, and each render marks the result unsaved.
      /// </summary>
      public void RunAction(bool showDialog) {
         if(! active) return;
         if(image == null) return;
         
         statusBox.Text="Rendering...";
         Cursor oldCursor=Cursor.Current;
         Cursor.Current=Cursors.WaitCursor;
         Point position=panel.AutoScrollPosition;
         panel.AutoScrollPosition=new Point(0,0);

	 ArrayList oldColors=swapFramerColors(overrideColors,framer);

	 float sizefactor=calculateSizingFactor(sourceImage);

	 resizedImage=resizeSourceImage(sourceImage, sizefactor);

	 image = basicRender(resizedImage, framer, showDialog);

         scaleImage();
         pictureBox.Image = image;

	 swapFramerColors(oldColors,framer);
         
         panel.AutoScrollPosition=new Point(Math.Abs(position.X),Math.Abs(position.Y));
         statusBox.Text=getZoomLevelText();
         Cursor.Current=oldCursor;
         recordStats("Render",1);
	 saveDirty=true;
      }

      private void editItem_Click(object sender, System.EventArgs e) {
	 editStyle();
      }
      
      /// <summary>
      /// Calls swapFramerColors with nulls to read the style colors before and after the editor.
      /// Any color the editor changed has its override cleared, so the edit shows; if the inner
      /// matte is overridden red and the style's inner matte is edited to grey, grey shows, while
      /// untouched regions keep their overrides. Cancel returns false without rendering.
      /// </summary>
      private bool editStyle() {
         if(! active) return false;

	 ArrayList noColorOverride=new ArrayList();
	 
	 for(int i=0;i<overrideColors.Count;++i) {
	    noColorOverride.Add(null);
	 }
	 
	 ArrayList theseOverrideColors=swapFramerColors(noColorOverride, framer);
	 FrameEditor fe;
	 if(sourceImage == null) {
	    fe=new FrameEditor(framer, action);
	 } else {
	    fe=new FrameEditor(framer, action, sourceImage);
	 }
	 DialogResult dr=fe.ShowDialog();
	 if(dr==DialogResult.Cancel) return false;
	 
         ArrayList modifiedOverrideColors=swapFramerColors(noColorOverride, framer);
	 
	 bool changedColors=false;
	 for(int i=0;i<overrideColors.Count;++i) {
	    if( ((Color)theseOverrideColors[i])!=((Color)modifiedOverrideColors[i])) {
	    	changedColors=true;
		overrideColors[i]=Color.Transparent;
	    }
	 }
	 
	 if(changedColors) {
	    updateColorSwatch();
	 }
	 
         RunAction(false);
	 recordStats("EditStyle",1);
	 return true;
      }
   


      //Maintaining the styles menu
      
      private string createNewName() {
	 string prefix="MyStyle";
         int num=1;
         for(;styleList[prefix+num]!=null;++num) {}
	 return prefix+num;
      }
      /// <summary>
      /// Exact text match among direct children only; null when none matches.
      /// </summary>
      private MenuItem getMenuItemFromText(MenuItem parent, string text) {
	 foreach(MenuItem mi in parent.MenuItems) {
	    if(mi.Text==text) return mi;
	 }
	 return null;
      }
      /// <summary>
      /// For an existing name, Yes replaces that entry with the new action and checks its item, No
      /// stores the style under a generated name and then opens the rename dialog, and Cancel
      /// changes nothing and returns false. A new name is simply added and selected.
      /// </summary>
      private bool addNamedStyle(string name, IDigitalPhotoUtility style) {
         if(styleList.ContainsKey(name)) {
	    DialogResult result = MessageBox.Show("There is already a style named "+name+".  Would you like to overwrite it?", "Duplicate style name", MessageBoxButtons.YesNoCancel);
	    
	    switch(result) {
	    	case DialogResult.Yes:
         		activateStyle(style);
		  	styleList[name]=action;
	    	    	MenuItem newMenu = getMenuItemFromText(frameMenu, name);
	    	    	if(newMenu == null) {
	    	       		newMenu = getFirstNamedStyleItem();
	    	    	}
	    	    	checkStyleMenuItem(newMenu);
	    		RunAction(false);
	    		return true;
	    	     case DialogResult.No:
	    		name = createNewName();
	    		activateStyle(style);
	    		styleList.Add(name,action);
                        stuffStyleMenu();
                        checkStyleMenuItem(getMenuItemFromText(frameMenu, name));
		    	RunAction(false);
                        renameSelectedStyle();
	    		return true;
	    	     default:
	    		return false;
	    	}
         } else {
	    activateStyle(style);
	    styleList.Add(name,action);
            stuffStyleMenu();
            checkStyleMenuItem(getMenuItemFromText(frameMenu, name));
	    RunAction(false);
	    return true;
         }
      }
      /// <summary>
      /// Copies the current style under a generated name, rebuilds the menu, checks the new item
      /// and renders.
      /// </summary>
      private void addNewStyle() {
	 string name=createNewName();
	 createNewStyle();
         styleList.Add(name,action);
         stuffStyleMenu();   
         checkStyleMenuItem(getMenuItemFromText(frameMenu, name));
	 RunAction(false);
      }
      
      /// <summary>
      /// A new style is created first so the editor works on it; OK leads to the rename dialog and
      /// Cancel leads to the delete prompt. The counter is incremented either way.
      /// </summary>
      private void newStyleItem_Click(object sender, System.EventArgs e) { 
         addNewStyle();
         if(editStyle()) {
            renameSelectedStyle();
         } else {
            deleteSelectedStyle();
         }
	 recordStats("NewStyle",1);
      }

      /// <summary>
      /// Despite its name, currentOverrideColors holds the selected style's own colors, read
      /// without overrides. addNewStyle bakes the overrides into the copy, and writing the saved
      /// colors back onto the new framer undoes that, so the duplicate keeps the original style
      /// colors.
      /// </summary>
      private void duplicateStyleItem_Click(object sender, System.EventArgs e) {
	 ArrayList noColorOverride=new ArrayList();
	 
	 for(int i=0;i<overrideColors.Count;++i) {
	    noColorOverride.Add(null);
	 }
	 
	 ArrayList currentOverrideColors=swapFramerColors(noColorOverride, framer);
	 addNewStyle();
	 swapFramerColors(currentOverrideColors, framer);
	 renameSelectedStyle();
	 recordStats("NewStyle",1);
      }

      /// <summary>
      /// Checks only the given item and records its index; a null item leaves every style unchecked
      /// and the recorded index unchanged.
      /// </summary>
      private void checkStyleMenuItem(MenuItem mi) {
	 foreach(MenuItem other in frameMenu.MenuItems) {
	    if(other==mi) {
	       other.Checked=true;
	       checkedMenuItem=other.Index;
	    } else {
	       other.Checked=false;
	    }
	 }
      }
      /// <summary>
      /// The item right after the separator, or null when the menu has no styles.
      /// </summary>
      private MenuItem getFirstNamedStyleItem() {
	 try {
	    return frameMenu.MenuItems[namedStyleItems.Index+1];
	 } catch {}
	 return null;
      }
      /// <summary>
      /// Falls back to the first style when the name is not found, so it returns null only when
      /// there are no styles.
      /// </summary>
      private MenuItem getNamedStyleItem(string name) {
	 try {
	    for(int i=namedStyleItems.Index; i<frameMenu.MenuItems.Count; ++i) {
	       if(frameMenu.MenuItems[i].Text==name) return frameMenu.MenuItems[i];
	    }
	 } catch {}
	 return getFirstNamedStyleItem();
      }

      /// <summary>
      /// Does nothing until a framer exists. The item is checked even when its name is not in
      /// styleList; only a stored action replaces the action and framer and triggers a render.
      /// </summary>
      private void selectStyleFromMenuItem(MenuItem mi) {
	 SimpleAction loadAction=(SimpleAction)styleList[mi.Text];
	 if(framer!=null) {
	    checkStyleMenuItem(mi);
	    if(loadAction!=null) {
	       action=loadAction;
	       framer=(Framer)action.GetUtilities()[0];
	       RunAction(false);
	    }
	 }
      }
      /// <summary>
      /// The snapshot is taken before switching so Undo returns to the previous style.
      /// </summary>
      private void onMenuClick(object obj, EventArgs ea) {
	 undoableAction("Style Change");
	 selectStyleFromMenuItem((MenuItem)obj);
      }

      /// <summary>
      /// Looks up by the recorded index and returns null when that index is past the end.
      /// </summary>
      private MenuItem getCheckedStyle() {
	 try {
	    return frameMenu.MenuItems[checkedMenuItem];
	 } catch {}
	 return null;
      }

      /// <summary>
      /// Undo snapshots may refer to the removed menu item, so they are dropped.
      /// </summary>
      private void deleteItem_Click(object sender, System.EventArgs e) {
         deleteSelectedStyle();
         nonUndoableAction();
      }

      /// <summary>
      /// The local action hides the field. After confirmation the menu item is removed even when
      /// its name is not in styleList; only a stored style is then deleted and replaced by the
      /// first remaining style, or by a new one when none remain.
      /// </summary>
      private void deleteSelectedStyle() {
	 MenuItem mi=getCheckedStyle();
         SimpleAction action=(SimpleAction)styleList[mi.Text];
         if(MessageBox.Show("Are you sure you want to delete "+mi.Text+"?", "Confirm Delete", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
         frameMenu.MenuItems.Remove(mi);
         if(action==null) return;
	 styleList.Remove(mi.Text);
         MenuItem firstStyle=getFirstNamedStyleItem();
         if(firstStyle==null) {
	    addNewStyle();
         } else {
            selectStyleFromMenuItem(firstStyle);
         }
      }

      private void renameItem_Click(object sender, System.EventArgs e) {
	 renameSelectedStyle();
      }
      /// <summary>
      /// An unchanged name or a name that is already taken leaves the list as it is. Otherwise the
      /// same action is stored under the new key, the old key is removed, and the menu is rebuilt
      /// and the renamed item checked.
      /// </summary>
      private void renameSelectedStyle() {
         MenuItem mi=getCheckedStyle();
         if(mi == null) return;  // possible when calling renameSelectedStyle after new style
      
         ActionNamer an=new ActionNamer(mi.Text);
         if(an.ShowDialog()==DialogResult.OK) {
            if(mi.Text==an.ActionName) return;
	    
	    if(styleList[an.ActionName]!=null) {
	       MessageBox.Show("The name "+an.ActionName+" is already taken.  Please choose a unique name.");
	       return;
	    }
	    
	    styleList.Add(an.ActionName, styleList[mi.Text]);
	    styleList.Remove(mi.Text);
	    
	    stuffStyleMenu();
	    checkStyleMenuItem(getNamedStyleItem(an.ActionName));
         }
      }

      /// <summary>
      /// Maps "PhotoFramer" to the calling assembly's version and the Framer and Mailer assembly
      /// names to theirs; Hashtable.Add throws on a duplicate key, so the three keys must differ.
      /// </summary>
      private static Hashtable createVersionInfoTable() {
         Hashtable versionInfo=new Hashtable();
         AssemblyName an=Assembly.GetCallingAssembly().GetName();
         versionInfo.Add("PhotoFramer", an.Version);

	 Type framerType=typeof(Framer);
	 AssemblyName framerInfo=framerType.Assembly.GetName();
	 versionInfo.Add(framerInfo.Name,framerInfo.Version);

	 Type mailerType=typeof(Mailer);
	 AssemblyName mailerInfo=mailerType.Assembly.GetName();
	 versionInfo.Add(mailerInfo.Name,mailerInfo.Version);
	 
         return versionInfo;
      }
      /// <summary>
      /// The relative name puts the file in the current working directory, not the application
      /// folder.
      /// </summary>
      private void writeVersionInfo() {
         Hashtable versionInfo=createVersionInfoTable();

         string fileName="VersionInfo.xml";
         System.IO.Stream outputStream=File.Create(fileName);
         SoapFormatter soapMaster=new SoapFormatter();
         soapMaster.AssemblyFormat=FormatterAssemblyStyle.Simple;
         soapMaster.Serialize(outputStream,versionInfo);
         outputStream.Close();
      }

      private void versionInfoItem_Click(object sender, System.EventArgs e) { writeVersionInfo(); }
      
      /// <summary>
      /// The fit scale never goes above 1, so small pictures are not enlarged; a panel 600 by 450
      /// and an image 1200 by 600 give min(0.5, 0.75) = 0.5.
      /// </summary>
      private float calcAutoScale() {
	 if(image==null) return 1.0f;
	 return Math.Min(1.0f, Math.Min(((float)panel.Width)/image.Width, ((float)panel.Height)/image.Height));
      }

      /// <summary>
      /// The picture box is reset to the image's pixel size before Control.Scale multiplies it, so
      /// repeated calls do not compound. Scale also moves the box, which centerImage then corrects.
      /// </summary>
      private void scaleImage() {
         if(image == null) return;
         pictureBox.Width=image.Width;
         pictureBox.Height=image.Height;
         
         float myZoomLevel;
         if(zoom==-1.0) {
            myZoomLevel=calcAutoScale();
         } else {
            myZoomLevel=zoom*printScale;
         }
         
         pictureBox.Scale(myZoomLevel);
         
         centerImage();
         calcImageRect(myZoomLevel);
         statusBox.Text=getZoomLevelText();
      }

      /// <summary>
      /// Child positions are relative to the scrolled view, so scrolling is reset to the origin
      /// while the box is placed; a 400 pixel wide box in a 600 pixel panel gets Left = 100.
      /// </summary>
      private void centerImage() {
         Point position=panel.AutoScrollPosition;
         panel.AutoScrollPosition=new Point(0,0);
         
         if(pictureBox.Width < panel.Width) {
            pictureBox.Left=(panel.Width - pictureBox.Width) / 2;
         } else {
            pictureBox.Left=0;
         }
         
         if(pictureBox.Height < panel.Height) {
            pictureBox.Top=(panel.Height - pictureBox.Height) / 2;
         } else {
            pictureBox.Top=0;
         }
         panel.AutoScrollPosition=position;
      }

      /// <summary>
      /// Unchecks every View item, then checks the one matching the truncated percentage; -1 gives
      /// -100 for fit. A stepped zoom such as 0.55 gives 55 and leaves nothing checked.
      /// </summary>
      private void checkZoomMenuItem() {
         foreach(MenuItem item in viewItem.MenuItems) {
            item.Checked=false;
         }
         
         int iZoom = (int)(zoom*100);
         switch(iZoom) {
            case -100:
               autoFitItem.Checked=true;
               break;
            case 25:
               percent25Item.Checked=true;
               break;
            case 50:
               percent50Item.Checked=true;
               break;
            case 100:
               percent100Item.Checked=true;
               break;
            case 200:
               percent200Item.Checked=true;
               break;
         }
      }

      private void autoFitItem_Click(object sender, System.EventArgs e) {
         zoom=-1.0f;
         scaleImage();
         checkZoomMenuItem();
      }

      private void zoomInItem_Click(object sender, System.EventArgs e) {
         zoomIn();
      }
      /// <summary>
      /// Starting from fit, the current fit scale becomes the base; each step multiplies by 1.1 up
      /// to 4.0, so 0.5 becomes 0.55.
      /// </summary>
      private void zoomIn() {
         if(zoom==-1.0) {
            zoom=calcAutoScale();
         }
         zoom=(float)Math.Min(zoom*1.1, 4.0);
         scaleImage();
         checkZoomMenuItem();
      }
      private void zoomOutItem_Click(object sender, System.EventArgs e) {
         zoomOut();
      }
      /// <summary>
      /// Each step multiplies by 0.9 down to 0.1.
      /// </summary>
      private void zoomOut() {
         if(zoom==-1.0) {
            zoom=calcAutoScale();
         }
         
         zoom=(float)Math.Max(zoom*0.9, 0.1);
         scaleImage();
         checkZoomMenuItem();
      }
      /// <summary>
      /// Fixed levels that each match a case in checkZoomMenuItem, so their entry gets the check
      /// mark.
      /// </summary>
      private void percent25Item_Click(object sender, EventArgs e) {
         zoom=.25f;
         scaleImage();
         checkZoomMenuItem();
      }
      private void percent50Item_Click(object sender, EventArgs e) {
         zoom=.50f;
         scaleImage();
         checkZoomMenuItem();
      }
      private void percent100Item_Click(object sender, EventArgs e) {
         zoom=1.0f;
         scaleImage();
         checkZoomMenuItem();
      }
      private void percent200Item_Click(object sender, EventArgs e) {
         zoom=2.0f;
         scaleImage();
         checkZoomMenuItem();
      }

      /// <summary>
      /// In fit mode the shown percentage is the fit scale divided by printScale, for example 0.5
      /// over 1 gives "MyStyle1 50%"; the checked style's name comes first.
      /// </summary>
      private string getZoomLevelText() {
	 int iZoom=(int)(zoom*100);
	 if(zoom==-1) iZoom=(int) ((calcAutoScale()/printScale)*100);
	 MenuItem checkedStyle=getCheckedStyle();
	 string styleName="";
	 if(checkedStyle!=null) styleName=checkedStyle.Text;
	 return styleName+" "+iZoom+"%";
      }

      /// <summary>
      /// The registry number is multiplied by seven and added to a fixed base tick count. When the
      /// value is missing the user is told and tick 0 is returned.
      /// </summary>
      private System.DateTime getRegVal() {
	 long date=new DateTime(1999,3,28,9,30,0).Ticks;
	 long ticks;
	 try {
		ticks=Int64.Parse(Application.UserAppDataRegistry.GetValue("PictureVentString").ToString())*7+date;
	} catch {
		MessageBox.Show("PhotoFramer installation is corrupt and cannot be repaired", "Please Reinstall PhotoFramer");
		ticks=0;
	}
	
	return new DateTime(ticks);
      }
      
      /// <summary>
      /// Claims read from the key file; only Date can change after construction.
      /// </summary>
      public class Registration {
	 private string name, email, product, version;
	 private int accessClass;
	 private System.DateTime date, expiration;
	 
	 public Registration(string name, string email, string product, string version, int accessClass, DateTime date, DateTime expiration) {
	       this.name=name;
	       this.email=email;
	       this.product=product;
	       this.version=version;
	       this.accessClass=accessClass;
	       this.date=date;
	       this.expiration=expiration;
	 }
	 
	 public string Name {get {return name; }}
	 public string Email {get {return email;}}
	 public string Product {get {return product;}}
	 public string Version {get {return version;}}
	 public int AccessClass {get {return accessClass;}}
	 public System.DateTime Date {get {return date;} set {date=value;}}
	 public System.DateTime Expiration {get {return expiration;}}
      }
      
      /// <summary>
      /// Set by ConfirmRegistration and read by the window caption and crash reports.
      /// </summary>
      public static Registration User=null;
	
      /// <summary>
      /// Whitespace is kept because the signature covers the exact text. The signature is checked
      /// with the key embedded in the document, and that key's text must also equal the built-in
      /// public key, so a document signed with any other key is refused. ProductKey children then
      /// override the defaults, and any other product name returns null. AccessClass 1 ends 15 days
      /// after the registry time and is refused while that time lies in the future. Missing
      /// elements or unparsable numbers throw to the caller.
      /// </summary>
      private Registration verifyKey(string fileName) {
	 SignedXml silv=new SignedXml();

         XmlDocument doc = new XmlDocument();
         doc.PreserveWhitespace=true;
         doc.Load(fileName);

         // Get the element containing the signature
         XmlNodeList theList = doc.GetElementsByTagName("Signature");      
         silv.LoadXml((XmlElement)theList[0]);

         AsymmetricAlgorithm rsaKey;
	 if(silv.CheckSignatureReturningKey(out rsaKey)) {
	    Console.WriteLine("Signature check OK");
	 } else {
	    Console.WriteLine("Signature check FAILED");
	    return null;
	 }
          
         // Check that it has been signed with the expected key
         XmlDocument pubKeyDoc = new XmlDocument();
         pubKeyDoc.PreserveWhitespace=true;
         pubKeyDoc.LoadXml("<RSAKeyValue><Modulus>tj2wCvPwIlg9O1DAS/OCxcKrdXUJcf09Dcc7+zNDG6PeeiIskGbTvXouBhatEy3lHq1KBzKiDgyI+2CDdB6NC+HZ8hektweReOcGGNfHKh+9jrIhnmJF8btJRDvynQ4Lo8mwsBYZ5y6uc4z4QIKhJGF5fa4syVEMtaApsyYG9yc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
         XmlNodeList builtinKeyList=pubKeyDoc.GetElementsByTagName("RSAKeyValue");
         
         XmlNodeList keyInfoList=doc.GetElementsByTagName("RSAKeyValue");
         if(((XmlElement)keyInfoList[0]).InnerText!=((XmlElement)builtinKeyList[0]).InnerText) return null;
	 
	 // Finally go through all the claims of key validity
         theList=doc.GetElementsByTagName("ProductKey");

	 IEnumerator ie=theList[0].GetEnumerator();

         // Assume all parameters are missing on our first pass to allow detection
	 string name="UNREGISTERED!", email="", product="", version="";
	 int accessClass=0;
	 DateTime date=new DateTime(0);
	 DateTime expiration=new DateTime(DateTime.MaxValue.Ticks);
	 while(ie.MoveNext()) {
	    XmlNode node = (XmlNode)ie.Current;
	    switch(node.Name) {
	       case "Name":
		  name=node.InnerText;
		  break;
	       case "Email":
		  email=node.InnerText;
		  break;
	       case "Product":
		  product=node.InnerText;
		  break;
	       case "Version":
		  version=node.InnerText;
		  break;
	       case "AccessClass":
		  accessClass=Int32.Parse(node.InnerText);
		  break;
	       case "Date":
		  date=new DateTime(Int64.Parse(node.InnerText));
		  break;
	       case "Expires":
		  expiration=new DateTime(Int64.Parse(node.InnerText));
		  break;
	    }
	 }
	 if(product != "PhotoFramer") return null;

         if(accessClass==1) {
	    DateTime regDate=getRegVal();
	    if(regDate.Ticks>DateTime.Now.Ticks) return null;
	    expiration=regDate+TimeSpan.FromDays(15);
	 }

	 return new Registration(name, email, product, version, accessClass, date, expiration);
      }
      
      private bool ConfirmRegistration() {
	 return ConfirmRegistration(false);
      }
      /// <summary>
      /// Any exception while reading the key counts as no key: a placeholder registration already
      /// expired is stored and false is returned. An expired key also returns false. Otherwise,
      /// unless nowarn is set, fewer than 15 days left brings a warning with whole days, so 9.5
      /// days shows 9.
      /// </summary>
      private bool ConfirmRegistration(bool nowarn) {
        try {
          User=
             verifyKey(AppDomain.CurrentDomain.SetupInformation.ApplicationBase+"PhotoFramer.framerkey");
	} catch {
	}
	if(User==null) {
	   MessageBox.Show("Missing or invalid authentication key file","Reinstall or contact support@framesoft.example");
	   User=new Registration("Missing or invalid authentication key file","", "PhotoFramer", "0.0", 1, DateTime.Now, DateTime.Now);
	   return false;
        }
	if(User.Expiration<DateTime.Now) {
	   MessageBox.Show("Your PhotoFramer registration key has expired.","Please register or contact support@framesoft.example");
	   return false;
	} else if(!nowarn && User.Expiration-DateTime.Now<TimeSpan.FromDays(15)) {
	   TimeSpan timeleft=new TimeSpan(User.Expiration.Ticks-DateTime.Now.Ticks);
	   MessageBox.Show("Your PhotoFramer Registration key will expire in "+timeleft.Days+" days","Please register soon!");
	}
	this.Text=generateCaption();
        return true;
      }
      /// <summary>
      /// The existing key file's ReadOnly flag is cleared with XOR, which is right because the flag
      /// is known to be set at that point, so the copy can overwrite it. The new file is marked
      /// ReadOnly and checked once more; any error is shown as its message.
      /// </summary>
      private void installKey(string fileName) {
	 try {
            if(MessageBox.Show("Would you like to install a new key?", "New key file installation", MessageBoxButtons.OKCancel) == DialogResult.OK) {
               string fn=AppDomain.CurrentDomain.SetupInformation.ApplicationBase+"PhotoFramer.framerkey";
               FileAttributes fa=FileAttributes.Normal;
               if(File.Exists(fn)) {
                  fa=File.GetAttributes(fn);
                  // must remove ReadOnly flag before replacing file.
                  if((fa&FileAttributes.ReadOnly)!=0) {
                     File.SetAttributes(fn, fa^FileAttributes.ReadOnly);
                  }
               }
               File.Copy(fileName,fn,true);
               File.SetAttributes(fn, fa|FileAttributes.ReadOnly);
	
	    	ConfirmRegistration();
	    	MessageBox.Show("New Key Installed", "New key installed!");
	    }
	 }
	 catch (Exception e) {
	    MessageBox.Show(e.Message,"Invalid parameter");
	 }
      }

      /// <summary>
      /// Ctrl+Shift with plus or minus zooms; the arrow keys scroll by 10 pixels, using Math.Abs
      /// because AutoScrollPosition reads back negative; Ctrl+Shift+V writes the version file.
      /// </summary>
      private void keyDownProcessor(object obj, KeyEventArgs kea) {
	 if(kea.KeyCode == Keys.Oemplus && kea.Control && kea.Shift) {
	    zoomIn();
	 } else if(kea.KeyCode == Keys.OemMinus && kea.Control && kea.Shift) {
	    zoomOut();
	 }
	 else if(kea.KeyCode == Keys.Right) {
	    panel.AutoScrollPosition=new Point(Math.Abs(panel.AutoScrollPosition.X)+10, Math.Abs(panel.AutoScrollPosition.Y));
	    panel.Update();
	 } else if(kea.KeyCode == Keys.Left) {
	    panel.AutoScrollPosition=new Point(Math.Abs(panel.AutoScrollPosition.X)-10, Math.Abs(panel.AutoScrollPosition.Y));
	    panel.Update();
	 } else if(kea.KeyCode == Keys.Up) {
	    panel.AutoScrollPosition=new Point(Math.Abs(panel.AutoScrollPosition.X), Math.Abs(panel.AutoScrollPosition.Y)-10);
	    panel.Update();
	 } else if(kea.KeyCode == Keys.Down) {
	    panel.AutoScrollPosition=new Point(Math.Abs(panel.AutoScrollPosition.X), Math.Abs(panel.AutoScrollPosition.Y)+10);
	    panel.Update();
	 } else if(kea.KeyCode==Keys.V && kea.Control && kea.Shift) {
	    writeVersionInfo();
	 }
      }


      public Form MainWindow { get { return this;} }
      /// <summary>
      /// The context members below perform no substitution or lookup: text and keywords come back
      /// unchanged, metadata queries return null and brace matching returns 0.
      /// </summary>
      public string ReplaceKeyPhrases(string text) {
         return text;
      }
      string IDPUContext.ReplaceKeyPhrases(string text, System.Drawing.Image image) { return text; }
      string IDPUContext.ReplaceKeyPhrases(string text, System.Drawing.Image image, IFileMetaData fileMetaData) { return text; }

      public IImageMetaData GetImageMetaData(System.Drawing.Image image) {
         return null;
      }
      public int FindMatchingBrace(string s,int start) {
	      return 0;
      }

      public IDPUMetaData GetDPUMetaData() {
	 return null;
      }
      public IComputerMetaData GetComputerMetaData() {
	 return null;
      }
      
      public string ExtractKeyword(string keyPhrase) { return keyPhrase; }
      
      /// <summary>
      /// Expects rendered-image pixel coordinates; GetPixel throws outside the bitmap.
      /// </summary>
      private Color getColorFromLocation(Point point) {
	 return image.GetPixel(point.X, point.Y);
      }

      /// <summary>
      /// Turns the click into rendered-image pixels by undoing the display scale: at zoom 0.5 with
      /// printScale 1, a click at (100, 40) maps to (200, 80). Region 0 is the photo, where the
      /// eyedropper takes the color; region k above 0 sets override k-1 to the current color, after
      /// an undo snapshot; a negative region is ignored.
      /// </summary>
      private void pictureBox_Click(object sender, System.EventArgs e) {
         if(image==null) return;

         Point loc=pictureBox.PointToClient(MousePosition);

	 float scaleFactor=1.0f/(zoom*printScale);
	 if(zoom==-1) scaleFactor=1.0f/calcAutoScale();
	 loc.X=(int)Math.Round(loc.X*scaleFactor);
	 loc.Y=(int)Math.Round(loc.Y*scaleFactor);
         
         int region=framer.GetRegion(loc, resizedImage);
	 if(region<0) return;
	 
	 if(region==0) {
	    setCurrentColor(getColorFromLocation(loc));
	 } else {
	    undoableAction("Color Change");
	    overrideColors[region-1]=currentColor;
	    updateColorSwatch();
            RunAction(false);
	 }
         
      }

      /// <summary>
      /// Eyedropper over the photo and paint bucket over the frame; the cursor is reassigned only
      /// when it changes.
      /// </summary>
      private void pictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
	 Point mousePos=pictureBox.PointToClient(MousePosition);
	 if(imageRect.Contains(mousePos)) {
	    if(Cursor.Current!=eyedropper) {
               Cursor.Current=eyedropper;
	       this.Cursor=eyedropper;
	       pictureBox.Cursor = eyedropper;
	    }
	 } else {
	    if(Cursor.Current!=paintbucket) {
               Cursor.Current=paintbucket;
	       this.Cursor=paintbucket;
	       pictureBox.Cursor = paintbucket;
	    }
	 }
      }

      /// <summary>
      /// Only the style's framer is serialized, not the whole action; the default file name is the
      /// checked style's name in the application folder.
      /// </summary>
      private void exportStyleItem_Click(object sender, System.EventArgs e) {
         if(! active) return;

         SaveFileDialog sfd=new SaveFileDialog();
         sfd.Title="Export Style";
         sfd.DefaultExt="*.dpuu";
	 sfd.Filter="Digital Photo Utilities Utility file(*.dpuu)|*.dpuu";
         sfd.FileName=AppDomain.CurrentDomain.SetupInformation.ApplicationBase+getCheckedStyle().Text+".dpuu";

         if(sfd.ShowDialog()!=DialogResult.OK) return;
	 
	 Stream outputStream=File.Create(sfd.FileName);
	 SoapFormatter soapMaster=new SoapFormatter();
	 soapMaster.AssemblyFormat=FormatterAssemblyStyle.Simple;
	 soapMaster.Serialize(outputStream, action.GetUtilities()[0]);
	 outputStream.Close();
      }

      /// <summary>
      /// Deserialization goes through StyleBinder, so only style types can appear. The file's base
      /// name becomes the style name, and addNamedStyle handles a name that is already taken.
      /// </summary>
      private void importStyleItem_Click(object sender, System.EventArgs ea) {
         if(! active) return;

         OpenFileDialog ofd=new OpenFileDialog();
	 IDigitalPhotoUtility dpu=null;
         ofd.Title="Import Style";
         ofd.InitialDirectory=AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
         ofd.DefaultExt="*.dpuu";
	 ofd.Filter="Digital Photo Utilities Utility file(*.dpuu)|*.dpuu";
         if(ofd.ShowDialog()!=DialogResult.OK) return;
         Stream inputStream=null;
         try {
            inputStream=File.OpenRead(ofd.FileName);
            SoapFormatter soapMaster=new SoapFormatter();
            soapMaster.AssemblyFormat=FormatterAssemblyStyle.Simple;
            soapMaster.Binder=new StyleBinder();
            dpu=(IDigitalPhotoUtility)soapMaster.Deserialize(inputStream);
         } catch (Exception e) {
            Console.WriteLine("Exception encountered while loading style file "+ofd.FileName+":"+e);
            MessageBox.Show(null, "Problem reading style file "+ofd.FileName, "File Load Error");
         } finally {
            if(inputStream != null) inputStream.Close();
         }
	 if(dpu!=null) {
	    addNamedStyle(Path.GetFileNameWithoutExtension(ofd.FileName),dpu);
	 }
      }

      /// <summary>
      /// Goes through saveStyleList, so an existing file at the chosen path is first copied to its
      /// backup name.
      /// </summary>
      private void saveAllStylesItem_Click(object sender, System.EventArgs e) {
         if(! active) return;

         SaveFileDialog sfd=new SaveFileDialog();
         sfd.Title="Save Styles";
         sfd.DefaultExt="*.pfsf";
         sfd.AddExtension=true;
         sfd.Filter="PhotoFramer Setup Files(*.pfsf)|*.pfsf";
         sfd.FileName=AppDomain.CurrentDomain.SetupInformation.ApplicationBase+"My Frame Styles.pfsf";

         if(sfd.ShowDialog()!=DialogResult.OK) return;
	 saveStyleList(sfd.FileName);
      }

      /// <summary>
      /// The checked style's name is remembered before loading and selected again if the new list
      /// has it; otherwise the first style or a new one is selected. Undo is cleared first because
      /// its snapshots refer to menu items that loading rebuilds.
      /// </summary>
      private void loadAllStylesMenu_Click(object sender, System.EventArgs e) {
         if(! active) return;
         
	 string checkedString=getCheckedStyle().Text;
	 
         OpenFileDialog ofd=new OpenFileDialog();
         ofd.Title="Load Styles";
         ofd.InitialDirectory=AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
         ofd.DefaultExt="*.pfsf";
         ofd.Filter="PhotoFramer Setup Files(*.pfsf)|*.pfsf";
         if(ofd.ShowDialog()!=DialogResult.OK) return;
	 
         nonUndoableAction();
	 loadStyleList(ofd.FileName);
	 
	 MenuItem mi=getNamedStyleItem(checkedString);
         if(mi==null) {
            addNewStyle();
         } else {
            selectStyleFromMenuItem(mi);
         }
      }

      //this calculates the factor used to resize an image
      private float calculateSizingFactor(System.Drawing.Image source) {
	 // With downsampling off the factor is 1 and printScale is not touched. Otherwise the framed
	 // size is the source times the framer's expansion, and the factor fits it on the primary
	 // monitor without going over 1: a 4000 by 3000 source with 1.2 expansion is 4800 by 3600, and
	 // a 1920 by 1080 screen gives min(0.4, 0.3) = 0.3.
	 if(!Downsample) return 1.0f;
	 
	 int screenwidth=SystemInformation.PrimaryMonitorSize.Width;
	 int screenheight=SystemInformation.PrimaryMonitorSize.Height;

	 printScale=1.0f;
	 SizeF framerImageScale=framer.ExpansionFactor(source);
	 SizeF newSize=new SizeF(source.Width*framerImageScale.Width,source.Height*framerImageScale.Height);
	 
         float myZoomLevel=Math.Min(screenwidth/newSize.Width,screenheight/newSize.Height);
	 if(myZoomLevel>1.0f) return 1.0f;
	 return myZoomLevel;
      }

      /// <summary>
      /// A factor of exactly 1 returns the source itself, which must then be a Bitmap. Otherwise
      /// the size is truncated, so 4000 by 3000 at 0.3 becomes 1200 by 900, and the source's pixel
      /// format must allow drawing into it.
      /// </summary>
      private Bitmap resizeSourceImage(System.Drawing.Image source, float factor) {
         if(factor==1.0f) return (Bitmap)source;

         Bitmap newimage=new Bitmap((int)(source.Width*factor), (int)(source.Height*factor), source.PixelFormat);
         Graphics g=Graphics.FromImage(newimage);
	 
	 g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
	 
         g.DrawImage(source, 0, 0, source.Width*factor, source.Height*factor);
	 g.Dispose();
	 
	 return newimage;
      }
      /// <summary>
      /// Each setting falls back to its own default when missing or unreadable: save quality 80,
      /// email quality 70, no save-size prompt, email and print size prompts on.
      /// </summary>
      private void restoreRegistrySizeMode() {
         try { SaveQuality=Int32.Parse(Application.UserAppDataRegistry.GetValue("SaveQuality").ToString()); } catch {SaveQuality=80;}
	 try { querySaveSize=Boolean.Parse(Application.UserAppDataRegistry.GetValue("QuerySaveSize").ToString());} catch {querySaveSize=false;}
         try { EmailQuality=Int32.Parse(Application.UserAppDataRegistry.GetValue("EmailQuality").ToString()); } catch {EmailQuality=70;}
	 try { queryEmailSize=Boolean.Parse(Application.UserAppDataRegistry.GetValue("QueryEmailSize").ToString()); } catch {queryEmailSize=true;}
	 try { queryPrintSize=Boolean.Parse(Application.UserAppDataRegistry.GetValue("QueryPrintSize").ToString()); } catch {queryPrintSize=true;}
      }

      private void optionItem_Click(object sender, System.EventArgs e) {
	 Options dlg=new Options(this);
	 dlg.ShowDialog(this);
      }

      private void checkNewVersionItem_Click(object sender, System.EventArgs e) {
         VersionInfo update=new VersionInfo(createVersionInfoTable());
         update.ShowDialog();
      }

      private void RegInfoItem_Click(object sender, System.EventArgs e) {
         RegistrationInfo regInfo=new RegistrationInfo(User);
         regInfo.ShowDialog(this);
      }
      /// <summary>
      /// The address is opened through the shell's default handler.
      /// </summary>
      private void helpItem_Click(object sender, System.EventArgs e) {
         string address="http://www.framesoft.example/PhotoFramer/manual/manual.htm";
         if(Type.GetType("Mono.Runtime")!=null) Process.Start("xdg-open", "\""+address+"\""); // Mono hands no address to the desktop's opener.
         else Process.Start(address);
      }

      /// <summary>
      /// Prefers the printer's resolution marked High and otherwise takes the first listed one; an
      /// empty list throws.
      /// </summary>
      private PrinterResolution getHighQualityResolution(PrintDocument prnDoc) {
	 foreach(PrinterResolution res in prnDoc.DefaultPageSettings.PrinterSettings.PrinterResolutions) {
	    if(res.Kind==PrinterResolutionKind.High) {
	       return res;
	    }
	 }
	 return prnDoc.DefaultPageSettings.PrinterSettings.PrinterResolutions[0];
      }

      /// <summary>
      /// Prints either after the size dialog returns OK or at the stored default size, with -1
      /// meaning the first size. The registration is checked again afterwards.
      /// </summary>
      private void printItem_Click(object sender, System.EventArgs e) {
	 
	 if(sourceImage==null) return;
	 prnDoc.DocumentName="PhotoFramer "+Path.GetFileName(sourceFile);
	 prnDoc.DefaultPageSettings.PrinterResolution=getHighQualityResolution(prnDoc);
	 
	 if(queryPrintSize) {
	    PrintSizer psizer=new PrintSizer(this, prnDoc);
	    if(psizer.ShowDialog()==DialogResult.OK) prnDoc.Print();
	 } else {
   	    ArrayList sizes=PrintSizer.StuffSizeList(this, prnDoc);
   	    int defaultsize=ImageSizer.GetDefaultValue("PrintSize");
   	    if(defaultsize==-1) defaultsize=0;
   	    PrintSizer.SetPrintSize(this, prnDoc, (PrintSizer.PrintingSize)sizes[defaultsize]);
   	    prnDoc.Print();
	 }

	 active=ConfirmRegistration(true);
      }
      /// <summary>
      /// Page coordinates start at the printable area, so half the unprintable border is subtracted
      /// to place the margin box: a page 850 wide with 800 printable shifts left by 25, so a 100
      /// margin becomes 75. That half border is also stored as the setup dialog's minimum margins.
      /// With aspect adjustment on, the framer is refitted to the print size, or to the margin box
      /// when the width is negative.
      /// </summary>
      private void OnPrintPage(object obj, PrintPageEventArgs ppea) {
	 Graphics g=ppea.Graphics;

	 RectangleF bounds;
	 // Mono's printing Graphics reports an empty visible clip: take the margins then, too.
	 if(g.VisibleClipBounds.X<0 || g.VisibleClipBounds.IsEmpty) {
	    bounds=ppea.MarginBounds;
	 } else {
	    bounds=new RectangleF(
			  ppea.MarginBounds.Left-(ppea.PageBounds.Width-g.VisibleClipBounds.Width)/2.0f, 
			  ppea.MarginBounds.Top-(ppea.PageBounds.Height-g.VisibleClipBounds.Height)/2.0f,
			  ppea.MarginBounds.Width, 
			  ppea.MarginBounds.Height);
	    PrintSizer.SetupDlg.MinMargins=new Margins(
			(int)((ppea.PageBounds.Width-g.VisibleClipBounds.Width)/2.0f),
			(int)((ppea.PageBounds.Width-g.VisibleClipBounds.Width)/2.0f),
			(int)((ppea.PageBounds.Height-g.VisibleClipBounds.Height)/2.0f),
			(int)((ppea.PageBounds.Height-g.VisibleClipBounds.Height)/2.0f));
	 }

	 if(AdjustPrintAspectRatio) {
		if(PrintSize.Width<0) {
		    Framer printFramer=framer.AdjustAspectRatio(SourceImage, new Size((int)bounds.Width, (int)bounds.Height));
		    drawIsoScaledImage(g,RenderSized(SourceImage, 1.0f, printFramer),bounds);
		} else {
		    Framer printFramer=framer.AdjustAspectRatio(SourceImage, PrintSize);
	            drawIsoScaledImage(g, RenderSized(SourceImage,1.0f,printFramer),bounds);
		}
	 } else {
	    drawIsoScaledImage(g, RenderSized(SourceImage,1.0f),bounds);
	 }
      }

      /// <summary>
      /// Fits the image inside the target box while keeping its proportions: 1200 by 800 into 700
      /// by 700 compares 1.71 with 1.14, so width stays 700 and height becomes 800 * 700 / 1200 =
      /// 466. The result is then centered in the bounds or placed at their top-left corner.
      /// </summary>
      private void drawIsoScaledImage(Graphics g, System.Drawing.Image printImage, RectangleF bounds) {
	 if(printImage==null) return;
	 int width=PrintSize.Width;
	 int height=PrintSize.Height;
	 if(width<0) {
	    width=(int)bounds.Width;
	    height=(int)bounds.Height;
	 }
    
	 if((float)printImage.Width/width>(float)printImage.Height/height) {
	    height=(printImage.Height*width)/printImage.Width;
	 } else {
	    width=(printImage.Width*height)/printImage.Height;
	 }

	 g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
	 if(CenterPrint) {
	    g.DrawImage(printImage, bounds.X+(bounds.Width-width)/2, 
		               bounds.Y+(bounds.Height-height)/2, width, height);
	 } else {
	    g.DrawImage(printImage, bounds.X, bounds.Y, width, height);
	 }
      }
      
      /// <summary>
      /// With the prompt on, the dialog's own image goes to the mailer; otherwise the image is
      /// rendered at the stored default email size, with -1 meaning the first size.
      /// </summary>
      private void emailItem_Click(object sender, System.EventArgs e) {
	 if(sourceImage==null) return;
	 
	 if(queryEmailSize) {
	    ImageSizer isizer=new ImageSizer(this, true);
	    if(isizer.ShowDialog()==DialogResult.OK) mailerAction.Real_Doit(isizer.Image,mailer,this);
	 } else {
	    ArrayList sizes=ImageSizer.StuffEmailSizeList(this);
	    int defaultemail=ImageSizer.GetDefaultValue("EmailSize");
	    if(defaultemail==-1) defaultemail=0;
            System.Drawing.Image im=RenderSized(SourceImage, ((ImageSizer.ImageSize)sizes[defaultemail]).ScaleFactor);
            mailerAction.Real_Doit(im,mailer,this);
            active=ConfirmRegistration(true);
	 }
      }
      /// <summary>
      /// Holds a reference to the framer rather than a copy, a copy of the override list and the
      /// checked menu item. restoreState reselects the style, which reloads the framer from
      /// styleList when that name is still stored, so the saved framer matters only when it is not.
      /// </summary>
      internal class UndoState {
	 private string name;
	 internal UndoState(PhotoFramer pf, string title) {
	    name=title;
	    undoFramer=pf.framer;
	    undoCurrentColor=pf.currentColor;

	    undoOverrideColors=new ArrayList();
	    undoOverrideColors.AddRange(pf.overrideColors);
	    styleMenuItem=pf.getCheckedStyle();
	 }
	 internal void restoreState(PhotoFramer pf) {
	    pf.framer=undoFramer;
	    pf.currentColor=undoCurrentColor;
	    pf.overrideColors=undoOverrideColors;
            pf.selectStyleFromMenuItem(styleMenuItem);
            pf.statusBar.Refresh();
	 }
	internal string Name { get {return name;} }
	 private DigitalPhotoUtilities.Framer undoFramer;
	 private System.Drawing.Color undoCurrentColor;
	 private ArrayList undoOverrideColors;
	 private MenuItem styleMenuItem;
      }
      
      /// <summary>
      /// Only the latest snapshot is kept; an earlier one is replaced.
      /// </summary>
      private void undoableAction(string title) {
	 undoState=new UndoState(this, title);
      }
      private void nonUndoableAction() {
	 undoState=null;
	 redoState=null;
      }

      private void undoItem_Click(object sender, System.EventArgs e) {
	 restoreState();
      }
      /// <summary>
      /// Undo saves the present state as redo before restoring, and redo saves it as undo, so the
      /// one menu item alternates: after "Suggest Colors", undo brings back the old colors and the
      /// item then reads "Redo Suggest Colors".
      /// </summary>
      private void restoreState() {
	 if(undoState==null) {
	    if(redoState!=null) {
	       undoState=new UndoState(this, redoState.Name);
	       redoState.restoreState(this);
	       redoState=null;
	       RunAction(false);
	    }
	 } else {
	    redoState=new UndoState(this, undoState.Name);
	    undoState.restoreState(this);
	    undoState=null;
	    RunAction(false);
	 }
      }
      
      /// <summary>
      /// Opening the menu while an undo exists discards any redo, so a new change ends the redo
      /// chain.
      /// </summary>
      private void editMenuItem_Popup(object sender, System.EventArgs e) {
	 if(undoState==null) {
	    if(redoState==null) {
	       undoItem.Text="Can't Undo";
	       undoItem.Enabled=false;
      	    } else {
	       undoItem.Text="Redo "+redoState.Name;
	       undoItem.Enabled=true;
	    }
	 } else {
	    undoItem.Text="Undo "+undoState.Name;
	    undoItem.Enabled=true;
	    redoState=null;
	 }
      }


      private enum rotateDirection { Right, Left };
      /// <summary>
      /// JPEG re-encoding with a rotation parameter; image here is the parameter, so the copy
      /// rotated for Mono never touches the field. The wait cursor is set here and restored by the
      /// caller.
      /// </summary>
      private void saveToStream(System.IO.Stream stream, System.Drawing.Image image, rotateDirection direction) {
	 System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
	 ImageCodecInfo[] encoders=ImageCodecInfo.GetImageEncoders();
	 EncoderParameters parms=new EncoderParameters(1);

	 long rotation=(long)EncoderValue.TransformRotate90;
	 if(direction==rotateDirection.Left) rotation=(long)EncoderValue.TransformRotate270;
	 
	 parms.Param[0]=new EncoderParameter(System.Drawing.Imaging.Encoder.Transformation, rotation);
	 if(Type.GetType("Mono.Runtime")!=null) {
	    // libgdiplus ignores the transformation: turn a copy, then save that.
	    image=(System.Drawing.Image)image.Clone();
	    image.RotateFlip(direction==rotateDirection.Left ? RotateFlipType.Rotate270FlipNone : RotateFlipType.Rotate90FlipNone);
	 }
	 
	 image.Save(stream, encoders[1], parms);
      }

      /// <summary>
      /// Undo is cleared because snapshots refer to the unrotated picture. The memory stream stays
      /// open since an image made by Image.FromStream needs its stream for as long as it lives. The
      /// new source is then rendered again.
      /// </summary>
      private void rotateRightItem_Click(object sender, System.EventArgs e) {
	    if(image==null) return;
	    
	    System.Windows.Forms.Cursor oldCursor=System.Windows.Forms.Cursor.Current;
	    
	    nonUndoableAction();
	    System.IO.Stream ms=new System.IO.MemoryStream(100);
	    
	    saveToStream(ms, sourceImage, rotateDirection.Right);
	    ms.Position=0;
	    sourceImage=System.Drawing.Image.FromStream(ms);
	    RunAction(false);
	    System.Windows.Forms.Cursor.Current=oldCursor;
      }

      /// <summary>
      /// Same as rotating right, with the 270-degree transformation.
      /// </summary>
      private void rotateLeftItem_Click(object sender, System.EventArgs e) {
	    if(image==null) return;
	    System.Windows.Forms.Cursor oldCursor=System.Windows.Forms.Cursor.Current;

	    nonUndoableAction();
	    System.IO.Stream ms=new System.IO.MemoryStream(100);
	    
	    saveToStream(ms, sourceImage, rotateDirection.Left);
	    ms.Position=0;
	    sourceImage=System.Drawing.Image.FromStream(ms);
	    RunAction(false);
	    System.Windows.Forms.Cursor.Current=oldCursor;
      }

      /// <summary>
      /// When another copy of this executable is already running, that window is raised and this
      /// process ends without opening a form.
      /// </summary>
      [STAThread]
      public static void Main(string[] args) {
         Process instance = RunningInstance();
         if(instance == null) {
            Application.Run(new PhotoFramer(args));
         } else {
            HandleRunningInstance(instance);
         }
      }

      // Hooks for specific exception handling in the (unlikely) situation that we can't 
      // catch a runtime exception.
      public static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args) {
         // The exception is written to the trace and flushed, then sent as a crash report through
         // the mailer.
         Exception e=(Exception)args.ExceptionObject;
         Trace.WriteLine("Exception: "+e);
         Trace.Flush();
         reportBug(e);
      }

      /// <summary>
      /// Matches other processes with the same name whose main module is this executable's path,
      /// after turning forward slashes into backslashes; the first match is returned.
      /// </summary>
      public static Process RunningInstance()
      {
         Process current = Process.GetCurrentProcess();
         Process[] processes = Process.GetProcessesByName(current.ProcessName);

         //Loop through the running processes in with the same name
         foreach (Process process in processes) {
            //Ignore the current process
            if (process.Id != current.Id) {
               //Make sure that the process is running from the exe file.
               if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName) {
               //Return the other process instance.
                  return process; 
               }
            }
         } 
         //No other instance was found, return null.
         return null; 
      } 

      /// <summary>
      /// Restores the other instance's window and then brings it to the foreground.
      /// </summary>
      public static void HandleRunningInstance(Process instance)
      {
         ShowWindowAsync(instance.MainWindowHandle,WS_SHOWNORMAL);
         //Set real foreground window
         SetForegroundWindow(instance.MainWindowHandle);
      } 

      /// <summary>
      /// Must be a perfect square whose root divides 16 so calcColorScheme samples exactly this
      /// many pixels; it also sets how many custom colors the color dialog gets.
      /// </summary>
      private static int numColorSchemeColors=16;

      private static string generateErrorMessage(Exception e) {
	 return generateErrorMessage(String.Format("\r\nException:\r\n{0}\r\n\r\nSource:\r\n{1}\r\n\r\nEnvironment:\r\n", e.ToString(), e.Source.ToString()));
      }
      /// <summary>
      /// Crash report made of component versions, the message, every environment variable and, when
      /// present, the registration claims.
      /// </summary>
      private static string generateErrorMessage(string strErr) {
         string crashReport="\r\n";
         Hashtable versionInfo=createVersionInfoTable();
         foreach(string key in versionInfo.Keys) { crashReport+=key+" "+versionInfo[key]+"\r\n"; }
         crashReport+=strErr;
   
         IDictionary environment=Environment.GetEnvironmentVariables( );
	 foreach(string key in environment.Keys) {
	    crashReport+="\r\n"+key + " = " + environment[key] + "\r\n";
	 }
         if(User!=null) {
            crashReport+= "\r\nRegistration Info"+
               "\r\nName = "+User.Name+
               "\r\nEmail = "+User.Email+
               "\r\nProduct = "+User.Product+
               "\r\nVersion = "+User.Version+
               "\r\nDate = "+User.Date+
               "\r\nAccessClass = "+User.AccessClass;
         }
         return crashReport;
      }

      /// <summary>
      /// Both overloads send the formatted report through a new Mailer.
      /// </summary>
      static void reportBug(Exception e) {
	 IBugReport mailer=new Mailer();
	 mailer.ReportBug(generateErrorMessage(e));
      }

      static void reportBug(string errStr) {
	 IBugReport mailer=new Mailer();
	 mailer.ReportBug(generateErrorMessage(errStr));
      }

      /// <summary>
      /// Opens a prefilled mail message through the shell's mail handler.
      /// </summary>
      private void menuBugReport_Click(object sender, System.EventArgs e) {
        string strbugreport="mailto:support@framesoft.example?subject=Bug report/Feature request&body=Hi, I would like to report/request the following:";

	if(Type.GetType("Mono.Runtime")!=null) System.Diagnostics.Process.Start("xdg-open", "\""+strbugreport+"\""); // Mono hands no address to the desktop's opener.
	else System.Diagnostics.Process.Start(strbugreport);
      }

      /// <summary>
      /// Read by the static CurrentImage.
      /// </summary>
      public static PhotoFramer Instance=null;

    }
}
