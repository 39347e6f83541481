/*
 * Exercises the 5D simulation through a live host form on the UI thread. Most tests start a fresh
 * project through Ui, then either import a generated MS Project schedule or reuse the Gantt tests'
 * setup. They then drive the view model's SelectedTime, the tools strip, the colour list, the cost
 * graph or the synchronizer, and check group visibility, highlight, colours, curve points and
 * linked controls. SelectedTime is the shared input that each test sets step by step, so later
 * assertions depend on the state left by earlier ones. The colour scale test calls
 * HighlightCalculator directly, without any form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using VdcCommon;
using VdcCommon.CanBeInModel;
using VdcHost;
using Xunit;
using ZedGraph;

namespace VdcModuleFived.Tests
{
    public class SimulationTests
    {
        /// <summary>
        /// Starts a fresh host and adds one empty group per given name, before the import runs. It
        /// then imports a Project file built with the group field, answering Yes to any dialog
        /// opened during the import. Repeated names give repeated groups.
        /// </summary>
        private static MainForm StartWithLinkedGroups(params string[] groups)
        {
            var host = Ui.StartHost();
            foreach (var name in groups)
                VdcProject.Instance.Store.Add(new VdcVmGroup { Name = name });
            using (Ui.Answer("Yes"))
                new ImportFactoryMsProject().Import(TestFiles.MsProject(true, ImportTests.Tasks), "", null);
            return host;
        }

        /// <summary>
        /// Returns the first group with that name; First throws when none matches, so a missing
        /// group fails the test.
        /// </summary>
        private static VdcVmGroup Group(string name)
        {
            return VdcProject.Instance.Store.OfType<VdcVmGroup>().First(g => g.Name == name);
        }

        /// <summary>
        /// Folds the two flags into one word: a hidden group reads hidden whatever its highlight
        /// flag, so IsHighlighted only counts while visible.
        /// </summary>
        private static string State(VdcVmGroup group)
        {
            return group.IsVisible ? group.IsHighlighted ? "highlighted" : "visible" : "hidden";
        }

        [Fact]
        public void SelectedTimeShowsHidesAndHighlightsLinkedGroups()
        {
            Ui.Run(() =>
            {
                // Roof is named twice so the checks below can see that every group sharing a
                // linked name gets the same state.
                var host = StartWithLinkedGroups("Foundation", "Roof", "Roof", "Windows");
                host.FiveDControl.ViewModel.SelectedTime = new DateTime(2027, 3, 10);

                var roofs = VdcProject.Instance.Store.OfType<VdcVmGroup>().Where(g => g.Name == "Roof").ToList();
                Assert.All(roofs, g => Assert.Equal("highlighted", State(g)));
                Assert.Equal("visible", State(Group("Foundation")));
                Assert.Equal("visible", State(Group("Windows")));
                // The groups grid mirrors the model flags per row; First takes the first Roof row.
                var row = host.GroupsList.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Roof");
                Assert.Equal(true, row.Cells["IsHighlighted"].Value);

                // An earlier time hides both Roof groups, and the grid row follows the model.
                host.FiveDControl.ViewModel.SelectedTime = new DateTime(2026, 12, 1);
                Assert.All(roofs, g => Assert.Equal("hidden", State(g)));
                Assert.Equal(false, row.Cells["IsVisible"].Value);
            });
        }

        [Fact]
        public void TransitionFlagsGiveTheStateBeforeDuringAndAfter()
        {
            Ui.Run(() =>
            {
                var host = StartWithLinkedGroups("Roof");
                var viewModel = host.FiveDControl.ViewModel;
                // Task 13 is the Roof task; its Transition decides how the group looks before,
                // during and after its work.
                var roof = viewModel.Schedule.Task.FindById(13);
                // Each value lists the states at three times, before, during and after the task,
                // in that order. For example, Remove temporary shows the group before, hides it
                // during and shows it again after.
                foreach (var expected in new Dictionary<string, string>
                {
                    { "Add", "hidden visible visible" },
                    { "Add highlight", "hidden highlighted visible" },
                    { "Remove", "visible highlighted hidden" },
                    { "Temporary", "hidden visible hidden" },
                    { "Remove temporary", "visible hidden visible" },
                    { "Re-designed", "visible highlighted visible" },
                })
                {
                    roof.Transition = expected.Key;
                    // Select is lazy, so each time is set only when string.Join enumerates it, in
                    // order. The key is prefixed to both sides so that a failure names the
                    // transition.
                    var states = new[] { new DateTime(2027, 1, 1), new DateTime(2028, 1, 1), new DateTime(2030, 1, 1) }.Select(time =>
                    {
                        viewModel.SelectedTime = time;
                        return State(Group("Roof"));
                    });
                    Assert.Equal(expected.Key + ": " + expected.Value, expected.Key + ": " + string.Join(" ", states));
                }
            });
        }

        [Fact]
        public void SeveralTasksOnOneGroupFollowTheCodesRules()
        {
            Ui.Run(() =>
            {
                var host = StartWithLinkedGroups("Walls");
                var viewModel = host.FiveDControl.ViewModel;
                // Shell (1 Jan to 1 Mar) and Walls (1 Feb to 1 Mar) both name the group Walls.
                viewModel.Schedule.Task.FindById(10).Transition = "Add";
                // Tracing the cases: Add before the earlier task gives hidden. Inside only task 10
                // it gives visible. Inside both, the hidden from Remove temporary wins over
                // visible. After both, each gives visible.
                viewModel.Schedule.Task.FindById(12).Transition = "Remove temporary";
                foreach (var expected in new Dictionary<DateTime, string>
                {
                    { new DateTime(2026, 12, 1), "hidden" },       // all before: the earliest task's state
                    { new DateTime(2027, 1, 15), "visible" },      // one during: its state
                    { new DateTime(2027, 2, 15), "hidden" },       // two during: the least shown
                    { new DateTime(2027, 6, 1), "visible" },       // all done: the most shown of the last ended
                })
                {
                    viewModel.SelectedTime = expected.Key;
                    Assert.Equal(expected.Value, State(Group("Walls")));
                }

                // Roof, ended last, decides all done, though it shows less than the older ones.
                viewModel.Schedule.Task.FindById(13).VmGroup = "Walls";
                // Remove leaves the group hidden after the task, and as the last to end it
                // overrides the visible after-states of the other two.
                viewModel.Schedule.Task.FindById(13).Transition = "Remove";
                viewModel.SelectedTime = new DateTime(2030, 1, 1);
                Assert.Equal("hidden", State(Group("Walls")));
            });
        }

        [Fact]
        public void ToolsStripShowsDateAndCostAndPlays()
        {
            Ui.Run(() =>
            {
                // Reuses the Gantt tests' schedule, which the cost figures below depend on.
                var host = GanttViewTests.StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                var tools = host.ToolsControl;
                // Ui.Field reads a private designer field of the tools control by its name.
                var date = (DateEdit)Ui.Field(tools, "dateEdit1");
                viewModel.SelectedTime = new DateTime(2027, 1, 16, 20, 0, 0);
                // Setting the model time updates the date editor.
                Assert.Equal(viewModel.SelectedTime, date.Value);
                // Shell is 372 of its 1425 hours in and Foundation 372 of its 753.
                Assert.Equal(Math.Round(1000m * 372 / 1425 + 2500.5m * 372 / 753, 6), Math.Round(viewModel.CostAtSelectedTime, 6));
                // The cost box shows the sum with no decimals: about 261.05 plus 1235.31 gives
                // 1496.36, shown as 1496.
                Assert.Equal("1496", ((TextBox)Ui.Field(tools, "textEditCost")).Text);

                // Changing the editor writes back to the model, so the binding works in both
                // directions.
                date.Value = new DateTime(2027, 2, 1, 17, 0, 0);
                Assert.Equal(new DateTime(2027, 2, 1, 17, 0, 0), viewModel.SelectedTime);

                var speed = (ZoomTrackBarControl)Ui.Field(tools, "trackBarControlSpeed");
                var play = (CheckButton)Ui.Field(tools, "checkButtonPlay");
                foreach (var days in new[] { 3, -2, 0 })
                {
                    speed.Value = days;
                    var start = viewModel.SelectedTime;
                    play.Checked = true;
                    var until = DateTime.Now.AddSeconds(5);
                    // Pumps messages for up to five seconds until the time first moves, since the
                    // change only happens while messages are processed; at speed zero the wait
                    // simply runs out.
                    while (viewModel.SelectedTime == start && DateTime.Now < until)
                        Application.DoEvents();
                    play.Checked = false;
                    Assert.False(tools.Playing);
                    // Divides the span moved by the speed. For 3 days, a move of 6 days gives 2
                    // steps, which must be whole and at least 1. For speed 0 the divisor is 1 and
                    // the move must be zero. For speed -2 the count is positive only when time
                    // moved backward.
                    var steps = (viewModel.SelectedTime - start).TotalDays / (days == 0 ? 1 : days);
                    Assert.True(days == 0 ? steps == 0 : steps >= 1 && steps == Math.Floor(steps), days + " days: " + steps);
                }
            });
        }

        [Fact]
        public void ColourListColoursLinkedGroupsByCostAndRestoresThem()
        {
            Ui.Run(() =>
            {
                var host = StartWithLinkedGroups("Foundation", "Walls", "Roof");
                // Roof gets its own colour so the return to Original can be checked against it.
                Group("Roof").HighlightColor = Color.Navy;
                var colorize = (ComboBox)Ui.Field(host.ToolsControl, "comboBoxColorize");
                // OnDropDown is protected, so reflection raises it; the assertion below expects
                // the items to be filled after it runs.
                typeof(ComboBox).GetMethod("OnDropDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(colorize, new object[] { EventArgs.Empty });
                Assert.Equal(new[] { "Original", "Cost" }, colorize.Items.Cast<string>());

                // Cost colours each linked group on the green-to-red scale: Roof green, Foundation
                // red, Walls close to green, and the groups are highlighted.
                colorize.SelectedIndex = 1;
                Assert.Equal(Color.FromArgb(0, 255, 0), Group("Roof").HighlightColor);
                Assert.Equal(Color.FromArgb(255, 0, 0), Group("Foundation").HighlightColor);
                Assert.Equal(Color.FromArgb(25, 255, 0), Group("Walls").HighlightColor);
                Assert.True(Group("Walls").IsHighlighted);

                // Back to Original restores each group's earlier colour: Roof gets the Navy set
                // above and Foundation its Black.
                colorize.SelectedIndex = 0;
                Assert.Equal(Color.Navy, Group("Roof").HighlightColor);
                Assert.Equal(Color.Black, Group("Foundation").HighlightColor);
            });
        }

        [Fact]
        public void HighlightColoursRunFromGreenThroughYellowToRed()
        {
            // Values are given unsorted; the map is keyed by value, with the smallest green, the
            // middle yellow and the largest red. Equal values leave no range, and the map comes
            // back empty.
            var colours = HighlightCalculator.BuildColorMap(new List<double> { 30, 10, 20 });
            Assert.Equal(Color.FromArgb(0, 255, 0), colours[10]);
            Assert.Equal(Color.FromArgb(255, 255, 0), colours[20]);
            Assert.Equal(Color.FromArgb(255, 0, 0), colours[30]);
            Assert.Empty(HighlightCalculator.BuildColorMap(new List<double> { 5, 5 }));
        }

        [Fact]
        public void CostGraphPlotsTheChosenFieldAndTheSelectedDate()
        {
            Ui.Run(() =>
            {
                var host = GanttViewTests.StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                var graph = host.CostsGraph.zedGraphControlMain;
                var curve = graph.GraphPane.CurveList["Cost"];
                // The cumulative curve has one point per distinct start or end date in the
                // timeline, sorted, with X as an OLE date and Y the cumulative cost at that date.
                var dates = viewModel.Schedule.ActivityTimeline.SelectMany(a => new[] { a.StartDate, a.EndDate }).Distinct().OrderBy(d => d).ToList();
                Assert.Equal(dates.Select(d => d.ToOADate()), Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].X));
                Assert.Equal(dates.Select(d => (double)viewModel.GetCumulativeValueAtDate(d, "Cost")), Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y));

                var mode = (ComboBox)Ui.Field(host.CostsGraph, "comboBoxCostCalculationMode");
                // Index 1 switches to daily values: one point per day from the first date to the
                // last inclusive, so point 40 lies 40 days after the first date.
                mode.SelectedIndex = 1;
                curve = graph.GraphPane.CurveList["Cost"];
                Assert.Equal((int)(dates.Last() - dates.First()).TotalDays + 1, curve.Points.Count);
                Assert.Equal((double)viewModel.GetTemporalValueAtDate(dates.First().AddDays(40), "Cost"), curve.Points[40].Y);

                // Adds a Material field mapped to the CustomCostA column and sets each task's
                // value to its Id, so the expected sums follow from the ids.
                viewModel.Schedule.CostFields.AddCostFieldsRow("Material", "CustomCostA");
                foreach (var task in viewModel.Schedule.Task)
                    task.CustomCostA = task.Id;
                ((ComboBox)Ui.Field(host.CostsGraph, "comboBoxCostParameter")).SelectedIndex = 1;
                // The point for the last day is checked against 13, task 13's Id.
                Assert.Equal(13, graph.GraphPane.CurveList["Material"].Points[(int)(dates.Last() - dates.First()).TotalDays].Y);

                // Setting the time adds a red Selected date line at that date.
                viewModel.SelectedTime = new DateTime(2027, 2, 1);
                var line = graph.GraphPane.CurveList["Selected date"];
                Assert.Equal(new DateTime(2027, 2, 1).ToOADate(), line.Points[0].X);
                Assert.Equal(Color.Red, ((LineItem)line).Line.Color);

                // A change in daily mode keeps the date line and the whole curve in the Y range.
                viewModel.Schedule.Task.FindById(10).CustomCostA = 20;
                // The value change rebuilds the curves, and the date line must still be there
                // afterwards.
                Assert.NotNull(graph.GraphPane.CurveList["Selected date"]);
                curve = graph.GraphPane.CurveList["Material"];
                // The axis maximum must equal the curve's own peak, so the raised value is not
                // drawn off the scale.
                Assert.Equal(45, graph.GraphPane.YAxis.Scale.Max);
                Assert.Equal(45, Enumerable.Range(0, curve.Points.Count).Max(i => curve.Points[i].Y));

                // Converts the pixel to graph coordinates first, then clicks there; the click must
                // set the time to exactly that X read as a date.
                graph.GraphPane.ReverseTransform(new PointF(200, 150), out double x, out double y);
                Ui.Mouse(graph, "MouseClick", MouseButtons.Left, 200, 150);
                Assert.Equal(DateTime.FromOADate(x), viewModel.SelectedTime);
            });
        }

        [Fact]
        public void SynchronizerClearsOrSetsTheOtherViews()
        {
            Ui.Run(() =>
            {
                Ui.StartHost();
                using (var form = new Form { Width = 1800, Height = 400 })
                {
                    var first = new FiveDControl { Dock = DockStyle.Left, Width = 700 };
                    var second = new FiveDControl { Dock = DockStyle.Fill };
                    form.Controls.Add(second);
                    form.Controls.Add(first);
                    form.Show();
                    var synchronizer = new FiveDSynchronizer();
                    synchronizer.FiveDControls.Add(first);
                    synchronizer.FiveDControls.Add(second);
                    // The red marker is read from the second control's scheduler.
                    var scheduler = Ui.Find<SchedulerControl>(second);
                    // A cell of the month row, below the year row.
                    var cell = scheduler.ActiveView.ViewInfo.CalcHitInfo(new Point(100, 25), false).ViewInfo;
                    // x is the horizontal centre of the cell, in pixels.
                    var x = cell.Bounds.X + cell.Bounds.Width / 2;

                    second.ViewModel.SelectedTime = cell.Interval.Start.AddTicks(cell.Interval.Duration.Ticks / 2);
                    first.ViewModel.SelectedTime = new DateTime(2040, 1, 1);
                    // In the default mode, setting the first control's time leaves no red marker
                    // at x in the second control.
                    Assert.NotEqual(Color.Red.ToArgb(), GanttViewTests.MarkerPixel(scheduler, x).ToArgb());
                    // One tick later keeps the marker inside the same cell but differs from the
                    // earlier value, so the time is set anew and the marker comes back.
                    second.ViewModel.SelectedTime = cell.Interval.Start.AddTicks(cell.Interval.Duration.Ticks / 2 + 1);
                    Assert.Equal(Color.Red.ToArgb(), GanttViewTests.MarkerPixel(scheduler, x).ToArgb());

                    // SetOtherToSame copies a control's time onto the other listed controls.
                    synchronizer.SelectedTimeSyncronizationMode = FiveDSynchronizer.SelectedTimeSyncronizationModeEnum.SetOtherToSame;
                    first.ViewModel.SelectedTime = new DateTime(2041, 1, 1);
                    Assert.Equal(new DateTime(2041, 1, 1), second.ViewModel.SelectedTime);

                    synchronizer.FiveDControls.Remove(second);
                    first.ViewModel.SelectedTime = new DateTime(2042, 1, 1);
                    // Once removed, the control no longer follows and keeps the earlier time.
                    Assert.Equal(new DateTime(2041, 1, 1), second.ViewModel.SelectedTime);
                }
            });
        }
    }
}
