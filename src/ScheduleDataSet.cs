using System;
using System.Data;

namespace VdcModuleFived
{
    /// <summary>
    /// The schedule: tasks, their activities on the timeline, the cost fields shown for them, the
    /// task-to-group mappings and schedule events. Typed access to the members the plug-in uses;
    /// a string column that holds no value reads null.
    /// </summary>
    public class ScheduleDataSet : DataSet
    {
        private const string TaskActivityTimelineRelationName = "Task_ActivityTimeline";

        public ScheduleDataSet()
        {
            DataSetName = "ScheduleDataSet";
            Task = new TaskDataTable();
            ActivityTimeline = new ActivityTimelineDataTable();
            CostFields = new CostFieldsDataTable();
            GroupMapping = new GroupMappingDataTable();
            ScheduleEvent = new ScheduleEventDataTable();
            Tables.AddRange(new DataTable[] { Task, ActivityTimeline, CostFields, GroupMapping, ScheduleEvent });
            Relations.Add(TaskActivityTimelineRelationName, Task.IdColumn, ActivityTimeline.TaskIdColumn);
        }

        public TaskDataTable Task { get; private set; }

        public ActivityTimelineDataTable ActivityTimeline { get; private set; }

        public CostFieldsDataTable CostFields { get; private set; }

        public GroupMappingDataTable GroupMapping { get; private set; }

        public ScheduleEventDataTable ScheduleEvent { get; private set; }

        /// <summary>
        /// Without any cost field, the task's Cost column becomes the cost field "Cost".
        /// </summary>
        public void EnsureHaveCostColumn()
        {
            if (CostFields.Count == 0)
                CostFields.AddCostFieldsRow(FiveDConstants.ColumnCost, FiveDConstants.ColumnCost);
        }

        private static DataColumn AddKeyColumn(DataTable table)
        {
            var id = table.Columns.Add("Id", typeof(long));
            id.AutoIncrement = true;
            table.PrimaryKey = new[] { id };
            return id;
        }

        public delegate void TaskRowChangeEventHandler(object sender, TaskRowChangeEvent e);

        public delegate void ActivityTimelineRowChangeEventHandler(object sender, ActivityTimelineRowChangeEvent e);

        public delegate void CostFieldsRowChangeEventHandler(object sender, CostFieldsRowChangeEvent e);

        #region Tables

        public class TaskDataTable : TypedTableBase<TaskRow>
        {
            public TaskDataTable()
            {
                TableName = "Task";
                IdColumn = AddKeyColumn(this);
                NameColumn = Columns.Add("Name", typeof(string));
                ParentIdColumn = Columns.Add("ParentId", typeof(long));
                CostColumn = Columns.Add("Cost", typeof(double));
                TransitionColumn = Columns.Add("Transition", typeof(string));
                SourceColumn = Columns.Add("Source", typeof(string));
                VmGroupColumn = Columns.Add("VmGroup", typeof(string));
                CustomCostAColumn = Columns.Add("CustomCostA", typeof(double));
                CustomCostBColumn = Columns.Add("CustomCostB", typeof(double));
                CustomCostCColumn = Columns.Add("CustomCostC", typeof(double));
                CustomCostDColumn = Columns.Add("CustomCostD", typeof(double));
                CustomCostEColumn = Columns.Add("CustomCostE", typeof(double));
            }

            public DataColumn IdColumn { get; private set; }
            public DataColumn NameColumn { get; private set; }
            public DataColumn ParentIdColumn { get; private set; }
            public DataColumn CostColumn { get; private set; }
            public DataColumn TransitionColumn { get; private set; }
            public DataColumn SourceColumn { get; private set; }
            public DataColumn VmGroupColumn { get; private set; }
            public DataColumn CustomCostAColumn { get; private set; }
            public DataColumn CustomCostBColumn { get; private set; }
            public DataColumn CustomCostCColumn { get; private set; }
            public DataColumn CustomCostDColumn { get; private set; }
            public DataColumn CustomCostEColumn { get; private set; }

            public TaskRow this[int index]
            {
                get { return (TaskRow)Rows[index]; }
            }

            public event TaskRowChangeEventHandler TaskRowChanged;

            public TaskRow NewTaskRow()
            {
                return (TaskRow)NewRow();
            }

            public void AddTaskRow(TaskRow row)
            {
                Rows.Add(row);
            }

            public void RemoveTaskRow(TaskRow row)
            {
                Rows.Remove(row);
            }

            public TaskRow FindById(long id)
            {
                return (TaskRow)Rows.Find(id);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TaskRow(builder);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (TaskRowChanged != null)
                    TaskRowChanged(this, new TaskRowChangeEvent((TaskRow)e.Row, e.Action));
            }
        }

        public class ActivityTimelineDataTable : TypedTableBase<ActivityTimelineRow>
        {
            public ActivityTimelineDataTable()
            {
                TableName = "ActivityTimeline";
                IdColumn = AddKeyColumn(this);
                TaskIdColumn = Columns.Add("TaskId", typeof(long));
                StartDateColumn = Columns.Add("StartDate", typeof(DateTime));
                EndDateColumn = Columns.Add("EndDate", typeof(DateTime));
            }

