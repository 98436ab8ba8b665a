namespace JalleRio.Windows.Common.Models.Pdom
{
    /// <summary>
    ///     Wrapper class for returned pdom converter XML result.
    /// </summary>
    public class UpdatedXmlResult
    {
        /// <summary>
        ///     Gets or sets XML content.
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        ///     Gets or sets the hash of the updated pitch XML.
        /// </summary>
        public string Hash { get; set; }
    }
}
