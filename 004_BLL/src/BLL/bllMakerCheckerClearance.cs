/*
 * Loads journal voucher data for maker-checker clearance and passes a clearance answer to the data
 * layer, logging each call in the option history first. getJVCheckerMakerData maps the two tables
 * of one DataSet into header and detail lists and returns them as one compressed container.
 * InsertMakerChecker forwards its arguments and raises an exception when the returned text carries
 * an error. Both methods build their data-layer objects from the user passed to the constructor.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
	public class bllMakerCheckerClearance : BllDisposable
	{
		/// <summary>
		/// User context set once by the constructor and handed to every data-layer object these
		/// methods create.
		/// </summary>
		private modUser currUserobj;

		#region Constructors
		public bllMakerCheckerClearance(modUser vCurrUserObj)
		{
			currUserobj = vCurrUserObj;
		}
		#endregion

		public clsZipFile getJVCheckerMakerData(modMakerCheckerClearanceparam param)
		{
			dalLDClassLibrary oDAL = new dalLDClassLibrary(currUserobj);
			var cTable = "JVJournalDetails";
			var cItem = "Maker Checker";
			// The history entry is written before the query runs, so the view is logged even if
			// fetching or mapping later fails; both period dates appear in day/month/year form.
			oDAL.OptionHistory(cTable, cItem + " for the period " + Convert.ToDateTime(param.tdStartdate).ToString("dd/MM/yyyy") + " to " + Convert.ToDateTime(param.tdEnddate).ToString("dd/MM/yyyy"), ActionTypes.ReportView, System.Environment.MachineName);
			List<modJVJournal> lstJVJournal = new List<modJVJournal>();
			List<modJVJournaldetails> lstJVJournaldetails = new List<modJVJournaldetails>();
			// Mapping relies on table order: table 0 holds the detail lines and table 1 the
			// journal headers, and a result with fewer tables fails on indexing.
			var ds = new dalMakerCheckerClearance(currUserobj).getJVCheckerMakerData(param);
			lstJVJournaldetails = (from rw in ds.Tables[0].Rows.Cast<DataRow>()
								   select new modJVJournaldetails()
								   {
									   CJVNUMBER = BLLConverter.GetString(rw, "CJVNUMBER"),
									   DJVDATE = BLLConverter.GetDateTime(rw, "DJVDATE"),
									   CCLIENTCODE = BLLConverter.GetString(rw, "CCLIENTCODE"),
									   CCLIENTNAME = BLLConverter.GetString(rw, "CCLIENTNAME"),
									   CFAMILYCODE = BLLConverter.GetString(rw, "CFAMILYCODE"),
									   CSUBCODE = BLLConverter.GetString(rw, "CSUBCODE"),
									   CTERMINALCODE = BLLConverter.GetString(rw, "CTERMINALCODE"),
									   CSUBFAMILY = BLLConverter.GetString(rw, "CSUBFAMILY"),
									   CDEALERCODE = BLLConverter.GetString(rw, "CDEALERCODE"),
									   CTEAMLEADER = BLLConverter.GetString(rw, "CTEAMLEADER"),
									   CINTRODUCERCODE = BLLConverter.GetString(rw, "CINTRODUCERCODE"),
									   CRELATIONSHIPCODE = BLLConverter.GetString(rw, "CRELATIONSHIPCODE"),
									   CDRCR = BLLConverter.GetString(rw, "CDRCR"),
									   NDRAMOUNT = BLLConverter.GetDouble(rw, "NDRAMOUNT"),
									   NCRAMOUNT = BLLConverter.GetDouble(rw, "NCRAMOUNT"),
									   CJVDESC1 = BLLConverter.GetString(rw, "CJVDESC1"),
									   CJVDESC2 = BLLConverter.GetString(rw, "CJVDESC2"),
									   CJVDESC3 = BLLConverter.GetString(rw, "CJVDESC3"),
									   CJVDESC4 = BLLConverter.GetString(rw, "CJVDESC4"),
									   CEXCHANGE = BLLConverter.GetString(rw, "CEXCHANGE"),
									   CBOOKTYPE = BLLConverter.GetString(rw, "CBOOKTYPE"),
									   NSETTLEMENT = BLLConverter.GetInt32(rw, "NSETTLEMENT"),
									   NJOURNALTYPE = BLLConverter.GetInt32(rw, "NJOURNALTYPE"),
									   COPERATOR = BLLConverter.GetString(rw, "COPERATOR"),



								   }).ToList();


			// Header rows are given the fixed RowState "Common" rather than a value read from the
			// row.
			lstJVJournal = (from rw in ds.Tables[1].Rows.Cast<DataRow>()
							select new modJVJournal()
							{
								CJVNUMBER = BLLConverter.GetString(rw, "CJVNUMBER"),
								CEXCHANGE = BLLConverter.GetString(rw, "CEXCHANGE"),
								CBRANCHCODE = BLLConverter.GetString(rw, "CBRANCHCODE"),
								NDRAMOUNT = BLLConverter.GetDouble(rw, "NDRAMOUNT"),
								NCRAMOUNT = BLLConverter.GetDouble(rw, "NCRAMOUNT"),
								COPERATOR = BLLConverter.GetString(rw, "COPERATOR"),
								DESELECT = BLLConverter.GetString(rw, "DESELECT"),
								RowState = "Common",
								cEntrycreatedby= BLLConverter.GetString(rw, "cEntrycreatedby"),


							}).ToList();
			List<ListContainer> lst = new List<ListContainer>();
			// Each list is serialised to bytes on its own and combined with the header list first
			// and the detail list second, so a reader must unpack them in that order.
			lst = Compressor.AddCollection(Compressor.ExeByte(lstJVJournal), Compressor.ExeByte(lstJVJournaldetails));

			return Compressor.Execute(lst);
		}

		public string InsertMakerChecker(int indeleteanswer, string icjvdetail)
		{
			// Logged under the report-view action type, with the raw detail string appended to the
			// history text.
			new dalLDClassLibrary(currUserobj).OptionHistory("JVJournalDetails", "Maker Checker - InsertMakerChecker List" + Convert.ToString(icjvdetail), ActionTypes.ReportView, System.Environment.MachineName);

			string result = string.Empty;
			result = new dalMakerCheckerClearance(currUserobj).InsertMakerChecker(indeleteanswer, icjvdetail);
			string errmsg = string.Empty;
			// The data layer reports failure inside its returned string, so HasError extracts the
			// message and raises it as an exception; otherwise the result is returned unchanged.
			if (ErrorHelper.HasError(result, out errmsg)) { throw new Exception(errmsg); }
			return result;
		}
	}
}