            public DataColumn IdColumn { get; private set; }
            public DataColumn TaskIdColumn { get; private set; }
            public DataColumn StartDateColumn { get; private set; }
            public DataColumn EndDateColumn { get; private set; }

            public ActivityTimelineRow this[int index]
            {
                get { return (ActivityTimelineRow)Rows[index]; }
            }

            public event ActivityTimelineRowChangeEventHandler ActivityTimelineRowChanged;
            public event ActivityTimelineRowChangeEventHandler ActivityTimelineRowDeleting;
            public event ActivityTimelineRowChangeEventHandler ActivityTimelineRowDeleted;

            public ActivityTimelineRow NewActivityTimelineRow()
            {
                return (ActivityTimelineRow)NewRow();
            }

            public void AddActivityTimelineRow(ActivityTimelineRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ActivityTimelineRow(builder);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (ActivityTimelineRowChanged != null)
                    ActivityTimelineRowChanged(this, new ActivityTimelineRowChangeEvent((ActivityTimelineRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (ActivityTimelineRowDeleting != null)
                    ActivityTimelineRowDeleting(this, new ActivityTimelineRowChangeEvent((ActivityTimelineRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (ActivityTimelineRowDeleted != null)
                    ActivityTimelineRowDeleted(this, new ActivityTimelineRowChangeEvent((ActivityTimelineRow)e.Row, e.Action));
            }
        }

        public class CostFieldsDataTable : TypedTableBase<CostFieldsRow>
        {
            public CostFieldsDataTable()
            {
                TableName = "CostFields";
                NameColumn = Columns.Add("Name", typeof(string));
                DataColumnNameColumn = Columns.Add("DataColumnName", typeof(string));
            }

            public DataColumn NameColumn { get; private set; }
            public DataColumn DataColumnNameColumn { get; private set; }

            public int Count
            {
                get { return Rows.Count; }
            }

            public event CostFieldsRowChangeEventHandler CostFieldsRowChanged;

            public CostFieldsRow AddCostFieldsRow(string name, string dataColumnName)
            {
                var row = (CostFieldsRow)NewRow();
                row.Name = name;
                row.DataColumnName = dataColumnName;
                Rows.Add(row);
                return row;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CostFieldsRow(builder);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (CostFieldsRowChanged != null)
                    CostFieldsRowChanged(this, new CostFieldsRowChangeEvent((CostFieldsRow)e.Row, e.Action));
            }
        }

        public class GroupMappingDataTable : TypedTableBase<GroupMappingRow>
        {
            public GroupMappingDataTable()
            {
                TableName = "GroupMapping";
                NameColumn = Columns.Add("Name", typeof(string));
                VmGroupColumn = Columns.Add("VmGroup", typeof(string));
            }

            public DataColumn NameColumn { get; private set; }
            public DataColumn VmGroupColumn { get; private set; }

            public GroupMappingRow AddGroupMappingRow(string name, string vmGroup)
            {
                var row = (GroupMappingRow)NewRow();
                row.Name = name;
                row.VmGroup = vmGroup;
                Rows.Add(row);
                return row;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new GroupMappingRow(builder);
            }
        }

        public class ScheduleEventDataTable : TypedTableBase<ScheduleEventRow>
        {
            public ScheduleEventDataTable()
            {
                TableName = "ScheduleEvent";
                IdColumn = AddKeyColumn(this);
            }

            public DataColumn IdColumn { get; private set; }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScheduleEventRow(builder);
            }
        }

        #endregion

        #region Rows

        public class TaskRow : DataRow
        {
            private readonly TaskDataTable _table;

            internal TaskRow(DataRowBuilder builder)
                : base(builder)
            {
                _table = (TaskDataTable)Table;
            }

            public long Id
            {
                get { return (long)this[_table.IdColumn]; }
                set { this[_table.IdColumn] = value; }
            }

            public string Name
            {
                get { return this[_table.NameColumn] as string; }
                set { this[_table.NameColumn] = value; }
            }

            public long ParentId
            {
                get { return (long)this[_table.ParentIdColumn]; }
                set { this[_table.ParentIdColumn] = value; }
            }

            public double Cost
            {
                get { return (double)this[_table.CostColumn]; }
                set { this[_table.CostColumn] = value; }
            }

            public string Transition
            {
                get { return this[_table.TransitionColumn] as string; }
                set { this[_table.TransitionColumn] = value; }
            }

            /// <summary>
            /// The Transition column as the enum: read as FiveDViewModel reads it (spaces and
            /// dashes left out, letter case ignored, -1 when no member matches), written as the
            /// member's name.
            /// </summary>
            public TransitionHandler.Transition TransitionEnum
            {
                get
                {
                    var name = (Transition ?? "").Replace(" ", "").Replace("-", "");
                    foreach (TransitionHandler.Transition transition in Enum.GetValues(typeof(TransitionHandler.Transition)))
                    {
                        if (transition.ToString().ToLower() == name.ToLower())
                            return transition;
                    }
                    return (TransitionHandler.Transition)(-1);
                }
                set { Transition = value.ToString(); }
            }

            public string Source
            {
                get { return this[_table.SourceColumn] as string; }
                set { this[_table.SourceColumn] = value; }
            }

            public string VmGroup
            {
                get { return this[_table.VmGroupColumn] as string; }
                set { this[_table.VmGroupColumn] = value; }
            }

            public double CustomCostA
            {
                get { return (double)this[_table.CustomCostAColumn]; }
                set { this[_table.CustomCostAColumn] = value; }
            }

            public double CustomCostB
            {
                get { return (double)this[_table.CustomCostBColumn]; }
                set { this[_table.CustomCostBColumn] = value; }
            }

            public double CustomCostC
            {
                get { return (double)this[_table.CustomCostCColumn]; }
                set { this[_table.CustomCostCColumn] = value; }
            }

            public double CustomCostD
            {
                get { return (double)this[_table.CustomCostDColumn]; }
                set { this[_table.CustomCostDColumn] = value; }
            }

            public double CustomCostE
            {
                get { return (double)this[_table.CustomCostEColumn]; }
                set { this[_table.CustomCostEColumn] = value; }
            }

            public bool IsParentIdNull()
            {
                return IsNull(_table.ParentIdColumn);
            }

            public bool IsVmGroupNull()
            {
                return IsNull(_table.VmGroupColumn);
            }

            public ActivityTimelineRow[] GetActivityTimelineRows()
            {
                return Array.ConvertAll(GetChildRows(TaskActivityTimelineRelationName), r => (ActivityTimelineRow)r);
            }
        }

        public class ActivityTimelineRow : DataRow
        {
            private readonly ActivityTimelineDataTable _table;

            internal ActivityTimelineRow(DataRowBuilder builder)
                : base(builder)
            {
                _table = (ActivityTimelineDataTable)Table;
            }

            public long TaskId
            {
                get { return (long)this[_table.TaskIdColumn]; }
                set { this[_table.TaskIdColumn] = value; }
            }

            public DateTime StartDate
            {
                get { return (DateTime)this[_table.StartDateColumn]; }
                set { this[_table.StartDateColumn] = value; }
            }

            public DateTime EndDate
            {
                get { return (DateTime)this[_table.EndDateColumn]; }
                set { this[_table.EndDateColumn] = value; }
            }

            public TaskRow TaskRow
            {
                get { return (TaskRow)GetParentRow(TaskActivityTimelineRelationName); }
                set { SetParentRow(value, Table.DataSet.Relations[TaskActivityTimelineRelationName]); }
            }
        }

        public class CostFieldsRow : DataRow
        {
            private readonly CostFieldsDataTable _table;

            internal CostFieldsRow(DataRowBuilder builder)
                : base(builder)
            {
                _table = (CostFieldsDataTable)Table;
            }

            public string Name
            {
                get { return this[_table.NameColumn] as string; }
                set { this[_table.NameColumn] = value; }
            }

            public string DataColumnName
            {
                get { return this[_table.DataColumnNameColumn] as string; }
                set { this[_table.DataColumnNameColumn] = value; }
            }
        }

        public class GroupMappingRow : DataRow
        {
            private readonly GroupMappingDataTable _table;

            internal GroupMappingRow(DataRowBuilder builder)
                : base(builder)
            {
                _table = (GroupMappingDataTable)Table;
            }

            public string Name
            {
                get { return this[_table.NameColumn] as string; }
                set { this[_table.NameColumn] = value; }
            }

            public string VmGroup
            {
                get { return this[_table.VmGroupColumn] as string; }
                set { this[_table.VmGroupColumn] = value; }
            }
        }

        public class ScheduleEventRow : DataRow
        {
            private readonly ScheduleEventDataTable _table;

            internal ScheduleEventRow(DataRowBuilder builder)
                : base(builder)
            {
                _table = (ScheduleEventDataTable)Table;
            }

            public long Id
            {
                get { return (long)this[_table.IdColumn]; }
            }
        }

        #endregion

        #region Row change events

        public class RowChangeEvent<TRow> : EventArgs where TRow : DataRow
        {
            public RowChangeEvent(TRow row, DataRowAction action)
            {
                Row = row;
                Action = action;
            }

            public TRow Row { get; private set; }

            public DataRowAction Action { get; private set; }
        }

        public class TaskRowChangeEvent : RowChangeEvent<TaskRow>
        {
            public TaskRowChangeEvent(TaskRow row, DataRowAction action)
                : base(row, action)
            {
            }
        }

        public class ActivityTimelineRowChangeEvent : RowChangeEvent<ActivityTimelineRow>
        {
            public ActivityTimelineRowChangeEvent(ActivityTimelineRow row, DataRowAction action)
                : base(row, action)
            {
            }
        }

        public class CostFieldsRowChangeEvent : RowChangeEvent<CostFieldsRow>
        {
            public CostFieldsRowChangeEvent(CostFieldsRow row, DataRowAction action)
                : base(row, action)
            {
            }
        }

        #endregion
    }
}
