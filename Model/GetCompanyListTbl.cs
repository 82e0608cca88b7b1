using System;

namespace Model
{
    /// <summary>GetCompanyListTbl: the values the BLL sets and reads on it.</summary>
    public class GetCompanyListTbl
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CSYMBOL { get; set; }
        public DateTime EXPIRYDATE { get; set; }
        public bool NSelect { get; set; }
    }
}
