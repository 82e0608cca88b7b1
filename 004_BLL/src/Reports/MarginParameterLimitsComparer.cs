/*
 * Lets LINQ operations such as Distinct treat MarginParameterLimits as duplicates when their
 * periodicity matches, ignoring every other field.
 */
using System.Collections.Generic;

namespace Reports
{
    internal class MarginParameterLimitsComparer : IEqualityComparer<Model.MarginParameterLimits>
    {
        public MarginParameterLimitsComparer()
        {
        }
        public bool Equals(Model.MarginParameterLimits s, Model.MarginParameterLimits d)
        {
            return s.periodicity == d.periodicity;
        }
        public int GetHashCode(Model.MarginParameterLimits a)
        {
            // Equal periodicity gives equal hashes, matching Equals.
            return a.periodicity;
        }
    }
}
