/*
 * MEF-exported factory for IFakeProgress handles, each built from an IProgressViewModel, a double
 * target and an int step count.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IFakeProgressCreator
    {
        IFakeProgress Create(IProgressViewModel progressViewModel, double to, int stepCount);
    }
}
