/*
 * Bundles four collections that are set independently: one list each of string, int and double,
 * plus an int array. All four stay null until assigned.
 */
using System.Collections.Generic;

namespace Model
{
    public class StringArr
    {
        public List<string> strArr { get; set; }
        public List<int> IntArr { get; set; }
        public List<double> doublearr { get; set; }
        public int[] IntArr32 { get; set; }
    }
}
