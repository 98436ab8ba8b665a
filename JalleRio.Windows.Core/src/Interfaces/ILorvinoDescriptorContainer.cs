/*
 * Exposes a settable LorvinoDescriptor; ILorvinoCardViewModel extends this interface.
 */
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ILorvinoDescriptorContainer
    {
        LorvinoDescriptor LorvinoDescriptor { get; set; }
    }
}
