/*
 * Tests the Schedule ribbon tab that VdcFiveDPluginExports adds to the host. The tests cover where
 * the page is inserted, its Manage group and licence-driven enabling, the Scheduler toggle, and
 * the Add task, Create tasks, New timetable and Save commands. Most tests start a host inside
 * Ui.Run, invoke the command handlers on host.Exports directly, and check the schedule dataset
 * together with the tree, scheduler storage and cost graph that display it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using VdcCommon;
using VdcCommon.CanBeInModel;
using VdcHost;
using VdcUi;
using Xunit;

namespace VdcModuleFived.Tests
{
    public class ScheduleTabTests
    {
        /// <summary>
        /// A bare ribbon form with named pages only, so initInterface can be given an arbitrary
        /// page order.
        /// </summary>
        private class RibbonForm : Form, IVdcRibbonForm
        {
            private readonly RibbonControl _ribbon = new RibbonControl();

            public RibbonForm(params string[] pages)
            {
                foreach (var name in pages)
                    _ribbon.Pages.Add(new RibbonPage { Name = name });
            }

            public RibbonControl RibbonControlProperty
            {
                get { return _ribbon; }
            }
        }

        /// <summary>
        /// Expects the Schedule page to contain exactly one group and that group to contain exactly
        /// one item with the caption.
        /// </summary>
        private static BarButtonItem Button(MainForm host, string caption)
        {
            var page = host.RibbonControlProperty.Pages.Single(p => p.Name == "Schedule");
            return (BarButtonItem)page.Groups.Single().ItemLinks.Single(i => i.Caption == caption);
        }

        [Fact]
        public void SchedulePageLandsAfterTheLastOfExploreAndAnalyze()
        {
            Ui.Run(() =>
            {
                Ui.StartHost();
                // Each string is the page order expected after insertion. Schedule follows the
                // later of Explore and Analyze, and goes last when neither page is present.
                foreach (var pages in new[]
                {
                    "ribbonPageHome ribbonPageExplore Schedule ribbonPageView",
                    "ribbonPageAnalyze ribbonPageExplore Schedule ribbonPageView",
                    "ribbonPageExplore ribbonPageAnalyze Schedule ribbonPageView",
                    "ribbonPageHome ribbonPageView Schedule",
                })
                {
                    // Removing "Schedule" leaves a double space, which RemoveEmptyEntries drops,
                    // so the form starts with only the other pages.
                    var form = new RibbonForm(pages.Replace("Schedule", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    new VdcFiveDPluginExports(new FiveDControl(), new DockPanel(), new DockPanel()).initInterface(form, show => { });
                    var names = string.Join(" ", form.RibbonControlProperty.Pages.Select(p => p.Name));
                    Assert.Equal(pages, names);
                }
            });
        }

        [Fact]
        public void ScheduleTabHoldsManageGroupWithEditingButtonsDisabledByLicence()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                var group = host.RibbonControlProperty.Pages.Single(p => p.Name == "Schedule").Groups.Single();
                Assert.Equal("Manage", group.Text);
                Assert.Equal(new[] { "Add task", "Import", "Create tasks", "Scheduler" }, group.ItemLinks.Select(i => i.Caption));
                Assert.All(group.ItemLinks, i => Assert.NotNull(i.Glyph));
                // Add task, Import and Create tasks start disabled by the licence. Only Scheduler
                // is enabled.
                Assert.Equal(new[] { false, false, false, true }, group.ItemLinks.Select(i => i.Enabled));

                // A change of the loaded project applies the licence again.
                group.ItemLinks[0].Enabled = true;
                // Setting the flag re-runs the licence check, which turns the button enabled just
                // above off again.
                VdcProject.Instance.isVmpzLoaded.Value = true;
                Assert.False(group.ItemLinks[0].Enabled);
            });
        }

        [Fact]
        public void SchedulerButtonTogglesThePanels()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                var scheduler = Button(host, "Scheduler");
                Assert.True(scheduler.Down);

                scheduler.PerformClick();
                Assert.False(scheduler.Down);
                Assert.False(host.SchedulerPanel.Visible);
                Assert.False(host.CostGraphPanel.Visible);

                scheduler.PerformClick();
                Assert.True(scheduler.Down);
                Assert.True(host.SchedulerPanel.Visible);
                Assert.True(host.CostGraphPanel.Visible);

                // Setting the button state makes it Down but leaves both panels hidden, unlike a
                // click.
                host.Exports.setScheduleButtonUpDownState(true);
                Assert.True(scheduler.Down);
                Assert.False(host.SchedulerPanel.Visible);
                Assert.False(host.CostGraphPanel.Visible);
            });
        }

        [Fact]
        public void AddTaskAddsThirtyDayTaskShownInTreeBarsAndGraph()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                host.Exports.barButtonAddTaskFiveD_ItemClick(null, EventArgs.Empty);

                var task = host.FiveDControl.ViewModel.Schedule.Task.Single();
                // The first task gets Id 0 and is therefore named "New task 1".
                Assert.Equal("New task " + (task.Id + 1), task.Name);
                // A task added by hand has parent -1, whereas top-level imported tasks have 0.
                Assert.Equal(-1, task.ParentId);
                Assert.Equal(0, task.Cost);
                Assert.Equal("AddHighlight", task.Transition);
                Assert.Equal("UserDefined", task.Source);
                var activity = task.GetActivityTimelineRows().Single();
                Assert.Equal(DateTime.Today, activity.StartDate);
                Assert.Equal(DateTime.Today.AddDays(30), activity.EndDate);

                var tree = Ui.Find<DevExpress.XtraScheduler.UI.ResourcesTree>(host.FiveDControl);
                // Cell 1 of the tree row holds the name. The scheduler resource and the
                // appointment are both keyed by the task Id.
                Assert.Equal(task.Name, tree.Rows[0].Cells[1].Value);
                var storage = (DevExpress.XtraScheduler.SchedulerStorage)Ui.Field(host.FiveDControl, "schedulerStorage1");
                Assert.Equal(task.Id, storage.Resources.Items.Single().Id);
                Assert.Equal(task.Id, storage.Appointments.Items.Single().ResourceId);
                Assert.Equal(2, host.CostsGraph.zedGraphControlMain.GraphPane.CurveList[0].Points.Count);
            });
        }

        [Fact]
        public void CreateTasksAddsOneTaskPerUnusedGroupName()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                // Walls appears twice, and the one task is renamed Roof, so only one group name is
                // left unused.
                foreach (var name in new[] { "Walls", "Roof", "Walls" })
                    VdcProject.Instance.Store.Add(new VdcVmGroup { Name = name });
                host.Exports.barButtonAddTaskFiveD_ItemClick(null, EventArgs.Empty);
                host.FiveDControl.ViewModel.Schedule.Task[0].Name = "Roof";

                using (var answers = Ui.Answer("OK"))
                {
                    host.Exports.barButtonCreateTasksSchduleFiveD_ItemClick(null, EventArgs.Empty);
                    Assert.Equal(new[] { "Create Tasks from groups" }, answers.Texts);
                }
                var walls = host.FiveDControl.ViewModel.Schedule.Task.Single(t => t.Name == "Walls");
                // One Walls task is added beside the Roof task. The duplicate group name does not
                // produce a second task.
                Assert.Equal(2, host.FiveDControl.ViewModel.Schedule.Task.Count());
                Assert.Equal("Walls", walls.VmGroup);
                Assert.Equal("vm", walls.Source);
                var activity = walls.GetActivityTimelineRows().Single();
                Assert.Equal(TimeSpan.FromDays(30), activity.EndDate - activity.StartDate);

                using (Ui.Answer("OK"))
                    host.Exports.barButtonCreateTasksSchduleFiveD_ItemClick(null, EventArgs.Empty);
                // A second run finds no unused group names and adds nothing.
                Assert.Equal(2, host.FiveDControl.ViewModel.Schedule.Task.Count());
            });
        }

        [Fact]
        public void NewTimetableAddsTabWithEmptyScheduleNamedAfterIt()
        {
            Ui.Run(() =>
            {
                var host = GanttViewTests.StartWithSchedule();
                // The first new timetable opens in its own tab named Timetable_1 and holds an
                // empty schedule of the same name.
                host.Exports.barButtonNewSchduleFiveD_ItemClick(null, EventArgs.Empty);

                var panel = host.ParentPanel.Controls.OfType<DockPanel>().Single(p => p != host.SchedulerPanel);
                Assert.Equal("Timetable_1", panel.Text);
                Assert.True(host.ParentPanel.Tabbed);
                var control = panel.Controls.OfType<FiveDControl>().Single();
                Assert.Equal("Timetable_1", control.ViewModel.Schedule.DataSetName);
                Assert.Empty(control.ViewModel.Schedule.Task);
                // The first timetable keeps its schedule.
                Assert.Equal(4, host.FiveDControl.ViewModel.Schedule.Task.Count());
                Assert.Equal(4, Ui.Find<DevExpress.XtraScheduler.UI.ResourcesTree>(host.FiveDControl).Rows.Count);
                // After a dataset is created elsewhere under the name Timetable_0, the next
                // command still produces a tab named Timetable_2.
                new FiveDViewModel().NewScheduleDataSet("Timetable_0");

                host.Exports.barButtonNewSchduleFiveD_ItemClick(null, EventArgs.Empty);
                Assert.Contains(host.ParentPanel.Controls.OfType<DockPanel>(), p => p.Text == "Timetable_2");
            });
        }

        [Fact]
        public void SaveScheduleWritesTheScheduleAsXml()
        {
            // The file is written during Ui.Run but read and deleted after it, so the assertions
            // check only what reached the disk.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                host.Exports.barButtonAddTaskFiveD_ItemClick(null, EventArgs.Empty);
                using (Ui.Answer("Save", file))
                    host.Exports.barButtonSaveTasksSchduleFiveD_ItemClick(null, EventArgs.Empty);
            });
            var saved = new ScheduleDataSet();
            saved.ReadXml(file);
            File.Delete(file);
            Assert.Equal("New task 1", saved.Task.Single().Name);
            Assert.Single(saved.ActivityTimeline);
        }
    }
}
