// Stand-in devices for VALRAFEN: base of the TCP stand-ins (Crevis, vision PC). It listens on 127.0.0.1 and serves
// each client that connects on a thread of its own until the client or the stand-in goes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public abstract class TcpDevice : StandIn
    {
        private readonly TcpListener _listener;
        private readonly List<NetworkStream> _streams = new List<NetworkStream>();
        private volatile bool _disposed;

        protected bool Disposed => _disposed;

        /// <summary> The streams of the clients connected now. </summary>
        protected NetworkStream[] Streams
        {
            get { lock (_streams) return _streams.ToArray(); }
        }

        protected TcpDevice(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = GetType().Name }.Start();
        }

        /// <summary> Serves one client until it goes (an exception ends it too). </summary>
        protected abstract void Serve(NetworkStream stream);

        private void AcceptLoop()
        {
            while (!_disposed)
            {
                try
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Run(client)) { IsBackground = true, Name = GetType().Name }.Start();
                }
                catch (Exception)
                {
                    if (!_disposed) Thread.Sleep(50);
                }
            }
        }

        private void Run(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            lock (_streams) _streams.Add(stream);
            try
            {
                Serve(stream);
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (_streams) _streams.Remove(stream);
                client.Dispose();
            }
        }

        public override void Dispose()
        {
            _disposed = true;
            _listener.Stop();
            foreach (NetworkStream stream in Streams)
            {
                stream.Socket.Dispose();
            }
        }
    }
}
