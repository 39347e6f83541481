/*
 * Toolbar for one FiveDControl. It has a date editor tied to the view model's SelectedTime and a
 * play button that runs a timer to step that time. It also shows a cost box refreshed from the
 * view model's cost at the selected time and a combo that picks the coloring theme. Playing lives
 * in a NotifyObject whose changes are forwarded through this control's PropertyChanged, which the
 * play button's binding listens to. FiveDControlParent must be set before the timer, date editor
 * or combo handlers run, because each one dereferences it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace VdcModuleFived
{
    public class FiveDToolsControl : XtraUserControl, INotifyPropertyChanged
    {
        private FiveDControl fiveDControlParent;
        private VdcCommon.NotifyObject<bool> playing;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelCost;
        private System.Windows.Forms.TextBox textEditCost;
        private DevExpress.XtraEditors.DateEdit dateEdit1;
        private DevExpress.XtraEditors.CheckButton checkButtonPlay;
        private DevExpress.XtraEditors.ZoomTrackBarControl trackBarControlSpeed;
        private System.Windows.Forms.Timer timerPlay;
        private System.Windows.Forms.ComboBox comboBoxColorize;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public FiveDToolsControl()
        {
            InitializeComponent();
            // The name "Playing" must match the property the check button binds to.
            playing = new VdcCommon.NotifyObject<bool>(false, "Playing", this, new PropertyChangedEventHandler(RaisePropertyChanged), null, null);
        }

        public FiveDControl FiveDControlParent
        {
            get { return fiveDControlParent; }
            set
            {
                // Null is ignored, so the current parent and its bindings stay in place.
                if (value == null) return;
                // The cost handler is detached from the old view model first, so it does not keep
                // updating this control after the swap.
                if (fiveDControlParent != null)
                    fiveDControlParent.ViewModel.CostAtSelectedTimeNotify.PropertyChanged -= CostAtSelectedTimeNotify_RaisePropertyChanged;
                fiveDControlParent = value;
                // Clearing before adding avoids binding the same property twice when the parent is
                // replaced.
                dateEdit1.DataBindings.Clear();
                checkButtonPlay.DataBindings.Clear();
                dateEdit1.DataBindings.Add("EditValue", fiveDControlParent.ViewModel, "SelectedTime");
                // OnPropertyChanged pushes a click into Playing at once instead of waiting for
                // validation.
                checkButtonPlay.DataBindings.Add("Checked", this, "Playing", false, DataSourceUpdateMode.OnPropertyChanged);
                // Starts or stops timerPlay whenever Playing changes.
                PlayingNotify.PropertyChanged += delegate(object x, PropertyChangedEventArgs y) { timerPlay.Enabled = Playing; };
                fiveDControlParent.ViewModel.CostAtSelectedTimeNotify.PropertyChanged += CostAtSelectedTimeNotify_RaisePropertyChanged;
            }
        }

        public VdcCommon.NotifyObject<bool> PlayingNotify { get { return playing; } }

        public bool Playing { get { return playing.Value; } set { playing.Value = value; } }

        private void CostAtSelectedTimeNotify_RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           // The "0" format rounds to a whole number, so 1234.56 shows as "1235".
           textEditCost.Text = fiveDControlParent.ViewModel.CostAtSelectedTime.ToString("0");
        }

        private void timerPlay_Tick(object sender, EventArgs e)
        {
            // The trackbar value counts days per tick, so 3 moves 1 March to 4 March, 0 holds
            // still, and negative values down to -10 play backwards.
            FiveDControlParent.ViewModel.SelectedTime = FiveDControlParent.ViewModel.SelectedTime.Add(new TimeSpan(trackBarControlSpeed.Value, 0, 0, 0)); 
        }

        private void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }

        private void dateEdit1_EditValueChanged(object sender, EventArgs e)
        {
            DateEdit myDateEdit = (DateEdit)sender;
            // Writes the picked date back explicitly, in addition to the data binding.
            FiveDControlParent.ViewModel.SelectedTime = myDateEdit.DateTime;
        }

        private void comboBoxColorize_DropDown(object sender, EventArgs e)
        {
            // Replacing DataSource resets the selection, so the current text is saved first and
            // restored afterwards.
            string storedSelectedText = comboBoxColorize.Text;
            comboBoxColorize.BeginUpdate();
            List<string> columnNames = new List<string>();
            // "Original" is always the first entry, and the schedule's cost field names follow it.
            columnNames.Add("Original");
            foreach (ScheduleDataSet.CostFieldsRow row in FiveDControlParent.ViewModel.Schedule.CostFields)
            {
                columnNames.Add(row.Name);
            }
            comboBoxColorize.DataSource = columnNames;
            comboBoxColorize.Text = storedSelectedText;
            comboBoxColorize.EndUpdate();
        }

        private void comboBoxColorize_SelectedValueChanged(object sender, EventArgs e)
        {
            // Passes the displayed text, either "Original" or a cost field name, as the theme.
            FiveDControlParent.ViewModel.ColoringTheme = comboBoxColorize.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo's SelectedIndex is set before its SelectedValueChanged handler is attached, so
        /// the initial selection does not call a handler that needs FiveDControlParent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiveDToolsControl));
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelCost = new System.Windows.Forms.Label();
            this.textEditCost = new System.Windows.Forms.TextBox();
            this.dateEdit1 = new DevExpress.XtraEditors.DateEdit();
            this.trackBarControlSpeed = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.checkButtonPlay = new DevExpress.XtraEditors.CheckButton();
            this.comboBoxColorize = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlSpeed.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSpeed
            // 
            this.labelSpeed.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelSpeed, "labelSpeed");
            this.labelSpeed.ForeColor = System.Drawing.Color.DimGray;
            this.labelSpeed.Name = "labelSpeed";
            // 
            // labelDate
            // 
            this.labelDate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.ForeColor = System.Drawing.Color.DimGray;
            this.labelDate.Name = "labelDate";
            // 
            // labelCost
            // 
            this.labelCost.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelCost, "labelCost");
            this.labelCost.ForeColor = System.Drawing.Color.DimGray;
            this.labelCost.Name = "labelCost";
            // 
            // textEditCost
            // 
            this.textEditCost.BackColor = System.Drawing.Color.Gainsboro;
            this.textEditCost.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textEditCost, "textEditCost");
            this.textEditCost.ForeColor = System.Drawing.Color.DimGray;
            this.textEditCost.Name = "textEditCost";
            // 
            // dateEdit1
            // 
            resources.ApplyResources(this.dateEdit1, "dateEdit1");
            this.dateEdit1.Name = "dateEdit1";
            this.dateEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEdit1.Properties.Buttons"))))});
            this.dateEdit1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEdit1.EditValueChanged += new System.EventHandler(this.dateEdit1_EditValueChanged);
            // 
            // trackBarControlSpeed
            // 
            resources.ApplyResources(this.trackBarControlSpeed, "trackBarControlSpeed");
            this.trackBarControlSpeed.Name = "trackBarControlSpeed";
            this.trackBarControlSpeed.Properties.Minimum = -10;
            this.trackBarControlSpeed.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            this.trackBarControlSpeed.Value = 1;
            // 
            // timerPlay
            // 
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // checkButtonPlay
            // 
            this.checkButtonPlay.Image = ((System.Drawing.Image)(resources.GetObject("checkButtonPlay.Image")));
            resources.ApplyResources(this.checkButtonPlay, "checkButtonPlay");
            this.checkButtonPlay.Name = "checkButtonPlay";
            // 
            // comboBoxColorize
            // 
            this.comboBoxColorize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColorize.FormattingEnabled = true;
            this.comboBoxColorize.Items.AddRange(new object[] {
            resources.GetString("comboBoxColorize.Items")});
            resources.ApplyResources(this.comboBoxColorize, "comboBoxColorize");
            this.comboBoxColorize.Name = "comboBoxColorize";
            this.comboBoxColorize.SelectedIndex = 0;
            this.comboBoxColorize.DropDown += new System.EventHandler(this.comboBoxColorize_DropDown);
            this.comboBoxColorize.SelectedValueChanged += new System.EventHandler(this.comboBoxColorize_SelectedValueChanged);
            // 
            // FiveDToolsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxColorize);
            this.Controls.Add(this.checkButtonPlay);
            this.Controls.Add(this.dateEdit1);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.labelCost);
            this.Controls.Add(this.textEditCost);
            this.Controls.Add(this.trackBarControlSpeed);
            this.Name = "FiveDToolsControl";
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlSpeed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlSpeed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
