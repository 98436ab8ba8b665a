using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Factory;

namespace JalleRio.Windows.Core.ViewModels.Factory
{
    /// <summary>
    /// Creation args for LorvinoCardViewModel.
    /// </summary>
    public class LorvinoCardViewModelCreationArgs : ObjectCreationArgs
    {
        #region Constructor

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="lorvinoDescriptor">The Lorvino Descriptor - a model for the Lorvino.</param>
        public LorvinoCardViewModelCreationArgs(LorvinoDescriptor lorvinoDescriptor)
        {
            // A null descriptor is not rejected; it is stored as given.
            LorvinoDescriptor = lorvinoDescriptor;
        }
        #endregion
        #region Properties

        /// <summary>
        /// A model for the Lorvino
        /// </summary>
        public LorvinoDescriptor LorvinoDescriptor
        {
            get;
            // Set only in the constructor, so the descriptor cannot be replaced after the args are
            // built.
            private set;
        }
        #endregion
    }
}
