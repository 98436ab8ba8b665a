// Stand-in for the System.Windows.Interactivity behaviours library, which no registry here serves; written from the project's callers: see README.md.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attachable piece of behaviour for one element of type T at a time. A Freezable, so that
    /// bindings on its dependency properties can see the element's DataContext.
    /// </summary>
    public abstract class Behavior<T> : Animatable where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("A behavior can be attached to one object only.");
            }
            if (dependencyObject != null && !(dependencyObject is T))
            {
                throw new InvalidOperationException($"{GetType().Name} cannot be attached to a {dependencyObject.GetType().Name}.");
            }
            AssociatedObject = (T)dependencyObject;
        }

        public void Detach()
        {
            AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
