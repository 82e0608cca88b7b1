/*
 * Exports the slip records of one exchange, book type, vallan and execution date into up to three
 * fixed-width text files, and returns a DataSet describing the run. It first checks process
 * bitness and the open connection, then passes three library lookups that act as gates. It queries
 * the slip rows and sorts each row into one of three hardcopy categories in a staging table. It
 * then makes one pass per category: each pass numbers the rows from the slip book counter, commits
 * the new counter and writes that category's file. Results and failures are reported through
 * loLdcommon.gcErrormessage.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace exportdemat
{
    public partial class expodem
    {
        #region BOI LIST

        /// <summary>
        /// Returns null on failure, with the reason in loLdcommon.gcErrormessage, and otherwise
        /// returns four tables. A tnEntireseries of 0 limits the query to serial numbers
        /// tnStartserialno through tnEndserialno inclusive. tnClubisin picks between the two query
        /// shapes, tcSortorder "S" orders by serial number, and an empty tcFilepath writes to the
        /// temp directory. loAldeRia supplies the beneficiary, exchange-parameter and slip-book
        /// lookups, and loLdcommon must arrive with an open connection.
        /// </summary>
        public DataSet boiexport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet, DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder, string tcBackend, string tcDpid, int tnClubbentransfer, string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket)
        {
            string lcSqlStatement;
            string lcLog;
            string lcWhere;
            string lcBenadd4;
            string lcVaraddress;
            string lcTmp1;
            string lcTmp2;
            string lcFromaddress;
            string lcToaddress;
            string lcInclude;
            string lcFile;
            string lcFilepath;
            string lcCacdp;
            string lcCacbenid;
            string lcClosingdate;
            string lcVariable;
            string lcCloexportvariable;
            string lcSoftcopy;
            string lcHardcopy;
            string lcSplit;
            string lcPath;
            string lcDate;
            string lcSql;
            string lcTerminalid;
            string lcIP;
            int lnVal1;
            string lcCacbatch;
            int lnTotalrecord;
            int lnSerialnocount;
            int lnRowserialnocount;
            int lnCorrectpanno;
            int lnIncorrectpanno;
            int lnHardcopycount;
            bool llExport;
            string lcConvert;
            int lnTransactioncode;
            string lcTransactiontype;
            string lcBromaster;
            string lcDpmaster;
            string lcExecutiondate;
            string lcSpace;
            string lcYes;
            string lcNo;
            string lcBackenddpid;
            string lcExportvariable;
            string lcHEADER;
            string lcPartnercode;
            string lcGenerateoveridefour;
            string lcGenerateoverideeleven;
            string lcBooktype;
            string lcBookcode;
            int lnRow;
            int lnRowcount;
            int lnLastnumber;
            int lnFiletype;
            int lnDataRow;
            // tmpTable2 holds the query rows, tmpTable3 the exchange parameters and tmpTable7 the
            // slip book. tmpTable4 holds the staged rows, tmpTable1 the lines of the file being
            // built and tmpTable8 the paths of the files written. tmpTable5 and tmpTable6 stay
            // null and become empty tables in the result.
            DataTable tmpTable1 = null;
            DataTable tmpTable2 = null;
            DataTable tmpTable3 = null;
            DataTable tmpTable4 = null;
            DataTable tmpTable5 = null;
            DataTable tmpTable6 = null;
            DataTable tmpTable7 = null;
            DataTable tmpTable8 = null;
            DataRow moRow;
            DataRow infoRow;
            DataRow loRow1;
            StreamWriter objWriter;
            DataSet loDSet = new DataSet();
            try
            {
                // The run is refused here before any database work is done. The open connection is
                // closed so that nothing is left holding it after null is returned.
                if (Environment.Is64BitOperatingSystem==true && Environment.Is64BitProcess==false)
                {
                    loLdcommon.gcErrormessage = "exportdemat.exe is not a 64 bit application. Please run exportdemat32.exe";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The connection is not opened here, so the caller must open gcConn first. In this
                // case it is not closed, because it is not open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Could not open DB connection";
                    return null;
                }

                lcHEADER = string.Empty;
                lcLog = string.Empty;

                if (tnEntireseries == 0)
                {
                    lcLog = Convert.ToString(tnStartserialno) + " to " + Convert.ToString(tnEndserialno);
                }

                lcClosingdate = (DateTime.Now).ToString("yyyyMMdd");

                lcVariable = string.Empty;
                lcTerminalid = string.Empty;
                lcWhere = string.Empty;
                lcBenadd4 = string.Empty;
                lcVaraddress = string.Empty;
                lcTmp1 = string.Empty;
                lcTmp2 = string.Empty;
                lcFromaddress = string.Empty;
                lcToaddress = string.Empty;
                lcInclude = string.Empty;
                lcFile = string.Empty;
                lcCacdp = string.Empty;
                moRow = null;
                lnTotalrecord = 1;
                lcSqlStatement = string.Empty;
                // lnVal1 starts at 1 because it is passed as two numeric arguments to the library
                // lookups below. It is later reused as the line index while a file is written.
                lnVal1 = 1;
                lcSpace = "";
                lcCloexportvariable = string.Empty;
                lcDate = string.Empty;
                lcSoftcopy = string.Empty;
                objWriter = null;
                lcFilepath = string.Empty;
                lcCacbatch = string.Empty;
                lcHardcopy = string.Empty;
                lcSplit = string.Empty;
                lcPath = string.Empty;
                lcSql = string.Empty;
                lcIP = string.Empty;
                lcConvert = string.Empty;
                lcBromaster = string.Empty;
                lcDpmaster = string.Empty;
                lcExecutiondate = string.Empty;
                lcYes = string.Empty;
                lcNo = string.Empty;
                lcExportvariable = string.Empty;
                lcPartnercode = string.Empty;
                lcGenerateoveridefour = string.Empty;
                lcGenerateoverideeleven = string.Empty;
                lcBooktype = string.Empty;
                lnSerialnocount = 0;
                lnCorrectpanno = 0;
                lnHardcopycount = 0;
                lnIncorrectpanno = 0;
                lnTransactioncode = 0;
                lnRowserialnocount = 0;
                lcBookcode = string.Empty;
                llExport = false;
                lcTransactiontype = string.Empty;
                infoRow = null;
                loRow1 = null;
                lnLastnumber = 0;
                lnRowcount = 0;
                lnFiletype = 0;
                lcCacbenid = string.Empty;
                lcBackenddpid = string.Empty;

                // File names are appended to this path without a separator, so a supplied path
                // must end with a directory separator; Path.GetTempPath already returns one. A
                // path made only of spaces counts as empty.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                // This lookup serves as a gate. Its table in tmpTable2 is replaced by the main
                // query further down, so only the status it leaves in gcErrormessage affects the
                // export.
                tmpTable2 = loAldeRia.getBenmaster(lnVal1, lnVal1, lcSpace, lcCloexportvariable, lcSpace, tcBackend, loLdcommon);
                // The library calls report success through gcErrormessage, and an "OK" prefix means
                // the call succeeded. Any other prefix aborts the export and closes the
                // connection. The message must be at least two characters long, or Substring
                // throws and control falls to the catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The filter text passed to the exchange-parameter lookup has the form
                // ///exchange/financialyear/. Row 0 of the returned table supplies membercode and
                // cmbp_id for every output line. If the table has no row, indexing Rows[0] throws
                // once a line is built, and the catch block reports it.
                lcCloexportvariable = "///" + tcExchangecode + "/" + loLdcommon.gcFinancialyear + "/";
                tmpTable3 = loAldeRia.getExchangeparameter(lnVal1, lnVal1, lcCloexportvariable, lcSpace, tcBackend, lcSpace, tcExchangecode, tcExchangeoperation, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lnTotalrecord = 1;
                // Single quotes in the exchange code are doubled so the literal in this filter
                // stays intact, and rows whose bkitest is 'Y' are excluded. Row 0 of the result is
                // the book whose counter is advanced and written back later, so an empty result
                // stops the export just below.
                tmpTable7 = loAldeRia.getslipbook(lnTotalrecord, lnVal1, "", " exchange='" + tcExchangecode.Replace("'", "''") + "' and bkitest<>'Y'", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (tmpTable7.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Execution of this menu for this exchange is not allowed. Too many slip book(s) with same start and end digits.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                tmpTable8 = new DataTable();

                lcSqlStatement = "";
                // WHERE 1 = 2 returns no rows, so Fill only creates the filepath column. Each file
                // written later adds its full path here, and this table is returned fourth.
                lcSqlStatement = "SELECT ' ' filepath FROM dual WHERE 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tmpTable8);
                // Each query row's stockexchangecode is compared with lcInclude to decide its
                // category.
                lcInclude = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                lcSpace = "";

                lcLog = "";
                if (tnEntireseries == 0)
                {
                    // The range is built from the two long values, so it needs no quotes. It is
                    // inserted into each branch of the query, including both halves of the UNION.
                    lcLog = " And transactionSerialnumber between " + tnStartserialno + " and " + tnEndserialno + " ";
                }

                // The main query joins the slip register, the pass-slip table and the client
                // master for this firm, exchange, book type, vallan and execution date. RPAD pads
                // or cuts username to exactly 25 characters, which the file-type-2 line relies on
                // when it takes Substring(0, 25).
                tmpTable2 = new DataTable();
                //Pick data based on input parameters
                lcSqlStatement = "SELECT t.transactioncode, t.hardcopy, t.vallan, t.stockexchangecode, " +
                                 "       t.bankserialnumber, t.cmbp_id, t.instrument, t.lotquantity, " +
                                 "       RPAD(client.username, 25) username " +
                                 "FROM   gl_trn_tslipregister t, gl_trn_tfinancepassmyslip a, gl_mst_tclient client " +
                                 "WHERE  a.moserialno = t.stockserialno " +
                                 "AND    t.cliregister = client.firmnumber " +
                                 "AND    t.firmnumber = :firmnumber " +
                                 "AND    a.exchange = :exchangecode " +
                                 "AND    t.booktype = :booktypecode " +
                                 "AND    a.vallan = " + tnVallan + " " +
                                 "AND    a.execution_date = to_date(:executiondate, 'DD-Mon-RRRR') ";
                // With tnClubisin 0, rows with fifocode 814 are dropped and tcSortorder sets the
                // order. Otherwise a UNION ALL selects the rows with clubisin 'Y' and the rows
                // without it, ordered by columns 1 and 5, that is transactioncode then
                // bankserialnumber. Either way transactioncode sorts first, and the grouping loop
                // below depends on that.
                if (tnClubisin == 0)
                {
                    lcSqlStatement = lcSqlStatement + "AND    a.fifocode <> '814' " + lcLog + " " +
                                     "AND    t.depository IN ('" + lcSpace + "', :depository) " +
                                     "AND    a.firmnumber = :firmnumber " +
                                     "AND    client.companyfirm = :firmnumber ";
                    // "S" orders by serial number within each transaction code, and any other
                    // value orders by client name.
                    if (tcSortorder == "S")
                    {
                        lcSqlStatement = lcSqlStatement + "ORDER BY t.transactioncode, t.transactionserialnumber";
                    }
                    else
                    {
                        lcSqlStatement = lcSqlStatement + "ORDER BY t.transactioncode, client.username";
                    }
                }
                else
                {
                    lcSqlStatement = lcSqlStatement + "AND    t.clubisin = 'Y' " + lcLog + " " +
                                     "AND    t.depository IN ('" + lcSpace + "', :depository) " +
                                     "AND    a.firmnumber = :firmnumber " +
                                     "AND    client.companyfirm = :firmnumber " +
                                     "UNION ALL " +
                                     "SELECT t.transactioncode, t.hardcopy, t.vallan, t.stockexchangecode, " +
                                     "       t.bankserialnumber, t.cmbp_id, t.instrument, t.lotquantity, " +
                                     "       RPAD(client.username, 25) username " +
                                     "FROM   gl_trn_tslipregister t, gl_trn_tfinancepassmyslip a, gl_mst_tclient client " +
                                     "WHERE  a.moserialno = t.stockserialno " +
                                     "AND    t.cliregister = client.firmnumber " +
                                     "AND    t.firmnumber = :firmnumber " +
                                     "AND    a.exchange = :exchangecode " +
                                     "AND    t.booktype = :booktypecode " +
                                     "AND    a.vallan = " + tnVallan + " " +
                                     "AND    a.execution_date = to_date(:executiondate, 'DD-Mon-RRRR') " +
                                     "AND    t.clubisin <> 'Y' " + lcLog + " " +
                                     "AND    t.depository IN ('" + lcSpace + "', :depository) " +
                                     "AND    a.firmnumber = :firmnumber " +
                                     "AND    client.companyfirm = :firmnumber " +
                                     "ORDER BY 1, 5";
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                // Binding by name lets a placeholder that appears several times, such as
                // :firmnumber, take a single parameter. With the default positional binding, each
                // occurrence would need its own parameter, added in order.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("exchangecode", tcExchangecode);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("booktypecode", tcBooktypecode);
                // The date is sent as text in dd-MMM-yyyy form to match the query's to_date mask.
                // The month abbreviation comes from the current culture, so it must be one the
                // database session accepts.
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("executiondate", tdExecutiondate.ToString("dd-MMM-yyyy"));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("depository", tcDepository);
                loLdcommon.moDataadapter.Fill(tmpTable2);

                // An empty result does not abort the export. The loops below add nothing, the slip
                // book update still runs three times with an unchanged count, no file is written,
                // and the dataset is still returned with this message.
                if (tmpTable2.Rows.Count == 0)
                {
                    //Return empty dataset with no records
                    loLdcommon.gcErrormessage = "41: No data found.";
                }

                if (tcExchangeoperation.Trim() == "F")
                {
                    // For operation "F", a vallan of three or more digits keeps only its last 3
                    // digits. Shorter values are left-padded to 3 digits. The result is prefixed
                    // with characters 2-3 and 7-8 of the financial year. For example, with year
                    // "2023-2024", vallan 123456 gives "2324456" and vallan 42 gives "2324042".
                    if (tnVallan.ToString().Trim().Length >= 3)
                    {
                        lcVariable = tnVallan.ToString().Trim().Substring(tnVallan.ToString().Trim().Length - 3, 3);
                        lcTerminalid = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcVariable.Trim().PadLeft(3, '0');
                    }
                    else
                        lcTerminalid = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                }
                else
                    lcTerminalid = tnVallan.ToString().Trim();

                // Both empty-query fills define staging columns without creating rows. tmpTable4
                // receives one row per accepted slip, and tmpTable1 one row per output line of the
                // current pass.
                tmpTable4 = new DataTable();
                lcSqlStatement = "SELECT 0 recordtype," +
                                "        0 transactioncode," +
                                "        0 serialno," +
                                "        ' ' terminalid," +
                                "        0 booktypecount," +
                                "        ' ' batchno," +
                                "        0 rowbooktypecount," +
                                "        0 bankserialnumber," +
                                "        ' ' cmbp_id," +
                                "        ' ' instrument," +
                                "        0 lotquantity," +
                                "        ' ' executiondate," +
                                "        ' ' hardcopy," +
                                "        ' ' username," +
                                "        ' ' slipnumber," +
                                "        ' ' settlementno " +
                                " FROM   dual WHERE 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tmpTable4);

                // The column name contains a hyphen, so the SQL alias is double-quoted. The same
                // name is used to read and write the column later.
                tmpTable1 = new DataTable();
                lcSqlStatement = "SELECT ' ' \"CA-codeTransactionsubid\" FROM dual WHERE 1 = 2";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tmpTable1);

                lnSerialnocount = 0;
                // The book type sets lnSerialnocount, which is stored as booktypecount and written
                // into every line right after the literal G70. For E73, E7M and E7R the value
                // depends on the operation; for example, E73 gives 18 for "F" and 23 otherwise. A
                // book type not listed here leaves 0.
                lcWhere = tcBooktypecode;
                switch (lcWhere)
                {
                    case "E75":
                        lnSerialnocount = 1;
                        break;
                    case "E2L":
                        lnSerialnocount = 2;
                        break;
                    case "E21":
                    case "E1L":
                    case "E22":
                        lnSerialnocount = 3;
                        break;
                    case "E26":
                        lnSerialnocount = 4;
                        break;
                    case "E57":
                    case "E5S":
                        lnSerialnocount = 5;
                        break;
                    case "E7S":
                        lnSerialnocount = 7;
                        break;
                    case "E73":
                        lnSerialnocount = tcExchangeoperation.Trim() == "F" ? 18 : 23;
                        break;
                    case "E7M":
                        lnSerialnocount = tcExchangeoperation.Trim() == "F" ? 19 : 24;
                        break;
                    case "E7R":
                        lnSerialnocount = tcExchangeoperation.Trim() == "F" ? 20 : 25;
                        break;
                }

                // Every staged row carries the execution date as yyyyMMdd.
                lcDate = tdExecutiondate.ToString("yyyyMMdd");

                lnCorrectpanno = 0;
                lnHardcopycount = 0;
                lnIncorrectpanno = 0;
                // Rows arrive ordered by transactioncode, so the for loop starts a group at each
                // new code and the inner while consumes every row of that group, numbering them
                // from 1 in lnRowcount. When the while ends, lnRow points at the next group, so it
                // is stepped back by one to cancel the for loop's own increment. For example,
                // codes 5, 5, 7 get serial numbers 1, 2 and then 1.
                for (lnRow = 0; lnRow <= tmpTable2.Rows.Count - 1; lnRow++)
                {
                    lnTransactioncode = Convert.ToInt32(tmpTable2.Rows[lnRow]["transactioncode"]);
                    lnRowcount = 1;
                    while (lnRow < tmpTable2.Rows.Count && Convert.ToInt32(tmpTable2.Rows[lnRow]["transactioncode"]) == lnTransactioncode)
                    {
                        lnRowserialnocount = 0;
                        llExport = false;
                        lcTransactiontype = "";
                        // Rows whose hardcopy text is exactly "Hardcopy No" go to file type 3 and
                        // are marked for export, so their bank serial number and cmbp_id are
                        // copied. All other rows are split by whether stockexchangecode equals
                        // lcInclude.
                        if (Convert.ToString(tmpTable2.Rows[lnRow]["hardcopy"]) == "Hardcopy No")
                        {
                            // The row's own vallan is shaped the same way as lcTerminalid above.
                            if (tcExchangeoperation.Trim() == "F")
                            {
                                if (Convert.ToString(tmpTable2.Rows[lnRow]["vallan"]).Trim().Length >= 3)
                                {
                                    lcVariable = tmpTable2.Rows[lnRow]["vallan"].ToString().Trim().Substring(tmpTable2.Rows[lnRow]["vallan"].ToString().Trim().Length - 3, 3);
                                    lcSplit = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcVariable.Trim().PadLeft(3, '0');
                                }
                                else
                                    lcSplit = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tmpTable2.Rows[lnRow]["vallan"]).Trim().PadLeft(3, '0');
                            }
                            else
                                lcSplit = tmpTable2.Rows[lnRow]["vallan"].ToString().Trim();

                            // This uses the same book-type mapping as lnSerialnocount, kept per
                            // row in rowbooktypecount. Rows of the other categories keep 0.
                            switch (tcBooktypecode)
                            {
                                case "E75":
                                    lnRowserialnocount = 1;
                                    break;
                                case "E2L":
                                    lnRowserialnocount = 2;
                                    break;
                                case "E21":
                                case "E1L":
                                case "E22":
                                    lnRowserialnocount = 3;
                                    break;
                                case "E26":
                                    lnRowserialnocount = 4;
                                    break;
                                case "E57":
                                case "E5S":
                                    lnRowserialnocount = 5;
                                    break;
                                case "E7S":
                                    lnRowserialnocount = 7;
                                    break;
                                case "E73":
                                    lnRowserialnocount = tcExchangeoperation.Trim() == "F" ? 18 : 23;
                                    break;
                                case "E7M":
                                    lnRowserialnocount = tcExchangeoperation.Trim() == "F" ? 19 : 24;
                                    break;
                                case "E7R":
                                    lnRowserialnocount = tcExchangeoperation.Trim() == "F" ? 20 : 25;
                                    break;
                            }
                            llExport = true;
                            lnHardcopycount = lnHardcopycount + 1;
                            lcTransactiontype = "Hardcopy No";
                        }
                        else
                        {
                            // A matching code puts the row in file type 1 without export, so its
                            // bankserialnumber is stored as 0 and its cmbp_id as a single space.
                            if (Convert.ToString(tmpTable2.Rows[lnRow]["stockexchangecode"]) == lcInclude)
                            {
                                lnCorrectpanno = lnCorrectpanno + 1;
                                llExport = false;
                                lcTransactiontype = "Hardcopy No (Yes)";
                            }
                            else
                            {
                                // A non-matching row is counted and skipped. lnRow is advanced by
                                // hand and continue returns to the while test, so the row gets no
                                // staging entry and takes no serial number within its transaction.
                                lnIncorrectpanno = lnIncorrectpanno + 1;
                                llExport = true;
                                lcTransactiontype = "Hardcopy No (No)";
                                lnRow = lnRow + 1;
                                continue;
                            }
                        }

                        infoRow = tmpTable4.NewRow();
                        infoRow["recordtype"] = 1;
                        infoRow["transactioncode"] = Convert.ToInt32(tmpTable2.Rows[lnRow]["transactioncode"]);
                        infoRow["serialno"] = lnRowcount;
                        infoRow["terminalid"] = lcTerminalid;
                        infoRow["booktypecount"] = lnSerialnocount;
                        infoRow["batchno"] = lcCacbatch;
                        infoRow["rowbooktypecount"] = lnRowserialnocount;
                        // Only rows marked for export carry a bank serial number. A non-blank
                        // value is trimmed and parsed as Int32, so text that is not an integer
                        // throws and ends the export through the catch block.
                        infoRow["bankserialnumber"] = (llExport && !string.IsNullOrWhiteSpace(Convert.ToString(tmpTable2.Rows[lnRow]["bankserialnumber"]))) ? Convert.ToInt32(tmpTable2.Rows[lnRow]["bankserialnumber"].ToString().Trim()) : 0;
                        infoRow["cmbp_id"] = (llExport && !string.IsNullOrWhiteSpace(Convert.ToString(tmpTable2.Rows[lnRow]["cmbp_id"]))) ? Convert.ToString(tmpTable2.Rows[lnRow]["cmbp_id"]).Trim() : " ";
                        infoRow["instrument"] = Convert.ToString(tmpTable2.Rows[lnRow]["instrument"]);
                        // The quantity is kept as a double. When a line is built, its string form
                        // is left-padded with zeros to 12 characters, so 150 becomes 000000000150.
                        // Padding never shortens, so a longer value widens the line.
                        infoRow["lotquantity"] = Convert.ToDouble(tmpTable2.Rows[lnRow]["lotquantity"]);
                        infoRow["executiondate"] = lcDate;
                        infoRow["hardcopy"] = lcTransactiontype;
                        infoRow["username"] = Convert.ToString(tmpTable2.Rows[lnRow]["username"]);
                        tmpTable4.Rows.Add(infoRow);

                        // The check runs after the row is added, so a transaction can hold at most
                        // 99 staged rows; the 100th returns null with this message.
                        if (lnRowcount > 99)
                        {
                            loLdcommon.gcErrormessage = "More than 99 slips found for one transaction.";
                            return null;
                        }
                        lnRowcount = lnRowcount + 1;
                        lnRow = lnRow + 1;
                    }
                    lnRow = lnRow - 1;
                }

                // The slip book counter drives numbering. lnTotalrecord starts at bkfromrange +
                // bkusedcount and lnLastnumber at bkusedcount, and both are incremented before
                // each use. For example, bkfromrange 1000 and bkusedcount 5 give a first number of
                // 1006 and a stored count of 6. Neither is reset between passes, so numbering
                // continues across all three file types.
                lnTotalrecord = Convert.ToInt32(tmpTable7.Rows[0]["bkfromrange"]) + Convert.ToInt32(tmpTable7.Rows[0]["bkusedcount"]);
                lnLastnumber = Convert.ToInt32(tmpTable7.Rows[0]["bkusedcount"]);
                // There is one pass per file type, in the fixed order 1, 2, 3. Each pass refills
                // tmpTable1 from the staged rows of its category, saves the counter and writes its
                // own file, so this order decides which category takes the lower numbers.
                for (lnFiletype = 1; lnFiletype <= 3; lnFiletype++)
                {
                    tmpTable1.Rows.Clear();
                    switch (lnFiletype)
                    {
                        case 1:
                            lcTransactiontype = "Hardcopy No (Yes)";
                            break;
                        case 2:
                            lcTransactiontype = "Hardcopy No (No)";
                            break;
                        case 3:
                            lcTransactiontype = "Hardcopy No";
                            break;
                    }
                    for (lnDataRow = 0; lnDataRow <= tmpTable4.Rows.Count - 1; lnDataRow++)
                    {
                        if (Convert.ToString(tmpTable4.Rows[lnDataRow]["hardcopy"]) == lcTransactiontype)
                        {
                            // No staged row gets a slipnumber in this method, so each one takes a
                            // newly generated number. A stored value would be used as is and would
                            // not advance the counter.
                            if (string.IsNullOrWhiteSpace(Convert.ToString(tmpTable4.Rows[lnDataRow]["slipnumber"])))
                            {
                                lnTotalrecord = lnTotalrecord + 1;
                                lnLastnumber = lnLastnumber + 1;
                                switch (lnFiletype)
                                {
                                    case 1:
                                        // The slip id joins a prefix for the type, the member code
                                        // and the running number left-padded to 5 digits. For
                                        // operation "F", only the last 4 characters of the member
                                        // code are kept, so a shorter member code makes Substring
                                        // throw. For example, membercode AB123456 and number 1006
                                        // give 3456 followed by 01006 after the prefix.
                                        if (tcExchangeoperation.Trim() == "F")
                                            lcCacbenid = "NSDL_DP_POOL_ACCT1" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Substring(Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Length - 4, 4) + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        else
                                            lcCacbenid = "NSDL_DP_POOL_ACCT1" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim() + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        break;
                                    case 2:
                                        if (tcExchangeoperation.Trim() == "F")
                                            lcCacbenid = "NSDL_CLEARING_CORPORATION_ACCT" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Substring(Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Length - 4, 4) + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        else
                                            lcCacbenid = "NSDL_CLEARING_CORPORATION_ACCT" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim() + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        break;
                                    case 3:
                                        if (tcExchangeoperation.Trim() == "F")
                                            lcCacbenid = "NSDL_AUCTION_ACCT" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Substring(Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim().Length - 4, 4) + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        else
                                            lcCacbenid = "NSDL_AUCTION_ACCT" + Convert.ToString(tmpTable3.Rows[0]["membercode"]).Trim() + lnTotalrecord.ToString().Trim().PadLeft(5, '0');
                                        break;
                                }
                            }
                            else
                            {
                                lcCacbenid = Convert.ToString(tmpTable4.Rows[lnDataRow]["slipnumber"]);
                            }

                            switch (lnFiletype)
                            {
                                case 1:
                                    loRow1 = tmpTable1.NewRow();
                                    // A type-1 line has these parts in order: the exchange cmbp_id
                                    // left-padded with zeros to 8, the instrument right-padded
                                    // with spaces to 12, the quantity zero-padded to 12, the
                                    // literal G70, booktypecount, the terminal id, the execution
                                    // date as yyyyMMdd and the slip id. For example, cmbp_id 1234
                                    // becomes 00001234.
                                    loRow1["CA-codeTransactionsubid"] = Convert.ToString(tmpTable3.Rows[0]["cmbp_id"]).Trim().PadLeft(8, '0') + Convert.ToString(tmpTable4.Rows[lnDataRow]["instrument"]).Trim().PadRight(12, ' ') + Convert.ToString(tmpTable4.Rows[lnDataRow]["lotquantity"]).Trim().PadLeft(12, '0') + "G70" + Convert.ToString(tmpTable4.Rows[lnDataRow]["booktypecount"]).Trim() + Convert.ToString(tmpTable4.Rows[lnDataRow]["terminalid"]).Trim() + tdExecutiondate.ToString("yyyyMMdd") + lcCacbenid;
                                    tmpTable1.Rows.Add(loRow1);
                                    break;
                                case 2:
                                    loRow1 = tmpTable1.NewRow();
                                    // After the exchange cmbp_id, a type-2 line adds the row's
                                    // bank serial number zero-padded to 8, the 25-character client
                                    // name and the row's own cmbp_id. It also puts 8 spaces
                                    // between the date and the slip id.
                                    loRow1["CA-codeTransactionsubid"] = Convert.ToString(tmpTable3.Rows[0]["cmbp_id"]).Trim().PadLeft(8, '0') + Convert.ToString(tmpTable4.Rows[lnDataRow]["bankserialnumber"]).Trim().PadLeft(8, '0') + Convert.ToString(tmpTable4.Rows[lnDataRow]["username"]).Substring(0, 25) + Convert.ToString(tmpTable4.Rows[lnDataRow]["cmbp_id"]) + Convert.ToString(tmpTable4.Rows[lnDataRow]["instrument"]).Trim().PadRight(12, ' ') + Convert.ToString(tmpTable4.Rows[lnDataRow]["lotquantity"]).Trim().PadLeft(12, '0') + "G70" + Convert.ToString(tmpTable4.Rows[lnDataRow]["booktypecount"]).Trim() + Convert.ToString(tmpTable4.Rows[lnDataRow]["terminalid"]).Trim() + tdExecutiondate.ToString("yyyyMMdd") + new string(' ', 8) + lcCacbenid;
                                    tmpTable1.Rows.Add(loRow1);
                                    break;
                                case 3:
                                    loRow1 = tmpTable1.NewRow();
                                    // In a type-3 line, the row's settlementno and batchno take
                                    // the place the other types give to the execution date.
                                    loRow1["CA-codeTransactionsubid"] = Convert.ToString(tmpTable3.Rows[0]["cmbp_id"]).Trim().PadLeft(8, '0') + Convert.ToString(tmpTable4.Rows[lnDataRow]["instrument"]).Trim().PadRight(12, ' ') + Convert.ToString(tmpTable4.Rows[lnDataRow]["lotquantity"]).Trim().PadLeft(12, '0') + "G70" + Convert.ToString(tmpTable4.Rows[lnDataRow]["booktypecount"]).Trim() + Convert.ToString(tmpTable4.Rows[lnDataRow]["terminalid"]).Trim() + Convert.ToString(tmpTable4.Rows[lnDataRow]["settlementno"]).Trim() + Convert.ToString(tmpTable4.Rows[lnDataRow]["batchno"]).Trim() + lcCacbenid;
                                    tmpTable1.Rows.Add(loRow1);
                                    break;
                            }
                        }
                    }

                    // The new count is saved on the slip book row and written back once per pass,
                    // even when the pass built no lines.
                    tmpTable7.Rows[0]["bkusedcount"] = lnLastnumber;

                    //Update slip book counter
                    OracleCommand lloCmd = loLdcommon.gcConn.CreateCommand();
                    lloCmd.CommandType = CommandType.Text;
                    OracleTransaction lloTrans = null;
                    // The update commits in its own transaction before the file is written, so the
                    // numbers it records stay used even if writing the file then fails.
                    lloTrans = loLdcommon.gcConn.BeginTransaction();
                    lloCmd.Transaction = lloTrans;
                    lloCmd.CommandText = "UPDATE gl_mst_tslipbook SET bkusedcount = :sequencenumber WHERE firmnumber = :firmnumber ";

                    lloCmd.CommandText = lloCmd.CommandText + "AND exchange = :exchange AND booktype = :booktype ";

                    lloCmd.CommandText = lloCmd.CommandText + "AND bookcode = :bookcode AND bktorange = :bktorange";

                    // BindByName is not set on this command, so parameters bind by position and
                    // must stay in the order of their placeholders in the text. All key values
                    // come from the same slip book row that was read earlier.
                    lloCmd.Parameters.Add(":sequencenumber", Convert.ToInt32(tmpTable7.Rows[0]["bkusedcount"]));
                    lloCmd.Parameters.Add(":firmnumber", loLdcommon.gcFirmnumber);
                    lloCmd.Parameters.Add(":exchange", tmpTable7.Rows[0]["exchange"]);
                    lloCmd.Parameters.Add(":booktype", tmpTable7.Rows[0]["booktype"]);
                    lloCmd.Parameters.Add(":bookcode", tmpTable7.Rows[0]["bookcode"]);
                    lloCmd.Parameters.Add(":bktorange", tmpTable7.Rows[0]["bktorange"]);

                    lloCmd.ExecuteNonQuery();
                    lloTrans.Commit();
                    //End Update

                    if (tmpTable1.Rows.Count != 0)
                    {
                        // A file is written only for a pass that built lines. Each name joins the
                        // folder, a fixed prefix for the type, the execution date as yyyyMMdd and
                        // the suffix 20, so a later run for the same type and date replaces the
                        // earlier file.
                        switch (lnFiletype)
                        {
                            case 1:
                                lcHEADER = lcFilepath + "AS2482HDRHD" + tdExecutiondate.ToString("yyyyMMdd") + "20";
                                break;
                            case 2:
                                lcHEADER = lcFilepath + "AS2482HDRHDNI" + tdExecutiondate.ToString("yyyyMMdd") + "20";
                                break;
                            case 3:
                                lcHEADER = lcFilepath + "PADQ_DIR_ISIN60_AS2482" + "_" + tdExecutiondate.ToString("yyyyMMdd") + "20";
                                break;
                        }
                        // Each case above gives a non-empty name, so this branch is reached only
                        // if lnFiletype matches none of them.
                        if (string.IsNullOrWhiteSpace(lcHEADER))
                        {
                            loLdcommon.gcErrormessage = "Error while creating filepath";
                        }
                        else
                        {
                            try
                            {
                                // A failed delete only records a warning. StreamWriter(path)
                                // overwrites an existing file anyway, and if the file is locked
                                // its constructor throws into the outer catch.
                                if (File.Exists(lcHEADER))
                                {
                                    File.Delete(lcHEADER);
                                }
                            }
                            catch (Exception lException)
                            {
                                loLdcommon.gcWarningmessage = "Warning while deleting file already exists" + lcHEADER + ".";
                            }

                            // The writer uses StreamWriter's default encoding, UTF-8 without a
                            // byte order mark.
                            objWriter = new StreamWriter(lcHEADER);

                            // The path is recorded before the lines are written and comes back to
                            // the caller in the fourth table.
                            moRow = tmpTable8.NewRow();
                            moRow["filepath"] = lcHEADER;
                            tmpTable8.Rows.Add(moRow);
                            lnVal1 = 0;
                            while (lnVal1 <= tmpTable1.Rows.Count - 1)
                            {
                                // Trim removes any leading or trailing whitespace from the stored
                                // line before the single trailing space is added.
                                objWriter.WriteLine((tmpTable1.Rows[lnVal1]["CA-codeTransactionsubid"]).ToString().Trim() + " ");
                                lnVal1 = lnVal1 + 1;
                            }

                            objWriter.Close();
                            // This message replaces any earlier one, including 41, and only when a
                            // file was written.
                            loLdcommon.gcErrormessage = "40: Record(s) found";
                        }
                    }
                }

                // The result holds, in order, the query rows, two empty tables and the file paths.
                // On success the connection is not closed here.
                loDSet.Tables.Add(tmpTable2);
                loDSet.Tables.Add(tmpTable5 ?? new DataTable());
                loDSet.Tables.Add(tmpTable6 ?? new DataTable());
                loDSet.Tables.Add(tmpTable8);

                return loDSet;
            }
            catch (Exception err)
            {
                lcNo = string.Empty;
                // The catch block pulls a location out of the stack trace. When the first match of
                // a backslash path ending in .cs starts after position 0, lcNo takes the trace
                // from six characters past that start; otherwise lcNo stays empty.
                if (Regex.IsMatch(err.StackTrace, @"(?:.*\\)(.*\.cs).*"))
                {
                    if (Regex.Match(err.StackTrace, @"(?:.*\\)(.*\.cs).*").Index > 0)
                    {
                        lcNo = err.StackTrace.Substring(Regex.Match(err.StackTrace, @"(?:.*\\)(.*\.cs).*").Index + 6);
                    }
                }
                // The FAIL prefix keeps the message from starting with OK, which matches the
                // status convention checked after each lookup above.
                loLdcommon.gcErrormessage = "FAIL: " + err.Message + System.Environment.NewLine + "At: " + MethodBase.GetCurrentMethod().Name + " File. Detailed Error is  " + lcNo;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The error is logged under this method's name, with the user id joined directly
                // to the login IP address.
                loLdcommon.WriteToErrorLog("boiexport", err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");
                return null;
            }
        }
        #endregion
    }
}
