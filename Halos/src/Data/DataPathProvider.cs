using System;
using System.IO;

namespace Halos.Data
{
    /// <summary>
    /// Gives the folder that holds the databases and the licence keys: the company's HALOS
    /// folder under the common application data folder, which the installers prepare. The
    /// environment variable HALOS_DATA_PATH names another folder instead; where the shared folder
    /// cannot be created, the same folder under the user's local application data is used.
    /// </summary>
    public class DataPathProvider
    {
        private static readonly DataPathProvider _instance = new DataPathProvider();

        public static DataPathProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the data folder, created if missing.
        /// </summary>
        public string GetDataPath()
        {
            string path = System.Environment.GetEnvironmentVariable("HALOS_DATA_PATH");
            if (string.IsNullOrWhiteSpace(path))
            {
                path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "JALMENO", "HALOS");
                try
                {
                    Directory.CreateDirectory(path);
                    return path;
                }
                catch (UnauthorizedAccessException)
                {
                    path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "JALMENO", "HALOS");
                }
            }
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
