/*
 * Dialog listing a schedule-event table's columns as checkable entries, with Update as the accept
 * button and Cancel as the cancel button.
 */
#region Usings

using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

#endregion

namespace VdcModuleFived
{
    public partial class SelectUpdateForm : Form
    {
        public SelectUpdateForm()
        {
            InitializeComponent();
        }

        public SelectUpdateForm(ScheduleDataSet.ScheduleEventDataTable dt)
            : this()
        {
            foreach (DataColumn c in dt.Columns)
            {
                // Each entry holds the DataColumn itself as its value and shows its Caption, so a
                // checked entry gives back the column.
                checkedListBoxControlColumns.Items.Add(c, c.Caption);
            }
        }
    }
}
