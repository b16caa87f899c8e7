using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net;
using System.Text;
using System.Threading;
using Halos.CommonTools;
using Halos.Properties;
using Halos.RemoteController;
using SubjectObserver = Halos.CommonTools.SubjectObserver;

namespace Halos
{
    /// <summary>
    /// Devices part of the context: the camera source and its licence state, the flash device
    /// found by discovery, the barcode reader on its serial port and the remote commands over UDP.
    /// </summary>
    public partial class HalosContext
    {
        private ImageFromCamera _imageFromCamera;
        private string _deviceIpAddress;
        private readonly List<SubjectObserver.IObserver<IDisposable>> _observers = new List<SubjectObserver.IObserver<IDisposable>>();
        private readonly List<IBarcodeReceiver> _barcodeReceivers = new List<IBarcodeReceiver>();
        private SerialPort _barcodePort;
        private UdpCommandListener _commandListener;
        private RunRemoteController _remoteController;
        private bool _remoteInputEnabled;
        private eRemoteInputMode _remoteInputMode;

        /// <summary>
        /// Raised by the flash device's button.
        /// </summary>
        public event Action ExtTrigger;

        /// <summary>
        /// The camera source, made on first use so that working from files never touches the
        /// camera. It becomes the image source only after the licence check (Halos.SetImageAdquisition).
        /// </summary>
        public ImageFromCamera ImageFromCamera
        {
            get
            {
                if (_imageFromCamera == null)
                {
                    _imageFromCamera = new ImageFromCamera(new IcTools.IcManager());
                }
                return _imageFromCamera;
            }
        }

        public bool ValidKey { get; set; }

        /// <summary>
        /// Serial of the single connected camera, set by the licence check; empty otherwise.
        /// </summary>
        public string ConnectedCamSn { get; set; } = string.Empty;

        /// <summary>
        /// Serial under which calibrations and verifications are stored: the connected camera's
        /// while the camera (or no source) is in use, otherwise the file source's.
        /// </summary>
        public string CameraSerialNumber
        {
            get
            {
                if (ImageAcquisition == null || ImageAcquisition is ImageFromCamera)
                {
                    return ConnectedCamSn;
                }
                return ImageAcquisition.GetSerialNumber();
            }
        }

        public bool ReaderDetected { get; set; }

        /// <summary>
        /// Serial of the discovered flash device.
        /// </summary>
        public string DeviceSN { get; set; }

        /// <summary>
        /// Address of the discovered flash device. Setting it gives the camera a TCP connection to
        /// that device (on the FlashDevicePort setting) whose button raises ExtTrigger.
        /// </summary>
        public string DeviceIpAddress
        {
            get
            {
                return _deviceIpAddress;
            }
            set
            {
                _deviceIpAddress = value;
                ImageFromCamera.FlashDevice?.Dispose();
                ImageFromCamera.FlashDevice = string.IsNullOrEmpty(value) ? null : new FlashDeviceControl_TCPIP(value, Settings.Default.FlashDevicePort)
                {
                    ExternalTrigger = () => ExtTrigger?.Invoke()
                };
            }
        }

        #region ISubject<IDisposable>

        /// <summary>
        /// An observer is kept once however often it registers. The discovery is sent to the port
        /// of the DiscoveryPort setting.
        /// </summary>
        public void RegisterObserver(SubjectObserver.IObserver<IDisposable> obs)
        {
            if (obs is UDPDiscovery discovery)
            {
                discovery.UdpTargetPort = Settings.Default.DiscoveryPort;
            }
            lock (_observers)
            {
                if (!_observers.Contains(obs))
                {
                    _observers.Add(obs);
                }
            }
        }

        public void UnregisterObserver(SubjectObserver.IObserver<IDisposable> obs)
        {
            lock (_observers)
            {
                _observers.Remove(obs);
            }
        }

        public void NotifyObservers(IDisposable item)
        {
            SubjectObserver.IObserver<IDisposable>[] observers;
            lock (_observers)
            {
                observers = _observers.ToArray();
            }
            foreach (SubjectObserver.IObserver<IDisposable> observer in observers)
            {
                observer.Notify(item);
            }
        }

        #endregion

