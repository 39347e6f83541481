// Stand-in for DevExpress.XtraEditors: plain WinForms controls with the members the plug-in's
// designer code and controls use, and the repository items (editor settings) they are given.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }

    public class SimpleButton : Button
    {
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _splitterPosition = -1;

        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { _splitterPosition = value; ApplySplitterPosition(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
        }

        private void ApplySplitterPosition()
        {
            if (_splitterPosition >= 0 && Width > Panel1MinSize + Panel2MinSize + SplitterWidth)
                SplitterDistance = Math.Max(Panel1MinSize, Math.Min(_splitterPosition, Width - Panel2MinSize - SplitterWidth));
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// A date picker whose EditValue is the date, raising EditValueChanged as it changes.
    /// </summary>
    public class DateEdit : DateTimePicker
    {
        /// <summary>
        /// The date picker always holds a date, so EditValue is never null here, while DevExpress's
        /// DateEdit takes null as an empty editor. Setting null gives DateTime.MinValue, which is
        /// below the picker's MinDate, so the setter throws. Setting DBNull throws an
        /// InvalidCastException.
        /// </summary>
        private readonly RepositoryItemDateEdit _properties = new RepositoryItemDateEdit();

        public DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            DataBindings.CollectionChanged += DataBindings_CollectionChanged;
        }

        /// <summary>
        /// Mono's bindings don't follow INotifyPropertyChanged sources, so the editor reads a bound
        /// value again when its source says it changed.
        /// </summary>
        private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            var binding = e.Element as Binding;
            var source = binding == null ? null : binding.DataSource as INotifyPropertyChanged;
            if (e.Action == CollectionChangeAction.Add && source != null)
                source.PropertyChanged += (o, args) =>
                {
                    if (args.PropertyName == binding.BindingMemberInfo.BindingField)
                        binding.ReadValue();
                };
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemDateEdit Properties
        {
            get { return _properties; }
        }

        public object EditValue
        {
            get { return Value; }
            set { Value = Convert.ToDateTime(value); }
        }

        /// <summary>
        /// DateTime is read-only here, while DevExpress's DateEdit.DateTime can also be set.
        /// </summary>
        public DateTime DateTime
        {
            get { return Value; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (EditValueChanged != null)
                EditValueChanged(this, eventargs);
        }
    }

    public class ZoomTrackBarControl : TrackBar, ISupportInitialize
    {
        private readonly RepositoryItemZoomTrackBar _properties;

        public ZoomTrackBarControl()
        {
            _properties = new RepositoryItemZoomTrackBar(this);
        }

        public RepositoryItemZoomTrackBar Properties
        {
            get { return _properties; }
        }
    }

    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Appearance = Appearance.Button;
        }
    }

    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private readonly CheckedListBoxItemCollection _items;

        public CheckedListBoxControl()
        {
            _items = new CheckedListBoxItemCollection(base.Items);
        }

        public new CheckedListBoxItemCollection Items
        {
            get { return _items; }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Right,
        Left,
        Up,
        Down,
        Ellipsis,
        Combo,
        Undo,
        Redo,
        Delete,
        Search,
        Clear
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Combo)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; private set; }

        public string Description { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBox.ObjectCollection _items;

        public CheckedListBoxItemCollection(CheckedListBox.ObjectCollection items)
        {
            _items = items;
        }

        public int Add(object value, string description)
        {
            return _items.Add(new CheckedListBoxItem(value, description));
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        DateTime,
        DateTimeAdvancingCaret,
        Numeric,
        RegEx,
        SimpleRegEx,
        Regular,
        Simple,
        Custom
    }

    public class MaskProperties
    {
        public string EditMask { get; set; }

        public MaskType MaskType { get; set; }

        public bool ShowPlaceHolders { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle
    {
        Rectangle,
        ArrowDownRight
    }

    /// <summary>
    /// Editor settings: the stand-in keeps them and draws with plain controls.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private readonly EditorButtonCollection _buttons = new EditorButtonCollection();

        public string Name { get; set; }

        public EditorButtonCollection Buttons
        {
            get { return _buttons; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly FormatInfo _editFormat = new FormatInfo();
        private readonly MaskProperties _mask = new MaskProperties();

        public DefaultBoolean AllowNullInput { get; set; }

        public FormatInfo EditFormat
        {
            get { return _editFormat; }
        }

        public MaskProperties Mask
        {
            get { return _mask; }
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        private readonly List<object> _items = new List<object>();

        public List<object> Items
        {
            get { return _items; }
        }
    }

    public class RepositoryItemDateEdit : RepositoryItem
    {
        private readonly RepositoryItem _vistaTimeProperties = new RepositoryItem();

        public RepositoryItem VistaTimeProperties
        {
            get { return _vistaTimeProperties; }
        }
    }

    public class RepositoryItemZoomTrackBar : RepositoryItem
    {
        private readonly TrackBar _owner;

        public RepositoryItemZoomTrackBar(TrackBar owner)
        {
            _owner = owner;
        }

        public int Minimum
        {
            get { return _owner.Minimum; }
            set { _owner.Minimum = value; }
        }

        /// <summary>
        /// The thumb style is stored but never passed to the track bar, so it changes nothing on
        /// screen, unlike DevExpress, where it sets how the thumb is drawn.
        /// </summary>
        public ScrollThumbStyle ScrollThumbStyle { get; set; }
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }
}
