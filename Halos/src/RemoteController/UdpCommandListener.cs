/*
 * Receives UDP datagrams on a loopback port on a background thread, hands each to registered
 * observers as ASCII text, and sends confirmation datagrams. The constructor starts the receive
 * thread at once. Listen binds the socket, stores each message in the field behind
 * LastReceivedMessage and notifies observers synchronously on that thread. Observers must
 * therefore read LastReceivedMessage during OnNext, before the next datagram overwrites it. The
 * observer list is locked and copied before each notification, so observers can be added or
 * removed while one is running. Dispose sets the flag and closes the socket, which ends the
 * blocking Receive with an exception that the flag keeps from being reported.
 */
namespace Halos.RemoteController
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class UdpCommandListener : ICommandListener, IDisposable
    {
        private int _udpPort;
        private UdpClient _udpClient;
        /// <summary>
        /// Volatile so the receive thread sees the value Dispose writes.
        /// </summary>
        private volatile bool _disposed;
        private string _lastReceivedMessage = string.Empty;

        private List<IObserver<UdpCommandListener>> _observers = new List<IObserver<UdpCommandListener>>();

        private UdpCommandListener()
        {
        }

        public UdpCommandListener(int udpPort) : this()
        {
            this._udpPort = udpPort;

            Thread udpListenerThread = new Thread(this.Listen);
            udpListenerThread.IsBackground = true;
            // A background thread does not keep the process alive on exit.
            udpListenerThread.Start();
        }

        private void Listen()
        {
            // Each Receive overwrites this with the sender's address; nothing reads it afterwards.
            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                // Bound to loopback only, so only datagrams from the same machine arrive; a bind
                // failure such as a port in use goes to NotifyError.
                this._udpClient = new UdpClient(new IPEndPoint(IPAddress.Loopback, this._udpPort));

                while (true)
                {
                    byte[] receiveBytes = this._udpClient.Receive(ref ipEndPoint);

                    // Each datagram is treated as one complete message.
                    string receiveString = Encoding.ASCII.GetString(receiveBytes);
                    this._lastReceivedMessage = receiveString;
                    this.NotifyObservers();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop and the thread; listening is not restarted.
                if (!this._disposed) this.NotifyError(ex);
            }
        }

        #region ICommandListener Members

        public String LastReceivedMessage { get {return this._lastReceivedMessage; } }
        
        public void NotifyObservers()
        {
            IObserver<UdpCommandListener>[] observers;
            lock (this._observers) { observers = this._observers.ToArray(); }
            foreach (IObserver<UdpCommandListener> observer in observers)
            {
                observer.OnNext(this);
            }
        }

        public void NotifyError(Exception e)
        {
            // Each observer is cast back to IObserver<ICommandListener>, the type it had when
            // passed to AddObserver.
            IObserver<UdpCommandListener>[] observers;
            lock (this._observers) { observers = this._observers.ToArray(); }
            foreach (IObserver<UdpCommandListener> observer in observers)
            {
                ((IObserver<ICommandListener>)observer).OnError(e);
            }
        }

        public void AddObserver(IObserver<ICommandListener> observer)
        {
            // The cast works through the contravariance of IObserver<T>: an observer of
            // ICommandListener also observes UdpCommandListener.
            lock (this._observers) { this._observers.Add((IObserver<UdpCommandListener>)observer); }
        }

        public void RemoveObserver(IObserver<ICommandListener> observer)
        {
            lock (this._observers) { this._observers.Remove((IObserver<UdpCommandListener>)observer); }
        }

        public void ConfirmExecution(string executedCommand)
        {
            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                // A new socket is opened for each confirmation and closed after the send.
                using (UdpClient udpSender = new UdpClient())
                {
                    // Confirmations go to the address and port of the settings (127.0.0.1:55056),
                    // not back to the sender's endpoint. The byte count uses the string length,
                    // which matches the byte count only for ASCII text.
                    udpSender.Send(Encoding.ASCII.GetBytes(executedCommand), executedCommand.Length, global::Halos.Properties.Settings.Default.RemoteConfirmAddress, global::Halos.Properties.Settings.Default.RemoteConfirmPort);
                }
            }
            catch (Exception ex)
            {
                // A failed send reaches the observers' OnError on the calling thread.
                this.NotifyError(ex);
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this._disposed = true;
            // Read once into a local so the null check and Close use the same instance.
            UdpClient udpClient = this._udpClient;
            if (udpClient != null)
            {
                udpClient.Close();
            }
        }

        #endregion
    }
}
