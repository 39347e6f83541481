// Stand-in for the data side of DevExpress.XtraScheduler: the storage that reads resources and
// appointments from a DataSet through its mappings (and writes Caption, custom fields, Start and
// End back to the rows), time intervals and scales, option types, event arguments and the popup
// menu of the scheduler control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraScheduler
{
    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public TimeSpan Duration
        {
            get { return End - Start; }
        }

        public bool Contains(DateTime date)
        {
            return date >= Start && date < End;
        }

        public override string ToString()
        {
            return Start + " - " + End;
        }
    }

    #region Time scales

    /// <summary>
    /// One row of the Gantt view's header; its cells are the periods it divides time into.
    /// </summary>
    public abstract class TimeScale
    {
        protected TimeScale()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public abstract DateTime Floor(DateTime date);

        public abstract DateTime GetNextDate(DateTime date);

        public abstract string FormatCaption(DateTime start);
    }

    public class TimeScaleYear : TimeScale
    {
        public override DateTime Floor(DateTime date) { return new DateTime(date.Year, 1, 1); }
        public override DateTime GetNextDate(DateTime date) { return date.AddYears(1); }
        public override string FormatCaption(DateTime start) { return start.ToString("yyyy"); }
    }

    public class TimeScaleQuarter : TimeScale
    {
        public override DateTime Floor(DateTime date) { return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1); }
        public override DateTime GetNextDate(DateTime date) { return date.AddMonths(3); }
        public override string FormatCaption(DateTime start) { return "Q" + ((start.Month - 1) / 3 + 1); }
    }

    public class TimeScaleMonth : TimeScale
    {
        public override DateTime Floor(DateTime date) { return new DateTime(date.Year, date.Month, 1); }
        public override DateTime GetNextDate(DateTime date) { return date.AddMonths(1); }
        public override string FormatCaption(DateTime start) { return start.ToString("MMM"); }
    }

    public class TimeScaleWeek : TimeScale
    {
        public override DateTime Floor(DateTime date) { return date.Date.AddDays(-(int)date.DayOfWeek); }
        public override DateTime GetNextDate(DateTime date) { return date.AddDays(7); }
        public override string FormatCaption(DateTime start) { return start.ToString("d MMM"); }
    }

    public class TimeScaleDay : TimeScale
    {
        public override DateTime Floor(DateTime date) { return date.Date; }
        public override DateTime GetNextDate(DateTime date) { return date.AddDays(1); }
        public override string FormatCaption(DateTime start) { return start.Day.ToString(); }
    }

    public class TimeScaleHour : TimeScale
    {
        public override DateTime Floor(DateTime date) { return date.Date.AddHours(date.Hour); }
        public override DateTime GetNextDate(DateTime date) { return date.AddHours(1); }
        public override string FormatCaption(DateTime start) { return start.ToString("HH"); }
    }

    public class TimeScaleFixedInterval : TimeScale
    {
        /// <summary>
        /// The interval is fixed at fifteen minutes, while DevExpress's TimeScaleFixedInterval
        /// takes its interval as a setting.
        /// </summary>
        private readonly TimeSpan _interval = TimeSpan.FromMinutes(15);

        public override DateTime Floor(DateTime date) { return new DateTime(date.Ticks - date.Ticks % _interval.Ticks); }
        public override DateTime GetNextDate(DateTime date) { return date + _interval; }
        public override string FormatCaption(DateTime start) { return start.ToString("HH:mm"); }
    }

    public class TimeScaleCollection : List<TimeScale>
    {
    }

    #endregion

    #region Storage

    public class AppointmentMappingInfo
    {
        public string AppointmentId { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string ResourceId { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public string ParentId { get; set; }
    }

    public class ResourceCustomFieldMapping
    {
        public ResourceCustomFieldMapping(string name, string member)
        {
            Name = name;
            Member = member;
        }

        public string Name { get; private set; }

        public string Member { get; private set; }
    }

    /// <summary>
    /// A storage item: a view of one data row.
    /// </summary>
    public abstract class PersistentObject
    {
        protected PersistentObject(DataRowView row)
        {
            Row = row;
        }

        internal DataRowView Row { get; private set; }

        /// <summary>
        /// The storage argument is ignored and the row the item was built on is returned, while
        /// DevExpress uses the storage to look up the item's source row.
        /// </summary>
        public DataRowView GetRow(SchedulerStorage storage)
        {
            return Row;
        }

        protected object Read(string member)
        {
            return string.IsNullOrEmpty(member) || Row.Row.RowState == DataRowState.Detached ? null : Row[member];
        }

        protected void Write(string member, object value)
        {
            Row.Row[member] = value ?? DBNull.Value;
        }
    }

    public class Resource : PersistentObject
    {
        private readonly ResourceStorage _storage;

        public Resource(ResourceStorage storage, DataRowView row)
            : base(row)
        {
            _storage = storage;
            Id = Read(storage.Mappings.Id);
            ParentId = Read(storage.Mappings.ParentId);
            CustomFields = new CustomFieldCollection(this);
        }

        public object Id { get; private set; }

        public object ParentId { get; private set; }

        public string Caption
        {
            get { return Convert.ToString(Read(_storage.Mappings.Caption)); }
            set { Write(_storage.Mappings.Caption, value); }
        }

        public CustomFieldCollection CustomFields { get; private set; }

        public class CustomFieldCollection
        {
            private readonly Resource _resource;

            internal CustomFieldCollection(Resource resource)
            {
                _resource = resource;
            }

            public object this[string name]
            {
                get { return _resource.Read(Member(name)); }
                set { _resource.Write(Member(name), value); }
            }

            private string Member(string name)
            {
                var mapping = _resource._storage.CustomFieldMappings.FirstOrDefault(m => m.Name == name);
                if (mapping == null)
                    throw new ArgumentException("No custom field " + name);
                return mapping.Member;
            }
        }
    }

    public class Appointment : PersistentObject
    {
        private readonly AppointmentStorage _storage;

        public Appointment(AppointmentStorage storage, DataRowView row)
            : base(row)
        {
            _storage = storage;
            Id = Read(storage.Mappings.AppointmentId);
            ResourceId = Read(storage.Mappings.ResourceId);
        }

        public object Id { get; private set; }

        public object ResourceId { get; private set; }

        public DateTime Start
        {
            get { return Convert.ToDateTime(Read(_storage.Mappings.Start)); }
            set { Write(_storage.Mappings.Start, value); }
        }

        public DateTime End
        {
            get { return Convert.ToDateTime(Read(_storage.Mappings.End)); }
            set { Write(_storage.Mappings.End, value); }
        }
    }

    /// <summary>
    /// Reads the table named by DataSource and DataMember into items, again after each change of
    /// the table, and tells the storage so.
    /// </summary>
    public abstract class PersistentObjectStorage<T> where T : PersistentObject
    {
        private readonly SchedulerStorage _storage;
        private object _dataSource;
        private string _dataMember;
        private DataView _view;
        private List<T> _items;

        protected PersistentObjectStorage(SchedulerStorage storage)
        {
            _storage = storage;
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Bind(); }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value; Bind(); }
        }

        public List<T> Items
        {
            get
            {
                if (_items == null)
                    _items = _view == null ? new List<T>() : _view.Cast<DataRowView>().Select(CreateItem).ToList();
                return _items;
            }
        }

        protected abstract T CreateItem(DataRowView row);

        private void Bind()
        {
            if (_view != null)
            {
                _view.Table.RowChanged -= Table_Changed;
                _view.Table.RowDeleted -= Table_Changed;
                _view.Table.TableCleared -= Table_Cleared;
                _view.Dispose();
                _view = null;
            }
            var dataSet = _dataSource as DataSet;
            var table = dataSet != null && _dataMember != null ? dataSet.Tables[_dataMember] : _dataSource as DataTable;
            if (table != null)
            {
                _view = new DataView(table);
                table.RowChanged += Table_Changed;
                table.RowDeleted += Table_Changed;
                table.TableCleared += Table_Cleared;
            }
            Invalidate();
        }

        private void Table_Changed(object sender, DataRowChangeEventArgs e)
        {
            Invalidate();
        }

        private void Table_Cleared(object sender, DataTableClearEventArgs e)
        {
            Invalidate();
        }

        internal void Invalidate()
        {
            _items = null;
            _storage.OnDataChanged();
        }
    }

    public class AppointmentStorage : PersistentObjectStorage<Appointment>
    {
        private readonly AppointmentMappingInfo _mappings = new AppointmentMappingInfo();

        public AppointmentStorage(SchedulerStorage storage)
            : base(storage)
        {
        }

        public AppointmentMappingInfo Mappings
        {
            get { return _mappings; }
        }

        protected override Appointment CreateItem(DataRowView row)
        {
            return new Appointment(this, row);
        }
    }

    public class ResourceStorage : PersistentObjectStorage<Resource>
    {
        private readonly ResourceMappingInfo _mappings = new ResourceMappingInfo();
        private readonly List<ResourceCustomFieldMapping> _customFieldMappings = new List<ResourceCustomFieldMapping>();

        public ResourceStorage(SchedulerStorage storage)
            : base(storage)
        {
        }

        public ResourceMappingInfo Mappings
        {
            get { return _mappings; }
        }

        public List<ResourceCustomFieldMapping> CustomFieldMappings
        {
            get { return _customFieldMappings; }
        }

        protected override Resource CreateItem(DataRowView row)
        {
            return new Resource(this, row);
        }
    }

    /// <summary>
    /// Holds the resources and appointments; between BeginUpdate and EndUpdate it keeps its
    /// changes to itself and tells them once at the end.
    /// </summary>
    public class SchedulerStorage : Component, ISupportInitialize
    {
        private int _updateCount;
        private bool _changed;

        public SchedulerStorage(IContainer container)
        {
            if (container != null)
                container.Add(this);
            Appointments = new AppointmentStorage(this);
            Resources = new ResourceStorage(this);
        }

        public AppointmentStorage Appointments { get; private set; }

        public ResourceStorage Resources { get; private set; }

        internal event EventHandler Changed;

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            if (_updateCount == 0 && _changed)
                OnDataChanged();
        }

        public void RefreshData()
        {
            Appointments.Invalidate();
            Resources.Invalidate();
        }

        internal void OnDataChanged()
        {
            _changed = true;
            if (_updateCount > 0 || Appointments == null || Resources == null)
                return;
            _changed = false;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }
    }

    #endregion

    #region Options and appearance

    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek, Gantt }
    public enum SchedulerGroupType { None, Date, Resource }
    public enum AppointmentConflictsMode { Allowed, Forbidden, Custom }
    public enum UsedAppointmentType { None, Recurring, NonRecurring, All, Custom }
    public enum AppointmentTimeVisibility { Auto, Always, Never }
    public enum PercentCompleteDisplayType { None, Number, BarProgress, Both }
    public enum AppointmentSnapToCellsMode { Auto, Always, Disabled, Never }
    public enum AppointmentTimeDisplayType { Auto, Clock, Text }

    public class SchedulerOptionsCustomization
    {
        public AppointmentConflictsMode AllowAppointmentConflicts { get; set; }
        public UsedAppointmentType AllowAppointmentCreate { get; set; }
        public UsedAppointmentType AllowAppointmentDelete { get; set; }
        public UsedAppointmentType AllowAppointmentDragBetweenResources { get; set; }
        public UsedAppointmentType AllowInplaceEditor { get; set; }
    }

    public class AppointmentDisplayOptions
    {
        public AppointmentDisplayOptions()
        {
            AppointmentHeight = 18;
        }

        public int AppointmentHeight { get; set; }
        public int AppointmentInterspacing { get; set; }
        public AppointmentTimeVisibility EndTimeVisibility { get; set; }
        public PercentCompleteDisplayType PercentCompleteDisplayType { get; set; }
        public bool ShowRecurrence { get; set; }
        public bool ShowReminder { get; set; }
        public AppointmentSnapToCellsMode SnapToCellsMode { get; set; }
        public AppointmentTimeVisibility StartTimeVisibility { get; set; }
        public AppointmentTimeDisplayType TimeDisplayType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class AppearanceObject
    {
        private readonly AppearanceOptions _options = new AppearanceOptions();

        /// <summary>
        /// The colours start as fixed blues rather than the empty colours a DevExpress appearance
        /// starts with.
        /// </summary>
        public AppearanceObject()
        {
            BackColor = Color.LightSteelBlue;
            BorderColor = Color.SteelBlue;
        }

        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }

        public AppearanceOptions Options
        {
            get { return _options; }
        }
    }

    public class GanttViewAppearance
    {
        private readonly AppearanceObject _appointment = new AppearanceObject();

        public AppearanceObject Appointment
        {
            get { return _appointment; }
        }
    }

    public class TimeRulerTimeZone
    {
        public TimeSpan DaylightBias { get; set; }
        public DateTime DaylightDate { get; set; }
        public string DaylightZoneName { get; set; }
        public string DisplayName { get; set; }
        public DateTime StandardDate { get; set; }
        public string StandardZoneName { get; set; }
        public TimeSpan UtcOffset { get; set; }
    }

    public class TimeRuler
    {
        private readonly TimeRulerTimeZone _timeZone = new TimeRulerTimeZone();

        public TimeRulerTimeZone TimeZone
        {
            get { return _timeZone; }
        }

        public bool UseClientTimeZone { get; set; }
    }

    #endregion

    #region Events

    public class AppointmentOperationEventArgs : EventArgs
    {
    }

    public delegate void AppointmentOperationEventHandler(object sender, AppointmentOperationEventArgs e);

    public class AppointmentFormEventArgs : EventArgs
    {
        public AppointmentFormEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void AppointmentFormEventHandler(object sender, AppointmentFormEventArgs e);

    /// <summary>
    /// Raised before a part is drawn: ObjectInfo describes it, Handled skips the default drawing.
    /// </summary>
    public class CustomDrawObjectEventArgs : EventArgs
    {
        public CustomDrawObjectEventArgs(object objectInfo)
        {
            ObjectInfo = objectInfo;
        }

        public object ObjectInfo { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void CustomDrawObjectEventHandler(object sender, CustomDrawObjectEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(SchedulerPopupMenu menu)
        {
            Menu = menu;
        }

        public SchedulerPopupMenu Menu { get; private set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    #endregion

    #region Menus

    public enum SchedulerMenuItemId
    {
        DefaultMenu,
        AppointmentMenu,
        GotoToday,
        GotoNextInterval,
        GotoPreviousInterval,
        GantSetDependency,
        GantClearDependency,
        FitTasksToWorkTime,
        Dependency,
        Lag,
        EditSeries,
        DeleteAppointment,
        OpenRecurringItem,
        StatusSubMenu,
        LabelSubMenu
    }

    public class SchedulerMenuItem : DXMenuItem
    {
        /// <summary>
        /// The item's caption is the id's enum name, not the localized text DevExpress shows.
        /// </summary>
        public SchedulerMenuItem(SchedulerMenuItemId id)
            : base(id.ToString())
        {
            Id = id;
        }

        public SchedulerMenuItemId Id { get; private set; }
    }

    public class SchedulerPopupMenu : DXMenuItem
    {
        private readonly List<DXMenuItem> _items = new List<DXMenuItem>();

        public SchedulerPopupMenu(SchedulerMenuItemId id, params DXMenuItem[] items)
            : base(id.ToString())
        {
            Id = id;
            _items.AddRange(items);
        }

        public SchedulerMenuItemId Id { get; private set; }

        public List<DXMenuItem> Items
        {
            get { return _items; }
        }

        private DXMenuItem Find(SchedulerMenuItemId id)
        {
            return _items.FirstOrDefault(m => (m is SchedulerMenuItem && ((SchedulerMenuItem)m).Id == id)
                || (m is SchedulerPopupMenu && ((SchedulerPopupMenu)m).Id == id));
        }

        public void DisableMenuItem(SchedulerMenuItemId id)
        {
            var item = Find(id);
            if (item != null)
                item.Enabled = false;
        }

        public void EnableMenuItem(SchedulerMenuItemId id)
        {
            var item = Find(id);
            if (item != null)
                item.Enabled = true;
        }

        public void RemoveMenuItem(SchedulerMenuItemId id)
        {
            _items.Remove(Find(id));
        }
    }

    #endregion
}
