/*
 * Exposes report and save operations for contract registers, the SEBIMTF and NBFC control sheets,
 * reversal journal entries and provisional auction debits. Each operation forwards its arguments,
 * with the shared VaCLass object, to a routine in an external library and returns what that
 * routine produces. The methods read VaCLass.gcErrormessage after the library call, and VaCLass is
 * handed to DBConnection.Kill on both the return path and the throw path. SaveSebiMTFshortfall
 * writes its own rows instead, using two array-bound INSERT statements on VaCLass.gcConn that are
 * committed together.
 */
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
	/// with VaCLass. It then turns an error in VaCLass.gcErrormessage into an exception and ends by
	/// passing VaCLass to DBConnection.Kill. Only the constructor calls Initconnection, so use a new
	/// instance per operation.
	/// </summary>
	public partial class dalContractRegister
	{
		/// <summary>
		/// Holds the copy of VaCLass.gcErrormessage taken after the most recent library call. Every
		/// method overwrites it, and it is only used for the error check that follows.
		/// </summary>
		string tcErrormessage;


		#region AldeRia Related code

		/// <summary>
		/// Chooses the library routine from the exact, case-sensitive text of tcOptiontyp:
		/// "Contract Register" runs the register and "Contract Cancellation" runs the cancellation
		/// list. Any other text calls no routine and returns the empty table created first, unless
		/// VaCLass already holds an error.
		/// </summary>
		public DataTable Contractregister(DateTime tdStartdate,DateTime tdEnddate, string tcOptiontyp)
		{
			DataTable dtrec = new DataTable();
			try
			{
                String Contracttype = "";
                if (tcOptiontyp.Equals("Contract Register"))
				{ 
					// The date range goes only into the history text; the library call receives
					// the full DateTime values, time part included. In a custom format string, "/"
					// is replaced by the current culture's date separator.
					Contracttype = "From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
					new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractRegister", Contracttype, 1708, "Window", "", "", 0 /*Enabletrace*/, true);
					contract.exchangecontract contractObj = new contract.exchangecontract();
					dtrec = contractObj.Contractregister(VaCLass, tdStartdate, tdEnddate);
				}
				else if(tcOptiontyp.Equals("Contract Cancellation"))
				{
					Contracttype = "Cancelled Contracts Rangewise From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
					new dalLDClassLibrary(CurrUserObj).OptionHistory("ContractRegister", Contracttype, 1732, "Window", "", "", 0 /*Enabletrace*/, true);
					contract.exchangecontract contractObj = new contract.exchangecontract();
					dtrec = contractObj.Contractcancellation(VaCLass, tdStartdate, tdEnddate);
				}

                // A failure recorded in VaCLass.gcErrormessage is turned into an exception here. The
                // finally block still releases VaCLass.
                tcErrormessage = VaCLass.gcErrormessage;

				if (ErrorHelper.HasError (tcErrormessage)) { throw new Exception (tcErrormessage); }

				return dtrec;
			}
			finally
			{
				// Runs whether the method returns or throws, so VaCLass is passed to Kill exactly
				// once per call.
				DBConnection.Kill(VaCLass);
			}
		}


		#endregion




        public DataTable Sebimtfctrl(int tnClearbalance,DateTime tdVardate, DateTime dtTodaydate, DateTime tdFinancedate, DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks,double tnManualvalfactor,double tnRiskpercentage,int tnTransfermodeclearance,double tnRetainionper,Int32 tnRetentiononvar,int tnFundedstockatcost,int tnIncludePoastock, int tnIgnoreELM,int tnAngleSelection,int tnPledgeenabled)
        {
            DataTable dtrec = new DataTable();
            try
            {
                // Joins labels and dates with no separator before each date, giving text of the
                // form financedate<date>VarDate<date>marketdate <date>. The text is only logged.
                string Contracttype = "financedate" + tdFinancedate.ToString("dd/MM/yyyy") + "VarDate" + tdVardate.ToString("dd/MM/yyyy") + "marketdate " + tdMarketdate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                // VaCLass goes in sixth place, between tdMarketdate and tnSebimtfProductcode.
                // Every other argument keeps the order of this method's own signature.
                dtrec = ctrl.Sebimtfctrl(tnClearbalance,tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, VaCLass, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor, tnRiskpercentage, tnTransfermodeclearance,tnRetainionper,tnRetentiononvar,tnFundedstockatcost,tnIncludePoastock,tnIgnoreELM,tnAngleSelection,tnPledgeenabled);

                tcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }


        
        /// <summary>
        /// Hands the inputs to Sebimtfdetails.jvforreversalfinance, which assigns tcOutputfile
        /// through its out argument; unlike the other methods here, it records no option history.
        /// The 0 in fourth place and the empty string in second-to-last place are fixed values. A
        /// separate ldclasslibrary instance, mOapp, goes last.
        /// </summary>
        public DataTable getJvdetaforreversalfin(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, 
            string tcExchcode,string tcNarrationline1,string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile)
        {
            DataTable dtrec = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary mOapp = new Ldcommon.ldclasslibrary();

                sebimtf.Sebimtfdetails sebimtfobj = new sebimtf.Sebimtfdetails();
                dtrec = sebimtfobj.jvforreversalfinance(VaCLass, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, out tcOutputfile,"",mOapp);

                tcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }

        public DataTable Sebimtfctrlbreakup(int tnClearbalance, DateTime tdVardate, DateTime dtTodaydate, DateTime tdFinancedate, DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, int tnFundedstockatcost, int tnIncludePoastock, int tnIgnoreELM, int tnPledgeenabled)
        {
            DataTable dtrec = new DataTable();
            try
            {
                // The history text here is a fixed label with no dates. It is logged under the
                // same option name and number as Sebimtfctrl.
                string Contracttype = "SEBIMTF Control Breakup";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", Contracttype, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Nbfccontrolsheet.Nbfc ctrl = new Nbfccontrolsheet.Nbfc();
                dtrec = ctrl.Sebimtfctrlbreakup(tnClearbalance, tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, VaCLass, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor,tnFundedstockatcost,tnIncludePoastock,tnIgnoreELM,tnPledgeenabled);

                tcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Writes the shortfall rows of mList under today's date, not under tdTrandate, which only
        /// appears in the history text. Both inserts share one transaction that is committed only
        /// after both have run, so either both sets of rows are stored or the catch rolls both
        /// back. Returns ErrorHelper.NoError on success; every failure is thrown, so the error text
        /// built in the catch is never returned.
        /// </summary>
        public string SaveSebiMTFshortfall(List<ModNBFCControlSheetSC> mList,DateTime tdTrandate)
        {
            OracleTransaction ltran = null;
            // Formats the current time as a date and parses it back with the en-GB culture,
            // leaving today's date at midnight. The same text form is then spliced into both
            // statements as a quoted literal, which the database converts to a date.
            DateTime dtSysdate = DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new System.Globalization.CultureInfo("en-GB"));
            ltran = VaCLass.gcConn.BeginTransaction();
            OracleCommand cmd = VaCLass.gcConn.CreateCommand();
            cmd.Transaction = ltran;
            cmd.BindByName = true;
            cmd.CommandType = CommandType.Text;
            String tcError = string.Empty;

            List<string> lstclientcode = new List<string>();
            List<double> lstdShortage = new List<double>();
            List<string> lstclientcode1 = new List<string>();
            List<double> lstPoaShortage = new List<double>();
            List<int> lstmarker = new List<int>();

            try
            {
                string tcOption = "trandate" + tdTrandate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SEBIMTF & NBFC Control Sheet", tcOption, 2656, "Window", "", "", 0 /*Enabletrace*/, true);
   
                // Fills parallel lists: index k of lstclientcode, lstdShortage and lstmarker
                // describes one client, and the same holds for lstclientcode1 and lstPoaShortage.
                // A positive nReversecollateral wins over NSHORTDEMATSTK, and the POA shortage is
                // checked on its own. Example: nReversecollateral 5, NSHORTDEMATSTK 3 and
                // NSHORTPOASTOCK 2 give an ldmtf row with marker 1 and 5, plus an lddpoatrand row
                // with 2; the 3 is not written.
                foreach (ModNBFCControlSheetSC sc in mList)
                {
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
                    if (sc.NSHORTPOASTOCK > 0)
                    {
                        lstclientcode1.Add(sc.CCLIENTCODE);
                        lstPoaShortage.Add(sc.NSHORTPOASTOCK);
                    }
                }

                string tcSQLStatement = string.Empty;
                // Both statements share these parameter objects. With BindByName set, the two uses
                // of :Pccustomercode in one statement both bind to the single Pccustomercode
                // parameter.
                OracleParameter Pccustomercode = new OracleParameter("Pccustomercode", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter Pnshortage = new OracleParameter("Pnshortage", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter PnMarker = new OracleParameter("PnMarker", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter Pcfirmnumber = new OracleParameter("Pcfirmnumber", OracleDbType.Varchar2, ParameterDirection.Input);

                if (lstclientcode.Count > 0)
                {
                    // The INSERT ... SELECT FROM DUAL with NOT EXISTS skips any client that
                    // already has an ldmtf row with company 'L' for today's date. Running the save
                    // twice on the same day therefore adds no second row for that client.
                    tcSQLStatement += "INSERT INTO ldmtf (ctrandate,ncompanycode,dtrandate,nmarker,cclientcode,noutstanding,dlastupdate,cadduser,cupduser) ";
                    tcSQLStatement += "SELECT :Pcfirmnumber, 'L' ";
                    tcSQLStatement += ", '" + dtSysdate.ToString("dd/MMM/yyyy") + "'";
                    tcSQLStatement += ", :PnMarker";
                    tcSQLStatement += ", :Pccustomercode, :Pnshortage , Sysdate, USER, USER ";
                    tcSQLStatement += "FROM DUAL ";
                    tcSQLStatement += " Where not exists (select * from ldmtf where ncompanycode='L' ";
                    tcSQLStatement += "and cclientcode=:Pccustomercode and dtrandate='" + dtSysdate.ToString("dd/MMM/yyyy") + "') ";
                    cmd.CommandText = tcSQLStatement;

                    // With array binding, the statement runs once per array element, and every
                    // bound parameter must carry an array of ArrayBindCount values. That is why
                    // the firm number, the same for every row, is repeated into an array of equal
                    // length.
                    cmd.ArrayBindCount = Convert.ToInt32(lstclientcode.Count);
                    Pccustomercode.Value = lstclientcode.ToArray();
                    Pnshortage.Value = lstdShortage.ToArray();
                    PnMarker.Value = lstmarker.ToArray();
                    Pcfirmnumber.Value = Enumerable.Repeat(Convert.ToString(VaCLass.gcFirmnumber), lstclientcode.Count).ToArray();
                    OracleParameter ncIdentitysp = cmd.Parameters.Add(Pccustomercode);
                    cmd.Parameters.Add(Pnshortage);
                    OracleParameter ladwufmark = cmd.Parameters.Add(PnMarker);
                    cmd.Parameters.Add(Pcfirmnumber);

                    cmd.ExecuteNonQuery();               
                }

                // Clears the collection before the second statement, which has no :PnMarker. The
                // same parameter objects are then re-added carrying the POA arrays.
                cmd.Parameters.Clear();

                if (lstclientcode1.Count > 0)
                {
                    tcSQLStatement = string.Empty;
                    
                    tcSQLStatement += "INSERT INTO lddpoatrand (ctrandate,dtrandate,cclientcode,cdypoaiden,nqty,dlastupdate,cadduser,cupduser,ncompanycode) ";
                    tcSQLStatement += "SELECT :Pcfirmnumber ";
                    tcSQLStatement += ", '" + dtSysdate.ToString("dd/MMM/yyyy") + "'";
                    tcSQLStatement += ", :Pccustomercode";
                    // The identifier column is built in SQL by joining the prefix DDPCLI_, the
                    // bound client code and _ALLSEC_CLIAC. Like the ldmtf insert, it is skipped
                    // for a client that already has a row for today's date.
                    tcSQLStatement += " , 'DDPCLI_'||:Pccustomercode||'_ALLSEC_CLIAC',:Pnshortage, Sysdate, USER, USER, 'L' ";
                    tcSQLStatement += "FROM DUAL ";
                    tcSQLStatement += " Where not exists (select * from lddpoatrand where ncompanycode='L' ";
                    tcSQLStatement += "and cclientcode=:Pccustomercode and dtrandate='" + dtSysdate.ToString("dd/MMM/yyyy") + "') ";
                    cmd.CommandText = tcSQLStatement;

                    cmd.ArrayBindCount = Convert.ToInt32(lstclientcode1.Count);
                    Pccustomercode.Value = lstclientcode1.ToArray();
                    Pnshortage.Value = lstPoaShortage.ToArray();
                    Pcfirmnumber.Value = Enumerable.Repeat(Convert.ToString(VaCLass.gcFirmnumber), lstclientcode1.Count).ToArray();
                    OracleParameter ncIdentitysp1 = cmd.Parameters.Add(Pccustomercode);
                    cmd.Parameters.Add(Pnshortage);
                    cmd.Parameters.Add(Pcfirmnumber);

                    int result= cmd.ExecuteNonQuery();               
                }

                // The commit comes only after both inserts have run, so a failure in the second
                // insert leaves no ldmtf rows behind either.
                ltran.Commit();//COMMIT
                cmd.Dispose();
                cmd = null;
                ltran = null;
                tcError = ErrorHelper.NoError;
            }
            catch (Exception ex)
            {
                // Rolls back both inserts, then rethrows. A message starting with
                // ErrorHelper.ORACONSTRAINT is replaced by
                // ErrorHelper.ORAUNIQUECONSTRAINTERRORMSG; any other error keeps only its message
                // text, so the original exception type and stack trace are not passed on.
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
                DBConnection.Kill(VaCLass);
            }
            return tcError;
        }



        public DataTable Provisionalauctiondr(Int32 tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, Int32 tnMarkuppercentage, DateTime tdTransactiondate, Int32 tnApplystdrate, Int32 tnInternalshortage)
        {
            DataTable dtrec = new DataTable();
            try
            {
                // Unlike the other methods, this passes an empty first argument to OptionHistory,
                // and only the transaction date is logged.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", "Transaction Date" + tdTransactiondate.ToString("dd/MM/yyyy"), 1148, "Window", "", "", 0 /*Enabletrace*/, true);
                
                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                // The fixed values 1 and 0 and three empty strings fill the routine's first five
                // parameters, and a new ldclasslibrary instance is passed alongside VaCLass.
                dtrec = shortage.Provisionalauctiondr(1, 0, "", string.Empty, string.Empty, tnDratleastavg, tcInternalsettlementfilter, tcCashsettlementfilter,VaCLass, new Ldcommon.ldclasslibrary(),tnMarkuppercentage,tdTransactiondate, tnApplystdrate, tnInternalshortage);

                tcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return dtrec;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Returns the string produced by Shortdelivery.SaveProvauctiondr, but throws when
        /// VaCLass.gcErrormessage holds an error. A caller therefore sees the returned text only on
        /// success.
        /// </summary>
        public string SaveProvauctiondr(string tcXmlFilename, string tcReversalbooktype, Int32 tnRevStockexchange, DateTime tdReversalDate,DateTime tdTransactiondate)
        {
            String tcError = string.Empty;
            try
            {
                // The empty string added after the transaction date contributes nothing, so the
                // date runs straight into "Reversal Date" with no separator.
                string tcOption = "Transaction Date" + tdTransactiondate.ToString("dd/MM/yyyy") + "" + "Reversal Date" + tdReversalDate.ToString("dd/MM/yyyy") + "  Reversal Booktype Code" + tcReversalbooktype;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", tcOption, 1148, "Window", "", "", 0 /*Enabletrace*/, true);

                Shortage.Shortdelivery shortage = new Shortage.Shortdelivery();
                tcError = shortage.SaveProvauctiondr(VaCLass, tcXmlFilename, tcReversalbooktype,tnRevStockexchange,tdReversalDate,tdTransactiondate);
                tcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormessage)) { throw new Exception(tcErrormessage); }
                return tcError;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }

    }
}
