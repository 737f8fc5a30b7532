// Stand-in for DevExpress MVVM (DevExpress.Mvvm.dll), written for this project from how its code calls it:
// the service interfaces, their enums, UICommand and the service container with parent lookup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    // Numeric values match System.Windows.MessageBoxButton/Image/Result, so a WPF service can cast them.
    public enum MessageButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
    public enum MessageIcon { None = 0, Error = 16, Question = 32, Warning = 48, Information = 64 }
    public enum MessageResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }
    public enum DialogButtonAlignment { Right, Left }
    public enum ServiceSearchMode { PreferLocal, LocalOnly, PreferParents }

    /// <summary>A button of a dialog shown by IDialogService; ShowDialog returns the one pressed.</summary>
    public class UICommand
    {
        public object Id { get; set; }
        public object Caption { get; set; }
        public ICommand Command { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
        public DialogButtonAlignment Alignment { get; set; }
    }

    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }
    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption = "", MessageButton button = MessageButton.OK, MessageIcon icon = MessageIcon.None)
        {
            return service.Show(messageBoxText, caption, button, icon, MessageResult.None);
        }
    }
    public interface IDialogService
    {
        /// <summary>Shows the view of viewModel (documentType names it, or the service's template gives it) in a dialog with the given
        /// buttons; returns the command pressed, null when the dialog closes otherwise.</summary>
        UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel);
    }
    public static class DialogServiceExtensions
    {
        public static UICommand ShowDialog(this IDialogService service, IEnumerable<UICommand> dialogCommands, string title, object viewModel)
        {
            return service.ShowDialog(dialogCommands, title, null, viewModel, null, null);
        }
    }
    public interface ISplashScreenService
    {
        bool IsSplashScreenActive { get; }
        void ShowSplashScreen(string documentType);
        void HideSplashScreen();
        void SetSplashScreenState(object state);
    }
    public static class SplashScreenServiceExtensions
    {
        public static void ShowSplashScreen(this ISplashScreenService service) { service.ShowSplashScreen(null); }
    }
    public interface IFileInfo
    {
        string DirectoryName { get; }
        string Name { get; }
    }
    public interface IFileDialogServiceBase
    {
        string Title { get; set; }
        /// <summary>The file chosen by the last ShowDialog that returned true.</summary>
        IFileInfo File { get; }
        bool ShowDialog();
    }
    public interface IOpenFileDialogService : IFileDialogServiceBase { }
    public interface ISaveFileDialogService : IFileDialogServiceBase
    {
        string DefaultExt { get; set; }
        string DefaultFileName { get; set; }
    }
    public static class FileDialogServiceExtensions
    {
        public static string GetFullFileName(this IFileDialogServiceBase service)
        {
            IFileInfo file = service.File;
            return file == null ? string.Empty : Path.Combine(file.DirectoryName, file.Name);
        }
    }
    public interface INavigationService
    {
        bool CanGoBack { get; }
        void GoBack();
        void Navigate(string viewType, object viewModel = null, object param = null, object parentViewModel = null, bool saveToJournal = true);
    }
    /// <summary>Implemented by view models that want to know when a navigation service shows them.</summary>
    public interface ISupportNavigation
    {
        void OnNavigatedTo();
    }
    public interface ICurrentDialogService { void Close(); }
    public interface ICurrentWindowService { void Close(); }
    public interface IDispatcherService { }
    public interface IDocumentManagerService { }

    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }
    public interface IServiceContainer
    {
        void RegisterService(object service, bool yieldToParent = false);
        void RegisterService(string key, object service, bool yieldToParent = false);
        void UnregisterService(object service);
        object GetService(Type type, string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal);
        T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class;
        T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class;
    }

    /// <summary>
    /// Services of one view model. A lookup that the local services can't answer (or that prefers
    /// parents, or whose local match yields to the parent) goes on to the container of the owner's
    /// ParentViewModel, and one that none of them answers to the application-wide Default.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        class Entry { public string Key; public object Service; public bool YieldToParent; }
        readonly List<Entry> entries = new List<Entry>();
        readonly object owner;
        static IServiceContainer defaultContainer;

        /// <summary>The application-wide container (the WPF part sets one that also holds the services of the application's resources).</summary>
        public static IServiceContainer Default
        {
            get { return defaultContainer ?? (defaultContainer = new ServiceContainer(null)); }
            set { defaultContainer = value; }
        }

        public ServiceContainer(object owner) { this.owner = owner; }

        public void RegisterService(object service, bool yieldToParent = false) { RegisterService(null, service, yieldToParent); }
        public void RegisterService(string key, object service, bool yieldToParent = false)
        {
            if (service == null) throw new ArgumentNullException(nameof(service));
            entries.RemoveAll(e => e.Service == service || (key != null && e.Key == key));
            entries.Add(new Entry { Key = key, Service = service, YieldToParent = yieldToParent });
        }
        public void UnregisterService(object service) { entries.RemoveAll(e => e.Service == service); }

        public T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class { return (T)GetService(typeof(T), null, searchMode); }
        public T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class { return (T)GetService(typeof(T), key, searchMode); }

        public virtual object GetService(Type type, string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal)
        {
            object service = Find(type, key, searchMode);
            return service != null || searchMode == ServiceSearchMode.LocalOnly || this == Default ? service : Default.GetService(type, key, searchMode);
        }

        /// <summary>The lookup through this container and its parents, without Default.</summary>
        object Find(Type type, string key, ServiceSearchMode searchMode)
        {
            // The last registration wins; without a key, services registered without one come first.
            Entry local = entries.FindLast(e => type.IsInstanceOfType(e.Service) && (key == null ? e.Key == null : e.Key == key))
                ?? (key == null ? entries.FindLast(e => type.IsInstanceOfType(e.Service)) : null);
            if (searchMode == ServiceSearchMode.LocalOnly) return local?.Service;
            if (local == null || local.YieldToParent || searchMode == ServiceSearchMode.PreferParents)
            {
                object fromParent = ParentContainer?.Find(type, key, searchMode);
                if (fromParent != null) return fromParent;
            }
            return local?.Service;
        }

        ServiceContainer ParentContainer
        {
            get
            {
                object parent = (owner as ISupportParentViewModel)?.ParentViewModel;
                return parent == null || parent == owner ? null : (parent as ISupportServices)?.ServiceContainer as ServiceContainer;
            }
        }
    }
}
