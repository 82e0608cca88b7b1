/*
 * Loads, maps and packages derivatives-market scrip data for a client, and saves scrip changes.
 * Public methods fetch DataSets or DataTables through DAL classes, turn rows into model lists with
 * the private Fill helpers, and pack one or more lists into a compressed clsZipFile.
 * Compressor.ExeByte serializes each list and AddCollection wraps them, so the reader must take
 * the lists back out in the same order they were added. Several entry points take a composite
 * "value+#+company" string and split it before use. The only per-instance state is currUserobj,
 * which is handed to every DAL object created on each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using DAL;
using Model;

namespace BLL
{
    /// <summary>
    /// Business logic for DerivativesMarket
    /// </summary>
    public class bllDerivativesMarket : BllDisposable
    {

        /// <summary>
        /// Constructor with UserObject
        /// </summary>
        /// <remarks>Takes User object as parameter</remarks>
        public bllDerivativesMarket(Model.modUser vCurrUserObj)
        {
            // Stores the user; each method passes it to the DAL and helper objects it creates, so
            // every query runs in this user's context.
            currUserobj = vCurrUserObj;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _currUserobj;
        /// <summary>
        /// Publicly settable, so replacing the user changes the context of all later calls on this
        /// instance.
        /// </summary>
        public Model.modUser currUserobj
        {
            get { return _currUserobj; }
            set { _currUserobj = value; }
        }

        /// <summary>
        /// Returns five lists packed in a fixed order: browse rows, exchange codes for the first
        /// row, two instrument slots, then book types for the first row's owner. vcount comes from
        /// the DAL out parameter, unless a second result table replaces it. RoleButton is filled
        /// only when RecordNum is null and stays null otherwise.
        /// </summary>
        public Model.clsZipFile GetbllDerivativeLoad(int? RecordNum, bool AllRecords, string tcBrowExcel, out int vcount, out string[] RoleButton)
        {
           
                string lcCompany = string.Empty;
                // For "ABC+#+XYZ", tcBrowExcel becomes "ABC" and lcCompany "XYZ". Without the
                // separator, Split returns a one-element array and tcBrowExcel is left as given.
                string[] c = tcBrowExcel.Split(new string[] { "+#+" }, StringSplitOptions.None);
                if (c != null)
                {
                    if (c.Length > 1)
                    {
                        tcBrowExcel = c[0];
                        lcCompany = c[1];
                    }
                }

                RoleButton = null;
                // The role check runs only when RecordNum is null. It asks about the save and
                // delete order buttons of the named form.
                if (RecordNum == null)
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("LD.onlineregist.frmcomporder", "btnSaveOrder", "btnDeleteOrder");


                DataSet ds = new dalDerivativesMarket(currUserobj).GetdalDerivativeLoad(RecordNum, AllRecords, tcBrowExcel, out vcount);
                // When the DAL returns a second table, the first cell of its first row overrides
                // the count already set through the out parameter. This assumes that table has at
                // least one row.
                if (ds.Tables.Count > 1)
                {
                    vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]); 
                }

                List<Model.GetDerivativesMarket> _DerivativesMarkets = null;

                List<Model.CompanyBookTypSC> _CompanyBookTypSC = null;
                List<Model.GetExchanges> _GetExchanges = null;

            List<Model.GetInstrument> _GetInstrumentsn = null;
            List<Model.GetInstrument> _GetInstrumentsln = null;
            // FillBrowse returns an empty list, not null, when the table has no rows, so the Count
            // test below is reached.
            _DerivativesMarkets = this.FillBrowse(ds.Tables[0]);
                DataTable dt = new DataTable();
                
                // With no rows, the browse and exchange slots are packed as null, and the
                // book-type slot also stays null, so the client receives nulls rather than empty
                // lists.
                if (_DerivativesMarkets.Count == 0)
                {
                    _DerivativesMarkets = null;
                    _GetExchanges = null;
                }
                else
                {
                   string strExchCode = "CODE";
                    // Only the first returned row is used. Its CODE value drives the exchange-code
                    // lookup, and its OOWNCODE value drives the book-type lookup below.
                    string strCondition = " Where nscripcode =" + ds.Tables[0].Rows[0]["CODE"]?.ToString() + "";
                  string strRollback = string.Empty;
                    dt = new dalLDClassLibrary(currUserobj).GetExchangeSecurityCode(1, 0, "", strCondition, strRollback, strExchCode);
                    _GetExchanges = this.FillExchanges(dt);
                    DataTable dt1 = new dalDerivativesMarket(currUserobj).getDerivativesBookType(Convert.ToString(ds.Tables[0].Rows[0]["OOWNCODE"]));
                    // If the DAL returns no book-type table, _CompanyBookTypSC stays null in the
                    // packed result.
                    if (dt1 != null)
                        _CompanyBookTypSC = this.FillBooktypeSC(dt1);
                }

                // The instrument list is built whether or not any browse rows were found.
                dt = new dalDerivativesMarket(currUserobj).CreateDematTable();
                _GetInstrumentsln = this.FillInstrument1(dt);

                List<Model.ListContainer> _cdata = new List<Model.ListContainer>();

                // The order of this array defines the slot positions the client reads, so adding
                // or reordering entries changes the layout for every reader.
                _cdata = Compressor.AddCollection(new byte[][] {
                                    Compressor.ExeByte<List<Model.GetDerivativesMarket>>(_DerivativesMarkets)
                                    ,Compressor.ExeByte<List<Model.GetExchanges>>(_GetExchanges)
                                     ,Compressor.ExeByte<List<Model.GetInstrument>>(_GetInstrumentsn)
                                     ,Compressor.ExeByte<List<Model.GetInstrument>>(_GetInstrumentsln)
                                     ,Compressor.ExeByte<List<Model.CompanyBookTypSC>>(_CompanyBookTypSC)
                });
                
            return Compressor.Execute(_cdata);
        }

        /// <summary>
        /// Maps book-type rows to CompanyBookTypSC. The first nine columns are read by position and
        /// the rest by name, so the column order of the source query matters. cbookequalbrokerage
        /// is optional and becomes an empty string when absent. Rows are sorted by exchange code
        /// joined to book type text. For example, "AB"+"C" gives "ABC", which sorts before "A"+"Z"
        /// = "AZ", so exchange codes of different lengths can interleave.
        /// </summary>
        private List<CompanyBookTypSC> FillBooktypeSC(DataTable table)
        {
            List<CompanyBookTypSC> oBooktypeSCList = null;
            try
            {
                oBooktypeSCList =
                    (from DataRow dr in table.Rows
                     select new CompanyBookTypSC
                     {
                         cScripcode = bllBase.String(dr[0], true),
                         cInternalcode = bllBase.String(dr[1], true),
                         cExchcode = bllBase.String(dr[2], true),
                         cOperation = bllBase.String(dr[3], true),
                         cBooktypecode = bllBase.String(dr[4], true),
                         cBooktype = bllBase.String(dr[5], true),
                         nBookexist = bllBase.Int32(dr[6]),
                         cBrokshortbooktypecode = bllBase.String(dr[7], true),
                         cBrokbooktype = bllBase.String(dr[8], true),
                         cCategory = bllBase.String(dr["gindices1"], true),
                         cMarkettype = bllBase.String(dr["marketype"], true),
                         cStkcode = bllBase.String(dr["stkcode"], true),
                         cSymbol = bllBase.String(dr["symbol"], true),
                         cSeries = bllBase.String(dr["series"], true),
                         cbookequalbrokerage = table.Columns.Contains("cbookequalbrokerage") ? bllBase.String(dr["cbookequalbrokerage"], true) : string.Empty
                     }
                    ).OrderBy(o => o.cExchcode + o.cBooktype).ToList<Model.CompanyBookTypSC>();

            }
            finally { }
            return oBooktypeSCList;
        }

        /// <summary>
        /// Maps browse rows to GetDerivativesMarket. An empty table yields an empty list. Every
        /// named column must exist, except nphysical, which defaults to 0 when absent, and
        /// cClearingcode, which defaults to "-". CBSEFTRADINGCODE is read through
        /// BLLConverter.GetString by column name.
        /// </summary>
        private List<Model.GetDerivativesMarket> FillBrowse(DataTable table)
        {
            List<Model.GetDerivativesMarket> DerivativesMarkets = null;
            try
            {

                DerivativesMarkets =
                    (from DataRow dr in table.Rows
                    
                     select new Model.GetDerivativesMarket
                     {
                  
                        CODE = bllBase.String(dr["CODE"], true),
                         FIBSACCT = bllBase.String(dr["FIBSACCT"], true),
                         CSHORTNAME = bllBase.String(dr["CSHORTNAME"], true),
                         OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                         DEMAT = (string.IsNullOrWhiteSpace(bllBase.String(dr["Demattyp"], true).Trim())?"NA": bllBase.String(dr["Demattyp"], true)),
                         INSTRUTYP = bllBase.String(dr["demtinstrtyp"], true),
                         CATEGORY = bllBase.String(dr["Derivative_Category"], true),
                         MULTIPLIER = bllBase.Int32(dr["GDMULTIPLIER"]),
                         EXPIRYDATE = bllBase.DateTime(dr["GDEXPIRYDATE"]),
                         FOPERIOD = bllBase.Int32(dr["Fopseries"]),
                         CCASHSEARCHCODE = bllBase.String(dr["Cashcode"], true),
                         NBASEUNIT = bllBase.Int32(dr["GDISSUESIZE"]),
                         CUNITOFMEASUREMENT = bllBase.String(dr["CUNITOFMEASURE"], true),
                         CUNITOFTRADING = bllBase.String(dr["Unitoftrading"], true),
                         NISSUESIZE = bllBase.Int32(dr["CBONDSCRIP"]),
                         CBONDSCRIP = bllBase.String(dr["CBONDSCRIP"], true),
                          NCOMMODITYT2T = (string.IsNullOrWhiteSpace( bllBase.String(dr["Commodity_T2T"], true))? "NA":
                          bllBase.String(dr["Commodity_T2T"], true)),
                         NRSSFEE = (string.IsNullOrWhiteSpace(bllBase.String(dr["RssChargableTP"], true)) ?"NA": bllBase.String(dr["RssChargableTP"], true)),
                         NEXCLUDESTT = bllBase.String(dr["gdexcludeSTT"], true),
                         NTRADEABLELOT =  bllBase.Int64(dr["nutradablelots"]),
                         NPRICENUMERATOR = bllBase.Double(dr["npricnum"]),
                         NPRICEDENOMINATOR = bllBase.Double(dr["npricdeno"]),
                         NGENERALNUMERATOR = bllBase.Double(dr["ngennum"]),
                         NGENERALDENOMINATOR = bllBase.Double(dr["ngendeno"]),
                         CBLOOMBERGCODE = bllBase.String(dr["BLOOMBCODE"], true),
                         CCUSIPCODE = bllBase.String(dr["CUSIPCODE"], true),
                         CSEEDOLCODE = bllBase.String(dr["SEDOLCODE"], true),
                         CREUTERSCODE = bllBase.String(dr["RUTERCODE"], true),
                         NAGRICOMMODITY = (string.IsNullOrWhiteSpace(bllBase.String(dr["commoditygrp"], true)) ?"NA": bllBase.String(dr["commoditygrp"], true)),
                         NOWCOMMODITYGROUP =  bllBase.StringWithoutTrim(dr["ownbrokgrp"], true),
                         CCOMMODITYGROUP =  bllBase.StringWithoutTrim(dr["ownbrokgrp"], true),
                         NPHYSICAL = table.Columns.Contains("nphysical")? bllBase.Int32(dr["nphysical"]) : 0,
                          CEXCHANGETOKEN =  bllBase.String(dr["extoken"], true),
                          CCLEARINGCODE = table.Columns.Contains("cClearingcode") ? bllBase.String(dr["cClearingcode"], true) : "-",
                         CBSEFTRADINGCODE = BLLConverter.GetString(dr,"CBSETRADINGCODE"),
                         NROWNUMBER = bllBase.Int32(dr["RowNumber"]),
                     }).ToList<Model.GetDerivativesMarket>();
            }
            finally { }
            return DerivativesMarkets;
        }


        /// <summary>
        /// Builds three lists: exchanges, all scrip book types, and the derivative book-type
        /// headers. They are packed in that order.
        /// </summary>
        public Model.clsZipFile getExchangeSecurityCode()
        {
            try
            {
                DataSet dsmain = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, 2);
                List<getExchangemaster> _getExchangemaster = Fillexchangemaster(dsmain.Tables[0]);
                List<GetExchanges> _getExchange = new List<GetExchanges>();
                // Each exchange master row produces two entries that differ only in MARKETTYPE,
                // "D" first and then "C". Three exchanges therefore give six entries.
                for (int i = 0; i < _getExchangemaster.Count; i++)
                {
                    _getExchange.Add(new GetExchanges() { EXCHANGES = _getExchangemaster[i].CODE, CSEGMENTPERMITTED = _getExchangemaster[i].CSEGMENTPERMITTED, CODETYPE = _getExchangemaster[i].CODETYPE, OPERATION = _getExchangemaster[i].OPERATION , MARKETTYPE = "D" });
                    _getExchange.Add(new GetExchanges() { EXCHANGES = _getExchangemaster[i].CODE, CSEGMENTPERMITTED = _getExchangemaster[i].CSEGMENTPERMITTED, CODETYPE = _getExchangemaster[i].CODETYPE, OPERATION = _getExchangemaster[i].OPERATION , MARKETTYPE = "C" });
                }

                // An empty company with flag 1 is passed here. FillBrowseDetailsExchanges passes a
                // company with flag 0 instead.
                DataTable booktype = new dalCompBookTyp(currUserobj).getScripexbooktype("", 1);
                List<CompanyBookTypSC> _CompanyBookTypSC = this.FillBooktypeSC(booktype);

                int tnBooktypecode = 2;// forDerivatives
                DataSet dstemp = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0,  tnBooktypecode );
                // The book-type headers come from the second table of the exchange-details result,
                // so that DataSet must contain at least two tables.
                List<Model.Booktype> _hBooktype = bllCommon.FillBooktypeSC(dstemp.Tables[1]);
                List<ListContainer> _cdata = new List<ListContainer>();
                _cdata = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<Model.GetExchanges>>(_getExchange) ,Compressor.ExeByte<List<Model.CompanyBookTypSC>>(_CompanyBookTypSC)
                 ,Compressor.ExeByte<List<Model.Booktype>>(_hBooktype)
                });

                return Compressor.Execute(_cdata);

            }
            finally { }
        }
        /// <summary>
        /// Maps only the scripcode column into lnScripCode; every other field keeps its default
        /// value.
        /// </summary>
        private List<Model.GetDerivativesMarket> FillScripCodes(DataTable table)
        {
            List<Model.GetDerivativesMarket> _ScriptBasks = null;
            try
            {

                _ScriptBasks =
                    (from DataRow dr in table.Rows
                    
                     select new Model.GetDerivativesMarket
                     {
                  
                        lnScripCode = Convert.ToString(dr["scripcode"]),
                     }).ToList<Model.GetDerivativesMarket>();
            }
            finally { }
            return _ScriptBasks;
        }
        /// <summary>
        /// Convert.ToString turns DBNull into an empty string, so null columns yield "" rather than
        /// null.
        /// </summary>
        private List<getExchangemaster> Fillexchangemaster(DataTable table)
        {
            List<getExchangemaster> _getExchange = null;
            try
            {
                _getExchange =
                    (from DataRow dr in table.Rows
                     select new getExchangemaster
                     {
                         CODE = Convert.ToString(dr["CODE"]),
                         CSEGMENTPERMITTED = Convert.ToString(dr["CsegmentPermitted"]),
                         OPERATION = Convert.ToString(dr["Operation"]),
                         CODETYPE = Convert.ToString(dr["CODETYPE"])
                     }
                    )  .ToList<Model.getExchangemaster>();

            }
            finally { }
            return _getExchange;
        }
        /// <summary>
        /// Filling ExchangeSecurity
        /// </summary>
        /// <remarks>To Create data from datatable to List<GetExchanges></Model.GetExchanges></remarks>
        /// <param name="table">DataTable type parameter</param>
        /// <returns>List<Model.GetExchanges></returns>        
        private List<GetExchanges> FillExchanges(DataTable table)
        {
         // Maps exchange-security rows. The CODE column is stored as CODEEXC.
         List<GetExchanges> ExchangeSecuritys = null;
            try
            {
                ExchangeSecuritys =
                    (from DataRow dr in table.Rows
                     select new GetExchanges
                     {
                         EXCHANGES = Convert.ToString(dr["EXCHANGES"]),              
                         MARKETTYPE = Convert.ToString(dr["MARKETTYPE"]),
                         SERIES = Convert.ToString(dr["SERIES"]),
                         STKCODE = Convert.ToString(dr["STKCODE"]),
                         SYMBOL = Convert.ToString(dr["SYMBOL"]),
                         CODEEXC = Convert.ToString(dr["CODE"]),
                         COMPCOMB = string.IsNullOrWhiteSpace(Convert.ToString(dr["STKCODE"]).Trim()) == false ? Convert.ToString(dr["STKCODE"]) : Convert.ToString(dr["SYMBOL"]) + "-" + Convert.ToString(dr["SERIES"])
                     }
                    ).ToList<Model.GetExchanges>();
            }
            finally { }
            return ExchangeSecuritys;
        }


        /// <summary>
        /// Filling Instrument
        /// </summary>
        /// <remarks>To Create data from datatable to List<GetInstrument></Model.GetInstrument></remarks>
        /// <param name="table">DataTable type parameter</param>
        /// <returns>List<Model.GetInstrument></returns>        
        private List<GetInstrument> FillInstrument(DataTable table)
        {
            // Reads both INSTRUMENT and EXPIRYDAY, so the source table must contain both columns.
            List<GetInstrument> InstrumentList = null;
            try
            {
                InstrumentList =
                    (from DataRow dr in table.Rows
                     select new GetInstrument
                     {
                         INSTRUMENT = Convert.ToString(dr["INSTRUMENT"]),
                         EXPIRYDAY = Convert.ToString(dr["EXPIRYDAY"])
                     }
                    ).ToList<Model.GetInstrument>();
            }
            finally { }
            return InstrumentList;
        }


        private List<GetInstrument> FillInstrument1(DataTable table)
        {
            // Reads only INSTRUMENT and leaves EXPIRYDAY unset, which suits the table built by
            // CreateDematTable.
            List<GetInstrument> InstrumentList = null;
            try
            {
                InstrumentList =
                    (from DataRow dr in table.Rows
                     select new GetInstrument
                     {
                         INSTRUMENT = Convert.ToString(dr["INSTRUMENT"])
                     }
                    ).ToList<Model.GetInstrument>();
            }
            finally { }
            return InstrumentList;
        }


        /// <summary>
        /// Method to SetbllDerivativeMarketOpr
        /// </summary>
        /// <param name="icinternalcode"></param>
        /// <param name="icscripname"></param>
        /// <param name="icscripcode"></param>
        /// <param name="icdemat"></param>
        /// <param name="icinstrutype"></param>
        /// <param name="inmultiplier"></param>
        /// <param name="idexpirydate"></param>
        /// <param name="infoperiod"></param>
        /// <param name="iccashsearchcode"></param>
        /// <param name="inbaseunit"></param>
        /// <param name="icunitofmeasurement"></param>
        /// <param name="icunitoftrading"></param>
        /// <param name="intradeablelot"></param>
        /// <param name="inpricenumerator"></param>
        /// <param name="inpricedenominator"></param>
        /// <param name="inGeneralnumerator"></param>
        /// <param name="inGeneraldenominator"></param>
        /// <param name="icBloombergcode"></param>
        /// <param name="icCusipcode"></param>
        /// <param name="icSeedolcode"></param>
        /// <param name="icReuterscode"></param>
        /// <param name="inCommodityT2T"></param>
        /// <param name="icExcludeSTT"></param>
        /// <param name="icExchstockdetail"></param>
        /// <param name="inRssFee"></param>
        /// <param name="inagricommodity"></param>
        /// <param name="icnowcommoditygroup"></param>
        /// <param name="inphysical"></param>
        /// <param name="icshortscripname"></param>
        /// <param name="icexchangetoken"></param>
        /// <param name="icclearingcode"></param>
        /// <param name="icbseftradingcode"></param>
        /// <param name="UserAction"></param>
        /// <returns></returns>
        public string SetbllDerivativeMarketOpr(string icinternalcode, string icscripname, string icscripcode, string icdemat, string icinstrutype,
            int inmultiplier, DateTime idexpirydate, int infoperiod, string iccashsearchcode, int inbaseunit, string icunitofmeasurement,
            string icunitoftrading, long intradeablelot, double inpricenumerator, double inpricedenominator, double inGeneralnumerator,
            double inGeneraldenominator, string icBloombergcode, string icCusipcode, string icSeedolcode, string icReuterscode,
            int inCommodityT2T, string icExcludeSTT, string icExchstockdetail, int inRssFee, int inagricommodity, string icnowcommoditygroup,
               int inphysical , string icshortscripname, string icexchangetoken, string icclearingcode, string icbseftradingcode   ,
            string UserAction)
        {
           // Sends all scrip fields to the DAL save routine. When icscripname carries a "+#+"
           // suffix, the suffix is treated as a file name in the download path. That file holds a
           // compressed, serialized book-type list, which is passed along with the file name. A
           // non-empty result string that ErrorHelper reports as an error is raised as an
           // exception carrying its message.
           string lcCompany = string.Empty;
            string newfile = string.Empty;
            string lcScripCode = icscripcode;
            string strMessage = string.Empty;
            List<CompanyBookTypSC> _CompanyBookTypSC = null;

            // For "Gold Fut+#+bt.dat", icscripname becomes "Gold Fut" and lcCompany "bt.dat".
            // Without the separator, both the file name and the book-type list stay empty or null.
            string[] c = icscripname.Split(new string[] { "+#+" }, StringSplitOptions.None);
            if (c != null)
            {
                if (c.Length > 1)
                {
                    icscripname = c[0];
                    lcCompany = c[1];
                }
            }

            if (!string.IsNullOrWhiteSpace(lcCompany))
            {
                newfile = lcCompany;
                // Only a bare file name is accepted. "sub/bt.dat" is rejected because GetFileName
                // returns "bt.dat", and "." and ".." are rejected explicitly. Either case throws
                // before any file access.
                if (newfile != System.IO.Path.GetFileName(newfile) || newfile == "." || newfile == "..")
                    throw new ArgumentException("Invalid file name.", nameof(icscripname));
                // The file bytes are decompressed and then deserialized. The "as" cast yields null
                // when the content is not a List<CompanyBookTypSC>, and that null is passed on.
                byte[] data = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + newfile);
                byte[] dataout = Compressor.getUncompressByteArray(data);
                _CompanyBookTypSC = Serialization.Server.Deserialize(dataout) as List<Model.CompanyBookTypSC>;
            }
            // newfile is an empty string when no company part was supplied; the DAL receives that
            // value together with the possibly null list.
            string strData = new dalDerivativesMarket(currUserobj).SetdalDerivativeMarketOpr(icinternalcode, icscripname,
                  icscripcode,  icdemat,  icinstrutype,
                 inmultiplier,  idexpirydate,  infoperiod,  iccashsearchcode,  inbaseunit,  icunitofmeasurement,
                 icunitoftrading,  intradeablelot,  inpricenumerator,  inpricedenominator,  inGeneralnumerator,
                 inGeneraldenominator,  icBloombergcode,  icCusipcode,  icSeedolcode,  icReuterscode,
                 inCommodityT2T,  icExcludeSTT,  icExchstockdetail,  inRssFee,  inagricommodity,  icnowcommoditygroup,
                inphysical,   icshortscripname,  icexchangetoken,  icclearingcode,  icbseftradingcode  , UserAction
                 , newfile
                    , _CompanyBookTypSC);

            // A null result skips the error check and is returned unchanged.
            if (strData != null)
            {
                if (ErrorHelper.HasError(strData, out strMessage))
                {
                    throw new Exception(strMessage);
                }
            }
            return strData;
        }

        /// <summary>
        /// Returns the exchange codes for one numeric scrip code, the book types for the company
        /// part, and the derivative book-type headers, packed in that order. Without a "+#+"
        /// suffix, the company is an empty string.
        /// </summary>
        public Model.clsZipFile FillBrowseDetailsExchanges(string code)
        {
            string lcCompany = string.Empty;
            string strExchCode = "CODE";
            string[] c = code.Split(new string[] { "+#+" }, StringSplitOptions.None);
            if (c != null)
            {
                if (c.Length >= 2)
                {
                    code = c[0];
                    lcCompany = c[1];
                }
            }

            // The scrip code is validated and normalised before it goes into the condition text.
            // For example, "00123" becomes "123", and a non-numeric value throws
            // ArgumentException.
            string strCondition = " Where nscripcode =" + ScripCodeLiteral(code) + "";
            string strRollback = string.Empty;
            DataTable dt = new dalLDClassLibrary(currUserobj).GetExchangeSecurityCode(1, 0, "", strCondition, strRollback, strExchCode);

            List<Model.GetExchanges> _GetExchanges = null;
            _GetExchanges = this.FillExchanges(dt);
            // This book-type query is filtered by lcCompany with flag 0, unlike the unfiltered
            // call with flag 1 in getExchangeSecurityCode.
            DataTable ds = new dalCompBookTyp(currUserobj).getScripexbooktype(lcCompany, 0);
            List<Model.CompanyBookTypSC> _CompanyBookTypSC = null;
            _CompanyBookTypSC = this.FillBooktypeSC(ds);
            int tnBooktypecode = 2;// forDerivatives
            DataSet dstemp = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, tnBooktypecode);
            List<Model.Booktype> _hBooktype = bllCommon.FillBooktypeSC(dstemp.Tables[1]);

            List<Model.ListContainer> _cdata = new List<Model.ListContainer>();
            _cdata = Compressor.AddCollection(new byte[][] {
                                    Compressor.ExeByte<List<Model.GetExchanges>>(_GetExchanges)
                              ,Compressor.ExeByte<List<Model.CompanyBookTypSC>>(_CompanyBookTypSC)
                               ,Compressor.ExeByte<List<Model.Booktype>>(_hBooktype)
                });

            return Compressor.Execute(_cdata);
        }

        /// <summary>
        /// Parses with NumberStyles.Integer under the invariant culture, so surrounding whitespace
        /// and a leading sign are allowed: " -42 " returns "-42". Values outside the long range, or
        /// with digit separators or decimals, fail TryParse and throw.
        /// </summary>
        private static string ScripCodeLiteral(string code)
        {
            long value;
            if (!long.TryParse(code, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                throw new ArgumentException("Scrip code must be numeric.", nameof(code));
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Method to getbllDerivativeDosFile
        /// </summary>
        /// <param name="ctxtFilename"></param>
        /// <param name="p_OutputType"></param>
        /// <param name="tnCopies"></param>
        /// <param name="companyName"></param>
        /// <param name="lcsubstring"></param>
        /// <param name="tnFileType"></param>
        /// <returns></returns>
        public Model.clsZipFile getbllDerivativeDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string lcsubstring, int tnFileType)
        {
            // Logs an option-history entry first, so the log is written even if the later steps
            // return null or throw.
            int trCode = 31;// For Derivitives Dos
            string tcChangedata = "Dos Excel";
            new dalLDClassLibrary(currUserobj).OptionHistory("LogTime", tcChangedata, trCode, "", "", "", 0, true, 1);

            // The non-Excel path reads three '|'-separated parts. For "rep|x|y", the output file
            // is "rep.xls", and "x" and "y" are passed to PrintDerivativesBody. Fewer parts cause
            // an index exception on that path only.
            string[] filenameParts = ctxtFilename.Split('|');

            DataSet ds_Print = new DataSet();
            ds_Print = new dalDerivativesMarket(currUserobj).getDerivativeDetails(lcsubstring);
            // Output type "E" writes the first table as XML under a new GUID name and returns the
            // zipped result, or null when there are no rows. It never reaches the printer path.
            if (p_OutputType == "E")
            {
                if (ds_Print != null && ds_Print.Tables[0].Rows.Count != 0)
                {
                    string guid = "";
                    guid = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(ds_Print.Tables[0].DefaultView.ToTable(), guid, true);
                    p_OutputType = guid;
                    return ServerZip.fnZipData(guid);
                }
                else
                    return null;
            }


            List<GetDerivativesMarket> _DerivativesMarket = new List<GetDerivativesMarket>();
            // The printer path maps rows through FillBrowse, so the details query must supply
            // every column that FillBrowse reads.
            _DerivativesMarket = FillBrowse(ds_Print.Tables[0]);

            Reports.DerivativesMarketPrinter _DPDerivativeExcel = new Reports.DerivativesMarketPrinter();

            _DPDerivativeExcel.tcReportselect = p_OutputType;
            _DPDerivativeExcel.tcOutputfile = filenameParts[0] + ".xls";

            _DPDerivativeExcel.tnTotcopies = tnCopies;

            // The printer is configured before PrintDerivativesBody runs, which writes
            // tcOutputfile; that file is then zipped and returned.
            _DPDerivativeExcel.tnEntireexchange = 0;

            _DPDerivativeExcel.gcFinancialyear = currUserobj.FinancialYear;

            _DPDerivativeExcel.gcFirmname = companyName;

            _DPDerivativeExcel.PrintDerivativesBody(_DerivativesMarket, filenameParts[1], filenameParts[2], lcsubstring);
            return ServerZip.fnZipData(_DPDerivativeExcel.tcOutputfile);
        }

        /// <summary>
        /// Method to getbllDerivativeForPrinting
        /// </summary>
        /// <returns></returns>
        public DataTable getDerivativeForPrinting()
        {
            // Returns only the first table; any further tables from the DAL are ignored.
            DataSet ds = new dalDerivativesMarket(currUserobj).getDerivativePrinting();
            return ds.Tables[0];
        }

        /// <summary>
        /// Method to getbllDerivativeSearch
        /// </summary>
        /// <param name="lcFilter"></param>
        /// <returns></returns>
        public Model.clsZipFile getbllDerivativeSearch(string lcFilter)
        {
            DataSet ds = new dalDerivativesMarket(currUserobj).getdalDerivativeSearch(lcFilter);

            // The browse list itself is compressed here without AddCollection, so its shape
            // differs from SearchDerivativeMarket, which wraps the same kind of list in a one-slot
            // container.
            return Compressor.Execute(FillBrowse(ds.Tables[0]));
        }

        
        /// <summary>
        /// Search DerivativeMarket
        /// </summary>
        /// <param name="lcSearchString"></param>
        /// <param name="lcSubString"></param>
        /// <returns></returns>
        public Model.clsZipFile SearchDerivativeMarket(string lcSearchString, string lcSubString)
        {
            DataSet ds = new dalDerivativesMarket(currUserobj).SearchDerivativeMarketDal(lcSearchString, lcSubString);
            List<Model.GetDerivativesMarket> _DerivativesMarket = FillBrowse(ds.Tables[0]);
            List<Model.ListContainer> _cdata = new List<Model.ListContainer>();
            // A single slot holds the browse list, keeping the container layout used by the other
            // multi-list methods.
            _cdata = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<Model.GetDerivativesMarket>>(_DerivativesMarket)
            });
            return Compressor.Execute(_cdata);
        }
        
        /// <summary>
        /// GET Instrument Names
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile GetbllInstrumentName()
        {
            DataTable dt = new DataTable();
            // The condition fragment filters on exchange code and excludes rows whose oopernature
            // is 'D'. It is passed as the DAL's condition argument.
            string strCondition = " Where cexchcode=" + "'******'" + " and oopernature !='D'" + " ";
            string strRollback = string.Empty;
            dt = new dalLDClassLibrary(currUserobj).GetInstrument(1,0, "", "", strCondition, strRollback);

            // Uses FillInstrument, so the DAL result must include the EXPIRYDAY column as well as
            // INSTRUMENT.
            return Compressor.Execute(FillInstrument(dt));
        }
    }
}
