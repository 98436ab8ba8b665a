/*
 * Base class for share features. Subclasses supply availability and the two share operations. The
 * base class owns the home-screen logger and the context-menu logging that every subclass shares,
 * and each subclass must pass that logger to this constructor.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Models.Enums;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public abstract class LorvinoShareFunctionalityBase : ILorvinoShareFunctionality
    {
        /// <summary>
        /// Set once in the constructor and used only by LogSelectedFromContextMenu.
        /// </summary>
        private readonly IHomeScreenLoggingHelper homeScreenLoggingHelper;

        public abstract bool IsAvailable { get; }
        public abstract Task ShareLorvinoAsync(LorvinoDescriptor lorvinoDescriptor);
        public abstract void ShareLorvinoInEditor(LorvinoDescriptor lorvinoDescriptor, ShareSection initialShareSection);

        /// <summary>
        /// Public, but the class is abstract, so only subclasses reach it, through base(...).
        /// </summary>
        public LorvinoShareFunctionalityBase(IHomeScreenLoggingHelper homeScreenLoggingHelper)
        {
            this.homeScreenLoggingHelper = homeScreenLoggingHelper;
        }


        /// <summary>
        /// This always logs the Share feature name, whatever the subclass shares, so every
        /// subclass reports context-menu use the same way.
        /// </summary>
        public void LogSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor)
        {
            homeScreenLoggingHelper.LogUserClicksOnContextMenu(LorvinoFeatureName.Share, lorvinoDescriptor);
        }
    }
}
