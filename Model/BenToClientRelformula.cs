/*
 * Carries one row for moving stock between accounts and a client. It holds campaign and order
 * keys, transfer accounts, pending and transfer quantities, free-stock breakdowns and balance and
 * valuation figures. Every value is assigned from outside, and no quantity or total is computed
 * from the others.
 */
using System;

namespace Model
{
    public class BenToClientRelformula
    {
        /// <summary>
        /// Both keys are longs, so they default to 0 when unassigned.
        /// </summary>
        public long CampaignID { get; set; }
        public long OrderCode { get; set; }
        /// <summary>
        /// CLIENTCODE and CCLIENTCODE are separate properties that nothing keeps equal.
        /// </summary>
        public string CLIENTCODE { get; set; }
        public string SCRIPCODE { get; set; }
        public double QUANTITY { get; set; }
        /// <summary>
        /// The date range is non-nullable, and nothing checks its order.
        /// </summary>
        public DateTime DtFromDate { get; set; }
        public DateTime DtToDate { get; set; }
        /// <summary>
        /// The product code is a double here, although other models hold it as an int.
        /// </summary>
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
        /// <summary>
        /// These two are ints, so they read 0 when unset.
        /// </summary>
        public int MODEVALIDITY { get; set; }
        public int NSEGMENTID { get; set; }
        public double NPUNDELQTY { get; set; }
        public double NPENDINGPROCESS { get; set; }
        /// <summary>
        /// The instruction and transfer quantities are stored values, not computed from NPUNDELQTY
        /// or NPENDINGPROCESS.
        /// </summary>
        public double calcinstructionqty { get; set; }
        public double nTransferqty { get; set; }
        public double NPROCESSCOUNTER { get; set; }
        public int nCuspaaccount { get; set; }
        /// <summary>
        /// The free-stock figures are separate doubles for each category, and no total is formed
        /// from them here.
        /// </summary>
        public double nFreeMfpoastocks { get; set; }
        public double nFreeMfpoabstocks { get; set; }
        public double nFreePoabApproved { get; set; }
        public double nFreePoabnonApproved { get; set; }
        public double nFreePoaApproved { get; set; }
        public double nFreePoaNonApproved { get; set; }
        public double nFreePoabLiquid { get; set; }
        public double nFreePoabnonLiquid { get; set; }
        public double nFreePoaLiquid { get; set; }
        public double nFreePoanonliquid { get; set; }
        public double nFreePoavalue { get; set; }
        public double nFreePoabvalue { get; set; }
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
        /// <summary>
        /// The balance, stock and margin values are independent doubles and are stored as given.
        /// </summary>
        public double NEFFBALANCE { get; set; }
        public double NFINBALANCE { get; set; }
        public double NSTOCKVALUE { get; set; }
        public double NSTOCKVALUEWITHHC { get; set; }
        public double N1VLOSVAL { get; set; }
        public double N2VLOSVAL { get; set; }
        public double NEFFBALANCEMAR { get; set; }
        public double FINAMTMAR { get; set; }
        public double NPOASTOCK { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NESTVALUE { get; set; }
        public double NCOLLCASH { get; set; }
        public double NRELEASEAMOUNT { get; set; }
        public double nTotstockvl { get; set; }
        public double nTotstockvlwithhc { get; set; }
        /// <summary>
        /// These two percentage-named values are stored, not derived from nTotstockvl.
        /// </summary>
        public double nPerstockvl { get; set; }
        public double nPerTotstockvl { get; set; }
    }
}
