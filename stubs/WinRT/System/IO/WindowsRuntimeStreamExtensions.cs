// Stand-in for System.IO.WindowsRuntimeStreamExtensions (System.Runtime.WindowsRuntime): .NET
// streams over the Windows Runtime streams of the stand-in (the USB bulk pipes).
using Windows.Devices.Usb;
using Windows.Storage.Streams;

namespace System.IO
{
    /// <summary>
    /// AsStreamForWrite / AsStreamForRead.
    /// </summary>
    public static class WindowsRuntimeStreamExtensions
    {
        public static Stream AsStreamForWrite(this IOutputStream windowsRuntimeStream)
        {
            // Any stream other than a UsbPrinterChannel throws InvalidCastException here; the real
            // extension adapts every Windows Runtime stream.
            return new PipeStream((UsbPrinterChannel)windowsRuntimeStream, true);
        }

        public static Stream AsStreamForRead(this IInputStream windowsRuntimeStream)
        {
            return new PipeStream((UsbPrinterChannel)windowsRuntimeStream, false);
        }

        /// <summary>
        /// One direction of a USB printer's pipes as a stream.
        /// </summary>
        private sealed class PipeStream : Stream
        {
            private readonly UsbPrinterChannel channel;
            private readonly bool output;

            internal PipeStream(UsbPrinterChannel channel, bool output)
            {
                this.channel = channel;
                this.output = output;
            }

            public override bool CanRead => !output;
            public override bool CanSeek => false;
            public override bool CanWrite => output;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            /// <summary>
            /// Writes reach the channel at once, so this does nothing; the real write stream
            /// buffers until flushed.
            /// </summary>
            public override void Flush()
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (output)
                {
                    throw new NotSupportedException();
                }
                return channel.Receive(buffer, offset, count);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (!output)
                {
                    throw new NotSupportedException();
                }
                channel.Transfer(buffer, offset, count);
            }

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
