// Stand-in for the MahApps.Metro WPF control library, which no registry here serves; written from the project's callers: see README.md.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
