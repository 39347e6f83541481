namespace VdcModuleFived
{
    partial class SelectUpdateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectUpdateForm));
            this.checkedListBoxControlColumns = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.simpleButtonUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControlColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // checkedListBoxControlColumns
            // 
            resources.ApplyResources(this.checkedListBoxControlColumns, "checkedListBoxControlColumns");
            this.checkedListBoxControlColumns.Name = "checkedListBoxControlColumns";
            // 
            // simpleButtonUpdate
            // 
            resources.ApplyResources(this.simpleButtonUpdate, "simpleButtonUpdate");
            this.simpleButtonUpdate.Name = "simpleButtonUpdate";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            // 
            // SelectUpdateForm
            // 
            this.AcceptButton = this.simpleButtonUpdate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonUpdate);
            this.Controls.Add(this.checkedListBoxControlColumns);
            this.Name = "SelectUpdateForm";
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControlColumns)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton simpleButtonUpdate;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        public DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControlColumns;
    }
}
