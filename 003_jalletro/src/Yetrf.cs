/*
 * Transfers portfolio positions for the session firm into a pipe-separated text file and, unless
 * tlOnlyFile is set, into the database. It first checks that the connection is open, the process
 * bitness and the method name. It then reads an opening date and a nonzero balance from kfirmparm
 * and rejects a financial year whose finishedposition is not zero. One of four query texts, chosen
 * by tcMethod, loads candidate rows into a DataTable. Accepted rows go to the file and into
 * parallel lists, which are sent as array-bound merge statements in chunks of 25000 accepted rows
 * and once more for the rest, all inside one transaction. Success commits, closes the connection
 * and returns the file path; exceptions roll back, log and return false.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using Ldcommon;

/// <summary>
/// Holds no state, so every call to portfoliotransfer stands on its own apart from what it leaves
/// on loLdcommon.
/// </summary>
public class Yetrf
{
	public Yetrf()
	{

	}

	/// <summary>
	/// tnOnlyPortclient equal to 1 adds portfolio-client columns, joins and conditions.
	/// tcExportcriteria "" accepts rows with nonzero course, "Istock" accepts positive and
	/// "Istocknegative" accepts negative; any other value accepts none. tnInternalcodecompare is
	/// read only by Ffeeninl. A blank tcFilepath puts the file in the temp directory. tlOnlyFile
	/// true skips every merge but still opens and commits the transaction. The caller must open
	/// gcConn first, and the method closes it on every return it reaches.
	/// </summary>
	public bool portfoliotransfer(int tnTrfsettlement,
									int tnOnlyPortclient,
									 string tcExportcriteria,
									 string tcExchangecode,
									 string tcMethod,
									int tnInternalcodecompare,
									ldclasslibrary loLdcommon,
									string tcFilepath,
									bool tlOnlyFile,
									out string tcFilename)
	{
		// The out parameter is set first, so every early return leaves it null; only the success
		// path replaces it.
		tcFilename = null;
		string lcCommandtext = string.Empty;
		// One command object serves all merge statements; its text, bind count and parameters are
		// reset before each execution.
		OracleCommand cmd = loLdcommon.gcConn.CreateCommand();

		int res;
		// Both start null so the catch blocks can tell whether there is a transaction to roll back
		// or a writer to close.
		OracleTransaction transaction = null;
		StreamWriter file = null;
		DateTime ldOpenningdate = new DateTime();
		DataTable loResults = new DataTable();
		DataTable loTemp;
		string lcPortclientfilter;
		string lcDatefield;
		string lcColumnlist;
		string lcFirmfilter;
		string lcFDirectory;
		string lcFile;
		string lcOraclemessage;
		// securities, secId, reqId, quantities, clientInvestmentValues, prices and operationDates
		// are index-aligned: each positive-course row adds one entry to all seven, and they become
		// the arrays of the position merge.
		List<string> portClients;
		List<string> clientCode;
		List<string> internalClientId;
		// transactionClients, transactionStatus and transactionPortfolios stay aligned with
		// transacions, which holds their combined keys for deduplication.
		List<string> transactionClients;
		List<string> transactionStatus;
		List<string> transactionPortfolios;
		List<string> transacions;
		List<string> clientIdentifiers;
		List<string> securities;
		List<string> secId;
		List<string> reqId;
		List<int> quantities;
		List<double> clientInvestmentValues;
		List<double> prices;
		List<DateTime> operationDates;
		// These parameter objects are created once and reused across statements; only their Value
		// arrays change between executions.
		OracleParameter Yqtdmtmcode;
		OracleParameter Yqtdfqtform;
		OracleParameter Yqtddateform;
		OracleParameter Ymtmcode;
		OracleParameter Yfqtdform;
		OracleParameter Yfqetempre;
		OracleParameter Yspost;
		OracleParameter Yqtdinte;
		OracleParameter Ydatemov;
		// Counts accepted rows since the last chunk flush, including rows that added nothing to
		// the position lists.
		Int32 lnCount;
		string lcEnvfield;
		int lnJ;
		try
		{

			// -- Open the connection
			if (loLdcommon.gcConn.State != ConnectionState.Open)
			{
				// The method never opens the connection itself; a closed one ends the call at
				// once.
				loLdcommon.gcErrormessage = "ERROR:Connection to DB FAILED.";
				return false;
			}

			//verifying is the dll is 64x or don't
			if (System.Environment.Is64BitOperatingSystem)
			{
				// On a 64-bit system a 32-bit process is refused; on a 32-bit system this check is
				// skipped.
				if (!System.Environment.Is64BitProcess)
				{
					loLdcommon.gcErrormessage = "The application has to run as 64x application";
					// -- It's neccesary close because this probably  was opened 
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						loLdcommon.gcConn.Close();
					}
					return false;
				}
			}

			// The match is exact and case-sensitive, so only these four spellings continue; the
			// switch below relies on this to treat its default case as Feenterl.
			if (tcMethod != "Feenterl" & tcMethod != "Ffeeninl" & tcMethod != "Fentrinfo" & tcMethod != "Fentriodm")
			{
				loLdcommon.gcErrormessage = "ERROR:Method NOT DEFINIED";
				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return false;
			}

			// Named binding lets the parameters be added in any order. Only the first returned row
			// is read for the opening date.
			lcCommandtext = "Select openningdate, financialyear from Kfirmparm where firmnumber = :pFirm and financialyear = :pYear";
			OracleCommand loSelect = new OracleCommand(lcCommandtext, loLdcommon.gcConn);
			loSelect.BindByName = true;
			loSelect.Parameters.Add("pFirm", loLdcommon.gcFirmnumber);
			loSelect.Parameters.Add("pYear", loLdcommon.gcFinancialyear);
			// Each query replaces the adapter stored on loLdcommon, so it holds the last one run.
			loLdcommon.moDataadapter = new OracleDataAdapter(loSelect);
			res = loLdcommon.moDataadapter.Fill(loResults);
			if (loResults.Rows.Count == 0)
			{
				loLdcommon.gcErrormessage = "ERROR: There is not a opennign date";
				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return false;
			}

			// This date becomes the operation date for Feenterl and Ffeeninl rows, both in the
			// merge arrays and in the file.
			ldOpenningdate = Convert.ToDateTime(loResults.Rows[0]["openningdate"]);

			//verificating if the client has balance
			loResults = new DataTable();
			// A stored balance of zero in yfsinttr for this exchange code and settlement year
			// stops the transfer.
			lcCommandtext = "SELECT yfsinttr as invBalance FROM kfirmparm WHERE firmnumber = :pFirm";
			lcCommandtext += " And (financialyearprevious = :pExchange AND finishedposition = 0)";
			lcCommandtext += " and financialyear = :pSettlement";
			loSelect = new OracleCommand(lcCommandtext, loLdcommon.gcConn);
			loSelect.BindByName = true;
			loSelect.Parameters.Add("pFirm", loLdcommon.gcFirmnumber);
			loSelect.Parameters.Add("pExchange", tcExchangecode);
			loSelect.Parameters.Add("pSettlement", tnTrfsettlement);
			loLdcommon.moDataadapter = new OracleDataAdapter(loSelect);
			res = loLdcommon.moDataadapter.Fill(loResults);
			if (Convert.ToDouble(loResults.Rows[0]["invBalance"]) == 0)
			{
				loLdcommon.gcErrormessage = "Fayre: There is not a balance or closing balance for this financial year!";
				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return false;
			}
			//verificating if its a new financial year
			loResults.Clear();
			// Any matching row with finishedposition not zero means the year is already closed,
			// and the transfer is refused.
			lcCommandtext = "select * from kfirmparm where firmnumber = :pFirm";
			lcCommandtext += " and financialyear = :pExchange";
			lcCommandtext += " and finishedposition <> 0";
			lcCommandtext += " and financialyear = :pSettlement";
			loSelect = new OracleCommand(lcCommandtext, loLdcommon.gcConn);
			loSelect.BindByName = true;
			loSelect.Parameters.Add("pFirm", loLdcommon.gcFirmnumber);
			loSelect.Parameters.Add("pExchange", tcExchangecode);
			loSelect.Parameters.Add("pSettlement", tnTrfsettlement);
			loLdcommon.moDataadapter = new OracleDataAdapter(loSelect);
			res = loLdcommon.moDataadapter.Fill(loResults);
			if (loResults.Rows.Count != 0)
			{
				loLdcommon.gcErrormessage = "Fayre: There is not a balance or closing balance for this financial year!";
				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return false;
			}

			lcCommandtext = string.Empty;
			loTemp = new System.Data.DataTable();
			lcPortclientfilter = "";
			// Fentriodm filters on date column A, and every other method on B. The firm filter
			// embeds both the chosen column and the firm number.
			if (tcMethod.Trim() == "Fentriodm")
			{
				lcDatefield = "[date column A]";
			}
			else
			{
				lcDatefield = "[date column B]";
			}
			lcFirmfilter = "[firm filter, start]" + lcDatefield + "[firm filter, firm]" + loLdcommon.gcFirmnumber + "[firm filter, end]";
			lcColumnlist = "[column list]";

			switch (tcMethod)
			{
				case "Ffeeninl":
					// Only the value 1 selects the portfolio-client columns; 0 or any other number
					// selects the client columns.
					if (tnOnlyPortclient == 1)
					{
						lcPortclientfilter = "[Ffeeninl portfolio client columns]";
					}
					else
					{
						lcPortclientfilter = "[Ffeeninl client columns]";
					}
					lcCommandtext = lcCommandtext + "[Ffeeninl query, select]" + lcPortclientfilter + "";
					lcCommandtext += "[Ffeeninl query, columns and joins]";
					// 0 joins on the internal code; any other value joins on the external code
					// with its own conditions.
					if (tnInternalcodecompare == 0)
					{
						lcCommandtext += "[Ffeeninl query, internal code join]";
						lcCommandtext += tnOnlyPortclient == 1 ? "[portfolio client join]" : "";
						lcCommandtext += "[Ffeeninl query, where]";
						lcCommandtext = lcCommandtext + lcColumnlist + lcFirmfilter;
						lcCommandtext += "[Ffeeninl query, internal code conditions]";
						if (tnOnlyPortclient == 1)
						{
							lcCommandtext += "[Ffeeninl query, portfolio client condition]";
						}
					}
					else
					{
						lcCommandtext += "[Ffeeninl query, external code join]";
						lcCommandtext += tnOnlyPortclient == 1 ? "[portfolio client join]" : "";
						lcCommandtext += "[Ffeeninl query, where]";
						lcCommandtext = lcCommandtext + lcColumnlist + lcFirmfilter;
						lcCommandtext += "[Ffeeninl query, external code conditions]";
						if (tnOnlyPortclient == 1)
						{
							lcCommandtext += "[Ffeeninl query, external portfolio client condition]";
						}
					}
					lcCommandtext += "[Ffeeninl query, grouping]";
					break;

				case "Fentrinfo":
					if (tnOnlyPortclient == 1)
					{
						lcPortclientfilter = "[Fentrinfo portfolio client columns]";
					}
					else
					{
						lcPortclientfilter = "[Fentrinfo client columns]";
					}
					lcCommandtext = "";
					lcCommandtext = lcCommandtext + "[Fentrinfo query, select]" + lcPortclientfilter + "[Fentrinfo query, columns and joins]";
					lcCommandtext = lcCommandtext + "[Fentrinfo query, where]" + lcFirmfilter;
					lcCommandtext += "[Fentrinfo query, conditions]";
					lcCommandtext += tnOnlyPortclient == 1 ? "[portfolio client join]" : "";
					lcCommandtext = lcCommandtext + "[Fentrinfo query, firm condition]" + loLdcommon.gcFirmnumber + "[Fentrinfo query, firm condition end]";
					lcCommandtext += "[Fentrinfo query, settlement condition]";
					if (tnOnlyPortclient == 1)
					{
						lcCommandtext = lcCommandtext + "[Fentrinfo query, portfolio client firm]" + loLdcommon.gcFirmnumber + "'";
						lcCommandtext += "[Fentrinfo query, portfolio client condition]";
					}
					lcCommandtext += "[Fentrinfo query, grouping]";
					break;

				// Fentriodm joins five selects. The second swaps the date column in the firm
				// filter from A to B. The third and fourth point the same filter at other table
				// aliases.
				case "Fentriodm":
					lcCommandtext = "";
					lcCommandtext += "[Fentriodm query, first select]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, first columns]" + (tnOnlyPortclient == 1 ? "[portfolio client columns]" : "");
					lcCommandtext = lcCommandtext + "[Fentriodm query, first where]" + lcFirmfilter;
					lcCommandtext += "[Fentriodm query, first conditions]";
					if (tnOnlyPortclient == 1)
					{
						lcCommandtext += "[Fentriodm query, first portfolio client condition]";
					}
					lcCommandtext += "[Fentriodm query, second select]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, second columns]" + (tnOnlyPortclient == 1 ? "[portfolio client columns]" : "");
					lcCommandtext = lcCommandtext + "[Fentriodm query, where]" + lcFirmfilter.Replace("[date column A]", "[date column B]");
					lcCommandtext += "[Fentriodm query, second conditions]";
					if (tnOnlyPortclient == 1)
					{
						lcCommandtext += "[Fentriodm query, second portfolio client condition]";
					}
					lcCommandtext += "[Fentriodm query, third select]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, third columns]" + (tnOnlyPortclient == 1 ? "[portfolio client columns]" : "");
					lcCommandtext = lcCommandtext + "[Fentriodm query, where]" + lcFirmfilter.Replace("[table alias]", "[second table alias]");
					lcCommandtext += "[Fentriodm query, third conditions]";
					if (tnOnlyPortclient == 1)
					{
						lcCommandtext += "[Fentriodm query, third portfolio client condition]";
					}
					lcCommandtext += "[Fentriodm query, fourth select]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, fourth columns]" + (tnOnlyPortclient == 1 ? "[portfolio client columns]" : "");
					lcCommandtext = lcCommandtext + "[Fentriodm query, fourth where]" + lcFirmfilter.Replace("[table alias]", "[third table alias]");
					lcCommandtext += "[Fentriodm query, fourth conditions]";
					if (tnOnlyPortclient == 1)
					{
						lcCommandtext += "[Fentriodm query, fourth portfolio client condition]";
					}
					lcCommandtext += "[Fentriodm query, fifth select]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, fifth firm]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Fentriodm query, fifth joins]";
					lcCommandtext = lcCommandtext + "[Fentriodm query, market firm]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Fentriodm query, fifth conditions]";
					// With security enabled, the fifth select also joins on the current user.
					if (loLdcommon.glEnablesecurity)
					{
						lcCommandtext += "[Fentriodm query, security join]";
						lcCommandtext = lcCommandtext + "[Fentriodm query, security firm]" + loLdcommon.gcFirmnumber + "'";
						// Doubling single quotes keeps the user id inside its quoted literal.
						lcCommandtext = lcCommandtext + "[Fentriodm query, security user]" + Strings.Replace(loLdcommon.gcUserid, "'", "''") + "'";
						lcCommandtext += "[Fentriodm query, security join end]";
					}
					lcCommandtext += "[Fentriodm query, fifth where]";
					if (loLdcommon.glEnablesecurity)
					{
						lcCommandtext += "[Fentriodm query, security condition]";
					}
					lcCommandtext += "[Fentriodm query, ordering]";
					break;

				// Feenterl inserts the firm number twelve times. It also adds today's date twice,
				// formatted with the current culture's short date pattern "d".
				default:
					lcCommandtext += "[Feenterl query, part 1]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 1]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 2]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 2]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 3]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 3]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 4]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 4]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 5]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 5]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 6]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 6]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 7]";
					lcCommandtext = lcCommandtext + "[Feenterl query, date 1]" + DateTime.Now.ToString("d") + "[Feenterl query, date end]";
					lcCommandtext += "[Feenterl query, part 8]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 7]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext = lcCommandtext + "[Feenterl query, date 2]" + DateTime.Now.ToString("d") + "[Feenterl query, date end]";
					lcCommandtext += "[Feenterl query, part 9]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 8]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 10]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 9]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 11]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 10]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 12]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 11]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 13]";
					lcCommandtext = lcCommandtext + "[Feenterl query, firm 12]" + loLdcommon.gcFirmnumber + "'";
					lcCommandtext += "[Feenterl query, part 14]";
					break;
			}

			// This query has no bind parameters; every value is already in the text.
			loLdcommon.moDataadapter = new OracleDataAdapter(lcCommandtext, loLdcommon.gcConn);
			res = loLdcommon.moDataadapter.Fill(loTemp);
			if (loTemp.Rows.Count == 0)
			{
				loLdcommon.gcErrormessage = "ERROR: There is not data to transfer";
				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return false;
			}

			lcFDirectory = string.Empty;
			// Called with the raw path before the blank check chooses the directory.
			loLdcommon.Createdirectory(tcFilepath);
			if (tcFilepath.Trim() == "")
			{
				lcFDirectory = Path.GetTempPath();
			}
			else
			{
				lcFDirectory = tcFilepath.Trim();
			}
			lcFile = string.Empty;
			// GetRandomFileName yields a name like "abcdefgh.xyz", so the file is named like
			// TRFabcdefgh.xyz.txt.
			lcFile = lcFDirectory + @"\TRF" + Path.GetRandomFileName().ToString() + ".txt";

			// -- deletin file
			try
			{
				// A failed delete only records a warning. The StreamWriter below creates or
				// overwrites the file anyway.
				if (File.Exists(lcFile))
				{
					File.Delete(lcFile);
				}
			}
			catch (Exception)
			{
				loLdcommon.gcWarningmessage = "The file with the path" + lcFile + "";
			}

			portClients = new List<string>();
			clientCode = new List<string>();
			internalClientId = new List<string>();
			transactionClients = new List<string>();
			transactionStatus = new List<string>();
			transactionPortfolios = new List<string>();
			transacions = new List<string>();
			clientIdentifiers = new List<string>();
			securities = new List<string>();
			secId = new List<string>();
			reqId = new List<string>();
			quantities = new List<int>();
			clientInvestmentValues = new List<double>();
			prices = new List<double>();
			operationDates = new List<DateTime>();

			cmd.CommandType = CommandType.Text;
			// Every merge, including each 25000-row chunk, runs in this one transaction, so a
			// later failure undoes earlier chunks too.
			transaction = loLdcommon.gcConn.BeginTransaction();
			cmd.Transaction = transaction;

			// With BindByName these names must match the bind names in the merge texts. Char sizes
			// cap the codes at 10 and 4 characters.
			Yqtdmtmcode = new OracleParameter("Yqtdmtmcode", OracleDbType.Char, 10, ParameterDirection.Input);

			Yqtdfqtform = new OracleParameter("Yqtdfqtform", OracleDbType.Double, 18, ParameterDirection.Input);

			Yqtddateform = new OracleParameter("Yqtddateform", OracleDbType.Date);

			Ymtmcode = new OracleParameter("Ymtmcode", OracleDbType.Char, 10, ParameterDirection.Input);

			Yfqtdform = new OracleParameter("Yfqtdform", OracleDbType.Double, 18, ParameterDirection.Input);

			Yfqetempre = new OracleParameter("Yfqetempre", OracleDbType.Double, 18, ParameterDirection.Input);

			Yspost = new OracleParameter("Yspost", OracleDbType.Char, 4, ParameterDirection.Input);

			Yqtdinte = new OracleParameter("Yqtdinte", OracleDbType.Int32, 1, ParameterDirection.Input);

			Ydatemov = new OracleParameter("Ydatemov", OracleDbType.Char);

			// The empty case already returned above, so this branch is taken whenever execution
			// gets here.
			if (loTemp.Rows.Count > 0)
			{

				file = new StreamWriter(lcFile);
				// The header is written once, before any row.
				file.WriteLine("Tipo_Mov|Usf|Entidade|Ativo|Fungibilidade|Portfolio|Quantidade|Valor referencia|Valor movimento|Valor par|Valor real|Financialyear|Varlotind|Liqueffnettre|Liqueffnetsub|Yfeffimportnet|CourseInvestment|InternalorangeId|Warrantfactor|Plazo|Cconcolind|Yqprograted|Yqprograte|Yprofitprograted|Yprofitprograte|Ycontovest|Doperation|Yinclientnames|Newdoperation|Ywarrantidhol|Cwarrantid|yclieidenhol|Ycltutoname|Qnoriginsqu|Dprocesope|Value11|NaAssetLastMktPrice|nStockValue|nRateUnit|nInternalPrice");

				lnCount = 0;

				for (lnJ = 0; lnJ <= loTemp.Rows.Count - 1; lnJ++)
				{
					if (!tlOnlyFile)
					{
						// && binds tighter than ||. A row passes when course is nonzero with blank
						// criteria, positive with "Istock", or negative with "Istocknegative". For
						// example, course -5 passes under blank or "Istocknegative" but not
						// "Istock".
						if ((Convert.ToDouble(loTemp.Rows[lnJ]["course"])) != 0 && tcExportcriteria.Trim() == "" || (Convert.ToDouble(loTemp.Rows[lnJ]["course"]) > 0 && tcExportcriteria.Trim() == "Istock" || Convert.ToDouble(loTemp.Rows[lnJ]["course"]) < 0 && tcExportcriteria.Trim() == "Istocknegative"))
						{
							// Only positive-course rows feed the position arrays. Accepted
							// negative rows still add clients and portfolios and still count
							// toward lnCount.
							if (Convert.ToDouble(loTemp.Rows[lnJ]["course"]) > 0)
							{
								securities.Add(Convert.ToString(loTemp.Rows[lnJ]["usf"]));
								secId.Add(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]));
								reqId.Add(Convert.ToString(loTemp.Rows[lnJ]["mvt_fease"]));
								// Convert.ToInt16 throws for values outside -32768..32767, which
								// sends the call to the general catch and rolls back.
								quantities.Add(Convert.ToInt16(loTemp.Rows[lnJ]["varlotind"]));
								clientInvestmentValues.Add(Convert.ToDouble(loTemp.Rows[lnJ]["course"]));

								if (tcMethod == "Fentrinfo" | tcMethod == "Fentriodm")
								{
									// Fentrinfo and Fentriodm carry a per-row trfdate; the other
									// methods use the opening date read earlier.
									operationDates.Add(Convert.ToDateTime(loTemp.Rows[lnJ]["trfdate"]));
								} else
								{
									operationDates.Add(ldOpenningdate);
								}

								// A negative reference price becomes 0.0001; for example, -3 gives
								// 0.0001, while 0 and 12.5 stay as they are. The same list later
								// feeds two parameters.
								prices.Add(Convert.ToDouble(loTemp.Rows[lnJ]["mvt_qref"]) < 0 ? 0.0001 : Convert.ToDouble(loTemp.Rows[lnJ]["mvt_qref"]));
							}
							lcEnvfield = "[transfer status]";

							// IndexOf is a linear search, so deduplication costs grow with list
							// size. Lists are cleared after each flush, so a value can recur in
							// the next chunk.
							if (portClients.IndexOf(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"])) < 0)
							{
								portClients.Add(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]));
							}

							// clientCode and internalClientId are added together, keeping them
							// index-aligned for the client merge.
							if (clientCode.IndexOf(Convert.ToString(loTemp.Rows[lnJ]["usf"])) < 0)
							{
								clientCode.Add(Convert.ToString(loTemp.Rows[lnJ]["usf"]));
								internalClientId.Add(lcEnvfield);
							}

							// The key joins usf, mvt_esf and the status with '|', e.g. "C1|P9|"
							// plus the status, so each client-portfolio pair is sent once per
							// chunk.
							if (transacions.IndexOf(Convert.ToString(loTemp.Rows[lnJ]["usf"]) + "|" + Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]) + "|" + lcEnvfield) < 0)
							{
								transacions.Add(Convert.ToString(loTemp.Rows[lnJ]["usf"]) + "|" + Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]) + "|" + lcEnvfield);
								transactionClients.Add(Convert.ToString(loTemp.Rows[lnJ]["usf"]));
								transactionStatus.Add(lcEnvfield);
								transactionPortfolios.Add(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]));
							}

							// Collects the same distinct mvt_esf values as portClients, for a
							// separate merge.
							if (clientIdentifiers.IndexOf(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"])) < 0)
							{
								clientIdentifiers.Add(Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]));
							}
							lnCount = lnCount + 1;

							// At 25000 accepted rows the five merges run and all lists are
							// emptied. The position arrays may hold fewer entries; for example,
							// 25000 accepted rows with 24000 positive ones bind 24000.
							if (lnCount >= 25000)
							{
								lnCount = 0;
								lcCommandtext = string.Empty;
								lcCommandtext += "[position merge, source and match]";
								lcCommandtext = lcCommandtext + "[position merge, firm]" + loLdcommon.gcFirmnumber + "[position merge, exchange]" + Strings.Replace(tcExchangecode, "'", "''") + "[position merge, settlement]" + tnTrfsettlement + "[position merge, match end]";
								lcCommandtext += "[position merge, update]";
								lcCommandtext = lcCommandtext + "[position merge, where exchange]" + Strings.Replace(tcExchangecode, "'", "''") + "[position merge, where settlement]" + tnTrfsettlement + "[position merge, end]";

								cmd.CommandText = lcCommandtext;
								cmd.CommandType = CommandType.Text;
								// Named binding means the order of the Add calls below need not
								// follow the statement text.
								cmd.BindByName = true;
								cmd.ArrayBindCount = securities.Count();
								// Removes the previous statement's parameters so only those this
								// statement names are bound.
								cmd.Parameters.Clear();

								// Each array's length equals ArrayBindCount because the seven
								// position lists grow together.
								Yqtdmtmcode.Value = securities.ToArray();
								Yqtdfqtform.Value = clientInvestmentValues.ToArray();
								Yqtddateform.Value = operationDates.ToArray();
								Ymtmcode.Value = secId.ToArray();
								Yfqtdform.Value = prices.ToArray();
								Yfqetempre.Value = prices.ToArray();
								Yspost.Value = reqId.ToArray();
								Yqtdinte.Value = quantities.ToArray();

								cmd.Parameters.Add(Yqtdmtmcode);
								cmd.Parameters.Add(Ymtmcode);
								cmd.Parameters.Add(Yqtdinte);
								cmd.Parameters.Add(Yqtddateform);
								cmd.Parameters.Add(Yqtdfqtform);
								cmd.Parameters.Add(Yfqtdform);
								cmd.Parameters.Add(Yfqetempre);
								cmd.Parameters.Add(Yspost);
								res = cmd.ExecuteNonQuery();

								// Binds each distinct client code with its status entry from the
								// aligned list.
								if (clientCode.Count > 0)
								{
									lcCommandtext = "[client merge, source]";
									lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[client merge, firm end]";
									lcCommandtext += "[client merge, update and where]";

									cmd.CommandText = lcCommandtext;
									cmd.ArrayBindCount = clientCode.Count();
									cmd.Parameters.Clear();

									Yqtdmtmcode.Value = clientCode.ToArray();
									Ydatemov.Value = internalClientId.ToArray();

									cmd.Parameters.Add(Yqtdmtmcode);
									cmd.Parameters.Add(Ydatemov);
									res = cmd.ExecuteNonQuery();
								}

								// Sends each distinct client-portfolio-status triple collected
								// since the last flush.
								if (transactionClients.Count > 0)
								{
									lcCommandtext = "[client portfolio merge, source]";
									lcCommandtext = lcCommandtext + "[client portfolio merge, firm]" + loLdcommon.gcFirmnumber + "[client portfolio merge, firm end]";
									lcCommandtext += "[client portfolio merge, update and where]";

									cmd.CommandText = lcCommandtext;
									cmd.ArrayBindCount = transactionClients.Count();
									cmd.Parameters.Clear();

									Yqtdmtmcode.Value = transactionClients.ToArray();
									Ymtmcode.Value = transactionPortfolios.ToArray();
									Ydatemov.Value = transactionStatus.ToArray();

									cmd.Parameters.Add(Yqtdmtmcode);
									cmd.Parameters.Add(Ymtmcode);
									cmd.Parameters.Add(Ydatemov);
									res = cmd.ExecuteNonQuery();
								}

								// The portfolio merge binds only the distinct mvt_esf values, with
								// firm, exchange and settlement fixed in the text.
								if (portClients.Count() > 0)
								{
									lcCommandtext = "[portfolio merge, source]";
									lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[merge exchange condition]" + Strings.Replace(tcExchangecode, "'", "''") + "[merge exchange end]";
									lcCommandtext = lcCommandtext + "[merge settlement condition]" + tnTrfsettlement + "[portfolio merge, settlement end]";
									lcCommandtext += "[portfolio merge, update and where]";

									cmd.CommandText = lcCommandtext;
									cmd.ArrayBindCount = portClients.Count();
									cmd.Parameters.Clear();

									Ymtmcode.Value = portClients.ToArray();
									cmd.Parameters.Add(Ymtmcode);
									res = cmd.ExecuteNonQuery();
								}

								// Same values as the portfolio merge, applied through a different
								// statement.
								if (clientIdentifiers.Count > 0)
								{
									lcCommandtext = "[portfolio client merge, source]";
									lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[merge exchange condition]" + Strings.Replace(tcExchangecode, "'", "''") + "[merge exchange end]";
									lcCommandtext = lcCommandtext + "[merge settlement condition]" + tnTrfsettlement + "[portfolio client merge, settlement end]";
									lcCommandtext += "[portfolio client merge, update and where]";

									cmd.CommandText = lcCommandtext;
									cmd.ArrayBindCount = clientIdentifiers.Count();
									cmd.Parameters.Clear();

									Ymtmcode.Value = clientIdentifiers.ToArray();
									cmd.Parameters.Add(Ymtmcode);
									res = cmd.ExecuteNonQuery();
								}
								// Emptying every list lets the next chunk start fresh and leaves
								// only the remainder for the final block after the loop.
								portClients.Clear();
								clientCode.Clear();
								internalClientId.Clear();
								transactionClients.Clear();
								transactionStatus.Clear();
								transactionPortfolios.Clear();
								transacions.Clear();
								clientIdentifiers.Clear();
								securities.Clear();
								secId.Clear();
								reqId.Clear();
								quantities.Clear();
								clientInvestmentValues.Clear();
								prices.Clear();
								operationDates.Clear();
							}
						}
					}

					// The file filter is the same but independent of tlOnlyFile. Every accepted
					// row is written, including negative-course rows.
					if (Convert.ToDouble(loTemp.Rows[lnJ]["course"]) != 0 && tcExportcriteria.Trim() == "" || (Convert.ToDouble(loTemp.Rows[lnJ]["course"]) > 0 && tcExportcriteria.Trim() == "Istock" || Convert.ToDouble(loTemp.Rows[lnJ]["course"]) < 0 && tcExportcriteria.Trim() == "Istocknegative"))
					{
						// Seven fields per row: usf, mvt_esf, mvt_fease, varlotind, course, date
						// and mvt_qref. trfdate uses its default string form, and the opening date
						// uses the short date pattern.
						file.WriteLine(Convert.ToString(loTemp.Rows[lnJ]["usf"]) + "|" + Convert.ToString(loTemp.Rows[lnJ]["mvt_esf"]) + "|" + Convert.ToString(loTemp.Rows[lnJ]["mvt_fease"]) + "|" + Convert.ToString(Convert.ToInt16(loTemp.Rows[lnJ]["varlotind"])) + "|" + Convert.ToString(Convert.ToDouble(loTemp.Rows[lnJ]["course"])) + "|" + (tcMethod == "Fentrinfo" | tcMethod == "Fentriodm" ? Convert.ToString(loTemp.Rows[lnJ]["trfdate"]) : ldOpenningdate.ToString("d")) + "|" + Convert.ToString(Convert.ToDouble(loTemp.Rows[lnJ]["mvt_qref"])));
					}
				}

				if ((file != null))
				{
					// The file is complete and closed before the final database writes, so a later
					// rollback leaves it on disk.
					file.Close();
				}

				// Sends what is left since the last flush. The client and portfolio merges sit
				// inside this block, so they run only when positions remain.
				if (securities.Count() != 0 && ! tlOnlyFile)
				{
					lcCommandtext = string.Empty;
					lcCommandtext += "[position merge, source and match]";
					lcCommandtext = lcCommandtext + "[position merge, firm]" + loLdcommon.gcFirmnumber + "[position merge, exchange]" + Strings.Replace(tcExchangecode, "'", "''") + "[position merge, settlement]" + tnTrfsettlement + "[position merge, match end]";
					lcCommandtext += "[position merge, update]";
					lcCommandtext = lcCommandtext + "[position merge, where exchange]" + Strings.Replace(tcExchangecode, "'", "''") + "[position merge, where settlement]" + tnTrfsettlement + "[position merge, end]";

					cmd.CommandText = lcCommandtext;
					cmd.CommandType = CommandType.Text;
					cmd.BindByName = true;
					cmd.ArrayBindCount = securities.Count();

					Yqtdmtmcode.Value = securities.ToArray();
					Yqtdfqtform.Value = clientInvestmentValues.ToArray();
					Yqtddateform.Value = operationDates.ToArray();
					Ymtmcode.Value = secId.ToArray();
					Yfqtdform.Value = prices.ToArray();
					Yfqetempre.Value = prices.ToArray();
					Yspost.Value = reqId.ToArray();
					Yqtdinte.Value = quantities.ToArray();
					cmd.Parameters.Clear();

					cmd.Parameters.Add(Yqtdmtmcode);
					cmd.Parameters.Add(Ymtmcode);
					cmd.Parameters.Add(Yqtdinte);
					cmd.Parameters.Add(Yqtddateform);
					cmd.Parameters.Add(Yqtdfqtform);
					cmd.Parameters.Add(Yfqtdform);
					cmd.Parameters.Add(Yfqetempre);
					cmd.Parameters.Add(Yspost);

					res = cmd.ExecuteNonQuery();

					if (clientCode.Count > 0)
					{
						lcCommandtext = "[client merge, source]";
						lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[client merge, firm end]";
						lcCommandtext += "[client merge, update and where]";

						cmd.CommandText = lcCommandtext;
						cmd.ArrayBindCount = clientCode.Count();
						cmd.Parameters.Clear();

						Yqtdmtmcode.Value = clientCode.ToArray();
						Ydatemov.Value = internalClientId.ToArray();

						cmd.Parameters.Add(Yqtdmtmcode);
						cmd.Parameters.Add(Ydatemov);
						res = cmd.ExecuteNonQuery();
					}

					if (transactionClients.Count > 0)
					{
						lcCommandtext = "[client portfolio merge, source]";
						lcCommandtext = lcCommandtext + "[client portfolio merge, firm]" + loLdcommon.gcFirmnumber + "[client portfolio merge, firm end]";
						lcCommandtext += "[client portfolio merge, update and where]";

						cmd.CommandText = lcCommandtext;
						cmd.ArrayBindCount = transactionClients.Count();
						cmd.Parameters.Clear();

						Yqtdmtmcode.Value = transactionClients.ToArray();
						Ymtmcode.Value = transactionPortfolios.ToArray();
						Ydatemov.Value = transactionStatus.ToArray();

						cmd.Parameters.Add(Yqtdmtmcode);
						cmd.Parameters.Add(Ymtmcode);
						cmd.Parameters.Add(Ydatemov);
						res = cmd.ExecuteNonQuery();
					}

					if (portClients.Count() > 0)
					{
						lcCommandtext = "[portfolio merge, source]";
						lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[merge exchange condition]" + Strings.Replace(tcExchangecode, "'", "''") + "[merge exchange end]";
						lcCommandtext = lcCommandtext + "[merge settlement condition]" + tnTrfsettlement + "[portfolio merge, settlement end]";
						lcCommandtext += "[portfolio merge, update and where]";

						cmd.CommandText = lcCommandtext;
						cmd.ArrayBindCount = portClients.Count();
						cmd.Parameters.Clear();

						Ymtmcode.Value = portClients.ToArray();
						cmd.Parameters.Add(Ymtmcode);
						res = cmd.ExecuteNonQuery();
					}

					if (clientIdentifiers.Count > 0)
					{
						lcCommandtext = "[portfolio client merge, source]";
						lcCommandtext = lcCommandtext + "[merge firm condition]" + loLdcommon.gcFirmnumber + "[merge exchange condition]" + Strings.Replace(tcExchangecode, "'", "''") + "[merge exchange end]";
						lcCommandtext = lcCommandtext + "[merge settlement condition]" + tnTrfsettlement + "[portfolio client merge, settlement end]";
						lcCommandtext += "[portfolio client merge, update and where]";

						cmd.CommandText = lcCommandtext;
						cmd.ArrayBindCount = clientIdentifiers.Count();
						cmd.Parameters.Clear();

						Ymtmcode.Value = clientIdentifiers.ToArray();
						cmd.Parameters.Add(Ymtmcode);
						res = cmd.ExecuteNonQuery();
					}
				}
				// Commits the chunk merges and the final merges together. With tlOnlyFile nothing
				// was written, and the commit still runs.
				transaction.Commit();

				// -- It's neccesary close because this probably  was opened 
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				// The path is handed back only on this success path.
				tcFilename = lcFile;
				return true;
			}

			if (loLdcommon.gcConn.State == ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}
			return false;
		}
		catch (OracleException e)
		{
			// Keeps the Oracle error code beside the message for the log entry.
			lcOraclemessage = "Error code: " + e.ErrorCode + " - " + e.Message;

			// -- ERROR TRAP
			OracleErrortrap.oraerror.Oraclegenericerror(e.Message, loLdcommon);

			// Logs under "Fcprog1" with the user id joined to the login IP address.
			loLdcommon.WriteToErrorLog("Fcprog1", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcOraclemessage);

			tcFilename = null;
			if (file != null)
				file.Close();

			if (transaction != null)
			{
				// Undoes every merge executed so far, including earlier 25000-row chunks.
				transaction.Rollback();
			}

			// -- It's neccesary close because this probably  was opened 
			if (loLdcommon.gcConn.State == ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}

			return false;
		}
		catch (Exception e)
		{
			Int32 x;
			x = 0;

			// Pulls the digits after the first "line " in the stack trace. Traces without line
			// information leave x at 0.
			if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, "line [0-9]"))
			{
				if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, "line [0-9]").Index > 0)
					x = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, "line ([0-9]+)").Groups[1].Value);
			}

			// The message names the current method and the extracted line, which is 0 when none
			// was found.
			loLdcommon.gcErrormessage = "ERROR:" + e.Message + System.Environment.NewLine + "INTERNAL MESSAGE " + System.Reflection.MethodBase.GetCurrentMethod().Name + " LINE:" + x;
			// The last command text built goes to the log, whichever query or merge it was.
			loLdcommon.WriteToErrorLog("Fcprog1", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcCommandtext);

			if (file != null)
				file.Close();

			// -- Verifying to do rollback
			if (transaction != null)
			{
				// Rolls back whatever merges ran before the failure.
				transaction.Rollback();
			}

			if (loLdcommon.gcConn.State == ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}
			tcFilename = null;
			return false;
		}
	}
}
