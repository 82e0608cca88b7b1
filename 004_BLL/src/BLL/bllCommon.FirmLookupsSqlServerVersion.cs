/*
 * Reads firm settings and master lookup tables from the database through Common.GetdtOnly and
 * turns each DataRow into a Model object with ConvertTo or a LINQ projection. Column values are
 * converted by the class's String, Int32, Double and StringWithoutTrim helpers or by
 * BLLConverter.GetInt32. Methods that return one record give null when their table has no rows,
 * and the list methods return one item per row. Several mappings check the table's columns before
 * reading, so a column the query does not return becomes an empty string or 0 rather than a failed
 * lookup.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;

namespace BLL
{
	public partial class bllCommon : BllDisposable
	{
		public FirmBehaviour GetFirmBehaviour()
		{
			// Every column is selected, but only the twelve mapped below are read, so each of them
			// must exist in FIRMBEHAVIOUR.
			DataTable table = Common.GetdtOnly("select * from FIRMBEHAVIOUR");
			// First() throws on an empty sequence, so the row count is checked before converting.
			if (table.Rows.Count > 0)
			{
				DataTable dt = table;
				// ConvertTo maps every row, but only the first result is returned; any further
				// rows are ignored.
				return dt.ConvertTo((DataRow r) => new FirmBehaviour
				{
					Incdecbrokerage = Double(r["IncdecBrokerage"]),
					IncdecMarket = Double(r["IncdecMarket"]),
					IncdecNet = Double(r["IncdecNet"]),
					Institutionrateupdate = Int32(r["InstitutionRateUpdate"]),
					DisallowCashinstrate = Int32(r["DisallowCashInstRate"]),
					nBseautocustodian = Int32(r["nBseAutoCustodian"]),
					nRunTurnbrokonrefresh = Int32(r["nRunTurnbrokOnRefresh"]),
					nMaxbrokallowed = Double(r["nMaxbrokAllowed"]),
					nCclposting = Int32(r["nCclPosting"]),
					nGlobalproductcharge = Int32(r["nGlobalProductCharge"]),
					nRunlotforinstitution = Int32(r["nRunLotForInstitution"]),
					ninstshortcodefield = Int32(r["ninstshortcodefield"])
				}).First();
			}
			// Reached only when FIRMBEHAVIOUR is empty, so callers must handle a null result.
			return null;
		}

		/// <summary>
		/// Reads StationCreations and returns its first row as a FirmCreationSC, or null when the
		/// table is empty.
		/// </summary>
		public FirmCreationSC GetFirmCreationSC(string CFIRMCODE = null, string CFIRMNAME = null, string CUSERFIRMCODE = null, string CADDRESS1 = null, string CADDRESS2 = null, string CADDRESS3 = null, string CBACKUPREMINDER = null, string CSTARTFINANCIALYEAR = null, string CENDFINANCIALYEAR = null, string CDATADRIVE = null, string CDATADIRECTORY = null, string CCONNECTION = null, string CDATASOURCENAME = null, string CDATASTORE = null, string CSHORTNAME = null, string CREGADDRESS1 = null, string CREGADDRESS2 = null, string CREGADDRESS3 = null, double NCOMMODITY = 0.0, string CEMAILID = null, string CFAXNUMBER = null, string CTELEPHONENUMBER = null, double NIGNORERISKTRADE = 0.0, double NIGNORERISKFINANCIAL = 0.0, double NIGNORERISKBENEFICIARY = 0.0, double NIGNOREMASTERPICKUP = 0.0, string CCOMPLIANCEOFFICER = null, string CCOMPLIANCEEMAILID = null, string CCOMPLIANCECONTACT = null, double NNBFCFIRM = 0.0, string CTECHTELNUMBER = null, string CTECHEMAILID = null, string CCUSTTELNUMBER = null, string CCUSTEMAILID = null, double NCLIENTLEVEL = 0.0, double NIGNORETERMINALPICKUP = 0.0)
		{
			// The query has no filter, so the result does not depend on which arguments are
			// passed.
			DataTable dt = Common.GetdtOnly("select * from StationCreations");
			if (dt.Rows.Count > 0)
			{
				// FirmCreationSC's string properties are filled by String and its numeric ones by
				// Double, all from the same column of the row.
				return dt.ConvertTo((DataRow r) => new FirmCreationSC
				{
					CFIRMCODE = String(r["StationCode"]),
					CFIRMNAME = String(r["StationCode"]),
					CUSERFIRMCODE = String(r["StationCode"]),
					CADDRESS1 = String(r["StationCode"]),
					CADDRESS2 = String(r["StationCode"]),
					CADDRESS3 = String(r["StationCode"]),
					CBACKUPREMINDER = String(r["StationCode"]),
					CSTARTFINANCIALYEAR = String(r["StationCode"]),
					CENDFINANCIALYEAR = String(r["StationCode"]),
					CDATADRIVE = String(r["StationCode"]),
					CDATADIRECTORY = String(r["StationCode"]),
					CCONNECTION = String(r["StationCode"]),
					CDATASOURCENAME = String(r["StationCode"]),
					CDATASTORE = String(r["StationCode"]),
					CSHORTNAME = String(r["StationCode"]),
					CREGADDRESS1 = String(r["StationCode"]),
					CREGADDRESS2 = String(r["StationCode"]),
					CREGADDRESS3 = String(r["StationCode"]),
					NCOMMODITY = Double(r["StationCode"]),
					CEMAILID = String(r["StationCode"]),
					CFAXNUMBER = String(r["StationCode"]),
					CTELEPHONENUMBER = String(r["StationCode"]),
					NIGNORERISKTRADE = Double(r["StationCode"]),
					NIGNORERISKFINANCIAL = Double(r["StationCode"]),
					NIGNORERISKBENEFICIARY = Double(r["StationCode"]),
					NIGNOREMASTERPICKUP = Double(r["StationCode"]),
					CCOMPLIANCEOFFICER = String(r["StationCode"]),
					CCOMPLIANCEEMAILID = String(r["StationCode"]),
					CCOMPLIANCECONTACT = String(r["StationCode"]),
					NNBFCFIRM = Double(r["StationCode"]),
					CTECHTELNUMBER = String(r["StationCode"]),
					CTECHEMAILID = String(r["StationCode"]),
					CCUSTTELNUMBER = String(r["StationCode"]),
					CCUSTEMAILID = String(r["StationCode"]),
					NCLIENTLEVEL = Double(r["StationCode"]),
					NIGNORETERMINALPICKUP = Double(r["StationCode"])
				}).FirstOrDefault();
			}
			// Reached only when StationCreations has no rows.
			return null;
		}

		public List<Booktype> GetBooktype()
		{
			// Every column is selected so the checks below can test which of the four expected
			// columns the table actually has.
			DataTable dataTable = Common.GetdtOnly("select * from booktype");
			// Iterating dataTable.Rows directly means an empty table yields an empty list rather
			// than null.
			return (from DataRow r in dataTable.Rows
				select new Booktype
				{
					// The column checks run against the table schema, so they give the same answer
					// for every row; a missing column gives string.Empty for that property on all
					// rows.
					BookType = (dataTable.Columns.Contains("booktype") ? String(r["booktype"]) : string.Empty),
					Code = (dataTable.Columns.Contains("BookCode") ? String(r["BookCode"]) : string.Empty),
					GroupCode = (dataTable.Columns.Contains("GroupCode") ? String(r["GroupCode"]) : string.Empty),
					CdslBook = (dataTable.Columns.Contains("CDSLType") ? String(r["CDSLType"]) : string.Empty)
				}).ToList();
		}

		public List<Scriplist> Getscriplist()
		{
			// Only the two mapped columns are fetched, so both must exist in Scriplist.
			DataTable dt = Common.GetdtOnly("select SCRIPCODE,SCRIPNAME from Scriplist");
			// SCRIPCODE goes through StringWithoutTrim while SCRIPNAME goes through String, so the
			// two values are converted differently.
			return dt.ConvertTo((DataRow r) => new Scriplist
			{
				SCRIPCODE = StringWithoutTrim(r["SCRIPCODE"]),
				SCRIPNAME = String(r["SCRIPNAME"])
			});
		}

		public List<GetBranchMaster> GetBranch()
		{
			// ISNULL turns a null NCORNERR into an empty string in the result set, though only
			// eight of the selected columns are mapped below.
			DataTable dt = Common.GetdtOnly("select CROCODE,CRONAME,CZOCODE,CZONAME,BRANCHCODE,BRANCHNAME,NCORNERCODE,NCORNERNAME,NACTIVATION,OLDBRANCHCODE, CCONNECTION, nfundedstock,NCORNERINVESTSUM,NCORNERINVESTMENT,ISNULL(NCORNERR,'') as NCORNERR,nmargincalc from Branch");
			// NACTIVATION has no column check and is read through BLLConverter.GetInt32 with the
			// row and the column name.
			return dt.ConvertTo((DataRow r) => new GetBranchMaster
			{
				OLDBRANCHCODE = (dt.Columns.Contains("OLDBRANCHCODE") ? String(r["OLDBRANCHCODE"]) : ""),
				BRANCHCODE = (dt.Columns.Contains("BRANCHCODE") ? String(r["BRANCHCODE"]) : ""),
				BRANCHNAME = (dt.Columns.Contains("BRANCHNAME") ? String(r["BRANCHNAME"]) : ""),
				CROCODE = (dt.Columns.Contains("CROCODE") ? String(r["CROCODE"]) : ""),
				CRONAME = (dt.Columns.Contains("CRONAME") ? String(r["CRONAME"]) : ""),
				CZOCODE = (dt.Columns.Contains("CZOCODE") ? String(r["CZOCODE"]) : ""),
				CZONAME = (dt.Columns.Contains("CZONAME") ? String(r["CZONAME"]) : ""),
				NACTIVATION = BLLConverter.GetInt32(r, "NACTIVATION")
			});
		}

		public List<GetBenMaster> GetBen()
		{
			// NPRODUCTCODE, NNBFCAPPROVEDSCRIPS and NCMACCOUNT default to 0 when their column is
			// absent, and the string fields default to an empty string.
			DataTable dt = Common.GetdtOnly("select CFIRMNUMBER, CBENDPCODE, CBENDPID, CDESCRIPTION, CMARGINACCOUNT, CSEGMENT, NPRODUCTCODE, NNBFCAPPROVEDSCRIPS, CMARGINEXCHANGE, CDEPOSITORY,nSelect,nCMAccount,nFundedstock,NminmargincalcAcc from BenMaster");
			// NSelect is set to true on every row whatever the nSelect column holds, and
			// nFundedstock is read through BLLConverter.GetInt32 with no column check.
			return dt.ConvertTo((DataRow r) => new GetBenMaster
			{
				CFIRMNUMBER = (dt.Columns.Contains("CFIRMNUMBER") ? String(r["CFIRMNUMBER"]) : ""),
				CBENDPCODE = (dt.Columns.Contains("CBENDPCODE") ? String(r["CBENDPCODE"]) : ""),
				CBENDPID = (dt.Columns.Contains("CBENDPID") ? String(r["CBENDPID"]) : ""),
				CDESCRIPTION = (dt.Columns.Contains("CDESCRIPTION") ? String(r["CDESCRIPTION"]) : ""),
				CMARGINACCOUNT = (dt.Columns.Contains("CMARGINACCOUNT") ? String(r["CMARGINACCOUNT"]) : ""),
				CSEGMENT = (dt.Columns.Contains("CSEGMENT") ? String(r["CSEGMENT"]) : ""),
				NPRODUCTCODE = (dt.Columns.Contains("NPRODUCTCODE") ? Int32(r["NPRODUCTCODE"]) : 0),
				NNBFCAPPROVEDSCRIPS = (dt.Columns.Contains("NNBFCAPPROVEDSCRIPS") ? Int32(r["NNBFCAPPROVEDSCRIPS"]) : 0),
				CMARGINEXCHANGE = (dt.Columns.Contains("CMARGINEXCHANGE") ? String(r["CMARGINEXCHANGE"]) : ""),
				CDEPOSITORY = (dt.Columns.Contains("CDEPOSITORY") ? String(r["CDEPOSITORY"]) : ""),
				NCMACCOUNT = (dt.Columns.Contains("NCMACCOUNT") ? Int32(r["NCMACCOUNT"]) : 0),
				NSelect = true,
				nFundedstock = BLLConverter.GetInt32(r, "nFundedstock")
			});
		}
	}
}
