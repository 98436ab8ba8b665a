/*
 * Screen view model whose only behaviour is to take its display title from the constructor
 * argument.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;

namespace JalleRio.Windows.Core.ViewModels
{
    public class SpeedTestViewModel : ScreenBase, ISpeedTestViewModel
    {
        public SpeedTestViewModel(string title)
        {
            // DisplayName is set once here and not changed elsewhere in this class.
            DisplayName = title;
        }
    }
}
