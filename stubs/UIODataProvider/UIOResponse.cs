// Stand-in for HPUIODataProvider.UIOResponse: the outcome of one device I/O request.
namespace HPUIODataProvider
{
    /// <summary>
    /// Status of a device request, with the device's response code and a message.
    /// </summary>
    public class UIOResponse
    {
        public enum ResponseStatus
        {
            Success,
            Failed,
        }

        public ResponseStatus Status { get; set; }

        /// <summary>
        /// The device's own code for the answer; null when the device gave none.
        /// </summary>
        public string ResponseCode { get; set; }

        public string Message { get; set; }

        public UIOResponse()
        {
            Status = ResponseStatus.Failed;
            ResponseCode = null;
            Message = "";
        }
    }
}
