/*
 * Builds one summary report as a DataTable, choosing the report builder from the option string
 * passed in and handing it the instance's shared ldLibrary connection object. Each branch writes
 * an option-history entry through dalLDClassLibrary. Each branch calls its builder, then disposes
 * the builder. It reads ldLibrary.gcErrormessage into errorMessage and throws if that holds an
 * error. Builders report failure through that field, not by throwing. The bank reconciliation
 * branch can switch CurrUserObj to an earlier financial year and reconnect. The finally block
 * always puts the year back and kills the connection, so each call leaves ldLibrary closed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Model;
using Ldcommon;
namespace DAL
{
	public partial class dalBankRecoSummary:DalDispose
	{ 
			#region Functions 
		/// <summary>
		/// Dispatches on tcOptiontyp and returns the builder's table. Each branch uses only some of
		/// the parameters. tdBentopoolenddate also serves as the transaction or "to" date in the
		/// fees, daily analysis and turnover branches. If no branch matches, no builder runs and
		/// the result is null unless errorMessage already holds an error.
		/// </summary>
		public DataTable BankrecoSummary(DateTime tdRecouptodate,int tnRecomade,string tcOptiontyp,
            int tnAngleselection,int tnIncludemarginaccount,int tnReconciledbalanceonly,
            int tnIncludebenmarginaccount ,DateTime tdMarketdate , int tnInExAsVal,
			string tcOperation ,string tcReportingexchangecode, int tnExcludecustodian ,
            string tcReportingexchangesegment, int tnIncludebentopoolstk,
			DateTime tdBentopoolstartdate , DateTime tdBentopoolenddate  , 
            int tnIncludecashcollateral , int tnIncludeInstclient, int tnExcludebill,
			int tnExcludePro , string tcOtherchargecode,string tcClearingcode, 
			string tcTurnovercode, string tcExchangefilter , int tnDaytodaypledge, string tcCommodityfirmnumber,
			string PreFinancialYear,
            int tnMg13varfile, int tnOnlyUccRegistered, int tnGrossDebtorsCreditors, int tnIncludeccpledgestocks, int tnUsevaluedate, int tnIncludefdbg  )
		{   
			// Stays null unless a branch assigns it, and that null is what an unmatched option
			// returns.
			DataTable lodttemp = null; 
			// Captured before any branch can change the user's year, so the finally block can
			// restore this value on every exit, including exceptions.
			string lcFinancialYear = CurrUserObj.FinancialYear;
			// There is no catch, so exceptions from builders or from the error checks go to the
			// caller after the finally block has restored the year and killed the connection.
			try
			{
                 // string.Equals here is ordinal and case-sensitive, so the option must match
                 // exactly. A null tcOptiontyp throws here, inside the try, so the finally block
                 // still runs.
                 if (tcOptiontyp.Equals("SlbmSummary"))
                {
                    string lcLogtext = "Date~";
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    // In this branch the history entry is written before the report is built, so
                    // it is recorded even when the build later fails.
                    obj.OptionHistory("SummaryReport", lcLogtext, 3096, "", "", "", 0, true, 1);
                    
                    Todeliverequalbenstock.todeleqben ldtodeeq = new Todeliverequalbenstock.todeleqben();
                    // Only the date part of tdRecouptodate is passed, so any time of day on the
                    // input is dropped.
                    lodttemp = ldtodeeq.SlbmLetter(1, ldLibrary, tcOperation, tdRecouptodate.Date);
                    ldtodeeq.Dispose();
                    ldtodeeq = null;
                    // The builder signals failure by leaving text in ldLibrary.gcErrormessage.
                    // Copying it into errorMessage and testing it turns that into an exception the
                    // caller sees.
                    errorMessage = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errorMessage))
                        throw new Exception(errorMessage);
                }
                else if (tcOptiontyp.Equals("FeesTurnChg"))
                {
                    // Log text is made of key~value pairs joined by "!". Here it is "FeeDate~"
                    // plus the fee date, then "!TranDate~" plus tdBentopoolenddate, both formatted
                    // with LdCom.csDatePattern.
                    string lcLogtext = "FeeDate~" + tdRecouptodate.ToString(LdCom.csDatePattern) + "!TranDate~" + tdBentopoolenddate.ToString(LdCom.csDatePattern);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory("SummaryReport", lcLogtext, 2753, "", "", "", 0, true, 1);
                    
                    Inspection.Inspectionofbooksofaccounts ldinspec = new Inspection.Inspectionofbooksofaccounts();
                    // Both dates are truncated to midnight with .Date before the call. The
                    // exchange, charge, clearing, turnover and filter codes are passed through
                    // unchanged.
                    lodttemp = ldinspec.Feesplusturnpluscharge(tdRecouptodate.Date, tdBentopoolenddate.Date, ldLibrary, tnIncludebenmarginaccount,
                                                               tcReportingexchangecode, tnAngleselection, tcOtherchargecode, tcClearingcode, tcTurnovercode, tcExchangefilter);
                    ldinspec.Dispose();
                    ldinspec = null;
                    errorMessage = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errorMessage))
                        throw new Exception(errorMessage);
                }

                else if (tcOptiontyp.Equals(Reports.BankRecosummary))
				{
                    // The year switches only when PreFinancialYear is non-blank and differs from
                    // the current one. A blank value, or the same year, keeps the existing
                    // connection.
                    if (!string.IsNullOrWhiteSpace(PreFinancialYear) &&  PreFinancialYear != CurrUserObj.FinancialYear)
                    {
                        // For example, if the user is in year A and PreFinancialYear is B,
                        // CurrUserObj is set to B and Initconnection rebuilds ldLibrary's
                        // connection for B. The reconciliation then reads year B data.
                        CurrUserObj.FinancialYear = PreFinancialYear; 
                        string gcErrCode = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");
                    }
                    string lcLogtext = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory(LdCom.BankReco, lcLogtext, 1675, "", "", "", 0, true, 1);
                    Bankreco.bkreco ldbkreco = new Bankreco.bkreco();
                    // Unlike most branches, the full DateTime is passed here, not .Date, together
                    // with the value-date switch tnUsevaluedate.
                    lodttemp=ldbkreco.Bankrecosum(tdRecouptodate,tnRecomade, ldLibrary, tnUsevaluedate);
                    ldbkreco.Dispose();
                    ldbkreco = null; 
                    // Restores the financial year on both the connection object and the user
                    // object before the error check, so a failed run does not leave the session
                    // pointed at the prior year. If the reconciliation call throws instead of
                    // setting an error message, the finally block restores it.
                    ldLibrary.gcFinancialyear = lcFinancialYear;
                    CurrUserObj.FinancialYear = lcFinancialYear;
                    errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
				}
				
                else if (tcOptiontyp.Equals(Reports.BankBalanceSummary))
				{
                    string lcLogtext = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory("SummaryReport", lcLogtext, 2870, "", "", "", 0, true, 1);
                    Inspection.Inspectionofbooksofaccounts ldinspec = new Inspection.Inspectionofbooksofaccounts();
					lodttemp =ldinspec.bankbalancesummary(ldLibrary,tdRecouptodate);
                    ldinspec.Dispose();
                    ldinspec = null;
                    errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
				}
                else if (tcOptiontyp.Equals(Reports.SebienEnhancedsummary)
					||tcOptiontyp.Equals(Reports.Jalletro)
					|| tcOptiontyp.Equals(Reports.Sebienwithsummary))
				{  
					// Filled in by whichever of the three sub-branches runs. The outer condition
					// admits only those three options, so one of them always sets the log text and
					// option id.
					string lcReportingfileextn = string.Empty;
					int lnOptionid=0;
                    // One builder instance is shared by the three sub-branches. Each sub-branch
                    // disposes it after its own call.
                    jalletro.Sebienreport lsebienRepor = new jalletro.Sebienreport();
                    if (tcOptiontyp.Equals(Reports.SebienEnhancedsummary))
                    {
                        // The enhanced summary takes the most switches of the three, including
                        // reconciled-balance-only, the variable file flag, gross debtors/creditors
                        // and CC pledge stocks.
                        lodttemp = lsebienRepor.FundsforMarginpurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount, 
                                                                      tnReconciledbalanceonly,tnIncludemarginaccount, tnInExAsVal, tnExcludecustodian,tnMg13varfile, tnGrossDebtorsCreditors, tnIncludeccpledgestocks);
                        lsebienRepor.Dispose();
                        lsebienRepor = null;
                        lcReportingfileextn = "Formarginpurpose~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lnOptionid = 2624;
                    }
                    else if (tcOptiontyp.Equals(Reports.Jalletro))
                    {
                        lodttemp = lsebienRepor.FundsforProppurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount,
                                                                      tnInExAsVal, tnIncludemarginaccount,tnExcludecustodian,tnMg13varfile);
                        lsebienRepor.Dispose();
                        lsebienRepor = null;
                        lcReportingfileextn = "Forproppurpose~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lnOptionid = 2634;
                    }
                    else if (tcOptiontyp.Equals(Reports.Sebienwithsummary))
                    {
                        lodttemp = lsebienRepor.FundsforOwnpurpose(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludebenmarginaccount, tnInExAsVal, 
                                                                   tnExcludecustodian, tnGrossDebtorsCreditors, tnUsevaluedate);
                        lsebienRepor.Dispose();
                        lsebienRepor = null;
                        lcReportingfileextn = "Forownpurpose~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lnOptionid = 2623;
                    }
                    // The error check comes before the history entry here, so for these three
                    // reports a failed build is not logged.
                    errorMessage = ldLibrary.gcErrormessage;
					 if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);

                    obj.OptionHistory("SummaryReport", lcReportingfileextn, lnOptionid, "", "", "", 0, true, 1);
				}
                else if (tcOptiontyp.Equals(Reports.SebienEnhancedLedBal))
                {
                    // Unlike the group above, this branch logs before building, so the entry
                    // exists even if the ledger balance build fails.
                    string lcReportingfileextn = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory("SummaryReport", lcReportingfileextn, 2627, "", "", "", 0, true, 1);
                    
                    jalletro.Sebienreport ldsebienRepor = new jalletro.Sebienreport();
                    lodttemp = ldsebienRepor.JalletroLedgerbalance(tdRecouptodate, tnRecomade, ldLibrary, tnAngleselection, tnIncludemarginaccount,
                                                                       tnReconciledbalanceonly);
                    ldsebienRepor.Dispose();
                    ldsebienRepor = null;
                    errorMessage = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errorMessage))
                        throw new Exception(errorMessage);
                }
                else if (tcOptiontyp.Equals(Reports.DebtorCreditorLedgerbalance))
                {
                    string lcReportingfileextn = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory("SummaryReport", lcReportingfileextn, 2692, "", "", "", 0, true, 1);
                    
                    jalletro.Sebienreport ldsebienRepor = new jalletro.Sebienreport();
                    // Takes no reconciliation flag. tnExcludebill is used only by this branch.
                    lodttemp = ldsebienRepor.DebtorCreditorLedgerbalance(tdRecouptodate, ldLibrary, tnAngleselection, tnIncludemarginaccount, tnExcludebill);
                    ldsebienRepor.Dispose();
                    ldsebienRepor = null;
                    errorMessage = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errorMessage))
                        throw new Exception(errorMessage);
                }
				else if (tcOptiontyp.Equals(Reports.BseClientassets)||tcOptiontyp.Equals(Reports.Subclientassets))
				{
					// These are the defaults for BseClientassets. The Subclientassets case below
					// overrides all three values.
					string lcReportingfileextn="OnDate~"+tdRecouptodate.ToString(LdCom.csDatePattern);
					string lcOptionname = "SummaryReport";
					int lnOptionid = 2632;
                    if (tcOptiontyp.Equals(Reports.Subclientassets))
                    {
                        // For the sub-ledger variant, the log key becomes "SubLedgerReportingon~"
                        // plus the date, under a different option name and id.
                        lcReportingfileextn = "SubLedgerReportingon~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lcOptionname = Reports.Sebienenhanced;
                        lnOptionid = 2970;
                    }
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
					obj.OptionHistory(lcOptionname,lcReportingfileextn,lnOptionid,"","","",0,true,1);
                    jalletro.Sebienreport lsebienRepor = new jalletro.Sebienreport();
                    // Both options call the same builder with the same arguments, so they produce
                    // the same table and differ only in what is logged.
                    lodttemp = lsebienRepor.BseClientAssets(tdRecouptodate, ldLibrary, tnRecomade, tnIncludemarginaccount, tnReconciledbalanceonly,
                                                            tnInExAsVal, tnIncludebenmarginaccount, tnAngleselection, tnExcludecustodian,
                                                            tnExcludePro, tnMg13varfile, tnGrossDebtorsCreditors, tnIncludeccpledgestocks, tnUsevaluedate, tnIncludefdbg);
                    lsebienRepor.Dispose();
                    lsebienRepor = null;
                    errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
			
			}
				else if (tcOptiontyp.Equals(Reports.BseClientfunds))
						{ 
					string lcReportingfileextn="OnDate~"+tdRecouptodate.ToString(LdCom.csDatePattern);
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
					obj.OptionHistory("SummaryReport",lcReportingfileextn,2633,"","","",0,true,1);
					
					jalletro.Sebienreport lsebienRepor = new jalletro.Sebienreport();
					// This branch alone uses the market date, the exchange segment, the pool stock
					// date window, institutional clients, day-to-day pledge and the commodity firm
					// number.
					lodttemp=lsebienRepor.BseClientFunds(tdRecouptodate,ldLibrary,tnIncludemarginaccount,tnReconciledbalanceonly,tnIncludebenmarginaccount,
						tdMarketdate,tcOperation ,tnRecomade ,tnInExAsVal ,tcReportingexchangecode , tcReportingexchangesegment ,
						tnIncludebentopoolstk, tdBentopoolstartdate , tdBentopoolenddate , 
						tnIncludecashcollateral, tnIncludeInstclient, tnDaytodaypledge , tcCommodityfirmnumber );
					lsebienRepor.Dispose();
					lsebienRepor=null;
					errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
				}
				else if (tcOptiontyp.Equals(Reports.KscbClientfunds))
				{ 
                    string lcReportingfileextn = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory("SummaryReport", lcReportingfileextn, 2665, "", "", "", 0, true, 1);
                    
                    jalletro.Sebienreport lsebienRepor = new jalletro.Sebienreport();
                    // Takes tnOnlyUccRegistered, which only this builder receives, along with the
                    // pool stock start and end dates.
                    lodttemp = lsebienRepor.CommodityClientFunds(tdRecouptodate, ldLibrary, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount,
                                                                 tdMarketdate, tcOperation, tnRecomade, tnInExAsVal, tcReportingexchangecode,
                                                                 tnIncludecashcollateral, tnExcludecustodian, tnIncludebentopoolstk, tdBentopoolstartdate,
                                                                 tdBentopoolenddate, tnOnlyUccRegistered);
                    lsebienRepor.Dispose();
                    lsebienRepor = null; 
                    errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
					// The table is also saved as XML under the tcOperation folder, with a file
					// name from bllBase.getFileName(). This happens only after the error check
					// passes, so a failed build writes no file.
					XmlFileWriter.DataTableToXml(lodttemp,tcOperation +@"\"+ bllBase.getFileName() , true);  
				}
				else if (tcOptiontyp.Equals(Reports.Dailynoof_uniqaccounts))
							{ 
					string lcReportingfileextn="OnDate~"+tdRecouptodate.ToString(LdCom.csDatePattern);
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory(Reports.Sebienenhanced, lcReportingfileextn, 2724, "", "", "", 0, true, 1);
                    bitools.Bitools lobitools = new bitools.Bitools();
			
					// The accounts and clients branches both call DailynoofUniqaccounts with the
					// same arguments. They differ only in the option id written to history.
					lodttemp=lobitools.DailynoofUniqaccounts(tdRecouptodate,tdMarketdate,ldLibrary,tnIncludebenmarginaccount,
						tcReportingexchangecode,tnAngleselection);
                    // The message is read before Dispose, but the check against it comes after
                    // disposal, so the builder is released before any exception is thrown.
                    errorMessage = ldLibrary.gcErrormessage;
					lobitools.Dispose();
					lobitools = null;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
                    // The table name records the split selection. For example, tnAngleselection of
                    // 2 gives "SummarySplit~2". The null guard skips this when the builder
                    // returned no table.
                    if (lodttemp != null)
                        lodttemp.TableName = "SummarySplit~" + System.Convert.ToString(tnAngleselection);

				}
				else if (tcOptiontyp.Equals(Reports.Dailynoof_uniqclients))
							{ 
					string lcReportingfileextn="OnDate~"+tdRecouptodate.ToString(LdCom.csDatePattern);
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory(Reports.Sebienenhanced, lcReportingfileextn, 2722, "", "", "", 0, true, 1);
                    bitools.Bitools lobitools = new bitools.Bitools();
					
					// Same call as the accounts branch. Only the history entry before it differs.
					lodttemp=lobitools.DailynoofUniqaccounts(tdRecouptodate,tdMarketdate,ldLibrary,tnIncludebenmarginaccount,
						tcReportingexchangecode,tnAngleselection);
                     errorMessage = ldLibrary.gcErrormessage;
					lobitools.Dispose();
					lobitools = null;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
                    if (lodttemp != null)
                        lodttemp.TableName = "SummarySplit~" + System.Convert.ToString(tnAngleselection);
				}
               else if (tcOptiontyp.Equals(Reports.DailyAnalysis)||tcOptiontyp.Equals(Reports.DailyAnalysiswithInt))
				{
                    bitools.Bitools lobitools = new bitools.Bitools();
                    // All three dates are truncated with .Date. Here tdRecouptodate is the start
                    // and tdBentopoolenddate the end of the period.
                    lodttemp = lobitools.DailyAnalysis(tdRecouptodate.Date, tdBentopoolenddate.Date,tdMarketdate.Date,
						 ldLibrary,tnIncludebenmarginaccount ,  tcReportingexchangecode , tnAngleselection);
					errorMessage = ldLibrary.gcErrormessage;
					lobitools.Dispose();
					lobitools = null;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
					string lcLogtext=string.Empty;
                    int lnOptid = 0;
                    // The plain analysis logs its start date as "OnDate". The interest variant
                    // logs the same date as "FromDate". Each has its own option id.
                    if (tcOptiontyp.Equals(Reports.DailyAnalysis))
                    {
                        lcLogtext = "OnDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lnOptid = 2729;
                    }
                    else if (tcOptiontyp.Equals(Reports.DailyAnalysiswithInt))
                    {
                        lcLogtext = "FromDate~" + tdRecouptodate.ToString(LdCom.csDatePattern);
                        lnOptid = 2734;
                    }
                    // History for both analysis options is written only after a successful build,
                    // because the error check above throws first.
                    DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
                    obj.OptionHistory(Reports.Sebienenhanced, lcLogtext, lnOptid, "", "", "", 0, true, 1);
				}
				else if (tcOptiontyp.Equals(Reports.ExchangeTurnover))
				{  bitools.Bitools lobitools = new bitools.Bitools();
					// The turnover period runs from tdRecouptodate to tdBentopoolenddate, both as
					// dates only.
					lodttemp=lobitools.Exchangeturnover(tdRecouptodate.Date, tdBentopoolenddate.Date,ldLibrary,tnAngleselection);
					lobitools.Dispose();
					lobitools =null;
					errorMessage = ldLibrary.gcErrormessage;
					if (ErrorHelper.HasError(errorMessage))
						throw new Exception(errorMessage);
					string lcLogtext=string.Empty;
					int lnOptid=0;
                    // The period is logged as "FromDate~" plus the start, "!", then "ToDate~" plus
                    // the end, using the same date pattern as the other branches.
                    lcLogtext = "FromDate~" + tdRecouptodate.ToString(LdCom.csDatePattern) + "!" + "ToDate~" + tdBentopoolenddate.ToString(LdCom.csDatePattern);
                    lnOptid = 3017;
					DAL.dalLDClassLibrary obj = new DAL.dalLDClassLibrary(CurrUserObj);
					obj.OptionHistory(Reports.Sebienenhanced,lcLogtext,lnOptid,"","","",0,true,1);
				}

				// Every matched branch has already checked errorMessage. When no branch matched,
				// errorMessage keeps whatever value it had on entry, so a leftover error makes
				// this call throw rather than return null.
				if (ErrorHelper.HasError(errorMessage))
					throw new Exception(errorMessage);
				// The returned table may be null if a builder returned none or no option matched.
				return lodttemp;
			}
			finally
			{
				// Runs on success and on exception. It resets the year on both ldLibrary and
				// CurrUserObj, undoing any switch made by the reconciliation branch.
				ldLibrary.gcFinancialyear = lcFinancialYear;
				CurrUserObj.FinancialYear = lcFinancialYear;
				// Kills ldLibrary's connection on every exit, so a caller cannot rely on that
				// connection still being open after this method returns.
				DBConnection.Kill(ldLibrary);
			}
		}
	#endregion 
	}
}
