/*
 * Runs the beneficiary-to-client and margin calculations of the bentoclient class against the
 * mClassLibrary library object and returns their results as DataSets, or saves a transfer. Every
 * method follows the same order. It calls bentoclient with mClassLibrary, copies the library's
 * error text into gcErrormessage and throws it if ErrorHelper reports an error. Only then does it
 * do further work, such as writing the result DataSet with its schema to a uniquely named XML file
 * under the download path. No method catches, so failures reach the caller, but each one releases
 * mClassLibrary through DBConnection.Kill in its finally block.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

using Ldcommon;
using beneficiarytoclient;

namespace DAL
{
	public partial class dalBenToClient
	{
		/// <summary>
		/// Holds the error text of the latest call; each method overwrites it, so it reflects only
		/// the most recent one.
		/// </summary>
		private string gcErrormessage;
		
		

		public DataSet beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, 
			int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, 
			int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto,
			DateTime tdExecutiondate, string tcBendetails, string tcBackend, short tnDisplayledgerbalances, 
			short tnClearbalance, short tnIgnorefirmnumber, short tnIncludefobal, string tcBranchFilter, string tcStatus,
			short tnProcessrequest, string tcDematdetails, string tcDpid, string tcBencolldetails, string tcGrossdetails,
			int tnIncludemargin, string tcFirmfilter, int tnMarformula, int tnIsincheck, DateTime tdPledgedate, 
			int tnTransfermodeclearance, string tcBenidxmlfile, int tnDonotSquareoff, int tnShortageAcoss)
		{
			try
			{
				DataSet dsds = new DataSet();
				bentoclient voBentoclient = new bentoclient();
				Ldcommon.ldclasslibrary lodcls = new Ldcommon.ldclasslibrary();
				Ldcommon.ldclasslibrary goMasterscls = new Ldcommon.ldclasslibrary();
				// The replaced text goes only to chkCusaaccount; the bentoclient calls below still
				// receive tcBendetails as given. A null tcBendetails throws here, before any
				// branch runs.
				string lcBendetails = tcBendetails.Replace(A.S825, A.S826).Replace(A.S827, A.S828);
				
			    // Selection 50 runs the account check and then also reaches the general branch
			    // below, since 50 is neither 3 nor 4.
			    if(tnAngleselection == 50) {
					DataTable tblCusaaccount = chkCusaaccount(tdTransferdate, lcBendetails);
				}

				// Selection 3 takes the pledge path, which receives no exchange, book type,
				// settlement, status, demat or tnIsincheck argument. Selection 4 runs neither call
				// and leaves dsds as the empty DataSet created above, which is still written to
				// file and returned.
				if(tnAngleselection == 3) {
					dsds = voBentoclient.Pledgetoclient(tnDatasessionid, tnAngleselection, tdEffectivedate.Date, 
						tdFinupto.Date, tnIgnoreamount, tnHaircut, tdTransferdate.Date, tdPayoutdate.Date, tdTodaydate.Date, 
						tdHoldingupto.Date, tdExecutiondate.Date, tcBackend, tnDisplayledgerbalances, tnClearbalance, 
						tnIgnorefirmnumber, tnIncludefobal, tcBranchFilter, tnProcessrequest, mClassLibrary, tcDpid, 
						tcBencolldetails, tcGrossdetails, tnIncludemargin, tcFirmfilter, tnMarformula, lodcls, goMasterscls, 
						tdPledgedate, tnTransfermodeclearance, tcBenidxmlfile, tnDonotSquareoff, tnShortageAcoss);
				
				} else if (tnAngleselection != 4) {
					// Every date is cut to its .Date part before the call, so the time of day
					// never reaches bentoclient.
					dsds = voBentoclient.beneficiarytoclient(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement,
						tnAngleselection, tdEffectivedate.Date, tdFinupto.Date, tnIgnoreamount, tnHaircut, tdTransferdate.Date,
						tdPayoutdate.Date, tdTodaydate.Date, tdHoldingupto.Date, tdExecutiondate.Date, tcBendetails, tcBackend, 
						tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tnIncludefobal, tcBranchFilter, tcStatus,
						tnProcessrequest, mClassLibrary, tcDematdetails, tcDpid, tcBencolldetails, tcGrossdetails, tnIncludemargin, 
						tcFirmfilter, tnMarformula, lodcls, goMasterscls, tnIsincheck, tdPledgedate, tnTransfermodeclearance, tcBenidxmlfile,
						tnDonotSquareoff, tnShortageAcoss);
				}
				
				gcErrormessage = mClassLibrary.gcErrormessage;

				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}
			
				// The file name joins the download path, the trimmed exchange code, a new GUID and
				// the A.S314 value. The GUID keeps repeated runs from overwriting each other's
				// files.
				string vXmlFileName = @Convert.ToString(bllBase.getDownloadPath()) + tcExchangecode.Trim() + @Convert.ToString(System.Guid.NewGuid()) + A.S314;
				dsds.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
			
				return dsds;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}

		}

		/// <summary>
		/// Passes its arguments to bentoclient.bentoclimarginformula in the same order, with
		/// mClassLibrary inserted after tnProductgroup. Because the arguments are positional,
		/// reordering two of the same type here would bind values to the wrong parameters without a
		/// compile error.
		/// </summary>
		public DataSet bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, 
			DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection,
			DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, 
			int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, 
			string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries,
			int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest,
			DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove,
			int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges,
			int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, 
			double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, 
			string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested,
			int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate,
			int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation,
			int tnDeducttodayqty)
		{
			try
			{
				
				DataSet dsds = new DataSet();
				bentoclient voBentoclient = new bentoclient();
				
				dsds = voBentoclient.bentoclimarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, 
					tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, 
					tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks,
					tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, 
					mClassLibrary, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest,
					tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove,
					tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate,
					tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, 
					tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic, tnExcludepoa, tcXmlFile, tcReqXmlfile, tlRequested,
					tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance,
					tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty);
				gcErrormessage = mClassLibrary.gcErrormessage;

				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}

				// Unlike beneficiarytoclient, this file name carries no exchange code, only the
				// download path, a GUID and the A.S314 value.
				string vXmlFileName = @Convert.ToString(bllBase.getDownloadPath()) + @Convert.ToString(System.Guid.NewGuid()) + A.S314;
				dsds.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
			
				return dsds;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}

		public DataSet bentocliformula(DateTime tdFinupto, short tnIncludefobal, DateTime tdEffectivedate, int tnIgnorefirmnumber,
			int tnProductselection, int tnProductcode, int tnClearbalance, DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate,
			DateTime tdPayoutdate, string tcFilepath, string tcXmlFile, string tcReqXmlfile, string tcDematdetails,
			int tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr, string tcFirmFilter, bool tlRequested, 
			int tnExcludeMutualfund, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIncludemargin, 
			int tnIncludecollateral, int tnAddPurchasehaircut, int tnExcludespanfortimes, int tnOnlyFinance,
			int tnIgnorepursales, int tnValfactorfirst, int tnTransfermodeclearance, DateTime tdSpandate, bool tnCusaccount, string lcOptionName)
		{
			try
			{
				// The login firm defaults to 1 and becomes 50 when the user's firm number is
				// exactly "000000" or tnCusaccount is true. For example, firm "000001" with
				// tnCusaccount false passes 1.
				int lnLoginfirm = 1;
				if(argCurrUser.FirmNumber == "000000" || tnCusaccount) {
					lnLoginfirm = 50;
				}
				DataSet dsds = new DataSet();
				bentoclient voBentoclient = new bentoclient();
				// When lcOptionName equals A.S829, only the library object and tcXmlFile are
				// passed on to bentoclient; the login firm worked out above goes only to the other
				// branch.
				if (lcOptionName == A.S829)
				{
					dsds = voBentoclient.Pledgetoclientbreakup(mClassLibrary, tcXmlFile);
				}
				else
				{
					dsds = voBentoclient.bentocliformula(tdFinupto, tnIncludefobal, tdEffectivedate, tnIgnorefirmnumber, tnProductselection,
						tnProductcode, tnClearbalance, tdHoldingupto, tnHaircut, tdPoadate, tdPayoutdate, mClassLibrary, tcFilepath, 
						 tcXmlFile, tcReqXmlfile, tcDematdetails, tnIgnorevalfactor, tnIgnoreamount, tnStockholddr, tcFirmFilter, 
						tlRequested, lnLoginfirm, tnExcludeMutualfund, tnPoaEffectivedate, tdPoaEffectivedate, tnIncludemargin, 
						tnIncludecollateral, tnAddPurchasehaircut, tnExcludespanfortimes, tnOnlyFinance, tnIgnorepursales, tnValfactorfirst,
                        tnTransfermodeclearance, tdSpandate);
				}
				gcErrormessage = mClassLibrary.gcErrormessage;

				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}

				string vXmlFileName = @Convert.ToString(bllBase.getDownloadPath()) + @Convert.ToString(System.Guid.NewGuid()) + A.S314;
				dsds.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);

				return dsds;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}

		/// <summary>
		/// Saves either a pledge transfer or a beneficiary-to-client transfer, chosen by tcOption,
		/// and returns a value set by the branch taken.
		/// </summary>
		public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, 
			DateTime tdExecutiondate, string tcReasonfortransfer, DateTime tdTransferdate, string tcFilepath, 
			string tcXmlFile, string tcClientxmlfile, string tcAdditionalfile, out DataTable tblExtra, string tcReqXmlfile, string tcOption)
		{
			// Assigned before the try so the out table exists on every path. The pledge branch
			// leaves it as this empty table, and the other branch replaces it with the table
			// bentoclient hands back.
			tblExtra = new DataTable();
			try
			{
				string lcvouchno = string.Empty;
				bentoclient voBentoclient = new bentoclient();
				if (tcOption == A.S830)
                {
					// The pledge save is given the execution date and argCurrUser.cLoginComputer;
					// no exchange, settlement or transfer date is passed.
					voBentoclient.SavePledgetoclient(tcXmlFile, tcReqXmlfile, mClassLibrary, tdExecutiondate, argCurrUser.cLoginComputer);
					lcvouchno = A.S831;
				}
                else
                {
					lcvouchno	= voBentoclient.bentocliinsert(tcExchcode, tcBooktypecode, tnSettlement, tdExecutiondate, 
					tcReasonfortransfer, tdTransferdate, mClassLibrary, tcFilepath, tcXmlFile, tcClientxmlfile,
					tcAdditionalfile, out tblExtra, tcReqXmlfile);
					lcvouchno = A.S832;
				}
				
				// The error check comes after the save call, so any work bentoclient completed
				// before reporting an error is not undone here.
				gcErrormessage = mClassLibrary.gcErrormessage;

				if (ErrorHelper.HasError(gcErrormessage))
				{
					throw new Exception(gcErrormessage);
				}
				return lcvouchno;

			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}
		
	}
}
