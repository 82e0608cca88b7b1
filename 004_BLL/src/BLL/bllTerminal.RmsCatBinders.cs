/*
 * Maps rows of RMS category result tables into model objects, with one binder class for each model
 * type. Each binder holds, in Table, the DataTable whose rows it maps. Table has to be set before
 * the To... method is called for each row, because the column checks read the table's schema,
 * while the values come from the row. RmsCatLookupBinder falls back to a default for any absent
 * column. RmsChildCatBinder guards only the product description and needs the other columns to
 * exist.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class bllTerminal:BllDisposable
    {
        private sealed partial class RmsCatLookupBinder
        {
            /// <summary>
            /// Must be the table that owns the rows passed to ToRmsCatLookup. A null Table makes
            /// the first Columns.Contains call throw a NullReferenceException.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Absent columns give "", 0 or 0.0, and absent date columns give DateTime.Now at
            /// mapping time, so those defaults can differ slightly from row to row.
            /// </summary>
            internal Model.rmscatlookup ToRmsCatLookup(DataRow x)
            {
                // Several source columns feed two properties each: cBuySell fills buysell and
                // CBUYSELL, NTRANSACTIONAMOUNT fills ncharges and NFINALSTAMPCHG, and cClientCode
                // fills cClientCode and CCLIENTCODE. Others are renamed, for example nLots to
                // nQty, nConTractRate to nPrice, nPremium to nBork, NTOTALAMOUNT to ctt and
                // CTERMINALID to cTermcode.
                return new Model.rmscatlookup()
                {

                    dTradeDate = Table.Columns.Contains("dTradeDate") ? bllBase.DateTime(x["dTradeDate"]) : DateTime.Now,
                    ttTradeTime = Table.Columns.Contains("ttTradeTime") ? bllBase.String(x["ttTradeTime"], true) : "",
                    nTradeNo = Table.Columns.Contains("nTradeNo") ? bllBase.String(x["nTradeNo"], true) : "",
                    nOrderNo = Table.Columns.Contains("nOrderNo") ? bllBase.String(x["nOrderNo"], true) : "",
                    cClientCode = Table.Columns.Contains("cClientCode") ? bllBase.String(x["cClientCode"], true) : "",
                    cCommodity = Table.Columns.Contains("cCommodity") ? bllBase.String(x["cCommodity"], true) : "",
                    cContractSpec = Table.Columns.Contains("cContractSpec") ? bllBase.String(x["cContractSpec"], true) : "",
                    buysell = Table.Columns.Contains("cBuySell") ? bllBase.String(x["cBuySell"], true) : "",
                    nQty = Table.Columns.Contains("nLots") ? bllBase.Int64(x["nLots"]) : 0,
                    nPrice = Table.Columns.Contains("nConTractRate") ? bllBase.Double(x["nConTractRate"]) : 0.0,
                    nBork = Table.Columns.Contains("nPremium") ? bllBase.Double(x["nPremium"]) : 0.0,
                    ncharges = Table.Columns.Contains("NTRANSACTIONAMOUNT") ? bllBase.Double(x["NTRANSACTIONAMOUNT"]) : 0.0,
                    ctt = Table.Columns.Contains("NTOTALAMOUNT") ? bllBase.Double(x["NTOTALAMOUNT"]) : 0.0,
                    cclientname = Table.Columns.Contains("cClientName") ? bllBase.String(x["cClientName"], true) : "",
                    CBUYSELL= Table.Columns.Contains("cBuySell") ? bllBase.String(x["cBuySell"], true) : "",
                    cTermcode= Table.Columns.Contains("CTERMINALID") ? bllBase.String(x["CTERMINALID"], true) : "",
                    NMARKETRATE = Table.Columns.Contains("NMARKETRATE") ? bllBase.Double(x["NMARKETRATE"]) : 0.0,
                    NFINALSTAMPCHG = Table.Columns.Contains("NTRANSACTIONAMOUNT") ? bllBase.Double(x["NTRANSACTIONAMOUNT"]) : 0.0,
                    NSTRIKEPRICE = Table.Columns.Contains("NSTRIKEPRICE") ? bllBase.Double(x["NSTRIKEPRICE"]) : 0.0,
                    COPTIONTYPE = Table.Columns.Contains("COPTIONTYPE") ? bllBase.String(x["COPTIONTYPE"], true) : "",
                    DEXPIRYDATE = Table.Columns.Contains("DEXPIRYDATE") ? bllBase.DateTime(x["DEXPIRYDATE"]) : DateTime.Now,
                    CBANKCODE = Table.Columns.Contains("CBANKCODE") ? bllBase.String(x["CBANKCODE"], true) : "",
                    CACCOUNTNUMBER = Table.Columns.Contains("CACCOUNTNUMBER") ? bllBase.String(x["CACCOUNTNUMBER"], true) : "",
                    DTRANDATE = Table.Columns.Contains("DTRANDATE") ? bllBase.DateTime(x["DTRANDATE"]) : DateTime.Now,
                    CCHEQUENO = Table.Columns.Contains("CCHEQUENO") ? bllBase.String(x["CCHEQUENO"], true) : "",
                    CPARTICULARS = Table.Columns.Contains("CPARTICULARS") ? bllBase.String(x["CPARTICULARS"], true) : "",
                    NDEBITAMOUNT = Table.Columns.Contains("NDEBITAMOUNT") ? bllBase.Double(x["NDEBITAMOUNT"]) : 0.0,
                    NCREDITAMOUNT = Table.Columns.Contains("NCREDITAMOUNT") ? bllBase.Double(x["NCREDITAMOUNT"]) : 0.0,
                    CDEPOSITBRANCH = Table.Columns.Contains("CDEPOSITBRANCH") ? bllBase.String(x["CDEPOSITBRANCH"], true) : "",
                    CVOUCHERNUMBER = Table.Columns.Contains("CVOUCHERNUMBER") ? bllBase.String(x["CVOUCHERNUMBER"], true) : "",
                    NENTRYNUMBER = Table.Columns.Contains("NENTRYNUMBER") ? bllBase.Int64(x["NENTRYNUMBER"]) : 0,
                    NBANKRECO = Table.Columns.Contains("NBANKRECO") ? bllBase.Int64(x["NBANKRECO"]) : 0,
                    CPREVIOUSYEAR = Table.Columns.Contains("CPREVIOUSYEAR") ? bllBase.String(x["CPREVIOUSYEAR"], true) : "",
                    DVALUEDATE = Table.Columns.Contains("DVALUEDATE") ? bllBase.DateTime(x["DVALUEDATE"]) : DateTime.Now,
                    CUTRNUMBER = Table.Columns.Contains("CUTRNUMBER") ? bllBase.String(x["CUTRNUMBER"], true) : "",
                    CCLIENTCODE = Table.Columns.Contains("cClientCode") ? bllBase.String(x["cClientCode"], true) : "",
                    NFINANCIALYEAR = Table.Columns.Contains("NFINANCIALYEAR") ? bllBase.Int64(x["NFINANCIALYEAR"]) : 0,
                    CREFERENCENUMBER = Table.Columns.Contains("CREFERENCENUMBER") ? bllBase.String(x["CREFERENCENUMBER"], true) : "",
                    CBANKVOUCHERNUMBER = Table.Columns.Contains("CBANKVOUCHERNUMBER") ? bllBase.String(x["CBANKVOUCHERNUMBER"], true) : "",
                    CBANKRECOTIME = Table.Columns.Contains("CBANKRECOTIME") ? bllBase.String(x["CBANKRECOTIME"], true) : "",
                };
            }
        }

        /// <summary>
        /// Table is read only to check whether the optional CPRODUCTDESCRIPTION column exists. All
        /// other values are taken straight from the row.
        /// </summary>
        private sealed class RmsChildCatBinder
        {
            public DataTable Table;

            /// <summary>
            /// Every column except CPRODUCTDESCRIPTION is read without a check, so a row whose
            /// table lacks one of them makes the DataRow indexer throw an ArgumentException. A
            /// missing description gives "".
            /// </summary>
            internal Model.rmschildcat ToRmsChildCat(DataRow x)
            {
                // Two limits come from source columns with other names: NECLEXPOSURELIMIT fills
                // NEXPOSURELIMIT and NTOTALTURNOVERLIMIT fills NTURNOVERLIMIT. The remaining
                // properties match their column names.
                return new Model.rmschildcat()
                {
                    CALLLEVELCATEGORY = bllBase.String(x["CALLLEVELCATEGORY"], true),
                    NPRODUCTCODE = bllBase.Double(x["NPRODUCTCODE"]),
                    CPRODUCTDESCRIPTION = Table.Columns.Contains("CPRODUCTDESCRIPTION") ? bllBase.String(x["CPRODUCTDESCRIPTION"], true) : "",
                    CCHILDLEVELCATEGORY = bllBase.String(x["CCHILDLEVELCATEGORY"], true),
                    CSEGMENT = bllBase.String(x["CSEGMENT"], true),
                    CUCCCATEGORY = bllBase.String(x["CUCCCATEGORY"], true),
                    NEXPOSURELIMIT = bllBase.Double(x["NECLEXPOSURELIMIT"]),
                    NTURNOVERLIMIT = bllBase.Double(x["NTOTALTURNOVERLIMIT"]),
                    NGROSSEXPOSUREDERLIMIT = bllBase.Double(x["NGROSSEXPOSUREDERLIMIT"]),
                    NCOMBINEDLIMIT = bllBase.Double(x["NCOMBINEDLIMIT"]),
                };
            }
        }
    }
}
