/*
 * Loads rows from the data layer for one user, maps each row into a model list, and returns that
 * list compressed as a clsZipFile. Each public method builds a new DAL object from the stored
 * user, takes the DataTable it returns, passes it to a Fill method, and hands the result to
 * Compressor.Execute. getBooktypeTurn has two result shapes: when the main string selects the
 * ageing report, it renames six credit columns before mapping to clientageing; otherwise it maps
 * to BookTypeTotTurnSC. The class keeps only the user object.
 */
using Model;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
	public class BLLBookTypeTotTurn : BllDisposable
	{
		/// <summary>
		/// Set once by the constructor and passed to every DAL object this class creates, so each
		/// query runs for the same user.
		/// </summary>
		private modUser currUserObj { get; set; }

		public BLLBookTypeTotTurn(modUser currUser)
		{
			currUserObj = currUser;
		}

		/// <summary>
		/// Uses the shared product-master query with fixed arguments and the shared bllCommon
		/// mapper, so the product list has the same shape as other callers get.
		/// </summary>
		public clsZipFile getProdForBookType()
		{
			System.Data.DataTable dt = new System.Data.DataTable();
			dt = new DAL.dalLDClassLibrary(currUserObj).GetProductMaster(1,0,"","","");
			List<GetProductMaster> lst = bllCommon.FillGetProductMasterSC(dt);
			return Compressor.Execute(lst, true, false, "");
		}
		/// <summary>
		/// Same pipeline as getProdForBookType, but uses the book-type DAL and the local
		/// FillExchForBookTypeSC mapper.
		/// </summary>
		public clsZipFile getExchForBooktype()
		{
			System.Data.DataTable dt = new System.Data.DataTable();
			dt = new DAL.DALBookTypeTotTurn(currUserObj).getExchForBooktype();
			return Compressor.Execute(FillExchForBookTypeSC(dt), true, false, "");
		}
		/// <summary>
		/// Passes every filter unchanged to the DAL; only tcMainstring is read here, and it picks
		/// both the report and the model the rows become.
		/// </summary>
		public clsZipFile getBooktypeTurn(string tcExchBooktypeFilter,int tnEntiredate, System.DateTime tdStartdate,System.DateTime tdEnddate,int tnIgnorefirmnumber,string tcFirmfilter,int tnEntireproduct,int tnProductcode,int tnOptTurn,string tcMainstring,string tcSubstring,int tnPreviousyear)
		{
			System.Data.DataTable dt = new System.Data.DataTable();
			dt = new DAL.DALBookTypeTotTurn(currUserObj).getBooktypeTurn(tcExchBooktypeFilter,tnEntiredate,tdStartdate,tdEnddate,tnIgnorefirmnumber,tcFirmfilter,tnEntireproduct,tnProductcode,tnOptTurn,tcMainstring,tcSubstring,tnPreviousyear);
			// An exact, case-sensitive match; any other value, including null, takes the
			// BookTypeTotTurnSC branch.
			if (tcMainstring == "Client Ageing Report")
			{
				// The renames must come before FillClientAgingSC, which reads the new names. All
				// six source columns must be present: the name indexer returns null for a missing
				// column, and setting ColumnName on it throws.
				dt.Columns["RCy_CreditTillDate"].ColumnName = "LessThen3monthsQuarter";
				dt.Columns["RPy_CreditTillDate"].ColumnName = "Between3_6monthsQuarter";
				dt.Columns["RPYr_CreditTillDate"].ColumnName = "Between6monthsandYear";
				dt.Columns["RYr_CreditTillDate"].ColumnName = "Between1_2Year";
				dt.Columns["RSYr_CreditTillDate"].ColumnName = "Between2_3Year";
				dt.Columns["TSYr_CreditTillDate"].ColumnName = "MoreThen3Year";
				return Compressor.Execute(FillClientAgingSC(dt), true, false, "");
			}
			else
				return Compressor.Execute(FillBookTypeTotTurnSC(dt), true, false, "");
		}
		/// <summary>
		/// Builds one clientageing per row, in row order, taking the client fields and the six
		/// renamed ageing columns through BLLConverter. An empty table gives an empty list.
		/// </summary>
		private List<clientageing> FillClientAgingSC(System.Data.DataTable dt)
		{
			List<clientageing> lst = new List<clientageing>();
			try
			{
				lst = (from System.Data.DataRow r in dt.Rows
					   select new clientageing()
					   {
						   OOWNCODE =BLLConverter.GetString (r, "OOWNCODE"),
						   CCLIENTNAME =BLLConverter.GetString (r, "CCLIENTNAME"),
						   NLEDGERAMOUNT =BLLConverter.GetDouble (r, "NLEDGERAMOUNT"),
						   LessThen3Months = BLLConverter.GetDouble(r, "LessThen3monthsQuarter"),
						   Between3and6Months = BLLConverter.GetDouble(r, "Between3_6monthsQuarter"),
						   Between6monthsand1Year= BLLConverter.GetDouble(r, "Between6monthsandYear"),
						   Between1and2Year= BLLConverter.GetDouble(r, "Between1_2Year"),
						   Between2and3Years= BLLConverter.GetDouble(r, "Between2_3Year"),
						   MoreThen3Years= BLLConverter.GetDouble(r, "MoreThen3Year")
					   }).ToList();
				return lst;
			}
			finally
			{
				// The return value is taken before the finally block runs, so clearing the local
				// does not change what the caller gets.
				lst = null;
			}
		}
		/// <summary>
		/// Builds one BookTypeTotTurnSC per row. The turnover, brokerage, charge and branch, region
		/// and zone columns are read by direct indexer, so each must be in the table or the indexer
		/// throws. The later name, head, manager and state columns are optional: each one is first
		/// checked with Columns.Contains and becomes an empty string when missing. One mapper can
		/// therefore serve results with or without those extra columns.
		/// </summary>
		private List<BookTypeTotTurnSC> FillBookTypeTotTurnSC(System.Data.DataTable dt)
		{
			List<BookTypeTotTurnSC> lst = new List<BookTypeTotTurnSC>();
			try
			{
				// The query runs in full when ToList is called, so any missing-column exception is
				// raised here, inside the try, and the finally still runs.
				lst = (from System.Data.DataRow r in dt.Rows
					   select new BookTypeTotTurnSC()
					   {
						   cClientcode =bllBase.String ( r["cClientcode"],true),
						   cClientname = bllBase.String(r["cClientname"], true),
						   nJobbturn =bllBase.Double (r["nJobbturn"]),
						   nJobbbrok =bllBase.Double (r["nJobbbrok"]),
						   nDelturn = bllBase.Double(r["nDelturn"]),
						   nDelbrok =bllBase.Double (r["nDelbrok"]),
						   nFutturn = bllBase.Double(r["nFutturn"]),
						   nFutbrok =bllBase.Double (r["nFutbrok"]),
						   nOptturn =bllBase.Double (r["nOptturn"]),
						   nOptbrok =bllBase.Double (r["nOptbrok"]),
						   nCurFutturn =bllBase.Double (r["nCurFutturn"]),
						   nCurFutbrok =bllBase.Double (r["nCurFutbrok"]),
						   nCurOptturn =bllBase.Double (r["nCurOptturn"]),
						   nCurOptbrok =bllBase.Double (r["nCurOptbrok"]),
						   nTotturn =bllBase.Double (r["nTotturn"]),
						   nTotbrok =bllBase.Double (r["nTotbrok"]),
						   nCharges =bllBase.Double (r["nCharges"]),
						   CBRANCHCODE = bllBase.String(r["CBRANCHCODE"], true),
						   CTEAMLEADER =bllBase.String (r["CTEAMLEADER"], true),
						   CRELATIONSHIP = bllBase.String(r["CRELATIONSHIP"], true),
						   CFAMILY = bllBase.String(r["CFAMILY"], true),
						   CSUBFAMILY = bllBase.String(r["CSUBFAMILY"], true),
						   CDEALERCODE = bllBase.String(r["CDEALERCODE"], true),
						   CINTRODUCERCODE = bllBase.String(r["CINTRODUCERCODE"], true),
						   CTERMINALCODE =bllBase.String (r["CTERMINALCODE"], true),
						   CSUBGROUP = bllBase.String(r["CSUBGROUP"], true),
						   CBRANCHNAME = bllBase.String(r["CBRANCHNAME"], true),
						   CREGIONCODE = bllBase.String(r["CREGIONCODE"], true),
						   CREGIONNAME = bllBase.String(r["CREGIONNAME"], true),
						   CZONALCODE =bllBase.String (r["CZONALCODE"], true),
						   CZONALNAME = bllBase.String(r["CZONALNAME"], true),
						   Cfamilyname = (dt.Columns.Contains("Cfamilyname") == true) ? bllBase.String(r["Cfamilyname"], true) : "",
						   Csubfamilyname = (dt.Columns.Contains("Csubfamilyname") == true) ? bllBase.String(r["Csubfamilyname"], true) : "",
						   Cdealername = (dt.Columns.Contains("Cdealername") == true) ? bllBase.String(r["Cdealername"], true) : "",
						   Cteamleadername = (dt.Columns.Contains("Cteamleadername") == true) ? bllBase.String(r["Cteamleadername"], true) : "",
						   Cintroducername = (dt.Columns.Contains("Cintroducername") == true) ? bllBase.String(r["Cintroducername"], true) : "",
						   Crelationshipname = (dt.Columns.Contains("Crelationshipname") == true) ? bllBase.String(r["Crelationshipname"], true) : "",
						   Cnationalheadcode = (dt.Columns.Contains("Cnationalheadcode") == true) ? bllBase.String(r["Cnationalheadcode"], true) : "",
						   Cnationalheadname = (dt.Columns.Contains("Cnationalheadname") == true) ? bllBase.String(r["Cnationalheadname"], true) : "",
						   Cregionalheadcode = (dt.Columns.Contains("Cregionalheadcode") == true) ? bllBase.String(r["Cregionalheadcode"], true) : "",
						   Cregionalheadname = (dt.Columns.Contains("Cregionalheadname") == true) ? bllBase.String(r["Cregionalheadname"], true) : "",
						   Cregionalmanagercode = (dt.Columns.Contains("Cregionalmanagercode") == true) ? bllBase.String(r["Cregionalmanagercode"], true) : "",
						   Cregionalmanagername = (dt.Columns.Contains("Cregionalmanagername") == true) ? bllBase.String(r["Cregionalmanagername"], true) : "",
						   Careamanagercode = (dt.Columns.Contains("Careamanagercode") == true) ? bllBase.String(r["Careamanagercode"], true) : "",
						   Careamanagername = (dt.Columns.Contains("Careamanagername") == true) ? bllBase.String(r["Careamanagername"], true) : "",
						   Cbranchmanagercode = (dt.Columns.Contains("Cbranchmanagercode") == true) ? bllBase.String(r["Cbranchmanagercode"], true) : "",
						   Cbranchmanagername = (dt.Columns.Contains("Cbranchmanagername") == true) ? bllBase.String(r["Cbranchmanagername"], true) : "",
						   Cclusterheadcode = (dt.Columns.Contains("Cclusterheadcode") == true) ? bllBase.String(r["Cclusterheadcode"], true) : "",
						   Cclusterheadname = (dt.Columns.Contains("Cclusterheadname") == true) ? bllBase.String(r["Cclusterheadname"], true) : "",
						   Cteammanagercode = (dt.Columns.Contains("Cteammanagercode") == true) ? bllBase.String(r["Cteammanagercode"], true) : "",
						   Cteammanagername = (dt.Columns.Contains("Cteammanagername") == true) ? bllBase.String(r["Cteammanagername"], true) : "",
						   CState = (dt.Columns.Contains("CState") == true) ? bllBase.String(r["CState"], true) : "",
					   }).ToList();
				return lst;
			}
			finally
			{
				// Same as the ageing mapper: the list is returned before the local is cleared.
				lst = null;
			}
		}
		/// <summary>
		/// Has no access modifier, so it is private by default. It is called only from
		/// getExchForBooktype.
		/// </summary>
		List<getSettlementMaster> FillExchForBookTypeSC(System.Data.DataTable dt)
		{
			List<getSettlementMaster> lst = new List<getSettlementMaster>();
			try
			{
				// lccode is read with the indexer and must exist. The group columns go through
				// BLLConverter.GetString instead.
				lst = (from System.Data.DataRow r in dt.Rows
					   select new getSettlementMaster()
					   {
						   // The exchange code is read from the lccode column and exposed as
						   // EXCHCODE on the settlement model; the query selects no group.
						   EXCHCODE =bllBase.String (r["lccode"],true),
						   GROUPCODE =BLLConverter.GetString (r, "GROUPCODE"),
						   GROUPNAME =BLLConverter.GetString (r, "GROUPNAME")
					   }).ToList();
				return lst;
			}
			finally
			{
				// Clearing the local here does not change the list that was already returned.
				lst = null;
			}
		}
	}
}
