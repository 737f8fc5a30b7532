// Plain stand-in for DevExpress WPF controls written for this project: DevExpress.Xpf.Editors (text, password, check,
// combo, list, image and hyperlink editors, toggle switch), .Settings, .Validation, .Helpers and .Flyout.
// The editors keep their values in dependency properties and render nothing.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Editors.Validation.Native;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Editors hold EditValue, Text and IsChecked in separate properties that never update one
    /// another, and masks are not applied. None of the declared change, validation, check,
    /// selection, drag, conversion or open events is ever raised. In DevExpress these values stay
    /// in step and the events fire as the user edits.
    /// </summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
    public class EditValueChangingEventArgs : EditValueChangedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue) : base(oldValue, newValue) { }
    }
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value, UpdateEditorSource updateSource) { Value = value; UpdateSource = updateSource; }
        public object Value { get; }
        public UpdateEditorSource UpdateSource { get; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
        public ErrorType ErrorType { get; set; }
    }
    public class ConvertEditValueEventArgs : RoutedEventArgs { public object EditValue { get; set; } }
    public class HyperlinkEditRequestNavigationEventArgs : RoutedEventArgs { }
    public delegate void ConvertEditValueEventHandler(DependencyObject sender, ConvertEditValueEventArgs e);

    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, TimeSpan }

    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = Dp.R<BaseEdit, object>("EditValue");
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public bool IsReadOnly { get; set; }
        public bool ShowError { get; set; }
        public bool ShowBorder { get; set; } = true;
        public bool AllowNullInput { get; set; }
        public BaseValidationError ValidationError { get; set; }
        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;
        public event EventHandler<EditValueChangingEventArgs> EditValueChanging;
        public static readonly RoutedEvent ValidateEvent =
            EventManager.RegisterRoutedEvent("Validate", RoutingStrategy.Direct, typeof(EventHandler<ValidationEventArgs>), typeof(BaseEdit));
        public event EventHandler<ValidationEventArgs> Validate { add => AddHandler(ValidateEvent, value); remove => RemoveHandler(ValidateEvent, value); }
    }

    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = Dp.R<TextEditBase, string>("Text");
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public TextWrapping TextWrapping { get; set; }
        public bool AcceptsReturn { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
        public void Clear() { EditValue = null; Text = null; }
    }
    public class TextEdit : TextEditBase
    {
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
        public Type EditValueType { get; set; }
    }
    public class PasswordBoxEdit : TextEditBase
    {
        public string Password { get => Text; set => Text = value; }
    }
    public class HyperlinkEdit : TextEditBase { }

    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = Dp.R<CheckEdit, bool?>("IsChecked", false);
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public object Content { get; set; }
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
    }

    public class LookUpEditBase : TextEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<LookUpEditBase, object>("ItemsSource");
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<LookUpEditBase, object>("SelectedItem");
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        /// <summary>
        /// SelectedItem, SelectedIndex and EditValue are independent here, so setting one leaves
        /// the others as they were, whereas DevExpress keeps them matched to ItemsSource.
        /// </summary>
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int SelectedIndex { get; set; } = -1;
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsTextEditable { get; set; } = true;
        public void RefreshData() { }
    }
    public class ComboBoxEdit : LookUpEditBase { }

    [ContentProperty("Items")]
    public class ListBoxEdit : BaseEdit
    {
        public IList Items { get; } = new ArrayList();
        public static readonly DependencyProperty SelectedIndexProperty = Dp.R<ListBoxEdit, int>("SelectedIndex", -1);
        /// <summary>
        /// This is read only from Items here, so items supplied through binding are not seen.
        /// DevExpress ListBoxEdit also takes them from ItemsSource.
        /// </summary>
        public object SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public BaseEditStyleSettings StyleSettings { get; set; }
        public bool AllowDragDrop { get; set; }
        public event RoutedEventHandler SelectedIndexChanged;
        public event EventHandler<DragRecordOverEventArgs> DragRecordOver;
        public event EventHandler<DropRecordEventArgs> DropRecord;
    }
    public class ListBoxEditItem : ListBoxItem { }

    public class ImageEdit : BaseEdit
    {
        public ImageSource Source { get; set; }
        public bool HasImage => Source != null || EditValue != null;
        public bool ShowMenu { get; set; } = true;
        public event ConvertEditValueEventHandler ConvertEditValue;
    }

    public class ToggleSwitch : ToggleButton { }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditStyleSettings : DependencyObject { }
    public class RadioListBoxEditStyleSettings : BaseEditStyleSettings { }

    public class BaseEditSettings : FrameworkContentElement { }
    public class TextEditSettings : BaseEditSettings { }
    public class ComboBoxEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<ComboBoxEditSettings, object>("ItemsSource");
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    public class BaseValidationError
    {
        public BaseValidationError(object errorContent, Exception exception = null, ErrorType errorType = ErrorType.Default)
        { ErrorContent = errorContent; Exception = exception; ErrorType = errorType; }
        public object ErrorContent { get; }
        public Exception Exception { get; }
        public ErrorType ErrorType { get; }
    }
}

namespace DevExpress.Xpf.Editors.Validation.Native
{
    public enum UpdateEditorSource { DoValidate, EnterKeyPressed, LostFocus, ValueChanging, TextInput }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class BaseEditHelper
    {
        /// <summary>
        /// This only stores the error, and nothing displays it even with ShowError set, whereas
        /// DevExpress shows it on the editor.
        /// </summary>
        public static void SetValidationError(BaseEdit edit, BaseValidationError error) => edit.ValidationError = error;
    }
}

namespace DevExpress.Xpf.Editors.Flyout
{
    public class FlyoutControl : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = Dp.R<FlyoutControl, bool>("IsOpen");
        public static readonly DependencyProperty PlacementTargetProperty = Dp.R<FlyoutControl, UIElement>("PlacementTarget");
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public UIElement PlacementTarget { get => (UIElement)GetValue(PlacementTargetProperty); set => SetValue(PlacementTargetProperty, value); }
        public event EventHandler Opened;
    }
}
