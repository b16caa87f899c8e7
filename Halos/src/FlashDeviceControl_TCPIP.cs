/*
 * Controls a lighting device over TCP by sending short ASCII commands that end in ';' and waiting
 * for the device's reply. DevicePortInit opens the connection and starts a background reader
 * thread. The reader appends every chunk it receives to a shared token string guarded by
 * lock_token. FlashCommand clears that token, writes a command, polls the token until a ';'
 * arrives or the timeout passes, and then checks the reply for ACK followed by "C;".
 * DevicePortInit must succeed before SetLight is called, because FlashCommand uses the client and
 * stream it creates.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Halos.Properties;

namespace Halos
{
    public class FlashDeviceControl_TCPIP : IFlashDeviceControl, IDisposable
    {
        public Thread thrReadingFromTCP = null;

        public Action ExternalTrigger { get; set; }

        public const byte ACK = 6;

        

        
        /// <summary>
        /// Commands and replies end in ';', which FlashCommand treats as the end-of-answer marker.
        /// </summary>
        public const string CORRECT_EXECUTION = "C;";
        

        public const string UPPER_LEDS_OFF = "F;";
        public const string UPPER_LEDS_ON = "D;";
        public const string LOWER_LEDS_OFF = "I;";
        public const string LOWER_LEDS_ON = "G;";

        public const string INIT = "H;";
        public const string INDICATION_LED_OFF = "J;";
        public const string INDICATION_LED_FLASHING = "K;";
        /// <summary>
        /// The device sends this message unprompted; the reader calls ExternalTrigger when the
        /// buffered token is exactly this string.
        /// </summary>
        public const string DEVICE_FUNCTION_BUTTON = "T;";

        /// <summary>
        /// Text received but not yet consumed; the reader thread appends to it and FlashCommand
        /// clears and reads it, all under lock_token.
        /// </summary>
        private string token = string.Empty;
        private object lock_token = new object();

        private string _ipAddress = string.Empty;
        private int _portNumber = 0;

        private string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        private int PortNumber
        {
            get { return _portNumber; }
            set { _portNumber = value; }
        }
        

        private TcpClient tcpClient;
        private NetworkStream stream;

        private object et = new object();

        /// <summary>
        /// Interval between the two most recent reads, written on the reader thread under et.
        /// </summary>
        private TimeSpan elapsedTime = new TimeSpan(0);

        public FlashDeviceControl_TCPIP(string ipAddress, int portNumber)
        {
            IpAddress = ipAddress;
            PortNumber = portNumber;
        }

        public override string ToString()
        {
            // Builds a JSON object by concatenation, with the port as a bare number and the
            // address inserted as a string value.
            return "{\"type\":\"tcp_ip\",\"port_number\":" + PortNumber + ",\"ip_address\":\"" + IpAddress + "\"}";
        }

        public void Dispose()
        {
            // The reader loop is aborted before the client closes; ReadFromTcpConnection swallows
            // the ThreadAbortException.
            if ( thrReadingFromTCP != null && thrReadingFromTCP.IsAlive )
            {
                thrReadingFromTCP.Abort();
            }
            if (tcpClient != null) tcpClient.Close();
        }

        public void DevicePortInit()
        {
            try
            {
                //Init TCP connection

                TcpClient previousClient = this.tcpClient;

                // The new connection opens before the old one closes, so if this constructor
                // throws, the previous client and stream stay in place.
                this.tcpClient = new TcpClient(this.IpAddress, this.PortNumber);

                this.stream = this.tcpClient.GetStream();

                // The reader uses the stream field on each pass, so it moves to the new stream
                // once its current wait or read ends.
                if (previousClient != null) previousClient.Close();


     

			    // The reader thread is started only once per instance; a later call reuses it
			    // unless it is no longer running, in which case it is
			    // replaced.
			    if (this.thrReadingFromTCP == null)
			    {
				    this.thrReadingFromTCP = new Thread(this.ReadFromTcpConnection);
				    this.thrReadingFromTCP.IsBackground = true;
				    this.thrReadingFromTCP.Start();
			    }
			    else if (!this.thrReadingFromTCP.IsAlive)
			    {
				    try
				    {
					    this.thrReadingFromTCP.Abort();
					    this.thrReadingFromTCP = null;
				    }
				    catch (Exception)
				    {
				    }

				    this.thrReadingFromTCP = new Thread(this.ReadFromTcpConnection);
				    this.thrReadingFromTCP.IsBackground = true;
				    this.thrReadingFromTCP.Start();
			    }

            }
            catch (ArgumentNullException ex)
            {
                // All three handlers rethrow, so connection errors from the TcpClient constructor
                // reach the caller.
                throw ex;
            }
            catch (SocketException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Each flag sends its own command with a 7000 ms limit. For example, top and back both
        /// true sends "D;" then "G;", both false sends only "H;", and a command that throws skips
        /// the rest.
        /// </summary>
        public void SetLight(bool top, bool back)
        {
            
            if (top) this.FlashCommand(UPPER_LEDS_ON, 7000);
            if (back) this.FlashCommand(LOWER_LEDS_ON, 7000);
            if ( !top & !back) this.FlashCommand(INIT, 7000);
            
        }

        private void ReadFromTcpConnection()
        {
            try
            {
                // A reply longer than 256 bytes arrives over several reads and is joined in token.
                Byte[] data = new Byte[256];

                TimeSpan prevAnswerTime = new TimeSpan(DateTime.Now.Ticks);

                bool shutdown = false;

                while (!shutdown)
                {
                    String responseData = String.Empty;

                    // Polls every 10 ms instead of blocking. Once the stream can no longer be
                    // read, the thread returns and a later DevicePortInit starts a new one.
                    while (!this.stream.DataAvailable && this.stream.CanRead)
                    {
                        Thread.Sleep(10);
                    }
                    if (!this.stream.CanRead)
                    {
                        return;
                    }

                    // Read the first batch of the TcpServer response bytes.
                    Int32 bytes = this.stream.Read(data, 0, data.Length);

                    lock (et)
                    {
                        // FlashCommand measures its own wait separately and does not use
                        // this value.
                        this.elapsedTime = new TimeSpan(DateTime.Now.Ticks) - prevAnswerTime;
                    }

                    prevAnswerTime = new TimeSpan(DateTime.Now.Ticks);
                    responseData = System.Text.Encoding.ASCII.GetString(data, 0, bytes);

                    lock (this.lock_token)
                    {
                        token += responseData;

                        if (this.token == DEVICE_FUNCTION_BUTTON)
                        {
                            // The callback runs on the reader thread while lock_token is held.
                            if (ExternalTrigger != null) ExternalTrigger.Invoke();
                            this.token = string.Empty;
                        }
                    }
                }

            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                
                // Any other error ends the reader thread after this message box is shown from the
                // background thread.
                MessageBox.Show(Resources.ExceptionReadingFromTCPConnection + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);

            }
        }

        private void FlashCommand(string command, int tout)
        {
            Byte[] toFlash = System.Text.Encoding.ASCII.GetBytes(command);

            tcpClient.SendTimeout = tout;
            // A value of zero means no read timeout; the polling loop below measures the wait
            // instead.
            tcpClient.ReceiveTimeout = 0;
            //Set timout to wait answer
            TimeSpan startTime = new TimeSpan(DateTime.Now.Ticks);

            try
            {
                bool timeover = false;
                lock (this.lock_token)
                {
                    // Clearing before the write keeps leftover text from being taken as this
                    // command's answer.
                    this.token = string.Empty;
                }

                // Write flash option data to TCP/IP stream
                stream.Write(toFlash, 0, toFlash.Length);


                while (!timeover)
                {
                    Thread.Sleep(10);

                    TimeSpan waited = new TimeSpan(DateTime.Now.Ticks) - startTime;

                    // With tout 7000, about 700 polls of 10 ms pass before FlashCommandGetNoAnswer
                    // is thrown.
                    if (waited.TotalMilliseconds >= tout)
                    {
                        throw new ApplicationException(Resources.FlashCommandGetNoAnswer);
                    }


                    lock (this.lock_token)
                    {
                        // The first ';' ends the wait, even if more bytes of the reply arrive
                        // later.
                        if (this.token.Contains(";"))
                        {
                            timeover = true;
                        }
                    }



                }

                lock (this.lock_token)
                {

                    string answer = this.token;
                    this.token = string.Empty;

                    if (answer.Length < 2)
                    {
                        throw new ApplicationException(Resources.InvalidAnswer);
                    }
                    else if ((answer.Contains("\u0006" + CORRECT_EXECUTION) == false))
                    {
                        throw new ApplicationException(Resources.CommandExecutionError + ": " + answer);
                    } else
                    {
                        this.token = string.Empty;
                    }


                }

            }
            catch (IOException ex)
            {
                // IOException from the write is wrapped in an ApplicationException; other
                // exceptions are rethrown.
                throw new ApplicationException(Resources.ExceptionGettingAnswer + ".. \n" + ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }



    }
}
