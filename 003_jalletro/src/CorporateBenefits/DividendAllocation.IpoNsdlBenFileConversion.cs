/*
 * Turns a fixed-width NSDL benpos text file into an in-memory table shaped like DEMATDPOSITION,
 * for MF books only, and returns it instead of writing a file. It first checks the process
 * bitness, the open connection, the input file and the settlement master. It then reads every line
 * of the file against a single ISIN from the ISIN master and batch-updates DEMATDPOSITION. Each
 * row is then enriched with beneficiary details from companybenposmaster. The caller's shared
 * loLdcommon carries the connection, the data adapter and the status text: on success
 * gcErrormessage starts with "OK", and on failure it holds the reason and the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CorporateBenefits;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
		#region IpoNsdlbenfileconversion Method
		public System.Data.DataTable IpoNsdlbenfileconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement,
			Ldcommon.ldclasslibrary loLdcommon, string tcNsdlbenfile, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation, 
			Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters)
		{
			//<Method>
			/*
			Description     :   Process NSDL Benpos into POA File
            Parameters      :   Sessionid / Exchange Code / Booktype Code / Settlement / Tran date
			Returns         :   Success / Failure 
            */
			//</Method>

			if (Environment.Is64BitOperatingSystem == true)
			{
				// On a 64-bit OS only a 64-bit process may continue; a 32-bit process on a 32-bit
				// OS passes this check.
				if (Environment.Is64BitProcess == false)
				{
					loLdcommon.gcErrormessage = "Please use 64bit build.";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
			}
			//<Reopen Connection>
			if (loLdcommon.gcConn.State != ConnectionState.Open)
			{
				loLdcommon.gcErrormessage = "Error connecting to database!...";
				return null;
			}
			//</Reopen Connection>
			//<Declaration>
			DataTable loComtable = new DataTable();
			DataTable loTmpDataTable = new DataTable();
			// Declared outside the try so the catch block can close the reader if parsing throws.
			StreamReader sr = null;
			string sqlstring = string.Empty;
			int lnSessionid;
			string fpath;
			Boolean dirstatus;
			//</Declaration>
			try
			{
				if(string.IsNullOrEmpty(tcNsdlbenfile))
				{
					loLdcommon.gcErrormessage = "NSDL benfile can not be null.";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				if (tcBooktypecode.Trim() != "M")
				{
					loLdcommon.gcErrormessage = "POA Files are generated for Only for MF Books";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				if(!System.IO.File.Exists(tcNsdlbenfile))
				{
					loLdcommon.gcErrormessage = "NSDL benpos file " + tcNsdlbenfile + " does not exist.";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}

				// This fixed value is passed to the settlement master lookup and later used as the
				// dtdocno filter on companybenposmaster.
				lnSessionid = 5;
				//<Read Settlmentmaster>
				loTmpDataTable = loAldeRia.getSettlementmaster(tnDatasessionid, lnSessionid, tcExchangecode, tcBooktypecode, tnSettlement, DateTime.Now, loLdcommon);
				// getSettlementmaster reports status through gcErrormessage, so success is judged
				// by its "OK" prefix rather than by the returned table.
				if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
				{
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				if (loTmpDataTable.Rows.Count == 0)
				{
					loLdcommon.gcErrormessage = "Particular Settlement Detail does not is Exists";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}

				//<Check Filepath is Found Else create directory>
				fpath = string.Empty;
				// A blank path falls back to the system temp folder; a missing folder is created,
				// and a failed creation returns null with the connection left as it is.
				if (tcFilepath.Trim() == "")
				{
					fpath = System.IO.Path.GetTempPath();
				}
				else
				{
					fpath = tcFilepath.Trim();
				}
				if (!Directory.Exists(fpath))
				{
					dirstatus = loLdcommon.Createdirectory(fpath);
					if (!dirstatus)
					{
						return null;
					}
				}
				//</Check Filepath is Found Else create directory>

				//<Temp table>
				sqlstring = string.Empty;
				sqlstring = "\n " + "Select systemdate, dpid, DecoderDpid, tmpexclearingnum, userclientid,";
				sqlstring = sqlstring + "\n " + "userusername, exchangencode, bookNType, ReportDate,";
				sqlstring = sqlstring + "\n " + "ReportTime,isincode, Settlementnumber, TotQty,";
				sqlstring = sqlstring + "\n " + "Paybin, NsdlTransactionbatch, NsdlClientBatch, isinqty,";
				sqlstring = sqlstring + "\n " + "macharacc, masegacc, mabookcode, mashareqty,";
				sqlstring = sqlstring + "\n " + "saclient, masepos, icdpid, icclientid,";
				sqlstring = sqlstring + "\n " + "icconsidn, hoseqty, hofreezeqty, hotxnseqty,";
				sqlstring = sqlstring + "\n " + "icposstatus, icclosebalacc, icnotcredituptoqty, icposclocking, "; 
				sqlstring = sqlstring + "\n " + "clidtemp, accidtemp, poaidtemp,poassidtemp,"; 
				sqlstring = sqlstring + "\n " + "benclientname, dpidtemp, holderidtemp, Draka, dpmicrnumber, ";
				sqlstring = sqlstring + "\n " + "facedecidtemp, reqqtytemp, fillqtytemp, taxflagstatustemp ";
				//create temp table
				
				sqlstring = sqlstring + "\n " + "from DEMATDPOSITION where 1=2 ";
				// The condition 1=2 returns no rows, so Fill only copies the DEMATDPOSITION column
				// layout into loComtable.
				loLdcommon.moDataadapter = new OracleDataAdapter(sqlstring, loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(loComtable);

				//</Temp table>

				//<Read Isinmaster>
				DataTable loTmpIsinmaster = loLdmasters.getIsinmaster(1, 1, loLdcommon.gcFirmnumber, "", "", tcBackend, 1, loLdcommon);
				// getIsinmaster signals success with a "00" prefix, unlike the "OK" prefix checked
				// for the settlement master.
				if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
				{
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}

				string fileisin = null;
				sr = File.OpenText(tcNsdlbenfile);
				// The first line is a header: the 8 characters from index 2 are taken as the DP id
				// and prefixed to every client id below.
				var Dpid = sr.ReadLine().Substring(2, 8);
				DataRow[] loselecteddatarows = null;
				var lcholderid = new List<string>();
				var lcaccno = new List<string>();

				// Peek returns -1 at end of stream, so each remaining line is read as one holding
				// record.
				while (sr.Peek() != -1)
				{
					var line = sr.ReadLine();
					if (string.IsNullOrEmpty(fileisin))
					{
						// Characters 27 to 39 (13 characters) hold the ISIN. The first record
						// fixes it and looks it up once; every later record must carry the same
						// ISIN.
						fileisin = line.Substring(27, (39 - 27) + 1);
						loselecteddatarows = loTmpIsinmaster.Select("isin='" + fileisin + "'");
						if (loselecteddatarows.Length == 0)
						{
							loLdcommon.gcErrormessage = "Particular Isin Code" + fileisin + " not found in Isin Master.";
							if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); };
							if (sr != null) { sr.Close(); };
							return null;
						}
					}
					else if (fileisin != line.Substring(27, (39 - 27) + 1))
					{
						loLdcommon.gcErrormessage = "All Isin Codes not matching." + fileisin + line.Substring(27, (39 - 27) + 1) + " ";
						if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); };
						if (sr != null) { sr.Close(); };
						return null;
					}
					DataRow loRow = loComtable.NewRow();
					// clidtemp is the 8-character DP id plus the 8 characters at 17..24. For
					// example, header id "IN300123" and client "10004567" give "IN30012310004567".
					loRow["clidtemp"] = Dpid + line.Substring(17, (24 - 17) + 1);
					loRow["accidtemp"] = line.Substring(25, (26 - 25) + 1);
					loRow["poaidtemp"] = line.Substring(39, (40 - 39) + 1);
					loRow["poassidtemp"] = "";
					loRow["draka"] = "";
					// The 18 characters at 41..58 are read as a number with three implied
					// decimals, so "000000000000125000" becomes 125000 / 1000 = 125. A non-numeric
					// field throws and lands in the catch block.
					loRow["reqqtytemp"] = Convert.ToDouble(line.Substring(41, (58 - 41) + 1))/1000;
					loRow["fillqtytemp"] = 0;
					loRow["isincode"] = fileisin;
					// The DP MICR number and the face value come from the matched ISIN master row,
					// so every record gets the same values.
					loRow["dpmicrnumber"] = Convert.ToString(loselecteddatarows[0]["dpmicrnumber"]);
					loRow["facedecidtemp"] = Convert.ToString(loselecteddatarows[0]["facevalue"]);
					loRow["benclientname"] = "";
					loRow["dpidtemp"] = "";
					loRow["holderidtemp"] = "";
					loRow["taxflagstatustemp"] = "";
					loComtable.Rows.Add(loRow);
					// The two lists stay index-aligned, with one entry per record, and feed the
					// array-bound update below.
					lcholderid.Add(Dpid);
					// Only the 8-character client part is stored here, not the combined clidtemp
					// value.
					lcaccno.Add(line.Substring(17, (24 - 17) + 1));
				}
				sr.Close();
				OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
				OracleTransaction txn = null;
				// With no records in the file the update and the transaction are skipped entirely.
				if (lcholderid.Count > 0)
				{

					cmd.CommandText = "Update DEMATDPOSITION";
					cmd.CommandText += "\n set FillQtytemp =:req_Qty,draka =:stockname";
					cmd.CommandText += "\n where clidtemp = :CLIENT_ID and accidtemp = :ACCOUNT_ID";
					cmd.CommandType = CommandType.Text;
					txn = loLdcommon.gcConn.BeginTransaction();
					cmd.Transaction = txn;
					cmd.BindByName = true;
					// ArrayBindCount makes one ExecuteNonQuery run the statement once per list
					// element, with each parameter supplying an array of that length.
					cmd.ArrayBindCount = lcholderid.ToArray().Count();
					cmd.Parameters.Clear();
					OracleParameter pname1 = new OracleParameter("CLIENT_ID", OracleDbType.Char, 10, ParameterDirection.Input);
					cmd.Parameters.Add(pname1).Value = lcholderid.ToArray();
					OracleParameter pname2 = new OracleParameter("ACCOUNT_ID", OracleDbType.Char, 10, ParameterDirection.Input);
					cmd.Parameters.Add(pname2).Value = lcaccno.ToArray();
					cmd.ExecuteNonQuery();
					txn.Commit();
				}


				var loDyntable = new DataTable();
				sqlstring = "\n " + "select mclientid,";
				// Builds one display string by trimming the client, nominee and address parts and
				// adding each non-null part with a leading space.
				sqlstring = sqlstring + "\n " + "trim(mclientname1)||decode(trim(mclientname2),null,'',' '||trim(mclientname2))||decode(trim(mclientname3),null,'',' '||trim(mclientname3))||decode(trim(mtname1),null,'',' '||trim(mtname1))||decode(trim(mtname2),null,'',' '||trim(mtname2))||decode(trim(mtname3),null,'',' '||trim(mtname3))||decode(trim(mtaddress1),null,'',' '||trim(mtaddress1))||decode(trim(mtaddress2),null,'',' '||trim(mtaddress2))||decode(trim(mtaddress3),null,'',' '||trim(mtaddress3))||decode(trim(mtcity),null,'',' '||trim(mtcity))||decode(trim(mtstate),null,'',' '||trim(mtstate))||decode(trim(mtcountry),null,'',' '||trim(mtcountry))||decode(trim(mtpincode),null,'',' '||trim(mtpincode)) as  benecifiryname,";
				sqlstring = sqlstring + "\n " + "mdpid,maccountno,Taxstatus as taxflagstatus,mholdername1,mholdername2,mholdername3,";
				sqlstring = sqlstring + "\n " + "mfolionumber,mclientname1,mclientname2,mclientname3,mtname1,mtname2,";
				sqlstring = sqlstring + "\n " + "mtname3,mtaddress1,mtaddress2,mtaddress3,mtcity,mtstate,mtcountry,";
				sqlstring = sqlstring + "\n " + "mtpincode ";
				sqlstring = sqlstring + "\n " + "from companybenposmaster ";
				// Only firmnumber is bound; the session value is concatenated into the SQL text.
				sqlstring = sqlstring + "\n " + "where firmnumber=:firmnumber and dtdocno =" + lnSessionid;
				loLdcommon.moDataadapter = new OracleDataAdapter(sqlstring, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.BindByName = true;
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", OracleDbType.Char).Value = loLdcommon.gcFirmnumber;
				loLdcommon.moDataadapter.Fill(loDyntable);
				if (loDyntable.Rows.Count > 0)
				{

					// Each output row is matched by splitting its 16-character clidtemp back into
					// the DP id and the client part, each padded to 10 characters. For example,
					// "IN30012310004567" looks up mclientid 'IN300123  ' and maccountno '10004567
					// '.
					for (var l = 0; l <= loComtable.Rows.Count - 1; l += 1)
					{
						DataRow[] rows;
						rows = loDyntable.Select("mclientid='" + Convert.ToString(loComtable.Rows[l]["clidtemp"]).Substring(0, 8).PadRight(10, ' ') +  "' and maccountno='" + Convert.ToString(loComtable.Rows[l]["clidtemp"]).Substring(8, 8).PadRight(10, ' ') + "'");
						// Rows with no beneficiary match keep the empty strings set during
						// parsing.
						if (rows.Length > 0)
						{
							loComtable.Rows[l]["benclientname"] = Convert.ToString(rows[0]["benecifiryname"]);
							loComtable.Rows[l]["dpidtemp"] = Convert.ToString(rows[0]["mdpid"]);
							loComtable.Rows[l]["holderidtemp"] = Convert.ToString(rows[0]["maccountno"]);
							loComtable.Rows[l]["taxflagstatustemp"] = Convert.ToString(rows[0]["taxflagstatus"]);
						}
					}
				}
				else
				{
					// An empty companybenposmaster result for this firm fails the whole
					// conversion, even when the file had records.
					loLdcommon.gcErrormessage = "Benpos data is not found for the pay in date.";
					if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); };
					return null;
				}
				// AcceptChanges marks every row as unchanged, so the table is not seen as pending
				// inserts if it is later passed to an adapter.
				loComtable.AcceptChanges();
				// The row count follows the OK prefix, so 42 rows give "OK42".
				loLdcommon.gcErrormessage = "OK" + loComtable.Rows.Count;
			
				if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); };
				return loComtable;
			}
			catch (Exception lxErr)
			{
				int l = 0;
				// A line number only appears in the stack trace when debug symbols are present;
				// otherwise l stays 0 in the message.
				if (System.Text.RegularExpressions.Regex.IsMatch(lxErr.StackTrace, "line"))
				{
					if (System.Text.RegularExpressions.Regex.Match(lxErr.StackTrace, "line").Index > 0)
					{
						var lxLine = System.Text.RegularExpressions.Regex.Match(lxErr.StackTrace, @"line\s+(\d+)");
						if (lxLine.Success) { int.TryParse(lxLine.Groups[1].Value, out l); }
					}
				}
				loLdcommon.gcErrormessage = "Error! ..." + lxErr.Message + Environment.NewLine + "Location:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " "+"Line No:" + l;
				// The last SQL text built is logged with the error, to show which query stage was
				// reached.
				loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lxErr.StackTrace, 
					loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, sqlstring);
				if (sr != null)
				{
					sr.Close();
				}
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				// Any exception ends with the reader and the connection closed and null returned,
				// matching the other failure exits.
				return null;
			}
		}
		#endregion
	}
}
