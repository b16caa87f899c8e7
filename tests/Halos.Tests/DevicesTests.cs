using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Halos.CommonTools;
using Halos.Properties;
using Xunit;

namespace Halos.Tests
{
    // Jobs 12, 13, 21 and 22: licence, remote commands, barcode reader and flash device, each on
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
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "FlashDevice")))
                folder = Path.GetDirectoryName(folder);
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(folder, "stubs", "FlashDevice", "flash_device.py") + "\" --camera-sn 12345678 --serial SF-0001 --r-sn R-1" +
                " --udp-port " + Settings.Default.DiscoveryPort + " --tcp-port " + Settings.Default.FlashDevicePort)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            Process device = Process.Start(info);
            Assert.StartsWith("flash device stand-in", device.StandardOutput.ReadLine());
            return device;
        }

        [Fact]
        public void DiscoveryReplyOnTheSettingsAddressIsParsed()
        {
            HalosContext context = new HalosContext(null, null, null, null);
            UDPDiscovery discovery = UDPDiscovery.Instance;
            context.RegisterObserver(discovery);
            DiscoverMessage message = null;
            string readerIp = null;
            ManualResetEventSlim replied = new ManualResetEventSlim();
            UDPDiscovery.ReaderFoundEventHandler found = (ip, text) =>
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(DiscoverMessage));
                message = (DiscoverMessage)serializer.ReadObject(new MemoryStream(Encoding.ASCII.GetBytes(text.Replace("\n", ""))));
                readerIp = ip;
                replied.Set();
            };
            discovery.ReaderFound += found;
            using (Process device = StartFlashDevice())
            {
                try
                {
                    foreach (object address in context.GetListOfInterfaces_WMI())
                    {
                        discovery.BroadcastAddress = (string)address;
                        discovery.SendBroadcast();
                    }
                    Assert.True(replied.Wait(3000));
                }
                finally
                {
                    discovery.ReaderFound -= found;
                    context.NotifyObservers(discovery);
                    device.Kill();
                }
            }

            Assert.Equal("127.0.0.1", readerIp);
            Assert.Equal("12345678", message.camera_sn);
            Assert.Equal("SF-0001", message.sphereflash);
            Assert.Equal("R-1", message.r_sn);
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
                    Assert.StartsWith("connection from", device.StandardOutput.ReadLine());
                    Assert.StartsWith("H; ->", device.StandardOutput.ReadLine());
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
        public void ScannedCodesReachTheSubscribedReceiversOnly()
        {
            HalosContext context = new HalosContext(null, null, null, null);
            Receiver subscribed = new Receiver();
            Receiver unsubscribed = new Receiver();
            context.SubscribeBarcodeReceived(subscribed);
            context.SubscribeBarcodeReceived(unsubscribed);
            context.UnsubscribeBarcodeReceiver(unsubscribed);

            context.ReadBarcodes(new StringReader("PLATE-001\r\n\r\n  PLATE-002 \n"));

            Assert.Equal(new[] { "PLATE-001", "PLATE-002" }, subscribed.Codes);
            Assert.Empty(unsubscribed.Codes);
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
