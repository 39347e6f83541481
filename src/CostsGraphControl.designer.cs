using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

namespace VdcModuleFived
{
    partial class CostsGraphControl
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
            this.zedGraphControlMain = new ZedGraph.ZedGraphControl();
            this.comboBoxCostParameter = new System.Windows.Forms.ComboBox();
            this.scheduleDataSet = new ScheduleDataSet();
            this.comboBoxCostCalculationMode = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // zedGraphControlMain
            // 
            this.zedGraphControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControlMain.Location = new System.Drawing.Point(0, 0);
            this.zedGraphControlMain.Name = "zedGraphControlMain";
            this.zedGraphControlMain.ScrollGrace = 0D;
            this.zedGraphControlMain.ScrollMaxX = 0D;
            this.zedGraphControlMain.ScrollMaxY = 0D;
            this.zedGraphControlMain.ScrollMaxY2 = 0D;
            this.zedGraphControlMain.ScrollMinX = 0D;
            this.zedGraphControlMain.ScrollMinY = 0D;
            this.zedGraphControlMain.ScrollMinY2 = 0D;
            this.zedGraphControlMain.Size = new System.Drawing.Size(422, 355);
            this.zedGraphControlMain.TabIndex = 6;
            this.zedGraphControlMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.zedGraphControlMain_MouseClick);
            // 
            // comboBoxCostParameter
            // 
            this.comboBoxCostParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCostParameter.FormattingEnabled = true;
            this.comboBoxCostParameter.Items.AddRange(new object[] {
            "Cost"});
            this.comboBoxCostParameter.Location = new System.Drawing.Point(182, 4);
            this.comboBoxCostParameter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.comboBoxCostParameter.Name = "comboBoxCostParameter";
            this.comboBoxCostParameter.Size = new System.Drawing.Size(143, 24);
            this.comboBoxCostParameter.TabIndex = 7;
            this.comboBoxCostParameter.SelectedValueChanged += new System.EventHandler(this.comboBoxCostParameter_SelectedValueChanged);
            // 
            // scheduleDataSet
            // 
            this.scheduleDataSet.DataSetName = "ScheduleDataSet";
            this.scheduleDataSet.Locale = new System.Globalization.CultureInfo("en-US");
            this.scheduleDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // comboBoxCostCalculationMode
            // 
            this.comboBoxCostCalculationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCostCalculationMode.FormattingEnabled = true;
            this.comboBoxCostCalculationMode.Items.AddRange(new object[] {
            "Cumulative",
            "Current"});
            this.comboBoxCostCalculationMode.Location = new System.Drawing.Point(33, 4);
            this.comboBoxCostCalculationMode.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.comboBoxCostCalculationMode.Name = "comboBoxCostCalculationMode";
            this.comboBoxCostCalculationMode.Size = new System.Drawing.Size(143, 24);
            this.comboBoxCostCalculationMode.TabIndex = 8;
            this.comboBoxCostCalculationMode.SelectedIndex = 0;
            this.comboBoxCostCalculationMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxCostCalculationMode_SelectedIndexChanged);
            // 
            // CostsGraphControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxCostCalculationMode);
            this.Controls.Add(this.comboBoxCostParameter);
            this.Controls.Add(this.zedGraphControlMain);
            this.Name = "CostsGraphControl";
            this.Size = new System.Drawing.Size(422, 355);
            ((System.ComponentModel.ISupportInitialize)(this.scheduleDataSet)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public ZedGraph.ZedGraphControl zedGraphControlMain;
        private FiveDControl fiveDControlParent;
        private System.Windows.Forms.ComboBox comboBoxCostParameter;
        private ScheduleDataSet scheduleDataSet;
        private System.Windows.Forms.ComboBox comboBoxCostCalculationMode;
    }
}
