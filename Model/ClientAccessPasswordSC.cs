using System;

namespace Model
{
    /// <summary>ClientAccessPasswordSC: the values DAL and BLL set and read on it.</summary>
    public class ClientAccessPasswordSC
    {
        public string Clientlevelpassword { get; set; }
        public string Confirmclientpassword { get; set; }
        public bool Enableclientaccess { get; set; }
        public string DpID { get; set; }
        public string ClientID { get; set; }
        public string PortFolioCode { get; set; }
        public string PortfolioName { get; set; }
        public string Applicable { get; set; }
    }
}
