/*
 * Represents one folder in a filter list, holding its name, Fid, shared and owned-by-me flags and
 * a selection flag, each raising a property-change notification only when its value actually
 * changes. UIItemId is derived from Fid and Name, so the setters of both also raise a notification
 * for UIItemId, keeping bindings on the derived id current. IsSelectedStream exposes selection
 * changes as an observable built on the OnPropertyChanges extension, so consumers can react to
 * IsSelected without handling PropertyChanged themselves.
 */
using System;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public class LorvinoFolderViewModel : ViewModelBase
    {
        private string name;
        private Fid fid;
        private bool isShared;
        private bool isOwnedByMe;
        private bool isSelected;

        /// <summary>
        /// Assigns the backing fields directly, so constructing a folder raises no change
        /// notifications.
        /// </summary>
        public LorvinoFolderViewModel(string name, Fid fid, bool isShared, bool isOwnedByMe)
        {
            this.name = name;
            this.fid = fid;
            this.isShared = isShared;
            this.isOwnedByMe = isOwnedByMe;
        }

        public string UIItemId
        {
            // Joins the Fid's string form and the name with an underscore; a folder named "Docs"
            // yields "<Fid text>_Docs".
            get { return string.Format("{0}_{1}", Fid, Name); }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    NotifyOfPropertyChange(() => Name);

                    // UIItemId is computed from Name, so its bindings must be told it changed as
                    // well.
                    NotifyOfPropertyChange(() => UIItemId);
                }
            }
        }

        public Fid Fid
        {
            get { return fid; }
            // Only this class and subclasses can change the Fid after construction.
            protected set
            {
                if (fid != value)
                {
                    fid = value;
                    NotifyOfPropertyChange(() => Fid);

                    // UIItemId also depends on Fid, so it is refreshed here just as in the Name
                    // setter.
                    NotifyOfPropertyChange(() => UIItemId);
                }
            }
        }

        public bool IsShared
        {
            get { return isShared; }
            set
            {
                if (value != isShared)
                {
                    isShared = value;
                    NotifyOfPropertyChange(() => IsShared);
                }
            }
        }

        public bool IsOwnedByMe
        {
            get { return isOwnedByMe; }
            set
            {
                if (value != isOwnedByMe)
                {
                    isOwnedByMe = value;
                    NotifyOfPropertyChange(() => IsOwnedByMe);
                }
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }
        }

        public IObservable<bool> IsSelectedStream
        {
            // Each read builds a new observable; a subscriber gets the new IsSelected value after
            // each later change, not the current value at subscription time.
            get { return this.OnPropertyChanges(x => x.IsSelected); }
        }
    }
}
