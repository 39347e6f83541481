/*
 * Static helper declaring GetActivities overloads: a public one taking a model and returning an
 * object list, and a private one filling a given list.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace VdcModuleFived
{
    internal static class GanttHelper
    {
        private static void GetActivities(object activities, List<object> list)
        {
            
        }

        public static List<object> GetActivities(object model)
        {
            return null;
        }
    }
    
      
}
