using System;

namespace Model
{
    /// <summary>modClextraholdings: the values DAL and BLL set and read on it.</summary>
    public class modClextraholdings
    {
        public string NTRANSACTION { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CACCOUNTTYPE { get; set; }
        public string NPLEDGEQUANTITY { get; set; }
        public string NQUANTITY { get; set; }
        public string DFROMDATE { get; set; }
        public string DTODATE { get; set; }
    }
}
