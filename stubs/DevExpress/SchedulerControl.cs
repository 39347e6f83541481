// Stand-in for DevExpress.XtraScheduler.SchedulerControl in its Gantt view: a header of time cells
// (one row per enabled scale down to the zoom level, CustomDrawTimeCell raised for each cell),
// one bar per appointment on its resource's row, hit testing, zoom out and go-to, a horizontal
// scroll bar that moves Start by cells of the zoom level over the appointments and the range
// shown, the right-click popup menu and the double-click that asks for the appointment form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerHitTest
    {
        None,
        TimeScaleHeader,
        Cell
    }

    public class SchedulerViewBase
    {
        private readonly List<TimeRuler> _timeRulers = new List<TimeRuler>();

        public SchedulerViewBase()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public List<TimeRuler> TimeRulers
        {
            get { return _timeRulers; }
        }
    }

    public class GanttView : SchedulerViewBase
    {
        private readonly SchedulerControl _control;
        private readonly GanttViewAppearance _appearance = new GanttViewAppearance();
        private readonly AppointmentDisplayOptions _appointmentDisplayOptions = new AppointmentDisplayOptions();
        private readonly TimeScaleCollection _scales = new TimeScaleCollection();

        internal GanttView(SchedulerControl control)
        {
            _control = control;
            ViewInfo = new GanttViewInfo(control);
        }

        public GanttViewAppearance Appearance
        {
            get { return _appearance; }
        }

        public AppointmentDisplayOptions AppointmentDisplayOptions
        {
            get { return _appointmentDisplayOptions; }
        }

        public TimeScaleCollection Scales
        {
            get { return _scales; }
        }

        /// <summary>
        /// This stub stores ResourcesPerPage but never reads it, so every resource row is laid out
        /// and drawn; in DevExpress this value limits how many resources are shown at a time.
        /// </summary>
        public int ResourcesPerPage { get; set; }

        public GanttViewInfo ViewInfo { get; private set; }

        /// <summary>
        /// Shows the next coarser enabled scale; at the coarsest one nothing changes.
        /// </summary>
        public void ZoomOut()
        {
            int current = _control.CurrentScaleIndex;
            for (int i = current - 1; i >= 0; i--)
            {
                if (_scales[i].Enabled)
                {
                    _control.ScaleIndex = i;
                    _control.OnVisibleIntervalChanged();
                    return;
                }
            }
        }

        public void GotoTimeInterval(TimeInterval interval)
        {
            _control.Start = interval.Start;
        }
    }

    public class SchedulerViewRepository
    {
        public SchedulerViewRepository(SchedulerControl control)
        {
            DayView = new SchedulerViewBase();
            WeekView = new SchedulerViewBase();
            WorkWeekView = new SchedulerViewBase();
            MonthView = new SchedulerViewBase();
            GanttView = new GanttView(control);
        }

        public SchedulerViewBase DayView { get; private set; }
        public SchedulerViewBase WeekView { get; private set; }
        public SchedulerViewBase WorkWeekView { get; private set; }
        public SchedulerViewBase MonthView { get; private set; }
        public GanttView GanttView { get; private set; }
    }

    public class SchedulerControl : Control, ISupportInitialize
    {
        internal const int HeaderRowHeight = 20;
        internal const int CellWidth = 60;
        internal const int RowHeight = 22;

        private readonly SchedulerViewRepository _views;
        private readonly SchedulerOptionsCustomization _optionsCustomization = new SchedulerOptionsCustomization();
        private readonly HScrollBar _scrollBar = new HScrollBar { Dock = DockStyle.Bottom };
        private DateTime _scrollOrigin;
        private SchedulerStorage _storage;
        private DateTime _start = DateTime.Today;
        private int _updateCount;

        public SchedulerControl()
        {
            _views = new SchedulerViewRepository(this);
            ScaleIndex = -1;
            DoubleBuffered = true;
            BackColor = Color.White;
            _scrollBar.Scroll += ScrollBar_Scroll;
            Controls.Add(_scrollBar);
        }

        public SchedulerViewType ActiveViewType { get; set; }

        public SchedulerGroupType GroupType { get; set; }

        public SchedulerOptionsCustomization OptionsCustomization
        {
            get { return _optionsCustomization; }
        }

        public SchedulerViewRepository Views
        {
            get { return _views; }
        }

        public GanttView GanttView
        {
            get { return _views.GanttView; }
        }

        /// <summary>
        /// This stub always returns the Gantt view, whatever ActiveViewType holds; in DevExpress
        /// the active view follows ActiveViewType.
        /// </summary>
        public GanttView ActiveView
        {
            get { return _views.GanttView; }
        }

        public SchedulerStorage Storage
        {
            get { return _storage; }
            set
            {
                if (_storage != null)
                    _storage.Changed -= Storage_Changed;
                _storage = value;
                if (_storage != null)
                    _storage.Changed += Storage_Changed;
                Storage_Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The first visible time.
        /// </summary>
        public DateTime Start
        {
            get { return _start; }
            set
            {
                _start = value;
                OnVisibleIntervalChanged();
            }
        }

        public event EventHandler VisibleIntervalChanged;
#pragma warning disable 67 // the stand-in deletes no appointments
        public event AppointmentOperationEventHandler AllowAppointmentDelete;
#pragma warning restore 67
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event AppointmentFormEventHandler EditAppointmentFormShowing;
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;

        /// <summary>
        /// Raised when the storage's data changes, for the resource tree.
        /// </summary>
        internal event EventHandler DataChanged;

        internal int ScaleIndex { get; set; }

        internal int CurrentScaleIndex
        {
            get
            {
                var scales = GanttView.Scales;
                if (ScaleIndex >= 0 && ScaleIndex < scales.Count)
                    return ScaleIndex;
                for (int i = scales.Count - 1; i >= 0; i--)
                    if (scales[i].Enabled)
                        return i;
                return -1;
            }
        }

        internal List<TimeScale> ShownScales
        {
            get
            {
                int current = CurrentScaleIndex;
                return GanttView.Scales.Where((s, i) => s.Enabled && i <= current).ToList();
            }
        }

        internal int HeaderHeight
        {
            get { return Math.Max(1, ShownScales.Count) * HeaderRowHeight; }
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            if (_updateCount == 0)
                Redraw();
        }

        private void Storage_Changed(object sender, EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
            if (_updateCount == 0)
                Redraw();
        }

        internal void OnVisibleIntervalChanged()
        {
            Redraw();
            if (VisibleIntervalChanged != null)
                VisibleIntervalChanged(this, EventArgs.Empty);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            OnVisibleIntervalChanged();
        }

        #region Layout

        /// <summary>
        /// The cells of one header row, left to right across the control. The zoom level's scale
        /// gives CellWidth to each whole cell; the first cell is cut at Start.
        /// </summary>
        internal List<SelectableIntervalViewInfo> GetCells(TimeScale scale, int row)
        {
            var cells = new List<SelectableIntervalViewInfo>();
            var current = ShownScales.LastOrDefault();
            if (current == null)
                return cells;
            if (scale == current)
            {
                var from = _start;
                int x = 0;
                do
                {
                    var cellStart = current.Floor(from);
                    var next = current.GetNextDate(cellStart);
                    int width = (int)Math.Round(CellWidth * (next - from).TotalSeconds / (next - cellStart).TotalSeconds);
                    cells.Add(new SelectableIntervalViewInfo(new TimeInterval(from, next), new Rectangle(x, row * HeaderRowHeight, width, HeaderRowHeight)));
                    x += width;
                    from = next;
                } while (x < Width);
                return cells;
            }
            var visible = GetVisibleInterval();
            for (var from = _start; from < visible.End;)
            {
                var next = scale.GetNextDate(scale.Floor(from));
                var end = next < visible.End ? next : visible.End;
                int x = GetX(from);
                cells.Add(new SelectableIntervalViewInfo(new TimeInterval(from, end), new Rectangle(x, row * HeaderRowHeight, GetX(end) - x, HeaderRowHeight)));
                from = next;
            }
            return cells;
        }

        private List<SelectableIntervalViewInfo> ZoomCells
        {
            get
            {
                var scales = ShownScales;
                return scales.Count == 0 ? new List<SelectableIntervalViewInfo>() : GetCells(scales.Last(), scales.Count - 1);
            }
        }

        internal TimeInterval GetVisibleInterval()
        {
            var cells = ZoomCells;
            return cells.Count == 0 ? new TimeInterval(_start, _start) : new TimeInterval(_start, cells.Last().Interval.End);
        }

        internal int GetX(DateTime time)
        {
            var cells = ZoomCells;
            if (cells.Count == 0)
                return 0;
            var cell = cells.FirstOrDefault(c => time < c.Interval.End) ?? cells.Last();
            if (time < cells[0].Interval.Start)
                cell = cells[0];
            return cell.Bounds.X + (int)Math.Round(cell.Bounds.Width * (time - cell.Interval.Start).TotalSeconds / cell.Interval.Duration.TotalSeconds);
        }

        /// <summary>
        /// The resources in the order of the tree: each followed by its children.
        /// </summary>
        internal List<ResourceTreeData> GetRows()
        {
            return _storage == null ? new List<ResourceTreeData>() : ResourceTreeData.Flatten(ResourceTreeData.Build(_storage.Resources.Items));
        }

        internal IEnumerable<Tuple<Appointment, Rectangle, Resource>> GetBars()
        {
            if (_storage == null)
                yield break;
            var rows = GetRows();
            int height = GanttView.AppointmentDisplayOptions.AppointmentHeight;
            foreach (var appointment in _storage.Appointments.Items)
            {
                int row = rows.FindIndex(r => Equals(r.Resource.Id, appointment.ResourceId));
                if (row < 0)
                    continue;
                int x = GetX(appointment.Start);
                int y = HeaderHeight + row * RowHeight + (RowHeight - height) / 2;
                yield return Tuple.Create(appointment, new Rectangle(x, y, Math.Max(1, GetX(appointment.End) - x), height), rows[row].Resource);
            }
        }

        private void Redraw()
        {
            UpdateScrollBar();
            Invalidate();
        }

        /// <summary>
        /// One scroll bar step per zoom level cell, from the cell of the first appointment or of
        /// Start, whichever is earlier, to the last appointment's end or a page of whole cells
        /// after Start, whichever is later.
        /// </summary>
        private void UpdateScrollBar()
        {
            var scale = ShownScales.LastOrDefault();
            if (scale == null)
                return;
            int page = Math.Max(1, Width / CellWidth);
            var end = AddCells(scale, _start, page);
            var appointments = _storage == null ? new List<Appointment>() : _storage.Appointments.Items;
            _scrollOrigin = scale.Floor(appointments.Select(a => a.Start).Concat(new[] { _start }).Min());
            end = appointments.Select(a => a.End).Concat(new[] { end }).Max();
            int cells = 0, value = 0;
            for (var date = _scrollOrigin; date < end; date = scale.GetNextDate(date), cells++)
                if (date <= _start)
                    value = cells;
            _scrollBar.Maximum = Math.Max(0, cells - 1);
            _scrollBar.LargeChange = page;
            _scrollBar.Value = Math.Min(value, _scrollBar.Maximum);
        }

        private static DateTime AddCells(TimeScale scale, DateTime date, int count)
        {
            for (int i = 0; i < count; i++)
                date = scale.GetNextDate(date);
            return date;
        }

        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            var start = AddCells(ShownScales.Last(), _scrollOrigin, e.NewValue);
            if (start == _start)
                return;
            // The scroll bar keeps its range while the user moves it.
            _start = start;
            Invalidate();
            if (VisibleIntervalChanged != null)
                VisibleIntervalChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Painting and mouse

        protected override void OnPaint(PaintEventArgs e)
        {
            var scales = ShownScales;
            for (int row = 0; row < scales.Count; row++)
            {
                foreach (var cell in GetCells(scales[row], row))
                {
                    var args = new CustomDrawObjectEventArgs(cell);
                    if (CustomDrawTimeCell != null)
                        CustomDrawTimeCell(this, args);
                    if (args.Handled)
                        continue;
                    e.Graphics.FillRectangle(SystemBrushes.Control, cell.Bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, cell.Bounds);
                    TextRenderer.DrawText(e.Graphics, scales[row].FormatCaption(scales[row].Floor(cell.Interval.Start)), Font, cell.Bounds, ForeColor);
                }
            }
            var appearance = GanttView.Appearance.Appointment;
            using (var back = new SolidBrush(appearance.BackColor))
            using (var border = new Pen(appearance.BorderColor))
            {
                foreach (var bar in GetBars())
                {
                    e.Graphics.FillRectangle(back, bar.Item2);
                    e.Graphics.DrawRectangle(border, bar.Item2);
                    // Each bar is labelled with its resource's caption in this stub, unlike
                    // DevExpress, which writes the appointment's own text on the bar.
                    TextRenderer.DrawText(e.Graphics, bar.Item3.Caption, Font, bar.Item2, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
            base.OnPaint(e);
        }

        private Appointment GetAppointmentAt(Point pt)
        {
            var bar = GetBars().LastOrDefault(b => b.Item2.Contains(pt));
            return bar == null ? null : bar.Item1;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var appointment = GetAppointmentAt(e.Location);
            if (appointment != null && EditAppointmentFormShowing != null)
                EditAppointmentFormShowing(this, new AppointmentFormEventArgs(appointment));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            SchedulerPopupMenu menu;
            if (GetAppointmentAt(e.Location) != null)
                menu = new SchedulerPopupMenu(SchedulerMenuItemId.AppointmentMenu,
                    new SchedulerMenuItem(SchedulerMenuItemId.EditSeries),
                    new SchedulerMenuItem(SchedulerMenuItemId.DeleteAppointment),
                    new SchedulerMenuItem(SchedulerMenuItemId.OpenRecurringItem),
                    new SchedulerPopupMenu(SchedulerMenuItemId.StatusSubMenu),
                    new SchedulerPopupMenu(SchedulerMenuItemId.LabelSubMenu));
            else
                menu = new SchedulerPopupMenu(SchedulerMenuItemId.DefaultMenu,
                    new SchedulerMenuItem(SchedulerMenuItemId.GotoToday),
                    new SchedulerMenuItem(SchedulerMenuItemId.GotoPreviousInterval),
                    new SchedulerMenuItem(SchedulerMenuItemId.GotoNextInterval),
                    new SchedulerMenuItem(SchedulerMenuItemId.FitTasksToWorkTime),
                    new SchedulerMenuItem(SchedulerMenuItemId.GantSetDependency),
                    new SchedulerMenuItem(SchedulerMenuItemId.GantClearDependency),
                    new SchedulerPopupMenu(SchedulerMenuItemId.Dependency),
                    new SchedulerPopupMenu(SchedulerMenuItemId.Lag));
            if (PopupMenuShowing != null)
                PopupMenuShowing(this, new PopupMenuShowingEventArgs(menu));
            if (menu.Items.Count == 0)
                return;
            var strip = new ContextMenuStrip();
            strip.Items.AddRange(menu.Items.Select(ToToolStripItem).ToArray());
            strip.Show(this, e.Location);
        }

        private static ToolStripItem ToToolStripItem(DXMenuItem item)
        {
            var menuItem = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled };
            var popup = item as SchedulerPopupMenu;
            if (popup != null)
                menuItem.DropDownItems.AddRange(popup.Items.Select(ToToolStripItem).ToArray());
            return menuItem;
        }

        #endregion

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    /// <summary>
    /// A header or timeline cell: its time interval and its place on the control.
    /// </summary>
    public class SelectableIntervalViewInfo
    {
        public SelectableIntervalViewInfo(TimeInterval interval, Rectangle bounds)
        {
            Interval = interval;
            Bounds = bounds;
        }

        public TimeInterval Interval { get; private set; }

        public Rectangle Bounds { get; private set; }
    }

    public class SchedulerHitInfo
    {
        public SchedulerHitInfo(SchedulerHitTest hitTest, SelectableIntervalViewInfo viewInfo)
        {
            HitTest = hitTest;
            ViewInfo = viewInfo;
        }

        public SchedulerHitTest HitTest { get; private set; }

        public SelectableIntervalViewInfo ViewInfo { get; private set; }
    }

    public class GanttViewInfo
    {
        private readonly SchedulerControl _control;

        internal GanttViewInfo(SchedulerControl control)
        {
            _control = control;
        }

        public TimeInterval VisibleIntervals
        {
            get { return _control.GetVisibleInterval(); }
        }

        /// <summary>
        /// In the header: the cell under the point of the header row it is in. Below it: the
        /// zoom level's cell in the point's column.
        /// </summary>
        public SchedulerHitInfo CalcHitInfo(Point pt, bool layoutOnly)
        {
            var scales = _control.ShownScales;
            if (pt.Y >= 0 && pt.Y < _control.HeaderHeight && scales.Count > 0)
            {
                int row = pt.Y / SchedulerControl.HeaderRowHeight;
                var cell = _control.GetCells(scales[row], row).FirstOrDefault(c => pt.X >= c.Bounds.Left && pt.X < c.Bounds.Right);
                if (cell != null)
                    return new SchedulerHitInfo(SchedulerHitTest.TimeScaleHeader, cell);
            }
            else if (pt.Y >= _control.HeaderHeight && pt.Y < _control.Height && scales.Count > 0)
            {
                var cell = _control.GetCells(scales.Last(), scales.Count - 1).FirstOrDefault(c => pt.X >= c.Bounds.Left && pt.X < c.Bounds.Right);
                if (cell != null)
                    return new SchedulerHitInfo(SchedulerHitTest.Cell, new SelectableIntervalViewInfo(cell.Interval,
                        new Rectangle(cell.Bounds.X, _control.HeaderHeight, cell.Bounds.Width, _control.Height - _control.HeaderHeight)));
            }
            return new SchedulerHitInfo(SchedulerHitTest.None, null);
        }
    }
}
