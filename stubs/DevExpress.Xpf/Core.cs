// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Core (windows, tabs, buttons,
// themes, record drag-and-drop arguments, the UI services declared in XAML) and DevExpress.Xpf.Core.Native.
// It renders nothing: services register themselves with the view model and show nothing.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Themes, tabs and windows are plain WPF types or stored names here. The UI services answer at
    /// once and show no window, dialog or splash screen, unlike DevExpress, which shows them and
    /// waits for the user.
    /// </summary>
    internal static class Dp
    {
        // Registers a two-way dependency property, so that XAML bindings reach the stand-in's properties.
        public static DependencyProperty R<TOwner, T>(string name, T defaultValue = default(T)) =>
            DependencyProperty.Register(name, typeof(T), typeof(TOwner),
                new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    }

    public class ThemedWindow : Window { }
    public class DXWindow : Window { }
    public class SimpleButton : Button { }

    public class DXTabControl : TabControl
    {
        public void ShowTabItem(int index)
        {
            if (index >= 0 && index < Items.Count && Items[index] is UIElement item) item.Visibility = Visibility.Visible;
        }
    }
    public class DXTabItem : TabItem { }

    public class Theme
    {
        public Theme(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
        /// <summary>
        /// This is a fixed list of ten names in this stub, whereas DevExpress lists the themes it
        /// has registered.
        /// </summary>
        public static IList<Theme> Themes { get; } = Array.ConvertAll(new[] { "Office2019Colorful", "Office2016White",
            "Office2016Black", "Office2016Colorful", "Office2016WhiteSE", "VS2010", "Seven", "MetropolisDark",
            "MetropolisLight", "DeepBlue" }, n => new Theme(n));
    }
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; } = "Office2019Colorful";
        public static string ActualApplicationThemeName => ApplicationThemeName;
    }
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName
        {
            get => ThemeManager.ApplicationThemeName;
            set => ThemeManager.ApplicationThemeName = value;
        }
    }

    public class CancelRoutedEventArgs : RoutedEventArgs { public bool Cancel { get; set; } }

    // Record drag-and-drop of the grid views.
    public enum DropPosition { None, Append, Inside, Before, After }
    public class RecordDragDropData
    {
        public RecordDragDropData(object[] records) { Records = records; }
        public object[] Records { get; }
    }
    public class StartRecordDragEventArgs : RoutedEventArgs
    {
        public object[] Records { get; set; }
        public bool AllowDrag { get; set; }
        public DragDropEffects AllowedEffects { get; set; }
    }
    public class DragRecordOverEventArgs : RoutedEventArgs
    {
        public IDataObject Data { get; set; }
        public DragDropEffects Effects { get; set; }
        public DropPosition DropPosition { get; set; }
        public object TargetRecord { get; set; }
        public bool IsFromOutside { get; set; }
        public Type GetRecordType() => (Data?.GetData(typeof(RecordDragDropData)) as RecordDragDropData)?.Records?.GetType().GetElementType();
    }
    public class DropRecordEventArgs : RoutedEventArgs
    {
        public IDataObject Data { get; set; }
        public DropPosition DropPosition { get; set; }
        public object TargetRecord { get; set; }
        public int TargetRowHandle { get; set; }
        public bool IsFromOutside { get; set; }
    }
    public class CompleteRecordDragDropEventArgs : RoutedEventArgs
    {
        public object[] Records { get; set; }
    }

    // UI services: they register with the view model of the view they are attached to and show nothing.
    public class DialogService : ServiceBase, IDialogService
    {
        public static readonly DependencyProperty ViewTemplateProperty = Dp.R<DialogService, DataTemplate>("ViewTemplate");
        public DataTemplate ViewTemplate { get => (DataTemplate)GetValue(ViewTemplateProperty); set => SetValue(ViewTemplateProperty, value); }

        /// <summary>
        /// This always gives null without showing a dialog, whereas DevExpress shows the view and
        /// returns the command the user chose.
        /// </summary>
        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel) => null;
    }

    public class DXMessageBoxService : ServiceBase, IMessageBoxService
    {
        /// <summary>
        /// This returns defaultResult without asking, whereas DevExpress shows the box and returns
        /// the user's answer.
        /// </summary>
        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult) => defaultResult;
    }

    public class DXSplashScreenService : ServiceBase, ISplashScreenService
    {
        public bool IsSplashScreenActive { get; private set; }
        public object State { get; private set; }
        public void ShowSplashScreen(string documentType) => IsSplashScreenActive = true;
        public void HideSplashScreen() => IsSplashScreenActive = false;
        public void SetSplashScreenState(object state) => State = state;
    }
    public class SplashScreenManagerService : DXSplashScreenService { }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        public static DependencyObject GetParent(DependencyObject element, bool logicalTree = false)
        {
            if (logicalTree || !(element is Visual || element is System.Windows.Media.Media3D.Visual3D))
                return LogicalTreeHelper.GetParent(element) ?? (element as FrameworkContentElement)?.Parent;
            return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
        }

        public static T FindLayoutOrVisualParentObject<T>(DependencyObject child) where T : DependencyObject
        {
            for (DependencyObject o = child; o != null; o = GetParent(o))
                if (o is T found) return found;
            return null;
        }
    }
}
