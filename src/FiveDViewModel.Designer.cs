#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraScheduler;
using VdcCommon;
using VdcCommon.CanBeInModel;
using VdcObjects;
using VdcUi;
using DataColumnCollection = System.Data.DataColumnCollection;
using DataRow = System.Data.DataRow;
using Point = System.Drawing.Point;

#endregion

namespace VdcModuleFived
{
	public class FiveDViewModel : VdcBaseObject
	{
		private ScheduleDataSet _schedule;
		private DateTime previousSelectedTime;
		private NotifyObject<DateTime> selectedTime;
		private NotifyObject<decimal> costAtSelectedTime;
		private Dictionary<string, Color> originalColors;
		private NotifyObject<string> coloringTheme;

		#region Control presentation model properties

		[XmlIgnore]
		public ScheduleDataSet Schedule
		{
			get
			{
				if (_schedule == null)
				{
					_schedule = new ScheduleDataSet();
					BindToSchedule();
				}
				return _schedule;
			}
			set
			{
				UnbindFromSchedule();
				_schedule = value;
				BindToSchedule();
			}
		}

		public string ScheduleXml
		{
			get 
			{
				updateTransitionStates();
				return Schedule.GetXml();
			}
			set
			{
				Schedule.Clear();
				var byteArray = System.Text.Encoding.UTF8.GetBytes(value);
				var stream = new MemoryStream(byteArray);
				RaiseOnScheduleDataSetLoading();
				UnbindFromSchedule();
				Schedule.ReadXml(stream);
				BindToSchedule();
				RaiseOnScheduleDataSetLoaded();
			}
		}

		private void updateTransitionStates()
		{
			foreach (ScheduleDataSet.TaskRow r in Schedule.Task)
			{
				switch (r.Transition)
				{
					case "BeginOnDuringHighlight":
						r.Transition = "Add highlight";
						break;
					case "BeginOn":
						r.Transition = "Add";
						break;
					case "DuringOn":
						r.Transition = "Temporary";
						break;
					case "DuringHighlightOn":
						r.Transition = "Remove";
						break;
					case "DuringHighlight":
						r.Transition = "Repair";
						break;
					case "DuringOff":
						r.Transition = "Remove temporary";
						break;
				}
			}
		}
		
		private TransitionHandler transitionHandler { get; set; }

		public DateTime SelectedTime
		{
			get { return selectedTime.Value; }
			set
			{
				selectedTime.Value = value;
			}
		}

		public delegate void SelectedTimeChangedEventHandler(object sender, ObjectChangedEventArgs<DateTime> e);
		public class ObjectChangedEventArgs<T> : EventArgs
		{
			public T OldValue;
			public T NewValue;

			public ObjectChangedEventArgs(T OldValue, T NewValue)
			{
				this.OldValue = OldValue;
				this.NewValue = NewValue;
			}
		}
		public event SelectedTimeChangedEventHandler OnSelectedTimeChanged;

		public decimal CostAtSelectedTime
		{
			get { return costAtSelectedTime.Value; }
		}

		[XmlIgnore]
		public NotifyObject<decimal> CostAtSelectedTimeNotify
		{
			get { return costAtSelectedTime; }
		}

		[XmlIgnore]
		public string ColoringTheme
		{
			get { return coloringTheme.Value; }
			set { coloringTheme.Value = value; }
		}

		public delegate void ScheduleDataSetLoadedEventHandler();

		public event ScheduleDataSetLoadedEventHandler OnScheduleDataSetLoading;
		public event ScheduleDataSetLoadedEventHandler OnScheduleDataSetLoaded;

		public delegate void ScheduleDataSetLoadingEventHandler();
		#endregion

		#region Change events

		public delegate void ScheduleDataSetTaskRowChangedEventHandler(object sender, ScheduleDataSet.TaskRowChangeEvent e);
		public delegate void ScheduleDataSetActivityTimelineRowChangedEventHandler(object sender, ScheduleDataSet.ActivityTimelineRowChangeEvent e);
		public event ScheduleDataSetTaskRowChangedEventHandler OnScheduleDataSetTaskRowChanged;
		public event ScheduleDataSetActivityTimelineRowChangedEventHandler OnScheduleDataSetActivityTimelineRowChanged;
		#endregion

