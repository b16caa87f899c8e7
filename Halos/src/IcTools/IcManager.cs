using System;
using System.Drawing;
using System.Globalization;
using TIS.Imaging;

namespace IcTools
{
    /// <summary>
    /// Owns the camera's imaging control and works on its current device: the single connected
    /// camera, opened on first use. Exposure is given in seconds and the colour gains as
    /// white-balance values where 128 is unity.
    /// </summary>
    public class IcManager : IDisposable
    {
        /// <summary>
        /// The imaging control of the program; its Devices list the connected cameras.
        /// </summary>
        public class IcControl : ICImagingControl
        {
        }

        public IcManager()
        {
            Control = new IcControl();
        }

        public IcControl Control { get; }

        public string GetCurrentDeviceSerialNumber()
        {
            OpenCurrentDevice().GetSerialNumber(out string serialNumber);
            return serialNumber;
        }

        /// <summary>
        /// Returns the values now in force on the device, for example
        /// "exposure=0.005555;r=153;g=128;b=153".
        /// </summary>
        public string SetCurrentDeviceProperties(float exposure, int redGain, int greenGain, int blueGain)
        {
            OpenCurrentDevice();
            Control.Exposure = exposure;
            Control.WhiteBalanceRed = redGain;
            Control.WhiteBalanceGreen = greenGain;
            Control.WhiteBalanceBlue = blueGain;
            return string.Format(CultureInfo.InvariantCulture, "exposure={0};r={1};g={2};b={3}", Control.Exposure, Control.WhiteBalanceRed, Control.WhiteBalanceGreen, Control.WhiteBalanceBlue);
        }

        public void SnapFrameFromCurrentDevice(int timeoutMs)
        {
            OpenCurrentDevice();
            Control.MemorySnapImage(timeoutMs);
        }

        /// <summary>
        /// A copy of the last snapped frame, so the caller may keep it after the next snap.
        /// </summary>
        public Image GetLastSnappedBitmap()
        {
            if (Control.ImageActiveBuffer == null)
            {
                throw new InvalidOperationException("No frame has been snapped.");
            }
            return (Bitmap)Control.ImageActiveBuffer.Bitmap.Clone();
        }

        /// <summary>
        /// Opens the first connected camera when no valid device is open; with no camera it throws.
        /// </summary>
        private Device OpenCurrentDevice()
        {
            if (!Control.DeviceValid)
            {
                Device[] devices = Control.Devices;
                if (devices.Length == 0)
                {
                    throw new ApplicationException(global::Halos.Properties.Resources.DeviceCameraNotFound);
                }
                Control.Device = devices[0];
            }
            return Control.Device;
        }

        public void Dispose()
        {
            Control.Dispose();
        }
    }
}
