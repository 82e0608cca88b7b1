/*
 * Turns DataSets from the data-access classes (clsCommon, clsDealing, clsSetup, clsBankMaster,
 * clsShare) into typed lists of master-data lookup models. Each method creates its own data-access
 * object, reads the first table of the returned DataSet and maps each row to a model through the
 * String, Int32, Double and DateTime helpers or BLLConverter. Some methods take an optional
 * filter; a non-blank filter swaps in a narrower query. The two Default methods build on their
 * list counterparts and pick one row by its IsDefault text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DAL;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.VisualBasic;
using Model;

namespace BLL;

public partial class bllCommon : BllDisposable
{
	/// <summary>
	/// Unlike the other lookups here, this method returns null rather than an empty list when no
	/// rows come back, so callers must check for null. NCORRELATE becomes "Y" only when the column
	/// is 1 and "N" for any other value. A LASTSERIESNO equal to the literal compared below is
	/// turned into "0"; any other value passes through.
	/// </summary>
	public List<getSeriesmaster> GetSeriesmaster(string EXCHCODE = "", string SERIESTYPE = "", string SERIESMONTH = "", string BRCODE = "")
	{
		clsCommon clsCommon = new clsCommon();
		DataSet dataSet = clsCommon.getSeriesMaster(EXCHCODE, SERIESTYPE, SERIESMONTH);
		// The VB ordinal comparison treats a null BRCODE like "", so only a non-empty branch code
		// takes the branch-wise path. That path replaces the unfiltered DataSet already fetched,
		// and the first result is discarded.
		if (Operators.CompareString(BRCODE, "", TextCompare: false) != 0)
		{
			dataSet = new clsCommon().GetSeriesMasterBranchWise(EXCHCODE, SERIESTYPE, SERIESMONTH, BRCODE);
		}
		// This is the only method in this group that checks for rows before reading Tables[0].
		if (DataSetExtension.HasRows(dataSet))
		{
			return dataSet.Tables[0].AsEnumerable().Select((DataRow item) => new getSeriesmaster
			{
				SERIESCODE = String(item["SERIESCODE"], true),
				SERIESDESC = String(item["SERIESDESC"], true),
				NCORRELATE = ((Int32(item["NCORRELATE"]) == 1) ? "Y" : "N"),
				SERIESTAG = String(item["SERIESTAG"], true),
				SERIESTYPE = String(item["SERIESTYPE"], true),
				SERIESMONTH = String(item["SERIESMONTH"], true),
				LASTSERIESNO = ((String(item["lastseriesno"], true) == "d dd dd d") ? "0" : String(item["lastseriesno"], true)),
				EXCHCODE = String(item["EXCHCODE"], true),
				SERIESDATE = BLLConverter.GetNullableDateTime(item, "SERIESDATE"),
				EXCOCDE = String(item["EXCOCDE"], true),
				BRCODE = String(item["BRCODE"], true),
				BANKCODE = String(item["BANKCODE"], true)
			}).ToList();
		}
		return null;
	}

	public List<getClientListQTR> GetClientListQTR()
	{
		return (from item in new clsCommon().GetClientListQTR().Tables[0].AsEnumerable()
			select new getClientListQTR
			{
				// CCLIENTCODE and CTERMCODE are both filled from FIBSACCT, so the two values are
				// always equal here.
				CCLIENTCODE = BLLConverter.GetString(item, "FIBSACCT"),
				CCLIENTNAME = BLLConverter.GetString(item, "OOWNNAME"),
				CBARANCHCOE = BLLConverter.GetString(item, "BRCODE"),
				CTERMCODE = BLLConverter.GetString(item, "FIBSACCT"),
				CFAMILYCODE = BLLConverter.GetString(item, "FAMILY"),
				CSUBFAMILY = BLLConverter.GetString(item, "SUBFAMILY"),
				CSUBGROUP = BLLConverter.GetString(item, "SUBCODE")
			}).ToList();
	}

	public List<GetAcctlookup> GetAcctlookup()
	{
		return (from item in new clsCommon().GetAcctlookup().Tables[0].AsEnumerable()
			select new GetAcctlookup
			{
				ACCTCODE = String(item["ACCTCODE"], true),
				ACCTTYPE = String(item["ACCTTYPE"], true),
				ACCTGROUP = String(item["ACCTGROUP"], true)
			}).ToList();
	}

	public List<GetSectorLookup> GetSectorLookup()
	{
		return (from item in new clsCommon().GetSectorLookup().Tables[0].AsEnumerable()
			select new GetSectorLookup
			{
				NSECTOR = Double(item["NSECTOR"]),
				CSECTOR = String(item["CSECTOR"], true)
			}).ToList();
	}

	public List<GetAnalystmaster> GetAnalystmaster()
	{
		return (from item in new clsCommon().GetAnalystMaster().Tables[0].AsEnumerable()
			select new GetAnalystmaster
			{
				ANALYSTCODE = String(item["ANALYSTCODE"], true),
				ANALYSTNAME = String(item["ANALYSTNAME"], true),
				ADDRESS1 = String(item["ADDRESS1"], true),
				ADDRESS2 = String(item["ADDRESS2"], true),
				ADDRESS3 = String(item["ADDRESS3"], true),
				CITY = String(item["CITY"], true),
				PINCODE = Double(item["PINCODE"]),
				COUNTRY = String(item["COUNTRY"], true),
				STATE = String(item["STATE"], true)
			}).ToList();
	}

	/// <summary>
	/// Narrations come from clsDealing rather than clsCommon.
	/// </summary>
	public List<getNarrationmaster> GetNarrationmaster()
	{
		return (from item in new clsDealing().GetNarrationmaster().Tables[0].AsEnumerable()
			select new getNarrationmaster
			{
				CODE = String(item["CODE"], true),
				NARRATION1 = String(item["NARRATION1"], true),
				NARRATION2 = String(item["NARRATION2"], true),
				NARRATION3 = String(item["NARRATION3"], true),
				NARRATION4 = String(item["NARRATION4"], true),
				PURPOSE = String(item["PURPOSE"], true)
			}).ToList();
	}

	/// <summary>
	/// With convert equal to 1, each firm code is decrypted in place before return. Any other value
	/// returns the codes exactly as stored.
	/// </summary>
	public List<GetFirmMaster> GetFirmMaster(int convert = 0)
	{
		List<GetFirmMaster> list = (from row in new clsCommon().GetFirmMaster().Tables[0].AsEnumerable()
			select new GetFirmMaster
			{
				CUSERFIRMCODE = String(row["CUSERFIRMCODE"], true),
				CFIRMNAME = String(row["CFIRMNAME"], true),
				NCOMMODITY = Double(row["NCOMMODITY"]),
				CSHORTNAME = String(row["CSHORTNAME"], true),
				NNBFCFIRM = Int32(row["NNBFCFIRM"])
			}).ToList();
		if (convert == 1)
		{
			foreach (GetFirmMaster item in list)
			{
				// The field is passed by ref, so the decrypted text is written straight into the
				// object held in the list. The ref also means GetFirmMaster must be a class,
				// because a field of a foreach variable of struct type cannot be passed this way.
				clsbase.BllDeCryptTripleDES(ref item.CUSERFIRMCODE);
			}
		}
		return list;
	}

	public List<GetSetupParameters> GetSetupParameters()
	{
		// The query is limited to the firm number returned by clsBase.GetCurrentFirmNumber at the
		// time of the call.
		return (from item in new clsSetup().GetSetupParameters(clsBase.GetCurrentFirmNumber()).Tables[0].AsEnumerable()
			select new GetSetupParameters
			{
				cFirmnumber = String(item["cFirmnumber"], true),
				cFirmname = String(item["cFirmname"], true),
				CFaYear = String(item["CFaYear"], true),
				DFinancialEndDate = DateTime(item["DFinancialEndDate"]),
				DFinancialStartDate = DateTime(item["DFinancialStartDate"]),
				DGlobalEndDate = DateTime(item["DGlobalEndDate"]),
				DGlobalStartDate = DateTime(item["DGlobalStartDate"]),
				DLDEndDate = DateTime(item["DLDEndDate"]),
				DLDStartDate = DateTime(item["DLDStartDate"])
			}).ToList();
	}

	/// <summary>
	/// A null, empty or whitespace CBRANCH returns the full bank list, and CBRANCHCODE is then
	/// ignored. Otherwise both values go into a bankmaster filter with BankReturnType.RetAll.
	/// </summary>
	public List<BankDetails> GetBank(string CBRANCH = "", string CBRANCHCODE = "")
	{
		// This empty DataSet is always replaced by one of the two branches below.
		DataSet dataSet = new DataSet();
		clsBankMaster clsBankMaster = new clsBankMaster();
		if (string.IsNullOrWhiteSpace(CBRANCH))
		{
			dataSet = clsBankMaster.GetBankList();
		}
		else
		{
			bankmaster bankmaster = new bankmaster();
			bankmaster.brcode = CBRANCHCODE;
			bankmaster.CBRANCH = CBRANCH;
			dataSet = clsBankMaster.GetBank(bankmaster, BankReturnType.RetAll);
		}
		return (from item in dataSet.Tables[0].AsEnumerable()
			select new BankDetails
			{
				// Bankcode and ValMember are both filled from OOWNCODE, while BankName comes from
				// FIBSACCT.
				Bankcode = String(item["OOWNCODE"], true),
				BankName = String(item["FIBSACCT"], true),
				ValMember = String(item["OOWNCODE"], true)
			}).ToList();
	}

	public List<DefaultBankDetails> GetBankDefaultOnly()
	{
		return (from item in new clsBankMaster().GetBankDefaultOnly().Tables[0].AsEnumerable()
			select new DefaultBankDetails
			{
				Bankcode = String(item["OOWNCODE"], true),
				BankName = String(item["FIBSACCT"], true)
			}).ToList();
	}

	/// <summary>
	/// The data-access object is disposed in finally even when the query throws. The exception
	/// still propagates, so the initial empty list is returned only if the query succeeds with no
	/// rows.
	/// </summary>
	public List<GetProductMaster> GetProductMaster()
	{
		List<GetProductMaster> list = new List<GetProductMaster>();
		clsCommon clsCommon = new clsCommon();
		try
		{
			list = (from item in clsCommon.GetProductMaster().Tables[0].AsEnumerable()
				select new GetProductMaster
				{
					NPRODUCTCODE = Int32(item["NPRODUCTCODE"]),
					CPRODUCTDESCRIPTION = String(item["CPRODUCTDESCRIPTION"], true),
					CPRODTYPE = String(item["CPRODTYPE"], true)
				}).OrderBy((GetProductMaster m) => m.CPRODUCTDESCRIPTION).ToList();
		}
		finally
		{
			((IDisposable)clsCommon)?.Dispose();
		}
		return list;
	}

	public List<Purposecode> GetPurposecode()
	{
		List<Purposecode> list = new List<Purposecode>();
		clsCommon clsCommon = new clsCommon();
		try
		{
			list = (from item in clsCommon.getpurposeLookup().Tables[0].AsEnumerable()
				select new Purposecode
				{
					// The CODE column is read as an integer, so the sort that follows is numeric:
					// 2 comes before 10.
					NCODE = Int32(item["CODE"]),
					CPURPOSE = String(item["PURPOSE"], true)
				}).OrderBy((Purposecode m) => m.NCODE).ToList();
		}
		finally
		{
			((IDisposable)clsCommon)?.Dispose();
		}
		return list;
	}

	/// <summary>
	/// This follows the same pattern as GetSeriesmaster. The ordinal comparison treats a null CDEPT
	/// like "", so any non-empty CDEPT replaces the full grid with the department-wise query.
	/// Unlike GetSeriesmaster, an empty table yields an empty list.
	/// </summary>
	public List<PersonalBalGrid> GetPersonalBalGrid(string CDEPT = "")
	{
		clsShare clsShare = new clsShare();
		DataSet dataSet = clsShare.GetPersonalBalGrid();
		if (Operators.CompareString(CDEPT, "", TextCompare: false) != 0)
		{
			dataSet = clsShare.GetPersonalBalGridDeptWise(CDEPT);
		}
		return (from item in dataSet.Tables[0].AsEnumerable()
			select new PersonalBalGrid
			{
				// The generic Str and Dbl slots hold owner name, firm number, holding and ML
				// holding in that order, and callers depend on this mapping.
				Str1 = String(item["OOWNNAME"], true),
				Str2 = String(item["cFirmnumber"], true),
				Dbl1 = Double(item["NHOLDING"]),
				Dbl2 = Double(item["NMLHOLDING"])
			}).ToList();
	}

	public List<GetFamilyMaster> GetFamilyMaster()
	{
		return (from item in new clsCommon().GetFamilyMaster().Tables[0].AsEnumerable()
			select new GetFamilyMaster
			{
				OOWNCODE = String(item["OOWNCODE"], true),
				FIBSACCT = String(item["FIBSACCT"], true),
				BRCODE = String(item["BRCODE"], true)
			}).ToList();
	}

	public List<GetSubfamily> GetSubfamily()
	{
		return (from item in new clsCommon().GetSubfamily().Tables[0].AsEnumerable()
			select new GetSubfamily
			{
				OOWNCODE = String(item["OOWNCODE"], true),
				FIBSACCT = String(item["FIBSACCT"], true),
				BRCODE = String(item["BRCODE"], true),
				CINTERESTCODE = String(item["CINTERESTCODE"], true)
			}).ToList();
	}

	public List<GetIntroducerMaster> GetIntroducerMaster()
	{
		return (from item in new clsCommon().GetIntroducerMaster().Tables[0].AsEnumerable()
			select new GetIntroducerMaster
			{
				OOWNCODE = String(item["OOWNCODE"], true),
				FIBSACCT = String(item["FIBSACCT"], true),
				CINTRODUCERSTATE = String(item["CINTRODUCERSTATE"], true)
			}).ToList();
	}

	public List<GetTeamLeaderMaster> GetTeamLeaderMaster()
	{
		return (from item in new clsCommon().GetTeamLeaderMaster().Tables[0].AsEnumerable()
			select new GetTeamLeaderMaster
			{
				OOWNCODE = String(item["OOWNCODE"], true),
				FIBSACCT = String(item["FIBSACCT"], true),
				CTEAMLEADERSTATE = String(item["CTEAMLEADERSTATE"], true)
			}).ToList();
	}

	public List<LayoutSC> GetLayoutLookup()
	{
		return (from item in new clsCommon().GetLayoutLookup().Tables[0].AsEnumerable()
			select new LayoutSC
			{
				LayoutName = String(item["LayoutName"], true),
				gcUserName = String(item["gcUserName"], true),
				IsDefault = String(item["IsDefault"], true)
			}).ToList();
	}

	/// <summary>
	/// Sorts by the IsDefault text in descending order and takes the first row. For example, with
	/// rows IsDefault "N" and "Y", the "Y" row comes first and is returned. If several rows tie,
	/// the stable sort returns the first of them in query order. With no rows, a new empty LayoutSC
	/// is returned instead of null.
	/// </summary>
	public LayoutSC GetLayoutDefault()
	{
		return GetLayoutLookup().OrderByDescending((LayoutSC m) => m.IsDefault).FirstOrDefault() ?? new LayoutSC();
	}

	public List<GetClientMaster> GetClientMaster()
	{
		return (from item in new clsCommon().GetClientMaster().Tables[0].AsEnumerable()
			select new GetClientMaster
			{
				OOWNCODE = String(item["OOWNCODE"], true),
				FIBSACCT = String(item["FIBSACCT"], true),
				BRCODE = String(item["BRCODE"], true),
				CTERMCODE = String(item["CTERMCODE"], true),
				SUBFAMILY = String(item["SUBFAMILY"], true),
				FAMILY = String(item["FAMILY"], true),
				DEALERCODE = String(item["DEALERCODE"], true),
				SUBCODE = String(item["SUBCODE"], true)
			}).ToList();
	}

	public List<GetEpayLookup> GetEpayLookup()
	{
		return (from item in new clsCommon().GetEpayLookup().Tables[0].AsEnumerable()
			select new GetEpayLookup
			{
				LOCATIONCODE = String(item["LOCATIONCODE"], true),
				LOCATIONNAME = String(item["LOCATIONNAME"], true),
				PRINTLOCATION = String(item["PRINTLOCATION"], true)
			}).ToList();
	}

	public List<GetCtclipgroup> GetCTCLIPGROUP()
	{
		return (from item in new clsCommon().GetCtclipgroup().Tables[0].AsEnumerable()
			select new GetCtclipgroup
			{
				CTCLBRANCHCODE = String(item["CTCLBRANCHCODE"], true),
				CTCLIPADDRESS = String(item["CTCLIPADDRESS"], true),
				CTCLIPBRANCH = String(item["CTCLBRANCHCODE"], true).Trim() + String(item["CTCLIPADDRESS"], true).Trim()
			}).ToList();
	}

	/// <summary>
	/// Reuses the same query as GetCTCLIPGROUP and keeps only the branch code. A branch with
	/// several rows appears once per row, because duplicates are not removed.
	/// </summary>
	public List<GetELTALIOBranchMaster> GetELTALIOBranchMaster()
	{
		return (from item in new clsCommon().GetCtclipgroup().Tables[0].AsEnumerable()
			select new GetELTALIOBranchMaster
			{
				CTCLBRANCHCODE = String(item["CTCLBRANCHCODE"], true)
			}).ToList();
	}

	public List<LetterLayout> GetLetterLayout()
	{
		return (from item in new clsCommon().GetLetterLayout().Tables[0].AsEnumerable()
			select new LetterLayout
			{
				LayoutName = String(item["LayoutName"], true),
				IsDefault = String(item["IsDefault"], true)
			}).ToList();
	}

	/// <summary>
	/// Picks a row the same way as GetLayoutDefault: the first row by descending IsDefault text, or
	/// a new empty LetterLayout when the table has no rows.
	/// </summary>
	public LetterLayout GetLetterLayoutDefault()
	{
		return GetLetterLayout().OrderByDescending((LetterLayout m) => m.IsDefault).FirstOrDefault() ?? new LetterLayout();
	}
}
