/*
 * Exported helper that splits a sequence of query values into batches, given a separator for
 * joining them.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Services.Utils
{
    [InheritedExport]
    public interface IServiceRequestUtility
    {
        IEnumerable<IList<T>> GetSafeQueryBatches<T>(IEnumerable<T> queryValuesToConcat, string separator);
    }
}
