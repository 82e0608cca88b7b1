/*
 * Journal header row with string codes and double debit and credit totals. DESELECT and RowState
 * are free text, with no allowed set enforced here.
 */
using System;

namespace Model
{
    /// <summary>modJVJournal: the values the BLL sets and reads on it.</summary>
    public class modJVJournal
    {
        public string CJVNUMBER { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NDRAMOUNT { get; set; }
        public double NCRAMOUNT { get; set; }
        public string COPERATOR { get; set; }
        public string DESELECT { get; set; }
        public string RowState { get; set; }
        public string cEntrycreatedby { get; set; }
    }
}