		#region Update events

		public delegate void UpdatingEventHandler();
		public delegate void UpdatedEventHandler();
		public event UpdatingEventHandler Updating;
		public event UpdatedEventHandler Updated;
		#endregion

		#region Lifecycle/Initialization

		public FiveDViewModel()
		{
			Init();
		}

		private void Init()
		{
			selectedTime = new NotifyObject<DateTime>(DateTime.Now, () => this.SelectedTime, this, RaisePropertyChanged);
			selectedTime.PropertyChanging += new PropertyChangingEventHandler((x,y) => previousSelectedTime = selectedTime.Value);
			selectedTime.PropertyChanged += RaiseOnSelectedTimeChanged;

			costAtSelectedTime = new NotifyObject<decimal>(Decimal.Zero, () => this.CostAtSelectedTime, this, RaisePropertyChanged);

			selectedTime.PropertyChanged += CalculateAndSetCostAtSelectedTime;

			coloringTheme = new NotifyObject<string>("", () => ColoringTheme, this, RaisePropertyChanged);
			coloringTheme.PropertyChanged += coloringTheme_PropertyChanged;

			if (DesignModeHelper.IsInDesignMode)
				return;

			OnScheduleDataSetLoaded += new ScheduleDataSetLoadedEventHandler(SetSelectedTimeToStart);
			OnSelectedTimeChanged += FiveDViewModel_OnSelectedTimeChanged;
		}

		private void RaiseOnSelectedTimeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (OnSelectedTimeChanged != null)
			{
				OnSelectedTimeChanged(this, new ObjectChangedEventArgs<DateTime>(previousSelectedTime, selectedTime.Value));
			}
		}

		public decimal GetCumulativeValueAtDate(DateTime date, string propertyField)
		{
			if (Schedule == null) return 0;
			decimal total = 0;
			var tasksConsidered = new List<ScheduleDataSet.TaskRow>();
			foreach (ScheduleDataSet.ActivityTimelineRow act in Schedule.ActivityTimeline.Rows)
			{
				var task = act.TaskRow;
				if (!tasksConsidered.Contains(task))
				{

					double timeRatio = 0;
					if (date.CompareTo(act.EndDate) >= 0)
						timeRatio = 1;
					else if (date.CompareTo(act.StartDate) >= 0 && !(Math.Abs((act.EndDate - act.StartDate).TotalMilliseconds) < 0.0000001)) //Floating point error safety
						timeRatio = (date - act.StartDate).TotalMilliseconds /	(act.EndDate - act.StartDate).TotalMilliseconds;

					decimal thisTaskContribution = 0;
					if (!task.IsNull(propertyField))
						thisTaskContribution = Convert.ToDecimal((double)task[propertyField] * timeRatio);
					total += thisTaskContribution;
					tasksConsidered.Add(task);
				}
			}

			return total;
		}

		public decimal GetTemporalValueAtDate(DateTime date, string propertyField)
		{
			if (Schedule == null) return 0;
			decimal total = 0;
			var tasksConsidered = new List<ScheduleDataSet.TaskRow>();
			foreach (ScheduleDataSet.ActivityTimelineRow act in Schedule.ActivityTimeline.Rows)
			{
				var task = act.TaskRow;
				if (!tasksConsidered.Contains(task))
				{
					decimal thisTaskContribution = 0;
					if (date.CompareTo(act.StartDate) >= 0 && date.CompareTo(act.EndDate) <= 0 && !task.IsNull(propertyField))
						thisTaskContribution = Convert.ToDecimal((double)task[propertyField]);
					total += thisTaskContribution;
					tasksConsidered.Add(task);
				}
			}

			return total;
		}

		private void CalculateAndSetCostAtSelectedTime(object sender, PropertyChangedEventArgs e)
		{
			costAtSelectedTime.Value = GetCumulativeValueAtDate(SelectedTime, FiveDConstants.ColumnCost);
		}

		public void BeginUpdate()
		{
			if (Updating != null)
				Updating();
		}

		public void EndUpdate()
		{
			if (Updated != null)
				Updated();
		}

		internal void RaiseOnScheduleDataSetLoading()
		{
			if (OnScheduleDataSetLoading != null)
				OnScheduleDataSetLoading();
		}

