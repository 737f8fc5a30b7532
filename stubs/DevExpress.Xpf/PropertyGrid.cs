// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.PropertyGrid (property grid,
// property definitions, row data and event arguments). Nothing is rendered.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.PropertyGrid
{
    public enum ShowPropertiesMode { All, WithPropertyDefinitions }

    public class PropertyDefinition : FrameworkElement
    {
        public string Path { get; set; }
        public object Header { get; set; }
        public bool? IsReadOnly { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public BaseEditSettings EditSettings { get; set; }
        public event EventHandler<ValidateCellEventArgs> ValidateCell;
    }

    [ContentProperty("PropertyDefinitions")]
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty = Dp.R<PropertyGridControl, object>("SelectedObject");
        public static readonly DependencyProperty SelectedObjectsProperty = Dp.R<PropertyGridControl, IEnumerable>("SelectedObjects");
        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }
        public IEnumerable SelectedObjects { get => (IEnumerable)GetValue(SelectedObjectsProperty); set => SetValue(SelectedObjectsProperty, value); }
        public ObservableCollection<PropertyDefinition> PropertyDefinitions { get; } = new ObservableCollection<PropertyDefinition>();
        /// <summary>
        /// Only stored in this stub; in DevExpress, WithPropertyDefinitions shows only the
        /// properties that PropertyDefinitions describe.
        /// </summary>
        public ShowPropertiesMode ShowProperties { get; set; }
        /// <summary>
        /// This stub never raises these events; DevExpress raises them while the user edits and
        /// validates cells.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<CellValueChangingEventArgs> CellValueChanging;
        public event EventHandler<ShowingPropertyGridEditorEventArgs> ShowingEditor;
        public event EventHandler<ValidateCellEventArgs> ValidateCell;
        /// <summary>
        /// Does nothing in this stub, while DevExpress collapses the row at that path.
        /// </summary>
        public void Collapse(string path) { }
    }

    public class RowData
    {
        public string Path { get; set; }
        public string FullPath { get; set; }
        public bool IsCategory { get; set; }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public RowData Row { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
    }
    public class CellValueChangingEventArgs : CellValueChangedEventArgs { }
    public class ShowingPropertyGridEditorEventArgs : RoutedEventArgs
    {
        public RowData Row { get; set; }
        public bool Cancel { get; set; }
    }
    public class ValidateCellEventArgs : RoutedEventArgs
    {
        public RowData Row { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
        public ErrorType ErrorType { get; set; }
    }
    public class CustomExpandEventArgs : RoutedEventArgs
    {
        public RowData Row { get; set; }
    }
}
