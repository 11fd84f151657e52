// Stand-in for Windows.Storage.Streams.IOutputStream: a stream written through AsStreamForWrite.
namespace Windows.Storage.Streams
{
    /// <summary>
    /// A sequential output stream.
    /// </summary>
    public interface IOutputStream
    {
    }
}
