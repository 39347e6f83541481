// Stand-in for the host program's main window: its own ribbon pages (Explore: New, Open and Save
// project; Analyze: New timetable and Save schedule), the dock panels the plug-in expects with
// FiveDControl, FiveDToolsControl and CostsGraphControl, a list of the project's model groups in
// place of the model view, and the plug-in's exports joined through initInterface.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using VdcCommon;
using VdcCommon.CanBeInModel;
using VdcModuleFived;
using VdcUi;

namespace VdcHost
{
    public class MainForm : Form, IVdcRibbonForm
    {
        private readonly RibbonControl _ribbon = new RibbonControl();
        private readonly BindingList<VdcVmGroup> _groups = new BindingList<VdcVmGroup>();

        public MainForm()
        {
            Text = "VdcHost";
            Size = new Size(1280, 800);

            FiveDControl = new FiveDControl { Dock = DockStyle.Fill };
            ToolsControl = new FiveDToolsControl { Dock = DockStyle.Top, FiveDControlParent = FiveDControl };
            CostsGraph = new CostsGraphControl { Dock = DockStyle.Fill, FiveDControlParent = FiveDControl };

            ParentPanel = new DockPanel { Dock = DockStyle.Fill };
            SchedulerPanel = new DockPanel { Dock = DockStyle.Fill, Text = "Scheduler" };
            SchedulerPanel.Controls.Add(FiveDControl);
            SchedulerPanel.Controls.Add(ToolsControl);
            ParentPanel.Controls.Add(SchedulerPanel);
            CostGraphPanel = new DockPanel { Dock = DockStyle.Bottom, Height = 260, Text = "Costs" };
            CostGraphPanel.Controls.Add(CostsGraph);

            GroupsList = new DataGridView
            {
                Dock = DockStyle.Right,
                Width = 330,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = _groups
            };
            GroupsList.CellFormatting += GroupsList_CellFormatting;

            Controls.Add(ParentPanel);
            Controls.Add(CostGraphPanel);
            Controls.Add(GroupsList);
            Controls.Add(_ribbon);

            AddPage("ribbonPageExplore", "Explore",
                Button("New project", (s, e) => VdcProject.Instance.New()),
                Button("Open project", OpenProject),
                Button("Save project", SaveProject));
            AddPage("ribbonPageAnalyze", "Analyze",
                Button("New timetable", (s, e) => Exports.barButtonNewSchduleFiveD_ItemClick(s, e)),
                Button("Save schedule", (s, e) => Exports.barButtonSaveTasksSchduleFiveD_ItemClick(s, e)));

            Exports = new VdcFiveDPluginExports(FiveDControl, SchedulerPanel, CostGraphPanel);
            Exports.initInterface(this, show =>
            {
                SchedulerPanel.Visible = show;
                CostGraphPanel.Visible = show;
            });
            Text = "VdcHost - " + Exports.getAboutTextForPlugin();

            VdcProject.Instance.Store.ListChanged += (s, e) => ShowGroups();
            ShowGroups();
        }

        public RibbonControl RibbonControlProperty
        {
            get { return _ribbon; }
        }

        public FiveDControl FiveDControl { get; private set; }
        public FiveDToolsControl ToolsControl { get; private set; }
        public CostsGraphControl CostsGraph { get; private set; }
        public DockPanel ParentPanel { get; private set; }
        public DockPanel SchedulerPanel { get; private set; }
        public DockPanel CostGraphPanel { get; private set; }
        public DataGridView GroupsList { get; private set; }
        public VdcFiveDPluginExports Exports { get; private set; }

        private void AddPage(string name, string text, params BarButtonItem[] buttons)
        {
            var group = new RibbonPageGroup { Text = text };
            foreach (var button in buttons)
            {
                _ribbon.Items.Add(button);
                group.ItemLinks.Add(button);
            }
            var page = new RibbonPage { Name = name, Text = text };
            page.Groups.Add(group);
            _ribbon.Pages.Add(page);
        }

        private static BarButtonItem Button(string caption, ItemClickEventHandler click)
        {
            var button = new BarButtonItem { Caption = caption };
            button.ItemClick += click;
            return button;
        }

        private void ShowGroups()
        {
            var groups = VdcProject.Instance.Store.OfType<VdcVmGroup>().ToList();
            if (groups.SequenceEqual(_groups))
                return;
            _groups.Clear();
            foreach (var group in groups)
                _groups.Add(group);
        }

        private void GroupsList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (GroupsList.Columns[e.ColumnIndex].DataPropertyName == "HighlightColor" && e.Value is Color)
            {
                e.CellStyle.BackColor = (Color)e.Value;
                e.Value = ColorTranslator.ToHtml((Color)e.Value);
                e.FormattingApplied = true;
            }
        }

        private void OpenProject(object sender, ItemClickEventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Project (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    VdcProject.Instance.Open(dialog.FileName);
            }
        }

        private void SaveProject(object sender, ItemClickEventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Project (*.xml)|*.xml", DefaultExt = "xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    VdcProject.Instance.Save(dialog.FileName);
            }
        }
    }
}
