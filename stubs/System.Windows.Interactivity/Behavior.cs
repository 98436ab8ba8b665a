// Stand-in for the System.Windows.Interactivity behaviours library, which no registry here serves; written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attachable piece of behaviour for one element at a time. A Freezable, so that bindings on its
    /// dependency properties see the element's DataContext once it is in Interaction.Behaviors.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        private readonly Type associatedType;
        private DependencyObject associatedObject;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject)
            {
                return;
            }
            if (associatedObject != null)
            {
                throw new InvalidOperationException("A behavior can be attached to one object only.");
            }
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"{GetType().Name} cannot be attached to a {dependencyObject.GetType().Name}.");
            }
            associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// Behavior for elements of type T.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// The behaviors of one element: each is attached to it when added and detached when removed.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;
        private readonly List<Behavior> attached = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var behavior in attached.Except(this).ToList())
            {
                behavior.Detach();
                attached.Remove(behavior);
            }
            foreach (var behavior in this.Except(attached).ToList())
            {
                behavior.Attach(owner);
                attached.Add(behavior);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            throw new NotSupportedException("A behavior collection belongs to one element and is not copied.");
        }
    }

    /// <summary>
    /// The attached Interaction.Behaviors collection that XAML adds behaviors to.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
