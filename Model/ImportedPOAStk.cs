using System;

namespace Model
{
    /// <summary>ImportedPOAStk: the values the BLL sets and reads on it.</summary>
    public class ImportedPOAStk
    {
        public string CPOADPID { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public long NRECORDS { get; set; }
    }
}
