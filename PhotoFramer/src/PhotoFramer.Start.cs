/*
 * Builds the main window. It sets the static Instance and creates the designer controls. It then
 * fills in defaults and creates the framing and mailing utilities, each wrapped in a SimpleAction.
 * Next it attaches event handlers and reads settings from the registry. Only after all that does
 * it act on the command line, so a key or image given there is handled by a fully set-up form.
 * calcImageRect finds where the bare picture sits once every matte in the frame list has been
 * wrapped around it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DigitalPhotoUtilities;

namespace PhotoFramer {
   public partial class PhotoFramer {

      public PhotoFramer(string[] args) {
         // Set first, so any code that reaches PhotoFramer.Instance during the rest of
         // construction finds this form.
         Instance=this;
         InitializeComponent();

         rand=new System.Random();
         zoom=-1.0f;
         printScale=1.0f;
         colorScheme=new Color[numColorSchemeColors];
         // inner matte, outer matte, frame, wall; Transparent keeps the style's own colour
         overrideColors=new ArrayList();
         for(int i=0;i<4;++i) overrideColors.Add(Color.Transparent);
         currentColor=Color.Transparent;
         supportedTypes=new string[] { ".jpg", ".tif", ".gif", ".bmp", ".png", ".wmf", ".emf" };
         menuFont=SystemInformation.MenuFont;
         menuHandler=new EventHandler(onMenuClick);
         setupFileName="PhotoFramer.pfsf";
         eyedropper=Cursors.Cross;
         paintbucket=Cursors.Hand;
         prnDoc=new PrintDocument();
         prnDoc.PrintPage+=new PrintPageEventHandler(OnPrintPage);
         styleList=new Hashtable();

         framer=new Framer();
         framer.PhotoFramerMode();
         action=new SimpleAction(framer);
         mailer=new Mailer();
         mailerAction=new SimpleAction(mailer);
         framer.InitializeContext(this);
         mailer.InitializeContext(this);

         fileMenuItem.Popup+=new EventHandler(fileMenuItem_Popup);
         editMenuItem.Popup+=new EventHandler(editMenuItem_Popup);
         panel.DragEnter+=new DragEventHandler(panelDragEnter);
         panel.DragDrop+=new DragEventHandler(panelDragDrop);
         panel.DragLeave+=new EventHandler(panelDragLeave);
         pictureBox.Click+=new EventHandler(pictureBox_Click);
         pictureBox.MouseMove+=new MouseEventHandler(pictureBox_MouseMove);
         KeyPreview=true;
         KeyDown+=new KeyEventHandler(keyDownProcessor);
         statusBar.DrawItem+=new StatusBarDrawItemEventHandler(drawColorSwatch);
         AppDomain.CurrentDomain.UnhandledException+=new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

         createColorMenu();
         restoreRegistrySizeMode();
         adjustForScreenSize();
         // A missing FileNameTag value makes GetValue return null, so ToString throws and the
         // catch falls back to "_framed"; any other failure falls back the same way.
         try { fileNameTag=Application.UserAppDataRegistry.GetValue("FileNameTag").ToString(); } catch { fileNameTag="_framed"; }
         active=ConfirmRegistration();
         loadStyleList();
         CheckVersion();

         // Only the first argument is used: a path ending in .framerkey, in any letter case, is
         // installed as a key, and anything else is opened as an image.
         if(args.Length>0) {
            if(Path.GetExtension(args[0]).ToLower()==".framerkey") installKey(args[0]);
            else openImageFile(args[0]);
         }
      }

      // The picture's own rectangle in pictureBox coordinates: inside every matte's border.
      private void calcImageRect(float zoom) {
         // With no image loaded the rectangle is empty and the frame list is not walked.
         if(resizedImage==null) {
            imageRect=Rectangle.Empty;
            return;
         }
         int width=resizedImage.Width, height=resizedImage.Height, left=0, top=0;
         // Each matte is measured against the size reached so far, and its border is added on both
         // sides. Example: for a 400x300 image, a 20x20 border gives offset (20,20) and size
         // 440x340. A following 10x15 border measured on that size gives offset (30,35).
         foreach(Matte matte in framer.FrameList) {
            Size s=matte.CalcBoundingRect(new Rectangle(0, 0, width, height));
            left+=s.Width;
            top+=s.Height;
            width+=2*s.Width;
            height+=2*s.Height;
         }
         // Only the offset and the picture's own size are scaled, and the casts truncate. With the
         // example above and zoom 0.5, the result is (15,17,200,150).
         imageRect=new Rectangle((int)(left*zoom), (int)(top*zoom), (int)(resizedImage.Width*zoom), (int)(resizedImage.Height*zoom));
      }
   }
}
