/*
 * Code-behind for a title text box with two bindable settings, TriggerValue and IsPenVisible
 * (default true). Each left-button release on the control calls ILorvinoRenamer.Log with the
 * Rename action, the Lorvino object, the current TriggerValue and the descriptor from the
 * DataContext. The handler only logs; no renaming happens here.
 */
using Caliburn.Micro;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using System.Windows;
using System.Windows.Input;

namespace JalleRio.Windows.Desktop.UserControls
{
	public partial class LorvinoTitleTextBox
	{
		public static readonly DependencyProperty TriggerValueProperty = DependencyProperty.Register(nameof(TriggerValue), typeof(TriggerLogFieldValues), typeof(LorvinoTitleTextBox));
		public static readonly DependencyProperty IsPenVisibleProperty = DependencyProperty.Register(nameof(IsPenVisible), typeof(bool), typeof(LorvinoTitleTextBox), new PropertyMetadata(true));

		public TriggerLogFieldValues TriggerValue
		{
			get => (TriggerLogFieldValues)GetValue(TriggerValueProperty);
			set => SetValue(TriggerValueProperty, value);
		}

		public bool IsPenVisible
		{
			get => (bool)GetValue(IsPenVisibleProperty);
			set => SetValue(IsPenVisibleProperty, value);
		}

		public LorvinoTitleTextBox()
		{
			InitializeComponent();
			MouseLeftButtonUp += LorvinoTitleTextBox_MouseLeftButtonUp;
		}

		private void LorvinoTitleTextBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Null when the DataContext does not implement ILorvinoDescriptorContainer, in which
			// case a null descriptor is logged.
			ILorvinoDescriptorContainer lorvinoDescriptorContainer = DataContext as ILorvinoDescriptorContainer;
			// Resolved from the container on every click rather than cached.
			var lorvinoRenamer = IoC.Get<ILorvinoRenamer>();
			lorvinoRenamer.Log(
						ActionLogFieldValues.Rename,
						ObjectLogFieldValues.Lorvino,
						TriggerValue,
						lorvinoDescriptorContainer?.LorvinoDescriptor
					);
		}
	}
}
