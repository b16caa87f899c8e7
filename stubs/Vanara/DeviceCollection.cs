// Stand-in for Vanara.Diagnostics.Device and DeviceCollection (Vanara.SystemServices, not served by
// the package registry): the devices of a SetupAPI device list with their instance id and the
// properties MultiCameraInstaller reads. Under Mono on Linux the SetupAPI calls throw
// DllNotFoundException, which the installer's own try/catch logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Vanara.PInvoke;

namespace Vanara.Diagnostics
{
    public class DeviceCollection : IEnumerable<Device>
    {
        private readonly Guid? _setupClass;
        private readonly string _enumerator;
        private readonly string _machineName;
        private readonly SetupAPI.DIGCF _flags;

        public DeviceCollection(Guid? setupClass, string enumerator, string machineName, SetupAPI.DIGCF flags)
        {
            _setupClass = setupClass;
            _enumerator = enumerator;
            _machineName = machineName;
            _flags = flags;
        }

        public IEnumerator<Device> GetEnumerator()
        {
            IntPtr classGuid = IntPtr.Zero;
            try
            {
                if (_setupClass.HasValue)
                {
                    classGuid = Marshal.AllocHGlobal(16);
                    Marshal.Copy(_setupClass.Value.ToByteArray(), 0, classGuid, 16);
                }
                SetupAPI.SafeHDEVINFO list = SetupAPI.SetupDiGetClassDevsEx(classGuid, _enumerator, IntPtr.Zero, _flags, IntPtr.Zero, _machineName, IntPtr.Zero);
                if (list.IsInvalid)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                SetupAPI.SP_DEVINFO_DATA data = new SetupAPI.SP_DEVINFO_DATA { cbSize = (uint)Marshal.SizeOf(typeof(SetupAPI.SP_DEVINFO_DATA)) };
                for (uint i = 0; SetupAPI.SetupDiEnumDeviceInfo(list, i, ref data); i++)
                {
                    yield return new Device(list, data);
                }
            }
            finally
            {
                if (classGuid != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(classGuid);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Device
    {
        internal Device(SetupAPI.SafeHDEVINFO list, SetupAPI.SP_DEVINFO_DATA data)
        {
            Properties = new DevicePropertyCollection(list, data);
            StringBuilder id = new StringBuilder(512);
            SetupAPI.SetupDiGetDeviceInstanceId(list, ref data, id, (uint)id.Capacity, out _);
            InstanceId = id.ToString();
        }

        public string InstanceId { get; }

        public DevicePropertyCollection Properties { get; }
    }

    public class DevicePropertyCollection
    {
        private const uint DEVPROP_TYPE_UINT32 = 0x7;
        private const uint DEVPROP_TYPE_BOOLEAN = 0x11;
        private const uint DEVPROP_TYPE_STRING = 0x12;

        private readonly SetupAPI.SafeHDEVINFO _list;
        private SetupAPI.SP_DEVINFO_DATA _data;

        internal DevicePropertyCollection(SetupAPI.SafeHDEVINFO list, SetupAPI.SP_DEVINFO_DATA data)
        {
            _list = list;
            _data = data;
        }

        /// <summary>
        /// A string, bool or uint value, or null when the device has no such property.
        /// </summary>
        public object this[SetupAPI.DEVPROPKEY key]
        {
            get
            {
                SetupAPI.SetupDiGetDeviceProperty(_list, ref _data, key, out _, null, 0, out uint size, 0);
                if (size == 0)
                {
                    return null;
                }
                byte[] buffer = new byte[size];
                if (!SetupAPI.SetupDiGetDeviceProperty(_list, ref _data, key, out uint type, buffer, size, out _, 0))
                {
                    return null;
                }
                switch (type)
                {
                    case DEVPROP_TYPE_STRING: return Encoding.Unicode.GetString(buffer).TrimEnd('\0');
                    case DEVPROP_TYPE_BOOLEAN: return buffer[0] != 0;
                    case DEVPROP_TYPE_UINT32: return BitConverter.ToUInt32(buffer, 0);
                    default: return null;
                }
            }
        }
    }
}
