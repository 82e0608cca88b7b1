/*
 * Carries one trade row: exchange, book type and settlement, scrip and instrument terms, order and
 * trade identifiers, client and hierarchy codes, rates and quantities, and replacement codes.
 * Quantities and rates are doubles, while settlement, product and lot terms are ints that read 0
 * when unset. DSAUDADATE is a non-nullable DateTime, so a row whose date was never set reads
 * DateTime.MinValue, not null.
 */
using System;

namespace Model
{
    public class ModAutoBrTransTransfer
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CBUYSELL { get; set; }
        /// <summary>
        /// The market rate is stored on its own; NFINAL_RAT1 and ORIGNALNFINAL_RAT1 below are
        /// independent doubles.
        /// </summary>
        public double NMARKETRATE { get; set; }
        public double NQUANTITY { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime DSAUDADATE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string COPERATION { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public string COLDCLIENTID { get; set; }
        public string CORIGNALTERMINAL { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CINSTRUTYP { get; set; }
        public int NBASEUNIT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        /// <summary>
        /// The numerator and denominator pairs are ints that default to 0, so any division by a
        /// denominator has to guard against an unset value.
        /// </summary>
        public int NGENERALNUMERATOR { get; set; }
        public int NGENERALDENOMINATOR { get; set; }
        public int NPRICENUMERATOR { get; set; }
        public int NPRICEDENOMINATOR { get; set; }
        public int NTRADEABLELOT { get; set; }
        public int NMULTIPLIER { get; set; }
        /// <summary>
        /// Two separate rates; nothing here keeps them in step.
        /// </summary>
        public double NFINAL_RAT1 { get; set; }
        public double ORIGNALNFINAL_RAT1 { get; set; }
        /// <summary>
        /// Transaction and subtransaction numbers are long here.
        /// </summary>
        public long NTRANSACTION { get; set; }
        public long NSUBTRANSACTION { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NBROKPERCONTRACT { get; set; }
        public double NVALUZALRIFENAGE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        /// <summary>
        /// The replacement code, branch code and product code are stored apart from CCLIENTCODE,
        /// CBRANCHCODE and NPRODUCTCODE, and none is derived from the others.
        /// </summary>
        public string CREPLACECODE { get; set; }
        public string InternalCode { get; set; }
        public string CREPLACEBRCODE { get; set; }
        public int NREPLACEPRODCODE { get; set; }
        public string cParent { get; set; }
        public string CNET4 { get; set; }
        public string cSourcetype { get; set; }
        /// <summary>
        /// Row state is free text and the row number an int starting at 0.
        /// </summary>
        public string _RowState { get; set; }
        public int nRowNo { get; set; }
        /// <summary>
        /// The clearing exchange, book type and settlement are held separately from CEXCHCODE,
        /// CBOOKTYPECODE and NSETTLEMENT.
        /// </summary>
        public string cClearexchcode { get; set; }
        public string cClearbooktypecode { get; set; }
        public int nClearvallan { get; set; }
        public double nLotQuantity { get; set; }
        public string cInstcpcode { get; set; }
        public int lnstmarker { get; set; }
        public string cSpecialind { get; set; }
    }
}
