/*
 * Plain data holder of mixed numeric types with no logic or validation; whatever fills it must
 * assign every value, as text fields otherwise stay null and numbers stay zero.
 */
using System;

namespace Model
{
    /// <summary>EmployeeTargetMaster: the values DAL and BLL set and read on it.</summary>
    public class EmployeeTargetMaster
    {
        public string icuact { get; set; }
        public string cDesignation { get; set; }
        /// <summary>
        /// nNooftimes is a double, while the other count-like values nNoofacccounts and nnoofsip
        /// are long, so copying between them needs an explicit conversion.
        /// </summary>
        public double nNooftimes { get; set; }
        public long nNoofacccounts { get; set; }
        public double nAUM { get; set; }
        public double nIncentive { get; set; }
        public long nnoofsip { get; set; }
        public double nMFlumpsum { get; set; }
        public string cRemark { get; set; }
        public string cFirmnumber { get; set; }
        public long nFinancialyear { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
