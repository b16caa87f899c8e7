/*
 * Backs up the application's SQLite databases in the shared application-data folder during install
 * and, if asked, clears them. Install passes the "clearDataState" installer parameter to
 * PerformDataClean. Whenever the folder exists, the views database is moved to a ".old" file. The
 * other databases are moved only when the parameter is "1" and the user answers Yes. Errors from
 * single file moves are swallowed. Any other exception is logged and shown in a message box, so
 * the install is not failed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

/// <summary>
/// Running this installer will remove and will back up data that can't be removed.
/// Before doing it user confirmation is needed.
/// </summary>
namespace Halos
{

    /// <summary>
    /// RunInstaller(true) lets installer tools find this class in the assembly and run it with the
    /// other installers.
    /// </summary>
    [RunInstaller(true)]
    public class DataCleanInstaller : System.Configuration.Install.Installer
    {
        private IContainer components;

        private static readonly string company = "JALMENO";
        private static readonly string dataFolderName = "HALOS";
        /// <summary>
        /// Built from CommonApplicationData plus the two folder names above. FolderAccessInstaller
        /// builds the same path, so the two must stay in step.
        /// </summary>
        private static readonly string dataFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), company, dataFolderName);
        /// <summary>
        /// Order matters: PerformDataClean backs up the last entry on its own and without
        /// confirmation, and loops over only the entries before it.
        /// </summary>
        private static readonly string[] dataFilePaths = new string[] {
            Path.Combine(dataFolderPath, "Jalmeno.Halos.Images.sqlite"),
            Path.Combine(dataFolderPath, "Jalmeno.Halos.Settings.sqlite"),
            Path.Combine(dataFolderPath, "Jalmeno.Halos.Results.sqlite"),
            Path.Combine(dataFolderPath, "Jalmeno.Halos.Views.sqlite")
        };

        public DataCleanInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends a timestamped line to the file named by the "logfile" installer parameter.
        /// Nothing is written when that parameter is missing or empty.
        /// </summary>
        private void Log(string text)
        {
            try
            {
                string path = Context.Parameters["logfile"];
                if (!string.IsNullOrEmpty(path))
                {
                    using (StreamWriter stream = File.AppendText(path))
                    {
                        // Each line is the local time as year-month-day and 24-hour time, two
                        // spaces, then the text.
                        stream.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss}  {1}", DateTime.Now, text));
                    }
                }
            }
            catch (Exception ex)
            {
                // A logging failure is shown as a warning and not rethrown, so logging cannot
                // abort the install. DefaultDesktopOnly makes the box appear even when the
                // installer has no visible window.
                MessageBox.Show(ex.Message, "Exception writing to log file", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        private static void PerformDataClean(string clearDataState)
        {
            if (!Directory.Exists(dataFolderPath))
            {
                // No folder means no databases, so nothing is backed up or asked.
                return;
            }
            // Move back up files.
            string file = dataFilePaths[dataFilePaths.Length - 1];
            string backupFile = file + ".old";
            if (File.Exists(file))
            {
                try
                {
                    // File.Move fails if the .old file already exists, so an earlier backup is
                    // deleted first.
                    if (File.Exists(backupFile)) { File.Delete(backupFile); }
                    File.Move(file, backupFile);
                }
                catch { }
            }
            // Only the exact string "1" goes on to the prompt. A missing parameter (null) or any
            // other value stops after the views backup.
            if (clearDataState != "1") { return; }
            // Button2 makes No the default, so pressing Enter keeps the data.
            if (MessageBox.Show("Press \"Yes\" to back up and clear existing databases.\nNote: Previous backups in the same location will be overwritten.\n\nPress \"No\" to keep current data.", "Confirm Data Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly) != DialogResult.Yes)
            {
                return;
            }

            // Stops at Length - 1 because the last entry was already handled above.
            for (int fileIndex = 0; fileIndex < dataFilePaths.Length - 1; fileIndex++) // All but views (last one).
            {
                // Move back up files.
                file = dataFilePaths[fileIndex];
                backupFile = file + ".old";

                // File.Move throws if the destination exists, so the old backup is deleted first.
                // If that delete fails silently, the move below also fails silently, and the
                // database stays in place.
                if (File.Exists(backupFile))
                {
                    try
                    {
                        File.Delete(backupFile);
                    }
                    catch { }
                }
                if (File.Exists(file))
                {
                    try
                    {
                        File.Move(file, backupFile);
                    }
                    catch { }
                }
            }
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            // Gives a "ClassName.Install()" label, used only in the exception caption.
            string sourceMethod = this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "()";

            try
            {
                // A missing "clearDataState" parameter arrives as null, which PerformDataClean
                // treats as "don't clear".
                PerformDataClean(Context.Parameters["clearDataState"]);
            }
            catch (Exception exception)
            {
                string caption = string.Format("Exception of type '{0}' in method '{1}'", exception.GetType(), sourceMethod);
                string text = exception.Message;
                Log(caption + "\n" + text);
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
