/*
 * Data layer for moving holdings from beneficiary accounts to clients. Each public method forwards
 * its arguments to the bentoclient, directpayout or Autobendemat calculators along with
 * mClassLibrary, then reads mClassLibrary.gcErrormessage and throws when ErrorHelper reports an
 * error. The constructor opens the connection on mClassLibrary and fetches the Database for the
 * user. Every method except chkCusaaccount runs DBConnection.Kill on mClassLibrary in its finally
 * block. Some methods also save the resulting DataSet, with schema, as an XML file in the download
 * folder. chkCusaaccount runs its own SQL and throws when any row matches, which lets
 * beneficiarytoclient stop before computing.
 */
using System;
using DAL;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
	public partial class dalBenToClient : DalDispose
	{
		/// <summary>
		/// Error text last read back from mClassLibrary.
		/// </summary>
		private string mMsg;
		/// <summary>
		/// Enterprise Library Database for the current user; set in the constructor and fetched
		/// again in chkCusaaccount before its query.
		/// </summary>
		private Database database;
		/// <summary>
		/// Holds the connection opened in the constructor, receives the error message from each
		/// calculator call, and supplies the firm number used in chkCusaaccount.
		/// </summary>
		Ldcommon.ldclasslibrary mClassLibrary = null;
		/// <summary>
		/// User supplied at construction; the methods below pass on its FirmNumber, cLoginComputer,
		/// UserName and LocalMacIp values.
		/// </summary>
		Model.modUser argCurrUser = null;

		/// <summary>
		/// Initconnection needs the library object, so it is created first; the Database is fetched
		/// after the user is stored because GetDatabase reads argCurrUser.
		/// </summary>
		public dalBenToClient (Model.modUser currUser)
		{
			mClassLibrary = new Ldcommon.ldclasslibrary();
			argCurrUser = currUser;
			DBConnection.Initconnection(currUser, mClassLibrary, "");
			database = DBHelper.GetDatabase(argCurrUser);
		}
	 
		/// <summary>
		/// Chooses the calculation by tnAngleselection, checks for errors, saves the result as XML
		/// and returns it.
		/// </summary>
		public DataSet beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount,
								int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBendetails, string tcBackend,
								short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, short tnIncludefobal, string tcBranchFilter, string tcStatus, short tnProcessrequest,
								string tcDematdetails, string tcDpid, string tcBencolldetails, string tcGrossdetails, int tnIncludemargin,
								string tcFirmfilter, int tnMarformula, int tnIsincheck, DateTime tdPledgedate,int tnTransfermodeclearance,string tcBenidxmlfile,int tnDonotSquareoff,int tnShortageAcoss,int tnOnlyCuspaaccount,int tnReleasevirtualentries)
		{
			try
			{
				DataSet dstemp = new DataSet();
				beneficiarytoclient.bentoclient beneficiariesclient = new beneficiarytoclient.bentoclient();

				// Two extra library objects are created on each call and handed to the calculator
				// in addition to mClassLibrary.
				Ldcommon.ldclasslibrary obalderia = new Ldcommon.ldclasslibrary();
				Ldcommon.ldclasslibrary obLdmaster = new Ldcommon.ldclasslibrary();

				// Line breaks are cleaned only in this copy. "\n" is removed first and then each
				// "\r" becomes a space, so "a\r\nb" becomes "a\rb" and then "a b". The calculation
				// itself receives the original tcBendetails.
				string temp= tcBendetails;
				temp=temp.Replace("\n","").Replace("\r"," ");

				// For selection 50 the check runs first; chkCusaaccount throws when its query
				// finds any row, so the calculation never starts in that case.
				if (tnAngleselection == 50)
				{
					DataTable tblTemp = chkCusaaccount(tdTransferdate, temp);
				}

				// Selection 3 runs the pledge calculation, which takes no tcExchangecode,
				// tnSettlement, tcStatus, tcDematdetails or tnIsincheck but adds
				// tnOnlyCuspaaccount and tnReleasevirtualentries. Selection 4 runs nothing and
				// leaves dstemp as the empty DataSet created above. Every other value goes to
				// beneficiarytoclient. In all branches, dates are cut to .Date so the time of day
				// never reaches the calculator.
				if (tnAngleselection == 3)
					dstemp = beneficiariesclient.Pledgetoclient (tnDatasessionid, tnAngleselection, tdEffectivedate.Date, tdFinupto.Date, tnIgnoreamount, tnHaircut, tdTransferdate.Date,
																		tdPayoutdate.Date, tdTodaydate.Date, tdHoldingupto.Date, tdExecutiondate.Date, tcBackend,
																		tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tnIncludefobal, tcBranchFilter,
																		tnProcessrequest, mClassLibrary, tcDpid, tcBencolldetails, tcGrossdetails, tnIncludemargin,
																		tcFirmfilter,tnMarformula, obalderia, obLdmaster,tdPledgedate,tnTransfermodeclearance, tcBenidxmlfile,tnDonotSquareoff,tnShortageAcoss,tnOnlyCuspaaccount,tnReleasevirtualentries);
				else if (tnAngleselection == 4)
				{
				}
				else
					dstemp = beneficiariesclient.beneficiarytoclient(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection, tdEffectivedate.Date, tdFinupto.Date,
																		tnIgnoreamount, tnHaircut, tdTransferdate.Date, tdPayoutdate.Date, tdTodaydate.Date, tdHoldingupto.Date,
																		tdExecutiondate.Date, tcBendetails, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber,
																		tnIncludefobal, tcBranchFilter, tcStatus, tnProcessrequest, mClassLibrary, tcDematdetails, tcDpid, tcBencolldetails, tcGrossdetails, tnIncludemargin,
																		tcFirmfilter,tnMarformula,obalderia,obLdmaster,tnIsincheck, tdPledgedate,tnTransfermodeclearance, tcBenidxmlfile,tnDonotSquareoff,tnShortageAcoss);
				mMsg = mClassLibrary.gcErrormessage;
				// A message beginning with "Records found = " is treated as a normal result and
				// does not throw, even if ErrorHelper.HasError would flag it.
				if (!mMsg.StartsWith("Records found = ") && ErrorHelper.HasError(mMsg))
					throw new Exception(mMsg);
				//*************Saving Output into XML Format*******************
				string filepath = string.Format(@"{0}\T"+tcExchangecode.Trim()+Guid.NewGuid()+".xml",bllBase.getDownloadPath());
				// WriteSchema keeps the column types in the file; the path is not returned to the
				// caller.
				dstemp.WriteXml(filepath,XmlWriteMode.WriteSchema);

				return dstemp;
			}
			finally
			{
				// Runs on every exit, including the throw from chkCusaaccount, so the connection
				// held by mClassLibrary is always ended.
				DBConnection.Kill(mClassLibrary);
			}
		}

		/// <summary>
		/// Passes every argument straight to bentoclient.bentoclimarginformula, with mClassLibrary
		/// inserted after tnProductgroup, then checks for errors and saves the result.
		/// </summary>
		public System.Data.DataSet bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double
			tnHaircut, System.DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb,
			int tnAngleselection, System.DateTime tdCashpayindate, System.DateTime tdFopayindate, string tcMainstring, string
			tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks,
			string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int
			tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int
			tnClicatusd, int tnChargeInterest, int tnCreditInterest, System.DateTime tdIntstartdate, System.DateTime tdIntenddate, int
			tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, System.DateTime
			tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, System.DateTime
			tdDpstartdate, System.DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket,
			System.DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int
			tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode, int
			tnFuturereceipt, int tnExcludeSuspendedscrip, System.DateTime tdSpandate, int tnIgnorePoabenefitflag, int
			tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty,
			System.DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int
			tnIntradaymargin, int tnMembernetMargin, double tnAdditionalfinper, double tnIgnoreamount, int tninterestnetmethod,
			int tnInterest5050mtf)
		{
            try
			{
				DataSet dstemp = new DataSet();
				beneficiarytoclient.bentoclient beneficiariesclient = new beneficiarytoclient.bentoclient();
				dstemp = beneficiariesclient.bentoclimarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate,
					tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate,
					tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks,
					tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, mClassLibrary,
					tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest,
					tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove,
					tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate,
					tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside,
					tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic, tnExcludepoa, tcXmlFile, tcReqXmlfile, tlRequested,
					tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag,
					tnTransfermodeclearance, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate,
					tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin, tnMembernetMargin,
					tnAdditionalfinper, tnIgnoreamount, tninterestnetmethod, tnInterest5050mtf);
				mMsg = mClassLibrary.gcErrormessage;
				// No prefix is exempted here: any message that ErrorHelper flags throws before the
				// XML file is written.
				if (ErrorHelper.HasError(mMsg))
					throw new Exception(mMsg);
				//*************Saving Output into XML Format*******************
				string filepath = string.Format(@"{0}\T" + Guid.NewGuid() + ".xml", bllBase.getDownloadPath());
				dstemp.WriteXml(filepath, XmlWriteMode.WriteSchema);

				return dstemp;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}

		/// <summary>
		/// Takes the same arguments as bentoclimarginformula plus tnPoaAccounttransfer,
		/// tnIgnorePoaamount, tnIgnorePartialdelivery and tnIgnoreCashVarmargin, with
		/// tnIgnoreamount as an int instead of a double. It is routed to directpayout and writes no
		/// XML file.
		/// </summary>
		public System.Data.DataSet Autobenmarginformula_direct(string tcBackend, int tnDatasessionid, string tcDbfalias, double
			tnHaircut, System.DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb,
			int tnAngleselection, System.DateTime tdCashpayindate, System.DateTime tdFopayindate, string tcMainstring, string
			tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks,
			string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int
			tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int
			tnClicatusd, int tnChargeInterest, int tnCreditInterest, System.DateTime tdIntstartdate, System.DateTime tdIntenddate, int
			tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, System.DateTime
			tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, System.DateTime
			tdDpstartdate, System.DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket,
			System.DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int
			tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode, int
			tnFuturereceipt, int tnExcludeSuspendedscrip, System.DateTime tdSpandate, int tnIgnorePoabenefitflag, int
			tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty,
			System.DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int
			tnIntradaymargin, int tnMembernetMargin, int tnPoaAccounttransfer, double tnIgnorePoaamount, int tnIgnoreamount, int tnIgnorePartialdelivery, double tnAdditionalfinper,
			int tninterestnetmethod,
			int tnIgnoreCashVarmargin, int tnInterest5050mtf)
		{
			// Created before the try, so the finally block always has an instance to dispose; if
			// this constructor throws, neither Dispose nor DBConnection.Kill runs.
			directpayout.directpayout ds = new directpayout.directpayout();
            try
			{
				DataSet dstemp = new DataSet();
				// mClassLibrary is passed as the error-carrying library and a fresh library object
				// is passed later in the list; only mClassLibrary's message is checked afterwards.
				dstemp = ds.Autobenmarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, mClassLibrary, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate,
					tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic,
					tnExcludepoa, tcXmlFile, tcReqXmlfile, tlRequested, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin, tnMembernetMargin,
					new Ldcommon.ldclasslibrary(), tnPoaAccounttransfer, tnIgnorePoaamount, tnIgnoreamount, tnIgnorePartialdelivery, tnAdditionalfinper,tninterestnetmethod,
					tnIgnoreCashVarmargin, tnInterest5050mtf);
				mMsg = mClassLibrary.gcErrormessage;
				if (ErrorHelper.HasError(mMsg))
				{
					throw new Exception(mMsg);
				}
				return dstemp;
			}
			finally
			{
				// The connection is ended first, then the calculator is disposed through
				// IDisposable and the local reference is cleared.
				DBConnection.Kill(mClassLibrary);
				((IDisposable)ds).Dispose();
				ds = null;
			}
		}

		/// <summary>
		/// Same arguments and flow as Autobenmarginformula_direct, except that
		/// Autobeneficiary.Autobendemat does the work.
		/// </summary>
		public System.Data.DataSet Autobenmarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double
			tnHaircut, System.DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb,
			int tnAngleselection, System.DateTime tdCashpayindate, System.DateTime tdFopayindate, string tcMainstring, string
			tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks,
			string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int
			tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int
			tnClicatusd, int tnChargeInterest, int tnCreditInterest, System.DateTime tdIntstartdate, System.DateTime tdIntenddate, int
			tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, System.DateTime
			tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, System.DateTime
			tdDpstartdate, System.DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket,
			System.DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int
			tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode, int
			tnFuturereceipt, int tnExcludeSuspendedscrip, System.DateTime tdSpandate, int tnIgnorePoabenefitflag, int
			tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty,
			System.DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int
			tnIntradaymargin, int tnMembernetMargin, int tnPoaAccounttransfer, double tnIgnorePoaamount, int tnIgnoreamount, int tnIgnorePartialdelivery, double tnAdditionalfinper,
			int tninterestnetmethod,
			int tnIgnoreCashVarmargin, int tnInterest5050mtf)
		{
			// Built outside the try, as in Autobenmarginformula_direct, so the finally block can
			// dispose it.
			Autobeneficiary.Autobendemat ds = new Autobeneficiary.Autobendemat();
            try
			{
				DataSet dstemp = new DataSet();
				dstemp = ds.Autobenmarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage,
					tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring,
					tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter,
					tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, mClassLibrary, tnLoginfirm, tcSeries, tnClitypeusd,
					tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate,
					tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber,
					tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge,
					tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic,
					tnExcludepoa, tcXmlFile, tcReqXmlfile, tlRequested, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip,
					tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation,
					tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin,
					tnMembernetMargin, new Ldcommon.ldclasslibrary(), tnPoaAccounttransfer, tnIgnorePoaamount, tnIgnoreamount, tnIgnorePartialdelivery, tnAdditionalfinper,tninterestnetmethod,
					tnIgnoreCashVarmargin, tnInterest5050mtf);
				mMsg = mClassLibrary.gcErrormessage;
				if (ErrorHelper.HasError(mMsg))
				{
					throw new Exception(mMsg);
				}
				return dstemp;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
				((IDisposable)ds).Dispose();
				ds = null;
			}
		}

		/// <summary>
		/// Runs the beneficiary-to-client formula or, for the "Breakup" option, the pledge breakup,
		/// and returns the resulting DataSet without writing a file.
		/// </summary>
		public DataSet bentocliformula(DateTime tdFinupto, short tnIncludefobal, DateTime tdEffectivedate,int tnIgnorefirmnumber, int tnProductselection, int tnProductcode, int tnClearbalance,
					DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate, string tcFilepath, string tcXmlFile, string tcReqXmlfile, string tcDematdetails,int tnIgnorevalfactor,
					double tnIgnoreamount,double tnStockholddr,string tcFirmFilter,bool tlRequested, int tnExcludeMutualfund, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIncludemargin,
					int tnIncludecollateral,int tnAddPurchasehaircut,int tnExcludespanfortimes,int tnOnlyFinance,int tnIgnorepursales, int tnValfactorfirst,int tnTransfermodeclearance,
					DateTime tdSpandate,bool tnCusaccount,string lcOptionName,int tnAscendingorder,int tnchkExcludeSEBIMTFLedger,int tnIncludecashmargin,int tnIgnorePartialdelivery,int tnOnlyCuspaaccount,
					int tnReleasevirtualentries)
		{
			try
			{
 				// tnExcludespan is 1 by default and becomes 50 when the user's FirmNumber is the
 				// string "555" or tnCusaccount is true. tnCusaccount has no other role in this
 				// method.
 				int tnExcludespan=1;
				if(argCurrUser.FirmNumber=="555" || tnCusaccount==true)
					tnExcludespan=50;
				DataSet dstemp = new DataSet();
				beneficiarytoclient.bentoclient beneficiariesclient = new beneficiarytoclient.bentoclient();
				// The Breakup call receives only mClassLibrary, tcXmlFile, tnAscendingorder,
				// tnIgnorePartialdelivery, tnOnlyCuspaaccount and tnReleasevirtualentries.
				if(lcOptionName=="Breakup")
				{
					dstemp = beneficiariesclient.Pledgetoclientbreakup(mClassLibrary,tcXmlFile,tnAscendingorder,tnIgnorePartialdelivery,tnOnlyCuspaaccount,tnReleasevirtualentries);
				}
				else
				{
					bool isRequest=false;
					// For "Pledge Request" the SQL fragment in tcDematdetails is rewritten. The
					// source Library.vfbenresultXpledge becomes Library.vfbenposXpledge, and the
					// placeholder "and 1=1" becomes the dp_stat/isrequest condition, so "... where
					// x=1 and 1=1" turns into "... where x=1 and (dp_stat in ('T','U','I','S') or
					// isrequest=1)". If the placeholder is missing, Replace leaves the text
					// unchanged and no condition is added.
					if(lcOptionName=="Pledge Request")
					{
						isRequest=true;
						tcDematdetails=tcDematdetails.Replace(@"Library.vfbenresultXpledge",@"Library.vfbenposXpledge");
						tcDematdetails=tcDematdetails.Replace("and 1=1","and (dp_stat in ('T','U','I','S') or isrequest=1)");
					}

					// isRequest tells the calculator that the request option was chosen; any
					// option name other than the two handled here runs the formula with
					// tcDematdetails unchanged.
					dstemp = beneficiariesclient.bentocliformula(tdFinupto, tnIncludefobal, tdEffectivedate, tnIgnorefirmnumber, tnProductselection, tnProductcode, tnClearbalance,   tdHoldingupto,
																	 tnHaircut, tdPoadate, tdPayoutdate,  mClassLibrary, tcFilepath, tcXmlFile, tcReqXmlfile, tcDematdetails, tnIgnorevalfactor,
																	 tnIgnoreamount, tnStockholddr, tcFirmFilter, tlRequested, tnExcludespan, tnExcludeMutualfund, tnPoaEffectivedate, tdPoaEffectivedate,
																	 tnIncludemargin, tnIncludecollateral, tnAddPurchasehaircut, tnExcludespanfortimes,
																	 tnOnlyFinance, tnIgnorepursales, tnValfactorfirst, tnTransfermodeclearance, tdSpandate,isRequest,tnchkExcludeSEBIMTFLedger,tnIncludecashmargin);
				}
				// Checked after either branch, so an error from the breakup call also throws.
				mMsg = mClassLibrary.gcErrormessage;
				if (ErrorHelper.HasError(mMsg))
					throw new Exception(mMsg);
				return dstemp;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}

		/// <summary>
		/// For "Pledge Request" the save goes to SavePledgetoclient and returns cReqOtp or a hold
		/// message; any other option goes to bentocliinsert and returns its string.
		/// </summary>
		public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdExecutiondate, string tcReasonfortransfer, DateTime tdTransferdate,
										string tcFilepath, string tcXmlFile,string tcClientxmlfile,string tcAdditionalfile,out DataTable tblExtra,string tcReqXmlfile,string tcOption,
										bool tlGeneratepledgerequest,bool tlGenerateonlyotp,string tcMtfPledgeXmlFilename)
		{
			// Assigned before the try, so the out parameter holds an empty table on the pledge
			// path, where tblExtra is never passed to the calculator.
			tblExtra = new DataTable();
			try
			{
				string strreturn="";
				beneficiarytoclient.bentoclient beneficiariesclient = new beneficiarytoclient.bentoclient();
				if(tcOption=="Pledge Request")
				{
					var resp=beneficiariesclient.SavePledgetoclient(tcXmlFile,tcClientxmlfile, mClassLibrary, tdExecutiondate, argCurrUser.cLoginComputer,tcReqXmlfile,tcMtfPledgeXmlFilename);
                    // Request status "R" yields the fixed hold message; any other status,
                    // including null, returns resp.cReqOtp.
                    if(resp.crequeststatus!="R")
                        strreturn=resp.cReqOtp;
                    else
                        strreturn="Request Hold.Please check with exchange";

				}
				else
				{
					// Passes tlGeneratepledgerequest and tlGenerateonlyotp together with the
					// user's UserName and LocalMacIp; tblExtra is replaced by the table the
					// calculator returns.
					strreturn = beneficiariesclient.bentocliinsert(tcExchcode, tcBooktypecode, tnSettlement, tdExecutiondate, tcReasonfortransfer, tdTransferdate, mClassLibrary, tcFilepath,
																	tcXmlFile,  tcClientxmlfile, tcAdditionalfile, out tblExtra,tcReqXmlfile,tlGeneratepledgerequest,argCurrUser.UserName,
																	argCurrUser.LocalMacIp,tlGenerateonlyotp);
				}

				// Checked after the save on either path; a flagged message throws, so the result
				// string is not returned.
				mMsg = mClassLibrary.gcErrormessage;
				if (ErrorHelper.HasError(mMsg))
					throw new Exception(mMsg);
				return strreturn;
			}
			finally
			{
				DBConnection.Kill(mClassLibrary);
			}
		}

		/// <summary>
		/// Any matching row throws, so a normal return always carries an empty table.
		/// </summary>
		public DataTable chkCusaaccount(DateTime tdTransferdate, string tcCusaidfilter)
		{
			DataTable tblTemp = new DataTable();
			try
			{
				// The query lists reason-benccode pairs from caclient3 for the current firm where
				// reason is set and actiontime falls within the last day. No Rematching task with
				// activityflag X may exist for that reason on tdTransferdate, and the account may
				// not be in any listed fingrouping group effective by that date.
				// cloffmarketbenaccountno must be 0 or 2 and auto must be Manual. Dates use
				// DALResources.DateFormat. tcCusaidfilter is appended as-is after the last
				// condition, so it must be empty or start with a connective such as "and".
				string sqlstr="select reason +'-'+ benccode as ids  from caclient3 a  "
											+"left outer join  "
											+"(select inscid  from tasktable "
											+ @"where catdate ='"+ string.Format("{0:"+DALResources.DateFormat+"}",tdTransferdate)+"' and activityflag='X' and taskname='Rematching' and processownerfn<>'NJ') b "
											+"on a.reason=b.inscid where "
											+"reason is not null and "
											+"not exists(select * from fingrouping "
											+"where groupcode in ('SEACCT','CUACCT','CMAC','CLIACRGL','SEBAC','CUSPA') and  whichid=a.benccode and effdate<="
											+ @"'" + string.Format("{0:"+DALResources.DateFormat+"}",tdTransferdate)+"') "+
									"and actiontime>getdate()-1 and taskname is null and a.firmnumber='"+mClassLibrary.gcFirmnumber+"' "
									+"and cloffmarketbenaccountno in (0,2)   "
									+"and auto='Manual' "+tcCusaidfilter;

				DbCommand dbCommand = null;
				DataSet dsreturn = null;
				// Refreshes the database field for argCurrUser before the command is built from
				// it.
				database = DBHelper.GetDatabase(argCurrUser);
				dbCommand = database.GetSqlStringCommand(sqlstr);
				DBHelper.AddCursor(ref dbCommand, "CURSORTEMP");
				dsreturn = database.ExecuteDataSet(dbCommand);
				tblTemp = dsreturn.Tables[0];
				// Any row means at least one listed id matched; the message shows tdTransferdate
				// with the default ToString, not DALResources.DateFormat.
				if (tblTemp.Rows.Count > 0)
				{
					throw new Exception("One or more CP Ids have been transferred to the CUSA accounts. Please rectify them on or before " + tdTransferdate.ToString());
				}
			}
			finally
			{
			}
			// Reached only when the query returned no rows, so the table is empty here.
			return tblTemp;
		}

	}
}
