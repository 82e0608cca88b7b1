using System;

namespace Model
{
    /// <summary>FiiXls: the values DAL and BLL set and read on it.</summary>
    public class FiiXls
    {
        public string TradeWise { get; set; }
        public string EmailBody { get; set; }
        public string EmailID { get; set; }
        public string EmailSubject { get; set; }
        public string FileName { get; set; }
        public string FileSpaerator { get; set; }
        public string Filetype { get; set; }
        public string GroupbyTotal { get; set; }
        public string VerticalContract { get; set; }
    }
}
