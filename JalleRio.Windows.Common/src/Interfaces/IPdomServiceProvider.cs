namespace JalleRio.Windows.Common.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using Models;
    using Models.Pdom;

    /// <summary>
    ///     Interface for the service that provides pitch xml file related operations.
    /// </summary>
    [InheritedExport]
    public interface IPdomServiceProvider : IDisposable
    {
        /// <summary>
        /// Starts the JS engine ahead of time so that the first conversion does not pay for the
        /// startup.
        /// </summary>
        Task WarmupJsEngineAsync();

        /// <summary>
        ///     Converts the specified file.
        /// </summary>
        /// <param name="xml">The pitch 4.0 xml.</param>
        /// <returns>The new pitch 4.0 xml.</returns>
        Task<ConvertedXmlResult> ConvertXmlAsync(string xml);

        /// <summary>
        /// Converts pitch XML into the version the native engine can read; check
        /// IsPdomConversionError on the result.
        /// </summary>
        Task<ConvertedXmlResult> ConvertPitchXmlToNativeEngineCompatibleVersionAsync(string xml);

        Task<PdomObject> ParseXmlAsync(string xml);

        /// <summary>
        ///     Converts the XML file and parses the new generated XML to a <see cref="PdomObject" />.
        /// </summary>
        /// <param name="xml">The pitch 4.0 xml.</param>
        /// <returns>Returns the parsed pitch XML in the form of a <see cref="PdomObject" />.</returns>
        Task<PdomObject> ConvertAndParseXmlAsync(string xml);

        /// <summary>
        /// Writes the uploaded media entities into the XML and returns the new XML with its hash.
        /// </summary>
        Task<UpdatedXmlResult> UpdateUploadedMediaEntitiesAsync(string xml, IDictionary<string, UploadMediaEntity> uploadedMediaEntities);
    }
}
