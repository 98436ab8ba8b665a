namespace JalleRio.Windows.Common.Models.Pdom
{
    /// <summary>
    ///     Wrapper class for returned pdom converter XML result.
    /// </summary>
    public class ConvertedXmlResult
    {
        /// <summary>
        ///     Gets or sets XML content.
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether is pdom conversion error or not.
        /// </summary>
        public bool IsPdomConversionError { get; set; }
    }
}
