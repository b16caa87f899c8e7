// Stand-in for the Vanara.PInvoke.SetupAPI package (not served by the package registry): only the
// members MultiCameraInstaller calls, declared as the same imports from setupapi.dll. Where that
// Windows DLL is missing (Mono on Linux) every call throws DllNotFoundException, which the
// installer's own try/catch logs.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vanara.PInvoke
{
    public static class SetupAPI
    {
        public enum DIGCF : uint { DIGCF_DEFAULT = 0x1, DIGCF_PRESENT = 0x2, DIGCF_ALLCLASSES = 0x4, DIGCF_PROFILE = 0x8, DIGCF_DEVICEINTERFACE = 0x10 }
        public enum DICD : uint { DICD_GENERATE_ID = 0x1, DICD_INHERIT_CLASSDRVS = 0x2 }
        public enum SPDRP : uint { SPDRP_DEVICEDESC = 0x0, SPDRP_HARDWAREID = 0x1 }
        public enum SPDIT : uint { SPDIT_NODRIVER = 0x0, SPDIT_CLASSDRIVER = 0x1, SPDIT_COMPATDRIVER = 0x2 }
        public enum INF_STYLE : uint { INF_STYLE_NONE = 0x0, INF_STYLE_OLDNT = 0x1, INF_STYLE_WIN4 = 0x2 }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEVPROPKEY
        {
            public Guid fmtid;
            public uint pid;

            public DEVPROPKEY(string fmtid, uint pid)
            {
                this.fmtid = new Guid(fmtid);
                this.pid = pid;
            }
        }

        public static readonly DEVPROPKEY DEVPKEY_Device_BusReportedDeviceDesc = new DEVPROPKEY("540b947e-8b40-45bc-a8a2-6a0b894cbda2", 4);
        public static readonly DEVPROPKEY DEVPKEY_Device_IsPresent = new DEVPROPKEY("540b947e-8b40-45bc-a8a2-6a0b894cbda2", 5);
        public static readonly DEVPROPKEY DEVPKEY_Device_HasProblem = new DEVPROPKEY("540b947e-8b40-45bc-a8a2-6a0b894cbda2", 6);
        public static readonly DEVPROPKEY DEVPKEY_Device_Class = new DEVPROPKEY("a45c254e-df1c-4efd-8020-67d146a850e0", 9);
        public static readonly DEVPROPKEY DEVPKEY_Device_Manufacturer = new DEVPROPKEY("a45c254e-df1c-4efd-8020-67d146a850e0", 13);
        public static readonly DEVPROPKEY DEVPKEY_Device_ProblemCode = new DEVPROPKEY("4340a6c5-93fa-4706-972c-7b648008a5a7", 3);
        public static readonly DEVPROPKEY DEVPKEY_Device_DriverProvider = new DEVPROPKEY("a8b865dd-2e3d-4094-ad97-e593a70c75d6", 9);

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SP_DRVINFO_DATA_V2
        {
            public uint cbSize;
            public uint DriverType;
            public IntPtr Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string Description;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string MfgName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string ProviderName;
            public System.Runtime.InteropServices.ComTypes.FILETIME DriverDate;
            public ulong DriverVersion;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SP_DRVINFO_DETAIL_DATA
        {
            public uint cbSize;
            public System.Runtime.InteropServices.ComTypes.FILETIME InfDate;
            public uint CompatIDsOffset;
            public uint CompatIDsLength;
            public IntPtr Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string SectionName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string InfFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string DrvDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)] public string HardwareID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INFCONTEXT
        {
            public IntPtr Inf;
            public IntPtr CurrentInf;
            public uint Section;
            public uint Line;
        }

        public class SafeHDEVINFO : SafeHandle
        {
            public SafeHDEVINFO() : base(IntPtr.Zero, true) { }

            public override bool IsInvalid => handle == IntPtr.Zero || handle == new IntPtr(-1);

            protected override bool ReleaseHandle() => SetupDiDestroyDeviceInfoList(handle);
        }

        public class SafeHINF : SafeHandle
        {
            public SafeHINF() : base(IntPtr.Zero, true) { }

            public override bool IsInvalid => handle == IntPtr.Zero || handle == new IntPtr(-1);

            protected override bool ReleaseHandle()
            {
                SetupCloseInfFile(handle);
                return true;
            }
        }

        private const string Lib = "setupapi.dll";

        [DllImport(Lib, SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport(Lib, SetLastError = true)]
        private static extern void SetupCloseInfFile(IntPtr InfHandle);

        [DllImport(Lib, SetLastError = true)]
        public static extern SafeHDEVINFO SetupDiCreateDeviceInfoList(in Guid ClassGuid, IntPtr hwndParent);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiCreateDeviceInfoW")]
        public static extern bool SetupDiCreateDeviceInfo(SafeHDEVINFO DeviceInfoSet, string DeviceName, in Guid ClassGuid, string DeviceDescription, IntPtr hwndParent, DICD CreationFlags, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiSetDeviceRegistryPropertyW")]
        public static extern bool SetupDiSetDeviceRegistryProperty(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, SPDRP Property, IntPtr PropertyBuffer, uint PropertyBufferSize);

        [DllImport(Lib, SetLastError = true)]
        public static extern bool SetupDiBuildDriverInfoList(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, SPDIT DriverType);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiEnumDriverInfoW")]
        public static extern bool SetupDiEnumDriverInfo(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, SPDIT DriverType, uint MemberIndex, ref SP_DRVINFO_DATA_V2 DriverInfoData);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDriverInfoDetailW")]
        public static extern bool SetupDiGetDriverInfoDetail(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DRVINFO_DATA_V2 DriverInfoData, IntPtr DriverInfoDetailData, uint DriverInfoDetailDataSize, out uint RequiredSize);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupOpenInfFileW")]
        public static extern SafeHINF SetupOpenInfFile(string FileName, string InfClass, INF_STYLE InfStyle, out uint ErrorLine);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupFindFirstLineW")]
        public static extern bool SetupFindFirstLine(SafeHINF InfHandle, string Section, string Key, out INFCONTEXT Context);

        [DllImport(Lib, SetLastError = true)]
        public static extern bool SetupFindNextLine(in INFCONTEXT ContextIn, out INFCONTEXT ContextOut);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupGetStringFieldW")]
        public static extern bool SetupGetStringField(in INFCONTEXT Context, uint FieldIndex, StringBuilder ReturnBuffer, uint ReturnBufferSize, out uint RequiredSize);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetClassDevsExW")]
        internal static extern SafeHDEVINFO SetupDiGetClassDevsEx(IntPtr ClassGuid, string Enumerator, IntPtr hwndParent, DIGCF Flags, IntPtr DeviceInfoSet, string MachineName, IntPtr Reserved);

        [DllImport(Lib, SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInfo(SafeHDEVINFO DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceInstanceIdW")]
        internal static extern bool SetupDiGetDeviceInstanceId(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, uint DeviceInstanceIdSize, out uint RequiredSize);

        [DllImport(Lib, SetLastError = true, EntryPoint = "SetupDiGetDevicePropertyW")]
        internal static extern bool SetupDiGetDeviceProperty(SafeHDEVINFO DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, in DEVPROPKEY PropertyKey, out uint PropertyType, byte[] PropertyBuffer, uint PropertyBufferSize, out uint RequiredSize, uint Flags);
    }
}
