/*
 * Exports a settlement's depository delivery records as up to four fixed-width text files, one for
 * each record category. cenexport first checks the process and the connection, then loads
 * beneficiary, exchange-parameter and slip-book data through loAldeRia, and queries the
 * df_export_dm_master table function joined to exchangep. Each queried row is copied into a
 * working table and tagged D, Not Eligible, PUBLIC or RESTRICTED. The method then makes four
 * passes over that table, writing for each security a header line followed by one detail line per
 * matching row. Status travels through loVelmera.gcErrormessage; every failure path closes
 * loVelmera.gcConn and returns null, and success returns the raw query rows plus the list of
 * written file names.
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Returns null whenever any step fails, with the reason left in loVelmera.gcErrormessage.
        /// A caller must therefore check for null before reading the DataSet.
        /// </summary>
        public DataSet cenexport(int tnEntireseries,long tnStartserialno, long tnEndserialno, int tnTransnet, DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder,string tcBackend,string tcDpid, int tnClubbentransfer,string tcFilepath,Ldcommon.ldclasslibrary loVelmera, Ldcommon.ldclasslibrary loAldeRia,int tnDirectexport, int tnNsdledpm,int tnSettlementPocket)
        {

            // Holds the result. Tables are added to it only at the very end, after all four passes
            // have written their files.
            DataSet ds = new DataSet();

            DataTable dt_slipbook = null;

            DataTable dt_MELCLIENT_BEN_MASTER = null;

            // Working table with one row per queried row. It carries the category tag and the
            // derived numbers that the four output passes read, sort and filter.
            DataTable dt_MELCLIENT_BEN_MASTER_FINAL = null;

            DataTable dt_exchangeparameter = null;
            // Single-column list of written file paths. A path is added at most once even though a
            // pass can rewrite its file several times.
            DataTable dt_txtstatutoryfile = null;
            // Line buffer for the current pass. It is cleared only at the start of each pass, not
            // between securities.
            DataTable lc_dt_txt = null;
            
            string lcStatement;
            string lcValLan;
            string lcSettnum;
            string lcOptions;

            DataRow drnew, drposition;

            int lnSerial;

            string Filepath = string.Empty;
            string Filename = string.Empty;
            StreamWriter f_write;
            // Sum of available_position over the rows of the current security and category. It is
            // printed in that security's header line.
            double txtnetposition;
            string lcOrderno;
            string lcexportType;
            string LcInstruction;
            string lcisinname;

            int NoOfRecords, lnCounter, lnRecordCounter;
            // When true, the next matching row opens a new header block for its security instead
            // of only adding a detail line.
            bool cirowcount, l_newsecurity;

            int liIname, lisl_no, liNetpos, liLine, liCounter, lirecCounter;
            // Security number of the block currently being written. It is compared against each
            // row to detect where the next security starts.
            int securitynumber, last_security_number;
            string exchange_prefix;
            string lcBenficiaryid;
            string lc_date;
            try
            {
              
                // The process is refused only when a 32-bit process runs on a 64-bit OS. On a
                // 32-bit OS the method carries on.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loVelmera.gcErrormessage = "This Operation cannot be performed in 32 bit mode.";
                        if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                        { loVelmera.gcConn.Close(); }
                        return null;
                    }
                }


                // The method expects loVelmera.gcConn to be open already and never opens it
                // itself.
                if (loVelmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Connection problem, Please re-start the application.";
                    return null;
                }

                lcValLan = string.Empty;
                lcSettnum = string.Empty;
                lnSerial = 1;

                Filepath = "";
                Filename = "";

                // A blank or whitespace-only path falls back to the system temp folder. A null
                // tcFilepath throws on Trim and ends in the catch block below.
                if (tcFilepath.Trim() == "")
                {
                    Filepath = System.IO.Path.GetTempPath();

                }


                else
                {
                    Filepath = tcFilepath.Trim();

                }

                // Success here is judged only by loVelmera.gcErrormessage starting with OK, the
                // same convention that every loAldeRia call below follows.
                DataTable dt_mybenficiaryids=loAldeRia.getBenmaster(1, 1, "", "", "",tcBackend, loVelmera);

                // Substring(0, 2) needs a message of at least two characters. A shorter message
                // throws and is reported by the outer catch instead.
                if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                // Single quotes in the exchange code are doubled so they stay inside the SQL
                // string literal of the filter.
                lcOptions = " exchange_code = '" + tcExchangecode.Replace("'", "''") + "' and financial_year = '" + loVelmera.gcFinancialyear + "'";

                dt_exchangeparameter = loAldeRia.getExchangeparameter(1, 1, lcOptions, "", tcBackend, "", tcExchangecode, tcExchangeoperation, loVelmera);

                if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                // The slip book row for this exchange supplies slip_from and slip_used, which
                // later seed the batch serial numbers.
                dt_slipbook = loAldeRia.getslipbook(1, 1, "", " exchange_code = '" + tcExchangecode.Replace("'", "''") + "'", "", loVelmera);

                if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                // An empty slip book stops the export, because the serial calculation reads
                // Rows[0] unconditionally.
                if (dt_slipbook.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "Slip book not found for the exchange.";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                dt_txtstatutoryfile = new DataTable();
                dt_txtstatutoryfile.Columns.Add("file_name", typeof(String));

                // The returned code is compared with each row's client1 to tag rows as Not
                // Eligible.
                exchange_prefix = loVelmera.getStockexchangecode(tcExchangeoperation.Trim());

                lcBenficiaryid = "";
                // With tnEntireseries equal to 0, only settlement numbers in the inclusive range
                // are exported. For example, 10 and 20 keeps settlements 10 through 20. Any other
                // value exports every settlement.
                if (tnEntireseries == 0)
                {
                    lcBenficiaryid = " and a.settlement_number between " + tnStartserialno + " and " + tnEndserialno;
                }
                dt_MELCLIENT_BEN_MASTER = new DataTable();
                // The codes for exchange, book type, operation and depository are bound as named
                // parameters. The firm number, valan, execution date (formatted with gcYmd) and
                // local date are concatenated as text. Only rows whose isin matches an exchangep
                // row for the same exchange and operation survive the join.
                lcStatement = "select  a.*,b.foracid,b.accounttype from  table(df_export_dm_master(" + Environment.NewLine
                   + "p_rowno => 0,p_coltype => '', p_srchfor => ''," + Environment.NewLine
                   + "p_firmnumber => " + loVelmera.gcFirmnumber + "," + Environment.NewLine
                   + "p_exchangecode =>   :exchangecode ,p_booktypecode => :booktypecode ," + Environment.NewLine
                   + "p_valan => " + tnVallan + "," + Environment.NewLine
                   + "p_executiondate => '" + tdExecutiondate.ToString(loVelmera.gcYmd) + "'," + Environment.NewLine
                   + "p_settflag => 'S'," + Environment.NewLine
                   + "p_exchangesubcode =>  :exchangeoperation," + Environment.NewLine
                   + "p_custtype => '',p_deponum => :depository," + Environment.NewLine
                   + "p_client1 => '',p_client2 => ''," + Environment.NewLine
                   + "p_isin => '',p_securitytype => ''," + Environment.NewLine
                   + "p_scripclass => '',p_segment => ''," + Environment.NewLine
                   + "p_rectype => '',p_settlementno => 0," + Environment.NewLine
                   + "p_option => 'I', p_party => '" + loVelmera.gcFirmnumber + "'," + Environment.NewLine
                   + "p_branch => '" + loVelmera.gcFirmnumber + "'," + Environment.NewLine
                   + "p_parent => '" + loVelmera.gcFirmnumber + "' ," + Environment.NewLine
                   + "p_inputby => '" + loVelmera.gcFirmnumber + "' ," + Environment.NewLine
                   + "p_inputtime => '" + loVelmera.gcLocaldate + "') )a" + Environment.NewLine
                   + "inner join exchangep b"+ Environment.NewLine
                   + "on b.exchange_code = :exchangecode and b.operation_code = :exchangeoperation" + Environment.NewLine
                   + "where a.isin=b.isin " + lcBenficiaryid + Environment.NewLine;

                // Both orders start with security_number. The grouping loop below relies on this,
                // because it sees each security as one contiguous run of rows.
                if (tcSortorder == "I")
                {
                    lcStatement += "order by a.security_number, a.record_type";
                }
                else
                {
                    lcStatement += "order by a.security_number, a.clientacid";
                }

                Oracle.ManagedDataAccess.Client.OracleCommand loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcStatement, loVelmera.gcConn);
                // Name binding is required because :exchangecode and :exchangeoperation each
                // appear twice. Positional binding would need one parameter per occurrence.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("exchangecode", tcExchangecode);
                loCommand.Parameters.Add("booktypecode", tcBooktypecode);
                loCommand.Parameters.Add("exchangeoperation", tcExchangeoperation);
                loCommand.Parameters.Add("depository", tcDepository);

                loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                loVelmera.moDataadapter.Fill(dt_MELCLIENT_BEN_MASTER);

                // An empty result ends the export here. This also guarantees that the working
                // table read by the passes has at least one row.
                if (dt_MELCLIENT_BEN_MASTER.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "No records found for export.";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                // For operation "2", the settlement number is the characters at positions 2–3 and
                // 7–8 of the financial year, followed by the last three digits of the valan. For
                // example, year "2023-2024" with valan 1234 gives "2324234", and valan 45 gives
                // "2324045". Other operations use the valan as it is.
                if (tcExchangeoperation.Trim() == "2")
                {
                    if (tnVallan.ToString().Trim().Length >= 3)
                    {
                        lcValLan = tnVallan.ToString().Trim().Substring(tnVallan.ToString().Trim().Length - 3, 3);
                        lcSettnum = loVelmera.gcFinancialyear.Substring(2, 2) + loVelmera.gcFinancialyear.Substring(7, 2) + lcValLan.Trim().PadLeft(3, '0');
                    }
                    else
                    {
                        lcSettnum = loVelmera.gcFinancialyear.Substring(2, 2) + loVelmera.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                    }
                }
                else
                {
                    lcSettnum = tnVallan.ToString().Trim();
                }

                // A book type outside the listed cases leaves the export type at 0.
                int liExptype = 0;

                switch (tcBooktypecode)
                {
                    case "N":
                        liExptype = 1;
                        break;
                    case "C":
                        liExptype = 2;
                        break;
                    case "NB1":
                    case "NB2":
                    case "NB":
                        liExptype = 3;
                        break;
                    case "R":
                        liExptype = 4;
                        break;
                    case "RP1":
                    case "RP2":
                        liExptype = 5;
                        break;
                    case "MF":
                        liExptype = 7;
                        break;
                    case "PI":
                        // The PI, PO and CW book types pick 18, 19 or 20 for operation "2" and 23,
                        // 24 or 25 for any other operation.
                        liExptype = tcExchangeoperation.Trim() == "2" ? 18 : 23;
                        break;
                    case "PO":
                        liExptype = tcExchangeoperation.Trim() == "2" ? 19 :24;
                        break;
                    case "CW":
                        liExptype = tcExchangeoperation.Trim() == "2" ? 20 : 25;
                        break;
                }

                // The execution date is stored as yyyyMMdd in pay_in_date on every working row.
                lc_date = tdExecutiondate.ToString("yyyyMMdd");

                dt_MELCLIENT_BEN_MASTER_FINAL = new DataTable();

                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("index_sortno", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("security_number", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("slip_no", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("settlement_order_no", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("export_type", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("isin_exchange_id", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("debit_credit_mismatch", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("foracid", typeof(Int32));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("accounttype", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("isin", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("available_position", typeof(Double));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("pay_in_date", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("mismatch_reason", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("slipno", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("bentransition_qty", typeof(String));
                dt_MELCLIENT_BEN_MASTER_FINAL.Columns.Add("dp_client_id", typeof(String));

                lc_dt_txt = new DataTable();
                lc_dt_txt.Columns.Add("line_text", typeof(String));

                // The loop header has no increment; liIname advances only inside the inner while,
                // which consumes one whole security run per outer pass.
                for (liIname = 0; liIname <= dt_MELCLIENT_BEN_MASTER.Rows.Count - 1; )
                {
                    securitynumber = Convert.ToInt32(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["security_number"]);
                    // liCounter numbers the rows within a security starting at 1 and becomes
                    // slip_no.
                    liCounter = 1;

                    // The run ends at a change of security_number or at the end of the table. The
                    // bounds check comes first so the row index is never read past the end.
                    while (liIname < dt_MELCLIENT_BEN_MASTER.Rows.Count && Convert.ToInt32(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["security_number"]) == securitynumber)
                    {
                        lirecCounter = 0;
                        lcOrderno = "";
                        cirowcount = false;
                        lcisinname = "";
                        // Categories are tested in order: record type D wins over everything else,
                        // then a client1 equal to the exchange prefix, then the reference5/valfil5
                        // comparison.
                        if (Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["record_type"]) == "D")
                        {

                            if (tcExchangeoperation.Trim() == "2")
                            {
                                // For operation "2", a clientacid of six or more characters
                                // contributes its last three characters; shorter ones are used
                                // whole and padded to three. With year "2023-2024": "100456" gives
                                // "2324456", "45" gives "2324045", and "1234" gives "23241234".
                                if (Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["clientacid"]).Trim().Length >= 6)
                                {
                                    lcValLan = Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["clientacid"]).Trim().Substring(Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["clientacid"]).Trim().Length - 3, 3);
                                    lcOrderno = loVelmera.gcFinancialyear.Substring(2, 2) + loVelmera.gcFinancialyear.Substring(7, 2) + lcValLan.Trim().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcOrderno = loVelmera.gcFinancialyear.Substring(2, 2) + loVelmera.gcFinancialyear.Substring(7, 2) + dt_MELCLIENT_BEN_MASTER.Rows[liIname]["clientacid"].ToString().Trim().PadLeft(3, '0');
                                }
                            }
                            else
                            {
                                lcOrderno = dt_MELCLIENT_BEN_MASTER.Rows[liIname]["clientacid"].ToString().Trim();
                            }

                            // This mirrors the export-type mapping and lands in
                            // debit_credit_mismatch. Rows that are not type D keep 0.
                            switch (tcBooktypecode)
                            {
                                case "N":
                                    lirecCounter = 1;
                                    break;
                                case "C":
                                    lirecCounter = 2;
                                    break;
                                case "NB1":
                                case "NB2":
                                case "NB":
                                    lirecCounter = 3;
                                    break;
                                case "R":
                                    lirecCounter = 4;
                                    break;
                                case "RP1":
                                case "RP2":
                                    lirecCounter = 5;
                                    break;
                                case "MF":
                                    lirecCounter = 7;
                                    break;
                                case "PI":
                                    lirecCounter = tcExchangeoperation.Trim() == "2" ? 18 : 23;
                                    break;
                                case "PO":
                                    lirecCounter = tcExchangeoperation.Trim() == "2" ? 19 : 24;
                                    break;
                                case "CW":
                                    lirecCounter = tcExchangeoperation.Trim() == "2" ? 20 : 25;
                                    break;
                            }
                            cirowcount = true;

                            lcisinname = "D";

                        }
                 
            
                        else if ((dt_MELCLIENT_BEN_MASTER.Rows[liIname]["client1"].ToString() == exchange_prefix))
                        {
                            cirowcount = false;
                      
                            lcisinname = "Not Eligible";
                         
                        }

                        else if (Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["reference5"]) != Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["valfil5"]))
                        {
                            cirowcount = true;
                            lcisinname = "PUBLIC";
                        }
                        else
                        {
                            cirowcount = true;
                            lcisinname = "RESTRICTED";
                        }

                        drnew = dt_MELCLIENT_BEN_MASTER_FINAL.NewRow();

                        drnew["index_sortno"] = 1;
                        drnew["security_number"] = Convert.ToInt32(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["security_number"]);
                        // slip_no keeps the row's position within its security, and pass 1 sorts
                        // by it.
                        drnew["slip_no"] = liCounter;
                        drnew["settlement_order_no"] = lcSettnum;
                        drnew["export_type"] = liExptype;
                        drnew["isin_exchange_id"] = lcOrderno;
                        drnew["debit_credit_mismatch"] = lirecCounter;
                        // A non-blank foracid must parse as an Int32. Any other text throws and
                        // ends in the catch block.
                        drnew["foracid"] = (cirowcount && !string.IsNullOrWhiteSpace(Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["foracid"]))) ? Convert.ToInt32(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["foracid"].ToString().Trim()) : 0;
                        drnew["accounttype"] = (cirowcount && !string.IsNullOrWhiteSpace(Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["accounttype"]))) ? Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["accounttype"]).Trim() : "";
                        drnew["isin"] = Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["isin"]);
                        // qty is converted to double. It is printed as a detail amount and summed
                        // into the header net position.
                        drnew["available_position"] = Convert.ToDouble(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["qty"]);
                        drnew["pay_in_date"] = lc_date;
                        drnew["mismatch_reason"] = lcisinname;
                        drnew["slipno"] = Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["slipno"]);
                        drnew["bentransition_qty"] = Convert.ToString(dt_MELCLIENT_BEN_MASTER.Rows[liIname]["bentransition_qty"]);

                        dt_MELCLIENT_BEN_MASTER_FINAL.Rows.Add(drnew);
                        liCounter = liCounter + 1;

                        // liCounter becomes n + 1 after the n-th row of a security, so the 99th
                        // row of a single security aborts the whole export. This caps a security
                        // at 98 rows, which keeps the two-digit record count in the header valid.
                        if (liCounter > 99)
                        {
                            loVelmera.gcErrormessage = "System Error Occured";
                            if (loVelmera.gcConn.State == ConnectionState.Open)
                            {
                                loVelmera.gcConn.Close();
                            }
                            return null;
                        }
                        liIname++;

                    }

                }

                // The serial base is slip_from plus slip_used. For example, 1000 and 5 give 1005,
                // and the four passes then use 1006, 1007, 1008 and 1009.
                lnSerial = Convert.ToInt32(dt_slipbook.Rows[0]["slip_from"]) + Convert.ToInt32(dt_slipbook.Rows[0]["slip_used"]);

                lcisinname = "";
                lcexportType = string.Empty;
                LcInstruction = string.Empty;

                // The passes run in a fixed order: Not Eligible, RESTRICTED, D and PUBLIC. Each
                // writes its own file with prefix NE, RS, DB or PB.
                for (lnCounter = 1; lnCounter <= 4; lnCounter++)
                {
                    NoOfRecords = 0;
                    txtnetposition = 0;
                    l_newsecurity = false;
                    // The serial is advanced even for a pass that ends up writing no file.
                    lnSerial = lnSerial + 1;
                    lc_dt_txt.Rows.Clear();

                    switch (lnCounter)
                    {
                        case 1:
                            lcisinname = "Not Eligible";
                            lcexportType = "NE";
                            LcInstruction = "N";
                            // DefaultView.Sort alone does not reorder Rows, which the loops index
                            // directly. ToTable copies the rows in sorted order into a new table
                            // that replaces the working one.
                            dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.Sort = "security_number, slip_no";
                            dt_MELCLIENT_BEN_MASTER_FINAL = dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.ToTable();
                            // Setting this flag makes the first matching row open a header without
                            // first writing a file.
                            l_newsecurity = true;
                            break;
                        case 2:
                            lcisinname = "RESTRICTED";
                            lcexportType = "RS";
                            LcInstruction = "R";
                            dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.Sort = "security_number, foracid";
                            dt_MELCLIENT_BEN_MASTER_FINAL = dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.ToTable();
                            l_newsecurity = true;
                            break;
                        case 3:
                            lcisinname = "D";
                            lcexportType = "DB";
                            LcInstruction = "D";
                            dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.Sort = "security_number, isin_exchange_id";
                            dt_MELCLIENT_BEN_MASTER_FINAL = dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.ToTable();
                            l_newsecurity = true;
                            break;
                        case 4:
                            lcisinname = "PUBLIC";
                            lcexportType = "PB";
                            LcInstruction = "P";
                            dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.Sort = "security_number, foracid";
                            dt_MELCLIENT_BEN_MASTER_FINAL = dt_MELCLIENT_BEN_MASTER_FINAL.DefaultView.ToTable();
                            l_newsecurity = true;
                            break;
                    }

                    lnRecordCounter = 1;
                    // Rows[0] exists here because an empty query result returned earlier.
                    last_security_number = Convert.ToInt32(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[0]["security_number"]);

                    for (lisl_no = 0; lisl_no <= dt_MELCLIENT_BEN_MASTER_FINAL.Rows.Count - 1; lisl_no++)
                    {
                        // Each pass emits only the rows tagged with its own category; the rest are
                        // skipped.
                        if (Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["mismatch_reason"]) != lcisinname)
                        {
                            continue;
                        }

                        // At a change of security, the pass's file is deleted and written again
                        // from lc_dt_txt. Because that buffer still holds every earlier security
                        // of the pass, each rewrite contains all lines gathered so far, and the
                        // write after the loop holds the complete pass.
                        if (!l_newsecurity && last_security_number != Convert.ToInt32(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["security_number"]))
                        {
                            Filename = "";
                            switch (lnCounter)
                            {
                                case 1:
                                    Filename = Path.Combine(Filepath, "NE_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                    break;
                                case 2:
                                    Filename = Path.Combine(Filepath, "RS_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                    break;
                                case 3:
                                    Filename = Path.Combine(Filepath, "DB_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                    break;
                                case 4:
                                    Filename = Path.Combine(Filepath, "PB_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                    break;
                            }

                            // A failed delete only sets a warning. The StreamWriter below opens
                            // the file for overwriting and throws into the outer catch if it
                            // cannot.
                            try
                            {
                                if (File.Exists(Filename))
                                {
                                    File.Delete(Filename);
                                }
                            }
                            catch (Exception)
                            {
                                loVelmera.gcWarningmessage = "Unable to delete existing file " + Filename + "";
                            }

                            f_write = new StreamWriter(Filename);
                            drnew = dt_txtstatutoryfile.NewRow();
                            drnew["file_name"] = Filename;
                            // The path is recorded only if it is not already listed, because the
                            // same file can be rewritten many times in one pass.
                            if (!dt_txtstatutoryfile.Rows.Cast<DataRow>().Any(r => Convert.ToString(r["file_name"]) == Filename))
                            {
                                dt_txtstatutoryfile.Rows.Add(drnew);
                            }

                            // Every buffered line is followed by an empty line in the file.
                            for (liLine = 0; liLine <= lc_dt_txt.Rows.Count - 1; liLine++)
                            {
                                f_write.WriteLine(Convert.ToString(lc_dt_txt.Rows[liLine]["line_text"]));
                                f_write.WriteLine("");
                            }
                            f_write.Close();
                            loVelmera.gcErrormessage = "OK File generated";
                        }

                        // A new security triggers a full scan of the table to count its rows in
                        // this category and sum their quantities for the header.
                        if (l_newsecurity || last_security_number != Convert.ToInt32(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["security_number"]))
                        {
                            last_security_number = Convert.ToInt32(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["security_number"]);
                            NoOfRecords = 0;
                            txtnetposition = 0;
                            for (liNetpos = 0; liNetpos <= dt_MELCLIENT_BEN_MASTER_FINAL.Rows.Count - 1; liNetpos++)
                            {
                                if (Convert.ToInt32(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[liNetpos]["security_number"]) == last_security_number
                                    && Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[liNetpos]["mismatch_reason"]) == lcisinname)
                                {
                                    NoOfRecords = NoOfRecords + 1;
                                    txtnetposition = txtnetposition + Convert.ToDouble(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[liNetpos]["available_position"]);
                                }
                            }
                            l_newsecurity = true;
                        }

                        // Starting a header resets the detail counter, so the detail sequence
                        // numbers restart at 1 for each security.
                        if (l_newsecurity)
                        {
                            lnRecordCounter = 1;
                            drposition = lc_dt_txt.NewRow();
                            // The two layouts differ in the identifier taken from the exchange
                            // parameters (cmbp_id or foracid), in upper-casing the DP id, and in
                            // the net position width (11 digits plus N, or 15 digits).
                            if (tcDpid == "IN999999")
                            {
                                // Header fields: a six-digit serial, the type code, cmbp_id, the
                                // hour of the execution date, and the order number for DB or the
                                // settlement number otherwise. These are followed by 0 plus
                                // debit_credit_mismatch for DB or 0 plus export_type otherwise,
                                // the DP id, and the first eight characters of accounttype. Next
                                // come the instruction letter, the security number, the net
                                // position, N, and a two-digit row count. An accounttype shorter
                                // than eight characters makes Substring throw.
                                drposition["line_text"] = lnSerial.ToString().Trim().PadLeft(6, '0')
                                    + lcexportType
                                    + Convert.ToString(dt_exchangeparameter.Rows[0]["cmbp_id"]).Trim()
                                    + tdExecutiondate.ToString("HH")
                                    + (lcexportType == "DB" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["isin_exchange_id"]).Trim() : Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["settlement_order_no"]))
                                    + (lcexportType == "DB" ? "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["debit_credit_mismatch"]).Trim() : "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["export_type"]).Trim())
                                    + tcDpid.Trim().ToUpper()
                                    + Convert.ToString(dt_exchangeparameter.Rows[0]["accounttype"]).Substring(0, 8)
                                    + LcInstruction
                                    + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["security_number"])
                                    + txtnetposition.ToString().Trim().PadLeft(11, '0')
                                    + "N"
                                    + NoOfRecords.ToString().Trim().PadLeft(2, '0');
                            }
                            else
                            {
                                // Same field order as the IN999999 header, but with the exchange
                                // parameter foracid, the DP id as given, the net position padded
                                // to 15 digits, and no N flag.
                                drposition["line_text"] = lnSerial.ToString().Trim().PadLeft(6, '0')
                                    + lcexportType
                                    + Convert.ToString(dt_exchangeparameter.Rows[0]["foracid"]).Trim()
                                    + tdExecutiondate.ToString("HH")
                                    + (lcexportType == "DB" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["isin_exchange_id"]).Trim() : Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["settlement_order_no"]))
                                    + (lcexportType == "DB" ? "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["debit_credit_mismatch"]).Trim() : "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["export_type"]).Trim())
                                    + tcDpid.Trim()
                                    + Convert.ToString(dt_exchangeparameter.Rows[0]["accounttype"]).Substring(0, 8)
                                    + LcInstruction
                                    + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["security_number"])
                                    + txtnetposition.ToString().Trim().PadLeft(15, '0')
                                    + NoOfRecords.ToString().Trim().PadLeft(2, '0');
                            }
                            lc_dt_txt.Rows.Add(drposition);
                            l_newsecurity = false;
                        }

                        // Every matching row yields one detail line, including the row that just
                        // produced a header.
                        drposition = lc_dt_txt.NewRow();
                        if (tcDpid == "IN999999")
                        {
                            // In the IN999999 layout, only RS and PB lines carry accounttype,
                            // dp_client_id padded to eight and foracid; other types get spaces.
                            // The line then holds the isin padded right to 12, the quantity padded
                            // left to 12, and 000. DB lines add the settlement number and 0 plus
                            // export_type; other types get fixed fillers, and RS omits the
                            // 13-space block. PB lines are marked PB, and a six-digit sequence
                            // ends the line.
                            drposition["line_text"] = ((lcexportType == "RS" || lcexportType == "PB") ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["accounttype"]) : new string(' ', 8))
                                + ((lcexportType == "RS" || lcexportType == "PB") ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["dp_client_id"]).Trim().PadLeft(8, '0') + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["foracid"]) : new string(' ', 8))
                                + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["isin"]).Trim().PadRight(12, ' ')
                                + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["available_position"]).Trim().PadLeft(12, '0')
                                + "000"
                                + (lcexportType == "DB" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["settlement_order_no"]).Trim() : lcexportType == "PB" ? new string(' ', 8) : "0000000")
                                + (lcexportType == "DB" ? "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["export_type"]).Trim() : "00")
                                + (lcexportType == "RS" ? "" : new string(' ', 13))
                                + (lcexportType == "PB" ? "PB" : new string(' ', 8))
                                + lnRecordCounter.ToString().Trim().PadLeft(6, '0');
                        }
                        else
                        {
                            // In the other layout, only RS lines carry accounttype and foracid
                            // padded to eight. PB lines get no marker, and there are no trailing
                            // filler blocks before the six-digit sequence.
                            drposition["line_text"] = (lcexportType == "RS" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["accounttype"]) : new string(' ', 8))
                                + (lcexportType == "RS" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["foracid"]).PadLeft(8, '0') : new string(' ', 8))
                                + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["isin"]).Trim().PadRight(12, ' ')
                                + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["available_position"]).Trim().PadLeft(12, '0')
                                + "000"
                                + (lcexportType == "DB" ? Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["settlement_order_no"]).Trim() : "0000000")
                                + (lcexportType == "DB" ? "0" + Convert.ToString(dt_MELCLIENT_BEN_MASTER_FINAL.Rows[lisl_no]["export_type"]).Trim() : "00")
                                + lnRecordCounter.ToString().Trim().PadLeft(6, '0');
                        }
                        lc_dt_txt.Rows.Add(drposition);
                        lnRecordCounter = lnRecordCounter + 1;
                    }

                    // The counter is still 1 only when the pass matched no rows. In that case no
                    // file is written, and any same-named file from an earlier run is left in
                    // place.
                    if (lnRecordCounter != 1)
                    {
                        Filename = "";
                        switch (lnCounter)
                        {
                            case 1:
                                Filename = Path.Combine(Filepath, "NE_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                break;
                            case 2:
                                Filename = Path.Combine(Filepath, "RS_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                break;
                            case 3:
                                Filename = Path.Combine(Filepath, "DB_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                break;
                            case 4:
                                Filename = Path.Combine(Filepath, "PB_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt");
                                break;
                        }

                        try
                        {
                            if (File.Exists(Filename))
                            {
                                File.Delete(Filename);
                            }
                        }
                        catch (Exception)
                        {
                            loVelmera.gcWarningmessage = "Unable to delete existing file " + Filename + "";
                        }

                        // This final write holds every line of the pass, replacing any partial
                        // version written at a security change.
                        f_write = new StreamWriter(Filename);
                        drnew = dt_txtstatutoryfile.NewRow();
                        drnew["file_name"] = Filename;
                        if (!dt_txtstatutoryfile.Rows.Cast<DataRow>().Any(r => Convert.ToString(r["file_name"]) == Filename))
                        {
                            dt_txtstatutoryfile.Rows.Add(drnew);
                        }

                        for (liLine = 0; liLine <= lc_dt_txt.Rows.Count - 1; liLine++)
                        {
                            f_write.WriteLine(Convert.ToString(lc_dt_txt.Rows[liLine]["line_text"]));
                            f_write.WriteLine("");
                        }
                        f_write.Close();
                        // Each written file resets the status to OK File generated. If no pass
                        // writes a file, the message from the slip-book call remains.
                        loVelmera.gcErrormessage = "OK File generated";
                    }
                }

                // The DataSet carries the raw query rows, not the working table, followed by the
                // list of written file paths.
                ds.Tables.Add(dt_MELCLIENT_BEN_MASTER);
                ds.Tables.Add(dt_txtstatutoryfile);

            }
            catch (Exception ex)
            {
                string ls_Stack_Trace;
                ls_Stack_Trace = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        // The trace text kept is everything from six characters past the first
                        // occurrence of line in the stack trace. It is kept only when that
                        // occurrence is not at index 0.
                        ls_Stack_Trace = ex.StackTrace.Substring(Regex.Match(ex.StackTrace, "line").Index + 6);
                    }
                }

                loVelmera.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Trace Info: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " -> " + ls_Stack_Trace;
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }


                // The failure is logged with the stack trace, the composed message, the firm
                // number and the user id joined to the login IP address.
                loVelmera.WriteToErrorLog("Exception Error: ", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");

                return null;
            }

            // The success path does not close loVelmera.gcConn; only the failure paths above do.
            return ds;

        }

    }
}
