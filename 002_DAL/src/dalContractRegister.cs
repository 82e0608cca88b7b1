using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.Data.OleDb;
using System.Globalization;

namespace DAL
{
	/// <summary>
	/// Each public method logs the option run through OptionHistory and calls a library routine
	/// with oApp. It then turns an error in oApp.gcErrormessage into an exception and ends by
	/// passing oApp to DBConnection.Kill. Only the constructor calls Initconnection, so use a new
	/// instance per operation.
	/// </summary>
	public partial class dalContractRegister
	{
		private Model.modUser CurrUserObj{ get; set;}
		string tcErrormessage;
		Ldcommon.ldclasslibrary oApp = null;

		public dalContractRegister(Model.modUser vCurrUserObj){

			oApp = new Ldcommon.ldclasslibrary();
			CurrUserObj = vCurrUserObj;
			string lError = DBConnection.Initconnection(CurrUserObj, oApp, "");                      
		}

		#region AldeRia Related code

		public DataTable Contractregister(DateTime tdStartdate,DateTime tdEnddate, string tcOptiontyp)
		{
			DataTable dtrec = new DataTable();
			try
			{
                String Contracttype = "";
                // Matching is exact and case-sensitive. Any other option type returns an empty
                // table and logs nothing. A null option type throws, though the finally still
                // runs.
                if (tcOptiontyp.Equals("Contract Register"))
				{ 
					// The '/' in the format is the culture's date separator, so the logged text
					// follows the thread culture.
					Contracttype = "From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
					new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractRegister", Contracttype, 1708, "Window", "", "", 0 /*Enabletrace*/, true);
					contract.exchangecontract contractObj = new contract.exchangecontract();
					dtrec = contractObj.Contractregister(oApp, tdStartdate, tdEnddate);
				}
				else if(tcOptiontyp.Equals("Contract Cancellation"))
				{
					Contracttype = "Cancelled Contracts Rangewise From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
					new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractRegister", Contracttype, 1732, "Window", "", "", 0 /*Enabletrace*/, true);
					contract.exchangecontract contractObj = new contract.exchangecontract();
					dtrec = contractObj.Contractcancellation(oApp, tdStartdate, tdEnddate);
				}

                // A failure recorded in oApp.gcErrormessage is turned into an exception here. The
                // finally block still releases oApp.
                tcErrormessage = oApp.gcErrormessage;

				if (ErrorHelper.HasError (tcErrormessage)) { throw new Exception (tcErrormessage); }

				return dtrec;
			}
			finally
			{
				DBConnection.Kill(oApp);
			}
		}

        public DataTable getbrokdatecompare(Int32 tnEntireexchange, string tcExchangecode, Int32 tnEntirebooktype, string tcBooktypecode, Int32 tnStartsettlement, Int32 tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, Int32 tnIgnorefirmnumber, Int32 tnAngleselection, Int32 tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, Int32 tnDeductSubbrokerage, Int32 tnPreviousyear, string tcFirmFilter)
        {
            DataTable dtrec = new DataTable();

            try
            {
                string tcOption = "Start Date " + tdStartdate.ToString("dd/MM/yyyy") + "   End Date " + tdEnddate.ToString("dd/MM/yyyy")
               + "   Prev Start Date " + tdPrevstartdate.ToString("dd/MM/yyyy") + "   Prev End Date " + tdPrevenddate.ToString("dd/MM/yyyy");

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Rangewise Brok Date Compare",tcOption, 1931, "Window", "", "", 0 /*Enabletrace*/, true);

                brokerage.brokqry objbroker = new brokerage.brokqry();

                // The empty string after tnDatasessionid fills a routine parameter this method
                // does not expose. New AldeRia and Ldmasters library objects are created on each
                // call.
                dtrec = objbroker.getbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, "", tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage, tnPreviousyear, oApp, tcFirmFilter, new AldeRia.ldclasslibrary(),new Ldmasters.ldclasslibrary());

                tcErrormessage = oApp.gcErrormessage;

                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }


                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

		#endregion


