/*
 * Holds a model name and creates FiveDActivity instances that take this model as their constructor
 * argument.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;

namespace VdcModuleFived
{
    public class FiveDGanttModel
    {
        private string _modelName = "";
        /// <summary>
        /// The result is typed as object, so callers must cast it.
        /// </summary>
        public object NewActivity()
        {
            return new FiveDActivity(this);
        }

        public string Name {
            get { return _modelName; }
            set { _modelName = value; }
        }
    }
}
