/*
 * Reads and writes NBFC valuation factors, market rates, strike-price adjustments and SEBI MTF
 * positions for one user's firm. RefreshData and getStrikePriceDtls send SQL through an Enterprise
 * Library Database, UpdateNBFCData and SaveMarketRate use the Oracle connection held by ldobj, and
 * the other methods forward to helper components (genfunction, tranposplus, fundssecurities,
 * Sebimtfdetails, bentoclient) that receive ldobj. The constructor must run first: it creates
 * ldobj, initializes its connection for the user and obtains the Database. Most methods work in
 * the same order: write an OptionHistory entry, call the helper, then read ldobj.gcErrormessage
 * and throw it when ErrorHelper.HasError reports an error. Only ValueFactor_Update and
 * SaveStrikePrice pass ldobj to DBConnection.Kill in a finally block, so later calls on the same
 * instance keep using an object that Kill has already received.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using MM = Model;
using Ldcommon;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using AldeRia;
using System.Globalization;
using System.Linq;
namespace DAL
{
    /// <summary>
    /// Every query, procedure call and helper call reads the firm number or financial year from the
    /// user object given to the constructor, so an instance serves that one user.
    /// </summary>
    public class dalNBFCValuation
    {
        /// <summary>
        /// Used only by RefreshData and getStrikePriceDtls, which run SQL text that returns a
        /// cursor; the other methods go through ldobj instead.
        /// </summary>
        private Database gcDb;
        /// <summary>
        /// Assigned only in UpdateNBFCData, from ldobj.gcErrormessage, and returned from that
        /// method.
        /// </summary>
        private string gcErrormessage;
        private Model.modUser currUserObj;
        /// <summary>
        /// Shared connection and error carrier. Its gcConn runs the stored procedure and the array
        /// update, and after each helper call its gcErrormessage is checked with
        /// ErrorHelper.HasError.
        /// </summary>
        Ldcommon.ldclasslibrary ldobj = null;
        /// <summary>
        /// Order matters here: ldobj must exist before Initconnection receives it, and CurrUserObj
        /// must be set first because both Initconnection and GetDatabase read it.
        /// </summary>
        public dalNBFCValuation(Model.modUser vCurrUserObj)
        {
            ldobj = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string gcErrormessage = DBConnection.Initconnection(CurrUserObj, ldobj);
            //----Calling function to pass and initialize connection  to database
            gcDb = DBHelper.GetDatabase(this.CurrUserObj);
            
        }
        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
        /// <summary>
        /// Returns one row per scrip from the segment list, with its valuation factor, update date
        /// and updating user where a factor exists, and its name from the scrip detail function.
        /// Because both joins are left joins, scrips with no factor still appear, with empty factor
        /// columns. An empty result throws "No Data Found" instead of returning a table with no
        /// rows.
        /// </summary>
        public DataTable RefreshData()
        {
            DbCommand vCmd = null;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            string tcCommand;
            try
            {

                tcCommand = string.Empty;
                tcCommand = " select  A.Scripcode,C.scripname, B.valuationfactor, to_date(B.updatedon,'dd/mm/yyyy') updatedon, B.Updatedby ";
                tcCommand = tcCommand + " from ";
                // Subquery A supplies the full scrip list. Its constant columns are not selected
                // by the outer query; only scripcode is used, as the key for both joins.
                tcCommand = tcCommand + " (select scripcode, 0 valuationfactor, 'System' USERNAME, 0 LIVEDAYS, 'N' ACTIVETRADE from table(pkgsc_scrip.fn_getscriptblsegment(1,:pc_firm1,0,0,'N','','N',0,'','','',-1)))   A ";
                tcCommand = tcCommand + " left join ";
                tcCommand = tcCommand + " (select scripcode, valuationfactor,updatedon,username Updatedby from table(pkgdl.fn_getnbfcitvaluationfactor(1,:pc_firm2,0,'')))   B ";
                tcCommand = tcCommand + " on A.scripcode = B.scripcode ";
                tcCommand = tcCommand + " left join table(pkgsc_scrip.fn_getscripdetail_1(1,:pc_firm3,0,'')) C ";
                tcCommand = tcCommand + " on A.scripcode = C.scripcode ";


                vCmd = gcDb.GetSqlStringCommand(tcCommand);
                // The same firm number is bound to all three named placeholders, so the three
                // table functions read the same firm.
                gcDb.AddInParameter(vCmd, "pc_firm1", DbType.String, CurrUserObj.FirmNumber);
                gcDb.AddInParameter(vCmd, "pc_firm2", DbType.String, CurrUserObj.FirmNumber);
                gcDb.AddInParameter(vCmd, "pc_firm3", DbType.String, CurrUserObj.FirmNumber);
                DBHelper.AddCursor(ref vCmd, "p_Out");
                ds = gcDb.ExecuteDataSet(vCmd);

            }
            finally
            {
                // The command is disposed whether ExecuteDataSet succeeds or throws; a failure
                // still reaches the caller as an exception after this block.
                if (vCmd != null)
                {
                    vCmd.Dispose();
                }
            }

            // The first table is checked for rows before it is returned, so a caller never
            // receives a zero-row valuation list from this method.
            if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
            {
                throw new Exception("No Data Found");
            }
            if (ds != null && ds.Tables.Count > 0)
                dt = ds.Tables[0];
            return dt;
        }
        /// <summary>
        /// Writes an OptionHistory entry with option id 2020 and then reports ldobj's error text.
        /// It throws when HasError is true; otherwise it returns that text unchanged, which may be
        /// empty. The finally block passes ldobj to DBConnection.Kill on both paths.
        /// </summary>
        public string ValueFactor_Update(string tcValFactUpdateReqXmlFile)
        {
            try
            {
                string lcErrorMsg = string.Empty;

                string lcFilePath = bllBase.getDownloadPath();

                string lcOptionCaption = "ValFactorUpdation";
                short OptionId = 2020;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Save", lcOptionCaption, OptionId, "Entry", "", "", 0, true);


                lcErrorMsg = ldobj.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                return lcErrorMsg;

            }
            finally
            {
                DBConnection.Kill(ldobj);
            }


        }
        /// <summary>
        /// Uploads the named file and runs the valuation procedure through NotionalBseTradeData. It
        /// then copies ldobj.gcErrormessage into the field, throws it when HasError is true, and
        /// otherwise returns that non-error text.
        /// </summary>
        public string UpdateNBFCData(string tcXmlFile, GetDirPath tcOutputlocation)
        {


            String lcReturnData = String.Empty;
            bool llStatus;
            Ldcommon.ldclasslibrary lcAddonObj = new Ldcommon.ldclasslibrary();

            DataTable vlDataTable = new DataTable();
            
            // The result is true whenever the call returns, because NotionalBseTradeData either
            // returns true or throws; upload and procedure errors therefore arrive here as
            // exceptions.
            llStatus = NotionalBseTradeData(ldobj, tcXmlFile, tcOutputlocation);

            gcErrormessage = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            return gcErrormessage;
        }
        /// <summary>
        /// Works in two steps in a fixed order. First the file is sent with Serverfileupload. Then,
        /// only if ldobj reports no error, Pkgnbfc.Sp_NBFCValuation runs on ldobj.gcConn with the
        /// firm, the financial year, the bare file name and the caller's DirPath.
        /// </summary>
        private bool NotionalBseTradeData(Ldcommon.ldclasslibrary ldobj, string tcUploadedfilename, Model.GetDirPath tcUserFilelocation)
        {
            DataTable dtBseupload = new DataTable();
            string lcCommand = String.Empty;
            OracleCommand lcOutputCommand ;
            string lcFilePath =string.Empty;
            string lcFileName =string.Empty;
            string lcExportpath;

            // The upload source is the download path and the file name joined with no separator in
            // between, so the path from getDownloadPath must already end in one.
            string lcFtpPath = bllBase.getDownloadPath();
            string lcOperation;
            ftpservertransfer.WebRequestput.Serverfileupload("", lcFtpPath + tcUploadedfilename, tcUploadedfilename, ldobj);

            string lcErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            // The caller's directory text is sent to the procedure in the po_Message parameter.
            lcOperation =tcUserFilelocation.DirPath;

            lcCommand = "Pkgnbfc.Sp_NBFCValuation";
            lcOutputCommand = ldobj.gcConn.CreateCommand();
            lcOutputCommand.CommandText = lcCommand;             
            lcOutputCommand.CommandType = CommandType.StoredProcedure;

            // BindByName is not set, so OracleCommand binds these parameters by position, and
            // their order must match the procedure's parameter list.
            lcOutputCommand.Parameters.Add(new OracleParameter("pc_firmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;

            lcOutputCommand.Parameters.Add(new OracleParameter("pn_Finyear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;

            lcOutputCommand.Parameters.Add(new OracleParameter("pc_FileName", OracleDbType.Char)).Value = tcUploadedfilename;

			lcOutputCommand.Parameters.Add(new OracleParameter("po_Message", OracleDbType.Char)).Value = lcOperation;
			// An Oracle error raised by the procedure propagates as an exception out of this
			// method and out of UpdateNBFCData.
			int digitspin = lcOutputCommand.ExecuteNonQuery();

            return true;
            
        }
		/// <summary>
		/// Writes option id 225 to the history and returns genfunction.getMissingmarketrate for the
		/// constant 1, ldobj and the current time. Every exception, including the one built from
		/// ldobj's error text, is caught and turned into a null return, so callers must test for
		/// null rather than catch.
		/// </summary>
		public DataTable RefreshMarketData()
		{
			DataTable lcMarketData = null;
			int lcFirmNo = 1;
           
			try
			{
				genericfunctions.genfunction ldobj_gen = new genericfunctions.genfunction();
				string tcOptionCaption = "NotionalFund";
				 new dalLDClassLibrary(CurrUserObj).OptionHistory("Missing market data", tcOptionCaption, 225, "Entry", "", "", 0, true);
                lcMarketData = ldobj_gen.getMissingmarketrate(lcFirmNo, ldobj, System.DateTime.Now);

				string ErrorMsg = ldobj.gcErrormessage;
				if (ErrorHelper.HasError(ErrorMsg))
				{
					throw new Exception(ErrorMsg);
				}


			}
			catch(Exception e)
			{
				lcMarketData = null;
			 
			}
			return lcMarketData;
		}
		/// <summary>
		/// Updates today's ilasset.marketdata rows in one array-bound statement inside a
		/// transaction: row i gets lnMarketValue[i] where the scripcode is lcScripCode[i] and the
		/// firm is the user's. Returns "Successfully Updated" after the commit, or the exception
		/// message after a rollback.
		/// </summary>
		public string SaveMarketRate(string[] lcScripCode,double[] lnMarketValue)
		{
			string errmsg=null;
			string tcCommand = string.Empty;
			OracleTransaction updatetrn = null;
			OracleCommand vcCommand = new OracleCommand();
			vcCommand.Connection = ldobj.gcConn;

			string tcOptionCaption = "TreasuryPosition";
			// This history call runs before the try block, so an exception here escapes to the
			// caller before any transaction is opened.
			new dalLDClassLibrary(CurrUserObj).OptionHistory("Missing market data", tcOptionCaption, 225, "Entry", "", "", 0, true);
		
			try
			{
                
				// The transaction comes from ldobj.gcConn and is attached to the command, so all
				// array rows commit or roll back together.
				updatetrn = ldobj.gcConn.BeginTransaction();
				vcCommand.Transaction = updatetrn;
				// trunc(sysdate) limits the update to rows dated today by the database clock; rows
				// for other dates are left as they are.
				vcCommand.CommandText = "update ilasset.marketdata set marketvalue=:2 where scripcode=:1 and firmnumber=:3 and marketdate=trunc(sysdate)";
                
                vcCommand.CommandType = CommandType.Text;

                // Binding by name is required: the text reads :2, :1, :3 while the parameters are
                // added as 1, 2, 3, so binding by position would pair the scrip code array with
                // :2.
                vcCommand.BindByName = true;
				// ArrayBindCount makes ExecuteNonQuery run the statement once per element. With
				// two scrip codes and the values {10.5, 20.0} it runs twice, pairing code and
				// value by index.
				vcCommand.ArrayBindCount = lcScripCode.Count();

				OracleParameter lcScripCodeArray = new OracleParameter("1", OracleDbType.Char, 10); ;
				OracleParameter lcMarketRateArray = new OracleParameter("2", OracleDbType.Double,12);
				OracleParameter lcFirmNumberArray = new OracleParameter("3", OracleDbType.Char);
				
				lcScripCodeArray.Value = lcScripCode.ToArray();
				lcMarketRateArray.Value = lnMarketValue.ToArray();
				// The firm number is repeated once per scrip so that the third array has the same
				// length as the other two.
				lcFirmNumberArray.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, lcScripCode.Count()).ToArray();
				
				vcCommand.Parameters.Clear();
				OracleParameter lcOracleParam_lcSymbol =
				vcCommand.Parameters.Add(lcScripCodeArray);
				OracleParameter lcOracleParam_lcProductCode =
				vcCommand.Parameters.Add(lcMarketRateArray);
				vcCommand.Parameters.Add(lcFirmNumberArray);
				

				vcCommand.ExecuteNonQuery();
				updatetrn.Commit();
				errmsg = "Successfully Updated";
			}
			catch (Exception ex)
			{
				errmsg = ex.Message;
				// Rollback runs only if BeginTransaction succeeded; a failure before that point
				// returns the message with nothing to undo.
				if (updatetrn != null)
				
					updatetrn.Rollback();
					
			}

			return errmsg;

		}
        /// <summary>
        /// Selects the fixed list of fn_get columns from
        /// lenderapp.pkgdl_marketoiregistry.fn_getscripdtls for the user's firm and the given
        /// exchange, book type, settlement and company code. Throws "No rows Found" when the first
        /// table is empty and otherwise returns that table; the command is disposed either way.
        /// </summary>
        public DataTable  getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            DbCommand vCmd = null;
            DataSet ds = new DataSet();
            string tcCommand;
            try
            {

                tcCommand = string.Empty;
                tcCommand = " select fn_getclosemarketrate,fn_getstoplossdate,fn_getstoplosstquantity,fn_getnoofdaystostrike,";
                tcCommand = tcCommand + " fn_getvolumepercentage,fn_getstrikepricejump,fn_getstartstokconsturction,fn_getstokconstructionuptodate,";
                tcCommand = tcCommand + " fn_getstrikepricsstatus,fn_getexptermibonus,fn_getisgasonoi,fn_getforandcomrunvalue,";
                tcCommand = tcCommand + " fn_getnewsecbonusqty,fn_getnewsecbonusrate,fn_getcummbonus,fn_getnotionalqty,fn_getveryhightradedvalue,";
                tcCommand = tcCommand + " fn_getvhtradingsepercentage,fn_getvhtradingselimitpercentage,fn_getvhtradingseqty,fn_getfnosebapercentage,";
                tcCommand = tcCommand + " fn_getfnoseb20percentage,fn_getfnoseblimitpercentage,fn_getfnosebqty,fn_getfnosormlimitpercentage,";
                tcCommand = tcCommand + " fn_getfnoserpercentage,fn_getfnoslsrlimitpercentage,fn_getfnoslsrqty,fn_getcurseb10percentage,";
                tcCommand = tcCommand + " fn_getcurseb20percentage,fn_getcuraddsurpercentage,fn_getcurearlypercentage,fn_getcurearlyqty,";
                tcCommand = tcCommand + " fn_getcurexpiryqty,fn_getcurlimtiingqty,fn_getcurnotionalqty,fn_getlodrules,fn_getfirmcapiptalpercentage,";
                tcCommand = tcCommand + " fn_getnetworthhpercentage,fn_getsuspensionpercentage,fn_getrcaseterminalpercentage,fn_getrcasehoopercentage,";
                tcCommand = tcCommand + " fn_getposreducehybridpercentage,fn_getposreducevalplusminuspercentage,fn_getposreducevarughreasterminalpercentage,";
                tcCommand = tcCommand + " fn_getposreducevarughreashopercentage,fn_getposreduceupfrontmargin,fn_getposreduceonupfrontmargin,";
                tcCommand = tcCommand + " fn_getmissingpositiontrade,fn_getatmcallplus,fn_getatmcallminus,fn_getatmcallsingleminus,fn_getatmcallsingleplus,";
                tcCommand = tcCommand + " fn_getatmputplus,fn_getatmputminus,fn_getatmputsingleplus,fn_getatmputsingleminus,fn_getallocatedqty,";
                tcCommand = tcCommand + " fn_getnondemat,fn_getspecial,fn_getstiloanqty";

                tcCommand = tcCommand + " from table(lenderapp.pkgdl_marketoiregistry.fn_getscripdtls";
                tcCommand = tcCommand + "(1,:pc_firm,0,:pc_exchange,:pc_booktype,:pc_settlement,0,:pc_compcode,'O'))";


                vCmd = gcDb.GetSqlStringCommand(tcCommand);
                gcDb.AddInParameter(vCmd, "pc_firm", DbType.String, CurrUserObj.FirmNumber);
                gcDb.AddInParameter(vCmd, "pc_exchange", DbType.String, tcExchangeCode);
                gcDb.AddInParameter(vCmd, "pc_booktype", DbType.String, tcBookType);
                // The settlement is converted with ToString and bound as DbType.String, so the
                // function receives text; for example, 7 arrives as "7".
                gcDb.AddInParameter(vCmd, "pc_settlement", DbType.String, tnSettlement.ToString());
                gcDb.AddInParameter(vCmd, "pc_compcode", DbType.String, tcCompCode);
                DBHelper.AddCursor(ref vCmd, "p_Out");
                ds = gcDb.ExecuteDataSet(vCmd);

            }
            finally
            {
                if (vCmd != null)
                {
                    vCmd.Dispose();
                }
            }

            if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
            {
                throw new Exception("No rows Found");
            }

            return ds.Tables[0];
        }
        /// <summary>
        /// Writes option id 114 to the history and returns
        /// tranposplus.cashplusfonetoutstandingposition for the filters as given, with ldobj and a
        /// final false flag added. ldobj's error text is turned into an exception, and unlike
        /// SaveStrikePrice this method does not pass ldobj to Kill.
        /// </summary>
        public DataTable RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter,string tcCashhavingfilter, string tcFohavingfilter,string tcCashTransactiontype,string tcFoTransactiontype, string tcCashsettlementfilter,string tcFosettlementfilter,string tcNotionalfilter,bool tlIncludebf)
        {
            DataTable lcDt_Cmdout = new DataTable();
            tranpluspos.tranposplus lcOnj_Cmdout = new tranpluspos.tranposplus();
            string tcOptionCaption = "Notionalcredit";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Positiontradeorder strikeprice", tcOptionCaption, 114, "Entry", "", "", 0, true);

            lcDt_Cmdout = lcOnj_Cmdout.cashplusfonetoutstandingposition(tnAngleselection,tcClientfilter, tcScripfilter,tcCashhavingfilter,tcFohavingfilter,tcCashTransactiontype,tcFoTransactiontype,tcCashsettlementfilter,tcFosettlementfilter, ldobj,tcNotionalfilter,tlIncludebf, false);
            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }

            return lcDt_Cmdout;

        }
        /// <summary>
        /// Writes a history entry that carries the transaction date as dd/MM/yyyy, then calls
        /// tranposplus.Strikemodification with ldobj, a new ldclasslibrary and the three numeric
        /// factors. It returns that call's string when ldobj reports no error. The finally block
        /// passes ldobj to DBConnection.Kill on both paths.
        /// </summary>
        public string SaveStrikePrice(System.DateTime tdTransactiondate,string tcPositionXmlFilename, string tcStrikexmlfile, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            try
            {
                string tcReturn = string.Empty;
                Ldcommon.ldclasslibrary vlobj_ldcommon = new Ldcommon.ldclasslibrary();
                tranpluspos.tranposplus vlobj_tranpositions = new tranpluspos.tranposplus();
               
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Positiontradeorder strikeprice", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". File: ", 114, "Entry", "", "", 0, true);

                tcReturn = vlobj_tranpositions.Strikemodification(ldobj, tdTransactiondate, tcPositionXmlFilename, tcStrikexmlfile, vlobj_ldcommon, tnBonusmultiplier, tnReductionvalue, tnHavalarate);

               

                string ErrorMsg = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
                return tcReturn;
            }
            finally
            {
                DBConnection.Kill(ldobj);
            }
        }
        /// <summary>
        /// Writes option id 2491 to the history and returns fundssecurities.SebiClientSettleReport,
        /// with ldobj first and the four integer switches passed on in order. ldobj's error text is
        /// thrown when HasError is true.
        /// </summary>
        public DataTable getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            DataTable lcDt_Cmdout = new DataTable();
            fundssecuritiesflush.fundssecurities lcOnj_Cmdout = new fundssecuritiesflush.fundssecurities();

            string tcOptionCaption = "SEBISettlement";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("SummaryExport", tcOptionCaption, 2491, "Entry", "", "", 0, true);



            lcDt_Cmdout = lcOnj_Cmdout.SebiClientSettleReport(ldobj, tnConsiderassettle, tnIgnoreinstitution, tnIgnoreSubbroker, tnIgnoreclientwithzero);



            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }

            return lcDt_Cmdout;
        }
        /// <summary>
        /// Writes the transaction date to the history under option id 2541 and writes a listing of
        /// the inputs to a fixed log file. It then returns Sebimtfdetails.Sebimtfposition for the
        /// product, the primary and secondary exchange, book type and settlement, the
        /// ignore-previous flag and the previous date.
        /// </summary>
        public DataTable getSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSecExchangecode, string tcSecBooktypecode, int tnSecSettlement, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecBuyExchangecode, string tcSecBuyBooktypecode, int tnSecBuySettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate)
        {
            DataTable lcDt_Cmdout =new DataTable();
            sebimtf.Sebimtfdetails lcOnj_Cmdout = new sebimtf.Sebimtfdetails();

            new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFSPCEXPORT", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". FILE: OSPBSESEBI.FCS", 2541, "Entry", "", "", 0, true);

            string lcFilePath = "D:\\pmIII\\log.txt";
            // The placeholders {0} to {13} match the fourteen format arguments by position. A new
            // line needs a matching argument at the same index, or string.Format throws
            // FormatException.
            string str = "Productcode :{0}" + Environment.NewLine +
               "ProductType:{1}" + Environment.NewLine +
               "Product date:{2}" + Environment.NewLine +
               "Excchangecode:{3}" + Environment.NewLine +
               "Booktypecode:{4}" + Environment.NewLine +
               "Settlement:{5}" + Environment.NewLine +
               "SecExchangecode:{6}" + Environment.NewLine +
               "SecBooktypecode:{7}" + Environment.NewLine +
               "SecSettlement:{8}" + Environment.NewLine +
               "BuyExchangecode:{9}" + Environment.NewLine +
               "BuyBooktypecode:{10}" + Environment.NewLine +
               "Buysettlement:{11}" + Environment.NewLine +
               "IgnorePrevioustrades:{12}" + Environment.NewLine +
               "Previousdate:{13}" + Environment.NewLine;

            XmlFileWriter.FileWrite(lcFilePath, string.Format(str
                , tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktypecode, tnSettlement, tcSecExchangecode, tcSecBooktypecode, tnSecSettlement, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement, tnIgnorePrevioustrades, tdPreviousdate));

            lcDt_Cmdout = lcOnj_Cmdout.Sebimtfposition(ldobj, tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktypecode, tnSettlement, tcSecExchangecode, tcSecBooktypecode, tnSecSettlement,  tnIgnorePrevioustrades, tdPreviousdate);


            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }
          
            return lcDt_Cmdout;
        }
        /// <summary>
        /// Passes the inputs to Sebimtfdetails.Sebimtfexport together with the download path and a
        /// new ldclasslibrary. The three out tables are filled by that call and handed back
        /// unchanged; only ldobj's error text is checked here.
        /// </summary>
        public DataTable ExportSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcOperation, string tcLenderxmlfile, string tcSebimtfxmlfile, double tnTotalfundsrequired, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, DateTime tdMarketdate, int tnApplyelmrate,int tnNewformat,DateTime tdFinancedate,out DataTable tblCollatexport, out DataTable tblFinexport, out DataTable tblFdrcollatexport, DateTime tdFinanceplusdate)
        {
            DataTable lcDt_Cmdout = new DataTable();
            Ldcommon.ldclasslibrary vlobj_ldcommon = new Ldcommon.ldclasslibrary();
            string lcFilePath = bllBase.getDownloadPath();

            sebimtf.Sebimtfdetails lcOnj_Cmdout = new sebimtf.Sebimtfdetails();

            new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFSPCEXPORT", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". File:FCOUT4.OUT", 2541, "Entry", "", "", 0, true);
            // PadRight(4, ' ') widens shorter buy exchange codes to four characters, so "BSE"
            // becomes "BSE ". Longer codes pass unchanged, and a null code throws
            // NullReferenceException before the export runs.
            lcDt_Cmdout = lcOnj_Cmdout.Sebimtfexport(ldobj, tnProductcode, tcProducttype, tdTransactiondate, tcOperation, tcLenderxmlfile, tcSebimtfxmlfile, tnTotalfundsrequired, tcBuyExchangecode.PadRight(4,' '), tcBuyBooktypecode, tnBuySettlement, lcFilePath, vlobj_ldcommon, tdMarketdate, tnApplyelmrate, tnNewformat, tdFinancedate, out tblCollatexport, out tblFinexport, out tblFdrcollatexport, tdFinanceplusdate);


            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }

            return lcDt_Cmdout;
        }
        /// <summary>
        /// OptionName chooses one of two paths. "MTFBenMismatch" runs Sebimtfbenmistmatchposition
        /// with the date-only transaction date and the ledger date, and writes no history entry.
        /// Any other value writes option id 2667 to the history and runs SebimtfSquareoffposition
        /// with the full set of filters and the download path.
        /// </summary>
        public DataTable  getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode,  string tcBooktypecode, string  tcSettlement, string tcExchangeOperation, DateTime tdLedgerdate, int tnOnlyproductcr, int tnFullcredit, int tnIgnorePrevioustrades, string tcSecExchangecode, DateTime tdPreviousdate, string tcSecBooktypecode, int tnSecSettlement, string OptionName)
        {
            DataTable lcDt_Cmdout = new DataTable();
            sebimtf.Sebimtfdetails lcOnj_Cmdout = new sebimtf.Sebimtfdetails();
            // Formatting to dd/MM/yyyy and parsing back drops the time of day, so a value at 14:30
            // comes back at midnight of the same day. Both helper calls receive this value; the
            // history text uses the original.
            DateTime tdTransactiondate_1 = DateTime.ParseExact(tdTransactiondate.ToString("dd/MM/yyyy"), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB"));

            if (OptionName == "MTFBenMismatch")
            {
                lcDt_Cmdout = lcOnj_Cmdout.Sebimtfbenmistmatchposition(ldobj, tdTransactiondate_1, tdLedgerdate);
            }
            else
            {

                new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFPOSITIONTRADEORDER", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". FILE: OSPBSESEBI.FCS", 2667, "Entry", "", "", 0, true);

                String lcFilePath = bllBase.getDownloadPath();
                // Convert.ToInt32 turns a null settlement into 0, throws FormatException for text
                // such as "" or "A", and throws OverflowException for values beyond Int32, all
                // before the helper runs.
                lcDt_Cmdout = lcOnj_Cmdout.SebimtfSquareoffposition(ldobj, tnProductcode, tcProducttype, tdTransactiondate_1, tcExchangecode, tcBooktypecode, Convert.ToInt32(tcSettlement), tcExchangeOperation, lcFilePath, tdLedgerdate, tnOnlyproductcr, tnFullcredit, tnIgnorePrevioustrades, tcSecExchangecode, tdPreviousdate, tcSecBooktypecode, tnSecSettlement);

            }

            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }
            return lcDt_Cmdout;
        }
        /// <summary>
        /// Writes option id 2667 to the history and passes the XML file and codes to
        /// SebimtfSquareoffsave, with the download path from bllBase. The DataTable returned is the
        /// empty one created at the start; success is decided only by ldobj's error text.
        /// </summary>
        public DataTable setSebiMtfSqrOff(string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, string tcFilepath,  string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode,string tcSqExchangecode, string tcSqExchangeOperation)
        {


            DataTable lcDt_Cmdout = new DataTable();
            

            new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFPOSITIONTRADEORDER", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". FILE: OSPBSESEBI.FCS", 2667, "Entry", "", "", 0, true);

            sebimtf.Sebimtfdetails lcOnj_Cmdout = new sebimtf.Sebimtfdetails();
            DateTime tdTransactiondate_1 = DateTime.ParseExact(tdTransactiondate.ToString("dd/MM/yyyy"), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB"));

            lcOnj_Cmdout.SebimtfSquareoffsave(ldobj, tcSebimtfxmlfile, tcExchangecode, tcBooktypecode, bllBase.getDownloadPath(), tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, tcSqExchangecode, tcSqExchangeOperation);

            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }

            return lcDt_Cmdout;
        }
        /// <summary>
        /// Writes option id 2693 to the history and returns Sebimtfnoneligibleposition's table.
        /// tcOutputfile is set by that call through its out parameter, and tcFilepath is passed
        /// through as given.
        /// </summary>
        public DataTable NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, string tcFilepath, out string tcOutputfile,int tnOdinfile)
        {
            DataTable lcDt_Cmdout = new DataTable();
            Ldcommon.ldclasslibrary lcobj_ldcommon = new Ldcommon.ldclasslibrary();
            sebimtf.Sebimtfdetails lcOnj_Cmdout = new sebimtf.Sebimtfdetails();

            new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFNonEligextrapositiontrade", "Transactiondate : " + tdTransactiondate.ToString("dd/MM/yyyy") + ". FILE: OSPBSESEBINEL.FCS", 2693, "Entry", "", "", 0, true);


            lcDt_Cmdout = lcOnj_Cmdout.Sebimtfnoneligibleposition(ldobj, tnProductcode, tcProducttype, tdTransactiondate,
                                                                         tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement,
                                                                         tcExchangeOperation, tcFilepath,
                                                                         out tcOutputfile, tnOdinfile);

            string ErrorMsg = ldobj.gcErrormessage;
            if (ErrorHelper.HasError(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }
            return lcDt_Cmdout;
        }
        /// <summary>
        /// Writes option id 2699 to the history, with the start date in the caption, then asks
        /// bentoclient.getClientmtfstockmovement for the date range, the constant 1, ldobj and the
        /// client filter.
        /// </summary>
        public DataTable mtfstockmovement(System.DateTime tdStartdate, System.DateTime tdEnddate,int tnAngleselection,string tcClientfilter)
        {
            DataTable lcDt_Cmdout = new DataTable();
            int lcFirmNo = 1;
            try
            {
                string tcOptionCaption = "MTFstocksMovement" + tdStartdate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MTFstocksmovement",tcOptionCaption, 2699, "Entry", "", "", 0, true);

                beneficiarytoclient.bentoclient lcOnja_Cmdout = new beneficiarytoclient.bentoclient();

                lcDt_Cmdout = lcOnja_Cmdout.getClientmtfstockmovement(tdStartdate, tdEnddate, lcFirmNo, ldobj,tcClientfilter);

                String ErrorMsg = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }

            }
            catch (Exception ex)
            {
                // A caught exception is raised again only as ldobj's error text. When ldobj holds
                // no error, the exception is dropped and the table as last assigned, possibly the
                // empty one from the start, is returned.
                String ErrorMsg = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
                
            }

            return lcDt_Cmdout;
        }
	}
}
