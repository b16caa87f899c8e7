/*
 * Starts the application only when no other copy holds a machine-wide named mutex, then sets a
 * fixed culture on the UI thread and runs the main form. Any exception thrown during start-up or
 * from the message loop is shown in a message box, and the mutex handle is closed on exit.
 */
using Halos.Properties;
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Halos
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Mutex mutex = null;

            try
            {
                // Granting full control to the world SID lets processes of other users and
                // sessions open the same global mutex, so a second copy anywhere on the machine is
                // detected rather than failing on access.
                MutexAccessRule allowEveryoneRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                MutexSecurity mutexSecurity = new MutexSecurity();
                mutexSecurity.AddAccessRule(allowEveryoneRule);

                bool FirstInstance = false;
                mutex = new Mutex(true, @"Global\FlashGrow", out FirstInstance, mutexSecurity);

                // FirstInstance is true only when this call created the mutex. If the mutex
                // already exists, the check fails even when WaitOne succeeds.
                if (mutex.WaitOne(500) && FirstInstance)
                {

                    // Fixes dates to yyyy-MM-dd and decimal separators to '.', so numbers such as
                    // those written by ProcessResults.ToString look the same on every machine.
                    System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("en-US");
                    customCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                    customCulture.DateTimeFormat.FullDateTimePattern = "yyyy-MM-dd HH:mm:ss";
                    customCulture.DateTimeFormat.LongDatePattern = "yyyy-MM-dd";
                    customCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                    customCulture.NumberFormat.NumberDecimalSeparator = ".";
                    customCulture.NumberFormat.PercentDecimalSeparator = ".";
                    customCulture.NumberFormat.CurrencyDecimalSeparator = ".";
                    System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    Application.Run(new Halos());
                }
                else
                    MessageBox.Show(Resources.NotAllowedToRunMoreInstances, Application.ProductName, MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                // Closing this process's handle lets the named mutex disappear once no process
                // holds a handle to it.
                if(mutex != null)
                {
                    mutex.Close();
                    mutex.Dispose();
                }
            }
        }
    }
}
