// Stand-in for Windows.Storage.Streams.IInputStream: a stream read through AsStreamForRead.
namespace Windows.Storage.Streams
{
    /// <summary>
    /// A sequential input stream.
    /// </summary>
    public interface IInputStream
    {
    }
}
