/*
 * Adds a "Schedule" ribbon page to a host ribbon form and wires its buttons to schedule actions.
 * These are adding a task, running the project import, creating tasks from model groups, and
 * showing or hiding the schedule panel through a host callback. The constructor keeps the
 * scheduler control and two dock panels and subscribes to project-load and license-change events.
 * Those events, and the end of initInterface, all call setEditMode, which enables or disables
 * three buttons by the KakeSchedule license feature. The buttons stay null until initInterface
 * builds them.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using VdcInterfaces;
using VdcCommon;
using VdcUi;
using VdcModuleFived.Properties;
using DevExpress.XtraBars.Ribbon;
using VdcDorvavia;
using ProgressInfo;

#endregion

namespace VdcModuleFived
{
    /// <summary>
    /// This class exports the plugin functionality to the vdc application.
    /// </summary>
    public class VdcFiveDPluginExports : IExportsFiveD
    {
        /// <summary>
        /// The control whose view model creates tasks and whose data is saved to XML.
        /// </summary>
        private FiveDControl _fiveDControl;
        /// <summary>
        /// Its parent panel receives new timetable tabs, and setScheduleButtonUpDownState hides it.
        /// </summary>
        private DockPanel _dockPanelScheduler;
        private DockPanel _dockPanelCostGraph;
        public VdcFiveDPluginExports(FiveDControl fiveDControl, DockPanel dockPanelScheduler, DockPanel dockPanelCostGraph)
        {
            _fiveDControl = fiveDControl;
            _dockPanelScheduler = dockPanelScheduler;
            _dockPanelCostGraph = dockPanelCostGraph;

            // Subscriptions happen only if these singletons already exist when the object is
            // constructed; this class attaches them nowhere else.
            if (VdcProject.Instance != null)
            {
                VdcProject.Instance.isVmpzLoaded.PropertyChanged += new PropertyChangedEventHandler(isVmpzLoaded_PropertyChanged);
            }

            if (VdcLicense.License != null)
            {
                VdcLicense.License.OnKakeStateUpdated += new EventHandler(License_OnKakeStateUpdated);
            }

        }

        /// <summary>
        /// Both event handlers ignore their arguments and just recompute which buttons are enabled.
        /// </summary>
        void License_OnKakeStateUpdated(object sender, EventArgs e)
        {
            setEditMode();
        }
        void isVmpzLoaded_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            setEditMode();
        }

        /// <summary>
        /// Editing is disabled only when a license object exists and reports the feature as
        /// invalid; with no license object the buttons stay enabled. The null checks allow calls
        /// before initInterface has created the buttons, and the scheduler toggle is never changed
        /// here.
        /// </summary>
        void setEditMode()
        {
            bool bDisableEditing = false;

            if (VdcLicense.License != null)
            {
                bDisableEditing =
                    !VdcLicense.License.IsValid(LicenseManagerBaseClass.Features.KakeSchedule);
            }

            if (bDisableEditing)
            {
                if (barButtonAddTaskFiveD != null)
                    barButtonAddTaskFiveD.Enabled = false;

                if (barButtonImportSchduleFiveD != null)
                {
                    barButtonImportSchduleFiveD.Enabled = false;
                }

                if (barButtonCreateTasksSchduleFiveD != null)
                    barButtonCreateTasksSchduleFiveD.Enabled = false;
            }
            else
            {
                if (barButtonAddTaskFiveD != null)
                    barButtonAddTaskFiveD.Enabled = true;

                if (barButtonImportSchduleFiveD != null)
                {
                    barButtonImportSchduleFiveD.Enabled = true;
                }

                if (barButtonCreateTasksSchduleFiveD != null)
                    barButtonCreateTasksSchduleFiveD.Enabled = true;
            }
        }
        /// <summary>
        /// The scheduler panel must sit inside a DockPanel; otherwise dockPanelParent is null and
        /// the next line throws. The name uses the control count before the new panel is added, so
        /// a parent with 2 controls gives "Timetable_2", and that name also names the new schedule
        /// dataset.
        /// </summary>
        public void barButtonNewSchduleFiveD_ItemClick(object sender, EventArgs e)
        {

            DockPanel dockPanelParent = _dockPanelScheduler.Parent as DockPanel;

            var panelName = "Timetable_" + dockPanelParent.Controls.Count.ToString();
            var dockPanel = dockPanelParent.AddPanel() as DockPanel;
            dockPanel.Text = panelName;

            FiveDControl fivedControl = new FiveDControl();
            fivedControl.Dock = DockStyle.Fill;

            fivedControl.ViewModel.NewScheduleDataSet(panelName);

            dockPanel.Controls.Add(fivedControl);

            // Set after adding so the sibling panels are shown as tabs.
            dockPanelParent.Tabbed = true;
        }

        public void barButtonImportSchduleFiveD_ItemClick(object sender, EventArgs e)
        {
            // Runs the project's import with a progress callback that ignores all progress,
            // passing null and an empty string for the remaining arguments.
            VdcProject.Instance.AskAndImport(new ProgressCallbackIgnoreEverything(),null,"");

        }

        /// <summary>
        /// Works on the schedule reached through ImportHandlerMsProject.ViewModel, not on
        /// _fiveDControl. The name reads Id before the row is added, so a new row with Id 4 becomes
        /// "New task 5".
        /// </summary>
        public void barButtonAddTaskFiveD_ItemClick(object sender, EventArgs e)
        {
            var task = ImportHandlerMsProject.ViewModel.Schedule.Task.NewTaskRow();
            task.ParentId = -1;
            task.Name = "New task " + (task.Id + 1).ToString();
            task.Cost = 0;
            task.TransitionEnum = TransitionHandler.Transition.AddHighlight;
            task.Source = "UserDefined";
            task.VmGroup = "";
            ImportHandlerMsProject.ViewModel.Schedule.Task.AddTaskRow(task);
            var row = ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.NewActivityTimelineRow();
            row.TaskId = task.Id;
            row.TaskRow = task;
            // Start is today at midnight, since only year, month and day are copied, and the end
            // is 30 days later.
            row.StartDate = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
            row.EndDate = row.StartDate.AddDays(30);
            ImportHandlerMsProject.ViewModel.Schedule.ActivityTimeline.AddActivityTimelineRow(row);
        }


        public void barButtonSaveTasksSchduleFiveD_ItemClick(object sender, EventArgs e)
        {
            // Nothing is written when the dialog is cancelled; DefaultExt appends .xml when the
            // user types a name without an extension.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Xml Files (*.xml)|*.xml";
                dlg.DefaultExt = "xml";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _fiveDControl.ExportToXml(dlg.FileName);
                }
            }

        }

        public void barButtonCreateTasksSchduleFiveD_ItemClick(object sender, EventArgs e)
        {

            _fiveDControl.ViewModel.ImportFromModelGroups();

        }

        public void barButtonEditMappingsSchduleFiveD_ItemClick(object sender, EventArgs e)
        {
        }

        private void barButtonSaveSchduleFiveD_ItemClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The scheduler toggle button, built in initInterface; setScheduleButtonUpDownState needs
        /// it to exist.
        /// </summary>
        BarButtonItem _barButtonSchedulerSchduleFiveD;
        private BarButtonItem barButtonAddTaskFiveD;
        private BarButtonItem barButtonImportSchduleFiveD;
        private BarButtonItem barButtonCreateTasksSchduleFiveD;
        /// <summary>
        /// Host callback stored by initInterface; without it the scheduler toggle does nothing.
        /// </summary>
        delegateHideShowSchedulePanel _eveHideShowSchedulePanel;


        /// <summary>
        /// The check-style button has already flipped its Down state when this runs, so Down tells
        /// the host to show (true) or hide (false) the schedule panel. Exceptions are shown in a
        /// message box instead of propagating to the ribbon.
        /// </summary>
        private void barButtonSchedulerSchduleFiveD_ItemClick(object sender, EventArgs e)
        {
            try
            {


                if (_eveHideShowSchedulePanel != null)
                {
                    if (_barButtonSchedulerSchduleFiveD.Down)
                    {
                        _eveHideShowSchedulePanel(true);
                    }
                    else { _eveHideShowSchedulePanel(false); }
                }

            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        public string getAboutTextForPlugin()
        {
            return "FiveD plugin.";
        }

        /// <summary>
        /// The callback is stored even when the host is not a ribbon form, and setEditMode runs in
        /// both cases. When the buttons were just built, it applies the current license state to
        /// them at once.
        /// </summary>
        public void initInterface(Control hostForm, delegateHideShowSchedulePanel eveHideShowSchedulePanel)
        {
            _eveHideShowSchedulePanel = eveHideShowSchedulePanel;
            if (hostForm is IVdcRibbonForm)
            {
                var rf = hostForm as IVdcRibbonForm;

                if (rf != null)
                {
                    var rpSchedule = new RibbonPage();
                    var rpg = new RibbonPageGroup();

                    barButtonAddTaskFiveD = new BarButtonItem();
                    barButtonAddTaskFiveD.Caption = VdcLocalization.Resources.Add_Task;
                    barButtonAddTaskFiveD.Glyph = global::VdcModuleFived.Properties.Resources.scheduleNew;
                    barButtonAddTaskFiveD.Id = 265;
                    barButtonAddTaskFiveD.LargeGlyph = global::VdcModuleFived.Properties.Resources.scheduleNew;
                    barButtonAddTaskFiveD.Name = "barButtonAddTask_xxx";
                    barButtonAddTaskFiveD.ItemClick += new ItemClickEventHandler(this.barButtonAddTaskFiveD_ItemClick);
                    // Each button is registered in the ribbon's Items collection and linked into
                    // the group; both are needed for it to show and respond.
                    rf.RibbonControlProperty.Items.Add(barButtonAddTaskFiveD);
                    rpg.ItemLinks.Add(barButtonAddTaskFiveD);


                    barButtonImportSchduleFiveD = new BarButtonItem();
                    barButtonImportSchduleFiveD.Caption = VdcLocalization.Resources.Import;
                    barButtonImportSchduleFiveD.Glyph = global::VdcModuleFived.Properties.Resources.scheduleImport;
                    barButtonImportSchduleFiveD.Id = 265;
                    barButtonImportSchduleFiveD.LargeGlyph = global::VdcModuleFived.Properties.Resources.scheduleImport;
                    barButtonImportSchduleFiveD.Name = "barButtonImportSchedule_xxx";
                    barButtonImportSchduleFiveD.ItemClick += new ItemClickEventHandler(this.barButtonImportSchduleFiveD_ItemClick);
                    rf.RibbonControlProperty.Items.Add(barButtonImportSchduleFiveD);
                    rpg.ItemLinks.Add(barButtonImportSchduleFiveD);


                    barButtonCreateTasksSchduleFiveD = new BarButtonItem();
                    barButtonCreateTasksSchduleFiveD.Caption = VdcLocalization.Resources.Create_tasks;
                    barButtonCreateTasksSchduleFiveD.Glyph = global::VdcModuleFived.Properties.Resources.createTasks;
                    barButtonCreateTasksSchduleFiveD.Id = 265;
                    barButtonCreateTasksSchduleFiveD.LargeGlyph = global::VdcModuleFived.Properties.Resources.createTasks;
                    barButtonCreateTasksSchduleFiveD.Name = "barButtonCreateTasksSchedule_xxx";
                    barButtonCreateTasksSchduleFiveD.ItemClick += new ItemClickEventHandler(this.barButtonCreateTasksSchduleFiveD_ItemClick);
                    rf.RibbonControlProperty.Items.Add(barButtonCreateTasksSchduleFiveD);
                    rpg.ItemLinks.Add(barButtonCreateTasksSchduleFiveD);

                    _barButtonSchedulerSchduleFiveD = new BarButtonItem();
                    _barButtonSchedulerSchduleFiveD.Caption = VdcLocalization.Resources.Scheduler;
                    _barButtonSchedulerSchduleFiveD.Glyph = global::VdcModuleFived.Properties.Resources.scheduler;
                    _barButtonSchedulerSchduleFiveD.Id = 265;
                    _barButtonSchedulerSchduleFiveD.LargeGlyph = global::VdcModuleFived.Properties.Resources.scheduler;
                    _barButtonSchedulerSchduleFiveD.Name = "barButtonSchedulerSchedule_xxx";
                    _barButtonSchedulerSchduleFiveD.ButtonStyle = BarButtonStyle.Check;
                    // Starts pressed, matching a schedule panel that is shown initially.
                    _barButtonSchedulerSchduleFiveD.Down = true;
                    _barButtonSchedulerSchduleFiveD.ItemClick += new ItemClickEventHandler(this.barButtonSchedulerSchduleFiveD_ItemClick);
                    rf.RibbonControlProperty.Items.Add(_barButtonSchedulerSchduleFiveD);
                    rpg.ItemLinks.Add(_barButtonSchedulerSchduleFiveD);

                    rpg.Name = "ribbon_schedule_manage_xxx";
                    rpg.ShowCaptionButton = false;
                    rpg.Text = VdcLocalization.Resources.Manage;

                    rpSchedule.Groups.Add(rpg);
                    rpSchedule.Name = "Schedule";
                    rpSchedule.Text = VdcLocalization.Resources.Schedule;
                    // The scan keeps the last page, in iteration order, named "ribbonPageExplore"
                    // or "ribbonPageAnalyze" and inserts right after it. For example, Explore at
                    // index 1 and Analyze at 3 give index 4. With neither page present, the
                    // Schedule page is appended at the end.
                    int schedulePosition = -1;
                    foreach (RibbonPage rp in rf.RibbonControlProperty.Pages)
                    {
                        if (rp.Name == "ribbonPageExplore")
                        {
                            schedulePosition = rp.PageIndex + 1;
                        }
                        else if (rp.Name == "ribbonPageAnalyze")
                        {
                            schedulePosition = rp.PageIndex + 1;
                        }

                    }
                    if (schedulePosition != -1)
                    {
                        rf.RibbonControlProperty.Pages.Insert(schedulePosition, rpSchedule);

                    }
                    else
                    {
                        rf.RibbonControlProperty.Pages.Add(rpSchedule);
                    }
                }
            }

            setEditMode();
        }

        /// <summary>
        /// Hides both the cost graph and scheduler panels whatever bDown is; only the toggle's
        /// pressed state follows bDown. It throws if initInterface has not yet created the toggle.
        /// </summary>
        public void setScheduleButtonUpDownState(bool bDown)
        {
            _barButtonSchedulerSchduleFiveD.Down = bDown;
            _dockPanelCostGraph.Hide();
            _dockPanelScheduler.Hide();
        }
    }
}
