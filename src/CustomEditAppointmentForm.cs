using System;
using System.Windows.Forms;
using DevExpress.XtraScheduler;

namespace VdcModuleFived
{
    /// <summary>
    /// Edits the start and end of one activity; OK writes them back to the appointment.
    /// </summary>
    public partial class CustomEditAppointmentForm : Form
    {
        private Appointment _targetAppointment;

        public CustomEditAppointmentForm()
        {
            InitializeComponent();
        }

        public Appointment TargetAppointment
        {
            get { return _targetAppointment; }
            set
            {
                _targetAppointment = value;
                dateTimePickerStart.Value = value.Start;
                dateTimePickerEnd.Value = value.End;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            TargetAppointment.Start = dateTimePickerStart.Value;
            TargetAppointment.End = dateTimePickerEnd.Value;
        }
    }
}
