using System;
using System.Collections.Generic;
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
            try
            {
                using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, Settings.Default.DiscoveryPort)))
                {
                    foreach (object address in context.GetListOfInterfaces_WMI())
                    {
                        discovery.BroadcastAddress = (string)address;
                        discovery.SendBroadcast();
                    }
                    IPEndPoint probe = new IPEndPoint(IPAddress.Any, 0);
                    device.Client.ReceiveTimeout = 3000;
                    Assert.Equal("Hello discoverable device!!!", Encoding.ASCII.GetString(device.Receive(ref probe)));
                    byte[] reply = Encoding.ASCII.GetBytes("{\"camera_sn\":\"12345678\",\n\"sphereflash\":\"SF-0001\",\"r_sn\":\"R-1\",\"fw\":\"2\"}\n");
                    device.Send(reply, reply.Length, probe);
                    Assert.True(replied.Wait(3000));
                }
            }
            finally
            {
                discovery.ReaderFound -= found;
                context.NotifyObservers(discovery);
            }

            Assert.Equal("127.0.0.1", readerIp);
            Assert.Equal("12345678", message.camera_sn);
            Assert.Equal("SF-0001", message.sphereflash);
            Assert.Equal("R-1", message.r_sn);
        }

        [Fact]
        public void FlashDeviceAcknowledgesLightsAndItsButtonRaisesExtTrigger()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, Settings.Default.FlashDevicePort);
            device.Start();
            HalosContext context = new HalosContext(null, null, null, null);
            ManualResetEventSlim triggered = new ManualResetEventSlim();
            context.ExtTrigger += triggered.Set;
            try
            {
                context.DeviceIpAddress = "127.0.0.1";
                List<string> received = new List<string>();
                Thread deviceThread = new Thread(() =>
                {
                    using (TcpClient connection = device.AcceptTcpClient())
                    {
                        NetworkStream stream = connection.GetStream();
                        byte[] buffer = new byte[2];
                        stream.Read(buffer, 0, 2);
                        received.Add(Encoding.ASCII.GetString(buffer));
                        stream.Write(new byte[] { 6, (byte)'C', (byte)';' }, 0, 3);
                        Thread.Sleep(200);
                        stream.Write(Encoding.ASCII.GetBytes("T;"), 0, 2);
                        Thread.Sleep(1000);
                    }
                });
                deviceThread.Start();

                Assert.True(context.ImageFromCamera.GoToHome());
                Assert.True(triggered.Wait(3000));
                deviceThread.Join();
                Assert.Equal(new[] { "H;" }, received);
            }
            finally
            {
                context.DeviceIpAddress = null;
                device.Stop();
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