		internal void RaiseOnScheduleDataSetLoaded()
		{
			if (OnScheduleDataSetLoaded != null)
				OnScheduleDataSetLoaded();
		}
		#endregion

		#region Schedule helper methods

		internal void ClearSchedule()
		{
			RaiseOnScheduleDataSetLoading();
			Schedule.Clear();
			RaiseOnScheduleDataSetLoaded();
		}

		private void SetSelectedTimeToStart()
		{
			var findStarts = from ser in Schedule.ActivityTimeline select ser.StartDate.Year ;
			if (findStarts.Count() > 0)
			{
				SelectedTime = new DateTime(findStarts.Min(),1,1);
			}
			else
			{
				SelectedTime = DateTime.Now;
			}
		}

		private void updateGroupStates()
		{
			var transitionStatus = new Dictionary<string, List<TaskActRow>>();

			for (int i = 0; i < Schedule.ActivityTimeline.Rows.Count; i++)
			{
				ScheduleDataSet.ActivityTimelineRow actrow = (ScheduleDataSet.ActivityTimelineRow) Schedule.ActivityTimeline.Rows[i];
				long taskid = actrow.TaskId;
				ScheduleDataSet.TaskRow taskrow = Schedule.Task.FindById(taskid);
				var taskActRow = new TaskActRow();
				taskActRow.actrow = actrow;
				taskActRow.taskrow = taskrow;

				if (!taskrow.IsVmGroupNull() && taskrow.VmGroup != "")
				{
					if (!transitionStatus.ContainsKey(taskrow.VmGroup))
					{
						transitionStatus.Add(taskrow.VmGroup, new List<TaskActRow>());
					}
					transitionStatus[taskrow.VmGroup].Add(taskActRow);
				}
			}

			// Get all groups once...
			var groupDictionary = new Dictionary<string, VdcVmGroup>();
			foreach (IVdcObject vo in VdcProject.Instance.Store)
			{
				if (vo is VdcVmGroup && !groupDictionary.ContainsKey((vo as VdcVmGroup).Name))
				{
					groupDictionary.Add((vo as VdcVmGroup).Name, vo as VdcVmGroup);
				}
			}
			foreach (KeyValuePair<string, List<TaskActRow>> stat in transitionStatus)
			{
				string name = stat.Key;
				List<TaskActRow> rowsToConsider = stat.Value;
				var group = groupDictionary.ContainsKey(name) ? groupDictionary[name] : null;
				if (group != null)
				{
					var visibilityStates = new List<VisibilityStateHelper>();

					int numbOfDuringTasks = 0;
					bool allBeforeOrAlldone = true;

					foreach (TaskActRow workTask in rowsToConsider)
					{
						ScheduleDataSet.TaskRow taskrow = workTask.taskrow; //can be used two query actrow if needed

						ScheduleDataSet.ActivityTimelineRow actrow = workTask.actrow;

						int transition = getEnumValueWithName(taskrow.Transition); 
						bool showing = false;
						bool highlighted = false;
						DateTime taskStart = actrow.StartDate;
						DateTime taskEnd = actrow.EndDate;

						var visibilityStateHelper = new VisibilityStateHelper();
						visibilityStateHelper.taskactrow = workTask;
						if (selectedTime.Value < taskStart)
						{ //Before the task
							showing = (transition & (int)GroupStateTransitions.BeforeVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.BeforeHighlighted) > 0;
						}
						else if (selectedTime.Value > taskEnd)
						{ //After the task
							showing = (transition & (int)GroupStateTransitions.AfterVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.AfterHighlighted) > 0;
							allBeforeOrAlldone = false;
						}
						else //During the task
						{
							showing = (transition & (int)GroupStateTransitions.DuringVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.DuringHighlighted) > 0;
							allBeforeOrAlldone = false;
							visibilityStateHelper.isDuring = true;
							numbOfDuringTasks++;
						}

						if (showing && highlighted)
						{
							visibilityStateHelper.state = VisibilityStates.HighVisible;
						}
						else if (showing)
						{
							visibilityStateHelper.state = VisibilityStates.Visible;
						}
						else
						{
							visibilityStateHelper.state = VisibilityStates.Removed;
						}

						visibilityStates.Add(visibilityStateHelper);
					} 

					// Handle the visibilityStates
					var finalState=VisibilityStates.Visible;
					if (numbOfDuringTasks == 1)
					{
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.isDuring)
							{
								finalState = visibilityStateHelper.state;
							}
						}
					}
					else if (numbOfDuringTasks == 0 && allBeforeOrAlldone)
					{
						var earliestStart = new DateTime(2900, 01, 01);
						VisibilityStateHelper workingVisibilityHelper=null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.taskactrow.actrow.StartDate <= earliestStart)
							{
								 earliestStart = visibilityStateHelper.taskactrow.actrow.StartDate;
								workingVisibilityHelper = visibilityStateHelper;
							}
						}
						finalState =workingVisibilityHelper.state;
					}
					else if (numbOfDuringTasks == 0 && !allBeforeOrAlldone)
					{
						var latestEnd = new DateTime(1900, 01, 01);
						VisibilityStateHelper workingVisibilityHelper = null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.taskactrow.actrow.EndDate < this.selectedTime.Value &&  visibilityStateHelper.taskactrow.actrow.EndDate >= latestEnd)
							{
								latestEnd = visibilityStateHelper.taskactrow.actrow.EndDate;
								if (workingVisibilityHelper==null||workingVisibilityHelper.taskactrow.actrow.EndDate < latestEnd||visibilityStateHelper.state < workingVisibilityHelper.state)
								{
								workingVisibilityHelper = visibilityStateHelper;
								}
							}
						}
						finalState = workingVisibilityHelper.state;
					}
					else
					{
						VisibilityStateHelper workingVisibilityHelper = null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (workingVisibilityHelper == null || workingVisibilityHelper.state < visibilityStateHelper.state) {
								workingVisibilityHelper = visibilityStateHelper;
							}
						}

						finalState = workingVisibilityHelper.state;
					}


					//At this stage, we have figured the group state out and we update the model.
					switch (finalState)
					{
						case VisibilityStates.HighVisible:
							if (!group.IsVisible)
								group.IsVisible = true;
							if (!group.IsHighlighted)
								group.IsHighlighted = true;

							break;
						case VisibilityStates.Visible:
							if (!group.IsVisible)
								group.IsVisible = true;
							if (group.IsHighlighted)
								group.IsHighlighted = false;

							break;
						case VisibilityStates.Removed:
							if (group.IsVisible)
								group.IsVisible = false;
							if (group.IsHighlighted)
								group.IsHighlighted = false;

							break;
					}
				}
			}
		}

		private void updateGroupStatesWithDuplicates()
		{
			var transitionStatus = new Dictionary<string, List<TaskActRow>>();

			for (int i = 0; i < Schedule.ActivityTimeline.Rows.Count; i++)
			{
				ScheduleDataSet.ActivityTimelineRow actrow = (ScheduleDataSet.ActivityTimelineRow)Schedule.ActivityTimeline.Rows[i];
				long taskid = actrow.TaskId;
				ScheduleDataSet.TaskRow taskrow = Schedule.Task.FindById(taskid);
				var taskActRow = new TaskActRow();
				taskActRow.actrow = actrow;
				taskActRow.taskrow = taskrow;
				
				if (!taskrow.IsVmGroupNull() && taskrow.VmGroup != "")
				{
					if (!transitionStatus.ContainsKey(taskrow.VmGroup))
					{
						transitionStatus.Add(taskrow.VmGroup, new List<TaskActRow>());
					}
					transitionStatus[taskrow.VmGroup].Add(taskActRow);
				}
			}

			// Get all groups once...
			var groupDictionary = new Dictionary<string, VdcVmGroup>();
			var uniqueGroups = new List<VdcVmGroup>();
			foreach (IVdcObject vo in VdcProject.Instance.Store)
			{
				if (vo is VdcVmGroup)
				{
					uniqueGroups.Add(vo as VdcVmGroup);
					if (!groupDictionary.ContainsKey((vo as VdcVmGroup).Name))
					{
						groupDictionary.Add((vo as VdcVmGroup).Name, vo as VdcVmGroup);
					}
				}
			}
			foreach (KeyValuePair<string, List<TaskActRow>> stat in transitionStatus)
			{
				string name = stat.Key;
				List<TaskActRow> rowsToConsider = stat.Value;

				IVdcExplorable group = null;
				
				if (groupDictionary.ContainsKey(name))
				{
					group = groupDictionary[name];
					

					var visibilityStates = new List<VisibilityStateHelper>();

					int numbOfDuringTasks = 0;
					bool allBeforeOrAlldone = true;

					foreach (TaskActRow workTask in rowsToConsider)
					{
						ScheduleDataSet.TaskRow taskrow = workTask.taskrow; //can be used two query actrow if needed

						ScheduleDataSet.ActivityTimelineRow actrow = workTask.actrow;

						int transition = getEnumValueWithName(taskrow.Transition);
						bool showing = false;
						bool highlighted = false;
						DateTime taskStart = actrow.StartDate;
						DateTime taskEnd = actrow.EndDate;

						var visibilityStateHelper = new VisibilityStateHelper();
						visibilityStateHelper.taskactrow = workTask;
						if (selectedTime.Value < taskStart)
						{ //Before the task
							showing = (transition & (int)GroupStateTransitions.BeforeVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.BeforeHighlighted) > 0;
						}
						else if (selectedTime.Value > taskEnd)
						{ //After the task
							showing = (transition & (int)GroupStateTransitions.AfterVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.AfterHighlighted) > 0;
							allBeforeOrAlldone = false;
						}
						else //During the task
						{
							showing = (transition & (int)GroupStateTransitions.DuringVisible) > 0;
							highlighted = (transition & (int)GroupStateTransitions.DuringHighlighted) > 0;
							allBeforeOrAlldone = false;
							visibilityStateHelper.isDuring = true;
							numbOfDuringTasks++;
						}

						if (showing && highlighted)
						{
							visibilityStateHelper.state = VisibilityStates.HighVisible;
						}
						else if (showing)
						{
							visibilityStateHelper.state = VisibilityStates.Visible;
						}
						else
						{
							visibilityStateHelper.state = VisibilityStates.Removed;
						}

						visibilityStates.Add(visibilityStateHelper);
					}

					// Handle the visibilityStates
					var finalState = VisibilityStates.Visible;
					if (numbOfDuringTasks == 1)
					{
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.isDuring)
							{
								finalState = visibilityStateHelper.state;
							}
						}
					}
					else if (numbOfDuringTasks == 0 && allBeforeOrAlldone)
					{
						var earliestStart = new DateTime(2900, 01, 01);
						VisibilityStateHelper workingVisibilityHelper = null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.taskactrow.actrow.StartDate <= earliestStart)
							{
								earliestStart = visibilityStateHelper.taskactrow.actrow.StartDate;
								workingVisibilityHelper = visibilityStateHelper;
							}
						}
						finalState = workingVisibilityHelper.state;
					}
					else if (numbOfDuringTasks == 0 && !allBeforeOrAlldone)
					{
						var latestEnd = new DateTime(1900, 01, 01);
						VisibilityStateHelper workingVisibilityHelper = null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (visibilityStateHelper.taskactrow.actrow.EndDate < this.selectedTime.Value && visibilityStateHelper.taskactrow.actrow.EndDate >= latestEnd)
							{
								latestEnd = visibilityStateHelper.taskactrow.actrow.EndDate;
								if (workingVisibilityHelper == null || workingVisibilityHelper.taskactrow.actrow.EndDate < latestEnd || visibilityStateHelper.state < workingVisibilityHelper.state)
								{
									workingVisibilityHelper = visibilityStateHelper;
								}
							}
						}
						finalState = workingVisibilityHelper.state;
					}
					else
					{
						VisibilityStateHelper workingVisibilityHelper = null;
						foreach (var visibilityStateHelper in visibilityStates)
						{
							if (workingVisibilityHelper == null || workingVisibilityHelper.state < visibilityStateHelper.state)
							{
								workingVisibilityHelper = visibilityStateHelper;
							}
						}

						finalState = workingVisibilityHelper.state;
					}


					//At this stage, we have figured the group state out and we update the model.
					switch (finalState)
					{
						case VisibilityStates.HighVisible:
							if (!group.IsVisible)
								group.IsVisible = true;
							if (!group.IsHighlighted)
								group.IsHighlighted = true;

							// update the duplicates as well
							foreach (var uniqueGroup in uniqueGroups)
							{
								if (uniqueGroup != group && uniqueGroup.Name == group.Name)
								{
									uniqueGroup.IsVisible = group.IsVisible;
									uniqueGroup.IsHighlighted = group.IsHighlighted;
								}
							}
							break;
						case VisibilityStates.Visible:
							if (!group.IsVisible)
								group.IsVisible = true;
							if (group.IsHighlighted)
								group.IsHighlighted = false;
							// update the duplicates as well
							foreach (var uniqueGroup in uniqueGroups)
							{
								if (uniqueGroup != group && uniqueGroup.Name == group.Name)
								{
									uniqueGroup.IsVisible = group.IsVisible;
									uniqueGroup.IsHighlighted = group.IsHighlighted;
								}
							}
							break;
						case VisibilityStates.Removed:
							if (group.IsVisible)
								group.IsVisible = false;
							if (group.IsHighlighted)
								group.IsHighlighted = false;
							// update the duplicates as well
							foreach (var uniqueGroup in uniqueGroups)
							{
								if (uniqueGroup != group && uniqueGroup.Name == group.Name)
								{
									uniqueGroup.IsVisible = group.IsVisible;
									uniqueGroup.IsHighlighted = group.IsHighlighted;
								}
							}
							break;
					}
				}
			}
		}

		void FiveDViewModel_OnSelectedTimeChanged(object sender, ObjectChangedEventArgs<DateTime> e)
		{
			updateGroupStatesWithDuplicates();
		}

		public enum VisibilityStates
		{
			HighVisible = 1,
			Visible = 2,
			Removed = 3
		}

		private class VisibilityStateHelperComparer : IComparer<VisibilityStateHelper>
		{
			public int Compare(VisibilityStateHelper x, VisibilityStateHelper y)
			{
				return x.state.CompareTo(y.state);
			}
		}
		private class VisibilityStateHelper
		{
			public VisibilityStates state;
			public bool isDuring;
			public TaskActRow taskactrow;
			
		}

		public enum GroupStateTransitions
		{
			BeforeVisible = 1,
			BeforeHighlighted = 2,
			DuringVisible = 4,
			DuringHighlighted = 8,
			AfterVisible = 16,
			AfterHighlighted = 32,
			Differentiator = 64
		}
		#endregion

		private int getEnumValueWithName(string name)
		{
			name = name.Replace(" ","");
			name = name.Replace("-","");
			string[] transitionNames = Enum.GetNames(typeof(TransitionHandler.Transition));
			Array transitionValues = Enum.GetValues(typeof(TransitionHandler.Transition));
			int i = 0;
			foreach (string transitionName in transitionNames)
			{
				if (transitionName.ToLower() == name.ToLower())
				{
					return (int)transitionValues.GetValue(i);
				}
				i++;
			}
			return -1;
		}


		public void NewScheduleDataSet(string name)
		{
			if(OnScheduleDataSetLoading!=null)
			OnScheduleDataSetLoading();
			Schedule = new ScheduleDataSet();
			_schedule.DataSetName = name;
			if (OnScheduleDataSetLoaded!=null)
			OnScheduleDataSetLoaded();
		}

		private void Project_BeforeProjectSave(object sender, EventArgs e)
		{
		}

		private void ReassignTransitionHandler()
		{
			if (transitionHandler != null)
				transitionHandler.Dispose();

			transitionHandler = new TransitionHandler(this);
		}

		#region Event handler bindings
		public void BindToSchedule()
		{
			ReassignTransitionHandler();

			_schedule.Task.TaskRowChanged +=
				new ScheduleDataSet.TaskRowChangeEventHandler(Task_TaskRowChanged);

			_schedule.ActivityTimeline.ActivityTimelineRowChanged +=
				new ScheduleDataSet.ActivityTimelineRowChangeEventHandler(ActivityTimeline_ActivityTimelineRowChanged);

			_schedule.ActivityTimeline.ActivityTimelineRowDeleting += ActivityTimeline_ActivityTimelineRowDeleting;
			_schedule.ActivityTimeline.ActivityTimelineRowDeleted += ActivityTimeline_ActivityTimelineRowDeleted;
		}

		public void UnbindFromSchedule()
		{
			if (_schedule == null || _schedule.Task == null) return;
			_schedule.Task.TaskRowChanged -=
				new ScheduleDataSet.TaskRowChangeEventHandler(Task_TaskRowChanged);

			_schedule.ActivityTimeline.ActivityTimelineRowChanged -=
				new ScheduleDataSet.ActivityTimelineRowChangeEventHandler(ActivityTimeline_ActivityTimelineRowChanged);

			_schedule.ActivityTimeline.ActivityTimelineRowDeleting -= ActivityTimeline_ActivityTimelineRowDeleting;
			_schedule.ActivityTimeline.ActivityTimelineRowDeleted -= ActivityTimeline_ActivityTimelineRowDeleted;
		}

		public void Task_TaskRowChanged(object sender, ScheduleDataSet.TaskRowChangeEvent e)
		{
			CalculateAndSetCostAtSelectedTime(sender, new PropertyChangedEventArgs("Cost"));

			updateGroupStatesWithDuplicates();

			if (OnScheduleDataSetTaskRowChanged != null)
				OnScheduleDataSetTaskRowChanged(sender, e);
		}

		public void ActivityTimeline_ActivityTimelineRowChanged(object sender,ScheduleDataSet.ActivityTimelineRowChangeEvent e)
		{
			CalculateAndSetCostAtSelectedTime(sender, new PropertyChangedEventArgs("Cost"));
			updateGroupStatesWithDuplicates();
			if (OnScheduleDataSetActivityTimelineRowChanged != null)
				OnScheduleDataSetActivityTimelineRowChanged(sender, e);
		}

		void ActivityTimeline_ActivityTimelineRowDeleting(object sender, ScheduleDataSet.ActivityTimelineRowChangeEvent e)
		{
			// Delete associated task row, too
			ScheduleDataSet.ActivityTimelineRow row = e.Row;

			if (row.TaskRow == null) return;

			string groupName = row.TaskRow.VmGroup;
			groupBeingDeleted = GetGroup(groupName);

			var actId = row.TaskId;
			var taskRow = Schedule.Task.FindById(actId);
			_schedule.Task.RemoveTaskRow(taskRow);
		}

		void ActivityTimeline_ActivityTimelineRowDeleted(object sender, ScheduleDataSet.ActivityTimelineRowChangeEvent e)
		{
			CalculateAndSetCostAtSelectedTime(sender, new PropertyChangedEventArgs("Cost"));
			updateGroupStatesWithDuplicates();
		}

		IVdcExplorable groupBeingDeleted = null;
		private IVdcExplorable GetGroup(string groupName)
		{
			var matchGroup = from g in VdcProject.Instance.Store where g is IVdcExplorable && (g as IVdcExplorable).Name == groupName select g;
			if (matchGroup.Count() > 0)
				return matchGroup.First() as IVdcExplorable;
			return null;
		}
		#endregion

		#region Coloring

		void coloringTheme_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(ColoringTheme)) return;

			if (ColoringTheme == "Original")
				ResetOriginalColors();
			else
				Colorize(ColoringTheme);
		}

		private string Colorize(string selectedCostText)
		{
			if (originalColors == null)
				SaveOriginalColors();

			var field = FiveDConstants.ColumnCost;
			if (Schedule.CostFields.Count > 0)
				field = ((Schedule.CostFields.Select("Name = '" + selectedCostText.Replace("'", "''") + "'"))[0] as ScheduleDataSet.CostFieldsRow).DataColumnName;


			var vmGroups = new Dictionary<string, double>();

			foreach (DataRow dr in Schedule.ActivityTimeline.Rows)
			{
				var taskRow = ((ScheduleDataSet.ActivityTimelineRow) dr).TaskRow;
				double cost = 0;
				if (!taskRow.IsNull(field))
					cost = (double)taskRow[field];
				
				var vmgroup = taskRow.VmGroup;
				if (!string.IsNullOrEmpty(vmgroup))
					vmGroups[vmgroup] = cost;
			}

			var costs = new List<double>();
			foreach (var vmgroup in vmGroups.Values)
				costs.Add(vmgroup);


			var colorMap = HighlightCalculator.BuildColorMap(costs);
			foreach (var o in VdcProject.Instance.Store)
			{
				if (o is VdcVmGroup)
				{
					var vmgroup = (VdcVmGroup) o;
					if (vmGroups.ContainsKey(vmgroup.Name) && colorMap.ContainsKey(vmGroups[vmgroup.Name]))
					{
						vmgroup.HighlightColor = colorMap[vmGroups[vmgroup.Name]];
						vmgroup.IsHighlighted = true;
					}

				}
			}

			return field;
		}

		private void SaveOriginalColors()
		{
			var newOriginalColors = new Dictionary<string, Color>();
			foreach (DataRow dr in Schedule.ActivityTimeline.Rows)
			{
				var vmgroup = ((ScheduleDataSet.ActivityTimelineRow)dr).TaskRow.VmGroup;
				if (!string.IsNullOrEmpty(vmgroup))
					newOriginalColors[vmgroup] = Color.Black;
			}


			foreach (var o in VdcProject.Instance.Store)
			{
				if (o is VdcVmGroup)
				{
					var vmgroup = (VdcVmGroup)o;
					if (newOriginalColors.ContainsKey(vmgroup.Name))
					{
						newOriginalColors[vmgroup.Name] = vmgroup.HighlightColor;
					}
				}
			}

			originalColors = newOriginalColors;
		}

		private void ResetOriginalColors()
		{
			if (originalColors == null) return;
			foreach (var o in VdcProject.Instance.Store)
			{
				if (o is VdcVmGroup)
				{
					var vmgroup = (VdcVmGroup)o;
					if (originalColors.ContainsKey(vmgroup.Name))
					{
						vmgroup.HighlightColor = originalColors[vmgroup.Name];
					}
				}
			}

		}

		#endregion

		#region Import / Export
		
		public void ImportDataFromIlogXml(string xmlFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(xmlFile);

			// Clear any existing data.
			Schedule.Clear();
		}

		private long GetNextId()
		{
			if (Schedule.ScheduleEvent.Rows.Count == 0) return 1;

			return (from maxId in Schedule.ScheduleEvent.AsEnumerable() select maxId.Id).Max() + 1;
		}

		public void ImportFromModelGroups()
		{
			RaiseOnScheduleDataSetLoading();
			var allGroups = VdcProject.Instance.Store.Where(g => g is VdcVmGroup);
			
			var uniqueGroups = new List<VdcVmGroup>();
			foreach (VdcVmGroup grp in allGroups)
			{
				bool foundGroup = false;
				foreach (VdcVmGroup uniqueGroup in uniqueGroups)
				{
					if (grp.Name == uniqueGroup.Name)
					{
						foundGroup = true;
					}
				}
				if (!foundGroup)
				{
					uniqueGroups.Add(grp);
				}
			}
			var newAdds = 0;
			foreach (VdcVmGroup grp in uniqueGroups)
			{
				bool foundTask = false;
				foreach (ScheduleDataSet.TaskRow task in Schedule.Task)
				{
					if(task.Name == grp.Name)
					{
						foundTask = true;
						break;
					}
				}
				if (!foundTask)
				{
					ScheduleDataSet.TaskRow newTask = Schedule.Task.NewTaskRow();
					newTask.Name = grp.Name;
					newTask.VmGroup = grp.Name;
					newTask.Cost = 0;
					newTask.TransitionEnum = TransitionHandler.Transition.AddHighlight;
					newTask.Source = "vm";
					Schedule.Task.AddTaskRow(newTask);

					ScheduleDataSet.ActivityTimelineRow newAct = Schedule.ActivityTimeline.NewActivityTimelineRow();
					newAct.TaskRow = newTask;
					newAct.TaskId = newTask.Id;
					newAct.StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
					newAct.EndDate = newAct.StartDate.Add(new TimeSpan(30, 0, 0, 0));
					Schedule.ActivityTimeline.AddActivityTimelineRow(newAct);
					newAdds++;
				}
			}
			System.Windows.Forms.MessageBox.Show(newAdds + " new tasks added", "Create Tasks from groups", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			RaiseOnScheduleDataSetLoaded();
		}

		private void StorePreviousSelectedTime(object x, PropertyChangingEventArgs y)
		{
			previousSelectedTime = selectedTime.Value;
		}
		
		private class TaskActRow
		{
			public ScheduleDataSet.ActivityTimelineRow actrow;
			public ScheduleDataSet.TaskRow taskrow;
		}
		#endregion
	}
}
