namespace PhotoFramer
{
	using System;
	using System.Windows.Forms;
	using System.Configuration.Install;
	using System.ComponentModel;
	using Microsoft.Win32;

	/// <summary>
	/// Marks this class so installer tools run it during setup.
	/// </summary>
	[RunInstallerAttribute(true)]
	public class PhotoFramerInstaller : System.Configuration.Install.Installer
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		
		public static string VersionCheckKey = "VersionCheck";
		public static string OnlineUpdateKey = "OnlineUpdate";

		public PhotoFramerInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
			// Registry settings are written only after installation has finished.
			AfterInstall += new InstallEventHandler( this.updateString );
		}

		/// <summary>
		/// Takes all of the saved settings and puts them in a new area.
		/// </summary>
		/// <param name="prodKey"></param>
		/// <param name="latestVersion"></param>
		/// <param name="currentVersion"></param>
		void copyOdometer(RegistryKey prodKey, Version latestVersion, Version currentVersion)
		{
			// Copy the saved settings to a new location.
			RegistryKey oldVersionKey = null, currentVersionKey = null, newKey = null, oldOdometerKey = null;
			
			try
			{
				// Returns null when the older version key does not exist; in that case the new
				// Odometer key is created but stays empty.
				oldVersionKey = prodKey.OpenSubKey(latestVersion.ToString());
				currentVersionKey = prodKey.CreateSubKey(currentVersion.ToString());
				newKey = currentVersionKey.CreateSubKey("Odometer");
				
				if (oldVersionKey != null)
				{
					oldOdometerKey = oldVersionKey.OpenSubKey("Odometer");
					string[] names = oldOdometerKey.GetValueNames();

					// Stole this from the Framer.copyRegistry function. It might be useful to make this
					// more generic, i.e. have it take the source and dest areas.
					foreach (string name in names)
					{
						try
						{
							// One value that cannot be copied does not stop the rest from being
							// copied.
							newKey.SetValue(name, oldOdometerKey.GetValue(name));
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Every key opened here is closed, even after a failure.
				if (oldVersionKey != null) oldVersionKey.Close();
				if (currentVersionKey != null) currentVersionKey.Close();
				if (newKey != null) newKey.Close();
				if (oldOdometerKey != null) oldOdometerKey.Close();
			}
		}
		
		void updateString(object sender, InstallEventArgs e)
		{
			RegistryKey pVentKey = null, prodKey = null, currentVersionKey = null;
			// MaxValue means nothing has been found yet. It is replaced below if no stored value
			// is read.
			long oldestTicks = DateTime.MaxValue.Ticks;
			long newTicks = new DateTime(1999, 3, 28, 9, 30, 0).Ticks;

			Version current = new Version("1.1.2.1");
			Version latest = new Version(0, 0, 0, 0);

			// Get the current or currentuser key.
			string company = "Evdemex", product = "PhotoFramer";
			try
			{
				pVentKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\" + company, true);
				if (pVentKey == null)
					pVentKey = Registry.LocalMachine.OpenSubKey("SOFTWARE", true).CreateSubKey(company);

				// Open the version key
				prodKey = pVentKey.OpenSubKey(product, true);
				if (prodKey == null)
					prodKey = pVentKey.CreateSubKey(product);

				// Loop through all the version keys
				string[] versions = prodKey.GetSubKeyNames();
				foreach (string versionstring in versions)
				{
					// Look at this version
					try
					{
						// Subkey names that are not version strings throw here, and the catch
						// below skips them.
						Version v = new Version(versionstring);

						if (v > latest)
							latest = v;
						
						// Same major and minor version as this release.
						if (current.Major == v.Major && current.Minor == v.Minor)
						{
							currentVersionKey = prodKey.OpenSubKey(versionstring, true);
							if (currentVersionKey != null)
							{
								// Get the value from the registry.
								object o = currentVersionKey.GetValue("PictureVentString");
								// The stored value is kept divided by 7 and relative to newTicks;
								// this turns it back into ticks.
								long l = long.Parse((string)o) * 7 + newTicks;
								
								// When several versions with the same major and minor number
								// exist, the earliest time is kept.
								if (l < oldestTicks)
									oldestTicks = l;

								currentVersionKey.Close();
							}

						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				// Set opened keys to their default values and close.
				if (oldestTicks == DateTime.MaxValue.Ticks)
					oldestTicks = DateTime.Now.Ticks;
				
				if (prodKey != null)
				{
					// The odometer is copied only when the newest version key found is older than
					// this release.
					if (latest < current)
					{
						// Copy older style organization the odometer section
						// moved.
						copyOdometer(prodKey, latest, current);
					}

					currentVersionKey = prodKey.OpenSubKey(current.ToString(), true);
					if (currentVersionKey == null)
						currentVersionKey = prodKey.CreateSubKey(current.ToString());

					if (currentVersionKey != null)
					{
						// The value is stored in the same form that the reading code above
						// decodes.
						currentVersionKey.SetValue("PictureVentString", (oldestTicks - newTicks)/7);
						currentVersionKey.SetValue(OnlineUpdateKey, "automatic");
						currentVersionKey.SetValue(VersionCheckKey, DateTime.Now.Ticks);
						currentVersionKey.SetValue(OnlineUpdateKey, "automatic");
						currentVersionKey.SetValue("SelectedStyle", "Cherry Frame");
						currentVersionKey.Close();
						// Cleared so the final close does not close this key twice.
						currentVersionKey = null;
					}
				}

				if (pVentKey != null)
					pVentKey.Close();
				if (prodKey != null)
					prodKey.Close();
				if (currentVersionKey != null)
					currentVersionKey.Close();
			}
		}


		public override void Install( System.Collections.IDictionary savedState )
		{
			base.Install( savedState );
		}

		public override void Commit( System.Collections.IDictionary savedState )
		{
			base.Commit( savedState );
		}

		public override void Rollback( System.Collections.IDictionary savedState )
		{
			base.Rollback( savedState );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
