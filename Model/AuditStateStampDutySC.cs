/*
 * Holds one change record of stamp-related charges for a state and exchange, as public
 * auto-properties with no logic. CSTATE and CEXCHCODE identify the record. A long run of NOLD/NNEW
 * double pairs covers the charge amounts and the overall, day, job and delivery minimum and
 * maximum amounts. Audit members follow, then a separate block of decimal amounts keyed by
 * Cstatecode.
 */
using System;

namespace Model
{
    public class AuditStateStampDutySC
    {
        public string CSTATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string COLDSTAMPON { get; set; }
        public string CNEWSTAMPON { get; set; }
        /// <summary>
        /// Each charge has its own old/new double pair. A change is read by comparing the two, for
        /// example 0.015 old and 0.02 new. The class itself computes nothing.
        /// </summary>
        public double NOLDJOBSTAMPCHARGES { get; set; }
        public double NNEWJOBSTAMPCHARGES { get; set; }
        public double NOLDDELIVERYSTAMPCHARGES { get; set; }
        public double NNEWDELIVERYSTAMPCHARGES { get; set; }
        public double NOLDJOBSTAMPOCHARGES { get; set; }
        public double NNEWJOBSTAMPOCHARGES { get; set; }
        public double NOLDDELIVERYSTAMPOCHARGES { get; set; }
        public double NNEWDELIVERYSTAMPOCHARGES { get; set; }
        /// <summary>
        /// Nothing requires a minimum to be at most its matching maximum, in either the old or the
        /// new value of any pair.
        /// </summary>
        public double NOLDMINIMUMAMOUNT { get; set; }
        public double NNEWMINIMUMAMOUNT { get; set; }
        public double NOLDMAXIMUMAMOUNT { get; set; }
        public double NNEWMAXIMUMAMOUNT { get; set; }
        public double NOLDAGRIJOBSTAMPCHARGES { get; set; }
        public double NNEWAGRIJOBSTAMPCHARGES { get; set; }
        public double NOLDBONDJOBSTAMPCHARGES { get; set; }
        public double NNEWBONDJOBSTAMPCHARGES { get; set; }
        public double NOLDBONDDELIVERYSTAMPCHARGES { get; set; }
        public double NNEWBONDDELIVERYSTAMPCHARGES { get; set; }
        public double NOLDBONDJOBSTAMPOCHARGES { get; set; }
        public double NNEWBONDJOBSTAMPOCHARGES { get; set; }
        public double NOLDBONDDELIVERYSTAMPOCHARGES { get; set; }
        public double NNEWBONDDELIVERYSTAMPOCHARGES { get; set; }
        public double NOLDDAYMINIMUMAMOUNT { get; set; }
        public double NNEWDAYMINIMUMAMOUNT { get; set; }
        public double NOLDDAYMAXIMUMAMOUNT { get; set; }
        public double NNEWDAYMAXIMUMAMOUNT { get; set; }
        public double NOLDJOBMINIMUMAMOUNT { get; set; }
        public double NNEWJOBMINIMUMAMOUNT { get; set; }
        public double NOLDJOBMAXIMUMAMOUNT { get; set; }
        public double NNEWJOBMAXIMUMAMOUNT { get; set; }
        public double NOLDDELMINIMUMAMOUNT { get; set; }
        public double NNEWDELMINIMUMAMOUNT { get; set; }
        public double NOLDDELMAXIMUMAMOUNT { get; set; }
        public double NNEWDELMAXIMUMAMOUNT { get; set; }
        public double NOLDFRANKINGCHARGES { get; set; }
        public double NNEWFRANKINGCHARGES { get; set; }
        public double NOLDOPTIONCHARGES { get; set; }
        public double NNEWOPTIONCHARGES { get; set; }
        public double NOLDEXASSCHARGES { get; set; }
        public double NNEWEXASSCHARGES { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        /// <summary>
        /// These trailing members are decimals. Moving a value between them and the double pairs
        /// above needs an explicit cast, because C# has no implicit decimal–double conversion.
        /// </summary>
        public string Cstatecode { get; set; }
        public decimal Nminamt { get; set; }
        public decimal Nmaxamt { get; set; }
        public decimal Nstampamt { get; set; }
        /// <summary>
        /// Nstampamtper is a decimal held alongside Nstampamt. Neither is computed from the other
        /// in this class.
        /// </summary>
        public decimal Nstampamtper { get; set; }
        public decimal Nstampminamt { get; set; }
        public decimal Nstampmaxamt { get; set; }
    }
}
