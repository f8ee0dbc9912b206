// Stand-in devices for VALRAFEN: base of the serial stand-ins. Each one opens the far end of a socat pty pair
// whose near end the driver opens as COMn, and answers in the driver's own protocol.
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace VALRAFEN.StandIns
{
    public abstract class SerialDevice : StandIn
    {
        private readonly SerialPort _port;
        private readonly Thread _thread;
        private readonly StringBuilder _buffer = new StringBuilder();
        private volatile bool _disposed;

        /// <summary> End of one request; null: every chunk read is one request. </summary>
        protected string Terminator { get; set; } = "\r\n";

        protected SerialDevice(string path)
        {
            _port = new SerialPort(path, 9600) { ReadTimeout = 200, Encoding = Encoding.Latin1 };
            _port.Open();
            _thread = new Thread(ReadLoop) { IsBackground = true, Name = GetType().Name };
            _thread.Start();
        }

        /// <summary> One request, decoded byte for char (Latin-1). </summary>
        protected abstract void Request(string request);

        /// <summary> Writes one reply in one write, byte for char. </summary>
        protected void Send(string reply)
        {
            byte[] bytes = Encoding.Latin1.GetBytes(reply);
            lock (_port)
            {
                _port.BaseStream.Write(bytes, 0, bytes.Length);
                _port.BaseStream.Flush();
            }
        }

        private void ReadLoop()
        {
            byte[] chunk = new byte[4096];
            while (!_disposed)
            {
                int count;
                try
                {
                    count = _port.BaseStream.Read(chunk, 0, chunk.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    if (_disposed) return;
                    Thread.Sleep(50);
                    continue;
                }
                _buffer.Append(Encoding.Latin1.GetString(chunk, 0, count));
                if (Terminator == null)
                {
                    string request = _buffer.ToString();
                    _buffer.Clear();
                    Handle(request);
                    continue;
                }
                string text;
                int end;
                while ((end = (text = _buffer.ToString()).IndexOf(Terminator, StringComparison.Ordinal)) >= 0)
                {
                    _buffer.Remove(0, end + Terminator.Length);
                    Handle(text.Substring(0, end));
                }
            }
        }

        private void Handle(string request)
        {
            try
            {
                Request(request);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(Name + ": " + ex.Message);
            }
        }

        public override void Dispose()
        {
            _disposed = true;
            try { _port.Close(); } catch (Exception) { }
        }
    }
}
