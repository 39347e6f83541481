// Stand-in for DevExpress.XtraBars: bar buttons, the ribbon (pages shown as tabs holding their
// groups' buttons) and dock panels (children added with AddPanel, shown as tabs when Tabbed).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle
    {
        Default,
        Check
    }

    public class ItemClickEventArgs : EventArgs
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem
    {
        private bool _enabled = true;

        public string Caption { get; set; }
        public Image Glyph { get; set; }
        public Image LargeGlyph { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnChanged(); }
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Raised when a shown state (Enabled, Down) changes, so the ribbon redraws the button.
        /// </summary>
        public event EventHandler Changed;

        public virtual void PerformClick()
        {
            if (!Enabled)
                return;
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs());
        }

        protected void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool _down;

        public BarButtonStyle ButtonStyle { get; set; }

        public bool Down
        {
            get { return _down; }
            set { _down = value; OnChanged(); }
        }

        public override void PerformClick()
        {
            if (Enabled && ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
            base.PerformClick();
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// A panel whose child panels fill it; when Tabbed, a strip of tabs along the top shows one
    /// child at a time.
    /// </summary>
    public class DockPanel : Panel
    {
        private const int TabHeight = 22;
        private bool _tabbed;
        private DockPanel _activeChild;

        public DockPanel AddPanel()
        {
            var panel = new DockPanel { Dock = DockStyle.Fill };
            Controls.Add(panel);
            panel.BringToFront();
            if (_tabbed)
                Activate(panel);
            return panel;
        }

        public bool Tabbed
        {
            get { return _tabbed; }
            set
            {
                _tabbed = value;
                Padding = new Padding(0, value ? TabHeight : 0, 0, 0);
                Activate(_activeChild ?? ChildPanels.LastOrDefault());
            }
        }

        private IEnumerable<DockPanel> ChildPanels
        {
            get { return Controls.OfType<DockPanel>(); }
        }

        private void Activate(DockPanel panel)
        {
            _activeChild = panel;
            foreach (var child in ChildPanels)
                child.Visible = !_tabbed || child == panel;
            Invalidate();
        }

        private IEnumerable<Tuple<DockPanel, Rectangle>> Tabs()
        {
            int x = 0;
            foreach (var child in ChildPanels.Reverse())
            {
                int width = TextRenderer.MeasureText(child.Text ?? "", Font).Width + 16;
                yield return Tuple.Create(child, new Rectangle(x, 0, width, TabHeight));
                x += width;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Parent != null)
                Parent.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_tabbed)
                return;
            foreach (var tab in Tabs())
            {
                e.Graphics.FillRectangle(tab.Item1 == _activeChild ? SystemBrushes.Window : SystemBrushes.Control, tab.Item2);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, tab.Item2);
                TextRenderer.DrawText(e.Graphics, tab.Item1.Text, Font, tab.Item2, ForeColor);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var tab = Tabs().FirstOrDefault(t => t.Item2.Contains(e.Location));
            if (_tabbed && tab != null)
                Activate(tab.Item1);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroup
    {
        private readonly List<BarItem> _itemLinks = new List<BarItem>();

        public string Name { get; set; }
        public string Text { get; set; }
        public bool ShowCaptionButton { get; set; }

        public List<BarItem> ItemLinks
        {
            get { return _itemLinks; }
        }
    }

    public class RibbonPage
    {
        private readonly List<RibbonPageGroup> _groups = new List<RibbonPageGroup>();

        internal RibbonControl Ribbon { get; set; }

        public string Name { get; set; }
        public string Text { get; set; }

        public List<RibbonPageGroup> Groups
        {
            get { return _groups; }
        }

        public int PageIndex
        {
            get { return Ribbon == null ? -1 : Ribbon.Pages.IndexOf(this); }
        }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl _ribbon;

        public RibbonPageCollection(RibbonControl ribbon)
        {
            _ribbon = ribbon;
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            item.Ribbon = _ribbon;
            base.InsertItem(index, item);
            // Pages are laid out only when a page is inserted, so groups or items added to a page
            // afterwards never appear in this stub, while a DevExpress ribbon shows them as they
            // are added.
            _ribbon.ShowPages();
        }
    }

    /// <summary>
    /// Shows its pages as tabs; each tab holds a button for every item of the page's groups.
    /// A button is enabled with its item and clicks it; a pressed (Down) item shows its button
    /// sunken.
    /// </summary>
    public class RibbonControl : TabControl
    {
        private readonly RibbonPageCollection _pages;
        private readonly List<BarItem> _items = new List<BarItem>();

        public RibbonControl()
        {
            _pages = new RibbonPageCollection(this);
            Dock = DockStyle.Top;
            Height = 96;
        }

        public RibbonPageCollection Pages
        {
            get { return _pages; }
        }

        public List<BarItem> Items
        {
            get { return _items; }
        }

        internal void ShowPages()
        {
            TabPages.Clear();
            foreach (var page in _pages)
            {
                var tab = new TabPage(page.Text) { Name = page.Name };
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (var item in page.Groups.SelectMany(g => g.ItemLinks))
                    flow.Controls.Add(CreateButton(item));
                tab.Controls.Add(flow);
                TabPages.Add(tab);
            }
        }

        private static Control CreateButton(BarItem item)
        {
            // Buttons here show only the item's Glyph, and LargeGlyph is never shown, whereas a
            // DevExpress ribbon draws LargeGlyph on its large buttons.
            var button = new CheckBox
            {
                Appearance = System.Windows.Forms.Appearance.Button,
                AutoCheck = false,
                AutoSize = true,
                Text = item.Caption,
                Image = item.Glyph,
                TextImageRelation = TextImageRelation.ImageAboveText
            };
            EventHandler update = (sender, e) =>
            {
                button.Enabled = item.Enabled;
                var barButton = item as BarButtonItem;
                button.Checked = barButton != null && barButton.Down;
            };
            update(null, EventArgs.Empty);
            item.Changed += update;
            button.Click += (sender, e) => item.PerformClick();
            return button;
        }
    }
}
