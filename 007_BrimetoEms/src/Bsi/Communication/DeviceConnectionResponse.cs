using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Communication
{
    [Code(Developers.Peter)]
    class DeviceConnectionResponse
    {
        /// <summary>
        /// Private so that responses come only from Success or Failure.
        /// </summary>
        private DeviceConnectionResponse(bool success, DeviceConnectionException ex = null)
        {
            IsSuccess = success;
            Error = ex;
        }

        /// <summary>
        /// Returns a new SUCCESS response.
        /// </summary>
        public static DeviceConnectionResponse Success
        {
            // A new instance on every access; compare IsSuccess, not references.
            get { return new DeviceConnectionResponse(true); }
        }

        /// <summary>
        /// The result of a response.
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// The error, if any, when <c>IsSuccess</c> is false.
        /// </summary>
        public DeviceConnectionException Error { get; private set; }

        /// <summary>
        /// Returns a failed response.
        /// </summary>
        /// <param name="ex">The error.</param>
        /// <returns>The failed response.</returns>
        public static DeviceConnectionResponse Failure(DeviceConnectionException ex)
        {
            // ex may be null, giving a failure with no Error.
            return new DeviceConnectionResponse(false, ex);
        }
    }
}
