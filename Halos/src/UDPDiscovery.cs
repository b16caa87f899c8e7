using Halos.CommonTools.SubjectObserver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;


/// <summary>
/// Single owner of one UDP socket that both sends the discovery broadcast and receives reader
/// replies on a background thread.
/// </summary>
public sealed class UDPDiscovery : IDisposable, Halos.CommonTools.SubjectObserver.IObserver<IDisposable>
{

    //==================//
    // Instance Members //
    //==================//

    // Singleton Instance Value (Static)
    private static volatile UDPDiscovery instance;
    /// <summary>
    /// Lock object for the double-checked creation in Instance.
    /// </summary>
    private static object syncRoot = new object();

    //runtime writable variables
    private List<Thread> threads = new List<Thread>();
    private IPEndPoint ep;
    private UdpClient _listener;
    public event ReaderFoundEventHandler ReaderFound;
    public delegate void ReaderFoundEventHandler(string IP, string Message);

    //constants
    int _udpTargetPort = 49153;
    /// <summary>
    /// Defaults only. SenderWorker reads these at send time, so changes apply to the next
    /// SendBroadcast.
    /// </summary>
    string _broadcastAddress = "255.255.255.255";
    string _message = "Hello discoverable device!!!";

    #region Singleton Accessor Methods

    // Singleton Instance Accessor
    public static UDPDiscovery Instance
    {
        get
        {
            // lock instance value for thread safety
            if(instance == null)
            {
                // The second null check inside the lock stops two threads that both passed the
                // first check from building two instances, and with them two listener threads.
                lock (syncRoot)
                {
                    // instance cannot be changed within this local scope after above lock statement
                    if(instance == null)
                    {
                        // store singleton instance
                        instance = new UDPDiscovery();

                    } // <- unlock method scope
                }
            }

            // return singleton instance
            return instance;
        }
    }

    #endregion

    public UdpClient Listener
    {
        get
        {
            return _listener;
        }
    }

    public List<Thread> ListOfListenerThread
    {
        get
        {
            return threads;
        }
    }

    //==================//
    // Class Properties //
    //==================//

    public int UdpTargetPort
    {
        get
        {
            return _udpTargetPort;
        }
        set
        {
            _udpTargetPort = value;
        }
    }

    public string BroadcastAddress
    {
        get
        {
            return _broadcastAddress;
        }
        set
        {
            _broadcastAddress = value;
        }
    }

    public string Message
    {
        get
        {
            return _message;
        }
        set
        {
            _message = value;
        }
    }

    //===============//
    // Class Methods //
    //===============//

    private UDPDiscovery()
    {
        // Building the instance starts the listener thread, but the socket is created on that
        // thread a little later. SendBroadcast allows for this gap.
        Listen();
    }

    /// <summary>
    /// Loops for the life of the process on a background thread. An exception is shown to the user
    /// and the loop goes on, so one failed receive does not end discovery.
    /// </summary>
    private void ListenerWorker(int listenPort)
    {
        while (true)
        {
            try
            {

                // With listenPort 0 the OS picks a free port. Broadcasts go out from this same
                // socket, so replies come back to the port it listens on.
                if (_listener == null) // once only
                {
                    // bind to listen on any address/interface, but a specific port
                    UdpClient listener = new UdpClient(listenPort);
                    ep = new IPEndPoint(IPAddress.Any, listenPort);
                    listener.EnableBroadcast = true;
                    listener.MulticastLoopback = false; // we don't want any packets we send  
                    _listener = listener;
                }

                // Polls with 1 ms sleeps so Receive is only called once data is waiting.
                while (_listener.Available == 0)
                {
                    Thread.Sleep(1);
                }

                // Receive overwrites ep with the sender's endpoint, and that address is reported
                // as the reader IP.
                byte[] receivedBytes = _listener.Receive(ref ep);

                string message = Encoding.ASCII.GetString(receivedBytes);
                // Handlers run on the listener thread, not the UI thread.
                if (ReaderFound != null)
                {
                    ReaderFound(ep.Address.ToString(), message);
                }
            }
            catch (Exception ex) when (ex is ThreadAbortException || ex is ObjectDisposedException || _listener.Client == null)
            {
                return; // process exit, or Dispose closed the socket
            }
            catch (Exception ex)
            {
                MessageBox.Show(Halos.Properties.Resources.ListenerWorkerException + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }
    }

    /// <summary>
    /// Clearing the static instance makes the next Instance access build a new object with a new
    /// listener thread.
    /// </summary>
    public void Dispose()
    {
        if (instance != null)
        {
            if (instance.Listener != null)
            {
                foreach (Thread thread in threads)
                {
                    Listener.Close();
                }
            }

            instance = null;
        }
    }

    public void Notify(IDisposable item)
    {
        Dispose();
    }

    public void Listen()
    {
        Thread listenerThread = new Thread(()=>ListenerWorker(0));
        listenerThread.IsBackground = true;
        listenerThread.Start();
        threads.Add(listenerThread);
    }

    /// <summary>
    /// If the socket does not exist yet, this waits 250 ms once. If it still does not exist, it
    /// returns without sending.
    /// </summary>
    public void SendBroadcast()
    {
        if (Listener == null)
        {
            Thread.Sleep(250);
            if (Listener == null)
            {
                return;
            }
        }
        SenderWorker();
    }

    /// <summary>
    /// Sends Message from the listening socket so that replies reach ListenerWorker.
    /// </summary>
    private void SenderWorker()
    {
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(BroadcastAddress), UdpTargetPort);
        byte[] sendBytes = Encoding.ASCII.GetBytes(Message);

        int count = 1;
        for (int i = 0; i < count; i++)
        {
            // Sends are serialized on the socket object.
            lock (Listener)
            {
                for (int j = 0; j < 1; j++)
                {
                    Listener.Send(sendBytes, sendBytes.Length, ep);
                }
            }
        }
    }
}
