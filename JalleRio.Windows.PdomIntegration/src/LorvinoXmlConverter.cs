/*
 * Runs XML through a conversion function on a dynamic script engine object and wraps the outcome
 * in a ConvertedXmlResult. Convert and ConvertToVersion each pass a different engine call as a
 * lambda to TryConvert, which invokes it, checks the result and logs any exception instead of
 * rethrowing.
 */
using System;
using Microsoft.ClearScript;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.PdomIntegration.Interfaces;
using JalleRio.Windows.PdomIntegration.Utils;

namespace JalleRio.Windows.PdomIntegration
{
    public class LorvinoXmlConverter : ILorvinoXmlConverter
    {
        private readonly IStructuredLogging structuredLogging;

        public LorvinoXmlConverter(IStructuredLogging structuredLogging)
        {
            this.structuredLogging = structuredLogging;
        }

        public ConvertedXmlResult Convert(
            dynamic jsEngine,
            String xml)
        {
            return TryConvert(
                xml,
                lorvinoXml => jsEngine.convertXml(lorvinoXml));
        }

        public ConvertedXmlResult ConvertToVersion(
            dynamic jsEngine,
            String xml,
            Int32 majorVersion,
            Int32 minorVersion)
        {
            return TryConvert(
               xml,
               lorvinoXml => jsEngine.convertXmlToVersionWithMinorAsXml(majorVersion, minorVersion, lorvinoXml));
        }

        public virtual ConvertedXmlResult TryConvert(
            String xml,
            Func<String, dynamic> convertFunction)
        {
            // Null or empty input yields null rather than an empty result, so callers must handle
            // null.
            if (String.IsNullOrEmpty(xml))
            {
                return null;
            }

            var result = new ConvertedXmlResult();
            try
            {
                var convertResult = convertFunction(xml);
                // A PdomConversionException thrown here reaches the catch below that sets
                // IsPdomConversionError.
                PdomErrorHandler.ThrowPdomConversionExceptionOnCompatibilityIssues(convertResult);
                // Xml stays null when the engine result's lorvino member is undefined.
                result.Xml = !PdomErrorHandler.IsUndefined(convertResult.lorvino)
                                 ? convertResult.lorvino
                                 : null;
            }
            catch (ScriptEngineException securityException)
            {
                // Engine failures are only logged: the result comes back with Xml null and
                // IsPdomConversionError false.
                structuredLogging.LogException(securityException);
            }
            catch (PdomConversionException conversionException)
            {
                structuredLogging.LogException(conversionException);

                result.IsPdomConversionError = true;
            }
            catch (Exception exception)
            {
                structuredLogging.LogException(exception);
            }
            
            return result;
        }
    }
}
