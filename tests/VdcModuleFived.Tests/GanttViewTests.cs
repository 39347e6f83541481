/*
 * Exercises the plug-in's Gantt view and task tree inside the host's MainForm, driving them as a
 * user would and reading back data, rows and pixels. Each test runs its body through Ui.Run on a
 * host it starts. Most tests first call StartWithSchedule, which imports the four-task MS Project
 * file: Shell (id 10, row 0), Foundation (11, under Shell), Walls (12, under Shell) and Roof (13,
 * top level). Input goes in as named mouse events, context-menu clicks, cell edits or view-model
 * properties. Results come from the ScheduleDataSet, the tree rows, the view model's cost figures
 * or the scheduler drawn into a bitmap.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.UI;
using DevExpress.Utils.Menu;
using VdcHost;
using Xunit;

namespace VdcModuleFived.Tests
{
    public class GanttViewTests
    {
        /// <summary>
        /// Imports directly through ImportFactoryMsProject, with empty parameters and no progress
        /// callback, so no file dialog is shown. The ids, rows and costs asserted below all follow
        /// from what this import leaves in the schedule.
        /// </summary>
        internal static MainForm StartWithSchedule()
        {
            var host = Ui.StartHost();
            new ImportFactoryMsProject().Import(TestFiles.MsProject(false, ImportTests.Tasks), "", null);
            return host;
        }

        private static ScheduleDataSet Schedule(MainForm host)
        {
            return host.FiveDControl.ViewModel.Schedule;
        }

        /// <summary>
        /// Finds the row by the name in its second cell. Single throws on a missing or repeated
        /// name. Returns a point 20 pixels in from the row's left edge, at half its height.
        /// </summary>
        private static Point RowCenter(ResourcesTree tree, string name)
        {
            var row = tree.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == name);
            var bounds = tree.GetRowDisplayRectangle(row.Index, false);
            return new Point(bounds.X + 20, bounds.Y + bounds.Height / 2);
        }

        /// <summary>
        /// Uses the same row lookup as RowCenter. The column is the one whose FieldName matches,
        /// and the value is written to that cell once it is the current cell.
        /// </summary>
        private static void EditCell(ResourcesTree tree, string name, string fieldName, object value)
        {
            var row = tree.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == name);
            var column = tree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Single(c => c.FieldName == fieldName);
            tree.CurrentCell = row.Cells[column.Index];
            tree.CurrentCell.Value = value;
        }

        /// <summary>
        /// With a name, this first right-clicks that task's row so the menu applies to it. With
        /// null, the menu applies to whatever earlier steps left selected or clicked. The item is
        /// matched by its exact text.
        /// </summary>
        private static void ClickMenu(MainForm host, string name, string item)
        {
            var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
            if (name != null)
                Ui.Mouse(tree, "MouseDown", MouseButtons.Right, RowCenter(tree, name).X, RowCenter(tree, name).Y);
            tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
        }

        /// <summary>
        /// Renders the whole scheduler off screen and samples the pixel in column x, five pixels
        /// above the bottom edge, where these tests expect the red time marker.
        /// </summary>
        internal static Color MarkerPixel(SchedulerControl scheduler, int x)
        {
            using (var bitmap = new Bitmap(scheduler.Width, scheduler.Height))
            {
                scheduler.DrawToBitmap(bitmap, new Rectangle(0, 0, scheduler.Width, scheduler.Height));
                return bitmap.GetPixel(x, scheduler.Height - 5);
            }
        }

        [Fact]
        public void ViewFitsLoadedScheduleWithTenPercentOfWholeDays()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                foreach (var hours in new[] { 12, 20 * 24 })
                {
                    var start = new DateTime(2030, 5, 1, 6, 0, 0);
                    var schedule = new ScheduleDataSet();
                    var task = schedule.Task.NewTaskRow();
                    task.Name = "T";
                    schedule.Task.AddTaskRow(task);
                    var activity = schedule.ActivityTimeline.NewActivityTimelineRow();
                    activity.TaskRow = task;
                    activity.StartDate = start;
                    activity.EndDate = start.AddHours(hours);
                    schedule.ActivityTimeline.AddActivityTimelineRow(activity);
                    host.FiveDControl.ViewModel.ScheduleXml = schedule.GetXml();

                    // Twelve hours is under a whole day, so no padding is expected. 480 hours is
                    // 20 whole days, so a tenth of that, 2 days, must show on each side: the view
                    // starts at 2030-04-29 06:00 and reaches at least 2030-05-23 06:00, keeping
                    // the start's time of day.
                    var padding = hours < 24 ? 0 : 2;
                    Assert.Equal(start.AddDays(-padding), scheduler.ActiveView.ViewInfo.VisibleIntervals.Start);
                    Assert.True(scheduler.ActiveView.ViewInfo.VisibleIntervals.End >= start.AddHours(hours).AddDays(padding));
                }
            });
        }

        [Fact]
        public void ResourcesPerPageFollowTheHeight()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                host.Height = 900;
                Application.DoEvents();
                // ResourcesPerPage must equal the control height less 75, divided by 23 in whole
                // rows; a height of 650 gives 575 / 23 = 25.
                var perPage = (host.FiveDControl.Height - (20 * 2 + 35)) / 23;
                Assert.True(perPage > 0);
                Assert.Equal(perPage, scheduler.GanttView.ResourcesPerPage);

                host.Height = 300;
                Application.DoEvents();
                // Below 75 pixels the formula gives zero or less, so the count must keep the value
                // from the taller layout instead of following it down.
                Assert.True(host.FiveDControl.Height < 75);
                Assert.Equal(perPage, scheduler.GanttView.ResourcesPerPage);
            });
        }

        [Fact]
        public void MarkerStandsAtTheSelectedTimeUntilCleared()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                // The point (100, 5) hits a time cell at the top of the view. Choosing the
                // midpoint of that cell's interval must put the marker at the cell's horizontal
                // middle.
                var cell = scheduler.ActiveView.ViewInfo.CalcHitInfo(new Point(100, 5), false).ViewInfo;
                host.FiveDControl.ViewModel.SelectedTime = cell.Interval.Start.AddTicks(cell.Interval.Duration.Ticks / 2);
                var x = cell.Bounds.X + cell.Bounds.Width / 2;
                Assert.Equal(Color.Red.ToArgb(), MarkerPixel(scheduler, x).ToArgb());

                host.FiveDControl.ClearTimelineMarker();
                Assert.NotEqual(Color.Red.ToArgb(), MarkerPixel(scheduler, x).ToArgb());

                // A SelectedTime set after clearing must show the marker again; the cell's start
                // time maps to the cell's left edge.
                host.FiveDControl.ViewModel.SelectedTime = cell.Interval.Start;
                Assert.Equal(Color.Red.ToArgb(), MarkerPixel(scheduler, cell.Bounds.X).ToArgb());
            });
        }

        [Fact]
        public void DraggingOnTheTimeScaleHeaderSetsTheSelectedTime()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                var before = viewModel.SelectedTime;
                // A left press at y 100, away from the header row that y 5 hits, must not move
                // SelectedTime.
                Ui.Mouse(scheduler, "MouseDown", MouseButtons.Left, 100, 100);
                Assert.Equal(before, viewModel.SelectedTime);

                // InRange is used because the time picked depends on where within the header cell
                // the press lands, not only on which cell it is.
                Ui.Mouse(scheduler, "MouseDown", MouseButtons.Left, 100, 5);
                var cell = scheduler.ActiveView.ViewInfo.CalcHitInfo(new Point(100, 5), false).ViewInfo;
                Assert.InRange(viewModel.SelectedTime, cell.Interval.Start, cell.Interval.End);
                var clicked = viewModel.SelectedTime;

                // Moving right with the left button still held continues the drag, so a point
                // further right must give a later time.
                Ui.Mouse(scheduler, "MouseMove", MouseButtons.Left, 200, 5);
                Assert.True(viewModel.SelectedTime > clicked);
                var dragged = viewModel.SelectedTime;

                // A move with no button ends the drag. The next move with Left held but no new
                // press must leave SelectedTime unchanged.
                Ui.Mouse(scheduler, "MouseMove", MouseButtons.None, 300, 5);
                Ui.Mouse(scheduler, "MouseMove", MouseButtons.Left, 300, 5);
                Assert.Equal(dragged, viewModel.SelectedTime);
            });
        }

        [Fact]
        public void MenusAreTrimmed()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                SchedulerPopupMenu shown = null;
                // The handler copies the menu's id and items, then empties e.Menu. The asserts
                // therefore read the copy, and the scheduler is left with nothing to pop up.
                scheduler.PopupMenuShowing += (sender, e) =>
                {
                    shown = new SchedulerPopupMenu(e.Menu.Id, e.Menu.Items.ToArray());
                    e.Menu.Items.Clear();
                };

                // The point (5, height - 5) is taken as empty timeline space. It must give the
                // default menu with exactly these four captions, in this order, all enabled.
                Ui.Mouse(scheduler, "MouseUp", MouseButtons.Right, 5, scheduler.Height - 5);
                Assert.Equal(SchedulerMenuItemId.DefaultMenu, shown.Id);
                Assert.Equal(new[] { "GantSetDependency", "GantClearDependency", "Dependency", "Lag" }, shown.Items.Select(i => i.Caption));
                Assert.All(shown.Items, i => Assert.True(i.Enabled));

                // A right click on an activity bar must give the appointment menu, with every item
                // removed.
                var barPoint = FindBar(scheduler);
                Ui.Mouse(scheduler, "MouseUp", MouseButtons.Right, barPoint.X, barPoint.Y);
                Assert.Equal(SchedulerMenuItemId.AppointmentMenu, shown.Id);
                Assert.Empty(shown.Items);
            });
        }

        [Fact]
        public void AppointmentFormOpensOnlyWithLicenceAndEditsTheActivity()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                var scheduler = Ui.Find<SchedulerControl>(host.FiveDControl);
                bool? handled = null;
                scheduler.EditAppointmentFormShowing += (sender, e) => handled = e.Handled;
                var forms = Application.OpenForms.Count;
                var bar = FindBar(scheduler);
                // A double-click (click count 2) on a bar must raise EditAppointmentFormShowing
                // already marked handled and open no new form, since no feature licence is valid.
                Ui.Mouse(scheduler, "MouseDoubleClick", MouseButtons.Left, bar.X, bar.Y, 2);
                Assert.True(handled);
                Assert.Equal(forms, Application.OpenForms.Count);

                // From 2027-01-10 00:00 to this time is 6 days 20 hours, which is 164 hours.
                // Foundation runs from 10 to 20 January after OK, 240 hours in all. Counting back
                // 372 hours gives 2027-01-01 08:00, Shell's start. So the cost check expects cost
                // to grow in proportion to elapsed time.
                viewModel.SelectedTime = new DateTime(2027, 1, 16, 20, 0, 0);
                var storage = (SchedulerStorage)Ui.Field(host.FiveDControl, "schedulerStorage1");
                var appointment = storage.Appointments.Items.Single(a => (long)a.ResourceId == 11);
                // The appointment with ResourceId 11 is Foundation. Cancel must leave its activity
                // starting at 2027-01-01 08:00, and OK must apply the pickers' dates. The form is
                // disposed after each button.
                foreach (var button in new[] { "Cancel", "OK" })
                {
                    using (var form = new CustomEditAppointmentForm())
                    {
                        form.TargetAppointment = appointment;
                        form.Show();
                        var pickers = form.Controls.OfType<DateTimePicker>().ToList();
                        pickers[0].Value = new DateTime(2027, 1, 10);
                        pickers[1].Value = new DateTime(2027, 1, 20);
                        form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                    }
                    var activity = Schedule(host).Task.FindById(11).GetActivityTimelineRows().Single();
                    Assert.Equal(button == "OK" ? new DateTime(2027, 1, 10) : new DateTime(2027, 1, 1, 8, 0, 0), activity.StartDate);
                }
                // Foundation is 164 of its 240 hours in, Shell 372 of its 1425.
                Assert.Equal(Math.Round(2500.5m * 164 / 240 + 1000m * 372 / 1425, 6), Math.Round(viewModel.CostAtSelectedTime, 6));
            });
        }

        [Fact]
        public void TreeAndItsMenuWaitForTheLicence()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                Assert.False(tree.Enabled);
                tree.ContextMenuStrip.Show(tree, new Point(5, 40));
                Assert.False(tree.ContextMenuStrip.Visible);
            });
        }

        [Fact]
        public void RenamingATaskKeepsNamesUnique()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                // Walls is id 12 and row 2. A rename writes through to the task, while the empty
                // name in the next edit must be ignored.
                EditCell(tree, "Walls", "Name", "Masonry");
                Assert.Equal("Masonry", Schedule(host).Task.FindById(12).Name);

                EditCell(tree, "Masonry", "Name", "");
                Assert.Equal("Masonry", Schedule(host).Task.FindById(12).Name);

                // Both names must be refused with one "Name conflict" box. ROOF matches Roof apart
                // from case, and masonry differs only in case from the task's own name. So the
                // expected check ignores case and treats the task's current name as taken; the
                // task and row 2 must keep Masonry.
                foreach (var clash in new[] { "ROOF", "masonry" })
                {
                    using (var answers = Ui.Answer("OK"))
                    {
                        EditCell(tree, "Masonry", "Name", clash);
                        Assert.Equal(new[] { "Name conflict" }, answers.Texts);
                    }
                    Assert.Equal("Masonry", Schedule(host).Task.FindById(12).Name);
                    Assert.Equal("Masonry", tree.Rows[2].Cells[1].Value);
                }
            });
        }

        [Fact]
        public void EditingCostCellsWritesTheTask()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                // Cells take text: "12.5" and "3" must arrive as numbers in Cost and CustomCostA.
                // Material is mapped to CustomCostA before the edit that looks up a column by that
                // field name.
                Schedule(host).CostFields.AddCostFieldsRow("Material", "CustomCostA");
                EditCell(tree, "Roof", "Cost", "12.5");
                EditCell(tree, "Roof", "CustomCostA", "3");
                Assert.Equal(12.5, Schedule(host).Task.FindById(13).Cost);
                Assert.Equal(3, Schedule(host).Task.FindById(13).CustomCostA);
                // 3625.5 is the cumulative Cost of all four tasks before the edit: Shell 1000,
                // Foundation 2500.5, Walls 125, Roof 0. So only Roof's new 12.5 may be added, and
                // the CustomCostA value must not count toward Cost.
                Assert.Equal(12.5m, host.FiveDControl.ViewModel.GetCumulativeValueAtDate(new DateTime(2030, 1, 1), "Cost") - 3625.5m);
            });
        }

        [Fact]
        public void AddSiblingAndSubtaskTakeTheirParentFromTheClickedTask()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                // The sibling of Walls takes Walls' parent Shell (10), and the subtask of Walls
                // takes 12. The sibling of top-level Roof gets 0. The final right click lands on
                // blank space below the rows, so that subtask also gets 0.
                ClickMenu(host, "Walls", "Add sibling task");
                ClickMenu(host, "Walls", "Add subtask");
                ClickMenu(host, "Roof", "Add sibling task");
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                Ui.Mouse(tree, "MouseDown", MouseButtons.Right, 5, tree.Height - 5);
                ClickMenu(host, null, "Add subtask");

                // Skip(4) passes over the imported tasks. Each added task must get a single 30-day
                // activity and its own tree row, 4 + 4 = 8.
                var added = Schedule(host).Task.Skip(4).ToList();
                Assert.Equal(new long[] { 10, 12, 0, 0 }, added.Select(t => t.ParentId));
                Assert.All(added, t => Assert.Equal(TimeSpan.FromDays(30), t.GetActivityTimelineRows().Single().EndDate - t.GetActivityTimelineRows().Single().StartDate));
                Assert.Equal(8, tree.Rows.Count);
            });
        }

        [Fact]
        public void DeleteRemovesTheClickedOrSelectedTasksWithTheirActivities()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                viewModel.SelectedTime = new DateTime(2030, 1, 1);
                // Delete on Walls removes only task 12 and its activity. At 2030 each remaining
                // task counts its full cost: Shell 1000 + Foundation 2500.5 + Roof 0 = 3500.5.
                ClickMenu(host, "Walls", "Delete");
                Assert.Equal(new long[] { 10, 11, 13 }, Schedule(host).Task.Select(t => t.Id));
                Assert.Equal(3, Schedule(host).ActivityTimeline.Count());
                Assert.Equal(3500.5m, viewModel.CostAtSelectedTime);

                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                tree.ClearSelection();
                tree.Rows[0].Selected = true;
                tree.Rows[2].Selected = true;
                // With Walls gone, rows 0 and 2 are Shell and Roof. Delete, unlike Delete block,
                // leaves Shell's subtask Foundation (11) in place with its 2500.5.
                ClickMenu(host, null, "Delete");
                Assert.Equal(new long[] { 11 }, Schedule(host).Task.Select(t => t.Id));
                Assert.Single(Schedule(host).ActivityTimeline);
                Assert.Equal(2500.5m, viewModel.CostAtSelectedTime);
            });
        }

        [Fact]
        public void DeleteBlockRemovesTheTaskWithItsSubtasks()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var viewModel = host.FiveDControl.ViewModel;
                viewModel.SelectedTime = new DateTime(2030, 1, 1);
                // Delete block on Shell takes Foundation and Walls with it, leaving Roof, whose
                // cost is 0, and a single tree row.
                ClickMenu(host, "Shell", "Delete block");
                Assert.Equal(new long[] { 13 }, Schedule(host).Task.Select(t => t.Id));
                Assert.Single(Schedule(host).ActivityTimeline);
                Assert.Equal(0m, viewModel.CostAtSelectedTime);
                Assert.Equal(1, Ui.Find<ResourcesTree>(host.FiveDControl).Rows.Count);

                // Several selected: Shell with its subtask Walls, and Roof; Foundation goes with Shell.
                host = StartWithSchedule();
                var tree = Ui.Find<ResourcesTree>(host.FiveDControl);
                tree.ClearSelection();
                // Walls lies inside Shell's block and is also selected on its own, so the delete
                // must not fail on a task it reaches twice.
                foreach (var row in new[] { 0, 2, 3 })
                    tree.Rows[row].Selected = true;
                ClickMenu(host, null, "Delete block");
                Assert.Empty(Schedule(host).Task);
                Assert.Empty(Schedule(host).ActivityTimeline);
            });
        }

        [Fact]
        public void UpdateTaskInfoAddsOrMovesOneDayActivities()
        {
            Ui.Run(() =>
            {
                var host = StartWithSchedule();
                var control = host.FiveDControl;
                Assert.True(control.HasTask("Roof"));
                Assert.False(control.HasTask("Paint"));

                // With 0 first and a name not yet in the schedule, a new task Paint is created
                // with transition NA. It gets one activity covering the whole day of the given
                // date: 14:00 on 3 May gives 3 May 00:00 to 4 May 00:00.
                var id = control.UpdateTaskInfo(0, "Paint", "Walls", new DateTime(2027, 5, 3, 14, 0, 0));
                var paint = Schedule(host).Task.FindById(id);
                Assert.Equal(TransitionHandler.Transition.NA, paint.TransitionEnum);
                Assert.Equal(new DateTime(2027, 5, 3), paint.GetActivityTimelineRows().Single().StartDate);
                Assert.Equal(new DateTime(2027, 5, 4), paint.GetActivityTimelineRows().Single().EndDate);

                // Again with 0 and the same name, the existing Paint is found by name. Its id
                // comes back and its activity moves to the new day, instead of a second task being
                // made.
                Assert.Equal(id, control.UpdateTaskInfo(0, "Paint", "Walls", new DateTime(2027, 6, 1)));
                Assert.Equal(new DateTime(2027, 6, 1), paint.GetActivityTimelineRows().Single().StartDate);

                // Passing Paint's id as the first argument must return a task that sits under
                // Paint and is marked Summary.
                var other = Schedule(host).Task.FindById(control.UpdateTaskInfo(id, "Paint", "Roof", new DateTime(2027, 6, 1)));
                Assert.Equal(TransitionHandler.Transition.Summary, other.TransitionEnum);
                Assert.Equal(id, other.ParentId);
            });
        }

        /// <summary>
        /// Finds an activity bar by its colour. Draws the scheduler, scans rows from y 45 down,
        /// each left to right, and returns the point one pixel right and down from the first
        /// LightSteelBlue pixel. Throws when no such pixel is drawn.
        /// </summary>
        private static Point FindBar(SchedulerControl scheduler)
        {
            using (var bitmap = new Bitmap(scheduler.Width, scheduler.Height))
            {
                scheduler.DrawToBitmap(bitmap, new Rectangle(0, 0, scheduler.Width, scheduler.Height));
                for (int y = 45; y < scheduler.Height; y++)
                    for (int x = 0; x < scheduler.Width; x++)
                        if (bitmap.GetPixel(x, y).ToArgb() == Color.LightSteelBlue.ToArgb())
                            return new Point(x + 1, y + 1);
            }
            throw new InvalidOperationException("no bar");
        }
    }
}
