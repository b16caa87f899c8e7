/*
 * Two installer classes hook the Commit phase of a Windows installer run and install missing
 * third-party components after the main files are in place. MultiCameraInstaller asks SetupAPI
 * whether a matching camera driver is already in the driver store; if not, it may wait for the
 * camera to be plugged in and then runs the bundled driver setup. PISMInstaller checks the
 * processor vendor in the registry, then looks for an uninstall entry, a Run entry and the
 * installed executable, and runs the bundled setup if any of these is missing. Both read the
 * "assemblyPath" context parameter and find their setups in a "CameraDrivers" folder next to it.
 * Both write progress to Context.LogMessage and log exceptions from Commit instead of rethrowing
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Win32;

//.NET wrapper
using Vanara.Diagnostics;
using Vanara.InteropServices;
using Vanara.PInvoke;
using Vanara.Extensions;
using Setup = Vanara.PInvoke.SetupAPI;

namespace Halos {
    /// <summary>
    /// RunInstaller(true) makes installer hosts such as InstallUtil or a setup project's custom
    /// action create this class and call its overrides.
    /// </summary>
    [RunInstaller(true)]
    public class MultiCameraInstaller : Installer {
        static readonly string defaultLogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Install.log");
        /// <summary>
        /// Item1 is the hexadecimal USB vendor ID used to build the hardware ID pattern; Item2 must
        /// equal the driver provider name for a store driver to count.
        /// </summary>
        static readonly Tuple<string, string> vendor = Tuple.Create("199E", "The Imaging Source Europe GmbH");
        /// <summary>
        /// Each tuple holds a hexadecimal USB product ID, a description used in log and prompt
        /// text, and the setup file name inside the drivers folder. Index 0 is handled when
        /// oldDriverState is "1" and index 1 when newDriverState is "1".
        /// </summary>
        static readonly Tuple<string, string, string>[] products = { Tuple.Create("8207", "DFM 72BUC02-MLA", "drvInstaller.exe"), Tuple.Create("9C96", "DFM 32UR0521-MLA", "Cam33U_setup_5.3.0.2793.exe") };

        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public MultiCameraInstaller() {
            InitializeComponent();
        }

        private const uint CM_PROB_NOT_CONFIGURED = 0x00000000;
        private const uint CM_PROB_DRIVER_NOT_INSTALLED = 28;       // files for the driver are missing from the computer.

        /// <summary>
        /// Runs the file through the shell with the "runas" verb, which needs UseShellExecute and
        /// asks for elevation. It blocks until the process exits and returns its exit code, or logs
        /// the exception and returns -1 (for example when elevation is refused).
        /// </summary>
        private int StartProcess(string fileName) {
            try {
                ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";

                using (Process process = Process.Start(startInfo)) {
                    // Waits until the new process's message loop is idle so MainWindowHandle has a
                    // chance to be filled in before the window is brought forward.
                    process.WaitForInputIdle();
                    if (process.MainWindowHandle != IntPtr.Zero) {
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                    // Blocking here keeps the installer from moving on, or starting another setup,
                    // while this one still runs.
                    process.WaitForExit();
                    return process.ExitCode;
                }
            } catch (Exception ex) {
                string message = String.Format("Exception running process {0}.", fileName) + "\n" + ex.Message;
                Context.LogMessage(message);
                return -1;
            }
        }

        /// <summary>
        /// Without DIGCF_PRESENT the device set also holds devices that were seen before but are
        /// not attached now, so callers check IsPresent themselves. A device is kept when its
        /// instance ID contains the pattern in any letter case, e.g. "VID_xxxx&amp;PID_yyyy"
        /// matches "USB\VID_XXXX&amp;PID_YYYY\serial".
        /// </summary>
        public IEnumerable<Vanara.Diagnostics.Device> GetCandidateDevices(string enumerator, string pattern) {
            var list = new List<Vanara.Diagnostics.Device>();

            foreach (Vanara.Diagnostics.Device device in new DeviceCollection(default, enumerator, default, Setup.DIGCF.DIGCF_ALLCLASSES)) {
                if (device.InstanceId.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0) {
                    // just for completeness (hint at possible interesting properties)
                    var deviceBusDescription = (string)device.Properties[Setup.DEVPKEY_Device_BusReportedDeviceDesc];
                    var class_ = (string)device.Properties[Setup.DEVPKEY_Device_Class];
                    var isPresent = (bool)device.Properties[Setup.DEVPKEY_Device_IsPresent];
                    var hasProblem = (bool)device.Properties[Setup.DEVPKEY_Device_HasProblem];
                    var problemCode = (uint?)device.Properties[Setup.DEVPKEY_Device_ProblemCode];
                    var manufacturer = (string)device.Properties[Setup.DEVPKEY_Device_Manufacturer];
                    var deviceProvider = (string)device.Properties[Setup.DEVPKEY_Device_DriverProvider];

                    list.Add(device);
                }
            }

            return list;
        }

        /// <summary>
        /// Asks whether a driver for hardware ID "ENUMERATOR\PATTERN" is already in the store,
        /// without a real device. It builds a temporary device entry that carries only that
        /// hardware ID and lets SetupAPI list the class drivers matching it. For each one from the
        /// given provider, it opens the INF and walks from the Manufacturer line to that
        /// manufacturer's models section, looking for the pattern in a model line. Returns true if
        /// any such line matches; no matching driver or provider gives false.
        /// </summary>
        private bool IsDriverInStore(string enumerator, string pattern, string provider) {
            bool foundDriverInStore = false;
            using (Setup.SafeHDEVINFO hDevInfo = Setup.SetupDiCreateDeviceInfoList(Guid.Empty, IntPtr.Zero)) {
                Setup.SP_DEVINFO_DATA devInfoData = new Setup.SP_DEVINFO_DATA { cbSize = (uint)Marshal.SizeOf(typeof(Setup.SP_DEVINFO_DATA)) };
                // DICD_GENERATE_ID turns "DummyDevice" into a unique instance ID. The element is
                // never registered, so it exists only in this set and goes away when the handle is
                // disposed.
                Setup.SetupDiCreateDeviceInfo(hDevInfo, "DummyDevice", Guid.Empty, null, IntPtr.Zero, Setup.DICD.DICD_GENERATE_ID, ref devInfoData);
                // The hardware ID property is a multi-string, so the single uppercased ID is
                // packed as a string list; e.g. "USB" and "VID_xxxx&PID_yyyy" give
                // "USB\VID_XXXX&PID_YYYY".
                using (SafeCoTaskMemHandle mszIdStr = SafeCoTaskMemHandle.CreateFromStringList(new[] { (enumerator + @"\" + pattern).ToUpperInvariant() })) {
                    Setup.SetupDiSetDeviceRegistryProperty(hDevInfo, ref devInfoData, Setup.SPDRP.SPDRP_HARDWAREID, mszIdStr.DangerousGetHandle(), (uint)mszIdStr.Size);
                    // The driver search uses the hardware ID set just above, so only drivers whose
                    // INF lists that ID come back.
                    Setup.SetupDiBuildDriverInfoList(hDevInfo, ref devInfoData, Setup.SPDIT.SPDIT_CLASSDRIVER);
                    Setup.SP_DRVINFO_DATA_V2 drvInfoData = new Setup.SP_DRVINFO_DATA_V2 { cbSize = (uint)Marshal.SizeOf(typeof(Setup.SP_DRVINFO_DATA_V2)) };
                    SafeCoTaskMemHandle didData = null;
                    StringBuilder line = new StringBuilder(256);
                    // SetupDiEnumDriverInfo returns false once the index passes the last driver,
                    // which ends the loop; drvInfoData is refilled on each pass.
                    for (uint i = 0; Setup.SetupDiEnumDriverInfo(hDevInfo, ref devInfoData, Setup.SPDIT.SPDIT_CLASSDRIVER, i, ref drvInfoData); i++) {
                        if (drvInfoData.ProviderName == provider) {
                            // This first call has no buffer and is made only to learn the size the
                            // detail data needs.
                            Setup.SetupDiGetDriverInfoDetail(hDevInfo, ref devInfoData, ref drvInfoData, IntPtr.Zero, 0, out uint reqSize);
                            // One buffer is shared across drivers and is only replaced when a
                            // later driver needs more room than the current one.
                            if (didData is null || didData.Size < reqSize) {
                                didData?.Dispose();
                                didData = new SafeCoTaskMemHandle(reqSize);
                            }
                            IntPtr p = didData.DangerousGetHandle();
                            // cbSize must hold the fixed structure size, not the buffer size, or
                            // the detail call rejects the buffer.
                            Marshal.StructureToPtr(new Setup.SP_DRVINFO_DETAIL_DATA { cbSize = (uint)Marshal.SizeOf(typeof(Setup.SP_DRVINFO_DETAIL_DATA)) }, p, false);
                            Setup.SetupDiGetDriverInfoDetail(hDevInfo, ref devInfoData, ref drvInfoData, p, (uint)didData.Size, out _);
                            using (var hInf = Setup.SetupOpenInfFile(didData.ToStructure<Setup.SP_DRVINFO_DETAIL_DATA>().InfFileName, null, Setup.INF_STYLE.INF_STYLE_WIN4, out _)) {
                                Setup.INFCONTEXT ctx;
                                // In the Manufacturer section, the line keyed by the manufacturer
                                // name has the models section name in field 1 and a platform
                                // suffix in field 2. Joined with "." they name the section to
                                // search, e.g. "Models" and "NTamd64" give "Models.NTamd64".
                                if (Setup.SetupFindFirstLine(hInf, "Manufacturer", drvInfoData.MfgName, out ctx)) {
                                    Setup.SetupGetStringField(ctx, 1, line, (uint)line.Capacity, out _); string name = line.ToString();
                                    Setup.SetupGetStringField(ctx, 2, line, (uint)line.Capacity, out _); string extension = line.ToString();
                                    // A model line reads description = install-section,
                                    // hardware-id, ..., so field 2 is the hardware ID compared
                                    // against the pattern.
                                    if (Setup.SetupFindFirstLine(hInf, string.Join(".", name, extension), drvInfoData.Description, out ctx)) {
                                        // SetupFindNextLine moves to the next line of the section
                                        // whatever its key, so every model line after the first
                                        // matching description is checked too.
                                        do {
                                            Setup.SetupGetStringField(ctx, 2, line, (uint)line.Capacity, out _);
                                            if (line.ToString().IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0) {
                                                foundDriverInStore = true;
                                            }
                                        }
                                        while (Setup.SetupFindNextLine(ctx, out ctx));
                                    }
                                }
                            }
                        }
                    }
                    didData?.Dispose();
                    didData = null;
                }
            }
            return foundDriverInStore;
        }

        private bool AnyWorkingDriver(List<Vanara.Diagnostics.Device> candidateDevices, string description, string provider) {
            var list = candidateDevices;
            return list.Any(item => (string)item.Properties[Setup.DEVPKEY_Device_BusReportedDeviceDesc] == description &&
                (string)item.Properties[Setup.DEVPKEY_Device_DriverProvider] == provider &&
                (string)item.Properties[Setup.DEVPKEY_Device_Class] == "Image" &&
                !(bool)item.Properties[Setup.DEVPKEY_Device_HasProblem]
            );
        }

        /// <summary>
        /// True when at least one candidate is attached right now; an empty list gives false.
        /// </summary>
        private bool AnyDevicePresent(List<Vanara.Diagnostics.Device> candidateDevices) {
            var list = candidateDevices;
            return list.Any(item => (bool)item.Properties[Setup.DEVPKEY_Device_IsPresent]);
        }

        /// <summary>
        /// The first prompt shows OK/Cancel and later ones show Retry/Cancel, with the text matched
        /// to the button. DefaultDesktopOnly shows the box on the active desktop, so it can appear
        /// even though the installer process owns no window here.
        /// </summary>
        private DialogResult PromptForInstall(bool firstIteration, bool presenceSatisfied, string description) {
            String retry = firstIteration ? "press \"OK\"" : "press \"Retry\"";

            String criticalMessage = presenceSatisfied ? String.Format("To install the proper driver now: {0}.", retry) :
                String.Format("To install the proper driver now: connect a SphereFlash equipped with this camera and {0}.", retry);

            String nonCriticalMessage = String.Format("To install the proper driver later: press \"Cancel\" and run the installer manually (as administrator) from the installation folder.");

            return MessageBox.Show(criticalMessage + "\n\n" + nonCriticalMessage,
                                   String.Format("{0} camera driver was not found as expected", description),
                                   firstIteration ? MessageBoxButtons.OKCancel : MessageBoxButtons.RetryCancel,
                                   MessageBoxIcon.Warning,
                                   MessageBoxDefaultButton.Button1,
                                   MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// If the store already holds a matching driver, nothing runs. Otherwise, when presence is
        /// required, it loops until a matching USB device is attached. Each time none is found it
        /// asks the user, and Cancel returns without running the setup. Once presence is satisfied,
        /// or when it is not required, the driver setup runs once and its exit code is ignored.
        /// Because the prompt is only reached while no device is present, it always shows the
        /// "connect" wording.
        /// </summary>
        private void EnsureUSBCameraDriver(string pattern, string description, string provider, string driverPath, bool presenceRequired) {
            Context.LogMessage(String.Format("Searching for the {0} camera driver files.", description));
            if (IsDriverInStore("USB", pattern, provider)) {
                Context.LogMessage(String.Format("{0} camera driver files were found as expected. {1} execution is not required.", description, driverPath));
                return;
            }
            Context.LogMessage(String.Format("{0} camera driver files were not found as expected. {1} execution is required.", description, driverPath));

            bool firstIteration = true;
            while (true) {  // keep trying till device discovered or user forces exit
                bool presenceSatisfied = !presenceRequired || AnyDevicePresent(GetCandidateDevices("USB", pattern).ToList());
                if (presenceSatisfied) {
                    break;
                }
                // OK and Retry both fall through to a short wait and a fresh device scan; closing
                // the box with the X button also returns Cancel.
                if (PromptForInstall(firstIteration, presenceSatisfied, description) == DialogResult.Cancel) {
                    return;
                }

                Thread.Sleep(1000);  // give it time to register after installation
                firstIteration = false;
            }

            Context.LogMessage(String.Format("Presence of USB device {0} is satisfied as required. Executing {1}.", pattern, driverPath));
            StartProcess(driverPath);
        }

        /// <summary>
        /// The two products are checked one after the other, each only when its flag is exactly
        /// "1"; a missing parameter is null and skips that product. Each pattern is "VID_" + vendor
        /// ID + "&amp;PID_" + product ID. Only the first product waits for an attached device.
        /// </summary>
        private void EnsureUSBCameraDrivers(string driversFolder, string oldDriverState, string newDriverState) {
            if (oldDriverState == "1") {
                EnsureUSBCameraDriver(
                    String.Format("VID_{0}&PID_{1}", vendor.Item1, products[0].Item1),
                    products[0].Item2,
                    vendor.Item2,
                    Path.Combine(driversFolder, products[0].Item3),
                    true);
            }

            if (newDriverState == "1") {
                EnsureUSBCameraDriver(
                    String.Format("VID_{0}&PID_{1}", vendor.Item1, products[1].Item1),
                    products[1].Item2,
                    vendor.Item2,
                    Path.Combine(driversFolder, products[1].Item3),
                    false);
            }
        }

        // https://stackoverflow.com/questions/4485898/convert-idictionary-to-string
        private static string GetDictionaryEntries(IDictionary dictionary) {
            // Renders a dictionary as "{ key=value, ... }". Values that are IDictionary arrays,
            // which is how nested installers' states are stored, are rendered recursively. For
            // example a=1 and n=[{b=2}] give "{ a=1, n=[ { b=2 } ] }", and an empty dictionary
            // gives "{  }".
            return "{ " + string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry =>
                                entry.Value as IDictionary[] == null ?
                                        string.Format("{0}={1}", entry.Key, entry.Value) :
                                         string.Format("{0}=[ {1} ]", entry.Key, string.Join(", ", ((IDictionary[])entry.Value).Cast<IDictionary>().Select(subdictionary => GetDictionaryEntries(subdictionary)))))
            ) +
            " }";
        }
        /// <summary>
        /// StringDictionary stores keys in lowercase, so the keys show up lowercased whatever case
        /// the command line used.
        /// </summary>
        private static string GetStringDictionaryEntries(StringDictionary dictionary) {
            return "{ " + string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry => string.Format("{0}={1}", entry.Key, entry.Value))) + " }";
        }

        /// <summary>
        /// The base Commit runs first, so nested installers and the Committing/Committed events
        /// finish before any driver setup starts. Any exception after that is logged but not
        /// rethrown, so a driver problem does not fail the commit.
        /// </summary>
        public override void Commit(IDictionary savedState) {
            base.Commit(savedState);

            string methodName = GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "()";
            string savedStateEntries = MultiCameraInstaller.GetDictionaryEntries(savedState);

            try {
                string contextParametersEntries = MultiCameraInstaller.GetStringDictionaryEntries(Context.Parameters);

                Context.LogMessage("Ensuring USB camera drivers.");
                // "assemblyPath" points at this assembly, so the drivers folder is its sibling
                // "CameraDrivers". If the parameter is missing, GetDirectoryName returns null and
                // Path.Combine throws, which lands in the catch below and is only logged.
                this.EnsureUSBCameraDrivers(Path.Combine(Path.GetDirectoryName(Context.Parameters["assemblyPath"]), "CameraDrivers"), Context.Parameters["oldDriverState"], Context.Parameters["newDriverState"]);

            } catch (Exception ex) {
                string message = String.Format("Exception of type '{0}' in method '{1}'", ex.GetType(), methodName) + "\n" + ex.Message;
                Context.LogMessage(message);
            }
        }

        /// <summary>
        /// Standard designer dispose pattern: the component container is released only on an
        /// explicit Dispose, then the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }

    /// <summary>
    /// Installs the PISM component on machines whose first processor reports the expected vendor
    /// ID, unless an uninstall entry, a Run entry and the executable under the install location are
    /// all found.
    /// </summary>
    [RunInstaller(true)]
    public class PISMInstaller : Installer {
        static readonly string defaultLogFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments), "InstallLog.txt");
        static readonly string pismSetupName = "procidlestateman_2.2.0.2.exe";
        static readonly string pismAppName = "ProcessorIdleStateManager.exe";
        static readonly string expectedVendorID = "GenuineIntel";
        static readonly string regKeyProcessor = @"HARDWARE\DESCRIPTION\System\CentralProcessor\0";
        static readonly string regValueProcessor = "VendorIdentifier";
        /// <summary>
        /// The explicit WOW6432Node path reads the 32-bit uninstall entries even when the installer
        /// runs as a 64-bit process.
        /// </summary>
        static readonly string regKeyUninstall = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        static readonly string regKeyUninstallPSIM = "Processor Idle State Manager";
        static readonly string regValueInstallLocation = "InstallLocation";
        static readonly string regKeyRun = @"Software\Microsoft\Windows\CurrentVersion\Run";
        static readonly string regValueRunPath = "The Imaging Source Processor Idle State Manager";

        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public PISMInstaller() {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the vendor string of processor 0 from HKLM and compares it without regard to case.
        /// A missing key or value throws here, and Commit logs it.
        /// </summary>
        private bool IsIntelProcessor() {
            using (RegistryKey vendorKey = Registry.LocalMachine.OpenSubKey(regKeyProcessor)) {
                return ((string)(vendorKey.GetValue(regValueProcessor) as String)).Equals(expectedVendorID, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Returns the InstallLocation of the first uninstall subkey whose name starts with the
        /// product prefix, in any letter case. Returns null if that value is absent, if no subkey
        /// matches, or if the uninstall key itself cannot be opened.
        /// </summary>
        private string GetPISMInstallLocation() {
            Context.LogMessage(String.Format("Opening '{0}' key.", regKeyUninstall));
            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(regKeyUninstall)) {
                Context.LogMessage(String.Format("'{0}' key open {1}.", regKeyUninstall, uninstallKey != null ? "succeeded" : "failed"));
                // Falling back to an empty array lets a missing uninstall key reach the same "not
                // found" path as a missing subkey.
                foreach (String subKeyName in uninstallKey?.GetSubKeyNames() ?? new string[0]) {
                    if (subKeyName.StartsWith(regKeyUninstallPSIM, StringComparison.OrdinalIgnoreCase)) {
                        Context.LogMessage(String.Format("'{0}' key found.", regKeyUninstallPSIM));
                        using (RegistryKey returnKey = uninstallKey.OpenSubKey(subKeyName)) {
                            Context.LogMessage(String.Format("Getting '{0}' value.", regValueInstallLocation));
                            return returnKey.GetValue(regValueInstallLocation) as String;
                        }
                    }
                }
            }
            Context.LogMessage(String.Format("'{0}' key not found.", regKeyUninstallPSIM));
            return null;
        }

        private string GetPISMRunPath() {
            Context.LogMessage(String.Format("Opening '{0}' key.", regKeyRun));
            // The Run key is read from the current user's 32-bit registry view, matching where a
            // 32-bit setup would write it.
            using (RegistryKey runKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32).OpenSubKey(regKeyRun)) {
                Context.LogMessage(String.Format("'{0}' key open {1}.", regKeyRun, runKey != null ? "succeeded" : "failed"));
                if (runKey != null) {
                    Context.LogMessage(String.Format("Getting '{0}' value.", regValueRunPath));
                    string PISMPath = runKey.GetValue(regValueRunPath) as String;
                    // Only a non-empty value counts. The surrounding double quotes are stripped,
                    // e.g. "\"C:\\App\\x.exe\"" becomes C:\App\x.exe, while quotes inside the path
                    // are left alone.
                    if (PISMPath is null == false && PISMPath != String.Empty) {
                        return PISMPath.Trim(new char[] { '\u0022' });
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same elevated launch as the camera installer: it waits for the process to exit and
        /// returns its exit code, or logs the exception and returns -1.
        /// </summary>
        private int StartProcess(string fileName) {
            try {
                ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";

                using (Process process = Process.Start(startInfo)) {
                    process.WaitForInputIdle();
                    if (process.MainWindowHandle != IntPtr.Zero) {
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                    process.WaitForExit();
                    return process.ExitCode;
                }
            } catch (Exception ex) {
                string message = String.Format("Exception running process {0}.", fileName) + "\n" + ex.Message;
                Context.LogMessage(message);
                return -1;
            }
        }

        /// <summary>
        /// Skips the setup on non-matching processors. Otherwise it needs all three checks to pass:
        /// a non-empty Run entry, an install location, and the executable existing there. The Run
        /// entry is only checked for being present; it is not compared with the install path.
        /// </summary>
        private void EnsurePISMInstalled(string pismSetupPath) {
            Context.LogMessage(String.Format("Checking processor manufacturer."));
            if (IsIntelProcessor() == false) {
                Context.LogMessage(String.Format("Genuine Intel processor not found. PISM is not required."));
                return;
            }
            Context.LogMessage(String.Format("Genuine Intel processor found. PISM is required."));

            string pismInstallLocation = GetPISMInstallLocation();
            Context.LogMessage(String.Format("PISM install location is '{0}'.", pismInstallLocation));

            string appFullPath = null;
            // A blank install location leaves appFullPath null, which by itself forces the setup
            // to run below.
            if (!String.IsNullOrWhiteSpace(pismInstallLocation)) {
                appFullPath = System.IO.Path.Combine(pismInstallLocation, pismAppName);
            }
            Context.LogMessage(String.Format("PISM installed application path is '{0}'.", appFullPath));

            string runPath = GetPISMRunPath();
            Context.LogMessage(String.Format("PISM run application path is '{0}'.", runPath));

            if (!String.IsNullOrWhiteSpace(runPath) && !String.IsNullOrWhiteSpace(appFullPath) && System.IO.File.Exists(appFullPath)) {
                Context.LogMessage(String.Format("PISM is installed as expected. {0} execution is not required.", pismSetupPath));
                return;
            }
            Context.LogMessage(String.Format("PISM is not installed as expected. Executing {0}.", pismSetupPath));
            StartProcess(pismSetupPath);
        }

        // https://stackoverflow.com/questions/4485898/convert-idictionary-to-string
        private static string GetDictionaryEntries(IDictionary dictionary) {
            return "{ " + string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry =>
                                entry.Value as IDictionary[] == null ?
                                        string.Format("{0}={1}", entry.Key, entry.Value) :
                                         string.Format("{0}=[ {1} ]", entry.Key, string.Join(", ", ((IDictionary[])entry.Value).Cast<IDictionary>().Select(subdictionary => GetDictionaryEntries(subdictionary)))))
            ) +
            " }";
        }

        private static string GetStringDictionaryEntries(StringDictionary dictionary) {
            return "{ " + string.Join(", ", dictionary.Cast<DictionaryEntry>().Select(entry => string.Format("{0}={1}", entry.Key, entry.Value))) + " }";
        }

        /// <summary>
        /// Same ordering and error handling as the camera installer's Commit. The setup path is
        /// assemblyDirectory\CameraDrivers\ followed by the setup file name.
        /// </summary>
        public override void Commit(IDictionary savedState) {
            base.Commit(savedState);

            string methodName = GetType().Name + "." + MethodInfo.GetCurrentMethod().Name + "()";
            string savedStateEntries = PISMInstaller.GetDictionaryEntries(savedState);

            try {
                string contextParametersEntries = PISMInstaller.GetStringDictionaryEntries(Context.Parameters);

                Context.LogMessage(String.Format("Ensuring PISM installed."));
                // A missing "assemblyPath" makes Path.Combine throw, and the catch logs it without
                // running the setup.
                this.EnsurePISMInstalled(Path.Combine(Path.Combine(Path.GetDirectoryName(Context.Parameters["assemblyPath"]), "CameraDrivers"), pismSetupName));

            } catch (Exception ex) {
                string message = String.Format("Exception of type '{0}' in method '{1}'", ex.GetType(), methodName) + "\n" + ex.Message;
                Context.LogMessage(message);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
