// Stand-in for the host's licence service (VdcDorvavia). It always refuses: IsValid is false for
// every feature, and nothing here can make it valid.
using System;

namespace VdcDorvavia
{
    public class LicenseManagerBaseClass
    {
        public enum Features
        {
            KakeSchedule,
            PlanningControlSequencing
        }

#pragma warning disable 67 // a licence that never changes never raises it
        public event EventHandler OnKakeStateUpdated;
#pragma warning restore 67

        public bool IsValid(Features feature)
        {
            return false;
        }
    }

    public static class VdcLicense
    {
        private static readonly LicenseManagerBaseClass _license = new LicenseManagerBaseClass();

        public static LicenseManagerBaseClass License
        {
            get { return _license; }
        }
    }
}
