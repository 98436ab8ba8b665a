namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults {
    /// <summary>
    /// A service reply: the parsed content, null when the request or the parsing failed, and the
    /// raw response text.
    /// </summary>
    public class ServiceRequestResult<T> {
        public T Content { get; set; }

        public string ContentAsString { get; set; }
    }
}
