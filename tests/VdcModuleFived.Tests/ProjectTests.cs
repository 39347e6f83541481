/*
 * Tests project-level behaviour of the 5D module: saving, opening and clearing a project, the
 * update-column form, and the default values of a new Gantt activity. SaveProject builds a host
 * with model groups and an imported schedule, sets some transitions to older names, and saves
 * through the ribbon. The tests then read the XML directly or reopen it in a fresh host. Click
 * drives ribbon commands by caption and scripts the file dialog each command shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using VdcCommon;
using VdcCommon.CanBeInModel;
using VdcHost;
using Xunit;

namespace VdcModuleFived.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Searches the items of all groups on all ribbon pages. Single throws unless exactly one
        /// item has the caption.
        /// </summary>
        private static void Click(MainForm host, string caption, string button = null, string file = null)
        {
            var item = host.RibbonControlProperty.Pages.SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks).Single(i => i.Caption == caption);
            // Disposing a null resource is allowed in a using statement, so commands without a
            // dialog get no scripted answer.
            using (button == null ? null : Ui.Answer(button, file))
                item.PerformClick();
        }

        /// <summary>
        /// A saved project: three model groups and the test schedule, some tasks with old
        /// transition names.
        /// </summary>
        private static string SaveProject()
        {
            var file = TestFiles.NewPath(".xml");
            // SaveProject starts a host itself, so callers must already be inside Ui.Run, as both
            // of its callers are.
            var host = Ui.StartHost();
            foreach (var name in new[] { "Foundation", "Walls", "Roof" })
                VdcProject.Instance.Store.Add(new VdcVmGroup { Name = name });
            using (Ui.Answer("Yes"))
                new ImportFactoryMsProject().Import(TestFiles.MsProject(true, ImportTests.Tasks), "", null);
            var tasks = host.FiveDControl.ViewModel.Schedule.Task;
            // These are older transition names. The save is expected to write them under their
            // current names.
            tasks.FindById(11).Transition = "BeginOn";
            tasks.FindById(12).Transition = "DuringOff";
            tasks.FindById(13).Transition = "BeginOnDuringHighlight";
            Click(host, "Save project", "Save", file);
            return file;
        }

        [Fact]
        public void SavedProjectHoldsTheScheduleWithNewTransitionNames()
        {
            string file = null;
            Ui.Run(() => file = SaveProject());
            var doc = new XmlDocument();
            doc.Load(file);
            // Finds the stored object whose Type begins with the FiveDViewModel type name and
            // takes its ScheduleXml text, which holds a whole ScheduleDataSet.
            var scheduleXml = doc.SelectSingleNode("/VdcProject/Object[starts-with(@Type, 'VdcModuleFived.FiveDViewModel,')]/FiveDViewModel/ScheduleXml").InnerText;
            var schedule = new ScheduleDataSet();
            schedule.ReadXml(new StringReader(scheduleXml));
            // Shell keeps AddHighlight from the import. BeginOn is saved as Add, DuringOff as
            // Remove temporary, and BeginOnDuringHighlight as Add highlight.
            Assert.Equal(new[] { "AddHighlight", "Add", "Remove temporary", "Add highlight" }, schedule.Task.Select(t => t.Transition));
            Assert.Equal(4, schedule.ActivityTimeline.Count());
            Assert.Equal("Cost", schedule.CostFields.Single().Name);
            // A fresh view model's ScheduleXml equals the XML of an empty dataset.
            Assert.Equal(new ScheduleDataSet().GetXml(), new FiveDViewModel().ScheduleXml);
        }

        [Fact]
        public void OpenedProjectsScheduleIsTakenOverByTheView()
        {
            Ui.Run(() =>
            {
                var file = SaveProject();
                var host = Ui.StartHost();
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                var addTask = host.RibbonControlProperty.Pages.Single(p => p.Name == "Schedule").Groups[0].ItemLinks[0];
                // Both are enabled by hand so the assertions after opening show that opening the
                // project disables them again.
                addTask.Enabled = tree.Enabled = true;
                Click(host, "Open project", "Open", file);

                var viewModel = host.FiveDControl.ViewModel;
                Assert.Same(viewModel, VdcProject.Instance.Store.OfType<FiveDViewModel>().Single());
                Assert.Equal(new[] { "Shell", "Foundation", "Walls", "Roof" }, viewModel.Schedule.Task.Select(t => t.Name));
                Assert.Equal(4, tree.Rows.Count);
                var storage = (SchedulerStorage)Ui.Field(host.FiveDControl, "schedulerStorage1");
                Assert.Equal(4, storage.Appointments.Items.Count);
                var costs = host.CostsGraph.zedGraphControlMain.GraphPane.CurveList["Cost"];
                // The last point of the Cost curve is the total of all costs: 1000 + 2500.5 + 125
                // + 0 = 3625.5.
                Assert.Equal(3625.5, costs.Points[costs.Points.Count - 1].Y);
                Assert.False(addTask.Enabled);
                Assert.False(tree.Enabled);

                // 10 March 2027 lies inside Roof's span of 2027-03-01 to 2029-04-21, and Roof
                // carries the Add highlight transition, so its model group becomes visible and
                // highlighted.
                viewModel.SelectedTime = new DateTime(2027, 3, 10);
                var roof = VdcProject.Instance.Store.OfType<VdcVmGroup>().Single(g => g.Name == "Roof");
                Assert.True(roof.IsVisible && roof.IsHighlighted);

                new ImportFactoryExcelSixD().Import(TestFiles.Xlsx(FiveDConstants.ExcelSixDImportSheetName,
                    new object[] { "Unique ID", "ID", "Name", "Material" }, new object[] { 13, 4, "Roof", 8 }), "", null);
                Assert.Equal(new[] { "Cost", "Material" }, tree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Where(c => c.Visible && c.FieldName.Contains("Cost")).Select(c => c.Caption));
                host.Exports.barButtonAddTaskFiveD_ItemClick(null, EventArgs.Empty);
                Assert.Equal(5, tree.Rows.Count);
                // The Selected date curve is left out so that only the cost curve's points are
                // counted.
                Assert.Equal(8, host.CostsGraph.zedGraphControlMain.GraphPane.CurveList.Single(c => c.Label.Text != "Selected date").Points.Count);
            });
        }

        [Fact]
        public void NewProjectClearsTheSchedule()
        {
            Ui.Run(() =>
            {
                // This host starts with a four-task schedule. New project must empty it while
                // keeping the same view model as the one stored in the project.
                var host = GanttViewTests.StartWithSchedule();
                Click(host, "New project");
                Assert.Empty(host.FiveDControl.ViewModel.Schedule.Task);
                Assert.Same(host.FiveDControl.ViewModel, VdcProject.Instance.Store.OfType<FiveDViewModel>().Single());
                Assert.Equal(0, Ui.Find<ResourcesTree>(host.FiveDControl).Rows.Count);
                Assert.Equal(0, host.CostsGraph.zedGraphControlMain.GraphPane.CurveList.Single(c => c.Label.Text != "Selected date").Points.Count);
            });
        }

        [Fact]
        public void SelectUpdateFormListsScheduleEventColumns()
        {
            Ui.Run(() =>
            {
                var events = new ScheduleDataSet().ScheduleEvent;
                using (var form = new SelectUpdateForm(events))
                {
                    // ScheduleEvent offers a single listed column. The item's value is the
                    // DataColumn itself, and its text is the column name.
                    var item = (DevExpress.XtraEditors.Controls.CheckedListBoxItem)((CheckedListBox)form.checkedListBoxControlColumns).Items.Cast<object>().Single();
                    Assert.Same(events.Columns["Id"], item.Value);
                    Assert.Equal("Id", item.ToString());
                    using (Ui.Answer("Cancel"))
                        Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                }
            });
        }

        [Fact]
        public void NewActivityHasNoCostsAndAddsHighlighted()
        {
            // No host is started, so this test runs without Ui.Run.
            var activity = (FiveDActivity)new FiveDGanttModel().NewActivity();
            Assert.Equal(0, activity.Costs);
            Assert.Equal(TransitionHandler.Transition.AddHighlight, activity.Transition);
        }
    }
}
