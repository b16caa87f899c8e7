/*
 * Removes a fixed set of leftovers when the installer runs: listed subfolders and files in a
 * program directory under Program Files, the uninstall registry key, and the uninstall Start Menu
 * shortcut. Install logs its saved state and context parameters, then calls PerformSystemClean.
 * Log writes only when the installer context supplies a logfile parameter. Errors from the clean
 * are logged and shown in a message box rather than rethrown, so Install returns normally.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Halos
{
   /// <summary>
   /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class in the
   /// assembly.
   /// </summary>
   [RunInstaller(true)]
   public class SystemCleanInstaller : Installer
   {
      // Attributes

      private System.ComponentModel.IContainer components;

      /// <summary>
      /// company and appName together name both the Program Files directory and the Start Menu
      /// folder that are cleaned.
      /// </summary>
      private static readonly string company = "JALMENO";
      private static readonly string appName = "SphereFlash_Halos_PRO";
      /// <summary>
      /// This uninstall entry lives under HKEY_LOCAL_MACHINE, so deleting it needs write access to
      /// that hive.
      /// </summary>
      private static readonly string regKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + appName;
      private static readonly string regValueName = "UninstallString";
      private static readonly string shortcutName = "Halos PRO";
      /// <summary>
      /// These paths are relative to the installation directory, and each subfolder is deleted with
      /// all its contents.
      /// </summary>
      private static readonly string[] subfolderNames = {"DefaultDB",
                                                         "Manuals"};
      /// <summary>
      /// These files are deleted one by one from the installation directory, and absent entries are
      /// skipped.
      /// </summary>
      private static readonly string[] fileNames = {"APT_Report.xml",
                                                    "EntityFramework.dll",
                                                    "EntityFramework.SqlServer.dll",
                                                    "EntityFramework.SqlServer.xml",
                                                    "EntityFramework.xml",
                                                    "msvcp100.dll",
                                                    "msvcr100.dll",
                                                    "PrintReportForm.xml",
                                                    "PrintRevReportForm.xml",
                                                    "PrintTableForm.xml",
                                                    "SphereFlash_Eula.rtf",
                                                    "SQLite.Interop.dll",
                                                    "System.Data.SQLite.dll.config",
                                                    "System.Data.SQLite.EF6.dll",
                                                    "System.Data.SQLite.Linq.dll",
                                                    "System.Data.SQLite.xml",
                                                    "ThirdPartyLicences.txt",
                                                    "TIS.Imaging.ICImagingControl32.dll",
                                                    "TIS_DShowLib09_x64.dll",
                                                    "TIS_UDSHL09_vc10_x64.dll",
                                                    "uninstall.exe"};


      // Interface

      public SystemCleanInstaller()
         {
            InitializeComponent();
         }


      // Implementation

      private void Log(String text)
         {
            try
               {
                  String parameter = Context.Parameters["logfile"];

                  // Logging is opt-in: without a non-empty logfile parameter, nothing is written.
                  if (!String.IsNullOrEmpty(parameter))
                     {
                        // The file is opened, appended to and closed on each call, so lines from
                        // many calls accumulate in order.
                        using (StreamWriter streamWriter = File.AppendText(parameter))
                           {
                              // Each line starts with a 24-hour local timestamp, followed by two
                              // spaces and the text.
                              streamWriter.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss}  {1}", DateTime.Now, text));
                           }
                     }
               }
            catch (Exception exc)
               {
                  // A logging failure is reported but never propagates, so callers can log inside
                  // their own error handling.
                  MessageBox.Show(exc.Message, "Exception writing to log file", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
               }
         }

      private void PerformSystemClean(String assemblyPath)
         {
            // Only the directory part of assemblyPath is used, so the file itself need not exist.
            String    installationDirectory = Path.GetDirectoryName(assemblyPath);

            foreach (String subfolderName in subfolderNames)
               {
                  String subfolderPath = Path.Combine(installationDirectory, subfolderName);

                  if (Directory.Exists(subfolderPath))
                     {
                        // Each deletion has its own try, so one locked or protected item does not
                        // stop the rest of the list.
                        try
                           {
                              Directory.Delete(subfolderPath, true);
                           }
                        catch {}
                     }
               }
            foreach (String fileName in fileNames)
               {
                  String    filePath = Path.Combine(installationDirectory, fileName);

                  if (File.Exists(filePath))
                     {
                        try
                           {
                              File.Delete(filePath);
                           }
                        catch {}
                     }
               }

            // Unlike the file steps, this call is not wrapped. An absent key is ignored, but any
            // other failure propagates to Install's catch and skips the shortcut step.
            Registry.LocalMachine.DeleteSubKeyTree(regKeyName, false);

            String shortcutDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", company, appName);
               
            if (Directory.Exists(shortcutDirectory))
               {
                  // Only Uninstall.lnk is removed, and the folder and any other shortcuts in it
                  // stay.
                  String uninstallShortcutPath = Path.Combine(shortcutDirectory, "Uninstall.lnk");
                  
                  if (File.Exists(uninstallShortcutPath))
                     {
                        try
                           {
                              File.Delete(uninstallShortcutPath);
                           }
                        catch {}
                     }
               }
         }

      private static String GetDictionaryEntries(IDictionary dictionary)
         {
            // Renders entries as key=value and recurses into values of type IDictionary[]. A
            // dictionary holding a=1 and sub with one nested dictionary holding b=2 gives { a=1,
            // sub=[ { b=2 } ] }.
            String entries = String.Join(", ", from entry in dictionary.Cast<DictionaryEntry>()
                                               select (entry.Value is IDictionary[] subdictionaries)
                                                         ? String.Format("{0}=[ {1} ]", entry.Key, String.Join(", ", from subdictionary in subdictionaries.Cast<IDictionary>()
                                                                                                                     select GetDictionaryEntries(subdictionary)))
                                                         : String.Format("{0}={1}", entry.Key, entry.Value));
            return "{ " + entries + " }";
         }

      private static String GetStringDictionaryEntries(StringDictionary dictionary)
         {
            // StringDictionary stores its keys in lowercase, so parameter names appear lowercased
            // here.
            String entries = String.Join(", ", from entry in dictionary.Cast<DictionaryEntry>()
                                               select String.Format("{0}={1}", entry.Key, entry.Value));
            return "{ " + entries + " }";
         }

      public override void Install(IDictionary savedState)
         {
            // The base call runs first, so installers in the Installers collection are installed
            // before the logging and cleaning below.
            base.Install(savedState);

            // Gives a prefix such as SystemCleanInstaller.Install() for the log lines.
            String methodName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "()";

            // This logging happens before the try, so any exception it raises ends Install instead
            // of being shown in the message box.
            Log(methodName + " savedState: " + GetDictionaryEntries(savedState));

            try
               {
                  Log(methodName + " parameters: " + GetStringDictionaryEntries(Context.Parameters));

                  // The target is a fixed path under Program Files built from company and appName,
                  // not the location of this assembly. The same directory is cleaned wherever the
                  // installer itself runs from.
                  PerformSystemClean(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), company, appName, appName + ".exe"));
               }
            catch (Exception exc)
               {
                  String errorTitle = String.Format("Exception of type '{0}' in method '{1}'", exc.GetType(), methodName);
                  String errorMessage = exc.Message;
                  Log(errorTitle + "\n" + errorMessage);
                  // DefaultDesktopOnly shows the box on the active desktop without an owner
                  // window.
                  MessageBox.Show(errorMessage, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
               }
         }

      public override void Commit(IDictionary savedState)
         {
            // Commit adds nothing beyond the base behaviour.
            base.Commit(savedState);
         }


      #region Designer created code

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
         {
            if (disposing && (components != null))
               {
                  components.Dispose();
               }
            base.Dispose(disposing);
         }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
         {
            this.components = new System.ComponentModel.Container();
         }

      #endregion
   }
}
