/*
 * Exports shortage-delivery rows from an XML file into fixed-layout text files and posts the same
 * rows to Oracle. PledgebreakExport first checks the shared connection, the process bitness, the
 * output folder and the input file, and looks up the exchange and period rows it needs. It then
 * sorts the XML rows and splits them into two groups: rows whose tradeno does not start with "**"
 * go to "MF" files and rows that do go to "PRHA" files. Within each group a new file begins
 * whenever speciyn, pcode or sctlid changes. While the files are written, parallel lists collect
 * column values that later feed array-bound Oracle commands inside transactions. Report queries
 * then write more files, every written path is appended to the returned table, and all outcomes
 * are reported through gcErrormessage on the shared loLdcommon object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Shortage
{
    public partial class Shortdelivery
    {
        /// <summary>
        /// Returns the setup.machsec rows followed by one row per written file, whose attach_path
        /// column holds that file's path. It returns null on every failure, with gcErrormessage set
        /// on loLdcommon. tcFilePath picks the output folder, and an empty one means the temp
        /// folder. tnDirectexport 0 ends "MF" header lines with WriteLine, while any other value
        /// uses a bare '\n'. tnAngleselection 1 or 2 takes a different column set and SQL path from
        /// 3 or 4. tnAddbacktopoa 1, honoured only for selections 1 and 2, adds a third batch of
        /// add-back rows.
        /// </summary>
        public DataTable PledgebreakExport(string tcXmlFileName, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdTransactiondate, int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, int tnAngleselection, string tcMachineIP, string tcBooktypecode, int tnVallan, int tnAddbacktopoa, DateTime tdExecutiondate)
        {
            // The caller must open gcConn before calling. Every failure path below closes it, but
            // the success path leaves it open for the caller.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "";
                return null;
            }

            // A 32-bit process running on a 64-bit OS is rejected before any work is done. The
            // connection is closed before null is returned, so the caller has to reopen it before
            // trying again.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }
            }

            // These are declared outside the try so the catch block can pass them to
            // WriteToErrorLog. lcProcessname is never assigned, and lcQuerystmt holds the last
            // batch SQL text built, or empty if no batch SQL was built before the failure.
            string lcQuerystmt = string.Empty;
            string lcProcessname = string.Empty;
            // lsw lives outside the try so the catch can close whichever writer was open when an
            // exception was thrown. It is reassigned each time a new output file starts.
            StreamWriter lsw = null;
            string lcPath;
            string lcQuery;
            string ExchFile;
            DataTable dt_exchange;
            DataTable dt_exchangeord;
            DataTable loDatatablereturn;
            DataTable loDataconfig;
            DataRow dr;
            try
            {
                // Whitespace-only input counts as empty. A null tcFilePath makes Trim throw, and
                // the outer catch turns that into a null result with an error message.
                if (tcFilePath.Trim() == "")
                {
                    lcPath = Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilePath.Trim();
                }

                try
                {
                    // CreateDirectory does nothing if the folder already exists and creates any
                    // intermediate folders. A failure here is logged with the stack trace before
                    // returning null.
                    Directory.CreateDirectory(lcPath);
                }
                catch (Exception ex)
                {
                    loLdcommon.gcErrormessage = "Unable to create the UPLOAD Directory: " + lcPath + "!, Please try with valid Directory";
                    loLdcommon.WriteToErrorLog(lcProcessname, ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcQuerystmt);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // The XML input must exist before any database work is done. A missing file
                // returns null with the path in the message.
                if (!File.Exists(tcXmlFileName))
                {
                    loLdcommon.gcErrormessage = "File: '" + tcXmlFileName + "' not found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                dt_exchange = new DataTable();
                // The schema name is the exchange code followed directly by the financial year,
                // with no separator. For example, code "X" and year "Y" query table XY.Exchgname.
                // dt_exchange is used later for header fields and report lines, and its Rows[0]
                // must exist by then.
                lcQuery = "Select Exccode from " + tcExchangecode + loLdcommon.gcFinancialyear + ".Exchgname";
                dt_exchange = loAldeRia.getExchangeparameter(1, 1, lcQuery, "", tcBackend, "", tcExchangecode, tcExchangeoperation, loLdcommon);
                // getExchangeparameter signals success through gcErrormessage starting with "OK".
                // A message shorter than two characters makes Substring throw, and the catch then
                // reports that exception instead.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                lcQuery = string.Empty;
                dt_exchangeord = new DataTable();
                // For selections 1 and 2 the period lookup is run twice with the same text and
                // parameters, and each run rejects the export when the first row's fintable is
                // non-zero. Every other selection runs it once in the else branch.
                if (tnAngleselection == 1 || tnAngleselection == 2)
                {
                    lcQuery = "Select Exchgname,Ordtable,Fintable from ";
                    // firmno and vallan are put into the SQL text as literals. Only exchgname and
                    // booktype are bound as parameters.
                    lcQuery = lcQuery + " Where firmno = " + loLdcommon.gcFirmnumber + "";
                    lcQuery = lcQuery + " and exchgname = :exchgname";
                    lcQuery = lcQuery + " and booktype = :booktype and vallan = " + tnVallan;
                    // The transaction date is formatted as yyyy-MM-dd and compared as a quoted
                    // literal against the startdate and enddate columns. This keeps only periods
                    // that cover that day.
                    lcQuery = lcQuery + " and '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' between startdate and enddate";
                    OracleCommand loOrdCmd = loLdcommon.gcConn.CreateCommand();
                    loOrdCmd.CommandType = CommandType.Text;
                    loOrdCmd.CommandText = lcQuery;
                    // BindByName lets :exchgname and :booktype match the Add calls by name, so the
                    // order of the Add calls does not matter.
                    loOrdCmd.BindByName = true;
                    loOrdCmd.Parameters.Add("exchgname", OracleDbType.Char).Value = tcExchangecode;
                    loOrdCmd.Parameters.Add("booktype", OracleDbType.Char).Value = tcBooktypecode;
                    loLdcommon.moDataadapter = new OracleDataAdapter(loOrdCmd);
                    loLdcommon.moDataadapter.Fill(dt_exchangeord);

                    // The first returned row must have fintable equal to 0. An empty result makes
                    // Rows[0] throw into the outer catch instead of producing the period message.
                    if (Convert.ToDouble(dt_exchangeord.Rows[0]["fintable"]) != 0)
                    {
                        loLdcommon.gcErrormessage = "Validity start date and end date not belongs current bilinperiod";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                    // The table is recreated so the second Fill starts empty and Rows[0] again
                    // refers to a fresh result rather than the rows of the first query.
                    dt_exchangeord = new DataTable();
                    lcQuery = "Select Exchgname,Ordtable,Fintable from ";
                    lcQuery = lcQuery + " Where firmno = " + loLdcommon.gcFirmnumber + "";
                    lcQuery = lcQuery + " and exchgname = :exchgname";
                    lcQuery = lcQuery + " and booktype = :booktype and vallan = " + tnVallan;
                    lcQuery = lcQuery + " and '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' between startdate and enddate";
                    loOrdCmd = loLdcommon.gcConn.CreateCommand();
                    loOrdCmd.CommandType = CommandType.Text;
                    loOrdCmd.CommandText = lcQuery;
                    loOrdCmd.BindByName = true;
                    loOrdCmd.Parameters.Add("exchgname", OracleDbType.Char).Value = tcExchangecode;
                    loOrdCmd.Parameters.Add("booktype", OracleDbType.Char).Value = tcBooktypecode;
                    loLdcommon.moDataadapter = new OracleDataAdapter(loOrdCmd);
                    loLdcommon.moDataadapter.Fill(dt_exchangeord);

                    if (Convert.ToDouble(dt_exchangeord.Rows[0]["fintable"]) != 0)
                    {
                        loLdcommon.gcErrormessage = "Validity start date and end date not belongs current bilinperiod";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }
                else
                {
                    lcQuery = "Select Exchgname,Ordtable,Fintable from ";
                    lcQuery = lcQuery + " Where firmno = " + loLdcommon.gcFirmnumber + "";
                    lcQuery = lcQuery + " and exchgname = :exchgname";
                    lcQuery = lcQuery + " and booktype = :booktype and vallan = " + tnVallan;
                    lcQuery = lcQuery + " and '" + tdTransactiondate.ToString("yyyy-MM-dd") + "' between startdate and enddate";
                    OracleCommand loOrdCmd = loLdcommon.gcConn.CreateCommand();
                    loOrdCmd.CommandType = CommandType.Text;
                    loOrdCmd.CommandText = lcQuery;
                    loOrdCmd.BindByName = true;
                    loOrdCmd.Parameters.Add("exchgname", OracleDbType.Char).Value = tcExchangecode;
                    loOrdCmd.Parameters.Add("booktype", OracleDbType.Char).Value = tcBooktypecode;
                    loLdcommon.moDataadapter = new OracleDataAdapter(loOrdCmd);
                    loLdcommon.moDataadapter.Fill(dt_exchangeord);

                    // This is the same zero-fintable rule as above, applied to the single lookup
                    // used for selections 3, 4 and any other value.
                    if (Convert.ToDouble(dt_exchangeord.Rows[0]["fintable"]) != 0)
                    {
                        loLdcommon.gcErrormessage = "Validity start date and end date not belongs current bilinperiod";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                // The return table starts with the machip rows from setup.machsec and gains an
                // attach_path column. Machsec rows keep attach_path null, and every file row added
                // later sets only attach_path, so the caller can tell the two kinds apart by which
                // column is filled.
                loDatatablereturn = new DataTable();
                lcQuery = "";
                lcQuery = "Select machip from setup.machsec";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatablereturn);
                loDatatablereturn.Columns.Add("attach_path", typeof(string));
                loDataconfig = new DataTable();
                loDataconfig.ReadXml(tcXmlFileName);
                // The rows are sorted on Pcode_1 then Orderno_1, and ToTable materialises that
                // order. Every later loop indexes loDataconfig.Rows in this sorted order. The
                // file-splitting passes open a new file each time speciyn, pcode or sctlid changes
                // between neighbouring rows, so this order decides how many files are produced.
                loDataconfig.DefaultView.Sort = "Pcode_1,Orderno_1";
                loDataconfig = loDataconfig.DefaultView.ToTable();

                // These are parallel lists: index i of each list belongs to the same XML row. They
                // become the array values of batch commands whose ArrayBindCount is the list
                // length, so every list bound to one command must end up the same length.
                List<string> lcDealercode = new List<string>();
                List<string> lcDealername = new List<string>();
                List<string> lcNarration = new List<string>();
                List<DateTime> ldTransactiondate = new List<DateTime>();
                List<DateTime> ldExecutiondate = new List<DateTime>();
                List<double> lnQty = new List<double>();
                List<long> lnPledgeno = new List<long>();
                List<long> lnOrderno = new List<long>();
                List<long> lnAuctionno = new List<long>();
                List<long> lnUniqueserialno = new List<long>();
                List<string> lcTradeno = new List<string>();
                List<string> lcAcbody = new List<string>();
                List<string> lcMember = new List<string>();
                List<string> lcDematcltid = new List<string>();
                List<long> lnSctlid = new List<long>();
                List<long> lnPartyid = new List<long>();
                List<short> lnVatper = new List<short>();

                // The Ord lists are filled only for rows that pass the extra check in both
                // collection loops. They feed the third batch command, which runs only for
                // selections 1 and 2.
                List<long> lnOrdUniqueno = new List<long>();
                List<DateTime> ldOrdTransactiondate = new List<DateTime>();
                List<DateTime> ldOrdExecutiondate = new List<DateTime>();
                List<string> lcOrdDealercode = new List<string>();
                List<string> lcOrdDealername = new List<string>();
                List<string> lcOrdNarration = new List<string>();
                List<string> lcOrdTradeno = new List<string>();
                List<string> lcOrdAcbody = new List<string>();
                List<string> lcOrdMember = new List<string>();
                List<string> lcOrdDematcltid = new List<string>();
                List<double> lnOrdqty = new List<double>();
                List<long> lnOrdPledgeno = new List<long>();
                List<long> lnOrdOrderno = new List<long>();
                List<long> lnOrdSctlid = new List<long>();
                List<long> lnOrdPartyid = new List<long>();

                // lnSerialno is filled only after all export files are written, from the serialno
                // column that the writing passes stamp on each row.
                List<long> lnSerialno = new List<long>();

                // The add-back lists grow only when the selection is 1 or 2 and tnAddbacktopoa is
                // 1. Since they grow in the same loops as lcDealercode, they are never longer than
                // it.
                List<string> lcAddBackDealercode = new List<string>();
                List<string> lcAddBackDealername = new List<string>();
                List<string> lcAddBackNarration = new List<string>();
                List<string> lcAddBackDematcltid = new List<string>();
                List<string> lcAddBackMember = new List<string>();
                List<DateTime> ldAddBackTransactiondate = new List<DateTime>();
                List<double> lnAddBackQty = new List<double>();
                List<double> lnAddBackClrqty = new List<double>();

                // Each parameter object is created once and gets a new array Value before every
                // command that uses it. Objects that share a bind name, such as prmUniqueno and
                // prmOrdUniqueno, are never added to the same command together.
                OracleParameter prmDealername = new OracleParameter("lcclientname", OracleDbType.Char);
                OracleParameter prmDealercode = new OracleParameter("lcdealercode", OracleDbType.Char);
                OracleParameter prmNarration = new OracleParameter("lcnarratn", OracleDbType.Char);
                OracleParameter prmQty = new OracleParameter("lnqty", OracleDbType.Double);
                OracleParameter prmAddBackQty = new OracleParameter("lnordbalqty", OracleDbType.Double);
                OracleParameter prmTransactiondate = new OracleParameter("ldt_transacdate", OracleDbType.Date);
                OracleParameter prmExecutiondate = new OracleParameter("ldt_execdate", OracleDbType.Date);
                OracleParameter prmPledgeno = new OracleParameter("lntkno", OracleDbType.NChar);
                OracleParameter prmAuctionno = new OracleParameter("", OracleDbType.NChar);
                OracleParameter prmOrderno = new OracleParameter("", OracleDbType.NChar);
                OracleParameter prmUniqueno = new OracleParameter("lnuniqueno", OracleDbType.NChar);
                OracleParameter prmSctlid = new OracleParameter("lnsctlid", OracleDbType.NChar);
                OracleParameter prmPartyid = new OracleParameter("lnpartyid", OracleDbType.NChar);
                OracleParameter prmTradeno = new OracleParameter("lcscripcode", OracleDbType.Char);
                OracleParameter prmAcbody = new OracleParameter("lcscripname", OracleDbType.Char);
                OracleParameter prmMember = new OracleParameter("lcmembercode", OracleDbType.Char);
                OracleParameter prmDematcltid = new OracleParameter("lcdematcltid", OracleDbType.Char);
                OracleParameter prmVatper = new OracleParameter("lnvatper", OracleDbType.Int16);
                OracleParameter prmSerialno = new OracleParameter("", OracleDbType.Int16);
                OracleParameter prmOrdUniqueno = new OracleParameter("lnuniqueno", OracleDbType.NChar);
                OracleParameter prmOrdTransactiondate = new OracleParameter("ldt_transacdate", OracleDbType.Date);
                OracleParameter prmOrdDealername = new OracleParameter("lcclientname", OracleDbType.Char);
                OracleParameter prmOrdDealercode = new OracleParameter("lcdealercode", OracleDbType.Char);
                OracleParameter prmOrdNarration = new OracleParameter("lcnarratn", OracleDbType.Char);
                OracleParameter prmOrdTradeno = new OracleParameter("lcscripcode", OracleDbType.Char);
                OracleParameter prmOrdAcbody = new OracleParameter("lcscripname", OracleDbType.Char);
                OracleParameter prmOrdMember = new OracleParameter("lcmembercode", OracleDbType.Char);
                OracleParameter prmOrdDematcltid = new OracleParameter("lcdematcltid", OracleDbType.Char);
                OracleParameter prmOrdExecutiondate = new OracleParameter("ldt_execdate", OracleDbType.Date);
                OracleParameter prmOrdQty = new OracleParameter("lnqty", OracleDbType.Double);
                OracleParameter prmOrdPledgeno = new OracleParameter("lntkno", OracleDbType.NChar);
                OracleParameter prmOrdOrderno = new OracleParameter("", OracleDbType.NChar);
                OracleParameter prmOrdSctlid = new OracleParameter("lnsctlid", OracleDbType.NChar);
                OracleParameter prmOrdPartyid = new OracleParameter("lnpartyid", OracleDbType.NChar);

                // After the first loop, lcScripcode holds the tradeno (selections 1 and 2) or the
                // scripcode (other selections) of the last non-"**" row. That value then names
                // every "MF" file and fills every "MF" header.
                string lcScripcode = string.Empty;
                int ln_cntrec = 0;
                int ln_permtkncnt;
                // This first pass handles only rows whose tradeno does not start with "**".
                // ln_cntrec counts them so the "MF" file block below runs only when there is at
                // least one such row.
                for (ln_permtkncnt = 0; ln_permtkncnt <= loDataconfig.Rows.Count - 1; ln_permtkncnt++)
                {
                    DataRow loRow = loDataconfig.Rows[ln_permtkncnt];
                    // A tradeno shorter than two characters makes Substring throw, so every XML
                    // row must carry at least two characters there.
                    if (Convert.ToString(loRow["tradeno"]).Substring(0, 2) != "**")
                    {
                        ln_cntrec = ln_cntrec + 1;
                        if (tnAngleselection == 1 || tnAngleselection == 2)
                        {
                            lcScripcode = Convert.ToString(loRow["tradeno"]);
                        }
                        else
                        {
                            lcScripcode = Convert.ToString(loRow["scripcode"]);
                        }

                        lcDealercode.Add(Convert.ToString(loRow["dealercode"]));
                        lcDealername.Add(Convert.ToString(loRow["dealername"]));
                        lcNarration.Add(Convert.ToString(loRow["narration"]));
                        // In this pass the transaction date is stored with its time part kept. The
                        // "**" pass further down stores it cut to midnight instead.
                        ldTransactiondate.Add(tdTransactiondate);
                        // A speciyn of "N" takes the execution date parameter, and any other value
                        // takes the transaction date. Formatting to yyyy-MM-dd and parsing back
                        // drops the time part, so both land at midnight.
                        ldExecutiondate.Add(Convert.ToString(loRow["speciyn"]) == "N" ? Convert.ToDateTime(tdExecutiondate.ToString("yyyy-MM-dd")) : Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                        lnQty.Add(Convert.ToDouble(loRow["qty"]));
                        lnPledgeno.Add(Convert.ToInt64(loRow["pledgeno"]));
                        lcTradeno.Add(Convert.ToString(loRow["tradeno"]));
                        // lcAcbody stores the sctlid text and is bound later as the lcscripname
                        // parameter through prmAcbody.
                        lcAcbody.Add(Convert.ToString(loRow["sctlid"]));
                        lcMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                        lcDematcltid.Add(Convert.ToString(loRow[""]));
                        lnUniqueserialno.Add(Convert.ToInt64(loRow[""]));
                        lnVatper.Add(Convert.ToInt16(loRow[""]));
                        if (tnAngleselection == 1 || tnAngleselection == 2)
                        {
                            if (tnAddbacktopoa == 1)
                            {
                                lcAddBackDealercode.Add(Convert.ToString(loRow["dealercode"]));
                                lcAddBackDealername.Add(Convert.ToString(loRow["dealername"]));
                                lcAddBackNarration.Add(Convert.ToString(loRow["narration"]));
                                lcAddBackDematcltid.Add(Convert.ToString(loRow[""]));
                                lcAddBackMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                                ldAddBackTransactiondate.Add(tdTransactiondate);
                                lnAddBackQty.Add(Convert.ToDouble(loRow["qty"]));
                                lnAddBackClrqty.Add(Convert.ToDouble(loRow["qty"]));
                            }
                        }

                        // Selections 3 and 4 also collect partyid and aucno; all selections
                        // collect orderno. For selections 1 and 2, lnSctlid, lnPartyid and
                        // lnAuctionno stay empty, which matches their use only in the non-1/2
                        // batch command.
                        if (tnAngleselection == 3 || tnAngleselection == 4)
                        {
                            lnSctlid.Add(Convert.ToInt64(loRow[""]));
                            lnPartyid.Add(Convert.ToInt64(loRow["partyid"]));
                            lnAuctionno.Add(Convert.ToInt64(loRow["aucno"]));
                            lnOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                        }
                        else
                        {
                            lnOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                        }

                        // Rows that pass this two-step check are copied into the Ord lists in
                        // addition to the main lists, so such a row appears in both batch sets.
                        if (Convert.ToString(loRow[""]) == "N")
                        {
                            if (Convert.ToDouble(loRow[""]) != 0D)
                            {
                                lnOrdUniqueno.Add(Convert.ToInt64(loRow[""]));
                                ldOrdTransactiondate.Add(Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                                ldOrdExecutiondate.Add(Convert.ToString(loRow["speciyn"]) == "N" ? Convert.ToDateTime(tdExecutiondate.ToString("yyyy-MM-dd")) : Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                                lcOrdDealercode.Add(Convert.ToString(loRow["dealercode"]));
                                lcOrdDealername.Add(Convert.ToString(loRow["dealername"]));
                                lcOrdNarration.Add(Convert.ToString(loRow["narration"]));
                                lcOrdTradeno.Add(Convert.ToString(loRow["tradeno"]));
                                lcOrdAcbody.Add(Convert.ToString(loRow["sctlid"]));
                                lcOrdMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                                lcOrdDematcltid.Add(Convert.ToString(loRow[""]));
                                lnOrdqty.Add(Convert.ToDouble(loRow[""]));
                                lnOrdPledgeno.Add(Convert.ToInt64(loRow["pledgeno"]));
                                lnOrdOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                                lnOrdSctlid.Add(Convert.ToInt64(loRow[""]));
                                lnOrdPartyid.Add(Convert.ToInt64(loRow["partyid"]));
                            }
                        }
                    }
                }

                // dr and ExchFile are reset before the writing phase. From here on ExchFile always
                // names the file most recently opened.
                dr = null;
                ExchFile = string.Empty;
                // lnTransId is the total XML row count, including "**" rows. It is passed to every
                // setUserImportFilesstat call in this block together with ln_cnt, which counts
                // lines written so far across all "MF" files and is not reset per file.
                int lnTransId = loDataconfig.Rows.Count;
                int ln_cnt = 0;
                int In_cpcnt = 0;
                int ln_varcnt;
                string lv_receivemess;
                string lcRecnum;
                DataTable loControlno;
                // Files are produced only when at least one non-"**" row was collected. Otherwise
                // lsw stays null and this whole block is skipped.
                if (ln_cntrec != 0)
                {
                    lcQuery = string.Empty;
                    loControlno = new DataTable();
                    // The control number comes from a database function. It is padded to five
                    // digits without truncating: 42 becomes "00042", and 123456 stays "123456".
                    lcQuery = "Select generate_shortage_delivery_reccontrolno() Cpid from dual";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(loControlno);
                    In_cpcnt = Convert.ToInt32(loControlno.Rows[0]["Cpid"]);
                    lv_receivemess = In_cpcnt.ToString().Trim().PadLeft(5, '0');
                    string lv_remark = string.Empty;
                    string lv_acbody = string.Empty;
                    short In_cpid = 0;
                    // The first non-"**" row seeds the group keys speciyn, pcode and sctlid, so
                    // that this row does not trigger a file split in the writing loop. ln_cntrec
                    // is reused here to hold that row's fintable value, which becomes the header's
                    // record count.
                    for (ln_varcnt = 0; ln_varcnt <= loDataconfig.Rows.Count - 1; ln_varcnt++)
                    {
                        if (Convert.ToString(loDataconfig.Rows[ln_varcnt]["tradeno"]).Substring(0, 2) != "**")
                        {
                            ln_cntrec = Convert.ToInt32(loDataconfig.Rows[ln_varcnt]["fintable"]);
                            In_cpid = Convert.ToInt16(loDataconfig.Rows[ln_varcnt]["pcode"]);
                            lv_remark = Convert.ToString(loDataconfig.Rows[ln_varcnt]["speciyn"]);
                            lv_acbody = Convert.ToString(loDataconfig.Rows[ln_varcnt]["sctlid"]);
                            break;
                        }
                    }

                    // The name joins lcPath, "\MF", the trimmed scripcode, the pcode marker and
                    // the transaction date as yyyyMMdd, then the control number. The marker is
                    // "_D2C_" when pcode is 0 and "_C2C_" otherwise. For example, pcode 3 with
                    // control "00007" gives a name containing "_C2C_" and ending in "_00007".
                    ExchFile = lcPath + @"\MF" + lcScripcode.Trim() + "_" + (lv_remark == "" ? "" : "") + (In_cpid == 0 ? "_D2C_" : "_C2C_") + tdTransactiondate.ToString("yyyyMMdd") + "_" + lv_receivemess;
                    try
                    {
                        // A delete failure only sets a warning. The StreamWriter below then
                        // overwrites the file, and if the file is locked its constructor throws
                        // into the outer catch.
                        if (File.Exists(ExchFile))
                        {
                            File.Delete(ExchFile);
                        }
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                    }

                    // The StreamWriter(string) constructor creates or truncates the file and
                    // writes UTF-8 without a byte order mark.
                    lsw = new StreamWriter(ExchFile);
                    dr = loDatatablereturn.NewRow();
                    dr["attach_path"] = ExchFile;
                    loDatatablereturn.Rows.Add(dr);
                    // The record count is padded to six digits, for example fintable 15 gives
                    // "000015".
                    lcRecnum = ln_cntrec.ToString().Trim().PadLeft(6, '0');
                    if (tnDirectexport == 0)
                    {
                        // The header takes characters 3 to 8 of lcScripcode, so the scripcode must
                        // have at least eight characters or Substring throws. For example,
                        // "AB123456ZZ" contributes "123456". Then come nine spaces, the six-digit
                        // count, the control number and the transaction date as yyyyMMdd.
                        lsw.WriteLine(lcScripcode.Substring(2, 6) + "         " + lcRecnum + lv_receivemess + tdTransactiondate.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        lsw.Write(lcScripcode.Substring(2, 6) + "         " + lcRecnum + lv_receivemess + tdTransactiondate.ToString("yyyyMMdd") + '\n');
                    }

                    // This second pass writes one detail line per non-"**" row, in sorted order.
                    // It starts a new file whenever the group keys change.
                    for (ln_varcnt = 0; ln_varcnt <= loDataconfig.Rows.Count - 1; ln_varcnt++)
                    {
                        DataRow loRow = loDataconfig.Rows[ln_varcnt];
                        if (Convert.ToString(loRow["tradeno"]).Substring(0, 2) != "**")
                        {
                            // && binds tighter than ||. A split happens when speciyn differs from
                            // a non-empty lv_remark, or pcode differs, or sctlid differs. An empty
                            // lv_remark therefore never causes a split by itself.
                            if (!string.IsNullOrEmpty(lv_remark) && lv_remark != Convert.ToString(loRow["speciyn"]) || (In_cpid != Convert.ToInt16(loRow["pcode"]) || lv_acbody != Convert.ToString(loRow["sctlid"])))
                            {
                                if (lsw != null)
                                {
                                    // The finished file's size and write time are recorded before
                                    // the next file is opened. ln_cnt at this point is the running
                                    // total of lines across every "MF" file written so far.
                                    lsw.Close();
                                    loLdcommon.setUserImportFilesstat(tdTransactiondate, "Excannouncement", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                                }

                                lv_remark = Convert.ToString(loRow["speciyn"]);
                                lcQuery = string.Empty;
                                loControlno = new DataTable();
                                lcQuery = "Select generate_shortage_delivery_reccontrolno() Cpid from dual";
                                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(loControlno);
                                // Each new file gets a fresh control number from the database,
                                // which goes into both its name and its header.
                                In_cpcnt = Convert.ToInt32(loControlno.Rows[0]["Cpid"]);
                                lv_receivemess = In_cpcnt.ToString().Trim().PadLeft(5, '0');
                                // The pcode marker now comes from the current row, the first row
                                // of the new group, rather than from the seeded keys.
                                ExchFile = lcPath + @"\MF" + lcScripcode.Trim() + "_" + (Convert.ToString(loRow["speciyn"]) == "" ? "" : "") + (Convert.ToInt16(loRow["pcode"]) == 0 ? "_D2C_" : "_C2C_") + tdTransactiondate.ToString("yyyyMMdd") + "_" + lv_receivemess;
                                try
                                {
                                    if (File.Exists(ExchFile))
                                    {
                                        File.Delete(ExchFile);
                                    }
                                }
                                catch (Exception)
                                {
                                    loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                                }

                                lsw = new StreamWriter(ExchFile);
                                // The header count for the new file is taken from the fintable of
                                // the row that starts the group.
                                ln_cntrec = Convert.ToInt32(loRow["fintable"]);
                                lv_acbody = Convert.ToString(loRow["sctlid"]);
                                dr = loDatatablereturn.NewRow();
                                dr["attach_path"] = ExchFile;
                                loDatatablereturn.Rows.Add(dr);
                                lcRecnum = ln_cntrec.ToString().Trim().PadLeft(6, '0');
                                if (tnDirectexport == 0)
                                {
                                    lsw.WriteLine(lcScripcode.Substring(2, 6) + "         " + lcRecnum + lv_receivemess + tdTransactiondate.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    lsw.Write(lcScripcode.Substring(2, 6) + "         " + lcRecnum + lv_receivemess + tdTransactiondate.ToString("yyyyMMdd") + '\n');
                                }
                            }

                            // The group keys are updated on every row, so the next comparison is
                            // always against the previous written row.
                            lv_remark = Convert.ToString(loRow["speciyn"]);
                            In_cpid = Convert.ToInt16(loRow["pcode"]);
                            // Each row is stamped with the control number of the file it went
                            // into. Convert.ToInt32 turns "00042" back into 42, and the stamp is
                            // later collected into lnSerialno.
                            loRow["serialno"] = Convert.ToInt32(lv_receivemess);
                            // The quantity is written with two decimals and the current culture's
                            // decimal separator, since no culture is given: 12.5 becomes "12.50".
                            string exg_bank = string.Format("{0:0.00}", Convert.ToDouble(loRow["qty"])).Trim();
                            // The detail fields are joined with no separators. Most fields are
                            // trimmed, but narration and pledgeno are not. The current time of day
                            // follows, and the line always ends with '\n' whatever tnDirectexport
                            // says.
                            lsw.Write(Convert.ToString(loRow[""]).Trim()
                                + (tnAngleselection == 1 || tnAngleselection == 2 ? Convert.ToString(loRow["orderno"]).Trim() : Convert.ToString(loRow[""]).Trim())
                                + Convert.ToString(loRow["scripcode"]).Trim()
                                + Convert.ToString(loRow["scripname"]).Trim()
                                + Convert.ToString(loRow["tradeno"]).Trim()
                                + Convert.ToString(loRow["sctlid"]).Trim()
                                + Convert.ToString(loRow["narration"])
                                + Convert.ToString(loRow["pledgeno"])
                                + exg_bank
                                + DateTime.Now.ToString("HH:mm:ss")
                                + '\n');
                            ln_cnt = ln_cnt + 1;
                        }
                    }

                    // The last "MF" file is closed and recorded here, because the loop only closes
                    // files when a group change is seen.
                    if (lsw != null)
                    {
                        lsw.Close();
                        loLdcommon.setUserImportFilesstat(tdTransactiondate, "Excannouncement", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                    }
                }

                // Order
                lcScripcode = string.Empty;
                // This pass handles the "**" rows and appends them to the same lists as the first
                // pass. The main batch arrays therefore list the non-"**" rows first and then the
                // "**" rows.
                ln_cntrec = 0;
                for (ln_permtkncnt = 0; ln_permtkncnt <= loDataconfig.Rows.Count - 1; ln_permtkncnt++)
                {
                    DataRow loRow = loDataconfig.Rows[ln_permtkncnt];
                    if (Convert.ToString(loRow["tradeno"]).Substring(0, 2) == "**")
                    {
                        ln_cntrec = ln_cntrec + 1;
                        // lcScripcode now ends up as the tradeno of the last "**" row, and that
                        // value goes into every "PRHA" header.
                        lcScripcode = Convert.ToString(loRow["tradeno"]);
                        lcDealercode.Add(Convert.ToString(loRow["dealercode"]));
                        lcDealername.Add(Convert.ToString(loRow["dealername"]));
                        lcNarration.Add(Convert.ToString(loRow["narration"]));
                        // Unlike the first pass, the transaction date is cut to midnight by
                        // formatting it and parsing it back.
                        ldTransactiondate.Add(Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                        ldExecutiondate.Add(Convert.ToString(loRow["speciyn"]) == "N" ? Convert.ToDateTime(tdExecutiondate.ToString("yyyy-MM-dd")) : Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                        lnQty.Add(Convert.ToDouble(loRow["qty"]));
                        lnPledgeno.Add(Convert.ToInt64(loRow["pledgeno"]));
                        lcTradeno.Add(Convert.ToString(loRow["tradeno"]));
                        lcAcbody.Add(Convert.ToString(loRow["sctlid"]));
                        lcMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                        lcDematcltid.Add(Convert.ToString(loRow[""]));
                        lnUniqueserialno.Add(Convert.ToInt64(loRow[""]));
                        lnVatper.Add(Convert.ToInt16(loRow[""]));
                        if (tnAngleselection == 1 || tnAngleselection == 2)
                        {
                            if (tnAddbacktopoa == 1)
                            {
                                lcAddBackDealercode.Add(Convert.ToString(loRow["dealercode"]));
                                lcAddBackDealername.Add(Convert.ToString(loRow["dealername"]));
                                lcAddBackNarration.Add(Convert.ToString(loRow["narration"]));
                                lcAddBackDematcltid.Add(Convert.ToString(loRow[""]));
                                lcAddBackMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                                ldAddBackTransactiondate.Add(tdTransactiondate);
                                lnAddBackQty.Add(Convert.ToDouble(loRow["qty"]));
                                lnAddBackClrqty.Add(Convert.ToDouble(loRow["qty"]));
                            }
                        }

                        if (tnAngleselection == 3 || tnAngleselection == 4)
                        {
                            lnSctlid.Add(Convert.ToInt64(loRow[""]));
                            lnPartyid.Add(Convert.ToInt64(loRow["partyid"]));
                            lnAuctionno.Add(Convert.ToInt64(loRow["aucno"]));
                            lnOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                        }
                        else
                        {
                            lnOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                        }

                        if (Convert.ToString(loRow[""]) == "N")
                        {
                            if (Convert.ToDouble(loRow[""]) != 0D)
                            {
                                lnOrdUniqueno.Add(Convert.ToInt64(loRow[""]));
                                ldOrdTransactiondate.Add(Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                                ldOrdExecutiondate.Add(Convert.ToString(loRow["speciyn"]) == "N" ? Convert.ToDateTime(tdExecutiondate.ToString("yyyy-MM-dd")) : Convert.ToDateTime(tdTransactiondate.ToString("yyyy-MM-dd")));
                                lcOrdDealercode.Add(Convert.ToString(loRow["dealercode"]));
                                lcOrdDealername.Add(Convert.ToString(loRow["dealername"]));
                                lcOrdNarration.Add(Convert.ToString(loRow["narration"]));
                                lcOrdTradeno.Add(Convert.ToString(loRow["tradeno"]));
                                lcOrdAcbody.Add(Convert.ToString(loRow["sctlid"]));
                                lcOrdMember.Add(Convert.ToString(loRow["mtfsettmemb"]));
                                lcOrdDematcltid.Add(Convert.ToString(loRow[""]));
                                lnOrdqty.Add(Convert.ToDouble(loRow[""]));
                                lnOrdPledgeno.Add(Convert.ToInt64(loRow["pledgeno"]));
                                lnOrdOrderno.Add(Convert.ToInt64(loRow["orderno"]));
                                lnOrdSctlid.Add(Convert.ToInt64(loRow[""]));
                                lnOrdPartyid.Add(Convert.ToInt64(loRow["partyid"]));
                            }
                        }
                    }
                }

                dr = null;
                // ln_his_serial_num keeps the value 1 only if no "**" rows exist. Otherwise it is
                // replaced by the slip book number below.
                int ln_his_serial_num = 1;
                if (ln_cntrec != 0)
                {
                    // The slip book is read from the exchange's own schema. Only Rows[0] is used,
                    // for both the serial base and the control counter.
                    DataTable loSlipbook = loAldeRia.getslipbook(1, 1, "", "Select * from " + tcExchangecode + ".SLIPBOOK", "", loLdcommon);
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                    // Without a slip book row no serial number can be issued, so the export stops
                    // here. No "PRHA" file has been written at this point.
                    if (loSlipbook.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "No stamping details found, cannot import the file";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }

                    // The serial number is Slipfirmno plus the current Slipcontrol, for example
                    // 100000 + 25 = 100025. The counter is then raised to 26 in memory and saved
                    // right away.
                    ln_his_serial_num = Convert.ToInt32(loSlipbook.Rows[0]["Slipfirmno"]) + Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]);
                    loSlipbook.Rows[0]["Slipcontrol"] = Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]) + 1;
                    OracleCommand lcCmd = loLdcommon.gcConn.CreateCommand();
                    lcCmd.CommandType = CommandType.Text;
                    OracleTransaction txn = null;
                    // The counter update is committed in its own transaction before any file is
                    // written. A later failure still leaves that serial number used up.
                    txn = loLdcommon.gcConn.BeginTransaction();
                    lcCmd.Transaction = txn;
                    lcCmd.CommandText = "update slipbook ";
                    lcCmd.CommandText += " set slipcontrol = :1 ";
                    lcCmd.CommandText += "where firmno = :2 and operation = :3 and slipbookid = :4 and exccode = :5 and booktype = :6";
                    // BindByName is not set on this command, so the six values bind by position in
                    // the order added, matching :1 to :6. Their names play no part in the binding.
                    lcCmd.Parameters.Add("1", Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]));
                    lcCmd.Parameters.Add(":2", loLdcommon.gcFirmnumber);
                    lcCmd.Parameters.Add(":3", loSlipbook.Rows[0]["Operation"]);
                    lcCmd.Parameters.Add(":4", loSlipbook.Rows[0]["Slipbookid"]);
                    lcCmd.Parameters.Add(":5", loSlipbook.Rows[0]["exccode"]);
                    lcCmd.Parameters.Add(":6", loSlipbook.Rows[0]["Booktype"]);
                    lcCmd.ExecuteNonQuery();
                    txn.Commit();

                    string lcPartydlcode = string.Empty;
                    string lcPartyacbody = string.Empty;
                    short ln_partycode = 0;
                    // The first "**" row seeds pcode and sctlid for the split test and supplies
                    // the first header's record count from its fintable. lcPartydlcode stays empty
                    // at this point.
                    for (ln_permtkncnt = 0; ln_permtkncnt <= loDataconfig.Rows.Count - 1; ln_permtkncnt++)
                    {
                        if (Convert.ToString(loDataconfig.Rows[ln_permtkncnt]["tradeno"]).Substring(0, 2) == "**")
                        {
                            ln_cntrec = Convert.ToInt32(loDataconfig.Rows[ln_permtkncnt]["fintable"]);
                            ln_partycode = Convert.ToInt16(loDataconfig.Rows[ln_permtkncnt]["pcode"]);
                            lcPartyacbody = Convert.ToString(loDataconfig.Rows[ln_permtkncnt]["sctlid"]);
                            break;
                        }
                    }

                    // The name ends with Path.GetRandomFileName plus ".DAT", so each file gets a
                    // new random part. The random part contains a dot of its own, so the name has
                    // two dots. speciyn here is read from Rows[0] of the whole sorted table, not
                    // from the first "**" row.
                    ExchFile = lcPath + "" + tcExchangecode.Trim() + @"\PRHA000001" + (tnAngleselection == 1 || tnAngleselection == 2 ? "" : "") + (Convert.ToString(loDataconfig.Rows[0]["speciyn"]) == "" ? "" : "") + (ln_partycode == 0 ? "_D2C_" : "_C2C_") + Path.GetRandomFileName() + ".DAT";
                    try
                    {
                        if (File.Exists(ExchFile))
                        {
                            File.Delete(ExchFile);
                        }
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                    }

                    lsw = new StreamWriter(ExchFile);
                    dr = loDatatablereturn.NewRow();
                    dr["attach_path"] = ExchFile;
                    loDatatablereturn.Rows.Add(dr);
                    // The header starts with the eight-digit serial and the scripcode in upper
                    // case, followed by the six-digit record count. The user id is forced to
                    // exactly eight characters: "ab" becomes "ab" plus six spaces, and
                    // "abcdefghij" becomes "abcdefgh". A user id of eight or more characters
                    // passes PadRight unchanged and is then cut by Substring.
                    lsw.WriteLine(ln_his_serial_num.ToString().Trim().PadLeft(8, '0')
                        + lcScripcode.Trim().ToUpper()
                        + (Convert.ToInt16(dt_exchange.Rows[0][""]) == 1 ? "" : tnAngleselection == 1 || tnAngleselection == 2 ? "" : Convert.ToInt16(dt_exchange.Rows[0][""]) == 1 ? "" : "")
                        + ln_cntrec.ToString().Trim().PadLeft(6, '0')
                        + DateTime.Now.ToString("")
                        + loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8)
                        + Convert.ToString(dt_exchange.Rows[0][""]).Trim().PadRight(8, ' ')
                        + "".PadLeft(2, ' '));
                    // The line counter restarts for the "PRHA" files, and lnTransId is set again
                    // to the full XML row count.
                    lnTransId = loDataconfig.Rows.Count;
                    ln_cnt = 0;
                    // ln_totval adds up the quantities of the current file for its trailer line,
                    // and ln_dealrowno numbers the detail lines of each file starting at 1.
                    double ln_totval = 0;
                    int ln_dealrowno = 1;
                    double lnAmount;
                    string lcTotalamount = string.Empty;
                    for (ln_permtkncnt = 0; ln_permtkncnt <= loDataconfig.Rows.Count - 1; ln_permtkncnt++)
                    {
                        DataRow loRow = loDataconfig.Rows[ln_permtkncnt];
                        if (Convert.ToString(loRow["tradeno"]).Substring(0, 2) == "**")
                        {
                            // This is the same grouping rule as the "MF" pass. lcPartydlcode is
                            // still empty on the first row, so only a pcode or sctlid change can
                            // split there.
                            if (!string.IsNullOrEmpty(lcPartydlcode) && lcPartydlcode != Convert.ToString(loRow["speciyn"]) || (ln_partycode != Convert.ToInt16(loRow["pcode"]) || lcPartyacbody != Convert.ToString(loRow["sctlid"])))
                            {
                                // The trailer amount is the file's total quantity times 1000,
                                // rounded to a whole number with invariant culture and padded to
                                // 18 digits. For example, a total of 12.345 becomes
                                // "000000000000012345".
                                lnAmount = ln_totval * 1000d;
                                lcTotalamount = lnAmount.ToString("0", CultureInfo.InvariantCulture).Trim();
                                lcTotalamount = lcTotalamount.PadLeft(18, '0');
                                // The trailer repeats the serial number, surrounds the amount with
                                // fixed runs of zeros and spaces, and writes the total twice.
                                lsw.WriteLine(ln_his_serial_num.ToString().Trim().PadLeft(8, '0') + "" + "".PadLeft(36, '0') + "".PadLeft(15, ' ') + "".PadLeft(126, '0') + lcTotalamount + "".PadLeft(144, '0') + "".PadRight(90, '0') + "".PadLeft(30, ' ') + lcTotalamount);
                                if (lsw != null)
                                {
                                    lsw.Close();
                                    loLdcommon.setUserImportFilesstat(tdTransactiondate, "Excannouncement", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                                }

                                ln_dealrowno = 1;
                                ln_totval = 0;
                                // Each new "PRHA" file takes the next serial and saves the raised
                                // counter at once in its own transaction. The command object is
                                // reused, so its parameters are cleared before the six values are
                                // added again.
                                ln_his_serial_num = Convert.ToInt32(loSlipbook.Rows[0]["Slipfirmno"]) + Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]);
                                loSlipbook.Rows[0]["Slipcontrol"] = Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]) + 1;
                                txn = loLdcommon.gcConn.BeginTransaction();
                                lcCmd.Transaction = txn;
                                lcCmd.CommandText = "update slipbook ";
                                lcCmd.CommandText += " set slipcontrol = :1 ";
                                lcCmd.CommandText += "where firmno = :2 and operation = :3 and slipbookid = :4 and exccode = :5 and booktype = :6";
                                lcCmd.Parameters.Clear();
                                lcCmd.Parameters.Add("1", Convert.ToInt32(loSlipbook.Rows[0]["Slipcontrol"]));
                                lcCmd.Parameters.Add(":2", loLdcommon.gcFirmnumber);
                                lcCmd.Parameters.Add(":3", loSlipbook.Rows[0]["Operation"]);
                                lcCmd.Parameters.Add(":4", loSlipbook.Rows[0]["Slipbookid"]);
                                lcCmd.Parameters.Add(":5", loSlipbook.Rows[0]["exccode"]);
                                lcCmd.Parameters.Add(":6", loSlipbook.Rows[0]["Booktype"]);
                                lcCmd.ExecuteNonQuery();
                                txn.Commit();
                                // The D2C/C2C marker and the random name part come from the row
                                // that starts the new group.
                                ExchFile = lcPath + "" + tcExchangecode.Trim() + @"\PRHA000001" + (tnAngleselection == 1 || tnAngleselection == 2 ? "" : "") + (Convert.ToString(loRow["speciyn"]) == "" ? "" : "") + (Convert.ToInt16(loRow["pcode"]) == 0 ? "_D2C_" : "_C2C_") + Path.GetRandomFileName() + ".DAT";
                                try
                                {
                                    if (File.Exists(ExchFile))
                                    {
                                        File.Delete(ExchFile);
                                    }
                                }
                                catch (Exception)
                                {
                                    loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                                }

                                lsw = new StreamWriter(ExchFile);
                                dr = loDatatablereturn.NewRow();
                                dr["attach_path"] = ExchFile;
                                loDatatablereturn.Rows.Add(dr);
                                lcPartydlcode = string.Empty;
                                lcPartyacbody = Convert.ToString(loRow["sctlid"]);
                                // The new header's record count comes from the fintable of the row
                                // that starts the group.
                                ln_cntrec = Convert.ToInt32(loRow["fintable"]);
                                lsw.WriteLine(ln_his_serial_num.ToString().Trim().PadLeft(8, '0')
                                    + lcScripcode.Trim().ToUpper()
                                    + (Convert.ToInt16(dt_exchange.Rows[0][""]) == 1 ? "" : "")
                                    + ln_cntrec.ToString().Trim().PadLeft(6, '0')
                                    + DateTime.Now.ToString("")
                                    + loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8)
                                    + Convert.ToString(dt_exchange.Rows[0][""]).Trim().PadRight(8, ' ')
                                    + "".PadLeft(2, ' '));
                            }

                            lcPartydlcode = Convert.ToString(loRow["speciyn"]);
                            ln_partycode = Convert.ToInt16(loRow["pcode"]);
                            // Each "**" row is stamped with the serial number of the file that
                            // holds it. This value ends up in lnSerialno.
                            loRow["serialno"] = ln_his_serial_num;
                            // Pledge numbers are zero-padded to 14 characters (123 becomes
                            // "00000000000123") and then right-padded to 35 in the line. Order
                            // numbers are zero-padded to 14 as well.
                            string lcPledgeno = loRow["pledgeno"].ToString().Trim().PadLeft(14, '0');
                            string lcOrdernumber;
                            if (tnAngleselection == 3 || tnAngleselection == 4)
                            {
                                lcOrdernumber = Convert.ToString(loRow[""]).PadLeft(14, '0');
                            }
                            else
                            {
                                lcOrdernumber = Convert.ToString(loRow["orderno"]).PadLeft(14, '0');
                            }

                            // The per-line amount uses the same times-1000 whole-number form as
                            // the trailer. For example, qty 2.5 gives "2500", padded to 18 digits.
                            lnAmount = Convert.ToDouble(loRow["qty"]) * 1000d;
                            lcTotalamount = lnAmount.ToString("0", CultureInfo.InvariantCulture).Trim();
                            lcTotalamount = lcTotalamount.PadLeft(18, '0');
                            // This is a long fixed-width record. Empty strings padded to a width
                            // become runs of blanks, and each named field sits at a position fixed
                            // by the widths written before it.
                            lsw.WriteLine(ln_his_serial_num.ToString().Trim().PadLeft(8, '0')
                                + ""
                                + ln_dealrowno.ToString().Trim().PadLeft(6, '0')
                                + ""
                                + lcOrdernumber
                                + Convert.ToString(loRow["sctlid"]).Trim()
                                + Convert.ToString(loRow["narration"])
                                + lcTotalamount
                                + ""
                                + "".PadRight(25, ' ')
                                + tdTransactiondate.ToString("")
                                + "".PadRight(6, ' ')
                                + Convert.ToString(loRow["scripcode"]).Trim()
                                + Convert.ToString(loRow["scripname"]).Trim()
                                + "".PadRight(27, ' ')
                                + lcPledgeno.PadRight(35, ' ')
                                + "".PadLeft(50, ' ')
                                + "".PadLeft(50, ' ')
                                + "".PadLeft(35, ' ')
                                + ""
                                + "".PadRight(14, ' ')
                                + Convert.ToString(loRow["scripcode"]).Trim()
                                + ""
                                + "".PadRight(398, ' '));
                            ln_cnt = ln_cnt + 1;
                            ln_dealrowno = ln_dealrowno + 1;
                            // The running total is updated after the line is written, so the
                            // trailer sums exactly the rows written into this file.
                            ln_totval = ln_totval + Convert.ToDouble(loRow["qty"]);
                        }
                    }

                    // The last "PRHA" file gets its trailer and is closed here, because the loop
                    // writes a trailer only when a group change is seen.
                    lnAmount = ln_totval * 1000d;
                    lcTotalamount = lnAmount.ToString("0", CultureInfo.InvariantCulture).Trim();
                    lcTotalamount = lcTotalamount.PadLeft(18, '0');
                    lsw.WriteLine(ln_his_serial_num.ToString().Trim().PadLeft(8, '0') + "" + "".PadLeft(36, '0') + "".PadLeft(15, ' ') + "".PadLeft(126, '0') + lcTotalamount + "".PadLeft(144, '0') + "".PadRight(90, '0') + "".PadLeft(30, ' ') + lcTotalamount);
                    if (lsw != null)
                    {
                        lsw.Close();
                        loLdcommon.setUserImportFilesstat(tdTransactiondate, "Excannouncement", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                    }
                }

                // serialno is read for every XML row in sorted table order, including any row the
                // writing passes did not stamp. A DBNull value makes Convert.ToInt32 throw into
                // the outer catch.
                for (ln_permtkncnt = 0; ln_permtkncnt <= loDataconfig.Rows.Count - 1; ln_permtkncnt++)
                {
                    lnSerialno.Add(Convert.ToInt32(loDataconfig.Rows[ln_permtkncnt]["serialno"]));
                }

                // This constant is turned into text by taking the first ten characters of its
                // culture-dependent ToString(). In a month/day/year culture those ten characters
                // are the whole date part.
                DateTime ldMaxdate = new DateTime(2999, 12, 31);
                // For selections 1 and 2, up to three array-bound commands run inside one
                // transaction. The commit below runs only when the main or Ord lists have rows,
                // and the add-back lists are never filled without main rows.
                if (tnAngleselection == 1 || tnAngleselection == 2)
                {
                    OracleCommand loCmd = loLdcommon.gcConn.CreateCommand();
                    loCmd.CommandType = CommandType.Text;
                    OracleTransaction loTxn = null;
                    loTxn = loLdcommon.gcConn.BeginTransaction();
                    if (lcDealercode.Count > 0)
                    {
                        lcQuery = "" + loLdcommon.gcFirmnumber + "'";
                        loCmd.CommandText = lcQuery;
                        loCmd.CommandType = CommandType.Text;
                        loCmd.BindByName = true;
                        // ArrayBindCount makes Oracle run the statement once per array element.
                        // Every parameter added afterwards must carry an array of exactly that
                        // length, here the length of lnUniqueserialno.
                        loCmd.ArrayBindCount = Convert.ToInt32(lnUniqueserialno.Count);
                        prmQty.Value = lnQty.ToArray();
                        prmUniqueno.Value = lnUniqueserialno.ToArray();
                        // Parameters is cleared before the Add calls, so no bindings from an
                        // earlier use of loCmd carry over to this execution.
                        loCmd.Parameters.Clear();
                        loCmd.Parameters.Add(prmQty);
                        loCmd.Parameters.Add(prmUniqueno);
                        loCmd.ExecuteNonQuery();

                        // lcQuerystmt holds the SQL text that the catch block logs if this batch
                        // fails. The firm, max date, user, machine IP, exchange, book type and
                        // vallan values are placed in the text itself, while per-row values are
                        // bound as arrays.
                        lcQuerystmt = "" + loLdcommon.gcFirmnumber + "";
                        lcQuerystmt = lcQuerystmt + "" + ldMaxdate.ToString().Substring(0, 10) + "";
                        lcQuerystmt = lcQuerystmt + "" + loLdcommon.gcUserid + "" + tcMachineIP + "";
                        lcQuerystmt = lcQuerystmt + "" + tcExchangecode + "" + tcBooktypecode + "" + tnVallan + "" + loLdcommon.gcUserid + "";
                        loCmd.CommandType = CommandType.Text;
                        loCmd.CommandText = lcQuerystmt;
                        loCmd.BindByName = true;
                        // The count now comes from lcDealercode, which grows together with every
                        // other main list in both collection loops.
                        loCmd.ArrayBindCount = lcDealercode.Count;
                        loCmd.Parameters.Clear();
                        prmUniqueno.Value = lnUniqueserialno.ToArray();
                        prmTransactiondate.Value = ldTransactiondate.ToArray();
                        prmDealercode.Value = lcDealercode.ToArray();
                        prmDealername.Value = lcDealername.ToArray();
                        prmNarration.Value = lcNarration.ToArray();
                        prmMember.Value = lcMember.ToArray();
                        prmDematcltid.Value = lcDematcltid.ToArray();
                        prmTradeno.Value = lcTradeno.ToArray();
                        prmAcbody.Value = lcAcbody.ToArray();
                        prmExecutiondate.Value = ldExecutiondate.ToArray();
                        prmQty.Value = lnQty.ToArray();
                        prmPledgeno.Value = lnPledgeno.ToArray();
                        prmOrderno.Value = lnOrderno.ToArray();
                        prmVatper.Value = lnVatper.ToArray();
                        prmSerialno.Value = lnSerialno.ToArray();
                        // With BindByName set, the order of these Add calls need not match the
                        // order of placeholders in the SQL. Each added name must appear in the
                        // statement.
                        loCmd.Parameters.Add(prmUniqueno);
                        loCmd.Parameters.Add(prmTransactiondate);
                        loCmd.Parameters.Add(prmDealercode);
                        loCmd.Parameters.Add(prmDealername);
                        loCmd.Parameters.Add(prmNarration);
                        loCmd.Parameters.Add(prmDematcltid);
                        loCmd.Parameters.Add(prmMember);
                        loCmd.Parameters.Add(prmAcbody);
                        loCmd.Parameters.Add(prmTradeno);
                        loCmd.Parameters.Add(prmExecutiondate);
                        loCmd.Parameters.Add(prmQty);
                        loCmd.Parameters.Add(prmPledgeno);
                        loCmd.Parameters.Add(prmVatper);
                        loCmd.Parameters.Add(prmOrderno);
                        loCmd.Parameters.Add(prmSerialno);
                        loCmd.ExecuteNonQuery();
                    }

                    // The add-back parameters are made here, and the shared prmDealercode,
                    // prmDealername and prmNarration objects are reused with add-back arrays. This
                    // is safe only because the previous command has already run.
                    OracleParameter prmAddBackTransactiondate = new OracleParameter("ldt_execdate", OracleDbType.Date);
                    OracleParameter prmAddBackDematcltid = new OracleParameter("lcexchgtype", OracleDbType.Char);
                    OracleParameter prmAddBackMember = new OracleParameter("lcordtype", OracleDbType.Char);
                    OracleParameter prmAddBackClrqty = new OracleParameter("lnclrqty", OracleDbType.Double);
                    // Add-back rows exist only when tnAddbacktopoa is 1. Both quantity arrays are
                    // filled from the same qty column.
                    if (lcAddBackDealercode.Count > 0)
                    {
                        lcQuerystmt = "" + loLdcommon.gcFirmnumber + "'";
                        loCmd.CommandType = CommandType.Text;
                        loCmd.CommandText = lcQuerystmt;
                        loCmd.BindByName = true;
                        loCmd.ArrayBindCount = lcAddBackDealercode.Count;
                        loCmd.Parameters.Clear();
                        prmDealername.Value = lcAddBackDealername.ToArray();
                        prmAddBackTransactiondate.Value = ldAddBackTransactiondate.ToArray();
                        prmDealercode.Value = lcAddBackDealercode.ToArray();
                        prmAddBackDematcltid.Value = lcAddBackDematcltid.ToArray();
                        prmAddBackMember.Value = lcAddBackMember.ToArray();
                        prmNarration.Value = lcAddBackNarration.ToArray();
                        prmAddBackQty.Value = lnAddBackQty.ToArray();
                        prmAddBackClrqty.Value = lnAddBackClrqty.ToArray();
                        loCmd.Parameters.Add(prmAddBackQty);
                        loCmd.Parameters.Add(prmAddBackClrqty);
                        loCmd.Parameters.Add(prmAddBackTransactiondate);
                        loCmd.Parameters.Add(prmDealercode);
                        loCmd.Parameters.Add(prmDealername);
                        loCmd.Parameters.Add(prmNarration);
                        loCmd.Parameters.Add(prmAddBackDematcltid);
                        loCmd.Parameters.Add(prmAddBackMember);
                        loCmd.ExecuteNonQuery();
                    }

                    // The Ord batch binds its own parameter objects, whose names repeat those of
                    // the main set. Its ArrayBindCount is the number of rows that passed the extra
                    // check.
                    if (lcOrdDealercode.Count > 0)
                    {
                        lcQuerystmt = "" + loLdcommon.gcFirmnumber + "";
                        lcQuerystmt = lcQuerystmt + "" + ldMaxdate.ToString().Substring(0, 10) + "";
                        lcQuerystmt = lcQuerystmt + "" + loLdcommon.gcUserid + "" + tcMachineIP + "";
                        loCmd.CommandType = CommandType.Text;
                        loCmd.CommandText = lcQuerystmt;
                        loCmd.BindByName = true;
                        loCmd.ArrayBindCount = lcOrdDealercode.Count;
                        loCmd.Parameters.Clear();
                        prmOrdUniqueno.Value = lnOrdUniqueno.ToArray();
                        prmOrdTransactiondate.Value = ldOrdTransactiondate.ToArray();
                        prmOrdDealercode.Value = lcOrdDealercode.ToArray();
                        prmOrdDealername.Value = lcOrdDealername.ToArray();
                        prmOrdNarration.Value = lcOrdNarration.ToArray();
                        prmOrdMember.Value = lcOrdMember.ToArray();
                        prmOrdDematcltid.Value = lcOrdDematcltid.ToArray();
                        prmOrdTradeno.Value = lcOrdTradeno.ToArray();
                        prmOrdAcbody.Value = lcOrdAcbody.ToArray();
                        prmOrdExecutiondate.Value = ldOrdExecutiondate.ToArray();
                        prmOrdQty.Value = lnOrdqty.ToArray();
                        prmOrdPledgeno.Value = lnOrdPledgeno.ToArray();
                        prmOrdOrderno.Value = lnOrdOrderno.ToArray();
                        prmOrdSctlid.Value = lnOrdSctlid.ToArray();
                        prmOrdPartyid.Value = lnOrdPartyid.ToArray();
                        loCmd.Parameters.Add(prmOrdUniqueno);
                        loCmd.Parameters.Add(prmOrdTransactiondate);
                        loCmd.Parameters.Add(prmOrdDealercode);
                        loCmd.Parameters.Add(prmOrdDealername);
                        loCmd.Parameters.Add(prmOrdNarration);
                        loCmd.Parameters.Add(prmOrdDematcltid);
                        loCmd.Parameters.Add(prmOrdMember);
                        loCmd.Parameters.Add(prmOrdAcbody);
                        loCmd.Parameters.Add(prmOrdTradeno);
                        loCmd.Parameters.Add(prmOrdExecutiondate);
                        loCmd.Parameters.Add(prmOrdQty);
                        loCmd.Parameters.Add(prmOrdPledgeno);
                        loCmd.Parameters.Add(prmOrdOrderno);
                        loCmd.Parameters.Add(prmOrdSctlid);
                        loCmd.Parameters.Add(prmOrdPartyid);
                        loCmd.ExecuteNonQuery();
                    }

                    if ((lcDealercode.Count > 0 || lcOrdDealercode.Count > 0) && loTxn != null)
                    {
                        loTxn.Commit();
                    }
                }
                else if (lcDealercode.Count > 0)
                {
                    // Selections other than 1 and 2 run the same two commands in one transaction,
                    // with sctlid, partyid and auction number arrays added. The second command
                    // binds 18 arrays, all counted by lcDealercode.
                    OracleCommand loCmd = loLdcommon.gcConn.CreateCommand();
                    loCmd.CommandType = CommandType.Text;
                    OracleTransaction loTxn = null;
                    loTxn = loLdcommon.gcConn.BeginTransaction();
                    lcQuery = "" + loLdcommon.gcFirmnumber + "'";
                    loCmd.CommandText = lcQuery;
                    loCmd.CommandType = CommandType.Text;
                    loCmd.BindByName = true;
                    loCmd.ArrayBindCount = Convert.ToInt32(lnUniqueserialno.Count);
                    prmQty.Value = lnQty.ToArray();
                    prmUniqueno.Value = lnUniqueserialno.ToArray();
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(prmQty);
                    loCmd.Parameters.Add(prmUniqueno);
                    loCmd.ExecuteNonQuery();

                    lcQuerystmt = "" + loLdcommon.gcFirmnumber + "";
                    lcQuerystmt = lcQuerystmt + "" + ldMaxdate.ToString().Substring(0, 10) + "";
                    lcQuerystmt = lcQuerystmt + "" + loLdcommon.gcUserid + "" + tcMachineIP + "";
                    lcQuerystmt = lcQuerystmt + "" + tcExchangecode + "" + tcBooktypecode + "" + tnVallan + "" + loLdcommon.gcUserid + "";
                    loCmd.CommandType = CommandType.Text;
                    loCmd.CommandText = lcQuerystmt;
                    loCmd.BindByName = true;
                    loCmd.ArrayBindCount = lcDealercode.Count;
                    loCmd.Parameters.Clear();
                    prmUniqueno.Value = lnUniqueserialno.ToArray();
                    prmTransactiondate.Value = ldTransactiondate.ToArray();
                    prmDealercode.Value = lcDealercode.ToArray();
                    prmDealername.Value = lcDealername.ToArray();
                    prmNarration.Value = lcNarration.ToArray();
                    prmMember.Value = lcMember.ToArray();
                    prmDematcltid.Value = lcDematcltid.ToArray();
                    prmTradeno.Value = lcTradeno.ToArray();
                    prmAcbody.Value = lcAcbody.ToArray();
                    prmExecutiondate.Value = ldExecutiondate.ToArray();
                    prmQty.Value = lnQty.ToArray();
                    prmPledgeno.Value = lnPledgeno.ToArray();
                    prmVatper.Value = lnVatper.ToArray();
                    prmSctlid.Value = lnSctlid.ToArray();
                    prmPartyid.Value = lnPartyid.ToArray();
                    prmOrderno.Value = lnOrderno.ToArray();
                    prmAuctionno.Value = lnAuctionno.ToArray();
                    prmSerialno.Value = lnSerialno.ToArray();
                    loCmd.Parameters.Add(prmUniqueno);
                    loCmd.Parameters.Add(prmTransactiondate);
                    loCmd.Parameters.Add(prmDealercode);
                    loCmd.Parameters.Add(prmDealername);
                    loCmd.Parameters.Add(prmNarration);
                    loCmd.Parameters.Add(prmDematcltid);
                    loCmd.Parameters.Add(prmMember);
                    loCmd.Parameters.Add(prmAcbody);
                    loCmd.Parameters.Add(prmTradeno);
                    loCmd.Parameters.Add(prmExecutiondate);
                    loCmd.Parameters.Add(prmQty);
                    loCmd.Parameters.Add(prmPledgeno);
                    loCmd.Parameters.Add(prmVatper);
                    loCmd.Parameters.Add(prmSctlid);
                    loCmd.Parameters.Add(prmPartyid);
                    loCmd.Parameters.Add(prmOrderno);
                    loCmd.Parameters.Add(prmAuctionno);
                    loCmd.Parameters.Add(prmSerialno);
                    loCmd.ExecuteNonQuery();
                    // loTxn was assigned just above, so the commit always runs once both commands
                    // succeed.
                    if (loTxn != null)
                    {
                        loTxn.Commit();
                    }
                }

                // The report rows are read back for the firm and the transaction date after the
                // batches are committed. They are written into files grouped by report type.
                DataTable dt_report = new DataTable();
                lcQuery = string.Empty;
                lcQuery = lcQuery + "" + loLdcommon.gcFirmnumber + "'";
                lcQuery = lcQuery + "" + tdTransactiondate.ToString("yyyy-MM-dd") + "";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dt_report);
                lnTransId = dt_report.Rows.Count;
                ln_cnt = 0;
                string lcReporttype = string.Empty;
                int ln_reportcnt;
                // This pass writes only report rows whose scripcode starts with "**". A new file
                // starts each time the report type changes, so the rows must arrive grouped by
                // type, or a repeated type would reopen and overwrite its earlier file.
                for (ln_reportcnt = 0; ln_reportcnt <= dt_report.Rows.Count - 1; ln_reportcnt++)
                {
                    DataRow loRow = dt_report.Rows[ln_reportcnt];
                    // A scripcode shorter than two characters makes Substring throw into the outer
                    // catch.
                    if (Convert.ToString(loRow["scripcode"]).Substring(0, 2) == "**")
                    {
                        if (lcReporttype != Convert.ToString(loRow[""]))
                        {
                            if (!string.IsNullOrEmpty(lcReporttype))
                            {
                                // When the type changes, the previous report file is closed here
                                // without recording its stats. Only the writer still open after
                                // the loop is recorded below.
                                lsw.Close();
                            }

                            lcReporttype = Convert.ToString(loRow[""]);
                            ExchFile = lcPath + "" + lcReporttype + "" + tdTransactiondate.ToString("yyyyMMdd") + "";
                            try
                            {
                                if (File.Exists(ExchFile))
                                {
                                    File.Delete(ExchFile);
                                }
                            }
                            catch (Exception)
                            {
                                loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                            }

                            // Each report file's path is added to the return table as soon as it
                            // is opened, before any line is written to it.
                            lsw = new StreamWriter(ExchFile);
                            dr = loDatatablereturn.NewRow();
                            dr["attach_path"] = ExchFile;
                            loDatatablereturn.Rows.Add(dr);
                        }

                        lsw.WriteLine(Convert.ToString(loRow[""])
                            + ""
                            + (Convert.ToString(loRow[""]) == "" ? Convert.ToString(dt_exchange.Rows[0]["Exccode"]) : Convert.ToString(dt_exchange.Rows[0][""]).Trim())
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + ""
                            + (Convert.ToString(dt_exchange.Rows[0][""]) == "N" ? Convert.ToString(dt_exchange.Rows[0]["Exccode"]) : Convert.ToString(dt_exchange.Rows[0][""]).Trim())
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + "");
                        // ln_cnt counts report lines and is not reset between this pass and the
                        // non-"**" pass, so the second pass's stats include the first pass's
                        // lines.
                        ln_cnt = ln_cnt + 1;
                    }
                }

                // lsw is non-null if any earlier section opened a file. Calling Close on a
                // StreamWriter that is already closed does nothing, and the stats call then
                // measures whatever file ExchFile names at that point.
                if (lsw != null)
                {
                    lsw.Close();
                    loLdcommon.setUserImportFilesstat(tdTransactiondate, "", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                }

                lcReporttype = string.Empty;
                // The second report pass takes the rows without the "**" prefix. It resets
                // lcReporttype so the first row always opens a new file.
                for (ln_reportcnt = 0; ln_reportcnt <= dt_report.Rows.Count - 1; ln_reportcnt++)
                {
                    DataRow loRow = dt_report.Rows[ln_reportcnt];
                    if (Convert.ToString(loRow["scripcode"]).Substring(0, 2) != "**")
                    {
                        if (lcReporttype != Convert.ToString(loRow[""]))
                        {
                            if (!string.IsNullOrEmpty(lcReporttype))
                            {
                                lsw.Close();
                            }

                            lcReporttype = Convert.ToString(loRow[""]);
                            ExchFile = lcPath + "" + lcReporttype + "" + tdTransactiondate.ToString("yyyyMMdd") + "";
                            try
                            {
                                if (File.Exists(ExchFile))
                                {
                                    File.Delete(ExchFile);
                                }
                            }
                            catch (Exception)
                            {
                                loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                            }

                            lsw = new StreamWriter(ExchFile);
                            dr = loDatatablereturn.NewRow();
                            dr["attach_path"] = ExchFile;
                            loDatatablereturn.Rows.Add(dr);
                        }

                        lsw.WriteLine(Convert.ToString(loRow[""])
                            + ""
                            + (Convert.ToString(loRow[""]) == "" ? Convert.ToString(dt_exchange.Rows[0]["Exccode"]) : Convert.ToString(dt_exchange.Rows[0][""]).Trim())
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + ""
                            + (Convert.ToString(dt_exchange.Rows[0][""]) == "N" ? Convert.ToString(dt_exchange.Rows[0]["Exccode"]) : Convert.ToString(dt_exchange.Rows[0][""]).Trim())
                            + ""
                            + Convert.ToString(loRow[""]).Trim()
                            + "");
                        ln_cnt = ln_cnt + 1;
                    }
                }

                if (lsw != null)
                {
                    lsw.Close();
                    loLdcommon.setUserImportFilesstat(tdTransactiondate, "", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                }

                // The third report query is grouped by type with no scripcode filter, so every row
                // returned is written.
                dt_report = new DataTable();
                lcQuery = string.Empty;
                lcQuery = lcQuery + "" + loLdcommon.gcFirmnumber + "'";
                lcQuery = lcQuery + "" + tdTransactiondate.ToString("yyyy-MM-dd") + "";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dt_report);
                lnTransId = dt_report.Rows.Count;
                ln_cnt = 0;
                lcReporttype = string.Empty;
                for (ln_reportcnt = 0; ln_reportcnt <= dt_report.Rows.Count - 1; ln_reportcnt++)
                {
                    DataRow loRow = dt_report.Rows[ln_reportcnt];
                    // Unlike the first two report passes, this loop records stats for each file as
                    // it is closed on a type change.
                    if (lcReporttype != Convert.ToString(loRow[""]))
                    {
                        if (!string.IsNullOrEmpty(lcReporttype))
                        {
                            lsw.Close();
                            loLdcommon.setUserImportFilesstat(tdTransactiondate, "", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                        }

                        lcReporttype = Convert.ToString(loRow[""]);
                        // These names also include the exchange's Exccode before the yyyyMMdd
                        // date, so they differ from the names of the first two report passes.
                        ExchFile = lcPath + "" + lcReporttype + "" + Convert.ToString(dt_exchange.Rows[0]["Exccode"]) + "" + tdTransactiondate.ToString("yyyyMMdd") + "";
                        try
                        {
                            if (File.Exists(ExchFile))
                            {
                                File.Delete(ExchFile);
                            }
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Try deleting the file" + ExchFile;
                        }

                        lsw = new StreamWriter(ExchFile);
                        dr = loDatatablereturn.NewRow();
                        dr["attach_path"] = ExchFile;
                        loDatatablereturn.Rows.Add(dr);
                    }

                    // Exccode from the exchange row is written twice. Narration is trimmed before
                    // being joined into the line.
                    lsw.WriteLine(Convert.ToString(dt_exchange.Rows[0]["Exccode"])
                        + ""
                        + Convert.ToString(dt_exchange.Rows[0]["Exccode"])
                        + ""
                        + Convert.ToString(loRow[""])
                        + ""
                        + Convert.ToString(loRow["narration"]).Trim()
                        + ""
                        + Convert.ToString(loRow[""]).Trim()
                        + "");
                    ln_cnt = ln_cnt + 1;
                }

                if (lsw != null)
                {
                    lsw.Close();
                    loLdcommon.setUserImportFilesstat(tdTransactiondate, "", ExchFile, tcExchangecode, "", 0, lnTransId, ln_cnt, new FileInfo(ExchFile).Length, File.GetLastWriteTime(ExchFile));
                }

                // On success the method sets this message and returns the table. It does not close
                // the connection.
                loLdcommon.gcErrormessage = "File Imported Successfully";
                return loDatatablereturn;
            }
            catch (Exception ex)
            {
                // ln_tracelinenum stays 0 when the stack trace carries no ":line N" text, which
                // happens when no line information is available at run time.
                int ln_tracelinenum = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \b\d+\b"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \b\d+\b").Index > 0)
                    {
                        string lcTracelinenumber = ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6);
                        int.TryParse(new string(lcTracelinenumber.TakeWhile(char.IsDigit).ToArray()), out ln_tracelinenum);
                    }
                }

                // The error message joins the exception text, the current method name and the
                // traced line number. WriteToErrorLog gets it together with the last batch SQL
                // text.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Function: " + MethodBase.GetCurrentMethod().Name + "() : Line: " + ln_tracelinenum;
                loLdcommon.WriteToErrorLog(lcProcessname, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuerystmt);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The writer open at the time of the failure is closed. A file it had partly
                // written stays on disk, and its path stays in the return table, which is
                // discarded because null is returned.
                if (lsw != null)
                {
                    lsw.Close();
                }

                return null;
            }
        }
    }
}
