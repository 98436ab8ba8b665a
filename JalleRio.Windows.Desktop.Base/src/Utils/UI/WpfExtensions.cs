using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Caliburn.Micro;

using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils.UI
{
	public static class WpfExtensions
	{
		/// <summary>
		/// Loads and freezes the image off the UI thread, the way the image cache converter does;
		/// null when it cannot be loaded.
		/// </summary>
		public static Task<BitmapImage> CreateImageAsync(this Uri uri)
		{
			return Task.Run(() => new Converters.ImageCacheConverter().Convert(uri, typeof(BitmapImage), null, CultureInfo.InvariantCulture) as BitmapImage);
		}

		/// <summary>
		/// Goes through the automation Invoke pattern, so the button reacts as it does to a user
		/// press.
		/// </summary>
		public static void PerformClick(this Button button)
		{
			var buttonAutomationPeer = new System.Windows.Automation.Peers.ButtonAutomationPeer(button);
			var buttonInvokeProvider = buttonAutomationPeer.GetPattern(System.Windows.Automation.Peers.PatternInterface.Invoke) as System.Windows.Automation.Provider.IInvokeProvider;
			buttonInvokeProvider.Invoke();
		}

		#region Visual tree

		/// <summary>
		/// Returns the first matching child.
		/// </summary>
		public static T FindChild<T>(this DependencyObject parent, string childName = null)
			where T : DependencyObject
		{
			if (parent == null)
			{
				return null;
			}
			T child = null;

			var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

			for (var i = 0; i < childrenCount; i++)
			{
				var obj = VisualTreeHelper.GetChild(parent, i);

				if (obj as T == null)
				{
					child = obj.FindChild<T>(childName);
					if (child == null)
					{
						continue;
					}

					break;
				}

				if (!string.IsNullOrEmpty(childName))
				{
					var frameworkElement = obj as FrameworkElement;
					if (frameworkElement == null || frameworkElement.Name != childName)
					{
						child = obj.FindChild<T>(childName);
						if (child == null)
						{
							continue;
						}

						break;
					}

					child = (T)obj;
					break;
				}

				child = (T)obj;
				break;
			}

			return child;
		}

		/// <summary>
		/// Climbs visual parents only, and returns null after passing the root without a match.
		/// </summary>
		public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
		{
			// Unfortunately the VisualTreeHelper doesn't return the actual parent, which is what we want to look for the scrollViewer.
			// See more: http://msdn.microsoft.com/en-us/library/ms750440.aspx
			// ReSharper disable once PossibleNullReferenceException
			if (child == null)
			{
				return null;
			}

			var parentObject = VisualTreeHelper.GetParent(child);

			return (parentObject is T) ? (T)parentObject : parentObject.FindParent<T>();
		}

		#endregion

		#region Window

		/// <summary>
		/// Only a minimized window changes; a maximized one keeps its state.
		/// </summary>
		public static void Restore(this Window window)
		{
			if (window.WindowState == WindowState.Minimized)
			{
				window.WindowState = WindowState.Normal;
			}
		}

		public static void RestoreAndActivate(this Window window)
		{
			window.Restore();
			// The window is restored first so that a minimized window is shown before it takes
			// focus.
			window.Activate();
		}
		
		#endregion

		/// <summary>
		/// The container must be a visual ancestor of the element for TransformToAncestor to
		/// succeed. In partial mode, the top-left or bottom-right corner inside the container is
		/// enough.
		/// </summary>
		public static bool IsVisibleInContainer(this FrameworkElement element, FrameworkElement container, bool fully = false)
		{
			if (element?.IsVisible != true)
				return false;

			// Transform bounds to match child/parent relationship
			var bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));

			// Container size rectangle
			var rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);

			// Check the visibility
			return fully ? rect.Contains(bounds) : (rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight));
		}

		/// <summary>
		/// Notifications are off while clearing and adding, so listeners get one reset from Refresh
		/// instead of one event per item. The caller's notifying state is restored afterwards. With
		/// no arguments, the collection ends up empty.
		/// </summary>
		public static void ReplaceContent<T>(this IObservableCollection<T> collection, params T[] newData)
		{
			var wasNotifying = collection.IsNotifying;
			collection.IsNotifying = false;

			collection.Clear();

			if (newData.Length > 0)
			{
				collection.AddRange(newData);
			}

			collection.IsNotifying = wasNotifying;

			collection.Refresh();
		}

		/// <summary>
		/// Try to update the collection with the new content instead of removing styles and re-adding the same ones.
		/// </summary>
		/// <param name="collection">A <see cref="BindableCollection{T}"/> to update</param>
		/// <param name="idSelector">A function that returns the ID of a model</param>
		/// <param name="updateAction">A function that updates the original model with the new one's values</param>
		/// <param name="newContent">The new <see cref="IEnumerable{T}"/> content</param>
		public static void UpdateContent<T, TId>(this BindableCollection<T> collection, Func<T, TId> idSelector, Action<T, T> updateAction, IEnumerable<T> newContent)
			where T : class
		{
			// Existing items must have distinct IDs, or ToDictionary throws. Matched items are
			// updated in place and moved to the position they have in newContent. Example: [A,B,C]
			// with [C,A,D] becomes [C,A,B] after the move, then [C,A,D,B] after the insert, and
			// [C,A,D] once B is removed.
			var existingItems = collection.ToDictionary(idSelector);
			var currentIndex = 0;

			foreach (var model in newContent)
			{
				var id = idSelector(model);
				if (existingItems.TryGetValue(id, out var original))
				{
					updateAction(original, model);

					var originalIndex = collection.IndexOf(original);
					if (originalIndex != currentIndex)
					{
						// If collection is ordered somehow
						collection.Move(originalIndex, currentIndex);
					}

					existingItems.Remove(id);
				}
				else
				{
					collection.Insert(currentIndex, model);
				}

				currentIndex++;
			}

			// Whatever is left was absent from newContent.
			foreach (var restOfStyles in existingItems.Values)
			{
				collection.Remove(restOfStyles);
			}
		}

		/// <remarks>
		/// Usage: ApplyAlongTheVisualTree(this, FontStackSection.SetFontStackProperties);
		/// </remarks>
		public static void ApplyAlongTheVisualTree(FrameworkElement rootElement, System.Action<FrameworkElement> apply)
		{
			// Pre-order: a parent is handled before its children. Children that are not a
			// FrameworkElement are skipped along with their subtrees.
			if (rootElement == null)
				return;

			apply(rootElement);

			for (var i = 0; i < VisualTreeHelper.GetChildrenCount(rootElement); i++)
			{
				var child = VisualTreeHelper.GetChild(rootElement, i) as FrameworkElement;
				if (child != null)
				{
					ApplyAlongTheVisualTree(child, apply);
				}
			}
		}

		/// <summary>
		/// Returns <c>null</c> when there are no items at the pressed location.
		/// </summary>
		public static (object, T) GetItemAt<T>(this ListView listView, System.Func<IInputElement, Point> getPosition) where T : Visual
		{
			// getPosition receives each item container, so the point is taken relative to that
			// container. With no hit, the result is (null, default).
			var (index, foundItem) = GetCurrentIndex<T>(listView, getPosition);
			if (index < 0 || index >= listView.Items.Count)
				return (null, default(T));
			return (listView.Items[index], foundItem);
		}

		private static (int, T) GetCurrentIndex<T>(ListView listView, System.Func<IInputElement, Point> getPosition)
			where T : Visual
		{
			int index;
			// The first item whose T descendant contains the point wins.
			for (index = 0; index < listView.Items.Count; index++)
			{
				var currentItem = GetListViewItem(listView, index);
				if (currentItem == null) continue;
				var (isMouseOverTarget, foundItem) = IsMouseOverTarget<T>(currentItem, getPosition);
				if (isMouseOverTarget)
					return (index, foundItem);
			}
			return (-1, default(T));
		}

		private static ListViewItem GetListViewItem(ListView listView, int index)
		{
			// Until containers are generated, every item is skipped and the index is -1.
			if (listView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
				return null;

			return listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
		}

		private static (bool, T) IsMouseOverTarget<T>(Visual target, System.Func<IInputElement, Point> getPosition) where T : Visual
		{
			// Only the first T inside the container is hit-tested.
			var foundChild = target.FindChild<T>();
			if (foundChild == null)
				return (false, default(T));

			var bounds = VisualTreeHelper.GetDescendantBounds(foundChild);
			var mousePos = getPosition((IInputElement)target);
			return (bounds.Contains(mousePos), foundChild);
		}
	}
}