        /// <summary>
        /// Broadcast address of every IPv4 address of the enabled network adapters, as WMI reports
        /// them, e.g. 192.168.1.20/255.255.255.0 gives "192.168.1.255". Where WMI is not there
        /// (Mono), the addresses of the DiscoveryAddresses setting (';'-separated) are given.
        /// </summary>
        public IEnumerable<object> GetListOfInterfaces_WMI()
        {
            List<object> addresses = new List<object>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT IPAddress, IPSubnet FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE"))
                {
                    foreach (ManagementObject adapter in searcher.Get())
                    {
                        string[] ips = (string[])adapter["IPAddress"] ?? new string[0];
                        string[] masks = (string[])adapter["IPSubnet"] ?? new string[0];
                        for (int i = 0; i < ips.Length && i < masks.Length; i++)
                        {
                            if (IPAddress.TryParse(ips[i], out IPAddress ip) && IPAddress.TryParse(masks[i], out IPAddress mask)
                                && ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                byte[] ipBytes = ip.GetAddressBytes();
                                byte[] maskBytes = mask.GetAddressBytes();
                                addresses.Add(new IPAddress(ipBytes.Select((b, k) => (byte)(b | ~maskBytes[k])).ToArray()).ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException)
            {
                addresses.AddRange(Settings.Default.DiscoveryAddresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()));
            }
            return addresses;
        }

        #region Barcode reader

        /// <summary>
        /// The receiver gets every code read from here on. The reader's serial port, as the
        /// environment sets it, is opened with the first receiver; with no port name nothing is
        /// read.
        /// </summary>
        public void SubscribeBarcodeReceived(IBarcodeReceiver receiver)
        {
            lock (_barcodeReceivers)
            {
                if (!_barcodeReceivers.Contains(receiver))
                {
                    _barcodeReceivers.Add(receiver);
                }
            }
            if (_barcodePort != null || Environment == null || string.IsNullOrWhiteSpace(Environment.BarcodeReaderPortName))
            {
                return;
            }
            try
            {
                SerialPort port = new SerialPort(Environment.BarcodeReaderPortName, (int)Environment.BarcodeReaderBaudRate, (Parity)Environment.BarcodeReaderParity,
                    (int)Environment.BarcodeReaderDataBits, (StopBits)Environment.BarcodeReaderStopBits);
                port.Handshake = (Handshake)Environment.BarcodeReaderFlowControl;
                port.Open();
                _barcodePort = port;
                Thread reader = new Thread(() => ReadBarcodes(new StreamReader(port.BaseStream, Encoding.ASCII)));
                reader.IsBackground = true;
                reader.Start();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is InvalidOperationException)
            {
                System.Windows.Forms.MessageBox.Show(Resources.BarcodeReader + " (" + Environment.BarcodeReaderPortName + ")\n\n" + ex.Message,
                    System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// With the last receiver gone the serial port is closed.
        /// </summary>
        public void UnsubscribeBarcodeReceiver(IBarcodeReceiver receiver)
        {
            lock (_barcodeReceivers)
            {
                _barcodeReceivers.Remove(receiver);
                if (_barcodeReceivers.Count > 0 || _barcodePort == null)
                {
                    return;
                }
            }
            _barcodePort.Close();
            _barcodePort = null;
        }

        /// <summary>
        /// Reads one code per line (CR, LF or CR LF ends it) until the source ends or is closed,
        /// and hands each to the receivers, on the UI thread when there is one.
        /// </summary>
        internal void ReadBarcodes(TextReader source)
        {
            try
            {
                string line;
                while ((line = source.ReadLine()) != null)
                {
                    string code = line.Trim();
                    if (code.Length == 0)
                    {
                        continue;
                    }
                    if (SyncContext != null)
                    {
                        SyncContext.Post(o => DeliverBarcode(code), null);
                    }
                    else
                    {
                        DeliverBarcode(code);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException || ex is TimeoutException)
            {
                // The port was closed by UnsubscribeBarcodeReceiver (Mono's serial stream then throws a TimeoutException).
            }
        }

        private void DeliverBarcode(string code)
        {
            IBarcodeReceiver[] receivers;
            lock (_barcodeReceivers)
            {
                receivers = _barcodeReceivers.ToArray();
            }
            foreach (IBarcodeReceiver receiver in receivers)
            {
                receiver.BarcodeInput(code);
            }
        }

        #endregion

        #region Remote input

        /// <summary>
        /// While enabled, commands received by UDP on 127.0.0.1 at the RemoteCommandPort setting
        /// are run and confirmed. The listener is made the first time and kept, since its socket
        /// stays bound; disabling only stops running its commands.
        /// </summary>
        public bool RemoteInputEnabled
        {
            get
            {
                return _remoteInputEnabled;
            }
            set
            {
                if (_remoteInputEnabled == value)
                {
                    return;
                }
                _remoteInputEnabled = value;
                if (value)
                {
                    if (_commandListener == null)
                    {
                        _commandListener = new UdpCommandListener(Settings.Default.RemoteCommandPort);
                        _remoteController = new RunRemoteController(this);
                    }
                    _commandListener.AddObserver(_remoteController);
                }
                else if (_commandListener != null)
                {
                    _commandListener.RemoveObserver(_remoteController);
                }
                NotifyPropertyChanged(nameof(RemoteInputEnabled));
                NotifyPropertyChanged(nameof(NotRemoteInputEnabled));
            }
        }

        public bool NotRemoteInputEnabled
        {
            get { return !_remoteInputEnabled; }
        }

        public eRemoteInputMode RemoteInputMode
        {
            get
            {
                return _remoteInputMode;
            }
            set
            {
                _remoteInputMode = value;
                NotifyPropertyChanged(nameof(RemoteInputMode));
            }
        }

        #endregion
    }
}
