/*
 * Tests how schedule files are imported through the 5D module: a generated Microsoft Project XML
 * file and an Excel sheet of extra cost columns. Each UI test runs inside Ui.Run, starts a host,
 * imports (via the Import button with a scripted file dialog, or by calling an importer directly)
 * and then reads the resulting ScheduleDataSet from the host's FiveDControl view model. Tasks is
 * the shared project fixture; the Excel tests import it first so their sheet rows have tasks to
 * match against. The tests check the task fields, parent links, cost columns, the prompts asked
 * and the refusal of incompatible files.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList.Columns;
using Xunit;

namespace VdcModuleFived.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Each entry holds Uid|outline number|name|start|finish|cost|group, as fed to
        /// TestFiles.MsProject. The cost field is 100 times the cost expected after import; for
        /// example, 100000 becomes 1000. Roof ends in 2029 so the schedule spans 841 days.
        /// </summary>
        internal static readonly string[] Tasks =
        {
            "10|1|Shell|2027-01-01T08:00:00|2027-03-01T17:00:00|100000|Walls",
            "11|1.1|Foundation|2027-01-01T08:00:00|2027-02-01T17:00:00|250050|Foundation",
            "12|1.2|Walls|2027-02-01T08:00:00|2027-03-01T17:00:00|12500|Walls",
            "13|2|Roof|2027-03-01T08:00:00|2029-04-21T17:00:00|0|Roof",
        };

        [Fact]
        public void ImportButtonReadsMsProjectXml()
        {
            // With false, the import asks no group question and the test expects VmGroup to stay
            // null on every task.
            var file = TestFiles.MsProject(false, Tasks);
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                // The scripted answer supplies the file to the Open dialog that the Import button
                // shows.
                using (Ui.Answer("Open", file))
                    host.Exports.barButtonImportSchduleFiveD_ItemClick(null, EventArgs.Empty);

                var schedule = host.FiveDControl.ViewModel.Schedule;
                Assert.Equal(new[] { "Shell", "Foundation", "Walls", "Roof" }, schedule.Task.Select(t => t.Name));
                Assert.Equal(new long[] { 10, 11, 12, 13 }, schedule.Task.Select(t => t.Id));
                // Outline 1.1 and 1.2 link to the task whose outline is 1 (Uid 10). Top-level
                // outlines 1 and 2 get parent 0.
                Assert.Equal(new long[] { 0, 10, 10, 0 }, schedule.Task.Select(t => t.ParentId));
                // Imported cost is the file value divided by 100: 250050 becomes 2500.5 and 12500
                // becomes 125.
                Assert.Equal(new[] { 1000, 2500.5, 125, 0 }, schedule.Task.Select(t => t.Cost));
                Assert.All(schedule.Task, t => Assert.Equal("5dMsProject", t.Source));
                Assert.All(schedule.Task, t => Assert.Equal(TransitionHandler.Transition.AddHighlight, t.TransitionEnum));
                Assert.All(schedule.Task, t => Assert.True(t.IsVmGroupNull()));
                var roof = schedule.Task.FindById(13).GetActivityTimelineRows().Single();
                Assert.Equal(new DateTime(2027, 3, 1, 8, 0, 0), roof.StartDate);
                Assert.Equal(new DateTime(2029, 4, 21, 17, 0, 0), roof.EndDate);

                // The view goes to the schedule with 10% of its 841 whole days before and after.
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                var visible = scheduler.ActiveView.ViewInfo.VisibleIntervals;
                // From 2027-01-01 to 2029-04-21 is 365 + 366 + 110 = 841 days, so the margin is
                // 84.1 days on each side of the task dates.
                Assert.Equal(new DateTime(2027, 1, 1, 8, 0, 0).AddDays(-84.1), visible.Start);
                Assert.True(visible.End >= roof.EndDate.AddDays(84.1));
            });
        }

        [Fact]
        public void ParentComesFromOutlineNumberAndMissingDatesFromNow()
        {
            // All rows have empty start and finish. Row 4 has outline 5.1, which has no matching
            // parent outline 5.
            var file = TestFiles.MsProject(false, "1|1|A|||100|", "2|1.1|B|||100|", "3|1.1.1|C|||100|", "4|5.1|D|||100|");
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                var before = DateTime.Now;
                new ImportFactoryMsProject().Import(file, "", null);

                var schedule = host.FiveDControl.ViewModel.Schedule;
                // 1.1.1 links to Uid 2 (outline 1.1), and the orphan 5.1 falls back to 0 like a
                // top-level task.
                Assert.Equal(new long[] { 0, 1, 2, 0 }, schedule.Task.Select(t => t.ParentId));
                var activity = schedule.ActivityTimeline.First();
                // A missing start becomes the current time, so the start lies between the
                // timestamps taken before and after the import. The end lies one day later.
                Assert.InRange(activity.StartDate, before, DateTime.Now);
                Assert.InRange(activity.EndDate, before.AddDays(1), DateTime.Now.AddDays(1));
            });
        }

        [Fact]
        public void ImportingAgainUpdatesTasksByUid()
        {
            var first = TestFiles.MsProject(false, Tasks);
            // "|Walls|2027" matches only the name field of Uid 12. Shell's group "Walls" sits at
            // the end of its row, so it is left unchanged.
            var second = TestFiles.MsProject(false, Tasks.Select(t => t.Replace("|Walls|2027", "|Masonry|2027")).ToArray());
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                new ImportFactoryMsProject().Import(first, "", null);
                new ImportFactoryMsProject().Import(second, "", null);

                var schedule = host.FiveDControl.ViewModel.Schedule;
                Assert.Equal(new[] { "Shell", "Foundation", "Masonry", "Roof" }, schedule.Task.Select(t => t.Name));
                // The second import renames Uid 12 in place and leaves four timeline rows, so
                // re-importing creates no duplicate tasks or activities.
                Assert.Equal(4, schedule.ActivityTimeline.Count());
            });
        }

        [Fact]
        public void VdcGroupIsAskedOnceAndFilledOnlyOnYes()
        {
            var file = TestFiles.MsProject(true, Tasks);
            foreach (var answer in new[] { "Yes", "No" })
            {
                Ui.Run(() =>
                {
                    var host = Ui.StartHost();
                    // Ui.Answer scripts a single reply. Count then shows how many prompts the
                    // import raised, which must be exactly one for all four tasks.
                    using (var answers = Ui.Answer(answer))
                    {
                        new ImportFactoryMsProject().Import(file, "", null);
                        Assert.Equal(1, answers.Count);
                    }
                    var groups = host.FiveDControl.ViewModel.Schedule.Task.Select(t => t.VmGroup).ToArray();
                    // On Yes each task takes the last field of its row as its group. On No all
                    // four groups stay null.
                    Assert.Equal(answer == "Yes" ? new[] { "Walls", "Foundation", "Walls", "Roof" } : new string[4], groups);
                });
            }
        }

        [Fact]
        public void ImportersRefuseOtherFiles()
        {
            var msProject = new ImportFactoryMsProject();
            var excel = new ImportFactoryExcelSixD();
            Assert.True(msProject.AskCompatibility(TestFiles.MsProject(false, Tasks)));
            // A Project root without the namespace is refused.
            Assert.False(msProject.AskCompatibility(TestFiles.Write(".xml", "<Project><Tasks /></Project>")));
            // A namespaced root with no tasks and no closing tag is refused too.
            Assert.False(msProject.AskCompatibility(TestFiles.Write(".xml", "<Project xmlns=\"http://schemas.microsoft.com/project\">")));
            Assert.False(excel.AskCompatibility(TestFiles.MsProject(false, Tasks)));
            Assert.False(excel.AskCompatibility(TestFiles.Xlsx("Sheet1", new object[] { "Unique ID", "ID", "Name", "Material" })));
            // The same header passes only when the sheet carries the name in
            // FiveDConstants.ExcelSixDImportSheetName.
            Assert.True(excel.AskCompatibility(TestFiles.Xlsx(FiveDConstants.ExcelSixDImportSheetName, new object[] { "Unique ID", "ID", "Name", "Material" })));
        }

        [Fact]
        public void ImportButtonReadsSixDSheetIntoCostFields()
        {
            var project = TestFiles.MsProject(false, Tasks);
            // Columns after Unique ID, ID and Name become cost fields. The second row has no
            // Unique ID and so must be matched by name.
            var sheet = TestFiles.Xlsx(FiveDConstants.ExcelSixDImportSheetName,
                new object[] { "Unique ID", "ID", "Name", "Material", "Labour" },
                new object[] { 11, 2, "Foundation", 10, 20 },
                new object[] { null, 4, "Roof", 5, null });
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                new ImportFactoryMsProject().Import(project, "", null);
                using (Ui.Answer("Open", sheet))
                    host.Exports.barButtonImportSchduleFiveD_ItemClick(null, EventArgs.Empty);

                var schedule = host.FiveDControl.ViewModel.Schedule;
                Assert.Equal(new[] { "Cost/Cost", "Material/CustomCostA", "Labour/CustomCostB" },
                    schedule.CostFields.Select(f => f.Name + "/" + f.DataColumnName));
                // Uid 11 (Foundation, index 1) gets Material 10 in CustomCostA and Labour 20 in
                // CustomCostB. Roof (index 3) is matched by name, gets 5, and its empty Labour
                // cell reads as 0.
                Assert.Equal(new[] { 0, 10, 0, 5.0 }, schedule.Task.Select(t => t.CustomCostA));
                Assert.Equal(new[] { 0, 20, 0, 0.0 }, schedule.Task.Select(t => t.CustomCostB));
                Assert.Equal(new[] { 0, 0, 0, 0.0 }, schedule.Task.Select(t => t.CustomCostC));

                var tree = Ui.Find<DevExpress.XtraScheduler.UI.ResourcesTree>(host.FiveDControl);
                var costColumns = tree.Columns.Cast<TreeListColumn>().Where(c => c.FieldName.Contains("Cost"));
                Assert.Equal(new[] { "Cost", "Material", "Labour" }, costColumns.Where(c => c.Visible).Select(c => c.Caption));
                // Sheet columns map to custom cost slots in sheet order after the fixed Cost/Cost
                // field. Only the three used columns are shown; three other cost columns stay
                // hidden.
                Assert.Equal(3, costColumns.Count(c => !c.Visible));
                var costParameter = (ComboBox)Ui.Field(host.CostsGraph, "comboBoxCostParameter");
                Assert.Equal(new[] { "Cost", "Material", "Labour" }, costParameter.Items.Cast<object>().Select(costParameter.GetItemText));
            });
        }

        [Fact]
        public void SixDRowsMatchByUniqueIdThenByName()
        {
            var project = TestFiles.MsProject(false, Tasks);
            var sheet = TestFiles.Xlsx(FiveDConstants.ExcelSixDImportSheetName,
                new object[] { "Unique ID", "ID", "Name", "Material" },
                new object[] { 11, 2, "Roof", 10 },
                new object[] { 99, 3, "Shell", 7 });
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                new ImportFactoryMsProject().Import(project, "", null);
                new ImportFactoryExcelSixD().Import(sheet, "", null);

                // Uid 11 wins over its name Roof, so Foundation (index 1) gets 10. Uid 99 matches
                // no task, so the name Shell decides and index 0 gets 7.
                Assert.Equal(new[] { 7, 10, 0, 0.0 }, host.FiveDControl.ViewModel.Schedule.Task.Select(t => t.CustomCostA));

                // A Unique ID that is no number fails the import, and the view goes on updating.
                var bad = TestFiles.Xlsx(FiveDConstants.ExcelSixDImportSheetName, new object[] { "Unique ID", "ID", "Name", "Material" }, new object[] { "x", 1, "Roof", 1 });
                // A Unique ID of "x" cannot be parsed and ends the import with a FormatException.
                Assert.Throws<FormatException>(() => new ImportFactoryExcelSixD().Import(bad, "", null));
                host.Exports.barButtonAddTaskFiveD_ItemClick(null, EventArgs.Empty);
                // After the failed import, adding a task still adds a fifth row to the tree.
                Assert.Equal(5, Ui.Find<DevExpress.XtraScheduler.UI.ResourcesTree>(host.FiveDControl).Rows.Count);
            });
        }
    }
}
