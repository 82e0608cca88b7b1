/*
 * Turns a set of pending depository transactions into fixed-width export files. The method checks
 * the process and connection, then loads exchange parameters and a slip-book row. It queries the
 * transactions and stages one row per transaction in a working table, grouped by a key. It then
 * makes five passes over that table, and each pass writes one file for the rows of one transaction
 * type. A counter in SERIESINFORMATION is raised and committed before the query and again on each
 * pass, and it supplies the batch numbers. Failures leave text in the shared gcErrormessage, close
 * the shared connection and return null; success returns the source rows, staged rows and file
 * list.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Reflection;

namespace exportdemat
{
	#region Datatable saving
	public partial class expodem
	{

		/// <summary>
		/// Builds the export on the caller's already open loLdcommon connection and returns a
		/// DataSet of three tables: the queried rows, the staged rows and the written file paths.
		/// It returns null on any failure, with the reason in loLdcommon.gcErrormessage. Counter
		/// updates committed before a later failure are not undone.
		/// </summary>
		public DataSet iciciexport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet,DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder, string tcBackend, string tcDpid, int tnClubbentransfer, string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket)
		{
            DataSet loDataset = new DataSet();

            DataTable loSlipbook = null;
            DataTable loDataTable = null;
            DataTable loExchparam = null;
            DataTable loExchdetail = null;
            DataTable loTable = null;
            DataTable dtBeneficiaryformail = null;

            string lcSerialnowhere = string.Empty, lcValshort = string.Empty, lcvalno = string.Empty, lcvalno1 = string.Empty;
            string lcStockexchangecode = string.Empty, lcExchflag = string.Empty;
            DataRow loFilerow = null;
            DataRow loNewrow = null;

            string lcSql = string.Empty, lcCondition = "", lcQuery = string.Empty, lcTable = string.Empty;
            string lcPath = string.Empty, lcFilename = string.Empty, lcDate = string.Empty, lcTxntype = string.Empty, lcReference = string.Empty;
            System.IO.StreamWriter loSw = null;
            double lnAmtQty = 0;
            bool llnohit = false, llValidrow = false;

            // lnBatchNo starts at the slip-book base plus the counter and rises by one on each
            // file pass. lnSeq numbers rows inside one group key, and lnLoopno selects the
            // transaction type for the current pass.
            int lnBatchNo = 1, lnOperation = 1, lnRecmode = 1;
            int lnLineno = 0, lnBooktype = 0, lnRowbooktype = 0, lnGroupkey = 0, lnSeq = 0, lnLoopno = 0, lnTxncount = 0, lnRow = 0, lnSlip = 0;
            // A new command and transaction are created for every counter update, so parameters
            // from an earlier update never build up on one command.
            OracleCommand moCom;
            OracleTransaction moTransaction;

            try
			{
                //Check connection and return if not then 
                if(System.Environment.Is64BitOperatingSystem)
                {
                    // A 32-bit process on a 64-bit OS is refused outright, and the open connection
                    // is closed first. On a 32-bit OS any process continues.
                    if (!System.Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please use only 64 bit application";

                        if(loLdcommon.gcConn.State== System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // The method never opens the connection itself. The caller must open it
                // beforehand, and a closed connection ends the export at once.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Reconnect to software";//Connection Exception
                    return null;
                }

				// If tcFilepath is blank or whitespace, the files go to the user's temp folder. A
				// null tcFilepath throws here and ends up in the catch block.
				if (tcFilepath.Trim() == "")
                {
                    lcPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }

                loTable = new DataTable();
                dtBeneficiaryformail = new DataTable();

                lcSql = "";
                // Each query replaces the shared moDataadapter on loLdcommon. loTable gets its
                // columns only from this fill, so the staging step below depends on the columns it
                // returns.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loTable);

                lcSql = "";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtBeneficiaryformail);

                // Library calls report success through gcErrormessage rather than a return value.
                // The check needs the message to be at least two characters long; a shorter
                // message throws and is handled by the catch block.
                loAldeRia.getBenmaster(lnOperation, lnRecmode, lcCondition, lcQuery, lcTable, tcBackend, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The exchange code goes through QuoteLiteral before it is placed inside the
                // quoted literal.
                lcQuery = "select attrib_str5,attrib_mdt3,attrib_mdt4,attrib_mdt5,attrib14_mdt21, attrib15_mdt22, attrib16_mdt23, attrib17_mdt24 from stockexchangeconstants where exchange_code='" + QuoteLiteral(tcExchangecode) + "' and stockattrib=" + loLdcommon.gcFinancialyear + " ";
                // Row 0 of the returned table supplies the fixed fields of every file header and
                // detail line below.
                loExchparam = loAldeRia.getExchangeparameter(lnOperation, lnRecmode, lcQuery, lcTable, tcBackend, lcCondition, tcExchangecode, tcExchangeoperation, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lnBatchNo = 1;
                // Row 0 of the slip book holds the running counter (attrib_str5) and the other
                // values the counter update is keyed on.
                loSlipbook = loAldeRia.getslipbook(1, 1, "", "" + tcExchangecode + "", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Later steps read Rows[0] without checking, so an empty slip book has to stop the
                // export here.
                if (loSlipbook.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Get hold of backend programmer error message 1314";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                loExchdetail = new DataTable();
                // The fill brings in the column layout, and Clear drops the rows but keeps the
                // columns. loExchdetail therefore starts empty and only collects the paths of the
                // files written below.
                lcSql = "select stexche_bdplid from stockexchangeconstants";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loExchdetail);
                loExchdetail.Clear();

				// The code obtained for the trimmed operation is compared against each source row
				// during classification.
				lcStockexchangecode = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                lcExchflag = "";

                // When tnEntireseries is 0 the query is limited to one serial range; for example,
                // 100 and 150 add " AND ser_from_no=100 and ser_to_no =150". Any other value
                // leaves the filter empty, which covers the whole series.
                if (tnEntireseries == 0)
                {
                    lcSerialnowhere = " AND ser_from_no=" + tnStartserialno + " and ser_to_no =" + tnEndserialno + "";
                }

                // The counter is raised in memory first, so the UPDATE below writes the new value;
                // for example, 10 becomes 11.
                loSlipbook.Rows[0]["attrib_str5"] = Convert.ToDouble(loSlipbook.Rows[0]["attrib_str5"]) + 1;

                moCom = loLdcommon.gcConn.CreateCommand();
                moCom.CommandType = CommandType.Text;
                moTransaction = null;
                // This single update is committed before the transaction query runs. The counter
                // stays raised even if the export later fails and returns null.
                moTransaction = loLdcommon.gcConn.BeginTransaction();
                moCom.Transaction = moTransaction;
                moCom.CommandText = "UPDATE SERIESINFORMATION SET ";
                moCom.CommandText = moCom.CommandText  + "ATTRIB1_SRL6=:ATTRIB1_SRL6, LASTUPDATED_DATE=TO_DATE(TO_CHAR(SYSDATE,'DD/MON/YYYY'),'DD/MON/YYYY'), "; 
                moCom.CommandText = moCom.CommandText + "";
                // ODP.NET binds parameters by position unless BindByName is set, so these Add
                // calls must follow the order of the placeholders in the statement. The counter is
                // stored as an integer.
                moCom.Parameters.Add(":ATTRIB1_SRL6", Convert.ToInt32(loSlipbook.Rows[0]["attrib_str5"]));
                moCom.Parameters.Add(":FIRM_NUMBER", loLdcommon.gcFirmnumber);
                moCom.Parameters.Add(":BOOK_TYPE_CODE", loSlipbook.Rows[0][""]);
                moCom.Parameters.Add(":EXCHANGE_CODE", loSlipbook.Rows[0][""]);
                moCom.Parameters.Add("", loSlipbook.Rows[0][""]);
                moCom.Parameters.Add("", loSlipbook.Rows[0][""]);
                moCom.ExecuteNonQuery();
                moTransaction.Commit();

                loDataTable = new DataTable();
                // With tnClubisin at 0 the filter values are inserted once. Any other value builds
                // a longer statement that repeats the same firm, exchange, book type, valuation,
                // date, serial and depository values a second time.
                if (tnClubisin == 0)
                {
                    lcSql = "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcExchangecode) + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcBooktypecode) + "";
                    lcSql = lcSql + "" + tnVallan + "";
                    lcSql = lcSql + "" + tdExecutiondate.ToString("") + "";
                    lcSql = lcSql + "" + lcSerialnowhere + "";
                    lcSql = lcSql + "" + lcExchflag + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcDepository) + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "";
                }
                else
                {
                    lcSql = "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcExchangecode) + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcBooktypecode) + "";
                    lcSql = lcSql + "" + tnVallan + "";
                    lcSql = lcSql + "" + tdExecutiondate.ToString("") + "";
                    lcSql = lcSql + "" + lcSerialnowhere + "";
                    lcSql = lcSql + "" + lcExchflag + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcDepository) + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcExchangecode) + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcBooktypecode) + "";
                    lcSql = lcSql + "" + tnVallan + "";
                    lcSql = lcSql + "" + tdExecutiondate.ToString("") + "";
                    lcSql = lcSql + "" + lcSerialnowhere + "";
                    lcSql = lcSql + "" + lcExchflag + "";
                    lcSql = lcSql + "" + QuoteLiteral(tcDepository) + "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "";
                    lcSql = lcSql + "";
                }

                // Only the exact, case-sensitive "ASC" avoids the descending sort on attrib_mdt3.
                if (tcSortorder == "ASC")
                {
                    lcSql = lcSql + "";
                }
                else
                {
                    lcSql = lcSql + " order by attrib_mdt3 desc ";
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDataTable);
                // An empty result is not a failure. The message is set, but the method goes on,
                // writes no files, and still returns a non-null DataSet.
                if (loDataTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Txn details not available";
                }

                // The comparison is case-sensitive and applies to the trimmed operation. In any
                // other mode the valuation number is the plain trimmed value.
                if (tcExchangeoperation.Trim() == "DEMAT")
                {
                    if (tnVallan.ToString().Trim().Length >= 3)
                    {
                        // In DEMAT mode the number is two digits from each half of the
                        // financial-year string followed by three digits of the valuation. Values
                        // of 3 or more digits keep only their last three digits, and shorter ones
                        // are left-padded to 3. For example, a value of 7 gives "007" after the
                        // year digits. This relies on gcFinancialyear being at least 9 characters
                        // long.
                        lcValshort = tnVallan.ToString().Trim().Substring(tnVallan.ToString().Trim().Length - 3, 3);
                        lcvalno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcValshort.Trim().PadLeft(3, '0');
                    }
                    else
                    {
                        lcvalno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                    }
                }
                else
                {
                    lcvalno = tnVallan.ToString().Trim();
                }

                // Maps the book type code to the numeric type written into each staged row. If no
                // branch matches, the value stays 0. The last three mappings give a different
                // number depending on whether the operation is DEMAT.
                lnBooktype = 0;
                if (tcBooktypecode == "") { lnBooktype = 1; }
                else if (tcBooktypecode == "") { lnBooktype = 2; }
                else if (tcBooktypecode == "" || tcBooktypecode == "") { lnBooktype = 3; }
                else if (tcBooktypecode == "") { lnBooktype = 4; }
                else if (tcBooktypecode == "" || tcBooktypecode == "") { lnBooktype = 5; }
                else if (tcBooktypecode == "") { lnBooktype = 14; }
                else if (tcBooktypecode == "" || tcBooktypecode == "") { lnBooktype = 13; }
                else if (tcBooktypecode == "") { lnBooktype = tcExchangeoperation.Trim() == "DEMAT" ? 18 : 23; }
                else if (tcBooktypecode == "") { lnBooktype = tcExchangeoperation.Trim() == "DEMAT" ? 19 : 24; }
                else if (tcBooktypecode == "") { lnBooktype = tcExchangeoperation.Trim() == "DEMAT" ? 20 : 25; }

                // Eight digits, day then month then four-digit year, with no separators. This is
                // stored on every staged row.
                lcDate = tdExecutiondate.ToString("ddMMyyyy");

                lnRow = 0;
                // Groups are runs of adjacent rows that share the same key, so the query order
                // decides the grouping. A key that shows up again after a different key starts a
                // new run, and lnSeq restarts at 1.
                while (lnRow < loDataTable.Rows.Count)
                {
                    lnGroupkey = Convert.ToInt32(loDataTable.Rows[lnRow][""]);
                    lnSeq = 1;
                    // The row bound is checked before the key is read, so the last group can end
                    // at the end of the table without an index error.
                    while (lnRow < loDataTable.Rows.Count && Convert.ToInt32(loDataTable.Rows[lnRow][""]) == lnGroupkey)
                    {
                        // Per-row results are reset here so that an invalid row never carries over
                        // the valuation number, type or validity of the row before it.
                        lnRowbooktype = 0;
                        lcvalno1 = "";
                        llValidrow = false;
                        lcTxntype = "";

                        // Classifies each row. The first branch also works out a per-row valuation
                        // number and book type. The second and third branches mark the row
                        // invalid. The last two mark it valid with a transaction type.
                        if (Convert.ToString(loDataTable.Rows[lnRow][""]) == "" && Convert.ToString(loDataTable.Rows[lnRow][""]) == Convert.ToString(loDataTable.Rows[lnRow][""]))
                        {
                            if (tcExchangeoperation.Trim() == "DEMAT")
                            {
                                // Unlike the batch-level number, the per-row one needs six or more
                                // digits before it is cut to the last three. A 4-digit value such
                                // as 1234 falls through to the else branch, where PadLeft(3)
                                // leaves all four digits in place.
                                if (loDataTable.Rows[lnRow][""].ToString().Trim().Length >= 6)
                                {
                                    lcValshort = loDataTable.Rows[lnRow][""].ToString().Trim().Substring(loDataTable.Rows[lnRow][""].ToString().Trim().Length - 3, 3);
                                    lcvalno1 = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcValshort.Trim().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcvalno1 = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + loDataTable.Rows[lnRow][""].ToString().Trim().PadLeft(3, '0');
                                }
                            }
                            else
                            {
                                lcvalno1 = loDataTable.Rows[lnRow][""].ToString().Trim();
                            }

                            if (tcBooktypecode == "") { lnRowbooktype = 1; }
                            else if (tcBooktypecode == "") { lnRowbooktype = 2; }
                            else if (tcBooktypecode == "" || tcBooktypecode == "") { lnRowbooktype = 3; }
                            else if (tcBooktypecode == "") { lnRowbooktype = 4; }
                            else if (tcBooktypecode == "" || tcBooktypecode == "") { lnRowbooktype = 5; }
                            else if (tcBooktypecode == "") { lnRowbooktype = 14; }
                            else if (tcBooktypecode == "" || tcBooktypecode == "") { lnRowbooktype = 13; }
                            else if (tcBooktypecode == "") { lnRowbooktype = tcExchangeoperation.Trim() == "DEMAT" ? 18 : 23; }
                            else if (tcBooktypecode == "") { lnRowbooktype = tcExchangeoperation.Trim() == "DEMAT" ? 19 : 24; }
                            else if (tcBooktypecode == "") { lnRowbooktype = tcExchangeoperation.Trim() == "DEMAT" ? 20 : 25; }

                            llValidrow = true;
                            lcTxntype = "";
                        }
                        else if (!string.IsNullOrWhiteSpace(Convert.ToString(loDataTable.Rows[lnRow][""])))
                        {
                            llValidrow = false;
                            lcTxntype = "";
                        }
                        else if (Convert.ToString(loDataTable.Rows[lnRow][""]) == lcStockexchangecode)
                        {
                            llValidrow = false;
                            lcTxntype = "";
                        }
                        else if (Convert.ToString(loDataTable.Rows[lnRow][""]) != Convert.ToString(loDataTable.Rows[lnRow][""]))
                        {
                            llValidrow = true;
                            lcTxntype = "";
                        }
                        else
                        {
                            llValidrow = true;
                            lcTxntype = "";
                        }

                        // Every source row produces a staged row, valid or not. Validity only
                        // decides whether the numeric and text fields below get data or get 0 and
                        // an empty string.
                        loNewrow = loTable.NewRow();
                        loNewrow[""] = 1;
                        loNewrow[""] = Convert.ToInt32(loDataTable.Rows[lnRow][""]);
                        loNewrow[""] = lnSeq;
                        loNewrow[""] = lcvalno;
                        loNewrow[""] = lnBooktype;
                        loNewrow[""] = lcvalno1;
                        loNewrow[""] = lnRowbooktype;
                        if (llValidrow && !string.IsNullOrWhiteSpace(Convert.ToString(loDataTable.Rows[lnRow][""])))
                        {
                            // The trimmed text has to parse as an Int32. Any other text throws and
                            // ends the export in the catch block.
                            loNewrow[""] = Convert.ToInt32(loDataTable.Rows[lnRow][""].ToString().Trim());
                        }
                        else
                        {
                            loNewrow[""] = 0;
                        }
                        if (llValidrow && !string.IsNullOrWhiteSpace(Convert.ToString(loDataTable.Rows[lnRow][""])))
                        {
                            loNewrow[""] = Convert.ToString(loDataTable.Rows[lnRow][""]).Trim();
                        }
                        else
                        {
                            loNewrow[""] = "";
                        }
                        loNewrow["isin"] = Convert.ToString(loDataTable.Rows[lnRow][""]);
                        loNewrow["unitqty"] = Convert.ToDouble(loDataTable.Rows[lnRow][""]);
                        loNewrow[""] = lcDate;
                        loNewrow[""] = lcTxntype;
                        loNewrow[""] = Convert.ToString(loDataTable.Rows[lnRow][""]);
                        loNewrow[""] = Convert.ToString(loDataTable.Rows[lnRow][""]);
                        loTable.Rows.Add(loNewrow);

                        lnSeq = lnSeq + 1;
                        // The check runs after the increment, so a group can hold at most 98 rows.
                        // Adding the 99th raises lnSeq to 100 and aborts the whole export.
                        if (lnSeq > 99)
                        {
                            loLdcommon.gcErrormessage = "";
                            if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                        lnRow = lnRow + 1;
                    }
                }

                // Base value plus the counter after the first raise. Each pass adds one more, so
                // if the counter was 10 and the base is B, the files carry batch numbers B+12
                // through B+16, matching the counter values 12 to 16 written to the database.
                lnBatchNo = Convert.ToInt32(loSlipbook.Rows[0][""]) + Convert.ToInt32(loSlipbook.Rows[0]["attrib_str5"]);

                // Five passes, and each pass commits another counter raise whether or not it
                // writes a file. Together with the earlier raise, each successful call moves the
                // counter by six.
                for (lnLoopno = 1; lnLoopno <= 5; lnLoopno++)
                {
                    lnTxncount = 0;
                    lnAmtQty = 0;
                    llnohit = false;

                    loSlipbook.Rows[0]["attrib_str5"] = Convert.ToDouble(loSlipbook.Rows[0]["attrib_str5"]) + 1;

                    moCom = loLdcommon.gcConn.CreateCommand();
                    moCom.CommandType = CommandType.Text;
                    moTransaction = null;
                    moTransaction = loLdcommon.gcConn.BeginTransaction();
                    moCom.Transaction = moTransaction;
                    moCom.CommandText = "UPDATE SERIESINFORMATION SET ";
                    moCom.CommandText = moCom.CommandText + "ATTRIB1_SRL6=:ATTRIB1_SRL6, LASTUPDATED_DATE=TO_DATE(TO_CHAR(SYSDATE,'DD/MON/YYYY'),'DD/MON/YYYY'), ";
                    moCom.CommandText = moCom.CommandText + "";
                    moCom.Parameters.Add(":ATTRIB1_SRL6", Convert.ToInt32(loSlipbook.Rows[0]["attrib_str5"]));
                    moCom.Parameters.Add(":FIRM_NUMBER", loLdcommon.gcFirmnumber);
                    moCom.Parameters.Add(":BOOK_TYPE_CODE", loSlipbook.Rows[0][""]);
                    moCom.Parameters.Add(":EXCHANGE_CODE", loSlipbook.Rows[0][""]);
                    moCom.Parameters.Add("", loSlipbook.Rows[0][""]);
                    moCom.Parameters.Add("", loSlipbook.Rows[0][""]);
                    moCom.ExecuteNonQuery();
                    moTransaction.Commit();

                    lnBatchNo = lnBatchNo + 1;

                    // Each pass counts the staged rows of its transaction type and sums their
                    // quantities. The count goes into the header. Passes 1 and 2 replace loTable
                    // with a sorted copy, and passes 3 to 5 keep the NSUNO order left by pass 2.
                    switch (lnLoopno)
                    {
                        case 1:
                            lcTxntype = "";
                            // The sort column must exist in loTable, which gets its columns from
                            // the initial fill. ToTable returns a new table, so loTable is
                            // reassigned.
                            loTable.DefaultView.Sort = "CONTRACTNO1";
                            loTable = loTable.DefaultView.ToTable();
                            for (lnSlip = 0; lnSlip <= loTable.Rows.Count - 1; lnSlip++)
                            {
                                if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                                {
                                    lnTxncount = lnTxncount + 1;
                                    lnAmtQty = lnAmtQty + Convert.ToDouble(loTable.Rows[lnSlip]["unitqty"]);
                                }
                            }
                            // Setting the flag makes the first matching row below open a file and
                            // write its header.
                            llnohit = true;
                            break;
                        case 2:
                            lcTxntype = "";
                            loTable.DefaultView.Sort = "NSUNO";
                            loTable = loTable.DefaultView.ToTable();
                            for (lnSlip = 0; lnSlip <= loTable.Rows.Count - 1; lnSlip++)
                            {
                                if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                                {
                                    lnTxncount = lnTxncount + 1;
                                    lnAmtQty = lnAmtQty + Convert.ToDouble(loTable.Rows[lnSlip]["unitqty"]);
                                }
                            }
                            llnohit = true;
                            break;
                        case 3:
                            lcTxntype = "";
                            for (lnSlip = 0; lnSlip <= loTable.Rows.Count - 1; lnSlip++)
                            {
                                if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                                {
                                    lnTxncount = lnTxncount + 1;
                                    lnAmtQty = lnAmtQty + Convert.ToDouble(loTable.Rows[lnSlip]["unitqty"]);
                                }
                            }
                            llnohit = true;
                            break;
                        case 4:
                            lcTxntype = "";
                            for (lnSlip = 0; lnSlip <= loTable.Rows.Count - 1; lnSlip++)
                            {
                                if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                                {
                                    lnTxncount = lnTxncount + 1;
                                    lnAmtQty = lnAmtQty + Convert.ToDouble(loTable.Rows[lnSlip]["unitqty"]);
                                }
                            }
                            llnohit = true;
                            break;
                        case 5:
                            lcTxntype = "";
                            for (lnSlip = 0; lnSlip <= loTable.Rows.Count - 1; lnSlip++)
                            {
                                if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                                {
                                    lnTxncount = lnTxncount + 1;
                                    lnAmtQty = lnAmtQty + Convert.ToDouble(loTable.Rows[lnSlip]["unitqty"]);
                                }
                            }
                            llnohit = true;
                            break;
                    }

                    lnLineno = 1;
                    // Only rows of the current pass's type are written. If no row matches, no file
                    // is created for that pass and nothing is added to loExchdetail.
                    for (lnSlip = 0; lnSlip < loTable.Rows.Count; lnSlip++)
                    {
                        if (Convert.ToString(loTable.Rows[lnSlip][""]) == lcTxntype)
                        {
                            if (llnohit == true)
                            {
                                switch (lnLoopno)
                                {
                                    case 1:
                                        // GetRandomFileName gives each pass a distinct file name,
                                        // so files from the same or different runs in the same
                                        // folder do not overwrite each other.
                                        lcFilename = lcPath + "" + System.IO.Path.GetRandomFileName() + "";
                                        break;
                                    case 2:
                                        lcFilename = lcPath + "" + System.IO.Path.GetRandomFileName() + "";
                                        break;
                                    case 3:
                                        lcFilename = lcPath + "" + System.IO.Path.GetRandomFileName() + "";
                                        break;
                                    case 4:
                                        lcFilename = lcPath + "" + System.IO.Path.GetRandomFileName() + "";
                                        break;
                                    case 5:
                                        lcFilename = lcPath + "" + System.IO.Path.GetRandomFileName() + "";
                                        break;
                                }
                                // The path is recorded so the caller can find the file in the
                                // third table of the returned DataSet.
                                loFilerow = loExchdetail.NewRow();
                                loFilerow[""] = lcFilename;
                                loExchdetail.Rows.Add(loFilerow);

                                // StreamWriter(string) creates or overwrites the file and writes
                                // UTF-8.
                                loSw = new System.IO.StreamWriter(lcFilename);
                                lnLineno = 1;
                                // Header line with the batch number padded to 7 digits (42 becomes
                                // 0000042), the upper-cased DP id, and the matching row count
                                // padded to 5 digits (3 becomes 00003).
                                loSw.WriteLine(lnBatchNo.ToString().Trim().PadLeft(7, '0') + "" +
                                    tcDpid.Trim().ToUpper() + "" +
                                    lnTxncount.ToString().Trim().PadLeft(5, '0') +
                                    tdExecutiondate.ToString("") +
                                    Convert.ToString(loExchparam.Rows[0][""]).Trim() + "");
                                // The flag is cleared so that later matching rows in this pass add
                                // detail lines to the same file instead of opening a new one.
                                llnohit = false;
                            }

                            switch (lnLoopno)
                            {
                                case 1:
                                    // Fixed-width detail line starting with batch (7), line number
                                    // (5), exchange parameter (8) and ISIN (12). PadLeft and
                                    // PadRight never shorten a value, so a longer value pushes
                                    // every later field to the right. The quantity is the double's
                                    // text, so 150 gives 000000000150.
                                    loSw.WriteLine(lnBatchNo.ToString().Trim().PadLeft(7, '0') + "" +
                                        lnLineno.ToString().Trim().PadLeft(5, '0') + "" +
                                        new string(' ', 7) +
                                        Convert.ToString(loExchparam.Rows[0][""]).Trim().PadLeft(8, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip]["isin"]).Trim().PadRight(12, ' ') +
                                        Convert.ToString(loTable.Rows[lnSlip]["unitqty"]).Trim().PadLeft(12, '0') + "" +
                                        new string(' ', 10) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(2, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim() +
                                        tdExecutiondate.ToString("") +
                                        new string(' ', 41) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadRight(20, '0') +
                                        new string('0', 108));
                                    break;
                                case 2:
                                    // Same leading fields as pass 1, followed by a different tail
                                    // after the execution date.
                                    loSw.WriteLine(lnBatchNo.ToString().Trim().PadLeft(7, '0') + "" +
                                        lnLineno.ToString().Trim().PadLeft(5, '0') + "" +
                                        new string(' ', 7) +
                                        Convert.ToString(loExchparam.Rows[0][""]).Trim().PadLeft(8, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip]["isin"]).Trim().PadRight(12, ' ') +
                                        loTable.Rows[lnSlip]["unitqty"].ToString().Trim().PadLeft(12, '0') + "" +
                                        new string(' ', 10) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(2, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim() +
                                        tdExecutiondate.ToString("") +
                                        new string(' ', 6) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(8, '0') + "" +
                                        new string(' ', 8) +
                                        new string(' ', 9) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(20, '0') +
                                        new string('0', 108) + "" +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(10, '0') +
                                        new string(' ', 5));
                                    break;
                                case 3:
                                    // Same leading fields, with a 32-space gap followed by
                                    // two-digit-padded and 20-digit-padded fields.
                                    loSw.WriteLine(lnBatchNo.ToString().Trim().PadLeft(7, '0') + "" +
                                        lnLineno.ToString().Trim().PadLeft(5, '0') + "" +
                                        new string(' ', 7) +
                                        Convert.ToString(loExchparam.Rows[0][""]).Trim().PadLeft(8, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip]["isin"]).Trim().PadRight(12, ' ') +
                                        loTable.Rows[lnSlip]["unitqty"].ToString().Trim().PadLeft(12, '0') + "" +
                                        new string(' ', 10) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(2, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim() +
                                        tdExecutiondate.ToString("") +
                                        new string(' ', 32) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(2, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim() +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(20, '0') +
                                        new string('0', 108) + "" +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(10, '0') +
                                        new string(' ', 5));
                                    break;
                                case 4:
                                    // The reference is a row field followed by the file's line
                                    // number, so it differs on every line of a file. It is then
                                    // padded with spaces to 20.
                                    lcReference = Convert.ToString(loTable.Rows[lnSlip][""]).Trim() + "" + lnLineno.ToString().Trim();
                                    loSw.WriteLine(lnBatchNo.ToString().Trim().PadLeft(7, '0') + "" +
                                        lnLineno.ToString().Trim().PadLeft(5, '0') + "" +
                                        new string(' ', 7) +
                                        Convert.ToString(loExchparam.Rows[0][""]).Trim().PadLeft(8, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip]["isin"]).Trim().PadRight(12, ' ') +
                                        loTable.Rows[lnSlip]["unitqty"].ToString().Trim().PadLeft(12, '0') + "" +
                                        new string(' ', 10) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(2, '0') +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim() +
                                        tdExecutiondate.ToString("") +
                                        new string(' ', 6) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]) +
                                        Convert.ToString(loTable.Rows[lnSlip][""]).Trim().PadLeft(8, '0') + "" +
                                        new string(' ', 9) +
                                        lcReference.Trim().PadRight(20, ' ') +
                                        new string(' ', 35) +
                                        new string(' ', 35) +
                                        new string('0', 13) +
                                        new string(' ', 25));
                                    break;
                            }
                            // Counts only lines written for matching rows. After a file is done,
                            // lnLineno is one more than its detail count.
                            lnLineno = lnLineno + 1;
                        }
                    }

                    // lnLineno stays at 1 when nothing matched, and in that case this pass opened
                    // no writer, so there is nothing to close.
                    if (lnLineno != 1)
                    {
                        loSw.Close();
                    }
                }

                // loSw still points to the last writer opened. Closing a StreamWriter that is
                // already closed has no effect.
                if (loSw != null)
                {
                    loSw.Close();
                }

                // The order of the tables is fixed: source rows, staged rows, then file paths.
                loDataset.Tables.Add(loDataTable);
                loDataset.Tables.Add(loTable);
                loDataset.Tables.Add(loExchdetail);
            }
            catch (System.Exception loExp)
            {
                string lcErrorLine = string.Empty;
                if (Regex.IsMatch(loExp.StackTrace, @":line [0-9]+"))
                {
                    if (Regex.Match(loExp.StackTrace, @":line [0-9]+").Index > 0)
                    {
                        lcErrorLine = loExp.StackTrace.Substring(Regex.Match(loExp.StackTrace, @":line [0-9]+").Index + 6);
                    }
                }
                // The method name from reflection is added so the message shows where the error
                // happened.
                loLdcommon.gcErrormessage = "OK001" + loExp.Message + System.Environment.NewLine + "Error at " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line - " + lcErrorLine;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The connection is closed before logging. The log gets the stack trace, the
                // message, the firm number, and the user id joined directly to the login IP.
                loLdcommon.WriteToErrorLog("Error in method iciciexport in file ldcommon.cs", loExp.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");
                return null;
            }

            return loDataset;
           
		}

		/// <summary>
		/// Doubles every single quote so a value can sit inside a single-quoted SQL literal; for
		/// example, a'b becomes a''b. Null comes back as null, and string concatenation turns that
		/// into empty text.
		/// </summary>
		private static string QuoteLiteral(string tcValue)
		{
			return tcValue == null ? null : tcValue.Replace("'", "''");
		}

	}
	#endregion
}
