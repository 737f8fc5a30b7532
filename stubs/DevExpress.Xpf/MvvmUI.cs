// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Mvvm.UI.Interactivity (behaviours
// attached through Interaction.Behaviors) and DevExpress.Mvvm.UI (service base, file dialog services,
// EventToCommand, the ViewModelSource markup extension, converters). Services register themselves with the view model
// of the view they are attached to, so that GetService finds them; dialogs show nothing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.WindowsUI;

namespace DevExpress.Mvvm.UI.Interactivity
{
    // A Freezable, so that bindings in a behaviour see the DataContext of the element it is attached to.
    [RuntimeNameProperty("Name")]
    public abstract class Behavior : Animatable
    {
        string name;
        public string Name { get => name; set { name = value; OnNameChanged(); } }
        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject obj) { AssociatedObject = obj; OnAttached(); }
        internal void Detach() { OnDetaching(); AssociatedObject = null; }
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected virtual void OnNameChanged() { }
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Attaches each behaviour added to it to its owner, and detaches each one removed.</summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        readonly DependencyObject owner;
        readonly List<Behavior> attached = new List<Behavior>();
        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                foreach (var b in attached.Except(this).ToList()) { b.Detach(); attached.Remove(b); }
                foreach (var b in this.Except(attached).ToList()) { attached.Add(b); b.Attach(owner); }
            };
        }
        protected override Freezable CreateInstanceCore() => new BehaviorCollection(owner);
    }

    /// <summary>Named by the code only in a using alias.</summary>
    public sealed class HwndSourcePresenter { }

    public static class Interaction
    {
        static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject d)
        {
            var behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
            if (behaviors == null) d.SetValue(BehaviorsProperty, behaviors = new BehaviorCollection(d));
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>A service attached to a view: registers itself (by x:Name and by type) with the view's view model.</summary>
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        static ServiceBase() { ServiceContainer.Default = new ApplicationServiceContainer(); }

        protected override void OnAttached()
        {
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }
        protected override void OnDetaching() => AssociatedObject.DataContextChanged -= OnDataContextChanged;
        protected override void OnNameChanged() => Register(AssociatedObject?.DataContext);
        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as ISupportServices)?.ServiceContainer.UnregisterService(this);
            Register(e.NewValue);
        }

        void Register(object viewModel)
        {
            IServiceContainer container = (viewModel as ISupportServices)?.ServiceContainer;
            if (container == null) return;
            if (string.IsNullOrEmpty(Name)) container.RegisterService(this);
            else container.RegisterService(Name, this);
        }
    }

    /// <summary>ServiceContainer.Default once a service exists: the services declared in the application's resources (the
    /// resource key as the service key) answer first, then those registered with it.</summary>
    class ApplicationServiceContainer : ServiceContainer
    {
        public ApplicationServiceContainer() : base(null) { }
        public override object GetService(Type type, string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal)
        {
            ResourceDictionary resources = Application.Current?.Resources;
            if (resources != null)
                foreach (object resourceKey in resources.Keys.Cast<object>().ToList())
                    if ((key == null || Equals(resourceKey, key)) && resources[resourceKey] is ServiceBase service && type.IsInstanceOfType(service)) return service;
            return base.GetService(type, key, searchMode);
        }
    }

    public abstract class FileDialogServiceBase : ServiceBase
    {
        public string Title { get; set; }
        public IFileInfo File => null;
        public bool ShowDialog() => false;
    }
    public class SaveFileDialogService : FileDialogServiceBase, ISaveFileDialogService
    {
        public string DefaultExt { get; set; }
        public string DefaultFileName { get; set; }
    }
    public class OpenFileDialogService : FileDialogServiceBase, IOpenFileDialogService { }

    /// <summary>Runs a command when the named event of the associated element occurs.</summary>
    public class EventToCommand : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public string EventName { get; set; }
        EventInfo info;
        Delegate handler;

        protected override void OnAttached()
        {
            info = AssociatedObject.GetType().GetEvent(EventName);
            handler = Delegate.CreateDelegate(info.EventHandlerType, this, typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            info.AddEventHandler(AssociatedObject, handler);
        }
        protected override void OnDetaching() => info.RemoveEventHandler(AssociatedObject, handler);
        void OnEvent(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }

    public abstract class EventArgsConverterBase<TArgs>
    {
        protected abstract object Convert(object sender, TArgs args);
    }

    /// <summary>{dxmvvm:ViewModelSource Type=...}: creates the view model through ViewModelSource.Create.</summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ViewModelSourceExtension : MarkupExtension
    {
        public ViewModelSourceExtension() { }
        public ViewModelSourceExtension(Type type) { Type = type; }
        public Type Type { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider) => Type == null ? null : POCO.ViewModelSource.Create(Type);
    }

    public class BooleanNegationConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
