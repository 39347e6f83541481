/*
 * Holds a visibility flag and a highlight flag for a group, both set by the constructor. Assigning
 * the public fields raises nothing, so callers must call RaisePropertyChanged themselves.
 */
using System.ComponentModel;
using VdcCommon;

namespace VdcModuleFived
{
     public class GroupState
     {
         public event PropertyChangedEventHandler PropertyChanged;
         public bool Visible;
         public bool Highlight;
         public GroupState(bool visible, bool highlight)
         {
             this.Visible = visible;
             this.Highlight = highlight;
         }

         public void RaisePropertyChanged(string propertyName)
         {
             if (PropertyChanged != null)
                 PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

         }
     }   
}
