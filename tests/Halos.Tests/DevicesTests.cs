using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Halos.CommonTools;
using Halos.Properties;
using Halos.UserControls.ModelViews;
using Xunit;

namespace Halos.Tests
{
    // Licence, remote commands, barcode reader and flash device, each on
    // 127.0.0.1 with the ports of the settings' defaults.
    public class DevicesTests
    {
        [Fact]
        public void MadeUpKeyIsRefusedForTheCameraSignature()
        {
            uint signature = global::Halos.Halos.GetSystemSignature("DFM 72BUC02-ML" + "12345678");

            Assert.True(LicenseKeysHelper.ValidateLicenseKey(123456, LicenseKeyRoot.SphereFlashHalos, signature) <= 0);
            Assert.True(LicenseKeysHelper.ValidateLicenseKey(0, LicenseKeyRoot.SphereFlashHalos, signature) <= 0);
        }

        [Fact]
        public void RemotePlateIdIsRunAndConfirmedOverUdp()
        {
            HalosContext context = new HalosContext(null, null, null, null) { SyncContext = new SynchronizationContext() };
            using (UdpClient confirmations = new UdpClient(new IPEndPoint(IPAddress.Loopback, Settings.Default.RemoteConfirmPort)))
            using (UdpClient sender = new UdpClient())
            {
                confirmations.Client.ReceiveTimeout = 500;
                context.RemoteInputEnabled = true;
                Assert.False(context.NotRemoteInputEnabled);

                const string command = "{\"command\":\"plate_id\",\"value\":\"P-42\",\"id\":\"7\"}";
                byte[] datagram = Encoding.ASCII.GetBytes(command);
                string confirmation = null;
                // The listener binds on its own thread, so the first datagrams may come too early.
                for (int i = 0; i < 20 && confirmation == null; i++)
                {
                    sender.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, Settings.Default.RemoteCommandPort));
                    try
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        confirmation = Encoding.ASCII.GetString(confirmations.Receive(ref from));
                    }
                    catch (SocketException)
                    {
                    }
                }

