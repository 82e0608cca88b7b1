/*
 * Writes transfer instruction files from a table of pool rows in one of three fixed-width layouts,
 * picked by the trimmed transfer criteria code "01", "02" or "03". Rows are sorted by execpcmid,
 * and each run of equal execpcmid goes to its own file. Each file holds a header with characters 3
 * to 8 of the DP code, the group's row count, a five-digit run number read from usesequencegen and
 * the execution date, then one record per row. When execpcmid changes, the open file is closed,
 * its size and counts go to setUserImportFilesstat, and the next file is named, opened and given a
 * fresh header. Each created path is appended to a table loaded from useimportfiles, and that
 * table is returned. An unknown criteria code or any exception returns null with gcErrormessage
 * set; the exception path also logs, closes the writer and closes an open connection.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace bentopooltransfer
{
    public partial class bentopoolinst
    {
        /// <summary>
        /// Takes the pool rows plus formatting switches. tnDirectexport picks WriteLine or an
        /// explicit '\n' for header and short-form lines. tnPrefixformat picks the short or
        /// extended record and the transaction number form. tnEasiformat changes only the first
        /// file's name. The reason code and physical flag appear only in extended records. Returns
        /// the file table on success and null otherwise, with loLdcommon.gcErrormessage set on each
        /// of the three return paths.
        /// </summary>
        public DataTable cdslexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport,string tcTransfercriteria, string tcFilepath, string tcDpcode, ldclasslibrary loLdcommon, int tnPrefixformat, string tcTransferreasoncode,string tcTransferreason,int tnPhysicaltransfer,int tnEasiformat)
        {
            // Starts with no columns and gets its schema and all existing rows from the
            // useimportfiles query below. The rows this method adds depend on that query supplying
            // filename and cancelflag columns.
            DataTable files = new DataTable();
            // Declared outside the try so the catch block can close a writer that is still open
            // when a lookup or write throws partway through a file.
            StreamWriter loStreamwriter = null;
            // sprefix is reset per record in the "01" and "03" branches. lcDefaltscheme is not
            // reassigned in this method and is only concatenated ahead of sprefix in "03" records.
            string sprefix = string.Empty, lcDefaltscheme = string.Empty;
            try
            {
                string lcSqlstatement;
                string lcSchemename=string.Empty;
                // lnEnvamount and lnTxncount are per-file totals, recomputed at each group change.
                // filecount and lcSchemename carry the current group's chg_untqty and scheme into
                // setUserImportFilesstat. They keep their initial 0 and empty values until the
                // first group change.
                double lnEnvamount = 0;
                int lnTxncount=0,filecount = 0;
                lcSqlstatement = "select * from useimportfiles";
                // Each query in this method assigns a new OracleDataAdapter over gcConn to
                // loLdcommon.moDataadapter. As with any DbDataAdapter, Fill opens a closed
                // connection for the call and returns it to its previous state afterwards.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(files);
                // Sorting the view and copying it into a new table makes rows with equal execpcmid
                // contiguous. The grouping below depends on this, because it starts a new file
                // whenever execpcmid differs from the group in progress. Only the sorted copy is
                // used from here on.
                tblbentopool.DefaultView.Sort = "execpcmid";
                tblbentopool = tblbentopool.DefaultView.ToTable();
                // Reading row 0 throws on an empty table, which the catch turns into a null return
                // with an error message. schandler holds the execpcmid of the group whose file is
                // currently open.
                string schandler = Convert.ToString(tblbentopool.Rows[0]["execpcmid"]);
                int pno = 0;
                // Counts and totals only the first group, stopping at the first row with a
                // different execpcmid. The count becomes the six-digit figure in the first file's
                // header. Example: sorted execpcmid values A, A, B give lnTxncount 2, written as
                // "000002".
                while (pno <= tblbentopool.Rows.Count - 1 && schandler == Convert.ToString(tblbentopool.Rows[pno]["execpcmid"]))
                {
                    lnTxncount = lnTxncount + 1;
                    // A trimmed chg_flg of "N" scales debittotalamt by chg_rate, and any other
                    // value adds debittotalamt as is. Example: 100 with chg_rate 2.5 adds 250
                    // under "N" and 100 otherwise.
                    if (Convert.ToString(tblbentopool.Rows[pno]["chg_flg"]).Trim() != "N")
                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]);
                    else
                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[pno]["chg_rate"]);
                    pno = pno + 1;
                }
                // tbentpoolcnt is the total row count across all groups and is passed unchanged to
                // every setUserImportFilesstat call. ftxncnt counts only the rows written to the
                // current file and is reset at each group change.
                int tbentpoolcnt = tblbentopool.Rows.Count;
                int ftxncnt = 0;
                // Each branch repeats the same file lifecycle but writes a different record
                // layout. Any other trimmed value goes to default without creating a file, and a
                // null code throws into the catch.
                switch (tcTransfercriteria.Trim())
                {
                    // In "01", records start with "S" and carry the debit amount, the first eight
                    // characters of execdpclientid and the scheme, prefix and entity fields. The
                    // extended form adds the charge amount.
                    case "01":
                        DataTable Dttransid = new DataTable();
                        // Reads the current value of the NSDLTRANS row. The row must exist and
                        // currvalue must convert to an int; otherwise the catch returns null.
                        lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(Dttransid);
                        // Zero-pads to five digits, so 42 becomes "00042". A value of six or more
                        // digits is kept whole, which lengthens file names and headers.
                        string filerunno = Convert.ToString(Convert.ToInt32(Dttransid.Rows[0]["currvalue"])).PadLeft(5, '0');
                        string DirPath = string.Empty;
                        // Createdirectory gets the raw path before the blank check, so it is
                        // called even for a blank tcFilepath; a blank path then falls back to the
                        // system temp folder.
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            DirPath = Path.GetTempPath();
                        }
                        else
                        {
                            DirPath = tcFilepath.Trim();
                        }
                        string lcFilename=string.Empty;
                        //Create File
                        if (tnEasiformat == 1)
                        {
                            // With tnEasiformat 1 the first file name is "ib" plus the first
                            // sorted row's trimmed execpcmid and exectrid. Otherwise it is "Debit"
                            // plus characters 3 to 8 of tcDpcode. Both forms then append "N", the
                            // execution date as ddMMyy, "N" and the run number.
                            lcFilename= DirPath + @"\ib" + Convert.ToString(tblbentopool.Rows[0]["execpcmid"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["exectrid"]).Trim() + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno;
                        }
                        else
                        {
                            // tcDpcode.Substring(2, 6) needs at least eight characters. A shorter
                            // code throws, and the whole export returns null.
                            lcFilename = DirPath + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno;
                        }
                        try
                        {
                            // Removes a file of the same name first. A failed delete only sets
                            // gcWarningmessage, and the StreamWriter below still opens the path;
                            // if the file cannot be opened either, that throws into the outer
                            // catch.
                            if (File.Exists(lcFilename))
                            {
                                File.Delete(lcFilename);
                            }
                        }
                        catch (Exception exp)
                        {
                            loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename;
                        }
                        // The path is added to the table before the writer opens. If opening
                        // fails, the catch returns null instead of this table.
                        DataRow loDrow = files.NewRow();
                        loDrow["filename"] = lcFilename;
                        loDrow["cancelflag"] = "";
                        files.Rows.Add(loDrow);
                        // StreamWriter(path) creates the file or truncates an existing one, and
                        // writes UTF-8 without a byte order mark.
                        loStreamwriter = new StreamWriter(lcFilename);
                        // Six-digit row count of the current group, so 2 becomes "000002". Counts
                        // above 999999 are kept whole.
                        string schgcnttext = Convert.ToString(lnTxncount).PadLeft(6, '0');
                        // The header is DP code characters 3 to 8, "S", the six-digit count, the
                        // five-digit run number and the date as ddMMyy. tnDirectexport 0 ends it
                        // with the writer's NewLine, which defaults to Environment.NewLine. Any
                        // other value ends it with '\n' only.
                        if (tnDirectexport == 0)
                        {
                            loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext + filerunno + tdExecutiondate.ToString("ddMMyy"));
                        }
                        else
                        {
                            loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext + filerunno + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                        }
                        int cnt = 1;
                        // rowno visits every sorted row exactly once. The header for a later file
                        // is written when rowno reaches the first row of that file's group.
                        int rowno = 0;
                        while (rowno <= tblbentopool.Rows.Count - 1)
                        {
                            // An execpcmid different from schandler marks the first row of a new
                            // group. The current file is finished and the next one opened before
                            // this row is written, so the row lands in the new file.
                            if (schandler != Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]))
                            {
                                // The writer is closed before FileInfo and GetLastWriteTime read
                                // the file, so the reported size includes every buffered record.
                                if (loStreamwriter != null)
                                {
                                    loStreamwriter.Close();
                                }
                                // Records the finished file: its path, its group's execpcmid,
                                // lcSchemename and filecount, the overall row count, the rows
                                // written to it, its size in bytes and its last write time. For
                                // the first file, lcSchemename and filecount still hold their
                                // initial values here.
                                string fldetails = loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                                ftxncnt = 0;
                                schandler = Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]);
                                lcSchemename = Convert.ToString(tblbentopool.Rows[rowno]["scheme"]);
                                // filecount takes the new group's first chg_untqty. It is reported
                                // for this file at the next group change or after the loop.
                                filecount = Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"]);
                                // Clearing before the refill keeps Rows[0] on the fresh row. Fill
                                // into a table without a primary key appends, which would leave
                                // Rows[0] on the old value.
                                Dttransid.Clear();
                                lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(Dttransid);
                                // If currvalue has not changed since the previous read, the new
                                // path equals the finished file's path, and the delete below
                                // removes that file before it is reopened.
                                filerunno = Convert.ToString(Convert.ToInt32(Dttransid.Rows[0]["currvalue"])).PadLeft(5, '0');
                                lcFilename = string.Empty;
                                // Every file after the first uses the "Debit" name form, whatever
                                // tnEasiformat is.
                                lcFilename = DirPath + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno;
                                try
                                {
                                    if (File.Exists(lcFilename))
                                    {
                                        File.Delete(lcFilename);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename;
                                }
                                loDrow = files.NewRow();
                                loDrow["filename"] = lcFilename;
                                loDrow["cancelflag"] = "";
                                files.Rows.Add(loDrow);
                                // Per-file totals restart and are recomputed by scanning forward
                                // from the current row to the end of the new group. This lets the
                                // header state the row count before any record is written.
                                // Example: remaining execpcmid values B, B, B, C give 3, written
                                // "000003".
                                lnEnvamount = 0;
                                lnTxncount = 0;
                                pno = rowno;
                                while (pno <= tblbentopool.Rows.Count - 1 && schandler == Convert.ToString(tblbentopool.Rows[pno]["execpcmid"]))
                                {
                                    lnTxncount = lnTxncount + 1;
                                    if (Convert.ToString(tblbentopool.Rows[pno]["chg_flg"]).Trim() != "N")
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]);
                                    else
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[pno]["chg_rate"]);
                                    pno = pno + 1;
                                }
                                loStreamwriter = new StreamWriter(lcFilename);
                                schgcnttext = Convert.ToString(lnTxncount).PadLeft(6, '0');
                                // Same header layout as the first file, now with the new group's
                                // count and run number.
                                if (tnDirectexport == 0)
                                {
                                    loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext + filerunno + tdExecutiondate.ToString("ddMMyy"));
                                }
                                else
                                {
                                    loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext + filerunno + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                                }
                                cnt = 1;
                            }
                            // Defaults used when chg_flg is not y, Y or 1: the scheme becomes "90",
                            // the entity number becomes 13 spaces and the prefix becomes empty.
                            string lcScheme = "90";
                            string santityno = ("".PadLeft(13, ' '));
                            sprefix = string.Empty;

                            // The match is case-sensitive on the trimmed flag. "y" builds a prefix
                            // from the financial year and the quantity, "Y" and "1" use the
                            // quantity alone, and any other value, including "N", keeps the
                            // defaults set above.
                            switch (Convert.ToString(tblbentopool.Rows[rowno]["chg_flg"]).Trim())
                            {
                                case "y":
                                    string satity = string.Empty;
                                    // For quantities of seven or more digits, Substring(4, 3) takes
                                    // digits 5 to 7. A quantity of six digits or fewer goes to the
                                    // branch below.
                                    if (Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"]).ToString().Trim().Length > 6)
                                    {
                                        satity = Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"]).ToString().Trim().Substring(4, 3);
                                        // Substring(2, 2) and Substring(7, 2) take the third and
                                        // fourth and the eighth and ninth characters of
                                        // gcFinancialyear, so it needs at least nine characters.
                                        // Example: quantity 1234567 gives those four characters
                                        // followed by "567".
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity;
                                    }
                                    else
                                    {
                                        satity = Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"]).ToString().Trim();
                                        // Quantities of six digits or fewer are zero-padded to
                                        // three. Example: 7 becomes "007". A four- to six-digit
                                        // quantity is kept whole, so the prefix gets longer.
                                        satity = satity.PadLeft(3, '0');
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity;
                                    }
                                    // Joins scheme, isin_des and isin_7th as stored, without
                                    // trimming, so any padding in those columns carries into the
                                    // record.
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_7th"]);
                                    // santityno is lcScheme followed by the same year characters
                                    // and satity that form sprefix. In "y" rows the record
                                    // therefore carries that text twice: once as lcScheme plus
                                    // sprefix, and again after "414301".
                                    santityno = Convert.ToString(tblbentopool.Rows[rowno]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_7th"]) + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity;
                                    break;
                                case "1":
                                case "Y":
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_7th"]);
                                    // For "Y" and "1" the prefix is the integer quantity with no
                                    // padding, so 42 gives "42", and santityno is lcScheme
                                    // followed by the same digits.
                                    sprefix = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"])).Trim();
                                    santityno = Convert.ToString(tblbentopool.Rows[rowno]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno]["isin_7th"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"])).Trim();
                                    break;
                            }
                            string lcExecrefid = Convert.ToString(tblbentopool.Rows[rowno]["execrefid"]).PadRight(8, ' ');
                            string dramt = string.Empty;
                            string chgamt = string.Empty;
                            // dramt is the row's debit amount and chgamt is that amount times
                            // chg_mrprt; under flag "N" both are first scaled by chg_rate.
                            // Example: 100 with chg_rate 2.5 and chg_mrprt 0.1 gives "250.00000"
                            // and "25.00000". The decimal separator follows the current culture.
                            if (Convert.ToString(tblbentopool.Rows[rowno]["chg_flg"]) != "N")
                            {
                                dramt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno]["debittotalamt"])));
                                chgamt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno]["chg_mrprt"])));
                            }
                            else
                            {
                                dramt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno]["chg_rate"])));
                                chgamt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno]["chg_rate"]) * Convert.ToDouble(tblbentopool.Rows[rowno]["chg_mrprt"])));
                            }
                            string txnno = string.Empty;
                            // With tnPrefixformat 0 the transaction number is exectrid as an int,
                            // padded right to 16 and trimmed again when written, so 123 appears as
                            // "123". Otherwise it is execpcmid as stored followed by exectrid
                            // zero-padded to twelve digits, so 123 becomes "000000000123".
                            // exectrid must be numeric and within int range.
                            if (tnPrefixformat == 0)
                            {
                                txnno=Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno]["exectrid"])).PadRight(16,' ');
                            }
                            else
                            {
                                txnno = Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno]["exectrid"])).PadLeft(12, '0');
                            }
                            string lnINgside = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno]["chg_untqty"])).PadLeft(7, '0');
                            // The short form applies only when tnPrefixformat is 0 and honours
                            // tnDirectexport. The extended form always ends with '\n'.
                            if (tnPrefixformat == 0)
                            {
                                //user case 0
                                if (tnDirectexport == 0)
                                {
                                 // Short "01" record: "S", trimmed execpcmid, the date as ddMMyy,
                                 // "B", trimmed execpcmid again, trimmed exectrid, transferqty,
                                 // dramt, the first eight characters of execdpclientid, lcScheme,
                                 // sprefix, txnno, "414301", trimmed santityno, ten spaces and
                                 // "/". Fields are joined without separators, so field widths come
                                 // only from the values; an execdpclientid under eight characters
                                 // throws.
                                 loStreamwriter.WriteLine("S" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                        + tdExecutiondate.ToString("ddMMyy") + "B" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno]["exectrid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno]["transferqty"])
                                        + dramt
                                        + Convert.ToString(tblbentopool.Rows[rowno]["execdpclientid"]).Substring(0, 8)
                                        + lcScheme + sprefix + txnno.Trim() + "414301" + santityno.Trim() + "          " + "/");
                                }
                                else
                                {
                                    // Same record as the line above, ended with '\n' instead of
                                    // WriteLine.
                                    loStreamwriter.Write("S" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                        + tdExecutiondate.ToString("ddMMyy") + "B" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno]["exectrid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno]["transferqty"])
                                        + dramt
                                        + Convert.ToString(tblbentopool.Rows[rowno]["execdpclientid"]).Substring(0, 8)
                                        + lcScheme + sprefix + txnno.Trim() + "414301" + santityno.Trim() + "          " + "/" + '\n');
                                }
                            }
                            else
                            {
                               // Extended "01" record: the short record, then the reason code, 20
                               // spaces, "1" or "0" for tnPhysicaltransfer, 50 spaces, txnno again
                               // and "01". After that come at most the first 12 characters of the
                               // trimmed gcUserid, 4 spaces, chgamt, 204 spaces, "Corporate
                               // Action" only when the reason code is exactly "51", and 2 spaces.
                               // A 15-character user id contributes its first 12.
                               loStreamwriter.Write("S" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                    + tdExecutiondate.ToString("ddMMyy") + "B" + Convert.ToString(tblbentopool.Rows[rowno]["execpcmid"]).Trim()
                                    + Convert.ToString(tblbentopool.Rows[rowno]["exectrid"]).Trim()
                                    + Convert.ToString(tblbentopool.Rows[rowno]["transferqty"])
                                    + dramt
                                    + Convert.ToString(tblbentopool.Rows[rowno]["execdpclientid"]).Substring(0, 8)
                                    + lcScheme + sprefix + txnno.Trim() + "414301" + santityno.Trim() + "          " + "/" + tcTransferreasoncode + "".PadRight(20, ' ')
                                    + (tnPhysicaltransfer == 1? "1": "0")
                                    + ("").PadRight(50, ' ') + txnno.Trim() + "01" + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0,12) : loLdcommon.gcUserid.Trim()) + "".PadLeft(4, ' ')+chgamt+"".PadLeft(204, ' ')+(tcTransferreasoncode == "51"?"Corporate Action":"")+"".PadLeft(2,' ')+ '\n');
                            }
                            cnt = cnt + 1;
                            // ftxncnt counts the records in the open file and is reported at the
                            // next group change or after the loop.
                            ftxncnt = ftxncnt + 1;
                            rowno = rowno + 1;
                        }
                        // After the loop the last group's file is still open. It is closed and
                        // recorded here, because the in-loop check only fires when a later group
                        // begins. With a single group, this is the only stats call.
                        if (loStreamwriter != null)
                        {
                            loStreamwriter.Close();
                        }
                        string fldetails3 = loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                        break;
                    // In "02", records start with "01030B" and put isin_des, scheme and the entity
                    // number ahead of "S", the DP code characters and a reference from transferref
                    // or execrefid. There is no charge amount, and the extended form has no reason
                    // code.
                    case "02":
                        // Sequence read, naming, deletion, header and group handling follow the
                        // "01" branch step for step, using the suffixed variables.
                        DataTable Dttransid2 = new DataTable();
                        lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(Dttransid2);
                        string filerunno2 = Convert.ToString(Convert.ToInt32(Dttransid2.Rows[0]["currvalue"])).PadLeft(5, '0');
                        string DirPath2 = string.Empty;
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            DirPath2 = Path.GetTempPath();
                        }
                        else
                        {
                            DirPath2 = tcFilepath.Trim();
                        }
                        string lcFilename2 = string.Empty;
                        //Create File
                        if (tnEasiformat == 1)
                        {
                            lcFilename2 = DirPath2 + @"\ib" + Convert.ToString(tblbentopool.Rows[0]["execpcmid"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["exectrid"]).Trim() + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno2;
                        }
                        else
                        {
                            lcFilename2 = DirPath2 + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno2;
                        }
                        try
                        {
                            if (File.Exists(lcFilename2))
                            {
                                File.Delete(lcFilename2);
                            }
                        }
                        catch (Exception exp)
                        {
                            loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename2;
                        }
                        DataRow loDrow2 = files.NewRow();
                        loDrow2["filename"] = lcFilename2;
                        loDrow2["cancelflag"] = "";
                        files.Rows.Add(loDrow2);
                        loStreamwriter = new StreamWriter(lcFilename2);
                        string schgcnttext2 = Convert.ToString(lnTxncount).PadLeft(6, '0');
                        if (tnDirectexport == 0)
                        {
                            loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext2 + filerunno2 + tdExecutiondate.ToString("ddMMyy"));
                        }
                        else
                        {
                            loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext2 + filerunno2 + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                        }
                        int cnt2 = 1;
                        int rowno2 = 0;
                        while (rowno2 <= tblbentopool.Rows.Count - 1)
                        {
                            // Same group change as in "01": close, record stats, read a new run
                            // number and open the next file with a fresh header.
                            if (schandler != Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]))
                            {
                                if (loStreamwriter != null)
                                {
                                    loStreamwriter.Close();
                                }
                                // Reports the finished "02" file with the same arguments as in
                                // "01".
                                string fldetails2= loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename2, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename2).Length, File.GetLastWriteTime(lcFilename2));
                                ftxncnt = 0;
                                schandler = Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]);
                                lcSchemename = Convert.ToString(tblbentopool.Rows[rowno2]["scheme"]);
                                filecount = Convert.ToInt32(tblbentopool.Rows[rowno2]["chg_untqty"]);
                                // Cleared before the refill so Rows[0] holds the fresh sequence
                                // value and not an appended old one.
                                Dttransid2.Clear();
                                lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(Dttransid2);
                                filerunno2 = Convert.ToString(Convert.ToInt32(Dttransid2.Rows[0]["currvalue"])).PadLeft(5, '0');
                                lcFilename2 = string.Empty;
                                // Later "02" files also use the "Debit" name form regardless of
                                // tnEasiformat.
                                lcFilename2 = DirPath2 + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno2; ;
                                try
                                {
                                    if (File.Exists(lcFilename2))
                                    {
                                        File.Delete(lcFilename2);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename2;
                                }

                                loDrow2 = files.NewRow();
                                loDrow2["filename"] = lcFilename2;
                                loDrow2["cancelflag"] = "";
                                files.Rows.Add(loDrow2);
                                lnEnvamount = 0;
                                lnTxncount = 0;
                                pno = rowno2;
                                while (pno <= tblbentopool.Rows.Count - 1 && schandler == Convert.ToString(tblbentopool.Rows[pno]["execpcmid"]))
                                {
                                    lnTxncount = lnTxncount + 1;
                                    if (Convert.ToString(tblbentopool.Rows[pno]["chg_flg"]).Trim() != "N")
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]);
                                    else
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[pno]["chg_rate"]);
                                    pno = pno + 1;
                                }
                                loStreamwriter = new StreamWriter(lcFilename2);
                                schgcnttext2 = Convert.ToString(lnTxncount).PadLeft(6, '0');
                                if (tnDirectexport == 0)
                                {
                                    loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext2 + filerunno2 + tdExecutiondate.ToString("ddMMyy"));
                                }
                                else
                                {
                                    loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext2 + filerunno2 + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                                }
                                cnt2 = 1;
                            }
                            // sprefix may be assigned in the "y" case below, but it is not part of
                            // "02" records; only santityno2 carries the year and quantity digits.
                            string lcScheme = "90";
                            string santityno2 = ("".PadLeft(13, ' '));
                            // Same case-sensitive flag rules as "01". For flags outside y, Y and
                            // 1, santityno2 stays as 13 spaces, and because "02" records write it
                            // untrimmed, all 13 spaces appear.
                            switch (Convert.ToString(tblbentopool.Rows[rowno2]["chg_flg"]).Trim())
                            {
                                case "y":
                                    // Here lcScheme is built first and reused inside santityno2,
                                    // so scheme, isin_des and isin_7th appear once in the entity
                                    // number.
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno2]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno2]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno2]["isin_7th"]);
                                    string satity2 = string.Empty;
                                    // Seven or more digits keep characters 5 to 7, so 1234567
                                    // gives "567". Shorter quantities are zero-padded to at least
                                    // three, so 7 gives "007".
                                    if (Convert.ToInt32(tblbentopool.Rows[rowno2]["chg_untqty"]).ToString().Trim().Length > 6)
                                    {
                                        satity2 = Convert.ToInt32(tblbentopool.Rows[rowno2]["chg_untqty"]).ToString().Trim().Substring(4, 3);
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity2;
                                    }
                                    else
                                    {
                                        satity2 = Convert.ToInt32(tblbentopool.Rows[rowno2]["chg_untqty"]).ToString().Trim();
                                        satity2 = satity2.PadLeft(3, '0');
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity2;
                                    }
                                    // santityno2 is lcScheme, the two year pairs and satity2.
                                    // Example: quantity 7 ends the entity number in "007".
                                    santityno2 = lcScheme + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity2;
                                    break;
                                case "1":
                                case "Y":
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno2]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno2]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno2]["isin_7th"]);
                                    // For "Y" and "1" the entity number ends in the unpadded
                                    // quantity, so 42 appends "42".
                                    santityno2 = lcScheme + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno2]["chg_untqty"])).Trim();
                                    break;
                            }
                            string dramt2 = string.Empty;
                            // Same debit amount rule as "01": a chg_flg of "N" multiplies by
                            // chg_rate, and any other flag keeps debittotalamt, formatted to five
                            // decimals.
                            if (Convert.ToString(tblbentopool.Rows[rowno2]["chg_flg"]) != "N")
                            {
                                dramt2 = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno2]["debittotalamt"])));
                            }
                            else
                            {
                                dramt2 = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno2]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno2]["chg_rate"])));
                            }
                            string txnno2 = string.Empty;
                            if (tnPrefixformat == 0)
                            {
                                txnno2 = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno2]["exectrid"])).PadRight(16, ' ');
                            }
                            else
                            {
                                txnno2 = Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno2]["exectrid"])).PadLeft(12, '0');
                            }
                            // Uses transferref when it has text and execrefid otherwise. A DBNull
                            // transferref converts to an empty string and so falls back. The
                            // padding to 8 is undone by the Trim when written.
                            string bothsidetxnno = !string.IsNullOrEmpty(Convert.ToString(tblbentopool.Rows[rowno2]["transferref"])) ? Convert.ToString(tblbentopool.Rows[rowno2]["transferref"]) : Convert.ToString(tblbentopool.Rows[rowno2]["execrefid"]);
                            bothsidetxnno = bothsidetxnno.PadRight(8, ' ');
                            // The prefix format picks the short or extended form, as in "01".
                            if (tnPrefixformat == 0)
                            {
                                //user case 0
                                if (tnDirectexport == 0)
                                {
                                    // Short "02" record: "01030B", trimmed execpcmid, isin_des,
                                    // scheme, untrimmed santityno2, "S", DP code characters 3 to
                                    // 8, the trimmed reference, trimmed execpcmid and exectrid,
                                    // transferqty, dramt2, txnno2, "414301", ten spaces and "/".
                                    loStreamwriter.WriteLine("01030B" + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["isin_des"])
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["scheme"])
                                        + santityno2 + "S" + tcDpcode.Substring(2, 6) + bothsidetxnno.Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["exectrid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["transferqty"])
                                        + dramt2 + txnno2.Trim() + "414301" + "          " + "/");
                                }
                                else
                                {
                                    // Same record as the line above, ended with '\n' instead of
                                    // WriteLine.
                                    loStreamwriter.Write("01030B" + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["isin_des"])
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["scheme"])
                                        + santityno2 + "S" + tcDpcode.Substring(2, 6) + bothsidetxnno.Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["exectrid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["transferqty"])
                                        + dramt2 + txnno2.Trim() + "414301" + "          " + "/" + '\n');
                                }
                            }
                            else
                            {
                                // Extended "02" record: the short record, then the physical
                                // transfer flag, 50 spaces, txnno2 again, "01", up to 12
                                // characters of the trimmed gcUserid and 4 spaces. It always ends
                                // in '\n'.
                                loStreamwriter.Write("01030B" + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["isin_des"])
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["scheme"])
                                        + santityno2 + "S" + tcDpcode.Substring(2, 6) + bothsidetxnno.Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["execpcmid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["exectrid"]).Trim()
                                        + Convert.ToString(tblbentopool.Rows[rowno2]["transferqty"])
                                        + dramt2 + txnno2.Trim() + "414301" + "          " + "/"
                                        + (tnPhysicaltransfer == 1 ? "1" : "0")
                                        + ("").PadRight(50, ' ') + txnno2.Trim() + "01" + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) 
                                        + "".PadLeft(4, ' ') + '\n');
                            }

                            cnt2++;
                            ftxncnt = ftxncnt + 1;
                            rowno2 = rowno2 + 1;
                        }
                        // The last "02" file is closed and recorded here, as in "01".
                        if (loStreamwriter != null)
                        {
                            loStreamwriter.Close();
                        }
                        string fldetails4 = loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename2, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename2).Length, File.GetLastWriteTime(lcFilename2));
                        break;
                    // In "03", records start with "930000", write execpcmid, exectrid and the
                    // whole execdpclientid as stored, and place sprefix after "414301". Extended
                    // records put the reason code and 20 spaces ahead of txnno3 and add the charge
                    // amount.
                    case "03":
                        // Setup, naming, header and group handling mirror the "01" branch.
                        DataTable Dttransid3 = new DataTable();
                        lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(Dttransid3);
                        string filerunno3 = Convert.ToString(Convert.ToInt32(Dttransid3.Rows[0]["currvalue"])).PadLeft(5, '0');
                        string DirPath3 = string.Empty;
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            DirPath3 = Path.GetTempPath();
                        }
                        else
                        {
                            DirPath3 = tcFilepath.Trim();
                        }
                        string lcFilename3 = string.Empty;
                        //Create File
                        if (tnEasiformat == 1)
                        {
                            lcFilename3 = DirPath3 + @"\ib" + Convert.ToString(tblbentopool.Rows[0]["execpcmid"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["exectrid"]).Trim() + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno3;
                        }
                        else
                        {
                            lcFilename3 = DirPath3 + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno3;
                        }
                        try
                        {
                            if (File.Exists(lcFilename3))
                            {
                                File.Delete(lcFilename3);
                            }
                        }
                        catch (Exception exp)
                        {
                            loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename3;
                        }
                        DataRow loDrow3 = files.NewRow();
                        loDrow3["filename"] = lcFilename3;
                        loDrow3["cancelflag"] = "";
                        files.Rows.Add(loDrow3);
                        loStreamwriter = new StreamWriter(lcFilename3);
                        string schgcnttext3 = Convert.ToString(lnTxncount).PadLeft(6, '0');
                        if (tnDirectexport == 0)
                        {
                            loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext3 + filerunno3 + tdExecutiondate.ToString("ddMMyy"));
                        }
                        else
                        {
                            loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext3 + filerunno3 + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                        }
                        int cnt3 = 1;
                        int rowno3 = 0;
                        while (rowno3 <= tblbentopool.Rows.Count - 1)
                        {
                            // Group change as in "01": the finished file is recorded, then the
                            // next one is named, totalled and opened.
                            if (schandler != Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]))
                            {
                                if (loStreamwriter != null)
                                {
                                    loStreamwriter.Close();
                                }
                                string fldetails5=loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename3, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename3).Length, File.GetLastWriteTime(lcFilename3));
                                ftxncnt = 0;
                                schandler = Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]);
                                lcSchemename = Convert.ToString(tblbentopool.Rows[rowno3]["scheme"]);
                                filecount = Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"]);
                                // Cleared before the refill so Rows[0] holds the fresh sequence
                                // value.
                                Dttransid3.Clear();
                                lcSqlstatement = "select * from usesequencegen where sequencename='NSDLTRANS'";
                                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                                loLdcommon.moDataadapter.Fill(Dttransid3);
                                filerunno3 = Convert.ToString(Convert.ToInt32(Dttransid3.Rows[0]["currvalue"])).PadLeft(5, '0');
                                lcFilename3 = string.Empty;
                                // Later "03" files also use the "Debit" name form.
                                lcFilename3 = DirPath3 + @"\Debit" + tcDpcode.Substring(2, 6) + "N" + tdExecutiondate.ToString("ddMMyy") + "N" + filerunno3; ;
                                try
                                {
                                    if (File.Exists(lcFilename3))
                                    {
                                        File.Delete(lcFilename3);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    loLdcommon.gcWarningmessage = "Unable to delete file - " + lcFilename3;
                                }
                                loDrow3 = files.NewRow();
                                loDrow3["filename"] = lcFilename3;
                                loDrow3["cancelflag"] = "";
                                files.Rows.Add(loDrow3);
                                lnEnvamount = 0;
                                lnTxncount = 0;
                                pno = rowno3;
                                while (pno <= tblbentopool.Rows.Count - 1 && schandler == Convert.ToString(tblbentopool.Rows[pno]["execpcmid"]))
                                {
                                    lnTxncount = lnTxncount + 1;
                                    if (Convert.ToString(tblbentopool.Rows[pno]["chg_flg"]).Trim() != "N")
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]);
                                    else
                                        lnEnvamount = lnEnvamount + Convert.ToDouble(tblbentopool.Rows[pno]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[pno]["chg_rate"]);
                                    pno = pno + 1;
                                }
                                loStreamwriter = new StreamWriter(lcFilename3);
                                schgcnttext3 = Convert.ToString(lnTxncount).PadLeft(6, '0');
                                if (tnDirectexport == 0)
                                {
                                    loStreamwriter.WriteLine(tcDpcode.Substring(2, 6) + "S" + schgcnttext3 + filerunno3 + tdExecutiondate.ToString("ddMMyy"));
                                }
                                else
                                {
                                    loStreamwriter.Write(tcDpcode.Substring(2, 6) + "S" + schgcnttext3 + filerunno3 + tdExecutiondate.ToString("ddMMyy") + '\n'); ;
                                }
                                cnt3 = 1;
                            }
                            // In this layout, chg_flg values outside y, Y and 1 leave sprefix
                            // empty, and sprefix is written into the record below.
                            string lcScheme = "90";
                            string santityno3 = ("".PadLeft(13, ' '));
                            sprefix = string.Empty;
                            // Same case-sensitive flag rules as "01". For example, "Y" with
                            // quantity 42 sets sprefix to "42", and "y" with quantity 7 ends it in
                            // "007".
                            switch (Convert.ToString(tblbentopool.Rows[rowno3]["chg_flg"]).Trim())
                            {
                                case "y":
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno3]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno3]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno3]["isin_7th"]);
                                    string satity3 = string.Empty;
                                    if (Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"]).ToString().Trim().Length > 6)
                                    {
                                        satity3 = Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"]).ToString().Trim().Substring(4, 3);
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity3;
                                    }
                                    else
                                    {
                                        satity3 = Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"]).ToString().Trim();
                                        satity3 = satity3.PadLeft(3, '0');
                                        sprefix = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity3;
                                    }
                                    santityno3 = lcScheme + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + satity3;
                                    break;
                                case "1":
                                case "Y":
                                    lcScheme = Convert.ToString(tblbentopool.Rows[rowno3]["scheme"]) + Convert.ToString(tblbentopool.Rows[rowno3]["isin_des"]) + Convert.ToString(tblbentopool.Rows[rowno3]["isin_7th"]);
                                    sprefix = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"])).Trim();
                                    santityno3 = lcScheme + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno3]["chg_untqty"])).Trim();
                                    break;
                            }
                            // dramt3 and chgamt follow the "01" rule: flag "N" scales by chg_rate,
                            // and chgamt further multiplies by chg_mrprt, both with five decimals.
                            string dramt3 = string.Empty;
                            string chgamt = string.Empty;
                            if (Convert.ToString(tblbentopool.Rows[rowno3]["chg_flg"]) != "N")
                            {
                                dramt3 = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno3]["debittotalamt"])));
                                chgamt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno3]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno3]["chg_mrprt"])));
                            }
                            else
                            {
                                dramt3 = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno3]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno3]["chg_rate"])));
                                chgamt = string.Format("{0:0.00000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[rowno3]["debittotalamt"]) * Convert.ToDouble(tblbentopool.Rows[rowno3]["chg_rate"]) * Convert.ToDouble(tblbentopool.Rows[rowno3]["chg_mrprt"])));
                            }
                            string txnno3 = string.Empty;
                            // Same transaction number rule as "01": trimmed digits for prefix
                            // format 0, otherwise execpcmid plus a twelve-digit zero-padded
                            // exectrid.
                            if (tnPrefixformat == 0)
                            {
                                txnno3 = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno3]["exectrid"])).PadRight(16, ' ');
                            }
                            else
                            {
                                txnno3 = Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[rowno3]["exectrid"])).PadLeft(12, '0');
                            }
                            string lnINgmode = Convert.ToString(tblbentopool.Rows[rowno3]["execrefid"]);
                            lnINgmode = lnINgmode.PadRight(8, ' ');
                            // The prefix format picks the short or extended "03" record.
                            if (tnPrefixformat == 0)
                            {
                                //user case 0
                                if (tnDirectexport == 0)
                                {
                                    // Short "03" record: "930000", trimmed execpcmid, the date as
                                    // ddMMyy, "B", then execpcmid, exectrid and execdpclientid
                                    // untrimmed, transferqty, dramt3, txnno3, "414301",
                                    // lcDefaltscheme plus sprefix trimmed, ten spaces and "/". For
                                    // flags outside y, Y and 1, sprefix adds nothing between
                                    // "414301" and the spaces.
                                    loStreamwriter.WriteLine("930000"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]).Trim()
                                        + tdExecutiondate.ToString("ddMMyy") + "B"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["exectrid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execdpclientid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["transferqty"])
                                        + dramt3 + txnno3.Trim() + "414301" + (lcDefaltscheme + sprefix).Trim() + "          " + "/");
                                }
                                else
                                {
                                    // Same record as the line above, ended with '\n' instead of
                                    // WriteLine.
                                    loStreamwriter.Write("930000"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]).Trim()
                                        + tdExecutiondate.ToString("ddMMyy") + "B"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["exectrid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execdpclientid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["transferqty"])
                                        + dramt3 + txnno3.Trim() + "414301" + (lcDefaltscheme + sprefix).Trim() + "          " + "/" + '\n');
                                }
                            }
                            else
                            {
                                // Extended "03" record: dramt3 is followed by the reason code and
                                // 20 spaces before txnno3. After "/" come the physical flag, 50
                                // spaces, txnno3, "01", up to 12 characters of gcUserid, 4 spaces,
                                // chgamt, 204 spaces, "Corporate Action" when the code is "51",
                                // and 2 spaces.
                                loStreamwriter.Write("930000"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"]).Trim()
                                        + tdExecutiondate.ToString("ddMMyy") + "B"
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execpcmid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["exectrid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["execdpclientid"])
                                        + Convert.ToString(tblbentopool.Rows[rowno3]["transferqty"])
                                        + dramt3 + tcTransferreasoncode + "".PadRight(20, ' ')
                                        + txnno3.Trim() + "414301" + (lcDefaltscheme + sprefix).Trim() + "          " + "/"
                                        + (tnPhysicaltransfer == 1? "1": "0")
                                        + ("").PadRight(50, ' ') + txnno3.Trim() + "01" + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) + "".PadLeft(4, ' ')
                                        + chgamt + "".PadLeft(204, ' ') + (tcTransferreasoncode == "51" ? "Corporate Action" : "") + "".PadLeft(2, ' ') + '\n');
                            }

                            cnt3++;
                            ftxncnt = ftxncnt + 1;
                            rowno3 = rowno3 + 1;
                        }
                        // The last "03" file is closed and recorded here.
                        if (loStreamwriter != null)
                        {
                            loStreamwriter.Close();
                        }
                        string fldetails6=loLdcommon.setUserImportFilesstat(tdExecutiondate, "TRANSFERFILE", lcFilename3, schandler, lcSchemename, filecount, tbentpoolcnt, ftxncnt, new FileInfo(lcFilename3).Length, File.GetLastWriteTime(lcFilename3));
                        break;
                    // Reached after files was loaded and the first group was totalled, but before
                    // any file is created. The method returns null with gcErrormessage naming the
                    // undefined criteria.
                    default:
                        loLdcommon.gcErrormessage = "Export criteria not defined";
                        return null;
                }
                // Reached only after one of the three branches has written and recorded every
                // file. A non-null return marks success.
                loLdcommon.gcErrormessage = "Export completed successfully";
                return files;
            }
            catch (Exception ex)
            {
                // Pulls the line number from the end of the stack trace when it ends in ":line N".
                // LastIndexOf finds the last ":line " in the trace, so only the final frame's
                // number is read.
                int lnLineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                        lnLineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(@":line ") + 6));
                }
                // The message combines the exception text, the method name from reflection and the
                // parsed line number. It is then written to the error log together with the trace,
                // firm number and user id.
                loLdcommon.gcErrormessage = "NSDL transfer export error - " + ex.Message + Environment.NewLine + "Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name + "; Line: " + lnLineNumber;
                loLdcommon.WriteToErrorLog("NSDLTRANSFEREXPORT", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closing the writer flushes buffered records, so a partly written file stays on
                // disk even though no path list is returned.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }
                // Closes the shared connection only if it is open, then signals failure to the
                // caller with null.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            
        }
    }
}
