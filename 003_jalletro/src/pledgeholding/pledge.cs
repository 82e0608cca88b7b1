/*
 * Moves pledge rows read from an XML file into SFIRMPLEDGE through array-bound Oracle UPDATE
 * statements, all inside one transaction. UpdateExchangeMarginPledge checks the connection,
 * process bitness, pledgor and pledgee codes and the file, then sorts the rows. It fills parallel
 * lists with one entry per row that has a positive quantity and picks a statement by
 * tnExchangepledge, tnSebimtfmarkup and tnReversemarkup. The two static helpers add the scalar
 * values every statement shares, each repeated once per array element, so they must run after
 * ArrayBindCount is set. It returns a fixed string on commit and null on any failure, with the
 * reason left in loLdcommon.gcErrormessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace pledgeholding
{
	public partial class pledge
	{
		/// <summary>
		/// Returns a non-null marker only after the transaction commits. Each early exit and the
		/// catch return null and set gcErrormessage. The connection in loLdcommon.gcConn is left
		/// open on success and closed on every failure path where it was open. tnExchangepledge,
		/// tnSebimtfmarkup, tnReversemarkup and tnOnlyunpledge are compared with 0 or 1 only, so
		/// they act as flags that choose which UPDATE runs and which file columns feed it.
		/// </summary>
		public string UpdateExchangeMarginPledge(Ldcommon.ldclasslibrary loLdcommon,string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt, string tcFrompledgeedpid, string tcFrompledgeedpcode,
												 string tcToPledgeedpid, string tcToPledgeedpcode, int tnSegmentid, int tnExchangepledge, int tnSebimtfmarkup, int tnReversemarkup, int tnOnlyunpledge)
		{
			// Holds the rows read from the XML file. After sorting it is replaced by a sorted
			// copy, and the loop reads it by index.
			DataTable loRecord = new DataTable();
			string lcQuery = String.Empty; ;
			// Stays null unless the commit succeeds, so callers can test the result for null to
			// detect failure.
			string lcEOP = null;
			Oracle.ManagedDataAccess.Client.OracleTransaction loTran = null;
			// The command is created before the connection check, and the same command runs every
			// UPDATE below; its parameters are cleared before each statement is bound.
			Oracle.ManagedDataAccess.Client.OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
			// Returns without closing, since the connection is already not open; nothing has been
			// read or written yet.
			if (loLdcommon.gcConn.State != ConnectionState.Open)
			{
				loLdcommon.gcErrormessage = "Unable To Connect To Database";
				return null;
			}
			// Rejects a 32-bit process on a 64-bit OS before any file or database work, and closes
			// the connection so the caller is not left holding it open.
			if ((Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess))
			{
				loLdcommon.gcErrormessage = "Please Install 64 Bits Ilayer(ingrps) Exe";
				if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
				{
					loLdcommon.gcConn.Close();
				}
				return null;
			}
			try
			{
				// All four pledgor and pledgee values must be non-empty. They are bound later as
				// the from and to pledgee details, so a missing one stops the call here rather
				// than writing blank details.
				if (string.IsNullOrEmpty(tcFrompledgeedpcode) || string.IsNullOrEmpty(tcFrompledgeedpid) || string.IsNullOrEmpty(tcToPledgeedpcode) || string.IsNullOrEmpty(tcToPledgeedpid))
				{
					loLdcommon.gcErrormessage = "Pledgor Or Pledgee Details Not Passed To UpdateMarginPledge In ldclasslibrary";
					if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				// Rejects either DP code that starts with "IN". Substring(0, 2) throws for a code
				// of one character, and that exception is handled by the catch below, which sets
				// the error message and returns null.
				if (tcFrompledgeedpcode.Substring(0, 2) == "IN" || tcToPledgeedpcode.Substring(0, 2) == "IN")
				{
					loLdcommon.gcErrormessage = "Please Enter Valid Pledgor Or Pledgee Details In UpdateMarginPledge In ldclasslibrary";
					if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				// A null, empty or whitespace-only path is rejected before File.Exists, so the
				// message quotes whatever was passed, which may be blank.
				if (string.IsNullOrWhiteSpace(tcMarginreqfile))
				{
					loLdcommon.gcErrormessage = "Text File Key: " + tcMarginreqfile + " Passed To UpdateMarginPledge In ldclasslibrary Is Invalid";
					if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				// File.Exists returns false rather than throwing for a path it cannot check, so an
				// unreadable location also ends here with the "Does Not Exists" message.
				if (!File.Exists(tcMarginreqfile))
				{
					loLdcommon.gcErrormessage = "Text File Key: " + tcMarginreqfile + " Passed To UpdateMarginPledge In ldclasslibrary Does Not Exists";
					if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				// DTD declarations in the file are skipped and no external resources are resolved,
				// so the reader only parses the file itself.
				XmlReaderSettings loReaderSettings = new XmlReaderSettings();
				loReaderSettings.DtdProcessing = DtdProcessing.Ignore;
				loReaderSettings.XmlResolver = null;
				using (XmlReader loReader = XmlReader.Create(tcMarginreqfile, loReaderSettings))
				{
					loRecord.ReadXml(loReader);
				}
				// An empty file ends the call before the transaction starts. Note that a file
				// whose rows all have a zero or negative quantity passes this check, builds empty
				// lists and commits with no UPDATE run.
				if (loRecord.Rows.Count == 0)
				{
					loLdcommon.gcErrormessage = "Text File Key Passed To UpdateMarginPledge In ldclasslibrary Has No Record";
					if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
					{
						loLdcommon.gcConn.Close();
					}
					return null;
				}
				// The loop compares each row with the previous kept row, so rows of one client and
				// loan must be adjacent.
				loRecord.DefaultView.Sort = "CLNTCODE asc, loanid asc, firmpledgetype asc";
				// DefaultView.ToTable copies the rows in view order, so every later index into
				// loRecord sees the sorted order, not the file order.
				loRecord = loRecord.DefaultView.ToTable();
				DataTable loRecordfrompledgee = new DataTable();
				// These two values track the client code and FIRMPLEDGENO of the last kept row.
				// lnToFirmpledgeno is recomputed only when one of them changes and is carried over
				// to the following rows of the same group.
				string lcFromClientcode = string.Empty;
				long lnFromFirmpledgeno = 0, lnToFirmpledgeno = 0;

				// Parallel lists: entry k of each list describes the k-th kept row. ArrayBindCount
				// is taken from lcClntcodes, so every list bound to a statement must have that
				// same length, or the execute fails when it sees a short array.
				List<string> lcSecisins = new List<string>();
				List<string> lcClntcodes = new List<string>();
				List<string> lcLoanids = new List<string>();
				List<DateTime> ldEntrydates = new List<DateTime>();
				List<DateTime> ldHairentrydates = new List<DateTime>();
				List<double> lnPledgedqtys = new List<double>();
				List<long> lnSegmentnos = new List<long>();
				List<long> lnFromFirmpledgenos = new List<long>();
				List<long> lnLoannos = new List<long>();
				List<long> lnPledgedtransnos = new List<long>();
				List<long> lnSecisintransnos = new List<long>();
				List<long> lnSebimtfmarkupgainrecords = new List<long>();
				List<long> lnLoantransnos = new List<long>();
				List<long> lnToFirmpledgenos = new List<long>();
				List<string> lcFromPositions = new List<string>();
				List<string> lcFromFreeszpositions = new List<string>();
				List<string> lcToPositions = new List<string>();
				List<string> lcToFreeszpositions = new List<string>();
				List<double> lnCtcvaluations = new List<double>();

				int i = 0;

				// Walks every sorted row once. Rows are appended in sorted order, so array element
				// k in each statement matches the k-th kept row.
				for (i = 0; i <= loRecord.Rows.Count - 1; i++)
				{
					// Only rows with a quantity above zero are kept. A quantity that cannot be
					// converted throws here and is handled by the catch while no transaction
					// exists yet.
					if (Convert.ToDouble(loRecord.Rows[i]["PLEDGEDQTY"]) > 0)
					{
						// Starts a new group on the first kept row, or when the client code or
						// FIRMPLEDGENO differs from the previous kept row. For sorted rows C1/F5,
						// C1/F5, C1/F6, the lookup below runs for the first and third rows only.
						if (string.IsNullOrWhiteSpace(lcFromClientcode) || lcFromClientcode != Convert.ToString(loRecord.Rows[i]["CLNTCODE"]) || lnFromFirmpledgeno != Convert.ToInt64(loRecord.Rows[i]["FIRMPLEDGENO"]))
						{
							// With markup off and a from-pledgee DP id that does not start with
							// "IN", the target number comes from the row's own TO_FIRMPLEDGENO
							// column. Otherwise it is read from the database. A DP id shorter than
							// two characters throws here.
							if (tnSebimtfmarkup == 0 && tcFrompledgeedpid.Substring(0, 2) != "IN")
							{
								lnToFirmpledgeno = Convert.ToInt64(loRecord.Rows[i]["TO_FIRMPLEDGENO"]);
							}
							else
							{
								loRecordfrompledgee = new DataTable();
								// Takes FIRMPLEDGENO from the first row this query returns. If the
								// table is empty, Rows[0] throws and the catch returns null.
								lcQuery = "SELECT FIRMPLEDGENO FROM SAFETY.SFIRMPLEDGE";
								loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcQuery, loLdcommon.gcConn);
								loLdcommon.moDataadapter.Fill(loRecordfrompledgee);
								lnToFirmpledgeno = Convert.ToInt64(loRecordfrompledgee.Rows[0]["FIRMPLEDGENO"]);
							}
						}
						// These appends run for every kept row regardless of branch, so these
						// lists always share one length, the ArrayBindCount used below.
						lcClntcodes.Add(Convert.ToString(loRecord.Rows[i]["CLNTCODE"]));
						lcLoanids.Add(Convert.ToString(loRecord.Rows[i]["LOANID"]));
						lcSecisins.Add(Convert.ToString(loRecord.Rows[i]["SECISIN"]));
						ldEntrydates.Add(Convert.ToDateTime(loRecord.Rows[i]["ENTRYDATE"]));
						// The haircut entry date list is filled from the same ENTRYDATE column as
						// the entry date list, so the two arrays are equal.
						ldHairentrydates.Add(Convert.ToDateTime(loRecord.Rows[i]["ENTRYDATE"]));
						lnPledgedqtys.Add(Convert.ToDouble(loRecord.Rows[i]["PLEDGEDQTY"]));
						// The segment number array is filled from lnToFirmpledgeno, the group
						// value picked above, not from tnSegmentid; tnSegmentid is bound
						// separately as ASEGMENTID.
						lnSegmentnos.Add(lnToFirmpledgeno);
						lnToFirmpledgenos.Add(Convert.ToInt64(loRecord.Rows[i]["TO_FIRMPLEDGENO"]));
						lnFromFirmpledgenos.Add(Convert.ToInt64(loRecord.Rows[i]["FIRMPLEDGENO"]));
						lnLoannos.Add(Convert.ToInt64(loRecord.Rows[i]["LOANNO"]));
						lnLoantransnos.Add(Convert.ToInt64(loRecord.Rows[i]["LOANTRANSNO"]));
						// Updated only after the group test, so the next row is compared with this
						// one.
						lcFromClientcode = Convert.ToString(loRecord.Rows[i]["CLNTCODE"]);
						lnFromFirmpledgeno = Convert.ToInt64(loRecord.Rows[i]["FIRMPLEDGENO"]);

						// tnExchangepledge is tested first, so with both flags set the exchange
						// columns are collected and the markup columns are not. The lists each
						// branch fills are the ones its later UPDATE binds.
						if (tnExchangepledge == 1)
						{
							lnSecisintransnos.Add(Convert.ToInt64(loRecord.Rows[i]["EXCHANGEPTRANSNO"]));
							lnPledgedtransnos.Add(Convert.ToInt64(loRecord.Rows[i]["EXCHANGEFTRANSNO"]));
							lcFromPositions.Add(Convert.ToString(loRecord.Rows[i]["FROMPOSITION"]));
							lcFromFreeszpositions.Add(Convert.ToString(loRecord.Rows[i]["FROMFREEZEPOS"]));
							lnSebimtfmarkupgainrecords.Add(Convert.ToInt64(loRecord.Rows[i]["TRANSWITHPRICE"]));
						}
						else if (tnSebimtfmarkup == 1)
						{
							// In the markup case, the file's FROMPOSITION1 and FROMFREEZEPOS1 go
							// into the "from" lists and its FROMPOSITION and FROMFREEZEPOS go into
							// the "to" lists. The binding below reverses this, so FROMPOSITION
							// still reaches AFROMHOLDING.
							lnSecisintransnos.Add(Convert.ToInt64(loRecord.Rows[i]["TRANSWITHPRICE"]));
							lcFromPositions.Add(Convert.ToString(loRecord.Rows[i]["FROMPOSITION1"]));
							lcFromFreeszpositions.Add(Convert.ToString(loRecord.Rows[i]["FROMFREEZEPOS1"]));
							lcToPositions.Add(Convert.ToString(loRecord.Rows[i]["FROMPOSITION"]));
							lcToFreeszpositions.Add(Convert.ToString(loRecord.Rows[i]["FROMFREEZEPOS"]));
							lnSebimtfmarkupgainrecords.Add(Convert.ToInt64(loRecord.Rows[i]["TRANSWITHPRICE"]));
							// The CTC valuation list is filled from PLEDGEDQTY, so
							// ANEWCTCVALUATION receives the pledged quantities.
							lnCtcvaluations.Add(Convert.ToDouble(loRecord.Rows[i]["PLEDGEDQTY"]));
						}
						else
						{
							// When neither flag is set, only the price list is filled among the
							// branch-specific lists, which is all the plain UPDATE binds beyond
							// the shared lists.
							lnSebimtfmarkupgainrecords.Add(Convert.ToInt64(loRecord.Rows[i]["TRANSWITHPRICE"]));
						}
					}
				}

				// Each parameter object is created once and reused. Its Value is replaced with a
				// fresh array before each statement, and the command's collection is cleared
				// first, so one object is never attached twice.
				OracleParameter loParaloan = new OracleParameter("ALOANREFNUMBERS", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParaclientcode = new OracleParameter("ACLIENTCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParasecisin = new OracleParameter("ASECISIN", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParapledqty = new OracleParameter("AEXCHANGEPLEDGEQTY", Oracle.ManagedDataAccess.Client.OracleDbType.Double);
				OracleParameter loParaentrydate = new OracleParameter("AENTRYDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
				OracleParameter loParahairentrydate = new OracleParameter("AHAIRCUTENTRYDATE", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
				OracleParameter loParaentrytime = new OracleParameter("AENTRYTIME", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
				OracleParameter loParasegmntno = new OracleParameter("ASEGMENTNO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParaloanno = new OracleParameter("ALOANNO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParafrmfirmno = new OracleParameter("AFROMFIRMPLEDGENO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParaprice = new OracleParameter("APRICE", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParasecistran = new OracleParameter("ASECISINTRANSNO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParapledtran = new OracleParameter("APLEDGETRANSNO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParaloantransno = new OracleParameter("ALOANTRANSNO", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
				OracleParameter loParapostion = new OracleParameter("AFROMHOLDING", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParafrezpostion = new OracleParameter("AFROMFREEZEHOLDING", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParapostion1 = new OracleParameter("ATOPOSITION", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParafrezpostion1 = new OracleParameter("ATOFREEZEPOS", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
				OracleParameter loParanewctcvaluation = new OracleParameter("ANEWCTCVALUATION", Oracle.ManagedDataAccess.Client.OracleDbType.Double);
				// The transaction begins only after all validation and list building, so a failure
				// before this point leaves loTran null and the catch skips the rollback.
				loTran = loLdcommon.gcConn.BeginTransaction();
				loCommand.Transaction = loTran;

				// ldDate is parsed with en-GB rules, but ToString() below formats it with the
				// current culture and keeps the first ten characters as AOPEDATE. Under an en-GB
				// culture those ten characters are the dd/MM/yyyy part.
				DateTime ldDate = DateTime.ParseExact("31/12/9999", "dd/MM/yyyy", new CultureInfo("en-GB"));
				if (tnExchangepledge == 0)
				{
					// If no row had a positive quantity, no statement runs and the empty
					// transaction is still committed below.
					if (Enumerable.Count(lcClntcodes) > 0)
					{
						if (tnSebimtfmarkup == 0)
						{
							// Statement shape shared by every UPDATE here: subquery A yields the
							// next transaction number, subquery B joins the bound arrays as
							// columns, and the outer WHERE keeps only B rows whose start numbers
							// cover that next number.
							lcQuery = "UPDATE SFIRMPLEDGE SET ";
							lcQuery += "EXCHANGEPTRANSNO = B.SECISINTRANSNO, Pledgedtransno =B.PLEDGETRANSNO,";
							lcQuery += "EXCHANGEPLEDGEQTY = UREN.FORM_NUMBER(B.EXCHANGEPLEDGEQTY), ";
							lcQuery += "LASTOPEDATE = TRUNC(TO_DATE(B.ENTRYDATE,'DD/MM/YYYY'))+(B.ENTRYTIME - TRUNC(B.ENTRYTIME))+(0.000011574074074*-1),";
							lcQuery += "EXCHANGEPLEDGESEGNO = B.SEGMENTNO,";
							lcQuery += "EXCHANGEPLEDGEDETAIL = (:AFIRMNUMBER||','||LOANNO)";
							// NVL(MAX(TRANSNO),0)+1 gives 1 when the firm has no SECISINTRANS
							// rows. For example, a highest TRANSNO of 41 gives 42. UNION ALL makes
							// A return that number twice, once under each alias used later.
							lcQuery += " FROM ( SELECT NVL(MAX(TRANSNO),0)+1 SECISINTRANSNO FROM SECISINTRANS ";
							lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER ";
							lcQuery += "UNION ALL ";
							lcQuery += "SELECT NVL(MAX(TRANSNO),0)+1 PLEDGETRANSNO FROM SECISINTRANS ";
							lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER ) A, ";
							// TO_CHAR with 'DD-MM-YYYY HH:MI:SS AM' puts the time part from
							// character 12 onward, so SUBSTR(..., 12) keeps the 12-hour clock text
							// such as "03:05:09 PM".
							lcQuery += "(SELECT :AOPEDATE ENTRYDATE,SUBSTR( TO_CHAR( SYSDATE, 'DD-MM-YYYY HH:MI:SS AM' ), 12) AS ENTRYTIME, ";
							lcQuery += ":AENTRYDETAIL ENTRYDETAIL, :ASEGMENTID SEGMENTNO, SECISINTRANSNO, CLNTCODE, FIRMPLEDGENO, :AFROMFIRMPLEDGENO TO_FIRMPLEDGENO, ";
							lcQuery += ":AFROMPLEDGEDPCODE FROMPLEDGEDPCODE, :AFROMPLEDGEDPID FROMPLEDGEDPID, :ATOPLEDGEDPCODE TOPLEDGEDPCODE, :ATOPLEDGEDPID TOPLEDGEDPID, ";
                            lcQuery += "ROWNUM LOANTRANSNO, LOANNO, ALOANNO, ALOANREFNUMBERS PLEDGEDPID, :AFIRMNUMBER ";
							lcQuery += "PLEDGEDDPCODE, ASECISIN SECISIN, APRICE PRICE, AFROMPHYSICALPLEDGE FROMPLEDGETYPE,APLEDGETRANSNO PLST, ";
							lcQuery += "1 TOPLEDGETYPE, ASECISINTRANSNO SIST, ACLIENTCODE CLNTCODE, AFROMHOLDING FROMPOSITION,AEXCHANGEPLEDGEQTY EXCHANGEPLEDGEQTY ";
							lcQuery += "FROM (SELECT ";
							lcQuery += "ASECISINTRANSNO SECISINTRANSNO,ACLIENTCODE CLNTCODE,AFROMHOLDING FROMPOSITION,AEXCHANGEPLEDGEQTY PLEDGEDQTY, ";
							lcQuery += "ALOANREFNUMBERS LOANID,ALOANNO LOANNO,ASEGMENTNO SEGMENTNO, APLEDGETRANSNO ";
							lcQuery += "FROM ( SELECT COLUMN_VALUE ACLIENTCODE FROM TABLE(:ACLIENTCODE)) A,";
							lcQuery += "(SELECT COLUMN_VALUE AEXCHANGEPLEDGEQTY FROM TABLE(:AEXCHANGEPLEDGEQTY)) B,";
							lcQuery += "(SELECT COLUMN_VALUE ALOANNO FROM TABLE(:ALOANNO)) C,";
							lcQuery += "(SELECT COLUMN_VALUE ALOANREFNUMBERS FROM TABLE(:ALOANREFNUMBERS)) D,";
							lcQuery += "(SELECT COLUMN_VALUE ASECISIN FROM TABLE(:ASECISIN)) E,";
							lcQuery += "(SELECT COLUMN_VALUE ASECISINTRANSNO FROM TABLE(:ASECISINTRANSNO)) F,";
							lcQuery += "(SELECT COLUMN_VALUE ASEGMENTNO FROM TABLE(:ASEGMENTNO)) G,";
							lcQuery += "(SELECT COLUMN_VALUE AFROMHOLDING FROM TABLE(:AFROMHOLDING)) H,";
							lcQuery += "(SELECT COLUMN_VALUE APLEDGETRANSNO FROM TABLE(:APLEDGETRANSNO)) I) ";
							lcQuery += "WHERE NVL(AFROMFIRMPLEDGENO,0) = 0) B ";
							// Keeps B rows where A's number lies between the bound start and
							// start+ROWNUM-1. For example, with A at 42 and SIST 40, the third row
							// (ROWNUM 3, range 40..42) qualifies, while the first row (range
							// 40..40) does not.
							lcQuery += "WHERE A.SECISINTRANSNO >= B.SIST AND A.SECISINTRANSNO <= B.SIST+ROWNUM-1 ";
							lcQuery += "AND A.SECISINTRANSNO >= B.PLST AND A.SECISINTRANSNO <= B.PLST+ROWNUM-1 ";

							loCommand.CommandType = System.Data.CommandType.Text;
							loCommand.CommandText = lcQuery;
							// Binding by name means the Parameters.Add order below does not have
							// to match the order of the placeholders in the SQL text.
							loCommand.BindByName = true;
							// With ArrayBindCount set to the number of kept rows, ExecuteNonQuery
							// runs the statement once for each array index, and each array-valued
							// parameter must hold that many elements.
							loCommand.ArrayBindCount = Enumerable.Count(lcClntcodes);
							// The command object is reused across statements, so earlier
							// parameters must be removed before this statement's set is added.
							loCommand.Parameters.Clear();

							// ToArray snapshots each list, so each array matches the lists as they
							// stand at the end of the loop.
							loParaloan.Value = lcLoanids.ToArray();
							loParahairentrydate.Value = ldHairentrydates.ToArray();
							loParaentrydate.Value = ldEntrydates.ToArray();
							loParaclientcode.Value = lcClntcodes.ToArray();
							loParasecisin.Value = lcSecisins.ToArray();
							loParapledqty.Value = lnPledgedqtys.ToArray();
							loParasegmntno.Value = lnSegmentnos.ToArray();
							loParafrmfirmno.Value = lnFromFirmpledgenos.ToArray();
							loParaprice.Value = lnSebimtfmarkupgainrecords.ToArray();
							loParaloantransno.Value = lnLoantransnos.ToArray();

							loCommand.Parameters.Add(loParaentrydate);
							loCommand.Parameters.Add(loParaclientcode);
							loCommand.Parameters.Add(loParaloan);
							loCommand.Parameters.Add(loParasecisin);
							loCommand.Parameters.Add(loParahairentrydate);
							loCommand.Parameters.Add(loParapledqty);
							loCommand.Parameters.Add(loParasegmntno);
							loCommand.Parameters.Add(loParaprice);
							loCommand.Parameters.Add(loParaloantransno);
							loCommand.Parameters.Add(loParafrmfirmno);
							// Must follow the ArrayBindCount assignment, because the helper sizes
							// its repeated arrays from it. ENTRYDETAIL is the entry place, user id
							// and machine IP joined by commas.
							AddEntryParameters(loCommand, Convert.ToString(loLdcommon.gcFirmnumber), ldDate.ToString().Substring(0, 10), tnSegmentid, tcEntryDoneAt + "," + loLdcommon.gcUserid + "," + tcMachineIP);
							// The pledgor and pledgee codes are the same for every row, so each is
							// repeated once per array element.
							AddRepeatedParameter(loCommand, "AFROMPLEDGEDPCODE", OracleDbType.Varchar2, tcFrompledgeedpcode);
							AddRepeatedParameter(loCommand, "AFROMPLEDGEDPID", OracleDbType.Varchar2, tcFrompledgeedpid);
							AddRepeatedParameter(loCommand, "ATOPLEDGEDPCODE", OracleDbType.Varchar2, tcToPledgeedpcode);
							AddRepeatedParameter(loCommand, "ATOPLEDGEDPID", OracleDbType.Varchar2, tcToPledgeedpid);
							// Runs inside loTran. Any database error jumps to the catch, which
							// rolls back.
							loCommand.ExecuteNonQuery();
						}
						else
						{
							// Both markup statements are built first and then share one binding
							// block. They differ in the extra columns and bound arrays they read.
							if (tnReversemarkup == 0)
							{
								lcQuery = "UPDATE SFIRMPLEDGE SET ";
								lcQuery += "EXCHANGEPTRANSNO = B.SECISINTRANSNO, PLEDGEDTRANSNO =B.PLEDGETRANSNO,";
								lcQuery += "EXCHANGEPLEDGEQTY = UREN.FORM_NUMBER(B.EXCHANGEPLEDGEQTY), ";
								lcQuery += "LASTOPEDATE = TRUNC(TO_DATE(B.ENTRYDATE,'DD/MM/YYYY'))+(B.ENTRYTIME - TRUNC(B.ENTRYTIME))+(0.000011574074074*-1),";
								lcQuery += "EXCHANGEPLEDGESEGNO = B.SEGMENTNO, ";
								lcQuery += "EXCHANGEPLEDGEDETAIL = (:AFIRMNUMBER||','||LOANNO)";
								lcQuery += " FROM ( SELECT NVL(MAX(TRANSNO),0)+1 SECISINTRANSNO FROM SECISINTRANS ";
								lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER ";
								lcQuery += "UNION ALL ";
								lcQuery += "SELECT NVL(MAX(TRANSNO),0)+1 PLEDGETRANSNO FROM SECISINTRANS ";
								lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER) A, ";
								lcQuery += "( SELECT :AOPEDATE ENTRYDATE,SUBSTR( TO_CHAR( SYSDATE, 'DD-MM-YYYY HH:MI:SS AM' ), 12) AS ENTRYTIME, ";
								lcQuery += ":AENTRYDETAIL ENTRYDETAIL, :ASEGMENTID SEGMENTNO,CLNTCODE,FIRMPLEDGENO, LOANTRANSNO,LOANNO,ALOANNO,ALOANREFNUMBERS PLEDGEDPID, ";
								lcQuery += ":AFIRMNUMBER PLEDGEDDPCODE,ASECISIN SECISIN, FROMPLEDGEDQTY, ";
								lcQuery += "TOPLEDGEDQTY, APRICE PRICE, AFROMPHYSICALPLEDGE FROMPLEDGETYPE,APLEDGETRANSNO PLST,  ";
								lcQuery += "1 TOPLEDGETYPE,ASECISINTRANSNO SIST, ACLIENTCODE CLNTCODE,AFROMHOLDING FROMPOSITION, ";
								lcQuery += "AFROMFREEZEHOLDING FROMFREEZEPOS,AEXCHANGEPLEDGEQTY EXCHANGEPLEDGEQTY ";
								lcQuery += "FROM (SELECT ";
								lcQuery += "ASECISINTRANSNO SECISINTRANSNO,ACLIENTCODE CLNTCODE,FIRMPLEDGENO,AFROMHOLDING FROMPOSITION,APLEDGETRANSNO PLEDGETRANSNO,AEXCHANGEPLEDGEQTY PLEDGEDQTY, ";
								lcQuery += "AEXCHANGEPLEDGEQTY FROMPLEDGEDQTY,AEXCHANGEPLEDGEQTY TOPLEDGEDQTY,ALOANREFNUMBERS LOANID,ALOANNO LOANNO,ASEGMENTNO SEGMENTNO, ";
								lcQuery += "ALOANTRANSNO LOANTRANSNO, ASECISIN SECISIN,APLEDGETRANSNO ";
								lcQuery += "FROM ( SELECT COLUMN_VALUE ACLIENTCODE FROM TABLE(:ACLIENTCODE)) A, ";
								lcQuery += "(SELECT COLUMN_VALUE AEXCHANGEPLEDGEQTY FROM TABLE(:AEXCHANGEPLEDGEQTY)) B, ";
								lcQuery += "(SELECT COLUMN_VALUE ALOANNO FROM TABLE(:ALOANNO)) C, ";
								lcQuery += "(SELECT COLUMN_VALUE ALOANREFNUMBERS FROM TABLE(:ALOANREFNUMBERS)) D, ";
								lcQuery += "(SELECT COLUMN_VALUE ASECISIN FROM TABLE(:ASECISIN)) E, ";
								lcQuery += "(SELECT COLUMN_VALUE ASECISINTRANSNO FROM TABLE(:ASECISINTRANSNO)) F, ";
								lcQuery += "(SELECT COLUMN_VALUE ASEGMENTNO FROM TABLE(:ASEGMENTNO)) G, ";
								lcQuery += "(SELECT COLUMN_VALUE AFROMHOLDING FROM TABLE(:AFROMHOLDING)) H, ";
								lcQuery += "(SELECT COLUMN_VALUE ALOANTRANSNO FROM TABLE(:ALOANTRANSNO)) J, ";
								lcQuery += "(SELECT COLUMN_VALUE APLEDGETRANSNO FROM TABLE(:APLEDGETRANSNO)) K, ";
								lcQuery += "(SELECT COLUMN_VALUE AFROMFIRMPLEDGENO FROM TABLE(:ATOFIRMPLEDGENO)) L) ";
								lcQuery += "WHERE NVL(AFROMFIRMPLEDGENO,0) = 0) B ";
								lcQuery += "WHERE A.SECISINTRANSNO >= B.SIST AND A.SECISINTRANSNO <= B.SIST+ROWNUM-1 ";
								lcQuery += "AND A.SECISINTRANSNO >= B.PLST AND A.SECISINTRANSNO <= B.PLST+ROWNUM-1 ";
							}
							else
							{
								// Besides the fields the other markup statement sets, this one
								// also clears APPROVEDDATE and reads valuation, pledge type and
								// haircut arrays.
								lcQuery = "UPDATE SFIRMPLEDGE SET ";
								lcQuery += "EXCHANGEPTRANSNO = B.SECISINTRANSNO,PLEDGEDTRANSNO =B.PLEDGETRANSNO, ";
								lcQuery += "EXCHANGEPLEDGEQTY = UREN.FORM_NUMBER(B.EXCHANGEPLEDGEQTY), ";
								lcQuery += "LASTOPEDATE = TRUNC(TO_DATE(B.ENTRYDATE,'DD/MM/YYYY'))+(B.ENTRYTIME - TRUNC(B.ENTRYTIME))+(0.000011574074074*-1),";
								lcQuery += "EXCHANGEPLEDGESEGNO = B.SEGMENTNO, ";
								lcQuery += "EXCHANGEPLEDGEDETAIL = (:AFIRMNUMBER||','||LOANNO),";
								lcQuery += "APPROVEDDATE = NULL ";
								lcQuery += "FROM ( SELECT NVL(MAX(TRANSNO),0)+1 SECISINTRANSNO FROM SECISINTRANS ";
								lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER  ";
								lcQuery += "UNION ALL ";
								lcQuery += "SELECT NVL(MAX(TRANSNO),0)+1 PLEDGETRANSNO FROM SECISINTRANS ";
								lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER) A, ";
								lcQuery += "( SELECT :AOPEDATE ENTRYDATE,SUBSTR( TO_CHAR( SYSDATE, 'DD-MM-YYYY HH:MI:SS AM' ), 12) AS ENTRYTIME, ";
								lcQuery += ":AENTRYDETAIL ENTRYDETAIL, :ASEGMENTID SEGMENTNO,CLNTCODE,FIRMPLEDGENO, LOANTRANSNO,LOANNO,ALOANNO,ALOANREFNUMBERS PLEDGEDPID, ";
								lcQuery += ":AFIRMNUMBER PLEDGEDDPCODE,ASECISIN SECISIN, FROMPLEDGEDQTY, ";
								lcQuery += "TOPLEDGEDQTY, APRICE PRICE,ACTCVALUATION CTCVALUATION,AFROMPHYSICALPLEDGE FROMPLEDGETYPE,'BY_PLEDGE_REQUEST' ";
								lcQuery += "FIRMPLEDGEDSTATUS,TO_PLEDGETYPE TOPLEDGETYPE,APLEDGETRANSNO PLST,ASECISINTRANSNO SIST, ACLIENTCODE CLNTCODE, ";
								lcQuery += "AFROMHOLDING FROMPOSITION,AFROMFREEZEHOLDING FROMFREEZEPOS, ATOHOLDING TOPOSITION,ATOFREEZEHOLDING TOFREEZEPOSITION, ";
								lcQuery += "AEXCHANGEPLEDGEQTY EXCHANGEPLEDGEQTY,ANEWHAIRCUTVALUE NEWHAIRCUTVALUE ";
								lcQuery += "FROM (SELECT ";
								lcQuery += "ASECISINTRANSNO SECISINTRANSNO,ACLIENTCODE CLNTCODE,FIRMPLEDGENO,AFROMHOLDING FROMPOSITION,ATOHOLDING TOPOSITION, ";
								lcQuery += "AFROMFREEZEHOLDING FROMFREEZEPOS,ATOFREEZEHOLDING TOFREEZEPOS, APLEDGETRANSNO PLEDGETRANSNO, ";
								lcQuery += "AEXCHANGEPLEDGEQTY PLEDGEDQTY,AEXCHANGEPLEDGEQTY FROMPLEDGEDQTY,AEXCHANGEPLEDGEQTY TOPLEDGEDQTY, ";
								lcQuery += "ALOANREFNUMBERS LOANID,ALOANNO LOANNO,ASEGMENTNO SEGMENTNO,ALOANTRANSNO LOANTRANSNO, ";
								lcQuery += "ASECISIN SECISIN,ACTCVALUATION,ATOPLEDGETYPE TO_PLEDGETYPE, APLEDGETRANSNO,ANEWHAIRCUTVALUE ";
								lcQuery += "FROM ( SELECT COLUMN_VALUE ACLIENTCODE FROM TABLE(:ACLIENTCODE)) A,";
								lcQuery += "(SELECT COLUMN_VALUE AEXCHANGEPLEDGEQTY FROM TABLE(:AEXCHANGEPLEDGEQTY)) B,";
								lcQuery += "(SELECT COLUMN_VALUE ALOANNO FROM TABLE(:ALOANNO)) C,";
								lcQuery += "(SELECT COLUMN_VALUE ALOANREFNUMBERS FROM TABLE(:ALOANREFNUMBERS)) D,";
								lcQuery += "(SELECT COLUMN_VALUE ASECISIN FROM TABLE(:ASECISIN)) E,";
								lcQuery += "(SELECT COLUMN_VALUE ASECISINTRANSNO FROM TABLE(:ASECISINTRANSNO)) F,";
								lcQuery += "(SELECT COLUMN_VALUE ASEGMENTNO FROM TABLE(:ASEGMENTNO)) G,";
								lcQuery += "(SELECT COLUMN_VALUE AFROMHOLDING FROM TABLE(:AFROMHOLDING)) H,";
								lcQuery += "(SELECT COLUMN_VALUE ATOHOLDING FROM TABLE(:ATOHOLDING)) I,";
								lcQuery += "(SELECT COLUMN_VALUE AFROMFREEZEHOLDING FROM TABLE(:AFROMFREEZEHOLDING)) J,";
								lcQuery += "(SELECT COLUMN_VALUE ATOFREEZEHOLDING FROM TABLE(:ATOFREEZEHOLDING)) K,";
								lcQuery += "(SELECT COLUMN_VALUE APLEDGETRANSNO FROM TABLE(:APLEDGETRANSNO)) L,";
								lcQuery += "(SELECT COLUMN_VALUE ALOANTRANSNO FROM TABLE(:ALOANTRANSNO)) M,";
								lcQuery += "(SELECT COLUMN_VALUE ACTCVALUATION FROM TABLE(:ANEWCTCVALUATION)) N,";
								lcQuery += "(SELECT COLUMN_VALUE ATOPLEDGETYPE FROM TABLE(:ATOPLEDGETYPE)) O,";
								lcQuery += "(SELECT COLUMN_VALUE ANEWHAIRCUTVALUE FROM TABLE(:ANEWHAIRCUTVALUE)) P ";
							    lcQuery += "WHERE NVL(AFROMFIRMPLEDGENO,0) = 0) B ";
								lcQuery += "WHERE A.SECISINTRANSNO >= B.SIST AND A.SECISINTRANSNO <= B.SIST+ROWNUM-1 ";
								lcQuery += "AND A.SECISINTRANSNO >= B.PLST AND A.SECISINTRANSNO <= B.PLST+ROWNUM-1 ";
							}
							// Shared by both markup statements. The ArrayBindCount is again the
							// kept-row count, so the markup lists filled in the loop must have
							// that length.
							loCommand.CommandType = System.Data.CommandType.Text;
							loCommand.CommandText = lcQuery;
							loCommand.BindByName = true;
							loCommand.ArrayBindCount = Enumerable.Count(lcClntcodes);
							loCommand.Parameters.Clear();

							loParaloan.Value = lcLoanids.ToArray();
							loParahairentrydate.Value = ldHairentrydates.ToArray();
							loParaentrydate.Value = ldEntrydates.ToArray();
							// The entry time array is the entry dates again, and it is attached
							// only in the reverse case tested below.
							loParaentrytime.Value = ldEntrydates.ToArray();
							loParaclientcode.Value = lcClntcodes.ToArray();
							// The "to" lists hold the file's FROMPOSITION columns and feed
							// AFROMHOLDING. The "from" lists hold FROMPOSITION1 and feed
							// ATOPOSITION, so the loop's swap is undone here.
							loParapostion.Value = lcToPositions.ToArray();
							loParafrezpostion.Value = lcToFreeszpositions.ToArray();
							loParapostion1.Value = lcFromPositions.ToArray();
							loParafrezpostion1.Value = lcFromFreeszpositions.ToArray();
							loParasecisin.Value = lcSecisins.ToArray();
							loParapledqty.Value = lnPledgedqtys.ToArray();
							loParanewctcvaluation.Value = lnCtcvaluations.ToArray();
							loParasegmntno.Value = lnSegmentnos.ToArray();
							loParafrmfirmno.Value = lnFromFirmpledgenos.ToArray();
							// ALOANNO is filled from the from-firm-pledge numbers in this branch,
							// while the exchange branch fills it from LOANNO.
							loParaloanno.Value = lnFromFirmpledgenos.ToArray();
							loParaprice.Value = lnSebimtfmarkupgainrecords.ToArray();
							loParasecistran.Value = lnSecisintransnos.ToArray();
							loParaloantransno.Value = lnLoantransnos.ToArray();

							loCommand.Parameters.Add(loParaprice);
							loCommand.Parameters.Add(loParaentrydate);
							loCommand.Parameters.Add(loParaclientcode);
							loCommand.Parameters.Add(loParaloan);
							loCommand.Parameters.Add(loParasecisin);
							loCommand.Parameters.Add(loParafrezpostion);
							loCommand.Parameters.Add(loParapostion);
							loCommand.Parameters.Add(loParafrezpostion1);
							loCommand.Parameters.Add(loParapostion1);
							loCommand.Parameters.Add(loParahairentrydate);
							loCommand.Parameters.Add(loParapledqty);
							loCommand.Parameters.Add(loParanewctcvaluation);
							loCommand.Parameters.Add(loParasegmntno);
							// AENTRYTIME is attached only for the reverse statement, since only
							// that query text is paired with it.
							if (tnReversemarkup == 1)
							{
								loCommand.Parameters.Add(loParaentrytime);
							}
							loCommand.Parameters.Add(loParasecistran);
							loCommand.Parameters.Add(loParapledtran);
							loCommand.Parameters.Add(loParaloantransno);
							loCommand.Parameters.Add(loParafrmfirmno);
							loCommand.Parameters.Add(loParaloanno);
							// Called after ArrayBindCount is set, as the helper needs the count to
							// size its arrays.
							AddEntryParameters(loCommand, Convert.ToString(loLdcommon.gcFirmnumber), ldDate.ToString().Substring(0, 10), tnSegmentid, tcEntryDoneAt + "," + loLdcommon.gcUserid + "," + tcMachineIP);
							loCommand.ExecuteNonQuery();
						}
					}
				}
				else
				{
					// The exchange path runs up to two statements on the same transaction. The
					// first writes status 'Z' with the from-pledgee details, and the second,
					// unless only an unpledge is asked for, writes status 'Y' with the to-pledgee
					// details.
					if (Enumerable.Count(lcClntcodes) > 0)
					{
						// First exchange statement: sets MARGINPLEDGESTATUS to 'Z' and, unlike the
						// other statements, leaves EXCHANGEPLEDGEDETAIL unchanged.
						lcQuery = "UPDATE SFIRMPLEDGE SET ";
						lcQuery += "EXCHANGEPTRANSNO = B.SECISINTRANSNO, PLEDGEDTRANSNO =B.PLEDGETRANSNO, ";
						lcQuery += "EXCHANGEPLEDGEQTY = UREN.FORM_NUMBER(B.EXCHANGEPLEDGEQTY), ";
						lcQuery += "LASTOPEDATE = TRUNC(TO_DATE(B.ENTRYDATE,'DD/MM/YYYY'))+(B.ENTRYTIME - TRUNC(B.ENTRYTIME))+(0.000011574074074*-1),";
						lcQuery += "EXCHANGEPLEDGESEGNO = B.SEGMENTNO, MARGINPLEDGESTATUS = 'Z' ";
						lcQuery += "FROM ( SELECT NVL(MAX(TRANSNO),0)+1 SECISINTRANSNO FROM SECISINTRANS ";
						lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER ";
						lcQuery += "UNION ALL ";
						lcQuery += "SELECT NVL(MAX(TRANSNO),0)+1  FROM SECISINTRANS ";
						lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER) A, ";
						lcQuery += "(SELECT :AOPEDATE ENTRYDATE,SUBSTR( TO_CHAR( SYSDATE, 'DD-MM-YYYY HH:MI:SS AM' ), 12) AS ENTRYTIME,  ";
						lcQuery += ":AENTRYDETAIL ENTRYDETAIL, :ASEGMENTID SEGMENTNO,CLNTCODE,FIRMPLEDGENO,LOANTRANSNO, LOANNO,ALOANNO,ALOANREFNUMBERS PLEDGEDPID, ";
						lcQuery += ":APLEDGEEDPCODE PLEDGEEDPCODE, :APLEDGEEDPID PLEDGEEDPID, ";
						lcQuery += ":AFIRMNUMBER PLEDGEDDPCODE,ASECISIN SECISIN, FROMPLEDGEDQTY, ";
						lcQuery += "TOPLEDGEDQTY, APRICE PRICE, AFROMPHYSICALPLEDGE FROMPLEDGETYPE, APLEDGETRANSNO PLST,1 TOPLEDGETYPE,";
						lcQuery += "ASECISINTRANSNO SIST, ACLIENTCODE CLNTCODE,AFROMHOLDING FROMPOSITION,AFROMFREEZEHOLDING FROMFREEZEPOS, ";
						lcQuery += "ATOHOLDING TOPOSITION,ATOFREEZEHOLDING TOFREEZEPOSITION,AEXCHANGEPLEDGEQTY EXCHANGEPLEDGEQTY ";
						lcQuery += "FROM ( SELECT ";
						lcQuery += "ASECISINTRANSNO SECISINTRANSNO,ACLIENTCODE CLNTCODE,FIRMPLEDGENO,AFROMHOLDING FROMPOSITION,ATOHOLDING TOPOSITION, ";
						lcQuery += "AFROMFREEZEHOLDING FROMFREEZEPOS,ATOFREEZEHOLDING TOFREEZEPOS, APLEDGETRANSNO PLEDGETRANSNO, ";
						lcQuery += "AEXCHANGEPLEDGEQTY PLEDGEDQTY,AEXCHANGEPLEDGEQTY FROMPLEDGEDQTY,AEXCHANGEPLEDGEQTY TOPLEDGEDQTY, ";
						lcQuery += "ALOANREFNUMBERS LOANID,ALOANNO LOANNO,ASEGMENTNO SEGMENTNO,ALOANTRANSNO LOANTRANSNO, ";
						lcQuery += "ASECISIN SECISIN,APLEDGETRANSNO ";
						lcQuery += "FROM ( SELECT COLUMN_VALUE ACLIENTCODE FROM TABLE(:ACLIENTCODE)) A, ";
						lcQuery += "(SELECT COLUMN_VALUE AEXCHANGEPLEDGEQTY FROM TABLE(:AEXCHANGEPLEDGEQTY)) B, ";
						lcQuery += "(SELECT COLUMN_VALUE ALOANNO FROM TABLE(:ALOANNO)) C, ";
						lcQuery += "(SELECT COLUMN_VALUE ALOANREFNUMBERS FROM TABLE(:ALOANREFNUMBERS)) D, ";
						lcQuery += "(SELECT COLUMN_VALUE ASECISIN FROM TABLE(:ASECISIN)) E, ";
						lcQuery += "(SELECT COLUMN_VALUE ASECISINTRANSNO FROM TABLE(:ASECISINTRANSNO)) F,";
						lcQuery += "(SELECT COLUMN_VALUE ASEGMENTNO FROM TABLE(:ASEGMENTNO)) G,";
						lcQuery += "(SELECT COLUMN_VALUE AFROMHOLDING FROM TABLE(:AFROMHOLDING)) H,";
						lcQuery += "(SELECT COLUMN_VALUE ATOHOLDING FROM TABLE(:ATOHOLDING)) I,";
						lcQuery += "(SELECT COLUMN_VALUE AFROMFREEZEHOLDING FROM TABLE(:AFROMFREEZEHOLDING)) J,";
						lcQuery += "(SELECT COLUMN_VALUE ATOFREEZEHOLDING FROM TABLE(:ATOFREEZEHOLDING)) K,";
						lcQuery += "(SELECT COLUMN_VALUE APLEDGETRANSNO FROM TABLE(:APLEDGETRANSNO)) L,";
						lcQuery += "(SELECT COLUMN_VALUE ALOANTRANSNO FROM TABLE(:ALOANTRANSNO)) M,";
						lcQuery += "(SELECT COLUMN_VALUE AFROMFIRMPLEDGENO FROM TABLE(:AFROMFIRMPLEDGENO)) N";
						lcQuery += "WHERE NVL(AFROMFIRMPLEDGENO,0) = 0) B ";
						lcQuery += "WHERE A.SECISINTRANSNO >= B.SIST AND A.SECISINTRANSNO <= B.SIST+ROWNUM-1 ";
						lcQuery += "AND A.SECISINTRANSNO >= B.PLST AND A.SECISINTRANSNO <= B.PLST+ROWNUM-1 ";

						loCommand.CommandType = System.Data.CommandType.Text;
						loCommand.CommandText = lcQuery;
						loCommand.BindByName = true;
						loCommand.ArrayBindCount = Enumerable.Count(lcClntcodes);
						loCommand.Parameters.Clear();

						loParaloan.Value = lcLoanids.ToArray();
						loParahairentrydate.Value = ldHairentrydates.ToArray();
						loParaentrydate.Value = ldEntrydates.ToArray();
						loParaclientcode.Value = lcClntcodes.ToArray();
						// Here the "from" lists hold the file's FROMPOSITION and FROMFREEZEPOS, as
						// filled in the exchange branch of the loop.
						loParapostion.Value = lcFromPositions.ToArray();
						loParafrezpostion.Value = lcFromFreeszpositions.ToArray();
						loParasecisin.Value = lcSecisins.ToArray();
						loParapledqty.Value = lnPledgedqtys.ToArray();
						loParasegmntno.Value = lnSegmentnos.ToArray();
						loParafrmfirmno.Value = lnFromFirmpledgenos.ToArray();
						loParaprice.Value = lnSebimtfmarkupgainrecords.ToArray();
						loParasecistran.Value = lnSecisintransnos.ToArray();
						loParapledtran.Value = lnPledgedtransnos.ToArray();
						// ALOANNO carries the file's LOANNO values in this branch.
						loParaloanno.Value = lnLoannos.ToArray();

						loCommand.Parameters.Add(loParaprice);
						loCommand.Parameters.Add(loParaentrydate);
						loCommand.Parameters.Add(loParaclientcode);
						loCommand.Parameters.Add(loParaloan);
						loCommand.Parameters.Add(loParasecisin);
						loCommand.Parameters.Add(loParafrezpostion);
						loCommand.Parameters.Add(loParapostion);
						loCommand.Parameters.Add(loParahairentrydate);
						loCommand.Parameters.Add(loParapledqty);
						loCommand.Parameters.Add(loParasegmntno);
						loCommand.Parameters.Add(loParasecistran);
						loCommand.Parameters.Add(loParapledtran);
						loCommand.Parameters.Add(loParafrmfirmno);
						loCommand.Parameters.Add(loParaloanno);
						AddEntryParameters(loCommand, Convert.ToString(loLdcommon.gcFirmnumber), ldDate.ToString().Substring(0, 10), tnSegmentid, tcEntryDoneAt + "," + loLdcommon.gcUserid + "," + tcMachineIP);
						// This statement binds the from-pledgee code and id under the APLEDGEE
						// names. The second statement reuses the same names with the to-pledgee
						// values.
						AddRepeatedParameter(loCommand, "APLEDGEEDPCODE", OracleDbType.Varchar2, tcFrompledgeedpcode);
						AddRepeatedParameter(loCommand, "APLEDGEEDPID", OracleDbType.Varchar2, tcFrompledgeedpid);
						loCommand.ExecuteNonQuery();

						// With tnOnlyunpledge set to 0, the second statement runs. Any other value
						// stops after the 'Z' update, and that alone is committed.
						if (tnOnlyunpledge == 0)
						{
							// Second exchange statement: sets MARGINPLEDGESTATUS to 'Y' and writes
							// EXCHANGEPLEDGEDETAIL as firm number, comma, loan number.
							lcQuery = "UPDATE SFIRMPLEDGE SET ";
							lcQuery += "EXCHANGEPTRANSNO = B.SECISINTRANSNO, PLEDGEDTRANSNO =B.PLEDGETRANSNO, ";
							lcQuery += "EXCHANGEPLEDGEQTY = UREN.FORM_NUMBER(B.EXCHANGEPLEDGEQTY), ";
							lcQuery += "LASTOPEDATE = TRUNC(TO_DATE(B.ENTRYDATE,'DD/MM/YYYY'))+(B.ENTRYTIME - TRUNC(B.ENTRYTIME))+(0.000011574074074*-1),";
							lcQuery += "EXCHANGEPLEDGESEGNO = B.SEGMENTNO, ";
							lcQuery += "EXCHANGEPLEDGEDETAIL = (:AFIRMNUMBER||','||LOANNO),MARGINPLEDGESTATUS = 'Y' ";
							lcQuery += "FROM ( SELECT NVL(MAX(TRANSNO),0)+1 SECISINTRANSNO FROM SECISINTRANS ";
							lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER ";
							lcQuery += "UNION ALL ";
							lcQuery += "SELECT NVL(MAX(TRANSNO),0)+1 PLEDGETRANSNO FROM SECISINTRANS ";
							lcQuery += "WHERE DPMAPINID = :AFIRMNUMBER) A, ";
							lcQuery += "(SELECT :AOPEDATE ENTRYDATE,SUBSTR( TO_CHAR( SYSDATE, 'DD-MM-YYYY HH:MI:SS AM' ), 12) AS ENTRYTIME,  ";
							lcQuery += ":AENTRYDETAIL ENTRYDETAIL, :ASEGMENTID SEGMENTNO,CLNTCODE,FIRMPLEDGENO,LOANTRANSNO,LOANNO,ALOANNO,ALOANREFNUMBERS PLEDGEDPID, ";
							lcQuery += ":APLEDGEEDPCODE PLEDGEEDPCODE, :APLEDGEEDPID PLEDGEEDPID, ";
							lcQuery += ":AFIRMNUMBER PLEDGEDDPCODE,ASECISIN SECISIN, FROMPLEDGEDQTY, ";
							lcQuery += "TOPLEDGEDQTY, APRICE PRICE, AFROMPHYSICALPLEDGE FROMPLEDGETYPE,APLEDGETRANSNO PLST, 1 TOPLEDGETYPE,";
							lcQuery += "ASECISINTRANSNO SIST, ACLIENTCODE CLNTCODE,AFROMHOLDING FROMPOSITION,AFROMFREEZEHOLDING FROMFREEZEPOS, ";
							lcQuery += "ATOHOLDING TOPOSITION,ATOFREEZEHOLDING TOFREEZEPOSITION,AEXCHANGEPLEDGEQTY EXCHANGEPLEDGEQTY ";
							lcQuery += "FROM ( SELECT ";
							lcQuery += "ASECISINTRANSNO SECISINTRANSNO,ACLIENTCODE CLNTCODE,FIRMPLEDGENO,AFROMHOLDING FROMPOSITION,ATOHOLDING TOPOSITION, ";
							lcQuery += "AFROMFREEZEHOLDING FROMFREEZEPOS,ATOFREEZEHOLDING TOFREEZEPOS, APLEDGETRANSNO PLEDGETRANSNO, ";
							lcQuery += "AEXCHANGEPLEDGEQTY PLEDGEDQTY,AEXCHANGEPLEDGEQTY FROMPLEDGEDQTY,AEXCHANGEPLEDGEQTY TOPLEDGEDQTY, ";
							lcQuery += "ALOANREFNUMBERS LOANID,ALOANNO LOANNO,ASEGMENTNO SEGMENTNO,ALOANTRANSNO LOANTRANSNO, ";
							lcQuery += "ASECISIN SECISIN, APLEDGETRANSNO ";
							lcQuery += "FROM ( SELECT COLUMN_VALUE ACLIENTCODE FROM TABLE(:ACLIENTCODE)) A, ";
							lcQuery += "(SELECT COLUMN_VALUE AEXCHANGEPLEDGEQTY FROM TABLE(:AEXCHANGEPLEDGEQTY)) B, ";
							lcQuery += "(SELECT COLUMN_VALUE ALOANNO FROM TABLE(:ALOANNO)) C, ";
							lcQuery += "(SELECT COLUMN_VALUE ALOANREFNUMBERS FROM TABLE(:ALOANREFNUMBERS)) D, ";
							lcQuery += "(SELECT COLUMN_VALUE ASECISIN FROM TABLE(:ASECISIN)) E, ";
							lcQuery += "(SELECT COLUMN_VALUE ASECISINTRANSNO FROM TABLE(:ASECISINTRANSNO)) F,";
							lcQuery += "(SELECT COLUMN_VALUE ASEGMENTNO FROM TABLE(:ASEGMENTNO)) G,";
							lcQuery += "(SELECT COLUMN_VALUE AFROMHOLDING FROM TABLE(:AFROMHOLDING)) H,";
							lcQuery += "(SELECT COLUMN_VALUE ATOHOLDING FROM TABLE(:ATOHOLDING)) I,";
							lcQuery += "(SELECT COLUMN_VALUE AFROMFREEZEHOLDING FROM TABLE(:AFROMFREEZEHOLDING)) J,";
							lcQuery += "(SELECT COLUMN_VALUE ATOFREEZEHOLDING FROM TABLE(:ATOFREEZEHOLDING)) K,";
							lcQuery += "(SELECT COLUMN_VALUE APLEDGETRANSNO FROM TABLE(:APLEDGETRANSNO)) L,";
							lcQuery += "(SELECT COLUMN_VALUE ALOANTRANSNO FROM TABLE(:ALOANTRANSNO)) M,";
							lcQuery += "(SELECT COLUMN_VALUE AFROMFIRMPLEDGENO FROM TABLE(:AFROMFIRMPLEDGENO)) N";
							lcQuery += "WHERE NVL(AFROMFIRMPLEDGENO,0) = 0) B ";
							lcQuery += "WHERE A.SECISINTRANSNO >= B.SIST AND A.SECISINTRANSNO <= B.SIST+ROWNUM-1 ";
							lcQuery += "AND A.SECISINTRANSNO >= B.PLST AND A.SECISINTRANSNO <= B.PLST+ROWNUM-1 ";

							loCommand.CommandType = System.Data.CommandType.Text;
							loCommand.CommandText = lcQuery;
							loCommand.BindByName = true;
							loCommand.ArrayBindCount = Enumerable.Count(lcClntcodes);
							// Clears the first statement's parameters, including the repeated
							// APLEDGEEDPCODE and APLEDGEEDPID, so the to-pledgee values below
							// replace them rather than clash by name.
							loCommand.Parameters.Clear();

							loParaloan.Value = lcLoanids.ToArray();
							loParahairentrydate.Value = ldHairentrydates.ToArray();
							loParaentrydate.Value = ldEntrydates.ToArray();
							loParaclientcode.Value = lcClntcodes.ToArray();
							loParasecisin.Value = lcSecisins.ToArray();
							loParapostion.Value = lcFromPositions.ToArray();
							loParafrezpostion.Value = lcFromFreeszpositions.ToArray();
							loParapledqty.Value = lnPledgedqtys.ToArray();
							loParasegmntno.Value = lnSegmentnos.ToArray();
							loParafrmfirmno.Value = lnFromFirmpledgenos.ToArray();
							loParasecistran.Value = lnSecisintransnos.ToArray();
							loParapledtran.Value = lnPledgedtransnos.ToArray();

							loCommand.Parameters.Add(loParaentrydate);
							loCommand.Parameters.Add(loParaclientcode);
							loCommand.Parameters.Add(loParaloan);
							loCommand.Parameters.Add(loParasecisin);
							loCommand.Parameters.Add(loParafrezpostion);
							loCommand.Parameters.Add(loParapostion);
							loCommand.Parameters.Add(loParahairentrydate);
							loCommand.Parameters.Add(loParapledqty);
							loCommand.Parameters.Add(loParasegmntno);
							loCommand.Parameters.Add(loParasecistran);
							loCommand.Parameters.Add(loParapledtran);
							loCommand.Parameters.Add(loParafrmfirmno);
							AddEntryParameters(loCommand, Convert.ToString(loLdcommon.gcFirmnumber), ldDate.ToString().Substring(0, 10), tnSegmentid, tcEntryDoneAt + "," + loLdcommon.gcUserid + "," + tcMachineIP);
							// The to-pledgee details go under the same parameter names the first
							// statement used for the from-pledgee.
							AddRepeatedParameter(loCommand, "APLEDGEEDPCODE", OracleDbType.Varchar2, tcToPledgeedpcode);
							AddRepeatedParameter(loCommand, "APLEDGEEDPID", OracleDbType.Varchar2, tcToPledgeedpid);
							// A failure here rolls back the first exchange statement too, since
							// both share loTran.
							loCommand.ExecuteNonQuery();
						}
					}
				}
				// Reached only when every statement chosen above ran without throwing. All of them
				// commit together.
				loTran.Commit();
				// Fixed success value returned to the caller; the connection stays open.
				lcEOP = "3`EOP`FOP";
			}

			catch (Exception loe)
			{
				// Handles every exception from the try, whether in validation, file reading, list
				// building or SQL.
				int lnlinenumber = 0;
				// lnlinenumber stays 0 unless the stack trace contains the lower-case text "line"
				// after its first character. It is then read from six characters past that first
				// match to the end of the trace.
				if (Regex.IsMatch(loe.StackTrace, "line"))
				{
					if (Regex.Match(loe.StackTrace, "line").Index > 0)
					{
						lnlinenumber = Convert.ToInt32(loe.StackTrace.Substring(loe.StackTrace.IndexOf("line", 0) + 6));
					}
				}
				loLdcommon.gcErrormessage = "Error: " + loe.Message + System.Environment.NewLine +
				 "Function Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
				   ", Line Noumber:- " + lnlinenumber;
				// lcQuery holds the last statement text assigned before the failure, which is
				// empty if the failure came before any query was built.
				loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loe.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuery);
				// loTran is null for failures before BeginTransaction, so only failures during or
				// after the UPDATE phase roll back.
				if ((loTran != null))
				{
					loTran.Rollback();
				}
				if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
				{
					loLdcommon.gcConn.Close();
				}

				// Makes the failure result null even if lcEOP had already been set.
				lcEOP = null;
			}
			// Either the success marker or null. Callers read gcErrormessage when it is null.
			return lcEOP;
		}

		/// <summary>
		/// Binds the four scalar values every statement here shares: firm number, entry date text,
		/// segment id and entry detail. Each goes through AddRepeatedParameter, so ArrayBindCount
		/// must already be set.
		/// </summary>
		private static void AddEntryParameters(OracleCommand loCommand, string tcFirmnumber, string tcEntrydate, int tnSegmentid, string tcEntrydetail)
		{
			AddRepeatedParameter(loCommand, "AFIRMNUMBER", OracleDbType.Varchar2, tcFirmnumber);
			AddRepeatedParameter(loCommand, "AOPEDATE", OracleDbType.Varchar2, tcEntrydate);
			AddRepeatedParameter(loCommand, "ASEGMENTID", OracleDbType.Int32, tnSegmentid);
			AddRepeatedParameter(loCommand, "AENTRYDETAIL", OracleDbType.Varchar2, tcEntrydetail);
		}

		/// <summary>
		/// Turns one value into an array of ArrayBindCount copies and adds it by name, so a
		/// constant can sit beside the per-row arrays in an array-bound execute. For a count of 3
		/// and value "X", it binds {"X","X","X"}.
		/// </summary>
		private static void AddRepeatedParameter<T>(OracleCommand loCommand, string tcName, OracleDbType tnType, T toValue)
		{
			OracleParameter loPara = new OracleParameter(tcName, tnType);
			// If ArrayBindCount is still 0 when this runs, the array is empty.
			loPara.Value = Enumerable.Repeat(toValue, loCommand.ArrayBindCount).ToArray();
			loCommand.Parameters.Add(loPara);
		}
	}
}
