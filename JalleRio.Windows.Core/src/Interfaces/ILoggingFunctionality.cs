/*
 * Logging contract taking action, object and trigger log field values plus a LorvinoDescriptor;
 * IPdfFileExporter, IPortableFunctionality and IUriNavigator extend it.
 */
using JalleRio.Windows.Common.Logging.Models;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ILoggingFunctionality
    {
        void Log(ActionLogFieldValues action, ObjectLogFieldValues obj, TriggerLogFieldValues trigger, LorvinoDescriptor descriptor);
    }
}
