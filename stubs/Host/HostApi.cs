// Stand-in for the small host libraries the plug-in names: VdcObjects (the import object type),
// VdcInterfaces (what the host calls on the plug-in), VdcUi (the ribbon form), VdcLocalization
// (English strings) and ProgressInfo (progress callbacks).
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using VdcCommon;

namespace VdcObjects
{
    public class VdcImportMsProject : IVdcImport
    {
    }
}

namespace VdcInterfaces
{
    public delegate void delegateHideShowSchedulePanel(bool show);

    public interface IExportsFiveD
    {
        void initInterface(Control hostForm, delegateHideShowSchedulePanel eveHideShowSchedulePanel);
        void setScheduleButtonUpDownState(bool bDown);
        string getAboutTextForPlugin();
        void barButtonNewSchduleFiveD_ItemClick(object sender, EventArgs e);
        void barButtonSaveTasksSchduleFiveD_ItemClick(object sender, EventArgs e);
    }
}

namespace VdcUi
{
    public interface IVdcRibbonForm
    {
        RibbonControl RibbonControlProperty { get; }
    }
}

namespace VdcLocalization
{
    public static class Resources
    {
        public static string Add_Task { get { return "Add task"; } }
        public static string Import { get { return "Import"; } }
        public static string Create_tasks { get { return "Create tasks"; } }
        public static string Scheduler { get { return "Scheduler"; } }
        public static string Manage { get { return "Manage"; } }
        public static string Schedule { get { return "Schedule"; } }
    }
}

namespace ProgressInfo
{
    public interface IProgressCallback
    {
    }

    public class ProgressCallbackIgnoreEverything : IProgressCallback
    {
    }
}
