/*
 * Sets the current thread's UI culture and then runs the Windows Forms message loop with the
 * RStacker form. On Unix and macOS the language is read from an XML config.dat beside the
 * executable, with "en" as the fallback. On other platforms it comes from the application
 * settings. Any exception is shown in two message boxes, one for the message and one for the stack
 * trace, and startup then continues.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;

namespace com.bridenia.RStacker
{
	internal static class Program
	{
		public static PlatformID pltid;
		public static string appExecPath;

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			OperatingSystem os = System.Environment.OSVersion;
			pltid = os.Platform;
			appExecPath = Application.StartupPath;
			try
			{
				switch (pltid)
				{
					case PlatformID.Unix:
					case PlatformID.MacOSX:
						String langTmp = "en";
			            UserFileConfig ufc = new UserFileConfig();
            
						try{
							String filePath = appExecPath + "/" + "config.dat";
					        if (File.Exists(filePath))
				            {
	       				        XmlSerializer serializer = new XmlSerializer(typeof(UserFileConfig));
        	                using (FileStream fs = new FileStream(filePath, FileMode.Open))
        	                {
								XmlReaderSettings readerSettings = new XmlReaderSettings();
								readerSettings.DtdProcessing = DtdProcessing.Ignore;
								// DTDs are ignored and no resolver is set, so external references
								// in config.dat are not fetched during deserialization.
								readerSettings.XmlResolver = null;
	            	            ufc = (UserFileConfig)serializer.Deserialize(XmlReader.Create(fs, readerSettings));
        	                }
							// langTmp keeps "en" unless the file exists and deserializes without
							// throwing.
							langTmp=ufc.LanguageString;
						}
						} catch (Exception exp){
							MessageBox.Show(exp.Message);
							MessageBox.Show(exp.StackTrace);
						}
						Thread.CurrentThread.CurrentUICulture = new CultureInfo(langTmp);
						break;

					case PlatformID.Win32NT:
					case PlatformID.Xbox:
					case PlatformID.Win32Windows:
					case PlatformID.Win32S:
					default:
						Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.LanguageString, true);
						break;
				}
			
			}catch (Exception exp){
				MessageBox.Show(exp.Message);
				MessageBox.Show(exp.StackTrace);
			}


			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new RStacker());
		}
	}
}
