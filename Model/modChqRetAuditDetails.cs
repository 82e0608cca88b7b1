/*
 * Carries one audit row that keeps old and new values side by side in OLD/NEW pairs, plus user,
 * machine and date fields, as public auto-properties. The class compares nothing, so equal OLD and
 * NEW values are kept as given.
 */
using System;

namespace Model
{
    public class modChqRetAuditDetails
    {
        public string CCLIENTCODE { get; set; }
        public string CVOUCHERNO { get; set; }
        /// <summary>
        /// DOLDCHEQUEDATE and DNEWCHEQUEDATE are non-nullable DateTimes, so a missing date shows as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DOLDCHEQUEDATE { get; set; }
        public DateTime DNEWCHEQUEDATE { get; set; }
        public string CBOXNO { get; set; }
        public string COLDREASON { get; set; }
        public string CNEWREASON { get; set; }
        public string COLDFIRSTCHQRETCODE { get; set; }
        public string CNEWFIRSTCHQRETCODE { get; set; }
        public string COLDSECONDCHQRETCODE { get; set; }
        public string CNEWSECONDCHQRETCODE { get; set; }
        public string COLDTHIRDCHQRETCODE { get; set; }
        public string CNEWTHIRDCHQRETCODE { get; set; }
        public string COLDFINALCHQRETCODE { get; set; }
        public string CNEWFINALCHQRETCODE { get; set; }
        /// <summary>
        /// The SELECTED fields are ints, while modChqRetDetails holds its selection values as
        /// strings such as FirstSelected, so copying between them needs a conversion.
        /// </summary>
        public int NOLDFIRSTSELECTED { get; set; }
        public int NNEWFIRSTSELECTED { get; set; }
        public int NOLDSECONDSELECTED { get; set; }
        public int NNEWSECONDSELECTED { get; set; }
        public int NOLDTHIRDSELECTED { get; set; }
        public int NNEWTHIRDSELECTED { get; set; }
        public int NOLDFINALSELECTED { get; set; }
        public int NNEWFINALSELECTED { get; set; }
        public string COLDRECOVERYSTATUS { get; set; }
        public string CNEWRECOVERYSTATUS { get; set; }
        public string COLDREMARK1 { get; set; }
        public string CNEWREMARK1 { get; set; }
        public string COLDREMARK2 { get; set; }
        public string CNEWREMARK2 { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string CCHEQUENO { get; set; }
        /// <summary>
        /// NVOUCHERAMOUNT is the only nullable field here, so null and 0 are different states.
        /// </summary>
        public double? NVOUCHERAMOUNT { get; set; }
    }
}
