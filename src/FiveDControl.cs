/*
 * Binds a Gantt scheduler and a task tree to one schedule data set held by the view model, and
 * keeps that view model as the single schedule node in the shared project store. The constructor
 * and the store and project events either adopt a schedule already in the store or add this view
 * model to it. The Load handler then binds the scheduler storage to the current schedule and hooks
 * the cost-field, loading and selected-time events. A red vertical marker for the selected time is
 * placed while header cells are drawn and painted afterwards, and it is dragged by holding the
 * left button on the time-scale header. Context-menu handlers add or delete task rows, using the
 * row recorded by the tree's last mouse-down, and several operations are gated on the sequencing
 * license feature.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using VdcCommon;
using VdcInterfaces;
using VdcObjects;
using VdcDorvavia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Serialization;

namespace VdcModuleFived
{
    [ToolboxItem(true)]
    public partial class FiveDControl : UserControl
    {
        /// <summary>
        /// True from a left press on the time-scale header until a move event arrives without the
        /// left button, and only while it is true do mouse moves change the selected time.
        /// </summary>
        bool ChangingSelectedTime = false;
        /// <summary>
        /// Set while the project is loading, so store changes raised during a load do not trigger
        /// node checks; the loaded handler clears it and reconciles once.
        /// </summary>
        bool delayFivedNodeChecks = false;
        /// <summary>
        /// Stops the header-cell drawing from placing the marker again after it has been cleared;
        /// it is reset when the view model reports a new SelectedTime.
        /// </summary>
        bool TimelineMarkerCleared = false;

        /// <summary>
        /// Marker rectangle in scheduler client coordinates, computed during header-cell drawing
        /// and filled in the Paint handler.
        /// </summary>
        private Rectangle TimelineRect = Rectangle.Empty;
        private FiveDViewModel _viewModel;
        public FiveDViewModel ViewModel { get { return _viewModel; } }

        public event ScheduleViewModelChangedEventHandler OnScheduleViewModelChanged;

        public FiveDControl()
        {
            // The view model must exist before the store reconciliation below, and that
            // reconciliation runs after InitializeComponent because taking over a schedule rebinds
            // the storage and cost columns created there.
            _viewModel = new FiveDViewModel();
            InitializeComponent();
            FindOrAddFivedViewModel();

            VdcProject.Instance.Store.ListChanged += MakeSureThatFivedNodeIsOk;
            VdcProject.Instance.OnProjectLoading += (x, y) => { delayFivedNodeChecks = true; };

            VdcProject.Instance.OnProjectLoaded += (x, y) =>
                {
                    delayFivedNodeChecks = false;
                    FindOrAddFivedViewModel();
                };

            VdcProject.Instance.OnNewProjectCreating += (x, y) =>
                {
                    _viewModel.ClearSchedule();
                };

            // The subscription is made only if a license object exists when the control is built.
            if (VdcLicense.License != null) VdcLicense.License.OnKakeStateUpdated += License_OnKakeStateUpdated;

            SetEditMode();
        }

        private void License_OnKakeStateUpdated(object sender, EventArgs e)
        {
            SetEditMode();
        }

        private void isVmpzLoaded_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetEditMode();
        }

        /// <summary>
        /// The local flag is true only when a license object exists and reports the sequencing
        /// feature as not valid, and in that case the task tree is disabled. With no license
        /// object, or with the feature valid, the tree stays enabled.
        /// </summary>
        private void SetEditMode()
        {
            bool AllowEdit = false;
            if (VdcLicense.License != null)
            {
                AllowEdit = !VdcLicense.License.IsValid(VdcDorvavia.LicenseManagerBaseClass.Features.PlanningControlSequencing);
            }
            if (AllowEdit)
            {
                this.resourcesTree1.Enabled = false;
            }
            else
            {
                this.resourcesTree1.Enabled = true;
            }
        }

        public void ExportToXml(string sXmlFullPath)
        {
            ViewModel.Schedule.WriteXml(sXmlFullPath);
        }

        public void ClearTimelineMarker()
        {
            // Emptying the rectangle alone would not last, because the next header-cell drawing
            // would place it again; the cleared flag blocks that until SelectedTime changes.
            TimelineRect = Rectangle.Empty;
            TimelineMarkerCleared = true;
            schedulerControl1.Invalidate();
        }

        private void UpdateCustomCostColumnVisibility(object sender, ScheduleDataSet.CostFieldsRowChangeEvent e)
        {
            UpdateCustomCostColumnVisibility();
        }

        // configure the option to view the custom cost columns or not
        private void UpdateCustomCostColumnVisibility()
        {
            // With no cost field rows, a cost column is requested from the schedule and the
            // columns are left as they are; the CostFieldsRowChanged subscription set up in Load
            // then calls this method again.
            if (ViewModel.Schedule.CostFields.Count == 0)
            {
                ViewModel.Schedule.EnsureHaveCostColumn();
                return; // handled by update upon change of cost fields
            }

            var customCostcolumns = new List<ResourceTreeColumn>();
            customCostcolumns.AddRange(new[]
                {
                    colCost, colCustomCostA, colCustomCostB, colCustomCostC, colCustomCostD, colCustomCostE
                });

            // Column i is shown only when cost field row i exists, and takes that row's Name as
            // its caption. For example, with two cost field rows colCost and colCustomCostA are
            // shown with those names and the other four are hidden; rows past the sixth are
            // ignored.
            for (int i = 0; i < 6; i++)
            {
                var columnActive = ViewModel.Schedule.CostFields.Count > i;
                if (columnActive)
                {
                    var dr = ViewModel.Schedule.CostFields.Rows[i] as ScheduleDataSet.CostFieldsRow;
                    customCostcolumns[i].Caption = dr.Name;
                }
                customCostcolumns[i].Visible = columnActive;
            }
        }

        private void FiveDControl_Load(object sender, EventArgs e)
        {
            // Rebinds the storage from the designer's data set to the view model's schedule before
            // any handler that reads it is hooked.
            DoLoad();
            ViewModel.Schedule.CostFields.CostFieldsRowChanged += UpdateCustomCostColumnVisibility;
            UpdateCustomCostColumnVisibility();
            // A schedule taken over from a loaded project brings its own cost fields.
            OnScheduleViewModelChanged += () => ViewModel.Schedule.CostFields.CostFieldsRowChanged += UpdateCustomCostColumnVisibility;
            // The storage's BeginUpdate here is paired with the EndUpdate in the loaded handler,
            // so the storage does not refresh while a data set is being filled.
            ViewModel.OnScheduleDataSetLoading += schedulerStorage1.BeginUpdate;
            ViewModel.OnScheduleDataSetLoaded += ViewModel_OnScheduleDataSetLoaded;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ViewModel.Updating += BeginUpdateMethod;
            ViewModel.Updated += EndUpdateMethod;
            VdcProject.Instance.isVmpzLoaded.PropertyChanged += isVmpzLoaded_PropertyChanged;
        }

        private void DoLoad()
        {
            this.schedulerStorage1.Appointments.DataSource = ViewModel.Schedule;
            this.schedulerStorage1.Resources.DataSource = ViewModel.Schedule;
        }
        /// <summary>
        /// Reacts to project store changes; an added schedule node that is not this control's view
        /// model is replaced, and a reset of the whole list triggers a fresh search.
        /// </summary>
        private void MakeSureThatFivedNodeIsOk(object sender, ListChangedEventArgs e)
        {
            if (delayFivedNodeChecks) return;
            if (e.ListChangedType == ListChangedType.ItemAdded && VdcProject.Instance.Store[e.NewIndex] is FiveDViewModel &&
                VdcProject.Instance.Store[e.NewIndex] != ViewModel)
            {
                ReplaceVmNodeInStoreWithProper(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                FindOrAddFivedViewModel();
            }
        }
        private void ReplaceVmNodeInStoreWithProper(int storeIndex)
        {
            var existingFivedNode = VdcProject.Instance.Store[storeIndex] as FiveDViewModel;
            // Takes over the stored node's schedule before rebinding the storage. The store slot
            // is then overwritten with this control's view model, or dropped when the store
            // already holds it.
            ViewModel.Schedule = existingFivedNode.Schedule;
            // The cost columns are refreshed from the schedule just taken over before the storage
            // is bound to it.
            UpdateCustomCostColumnVisibility();
            this.schedulerStorage1.Appointments.DataSource = ViewModel.Schedule;
            this.schedulerStorage1.Resources.DataSource = ViewModel.Schedule;
            if (VdcProject.Instance.Store.Contains(ViewModel))
                VdcProject.Instance.Store.RemoveAt(storeIndex);
            else
                VdcProject.Instance.Store[storeIndex] = ViewModel;

            // Lets listeners, such as the one added in Load, hook the CostFieldsRowChanged event
            // of the schedule just taken over.
            if (OnScheduleViewModelChanged != null) 
                OnScheduleViewModelChanged();
        }
        private void FindOrAddFivedViewModel()
        {
            // The query is lazy and is evaluated again by each Count call. With an empty store,
            // this view model is added, the second Count then sees it as the first node, and no
            // replacement follows. Only the first schedule node found is ever considered.
            var fiveDNodes = VdcProject.Instance.Store.Where(x => x is FiveDViewModel);
            if (fiveDNodes.Count() == 0)
                VdcProject.Instance.Store.Add(ViewModel);
            if (fiveDNodes.Count() > 0 && (fiveDNodes.First() as FiveDViewModel) != ViewModel)
            {
                int storeTarget = VdcProject.Instance.Store.IndexOf(fiveDNodes.First());
                ReplaceVmNodeInStoreWithProper(storeTarget);
            }
        }

        private void resourcesTree1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The record is taken from the focused node, not from the event arguments.
            TreeListNode node = this.resourcesTree1.FocusedNode;
            ResourceTreeData dataRowObject = this.resourcesTree1.GetDataRecordByNode(node) as ResourceTreeData;
            if (e.Column.FieldName == "Name")
            {
                string newName = e.Value.ToString();
                // An emptied name is ignored, and the caption keeps its current value.
                if (newName == "")
                {
                    return;
                }
                // Names are compared without case over every task row, so with a row named
                // Foundation, renaming a task to FOUNDATION shows the warning and leaves the
                // caption unchanged.
                int occurences = 0; //count number of instances of newName
                foreach (object o in _viewModel.Schedule.Task.Rows)
                {
                    ScheduleDataSet.TaskRow resource = (ScheduleDataSet.TaskRow)o;
                    if (resource.Name.ToLower() == newName.ToLower()) occurences = occurences + 1;
                }
                if (occurences > 0)
                {
                    MessageBox.Show("Task name must be unique", "Name conflict", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    dataRowObject.Resource.Caption = newName;
                }
            }
            else
            {
                // Every other column writes the new value into the resource custom field named by
                // the column's FieldName, which the storage's custom field mappings tie to the
                // Task columns of the same names.
                dataRowObject.Resource.CustomFields[e.Column.FieldName] = e.Value;
            }
        }

        private void repositoryItemLookUpEdit1_EditValueChanged(object sender, System.EventArgs e)
        {

        }

        private void ViewModel_OnScheduleDataSetLoaded()
        {
            // Closes the update opened by the loading event and reloads appointments and resources
            // from the newly filled data set.
            schedulerStorage1.EndUpdate();
            schedulerStorage1.RefreshData();

            var dateStartsCollection = ViewModel.Schedule.ActivityTimeline.Select(d => d.StartDate);
            // An empty timeline falls back to the current time for both ends, which gives a
            // zero-length interval.
            DateTime minDate = dateStartsCollection.Count() > 0 ? dateStartsCollection.Min() : DateTime.Now;

            var dateEndsCollection = ViewModel.Schedule.ActivityTimeline.Select(d2 => d2.EndDate);
            DateTime maxDate = dateEndsCollection.Count() > 0 ? dateEndsCollection.Max() : DateTime.Now;

            TimeInterval timeInterval = new TimeInterval(minDate, maxDate);
            // Pads each side by a tenth of the whole-day duration, and the end uses the duration
            // after the start has moved. For a 50-day span the start moves back 5 days, the span
            // becomes 55 days, and the end moves forward 5.5 days. Spans shorter than one day get
            // no padding.
            timeInterval.Start = timeInterval.Start.AddDays(-0.1 * timeInterval.Duration.Days);
            timeInterval.End = timeInterval.End.AddDays(0.1 * timeInterval.Duration.Days);

            //Ensure all intervals are visible on the X axis
            while (schedulerControl1.ActiveView.ViewInfo.VisibleIntervals.Duration < timeInterval.Duration)
            {
                // Zooms out until the visible range covers the padded interval; a zoom step that
                // leaves the visible duration unchanged ends the loop, so it cannot spin at the
                // widest zoom.
                TimeSpan beforeZoom = schedulerControl1.ActiveView.ViewInfo.VisibleIntervals.Duration;
                schedulerControl1.ActiveView.ZoomOut();
                if (beforeZoom == schedulerControl1.ActiveView.ViewInfo.VisibleIntervals.Duration) break; //if the duration remains the same, break the loop.
            }

            schedulerControl1.ActiveView.GotoTimeInterval(timeInterval);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-enables the marker and repaints at once, so the header-cell drawing places the
            // marker at the new time and Paint draws it.
            if (e.PropertyName == "SelectedTime") {
                TimelineMarkerCleared = false;

                schedulerControl1.Invalidate();
                this.Update();

            }
        }

        private void FiveDControl_SizeChanged(object sender, EventArgs e)
        {
            var scales = new List<TimeScale>();

            scales.AddRange(schedulerControl1.GanttView.Scales.Where(scale => scale.Enabled));

            // The designer enables only the Year and Month scales, giving 20 * 2 + 35 = 75 pixels
            // of header. At a control height of 500, (500 - 75) / 23 = 18 resources per page in
            // integer division.
            var scaleHeight = 20 * scales.Count() + 35; //20 pix per scale + header bar and margin

            var currentResPerPage = (Size.Height - scaleHeight) / 23; // 23 pix per item

            // A height too small for one row gives zero or less, and the previous page size is
            // kept.
            if (currentResPerPage > 0)
            {
                schedulerControl1.GanttView.ResourcesPerPage = currentResPerPage;
            }

        }

        private void schedulerControl1_Paint(object sender, PaintEventArgs e)
        {
            // With an emptied rectangle this leaves zero height, so the fill covers no visible
            // area.
            TimelineRect.Width = 2;
            if (TimelineRect != Rectangle.Empty)
                e.Graphics.FillRectangle(Brushes.Red, TimelineRect);
        }

        private void schedulerControl1_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            // The header cell holding the selected time places the marker at that time's x,
            // across the whole height of the scheduler.
            var cell = e.ObjectInfo as SelectableIntervalViewInfo;
            if (TimelineMarkerCleared || cell == null || !cell.Interval.Contains(ViewModel.SelectedTime)) return;
            // For example, a header cell at x 100 and 60 pixels wide that spans 30 days, with the
            // selected time 15 days into it, gives 100 + 60 * 15 / 30 = 130.
            var x = cell.Bounds.X + (int)(cell.Bounds.Width * (ViewModel.SelectedTime - cell.Interval.Start).TotalSeconds / cell.Interval.Duration.TotalSeconds);
            TimelineRect = new Rectangle(x, 0, 2, schedulerControl1.Height);
        }

        private void schedulerControl1_VisibleIntervalChanged(object sender, EventArgs e)
        {
            // Header cells move when the visible range changes, so the old marker position is
            // dropped until the cells are drawn again, and the page size is recomputed for the new
            // scales.
            TimelineRect = Rectangle.Empty;
            FiveDControl_SizeChanged(null, null);
        }
        private void schedulerControl1_MouseMove(object sender, MouseEventArgs e)
        {
            HandleTimelineDrag(e);
        }

        private void HandleTimelineDrag(MouseEventArgs e)
        {
            // A move without the left button held ends the drag, which also covers a button
            // released outside the control.
            if (e.Button != MouseButtons.Left) ChangingSelectedTime = false;
            if (ChangingSelectedTime == false) return;
            var pt = new Point(e.X, e.Y);
            var hit = schedulerControl1.ActiveView.ViewInfo.CalcHitInfo(pt, true);
            if (hit.HitTest == SchedulerHitTest.TimeScaleHeader)
            {
                SelectableIntervalViewInfo viewInfo = hit.ViewInfo;

                var interval = viewInfo.Interval;
                // Seconds per pixel, rounded to a whole number. A 31-day cell is 2,678,400
                // seconds; over 60 pixels that is 44,640 seconds per pixel, so a pointer 30 pixels
                // in sets a time 1,339,200 seconds, or 15.5 days, after the cell start.
                var unit = Convert.ToInt32(interval.Duration.TotalSeconds / viewInfo.Bounds.Width);
                var offset = e.X - viewInfo.Bounds.X;
                ViewModel.SelectedTime = interval.Start.AddSeconds(unit * offset);
                this.Text = interval.ToString();
            }
        }

        private void schedulerControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            var pt = new Point(e.X, e.Y);
            var hit = schedulerControl1.ActiveView.ViewInfo.CalcHitInfo(pt, false);

            // Presses on scheduler cells are left to the scheduler's own handling.
            if (hit.HitTest == SchedulerHitTest.Cell) return;

            if (hit.HitTest == SchedulerHitTest.TimeScaleHeader)
            {
                // Starts the drag and handles the press as a first move, so a single click on the
                // header also sets the time.
                ChangingSelectedTime = true;
                schedulerControl1_MouseMove(sender, e);
            }
        }

        private void schedulerControl1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {

            if (e.Menu.Id == SchedulerMenuItemId.DefaultMenu)
            {
                e.Menu.DisableMenuItem(SchedulerMenuItemId.GotoToday);
                e.Menu.DisableMenuItem(SchedulerMenuItemId.GotoNextInterval);
                e.Menu.DisableMenuItem(SchedulerMenuItemId.GotoPreviousInterval);
                e.Menu.EnableMenuItem(SchedulerMenuItemId.GantSetDependency);
                e.Menu.EnableMenuItem(SchedulerMenuItemId.GantClearDependency);
                e.Menu.DisableMenuItem(SchedulerMenuItemId.FitTasksToWorkTime);

                var toRemove = new List<SchedulerMenuItemId>();//can't modify list while iterating, so using this temp list

                // Every top-level entry is dropped except the Set and Clear dependency commands
                // and the Dependency and Lag submenus, which are explicitly enabled.
                foreach (var m in e.Menu.Items)
                {
                    if (m is SchedulerMenuItem) {
                        var mi = m as SchedulerMenuItem;
                        if(mi.Id == SchedulerMenuItemId.GantClearDependency || mi.Id == SchedulerMenuItemId.GantSetDependency)
                        {
                            mi.Enabled = true;
                        }
                        else {
                            toRemove.Add(mi.Id);
                        }
                    }
                    else if (m is SchedulerPopupMenu)
                    {
                        var menu = m as SchedulerPopupMenu;
                        if(menu.Id == SchedulerMenuItemId.Dependency || menu.Id == SchedulerMenuItemId.Lag)
                        {
                            menu.Enabled = true;
                        }
                        else {
                            toRemove.Add(menu.Id);
                        }
                    }
                }

                foreach (var id in toRemove) {
                    e.Menu.RemoveMenuItem(id);
                }
            }


                //disable some commands when user right clicks the 2nd half of the interface ( right side where you can tasks onto a timeline)
            else if (e.Menu.Id == SchedulerMenuItemId.AppointmentMenu)
            {
                e.Menu.RemoveMenuItem(SchedulerMenuItemId.EditSeries);
                e.Menu.RemoveMenuItem(SchedulerMenuItemId.DeleteAppointment);
                e.Menu.RemoveMenuItem(SchedulerMenuItemId.OpenRecurringItem);
                // The status and label submenus are kept only when a license object exists and the
                // sequencing feature is valid.
                if(VdcLicense.License == null || !VdcLicense.License.IsValid(VdcDorvavia.LicenseManagerBaseClass.Features.PlanningControlSequencing)) {
                    e.Menu.RemoveMenuItem(SchedulerMenuItemId.StatusSubMenu);
                    e.Menu.RemoveMenuItem(SchedulerMenuItemId.LabelSubMenu);
                }
            }

        }
        private void schedulerControl1_AllowAppointmentDelete(object sender, AppointmentOperationEventArgs e)
        {
        }
        private void RemoveTaskFromSchedule(Appointment appointment)
        {
            _viewModel.Schedule.Tables["Task"].Rows.Find(appointment.Id).Delete();
            _viewModel.Schedule.Tables["Task"].AcceptChanges();
        }

        /// <summary>
        /// Records the task row under the pointer on any mouse button, so the context menu handlers
        /// that run after a right click know which row was hit; a press on empty space clears both
        /// fields.
        /// </summary>
        private void resourcesTree1_MouseDown(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            TreeListHitInfo hInfo = this.resourcesTree1.CalcHitInfo(pt);
            if (hInfo.Node != null)
            {
                Resource resource = (this.resourcesTree1.GetDataRecordByNode(hInfo.Node) as ResourceTreeData).Resource;
                clickedDataRowObject = this.resourcesTree1.GetDataRecordByNode(hInfo.Node) as ResourceTreeData;
                clickedonTaskRow = ViewModel.Schedule.Task.FindById((long)resource.Id);
            }
            else
            {
                clickedonTaskRow = null;
                clickedDataRowObject = null;
            }
        }

        private ScheduleDataSet.TaskRow clickedonTaskRow;
        private ResourceTreeData clickedDataRowObject;
        private void ToolStripMenuItem_Delete_Click(object sender, EventArgs e)
        {
            ViewModel.BeginUpdate();
            TreeListMultiSelection tl = this.resourcesTree1.Selection;
            // With one node or none selected, the row recorded by the last mouse-down is deleted,
            // whatever the selection holds.
            if (tl.Count <= 1) //right clicked once, will simply delete the node right clicked
            {
                if (clickedonTaskRow != null)
                {
                    ViewModel.Schedule.Task.RemoveTaskRow(clickedonTaskRow);
                }
            }
            else //select multiple nodes, by Ctrl+click or Shift+click
            {
                // All rows are looked up from the selected nodes first and removed afterwards, so
                // every node lookup finishes before any row is removed.
                List<ScheduleDataSet.TaskRow> list = new List<ScheduleDataSet.TaskRow>();
                for (int i = tl.Count - 1; i >= 0; i--)
                {
                    Resource resource = (this.resourcesTree1.GetDataRecordByNode(tl[i]) as ResourceTreeData).Resource;
                    list.Add(ViewModel.Schedule.Task.FindById((long)resource.Id));
                }
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    ViewModel.Schedule.Task.RemoveTaskRow(list[i]);
                }

            }
            ViewModel.EndUpdate();
        }

        private void schedulerControl1_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
            // The built-in form is always suppressed; the custom form opens modally only with a
            // valid sequencing license, and otherwise double-clicks do nothing.
            e.Handled = true;
            //disable the properties form if a valid license is not present.
            if (VdcLicense.License == null || !VdcLicense.License.IsValid(VdcDorvavia.LicenseManagerBaseClass.Features.PlanningControlSequencing)) return;
            var frm = new CustomEditAppointmentForm();
            frm.TargetAppointment = e.Appointment;
            frm.ShowDialog();
        }

        private void contextMenuStrip_ResTree_Opening(object sender, CancelEventArgs e)
        {
            // Without a license object or with the sequencing feature not valid, the task tree's
            // context menu never opens.
            if (VdcLicense.License == null || !VdcLicense.License.IsValid(VdcDorvavia.LicenseManagerBaseClass.Features.PlanningControlSequencing))
                e.Cancel = true;
        }

        /// <summary>
        /// Adds a task under the given parent, with a 30-day activity starting at midnight today;
        /// the caption uses the Id the row holds when created, before it is added to the table.
        /// </summary>
        private void addNewTask(long parentId = 0)
        {
            ViewModel.Schedule.Task.BeginLoadData();
            ScheduleDataSet.TaskRow newtask = ImportHandlerMsProject.ViewModel.Schedule.Task.NewTaskRow();
            newtask.ParentId = parentId;
            newtask.Name = "New task "+newtask.Id.ToString();
            newtask.Cost = 0;
            newtask.TransitionEnum = TransitionHandler.Transition.AddHighlight;
            newtask.Source = "UserDefined";
            newtask.VmGroup = "";
            ImportHandlerMsProject.ViewModel.Schedule.Task.AddTaskRow(newtask);
            ScheduleDataSet.ActivityTimelineRow newActivity = ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.NewActivityTimelineRow();
            newActivity.TaskId = newtask.Id;
            newActivity.TaskRow = newtask;
            newActivity.StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            newActivity.EndDate = newActivity.StartDate.AddDays(30);
            ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.AddActivityTimelineRow(newActivity);
            ViewModel.Schedule.Task.EndLoadData();
        }

        public Boolean HasTask(string taskName)
        {
            // Matches the exact name with case respected, unlike the rename check in the tree.
            if (ImportHandlerMsProject.ViewModel.Schedule.Task.Rows.Cast<ScheduleDataSet.TaskRow>().Where(x => x.Name == taskName).FirstOrDefault() != null)
                return true;
            return false;
        }

        /// <summary>
        /// Finds the first task with this exact name and group, or creates one whose transition is
        /// NA when the parent Id is 0 and Summary otherwise, and returns its Id. With a date given,
        /// the task's first activity, created if absent, is set to run from midnight of that day to
        /// midnight of the next; without a date the activity is left as it is.
        /// </summary>
        public long UpdateTaskInfo(long parentId, string taskName, string groupName = "", DateTime? _dateTime = null)
        {
            var task = ImportHandlerMsProject.ViewModel.Schedule.Task.Rows.Cast<ScheduleDataSet.TaskRow>().Where(x => x.Name == taskName && x.VmGroup == groupName).FirstOrDefault();
            if (task == null)
            {
                task = ImportHandlerMsProject.ViewModel.Schedule.Task.NewTaskRow();
                task.ParentId = parentId;
                task.Name = taskName;
                task.Cost = 0;
                task.TransitionEnum = parentId == 0 ? TransitionHandler.Transition.NA : TransitionHandler.Transition.Summary;
                task.Source = "UserDefined";
                task.VmGroup = groupName;
                ImportHandlerMsProject.ViewModel.Schedule.Task.AddTaskRow(task);
            }
            var activity = ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.Rows.Cast<ScheduleDataSet.ActivityTimelineRow>().Where(x => x.TaskId == task.Id).FirstOrDefault();
            if (_dateTime != null)
            {
                DateTime _dateTimeNoNull = (DateTime)_dateTime;
                bool isNew = (activity == null);
                if (activity == null)
                {
                    activity = ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.NewActivityTimelineRow();
                    activity.TaskId = task.Id;
                    activity.TaskRow = task;
                }
                activity.StartDate = new DateTime(_dateTimeNoNull.Year, _dateTimeNoNull.Month, _dateTimeNoNull.Day, 0, 0, 0);
                activity.EndDate = activity.StartDate.AddDays(1);
                // Only a newly created activity is added to the table; an existing one was edited
                // in place.
                if (isNew) ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.AddActivityTimelineRow(activity);
            }
            return task.Id;
        }

        private void addSiblingTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewModel.BeginUpdate();
            // A sibling shares the clicked row's parent; with no recorded row, or a row whose
            // ParentId is null, the new task gets parent 0.
            if (clickedonTaskRow != null && !clickedonTaskRow.IsParentIdNull())
            {
                addNewTask(clickedonTaskRow.ParentId);
            }
            else
            {
                addNewTask(0);
            }
            ViewModel.EndUpdate();
        }
        private void addSubtaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewModel.BeginUpdate();
            // A subtask takes the clicked row as parent, or parent 0 when no row was recorded.
            if (clickedonTaskRow != null)
            {
                addNewTask(clickedonTaskRow.Id);
            }
            else
            {
                addNewTask(0);
            }
            ViewModel.EndUpdate();
        }

        /// <summary>
        /// Depth first and last child first, each child's own descendants are removed before the
        /// child; children whose resource has no storage row are skipped along with their subtrees.
        /// </summary>
        private void deleteChildren(ResourceTreeData parentData)
        {
            var children = parentData.Children;
            for (var i = children.Count() - 1; i >= 0; i--)
            {
                if (children[i].Resource.GetRow(this.schedulerStorage1) != null)
                {
                    deleteChildren(children[i]);
                    ScheduleDataSet.TaskRow currentTask = ViewModel.Schedule.Task.FindById((long)children[i].Resource.Id);
                    // Guards against removing a row that is no longer in the Task table.
                    if (isExistingTask(currentTask))
                        ViewModel.Schedule.Task.Rows.Remove(currentTask);
                }
            }
        }

        private bool isExistingTask(ScheduleDataSet.TaskRow task)
        {
            // Compares row references, so a null task returns false.
            foreach (ScheduleDataSet.TaskRow row in ViewModel.Schedule.Task.Rows)
            {
                if (row == task) return true;
            }
            return false;
        }

        /// <summary>
        /// Appends every descendant of the parent in pre-order, without the parent itself.
        /// </summary>
        private void selectChildren(TreeListNode parent, ArrayList selectedNodes)
        {
            IEnumerator nodes = parent.Nodes.GetEnumerator();
            while (nodes.MoveNext())
            {
                TreeListNode node = (TreeListNode)nodes.Current;
                selectedNodes.Add(node);
                if (node.HasChildren)
                {
                    selectChildren(node, selectedNodes);
                }
            }
        }

        private void deleteBlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The view model is unbound from the schedule for the whole deletion and bound again
            // afterwards.
            ViewModel.UnbindFromSchedule();
            ViewModel.BeginUpdate();

            if (resourcesTree1.Selection.Count <= 1)
            {
                //Remove all children of right clicked node, and the right clicked node itself.
                if (clickedonTaskRow != null)
                {
                    deleteChildren(clickedDataRowObject);
                    ViewModel.Schedule.Task.Rows.Remove(clickedonTaskRow);
                }
            }
            else
            {
                var tl = resourcesTree1.Selection;
                // Collects every descendant of the selected nodes; they are removed below with
                // the selected nodes, each row once.
                ArrayList selectedNodes = new ArrayList();
                foreach (object o in tl)
                {
                    if (o != null)
                    {
                        selectChildren(o as TreeListNode, selectedNodes);
                    }
                }

                List<DataRow> list = new List<DataRow>();
                foreach (TreeListNode node in tl.Cast<TreeListNode>().Concat(selectedNodes.Cast<TreeListNode>()))
                {
                    Resource resource = (this.resourcesTree1.GetDataRecordByNode(node) as ResourceTreeData).Resource;
                    DataRow row = ((DataRowView)resource.GetRow(this.schedulerStorage1)).Row;
                    // A selected node can also be a descendant of another selected node, so each
                    // row is added to the list once.
                    if (!list.Contains(row)) list.Add(row);
                }
                for (var i = list.Count -1; i >= 0; i--) {
                    ViewModel.Schedule.Task.Rows.Remove(list[i]);
                }

            }
            ViewModel.EndUpdate();
            ViewModel.BindToSchedule();

            // Both change handlers are called once by hand after rebinding, with null arguments,
            // so the view model catches up on the row removals made while it was unbound.
            ViewModel.ActivityTimeline_ActivityTimelineRowChanged(null, null);
            ViewModel.Task_TaskRowChanged(null, null);

        }

        /// <summary>
        /// Raised with no arguments after this control takes over a schedule from the store.
        /// </summary>
        public delegate void ScheduleViewModelChangedEventHandler();
    }
}