        public DataTable Nbfcctrl(Int32 tnClearbalance, Int32 tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate,Int32 tnTransfermodeclearance)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string Contracttype = "financedate" + tdFinancedate.ToString("dd/MM/yyyy") + "marketdate" + tdMarketdate.ToString("dd/MM/yyyy") + "POAdate" + tdPoadate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 1780, "Window", "", "", 0 /*Enabletrace*/, true);


                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                  // The current clock time, time of day included, fills the slot after
                  // tcFirmFilter, so callers cannot choose it.
                  dtrec =ctrl.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, DateTime.Now, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, oApp, tnTransfermodeclearance,"");
                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }


        public DataTable Sebimtfctrl(int tnClearbalance,DateTime tdVardate, DateTime dtTodaydate, DateTime tdFinancedate, DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks,double tnManualvalfactor,double tnRiskpercentage,int tnTransfermodeclearance,double tnRetainionper,Int32 tnRetentiononvar,int tnFundedstockatcost,int tnIncludePoastock, int tnIgnoreELM,int tnAngleSelection,int tnPledgeenabled)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string Contracttype = "financedate" + tdFinancedate.ToString("dd/MM/yyyy") + "VarDate" + tdVardate.ToString("dd/MM/yyyy") + "marketdate " + tdMarketdate.ToString("dd/MM/yyyy");
                // Code 2656 and the same title are shared by all the SEBIMTF methods here, so
                // their history entries differ only in the option text.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                dtrec = ctrl.Sebimtfctrl(tnClearbalance,tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, oApp, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor, tnRiskpercentage, tnTransfermodeclearance,tnRetainionper,tnRetentiononvar,tnFundedstockatcost,tnIncludePoastock,tnIgnoreELM,tnAngleSelection,tnPledgeenabled);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public DataTable SEBIMTF_Malphodo(DateTime tdTransactionDate,DateTime tdMarketdate, string tcFileName)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string Contracttype = "Transactiondate" + tdTransactionDate.ToString("dd/MM/yyyy")+"marketdate "+tdMarketdate.ToString("dd/MM/yyyy");

                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);

                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                dtrec = ctrl.Malphodo(tdTransactionDate, oApp,tdMarketdate, tcFileName);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
            // Reached only when no error was raised. The table is returned after the connection
            // has been passed to Kill.
            return dtrec;
        }

        public DataTable SEBIMTF_MalphodoExport(string tcFileName,string tcFilePath)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string Contracttype = "Malpho Details" ;

                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);

                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                dtrec = ctrl.Malphodoexport(oApp, tcFileName, tcFilePath);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
            return dtrec;
        }
        
        public DataTable getJvdetaforreversalfin(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, 
            string tcExchcode,string tcNarrationline1,string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile)
        {
            DataTable dtrec = new DataTable();
            try
            {
                // Unlike the other methods, this one writes no option history. A fresh Ldmasters
                // library object is passed to the routine.
                Ldmasters.ldclasslibrary mOapp = new Ldmasters.ldclasslibrary();

                sebimtf.Sebimtfdetails sebimtfobj = new sebimtf.Sebimtfdetails();
                // tcOutputfile holds whatever the routine assigns. On an error it never reaches
                // the caller, because the method throws.
                dtrec = sebimtfobj.jvforreversalfinance(oApp, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, out tcOutputfile,"",mOapp);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public DataTable Sebimtfctrlbreakup(int tnClearbalance, DateTime tdVardate, DateTime dtTodaydate, DateTime tdFinancedate, DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, int tnFundedstockatcost, int tnIncludePoastock, int tnIgnoreELM, int tnPledgeenabled)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string Contracttype = "SEBIMTF Control Breakup";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                dtrec = ctrl.Sebimtfctrlbreakup(tnClearbalance, tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, oApp, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor,tnFundedstockatcost,tnIncludePoastock,tnIgnoreELM,tnPledgeenabled);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public string SaveSebiMTFshortfall(List<ModNBFCControlSheetSC> mList,DateTime tdTrandate)
        {
            OracleTransaction ltran = null;
            // This is today's date at midnight, produced by formatting and reparsing with en-GB
            // month abbreviations. Both inserts stamp rows with this date rather than tdTrandate,
            // which is only logged.
            DateTime dtSysdate = DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new System.Globalization.CultureInfo("en-GB"));
            // The transaction and command are created before the try, so ltran is set whenever the
            // catch runs. Both inserts commit or roll back together.
            ltran = oApp.gcConn.BeginTransaction();
            OracleCommand cmd = oApp.gcConn.CreateCommand();
            cmd.Transaction = ltran;
            // Name binding is required here. :Pccustomercode appears twice in each insert, and the
            // parameters are added in an order unrelated to the placeholders, so positional
            // binding would not line values up with the statement.
            cmd.BindByName = true;
            cmd.CommandType = CommandType.Text;
            String tcError = string.Empty;

            // lstclientcode, lstdShortage and lstmarker are always added to together, so they stay
            // the same length. Array binding needs every bound array to hold ArrayBindCount
            // elements.
            List<string> lstclientcode = new List<string>();
            List<double> lstdShortage = new List<double>();
            List<string> lstclientcode1 = new List<string>();
            List<double> lstPoaShortage = new List<double>();
            List<int> lstmarker = new List<int>();

            try
            {
                string tcOption = "trandate" + tdTrandate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", tcOption, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
   
                // An empty mList, or one with no positive amounts, runs neither insert, commits an
                // empty transaction and returns NoError.
                foreach (ModNBFCControlSheetSC sc in mList)
                {
                    // A positive reverse collateral takes precedence. That client gets marker 1
                    // with this amount, and its demat shortage is not recorded. Marker 0 is used
                    // only when reverse collateral is zero or below and demat shortage is
                    // positive. Amounts of zero or below are never inserted.
                    if (sc.nReversecollateral > 0)
                    {
                        lstmarker.Add(1);
                        lstclientcode.Add(sc.CCLIENTCODE);
                        lstdShortage.Add(sc.nReversecollateral);
                    }
                    else if (sc.NSHORTDEMATSTK > 0)
                    {
                        lstmarker.Add(0);
                        lstclientcode.Add(sc.CCLIENTCODE);
                        lstdShortage.Add(sc.NSHORTDEMATSTK);
                    }
                    // POA shortage is checked on its own, so one client can appear in both lists
                    // and get a row in both tables.
                    if (sc.NSHORTPOASTOCK > 0)
                    {
                        lstclientcode1.Add(sc.CCLIENTCODE);
                        lstPoaShortage.Add(sc.NSHORTPOASTOCK);
                    }
                }

                string tcSQLStatement = string.Empty;
                OracleParameter Pccustomercode = new OracleParameter("Pccustomercode", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter Pnshortage = new OracleParameter("Pnshortage", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter PnMarker = new OracleParameter("PnMarker", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter Pcfirmnumber = new OracleParameter("Pcfirmnumber", OracleDbType.Varchar2, ParameterDirection.Input);

                if (lstclientcode.Count > 0)
                {
                    // Column order matters and matches the SELECT list position by position.
                    // ctrandate receives :Pcfirmnumber, ncompanycode the literal 'L' and dtrandate
                    // today's date.
                    tcSQLStatement += "INSERT INTO ldmtf (ctrandate,ncompanycode,dtrandate,nmarker,cclientcode,noutstanding,dlastupdate,cadduser,cupduser) ";
                    tcSQLStatement += "SELECT :Pcfirmnumber, 'L' ";
                    // The date goes in as a text literal, so Oracle converts it using the
                    // session's date format settings.
                    tcSQLStatement += ", '" + dtSysdate.ToString("dd/MMM/yyyy") + "'";
                    tcSQLStatement += ", :PnMarker";
                    tcSQLStatement += ", :Pccustomercode, :Pnshortage , Sysdate, USER, USER ";
                    tcSQLStatement += "FROM DUAL ";
                    // This NOT EXISTS check means the insert adds no second row for a client
                    // already recorded that day under company 'L'. On a rerun the same day, those
                    // clients are skipped and their stored shortage is left unchanged.
                    tcSQLStatement += " Where not exists (select * from ldmtf where ncompanycode='L' ";
                    tcSQLStatement += "and cclientcode=:Pccustomercode and dtrandate='" + dtSysdate.ToString("dd/MMM/yyyy") + "') ";
                    cmd.CommandText = tcSQLStatement;

                    // Array binding runs the insert once per client in a single round trip. For
                    // example, three qualifying clients give ArrayBindCount 3 and three
                    // executions, each taking element i of every parameter array.
                    cmd.ArrayBindCount = Convert.ToInt32(lstclientcode.Count);
                    Pccustomercode.Value = lstclientcode.ToArray();
                    Pnshortage.Value = lstdShortage.ToArray();
                    PnMarker.Value = lstmarker.ToArray();
                    // Even a constant must be bound as an array of ArrayBindCount elements, so the
                    // firm number is repeated, e.g. three copies for three clients.
                    Pcfirmnumber.Value = Enumerable.Repeat(Convert.ToString(oApp.gcFirmnumber), lstclientcode.Count).ToArray();
                    OracleParameter ncIdentitysp = cmd.Parameters.Add(Pccustomercode);
                    cmd.Parameters.Add(Pnshortage);
                    OracleParameter ladwufmark = cmd.Parameters.Add(PnMarker);
                    cmd.Parameters.Add(Pcfirmnumber);

                    cmd.ExecuteNonQuery();               
                }

                // Clearing is needed before the second insert, which has no :PnMarker placeholder.
                // Leaving that parameter bound would not match the statement's placeholders.
                cmd.Parameters.Clear();

                if (lstclientcode1.Count > 0)
                {
                    tcSQLStatement = string.Empty;
                    
                    tcSQLStatement += "INSERT INTO lddpoatrand (ctrandate,dtrandate,cclientcode,cdypoaiden,nqty,dlastupdate,cadduser,cupduser,ncompanycode) ";
                    tcSQLStatement += "SELECT :Pcfirmnumber ";
                    tcSQLStatement += ", '" + dtSysdate.ToString("dd/MMM/yyyy") + "'";
                    tcSQLStatement += ", :Pccustomercode";
                    // cdypoaiden is built in SQL from the bound client code. A code AB12345678
                    // gives 'DDPCLI_AB12345678_ALLSEC_CLIAC'.
                    tcSQLStatement += " , 'DDPCLI_'||:Pccustomercode||'_ALLSEC_CLIAC',:Pnshortage, Sysdate, USER, USER, 'L' ";
                    tcSQLStatement += "FROM DUAL ";
                    tcSQLStatement += " Where not exists (select * from lddpoatrand where ncompanycode='L' ";
                    tcSQLStatement += "and cclientcode=:Pccustomercode and dtrandate='" + dtSysdate.ToString("dd/MMM/yyyy") + "') ";
                    cmd.CommandText = tcSQLStatement;

                    cmd.ArrayBindCount = Convert.ToInt32(lstclientcode1.Count);
                    Pccustomercode.Value = lstclientcode1.ToArray();
                    Pnshortage.Value = lstPoaShortage.ToArray();
                    Pcfirmnumber.Value = Enumerable.Repeat(Convert.ToString(oApp.gcFirmnumber), lstclientcode1.Count).ToArray();
                    OracleParameter ncIdentitysp1 = cmd.Parameters.Add(Pccustomercode);
                    cmd.Parameters.Add(Pnshortage);
                    cmd.Parameters.Add(Pcfirmnumber);

                    int result= cmd.ExecuteNonQuery();               
                }

                ltran.Commit();//COMMIT
                cmd.Dispose();
                cmd = null;
                ltran = null;
                tcError = ErrorHelper.NoError;
            }
            catch (Exception ex)
            {
                // Any failure undoes both inserts. The exception is rethrown as a new Exception
                // carrying only the message. Messages starting with ErrorHelper.ORACONSTRAINT are
                // replaced by ErrorHelper's fixed unique-constraint text.
                ltran.Rollback();
                tcError = "Error:" + ex.Message;
                if (ex.Message.StartsWith(ErrorHelper.ORACONSTRAINT))
                {
                    throw new Exception(ErrorHelper.ORAUNIQUECONSTRAINTERRORMSG);
                }
                else
                { throw new Exception(ex.Message); }
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
            // Reached only after a successful commit, so the value returned is always
            // ErrorHelper.NoError. Failures surface as exceptions.
            return tcError;
        }

        public DataTable Dematreversal(int tnAngleselection, int tnDatasessionid,string tcMainstring, string tcSubstring, string tcInternalfilter, string tcDematsettlementfilter, string tcInternalcode, DateTime tdSettleTrDate, DateTime tdDematTrDate, DateTime tdPurcTrDate)
        {
            DataTable dtrec = new DataTable();
            try
            {
                string tcOption = "Settlement Transaction Date" + tdSettleTrDate.ToString("dd/MM/yyyy") + "  Demat Transaction Date" + tdDematTrDate.ToString("dd/MM/yyyy") + "  Purchase Transaction Date" + tdPurcTrDate.ToString("dd/MM/yyyy");
                // The first argument is empty and code 1272 is shared with SaveDematreversal, so
                // only the option text tells their runs apart.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", tcOption, 1272, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                dtrec = shortage.Dematreversal(tnAngleselection, tnDatasessionid, "", tcMainstring, tcSubstring, tcInternalfilter,tcDematsettlementfilter,oApp, new AldeRia.ldclasslibrary(), tcInternalcode);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public string SaveDematreversal(string tcXmlFilename, DateTime tdTransactiondate, string tcInternalcode,string tcRevExchange,string tcReverseBooktype,string tnRevSettlement)
        {
            String tcError = string.Empty;
            try
            {
                // Some labels are joined without a separator. For example, booktype XX and
                // settlement 12 log "...Reverse Booktype CodeXXReverse Settlement Number12".
                string tcOption = "Transaction Date" + tdTransactiondate.ToString("dd/MM/yyyy") + "  Reverse Exchange Code" + tcRevExchange + " " + "Reverse Booktype Code" + tcReverseBooktype + "" + "Reverse Settlement Number" + tnRevSettlement;
                // This call passes an empty string where the other methods pass "Window".
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", tcOption, 1272, "", "", "", 0 /*Enabletrace*/, true);

                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                // The routine's own return text is passed back unchanged when gcErrormessage shows
                // no error.
                tcError = shortage.SaveDematreversal(oApp, tcXmlFilename, tdTransactiondate, tcInternalcode, new AldeRia.ldclasslibrary(), tcRevExchange, tcReverseBooktype, tnRevSettlement);
                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return tcError;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public DataTable Provisionalauctiondr(Int32 tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, Int32 tnMarkuppercentage, DateTime tdTransactiondate, Int32 tnApplystdrate, Int32 tnInternalshortage)
        {
            DataTable dtrec = new DataTable();
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", "Transaction Date" + tdTransactiondate.ToString("dd/MM/yyyy"), 1148, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                // The leading arguments are fixed here (1, 0 and three empty strings), so callers
                // cannot set them.
                dtrec = shortage.Provisionalauctiondr(1, 0, "", string.Empty, string.Empty, tnDratleastavg, tcInternalsettlementfilter, tcCashsettlementfilter,oApp, new AldeRia.ldclasslibrary(),tnMarkuppercentage,tdTransactiondate, tnApplystdrate, tnInternalshortage);

                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public string SaveProvauctiondr(string tcXmlFilename, string tcReversalbooktype, Int32 tnRevStockexchange, DateTime tdReversalDate,DateTime tdTransactiondate)
        {
            String tcError = string.Empty;
            try
            {
                string tcOption = "Transaction Date" + tdTransactiondate.ToString("dd/MM/yyyy") + "" + "Reversal Date" + tdReversalDate.ToString("dd/MM/yyyy") + "  Reversal Booktype Code" + tcReversalbooktype;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", tcOption, 1148, "Window", "", "", 0 /*Enabletrace*/, true);

                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                tcError = shortage.SaveProvauctiondr(oApp, tcXmlFilename, tcReversalbooktype,tnRevStockexchange,tdReversalDate,tdTransactiondate);
                tcErrormessage = oApp.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return tcError;
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
        }

        public string SaveContractCancel(List<ModContractRegSC> _List, string tcReversalbooktype, Int32 tnRevStockexchange, DateTime tdReversalDate)
        {
           
            OracleTransaction ltran = null;
            ltran = oApp.gcConn.BeginTransaction();
            OracleCommand cmd = oApp.gcConn.CreateCommand();
            cmd.Transaction = ltran;
            // Name binding matters here: :NCOMPANYCODE comes first in the WHERE clause, but its
            // parameter is added last.
            cmd.BindByName = true;
            cmd.CommandType = CommandType.Text;
            String tcError = string.Empty;

            try
            {
                
                string tcOption = "Contract Cancellation - Reversal Date"+ tdReversalDate.ToString("dd/MM/yyyy") + "  Reversal Booktype Code" + tcReversalbooktype;

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Register", tcOption, 1732, "Window", "", "", 0 /*Enabletrace*/, true);

                string tcsql = string.Empty;
                // The update is keyed on eight columns. An item that matches no row changes
                // nothing and raises no error, and the commit still happens.
                tcsql += "update DELTRANS Set NCONTRACTACKNOWLEDGE=:NCONTRACTACKNOWLEDGE,";
                tcsql += " NCANCELLED=:NCANCELLED,";
                tcsql += " DACKNOWLEDGEMENTDATE=:DACKNOWLEDGEMENTDATE,";
                tcsql += " CREASONFORREJECTION=:CREASONFORREJECTION,";
                tcsql += " CDIPDISNUMBER=:CDIPDISNUMBER,";
                tcsql += " DDIPDISDATE=:DDIPDISDATE,";
                // The update time comes from the database clock, not the application server.
                tcsql += " DUPDTIME=SYSDATE ";
                tcsql += " WHERE NCOMPANYCODE=:NCOMPANYCODE ";
                tcsql += " AND CEXCHCODE=:CEXCHCODE";
                tcsql += " and CBOOKTYPECODE=:CBOOKTYPECODE";
                tcsql += " and nvallan=:NVALLAN";
                tcsql += " and cclientcode=:CCLIENTCODE";
                tcsql += " and ninstitutionalmarker=:NINSTITUTIONALMARKER";
                tcsql += " and cscripcode=:CSCRIPCODE";
                tcsql += " and ncontract=:NCONTRACT";

                cmd.CommandText = tcsql;

                // Every parameter array below must hold this many elements, one per list item in
                // list order. Item i's values together form row i of the update.
                cmd.ArrayBindCount = Convert.ToInt32(_List.Select(c =>c.CCLIENTCODE).Count());

                OracleParameter contractacknowledge = new OracleParameter("NCONTRACTACKNOWLEDGE",OracleDbType.NChar,1,ParameterDirection.Input);
                cmd.Parameters.Add(contractacknowledge);      
                contractacknowledge.Value = _List.Select(c => c.NCONTRACTACKNOWLEDGE).ToArray();

                OracleParameter Cncancelled = new OracleParameter("NCANCELLED", OracleDbType.Int32, 1, ParameterDirection.Input);
                cmd.Parameters.Add(Cncancelled);
                Cncancelled.Value = _List.Select(c => c.NCANCELLED).ToArray();

                OracleParameter DACKNOWLEDGEMENTDATE = new OracleParameter("DACKNOWLEDGEMENTDATE", OracleDbType.Date, ParameterDirection.Input);
                cmd.Parameters.Add(DACKNOWLEDGEMENTDATE);
                DACKNOWLEDGEMENTDATE.Value = _List.Select(c => c.DACKNOWLEDGEMENTDATE).ToArray();

                OracleParameter CREASONFORREJECTION = new OracleParameter("CREASONFORREJECTION", OracleDbType.Char, 200, ParameterDirection.Input);
                cmd.Parameters.Add(CREASONFORREJECTION);
                CREASONFORREJECTION.Value = _List.Select(c => c.CREASONFORREJECTION).ToArray();

                OracleParameter CDIPDISNUMBER = new OracleParameter("CDIPDISNUMBER", OracleDbType.Char, 10, ParameterDirection.Input);
                    cmd.Parameters.Add(CDIPDISNUMBER);
                CDIPDISNUMBER.Value = _List.Select(c =>c.CDIPDISNUMBER).ToArray();

                OracleParameter DDIPDISDATE = new OracleParameter("DDIPDISDATE", OracleDbType.Date, ParameterDirection.Input);
                    cmd.Parameters.Add(DDIPDISDATE);
                DDIPDISDATE.Value = _List.Select(c =>c.DDIPDISDATE).ToArray();

                    OracleParameter excode = new OracleParameter("CEXCHCODE", OracleDbType.Char, 4, ParameterDirection.Input);
                        cmd.Parameters.Add(excode);
                excode.Value = _List.Select(c =>c.CEXCHCODE).ToArray();

                    OracleParameter booktypecode = new OracleParameter("CBOOKTYPECODE", OracleDbType.Char, 2, ParameterDirection.Input);
                        cmd.Parameters.Add(booktypecode);
                booktypecode.Value = _List.Select(c => c.CBOOKTYPECODE).ToArray();

                    OracleParameter nvallan = new OracleParameter("NVALLAN", OracleDbType.Int32, 7, ParameterDirection.Input);
                        cmd.Parameters.Add(nvallan);
                nvallan.Value = _List.Select(c =>c.NVALLAN).ToArray();

                    OracleParameter ccliencode = new OracleParameter("CCLIENTCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    cmd.Parameters.Add(ccliencode);
                ccliencode.Value = _List.Select(c =>c.CCLIENTCODE).ToArray();

            OracleParameter ninstitutionalmarker = new OracleParameter("NINSTITUTIONALMARKER", OracleDbType.Int32, 1, ParameterDirection.Input);
            cmd.Parameters.Add(ninstitutionalmarker);
            ninstitutionalmarker.Value = _List.Select(c => c.NINSTITUTIONALMARKER).ToArray();

            OracleParameter cscripcode = new OracleParameter("CSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
            cmd.Parameters.Add(cscripcode);
            cscripcode.Value = _List.Select(c =>c.CSCRIPCODE).ToArray();

            OracleParameter ncontract = new OracleParameter("NCONTRACT", OracleDbType.Int32, 10, ParameterDirection.Input);
            cmd.Parameters.Add(ncontract);
            ncontract.Value = _List.Select(c =>c.NCONTRACT).ToArray();

            OracleParameter companycode = new OracleParameter("NCOMPANYCODE", OracleDbType.Varchar2, ParameterDirection.Input);
            cmd.Parameters.Add(companycode);
            // The company code comes from CurrUserObj.FirmNumber. It is repeated once per item
            // because array binding needs a full array even for a constant.
            companycode.Value = _List.Select(c => Convert.ToString(CurrUserObj.FirmNumber)).ToArray();
 
            // One round trip runs the update once per list item. lresult is the total number of
            // rows changed across all items.
            int lresult = cmd.ExecuteNonQuery();

                ltran.Commit();//COMMIT
                cmd.Dispose();
                cmd = null;
                ltran = null;
                tcError = ErrorHelper.NoError;
            }
            catch (Exception ex)
            {
                // Rolls back every row of the update together.
                ltran.Rollback();
                tcError = "Error:" + ex.Message;
                if (ex.Message.StartsWith(ErrorHelper.ORACONSTRAINT))
                {
                    throw new Exception(ErrorHelper.ORAUNIQUECONSTRAINTERRORMSG);
                }
                else
                { throw new Exception(ex.Message); }
            }
            finally
            {
                DBConnection.Kill(oApp);
            }
            return tcError;
        }
    }
}
