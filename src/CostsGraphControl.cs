/*
 * Draws a ZedGraph line chart of cost over time for the schedule in a parent control's view model,
 * with a red vertical marker at the view model's selected time. Assigning FiveDControlParent
 * subscribes to the view model's load, row-change and selected-time events and binds the
 * cost-field combo box; these events lead to UpdateGraph or updateSelectedTimePosition.
 * UpdateGraph maps the chosen cost field to a data column, gets date/value pairs from
 * GetOrderedCosts, turns them into points with GetZedGraphPoints and rebuilds the pane. A click on
 * the chart writes the clicked date back to the view model's SelectedTime.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZedGraph;

namespace VdcModuleFived
{
    public partial class CostsGraphControl : DevExpress.XtraEditors.XtraUserControl
    {
        public CostsGraphControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parent must be set before any graph update, since the handlers and UpdateGraph read
        /// the view model through it.
        /// </summary>
        public FiveDControl FiveDControlParent
        {
            get { return fiveDControlParent; }
            set
            {
                // A null value is ignored and leaves the current parent and its subscriptions in
                // place.
                if (value == null)
                    return;
                fiveDControlParent = value;
                fiveDControlParent.OnScheduleViewModelChanged += new FiveDControl.ScheduleViewModelChangedEventHandler(fiveDControlParent_OnScheduleViewModelChanged);
                fiveDControlParent.ViewModel.OnScheduleDataSetLoading += new FiveDViewModel.ScheduleDataSetLoadedEventHandler(ViewModel_OnScheduleDataSetLoading);
                fiveDControlParent.ViewModel.OnScheduleDataSetLoaded += new FiveDViewModel.ScheduleDataSetLoadedEventHandler(ViewModel_OnScheduleDataSetLoaded);
                fiveDControlParent.ViewModel.OnScheduleDataSetTaskRowChanged += new FiveDViewModel.ScheduleDataSetTaskRowChangedEventHandler(ViewModel_OnScheduleDataSetRowChanged);
                fiveDControlParent.ViewModel.OnScheduleDataSetActivityTimelineRowChanged += new FiveDViewModel.ScheduleDataSetActivityTimelineRowChangedEventHandler(ViewModel_OnScheduleDataSetActivityTimelineRowChanged);
                fiveDControlParent.ViewModel.OnSelectedTimeChanged += new FiveDViewModel.SelectedTimeChangedEventHandler(ViewModel_OnSelectedTimeChanged);
                // Binding the cost fields table replaces the designer's single "Cost" item, and
                // the combo shows each row's Name column.
                comboBoxCostParameter.DataSource = fiveDControlParent.ViewModel.Schedule.CostFields;
                comboBoxCostParameter.DisplayMember = "Name";
            }
        }

        void ViewModel_OnSelectedTimeChanged(object sender, FiveDViewModel.ObjectChangedEventArgs<DateTime> e)
        {
            updateSelectedTimePosition();
        }

        private void updateSelectedTimePosition()
        {
            // Only the first curve labelled "Selected date" is removed, so the marker is replaced
            // rather than added a second time.
            for (int i = 0; i < zedGraphControlMain.GraphPane.CurveList.Count; i++)
            {
                CurveItem cur = zedGraphControlMain.GraphPane.CurveList[i];
                if (cur.Label.Text == "Selected date")
                {
                    zedGraphControlMain.GraphPane.CurveList.Remove(cur);
                    break;
                }
            }
            PointPairList points = new PointPairList();
            // Both points share the selected time as X, which gives a vertical line from 0 up to
            // the Y axis maximum at the time of the call; UpdateGraph therefore redraws the marker
            // after rescaling.
            points.Add(fiveDControlParent.ViewModel.SelectedTime.ToOADate(), 0.0, 0.0);
            points.Add(fiveDControlParent.ViewModel.SelectedTime.ToOADate(), zedGraphControlMain.GraphPane.YAxis.Scale.Max, 0.0);
            LineItem curve = zedGraphControlMain.GraphPane.AddCurve("Selected date", points, Color.Red, SymbolType.None);
            curve.Line.Width = 2;
            //sort
            zedGraphControlMain.GraphPane.CurveList.Sort(new CurveItemLabelComparer());
            zedGraphControlMain.Invalidate();
        }

        void ViewModel_OnScheduleDataSetActivityTimelineRowChanged(object sender, ScheduleDataSet.ActivityTimelineRowChangeEvent e)
        {
            UpdateGraph();
        }

        void ViewModel_OnScheduleDataSetRowChanged(object sender, ScheduleDataSet.TaskRowChangeEvent e)
        {
            UpdateGraph();
        }

        /// <summary>
        /// Runs when the parent swaps its view model: it subscribes to the new model's loaded,
        /// task-row and selected-time events, rebinds the cost fields and redraws.
        /// </summary>
        void fiveDControlParent_OnScheduleViewModelChanged()
        {
            fiveDControlParent.ViewModel.OnScheduleDataSetLoaded += new FiveDViewModel.ScheduleDataSetLoadedEventHandler(ViewModel_OnScheduleDataSetLoaded);
            fiveDControlParent.ViewModel.OnScheduleDataSetTaskRowChanged += new FiveDViewModel.ScheduleDataSetTaskRowChangedEventHandler(ViewModel_OnScheduleDataSetRowChanged);
            fiveDControlParent.ViewModel.OnSelectedTimeChanged += new FiveDViewModel.SelectedTimeChangedEventHandler(ViewModel_OnSelectedTimeChanged);
            comboBoxCostParameter.DataSource = fiveDControlParent.ViewModel.Schedule.CostFields;
            comboBoxCostParameter.DisplayMember = "Name";
            
            UpdateGraph();
        }

        #region Local Variables
        /// <summary>
        /// Only Task_RowChanged checks this flag. It is false between the loading and loaded
        /// events, so row changes during a load do not each trigger a redraw.
        /// </summary>
        private bool ShouldUpdateGraph = true;
        #endregion Local Variables

        private void ViewModel_OnScheduleDataSetLoaded()
        {
            ShouldUpdateGraph = true;
            UpdateGraph();
        }
        private void ViewModel_OnScheduleDataSetLoading()
        {

            ShouldUpdateGraph = false;
        }

        /// <summary>
        /// Redraws on a row change only while no schedule data set is loading.
        /// </summary>
        private void Task_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (ShouldUpdateGraph)
                UpdateGraph();
        }
        /// <summary>
        /// Update the cost graph
        /// </summary>
        private void UpdateGraph()
        {
            // The combo text is the cost field's display name and is used as the chart title, the
            // Y axis title and the curve label.
            string costToDisplay = comboBoxCostParameter.Text;
            zedGraphControlMain.GraphPane.Title.Text = costToDisplay;
            zedGraphControlMain.GraphPane.Chart.Fill = new Fill(Color.Beige);
            zedGraphControlMain.GraphPane.GraphObjList.Clear();
            // Records whether the marker was on the chart, because clearing the curve list below
            // removes it too. ZedGraph's label indexer returns null when no curve has that label.
            var selectedDateShown = zedGraphControlMain.GraphPane.CurveList["Selected date"] != null;
            zedGraphControlMain.GraphPane.CurveList.Clear();
            zedGraphControlMain.GraphPane.XAxis.Type = AxisType.Date;
            zedGraphControlMain.GraphPane.XAxis.Title.Text = "Date";
            zedGraphControlMain.GraphPane.XAxis.MajorGrid.IsVisible = true;
            zedGraphControlMain.GraphPane.YAxis.Title.Text = costToDisplay;
            zedGraphControlMain.GraphPane.YAxis.MajorGrid.IsVisible = true;

            // Defaults to FiveDConstants.ColumnCost. A non-empty selection with another name is
            // looked up in CostFields by Name, with single quotes doubled for the DataTable.Select
            // filter, and that row's DataColumnName is used.
            string propertyField = FiveDConstants.ColumnCost;

            if ((fiveDControlParent.ViewModel.Schedule.CostFields.Count > 0) && (costToDisplay != "") && (costToDisplay != propertyField))
                propertyField = (fiveDControlParent.ViewModel.Schedule.CostFields.Select("Name = '" + costToDisplay.Replace("'", "''") + "'")[0] as ScheduleDataSet.CostFieldsRow).DataColumnName;

            // Index 0 of the mode combo is "Cumulative", so it requests cumulative values; any
            // other index requests per-day values.
            SortedDictionary<DateTime, decimal> orderedCosts = GetOrderedCosts(propertyField, comboBoxCostCalculationMode.SelectedIndex == 0);

            PointPairList CurPts = GetZedGraphPoints(orderedCosts);

            // When there are no dates, the axis limits keep their previous values.
            if (orderedCosts.Count > 0)
            {
                zedGraphControlMain.GraphPane.XAxis.Scale.Min = orderedCosts.Keys.First().ToOADate();
                zedGraphControlMain.GraphPane.XAxis.Scale.Max = orderedCosts.Keys.Last().ToOADate();
                // The Y range runs from the lowest to the highest value, so daily values that fall
                // again are not cut off.
                zedGraphControlMain.GraphPane.YAxis.Scale.Min = Convert.ToDouble(orderedCosts.Values.Min());
                zedGraphControlMain.GraphPane.YAxis.Scale.Max = Convert.ToDouble(orderedCosts.Values.Max());
            }
            // Fills the area under the line with a brown-to-burlywood gradient; symbols and
            // smoothing are turned off after the curve is created.
            LineItem curve = zedGraphControlMain.GraphPane.AddCurve(costToDisplay, CurPts, Color.Red, SymbolType.Circle);
            curve.Line.Fill = new Fill(Color.Brown, Color.BurlyWood);
            curve.Symbol.Type = SymbolType.None;
            curve.Line.IsSmooth = false;
            curve.Line.SmoothTension = .45f;

            zedGraphControlMain.SetAutoScrollMargin(0, 0);    // Force the SetScrollRangeFromData method to recalculate the ScrollMin and Max values.
            zedGraphControlMain.SetScrollRangeFromData();     // Calculate the min and max scroll range
            zedGraphControlMain.GraphPane.AxisChange();
            // A selected date shown before the update is drawn again on the new scale.
            if (selectedDateShown)
                updateSelectedTimePosition();
            zedGraphControlMain.Invalidate();
        }

        /// <summary>
        /// Creates a sorted list of dates and values.
        /// </summary>
        private SortedDictionary<DateTime, decimal> GetOrderedCosts(string propertyField, bool cumulative)
        {
            // Collects the distinct start and end dates of all activity timeline rows and sorts
            // them in ascending order. The Contains checks keep duplicates out, so the dictionary
            // Add calls below never hit an existing key.
            List<DateTime> allDates = new List<DateTime>();

            foreach (ScheduleDataSet.ActivityTimelineRow r in fiveDControlParent.ViewModel.Schedule.ActivityTimeline.Rows)
            {
                DateTime StartDate = r.StartDate;
                if (!allDates.Contains(StartDate))
                {
                    allDates.Add(StartDate);
                }
                DateTime EndDate = r.EndDate;
                if (!allDates.Contains(EndDate))
                {
                    allDates.Add(EndDate);
                }
            }
            allDates.Sort();

            SortedDictionary<DateTime, decimal> orderedCosts = new SortedDictionary<DateTime, decimal>();
            // Cumulative mode samples only at those activity dates, and each value comes from the
            // view model's GetCumulativeValueAtDate for the chosen column.
            if (cumulative)
            {
                foreach (DateTime date in allDates)
                {
                    orderedCosts.Add(date, fiveDControlParent.ViewModel.GetCumulativeValueAtDate(date, propertyField));
                }
            }
            else
            {
                // Current mode samples every day from the first date to the last, keeping the
                // first date's time of day. For example, if the last date is 2 days 9 hours after
                // the first, Interval.Days is 2 and there are three points, at +0, +1 and +2 days.
                // With no timeline rows both ends are DateTime.MinValue, so a single point at that
                // date is produced.
                List<DateTime> allDatesEvenly = new List<DateTime>();
                DateTime firstDate = allDates.FirstOrDefault();
                TimeSpan Interval = allDates.LastOrDefault() - firstDate;
                //create list of days from the beginning to the end
                for (int i = 0; i < Interval.Days + 1; i++)
                {
                    allDatesEvenly.Add(firstDate.AddDays(i));
                }
                foreach (DateTime date in allDatesEvenly)
                {
                    orderedCosts.Add(date, fiveDControlParent.ViewModel.GetTemporalValueAtDate(date, propertyField));
                }
            }
            return orderedCosts;
        }

        /// <summary>
        /// Transforms the sorted dates value dictionary into a ZedGraph.PointPairList
        /// </summary>
        private PointPairList GetZedGraphPoints(SortedDictionary<DateTime, decimal> orderedCosts)
        {
            // Make our PointPairList
            PointPairList Pts = new PointPairList();

            // Get the set of X and Y values
            foreach (KeyValuePair<DateTime, decimal> kvPair in orderedCosts)
            {
                // X is an OLE Automation date so it matches the Date axis; the third value is a
                // zero Z.
                Pts.Add(kvPair.Key.ToOADate(), Convert.ToDouble(kvPair.Value), 0);
            }
            return Pts;
        }

        /// <summary>
        /// Event Handler for the GraphPane MouseClick Event
        /// Sets the SelectedTime to the time double value of the click in the graph
        /// </summary>
        private void zedGraphControlMain_MouseClick(object sender, MouseEventArgs e)
        {
            GraphPane Mypane = zedGraphControlMain.GraphPane;

            // The legend is hidden on every click.
            Mypane.Legend.IsVisible = false; // To hide legend

            double curveX, curveY;

            // Convert the mouse coordinates into coordinates within the
            // coordinate system of the graph.
            Mypane.ReverseTransform(e.Location, out curveX, out curveY);
            // ReverseTransform converts the click's pixel position into axis values; the X value
            // is an OA date and becomes the view model's SelectedTime.
            fiveDControlParent.ViewModel.SelectedTime = DateTime.FromOADate(curveX);
        }

        private void comboBoxCostParameter_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateGraph();
            // RestoreScale after the redraw resets any zoom or pan to the full extent of the new
            // data.
            zedGraphControlMain.RestoreScale(zedGraphControlMain.GraphPane);
        }

        private void comboBoxCostCalculationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGraph();
            zedGraphControlMain.RestoreScale(zedGraphControlMain.GraphPane);
        }

        private class CurveItemLabelComparer : IComparer<CurveItem>
        {
            /// <summary>
            /// Comparing y against x gives descending label order; string.CompareTo uses the
            /// current culture.
            /// </summary>
            public int Compare(CurveItem x, CurveItem y)
            {
                return y.Label.Text.CompareTo(x.Label.Text);
            }
        }
    }
}
