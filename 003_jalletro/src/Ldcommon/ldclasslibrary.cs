/*
 * Resolves a display name and then a description for a scrip code from two tables the caller
 * passes in, and returns one string. The first switch, keyed on the trimmed code, picks which
 * column of row 0 of the first table holds the name, falling back to "SCRIP NAME". The method then
 * selects the row of the second table whose DBFALIAS equals the code. When such a row exists, a
 * second switch replaces the result with that row's DESCRIP or CDESCRIP text, or with
 * "DESCRIPTION" if that cell is blank. Any exception is logged through WriteToErrorLog, recorded
 * in gcErrormessage, and makes the result null.
 */
using System;
using System.Reflection;
using System.Data;
using System.Text.RegularExpressions;
using System.Linq;
using Ldcommon;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Ldcommon
{
public partial class ldclasslibrary
{
	/// <summary>
	/// Returns one of four things: a description from the second table when a DBFALIAS row matches
	/// and the code has a case in the second switch; otherwise the name from the first table; ""
	/// for a code neither switch lists; or null after any exception. Worked example: code "5",
	/// first table row 0 LONGNAME "ABC LTD", second table row with DBFALIAS "5" and CDESCRIP
	/// "Equity" gives "Equity". With no row for "5" in the second table, it gives "ABC LTD".
	/// </summary>
	public string getdescription(string tcScripcode, DataTable toDbfalias, DataTable toChgDbfalias)
	{
		// Starts as null but is set to "" at the top of the try, so only the catch path can return
		// null.
		string functionReturnValue = null;
		// Working reference that is pointed at one caller table and then the other. The tables are
		// read in place through it, so every lookup sees the caller's own rows.
		DataTable laDt = new DataTable();
		// for fetching any error in below
		int index = 0;
		// Row count of whichever table laDt currently points at. Each case tests it for zero
		// before touching a row, so an empty table yields the fallback text instead of an
		// IndexOutOfRangeException.
		long rowcount = 0;
		DataRow[] rows;
		// A null table or code, a column missing from a table, or a bad Select filter all throw
		// inside this block and end up in the single catch below.
		try {
			functionReturnValue = "";

			//----FOR FETCHING SCRIP DESCRIPTION ----

			laDt = toDbfalias;
			// Counted once before the switch. Cases "0" and "34" rely on this value without
			// recounting, which holds because laDt still points at the first table.
			rowcount = laDt.Rows.Count;
			index = 0;

			// Codes are compared after trimming, so " 5 " selects the same case as "5". There is
			// no default branch, so an unlisted code such as "67" leaves the result as "" and
			// moves straight on to the second lookup.
			switch (tcScripcode.Trim()) {
//Functions for SSM=>0,69,70,71,72,77
case "0":
case "69":
case "70":
case "71":
case "72":
case "77":
				//get check dbfalias datatable
				laDt = toDbfalias;
				// An empty first table gives "SCRIP NAME" before Rows[0] is read, which avoids an
				// out-of-range row access.
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((!string.IsNullOrEmpty((toDbfalias.Rows[0]["SNAME"].ToString()).Trim()))) {
					//if sname exists in dbfalias throw sname value
					int mintRow = 0;
					// The blank test trims, but the returned value is the raw cell text, so "  ABC
					// " comes back with its spaces. A DBNull cell converts to "" and therefore
					// takes the fallback branch.
					functionReturnValue = Convert.ToString(laDt.Rows[mintRow]["SNAME"]);
				} else {
					functionReturnValue = "SCRIP NAME";
				}
				break;

//Functions for FM=> 5,6,9
case "5":
case "6":
case "9":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["LONGNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					// index is still 0 from before the switch, so this reads the same row 0 that
					// was tested. Later rows of the first table never affect the name.
					functionReturnValue = Convert.ToString(laDt.Rows[index]["LONGNAME"]);
				}
				break;

//Functions for IBM=> 10
case "10":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["MStInstNm"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					// Code "10" is the only code that reads MStInstNm, and the second switch has
					// no "10" case, so the text read here is final for that code even when a
					// DBFALIAS row matches.
					functionReturnValue = Convert.ToString(laDt.Rows[index]["MStInstNm"]);
				}
				break;
//Functions for RPM=> 11, 12
case "11":
case "12":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["sname"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					// DataRow's string indexer matches column names regardless of case when only
					// one column matches, so in such a table "sname" reads the same column as the
					// "SNAME" used by codes "0" and "34".
					functionReturnValue = Convert.ToString(laDt.Rows[index]["sname"]);
				}
				break;
//Functions for NGC=> 13 to 22
case "13":
case "14":
case "15":
case "16":
case "17":
case "18":
case "19":
case "20":
case "21":
case "22":
			//fetching row count
			rowcount = laDt.Rows.Count;
				// The groups that omit the laDt assignment, like this one, still read the first
				// table, because laDt was pointed at it before the switch. The recount therefore
				// equals the earlier count.
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["TrdSecurityName"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["TrdSecurityName"]);
				}
				break;
//Functions for NSX=> 23
case "23":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SHORT_NAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SHORT_NAME"]);
				}
				break;

//Functions for TASE=> 24
case "24":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty(Convert.ToString(toDbfalias.Rows[0]["SHORT_NAME"])))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					// Code "24" differs from the other SHORT_NAME case: its blank test does not
					// trim, but the returned text is trimmed. A whitespace-only SHORT_NAME
					// therefore returns "" rather than "SCRIP NAME", and "  XYZ " returns "XYZ".
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SHORT_NAME"].ToString().Trim());
				}
				break;
//Functions for MCX=> 25 to 31
case "25":
case "26":
case "27":
case "28":
case "29":
case "30":
case "31":
			//fetching row count
			rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for BSE=> 32
case "32":
		//fetching row count
			rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for NSE=> 33
case "33":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for CC
case "34":
				//get check dbfalias datatable
				laDt = toDbfalias;
				// Uses the count taken before the switch, which still describes the first table
				// because laDt is reassigned to that same table.
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					//if sname exists in dbfalias throw sname value
					int mintRow = 0;
					functionReturnValue = Convert.ToString(laDt.Rows[mintRow]["SNAME"]);
				}
				break;

