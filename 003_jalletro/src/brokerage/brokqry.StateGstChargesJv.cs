/*
 * Builds a tab-separated journal voucher text file from per-state GST amounts read from an XML
 * file, using ledger heads queried from Oracle through the shared connection in loLdcommon. The
 * method first checks the connection, process bitness, output folder and XML input. It then loads
 * the per-state ledger rows for the current firm and the component ledger codes from the
 * gstposting setup. For each XML row and each of the four tax components (CGST, IGST, SGST, UTGST)
 * with a nonzero total, it writes one debit line and one matching credit line under a voucher
 * number read from trno. Every return after the initial connection check closes the connection,
 * and errors are reported through loLdcommon.gcErrormessage.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using System.IO;

namespace brokerage
{
    public partial class brokqry
    {
        /// <summary>
        /// On success it returns a copy of the XML table and sets tcOutputfile to the written file.
        /// On any failure it returns null, leaves tcOutputfile null and puts the reason in
        /// loLdcommon.gcErrormessage. The database connection must already be open when this is
        /// called.
        /// </summary>
        public DataTable stategstchargesjv(DateTime tdStartdate,
                                        DateTime tdEnddate,
                                        Ldcommon.ldclasslibrary loLdcommon,
                                        int tnDatasessionid,
                                        string tcFilepath,
                                        string tcSeriescode,
                                        string tcSeriestag,
                                        string tcExchcode,
                                        string tcExchangeoperation, 
                                        string tcNarrationline1, 
                                        string tcNarrationline2, 
                                        string tcNarrationline3, 
                                        string tcNarrationline4, 
                                        DateTime tdJournaldate, 
                                        out string tcOutputfile,
                                        int tnAngleselection,
                                        int tnBondstampcharges,
                                        int tnIncludeauction,
                                        string tcGstxmlfile)
        {
            // Set before the try so the catch block can always pass the last SQL text, even an
            // empty one, to WriteToErrorLog.
            string lcSqlstatement = string.Empty;
            DataTable ldlocaldt;
            DataTable ldtable;
            string lcPath;
            bool llpresult;
            DataTable loTemp;
            int lnColumn;
            DataTable ldgstposting;
            string lcCGST;
            string lcIGST;
            string lcSGST;
            string lcUTGST;
            StreamWriter loWriter;
            string lcOutputfile;
            string lcNarration;
            string lcVoucher;
            int lnPostingvoucher;
            DataRow[] ldrow;
            int lnSeriesno;
            string lcStr;
            DataRow[] ldrow1;
            int lnSeriesno1;
            string lcStr1;
            DataRow[] ldrow2;
            int lnSeriesno2;
            string lcStr2;
            DataRow[] ldrow3;
            int lnSeriesno3;
            string lcSeriestag1;
            DataTable ldlocaldt1;

            try
            {
                // An out parameter must be assigned before any return, so it starts as null and is
                // set to the file path only once the file has been fully written and closed.
                tcOutputfile = null;
                ldlocaldt = new DataTable();

                //Oracle data base connection state
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The connection is not open here, so nothing is closed, and the caller gets
                    // null with an empty message.
                    loLdcommon.gcErrormessage = "";
                    return null;
                }

                //Whether this process yes running on 64 Bit platform or not
                if (Environment.Is64BitOperatingSystem)
                {
                    // Only a 32-bit process on a 64-bit OS is rejected. On a 32-bit OS this check
                    // is skipped entirely.
                    if (!Environment.Is64BitProcess)
                    {
                        // Rejected before any file is created or any query is run.
                        loLdcommon.gcErrormessage = "Please execute this process only on 64-bit platform.";

                        //Database connection closed
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        { loLdcommon.gcConn.Close(); }

                        return null;
                    }
                }

                //Path
                if (tcFilepath.Trim() == "")
                { lcPath = System.IO.Path.GetTempPath(); }
                else
                { lcPath = tcFilepath.Trim(); }

                //Creating directory
                llpresult = loLdcommon.Createdirectory(lcPath);
                // Returns null without setting gcErrormessage here, so the caller sees whatever
                // message is already stored.
                if (llpresult == false)
                {
                    //Database connection closed
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }

                    return null;
                }

                // Checked before ReadXml, which would otherwise throw for a missing file.
                if (System.IO.File.Exists(tcGstxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "Voucher not saved, State GST XML file not found";

                    //Database connection closed
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }

                    return null;
                }

                //Read xml
                ldlocaldt.ReadXml(tcGstxmlfile);

                // An XML file with no rows has nothing to post, so no output file is created.
                if (ldlocaldt.Rows.Count == 0)
                { 
                    loLdcommon.gcErrormessage = "Voucher not saved, State GST data not found";

                    //Database connection closed
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }

                    return null; 
                }

                // DataView.ToTable keeps the source table name, so the table returned on success
                // is also named statetrans.
                ldlocaldt.TableName = "statetrans";

                //Data table for GST ledger setup
                ldtable = new DataTable();

                //Sql statement
                lcSqlstatement = string.Empty;
                // Reused later as the component number 1 to 4. Here it excludes bomaster rows
                // whose gstposting is 4 from the ledger setup.
                lnColumn = 4;
                // Each bomaster row carries a statecode, a gstposting component number and, in the
                // columns from a.*, the exchange details. Only statecode, gstposting and
                // statecodehead are used later.
                lcSqlstatement = "select a.*, b.botransno,b.botranstype, b.saudaterowid, b.firmno, b.gstposting,c.exchangeoperator, b.bomarketuploadstatus, b.statecode ";
                // The series column is built with decode. When saudaterowid is 0, exchange
                // operator M gives GW and L gives GL. Otherwise M gives W and L gives L. For
                // example, saudaterowid 0, operator M and BOSERIESNO 12 give GWSN12. Any other
                // operator yields null, which Oracle concatenation treats as empty, giving SN12.
                lcSqlstatement = lcSqlstatement + ", (decode(b.saudaterowid,0,(decode(a.exchangeoperator,'M','GW','L','GL')),decode(a.exchangeoperator,'M','W','L','L')))||'SN'||";
                lcSqlstatement = lcSqlstatement + "b.BOSERIESNO series from exchange a , bomaster b , boentity c";
                lcSqlstatement = lcSqlstatement + " where b.exchcode = a.exchcode and b.CANCELLED ='F'";
                // The entity matches either directly on broker code or through reportingto. A null
                // reportingto is replaced by X so that branch cannot match a real legal id.
                lcSqlstatement = lcSqlstatement + " and (c.legalid = b.brokercode or c.legalid = decode(c.reportingto,null,'X',c.reportingto)) ";
                lcSqlstatement = lcSqlstatement + " and b.boentityrowid = c.rowid ";
                lcSqlstatement = lcSqlstatement + " and b.segmenttag = 'CASH'";
                // Bound from gcFirmnumber, so the ledger setup is limited to the current firm.
                lcSqlstatement = lcSqlstatement + " and b.firmno = :firmno";
                // The number is concatenated as a literal, so the query text ends with "gstposting
                // <>4".
                lcSqlstatement = lcSqlstatement + " and b.gstposting <>" + lnColumn + "";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter.Fill(ldtable);

                //Select query with where condition
                if (ldtable.Rows.Count == 0)
                {
                    // With no ledger setup for the firm, no state lookup below could succeed, so
                    // the method stops before creating a file.
                    loLdcommon.gcErrormessage = "Voucher not saved, exchnge data not found.";

                    //Database connection closed
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    { loLdcommon.gcConn.Close(); }

                    return null;
                }

                //GST ledger mapping
                ldgstposting = new DataTable();
                // These are fallback ledger codes used on the debit lines when the gstposting
                // setup has no row for that component. The setup numbering 3 to 6 is separate from
                // the 1 to 4 used for bomaster lookups.
                lcCGST = "3";
                lcIGST = "4";
                lcSGST = "5";
                lcUTGST = "6";

                lcSqlstatement = string.Empty;
                // Only rows with status T and gstglposting equal to 6000004 for the firm are read.
                lcSqlstatement = "select * from gstposting where gststatus ='T'";
                lcSqlstatement = lcSqlstatement + " and gstglposting = 6000004";
                lcSqlstatement = lcSqlstatement + " and firmno = :firmno";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter.Fill(ldgstposting);

                // When two rows share a component number, the later row's gstremark1 overwrites
                // the earlier one.
                for (int i = 0; i <= ldgstposting.Rows.Count - 1; i++)
                {
                    // The key is trimmed before matching. Values other than 3 to 6 are ignored and
                    // leave the defaults in place.
                    switch (Convert.ToString(ldgstposting.Rows[i]["gstposting"]).Trim())
                    {
                        case "3":
                            lcCGST = Convert.ToString(ldgstposting.Rows[i]["gstremark1"]);
                            break;
                        case "4":
                            lcIGST = Convert.ToString(ldgstposting.Rows[i]["gstremark1"]);
                            break;
                        case "5":
                            lcSGST = Convert.ToString(ldgstposting.Rows[i]["gstremark1"]);
                            break;
                        case "6":
                            lcUTGST = Convert.ToString(ldgstposting.Rows[i]["gstremark1"]);
                            break;
                    }
                }

                //Series number
                loTemp = new DataTable();

                //Output file
                loWriter = null;
                // The name is statejv_ followed by day, month, four-digit year, 12-hour clock
                // hour, minutes and seconds. The StreamWriter(string) constructor overwrites an
                // existing file of the same name.
                lcOutputfile = lcPath + @"/statejv_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt";
                // Each early return inside the loop closes this writer before leaving.
                loWriter = new System.IO.StreamWriter(lcOutputfile);

                lcNarration = string.Empty;
                lcVoucher = string.Empty;
                lnPostingvoucher = 0;

                // Each XML row is checked for all four components in a fixed order: CGST, IGST,
                // SGST, UTGST. A row can therefore add zero to eight lines.
                for (int i = 0; i <= ldlocaldt.Rows.Count - 1; i++)
                {
                    // The regular and _R amounts are added together. For example, lcCGST_R 10.5
                    // plus lcCGST 4.5 gives 15, which is written on both lines. Amounts that
                    // cancel, such as -15 and 15, write nothing. A missing column or a non-numeric
                    // value throws, and the catch block handles it.
                    if (Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST"]) != 0)
                    {
                        lnColumn = 1;
                        ldrow = new DataRow[0];
                        // The filter is built as text with statecode unquoted. For example,
                        // statecode 27 gives "statecode = 27 and gstposting = 1", which picks the
                        // CGST ledger head for that state.
                        ldrow = ldtable.Select("statecode = " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]) + " and gstposting = " + lnColumn + "");
                        // One component with no ledger head aborts the whole run. Lines already
                        // written stay in the closed file, but tcOutputfile stays null.
                        if (ldrow == null || ldrow.Length == 0)
                        {
                            if (loWriter != null)
                            { loWriter.Close(); }

                            loLdcommon.gcErrormessage = "State code not found in database- " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]);

                            //Database connection closed
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            { loLdcommon.gcConn.Close(); }

                            return null;
                        }
                        else
                        {
                            // Fill appends rows, so the table is cleared first to make Rows[0] the
                            // row just read.
                            loTemp.Clear();
                            lcSqlstatement = "select * from trno where firmno = :firmno";
                            // Firm, financial year, series code and series tag identify the trno
                            // row. The four parameters are added in the same order as their
                            // placeholders appear in the text.
                            lcSqlstatement = lcSqlstatement + " and financialyear = :financialyear and seriescode = :seriescode and trantype = :trantype for update";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("trantype", tcSeriestag);
                            loLdcommon.moDataadapter.Fill(loTemp);

                            if (loTemp.Rows.Count == 0)
                            {
                                if (loWriter != null)
                                { loWriter.Close(); }

                                // No trno row for the series means no voucher number, so the run
                                // stops.
                                loLdcommon.gcErrormessage = "No rows found in Trno for series tag";

                                //Database connection closed
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                { loLdcommon.gcConn.Close(); }

                                return null;
                            }

                            // statecodeposting is only read here, not changed by this method. Only
                            // the first returned row is used.
                            lnSeriesno = Convert.ToInt32(loTemp.Rows[0]["statecodeposting"]);
                            lcStr = lnSeriesno.ToString().Trim();
                            // The series code is padded to five characters and the number to seven
                            // digits. For example, series JV and number 42 give "JV   0000042".
                            // PadRight does not shorten a code longer than five characters.
                            lcVoucher = tcSeriescode.PadRight(5, ' ') + lcStr.PadLeft(7, '0');
                            lcNarration = Convert.ToString(ldlocaldt.Rows[i]["statecodename"]);

                            // This is the debit line. Its tab-separated fields are: voucher,
                            // journal date as yyyyMMdd, exchange code, V, state name, component
                            // ledger code, amount, D, the four narration lines, and a final empty
                            // field, so the line ends with a tab. Convert.ToString formats the
                            // amount with the current culture.
                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "V" + '\t' + lcNarration + "\t" + lcCGST + "\t" + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST_R"])+Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST"])) + '\t' + "D" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                            // This is the credit line. It matches the debit line except that the
                            // fourth field is 1, the ledger is the state's statecodehead from
                            // bomaster, and the flag is C. Because both lines carry the same
                            // amount, each voucher balances.
                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "1" + '\t' + lcNarration + "\t" + Convert.ToString(ldrow[0]["statecodehead"]) + '\t' + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcCGST"])) + "\t" + "C" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                        }
                    }

                    // Same steps as CGST, using the IGST amounts, component number 2 for the
                    // lookup, and lcIGST as the debit ledger.
                    if (Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST"]) != 0)
                    {
                        lnColumn = 2;
                        ldrow1 = new DataRow[0];
                        // The statecode comes from the same XML row. Only gstposting differs from
                        // the CGST lookup.
                        ldrow1 = ldtable.Select("statecode = " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]) + " and gstposting = " + lnColumn + "");
                        if (ldrow1 == null || ldrow1.Length == 0)
                        {
                            if (loWriter != null)
                            { loWriter.Close(); }

                            loLdcommon.gcErrormessage = "State code not found in database- " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]);

                            //Database connection closed
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            { loLdcommon.gcConn.Close(); }

                            return null;
                        }
                        else
                        {
                            loTemp.Clear();
                            lcSqlstatement = "select * from trno where firmno = :firmno";
                            lcSqlstatement = lcSqlstatement + " and financialyear = :financialyear and seriescode = :seriescode and trantype = :trantype for update";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("trantype", tcSeriestag);
                            loLdcommon.moDataadapter.Fill(loTemp);

                            if (loTemp.Rows.Count == 0)
                            {
                                if (loWriter != null)
                                { loWriter.Close(); }

                                loLdcommon.gcErrormessage = "No rows found in Trno for series tag";

                                //Database connection closed
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                { loLdcommon.gcConn.Close(); }

                                return null;
                            }

                            // A fresh read of the same trno row as the CGST branch.
                            lnSeriesno1 = Convert.ToInt32(loTemp.Rows[0]["statecodeposting"]);
                            lcStr1 = lnSeriesno1.ToString().Trim();
                            lcVoucher = tcSeriescode.PadRight(5, ' ') + lcStr1.PadLeft(7, '0');
                            lcNarration = Convert.ToString(ldlocaldt.Rows[i]["statecodename"]);

                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "V" + '\t' + lcNarration + "\t" + lcIGST + "\t" + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST"])) + '\t' + "D" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "1" + '\t' + lcNarration + "\t" + Convert.ToString(ldrow1[0]["statecodehead"]) + '\t' + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcIGST"])) + "\t" + "C" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                        }
                    }

                    // Same steps, using the SGST amounts, component number 3, and lcSGST as the
                    // debit ledger.
                    if (Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST"]) != 0)
                    {
                        lnColumn = 3;
                        ldrow2 = new DataRow[0];
                        ldrow2 = ldtable.Select("statecode = " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]) + " and gstposting = " + lnColumn + "");
                        if (ldrow2 == null || ldrow2.Length == 0)
                        {
                            if (loWriter != null)
                            { loWriter.Close(); }

                            loLdcommon.gcErrormessage = "State code not found in database- " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]);

                            //Database connection closed
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            { loLdcommon.gcConn.Close(); }

                            return null;
                        }
                        else
                        {
                            loTemp.Clear();
                            lcSqlstatement = "select * from trno where firmno = :firmno";
                            lcSqlstatement = lcSqlstatement + " and financialyear = :financialyear and seriescode = :seriescode and trantype = :trantype for update";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("trantype", tcSeriestag);
                            loLdcommon.moDataadapter.Fill(loTemp);

                            if (loTemp.Rows.Count == 0)
                            {
                                if (loWriter != null)
                                { loWriter.Close(); }

                                loLdcommon.gcErrormessage = "No rows found in Trno for series tag";

                                //Database connection closed
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                { loLdcommon.gcConn.Close(); }

                                return null;
                            }
                            lnSeriesno2 = Convert.ToInt32(loTemp.Rows[0]["statecodeposting"]);
                            lcStr2 = lnSeriesno2.ToString().Trim();
                            // The voucher is rebuilt from the number just read, not reused from an
                            // earlier branch.
                            lcVoucher = tcSeriescode.PadRight(5, ' ') + lcStr2.PadLeft(7, '0');
                            lcNarration = Convert.ToString(ldlocaldt.Rows[i]["statecodename"]);

                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "V" + '\t' + lcNarration + "\t" + lcSGST + "\t" + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST"])) + '\t' + "D" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "1" + '\t' + lcNarration + "\t" + Convert.ToString(ldrow2[0]["statecodehead"]) + '\t' + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcSGST"])) + "\t" + "C" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                        }
                    }

                    // Same steps, using the UTGST amounts, component number 4, and lcUTGST as the
                    // debit ledger.
                    if (Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST"]) != 0)
                    {
                        lnColumn = 4;
                        ldrow3 = new DataRow[0];
                        // Only ledger rows that survived the "gstposting <> 4" filter in the setup
                        // query can match here.
                        ldrow3 = ldtable.Select("statecode = " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]) + " and gstposting = " + lnColumn + "");
                        if (ldrow3 == null || ldrow3.Length == 0)
                        {
                            if (loWriter != null)
                            { loWriter.Close(); }

                            loLdcommon.gcErrormessage = "State code not found in database- " + Convert.ToString(ldlocaldt.Rows[i]["statecode"]);

                            //Database connection closed
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            { loLdcommon.gcConn.Close(); }

                            return null;
                        }
                        else
                        {
                            loTemp.Clear();
                            lcSqlstatement = "select * from trno where firmno = :firmno";
                            lcSqlstatement = lcSqlstatement + " and financialyear = :financialyear and seriescode = :seriescode and trantype = :trantype for update";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                            loLdcommon.moDataadapter.SelectCommand.Parameters.Add("trantype", tcSeriestag);
                            loLdcommon.moDataadapter.Fill(loTemp);

                            if (loTemp.Rows.Count == 0)
                            {
                                if (loWriter != null)
                                { loWriter.Close(); }

                                loLdcommon.gcErrormessage = "No rows found in Trno for series tag";

                                //Database connection closed
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                { loLdcommon.gcConn.Close(); }

                                return null;
                            }
                            lnSeriesno3 = Convert.ToInt32(loTemp.Rows[0]["statecodeposting"]);
                            lcSeriestag1 = lnSeriesno3.ToString().Trim();
                            // The same 5 plus 7 layout as the other branches.
                            lcVoucher = tcSeriescode.PadRight(5, ' ') + lcSeriestag1.PadLeft(7, '0');
                            lcNarration = Convert.ToString(ldlocaldt.Rows[i]["statecodename"]);

                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "V" + '\t' + lcNarration + "\t" + lcUTGST + "\t" + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST"])) + '\t' + "D" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                            loWriter.WriteLine(lcVoucher + '\t' + tdJournaldate.ToString("yyyyMMdd") + '\t' + tcExchcode + '\t' + "1" + '\t' + lcNarration + "\t" + Convert.ToString(ldrow3[0]["statecodehead"]) + '\t' + Convert.ToString(Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST_R"]) + Convert.ToDouble(ldlocaldt.Rows[i]["lcUTGST"])) + "\t" + "C" + '\t' + tcNarrationline1 + '\t' + tcNarrationline2 + '\t' + tcNarrationline3 + '\t' + tcNarrationline4 + '\t' + "");
                        }
                    }
                }
                // Closing flushes buffered lines to disk before the path is handed back.
                if (loWriter != null)
                { loWriter.Close(); }

                // The path is only exposed after every XML row has been processed without error.
                tcOutputfile = lcOutputfile;

                //Database connection closed
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }

                // The count is of XML rows, and each row may have written between zero and eight
                // lines.
                loLdcommon.gcErrormessage = "Total lines created in text file : " + ldlocaldt.Rows.Count.ToString();
                // A new table is built from the default view, so the caller gets a copy detached
                // from ldlocaldt.
                return ldlocaldt.DefaultView.ToTable();
            }
            catch (Exception e)
            {
                //Exception in text file when stacktrace data exist
                string loStringval = string.Empty;
                // When the stack trace matches this pattern, the text from six characters after
                // the first "at" in the trace becomes the line part of the message. Otherwise that
                // part stays empty.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, "alderia*7.7.3.1*bin*Release"))
                {
                    // Index > 0 additionally requires the match to start after the first character
                    // of the trace.
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, "alderia*7.7.3.1*bin*Release").Index > 0)
                    { loStringval = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf("at", 0) + 6)); }
                }

                // The function name is taken by reflection, so it reads stategstchargesjv here.
                loLdcommon.gcErrormessage = "Exception Message: " + e.Message + Environment.NewLine + "Function Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line: " + loStringval;
                // lcSqlstatement holds whichever query was assigned last, which shows roughly how
                // far the run got.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, "", "0", lcSqlstatement);


                //Database connection closed
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }

                // Reset so the caller never receives a path to a partly written file.
                tcOutputfile = null;
                ldlocaldt1 = null;
            }

            // Reached only after the catch block. Every successful or checked failure path returns
            // earlier.
            return null;
        }
    }       // End of class brokqry
}          // End of namespace brokerage
