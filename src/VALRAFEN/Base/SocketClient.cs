/*
 * A TCP client that connects with a five-second wait and then runs an asynchronous receive loop
 * from its callbacks. Each received chunk of up to 256 bytes is decoded as ASCII into a fresh
 * StateObject and raised through a ReceiveEventHandler, so a message split across chunks arrives
 * in separate events. Sends are started asynchronously and completed in SendCallback. Errors show
 * up only as false return values or as no action.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace VALRAFEN.Base
{
    public class SocketClient
    {
        private Socket sock = null;
        private ReceiveEventHandler RecevedHandler;

        public IPAddress Ip { get; private set; }
        public int Port { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// True only when a socket exists and it reports itself connected.
        /// </summary>
        public bool isConnected
        {
            get { return sock != null && sock.Connected; }
        }

        /// <summary>
        /// Defaults to loopback port 8000 until ChangeAddress is called.
        /// </summary>
        public SocketClient()
        {
            Ip = IPAddress.Parse("127.0.0.1");
            Port = 8000;
            Name = string.Empty;
            RecevedHandler = new ReceiveEventHandler();
        }

        /// <summary>
        /// Closes any open connection but does not reconnect; the new address takes effect on the
        /// next Connect.
        /// </summary>
        public void ChangeAddress(IPAddress ip, int port)
        {
            if (isConnected)
            {
                Disconnect();
            }

            this.Ip = ip;
            this.Port = port;
        }

        /// <summary>
        /// Creates a new socket each time. If the current socket is connected, the thrown exception
        /// is caught and false is returned.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (sock == null)
                    sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                else
                {
                    if (sock.Connected)
                        throw new Exception("socket is already connected.");

                    sock.Close();
                    sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                }


                IPEndPoint ipep = new IPEndPoint(Ip, Port);
                // The socket is passed as state so that ConnectedCallback can complete the connect
                // and start receiving on it.
                IAsyncResult ar = sock.BeginConnect(ipep, new AsyncCallback(ConnectedCallback), sock);

                // Waits up to 5000 ms. On timeout or failure the socket is closed and set to null,
                // so isConnected becomes false.
                if (ar.AsyncWaitHandle.WaitOne(5000, false) && sock.Connected)
                {
                    return true;
                }
                else
                {
                    sock.Close();
                    sock = null;

                    return false;
                }
            }
            catch(Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Handlers accumulate, and each one is called for every received chunk.
        /// </summary>
        public bool Add_received_event(ReceivedEvent Received_event)
        {
            try
            {
                RecevedHandler.ReceiveEvent += Received_event;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// When no socket exists, the thrown exception is caught, so the call has no effect.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (sock == null)
                    throw new Exception("socket is already disconnected");

                sock.Close();
                sock.Dispose();
                sock = null;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs when the connect completes; it finishes the connect and begins the first receive
        /// into a new StateObject.
        /// </summary>
        private void ConnectedCallback(IAsyncResult ar)
        {
            try
            {
                Socket client_sock = (Socket)ar.AsyncState;
                if (!client_sock.Connected)
                    return;

                client_sock.EndConnect(ar);
                sock = client_sock;

                StateObject so = new StateObject(sock);
                so.workSocket.BeginReceive(so.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(RecieveCallback), so);
            }
            catch (Exception ex)
            {

            }
        }

        private void RecieveCallback(IAsyncResult ar)
        {
            try
            {
                StateObject so = (StateObject)ar.AsyncState;
                if (!so.workSocket.Connected)
                    return;

                // A zero length means the remote side closed the connection; no new receive is
                // started, so the loop ends.
                int length = so.workSocket.EndReceive(ar);
                if (length > 0)
                {
                    // ASCII decoding turns bytes above 127 into '?'.
                    so.Received_data.Append(Encoding.ASCII.GetString(so.buffer, 0, length));

                    RecevedHandler.OnReceived(so);

                    // A new StateObject for each chunk means a subscriber's object holds only its
                    // own chunk and is not overwritten by the next receive.
                    StateObject newSo = new StateObject(so.workSocket);
                    so.workSocket.BeginReceive(newSo.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(RecieveCallback), newSo);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Encodes with Encoding.Default, while receiving decodes ASCII. True means the send was
        /// started, not completed; a null socket makes the call throw, and false is returned.
        /// </summary>
        public bool SendData(string data)
        {
            try
            {
                byte[] buffer = Encoding.Default.GetBytes(data);
                sock.BeginSend(buffer, 0, buffer.Length, 0, new AsyncCallback(SendCallback), sock);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool SendData(byte[] data)
        {
            try
            {
                sock.BeginSend(data, 0, data.Length, 0, new AsyncCallback(SendCallback), sock);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Completes the send; the byte count is not used.
        /// </summary>
        public void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket so = (Socket)ar.AsyncState;
                int bytesSent = so.EndSend(ar);
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// Per-receive state: the socket, a 256-byte buffer and the decoded text of one chunk.
    /// </summary>
    public class StateObject
    {
        public const int BufferSize = 256;

        public Socket workSocket = null;

        public byte[] buffer = new byte[BufferSize];

        public StringBuilder Received_data = new StringBuilder();

        public StateObject(Socket sock)
        {
            workSocket = sock;
        }
    }
}
