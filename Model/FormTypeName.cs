using System;

namespace Model
{
    /// <summary>FormTypeName: the values DAL and BLL set and read on it.</summary>
    public class FormTypeName
    {
        public string FtOptions { get; set; }
        public string EltalioImportForm { get; set; }
        public string OtrDealsForm { get; set; }
        public string frmCPDeals { get; set; }
        public string frmOtherDeals { get; set; }
    }
}