//Functions for CSE => 35 to 40
case "35":
case "36":
case "37":
case "38":
case "39":
case "40":
			//fetching row count
			rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for BSX=> 41 to 43
case "41":
case "42":
case "43":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for NZX=> 44 to 46
case "44":
case "45":
case "46":
				//fetching row count
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for ASX=> 47 to 49
case "47":
case "48":
case "49":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for SGX=> 50
case "50":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for HKG=> 51 to 53
case "51":
case "52":
case "53":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for LSE=> 54
case "54":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;

//Functions for DFM=> 55
case "55":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;

//Functions for JSE=> 56
case "56":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;

//Functions for TSE=> 57
case "57":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;

//Functions for SSE=> 58
case "58":
				//fetching row count
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for SZSE=> 59 to 60
case "59":
case "60":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
//Functions for BMD=> 61
case "61":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
				//Functions for TSX=> 62
case "62":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
				//Functions for ASE=> 63
case "63":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if ((string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim()))) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
				//Functions for TCX=> 64 and 65
case "64":
case "65":
				//fetching row count
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				break;
				//Functions for ASISDEX=> 66
case "66":
				laDt = toDbfalias;
				rowcount = laDt.Rows.Count;
				if (rowcount == 0) {
					functionReturnValue = "SCRIP NAME";
				} else if (string.IsNullOrEmpty((toDbfalias.Rows[0]["SCRIPNAME"]).ToString().Trim())) {
					functionReturnValue = "SCRIP NAME";
				} else {
					functionReturnValue = Convert.ToString(laDt.Rows[index]["SCRIPNAME"]);
				}
				// After this switch the result is a name, "SCRIP NAME", or "" for an unlisted
				// code. The steps below may overwrite it.
				break;
			}

			// laDt is pointed at a new table before clearing, so the caller's first table keeps
			// its rows.
			laDt = new DataTable();
			laDt.Clear();
			//Call to CHANGE_DBFALIAS function
			laDt = toChgDbfalias;

			// From here on, laDt and rowcount describe the second table. The name found by the
			// first switch stays the result unless a matching row and a second-switch case replace
			// it.
			rowcount = laDt.Rows.Count;
			index = 0;
			rows = null;
			// Single quotes in the code are doubled so they stay inside the filter's string
			// literal. The code is used untrimmed here, unlike in both switches, so " 5" finds
			// only rows whose DBFALIAS is stored as " 5", while the switch still treats it as "5".
			rows = laDt.Select("DBFALIAS='" + tcScripcode.Replace("'", "''") + "'");

			// No matching row leaves the first lookup's result untouched. With several matches,
			// only the first row Select returns is used.
			if (rows.Length > 0)
            {

				//FINDING THE ROW INDEX
				//rows[0] has the filtered row value
				index = laDt.Rows.IndexOf(rows[0]);


				// Mirrors the first switch with these differences: "10" has no case, so its name
				// stands. Codes 5, 6, 9 and 11 read CDESCRIP and every other listed code reads
				// DESCRIP. A blank description yields "DESCRIPTION", which replaces the name
				// already found.
				switch (tcScripcode.Trim())
				{
					//Functions for SSM=>0,69,70,71,72,77
					case "0":
					case "69":
					case "70":
					case "71":
					case "72":
					case "77":
						// rowcount is now the second table's count, and index came from IndexOf on
						// the row Select returned. The cell read below is therefore on the matched
						// DBFALIAS row, not on row 0.
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = "DESCRIPTION";
						}
						else
						{
							// Returned untrimmed, like the names, so surrounding spaces in DESCRIP
							// reach the caller.
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}
						break;
					//Functions for FM=> 5,6,9
					case "5":
					// Listed as 5, 9, 6 here. Label order inside a shared case group has no effect
					// on which branch runs.
					case "9":
					case "6":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["CDESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["CDESCRIP"]));
						}

						break;
					//Functions for EM=> 11
					case "11":

						// Code "11" reads CDESCRIP, while "12", which shared a name branch with it
						// in the first switch, reads DESCRIP below. The two codes can thus draw
						// descriptions from different columns.
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["CDESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["CDESCRIP"]));
						}

						break;
					//Functions for RPM=> 12
					case "12":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for NGC=> 13 to 22
					case "13":
					case "14":
					case "15":
					case "16":
					case "17":
					case "18":
					case "19":
					case "20":
					case "21":
					case "22":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for NSX=> 23
					case "23":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for TASE=> 24
					case "24":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for MCX=> 25 to 31
					case "25":
					case "26":
					case "27":
					case "28":
					case "29":
					case "30":
					case "31":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for BSE=> 32
					case "32":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for NSE=> 33
					case "33":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for CC
					case "34":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for CSE => 35 to 40
					case "35":
					case "36":
					case "37":
					case "38":
					case "39":
					case "40":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}
						break;
					//Functions for BSX=> 41 to 43
					case "41":
					case "42":
					case "43":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}
						break;
					//Functions for NZX=> 44 to 46
					case "44":
					case "45":
					case "46":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for ASX=> 47 to 49
					case "47":
					case "48":
					case "49":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for SGX=> 50
					case "50":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for HKG=> 51 to 53
					case "51":
					case "52":
					case "53":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for LSE=> 54
					case "54":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for DFM=> 55
					case "55":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for JSE=> 56
					case "56":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for TSE=> 57
					case "57":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;

					//Functions for SSE=> 58
					case "58":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for SZSE=> 59 to 60
					case "59":
					case "60":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					//Functions for BMD=> 61
					case "61":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					case "62":


						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					case "63":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					case "64":
					case "65":

						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						break;
					case "66":
						if (rowcount == 0)
						{
							functionReturnValue = "DESCRIPTION";
						}
						else if (string.IsNullOrEmpty((laDt.Rows[index]["DESCRIP"]).ToString().Trim()))
						{
							functionReturnValue = ("DESCRIPTION");
						}
						else
						{
							functionReturnValue = (Convert.ToString(laDt.Rows[index]["DESCRIP"]));
						}

						// This switch also has no default branch, so code "10" and any unlisted
						// code keep what the first switch produced. On this success path
						// gcErrormessage is then reset to "" so no earlier message lingers.
						break;
				}
			}
            //END OF CHANGE_DBFALIAS FUNCTION
            gcErrormessage = "";
		} catch (Exception ex) {
			// The catch reuses index for the source line parsed from the stack trace. It stays 0
			// when the trace has no line information, which happens when no debug symbols are
			// loaded.
			index = 0;

			if (Regex.IsMatch(ex.StackTrace, "line [0-9]+")) {
				// A match at position 0 is not parsed, so index keeps 0 in that case.
				if (Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0) {
					index = Convert.ToInt32(Regex.Match(ex.StackTrace, "line [0-9]+").Value.Substring(5));
				}
			}
			// The message puts the method name after the "Line Number :" label and the parsed line
			// number after "Client Code :". It stays in gcErrormessage until the next successful
			// call clears it.
			gcErrormessage = ("Error in Module : " + ex.Message + Environment.NewLine + "Line Number : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + "Client Code :" + index);
			// This fixed text, the stack trace and the composed message go to WriteToErrorLog; the
			// three trailing arguments are passed as empty strings.
			string errormsg = "pure C# backend layer error";
			//Writing error log
			WriteToErrorLog(errormsg, ex.StackTrace, gcErrormessage, "", "", "");

			// A null result signals failure, distinct from "" for an unlisted code and from the
			// fallback texts.
			functionReturnValue = null;
		}
		// Single exit point: the successful and the failed paths both return through here.
		return functionReturnValue;
	}
}
}
