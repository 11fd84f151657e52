// Stand-in support for Windows.Devices.Usb: the printer's side of the bulk pipes. A transfer on
// the out pipe is one raw HTTP request; the printer answers it as its port 80 does, and the answer
// waits to be read from the in pipe.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Windows.Storage.Streams;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// The two pipes of one opened USB printer.
    /// </summary>
    internal sealed class UsbPrinterChannel : IOutputStream, IInputStream
    {
        private readonly string address;
        private readonly MemoryStream pending = new MemoryStream();

        internal UsbPrinterChannel(string address)
        {
            this.address = address;
        }

        /// <summary>
        /// One out transfer: the request goes to the printer, whose answer is queued for the in pipe.
        /// </summary>
        internal void Transfer(byte[] buffer, int offset, int count)
        {
            byte[] request = Framed(Encoding.UTF8.GetString(buffer, offset, count));
            using (TcpClient tcp = new TcpClient(address, 80))
            using (NetworkStream stream = tcp.GetStream())
            {
                stream.Write(request, 0, request.Length);
                MemoryStream answer = new MemoryStream();
                stream.CopyTo(answer);
                lock (pending)
                {
                    long readAt = pending.Position;
                    pending.Seek(0, SeekOrigin.End);
                    answer.WriteTo(pending);
                    pending.Position = readAt;
                }
            }
        }

        /// <summary>
        /// Reads what the printer answered; 0 when nothing is waiting.
        /// </summary>
        internal int Receive(byte[] buffer, int offset, int count)
        {
            lock (pending)
            {
                return pending.Read(buffer, offset, count);
            }
        }

        /// <summary>
        /// A transfer ends where the request ends: the body is the rest of it, so the request gets
        /// its Content-Length and asks the printer to close after answering.
        /// </summary>
        private static byte[] Framed(string transfer)
        {
            int headEnd = transfer.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            string head = headEnd < 0 ? transfer.TrimEnd('\r', '\n') : transfer.Substring(0, headEnd);
            string body = headEnd < 0 ? "" : transfer.Substring(headEnd + 4);
            StringBuilder framed = new StringBuilder(head).Append("\r\n");
            if (head.IndexOf("Content-Length:", StringComparison.OrdinalIgnoreCase) < 0)
            {
                framed.Append("Content-Length: ").Append(Encoding.UTF8.GetByteCount(body)).Append("\r\n");
            }
            framed.Append("Connection: close\r\n\r\n").Append(body);
            return Encoding.UTF8.GetBytes(framed.ToString());
        }
    }
}
