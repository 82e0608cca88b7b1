using System;

namespace Model
{
    /// <summary>generalsplitmodify: the values DAL and BLL set and read on it.</summary>
    public class generalsplitmodify
    {
        public string CLIENTCODE { get; set; }
        public string CFATHERHUSBANDNAME { get; set; }
        public string CINCOME { get; set; }
        public string NNETWORTH { get; set; }
        public string CGENDER { get; set; }
        public DateTime DDATEOFBIRTH { get; set; }
        public string nisdnumber { get; set; }
        public string _Telphone1cor { get; set; }
        public string CUCCSERVICEREQUIRED { get; set; }
        public string icreferredcode { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        public string COCCUPATION { get; set; }
        public string CMARITALSTATUS { get; set; }
        public string CNATIONALITYCODE { get; set; }
        public string PANGIR { get; set; }
        public string CUNIQUEIDENTIFICATION { get; set; }
        public string FAMILY { get; set; }
        public string SUBGROPCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CINVESTORGROUP { get; set; }
        public string CCURDEALERCODE { get; set; }
        public string CREFERREDBY { get; set; }
        public string CPOSTMARGINTOMARGINACCOUNT { get; set; }
        public string CREALFAMILYCODE { get; set; }
        public string SplitId { get; set; }
        public string UserId { get; set; }
        public string LoginDate { get; set; }
        public string LoginTime { get; set; }
        public string Meglobal { get; set; }
        public string Meaccess { get; set; }
        public string Memaster { get; set; }
        public string MeTallycredits { get; set; }
        public string MeRepconnect { get; set; }
        public string MeCurrmovt { get; set; }
        public string MeMonitor { get; set; }
        public string MeJV { get; set; }
        public string MeHoldings { get; set; }
        public string MeCrmovt { get; set; }
        public string MeBillselc { get; set; }
        public string MeBackoffrep { get; set; }
        public string LoginMode { get; set; }
        public string EmpSplitPath { get; set; }
        public string MeTallyCredits { get; set; }
        public string nFreezeaccount { get; set; }
        public string OOWNCODE { get; set; }
        public string CREFERREDCODE1 { get; set; }
        public string NOOFDIRECTORS { get; set; }
    }
}
