using Halos.Data;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Halos.Tests
{
    // Halos.exe copies the default databases to the data folder, upgrades them step by step, loads
    // the default recipes and the report templates, then fills the languages on load; a second start
    // upgrades nothing again.
    public class StartTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "StartTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private StorageSQLite Database(string name)
        {
            return new StorageSQLite(Path.Combine(_folder, "Jalmeno.Halos." + name + ".sqlite"));
        }

        /// <summary>
        /// Runs the program until the languages are filled on load (it then waits for a login), then ends it.
        /// </summary>
        private void StartUntilLoaded()
        {
            var info = new ProcessStartInfo("mono", "Halos.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            info.EnvironmentVariables["HALOS_DATA_PATH"] = _folder;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(info))
            {
                try
                {
                    for (int i = 0; i < 600 && !program.HasExited; i++)
                    {
                        Thread.Sleep(100);
                        try
                        {
                            if (Database("Settings").ReadString("SELECT COUNT(*) FROM Language;") is string n && n.Length > 0 && n != "0" && n != "1")
                                return;
                        }
                        catch (Exception)
                        {
                            // Not created or being written yet.
                        }
                    }
                    Assert.Fail("The program did not reach its login.");
                }
                finally
                {
                    if (!program.HasExited)
                        program.Kill();
                }
            }
        }

        [Fact]
        public void FirstStartUpgradesTheCopiedDatabasesAndLoadsRecipesAndTemplates_SecondStartUpgradesNothing()
        {
            // The checklist is a modal dialog in the constructor: the copied Settings database says it was seen.
            Directory.CreateDirectory(_folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultDatabases", "Jalmeno.Halos.Settings.sqlite"), Path.Combine(_folder, "Jalmeno.Halos.Settings.sqlite"));
            Database("Settings").InsertInto("ApplicationSettings", new[] { "Name", "Value" }, new[] { "'showInitialChecklist'", "'No'" });

            StartUntilLoaded();

            var settings = Database("Settings");
            Assert.Equal(25, settings.GetVersion());
            Assert.Equal(9, Database("Results").GetVersion());
            Assert.Equal(1, Database("Images").GetVersion());
            Assert.Equal(5, Database("Views").GetVersion());
            string recipes = settings.ReadString("SELECT COUNT(*) FROM Recipes WHERE UTCDiscardedTime IS NULL;");
            Assert.NotEqual("0", recipes);
            Assert.Contains("<", settings.ReadString("SELECT Value FROM ApplicationSettings WHERE Name = 'PrintReportForm.xml';"));
            string steps = settings.ReadString("SELECT COUNT(*) FROM DbVersion;");

            using (var connection = settings.Connect())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM Language WHERE Id > 0;";
                command.ExecuteNonQuery();
            }
            StartUntilLoaded();

            Assert.Equal(steps, settings.ReadString("SELECT COUNT(*) FROM DbVersion;"));
            Assert.Equal(recipes, settings.ReadString("SELECT COUNT(*) FROM Recipes WHERE UTCDiscardedTime IS NULL;"));
        }
    }
}
