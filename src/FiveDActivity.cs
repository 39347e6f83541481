/*
 * Holds one activity's cost and transition effect, and both serialize as XML attributes through
 * XmlSerializer. UpdateCosts returns the stored Costs value without computing anything.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using VdcDorvavia;

namespace VdcModuleFived
{
    public class FiveDActivity
    {
        private double _costs = 0;
        private TransitionHandler.Transition _transition = TransitionHandler.Transition.AddHighlight;
        protected internal FiveDActivity(object model)
        {
        }

        /// <summary>
        /// With DefaultValue, XmlSerializer may leave the Costs attribute out of the output when
        /// the value equals the default.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute("Costs")]
        public double Costs
        {
            set
            {
                _costs = value;
            }
            get
            {
                return _costs;
            }
        }

        public double UpdateCosts()
        {
            return Costs;
        }

        public void UpdateParentCosts()
        {
        }

        public void UpdateShallowParentCosts()
        {
        }

        /// <summary>
        /// XmlSerializer leaves the attribute out when it equals AddHighlight, and the field
        /// initializer restores that same value when the attribute is absent on read.
        /// </summary>
        [DefaultValue(TransitionHandler.Transition.AddHighlight)]
        [XmlAttribute("Transition")]
        public TransitionHandler.Transition Transition
        {
            set { _transition = value; }
            get { return _transition; }
        }

    }
}
