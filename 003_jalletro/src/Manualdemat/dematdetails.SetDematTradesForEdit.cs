/*
 * Reconciles demat trade rows read from an XML file against Oracle tables, all inside one
 * transaction, for the option types QUANTITYADJUSTMENT, FORCEDDEMAT, BATCH/BSR, ISINCHANGE and
 * ISINSCSCHANGE. setDemattradesforEdit first checks the connection, the process bitness and the
 * file, then loads the rows into a DataTable. Each row is sorted as matched (open quantity equals
 * the new quantity) or mismatched, and its values go into parallel lists. Mismatched rows with a
 * larger recorded quantity are also written as "|||"-delimited lines to a randomly named text
 * file. The lists then feed array-bound UPDATE statements, and whenever mismatches were recorded
 * the commit waits for CopyFiletoServer to succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Ldcommon;

namespace Manualdemat
{
	public partial class dematdetails
	{
		/// <summary>
		/// Returns true only after the transaction commits. Every failure sets
		/// loldclasslibrary.gcErrormessage, closes the connection if it is open and returns false.
		/// tcDematOptiontype chooses the per-row handling and the SQL target and is compared
		/// upper-cased and trimmed. tcDematTransactionType chooses which XML columns supply the new
		/// quantity and the DP id. tcFilePath is the folder for the mismatch file. The caller's
		/// connection must already be open, and on success it is left open.
		/// </summary>
		public bool setDemattradesforEdit(string tcAutoDematTransactXmlFile, string tcDematOptiontype, string tcDematTransactionType, string tcFilePath, ldclasslibrary loldclasslibrary)
		{
			string sqlstmt = string.Empty;
			// Holds one delimited mismatch record at a time and is rebuilt from scratch for each
			// row that needs writing.
			string gcWriteXML = string.Empty;
			// Stays empty unless a BSR run meets an ISINCHANGE row, and is then appended to the
			// BATCH/BSR update's WHERE clause.
			string lcIsinCondition = string.Empty;
			string tcFunOlddp = string.Empty;
			// Set to "INSERT" or "UPDATE" from the transaction type alone, so every row leaves the
			// same value, which later goes into the TCDATA text of the mismatch updates.
			string gcUpdatequery = string.Empty;
			// Becomes true once any row matches, and gates the update for matched rows.
			bool TLret = false;
			// Becomes true once any row mismatches, and gates the update for mismatched rows.
			bool TBisU = false;
			double nFun_newqty = 0;
			// Refreshed from the configuration query for every row and written into each mismatch
			// record.
			long nT_Clmatchedentno = 0;
			// Never assigned here, so it stays null: Convert.ToString turns it into an empty
			// string and Convert.ToDateTime turns it into DateTime.MinValue.
			DateTime? nT_Processeddate = null;
			// Set only after a mismatch update runs, and decides whether CopyFiletoServer must
			// succeed before the commit.
			bool TBisError = false;
			// A single command is reused for every statement, with its CommandText and Parameters
			// replaced each time.
			OracleCommand insCom = loldclasslibrary.gcConn.CreateCommand();
			OracleTransaction oTrans = null;
			System.IO.StreamWriter sw = null;
			System.Data.DataTable dt;
			// The matched-row lists below grow in lock step, one item per matched row, because
			// each is bound as an array and must be exactly as long as nLongEntryNos.
			var nLongEntryNos = new List<Int64>();
			var Alongr_serailnos = new List<Int64>();
			var Alists = new List<string>();
			var AlistScripnames = new List<string>();
			var tcFun_scripscs = new List<string>();
			var Dtlist = new List<DateTime>();
			var Alstr_oldDPID = new List<string>();
			var Alstr_newDPID = new List<string>();
			var Alqty = new List<double>();
			// Alongmismatched_entryno, Alongmismatched_serailno and Alqty grow together, one item
			// per mismatched row, and are bound as arrays to the mismatch update.
			var Alongmismatched_entryno = new List<Int64>();
			var Alongmismatched_serailno = new List<Int64>();
			var Qtylist = new List<string>();
			var AlDPIDlist = new List<string>();
			var Alstr_funmodkey = new List<double>();
			var lshort_targetsrcfirmnos = new List<Int16>();
			string lcFolder;
			string gcProcessFilename;
			string gcSqlldrInpFile;
			string lcChangetype;
			string lccdate;
			try
			{
				// A closed connection is reported without being touched, since there is nothing to
				// close.
				if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
				{
					loldclasslibrary.gcErrormessage = "INITCONNNECTION";
				   
					return false;
				 
				}

				// A 32-bit process on a 64-bit OS is refused; a 64-bit process, or any process on
				// a 32-bit OS, gets past this check.
				if (Environment.Is64BitOperatingSystem)
				{
					if (Environment.Is64BitProcess == false)
					{
						loldclasslibrary.gcErrormessage = "PLEASE CHECK X64 BIT CONFIGURATION";
						if (loldclasslibrary.gcConn.State == ConnectionState.Open)
						{
							loldclasslibrary.gcConn.Close();
						}
						 
						return false;
					}
				}
				// Null and empty paths are rejected here, before File.Exists is asked about them.
				if (string.IsNullOrEmpty(tcAutoDematTransactXmlFile))
				{
					loldclasslibrary.gcErrormessage = "CHOSEN FILE IS EMPTY";
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					 
					return false;
				}
				if ( System.IO.File.Exists(tcAutoDematTransactXmlFile)==false)
				{
					loldclasslibrary.gcErrormessage = "CHOSEN FILE :" + tcAutoDematTransactXmlFile.Trim() + " NOT FOUND";
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					 
					return false;
				}
				 
				dt = new System.Data.DataTable();
				XmlReadMode vale;
				XmlReaderSettings oReadersettings = new XmlReaderSettings();
				// With DTDs prohibited, a file containing a DOCTYPE throws XmlException and ends
				// in the outer catch; with a null resolver, no external resources are fetched.
				oReadersettings.DtdProcessing = DtdProcessing.Prohibit;
				oReadersettings.XmlResolver = null;
				// The reader is disposed as soon as ReadXml returns, so the XML file is not held
				// open during the database work.
				using (XmlReader oReader = XmlReader.Create(tcAutoDematTransactXmlFile, oReadersettings))
				{
					vale = dt.ReadXml(oReader);
				}
				// A file that parses but yields no rows is rejected before any output file or
				// transaction is created.
				if (dt.Rows.Count == 0)
				{
					loldclasslibrary.gcErrormessage = "FILE CONTENT MAY EMPTY";
					if (loldclasslibrary.gcConn.State == ConnectionState.Open)
					{
						loldclasslibrary.gcConn.Close();
					}
					 
					return false;
				}
				// The lists are recreated empty so that this call binds only rows from this file.
				nLongEntryNos = new List<Int64>();
				Alongr_serailnos = new List<Int64>();
				Alists = new List<string>();
				AlistScripnames = new List<string>();
				tcFun_scripscs = new List<string>();
				Dtlist = new List<DateTime>();
				Alstr_oldDPID = new List<string>();
				Alstr_newDPID = new List<string>();
				Alqty = new List<double>();
				Alongmismatched_entryno = new List<Int64>();
				Alongmismatched_serailno = new List<Int64>();
				Qtylist = new List<string>();
				AlDPIDlist = new List<string>();
				Alstr_funmodkey = new List<double>();
				lshort_targetsrcfirmnos = new List<Int16>();

				lcFolder = string.Empty;
				// Createdirectory receives tcFilePath exactly as given, before the blank check
				// below picks the actual folder.
				loldclasslibrary.Createdirectory(tcFilePath);
				
				// A blank or whitespace-only path falls back to the system temp folder; otherwise
				// the trimmed path is used, so " C:\Work " becomes "C:\Work".
				if (tcFilePath.Trim() == "")
				{
					lcFolder = System.IO.Path.GetTempPath();
				}
				else
				{
					lcFolder = tcFilePath.Trim();
				}

				gcProcessFilename = string.Empty;
				// GetRandomFileName returns a name that already has an extension, so the result
				// ends up with two, for example "k3x9q2mz.abc.txt".
				gcSqlldrInpFile = System.IO.Path.GetRandomFileName() + ".txt";
				gcProcessFilename = lcFolder + "\\" + gcSqlldrInpFile;

				// A leftover file of the same name is removed if possible; a failed delete only
				// sets a warning, and the StreamWriter below overwrites the file anyway.
				try
				{
					if (System.IO.File.Exists(gcProcessFilename) == true)
					{
						System.IO.File.Delete(gcProcessFilename);
					}
				}
				catch (Exception)
				{
					loldclasslibrary.gcWarningmessage = "Error Deleting File " + gcProcessFilename + " ";
				}

				// The writer is opened before the transaction begins and stays open for the whole
				// row loop.
				sw = new System.IO.StreamWriter(gcProcessFilename);
				// Every statement from here on runs in this transaction, so nothing reaches the
				// database until Commit.
				oTrans = loldclasslibrary.gcConn.BeginTransaction();
				insCom.Transaction = oTrans;
			  
				// Each row is handled on its own: the quantity check puts it into either the
				// matched lists or the mismatched lists.
				for (int i = 0; i <= dt.Rows.Count - 1; i++)
				{
					 
					try
					{

						// The configuration value is fetched again for every row, through the
						// shared moDataadapter on the library object, which replaces whatever that
						// adapter held before.
						var GetConfig = new DataTable();
						sqlstmt = "SELECT F070NC_AUTO_PROCESSORDERS_DPMGR('ODPM') FROM DUAL";

						loldclasslibrary.moDataadapter = new OracleDataAdapter(sqlstmt, loldclasslibrary.gcConn);

						var _with1 = loldclasslibrary.moDataadapter;
						int retval = _with1.Fill(GetConfig);


						// Only the first row of the result is read. An empty result or a DBNull
						// value throws here and is handled by the catch just below.
						nT_Clmatchedentno = Convert.ToInt32(GetConfig.Rows[0]["F070NC_AUTO_PROCESSORDERS_DPMGR"]);

						 
					}
					catch (Exception)
					{


						// Any failure while reading the configuration closes the connection and
						// returns false with this message.
						loldclasslibrary.gcErrormessage = "Error While Getting DM Configuration";
						if (loldclasslibrary.gcConn.State == ConnectionState.Open)
						{
							loldclasslibrary.gcConn.Close();
						}
						 
						return false;
					}

					// FORCEDDEMAT takes the new quantity from NBFAUCTIONSALE and the DP id from
					// LCNEWDPID; every other value uses FUNQTY and LCOLDDPID. The value must match
					// FORCEDDEMAT exactly apart from case.
					if ((tcDematTransactionType.ToUpperInvariant().Equals("FORCEDDEMAT")))
					{
						gcUpdatequery = "INSERT";
						nFun_newqty = Convert.ToDouble(dt.Rows[i]["NBFAUCTIONSALE"]);
						tcFunOlddp = Convert.ToString(dt.Rows[i]["LCNEWDPID"]);
					}
					else
					{
						gcUpdatequery = "UPDATE";
						nFun_newqty = Convert.ToDouble(dt.Rows[i]["FUNQTY"]);
						tcFunOlddp = Convert.ToString(dt.Rows[i]["LCOLDDPID"]);
					}

					
					// An option type not listed below collects nothing, so only the unconditional
					// updates run and the transaction commits without a file copy.
					switch (tcDematOptiontype.ToUpperInvariant().Trim())
					{
						case "QUANTITYADJUSTMENT":
							// The quantities are compared as doubles, so "100" and "100.0" count
							// as equal. A missing column makes the DataRow indexer throw, which
							// ends in the outer catch.
							if (Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) == Convert.ToDouble(nFun_newqty))
							{
								// For a matched row, QUANTITYADJUSTMENT keeps the entry number,
								// the serial number and LCNEWDPID, the last of which is later
								// bound to LC_USERID.
								nLongEntryNos.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongr_serailnos.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								AlistScripnames.Add(Convert.ToString(dt.Rows[i]["LCNEWDPID"]));
								TLret = true;
							}
							else
							{
								Alongmismatched_entryno.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongmismatched_serailno.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								// The difference is old minus new: FUNOPENQTY 100 against a new
								// quantity of 80 stores 20, and 60 stores -40.
								Alqty.Add(Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) - Convert.ToDouble(nFun_newqty));
								// A line is written only when the old quantity is larger. With 100
								// against 80 a line is written; with 100 against 120 the row is
								// recorded as mismatched but not written.
								if (Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) > Convert.ToDouble(nFun_newqty))
								{
									// Every field is followed by "|||", the last one included, and
									// the reader of the file depends on each field's position.
									gcWriteXML = Convert.ToString(dt.Rows[i]["TCSOURCERECORD"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NFIRMNO"])+ "|||";
									int influencer = Convert.ToInt32(dt.Rows[i]["NORIGINFIRMNO"]);
									gcWriteXML = gcWriteXML + Convert.ToString(influencer) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Clmatchedentno) + "|||";
									DateTime dtvalue = Convert.ToDateTime(dt.Rows[i]["DTENTRY"]);
									// In a custom format, "/" is replaced by the current culture's
									// date separator, so the output can vary with the machine's
									// culture.
									gcWriteXML = gcWriteXML + dtvalue.ToString("dd/MM/yyyy") + "|||";
									// Every record in every option type carries the same literal
									// marker in this position.
									gcWriteXML += "TBFORCEDEMAT|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCPARTICULARS"]) + "|||";
									object lvalue = dt.Rows[i]["LCDPMODKEY"];
									gcWriteXML = gcWriteXML + Convert.ToString(lvalue) + "|||";
									// The value is trimmed and then padded to 10 characters, so
									// "AB12" becomes "AB12" followed by six spaces.
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).Trim().PadRight(10,' ')+ "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCCATEGORY"]) + "|||";
									// Only one of these two positions gets the new quantity,
									// depending on the transaction type; for FORCEDDEMAT with a
									// quantity of 80, the first holds "80" and the second is
									// empty.
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("FORCEDDEMAT") ? Convert.ToString(nFun_newqty).Trim() : "") + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("QUANTITYADJUSTMENT") ? nFun_newqty.ToString().Trim() : "") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NBCUSTID"])) + "|||";
									// The literal text SYSDATE is written here, not a date.
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									// Always empty, because nT_Processeddate is null.
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Processeddate) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCNEWDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCOLDDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFILENAME"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCREASONCODE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									// In this record LCINTERNALREF takes the position where the
									// other option types write LCFUNMODKEY.
									object gcWriteXML2 = dt.Rows[i]["LCINTERNALREF"];
									gcWriteXML = gcWriteXML + Convert.ToString(gcWriteXML2) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									// WriteLine ends each record with the platform newline.
									sw.WriteLine(gcWriteXML);
								}

								// Every mismatched row sets the flag, even when no line was
								// written for it, so the mismatch update and the file copy still
								// run.
								TBisU = true;
							}
 
							break;
						case "FORCEDDEMAT":
							// The match test uses FUNOPENQTY, while the mismatch branch below uses
							// NBFUNQTY both for the stored difference and for the write test.
							if (Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) == Convert.ToDouble(nFun_newqty))
							{
								// For FORCEDDEMAT, DTPROCESSDATE goes into Dtlist and is later
								// bound as DTPROCESSED for the row.
								Dtlist.Add(Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]));
								nLongEntryNos.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongr_serailnos.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								TLret = true;
							}
							else
							{

								Alongmismatched_entryno.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongmismatched_serailno.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								Alqty.Add(Convert.ToDouble(dt.Rows[i]["NBFUNQTY"]) - Convert.ToDouble(nFun_newqty));
								if (Convert.ToDouble(dt.Rows[i]["NBFUNQTY"]) > Convert.ToDouble(nFun_newqty))
								{
									gcWriteXML = Convert.ToString(dt.Rows[i]["TCSOURCERECORD"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NFIRMNO"])+ "|||";
									int influencer = Convert.ToInt32(dt.Rows[i]["NORIGINFIRMNO"]);
									gcWriteXML = gcWriteXML + Convert.ToString(influencer) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Clmatchedentno) + "|||";
									DateTime dtvalue = Convert.ToDateTime(dt.Rows[i]["DTENTRY"]);
									gcWriteXML = gcWriteXML + dtvalue.ToString("dd/MM/yyyy") + "|||";
									gcWriteXML += "TBFORCEDEMAT|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCPARTICULARS"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCDPMODKEY"]) + "|||";
									// The value is not trimmed before padding here, and PadRight
									// never shortens, so a value longer than 10 characters keeps
									// its full length.
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).PadRight(10, ' ') + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCCATEGORY"]) + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Equals("FORCEDDEMAT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Equals("QUANTITYADJUSTMENT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCBATCHNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCISINNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NBCUSTID"])) + "|||";
									// LCDPTYPE and DTPROCESSDATE take the positions that hold the
									// SYSDATE text and the empty date in the QUANTITYADJUSTMENT
									// record.
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCDPTYPE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]).ToString("dd/MM/yyyy") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCNEWDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCOLDDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFILENAME"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCREASONCODE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFUNMODKEY"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									sw.WriteLine(gcWriteXML);
								}
								TBisU = true;
							}

							break;
						// BATCH and BSR share their row handling; they differ only in the ISIN
						// filter and in one field of the record.
						case "BATCH":
						case "BSR":
							// lcIsinCondition is set at most once and never reset, so a single
							// ISINCHANGE row in a BSR file puts the category filter on the update
							// for every matched row.
							if (tcDematOptiontype.ToUpperInvariant().Trim().Equals("BSR"))
							{
								if (Convert.ToString(dt.Rows[i]["LCDPTYPE"]).Equals("ISINCHANGE"))
								{
									lcIsinCondition = " AND LCCATEGORY = 'ISINCHANGE' ";
								}
							}
							if (Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) == Convert.ToDouble(nFun_newqty))
							{
								Dtlist.Add(Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]));
								// Alstr_oldDPID receives LCBATCHNO and Alstr_newDPID receives
								// LCISINNO; they are later bound to LCISINNO and LCISINNOCHANGED.
								Alstr_oldDPID.Add(Convert.ToString(dt.Rows[i]["LCBATCHNO"]));
								Alstr_newDPID.Add(Convert.ToString(dt.Rows[i]["LCISINNO"]));
								// tcFunOlddp is the DP id chosen by the transaction-type branch
								// above, and it is later bound as LC_USERID.
								AlistScripnames.Add(tcFunOlddp);
								nLongEntryNos.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongr_serailnos.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								// Convert.ToInt16 throws OverflowException for values outside
								// -32768 to 32767, which ends in the outer catch.
								lshort_targetsrcfirmnos.Add(Convert.ToInt16(dt.Rows[i]["NTARGETSRCFIRMNO"]));
								TLret = true;
							}
							else
							{
								Alongmismatched_entryno.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongmismatched_serailno.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								// The difference comes from NBFUNQTY, while the write test on the
								// next line compares FUNOPENQTY.
								Alqty.Add(Convert.ToDouble(dt.Rows[i]["NBFUNQTY"]) - Convert.ToDouble(nFun_newqty));
								if (Convert.ToDouble(dt.Rows[i]["FUNOPENQTY"]) > Convert.ToDouble(nFun_newqty))
								{
									gcWriteXML = Convert.ToString(dt.Rows[i]["TCSOURCERECORD"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NFIRMNO"])+ "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt32(dt.Rows[i]["NORIGINFIRMNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Clmatchedentno) + "|||";
									DateTime dtvalue = Convert.ToDateTime(dt.Rows[i]["DTENTRY"]);
									gcWriteXML = gcWriteXML + dtvalue.ToString("dd/MM/yyyy") + "|||";
									gcWriteXML += "TBFORCEDEMAT|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCPARTICULARS"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCDPMODKEY"]) + "|||";
									// BSR writes a single space in this position; BATCH writes
									// LDPIDDTRECORD padded to 10.
									gcWriteXML = gcWriteXML + (tcDematOptiontype.ToUpperInvariant().Trim().Equals("BSR") ? " " : Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).PadRight(10, ' ')) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCCATEGORY"]) + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("FORCEDDEMAT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("QUANTITYADJUSTMENT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCBATCHNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCISINNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NBCUSTID"])) + "|||";
									// The category field is always the literal ISINCHANGE for this
									// option.
									gcWriteXML = gcWriteXML + Convert.ToString("ISINCHANGE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]).ToString("dd/MM/yyyy") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCNEWDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCOLDDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFILENAME"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCREASONCODE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFUNMODKEY"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									sw.WriteLine(gcWriteXML);
								}

								TBisU = true;
							}

							break;
						case "ISINCHANGE":
							// Here the quantities are compared as text: a column value "100"
							// matches a new quantity of 100, because the double prints as "100",
							// but "100.0" does not match.
							if (Convert.ToString(dt.Rows[i]["NBFUNQTY"]) == Convert.ToString(nFun_newqty))
							{
								Dtlist.Add(Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]));
								Alstr_oldDPID.Add(Convert.ToString(dt.Rows[i]["LCBATCHNO"]));
								Alstr_newDPID.Add(Convert.ToString(dt.Rows[i]["LCISINNO"]));
								// The padded LDPIDDTRECORD goes into tcFun_scripscs and is later
								// bound as LCSCRIPNO.
								tcFun_scripscs.Add(Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).PadRight(10, ' '));
								AlistScripnames.Add(tcFunOlddp);
								nLongEntryNos.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongr_serailnos.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								lshort_targetsrcfirmnos.Add(Convert.ToInt16(dt.Rows[i]["NTARGETSRCFIRMNO"]));
								TLret = true;
							}
							else
							{
								Alongmismatched_entryno.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongmismatched_serailno.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								// NBFUNOPENQTY drives both the stored difference and the write
								// test for this option.
								Alqty.Add(Convert.ToDouble(dt.Rows[i]["NBFUNOPENQTY"]) - Convert.ToDouble(nFun_newqty));
								if (Convert.ToDouble(dt.Rows[i]["NBFUNOPENQTY"]) > Convert.ToDouble(nFun_newqty))
								{
									gcWriteXML = Convert.ToString(dt.Rows[i]["TCSOURCERECORD"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NFIRMNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt32(dt.Rows[i]["NORIGINFIRMNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Clmatchedentno) + "|||";
									DateTime dtvalue = Convert.ToDateTime(dt.Rows[i]["DTENTRY"]);
									gcWriteXML = gcWriteXML + dtvalue.ToString("dd/MM/yyyy") + "|||";
									gcWriteXML += "TBFORCEDEMAT|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCPARTICULARS"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCDPMODKEY"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).PadRight(10, ' ') + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCCATEGORY"]) + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("FORCEDDEMAT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("QUANTITYADJUSTMENT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCBATCHNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCISINNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NBCUSTID"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("ISINCHANGE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]).ToString("dd/MM/yyyy") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCNEWDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCOLDDPID"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFILENAME"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCREASONCODE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFUNMODKEY"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									sw.WriteLine(gcWriteXML);
								}

								TBisU = true;
							}
							break;
						case "ISINSCSCHANGE":
							// As with ISINCHANGE, the match test compares the text form of
							// NBFUNOPENQTY with the printed new quantity.
							if (Convert.ToString(dt.Rows[i]["NBFUNOPENQTY"]) == Convert.ToString(nFun_newqty))
							{
								// Rows whose LCDPTYPE is SYSDATE bind blanks for the ISIN and
								// scrip fields, and DateTime.MinValue as the processed date,
								// because nT_Processeddate is null.
								if (Convert.ToString(dt.Rows[i]["LCDPTYPE"]).Equals("SYSDATE"))
								{
									AlistScripnames.Add(Convert.ToString(dt.Rows[i]["LCNEWDPID"]));
									Dtlist.Add(Convert.ToDateTime(nT_Processeddate));
									Qtylist.Add(Convert.ToString(dt.Rows[i]["LCDPTYPE"]));
									AlDPIDlist.Add(Convert.ToString(dt.Rows[i]["LCFUNMODKEY"]));
									Alstr_oldDPID.Add(" ");
									Alstr_newDPID.Add(" ");
									tcFun_scripscs.Add(" ");
								}
								else
								{
									AlistScripnames.Add(tcFunOlddp);
									Dtlist.Add(Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]));
									// Qtylist holds LCDPTYPE and is later bound as LCCATEGORY;
									// AlDPIDlist holds LCFUNMODKEY.
									Qtylist.Add(Convert.ToString(dt.Rows[i]["LCDPTYPE"]));
									AlDPIDlist.Add(Convert.ToString(dt.Rows[i]["LCFUNMODKEY"]));
									Alstr_oldDPID.Add(Convert.ToString(dt.Rows[i]["LCBATCHNO"]));
									Alstr_newDPID.Add(Convert.ToString(dt.Rows[i]["LCISINNO"]));
									tcFun_scripscs.Add(Convert.ToString(dt.Rows[i]["LDPIDDTRECORD"]).PadRight(10, ' '));
								}
								 
								Alstr_funmodkey.Add(nFun_newqty);
								nLongEntryNos.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongr_serailnos.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								// Alists holds LCDPMODKEY and is bound back to the same column
								// through the LC_PROCESSEDDATE placeholder.
								Alists.Add(Convert.ToString(dt.Rows[i]["LCDPMODKEY"]));
								lshort_targetsrcfirmnos.Add(Convert.ToInt16(dt.Rows[i]["NTARGETSRCFIRMNO"]));
								TLret = true;
							}
							else
							{

								Alongmismatched_entryno.Add(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"]));
								Alongmismatched_serailno.Add(Convert.ToInt64(dt.Rows[i]["NCR_SERIALNO"]));
								Alqty.Add(Convert.ToDouble(dt.Rows[i]["NBFUNQTY"]) - Convert.ToDouble(nFun_newqty));
								// The row's change type decides three fields in the record below.
								lcChangetype = Convert.ToString(dt.Rows[i]["LCDPTYPE"]);
								if (Convert.ToDouble(dt.Rows[i]["NBFUNQTY"]) > Convert.ToDouble(nFun_newqty))
								{
									gcWriteXML = Convert.ToString(dt.Rows[i]["TCSOURCERECORD"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NFIRMNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt32(dt.Rows[i]["NORIGINFIRMNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NCENTRYNO"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(nT_Clmatchedentno) + "|||";
									DateTime dtvalue = Convert.ToDateTime(dt.Rows[i]["DTENTRY"]);
									gcWriteXML = gcWriteXML + dtvalue.ToString("dd/MM/yyyy") + "|||";
									gcWriteXML += "TBFORCEDEMAT|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCPARTICULARS"]) + "|||";
									object lvalue = dt.Rows[i]["LCDPMODKEY"];
									gcWriteXML = gcWriteXML + Convert.ToString(lvalue) + "|||";
									// Ten literal spaces fill the padded-record position for this
									// option.
									gcWriteXML += "          |||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCCATEGORY"]) + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("FORCEDDEMAT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + (tcDematTransactionType.ToUpperInvariant().Trim().Equals("QUANTITYADJUSTMENT") ? Convert.ToString(nFun_newqty) : "") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCBATCHNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCISINNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(Convert.ToInt64(dt.Rows[i]["NBCUSTID"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(lcChangetype) + "|||";
									// The process date is written only for ISINCHANGE rows; every
									// other type gets a single space.
									gcWriteXML = gcWriteXML + (!lcChangetype.Equals("ISINCHANGE") ? " " : Convert.ToDateTime(dt.Rows[i]["DTPROCESSDATE"]).ToString("dd/MM/yyyy")) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCNEWDPID"]) + "|||";
									// SYSDATE rows write LCNEWDPID in both DP positions; other
									// rows write LCNEWDPID and then LCOLDDPID.
									gcWriteXML = gcWriteXML + (lcChangetype.Equals("SYSDATE") ? Convert.ToString(dt.Rows[i]["LCNEWDPID"]) : Convert.ToString(dt.Rows[i]["LCOLDDPID"])) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCFILENAME"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(" ") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["LCREASONCODE"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("SYSDATE") + "|||";
									// This option writes NTARGETSRCFIRMNO in a position that the
									// others leave empty.
									gcWriteXML = gcWriteXML + Convert.ToString(dt.Rows[i]["NTARGETSRCFIRMNO"]) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									object gcWriteXML2 = dt.Rows[i]["LCFUNMODKEY"];
									gcWriteXML = gcWriteXML + Convert.ToString(gcWriteXML2) + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									gcWriteXML = gcWriteXML + Convert.ToString("") + "|||";
									sw.WriteLine(gcWriteXML);

								}

								TBisU = true;
							}
							break;
						
					}
				 
				}
				// Closing flushes the buffered lines, so the file is complete before
				// CopyFiletoServer is given its path.
				if (sw != null)
				{
					sw.Close();
				}
				
				insCom.CommandType = CommandType.Text;
				insCom.BindByName = true;
				insCom.Parameters.Clear();
 
				lccdate = "SYSDATE";
				// The parameter objects are built once and reused; each statement clears the
				// collection and adds only the ones its SQL names.
				OracleParameter ollEntryno = new OracleParameter("LL_ENTRYNO", OracleDbType.NChar, 10, System.Data.ParameterDirection.Input);
				OracleParameter ollSerialno = new OracleParameter("LL_SERIALNO", OracleDbType.NChar, 10, System.Data.ParameterDirection.Input);
				OracleParameter ollmismatchedEntryno = new OracleParameter("LL_ENTRY_MODIFIED", OracleDbType.NChar, 10, System.Data.ParameterDirection.Input);
				OracleParameter ollmismatchedSerialno = new OracleParameter("LL_SERIALNO_MODIFIED", OracleDbType.NChar, 10, System.Data.ParameterDirection.Input);
				OracleParameter oNewdpid = new OracleParameter("LC_TARGETDPMODIFIED", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter otargetdpid = new OracleParameter("LC_PROCESSEDDATE", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter oLdprocessdate = new OracleParameter("LD_PROCESSEDDATE", OracleDbType.Date, System.Data.ParameterDirection.Input);
				OracleParameter LC_ISINNOMODIFIED = new OracleParameter("LC_ISINNOMODIFIED", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter LC_ISINNOMODIFIED_CHANGED = new OracleParameter("LC_ISINNOMODIFIED_CHANGED", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter LC_SCRIPNO = new OracleParameter("LC_SCRIPNO", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter LC_FUNMODKEY = new OracleParameter("LC_FUNMODKEY", OracleDbType.Char, System.Data.ParameterDirection.Input);
				OracleParameter LC_USERID = new OracleParameter("LC_USERID", OracleDbType.Char, 4, System.Data.ParameterDirection.Input);
				OracleParameter oQty = new OracleParameter("LN_QTY", OracleDbType.NChar, System.Data.ParameterDirection.Input);
				OracleParameter LC_ORIGINFIRMNO = new OracleParameter("LC_ORIGINFIRMNO", OracleDbType.NChar, System.Data.ParameterDirection.Input);
				OracleParameter oCompanyclass = new OracleParameter("LC_COMPANYCLASS", OracleDbType.Varchar2, System.Data.ParameterDirection.Input);
				// The firm number with "00" appended: firm "12" gives company class "1200".
				string lcCompanyclass = loldclasslibrary.gcFirmnumber + "00";

				// Runs for every option type inside the transaction. It clears TBDEMATPROCESSED on
				// active order rows whose entry numbers appear in the forced-demat table across
				// the database link.
				sqlstmt = "UPDATE CMS_ORDERPROCESSING SET TBDEMATPROCESSED = NULL WHERE NCENTRYNO IN (SELECT NCENTRYNO FROM CMS_FORCEDEMATPROCESSING_DTLS @DBLINKFIRM WHERE NFIRMNO =:LL_TARGETSRCFIRMNO) AND TBISACTIVE =1";
				insCom.CommandType = CommandType.Text;
				insCom.CommandText = sqlstmt;
				insCom.BindByName = false;
				insCom.Parameters.Clear();
				int retvalen = insCom.ExecuteNonQuery();

				// Name binding is switched back on, so the placeholders below match parameters by
				// name and not by the order they are added.
				insCom.BindByName = true;

				switch (tcDematOptiontype.ToUpperInvariant().Trim())
				{
					case "QUANTITYADJUSTMENT":
						if (TLret)
						{

							sqlstmt = string.Empty;
							// Only rows with TBCOMPLETED = 0 and a matching company class, entry
							// number and serial number are updated.
							sqlstmt = "UPDATE CMS_QUANTITYADJUSTMENT_DTLS @DBLINKFIRM";
							// Appends userid:SYSDATE:<current date>, to the log; lccdate supplies
							// the literal word SYSDATE, and Oracle's SYSDATE supplies the actual
							// date.
							sqlstmt = sqlstmt + " SET  TCLOGUPDATE=TCLOGUPDATE||:LC_USERID||':" + lccdate + ":'||SYSDATE||',' ";
							sqlstmt += ",TBDEMATPROCESSED = 'Y' ";
							// A CASE with no ELSE gives NULL, so both flags become 'Y' only when
							// TBPROCESSED was already 'Y', and NULL otherwise.
							sqlstmt += ", TCDPPROCESSED = CASE WHEN TBPROCESSED='Y' THEN 'Y' END ";
							sqlstmt += ", TBPROCESSED = CASE WHEN TBPROCESSED='Y' THEN 'Y' END ";
							sqlstmt += "WHERE TBCOMPLETED = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO = :LL_ENTRYNO ";
							sqlstmt += "AND NCR_SERIALNO =:LL_SERIALNO ";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							// LC_USERID receives the LCNEWDPID values collected for the matched
							// rows.
							insCom.Parameters.Add(LC_USERID).Value = AlistScripnames.ToArray();
							insCom.Parameters.Add(ollEntryno).Value = nLongEntryNos.ToArray();
							insCom.Parameters.Add(ollSerialno).Value = Alongr_serailnos.ToArray();
							// One copy of the company class per matched row: 3 rows bind
							// "1200","1200","1200".
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, nLongEntryNos.Count).ToArray();

							// With an array bind count, the statement runs once per array element,
							// pairing the items that share an index in each bound array.
							insCom.ArrayBindCount = nLongEntryNos.Count() ;

							int ltretval = insCom.ExecuteNonQuery();
						}

						// Without mismatched rows this option stops here, so TBisError stays false
						// and no file copy is needed.
						if (!TBisU)
						{
							break;
						}

						sqlstmt = string.Empty;
						sqlstmt = "UPDATE ";
						// Sets the quantity difference and appends " / UPDATE
						// FILEISALREADYPROCESSED ON <date time>" to TCDATA, using Oracle's 12-hour
						// HH. Only rows with IS_TRANS_SUCCESSFULL = 0 are changed, and they are
						// set to 1.
						sqlstmt = sqlstmt + "CMS_MISMATCHEDQTYADJUSTMENT_DTLS SET NBQTYDIFF = :LN_QTY, TCDATA= TCDATA || ' / '||'" + gcUpdatequery + "'|| ' FILEISALREADYPROCESSED ON  '||TO_CHAR(SYSDATE,'DD/MM/YYYY HH:MI:SS'), IS_TRANS_SUCCESSFULL=1 WHERE IS_TRANS_SUCCESSFULL = 0 ";
						sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
						sqlstmt += "AND NCENTRYNO=:LL_ENTRY_MODIFIED ";
						sqlstmt += "AND NCR_SERIALNO=:LL_SERIALNO_MODIFIED";

						insCom.CommandText = sqlstmt;

						insCom.Parameters.Clear();

						insCom.Parameters.Add(ollmismatchedEntryno).Value = Alongmismatched_entryno.ToArray();
						insCom.Parameters.Add(ollmismatchedSerialno).Value = Alongmismatched_serailno.ToArray();
						insCom.Parameters.Add(oQty).Value = Alqty.ToArray();
						insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, Alongmismatched_entryno.Count).ToArray();

						insCom.ArrayBindCount = Alongmismatched_entryno.Count() ;
						int ltretval2 = insCom.ExecuteNonQuery();
						// Marks that mismatches were recorded, so the commit below waits for
						// CopyFiletoServer.
						TBisError = true;
						break;
					case "FORCEDDEMAT":
						if (TLret)
						{

							sqlstmt = string.Empty;
							sqlstmt = "UPDATE CMS_FORCEDEMATPROCESSING_DTLS @DBLINKFIRM";
							// TCCBSTATUS flips: NULL becomes 'DP', and any other value becomes
							// NULL. DTPROCESSED takes each row's DTPROCESSDATE.
							sqlstmt += " SET TCPROCESSED = 'Y', TCCBSTATUS = CASE WHEN TCCBSTATUS IS NULL THEN 'DP' ELSE NULL END, DTPROCESSED = :LD_PROCESSEDDATE WHERE TBCOMPLETED = 0 ";
							sqlstmt = sqlstmt + "AND CMS_FORCEDEMATPROCESSING_DTLS.COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO = :LL_ENTRYNO  ";
							sqlstmt += "AND NCR_SERIALNO = :LL_SERIALNO  ";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(oLdprocessdate).Value = Dtlist.ToArray();
							insCom.Parameters.Add(ollEntryno).Value = nLongEntryNos.ToArray();
							insCom.Parameters.Add(ollSerialno).Value = Alongr_serailnos.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, nLongEntryNos.Count).ToArray();

							insCom.ArrayBindCount = nLongEntryNos.Count() ;

							int ltretval = insCom.ExecuteNonQuery();
						}

						if (TBisU)
						{
							sqlstmt = string.Empty;
							sqlstmt = " UPDATE ";
							// The forced-demat mismatch update also sets TCCBSTATUS to 'DP'; this
							// table is addressed without the database link.
							sqlstmt = sqlstmt + "CMS_MISMATCHEDFORCEDEMATPROCESS_DTLS SET NBQTYDIFF = :LN_QTY, TCDATA = TCDATA || ' / '||'" + gcUpdatequery + "' || ' FILEISALREADYPROCESSED ON ' || TO_CHAR(SYSDATE,'DD/MM/YYYY HH:MI:SS'), IS_TRANS_SUCCESSFULL = 1, TCCBSTATUS ='DP' WHERE IS_TRANS_SUCCESSFULL = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO=:LL_ENTRY_MODIFIED ";
							sqlstmt += "AND NCR_SERIALNO=:LL_SERIALNO_MODIFIED";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(ollmismatchedEntryno).Value = Alongmismatched_entryno.ToArray();
							insCom.Parameters.Add(ollmismatchedSerialno).Value = Alongmismatched_serailno.ToArray();
							insCom.Parameters.Add(oQty).Value = Alqty.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, Alongmismatched_entryno.Count).ToArray();

							insCom.ArrayBindCount = Alongmismatched_entryno.Count();
							ltretval2 = insCom.ExecuteNonQuery();
							TBisError = true;
						}

						break;
					case "BATCH":
					case "BSR":
						if (TLret)
						{
							// lccdate is reassigned, so the log entry reads
							// userid:BSR:ISINCHANGE:<date>,.
							lccdate = "ISINCHANGE";
							sqlstmt = string.Empty;
							sqlstmt = "UPDATE CMS_ISINCHANGEORDERPROCESSED_DTLS @DBLINKFIRM";
							sqlstmt = sqlstmt + " SET  TCLOGUPDATE=TCLOGUPDATE||:LC_USERID||':BSR:" + lccdate + ":'||SYSDATE||',' ";
							sqlstmt += ",TCPROCESSED = 'Y' ";
							sqlstmt += ",TCCBSTATUS = CASE WHEN TCCBSTATUS IS NULL THEN 'DP' ELSE NULL END ";
							sqlstmt += ",DTPROCESSED = :LD_PROCESSEDDATE ";
							sqlstmt += ",LCISINNO = :LC_ISINNOMODIFIED, LCISINNOCHANGED = :LC_ISINNOMODIFIED_CHANGED ";
							sqlstmt += ",NFIRMNO = :LC_ORIGINFIRMNO WHERE TBCOMPLETED = 0 ";
							// Empty unless a BSR row had LCDPTYPE ISINCHANGE; in that case only
							// rows in that category are updated.
							sqlstmt += lcIsinCondition;
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO = :LL_ENTRYNO ";
							sqlstmt += "AND NCR_SERIALNO = :LL_SERIALNO ";
 
							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(oLdprocessdate).Value = Dtlist.ToArray();
							// LCISINNO receives the batch numbers and LCISINNOCHANGED receives the
							// ISIN numbers collected for the matched rows.
							insCom.Parameters.Add(LC_ISINNOMODIFIED).Value = Alstr_oldDPID.ToArray();
							insCom.Parameters.Add(LC_ISINNOMODIFIED_CHANGED).Value = Alstr_newDPID.ToArray();
							// NFIRMNO is set from each row's NTARGETSRCFIRMNO.
							insCom.Parameters.Add(LC_ORIGINFIRMNO).Value = lshort_targetsrcfirmnos.ToArray();
							insCom.Parameters.Add(LC_USERID).Value = AlistScripnames.ToArray();
							insCom.Parameters.Add(ollEntryno).Value = nLongEntryNos.ToArray();
							insCom.Parameters.Add(ollSerialno).Value = Alongr_serailnos.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, nLongEntryNos.Count).ToArray();

							insCom.ArrayBindCount = nLongEntryNos.Count() ;
							insCom.ExecuteNonQuery();
						}

						if (TBisU)
						{
							sqlstmt = string.Empty;
							sqlstmt = "UPDATE ";
							// BATCH/BSR mismatches go to the same quantity-adjustment mismatch
							// table that QUANTITYADJUSTMENT uses.
							sqlstmt = sqlstmt + "CMS_MISMATCHEDQTYADJUSTMENT_DTLS SET NBQTYDIFF = :LN_QTY, TCDATA= TCDATA || ' / '||'" + gcUpdatequery + "'|| ' FILEISALREADYPROCESSED ON  '||TO_CHAR(SYSDATE,'DD/MM/YYYY HH:MI:SS'), IS_TRANS_SUCCESSFULL=1 WHERE IS_TRANS_SUCCESSFULL = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO=:LL_ENTRY_MODIFIED ";
							sqlstmt += "AND NCR_SERIALNO=:LL_SERIALNO_MODIFIED";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(ollmismatchedEntryno).Value = Alongmismatched_entryno.ToArray();
							insCom.Parameters.Add(ollmismatchedSerialno).Value = Alongmismatched_serailno.ToArray();
							insCom.Parameters.Add(oQty).Value = Alqty.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, Alongmismatched_entryno.Count).ToArray();

							insCom.ArrayBindCount = Alongmismatched_entryno.Count() ;
							insCom.ExecuteNonQuery();
							TBisError = true;
						}

						 
						break;
					case "ISINCHANGE":
						if (TLret)
						{
							lccdate = "ISINCHANGE";
							sqlstmt = string.Empty;
							sqlstmt = " UPDATE ";
							// The log entry reads userid:ISINSCSC:ISINCHANGE:<date>, for this
							// option.
							sqlstmt = sqlstmt + "CMS_ISINCHANGEPROCESSED_DTLS @DBLINKFIRM SET  TCLOGUPDATE=TCLOGUPDATE||:LC_USERID||':ISINSCSC:" + lccdate + ":'||SYSDATE||',' ";
							sqlstmt += ",TCPROCESSED = 'Y' ";
							sqlstmt += ",TCCBSTATUS = CASE WHEN TCCBSTATUS IS NULL THEN 'DP' ELSE NULL END ";
							sqlstmt += ",DTPROCESSED = :LD_PROCESSEDDATE ";
							sqlstmt += ",LCISINNO = :LC_ISINNOMODIFIED, LCISINNOCHANGED = :LC_ISINNOMODIFIED_CHANGED ";
							sqlstmt += ",LCSCRIPNO = :LC_SCRIPNO ";
							sqlstmt += ",NFIRMNO = :LC_ORIGINFIRMNO WHERE TBCOMPLETED = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO = :LL_ENTRYNO ";
							sqlstmt += "AND NCR_SERIALNO =:LL_SERIALNO ";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(oLdprocessdate).Value = Dtlist.ToArray();
							insCom.Parameters.Add(LC_ISINNOMODIFIED).Value = Alstr_oldDPID.ToArray();
							insCom.Parameters.Add(LC_ISINNOMODIFIED_CHANGED).Value = Alstr_newDPID.ToArray();
							// LCSCRIPNO receives the padded LDPIDDTRECORD values.
							insCom.Parameters.Add(LC_SCRIPNO).Value = tcFun_scripscs.ToArray();
							insCom.Parameters.Add(LC_ORIGINFIRMNO).Value = lshort_targetsrcfirmnos.ToArray();
							insCom.Parameters.Add(LC_USERID).Value = AlistScripnames.ToArray();
							insCom.Parameters.Add(ollEntryno).Value = nLongEntryNos.ToArray();
							insCom.Parameters.Add(ollSerialno).Value = Alongr_serailnos.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, nLongEntryNos.Count).ToArray();

							insCom.ArrayBindCount = nLongEntryNos.Count() ;
							insCom.ExecuteNonQuery();
						}

						if (TBisU)
						{
							sqlstmt = string.Empty;
							sqlstmt = "UPDATE ";
							// ISINCHANGE mismatches also go to the quantity-adjustment mismatch
							// table.
							sqlstmt = sqlstmt + "CMS_MISMATCHEDQTYADJUSTMENT_DTLS SET NBQTYDIFF = :LN_QTY, TCDATA= TCDATA || ' / '||'" + gcUpdatequery + "'|| ' FILEISALREADYPROCESSED ON  '||TO_CHAR(SYSDATE,'DD/MM/YYYY HH:MI:SS'), IS_TRANS_SUCCESSFULL=1 WHERE IS_TRANS_SUCCESSFULL = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO=:LL_ENTRY_MODIFIED ";
							sqlstmt += "AND NCR_SERIALNO=:LL_SERIALNO_MODIFIED";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(ollmismatchedEntryno).Value = Alongmismatched_entryno.ToArray();
							insCom.Parameters.Add(ollmismatchedSerialno).Value = Alongmismatched_serailno.ToArray();
							insCom.Parameters.Add(oQty).Value = Alqty.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, Alongmismatched_entryno.Count).ToArray();

							insCom.ArrayBindCount = Alongmismatched_entryno.Count() ;
							ltretval2 = insCom.ExecuteNonQuery();
							TBisError = true;
						}

						break;
					case "ISINSCSCHANGE":

						if (TLret)
						{
							sqlstmt = string.Empty;
							sqlstmt = "UPDATE ";
							// This log entry has no lccdate part: userid:ISINSCSC:<date>,.
							sqlstmt += "CMS_ISINSCSCHANGEPROCESSED_DTLS @DBLINKFIRM SET  TCLOGUPDATE=TCLOGUPDATE||:LC_USERID||':ISINSCSC:'||SYSDATE||',' ";
							sqlstmt += ",TCPROCESSED = 'Y' ";
							sqlstmt += ",TCCBSTATUS = CASE WHEN TCCBSTATUS IS NULL THEN 'DP' ELSE NULL END ";
							sqlstmt += ",LCCATEGORY = :LC_TARGETDPMODIFIED ";
							sqlstmt += ",LCDPMODKEY = :LC_PROCESSEDDATE ";
							sqlstmt += ",DTPROCESSED = :LD_PROCESSEDDATE ";
							sqlstmt += ",LCISINNO = :LC_ISINNOMODIFIED, LCISINNOCHANGED = :LC_ISINNOMODIFIED_CHANGED ";
							sqlstmt += ",LCSCRIPNO = :LC_SCRIPNO, LCFUNMODKEY = :LC_FUNMODKEY ";
							sqlstmt += ",NFIRMNO = :LC_ORIGINFIRMNO WHERE TBCOMPLETED = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO = :LL_ENTRYNO ";
							sqlstmt += "AND NCR_SERIALNO = :LL_SERIALNO ";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							// LCCATEGORY takes the LCDPTYPE values, LCDPMODKEY takes LCDPMODKEY,
							// and LCFUNMODKEY takes the LCFUNMODKEY values, each through the
							// placeholders named in the SQL.
							insCom.Parameters.Add(oNewdpid).Value = Qtylist.ToArray();
							insCom.Parameters.Add(otargetdpid).Value = Alists.ToArray();
							insCom.Parameters.Add(oLdprocessdate).Value = Dtlist.ToArray();
							insCom.Parameters.Add(LC_ISINNOMODIFIED).Value = Alstr_oldDPID.ToArray();
							insCom.Parameters.Add(LC_ISINNOMODIFIED_CHANGED).Value = Alstr_newDPID.ToArray();
							insCom.Parameters.Add(LC_SCRIPNO).Value = tcFun_scripscs.ToArray();
							insCom.Parameters.Add(LC_ORIGINFIRMNO).Value = lshort_targetsrcfirmnos.ToArray();
							insCom.Parameters.Add(LC_USERID).Value = AlistScripnames.ToArray();
							insCom.Parameters.Add(LC_FUNMODKEY).Value = AlDPIDlist.ToArray();
							insCom.Parameters.Add(ollEntryno).Value = nLongEntryNos.ToArray();
							insCom.Parameters.Add(ollSerialno).Value = Alongr_serailnos.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, nLongEntryNos.Count).ToArray();

							insCom.ArrayBindCount = nLongEntryNos.Count() ;
							int ltretval = insCom.ExecuteNonQuery();
						}

						if (TBisU)
						{
							sqlstmt = string.Empty;
							sqlstmt = " UPDATE ";
							// ISINSCSCHANGE mismatches go to the forced-demat mismatch table but,
							// unlike FORCEDDEMAT, leave TCCBSTATUS unchanged.
							sqlstmt = sqlstmt + "CMS_MISMATCHEDFORCEDEMATPROCESS_DTLS SET NBQTYDIFF = :LN_QTY, TCDATA = TCDATA || ' / '||'" + gcUpdatequery + "'|| ' FILEISALREADYPROCESSED ON  '||TO_CHAR(SYSDATE,'DD/MM/YYYY HH:MI:SS'), IS_TRANS_SUCCESSFULL=1 WHERE IS_TRANS_SUCCESSFULL = 0 ";
							sqlstmt = sqlstmt + "AND COMPANY_CLASS=:LC_COMPANYCLASS ";
							sqlstmt += "AND NCENTRYNO=:LL_ENTRY_MODIFIED ";
							sqlstmt += "AND NCR_SERIALNO=:LL_SERIALNO_MODIFIED";

							insCom.CommandText = sqlstmt;

							insCom.Parameters.Clear();

							insCom.Parameters.Add(ollmismatchedEntryno).Value = Alongmismatched_entryno.ToArray();
							insCom.Parameters.Add(ollmismatchedSerialno).Value = Alongmismatched_serailno.ToArray();
							insCom.Parameters.Add(oQty).Value = Alqty.ToArray();
							insCom.Parameters.Add(oCompanyclass).Value = Enumerable.Repeat(lcCompanyclass, Alongmismatched_entryno.Count).ToArray();

							insCom.ArrayBindCount = Alongmismatched_entryno.Count() ;
							ltretval2 = insCom.ExecuteNonQuery();
							TBisError = true;
						}

						break;
				} 

				insCom.CommandType = CommandType.Text;
				// Runs for every option type. It clears both flags on rows that share a
				// TBFILEPROCESSED value with a current-month row whose trimmed description is
				// longer than 90 characters, limited to firms active in TRANSFERTABLESSETUP for
				// MANUALDEMAT.
				insCom.CommandText = "UPDATE MASTER_STOREDETAILS SET TBPROCESSED=NULL,TBFILEPROCESSED=NULL WHERE TBFILEPROCESSED IN (SELECT TBFILEPROCESSED FROM MASTER_STOREDETAILS WHERE LENGTH(TRIM(TCDESCRIPTION)) > 90 AND TBFILEPROCESSED IS NOT NULL AND TO_CHAR(DTENTRY,'MM/YYYY')= TO_CHAR(SYSDATE,'MM/YYYY') AND NFIRMNO IN ( SELECT  NFIRMNO FROM     TRANSFERTABLESSETUP WHERE TBISACTIVE=1 AND TCSUBFUNCTIONKEY='MANUALDEMAT' AND TCBACKEND='TBCOMPLETED'))";

				insCom.BindByName = false;
				insCom.Parameters.Clear();
				int ltretval3 = insCom.ExecuteNonQuery();

				bool TBcopied = false;

				// When mismatches were recorded, the commit depends on CopyFiletoServer, which is
				// given the file's full path and its bare name.
				if (TBisError)
				{
					TBcopied = CopyFiletoServer(gcProcessFilename, gcSqlldrInpFile, loldclasslibrary);
					if (TBcopied == false)
					{
						// A failed copy rolls back every update made in this call, and returns
						// false.
						oTrans.Rollback();
						if (loldclasslibrary.gcConn.State == ConnectionState.Open)
						{
							loldclasslibrary.gcConn.Close();
						}
						return false;
					}
					 
					oTrans.Commit();
				}
				else
				{
					// With no mismatches, the file is not copied and the updates commit at once.
					oTrans.Commit();
				}

				 
				// The connection stays open on success; only the failure paths close it.
				return true;
			}
		 catch (Exception ex)
			{
				// Holds the number pulled from the stack trace, and stays 0 when no LINE number
				// appears after the start of the trace.
				int retstackindex = 0;

				if (Regex.IsMatch(ex.StackTrace, "LINE [0-9]+"))
				{
					if (Regex.Match(ex.StackTrace, "LINE [0-9]+").Index > 0)
					{
						retstackindex = Convert.ToInt32(ex.StackTrace.Substring( ex.StackTrace.IndexOf("LINE ", 0) + 6));
					}

				}


				// Message format: "Error:<message>", a newline, then
				// "ERRORMETHOD:setDemattradesforEdit : <number>".
				loldclasslibrary.gcErrormessage = "Error:" + ex.Message + Environment.NewLine + "ERRORMETHOD:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " : " + retstackindex;
				if (loldclasslibrary.gcConn.State == ConnectionState.Open)
				{
					loldclasslibrary.gcConn.Close();
				}
				string strup = "Error in:" + System.Reflection.MethodBase.GetCurrentMethod().Name;
				// sqlstmt holds the last statement text built, so the log shows which statement,
				// or the configuration query, was in progress when the exception occurred.
				loldclasslibrary.WriteToErrorLog(strup, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, sqlstmt);
				 
				return false;
			}
 
		}

	}

}
