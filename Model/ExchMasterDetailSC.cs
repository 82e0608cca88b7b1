using System;

namespace Model
{
    /// <summary>ExchMasterDetailSC: the values DAL and BLL set and read on it.</summary>
    public class ExchMasterDetailSC
    {
        public string Exchcode { get; set; }
        public string Exchname { get; set; }
        public string Cflag { get; set; }
        public string Cexchcode { get; set; }
        public string Ccmbcode { get; set; }
        public string Ccmbname { get; set; }
    }
}
