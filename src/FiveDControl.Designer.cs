namespace VdcModuleFived
{
	using DevExpress.Utils;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Mask;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraTreeList.Columns;
	using System;
	using System.ComponentModel;
	using System.Data;
    using System.Collections.Generic;

    partial class FiveDControl
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiveDControl));
            DevExpress.XtraScheduler.TimeRuler timeRuler1 = new DevExpress.XtraScheduler.TimeRuler();
            DevExpress.XtraScheduler.TimeScaleYear timeScaleYear1 = new DevExpress.XtraScheduler.TimeScaleYear();
            DevExpress.XtraScheduler.TimeScaleQuarter timeScaleQuarter1 = new DevExpress.XtraScheduler.TimeScaleQuarter();
            DevExpress.XtraScheduler.TimeScaleMonth timeScaleMonth1 = new DevExpress.XtraScheduler.TimeScaleMonth();
            DevExpress.XtraScheduler.TimeScaleWeek timeScaleWeek1 = new DevExpress.XtraScheduler.TimeScaleWeek();
            DevExpress.XtraScheduler.TimeScaleDay timeScaleDay1 = new DevExpress.XtraScheduler.TimeScaleDay();
            DevExpress.XtraScheduler.TimeScaleHour timeScaleHour1 = new DevExpress.XtraScheduler.TimeScaleHour();
            DevExpress.XtraScheduler.TimeScaleFixedInterval timeScaleFixedInterval1 = new DevExpress.XtraScheduler.TimeScaleFixedInterval();
            DevExpress.XtraScheduler.TimeRuler timeRuler2 = new DevExpress.XtraScheduler.TimeRuler();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.resourcesTree1 = new DevExpress.XtraScheduler.UI.ResourcesTree();
            this.resourceTreeColumnId = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.resourceTreeColumnName = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.resourceTreeColumnVmGroup = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCost = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colTransition = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colCustomCostA = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.colCustomCostB = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.colCustomCostC = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.colCustomCostD = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.colCustomCostE = new DevExpress.XtraScheduler.Native.ResourceTreeColumn();
            this.contextMenuStrip_ResTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSiblingTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSubtaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
            this.schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.scheduleDataSet1 = new ScheduleDataSet();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resourcesTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.contextMenuStrip_ResTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleDataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.resourcesTree1);
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            this.splitContainerControl1.Panel2.Controls.Add(this.schedulerControl1);
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 605;
            // 
            // resourcesTree1
            // 
            this.resourcesTree1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.resourceTreeColumnId,
            this.resourceTreeColumnName,
            this.resourceTreeColumnVmGroup,
            this.colCost,
            this.colTransition,
            this.colCustomCostA,
            this.colCustomCostB,
            this.colCustomCostC,
            this.colCustomCostD,
            this.colCustomCostE});
            this.resourcesTree1.ContextMenuStrip = this.contextMenuStrip_ResTree;
            resources.ApplyResources(this.resourcesTree1, "resourcesTree1");
            this.resourcesTree1.Name = "resourcesTree1";
            this.resourcesTree1.OptionsBehavior.KeepSelectedOnClick = false;
            this.resourcesTree1.OptionsPrint.UsePrintStyles = true;
            this.resourcesTree1.OptionsSelection.MultiSelect = true;
            this.resourcesTree1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2});
            this.resourcesTree1.SchedulerControl = this.schedulerControl1;
            this.resourcesTree1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.resourcesTree1_MouseDown);
            this.resourcesTree1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.resourcesTree1_CellValueChanged);
            // 
            // resourceTreeColumnId
            // 
            resources.ApplyResources(this.resourceTreeColumnId, "resourceTreeColumnId");
            this.resourceTreeColumnId.FieldName = "Id";
            this.resourceTreeColumnId.Name = "resourceTreeColumnId";
            // 
            // resourceTreeColumnName
            // 
            resources.ApplyResources(this.resourceTreeColumnName, "resourceTreeColumnName");
            this.resourceTreeColumnName.FieldName = "Name";
            this.resourceTreeColumnName.Name = "resourceTreeColumnName";
            // 
            // resourceTreeColumnVmGroup
            // 
            resources.ApplyResources(this.resourceTreeColumnVmGroup, "resourceTreeColumnVmGroup");
            this.resourceTreeColumnVmGroup.ColumnEdit = this.repositoryItemLookUpEdit1;
            this.resourceTreeColumnVmGroup.FieldName = "VmGroup";
            this.resourceTreeColumnVmGroup.Name = "resourceTreeColumnVmGroup";
            // 
            // repositoryItemLookUpEdit1
            // 
            resources.ApplyResources(this.repositoryItemLookUpEdit1, "repositoryItemLookUpEdit1");
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemLookUpEdit1.Buttons"))))});
            this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            this.repositoryItemLookUpEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // 
            // colCost
            // 
            this.colCost.ColumnEdit = this.repositoryItemTextEdit1;
            this.colCost.FieldName = "Cost";
            this.colCost.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colCost.Name = "colCost";
            resources.ApplyResources(this.colCost, "colCost");
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEdit1.Mask.MaskType")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colTransition
            // 
            this.colTransition.ColumnEdit = this.repositoryItemComboBox1;
            this.colTransition.FieldName = "Transition";
            this.colTransition.Name = "colTransition";
            this.colTransition.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            resources.ApplyResources(this.colTransition, "colTransition");
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1"),
            resources.GetString("repositoryItemComboBox1.Items2"),
            resources.GetString("repositoryItemComboBox1.Items3"),
            resources.GetString("repositoryItemComboBox1.Items4"),
            resources.GetString("repositoryItemComboBox1.Items5"),
            resources.GetString("repositoryItemComboBox1.Items6"),
            resources.GetString("repositoryItemComboBox1.Items7")});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // colCustomCostA
            // 
            this.colCustomCostA.FieldName = "CustomCostA";
            this.colCustomCostA.Name = "colCustomCostA";
            resources.ApplyResources(this.colCustomCostA, "colCustomCostA");
            // 
            // colCustomCostB
            // 
            this.colCustomCostB.FieldName = "CustomCostB";
            this.colCustomCostB.Name = "colCustomCostB";
            resources.ApplyResources(this.colCustomCostB, "colCustomCostB");
            // 
            // colCustomCostC
            // 
            this.colCustomCostC.FieldName = "CustomCostC";
            this.colCustomCostC.Name = "colCustomCostC";
            resources.ApplyResources(this.colCustomCostC, "colCustomCostC");
            // 
            // colCustomCostD
            // 
            this.colCustomCostD.FieldName = "CustomCostD";
            this.colCustomCostD.Name = "colCustomCostD";
            resources.ApplyResources(this.colCustomCostD, "colCustomCostD");
            // 
            // colCustomCostE
            // 
            this.colCustomCostE.FieldName = "CustomCostE";
            this.colCustomCostE.Name = "colCustomCostE";
            resources.ApplyResources(this.colCustomCostE, "colCustomCostE");
            // 
            // contextMenuStrip_ResTree
            // 
            this.contextMenuStrip_ResTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.deleteBlockToolStripMenuItem,
            this.addSiblingTaskToolStripMenuItem,
            this.addSubtaskToolStripMenuItem});
            this.contextMenuStrip_ResTree.Name = "contextMenuStrip_ResTree";
            resources.ApplyResources(this.contextMenuStrip_ResTree, "contextMenuStrip_ResTree");
            this.contextMenuStrip_ResTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_ResTree_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Delete_Click);
            // 
            // deleteBlockToolStripMenuItem
            // 
            this.deleteBlockToolStripMenuItem.Name = "deleteBlockToolStripMenuItem";
            resources.ApplyResources(this.deleteBlockToolStripMenuItem, "deleteBlockToolStripMenuItem");
            this.deleteBlockToolStripMenuItem.Click += new System.EventHandler(this.deleteBlockToolStripMenuItem_Click);
            // 
            // addSiblingTaskToolStripMenuItem
            // 
            this.addSiblingTaskToolStripMenuItem.Name = "addSiblingTaskToolStripMenuItem";
            resources.ApplyResources(this.addSiblingTaskToolStripMenuItem, "addSiblingTaskToolStripMenuItem");
            this.addSiblingTaskToolStripMenuItem.Click += new System.EventHandler(this.addSiblingTaskToolStripMenuItem_Click);
            // 
            // addSubtaskToolStripMenuItem
            // 
            this.addSubtaskToolStripMenuItem.Name = "addSubtaskToolStripMenuItem";
            resources.ApplyResources(this.addSubtaskToolStripMenuItem, "addSubtaskToolStripMenuItem");
            this.addSubtaskToolStripMenuItem.Click += new System.EventHandler(this.addSubtaskToolStripMenuItem_Click);
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEdit2.Mask.MaskType")));
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // schedulerControl1
            // 
            this.schedulerControl1.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Gantt;
            resources.ApplyResources(this.schedulerControl1, "schedulerControl1");
            this.schedulerControl1.GroupType = DevExpress.XtraScheduler.SchedulerGroupType.Resource;
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.OptionsCustomization.AllowAppointmentConflicts = DevExpress.XtraScheduler.AppointmentConflictsMode.Forbidden;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentCreate = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentDelete = DevExpress.XtraScheduler.UsedAppointmentType.Custom;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentDragBetweenResources = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerControl1.OptionsCustomization.AllowInplaceEditor = DevExpress.XtraScheduler.UsedAppointmentType.None;
            this.schedulerControl1.Start = new System.DateTime(2012, 1, 1, 0, 0, 0, 0);
            this.schedulerControl1.Storage = this.schedulerStorage1;
            this.schedulerControl1.Views.DayView.Enabled = false;
            timeRuler1.TimeZone.DaylightBias = System.TimeSpan.Parse("-01:00:00");
            timeRuler1.TimeZone.DaylightDate = new System.DateTime(1, 3, 5, 3, 0, 0, 0);
            timeRuler1.TimeZone.DaylightZoneName = resources.GetString("timeRuler1.DaylightZoneName");
            timeRuler1.TimeZone.DisplayName = resources.GetString("timeRuler1.DisplayName");
            timeRuler1.TimeZone.StandardDate = new System.DateTime(1, 10, 5, 4, 0, 0, 0);
            timeRuler1.TimeZone.StandardZoneName = resources.GetString("timeRuler1.StandardZoneName");
            timeRuler1.TimeZone.UtcOffset = System.TimeSpan.Parse("07:00:00");
            timeRuler1.UseClientTimeZone = false;
            this.schedulerControl1.Views.DayView.TimeRulers.Add(timeRuler1);
            this.schedulerControl1.Views.GanttView.Appearance.Appointment.BackColor = ((System.Drawing.Color)(resources.GetObject("schedulerControl1.Views.GanttView.Appearance.Appointment.BackColor")));
            this.schedulerControl1.Views.GanttView.Appearance.Appointment.BorderColor = ((System.Drawing.Color)(resources.GetObject("schedulerControl1.Views.GanttView.Appearance.Appointment.BorderColor")));
            this.schedulerControl1.Views.GanttView.Appearance.Appointment.Options.UseBackColor = true;
            this.schedulerControl1.Views.GanttView.Appearance.Appointment.Options.UseBorderColor = true;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.AppointmentHeight = 18;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.AppointmentInterspacing = 1;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.EndTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.PercentCompleteDisplayType = DevExpress.XtraScheduler.PercentCompleteDisplayType.Both;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.ShowRecurrence = false;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.ShowReminder = false;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.SnapToCellsMode = DevExpress.XtraScheduler.AppointmentSnapToCellsMode.Never;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.StartTimeVisibility = DevExpress.XtraScheduler.AppointmentTimeVisibility.Never;
            this.schedulerControl1.Views.GanttView.AppointmentDisplayOptions.TimeDisplayType = DevExpress.XtraScheduler.AppointmentTimeDisplayType.Text;
            timeScaleQuarter1.Enabled = false;
            timeScaleWeek1.Enabled = false;
            timeScaleDay1.Enabled = false;
            timeScaleHour1.Enabled = false;
            timeScaleFixedInterval1.Enabled = false;
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleYear1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleQuarter1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleMonth1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleWeek1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleDay1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleHour1);
            this.schedulerControl1.Views.GanttView.Scales.Add(timeScaleFixedInterval1);
            this.schedulerControl1.Views.MonthView.Enabled = false;
            this.schedulerControl1.Views.WeekView.Enabled = false;
            this.schedulerControl1.Views.WorkWeekView.Enabled = false;
            timeRuler2.TimeZone.DaylightBias = System.TimeSpan.Parse("-01:00:00");
            timeRuler2.TimeZone.DaylightDate = new System.DateTime(1, 3, 5, 3, 0, 0, 0);
            timeRuler2.TimeZone.DaylightZoneName = resources.GetString("timeRuler2.DaylightZoneName");
            timeRuler2.TimeZone.DisplayName = resources.GetString("timeRuler2.DisplayName");
            timeRuler2.TimeZone.StandardDate = new System.DateTime(1, 10, 5, 4, 0, 0, 0);
            timeRuler2.TimeZone.StandardZoneName = resources.GetString("timeRuler2.StandardZoneName");
            timeRuler2.TimeZone.UtcOffset = System.TimeSpan.Parse("07:00:00");
            timeRuler2.UseClientTimeZone = false;
            this.schedulerControl1.Views.WorkWeekView.TimeRulers.Add(timeRuler2);
            this.schedulerControl1.VisibleIntervalChanged += new System.EventHandler(this.schedulerControl1_VisibleIntervalChanged);
            this.schedulerControl1.AllowAppointmentDelete += new DevExpress.XtraScheduler.AppointmentOperationEventHandler(this.schedulerControl1_AllowAppointmentDelete);
            this.schedulerControl1.PopupMenuShowing += new DevExpress.XtraScheduler.PopupMenuShowingEventHandler(this.schedulerControl1_PopupMenuShowing);
            this.schedulerControl1.EditAppointmentFormShowing += new DevExpress.XtraScheduler.AppointmentFormEventHandler(this.schedulerControl1_EditAppointmentFormShowing);
            this.schedulerControl1.CustomDrawTimeCell += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawTimeCell);
            this.schedulerControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.schedulerControl1_Paint);
            this.schedulerControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseDown);
            this.schedulerControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseMove);
            // 
            // schedulerStorage1
            // 
            this.schedulerStorage1.Appointments.DataMember = "ActivityTimeline";
            this.schedulerStorage1.Appointments.DataSource = this.scheduleDataSet1;
            this.schedulerStorage1.Appointments.Mappings.AppointmentId = "Id";
            this.schedulerStorage1.Appointments.Mappings.End = "EndDate";
            this.schedulerStorage1.Appointments.Mappings.ResourceId = "TaskId";
            this.schedulerStorage1.Appointments.Mappings.Start = "StartDate";
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("VmGroup", "VmGroup"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("Transition", "Transition"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("Cost", "Cost"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("CustomCostA", "CustomCostA"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("CustomCostB", "CustomCostB"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("CustomCostC", "CustomCostC"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("CustomCostD", "CustomCostD"));
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new DevExpress.XtraScheduler.ResourceCustomFieldMapping("CustomCostE", "CustomCostE"));
            this.schedulerStorage1.Resources.DataMember = "Task";
            this.schedulerStorage1.Resources.DataSource = this.scheduleDataSet1;
            this.schedulerStorage1.Resources.Mappings.Caption = "Name";
            this.schedulerStorage1.Resources.Mappings.Id = "Id";
            this.schedulerStorage1.Resources.Mappings.ParentId = "ParentId";
            // 
            // scheduleDataSet1
            // 
            this.scheduleDataSet1.DataSetName = "ScheduleDataSet";
            this.scheduleDataSet1.Locale = new System.Globalization.CultureInfo("en-US");
            this.scheduleDataSet1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // FiveDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "FiveDControl";
            this.Load += new System.EventHandler(this.FiveDControl_Load);
            this.SizeChanged += new System.EventHandler(this.FiveDControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.resourcesTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.contextMenuStrip_ResTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerStorage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleDataSet1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraScheduler.UI.ResourcesTree resourcesTree1;
        
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraScheduler.SchedulerControl schedulerControl1;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn resourceTreeColumnVmGroup;
        private ScheduleDataSet scheduleDataSet1;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn resourceTreeColumnName;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colTransition;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCost;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_ResTree;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn resourceTreeColumnId;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCustomCostA;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCustomCostB;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCustomCostC;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCustomCostD;
        private DevExpress.XtraScheduler.Native.ResourceTreeColumn colCustomCostE;
        private System.Windows.Forms.ToolStripMenuItem addSiblingTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addSubtaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteBlockToolStripMenuItem;
        
        private void BeginUpdateMethod()
        {
            this.schedulerControl1.BeginUpdate();
            this.resourcesTree1.BeginUpdate();
        }

        private void EndUpdateMethod()
        {
            this.schedulerControl1.EndUpdate();
            this.resourcesTree1.EndUpdate();
        }
    }

}
