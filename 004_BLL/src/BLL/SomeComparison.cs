/*
 * Two MarginParameterLimits items are equal when their periodicity matches, and the hash is that
 * value, so set operations keep one item per periodicity.
 */
using System.Collections.Generic;
using Model;


namespace BLL
{
    class SomeComparison : IEqualityComparer<Model.MarginParameterLimits>
    {
        public bool Equals(MarginParameterLimits s, MarginParameterLimits d)
        {

            return s.periodicity == d.periodicity;
        }

        public int GetHashCode(MarginParameterLimits a)
        {
            return a.periodicity;
        }
    }
}
