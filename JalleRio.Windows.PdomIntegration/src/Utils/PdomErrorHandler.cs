/*
 * Turns problems reported on a dynamic result object into exceptions. A non-empty errors array
 * becomes an AggregateException, and an isUnsupportedDocumentVersion flag that is true becomes a
 * PdomConversionException. Properties reported as undefined are skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Windows.PdomIntegration.Utils
{
    public class PdomErrorHandler
    {
        public static void ThrowAggregateExceptionOnErrors(dynamic result)
        {
            if (IsUndefined(result.errors))
            {
                return;
            }
            else if (result.errors != null && result.errors.length != 0)
            {
                var exceptions = new List<Exception>();

                for (int i = 0; i < result.errors.length; i++)
                {
                    // Each entry becomes one inner exception's message, so errors ["a","b"] yields
                    // two inner exceptions.
                    exceptions.Add(new Exception(result.errors[i]));
                }

                throw new AggregateException(exceptions);
            }
        }

        public static void ThrowPdomConversionExceptionOnCompatibilityIssues(dynamic result)
        {
            if (!IsUndefined(result.isUnsupportedDocumentVersion))
            {
                if (result.isUnsupportedDocumentVersion == true)
                {
                    throw new PdomConversionException();
                }
            }
        }

        public static bool IsUndefined(dynamic value)
        {
            // A null value is not treated as undefined here, which is why callers check for null
            // separately.
            return (value != null && value.ToString() == "[undefined]");
        }
    }
}
