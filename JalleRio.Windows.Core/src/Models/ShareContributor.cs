/*
 * Holds one share contributor for binding. It raises PropertyChanged only for IsFinal and
 * ContributionType, and only when their values change; the other properties are plain. Each new
 * instance starts a two-second Rx timer that sets IsFinal to true once, on the timer's scheduler
 * thread rather than the creator's.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Services.Models.Share;

namespace JalleRio.Windows.Core.Models
{
    public class ShareContributor : INotifyPropertyChanged
    {
        private bool isFinal;
        private ContributionType contributionType;

        public bool HasImage { get; set; }

        public bool IsFinal
        {
            get
            {
                return this.isFinal;
            }

            set
            {
                if (this.isFinal == value) return;
                this.isFinal = value;
                OnPropertyChanged(nameof(IsFinal));
            }
        }

        public string Email { get; set; }

        public string Name { get; set; }

        public string ImageUrl { get; set; }

        public int UserdId { get; set; }

        public ContributionType ContributionType 
        {
            get
            {
                return this.contributionType;
            }

            set
            {
                if (this.contributionType == value) return;
                this.contributionType = value;
                OnPropertyChanged(nameof(ContributionType));
            }
        }


        public ShareContributor()
        {
            // The returned subscription is discarded, so nothing here stops the timer. About 2000
            // ms after construction, IsFinal turns true and notifies once.
            Observable.Timer(TimeSpan.FromMilliseconds(2000))
                .Subscribe(_ =>
                {
                    IsFinal = true;
                });
        }

        /// <summary>
        /// Goes through the ContributionType setter, so an unchanged value raises no notice.
        /// </summary>
        public void Change(ContributionType ContributionType)
        {
            this.ContributionType = ContributionType;
        }

        public void Remove()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event with the given property name; with no subscribers, nothing happens.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
