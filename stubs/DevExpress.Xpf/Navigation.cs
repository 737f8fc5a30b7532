// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.LayoutControl,
// DevExpress.Xpf.NavBar, DevExpress.Xpf.WindowsUI (app bar, page adorner, navigation frame and service), .WindowsUI.Navigation
// and DevExpress.Xpf.Controls (wizard). Nothing is rendered; the navigation frame shows the view it is given as its
// content and keeps a back journal.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>
    /// FrameNavigationService finds the view type and sets the view model as the view's
    /// DataContext. It then hands the view to its Frame, whose Navigate journals the previous
    /// content for GoBack, and finally calls OnNavigatedTo.
    /// </summary>
    public class LayoutGroup : StackPanel { }
    public class LayoutControl : LayoutGroup
    {
        public Thickness Padding { get; set; }
    }
    public class TileLayoutControl : LayoutControl { }
    public class Tile : Button
    {
        public object Header { get; set; }
    }
}

namespace DevExpress.Xpf.NavBar
{
    [ContentProperty("Items")]
    public class NavBarGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<NavBarGroup, bool>("IsVisible", true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public object Header { get; set; }
        public ObservableCollection<NavBarItem> Items { get; } = new ObservableCollection<NavBarItem>();
    }
    public class NavBarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty CommandProperty = Dp.R<NavBarItem, ICommand>("Command");
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object Content { get; set; }
        public event EventHandler Click;
    }
    public class NavBarViewBase : DependencyObject { }
    public class NavigationPaneView : NavBarViewBase
    {
        public void SetActiveGroup(NavBarGroup group) { }
    }
    [ContentProperty("Groups")]
    public class NavBarControl : Control
    {
        public ObservableCollection<NavBarGroup> Groups { get; } = new ObservableCollection<NavBarGroup>();
        public NavBarViewBase View { get; set; }
    }
}

namespace DevExpress.Xpf.WindowsUI
{
    public class AppBar : ItemsControl
    {
        public bool IsOpen { get; set; }
        public bool IsSticky { get; set; }
    }
    public class AppBarButton : Button
    {
        public string Label { get; set; }
    }
    public class AppBarToggleButton : ToggleButton
    {
        public string Label { get; set; }
    }

    public class PageAdornerControl : ContentControl
    {
        public object Header { get; set; }
        public ICommand BackCommand { get; set; }
        public bool ShowBackButton { get; set; } = true;
    }

    /// <summary>Shows the navigated view as its content; GoBack returns to the previous one.</summary>
    public class NavigationFrame : ContentControl
    {
        readonly Stack<object> journal = new Stack<object>();
        public bool CanGoBack => journal.Count > 0;

        public void Navigate(object source)
        {
            if (Content != null) journal.Push(Content);
            Content = source;
        }
        public void GoBack()
        {
            if (CanGoBack) Content = journal.Pop();
        }
    }

    /// <summary>Navigation service over a NavigationFrame: shows the view named by the view type with the view model.</summary>
    public class FrameNavigationService : ServiceBase, INavigationService
    {
        public static readonly DependencyProperty FrameProperty = DependencyProperty.Register("Frame", typeof(NavigationFrame), typeof(FrameNavigationService));
        public NavigationFrame Frame { get => (NavigationFrame)GetValue(FrameProperty); set => SetValue(FrameProperty, value); }
        public bool CanGoBack => Frame != null && Frame.CanGoBack;

        /// <summary>
        /// saveToJournal is ignored: the frame always journals the previous view, unlike
        /// DevExpress, which keeps it out of the journal when this is false.
        /// </summary>
        public void Navigate(string viewType, object viewModel, object param, object parentViewModel, bool saveToJournal)
        {
            // The view type is found only by simple name among the entry assembly's types, not
            // through a DevExpress view locator. If no type matches or there is no frame, the call
            // does nothing.
            Type type = System.Reflection.Assembly.GetEntryAssembly()?.GetTypes().FirstOrDefault(t => t.Name == viewType && typeof(FrameworkElement).IsAssignableFrom(t));
            if (type == null || Frame == null) return;
            var view = (FrameworkElement)Activator.CreateInstance(type);
            if (viewModel is ISupportParentViewModel child && parentViewModel != null) child.ParentViewModel = parentViewModel;
            if (viewModel != null) view.DataContext = viewModel;
            Frame.Navigate(view);
            (viewModel as ISupportNavigation)?.OnNavigatedTo();
        }
        public void GoBack() => Frame?.GoBack();
    }
}

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }
}

namespace DevExpress.Xpf.Controls
{
    public class WizardPage : ContentControl { }
    public class WelcomeWizardPage : WizardPage { }
    public class CompletionWizardPage : WizardPage { }

    /// <summary>Holds its pages; Next/Finish/Cancel are raised by the code that moves through them.</summary>
    public class Wizard : ItemsControl
    {
        public int SelectedIndex { get; set; }
        public bool AllowNext { get; set; } = true;
        public event CancelEventHandler Next;
        public event CancelEventHandler Finish;
        public event CancelEventHandler Cancel;
        public void DoCancel() => Cancel?.Invoke(this, new CancelEventArgs());
    }
}
