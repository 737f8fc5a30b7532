// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Docking (dock layout manager,
// layout groups and panels, auto-hide groups, dock controller) and DevExpress.Xpf.Docking.Base. Nothing is rendered.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Layout items keep their settings in plain properties. The dock controller only records the
    /// new DockItemState and reports success, where DevExpress moves and activates the panel. The
    /// manager never raises its expanded or closing events.
    /// </summary>
    public enum DockItemState { Normal, Docked, Floating, AutoHidden, Closed, Hidden }

    public class BaseLayoutItem : ContentControl
    {
        public object Caption { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool AllowClose { get; set; } = true;
        public GridLength ItemHeight { get; set; }
        public DockItemState DockItemState { get; internal set; }
        public bool IsAutoHidden => Parent is AutoHideGroup;
    }
    public class LayoutPanel : BaseLayoutItem
    {
        public bool ShowCloseButton { get; set; } = true;
    }

    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();
        public Orientation Orientation { get; set; }
    }
    public class AutoHideGroup : LayoutGroup
    {
        public Dock DockType { get; set; }
        public bool IsExpanded { get; set; }
    }

    public interface IDockController
    {
        bool Activate(BaseLayoutItem item);
        bool Dock(BaseLayoutItem item);
    }
    class DockController : IDockController
    {
        public bool Activate(BaseLayoutItem item) { item.DockItemState = DockItemState.Normal; return true; }
        public bool Dock(BaseLayoutItem item) { item.DockItemState = DockItemState.Docked; return true; }
    }

    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Control
    {
        public LayoutGroup LayoutRoot { get; set; }
        public ObservableCollection<AutoHideGroup> AutoHideGroups { get; } = new ObservableCollection<AutoHideGroup>();
        public IDockController DockController { get; } = new DockController();
        public event EventHandler<DockItemExpandedEventArgs> DockItemExpanded;
        public event EventHandler<ItemCancelEventArgs> DockItemClosing;
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public class ItemEventArgs : RoutedEventArgs
    {
        public ItemEventArgs(BaseLayoutItem item) { Item = item; }
        public BaseLayoutItem Item { get; }
    }
    public class ItemCancelEventArgs : ItemEventArgs
    {
        public ItemCancelEventArgs(BaseLayoutItem item) : base(item) { }
        public bool Cancel { get; set; }
    }
    public class DockItemExpandedEventArgs : ItemEventArgs
    {
        public DockItemExpandedEventArgs(BaseLayoutItem item) : base(item) { }
    }
}
