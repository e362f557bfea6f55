/*
 * Shows a table of components sorted by name, listing the installed version from the given table
 * and the newest one fetched by CheckForUpdate. The check deserializes a SOAP Hashtable from an
 * address resolved against the application folder. It then refreshes the table and reports any
 * newer components in a message box. newest starts empty, so each component reads "unknown" until
 * a check succeeds.
 */
namespace PhotoFramer
{
	using System;
	using System.Collections;
	using System.Configuration;
	using System.Drawing;
	using System.IO;
	using System.Net;
	using System.Runtime.Serialization.Formatters;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Windows.Forms;

	/// <summary>
	/// Lists the installed version of each component beside the newest known one, and checks
	/// for newer ones at the update address (the UpdateAddress setting in the .config file).
	/// </summary>
	public class VersionInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView versionList;
		private System.Windows.Forms.ColumnHeader componentColumn;
		private System.Windows.Forms.ColumnHeader installedColumn;
		private System.Windows.Forms.ColumnHeader newestColumn;
		private System.Windows.Forms.Button checkButton;
		private System.Windows.Forms.Button okButton;
		/// <summary>
		/// Maps component name to installed Version; CheckForUpdate casts each value to Version.
		/// </summary>
		private Hashtable versions;
		private Hashtable newest = new Hashtable();

		public VersionInfo(Hashtable versions)
		{
			InitializeComponent();
			this.versions = versions;
			stuffVersionList();
		}

		private void stuffVersionList()
		{
			versionList.Items.Clear();
			// Copying into a SortedList orders the rows by name without changing the caller's
			// table.
			foreach (string name in new SortedList(versions).Keys)
			{
				ListViewItem item = new ListViewItem(name);
				item.SubItems.Add(versions[name].ToString());
				// A component missing from the fetched table shows "unknown".
				item.SubItems.Add(newest[name] == null ? "unknown" : newest[name].ToString());
				versionList.Items.Add(item);
			}
		}

		/// <summary>
		/// Fetches the newest versions, tells which components have a newer one and records
		/// when to check next.
		/// </summary>
		public void CheckForUpdate()
		{
			// The next-check time is stored, as DateTime ticks, before fetching, so a failed check
			// still waits seven days.
			Application.UserAppDataRegistry.SetValue(PhotoFramerInstaller.VersionCheckKey, DateTime.Now.AddDays(7).Ticks);
			try
			{
				// A relative UpdateAddress is resolved against the application's base directory;
				// an absolute one replaces it.
				Uri address = new Uri(new Uri(AppDomain.CurrentDomain.SetupInformation.ApplicationBase), ConfigurationManager.AppSettings["UpdateAddress"]);
				Stream inputStream = new WebClient().OpenRead(address);
				try
				{
					SoapFormatter soapMaster = new SoapFormatter();
					soapMaster.AssemblyFormat = FormatterAssemblyStyle.Simple;
					newest = (Hashtable)soapMaster.Deserialize(inputStream);
				}
				finally
				{
					inputStream.Close();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Could not check for a new version: " + e.Message, "Version check failed");
				return;
			}
			stuffVersionList();

			string newer = "";
			foreach (string name in versions.Keys)
			{
				Version version = newest[name] as Version;
				// Only values that are Version objects and strictly newer count; installed 1.2
				// against newest 1.10 is reported, since Version compares numbers, not text.
				if (version != null && version > (Version)versions[name]) newer += "\r\n" + name + " " + version;
			}
			if (newer != "") MessageBox.Show("A newer version is available:" + newer, "New version available");
			else if (Visible) MessageBox.Show("All components are up to date.", "No new version");
		}

		private void checkButton_Click(object sender, System.EventArgs e)
		{
			CheckForUpdate();
		}

		private void InitializeComponent()
		{
			this.versionList = new System.Windows.Forms.ListView();
			this.componentColumn = new System.Windows.Forms.ColumnHeader();
			this.installedColumn = new System.Windows.Forms.ColumnHeader();
			this.newestColumn = new System.Windows.Forms.ColumnHeader();
			this.checkButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// versionList
			// 
			this.versionList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.componentColumn, this.installedColumn, this.newestColumn });
			this.versionList.Location = new System.Drawing.Point(16, 16);
			this.versionList.Name = "versionList";
			this.versionList.Size = new System.Drawing.Size(368, 120);
			this.versionList.View = System.Windows.Forms.View.Details;
			this.componentColumn.Text = "Component";
			this.componentColumn.Width = 160;
			this.installedColumn.Text = "Installed";
			this.installedColumn.Width = 100;
			this.newestColumn.Text = "Newest";
			this.newestColumn.Width = 100;
			// 
			// checkButton
			// 
			this.checkButton.Location = new System.Drawing.Point(16, 148);
			this.checkButton.Name = "checkButton";
			this.checkButton.Size = new System.Drawing.Size(96, 23);
			this.checkButton.Text = "Check Now";
			this.checkButton.Click += new System.EventHandler(this.checkButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(308, 148);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			// 
			// VersionInfo
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(400, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.versionList, this.checkButton, this.okButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check for New Version";
			this.ResumeLayout(false);
		}
	}
}
