/*
 * Serves the NBFC valuation, market-rate, strike-price and SEBI MTF screens for one user.
 * RefreshData and getStrikePriceDtls build SQL over tables whose names end in the firm number and
 * run it through an Enterprise Library Database. SaveMarketRate and Ftpconnect work directly on
 * the Oracle connection held by loCommon, and the remaining methods forward to helper components.
 * The constructor creates loCommon and loaddoncommon, initializes loCommon's connection and
 * fetches the Database, so it must finish before any other call. After each helper call, methods
 * read loCommon.gcErrormessage and throw it when ErrorHelper.HasError agrees; most also pass
 * loCommon to DBConnection.Kill in finally, and getSebiMtfSqrOff calls Initconnection on it again
 * on its non-mismatch path.
 */
using System;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose. Every query, procedure call and helper call uses the firm number or
    /// financial year of the user passed to the constructor.
    /// </summary>
    public class dalNBFCValuation: DalDispose
    {
        /// <summary>
        /// Used only by RefreshData and getStrikePriceDtls, which run SQL text with a cursor
        /// output.
        /// </summary>
        private Database gcDatabase;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser gCurrUserObj;
        /// <summary>
        /// Holds the error text read most recently from loCommon, or the result of Initconnection
        /// in getSebiMtfSqrOff. UpdateNBFCData returns it, and getSebiMtfSqrOff copies it into
        /// tcResult.
        /// </summary>
        private string errmsg;
        /// <summary>
        /// Connection and error carrier passed to every helper. Its gcConn runs the procedure and
        /// the insert, and its gcErrormessage is checked after each helper call.
        /// </summary>
        private Ldcommon.ldclasslibrary loCommon = null;
        /// <summary>
        /// A second library object, created with the instance but not passed to Initconnection in
        /// the constructor; only SebimtfBonussave receives it.
        /// </summary>
        private Ldcommon.ldclasslibrary loaddoncommon=null;
        #region Constructor

        ///<summary>This method initializes object ModUser CurrUserObj.</summary>
        public dalNBFCValuation(modUser vCurrUserObj)
        {
            ///Instantiating lobjclasslibrary
            loCommon = new Ldcommon.ldclasslibrary();
                loaddoncommon =new Ldcommon.ldclasslibrary();
            ///Getcurruserobj
            CurrUserObj = vCurrUserObj;

            ///Initconnect
            DBConnection.Initconnection(CurrUserObj, loCommon, "");

            //getting database object 
            gcDatabase = DBHelper.GetDatabase(CurrUserObj);

        }
        #endregion

        #region Properties

        private modUser CurrUserObj
        {
            get
            {
                return gCurrUserObj;
            }
            set
            {
                gCurrUserObj = value;
            }
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so that a value placed between quotes in SQL text ends only at
        /// the closing quote; for example, AB'C becomes AB''C. Null becomes an empty string, so a
        /// missing code is compared as '' in the query.
        /// </summary>
        private static string QuoteSql(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Accepts only file names that resolve inside the download folder. With "C:\down\", the
        /// root is "C:\down\": "a.xml" resolves to "C:\down\a.xml" and passes, while "..\a.xml"
        /// resolves to "C:\a.xml" and throws ArgumentException. The value returned is the plain
        /// concatenation, not the normalized path.
        /// </summary>
        private static string GetDownloadFilePath(string tcDownloadpath, string tcFileName)
        {
            string lcRoot = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(tcDownloadpath + "x"));
            // The trailing separator stops a sibling folder from passing the prefix test; without
            // it, "C:\download2\a.xml" would start with "C:\down".
            if (!lcRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                lcRoot += System.IO.Path.DirectorySeparatorChar;
            string lcFull = System.IO.Path.GetFullPath(tcDownloadpath + tcFileName);
            // The comparison ignores case, so a name that differs from the root only in letter
            // case is still accepted.
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
            return tcDownloadpath + tcFileName;
        }

        /// <summary>
        /// Lists each symbol and tenure range from LD_NBFCVAL_SYM&lt;firm&gt; with its stored
        /// tenure days, percentage and discount. The result is read through a cursor, and an empty
        /// result throws "No Scrip list available.".
        /// </summary>
        public DataTable RefreshData()
        {
            DbCommand lcDbCommand = null;
            DataSet lcDataSet = new DataSet();
            DataTable loNBFCValuation = new DataTable();
            String strSql;
            try
            {

                // TR pairs each distinct symbol range, written as from_to (30 to 60 becomes
                // "30_60"), with TENURE_DAYS from LD_NBFCVAL_DATA for the same id, symbol and
                // firm, or 0 when missing. UN attaches the percentage and discount of the matching
                // range. The outer query labels a row SAME when TENUREDAYS equals that range text
                // and RFERTOVALN otherwise, and divides percentages by 100 to four places, so 12.5
                // becomes 0.125. ORTENURENAME is always '' and ORPERCENTEAGE always 0.
                strSql = "SELECT AUTH.CMD_VAL_ID, AUTH.SYMBOL, " +
                        " (CASE WHEN  AUTH.TENUREDAYS = AUTH.TENURENAME  " +
                        " THEN 'SAME' ELSE 'RFERTOVALN' END) TENURE,  " +
                       " AUTH.TENUREDAYS, AUTH.ORTENURENAME, ROUND(AUTH.ORPERCENTEAGE / 100, 4) ORPERCENTEAGE, " +
                        " AUTH.TENURENAME,  ROUND(AUTH.PERCENTEAGE / 100, 4) PERCENTEAGE,ROUND(AUTH.DISCOUNT, 4) DISCOUNT  FROM  " +
                        " (  SELECT TR.CMD_VAL_ID, TR.SYMBOL, TR.TENUREDAYS, '' ORTENURENAME, 0 ORPERCENTEAGE,  " +
                        " TR.DATERANGE TENURENAME,NVL(UN.PERCENTEAGE, 0) PERCENTEAGE,UN.DISCOUNT   FROM   " +
                        " (SELECT  DISTINCT VS.CMD_VAL_ID, VS.SYMBOL, NVL(VD.TENURE_DAYS, 0) TENUREDAYS,  " +
                        " VS.TENURE_FROM_DAYS || '_' || VS.TENURE_TO_DAYS DATERANGE, FIRM_NO   FROM   " +
                        " ( SELECT DISTINCT CMD_VAL_ID, SYMBOL, TENURE_FROM_DAYS, TENURE_TO_DAYS, FIRM_NO  FROM LD_NBFCVAL_SYM" +
                        CurrUserObj.FirmNumber + @" )  VS   LEFT JOIN LD_NBFCVAL_DATA VD   ON   " +
                       " VD.CMD_VAL_ID = VS.CMD_VAL_ID AND VD.SYMBOL = VS.SYMBOL  AND VD.FIRM_NO = " + CurrUserObj.FirmNumber +
                       @") TR   LEFT JOIN (  SELECT DISTINCT CMD_VAL_ID,SYMBOL,TENURE_FROM_DAYS|| '_' ||TENURE_TO_DAYS PERSENTEAGE_RANGE,PERCENTEAGE,DISCOUNT FROM LD_NBFCVAL_SYM" + CurrUserObj.FirmNumber +
                       @"  )   UN   ON   TR.CMD_VAL_ID = UN.CMD_VAL_ID   AND TR.SYMBOL = UN.SYMBOL AND TR.DATERANGE = UN.PERSENTEAGE_RANGE  ) AUTH";

                lcDbCommand = gcDatabase.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref lcDbCommand, Ldcommon.ldcenums.CURSOR_NAME);
                lcDataSet = gcDatabase.ExecuteDataSet(lcDbCommand);
            }
            finally
            {
                if (lcDbCommand != null) lcDbCommand.Dispose();
            }

            // Both an empty first table and a missing one take this branch, so callers receive an
            // exception rather than an empty list.
            if ((lcDataSet.Tables[0] == null) || (lcDataSet.Tables[0].Rows.Count == 0))
            {
                throw new Exception("No Scrip list available.");
            }

            //return the table in 0 index
            if (lcDataSet != null && (lcDataSet.Tables.Count > 0))
                loNBFCValuation = lcDataSet.Tables[0];

            return loNBFCValuation;
        }


        /// <summary>
        /// Writes the history entry with code 2020, then throws loCommon's error text if HasError
        /// is true and otherwise returns it, possibly empty. The finally block passes loCommon to
        /// Kill on both paths.
        /// </summary>
        public string ValueFactor_Update( string tcValFactUpdateReqXmlFile )
        {
            try
            {
                string lcErr = string.Empty;
                string lcDownloadpath = bllBase.getDownloadPath();
                string lcOptionSql = " Value Factor Update";

                short tnAppcode = 2020;
                dalLDClassLibrary bllLdcls=new dalLDClassLibrary (CurrUserObj);
                // This overload of OptionHistory takes four arguments, unlike the seven-argument
                // calls in the other methods.
                bllLdcls.OptionHistory("Addon - NBFC Valuation", lcOptionSql, tnAppcode, "");

              lcErr = loCommon.gcErrormessage;
              if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);
            
            return lcErr;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }

        /// <summary>
        /// Runs Ftpconnect, which uploads and processes the file and itself passes loCommon to Kill
        /// in its finally. The error text is read from loCommon after that, and Kill runs once more
        /// here. On success it returns errmsg, which then holds non-error text.
        /// </summary>
        public string UpdateNBFCData(string tcXmlFile, GetDirPath tcOutputlocation)
        {
            string lcErr = string.Empty;
            try
            {
                Boolean lbConnectError;
                Ldcommon.ldclasslibrary lc = new Ldcommon.ldclasslibrary();
                DataTable ldt = new DataTable();
                // An ArgumentException from the file-name check, or an Oracle error, leaves
                // Ftpconnect as an exception and skips the error-text check below.
                lbConnectError =Ftpconnect(loCommon,tcXmlFile,tcOutputlocation);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);
        }
            finally
            {
                DBConnection.Kill(loCommon);
            }
            return errmsg;
        }

        /// <summary>
        /// Uploads the file after GetDownloadFilePath has checked that its name stays inside the
        /// download folder. It then calls the stored procedure C.NBFCVALUATION_UPDATE on
        /// loCommon.gcConn with the firm, the financial year, the file name and the caller's
        /// DirPath. It returns true or throws, and the catch rethrows the same exception.
        /// </summary>
        private Boolean Ftpconnect(Ldcommon.ldclasslibrary loCommon, string tcXmlFile, GetDirPath tcDirPath) 
        {
            DataTable lcDataTable = new DataTable();   
            string lcUpdateSql="";
            string lcDirpath="";
            string lcOutputresult="";
            string lscopy="";
            string lcDownloadpath = bllBase.getDownloadPath();

            try
            {
                // The path check runs before the upload, so a name that resolves outside the
                // download folder throws and nothing is sent.
                ftpservertransfer.WebRequestput.Serverfileupload("",GetDownloadFilePath(lcDownloadpath, tcXmlFile), tcXmlFile,  loCommon);
                string result = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(result)) throw new Exception(result);

                var lnwin = tcDirPath.DirPath;
                lcUpdateSql = "C.NBFCVALUATION_UPDATE";
                OracleCommand oraUpdateCommand = loCommon.gcConn.CreateCommand();
                oraUpdateCommand.CommandText = lcUpdateSql;
                oraUpdateCommand.CommandType = CommandType.StoredProcedure;



                // BindByName is left at its default, so these four parameters are bound by
                // position in the order they are added.
                oraUpdateCommand.Parameters.Add(new OracleParameter("tcFirmno", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                oraUpdateCommand.Parameters.Add(new OracleParameter("tcFinyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                oraUpdateCommand.Parameters.Add(new OracleParameter("tcXmlFileName", OracleDbType.Char)).Value = tcXmlFile;
                oraUpdateCommand.Parameters.Add(new OracleParameter("tnDirectory", OracleDbType.Char)).Value = lnwin;
                oraUpdateCommand.ExecuteNonQuery();

                lscopy = "Successfully Processed.";

                 

                return true;

            }

            catch (Exception ex)
            {
                throw (ex);
            }

            finally
            {
                // This passes the field this.loCommon to Kill, which is the same object
                // UpdateNBFCData hands in as the loCommon parameter.
                DBConnection.Kill(this.loCommon);
            }
        }

        /// <summary>
        /// Writes option id 225 to the history and returns genfunction.getMissingmarketrate for the
        /// constant 1, loCommon and DateTime.Now. Errors are thrown to the caller, including
        /// loCommon's error text, and loCommon is passed to Kill on every path.
        /// </summary>
        public DataTable RefreshMarketData()
        {



            DataTable dt = null;
            int lnReporttype = 1;



            try
            {

                genericfunctions.genfunction gf = new genericfunctions.genfunction();

                //to show the option history 
                string lcOptionSql = "Mark to market Refresh";
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Global Reports", lcOptionSql, 225, "");

                // The report type constant and the current time are passed on unchanged.
                dt = gf.getMissingmarketrate(lnReporttype,loCommon,DateTime.Now);
                string lcErr = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);





            }

            catch (Exception ex)
            {
                throw (ex);
            }

            finally
            {
                DBConnection.Kill(loCommon);
            }
            return dt;
        }

        /// <summary>
        /// Inserts scrip code and market rate pairs into the firm's ld_marketrate_temp table in one
        /// array-bound statement inside a transaction. It returns an empty string after the commit,
        /// or the exception message after a rollback. loCommon is not passed to Kill here.
        /// </summary>
        public string SaveMarketRate(string[] lcScripCode, double[] lnMarketValue)
        {

            string result = null;
            string lcTempStr = string.Empty;
            OracleTransaction lcTrans = null;
            OracleCommand oraTempCommand = new OracleCommand();
            oraTempCommand.Connection = loCommon.gcConn;

            string lcOptionsql = "Mark to market TEMP Table Refresh";

            dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
            lcbllobj.OptionHistory("Global Reports", lcOptionsql, 225, "");

            try
            {



                lcTrans = loCommon.gcConn.BeginTransaction();
                oraTempCommand.Transaction = lcTrans;




                // The table name ends in the firm number. Rows are only inserted here; nothing in
                // this method clears rows left by earlier calls.
                oraTempCommand.CommandText = "insert into alderia.ld_marketrate_temp"+CurrUserObj.FirmNumber+" (syscode,marketrate) values (:tcScripcode,:tnMarket)";
                oraTempCommand.CommandType = CommandType.Text;
                oraTempCommand.BindByName = true;
                // ArrayBindCount makes the insert run once per scrip code, pairing lcScripCode[i]
                // with lnMarketValue[i]; two codes with {10.5, 20.0} insert two rows in one round
                // trip.
                oraTempCommand.ArrayBindCount = lcScripCode.Count();


                OracleParameter lcScripCodeparam = new OracleParameter("tcScripcode", OracleDbType.Char, 10);
                OracleParameter lnMarketparam = new OracleParameter("tnMarket", OracleDbType.Double, 12);




                lcScripCodeparam.Value = lcScripCode.ToArray();
                lnMarketparam.Value = lnMarketValue.ToArray();

                oraTempCommand.Parameters.Clear();
                oraTempCommand.Parameters.Add(lcScripCodeparam);
                oraTempCommand.Parameters.Add(lnMarketparam);





                oraTempCommand.ExecuteNonQuery();
                lcTrans.Commit();
                result = "Ok";

            }
            catch (Exception ex)
            {





                result = ex.Message;

                if (lcTrans != null) lcTrans.Rollback();
            }

            // "Ok" is mapped to an empty string, so callers treat empty as success and any other
            // text as the error message.
            return result == "Ok" ? string.Empty : result;
        }


        /// <summary>
        /// Lists the futures and option strikes for the exchange, book type, settlement and company
        /// code from equity_syecode&lt;firm&gt;, each with its closing and underlying price, or 0
        /// when no price row matches. An empty result throws "No Scrip list available.".
        /// </summary>
        public DataTable getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            DbCommand lcDbCommand = null;
            DataSet lcDataSet = new DataSet();
            try
            {

                string strSql;
                // The first SELECT gives futures a strike of 0 and joins ds_future_price by name
                // only. The second joins ds_option_price by name and raw strike price. DECODE
                // reports PUTSTRIKEPRICE when STRIKEPRICE is 0, so strike 0 with put 250 shows as
                // 250 but is still priced at strike 0. UNION drops duplicate rows, and
                // tnSettlement is inserted as an unquoted number.
                strSql = @"SELECT auth.* FROM ( SELECT TR.FUTURENAME,decode(TR.STRIKEPRICE,0,TR.PUTSTRIKEPRICE,TR.STRIKEPRICE) STRIKEPRICE,NVL(UN.CLOSINGPRICE , 0)CLOSINGPRICE, NVL(UN.UNDERLPRICE, 0)UNDERLPRICE  FROM  ( SELECT DISTINCT futurename,0.0 strikeprice ,0.0 putstrikeprice from equity_syecode" + CurrUserObj.FirmNumber
                               + @" where bhav_copy_exchange ='" + QuoteSql(tcExchangeCode) + @"' AND SETTLEMENT =" + tnSettlement + @" AND BOOKTYPE = '" + QuoteSql(tcBookType) + @"' AND COMP_CODE = '" + QuoteSql(tcCompCode) + @"' ) TR LEFT JOIN  (  SELECT DISTINCT syscode futurename, closingprice, underlprice FROM ds_future_price" + CurrUserObj.FirmNumber + @" WHERE BOOKTYPE ='" + QuoteSql(tcBookType) + @"' AND EXCHG ='" + QuoteSql(tcExchangeCode) + @"' ) UN ON UN.futurename = TR.futurename
                                              UNION
                               SELECT  TR.FUTURENAME,decode(TR.STRIKEPRICE,0,TR.PUTSTRIKEPRICE,TR.STRIKEPRICE) STRIKEPRICE,NVL(UN.CLOSINGPRICE , 0)CLOSINGPRICE, NVL(UN.UNDERLPRICE, 0)UNDERLPRICE  FROM  ( SELECT DISTINCT futurename,strikeprice,putstrikeprice from equity_syecode" + CurrUserObj.FirmNumber
                               + @" where bhav_copy_exchange ='" + QuoteSql(tcExchangeCode) + @"' AND SETTLEMENT =" + tnSettlement + @" AND BOOKTYPE = '" + QuoteSql(tcBookType) + @"' AND COMP_CODE = '" + QuoteSql(tcCompCode) + @"' ) TR LEFT JOIN  (  SELECT DISTINCT syscode futurename, strikeprice,closingprice, underlprice FROM ds_option_price" + CurrUserObj.FirmNumber + @" WHERE BOOKTYPE ='" + QuoteSql(tcBookType) + @"' AND EXCHG ='" + QuoteSql(tcExchangeCode) + @"' ) UN ON UN.futurename = TR.futurename and un.strikeprice = tr.strikeprice) auth order by futurename,strikeprice";

                lcDbCommand = gcDatabase.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref lcDbCommand, Ldcommon.ldcenums.CURSOR_NAME);
                lcDataSet = gcDatabase.ExecuteDataSet(lcDbCommand);
            }
            finally
            {
                if (lcDbCommand != null) lcDbCommand.Dispose();
            }

            // The command is already disposed by this point; only the DataSet it filled is
            // inspected.
            if ((lcDataSet.Tables[0] == null) || (lcDataSet.Tables[0].Rows.Count == 0))
            {
                throw new Exception("No Scrip list available.");
            }

            //return the table in 0 index

            return lcDataSet.Tables[0];

        }


        /// <summary>
        /// Writes option id 114 to the history and returns
        /// tranposplus.cashplusfonetoutstandingposition for the filters, with loCommon, a false
        /// flag and tlOptionsatprevclose added at the end. loCommon's error text is thrown as an
        /// exception.
        /// </summary>
        public DataTable RefreshStrikePrice(int tnAngleselection, string tcClientfilter,
     string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype,
     string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, bool tlOptionsatprevclose  )
        {
            DataTable DT = new DataTable();
            tranpluspos.tranposplus lnCashplusfo = new tranpluspos.tranposplus();
            string loOptionSql = @"Interim page - Strike Price Adjustment Interim page";

            dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
            // This call sits before the try block, so if it throws, the finally below does not run
            // and loCommon is not passed to Kill.
            lcbllobj.OptionHistory("UCM Risk Allocation: Outstanding Position", loOptionSql, 114, "");
            
            try
            {

                // The false argument is fixed here, while tlOptionsatprevclose comes from the
                // caller.
                DT = lnCashplusfo.cashplusfonetoutstandingposition(tnAngleselection,tcClientfilter,tcScripfilter,tcCashhavingfilter,tcFohavingfilter,tcCashTransactiontype,tcFoTransactiontype,tcCashsettlementfilter,tcFosettlementfilter, loCommon,tcNotionalfilter,tlIncludebf,false, tlOptionsatprevclose);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);


            }
            finally
            {
                // Kill runs and the tranposplus helper is disposed on success and on failure
                // alike.
                DBConnection.Kill(loCommon);
                lnCashplusfo.Dispose();
                lnCashplusfo = null;
            }
            return DT;


        }

        /// <summary>
        /// Writes a history entry with the transaction date in dd-MMM-yyyy, then returns
        /// tranposplus.Strikemodification for the two XML files and the bonus, reduction and havala
        /// factors. It throws when loCommon reports an error. The finally block disposes both
        /// helpers and passes loCommon to Kill.
        /// </summary>
        public string SaveStrikePrice(DateTime tdTransactiondate, string tcPositionXmlFilename, string tcStrikexmlfile,  double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {


            Ldcommon.ldclasslibrary lcloaddoncommon = new Ldcommon.ldclasslibrary();
            tranpluspos.tranposplus lcCashplusfo = new tranpluspos.tranposplus();
            try
            {
                string result = string.Empty;


                string loOptionSql = "UCM Risk Allocation: NBFC Strike Adjustment Interim Page Save- " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("UCM Risk Allocation: Outstanding Position", loOptionSql, 114, "");


              // Strikemodification receives loCommon as its connection and a separate
              // ldclasslibrary created for this call.
              result= lcCashplusfo.Strikemodification(loCommon, tdTransactiondate, tcPositionXmlFilename, tcStrikexmlfile, lcloaddoncommon, tnBonusmultiplier, tnReductionvalue, tnHavalarate);
              errmsg = loCommon.gcErrormessage; ;
              if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);
                return result;

            }
            finally
            {
                // The local ldclasslibrary and tranposplus objects are disposed here after every
                // call, including failed ones.
                DBConnection.Kill(loCommon);
                lcCashplusfo.Dispose();
                lcCashplusfo = null;
                lcloaddoncommon.Dispose();
                lcloaddoncommon = null;

            }
        }




        /// <summary>
        /// Writes option id 2491 to the history and returns fundssecurities.SebiClientSettleReport
        /// for the four integer switches, passed on in order. It throws loCommon's error text, and
        /// loCommon is passed to Kill in finally.
        /// </summary>
        public DataTable getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            DataTable DT = new DataTable();

            try
            {


                fundssecuritiesflush.fundssecurities lcFundssecurities = new fundssecuritiesflush.fundssecurities();

                string loOptionSql = @"SEBI LAMF";

                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Advanced Reports (User Defined) - SEBI GPDS-LAMF", loOptionSql, 2491, "");
                DT = lcFundssecurities.SebiClientSettleReport(loCommon, tnConsiderassettle, tnIgnoreinstitution, tnIgnoreSubbroker, tnIgnoreclientwithzero);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);


            }
            finally
            {
                DBConnection.Kill(loCommon);

            }
            return DT;
        }


        /// <summary>
        /// Writes option id 2541 to the history and writes a listing of all inputs to debug.txt. It
        /// then returns Sebimtfdetails.Sebimtfposition and throws loCommon's error text on failure.
        /// The helper is disposed and loCommon passed to Kill in finally.
        /// </summary>
        public DataTable getSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcSecExchangecode, string tcSecBooktypecode, int tnSecSettlement,string tcBuyExchangecode,string tcBuyBooktypecode,int tnBuySettlement,string tcSecBuyExchangecode,string tcSecBuyBooktypecode, int tnSecBuySettlement,int tnIgnorePrevioustrades,DateTime tdPreviousdate, int tnPartialsquareoff, string tcT1Booktypecode,int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, string tcExchangeOperation, int tnStoredOpeningposition,int tnMultiexchange, int tnNewCircular)
        {


            sebimtf.Sebimtfdetails lcSebimtfdetails = new sebimtf.Sebimtfdetails();
            DataTable DT = new DataTable();
            try
            {
                string loOptionSql = "Interim page - SEBI MTF - " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Intellisense : SEBI MTF", loOptionSql, 2541, "");
                // Placeholders {0} to {22} match the twenty-three arguments by position. Adding a
                // field needs a matching argument at the same index, or string.Format throws
                // FormatException.
                XmlFileWriter.FileWrite("debug.txt", string.Format("Productcode :{0}" + Environment.NewLine +
                  "Producttype :{1}" + Environment.NewLine +
                  "Transactiondate :{2}" + Environment.NewLine +
                  "Exchangecode :{3}" + Environment.NewLine +
                  "Booktypecode :{4}" + Environment.NewLine +
                  "Settlement :{5}" + Environment.NewLine +  
                  "SecExchangecode :{6}" + Environment.NewLine +
                  "SecBooktypecode :{7}" + Environment.NewLine +
                  "SecSettlement :{8}" + Environment.NewLine +
                  "BuyExchangecode :{9}" + Environment.NewLine +
                  "BuyBooktypecode :{10}" + Environment.NewLine +
                  "BuySettlement :{11}" + Environment.NewLine +
                  "IgnorePrevioustrades :{12}" + Environment.NewLine +
                  "Previousdate :{13}" + Environment.NewLine +
                  "Partialsquareoff :{14}" + Environment.NewLine +
                  "T1Booktypecode :{15}" + Environment.NewLine +
                  "T1Settlement :{16}" + Environment.NewLine +
                  "T1SqBooktypecode :{17}" + Environment.NewLine +
                  "T1SqSettlement :{18}" + Environment.NewLine +
                  "ExchangeOperation :{19}" + Environment.NewLine +
                  "StoredOpeningposition :{20}" + Environment.NewLine +
                  "Multiexchange :{21}" + Environment.NewLine +
                  "NewCircular :{22}" + Environment.NewLine,
                  tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktypecode, tnSettlement,
                  tcSecExchangecode, tcSecBooktypecode, tnSecSettlement, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement,
                  tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode,
                  tnT1SqSettlement, tcExchangeOperation, tnStoredOpeningposition, tnMultiexchange, tnNewCircular));
                // After the primary settlement, Sebimtfposition takes the buy exchange, book type
                // and settlement, then the ignore-previous flag and date, the partial square-off
                // flag, the T1 and T1 square-off settings and the remaining switches, in that
                // order.
                DT = lcSebimtfdetails.Sebimtfposition(loCommon, tnProductcode, tcProducttype,tdTransactiondate,tcExchangecode,tcBooktypecode,tnSettlement,tcBuyExchangecode,tcBuyBooktypecode,tnBuySettlement,tnIgnorePrevioustrades,tdPreviousdate, tnPartialsquareoff, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tcExchangeOperation, tnStoredOpeningposition,tnMultiexchange, tnNewCircular);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);


            }
            finally
            {
                DBConnection.Kill(loCommon);
                lcSebimtfdetails.Dispose();
                lcSebimtfdetails = null;
            }
            return DT;
        }
        /// <summary>
        /// Passes the export inputs, the download path and a new ldclasslibrary to
        /// Sebimtfdetails.Sebimtfexport. The four out tables, including tblStartdate, are filled by
        /// that call and handed back unchanged. It throws loCommon's error text on failure.
        /// </summary>
        public DataTable ExportSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            string tcOperation, string tcLenderxmlfile, string tcSebimtfxmlfile, double tnTotalfundsrequired, string tcBuyExchangecode,string tcBuyBooktypecode,int tnBuySettlement, DateTime tdMarketdate, int tnApplyelmrate, int tnNewformat, DateTime tdFinancedate, out DataTable tblCollatexport, out DataTable tblFinexport, out DataTable tblFdrcollatexport,DateTime tdFinanceplusdate, out DataTable tblStartdate,
            int tnIncluderepledgestocks, int tnActualLedgermethod, string tcSqExchangecode, string tcSqBooktypecode, int tnSqSettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate, int tnPartialsquareoff, int tnUseAgreementnumber, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, int tnMtfcashmargin, int tnCompleteMtfreporting,int tnNewCircular,int tnGrossSettlement,int tnMultiexchange,DateTime tdVardate)
        {
            DataTable DT = new DataTable();

            Ldcommon.ldclasslibrary lcloaddoncommon = new Ldcommon.ldclasslibrary();
            sebimtf.Sebimtfdetails lcSebimtfdetails = new sebimtf.Sebimtfdetails();
            string AppUserPath = bllBase.getDownloadPath();


            try
            {
                string loOptionSql = "Interim page - SEBI MTF - " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                // The debug listing covers the inputs up to Partialsquareoff; the remaining
                // switches are passed to the export without being listed.
                bllBase.FileWrite("debug.txt", "Productcode :" + tnProductcode.ToString() + Environment.NewLine + "Producttype :" + tcProducttype + Environment.NewLine + "Transactiondate :" + tdTransactiondate.ToString() + Environment.NewLine +
                    "Operation :" + tcOperation + Environment.NewLine +
                    "Lenderxmlfile :" + tcLenderxmlfile + Environment.NewLine +
                    "Sebimtfxmlfile :" + tcSebimtfxmlfile + Environment.NewLine +
                    "Totalfundsrequired :" + tnTotalfundsrequired.ToString() + Environment.NewLine +
                    "BuyExchangecode :" + tcBuyExchangecode + Environment.NewLine +
                    "BuyBooktypecode :" + tcBuyBooktypecode + Environment.NewLine +
                    "BuySettlement :" + tnBuySettlement.ToString() + Environment.NewLine +
                     "Filepath :" + AppUserPath + Environment.NewLine +
                     "Marketdate :" + tdMarketdate.ToString() + Environment.NewLine +
                     "Applyelmrate :" + tnApplyelmrate.ToString() + Environment.NewLine +
                     "Newformat :" + tnNewformat.ToString() + Environment.NewLine +
                     "Financedate :" + tdFinancedate.ToString() + Environment.NewLine +
                     "Financeplusdate :" + tdFinanceplusdate.ToString() + Environment.NewLine +
                     "Includerepledgestocks :" + tnIncluderepledgestocks.ToString() + Environment.NewLine +
                     "ActualLedgermethod :" + tnActualLedgermethod.ToString() + Environment.NewLine +
                     "SqExchangecode :" + tcSqExchangecode + Environment.NewLine +
                     "SqBooktypecode :" + tcSqBooktypecode + Environment.NewLine +
                     "SqSettlement :" + tnSqSettlement.ToString() + Environment.NewLine +
                     "IgnorePrevioustrades :" + tnIgnorePrevioustrades.ToString() + Environment.NewLine +
                     "tdPreviousdate :" + tdPreviousdate.ToString() + Environment.NewLine +
                     "Partialsquareoff :" + tnPartialsquareoff.ToString());
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Intellisense : SEBI MTF", loOptionSql, 2541, "");
                // PadRight(4, ' ') widens shorter buy exchange codes to four characters, so "NSE"
                // becomes "NSE "; a null code throws NullReferenceException here, and the finally
                // block still runs.
                DT = lcSebimtfdetails.Sebimtfexport(loCommon, tnProductcode, tcProducttype, tdTransactiondate, tcOperation, tcLenderxmlfile, tcSebimtfxmlfile, tnTotalfundsrequired, tcBuyExchangecode.PadRight(4, ' '), AppUserPath, lcloaddoncommon, tdMarketdate, tnApplyelmrate, tdFinancedate, out tblCollatexport, out tblFinexport, out tblFdrcollatexport, tdFinanceplusdate, out tblStartdate, tnIncluderepledgestocks, tnActualLedgermethod, tnUseAgreementnumber, tnMtfcashmargin, tnCompleteMtfreporting, tnNewCircular, tnGrossSettlement, tnMultiexchange, tdVardate);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);


            }
            finally
            {
                DBConnection.Kill(loCommon);
                lcSebimtfdetails.Dispose();
                lcSebimtfdetails = null;
            }
            return DT;
        }


        /// <summary>
        /// Runs one of four actions chosen by OptionName: the beneficiary and fundstock mismatch,
        /// bonus save, bonus approval, or square-off for any other value. Each non-mismatch action
        /// writes its own history entry, reinitializes loCommon and, when a file name is given,
        /// uploads that file first. The result table comes back, and for bonus save the error text
        /// comes back in tcResult.
        /// </summary>
        public DataTable getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate, int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, int tnAngleselection, int tnFullsquareoff, int tnOnlinesquareoff, string tcSebimtfsqoff,string tcExchangecode,string tcBooktypecode,string tcExchangeOperation,string tcBooktype,int tnSettlement,int tnAboveaamount,out string tcResult)
        {


            DataTable dt = new DataTable();
            sebimtf.Sebimtfdetails lc = new sebimtf.Sebimtfdetails();
            string lstrOptionSql = "";
            tcResult = string.Empty;

            try
            {
                // Formatting to dd-MMM-yyyy and parsing back with the invariant culture drops the
                // time of day, so 14:30 becomes midnight of the same day.
                DateTime ametranstdate = DateTime.ParseExact(tdTransactiondate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture), "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                // The mismatch branch uses loCommon without calling Initconnection again and does
                // not upload any file.
                if (OptionName == "Prepare Beneficiary And Fundstock Mismatch")
                {
                    lstrOptionSql = "Interim page - Prepare Beneficiary And Fundstock Mismatch";
                    dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                    lcbllobj.OptionHistory("Intellisense : SEBI MTF", lstrOptionSql, 2819, "");
                    dt = lc.Sebimtfbenmistmatchposition(loCommon, ametranstdate, tdLedgerdate);
                }
                else
                {
                    // Initconnection's return value is stored in errmsg, but it is replaced at
                    // each later read of gcErrormessage.
                    errmsg = DBConnection.Initconnection(CurrUserObj, loCommon, "");

                    if (OptionName == "Approve Bonus Adjustment")
                    {
                        lstrOptionSql = "Interim page - Approve Bonus - " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                        dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                        lcbllobj.OptionHistory("Intellisense : SEBI MTF", lstrOptionSql, 3130, "");
                    }
                    else
                    {
                        lstrOptionSql = "Interim page - Square off - " + tdTransactiondate.ToString("dd-MMM-yyyy");
                        dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                        lcbllobj.OptionHistory("Intellisense : SEBI MTF", lstrOptionSql, 2667, "");
                    }

                    string lcDownloadpath = bllBase.getDownloadPath();


                    // A null, empty or whitespace name skips the upload; a name that resolves
                    // outside the download folder throws ArgumentException before anything is
                    // sent.
                    if (!string.IsNullOrWhiteSpace(tcSebimtfsqoff))
                    {
                        ftpservertransfer.WebRequestput.Serverfileupload("", GetDownloadFilePath(lcDownloadpath, tcSebimtfsqoff), tcSebimtfsqoff, loCommon);
                        errmsg = loCommon.gcErrormessage;
                        if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);
                    }

                    string Downloadpath = bllBase.getDownloadPath();

                    // From here on tcSebimtfsqoff holds the full download-folder path rather than
                    // the bare name, and that path is what the bonus and square-off helpers
                    // receive.
                    if (!string.IsNullOrWhiteSpace(tcSebimtfsqoff)) tcSebimtfsqoff = GetDownloadFilePath(Downloadpath, tcSebimtfsqoff);

                    // String matches are exact and case-sensitive. Any other OptionName, including
                    // a misspelled bonus option, falls through to the square-off call.
                    if (OptionName == "Save Bonus Adjustment")
                    {
                        bool lbresult = lc.SebimtfBonussave(loCommon, tcSebimtfsqoff, tcExchangecode, tcBooktypecode, Downloadpath, tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, loaddoncommon);
                    }
                    else if (OptionName == "Approve Bonus Adjustment") 
                    {
                        dt = lc.SebimtfBonusrefresh(loCommon, tcSebimtfsqoff, tcProducttype, tnProductcode);
                    }
                    else
                    {
                        dt = lc.SebimtfSquareoffposition(loCommon, ametranstdate, tdLedgerdate, tnMtfvalfactor, tnManualvalfactor, tnAngleselection, tnOnlinesquareoff, tcSebimtfsqoff, tnAboveaamount);
                    }
                }

                errmsg = loCommon.gcErrormessage; ;
                // For tnAngleselection 2, an error containing ORA-01403, Oracle's "no data found"
                // code, is tolerated and the table is returned; any other error, or any error for
                // other selections, is thrown.
                if (ErrorHelper.HasError(errmsg) && tnAngleselection!=2) throw new Exception(errmsg);
                if (ErrorHelper.HasError(errmsg) && tnAngleselection == 2 && !errmsg.Contains("ORA-01403")) throw new Exception(errmsg);
                // For bonus save, the table stays the empty one created at the start, and the
                // outcome text is returned through tcResult, possibly empty or a tolerated
                // message.
                if (OptionName == "Save Bonus Adjustment") tcResult = errmsg;
            }
            finally
            {
                DBConnection.Kill(loCommon);
                lc.Dispose();
                lc = null;
            }
            return dt;
        }

        /// <summary>
        /// Writes option id 2667 to the history and passes the XML file and codes to
        /// SebimtfSquareoffsave, with the download path from bllBase. The returned DataTable is the
        /// empty one created at the start; the helper's release text comes back through
        /// tcFundstockrelease.
        /// </summary>
        public DataTable setSebiMtfSqrOff(string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath, string tcExchangeOperation, string tcBooktype, string tcProducttype,
            DateTime tdTransactiondate,  int tnSettlement, int tnProductcode,string tcSqExchangecode, string tcSqExchangeOperation, out string tcFundstockrelease)
        {
            DataTable dt = new DataTable();
            tcFundstockrelease = string.Empty;
            sebimtf.Sebimtfdetails lc = new sebimtf.Sebimtfdetails();
            try
            {
                string loOptionSql = "Interim page - Square off - " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Intellisense : SEBI MTF", loOptionSql, 2667, "");
                DateTime ametranstdate = DateTime.ParseExact(tdTransactiondate.ToString("dd/MMM/yyyy", System.Globalization.CultureInfo.InvariantCulture), "dd/MMM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                // The out parameter is set to an empty string at the start, so callers see empty
                // text if this call throws before assigning it.
                bool lbresult = lc.SebimtfSquareoffsave(loCommon, tcSebimtfxmlfile, tcExchangecode, tcBooktypecode, bllBase.getDownloadPath(), tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, out tcFundstockrelease);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);

            }
            finally
            {
                DBConnection.Kill(loCommon);
                lc.Dispose();
                lc = null;
            }
            return dt;
        }

        /// <summary>
        /// Writes option id 2693 to the history and returns Sebimtfnoneligibleposition's table;
        /// tcOutputfile is set by that call through its out parameter. The helper is disposed and
        /// loCommon passed to Kill in finally.
        /// </summary>
        public DataTable NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype,
            string tcBooktypecode, int tnSettlement, string tcExchangeOperation, string tcFilepath, out string tcOutputfile,int tnOdinfile)
        {

            DataTable dt = new DataTable();
            Ldcommon.ldclasslibrary lc = new Ldcommon.ldclasslibrary();
            sebimtf.Sebimtfdetails lcec = new sebimtf.Sebimtfdetails();

            try
            {

                string loOptionSql = "Interim page - Non Eligible Scrips - " + tdTransactiondate.ToString("dd-MMM-yyyy"); ;
                dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                lcbllobj.OptionHistory("Intellisense : SEBI MTF", loOptionSql, 2693, "");
                dt = lcec.Sebimtfnoneligibleposition(loCommon, tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktype,
            tcBooktypecode, tnSettlement, tcExchangeOperation, tcFilepath,out tcOutputfile, tnOdinfile);
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);

            }

            finally
            {
                DBConnection.Kill(loCommon);
                lcec.Dispose();
                lcec = null;
            }
            return dt;
        }

        /// <summary>
        /// Writes option id 2699 to the history, with the start date in the caption, then returns
        /// bentoclient.getClientmtfstockmovement for the date range, the constant 1, loCommon and
        /// the client filter.
        /// </summary>
        public DataTable mtfstockmovement(DateTime tdStartdate,DateTime tdEnddate,int tnAngleselection,string tcClientfilter)
        {
            DataTable DT = new DataTable();
            int lnReporttype = 1;
            try
            {
                {
                    string loOptionSql = @"MTF - Transaction: Beneficiary to Client Ledger - " + tdStartdate.ToString("dd-MMM-yyyy") ;
                    dalLDClassLibrary lcbllobj = new dalLDClassLibrary(CurrUserObj);
                    lcbllobj.OptionHistory("Beneficiary to Client Ledger", loOptionSql, 2699, "");


                    beneficiarytoclient.bentoclient lcMtfstkmov = new beneficiarytoclient.bentoclient();
                    DT = lcMtfstkmov.getClientmtfstockmovement(tdStartdate,tdEnddate,  lnReporttype, loCommon, tcClientfilter);
                    errmsg = loCommon.gcErrormessage;
                    if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);


                }
            }
            catch (Exception ex)
            {
                // A caught exception is raised again only as loCommon's error text. When loCommon
                // holds no error, the exception is dropped and DT is returned, possibly the empty
                // table from the start; the finally block passes loCommon to Kill in both cases.
                errmsg = loCommon.gcErrormessage; ;
                if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);
                return DT;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
            return DT;

        }

    }
}