                Assert.Equal(command, confirmation);
                Assert.Equal("P-42", context.PlateId);
                context.RemoteInputEnabled = false;
            }
        }

        /// <summary>
        /// The flash device stand-in of stubs/, on the ports of the settings, once it listens.
        /// </summary>
        private static Process StartFlashDevice()
        {
            return StartStandIn(Path.Combine("FlashDevice", "flash_device.py"), "--camera-sn 12345678 --serial SF-0001 --r-sn R-1" +
                " --udp-port " + Settings.Default.DiscoveryPort + " --tcp-port " + Settings.Default.FlashDevicePort, "flash device stand-in");
        }

        /// <summary>
        /// A python stand-in of stubs/, once its first line says it is ready.
        /// </summary>
        private static Process StartStandIn(string script, string arguments, string ready)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
                folder = Path.GetDirectoryName(folder);
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(folder, "stubs", script) + "\" " + arguments)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            Process device = Process.Start(info);
            Assert.StartsWith(ready, device.StandardOutput.ReadLine());
            return device;
        }

        [Fact]
        public void DiscoveryFindsTheFlashDeviceOfTheConnectedCameraOnTheSettingsAddress()
        {
            HalosContext context = new HalosContext(null, null, null, null) { ConnectedCamSn = "12345678" };
            using (Process device = StartFlashDevice())
            {
                try
                {
                    // The main window's discovery, as its camera set-up runs it (SetDevice).
                    ResultsViewsTests.Run(ResultsViewsTests.MainWindow(("_context", context), ("dictOfDiscoveredReaders", new Dictionary<string, DiscoverMessage>())),
                        "DiscoverFlashAndSetIpToImagingDevice");
                }
                finally
                {
                    context.NotifyObservers(UDPDiscovery.Instance);
                    device.Kill();
                }
            }

            Assert.True(context.ReaderDetected);
            Assert.Equal("127.0.0.1", context.DeviceIpAddress);
            Assert.Equal("SF-0001", context.DeviceSN);
        }

        [Fact]
        public void FlashDeviceAcknowledgesLightsAndItsButtonRaisesExtTrigger()
        {
            HalosContext context = new HalosContext(null, null, null, null);
            ManualResetEventSlim triggered = new ManualResetEventSlim();
            context.ExtTrigger += triggered.Set;
            using (Process device = StartFlashDevice())
            {
                try
                {
                    context.DeviceIpAddress = "127.0.0.1";
                    Assert.True(context.ImageFromCamera.GoToHome());
                    device.StandardInput.WriteLine("t");
                    device.StandardInput.Flush();
                    Assert.True(triggered.Wait(3000));
                }
                finally
                {
                    context.DeviceIpAddress = null;
                    device.Kill();
                }
            }
        }

        [Fact]
        public void FlashDeviceAnswerWithoutAcknowledgeIsAnExecutionError()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            FlashDeviceControl_TCPIP flash = new FlashDeviceControl_TCPIP("127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port);
            try
            {
                Thread deviceThread = new Thread(() =>
                {
                    using (TcpClient connection = device.AcceptTcpClient())
                    {
                        NetworkStream stream = connection.GetStream();
                        stream.Read(new byte[2], 0, 2);
                        stream.Write(new byte[] { 0x15, (byte)'D', (byte)';' }, 0, 3);
                        Thread.Sleep(500);
                    }
                });
                deviceThread.Start();
                flash.DevicePortInit();

                ApplicationException error = Assert.Throws<ApplicationException>(() => flash.SetLight(true, false));
                Assert.StartsWith(Resources.CommandExecutionError, error.Message);
                deviceThread.Join();
            }
            finally
            {
                flash.Dispose();
                device.Stop();
            }
        }

        [Fact]
        public void ScannedCodeReachesThePlateIdOverTheEnvironmentsSerialPort()
        {
            // The port is the barcode reader stand-in's pseudo-terminal; Mono opens it only with
            // stubs/BarcodeReader/modem_lines.so preloaded (.ci/run builds and preloads it).
            Assert.Contains("modem_lines.so", System.Environment.GetEnvironmentVariable("LD_PRELOAD") ?? string.Empty);
            string folder = TestDatabases.NewFolder(nameof(DevicesTests));
            string port = Path.Combine(folder, "ttyBarcode");
            Process reader = StartStandIn(Path.Combine("BarcodeReader", "barcode_reader.py"), "--link \"" + port + "\"", "barcode reader stand-in");
            try
            {
                HalosContext context = new HalosContext(TestDatabases.Storage(folder, "Settings", TestDatabases.Language), null, null, null);
                context.Environment = new Data.Environment { BarcodeReaderPortName = port, BarcodeReaderBaudRate = 9600, BarcodeReaderDataBits = 8, BarcodeReaderStopBits = 1 };
                Receiver unsubscribed = new Receiver();
                context.SubscribeBarcodeReceived(unsubscribed);
                HalosProcess_MV modelView = new HalosProcess_MV { Context = context };
                context.UnsubscribeBarcodeReceiver(unsubscribed);

                reader.StandardInput.WriteLine("PLATE-001");
                reader.StandardInput.Flush();
                Assert.Equal("scanned PLATE-001", reader.StandardOutput.ReadLine());
                for (int wait = 0; wait < 50 && modelView.PlateId != "PLATE-001"; wait++)
                    Thread.Sleep(100);

                Assert.Equal("PLATE-001", modelView.PlateId);
                Assert.Empty(unsubscribed.Codes);
                context.UnsubscribeBarcodeReceiver(modelView);
            }
            finally
            {
                reader.StandardInput.Close();
                reader.WaitForExit();
                TestDatabases.Delete(folder);
            }
        }

        [Fact]
        public void ReadingEndsQuietlyWhenTheClosedPortTimesOut()
        {
            // A read that waited on the port when UnsubscribeBarcodeReceiver closed it gets, under Mono,
            // a TimeoutException once the reader goes away.
            new HalosContext(null, null, null, null).ReadBarcodes(new ClosedPortReader());
        }

        private class ClosedPortReader : TextReader
        {
            public override string ReadLine()
            {
                throw new TimeoutException();
            }
        }

        private class Receiver : IBarcodeReceiver
        {
            public List<string> Codes { get; } = new List<string>();

            public void BarcodeInput(string text)
            {
                Codes.Add(text);
            }
        }
    }
}
