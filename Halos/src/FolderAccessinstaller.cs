/*
 * Grants the built-in Users group write access to the shared application-data folder at commit
 * time, so programs running without elevation can write their databases there. The rule is
 * inherited by subfolders and files. If the folder is missing or the access control update fails,
 * the exception is written to the installer context log and not rethrown. Because of that, commit
 * still completes. Two helpers turn installer dictionaries into "{ key=value, ... }" text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;

namespace Halos
{
    [RunInstaller(true)]
    public class FolderAccessInstaller : System.Configuration.Install.Installer
    {
        private IContainer components;

        private static readonly string defaultLogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Install.log");

        private static readonly string company = "JALMENO";
        private static readonly string dataFolderName = "HALOS";

        /// <summary>
        /// Must match the folder that DataCleanInstaller backs up.
        /// </summary>
        private static readonly string dataFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), company, dataFolderName);

        public FolderAccessInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the folder's current access control list, adds one Allow rule and writes the list
        /// back, so existing rules are kept. Throws ApplicationException when the folder does not
        /// exist.
        /// </summary>
        private void EnsureWritePermission(string folderPath)
        {
            DirectoryInfo folder = new DirectoryInfo(folderPath);
            if (!folder.Exists)
            {
                throw new ApplicationException("No folder " + folderPath + ".");
            }

            // ContainerInherit | ObjectInherit with PropagationFlags.None applies the rule to the
            // folder, its subfolders and its files. A null domain SID is fine for a built-in
            // group.
            FileSystemAccessRule rule = new FileSystemAccessRule(
                                            new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                                            FileSystemRights.Write,
                                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                            PropagationFlags.None,
                                            AccessControlType.Allow);

            DirectorySecurity existingSecurity = folder.GetAccessControl();
            existingSecurity.AddAccessRule(rule);
            folder.SetAccessControl(existingSecurity);
        }

        /// <summary>
        /// Recurses into values that are IDictionary arrays. Example: key "x"=1 and key "s" holding
        /// one dictionary with "y"=2 give "{ x=1, s=[ { y=2 } ] }". Entries appear in the
        /// dictionary's enumeration order.
        /// </summary>
        private static string GetDictionaryEntries(IDictionary dictionary)
        {
            string texts = string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry =>
            {
                IDictionary[] subdictionaries = entry.Value as IDictionary[];
                if (subdictionaries is null)
                {
                    return string.Format("{0}={1}", entry.Key, entry.Value);
                }
                return string.Format("{0}=[ {1} ]", entry.Key, string.Join(", ", subdictionaries.Cast<IDictionary>().Select(subdictionary => GetDictionaryEntries(subdictionary))));
            }));
            return "{ " + texts + " }";
        }

        /// <summary>
        /// Flat version for the installer's string parameters. Nested values are printed with their
        /// default ToString.
        /// </summary>
        private static string GetStringDictionaryEntries(System.Collections.Specialized.StringDictionary dictionary)
        {
            string texts = string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry => string.Format("{0}={1}", entry.Key, entry.Value)));
            return "{ " + texts + " }";
        }

        /// <summary>
        /// base.Commit runs first. The permission is granted only at commit, after the files have
        /// been installed.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            string sourceMethod = this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "()";

            string caption = GetDictionaryEntries(savedState);
            try
            {
                string text = GetStringDictionaryEntries(Context.Parameters);
                Context.LogMessage("Ensuring write permission to folder '" + dataFolderPath + "'.");
                EnsureWritePermission(dataFolderPath);
            }
            catch (Exception exception)
            {
                string caption2 = string.Format("Exception of type '{0}' in method '{1}'", exception.GetType(), sourceMethod);
                string text2 = exception.Message;
                // Logged through the installer context and not rethrown, so a permissions failure
                // does not roll back the install.
                Context.LogMessage(caption2 + "\n" + text2);
            }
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
