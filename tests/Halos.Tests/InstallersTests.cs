using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Xunit;

namespace Halos.Tests
{
    // DataCleanInstaller as an install host runs it (Context with the parameters, Install,
    // Commit). Its data folder is fixed in the code (CommonApplicationData\JALMENO\HALOS, which is
    // /usr/share/JALMENO/HALOS under Mono); files already there are put aside and restored.
    public class InstallersTests
    {
        [Fact]
        public void DataCleanInstaller_WithoutClearData_MovesOnlyTheViewsDatabaseToOld()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JALMENO", "HALOS");
            string views = Path.Combine(folder, "Jalmeno.Halos.Views.sqlite");
            string settings = Path.Combine(folder, "Jalmeno.Halos.Settings.sqlite");
            string[] touched = { views, views + ".old", settings, settings + ".old" };
            string aside = Path.Combine(Path.GetTempPath(), "InstallersTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(aside);
            foreach (string file in touched)
            {
                if (File.Exists(file))
                    File.Move(file, Path.Combine(aside, Path.GetFileName(file)));
            }
            try
            {
                File.WriteAllText(views, "views");
                File.WriteAllText(settings, "settings");
                DataCleanInstaller installer = new DataCleanInstaller { Context = new InstallContext() };
                installer.Context.Parameters["clearDataState"] = "0";
                Hashtable state = new Hashtable();
                installer.Install(state);
                installer.Commit(state);

                Assert.False(File.Exists(views));
                Assert.Equal("views", File.ReadAllText(views + ".old"));
                Assert.Equal("settings", File.ReadAllText(settings));
                Assert.False(File.Exists(settings + ".old"));
            }
            finally
            {
                foreach (string file in touched)
                {
                    File.Delete(file);
                    string saved = Path.Combine(aside, Path.GetFileName(file));
                    if (File.Exists(saved))
                        File.Move(saved, file);
                }
                Directory.Delete(aside, true);
            }
        }
    }
}
