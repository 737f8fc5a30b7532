// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Bars (toolbar, bar items,
// popup menu). Items keep their content and state; PerformClick raises ItemClick. Nothing is rendered.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// Bar items, their containers and the context-menu lookup carry only the members the program
    /// touches, and the toolbar's customization and drag-widget flags are stored without effect.
    /// </summary>
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<BarItem, bool>("IsVisible", true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public object Content { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public virtual void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }
    public class BarButtonItem : BarItem { }
    public class BarItemSeparator : BarItem { }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { var item = (BarCheckItem)d; item.CheckedChanged?.Invoke(item, new ItemClickEventArgs(item)); }));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public event EventHandler<ItemClickEventArgs> CheckedChanged;
        public override void PerformClick() { IsChecked = IsChecked != true; base.PerformClick(); }
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = Dp.R<BarEditItem, object>("EditValue");
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public BaseEditSettings EditSettings { get; set; }
        public Style EditStyle { get; set; }
        public double EditWidth { get; set; }
        /// <summary>
        /// This event is never raised in this stub, while DevExpress raises it when EditValue
        /// changes.
        /// </summary>
        public event RoutedEventHandler EditValueChanged;
    }

    [ContentProperty("Items")]
    public class BarSubItem : BarItem
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }

    [ContentProperty("Items")]
    public class ToolBarControl : Control
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
        public bool AllowCustomizationMenu { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool ShowDragWidget { get; set; } = true;
    }

    public interface IPopupControl { }
    public class PopupMenu : IPopupControl
    {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }

    public static class BarManager
    {
        static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(IPopupControl), typeof(BarManager));
        /// <summary>
        /// This gives null for every element here, because the stub has no setter and its property
        /// field is private. DevExpress attaches the menu with SetDXContextMenu or in XAML.
        /// </summary>
        public static IPopupControl GetDXContextMenu(DependencyObject d) => (IPopupControl)d.GetValue(DXContextMenuProperty);
    }
}
