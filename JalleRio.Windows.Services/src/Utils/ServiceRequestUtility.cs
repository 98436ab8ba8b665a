/*
 * Splits a sequence of values into batches so that a query built by joining each batch with the
 * separator stays around a length limit. Batches are yielded lazily as the input is enumerated.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Services.Utils
{
    public class ServiceRequestUtility : IServiceRequestUtility
    {
        private const int MaxQueryLength = 3000;

        public IEnumerable<IList<T>> GetSafeQueryBatches<T>(IEnumerable<T> queryValuesToConcat, string separator)
        {
            var queryValuesAccumulator = new List<T>();
            var queryLength = 0;

            // intentionally separator.Length + calculated query length !!

            foreach (var value in queryValuesToConcat)
            {
                queryValuesAccumulator.Add(value);
                var valueAsStr = value.ToString();
                queryLength += separator.Length + valueAsStr.Length;

                // A batch is cut only after the value that pushes the total over 3000. With
                // separator "," and 100-character values, each adds 101, so 30 values reach 3030
                // and are yielded together.
                if (queryLength <= MaxQueryLength)
                {
                    continue;
                }

                // ToArray copies the batch because the accumulator is cleared and reused for the
                // next one.
                yield return queryValuesAccumulator.ToArray();

                queryLength = 0;
                queryValuesAccumulator.Clear();
            }

            if (queryValuesAccumulator.Count > 0) // there may remain some unsent query values
            {
                yield return queryValuesAccumulator.ToArray();
            }
        }
    }
}
