// Stand-in for DevExpress.XtraTreeList: columns, nodes, hit info, selection and the cell-changed
// event of the tree list that the scheduler's resource tree (XtraScheduler.UI.ResourcesTree) is.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitInfo
    {
        public TreeListHitInfo(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public class TreeListMultiSelection : IEnumerable
    {
        private readonly List<TreeListNode> _nodes;

        public TreeListMultiSelection(List<TreeListNode> nodes)
        {
            _nodes = nodes;
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return _nodes[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }
    }

    /// <summary>
    /// This carries no node, unlike DevExpress's, which also names the node whose cell changed.
    /// </summary>
    public class CellValueChangedEventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public TreeListColumn Column { get; private set; }

        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class TreeListOptionsBehavior
    {
        public bool KeepSelectedOnClick { get; set; }
    }

    public class TreeListOptionsPrint
    {
        public bool UsePrintStyles { get; set; }
    }

    public class TreeListOptionsSelection
    {
        private readonly DataGridView _grid;

        public TreeListOptionsSelection(DataGridView grid)
        {
            _grid = grid;
        }

        public bool MultiSelect
        {
            get { return _grid.MultiSelect; }
            set { _grid.MultiSelect = value; }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// A grid column of the tree: FieldName names the data column it shows.
    /// </summary>
    public class TreeListColumn : DataGridViewTextBoxColumn
    {
        private readonly FormatInfo _format = new FormatInfo();

        public string FieldName { get; set; }

        public string Caption
        {
            get { return HeaderText; }
            set { HeaderText = value; }
        }

        public RepositoryItem ColumnEdit { get; set; }

        public FormatInfo Format
        {
            get { return _format; }
        }

        public UnboundColumnType UnboundType { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();

        public TreeListNode(object data)
        {
            Data = data;
        }

        internal object Data { get; private set; }

        public List<TreeListNode> Nodes
        {
            get { return _nodes; }
        }

        public bool HasChildren
        {
            get { return _nodes.Count > 0; }
        }
    }
}
