/*
 * A shared MEF part that lazily creates one V8 engine from two embedded scripts. It hands that
 * engine to a converter for XML conversion and to a parser for parsing and media-entity updates.
 * Each public operation runs on the thread pool and reads the lazy value, so the first call to any
 * of them pays the engine setup cost. ConvertAndParseXmlAsync chains conversion into parsing.
 * Dispose releases the engine through the executor.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Media;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.PdomIntegration.Interfaces;

namespace JalleRio.Windows.PdomIntegration
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PdomServiceProvider : IPdomServiceProvider
    {
        /// <summary>
        /// Together with the minor version below, this gives target version 2.1 for
        /// ConvertToVersion.
        /// </summary>
        private const int EngineCompatiblePitchXmlMajorVersion = 2;
        private const int EngineCompatiblePitchXmlMinorVersion = 1;
        private readonly IMediaAssetFactory mediaAssetFactory;
        private readonly IJsExecutor jsExecutor;
        private readonly ILorvinoXmlConverter xmlConverter;
        private readonly ILorvinoParser lorvinoParser;

        /// <summary>
        /// A Lazy created with the default thread-safety mode runs the factory once even when
        /// several pool threads read Value together. It caches whatever SetupEngine returns,
        /// including null after a failed setup.
        /// </summary>
        private readonly Lazy<object> lazyJsEngine;

        public PdomServiceProvider(IStructuredLogging structuredLogging, IMediaAssetFactory mediaAssetFactory, ISerializationHelper serializationHelper)
        {
            this.mediaAssetFactory = mediaAssetFactory;
            jsExecutor = new ClearScriptJsExecutor();
            xmlConverter = new LorvinoXmlConverter(structuredLogging);
            lorvinoParser = new LorvinoParser(structuredLogging, mediaAssetFactory, serializationHelper);

            lazyJsEngine = new Lazy<object>(() =>
            {
                const string converterAppPath = "JalleRio.Windows.PdomIntegration.js.pdom-converter-app.js";
                const string parserPath = "JalleRio.Windows.PdomIntegration.js.pdom.parser.js";
                // The scripts execute in array order, so the converter app runs before the parser
                // script.
                return jsExecutor.SetupEngine(new[] { ReadResourceFile(converterAppPath), ReadResourceFile(parserPath) });
            });
        }

        public Task WarmupJsEngineAsync()
        {
            return Task.Run(() =>
            {
                // The engine is the script's global object, so warmup is resolved at run time
                // against a function defined by the loaded scripts. Its string result is discarded
                // because the returned Task carries no value.
                dynamic engine = lazyJsEngine.Value;
                return engine.warmup() as string;
            });
        }

        public Task<ConvertedXmlResult> ConvertXmlAsync(string xml)
        {
            return Task.Run(() => xmlConverter.Convert(lazyJsEngine.Value, xml));
        }

        public Task<ConvertedXmlResult> ConvertPitchXmlToNativeEngineCompatibleVersionAsync(string xml)
        {
            return Task.Run(() => xmlConverter.ConvertToVersion(lazyJsEngine.Value, xml, EngineCompatiblePitchXmlMajorVersion, EngineCompatiblePitchXmlMinorVersion));
        }

        public Task<PdomObject> ParseXmlAsync(string xml)
        {
            return Task.Run(() => lorvinoParser.Parse(lazyJsEngine.Value, xml));
        }

        public async Task<PdomObject> ConvertAndParseXmlAsync(string xml)
        {
            var convertedXml = await ConvertXmlAsync(xml);
            // A null result, a reported conversion error or empty XML yields null here instead of
            // an exception, and parsing is skipped.
            if (convertedXml == null || convertedXml.IsPdomConversionError || string.IsNullOrEmpty(convertedXml.Xml))
                return null;

            return await ParseXmlAsync(convertedXml.Xml);
        }

        public Task<UpdatedXmlResult> UpdateUploadedMediaEntitiesAsync(string xml, System.Collections.Generic.IDictionary<string, UploadMediaEntity> uploadedMediaEntities)
        {
            return Task.Run(() => lorvinoParser.UpdateUploadedMediaEntities(lazyJsEngine.Value, xml, uploadedMediaEntities));
        }

        public void Dispose()
        {
            // If the lazy engine was never created, the executor holds no engine and this call
            // does nothing to it.
            jsExecutor?.Dispose();
        }

        private string ReadResourceFile(string path)
        {
            // The path is a manifest resource name made of the assembly namespace, folder and file
            // name. GetManifestResourceStream returns null when no resource has that name, which
            // is handled below.
            using (var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                    return null;

                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
