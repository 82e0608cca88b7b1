using System;

namespace Model
{
    /// <summary>DisplayJvInvoicenumberSC: the values the BLL sets and reads on it.</summary>
    public class DisplayJvInvoicenumberSC
    {
        public string JVNUMBER { get; set; }
        public DateTime JVDATE { get; set; }
        public string JVOOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public double NINVOICENO { get; set; }
        public int NINCOMEFLAG { get; set; }

        /// <summary>Column names of its rows (values not in the source, written for this build: each column holds its own name).</summary>
        public static class Fields
        {
            public const string FIBSACCT = "FIBSACCT";
            public const string JVDATE = "JVDATE";
            public const string JVNUMBER = "JVNUMBER";
            public const string JVOOWNCODE = "JVOOWNCODE";
            public const string NINCOMEFLAG = "NINCOMEFLAG";
            public const string NINVOICENO = "NINVOICENO";
        }
    }
}
