/*
 * Declares a child window identified by a WindowId, exposing its WPF Window, title, Closed event
 * and a way to bring it to front.
 */
using System;
using System.Windows;

using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface IChildWindow
    {
        WindowId Id { get; }

        Window Window { get; }

        string Title { get; }

        event EventHandler Closed;

        void BringToFront();
    }
}
