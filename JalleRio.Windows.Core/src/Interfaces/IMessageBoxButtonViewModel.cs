/*
 * Message box button contract built on Caliburn.Micro's INotifyPropertyChangedEx. Click is the
 * imperative entry point, and Clicked is an observable of MessageBoxButton values. No MEF export
 * is declared.
 */
using System;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface IMessageBoxButtonViewModel : INotifyPropertyChangedEx
    {
        MessageBoxButton Button { get; }
        I18nString Text { get; }
        bool IsDefault { get; }
        bool DockLeft { get; }
        void Click();
        IObservable<MessageBoxButton> Clicked { get; }
        string AutomationId { get; }
    }
}
