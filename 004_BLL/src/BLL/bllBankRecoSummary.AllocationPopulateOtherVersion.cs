/*
 * Turns stored-procedure results into typed model lists for segregation and allocation screens,
 * ledger breakups, the enhanced rule view and data-migration status. Each fetch method follows the
 * same path: it gets the server date for the logged-in user, builds a '#'-delimited name/value
 * parameter string, calls DBAccess.GetDataSet and maps each row of the first returned table into a
 * model through BLLConverter. The fetch methods share no state, so they can be called in any
 * order. SaveLedger is separate: it writes a DataSet to an XML file on a background thread.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
	public partial class bllBankRecoSummary : BllDisposable
	{
		#region Public Functions


		/// <summary>
		/// Returns one CommonSegregationallocation per row of SP_GET_COMMONSEGREGATIONALLOCATION,
		/// filled only with client code, segment, preference and the cash, FD, BG,
		/// additional-client and unallocated amounts; the other model fields keep their defaults.
		/// bIsUpcomingpamyaments is not read.
		/// </summary>
		public List<Model.CommonSegregationallocation> funPopCommonSegregationallocation(string sLogUserCode, Model.BasSearch pobjBasSearch, bool bIsUpcomingpamyaments)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				// The server date is fetched again on every call, so each request uses the date
				// current for that user at that moment and no value is cached between methods.
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// The second argument alternates names and values split by '#', and the date goes
				// through javaToDotNetDate. For example, strFrom "A1", strTo "Z9", strSearch "CM"
				// and strSortBy "X" give
				// "#PCCLIENTCODE#A1#PCCLIENTCODE#Z9#SEGMENT#CM##SORTBY#X#ACC_DATE#" followed by
				// the converted date. The third argument carries the raw server date instead.
				dsDataSet = obj.GetDataSet("SP_GET_COMMONSEGREGATIONALLOCATION", "#PCCLIENTCODE#" + pobjBasSearch.strFrom + "#PCCLIENTCODE#" + pobjBasSearch.strTo + "#SEGMENT#" + pobjBasSearch.strSearch + "##SORTBY#" + pobjBasSearch.strSortBy + "#ACC_DATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "", "CODE_LIST#ACC_DATE#" + strSvrDate + "");

				// Only Tables[0] is read. An empty first table yields an empty list, and ToList
				// builds the whole list before the method returns, so the result does not depend
				// on the DataSet afterwards.
				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.CommonSegregationallocation()
				{
					CCMCCCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCODE")),
					CSEGMENT = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CSEGMENT")),
					NPREF = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPREFER")),
					NCASHAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLASSVALUE")),
					NCLCASHAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLBASEVALUE")),
					NPROPCASHAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROPCLASSVALUE")),
					NFDAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NFDBASEVALUE")),
					NCLFDAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLFDVALUE")),
					NPROPFDAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROPFDVALUE")),
					NBGAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NBGBASEVALUE")),
					NCOVERBGAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCOVERBGVALUE")),
					NPROPBGAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROPBGMVALUE")),
					NADDCLIENTALCCASH = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NADDCLNTCMALCNT")),
					NADDCLIENTALCFD = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NADDCLNTFDALCNT")),
					NADDCLIENTALC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NADDCLNTALCNT")),
					NUNALLOCATEDFUNDS = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNALLOCFUND")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Because ToList has already run, clearing these locals in finally cannot change
				// the list being returned. The same holds in every method below.
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		/// <summary>
		/// Same flow as funPopCommonSegregationallocation, but it calls
		/// SP_GET_ALLOCFUNDSSUM_SEGMENT and fills CommSegAllDash with the client's previous
		/// allocation, upward and downward movement, current allocation, and the proprietary fund
		/// and net allocation figures.
		/// </summary>
		public List<Model.CommSegAllDash> funPopCommSegAllDash(string sLogUserCode, Model.BasSearch pobjBasSearch, bool bIsUpcomingpamyaments)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// SORTBY and STATUS are sent with no value, and COLUMN is fixed to CSEGMENT. Only
				// strFrom, strTo and strSearch from the search object reach the procedure.
				dsDataSet = obj.GetDataSet("SP_GET_ALLOCFUNDSSUM_SEGMENT", "#PCCLIENT#" + pobjBasSearch.strFrom + "#PCCLIENT#" + pobjBasSearch.strTo + "#SEGMENT#" + pobjBasSearch.strSearch + "##SORTBY##STATUS##COLUMN#CSEGMENT#ACC_DATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "", "CODE_LIST#ACC_DATE#" + strSvrDate + "");

				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.CommSegAllDash()
				{
					CCMCCCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCODE")),
					CSEGMENT = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CSEGMENT")),
					NCLIENTPRVALLOCATION = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLNTPFUNDLOC")),
					NCLIENTUPWARD = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLIENTUPWARD")),
					NCLIENTDOWNWARD = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLIENTDOWNWARD")),
					NCLIENTALLOCATION = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLIENTFUNDLOC")),
					NPROPTOTALFUND = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROPTOTALFUND")),
					NPROPTOCLIENT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROPTOCLIENT")),
					NNETPROPALLOCATION = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NNETPROPALLOCATION")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}



        /// <summary>
        /// The search object is not used to build the parameters. SP_GET_BRDETAILS is called with
        /// only the date, the fixed column segment BROKING_WITHTM and FLAG B, so every caller gets
        /// the same rows for a given server date.
        /// </summary>
        public List<Model.CommonSegregationallocation> funPopUnClearedwithTMResult(string sLogUserCode, Model.BasSearch pobjBasSearch, bool bIsUpcomingpamyaments)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// The third argument is empty here, unlike the segregation methods, which pass a
				// CODE_LIST entry with the raw date.
				dsDataSet = obj.GetDataSet("SP_GET_BRDETAILS", "#ACC_DATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "#COL_SEGMENT#BROKING_WITHTM#FLAG#B", "");

				// The rows fill CommonSegregationallocation with a different set of fields than
				// funPopCommonSegregationallocation does. Code that reads this list must look at
				// the client, PAN, membership, pledge and short-allocation fields, not the
				// cash/FD/BG ones.
				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.CommonSegregationallocation()
				{
					CDATE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "SAMCDATE")),
					CCLIENTCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTCODE")),
					CCMCCCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCODE")),
					CSEGMENT = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CSEGMENT")),
					CCMPANNO = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCMPANNO")),
					CTMPANNO = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTMPANNO")),
					CMEMBERSHIPCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CMEMBERCODE")),
					CFUTURESCLEARINGCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CFUTURESCLEARINGCODE")),
					CPCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CPCODE")),
					CTERMCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTL_TERM_CODE")),
					CLIENTTYPE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTTYPE")),
					NALLOCATIONAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NALLOCATIONAMOUNT")),
					NLEDCLEARBAL = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NLEDCLEARBAL")),
					NCASHCMCC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCASHCMCC")),
					NFDRBGCMCC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NFDRBGCMCC")),
					NSTOCKWITHTM = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NSTOCKWITHTM")),
					NUPDOWNFLAG = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CUPDOWNFLAG")),
					NPROALLOCAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROALLOCAMOUNT")),
					nPrevAllocation = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPREVALLOCATION")),
					NUPDOWNSORTFLAG = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CUPDOWNSORTFLAG")),
					nEodMargin = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NEODMARGIN")),
					NRepledgecashstk = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NREPLEDGECASHSTK")),
					NRepledgeNONcashstk = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NREPLEDGENONCASHSTK")),

					nShortAllocation = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NSHORTALLOCATION")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		/// <summary>
		/// This is the BROKING_WITHOUTTM twin of funPopUnClearedwithTMResult: the same procedure
		/// and flag, with the other column segment value. It maps client hierarchy codes (family,
		/// branch, dealer, team leader, introducer, relationship, sub-family) plus pledge and short
		/// figures.
		/// </summary>
		public List<Model.CommonSegregationallocation> funPopUnClearedwithoutTMResult(string sLogUserCode, Model.BasSearch pobjBasSearch, bool bIsUpcomingpamyaments)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// Only the COL_SEGMENT value differs from the with-TM call, so the procedure alone
				// decides which rows come back for each segment.
				dsDataSet = obj.GetDataSet("SP_GET_BRDETAILS", "#ACC_DATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "#COL_SEGMENT#BROKING_WITHOUTTM#FLAG#B", "");

				// Here EOD margin and repledge amounts go to the upper-case NEODMARGIN,
				// NREPLEDGECASHSTK and NREPLEDGENONCASHSTK properties. The with-TM method fills
				// nEodMargin, NRepledgecashstk and NRepledgeNONcashstk instead.
				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.CommonSegregationallocation()
				{
					CTERMCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTL_TERM_CODE")),
					CCLIENTCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTCODE")),
					CCLIENTNAME = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTNAME")),
					CFAMILYCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CFAMILYCODE")),
					CBRANCHCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CBRANCHCODE")),
					CTERMCODE1 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTL_TERM_CODE_REL")),
					CDEALERCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CDEALERCODE")),
					CTEAMLEADER = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTEAMLEADER")),
					CINTRODUCERCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CINTRODUCERCODE")),
					CRELATIONSHIPCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CRELATIONSHIPCODE")),
					CSUBFAMILY = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CSUBFAMILY")),
					nPrevAllocation = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPREVALLOCATION")),
					NALLOCATIONAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NALLOCATIONAMOUNT")),
					NPROALLOCAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPROALLOCAMOUNT")),
					NLEDCLEARBAL = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NLEDCLEARBAL")),
					NCASHCMCC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCASHCMCC")),
					NFDRBGCMCC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NFDRBGCMCC")),
					NSTOCKWITHTM = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NSTOCKWITHTM")),
					NEODMARGIN = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NEODMARGIN")),
					NREPLEDGECASHSTK = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NREPLEDGECASHSTK")),
					NREPLEDGENONCASHSTK = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NREPLEDGENONCASHSTK")),
					NPLEDGERELEASED = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPLEDGERELEASED")),
					NREPLEDGEDSTOCK = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NRIGPLEDGE")),
					NPRVSHORT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPRVSHORT")),
					NCURRENTSHORT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCURRENTSHORT")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		/// <summary>
		/// Builds the SP_GET_SEGLUD parameter string from the exchange and the date range on the
		/// model. It prefixes a mode keyword chosen by iShowClear and maps each row into a new
		/// modSumledbrkup holding ledger, clear and MTF balances and today's receipts and payments.
		/// </summary>
		public List<Model.modSumledbrkup> funGetFunctionCalledSP(Model.modSumledbrkup pobjmodSumledbrkup, int iShowClear)
		{
			DataSet dsDataSet;
			string strSvrDate;
			// Every branch of the if/else chain assigns sqlFmt, so the null start value never
			// reaches GetDataSet.
			string sqlFmt = null;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(pobjmodSumledbrkup.sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();


				// 0 sends no keyword and 1 sends SHOWCLEAR. Any other value, including negatives,
				// falls to the last branch, so iShowClear 2 or -1 both send SHOW_TODAY_MOVEMENT.
				if (iShowClear == 0)
				{
					sqlFmt = "#EXG#" + pobjmodSumledbrkup.sExg + "#DTFROM#" + pobjmodSumledbrkup.dtfrom + "#DTTO#" + pobjmodSumledbrkup.dtto + "#CDATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "";
				}
				else if (iShowClear == 1)
				{
					sqlFmt = "SHOWCLEAR#EXG#" + pobjmodSumledbrkup.sExg + "#DTFROM#" + pobjmodSumledbrkup.dtfrom + "#DTTO#" + pobjmodSumledbrkup.dtto + "#CDATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "";

				}

				else
				{
					// For example, with sExg "NSE", the keyword is followed by "#EXG#NSE#DTFROM#",
					// the from date, "#DTTO#", the to date, "#CDATE#" and the converted server
					// date. Only the leading keyword changes between the three branches.
					sqlFmt = "SHOW_TODAY_MOVEMENT#EXG#" + pobjmodSumledbrkup.sExg + "#DTFROM#" + pobjmodSumledbrkup.dtfrom + "#DTTO#" + pobjmodSumledbrkup.dtto + "#CDATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "";

				}

				// The third argument names the procedure and repeats the date range exactly as
				// given, without date conversion. It is the same for all three modes.
				dsDataSet = obj.GetDataSet("SP_GET_SEGLUD", sqlFmt, "SP_GET_SEGLUD#DTFROM#" + pobjmodSumledbrkup.dtfrom + "#DTTO#" + pobjmodSumledbrkup.dtto + "#");

				// The mapped rows are new modSumledbrkup objects. Fields of pobjmodSumledbrkup
				// such as sExg or sLogUserCode are not copied into them.
				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.modSumledbrkup()
				{
					CCLIENTCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTCODE")),
					CTERMCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CTL_TERM_CODE")),
					NLEDBALANCE = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NLEDBALANCE")),
					NCLEARBALANCE = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLEARBALANCE")),
					NPEAKCLEARCREDIT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPEAKCLEARCREDIT")),
					NLEDBALANCEMTF = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NLEDBALANCEMTF")),
					NCLEARBALANCEMTF = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCLEARBALANCEMTF")),
					NPEAKCLEARCREDITMTF = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NPEAKCLEARCREDITMTF")),
					NTODAYRECEIPT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NTODAYRECEIPT")),
					NTODAYPAYMENT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NTODAYPAYMENT")),
					NTODAYSEPI = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NTODAYSEPI")),
					NLATERECEIPTS = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NLATERECEIPTS")),
					NUNCLEARCHQ = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNCLEARCHQS")),
					NUNCLEARRECEIPTS = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNCLEARRECEIPTS")),
					NSEBIMTFMARGINAC = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NSEBIMTFMARGINAC")),
					CACCOUNTNUMBER = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CACCOUNTNO")),
					NUNSETTLED = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNSETTLED")),
					NEPIFUNDAMT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NEPIFUNDAMT")),
					NMTFSTOCKVAL = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NMTFSTOCKVAL")),
					NFUNDAVAILABLE = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NFUNDAVAILABLE")),
					NTOTALDAYS = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NTOTALDAYS")),
					NMTFCASHCOLLATERAL = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NMTFCASHCOLLATERAL")),
					NUNCLEARCHQPAYMENT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNCLEARCHQSPAYMENT")),
					NUNCLEAROTHERPAYMENT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NUNCLEAROTHERPAYMENT")),
					NQFORETAINEDAMT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NQFORETAINEDAMT")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		/// <summary>
		/// Fetches SP_GET_ENHANCED rows for one code and maps description pairs with credit, debit
		/// and BG amounts into modEnhancedcr.
		/// </summary>
		public List<Model.modEnhancedcr> funPopEnhancedrule(string sLogUserCode, Model.BasSearch pobjBasSearch, bool bIsUpcomingpamyaments)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// This uses the two-argument GetDataSet call, and only strFrom from the search
				// object is sent, as CCODE.
				dsDataSet = obj.GetDataSet("SP_GET_ENHANCED", "#CCODE#" + pobjBasSearch.strFrom + "#ACC_DATE#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "");

				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.modEnhancedcr()
				{
					CDESCRIPTION = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CDESCRIPTION")),
					CDESCRIPTION1 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CDESCRIPTION1")),
					NCREDITAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NCREDITAMOUNT")),
					NDEBITAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NDEBITAMOUNT")),
					NBGAMOUNT = BLLConverter.GetDouble(row, DAL.A.s("DBTABLEFIELDS", "NBGBASEVALUE")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		#region " Data migration"

		/// <summary>
		/// Lists data-migration rows for a batch and status as of the server date, as
		/// modKSdatamigrate objects with up to twelve error-message remarks.
		/// </summary>
		public List<Model.modKSdatamigrate> funPopKSMigrate(string sLogUserCode, Model.BasSearch pobjBasSearch)
		{
			DataSet dsDataSet;
			string strSvrDate;

			try
			{
				strSvrDate = BLLCommonFunction.GetCurrentDate(sLogUserCode);

				DBAccess.DBAccess obj = new DBAccess.DBAccess();

				// strTo is sent as CSTATUS and strFrom as CBATCHNUMBER, so callers must put the
				// status in strTo and the batch number in strFrom. The string begins with a name
				// rather than '#', unlike the other methods.
				dsDataSet = obj.GetDataSet("SP_GET_DATAMIGROUP", "CSTATUS#" + pobjBasSearch.strTo + "#CBATCHNUMBER#" + pobjBasSearch.strFrom + "#DDATEOFIMP#" + BLLCommonFunction.javaToDotNetDate(strSvrDate) + "", "");

				// The error-message columns map in order: CERRORMESSAGE to CREMARK1, then
				// CERRORMESSAGE2 to CREMARK2, up to CERRORMESSAGE12 to CREMARK12.
				return dsDataSet.Tables[0].AsEnumerable().Select(row => new Model.modKSdatamigrate()
				{
					CCLIENTCODE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CCLIENTCODE")),
					CFIRMNUMBER = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CFIRMNUMBER")),
					DDATEOFIMP = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "DDATEOFIMP")),
					CBATCHNUMBER = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CBATCHNUMBER")),
					CSTATUS = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CSTATUS")),
					CPROCEDURE = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CPROCEDURE")),
					CREMARK1 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE")),
					CREMARK2 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE2")),
					CREMARK3 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE3")),
					CREMARK4 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE4")),
					CREMARK5 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE5")),
					CREMARK6 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE6")),
					CREMARK7 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE7")),
					CREMARK8 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE8")),
					CREMARK9 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE9")),
					CREMARK10 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE10")),
					CREMARK11 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE11")),
					CREMARK12 = BLLConverter.GetString(row, DAL.A.s("DBTABLEFIELDS", "CERRORMESSAGE12")),
				}).ToList();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				dsDataSet = null;
				strSvrDate = null;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Writes ds as XML to a file whose path is a prefix followed directly by sFileName. isProp
		/// 0 uses strTempPath as the prefix, and any other value uses DAL.A.s("GLOBAL",
		/// "PROP_FILE"). The two are joined without a separator, so the prefix must already end in
		/// one; for example "C:\temp\" + "led.xml".
		/// </summary>
		public void SaveLedger(string strTempPath, string sFileName, DataSet ds, int isProp)
		{
			// The write runs on a new thread, and the method returns before the file exists, with
			// no way for the caller to wait for it or see an exception. The caller should not
			// change ds until the write has finished. The thread is a foreground thread, so a
			// closing process waits for it.
			new System.Threading.Thread(delegate (object state)
			{
				// save as XML for Getting the information
				XmlFileWriter.DataSetToXml(ds, (isProp == 0 ? strTempPath : DAL.A.s("GLOBAL", "PROP_FILE")) + sFileName);
			}).Start();
		}
	}
}
