using System;

namespace Model
{
    public class BenToClientRelformula
    {
        public long CampaignID { get; set; }
        public long OrderCode { get; set; }
        public string CLIENTCODE { get; set; }
        public string SCRIPCODE { get; set; }
        public double QUANTITY { get; set; }
        public DateTime DtFromDate { get; set; }
        public DateTime DtToDate { get; set; }
        public double NPRODUCTCODE { get; set; }
        public string Instrumentstatus { get; set; }
        public string CPOAACCOUNT { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CTRANSFERDPCODE { get; set; }
        public string CTRANSFERDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CMARGINACCOUNT { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOcode { get; set; }
        public string CZONAME { get; set; }
        public string CGROUPNAME { get; set; }
        public string CGROUPCODE { get; set; }
        public int MODEVALIDITY { get; set; }
        public int NSEGMENTID { get; set; }
        public double NPUNDELQTY { get; set; }
        public double NPENDINGPROCESS { get; set; }
        public double calcinstructionqty { get; set; }
        public double nTransferqty { get; set; }
        public double NPROCESSCOUNTER { get; set; }
        public int nCuspaaccount { get; set; }
        public string nFreeMfpoastocks { get; set; }
        public string nFreeMfpoabstocks { get; set; }
        public string nFreePoabApproved { get; set; }
        public string nFreePoabnonApproved { get; set; }
        public string nFreePoaApproved { get; set; }
        public string nFreePoaNonApproved { get; set; }
        public string nFreePoabLiquid { get; set; }
        public string nFreePoabnonLiquid { get; set; }
        public string nFreePoaLiquid { get; set; }
        public string nFreePoanonliquid { get; set; }
        public string nFreePoavalue { get; set; }
        public string nFreePoabvalue { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string NEFFBALANCE { get; set; }
        public string NFINBALANCE { get; set; }
        public string NSTOCKVALUE { get; set; }
        public string NSTOCKVALUEWITHHC { get; set; }
        public string N1VLOSVAL { get; set; }
        public string N2VLOSVAL { get; set; }
        public string NEFFBALANCEMAR { get; set; }
        public string FINAMTMAR { get; set; }
        public string NPOASTOCK { get; set; }
        public string NTOTALMARGIN { get; set; }
        public string NESTVALUE { get; set; }
        public string NCOLLCASH { get; set; }
        public string NRELEASEAMOUNT { get; set; }
        public string nTotstockvl { get; set; }
        public string nTotstockvlwithhc { get; set; }
        public string nPerstockvl { get; set; }
        public string nPerTotstockvl { get; set; }
    }
}
