// Stand-in for the host program's model group (VdcCommon.CanBeInModel.VdcVmGroup): a named part of
// the building model that can be shown, hidden, highlighted and coloured.
using System.ComponentModel;
using System.Drawing;

namespace VdcCommon.CanBeInModel
{
    public class VdcVmGroup : VdcBaseObject, IVdcExplorable
    {
        private string _name;
        private bool _isVisible = true;
        private bool _isHighlighted;
        private Color _highlightColor = Color.Black;

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("Name")); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("IsVisible")); }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set { _isHighlighted = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("IsHighlighted")); }
        }

        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; RaisePropertyChanged(this, new PropertyChangedEventArgs("HighlightColor")); }
        }
    }
}
