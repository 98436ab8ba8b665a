using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace NorbeTia.Utils.Lorvino
{
    /// <summary>
    /// IsAvailable reports true, yet both share operations throw NotSupportedException.
    /// </summary>
    public class CoreShareViaLinkFunctionality : ILorvinoShareViaLinkFunctionality
    {
        public bool IsAvailable => true;

        public Task ShareViaLinkAsync(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }

        public void ShareViaLinkInEditor(LorvinoDescriptor lorvinoDescriptor)
        {
            throw new NotSupportedException();
        }
    }
}
