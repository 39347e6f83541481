// Stand-in for the host program's start: shows the main form and opens the project file given on
// the command line once the form is shown.
using System;
using System.Windows.Forms;
using VdcCommon;

namespace VdcHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var form = new MainForm();
            if (args.Length > 0)
                form.Shown += (sender, e) => VdcProject.Instance.Open(args[0]);
            Application.Run(form);
        }
    }
}
