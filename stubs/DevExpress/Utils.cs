// Stand-in for DevExpress.Utils: the formatting and boolean types the plug-in's designer code sets,
// and the menu item base that the scheduler's popup menus are made of.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption)
        {
            Caption = caption;
            Enabled = true;
        }

        public string Caption { get; set; }

        public bool Enabled { get; set; }
    }
}
