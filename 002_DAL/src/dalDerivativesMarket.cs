/*
 * Reads and maintains derivative scrip records for the current user's firm. It counts and lists
 * scrips that clients hold, loads one scrip's full column set, and saves a scrip through a stored
 * procedure. Most queries limit results to the firm number carried by the user object, using joins
 * or subqueries through SCRIPCLIENT, CLIENT1 and SETTLEMENTORDER. The same user object supplies
 * the stored procedure name, parameter names, cursor names and action codes. The save path first
 * asks ScripCode for the next scrip code, optionally writes the company book list to an XML file,
 * calls the procedure, then loads that file through dalCompBookTyp. getDerivativeDetails and
 * getDerivativePrinting share the static str field, so a details call must come before the print
 * call that consumes it.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace DAL
{
    public partial class dalDerivativesMarket : DalDispose
    {
        /// <summary>
        /// Enterprise Library database resolved from the user in the constructor; every query and
        /// the stored procedure call in this class run through it.
        /// </summary>
        Database dDB;

        /// <summary>
        /// Backing field for CurrUserObj; the user object supplies the firm number, financial year,
        /// action codes, cursor names, and the stored procedure name and parameter names used
        /// throughout.
        /// </summary>
        Model.modUser _CurrUserObj;
        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }


        /// <summary>
        /// Static, so it is shared by all instances and threads: getDerivativeDetails stores the
        /// requested scrip code here, and getDerivativePrinting reads it and then clears it.
        /// </summary>
        public static string str;

        /// <summary>
        /// Created in the constructor and handed both to DBConnection.Initconnection and to the
        /// scrip book lookup in getDerivativesBookType.
        /// </summary>
        private Ldcommon.ldclasslibrary objclass = null;


        /// <summary>
        /// The user object must be set before DBHelper.GetDatabase runs, because the database is
        /// chosen from it; the returned connection alias is kept only in a local.
        /// </summary>
        public dalDerivativesMarket(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dDB = DBHelper.GetDatabase(CurrUserObj);
            objclass = new Ldcommon.ldclasslibrary();
            string alias = DBConnection.Initconnection(CurrUserObj, objclass, "");
        }

        /// <summary>
        /// Returns a DataSet whose single row holds a Count column: the number of DERSCRIP scrips
        /// with a nonzero SCRIPCLIENT balance for clients whose settlement order belongs to the
        /// user's firm. The out parameter Count is set to 0 and left there, so callers read the
        /// number from the DataSet. AllRecords takes precedence over RecordNum.
        /// </summary>
        public DataSet GetdalDerivativeLoad(int? RecordNum, bool AllRecords, string tcBrowExcel, out int Count)
        {
            DataSet dtDeris;
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString;

            //to avoid multiple entries in log file
            if (tcBrowExcel != CurrUserObj.span)
            {
                // Log type 31 is the type that every OptionHistory call in this class passes.
                int LogType = 31;
                string CompleteString = "STRING1 = " + tcBrowExcel + " STRING2 =";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("DerivativeGrid", CompleteString, LogType, "", "", "", 0, true, 1);
            }

            dtDeris = new DataSet();
            sqlCommand = null;
            Count = 0;
            QueryString = string.Empty;
            // The query is built in parts; one of the three branches below appends the settlement
            // order subquery.
            QueryString = "SELECT COUNT(*) AS Count FROM derscrip WHERE scripcode IN " +
                                        "(SELECT distinct scripcode FROM scripclient WHERE balqty <> 0 AND clicode IN " +
                                        "(SELECT clicode FROM client1 WHERE SETTORSTLMNT IN ";

            // With AllRecords, every settlement order of the firm counts, and the text goes
            // through DBHelper.QueryCreator with the firm number. A given RecordNum, for example
            // 3, instead closes the subqueries directly with SETTORROWNUM = '3' and skips
            // QueryCreator.
            if (AllRecords)
            {
                QueryString += " (SELECT SETTORROWID FROM SETTLEMENTORDER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                QueryString = DBHelper.QueryCreator(new string[] { QueryString, "" + CurrUserObj.FirmNumber + "" });
            }
            else if (RecordNum == null)
            {
                // RecordNum is null and AllRecords is false here, so the settlement order row
                // number is pinned to 1 and only clients under that row are counted.
                QueryString += " (SELECT SETTORROWID FROM SETTLEMENTORDER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                if (!AllRecords)
                    QueryString += "and SETTORROWNUM = '" + 1.ToString();
                QueryString = DBHelper.QueryCreator(new string[] { QueryString, "" + CurrUserObj.FirmNumber + "" });
            }
            else
                QueryString += " (SELECT SETTORROWID FROM SETTLEMENTORDER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + "' and SETTORROWNUM = '" + RecordNum + "')))";

            // Both the database cursor and the exempt-journal cursor are attached to this command
            // before it runs.
            sqlCommand = dDB.GetSqlStringCommand(QueryString);
            DBHelper.AddCursor(ref sqlCommand, CurrUserObj.DataBaseCursor);
            DBHelper.AddCursor(ref sqlCommand, CurrUserObj.exemptjournal);
            dtDeris = dDB.ExecuteDataSet(sqlCommand);
            if (sqlCommand != null) sqlCommand.Dispose();
            return dtDeris;
        }

        /// <summary>
        /// Lists scripcode and scripname of derivative scrips with a nonzero client balance under
        /// any settlement order of the firm, sorted by name and optionally narrowed by lcFilter.
        /// Unlike GetdalDerivativeLoad, it logs on every call.
        /// </summary>
        public DataSet getdalDerivativeSearch(string lcFilter)
        {
            int LogType = 31;
            // A null or blank filter logs only the bare STRING1 and STRING2 markers; otherwise the
            // filter text follows the FILTER RECORDS marker.
            string CompleteString = "STRING1 = " + (string.IsNullOrWhiteSpace(lcFilter) ? "" : " FILTER RECORDS ==>" + lcFilter) + " STRING2 =";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("DerivativeGrid", CompleteString, LogType, "", "", "", 0, true, 1);

            DataSet DeriSea = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            QueryString = @"SELECT scripcode,scripname FROM DERSCRIP WHERE scripcode IN " +
                                       "(SELECT distinct scripcode FROM scripclient WHERE balqty <> 0 AND clicode IN " +
                                       "(SELECT clicode FROM client1 WHERE SETTORSTLMNT IN " +
                                       "(SELECT SETTORROWID FROM SETTLEMENTORDER WHERE FIRMNUMBER = '" + CurrUserObj.FirmNumber + @"'))) ";

            // "" and "All" add no condition. "Active" keeps scrips whose cutoff date is later than
            // the database time, is null, or equals a fixed far-future literal. Any other text
            // becomes a substring match on scripname. A null filter passes this test and takes the
            // substring branch with an empty pattern, LIKE '%%', which matches every non-null
            // name.
            if (lcFilter != "") //if we are doing first time filter ="" as forms f are not opening
            {
                if (lcFilter != "All" & lcFilter != "Active")
                {
                    // Single quotes are doubled so the text stays inside the SQL literal; for
                    // example AB'C becomes LIKE '%AB''C%'.
                    QueryString = QueryString + " AND (scripname LIKE '%" + (lcFilter ?? "").Replace("'", "''") + "%')";
                }
                else if (lcFilter == "Active")
                {
                    QueryString = QueryString + " AND  (cutoffdate > sysdate OR cutoffdate is NULL OR cutoffdate = '31-DEC-2099 00:00:00')";
                }
                else if (lcFilter == "All")
                {
                    QueryString = QueryString ?? "";
                }
            }

            // The ordering is appended after the optional filter so that it stays the last clause.
            QueryString = QueryString + "  ORDER BY Scripname";
            sqlCommand = dDB.GetSqlStringCommand(QueryString);
            // Only the database cursor is attached here, not the exempt-journal cursor used by
            // GetdalDerivativeLoad.
            DBHelper.AddCursor(ref sqlCommand, CurrUserObj.DataBaseCursor);
            DeriSea = dDB.ExecuteDataSet(sqlCommand);
            if (sqlCommand != null) sqlCommand.Dispose();
            return DeriSea;
        }

        /// <summary>
        /// Builds a one-column pick list of the two demat codes, E then C;
        /// SetdalDerivativeMarketOpr falls back to E when no demat value is given.
        /// </summary>
        public DataTable CreateDematTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("value", typeof(string));
            dt.Rows.Add(new object[] { "E" }); //"ELECTRONIC"
            DataRow DemtTab = dt.Rows.Add(new object[] { "C" });//"PHYSICAL"

            return dt;
        }

        /// <summary>
        /// Passes every argument unchanged to dalLDClassLibrary.GetInstrument for the current user
        /// and returns its table.
        /// </summary>
        public DataTable GetInstrument(int angel, int datasession, string alias, string mainstring, string sunstring, string backend)
        {
            DataTable dt = new dalLDClassLibrary(CurrUserObj).GetInstrument(angel, datasession, alias, mainstring, sunstring, backend);
            return dt;
        }

        /// <summary>
        /// Fetches the exchange book types of one scrip through scripbookactive, using the objclass
        /// prepared in the constructor. The result table is renamed to the user's Table value so
        /// callers find it under that name, and the scripbookactive instance is disposed right
        /// after the lookup.
        /// </summary>
        public DataTable getDerivativesBookType(string tcScripCode)
        {
            DataTable outcurtable = new DataTable();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            try
            {
                scripbookactivation.scripbookactive scripBook = new scripbookactivation.scripbookactive();
                outcurtable = scripBook.getScripexbooktype(tcScripCode, 0, objclass);
                outcurtable.TableName = CurrUserObj.Table;
                scripBook.Dispose();
                scripBook = null;

            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return outcurtable;
        }

        /// <summary>
        /// Loads the full DERSCRIP column set for the scrip whose code is comp.CODE, limited to
        /// scrips a firm client holds. The join returns one row per matching client holding, so the
        /// same scrip can appear several times, and a code no firm client holds gives an empty
        /// table.
        /// </summary>
        public DataSet GetdalExchangeLoad(Model.GetDerivativesMarket comp)
        {
            DataSet dtExgLod = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            try
            {
                // A null comp.CODE becomes an empty string through the concatenation, and quotes
                // are doubled before the code is embedded.
                QueryString = @"SELECT DERSCRIP.SCRIPCODE,DERSCRIP.SCRIPNAME,DERSCRIP.DEMAT,DERSCRIP.INSTRUTYPE,DERSCRIP.MULTIPLIER,DERSCRIP.SCRIPEXPIRYDATE,DERSCRIP.INFOPERIOD,DERSCRIP.CASHSEARCHCODE,
                                 DERSCRIP.BASEUNIT,DERSCRIP.UNITOFMEASUREMENT,DERSCRIP.UNITOFTRADING,DERSCRIP.TRADEABLELOT,DERSCRIP.PRICENUMERATOR,DERSCRIP.PRICEDENOMINATOR,DERSCRIP.GENERALNUMERATOR,DERSCRIP.GENERALDENOMINATOR,
                                 DERSCRIP.BLOOMBERGCODE,DERSCRIP.CUSIPCODE,DERSCRIP.SEDOLCODE,DERSCRIP.REUTERSCODE,DERSCRIP.COMMODITYT2T,DERSCRIP.EXCLUDESTT,DERSCRIP.EXCHSTOCKDETAIL,DERSCRIP.RMSFEE,
                                 DERSCRIP.AGRICOMMODITY,DERSCRIP.NOWCOMMODITYGRP,DERSCRIP.PHYSICAL,DERSCRIP.SHORTSCRIPNAME,DERSCRIP.CLEARINGCODE,DERSCRIP.BSEFTRADINGCODE,DERSCRIP.EXCHANGETOKEN
                                 FROM DERSCRIP,SCRIPCLIENT,CLIENT1,SETTLEMENTORDER WHERE DERSCRIP.SCRIPCODE = SCRIPCLIENT.SCRIPCODE AND SCRIPCLIENT.CLICODE = CLIENT1.CLICODE AND
                                 CLIENT1.SETTORSTLMNT = SETTLEMENTORDER.SETTORROWID AND Firmnumber = '" + CurrUserObj.FirmNumber + @"' AND DERSCRIP.SCRIPCODE = '" + ("" + comp.CODE).Replace("'", "''") + "'";
                sqlCommand = dDB.GetSqlStringCommand(QueryString);
                // Only the exempt-journal cursor is attached for this query.
                DBHelper.AddCursor(ref sqlCommand, CurrUserObj.exemptjournal);
                dtExgLod = dDB.ExecuteDataSet(sqlCommand);
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return dtExgLod;
        }

        /// <summary>
        /// Returns a one-row DataSet holding the next scrip code, the current maximum plus one; for
        /// example, a largest code of 1005 gives 1006. On an empty DERSCRIP the maximum is NULL, so
        /// the scripcode column holds DBNull. The ORDER BY has no effect on the single aggregate
        /// row.
        /// </summary>
        public DataSet ScripCode()
        {
            DataSet dt = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            try
            {
                QueryString = @"SELECT max(scripcode)+1 scripcode FROM DERSCRIP order by scripcode desc";
                sqlCommand = dDB.GetSqlStringCommand(QueryString);
                DBHelper.AddCursor(ref sqlCommand, CurrUserObj.exemptjournal);
                dt = dDB.ExecuteDataSet(sqlCommand);
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Saves a derivative scrip through the stored procedure named by BillContractAddSP, with
        /// the action given by the first character of UserAction. Returns null on success and the
        /// exception message for any failure inside the try block, including the XML write, the
        /// procedure and the book type load.
        /// </summary>
        public string SetdalDerivativeMarketOpr(string icinternalcode,
                                                  string icscripname,
                                                  string icscripcode,
                                                  string icdemat,
                                                  string icinstrutype,
                                                  int inmultiplier,
                                                  DateTime idexpirydate,
                                                  int infoperiod,
                                                  string iccashsearchcode,
                                                  int inbaseunit,
                                                  string icunitofmeasurement,
                                                  string icunitoftrading,
                                                  long intradeablelot,
                                                  double inpricenumerator,
                                                  double inpricedenominator,
                                                  double inGeneralnumerator,
                                                  double inGeneraldenominator,
                                                  string icBloombergcode,
                                                  string icCusipcode,
                                                  string icSeedolcode,
                                                  string icReuterscode,
                                                  int inCommodityT2T,
                                                  string icExcludeSTT,
                                                  string icExchstockdetail,
                                                  int inRmsFee,
                                                  int inagricommodity,
                                                  string icnowcommoditygroup,
                                                  int inphysical,
                                                  string icshortscripname,
                                                  string icexchangetoken,
                                                  string icclearingcode,
                                                  string icbseftradingcode,
                                                  string UserAction,
                                                  string tcBkFileName,
                                                  List<CompanyBookTypSC> obj)
        {
            // Runs before the try block, so a database error here reaches the caller as an
            // exception, not as a returned message. The next code is used only by the delete
            // path's internal code.
            DataSet outcurtable = ScripCode();
            DataTable dt = outcurtable.Tables[0];
            string lcretval = null;
            string lcRetval = string.Empty;
            string _retval = string.Empty;
            string vFileName = tcBkFileName;
            System.Data.Common.DbCommand sqlCommand = null;
            DataSet lc_cursor3 = new DataSet();
            try
            {
                // Null or blank Bloomberg, CUSIP, SEDOL and Reuters codes are replaced by the
                // user's span value; the parameter lines below repeat the same fallback.
                if (icBloombergcode == "" || icBloombergcode == null) icBloombergcode = CurrUserObj.span;
                if (icCusipcode == "" || icCusipcode == null) icCusipcode = CurrUserObj.span;
                if (icSeedolcode == "" || icSeedolcode == null) icSeedolcode = CurrUserObj.span;
                if (icReuterscode == "" || icReuterscode == null) icReuterscode = CurrUserObj.span;

                // Only the first character is sent as the option. An empty UserAction throws here,
                // and a null one throws on the Substring call; both end in the catch and return
                // the message.
                string lcoption = UserAction.Substring(0, 1);
                string bookfik = CurrUserObj.FinancialYear;
                // Each known action logs to the option history a select text built from the scrip
                // code; any other action logs nothing but still reaches the stored procedure.
                if (UserAction == CurrUserObj.ActionDelete)
                {
                    string QueryStrings = "select * from compbooktypsc where scripcode='" + icscripcode + "'";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DerivativeGrid", QueryStrings, 31, "", "", "", 0, true, 1);
                }
                else if (UserAction == CurrUserObj.ActionAdd)
                {
                    string QueryStrings = "select * from compbooktypsc where scripcode='" + icscripcode + "' and internalcode is null";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DerivativeGrid", QueryStrings, 31, "", "", "", 0, true, 1);
                }
                else if (UserAction == CurrUserObj.ActionEdit)
                {
                    string QueryStrings = "select * from compbooktypsc where scripcode='" + icscripcode + "' and internalcode = '' or internalcode is null";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DerivativeGrid", QueryStrings, 31, "", "", "", 0, true, 1);
                }

                // for firmwise book insert
                if (UserAction.Equals(CurrUserObj.ActionDelete) && dt != null && !string.IsNullOrWhiteSpace(vFileName))
                {


                    foreach (var item in obj)
                    {
                        item.cScripcode = icscripcode;
                        item.cInternalcode = "WFIRM" + Convert.ToString(dt.Rows[0]["scripcode"]);
                        item.cCategory = icExchstockdetail != null && icExchstockdetail.Contains("FO") == true ? "FO" : "";
                        item.cMarkettype = icExchstockdetail != null && icExchstockdetail.Contains("FO") == true ? "FO" : "";
                    }
                    XmlFileWriter.ListToXml(obj, vFileName);
                }
                // An add with a book file stamps the same fields but keeps the caller's internal
                // code; an edit writes no XML here. A null obj list throws in either loop and is
                // reported through the catch.
                if (UserAction.Equals(CurrUserObj.ActionAdd) && !string.IsNullOrWhiteSpace(vFileName))
                {
                    foreach (var item in obj)
                    {
                        item.cScripcode = icscripcode;
                        item.cInternalcode = icinternalcode;
                        item.cCategory = icExchstockdetail != null && icExchstockdetail.Contains("FO") == true ? "FO" : "";
                        item.cMarkettype = icExchstockdetail != null && icExchstockdetail.Contains("FO") == true ? "FO" : "";
                    }
                    XmlFileWriter.ListToXml(obj, vFileName);
                }

                // Parameter names come from properties of the user object, so they must match the
                // procedure's declared parameters.
                sqlCommand = dDB.GetStoredProcCommand(CurrUserObj.BillContractAddSP);
                dDB.AddInParameter(sqlCommand, CurrUserObj.FirmNumber, DbType.String, CurrUserObj.FirmNumber);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Option, DbType.String, lcoption);
                // The delete path uses the same WFIRM code written to the XML, add and edit use
                // icinternalcode, and any other action omits this parameter.
                if (UserAction == CurrUserObj.ActionDelete)
                    dDB.AddInParameter(sqlCommand, CurrUserObj.Internalcode, DbType.String, "WFIRM" + dt.Rows[0]["scripcode"]?.ToString());
                else if (UserAction == CurrUserObj.ActionAdd || UserAction == CurrUserObj.ActionEdit)
                    dDB.AddInParameter(sqlCommand, CurrUserObj.Internalcode, DbType.String, icinternalcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.scripname, DbType.String, icscripname);
                dDB.AddInParameter(sqlCommand, CurrUserObj.scripcode, DbType.String, icscripcode);
                // The sauda, balance and purchase/sale amount parameters are always sent as zero
                // from this method.
                dDB.AddInParameter(sqlCommand, CurrUserObj.NetSaudaPurchaseValue, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.NetSaudaSellValue, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.OpBalValue, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.ClBalValue, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Purssaleamt, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Purssaleamtsl, DbType.Int32, 0);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Purssaleamtcd, DbType.Int32, 0);
                // Empty text inputs fall back to defaults: demat E, instrument type and cash
                // search code the span value, units of measurement and trading CONT, commodity
                // group span, and ExcludeSTT the space literal.
                dDB.AddInParameter(sqlCommand, CurrUserObj.Demat, DbType.String, string.IsNullOrEmpty(icdemat) ? "E" : icdemat);
                dDB.AddInParameter(sqlCommand, CurrUserObj.CUSTODIANCODE, DbType.String, CurrUserObj.span);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Instrutype, DbType.String, string.IsNullOrEmpty(icinstrutype) ? CurrUserObj.span : icinstrutype);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Subinstrutype, DbType.String, CurrUserObj.spaceLiteral);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Multiplier, DbType.Int32, inmultiplier);
                // Only the date part of the expiry is sent; the time of day is dropped.
                dDB.AddInParameter(sqlCommand, CurrUserObj.scripexpirydate, DbType.DateTime, idexpirydate.Date);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Infoperiod, DbType.Int32, infoperiod);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Cashsearchcode, DbType.String, string.IsNullOrEmpty(iccashsearchcode) ? CurrUserObj.span : iccashsearchcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Phyexpirydate, DbType.Int32, 0);
                // A zero numeric input is replaced by 1, so a tradeable lot of 0 is sent as 1. The
                // same applies to the base unit and to the price and general numerators and
                // denominators.
                dDB.AddInParameter(sqlCommand, CurrUserObj.Baseunit, DbType.Int32, inbaseunit == 0 ? 1 : inbaseunit);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Unitofmeasurement, DbType.String, string.IsNullOrEmpty(icunitofmeasurement) ? "CONT" : icunitofmeasurement);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Unitoftrading, DbType.String, string.IsNullOrEmpty(icunitoftrading) ? "CONT" : icunitoftrading);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Tradeablelot, DbType.Int64, intradeablelot == 0 ? 1 : intradeablelot);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Pricenumerator, DbType.Double, inpricenumerator == 0 ? 1 : inpricenumerator);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Pricedenominator, DbType.Double, inpricedenominator == 0 ? 1 : inpricedenominator);
                dDB.AddInParameter(sqlCommand, CurrUserObj.GENERALNUMERATOR, DbType.Double, inGeneralnumerator == 0 ? 1 : inGeneralnumerator);
                dDB.AddInParameter(sqlCommand, CurrUserObj.GENERALDENOMINATOR, DbType.Double, inGeneraldenominator == 0 ? 1 : inGeneraldenominator);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Bloombergcode, DbType.String, string.IsNullOrEmpty(icBloombergcode) ? CurrUserObj.span : icBloombergcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Cusipcode, DbType.String, string.IsNullOrEmpty(icCusipcode) ? CurrUserObj.span : icCusipcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Seedolcode, DbType.String, string.IsNullOrEmpty(icSeedolcode) ? CurrUserObj.span : icSeedolcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Reuterscode, DbType.String, string.IsNullOrEmpty(icReuterscode) ? CurrUserObj.span : icReuterscode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.CommodityT2T, DbType.Int32, inCommodityT2T);
                dDB.AddInParameter(sqlCommand, CurrUserObj.Exchstockdetail, DbType.String, icExchstockdetail);
                dDB.AddInParameter(sqlCommand, CurrUserObj.ExcludeSTT, DbType.String, string.IsNullOrEmpty(icExcludeSTT) ? CurrUserObj.spaceLiteral : icExcludeSTT);
                dDB.AddInParameter(sqlCommand, CurrUserObj.RMSFEE, DbType.Int32, inRmsFee);
                dDB.AddInParameter(sqlCommand, CurrUserObj.AgriCommodity, DbType.Int32, inagricommodity);
                dDB.AddInParameter(sqlCommand, CurrUserObj.NowCommodityGrp, DbType.String, string.IsNullOrEmpty(icnowcommoditygroup) ? CurrUserObj.span : icnowcommoditygroup);
                // The book parameter carries the user's financial year.
                dDB.AddInParameter(sqlCommand, CurrUserObj.BookFik, DbType.String, bookfik);
                dDB.AddInParameter(sqlCommand, CurrUserObj.physical, DbType.Int32, inphysical);
                dDB.AddInParameter(sqlCommand, CurrUserObj.shortscripname, DbType.String, icshortscripname);
                dDB.AddInParameter(sqlCommand, CurrUserObj.exchangetoken, DbType.String, icexchangetoken);
                dDB.AddInParameter(sqlCommand, CurrUserObj.clearingcode, DbType.String, icclearingcode);
                dDB.AddInParameter(sqlCommand, CurrUserObj.BSEFTRADINGCODE, DbType.String, icbseftradingcode);
                // The affected-row count is not inspected; success is judged only by the absence
                // of an exception.
                int i = dDB.ExecuteNonQuery(sqlCommand);
                // After the procedure, a non-blank file name makes dalCompBookTyp load the book
                // types from the download path plus that file name. The result goes into lcRetval
                // and does not change the return value.
                if (!string.IsNullOrWhiteSpace(vFileName)) lcRetval = new dalCompBookTyp(CurrUserObj).Scripexbooktypeadd(icscripcode, bllBase.getDownloadPath() + vFileName + "");
            }
            catch (Exception ex) // --- standard catch block
            {
                // The message of any exception becomes the return value; lcretval stays null when
                // no exception occurs.
                lcretval = ex.Message;
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return lcretval;
        }

        /// <summary>
        /// Loads the full DERSCRIP column set for one scrip a firm client holds, binding the code
        /// as the :SCRIPCODE parameter. It first stores the code in the static str field for
        /// getDerivativePrinting; calling this again before printing overwrites the stored code.
        /// </summary>
        public DataSet getDerivativeDetails(string lcMainString)
        {
            str = lcMainString;
            DataSet DetailsNSEBSEFONLY = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            QueryString = @"SELECT DERSCRIP.SCRIPCODE,DERSCRIP.SCRIPNAME,DERSCRIP.DEMAT,DERSCRIP.INSTRUTYPE,DERSCRIP.MULTIPLIER,DERSCRIP.SCRIPEXPIRYDATE,DERSCRIP.INFOPERIOD,DERSCRIP.CASHSEARCHCODE,
                                 DERSCRIP.BASEUNIT,DERSCRIP.UNITOFMEASUREMENT,DERSCRIP.UNITOFTRADING,DERSCRIP.TRADEABLELOT,DERSCRIP.PRICENUMERATOR,DERSCRIP.PRICEDENOMINATOR,DERSCRIP.GENERALNUMERATOR,
                                 DERSCRIP.GENERALDENOMINATOR,DERSCRIP.BLOOMBERGCODE,DERSCRIP.CUSIPCODE,DERSCRIP.SEDOLCODE,DERSCRIP.REUTERSCODE,DERSCRIP.COMMODITYT2T,DERSCRIP.EXCLUDESTT,DERSCRIP.EXCHSTOCKDETAIL,
                                 DERSCRIP.RMSFEE,DERSCRIP.AGRICOMMODITY,DERSCRIP.NOWCOMMODITYGRP,DERSCRIP.PHYSICAL,DERSCRIP.SHORTSCRIPNAME,DERSCRIP.EXCHANGETOKEN,DERSCRIP.CLEARINGCODE,DERSCRIP.BSEFTRADINGCODE
                                 FROM DERSCRIP,SCRIPCLIENT,CLIENT1,SETTLEMENTORDER WHERE DERSCRIP.SCRIPCODE = SCRIPCLIENT.SCRIPCODE AND SCRIPCLIENT.CLICODE = CLIENT1.CLICODE AND
                                 CLIENT1.SETTORSTLMNT = SETTLEMENTORDER.SETTORROWID AND Firmnumber = '" + CurrUserObj.FirmNumber + "' AND DERSCRIP.SCRIPCODE = :SCRIPCODE";
            sqlCommand = dDB.GetSqlStringCommand(QueryString);
            dDB.AddInParameter(sqlCommand, "SCRIPCODE", DbType.String, lcMainString);
            DBHelper.AddCursor(ref sqlCommand, CurrUserObj.DataBaseCursor);
            DetailsNSEBSEFONLY = dDB.ExecuteDataSet(sqlCommand);
            if (sqlCommand != null) sqlCommand.Dispose();
            return DetailsNSEBSEFONLY;
        }

        /// <summary>
        /// Lists scrips held by firm clients with the full column set, sorted by name. lcSubString
        /// picks the filter: empty or All adds nothing, Active adds the cutoff date test, and other
        /// text adds a scripname substring match with quotes doubled.
        /// </summary>
        public DataSet SearchDerivativeMarketDal(string lcSearchString, string lcSubString)
        {
            DataSet outputtable = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            try
            {
                string lcQryString = "";
                lcQryString += @"SELECT DERSCRIP.SCRIPCODE,DERSCRIP.SCRIPNAME,DERSCRIP.DEMAT,DERSCRIP.INSTRUTYPE,DERSCRIP.MULTIPLIER,DERSCRIP.SCRIPEXPIRYDATE,DERSCRIP.INFOPERIOD,DERSCRIP.CASHSEARCHCODE,
                                DERSCRIP.BASEUNIT,DERSCRIP.UNITOFMEASUREMENT,DERSCRIP.UNITOFTRADING,DERSCRIP.TRADEABLELOT,DERSCRIP.PRICENUMERATOR,DERSCRIP.PRICEDENOMINATOR,DERSCRIP.GENERALNUMERATOR,
                                 DERSCRIP.GENERALDENOMINATOR,DERSCRIP.BLOOMBERGCODE,DERSCRIP.CUSIPCODE,DERSCRIP.SEDOLCODE,DERSCRIP.REUTERSCODE,DERSCRIP.COMMODITYT2T,DERSCRIP.EXCLUDESTT,DERSCRIP.EXCHSTOCKDETAIL,
                                 DERSCRIP.RMSFEE,DERSCRIP.AGRICOMMODITY,DERSCRIP.NOWCOMMODITYGRP,DERSCRIP.PHYSICAL,DERSCRIP.SHORTSCRIPNAME,DERSCRIP.CLEARINGCODE,DERSCRIP.BSEFTRADINGCODE,
                                 DERSCRIP.EXCHANGETOKEN
                                 FROM DERSCRIP,SCRIPCLIENT,CLIENT1,SETTLEMENTORDER WHERE DERSCRIP.SCRIPCODE = SCRIPCLIENT.SCRIPCODE AND SCRIPCLIENT.CLICODE = CLIENT1.CLICODE AND
                                 CLIENT1.SETTORSTLMNT = SETTLEMENTORDER.SETTORROWID AND Firmnumber = '" + CurrUserObj.FirmNumber + "' AND ";

                // The base text ends in AND, and this condition, which matches every non-null
                // scrip code, completes it before any filter is appended.
                lcQryString = lcQryString + "  DERSCRIP.SCRIPCODE LIKE '%%' ";

                // A null lcSubString takes the substring branch with an empty pattern and so adds
                // a match-all condition on scripname.
                if (lcSubString != "")
                {
                    if (lcSubString != "All" & lcSubString != "Active")
                    {
                        lcQryString = lcQryString + " AND (derscrip.scripname LIKE '%" + (lcSubString ?? "").Replace("'", "''") + "%')";
                    }
                    else if (lcSubString == "Active")
                    {
                        lcQryString = lcQryString + " AND (cutoffdate > sysdate OR cutoffdate is NULL OR cutoffdate = '31-DEC-2099 00:00:00')";
                    }
                    else if (lcSubString == "All")
                    {
                        lcQryString = lcQryString ?? "";
                    }
                }

                lcQryString = lcQryString + " ORDER BY scripname";
                sqlCommand = dDB.GetSqlStringCommand(lcQryString);
                DBHelper.AddCursor(ref sqlCommand, CurrUserObj.DataBaseCursor);
                outputtable = dDB.ExecuteDataSet(sqlCommand);
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return outputtable;
        }

        /// <summary>
        /// Returns the details of the scrip code that the last getDerivativeDetails call left in
        /// str, using the same column set and bind parameter. A second print without a new details
        /// call binds an empty string.
        /// </summary>
        public DataSet getDerivativePrinting()
        {
            DataSet Derivatedetailprint = new DataSet();
            System.Data.Common.DbCommand sqlCommand = null;
            string QueryString = string.Empty;
            try
            {
                QueryString = @"SELECT DERSCRIP.SCRIPCODE,DERSCRIP.SCRIPNAME,DERSCRIP.DEMAT,DERSCRIP.INSTRUTYPE,DERSCRIP.MULTIPLIER,DERSCRIP.SCRIPEXPIRYDATE,DERSCRIP.INFOPERIOD,DERSCRIP.CASHSEARCHCODE,
                                DERSCRIP.BASEUNIT,DERSCRIP.UNITOFMEASUREMENT,DERSCRIP.UNITOFTRADING,DERSCRIP.TRADEABLELOT,DERSCRIP.PRICENUMERATOR,DERSCRIP.PRICEDENOMINATOR,DERSCRIP.GENERALNUMERATOR,
                                 DERSCRIP.GENERALDENOMINATOR,DERSCRIP.BLOOMBERGCODE,DERSCRIP.CUSIPCODE,DERSCRIP.SEDOLCODE,DERSCRIP.REUTERSCODE,DERSCRIP.COMMODITYT2T,DERSCRIP.EXCLUDESTT,DERSCRIP.EXCHSTOCKDETAIL,
                                 DERSCRIP.RMSFEE,DERSCRIP.AGRICOMMODITY,DERSCRIP.NOWCOMMODITYGRP,DERSCRIP.PHYSICAL,DERSCRIP.SHORTSCRIPNAME,DERSCRIP.CLEARINGCODE,DERSCRIP.BSEFTRADINGCODE,
                                 DERSCRIP.EXCHANGETOKEN FROM DERSCRIP,SCRIPCLIENT,CLIENT1,SETTLEMENTORDER WHERE DERSCRIP.SCRIPCODE = SCRIPCLIENT.SCRIPCODE AND SCRIPCLIENT.CLICODE = CLIENT1.CLICODE AND
                                 CLIENT1.SETTORSTLMNT = SETTLEMENTORDER.SETTORROWID AND Firmnumber = '" + CurrUserObj.FirmNumber + "' AND DERSCRIP.SCRIPCODE = :SCRIPCODE";
                string lcScripCode = str;
                // The field is cleared before the command is built, so the stored code is consumed
                // even if the query then fails.
                str = string.Empty;
                sqlCommand = dDB.GetSqlStringCommand(QueryString);
                dDB.AddInParameter(sqlCommand, "SCRIPCODE", DbType.String, lcScripCode);
                DBHelper.AddCursor(ref sqlCommand, CurrUserObj.DataBaseCursor);
                Derivatedetailprint = dDB.ExecuteDataSet(sqlCommand);
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            return Derivatedetailprint;
        }

    }
}
