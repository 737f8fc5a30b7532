// Stand-in for DevExpress MVVM (DevExpress.Mvvm.dll), written for this project from how its code calls it:
// view model bases, commands, view injection, data-annotation attributes and small helpers.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DevExpress.Mvvm.POCO;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            foreach (string name in propertyNames) RaisePropertyChanged(name);
        }
        internal void RaisePropertyChangedInternal(string propertyName) { RaisePropertyChanged(propertyName); }
    }

    public abstract class ViewModelBase : BindableBase, ISupportServices
    {
        IServiceContainer serviceContainer;
        protected IServiceContainer ServiceContainer { get { return serviceContainer ?? (serviceContainer = new ServiceContainer(this)); } }
        IServiceContainer ISupportServices.ServiceContainer { get { return ServiceContainer; } }

        protected T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class { return ServiceContainer.GetService<T>(searchMode); }
        protected T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class { return ServiceContainer.GetService<T>(key, searchMode); }
    }

    public abstract class NavigationViewModelBase : ViewModelBase, ISupportNavigation
    {
        protected virtual void OnNavigatedTo() { }
        void ISupportNavigation.OnNavigatedTo() { OnNavigatedTo(); }
    }

    /// <summary>Base of the commands: CanExecuteChanged follows WPF's CommandManager.RequerySuggested when WPF is loaded.</summary>
    public abstract class CommandBase<T> : ICommand
    {
        static readonly EventInfo requerySuggested = Type.GetType("System.Windows.Input.CommandManager, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35")?.GetEvent("RequerySuggested");
        readonly Action<T> execute;
        readonly Func<T, bool> canExecute;
        EventHandler handlers; // CommandManager keeps only weak references to handlers

        protected CommandBase(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }
        public event EventHandler CanExecuteChanged
        {
            add { handlers += value; requerySuggested?.AddEventHandler(null, value); }
            remove { handlers -= value; requerySuggested?.RemoveEventHandler(null, value); }
        }
        public bool CanExecute(object parameter) { return canExecute == null || canExecute(Convert(parameter)); }
        public void Execute(object parameter) { if (CanExecute(parameter)) execute(Convert(parameter)); }

        static T Convert(object parameter)
        {
            if (parameter is T value) return value;
            return parameter == null ? default(T) : (T)System.Convert.ChangeType(parameter, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }
    }
    public class DelegateCommand : CommandBase<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : base(p => execute(), canExecute == null ? (Func<object, bool>)null : p => canExecute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
    }
    public class DelegateCommand<T> : CommandBase<T>
    {
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null) : base(execute, canExecute) { }
    }

    /// <summary>Validation state of a view model through its IDataErrorInfo indexer.</summary>
    public static class DataErrorInfoExtensions
    {
        public static bool HasError<TOwner, TProperty>(this TOwner owner, Expression<Func<TOwner, TProperty>> propertyExpression)
        {
            return owner is IDataErrorInfo info && !string.IsNullOrEmpty(info[POCOViewModelExtensions.GetPropertyName(propertyExpression)]);
        }
    }

    /// <summary>
    /// Regions show view models injected under keys. Nothing injects one here (App.InitViewInjection,
    /// the only caller of Inject, is compiled out), so navigating finds no view model and calls no handler.
    /// </summary>
    public class ViewInjectionManager
    {
        public static ViewInjectionManager Default { get; } = new ViewInjectionManager();

        public void Navigate(object regionName, object key) { }
        public void RegisterNavigatedEventHandler(object viewModel, Action eventHandler) { }
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>Marks a class meant to be made through ViewModelSource.Create.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class POCOViewModelAttribute : Attribute { }

    /// <summary>A method that the POCO view model exposes as the "…Command" property.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    /// <summary>A virtual get-only property that the POCO view model answers with GetService.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ServicePropertyAttribute : Attribute
    {
        public ServiceSearchMode SearchMode { get; set; }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        public static TI Do<TI>(this TI input, Action<TI> action) where TI : class
        {
            if (input != null) action(input);
            return input;
        }
    }
}

namespace DevExpress.Mvvm.ModuleInjection
{
    // Nothing of this namespace is called; the code only imports it.
    internal static class NamespaceMarker { }
}
