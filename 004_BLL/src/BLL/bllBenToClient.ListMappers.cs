/*
 * Turns query result tables into typed model lists. Each public static method walks the rows once
 * with LINQ and builds one model object per row. Values come through DataRow readers called
 * GetString, GetDouble, GetInt16, GetInt32, GetInt64 and GetDateTime, by fixed column names. The
 * mappers share no state and can be called in any order. Renaming a column in a feeding query
 * means renaming it here too, because nothing maps names automatically.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using Model;
namespace BLL
{
    public partial class bllBenToClient : BllDisposable
    {
        /// <summary>
        /// Maps each row of a holdings result set to one BenToClientSC. A null table gives null,
        /// not an empty list, so callers must check for null; an empty table gives an empty list.
        /// The LINQ query runs fully inside ToList here, so any conversion failure surfaces from
        /// this call.
        /// </summary>
        public static List<BenToClientSC> GetBenToClientSC(DataTable vDataTable)
        {
            // Stays null unless a table is supplied; an empty list is only ever produced by the
            // query over a table with no rows.
            List<BenToClientSC> result = null;

            // The finally block is empty, so it adds nothing. ToList either builds the whole list
            // or throws, and no partly filled list is ever returned.
            try
            {
                // CBGCOLOR below is derived rather than copied. When ctransferdpcode is null,
                // empty or whitespace it becomes "black"; otherwise it takes the cpoaaccount
                // value. For example, ctransferdpcode "" gives "black", and ctransferdpcode "X"
                // with cpoaaccount "Y" gives "Y". COMPCODE is read with StringWithoutTrim on the
                // raw cell instead of GetString. DTRANSACTIONDATE and dTransactiondate are both
                // filled from the same "dtransactiondate" column.
                if (vDataTable != null)
                {
                    // PERMITQTY and PERMITQTYORIG are both read from the same "permitqty" column,
                    // so each record starts with the two equal. Changing one column name without
                    // the other breaks that pairing.
                    result = vDataTable.Rows.Cast<DataRow>().Select(item => new BenToClientSC
                    {
                        OOWNCODE = item.GetString("oowncode"),
                        FIBSACCT = item.GetString("fibsacct"),
                        BRCODE = item.GetString("brcode"),
                        CTERMCODE = item.GetString("ctermcode"),
                        CODE = item.GetString("code"),
                        CFAMILY = item.GetString("cfamily"),
                        CSUBFAMILY = item.GetString("csubfamily"),
                        CDEALERCODE = item.GetString("cdealercode"),
                        CTEAMLEADER = item.GetString("cteamleader"),
                        CINTRODUCERCODE = item.GetString("cintroducercode"),
                        CRELATIONSHIPCODE = item.GetString("crelationshipcode"),
                        CPAYOUTSTATUSQUO = item.GetString("cpayoutstatusquo"),
                        DEMATGRADE = item.GetString("dematgrade"),
                        PERMITQTY = item.GetDouble("permitqty"),
                        PERMITQTYORIG = item.GetDouble("permitqty"),
                        CLOSINGRATE = item.GetDouble("closingrate"),
                        CPAYOUTSTATUSQUO1 = item.GetString("cpayoutstatusquo1"),
                        NSTOCKHELD = item.GetDouble("nstockheld"),
                        CBGCOLOR = string.IsNullOrWhiteSpace(item.GetString("ctransferdpcode")) ? "black" : item.GetString("cpoaaccount"),
                        CPOAACCOUNT = item.GetString("cpoaaccount"),
                        COUTWARDRESTRICT = item.GetString("coutwardrestrict"),
                        ISINCODE = item.GetString("isincode"),
                        COMPCODE = item["compcode"].StringWithoutTrim(),
                        QUANTITY = item.GetDouble("QUANTITY"),
                        NREQUESTQTY = item.GetDouble("nRequestqty"),
                        SCRIPNAME = item.GetString("scripname"),
                        CBENDPCODE = item.GetString("cbendpcode"),
                        CBENDPID = item.GetString("cbendpid"),
                        CRECDEPOSITORY = item.GetString("crecdepository"),
                        NPRODUCTCODE = item.GetDouble("nproductcode"),
                        OVERALLFIN = item.GetDouble("overallfin"),
                        FINBALANCE = item.GetDouble("finbalance"),
                        CTRANSFERDPCODE = item.GetString("ctransferdpcode"),
                        CTRANSFERDPID = item.GetString("ctransferdpid"),
                        CGIVDEPOSITORY = item.GetString("cgivdepository"),
                        CMARGINACCOUNT = item.GetString("cmarginaccount"),
                        NDEMATMAINNUMBER = item.GetDouble("ndematmainnumber"),
                        NDEMATRECSUBNUMBER = item.GetDouble("ndematrecsubnumber"),
                        NDEMATGIVSUBNUMBER = item.GetDouble("ndematgivsubnumber"),
                        CTRFALLOWED = item.GetString("ctrfallowed"),
                        NVALFACTOR = item.GetDouble("nvalfactor"),
                        NDPINACTIVE = item.GetInt32("ndpinactive"),
                        VALLAN = item.GetDouble("vallan"),
                        NGRPSTKPICKUP = item.GetDouble("ngrpstkpickup"),
                        NINPROCESSQTY = item.GetDouble("ninprocessqty"),
                        NSEBIMTFQTY = item.GetDouble("NSEBIMTFQTY"),
                        NSHORTAGE = item.GetDouble("nshortage"),
                        NSTKDIFFERENCE = item.GetDouble("nstkdifference"),
                        DTRANSACTIONDATE = item.GetDateTime("dtransactiondate"),
                        CBRANCHNAME = item.GetString("cbranchname"),
                        CROCODE = item.GetString("crocode"),
                        CRONAME = item.GetString("croname"),
                        CZOCODE = item.GetString("czocode"),
                        CZONAME = item.GetString("czoname"),
                        CSTATUS = item.GetString("cstatus"),
                        NBLOCKPERCENTAGE = item.GetDouble("nblockpercentage"),
                        NBUYBACKRATE = item.GetDouble("nbuybackrate"),
                        CLIFOMARAC = item.GetString("clifomarac"),
                        CBOOKTYPECODE = item.GetString("cbooktypecode"),
                        cBooktype = item.GetString("cbooktype"),
                        CSEBIMTFPOSITION = item.GetString("csebimtfposition"),
                        CCDSLPLEDGEEDPID = item.GetString("ccdslpledgeedpid"),
                        CCDSLPLEDGEEDPCODE = item.GetString("ccdslpledgeedpcode"),
                        CNSDLPLEDGEEDPID = item.GetString("cnsdlpledgeedpid"),
                        CNSDLPLEDGEEDPCODE = item.GetString("cnsdlpledgeedpcode"),
                        CCDSLSEBIMTFPLEDGEEDPID = item.GetString("ccdslsebimtfpledgeedpid"),
                        CCDSLSEBIMTFPLEDGEEDPCODE = item.GetString("ccdslsebimtfpledgeedpcode"),
                        CNSDLSEBIMTFPLEDGEEDPID = item.GetString("cnsdlsebimtfpledgeedpid"),
                        CNSDLSEBIMTFPLEDGEEDPCODE = item.GetString("cnsdlsebimtfpledgeedpcode"),
                        ntotalstockvalue = item.GetDouble("ntotalstockvalue"),
                        nCuspaaccount=item.GetInt32("ncuspaaccount"),
                        dTransactiondate= item.GetDateTime("dtransactiondate"),
                        nPsnnumber=item.GetInt64("npsnnumber"),

                    }).ToList();
                }
            }
            finally
            {
            }
            // Holds either null or exactly one BenToClientSC per row, in the table's row order; no
            // rows are filtered, merged or sorted.
            return result;
        }
        /// <summary>
        /// Maps pledge rows to PledgeTocCli. A null table gives null, and an empty table gives an
        /// empty list.
        /// </summary>
        public static List<PledgeTocCli> GetPledgeTocCli(DataTable vDataTable)
        {
            // Left null when no table is supplied.
            List<PledgeTocCli> result = null;

            // The empty finally block changes nothing: any read failure propagates and no partial
            // list escapes.
            try
            {
                // NSEGMENTID is read as a 32-bit integer. Every transaction number,
                // nUnpledgecounter and nCuspaDmOrderno are read as doubles, so code comparing them
                // must use double values. Column names in the query mix letter case (for example
                // "nMAINDPTRANSACTIONNO" and "NMASTERSUBTRANSACTIONNO").
                if (vDataTable != null)
                {
                    // CCLIENTNAME is read from the "ccclientname" column, spelled with three c's,
                    // so the result set must supply that exact name.
                    result = vDataTable.Rows.Cast<DataRow>().Select(item => new PledgeTocCli
                    {
                        CCLIENTCODE = item.GetString("cclientcode"),
                        CCLIENTNAME = item.GetString("ccclientname"),
                        CTERMCODE = item.GetString("ctermcode"),
                        CFAMILY = item.GetString("cfamily"),
                        CBRANCHCODE = item.GetString("CBRANCHCODE"),                        
                        CSUBFAMILY = item.GetString("csubfamily"),
                        CDEALERCODE = item.GetString("cdealercode"),
                        CTEAMLEADER = item.GetString("cteamleader"),
                        CINTRODUCERCODE = item.GetString("cintroducercode"),
                        CRELATIONSHIPCODE = item.GetString("crelationshipcode"),
                        CSCRIPCODE = item.GetString("cscripcode"),
                        CSCRIPNAME = item.GetString("cscripname"),
                        CISINCODE = item.GetString("cisincode"),
                        CDPCODE = item.GetString("cdpcode"),
                        CDPID = item.GetString("cdpid"),
                        CPLEDGEEDPCODE = item.GetString("cpledgeedpcode"),
                        CPLEDGEEDPID = item.GetString("cpledgeedpid"),
                        CPRFNUMBER = item.GetString("cprfnumber"),
                        NSEGMENTID = item.GetInt32("nsegmentid"),
                        NPRODUCTCODE = item.GetDouble("nproductcode"),
                        NSTKPICKUP = item.GetDouble("nstkpickup"),
                        NTRANSACTIONNO = item.GetDouble("ntransactionno"),
                        NMAINDPTRANSACTIONNO=item.GetDouble("nMAINDPTRANSACTIONNO"),
                        NMASTERTRANSACTIONNO = item.GetDouble("nMASTERTRANSACTIONNO"),
                        NMASTERSUBTRANSACTIONNO = item.GetDouble("NMASTERSUBTRANSACTIONNO"),
                        NREPLEDGEMAINDPTRANSACTIONNO = item.GetDouble("NREPLEDGEMAINDPTRANSACTIONNO"),
                        nUnpledgecounter = item.GetDouble("nUnpledgecounter"),
                         dTransactiondate= item.GetDateTime("dtransactiondate"),
                        cPowerofAttorney=item.GetString("cpowerofattorney"),
                        nCuspaDmOrderno = item.GetDouble("nCuspaDmOrderno")
                    }).ToList();
                }
            }
            finally
            {
            }
            // Null or one PledgeTocCli per row, in row order.
            return result;
        }

        /// <summary>
        /// Maps demat delivery request rows. It has no try/finally, but it returns null for a null
        /// table just as the other mappers do.
        /// </summary>
        public static List<modDematdelReq> GetDematdelReq(DataTable vDataTable)
        {
            // Left null when no table is supplied.
            List<modDematdelReq> result = null;



            // Each row gives one modDematdelReq, with NPsnno read as a 64-bit integer. Rows are
            // neither grouped nor de-duplicated, so duplicate rows give duplicate entries. Any
            // exception from a column read propagates straight to the caller.
            if (vDataTable != null)
            {
                // Qty and Quantity come from the separate "qty" and "quantity" columns, and Sumqty
                // from "sumqty"; none of them is computed here.
                result = vDataTable.Rows.Cast<DataRow>().Select(item => new modDematdelReq
                {
                    Qty = item.GetDouble("qty"),
                    Exchangesegment = item.GetString("exchangesegment"),
                    Marketsegment = item.GetString("marketsegment"),
                    Segment = item.GetString("segment"),
                    Scripname = item.GetString("scripname"),
                    Isincode = item.GetString("isincode"),
                    Custcode = item.GetString("custcode"),
                    Formno = item.GetString("formno"),
                    Quantity = item.GetDouble("quantity"),
                    Sumqty = item.GetDouble("sumqty"),
                    LedgerCode = item.GetString("ledgercode"),
                    NPsnno = item.GetInt64("npsnno")
                }).ToList();
            }
            // Null or one modDematdelReq per row, in row order.
            return result;
        }
        /// <summary>
        /// Maps release-rule rows. A null table gives null.
        /// </summary>
        public static List<BenToClientRelformula> GetBenToClientRelformula(DataTable vDataTable)
        {
            // Left null when no table is supplied.
            List<BenToClientRelformula> result = null;

            // As in the other mappers, the empty finally block only lets exceptions pass through
            // unchanged.
            try
            {
                // CampaignID and OrderCode are read as 64-bit integers. MODEVALIDITY, NSEGMENTID
                // and nCuspaaccount are read as 32-bit integers, and the quantity-like fields
                // (NPUNDELQTY, NPENDINGPROCESS, calcinstructionqty, nTransferqty, NPROCESSCOUNTER)
                // as doubles. DtFromDate and DtToDate come from separate date columns.
                if (vDataTable != null)
                {
                    // QUANTITY is read from the "qty" column, not from "quantity".
                    result = vDataTable.Rows.Cast<DataRow>().Select(item => new BenToClientRelformula
                    {
                        CampaignID = item.GetInt64("campaignid"),
                        OrderCode = item.GetInt64("ordercode"),
                        CLIENTCODE = item.GetString("clientcode"),
                        SCRIPCODE = item.GetString("scripcode"),
                        QUANTITY = item.GetDouble("qty"),
                        DtFromDate = item.GetDateTime("dtfromdate"),
                        DtToDate = item.GetDateTime("dttodate"),
                        NPRODUCTCODE = item.GetDouble("nproductcode"),
                        Instrumentstatus = item.GetString("instrumentstatus"),
                        CPOAACCOUNT = item.GetString("cpoaaccount"),
                        CBENDPCODE = item.GetString("cbendpcode"),
                        CBENDPID = item.GetString("cbendpid"),
                        CTRANSFERDPCODE = item.GetString("ctransferdpcode"),
                        CTRANSFERDPID = item.GetString("ctransferdpid"),
                        CGIVDEPOSITORY = item.GetString("cgivdepository"),
                        CRECDEPOSITORY = item.GetString("crecdepository"),
                        CMARGINACCOUNT = item.GetString("cmarginaccount"),
                        CROCODE = item.GetString("crocode"),
                        CRONAME = item.GetString("croname"),
                        CZOcode = item.GetString("czocode"),
                        CZONAME = item.GetString("czoname"),
                        CGROUPNAME = item.GetString("cgroupname"),
                        CGROUPCODE = item.GetString("cgroupcode"),
                        MODEVALIDITY = item.GetInt32("modevalidity"),
                        NSEGMENTID = item.GetInt32("nsegmentid"),
                        NPUNDELQTY = item.GetDouble("npundelqty"),
                        NPENDINGPROCESS = item.GetDouble("npendingprocess"),
                        calcinstructionqty = item.GetDouble("calcinstructionqty"),
                        nTransferqty = item.GetDouble("nTransferqty"),
                        NPROCESSCOUNTER = item.GetDouble("NPROCESSCOUNTER"),
                        nCuspaaccount = item.GetInt32("nCuspaaccount")

                    }).ToList();
                }
            }
            finally
            {
            }
            // Null or one BenToClientRelformula per row, in row order.
            return result;
        }
        /// <summary>
        /// Maps gross notional delivery totals per client and exchange. A null table gives null.
        /// </summary>
        public static List<Model.GrossNotionalDel> GetGrossNotionalDel(DataTable vDataTable)
        {
            // Left null when no table is supplied.
            List<Model.GrossNotionalDel> result = null;

            // The empty finally block only lets exceptions pass through.
            try
            {
                // Grossnotionaldel is read as a double and Exchange as a string. One row per
                // client and exchange pair is expected from the query, but nothing here enforces
                // it: two rows for the same pair give two entries.
                if (vDataTable != null)
                {
                    // Totalorder is read with GetInt16, so it must fit the 16-bit range, -32768 to
                    // 32767. Clientcode is read from the "CLiCODE" column.
                    result = vDataTable.Rows.Cast<DataRow>().Select(item => new Model.GrossNotionalDel
                    {
                        Clientcode = item.GetString("CLiCODE"),
                        Grossnotionaldel = item.GetDouble("grossnotionaldel"),
                        Exchange = item.GetString("exchange"),
                        Totalorder = item.GetInt16("totalorder")

                    }).ToList();
                }
            }
            finally
            {
            }
            // Null or one GrossNotionalDel per row, in row order.
            return result;
        }
    }
}
