/*
 * Turns the rows of a caller-supplied table into fixed-width text files, one per group of rows
 * that share description, name, parent number, dec code and transaction code. When the
 * offer-for-buy flag is 1 it also writes two sets of offer files grouped by description, plus one
 * OFB file for rows whose casstrans is 3637. File serial numbers come from slipbook counters read
 * through getslipbook, and each advanced counter is committed back to the preference table. Every
 * finished file is registered through setUserImportFilesstat and its path is added to the returned
 * table. The method works through the connection, error and warning fields of the ldclasslibrary
 * passed as loLdcommon, so callers read gcErrormessage to learn whether it ended with "OK" and a
 * table or with a message and null.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using Ldcommon;
using System.Data.SqlClient;
using System.Diagnostics;
namespace bentopooltransfer
{
    public partial class bentopoolinst
    {

        /// <summary>
        /// On success this returns the table of generated file paths and sets gcErrormessage to
        /// "OK". On failure it returns null, leaves the reason in gcErrormessage and closes the
        /// shared connection. tblbentopool must hold every column read below; a missing column or a
        /// non-numeric value in a numeric column throws into the catch block. Counter updates
        /// committed to the preference table before a failure stay committed.
        /// </summary>
        public DataTable Nsdlexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, int tnEdpmversion, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnPrefixformat, string tcReasoncode, string tcOtherreason, int tnPhysicaltransfer, int tnOfferforbuy)
        {
            // Filled by the pending_settlement query, then given one row per written file; this
            // table is the method's result.
            DataTable fileimports = new DataTable();

            // Declared outside the try so the catch block can close whichever file is still open.
            // Every phase reuses this one writer, closing one file before opening the next.
            StreamWriter loStreamwriter = null;

            DataTable dtslipbook;
            string lcSerialnumber;
            string lcBizdate;
            // Serial number of the file being written. In the main loop it is the preference
            // counter; in the offer phases it is nstartno plus the offer counter.
            int lnProcessnumber;
            string lcFolder;
            OracleCommand loOraclecommand;
            OracleTransaction loTransaction;
            DataRow ldRow;

            string lcCustnumber;
            string lcTrancode;
            string lcDeccode;
            string lcMajorreason;
            string lcTransacting;
            string lcpath;
            // Running quantity of the open file, multiplied by 1000 when it is written into a
            // trailer line.
            double vnTransactionqty;
            string lcReferenceno;
            // cexzalrifen of the current group. It holds -1 until the first row is read.
            int currentparent;
            // Detail line number within the current dause part; it restarts at 1 when dause
            // changes.
            int lcpartdetailline;
            // dause of the current part: -1 means no row has been seen yet, and -2 means a new
            // file has just been opened.
            int lcpartnumber;
            // Number of rows in the whole table that share the current dause; it is written into
            // every detail line.
            int lnTotalpartdetails;
            // Row count written into a file header. In the main loop it counts the rows of the
            // group; in the offer loops it counts the rows of the description with non-zero
            // nchqty.
            int lnTotaltransactionsbyreason;
            int vnCount;
            // Lines written to the current file. It is passed to setUserImportFilesstat and reset
            // whenever a file is finished.
            int lnTotallinesbytransfer;
            DataRow[] tblParentreason;
            DataRow[] tblPartdetails;
            string lcQuantity;
            string lcsecurityisinshort;
            string lcDocumentnumber;
            string lcTempdocnbr;
            DataRow lrOfferrow;
            string lcOfferpath;
            int part;
            // Set during the first offer loop when any row has casstrans 3637; it decides whether
            // the OFB file is written.
            bool offerforbuyexists;
            string lcOfferquantity;
            string lcIsin;
            bool lbOfferfilecreated;
            double vnqty;
            int lnDocumentnumber;
            string lcTmFile;


            try
            {
                dtslipbook = new DataTable();
                lcSerialnumber = string.Empty;

                // Business date as yyyy-MM-dd, ten characters, written into every header and
                // detail line.
                lcBizdate = tdExecutiondate.ToString("yyyy-MM-dd");

                //First get the slipbook number from inputserialnumber, which retrieves the slipbook from the preference
                //table
                dtslipbook = loAldeRia.getslipbook(1, 1, "", "inputserialnumber", "", loLdcommon);

                // getslipbook reports failure through gcErrormessage rather than by throwing, so
                // any message not starting with OK ends the export and keeps that message. The
                // message must be at least two characters long, or Substring throws into the catch
                // block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();   // Close the connection
                    }
                    return null;
                }

                // An empty result means no serial counter is set up. Row 0 is read right after
                // this, so the guard also prevents an index error.
                if (dtslipbook.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Nsdlprocessing_ConfigError";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();   // Close the connection
                    }
                    return null;
                }


                //Take the next number of the slipbook

                dtslipbook.Rows[0]["cvalue"] = Convert.ToDouble(dtslipbook.Rows[0]["cvalue"]) + 1;

                // The counter in cvalue was advanced by one in the slipbook table just above, so
                // the first file uses the stored value plus one: a stored 41 gives process number
                // 42.
                lnProcessnumber = Convert.ToInt32(dtslipbook.Rows[0]["cvalue"]);

                lcSerialnumber = lnProcessnumber.ToString().Trim();


                // EDPM version 1 pads the serial to eight digits and any other version to seven,
                // so 42 becomes 00000042 or 0000042.
                lcSerialnumber = tnEdpmversion == 1 ? lcSerialnumber.PadLeft(8, '0') : lcSerialnumber.PadLeft(7, '0');

                lcFolder = string.Empty;


                loLdcommon.Createdirectory(tcFilepath);

                // A blank path falls back to the temporary folder. File names below are joined to
                // the folder with a backslash.
                if (tcFilepath.Trim() == "")
                {
                    lcFolder = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFolder = tcFilepath.Trim();
                }


                loOraclecommand = loLdcommon.gcConn.CreateCommand();
                loOraclecommand.CommandType = CommandType.Text;
                loTransaction = null;


                // Update the next number in the preference table
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                // The incremented counter is written back and committed before any file exists. It
                // therefore stays advanced even if the export fails later, and the next run starts
                // from the following number.
                loOraclecommand.Transaction = loTransaction;


                loOraclecommand.CommandText = "Update preference ";
                loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                // cnumber carries the advanced counter; firm, trantype and prefcode select the
                // preference row that getslipbook returned.
                var loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToInt64(dtslipbook.Rows[0]["cvalue"]));
                var loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                var loParameter3 = loOraclecommand.Parameters.Add("ctrantype", dtslipbook.Rows[0]["ctrantype"]);
                var loParameter4 = loOraclecommand.Parameters.Add("cprefcode", dtslipbook.Rows[0]["cprefcode"]);
                var loParameter5 = loOraclecommand.Parameters.Add("ccode", dtslipbook.Rows[0]["ccode"]);
                var loParameter6 = loOraclecommand.Parameters.Add("cdescription", dtslipbook.Rows[0]["cdescription"]);

                int vnResult = loOraclecommand.ExecuteNonQuery();
                loTransaction.Commit();


                //Begin Processing

                ldRow = null;

                lcCustnumber = string.Empty;

                string lcsql = "";
                // Reads settlement rows with status 0 and positive quantity that have a match in
                // updfilestatistics, an account in camaster with status 95, a security in
                // slprofile and a transaction in tmmaster. Rows are ordered by backend, major
                // reason, transaction, spouse client, spouse name and ISIN.
                lcsql += " SELECT a.cbackend, ";
                lcsql += "        a.cdpid,";
                lcsql += "        a.cDpclientid,";
                lcsql += "        a.cnsdltmfile,";
                lcsql += "        a.Ctransaction,";
                lcsql += "        a.Cbizdate,";
                lcsql += "        a.Cdocumentnumber, ";
                lcsql += "        a.Ctransactioncode, ";
                lcsql += "        a.Nchqty,";
                lcsql += "        a.Cisin,";
                lcsql += "        a.Ntransactionnumber, ";
                lcsql += "        a.Cbatchnumber,";
                lcsql += "        a.Cdeliveryinstruction, ";
                lcsql += "        a.Cname, ";
                lcsql += "        a.Cbeneficiaryid, ";
                lcsql += "        a.Ctransferamtcategory,";
                lcsql += "        a.Crejectreason,";
                lcsql += "        i.Ctransdesc ctransdesc, ";
                lcsql += "        c.Csessionno,";
                lcsql += "        l.Cisin,l.Ccomments ";
                lcsql += "        ,a.Cmajorreasoncode,";
                lcsql += "        a.cspousedpclientid, ";
                lcsql += "        a.cspousename ";
                lcsql += "   FROM pending_settlement a ";
                lcsql += "         INNER JOIN updfilestatistics b ";
                lcsql += "            ON (a.cfirmid = b.cfirmid ";
                lcsql += "               AND a.cuserid = b.cuserid ";
                lcsql += "               AND a.nprocessnumber = b.nprocessnumber ";
                lcsql += "               AND a.nfileseqnumber = b.ngnfileseqno ";
                lcsql += "               AND a.drecordtime = b.ctotalrecords) ";
                lcsql += "         INNER JOIN camaster c ";
                lcsql += "            ON (a.cdpid = c.cmbdpid ";
                lcsql += "               AND a.cdpclientid = c.cmbclientid) ";
                lcsql += "         INNER JOIN slprofile l ";
                lcsql += "            on a.cisin = l.cisin";
                lcsql += "         INNER JOIN tmmaster i ";
                lcsql += "            ON (a.ctransaction = i.ctransaction) ";
                lcsql += "  WHERE c.cstatus = '95' ";
                lcsql += "    and A.cbackend = :cbackend ";
                lcsql += "    and a.dbizdate = :dbizdate ";
                lcsql += "    and a.ntransstatus = 0 ";
                lcsql += "    and a.nchqty > 0 ";
                // The nvl(column, :p) = :p form lets a null column match as well as a column equal
                // to the bound value; the next two lines use it the same way.
                lcsql += "    and nvl(A.Chsecured, :chsecured) = :chsecured  ";
                lcsql += "    and nvl(A.Chrejected, :chrejected) = :chrejected ";
                lcsql += "    and nvl(A.Chstoped, :chstoped) = :chstoped ";
                lcsql += " Order by A.Cbackend, A.Cmajorreasoncode, A.Ctransaction, A.Cspousedpclientid, A.Cspousename, A.Cisin ";// for sorting

                loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                // The query result sets the starting rows and columns of fileimports; rows for
                // generated files are appended later.
                loLdcommon.moDataadapter.Fill(fileimports);


                // The loops below detect a new group by comparing each row with the previous one,
                // so they depend on this order. ToTable returns a sorted copy, and only the local
                // variable is switched to it.
                tblbentopool.DefaultView.Sort = "cBackend, cContra, cTransaction, cTransacting, cdec, cisin";
                tblbentopool = tblbentopool.DefaultView.ToTable();



                // Main loop state. An empty trancode and dec code make the first row start a file.
                lcTrancode = string.Empty;
                lcDeccode = string.Empty;
                lcMajorreason = string.Empty;
                lcTransacting = string.Empty;
                lcpath = string.Empty;
                vnTransactionqty = 0;
                lcReferenceno = string.Empty;
                currentparent = -1;
                lcpartdetailline = 1;
                lcpartnumber = -1;
                lnTotalpartdetails = -1;
                lnTotaltransactionsbyreason = 0;
                vnCount = 0;
                lnTotallinesbytransfer = 0;


                // Main loop: writes one detail line per row into the file of its group, and closes
                // the previous file with a trailer each time the group changes.
                for (int j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                {
                    // A new file starts on the first row, or when cdescription, cname,
                    // cexzalrifen, cdec or ctrancode differs from the previous row. If rows 0 to 2
                    // share all five values and row 3 has another cdec, rows 0 to 2 go into one
                    // file and row 3 opens a new one.
                    if ((String.IsNullOrEmpty(lcTrancode) && String.IsNullOrEmpty(lcDeccode)) || (lcMajorreason != Convert.ToString(tblbentopool.Rows[j]["cdescription"])) || (lcTransacting != Convert.ToString(tblbentopool.Rows[j]["cname"])) || (currentparent != Convert.ToInt32(tblbentopool.Rows[j]["cexzalrifen"])) || (lcDeccode != Convert.ToString(tblbentopool.Rows[j]["cdec"])) || (lcTrancode != Convert.ToString(tblbentopool.Rows[j]["ctrancode"])))
                    {
                        lcDeccode = Convert.ToString(tblbentopool.Rows[j]["cdec"]);
                        lcTrancode = Convert.ToString(tblbentopool.Rows[j]["ctrancode"]);

                        //remember some variables
                        string oldmajorreason = lcMajorreason;
                        // The previous group's values are kept because the file closed below is
                        // registered under them, after the current fields already hold the new
                        // group.
                        string oldtransacting = lcTransacting;
                        int oldcexzalrifen = currentparent;

                        lcMajorreason = Convert.ToString(tblbentopool.Rows[j]["cdescription"]);
                        lcTransacting = Convert.ToString(tblbentopool.Rows[j]["cname"]);
                        currentparent = Convert.ToInt32(tblbentopool.Rows[j]["cexzalrifen"]);
                        lcReferenceno = Convert.ToString(tblbentopool.Rows[j]["creferanceno"]);

                        // When the offer-for-buy flag is 0, rows with casstrans 3637 get a
                        // customer number built from the financial year. All other rows use the
                        // parent number unchanged.
                        if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637" && tnOfferforbuy == 0)
                        {
                            // For parents of six or more digits, up to three digits are kept from
                            // position 4: 1234567 gives 567, and 123456 gives 56, padded to 056.
                            // Shorter parents are padded whole, so 45 gives 045.
                            if (currentparent.ToString().Trim().Length >= 6)
                            {
                                string lcTmpcontrano = currentparent.ToString().Trim().Substring(4, Math.Min(3, currentparent.ToString().Trim().Length - 4));
                                Convert.ToInt32(lcTmpcontrano);

                                lcTmpcontrano = lcTmpcontrano.Trim();
                                lcTmpcontrano = lcTmpcontrano.PadLeft(3, '0');
                                // The prefix is characters 2-3 and 7-8 of gcFinancialyear, so that
                                // string needs at least nine characters or Substring throws.
                                lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTmpcontrano;
                            }
                            else
                            {
                                string lcTmpcontrano = currentparent.ToString().Trim();
                                lcTmpcontrano = lcTmpcontrano.PadLeft(3, '0');
                                lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTmpcontrano;
                            }
                        }
                        else
                        {
                            lcCustnumber = Convert.ToString(currentparent);
                        }

                        // Counts the rows of the whole table that share the five group values, for
                        // the header. Single quotes are doubled because the values go into a
                        // DataTable filter expression.
                        tblParentreason = tblbentopool.Select("ctrancode = '" + lcTrancode.Replace("'", "''") + "' and cdec = '" + lcDeccode.Replace("'", "''") + "' and cdescription = '" + lcMajorreason.Replace("'", "''") + "' and cname = '" + lcTransacting.Replace("'", "''") + "' and cexzalrifen = " + currentparent.ToString());
                        lnTotaltransactionsbyreason = tblParentreason.Length;



                        // A writer exists only from the second group on. Here the previous file is
                        // finished, closed and registered, and a fresh serial number is taken.
                        if (loStreamwriter != null)
                        {
                            // Converts the accumulated quantity into the trailer figure: an
                            // accumulated 12.5 becomes 12500, which is written twice in the 99
                            // record, padded to 18 digits.
                            vnTransactionqty *= 1000;   // Convert qty to grams
                            // This trailer starts with the process number padded to eight digits
                            // whatever the EDPM version, then record type 99, with fixed zero and
                            // space fillers around the total.
                            loStreamwriter.WriteLine(lnProcessnumber.ToString().Trim().PadLeft(8, '0') + "99" + "".PadLeft(284, '0') + vnTransactionqty.ToString().Trim().PadLeft(18, '0') + "".PadLeft(127, '0') + "".PadLeft(30, ' ') + vnTransactionqty.ToString().Trim().PadLeft(18, '0'));
                            loStreamwriter.Close();

                            // Registers the closed file with its line count, size and last write
                            // time, under the previous group's reason, name and parent.
                            lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcpath, oldmajorreason, oldtransacting, oldcexzalrifen, vnCount, lnTotallinesbytransfer, new FileInfo(lcpath).Length, File.GetLastWriteTime(lcpath));


                            lnTotallinesbytransfer = 0;

                            lcSerialnumber = string.Empty;



                            // Each further file takes the next counter value and commits it
                            // immediately, the same way as the first file.
                            dtslipbook.Rows[0]["cvalue"] = Convert.ToDouble(dtslipbook.Rows[0]["cvalue"]) + 1;

                            lnProcessnumber = Convert.ToInt32(dtslipbook.Rows[0]["cvalue"]);

                            lcSerialnumber = lnProcessnumber.ToString().Trim();


                            lcSerialnumber = tnEdpmversion == 1 ? lcSerialnumber.PadLeft(8, '0') : lcSerialnumber.PadLeft(7, '0');


                            // A new command is created here because the old one still holds the
                            // parameters and the committed transaction of the earlier update.
                            loOraclecommand = loLdcommon.gcConn.CreateCommand();
                            loOraclecommand.CommandType = CommandType.Text;
                            loTransaction = null;

                            // Update the next number in the preference table
                            loTransaction = loLdcommon.gcConn.BeginTransaction();
                            loOraclecommand.Transaction = loTransaction;


                            loOraclecommand.CommandText = "Update preference ";
                            loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                            loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                            loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToInt32(dtslipbook.Rows[0]["cvalue"]));
                            loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                            loParameter3 = loOraclecommand.Parameters.Add("ctrantype", dtslipbook.Rows[0]["ctrantype"]);
                            loParameter4 = loOraclecommand.Parameters.Add("cprefcode", dtslipbook.Rows[0]["cprefcode"]);
                            loParameter5 = loOraclecommand.Parameters.Add("ccode", dtslipbook.Rows[0]["ccode"]);
                            loParameter6 = loOraclecommand.Parameters.Add("cdescription", dtslipbook.Rows[0]["cdescription"]);


                            vnResult = loOraclecommand.ExecuteNonQuery();
                            loTransaction.Commit();


                            // -2 matches no dause value, so the part block below always runs for
                            // the new file's first row and resets the detail line to 1. With -1
                            // that reset would be skipped.
                            lcpartnumber = -2;
                        }

                        // A random name part keeps every file name unique
                        lcpath = lcFolder + "\\" + lcMajorreason.Trim() + "_" + lcTransacting.Trim() + "_" + currentparent.ToString().Trim() + "_" + lcDeccode.Trim() + "_" + lcTrancode.Trim() + "_" + Path.GetRandomFileName() + ".txt";

                        // A failed delete is recorded as a warning and processing continues; the
                        // StreamWriter below overwrites the file's content anyway.
                        try
                        {
                            if (File.Exists(lcpath))
                            {
                                File.Delete(lcpath);
                            }
                        }

                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Unable to delete" + lcpath + ".";

                        }



                        // Each file is added to fileimports as soon as it is opened, with an empty
                        // password.
                        ldRow = fileimports.NewRow();
                        ldRow["cfilename"] = lcpath;
                        ldRow["cfilepassword"] = "";
                        fileimports.Rows.Add(ldRow);

                        loStreamwriter = new StreamWriter(lcpath);
                        //******** Header Starts
                        if (tnEdpmversion == 1)
                        {
                            // Header record 01: serial, DP code, zeros and the group's row count
                            // (six digits for EDPM version 1, five otherwise), then the business
                            // date and ten spaces.
                            loStreamwriter.WriteLine(lcSerialnumber + "01" + tcDpcode.Trim() + "000000" + lnTotaltransactionsbyreason.ToString().PadLeft(6, '0') + lcBizdate + "".PadLeft(10));
                        }
                        else
                        {
                            loStreamwriter.WriteLine(lcSerialnumber + "01" + tcDpcode.Trim() + "0000000000" + lnTotaltransactionsbyreason.ToString().PadLeft(5, '0') + lcBizdate + "".PadLeft(10));

                        }
                        //******** Header ends

                        vnTransactionqty = 0;
                    }


                    // A change in dause starts a new part. The detail line number restarts at 1,
                    // except on the very first row, where it is already 1.
                    if (lcpartnumber != Convert.ToInt32(tblbentopool.Rows[j]["dause"]))
                    {
                        if (lcpartnumber != -1) //donot execute for first time
                        {
                            lcpartdetailline = 1;
                        }

                        lcpartnumber = Convert.ToInt32(tblbentopool.Rows[j]["dause"]);

                        // Counts the rows with this dause across the whole table, not just the
                        // current file. dause is placed in the filter without quotes, so it is
                        // compared as a number.
                        tblPartdetails = tblbentopool.Select("dause = " + lcpartnumber);
                        lnTotalpartdetails = tblPartdetails.Length;

                    }



                    lcQuantity = string.Empty;

                    // Non-XC rows write nchqty times 1000 and add the raw nchqty to the file
                    // total. An nchqty of 2.5 writes 2500, padded to 18 digits for EDPM version 1
                    // and to 15 otherwise.
                    if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]) != "XC")
                    {
                        vnqty = (Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) * 1000);
                        lcQuantity = vnqty.ToString().Trim();

                        lcQuantity = tnEdpmversion == 1 ? lcQuantity.PadLeft(18, '0') : lcQuantity.PadLeft(15, '0');

                        vnTransactionqty = vnTransactionqty + (Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]));

                    }
                    else
                    {
                        //multiply by 1000 to convert to grams and by the transfer conversion

                        vnqty = ((Convert.ToDouble(tblbentopool.Rows[j]["nchqty"])) * 1000) * (Convert.ToDouble(tblbentopool.Rows[j]["ntransferconversion"]));
                        // XC rows also multiply by ntransferconversion, while the total gets
                        // nchqty times 1000 without the conversion.
                        lcQuantity = vnqty.ToString().Trim();

                        lcQuantity = tnEdpmversion == 1 ? lcQuantity.PadLeft(18, '0') : lcQuantity.PadLeft(15, '0');

                        vnTransactionqty = vnTransactionqty + ((Convert.ToDouble(tblbentopool.Rows[j]["nchqty"])) * 1000);

                    }


                    lcsecurityisinshort = Convert.ToString(tblbentopool.Rows[j]["citemno"]);

                    lcDocumentnumber = string.Empty;

                    // When the offer-for-buy flag is 0, document numbers of 3637 rows are rebuilt
                    // with the same year-prefix rule as the customer number. All other rows write
                    // the plain numeric value.
                    if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637" && tnOfferforbuy == 0)
                    {

                        lnDocumentnumber = Convert.ToInt32(tblbentopool.Rows[j]["ndocumentnumber"]);

                        if (lnDocumentnumber.ToString().Trim().Length >= 6)
                        {
                            lnDocumentnumber = Convert.ToInt32(tblbentopool.Rows[j]["ndocumentnumber"]);
                            string vcTempdocnbr = lnDocumentnumber.ToString().Trim().Substring(4, Math.Min(3, lnDocumentnumber.ToString().Trim().Length - 4));
                            Convert.ToInt32(vcTempdocnbr);

                            vcTempdocnbr = vcTempdocnbr.Trim();
                            vcTempdocnbr = vcTempdocnbr.PadLeft(3, '0');
                            // If the first four digits equal gnFinancialyear, the year prefix
                            // replaces them and up to three following digits are kept. Otherwise
                            // the full document number is written. With 1234567 and
                            // gnFinancialyear 1234 the result is the prefix plus 567.
                            if (Convert.ToInt32(tblbentopool.Rows[j]["ndocumentnumber"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                            {
                                lcDocumentnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + vcTempdocnbr;
                            }
                            else
                            {
                                lcDocumentnumber = Convert.ToString(tblbentopool.Rows[j]["ndocumentnumber"]);

                            }
                        }
                        else
                        {
                            lnDocumentnumber = Convert.ToInt32(tblbentopool.Rows[j]["ndocumentnumber"]);

                            string vcTempdocnbr = lnDocumentnumber.ToString().Trim();
                            vcTempdocnbr = vcTempdocnbr.PadLeft(3, '0');
                            lcDocumentnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + vcTempdocnbr;


                        }



                    }
                    else
                    {

                        // Goes through double, so a stored value such as 000123 is written as 123.
                        lcDocumentnumber = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["ndocumentnumber"]));
                    }



                    // Detail record: serial, 1, part line number, 1, transaction type, dause, Y/N
                    // flags for prefix format and physical transfer, trancode, ISIN, quantity,
                    // security short code, document number, part size, business date, client id,
                    // reference, customer number, dause again and tcOtherreason, with fixed
                    // fillers. Several fields are not padded, so column positions depend on the
                    // stored lengths of those values.
                    loStreamwriter.WriteLine(lcSerialnumber + "1" + lcpartdetailline.ToString().PadLeft(6, '0') + "1" + Convert.ToString(tblbentopool.Rows[j]["ctransacttype"]) + lcpartnumber.ToString().PadLeft(8, '0') + (tnPrefixformat == 1 ? "Y" : "N") + (tnPhysicaltransfer == 1 ? "Y" : "N") + Convert.ToString(tblbentopool.Rows[j]["ctrancode"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["cisin"]) + lcQuantity + "".PadRight(9, ' ') + lcsecurityisinshort + lcDocumentnumber + lnTotalpartdetails.ToString().PadLeft(6, '0') + lcBizdate + "".PadRight(24, ' ') + Convert.ToString(tblbentopool.Rows[j]["cdpclientid"]).Trim() + lcReferenceno + lcCustnumber + "".PadLeft(8, ' ') + Convert.ToString(tblbentopool.Rows[j]["dause"]).Trim().PadRight(35, ' ') + "".PadLeft(50, '0') + "".PadLeft(50, ' ') + tcOtherreason.PadRight(35, ' ') + "".PadLeft(24, ' ') + "".PadLeft(400, ' '));


                    // Both counters advance only after the line is written: one per part, one per
                    // file.
                    lcpartdetailline += 1;
                    lnTotallinesbytransfer += 1;

                }//end of loop




                // The last file has no following group to close it, so its trailer is written and
                // the file closed after the loop.
                if (loStreamwriter != null)
                {
                    //Write the last line in the Text file

                    vnTransactionqty *= 1000;   // Convert to gram
                    // Same 99 record shape as the in-loop trailer, with the process number padded
                    // to eight and the total repeated at the end.
                    loStreamwriter.WriteLine(lnProcessnumber.ToString().Trim().PadLeft(8, '0') + "99" + "".PadLeft(267, '0') + vnTransactionqty.ToString().Trim().PadLeft(18, '0') + "".PadLeft(144, '0') + "".PadLeft(30, ' ') + vnTransactionqty.ToString().Trim().PadLeft(18, '0'));
                    loStreamwriter.Close();

                    // Registered under the current group values, since no later group replaced
                    // them.
                    lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcpath).Length, File.GetLastWriteTime(lcpath));
                }



                // Offer-for-buy mode writes two more sets of files grouped only by cdescription,
                // then one OFB file for the 3637 rows.
                if (tnOfferforbuy == 1)
                {

                    lnProcessnumber = 1;

                    lcTempdocnbr = string.Empty;

                    // Rows.Find matches against dtslipbook's primary key, which must have four
                    // columns in this order; without a primary key Find throws. If no counter row
                    // exists for the description, the export stops with
                    // Nsdlexport_Missingslipbook.
                    lrOfferrow = dtslipbook.Rows.Find(new object[] { Convert.ToString(tblbentopool.Rows[0]["cdescription"]), "bentoupdate", "offerforbuy", 1 });

                    if (lrOfferrow == null)
                    {
                        loLdcommon.gcErrormessage = "Nsdlexport_Missingslipbook";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();   // Close the connection
                        }
                        return null;
                    }

                    // The offer serial is the row's start number plus its counter, and the counter
                    // then advances: nstartno 5000 and cvalue 12 give 5012 and leave 13.
                    lnProcessnumber = Convert.ToInt32(lrOfferrow["nstartno"]) + Convert.ToInt32(lrOfferrow["cvalue"]);
                    lrOfferrow["cvalue"] = Convert.ToInt32(lrOfferrow["cvalue"]) + 1;


                    // Reuses the last command from the main loop after clearing its parameters, so
                    // the update carries only this call's values.
                    loOraclecommand.CommandType = CommandType.Text;
                    loTransaction = loLdcommon.gcConn.BeginTransaction();
                    loOraclecommand.Transaction = loTransaction;

                    loOraclecommand.CommandText = "Update preference ";
                    loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                    loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                    loOraclecommand.Parameters.Clear();

                    loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToDouble(lrOfferrow["cvalue"]));
                    loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                    // ctrantype comes from the first row's cname, not from the slipbook row.
                    loParameter3 = loOraclecommand.Parameters.Add("ctrantype", Convert.ToString(tblbentopool.Rows[0]["cname"]));
                    loParameter4 = loOraclecommand.Parameters.Add("cprefcode", Convert.ToDouble(lrOfferrow["cprefcode"]));
                    loParameter5 = loOraclecommand.Parameters.Add("ccode", Convert.ToString(lrOfferrow["ccode"]));
                    loParameter6 = loOraclecommand.Parameters.Add("cdescription", Convert.ToString(lrOfferrow["cdescription"]));

                    vnResult = loOraclecommand.ExecuteNonQuery();
                    loTransaction.Commit();

                    // The name is built from the first row's description, ctrantype and parent
                    // plus a random part.
                    lcOfferpath = (lcFolder + "\\" + Convert.ToString(tblbentopool.Rows[0]["cdescription"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[0]["ctrantype"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]) + "_" + Path.GetRandomFileName() + ".txt");

                    loStreamwriter = new StreamWriter(lcOfferpath);

                    ldRow = fileimports.NewRow();
                    ldRow["cfilename"] = lcOfferpath;
                    ldRow["cfilepassword"] = "";
                    fileimports.Rows.Add(ldRow);


                    part = 1;

                    if (tnEdpmversion == 1)
                    {
                        // The header count here is the value the main loop left in
                        // lnTotaltransactionsbyreason, which is the row count of its last group.
                        // The DP code is upper-cased in offer headers.
                        loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(8, '0') + "01" + tcDpcode.Trim().ToUpper() + "000000" + lnTotaltransactionsbyreason.ToString().PadLeft(6, '0') + lcBizdate + "".PadLeft(10, ' '));
                    }
                    else
                    {
                        loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "01" + tcDpcode.Trim().ToUpper() + "0000000000" + lnTotaltransactionsbyreason.ToString().PadLeft(5, '0') + lcBizdate + "".PadLeft(10, ' '));
                    }

                    // Customer number for 3637 rows: names 92193, 41586 and 72120 keep the parent
                    // unchanged. All others take the year prefix plus digits 4-6 of the parent
                    // padded to seven, so 123456 pads to 0123456 and gives 456.
                    if (Convert.ToString(tblbentopool.Rows[0]["casstrans"]).Trim() == "3637")
                    {

                        if (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "92193" || (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "41586" || (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "72120")))
                        {
                            lcCustnumber = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim();

                        }
                        else if (Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Length >= 6)
                        {
                            lcTempdocnbr = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                            lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTempdocnbr;

                        }
                        else
                        {
                            lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                        }



                    }
                    else
                    {
                        lcCustnumber = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim();

                    }

                    // State for the first offer loop. lcMajorreason still holds the last group's
                    // description from the main loop, and that decides whether row 0 starts a new
                    // file.
                    lnTotallinesbytransfer = 0;
                    lcTransacting = Convert.ToString(tblbentopool.Rows[0]["cname"]);
                    currentparent = Convert.ToInt32(tblbentopool.Rows[0]["cexzalrifen"]);
                    offerforbuyexists = false;
                    part = 1;
                    lcOfferquantity = string.Empty;

                    // First offer loop: writes record-2 detail lines for rows with non-zero
                    // nchqty, and opens a new file each time cdescription changes.
                    for (int j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                    {
                        // Any 3637 row enables the OFB file written at the end, even one with zero
                        // quantity.
                        if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637")
                        {
                            offerforbuyexists = true;
                        }

                        // A change of description closes the open file, adding a trailer only if
                        // the file received detail lines, and then prepares the next file.
                        if (lcMajorreason != Convert.ToString(tblbentopool.Rows[j]["cdescription"]))
                        {
                            if (part != 1)
                            {
                                // The trailer total is vnTransactionqty times 1000, written twice
                                // in the 99 record.
                                lcOfferquantity = Convert.ToString(vnTransactionqty * 1000);

                                if (tnEdpmversion == 1)
                                {
                                    lcOfferquantity = lcOfferquantity.PadLeft(18, '0');
                                    // The EDPM version 1 trailer uses 18-digit fields; the other
                                    // branch uses 15-digit fields with zero fillers of different
                                    // sizes.
                                    loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(8, '0') + "99" + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(15, '0') + lcOfferquantity + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(90, '0') + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(36, '0') + "".PadLeft(90, '0') + "".PadLeft(54, '0') + "".PadLeft(30, ' ') + lcOfferquantity);
                                }
                                else
                                {
                                    lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                                    loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "99" + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + lcOfferquantity + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(75, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(120, '0') + "".PadLeft(270, '0') + "".PadLeft(30, ' ') + lcOfferquantity);
                                }
                            }


                            if (loStreamwriter != null)
                            {
                                loStreamwriter.Close();

                                // Registered under the outgoing group's reason, name and parent,
                                // which are replaced only further down.
                                lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcOfferpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcOfferpath).Length, File.GetLastWriteTime(lcOfferpath));

                                lnTotallinesbytransfer = 0;
                            }

                            if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637")
                            {
                                if (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "92193" || (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "41586" || (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "72120")))
                                {
                                    lcCustnumber = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim();

                                }
                                else if (Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Length >= 6)
                                {
                                    lcTempdocnbr = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                                    lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTempdocnbr;

                                }
                                else
                                {
                                    lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                                }


                            }
                            else
                            {
                                lcCustnumber = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim();

                            }


                            // Count the lines and the quantity of the new group
                            lnTotaltransactionsbyreason = 0;
                            // The forward scan stops at the first row with another description, so
                            // only the adjacent run from j counts. Zero-quantity rows are skipped
                            // and XC rows are scaled by ntransferconversion. For example,
                            // quantities 2, 0 and XC 3 with conversion 0.5 give a count of 2 and a
                            // total of 3.5.
                            vnTransactionqty = 0;

                            for (int k = j; k <= tblbentopool.Rows.Count - 1; k++)
                            {
                                if (!(Convert.ToString(tblbentopool.Rows[j]["cdescription"]) == Convert.ToString(tblbentopool.Rows[k]["cdescription"])))
                                {
                                    break;
                                }

                                if (Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]) != 0)
                                {
                                    lnTotaltransactionsbyreason++;

                                    if (Convert.ToString(tblbentopool.Rows[k]["casstrans"]).Trim() == "XC")
                                    {
                                        vnTransactionqty += Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]) * Convert.ToDouble(tblbentopool.Rows[k]["ntransferconversion"]);
                                    }
                                    else
                                    {
                                        vnTransactionqty += Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]);
                                    }
                                }
                            }


                            // Each description needs its own counter row. If one is missing, the
                            // export stops, and the files already written stay on disk and in
                            // fileimports.
                            lrOfferrow = dtslipbook.Rows.Find(new object[] { Convert.ToString(tblbentopool.Rows[j]["cdescription"]), "bentoupdate", "offerforbuy", 1 });

                            if (lrOfferrow == null)
                            {
                                loLdcommon.gcErrormessage = "Nsdlexport_Missingslipbook";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();   // Close the connection
                                }
                                return null;
                            }

                            // Same serial rule as above: start number plus counter, then the
                            // counter advances and is committed.
                            lnProcessnumber = Convert.ToInt32(lrOfferrow["nstartno"]) + Convert.ToInt32(lrOfferrow["cvalue"]);
                            lrOfferrow["cvalue"] = Convert.ToInt32(lrOfferrow["cvalue"]) + 1;


                            loOraclecommand.CommandType = CommandType.Text;
                            loTransaction = loLdcommon.gcConn.BeginTransaction();
                            loOraclecommand.Transaction = loTransaction;

                            loOraclecommand.CommandText = "Update preference ";
                            loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                            loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                            loOraclecommand.Parameters.Clear();

                            loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToDouble(lrOfferrow["cvalue"]));
                            loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                            loParameter3 = loOraclecommand.Parameters.Add("ctrantype", Convert.ToString(tblbentopool.Rows[j]["cname"]));
                            loParameter4 = loOraclecommand.Parameters.Add("cprefcode", Convert.ToDouble(lrOfferrow["cprefcode"]));
                            loParameter5 = loOraclecommand.Parameters.Add("ccode", Convert.ToString(lrOfferrow["ccode"]));
                            loParameter6 = loOraclecommand.Parameters.Add("cdescription", Convert.ToString(lrOfferrow["cdescription"]));

                            vnResult = loOraclecommand.ExecuteNonQuery();
                            loTransaction.Commit();

                            lcOfferpath = (lcFolder + "\\" + Convert.ToString(tblbentopool.Rows[j]["cdescription"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[j]["ctrantype"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]) + "_" + Path.GetRandomFileName() + ".txt");

                            loStreamwriter = new StreamWriter(lcOfferpath);
                            ldRow = fileimports.NewRow();
                            ldRow["cfilename"] = lcOfferpath;
                            ldRow["cfilepassword"] = "";
                            fileimports.Rows.Add(ldRow);

                            part = 1;
                            // The group fields are updated only now, after the old file has been
                            // registered with the previous values.
                            lcMajorreason = Convert.ToString(tblbentopool.Rows[j]["cdescription"]);
                            lcTransacting = Convert.ToString(tblbentopool.Rows[j]["cname"]);
                            currentparent = Convert.ToInt32(tblbentopool.Rows[j]["cexzalrifen"]);

                            if (tnEdpmversion == 1)
                            {
                                // The header carries the count from the forward scan for the new
                                // description.
                                loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(8, '0') + "01" + tcDpcode.Trim().ToUpper() + "000000" + lnTotaltransactionsbyreason.ToString().PadLeft(6, '0') + lcBizdate + "".PadLeft(10, ' '));
                            }
                            else
                            {
                                loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "01" + tcDpcode.Trim().ToUpper() + "0000000000" + lnTotaltransactionsbyreason.ToString().PadLeft(5, '0') + lcBizdate + "".PadLeft(10, ' '));
                            }
                        }

                        // Zero-quantity rows write nothing and leave both part and the line count
                        // unchanged.
                        if (Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) != 0)
                        {
                            lcIsin = Convert.ToString(tblbentopool.Rows[j]["cisin"]);
                            lcpartnumber = Convert.ToInt32(tblbentopool.Rows[j]["dause"]);

                            if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]) == "XC")
                            {
                                // XC quantities are multiplied by ntransferconversion and by 1000:
                                // 3 with conversion 0.5 writes 1500.
                                lcOfferquantity = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) * Convert.ToDouble(tblbentopool.Rows[j]["ntransferconversion"]) * 1000);
                            }
                            else
                            {
                                lcOfferquantity = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) * 1000);
                            }

                            lcReferenceno = Convert.ToString(tblbentopool.Rows[j]["creferanceno"]);

                            if (tnEdpmversion == 1)
                            {
                                lcOfferquantity = lcOfferquantity.PadLeft(18, '0');
                                // Offer detail record: process number, 1, line number in the file,
                                // kind 2, transaction type, dause, prefix and physical transfer
                                // flags, menu code padded to eight, ISIN padded to twelve,
                                // quantity, DP code, reference, customer number, file row count,
                                // business date, dause and fillers.
                                loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(8, '0') + "1" + part.ToString().PadLeft(6, '0') + "2" + Convert.ToString(tblbentopool.Rows[j]["ctransacttype"]) + lcpartnumber.ToString().PadLeft(8, '0') + (tnPrefixformat == 1 ? "Y" : "N") + (tnPhysicaltransfer == 1 ? "Y" : "N") + Convert.ToString(tblbentopool.Rows[j]["cdpmmenucode"]).PadLeft(8, '0') + lcIsin.PadRight(12, ' ') + lcOfferquantity + tcDpcode.PadLeft(8, ' ') + lcReferenceno + lcCustnumber + lnTotaltransactionsbyreason.ToString().PadLeft(6, '0') + lcBizdate + "".PadLeft(49, ' ') + lcpartnumber.ToString().PadRight(35, ' ') + "".PadLeft(135, '0') + "".PadLeft(24, ' ') + "".PadLeft(400, ' '));
                            }
                            else
                            {
                                lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                                // The non-version-1 layout leaves out type, dause and flags, and
                                // uses five-digit line numbers and 15-digit quantities.
                                loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "1" + part.ToString().PadLeft(5, '0') + "2" + "".PadLeft(7, ' ') + Convert.ToString(tblbentopool.Rows[j]["cdpmmenucode"]).PadLeft(8, '0') + lcIsin.PadRight(12, ' ') + lcOfferquantity + "".PadLeft(10, ' ') + lcReferenceno + lcCustnumber + lcBizdate + "".PadLeft(6, ' ') + "".PadLeft(41, ' ') + lcpartnumber.ToString().PadRight(20, ' ') + "".PadLeft(35, '0') + "".PadLeft(73, '0'));
                            }

                            // part counts the lines in the current file; a value above 1 later
                            // means the file needs a trailer.
                            part += 1;
                            lnTotallinesbytransfer += 1;
                        }
                    }



                    // Finishes the last file of the loop the same way a description change does.
                    if (part != 1)
                    {

                        vnqty = vnTransactionqty * 1000;   // Convert to gram
                        lcOfferquantity = vnqty.ToString().Trim();

                        if (tnEdpmversion == 1)
                        {
                            lcOfferquantity = lcOfferquantity.PadLeft(18, '0');
                            loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(8, '0') + "99" + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(15, '0') + lcOfferquantity + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(90, '0') + "".PadLeft(18, '0') + "".PadLeft(18, '0') + "".PadLeft(36, '0') + "".PadLeft(90, '0') + "".PadLeft(54, '0') + "".PadLeft(30, ' ') + lcOfferquantity);

                        }
                        else
                        {
                            lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                            loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "99" + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + lcOfferquantity + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(75, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(120, '0') + "".PadLeft(270, '0') + "".PadLeft(30, ' ') + lcOfferquantity);

                        }



                    }

                    if (loStreamwriter != null)
                    {
                        loStreamwriter.Close();
                    }

                    // lcOfferpath names the last file opened in this phase, since it was set
                    // before the loop and at every description change.
                    lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcOfferpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcOfferpath).Length, File.GetLastWriteTime(lcOfferpath));


                    // Second set of offer files
                    lnProcessnumber = 1;

                    // Second offer set: the same description grouping, written as H, D and T
                    // records with 15-digit fields and _B_ in each file name. A new counter value
                    // is taken, so B files get serial numbers of their own from the same counter
                    // rows.
                    lrOfferrow = dtslipbook.Rows.Find(new object[] { Convert.ToString(tblbentopool.Rows[0]["cdescription"]), "bentoupdate", "offerforbuy", 1 });

                    if (lrOfferrow == null)
                    {
                        loLdcommon.gcErrormessage = "Nsdlexport_Missingslipbook";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();   // Close the connection
                        }
                        return null;
                    }

                    lnProcessnumber = Convert.ToInt32(lrOfferrow["nstartno"]) + Convert.ToInt32(lrOfferrow["cvalue"]);
                    lrOfferrow["cvalue"] = Convert.ToInt32(lrOfferrow["cvalue"]) + 1;


                    loOraclecommand.CommandType = CommandType.Text;
                    loTransaction = loLdcommon.gcConn.BeginTransaction();
                    loOraclecommand.Transaction = loTransaction;

                    loOraclecommand.CommandText = "Update preference ";
                    loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                    loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                    loOraclecommand.Parameters.Clear();

                    loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToDouble(lrOfferrow["cvalue"]));
                    loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                    loParameter3 = loOraclecommand.Parameters.Add("ctrantype", Convert.ToString(tblbentopool.Rows[0]["cname"]));
                    loParameter4 = loOraclecommand.Parameters.Add("cprefcode", Convert.ToDouble(lrOfferrow["cprefcode"]));
                    loParameter5 = loOraclecommand.Parameters.Add("ccode", Convert.ToString(lrOfferrow["ccode"]));
                    loParameter6 = loOraclecommand.Parameters.Add("cdescription", Convert.ToString(lrOfferrow["cdescription"]));

                    vnResult = loOraclecommand.ExecuteNonQuery();
                    loTransaction.Commit();

                    lcOfferpath = (lcFolder + "\\" + Convert.ToString(tblbentopool.Rows[0]["cdescription"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[0]["ctrantype"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]) + "_B_" + Path.GetRandomFileName() + ".txt");

                    loStreamwriter = new StreamWriter(lcOfferpath);

                    ldRow = fileimports.NewRow();
                    ldRow["cfilename"] = lcOfferpath;
                    ldRow["cfilepassword"] = "";
                    fileimports.Rows.Add(ldRow);

                    part = 1;

                    loStreamwriter.WriteLine("");
                    // Header H: process number padded to seven, the first row's client id in upper
                    // case, the row count left by the previous phase as five digits, and N. It is
                    // preceded by a blank line.
                    loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "H" + Convert.ToString(tblbentopool.Rows[0]["cdpclientid"]).Trim().ToUpper() + lnTotaltransactionsbyreason.ToString().PadLeft(5, '0') + "N");

                    if (Convert.ToString(tblbentopool.Rows[0]["casstrans"]).Trim() == "3637")
                    {
                        if (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "92193" || (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "41586" || (Convert.ToString(tblbentopool.Rows[0]["cname"]).Trim() == "72120")))
                        {
                            lcCustnumber = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim();
                        }
                        else if (Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Length >= 6)
                        {
                            lcTempdocnbr = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                            lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTempdocnbr;
                        }
                        else
                        {
                            lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);
                        }
                    }
                    else
                    {
                        lcCustnumber = Convert.ToString(tblbentopool.Rows[0]["cexzalrifen"]).Trim();
                    }

                    // lcMajorreason is not reset here; it keeps the last description from the
                    // first offer loop, and that decides whether row 0 starts a new B file.
                    lcTransacting = Convert.ToString(tblbentopool.Rows[0]["cname"]);
                    currentparent = Convert.ToInt32(tblbentopool.Rows[0]["cexzalrifen"]);
                    lnTotallinesbytransfer = 0;
                    part = 1;

                    for (int j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                    {
                        if (lcMajorreason != Convert.ToString(tblbentopool.Rows[j]["cdescription"]))
                        {
                            if (part != 1)
                            {
                                lcOfferquantity = Convert.ToString(vnTransactionqty * 1000);
                                lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                                // The T trailer puts the total once among the zero fields and
                                // again at the end, after seven spaces.
                                loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "T" + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(75, '0') + lcOfferquantity + "".PadLeft(45, '0') + "".PadLeft(7, ' ') + lcOfferquantity);
                            }

                            if (loStreamwriter != null)
                            {
                                // B files end with a blank line, matching the blank line written
                                // before each header.
                                loStreamwriter.WriteLine("");
                                loStreamwriter.Close();
                            }

                            // Registers the closed B file; name and parent switch right after
                            // this, while lcMajorreason switches only once the new file is open.
                            lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcOfferpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcOfferpath).Length, File.GetLastWriteTime(lcOfferpath));

                            lnTotallinesbytransfer = 0;
                            lcTransacting = Convert.ToString(tblbentopool.Rows[j]["cname"]);
                            currentparent = Convert.ToInt32(tblbentopool.Rows[j]["cexzalrifen"]);

                            if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637")
                            {
                                if (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "92193" || (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "41586" || (Convert.ToString(tblbentopool.Rows[j]["cname"]).Trim() == "72120")))
                                {
                                    lcCustnumber = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim();
                                }
                                else if (Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Length >= 6)
                                {
                                    lcTempdocnbr = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);

                                    lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTempdocnbr;
                                }
                                else
                                {
                                    lcCustnumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3);
                                }
                            }
                            else
                            {
                                lcCustnumber = Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim();
                            }

                            // Count the lines and the quantity of the new group
                            lnTotaltransactionsbyreason = 0;
                            vnTransactionqty = 0;

                            for (int k = j; k <= tblbentopool.Rows.Count - 1; k++)
                            {
                                if (!(Convert.ToString(tblbentopool.Rows[j]["cdescription"]) == Convert.ToString(tblbentopool.Rows[k]["cdescription"])))
                                {
                                    break;
                                }

                                if (Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]) != 0)
                                {
                                    lnTotaltransactionsbyreason++;

                                    if (Convert.ToString(tblbentopool.Rows[k]["casstrans"]).Trim() == "XC")
                                    {
                                        vnTransactionqty += Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]) * Convert.ToDouble(tblbentopool.Rows[k]["ntransferconversion"]);
                                    }
                                    else
                                    {
                                        vnTransactionqty += Convert.ToDouble(tblbentopool.Rows[k]["nchqty"]);
                                    }
                                }
                            }

                            // Each new B file takes its own counter value, and the update is
                            // committed before the file is created.
                            lrOfferrow = dtslipbook.Rows.Find(new object[] { Convert.ToString(tblbentopool.Rows[j]["cdescription"]), "bentoupdate", "offerforbuy", 1 });

                            if (lrOfferrow == null)
                            {
                                loLdcommon.gcErrormessage = "Nsdlexport_Missingslipbook";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();   // Close the connection
                                }
                                return null;
                            }

                            lnProcessnumber = Convert.ToInt32(lrOfferrow["nstartno"]) + Convert.ToInt32(lrOfferrow["cvalue"]);
                            lrOfferrow["cvalue"] = Convert.ToInt32(lrOfferrow["cvalue"]) + 1;


                            loOraclecommand.CommandType = CommandType.Text;
                            loTransaction = loLdcommon.gcConn.BeginTransaction();
                            loOraclecommand.Transaction = loTransaction;

                            loOraclecommand.CommandText = "Update preference ";
                            loOraclecommand.CommandText += "   Set cvalue = :cnumber ";
                            loOraclecommand.CommandText += " Where cFirmnumber = :cfirm   And ctrantype = :ctrantype   And cprefcode = :cprefcode ";

                            loOraclecommand.Parameters.Clear();

                            loParameter1 = loOraclecommand.Parameters.Add("cnumber", Convert.ToDouble(lrOfferrow["cvalue"]));
                            loParameter2 = loOraclecommand.Parameters.Add("cfirm", loLdcommon.gcFirmnumber);
                            loParameter3 = loOraclecommand.Parameters.Add("ctrantype", Convert.ToString(tblbentopool.Rows[j]["cname"]));
                            loParameter4 = loOraclecommand.Parameters.Add("cprefcode", Convert.ToDouble(lrOfferrow["cprefcode"]));
                            loParameter5 = loOraclecommand.Parameters.Add("ccode", Convert.ToString(lrOfferrow["ccode"]));
                            loParameter6 = loOraclecommand.Parameters.Add("cdescription", Convert.ToString(lrOfferrow["cdescription"]));

                            vnResult = loOraclecommand.ExecuteNonQuery();
                            loTransaction.Commit();

                            lcOfferpath = (lcFolder + "\\" + Convert.ToString(tblbentopool.Rows[j]["cdescription"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[j]["ctrantype"]).Trim() + "_" + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]) + "_B_" + Path.GetRandomFileName() + ".txt");

                            loStreamwriter = new StreamWriter(lcOfferpath);
                            ldRow = fileimports.NewRow();
                            ldRow["cfilename"] = lcOfferpath;
                            ldRow["cfilepassword"] = "";
                            fileimports.Rows.Add(ldRow);

                            part = 1;
                            lcMajorreason = Convert.ToString(tblbentopool.Rows[j]["cdescription"]);

                            loStreamwriter.WriteLine("");
                            // Header for the new B file, using this row's client id and the count
                            // just scanned.
                            loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "H" + Convert.ToString(tblbentopool.Rows[j]["cdpclientid"]).Trim().ToUpper() + lnTotaltransactionsbyreason.ToString().PadLeft(5, '0') + "N");
                        }

                        if (Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) != 0)
                        {
                            lcIsin = Convert.ToString(tblbentopool.Rows[j]["cisin"]);
                            lcpartnumber = Convert.ToInt32(tblbentopool.Rows[j]["dause"]);

                            if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]) == "XC")
                            {
                                lcOfferquantity = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) * Convert.ToDouble(tblbentopool.Rows[j]["ntransferconversion"]) * 1000);
                            }
                            else
                            {
                                lcOfferquantity = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) * 1000);
                            }

                            lcReferenceno = Convert.ToString(tblbentopool.Rows[j]["creferanceno"]);

                            lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                            // D detail: process number, line number padded to five, 2, seven
                            // spaces, ISIN padded to twelve, 15-digit quantity, reference,
                            // customer number, business date, fillers, dause padded to twenty, and
                            // 400 trailing spaces.
                            loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "D" + part.ToString().PadLeft(5, '0') + "2" + "".PadLeft(7, ' ') + lcIsin.PadRight(12, ' ') + lcOfferquantity + lcReferenceno + lcCustnumber + lcBizdate + "".PadLeft(25, ' ') + lcpartnumber.ToString().PadRight(20, ' ') + "".PadLeft(30, '0') + "".PadLeft(400, ' '));

                            part += 1;
                            lnTotallinesbytransfer += 1;
                        }
                    }

                    if (part != 1)
                    {
                        vnqty = vnTransactionqty * 1000;   // Convert to gram
                        lcOfferquantity = vnqty.ToString().Trim();
                        lcOfferquantity = lcOfferquantity.PadLeft(15, '0');
                        // Closing T record for the last B file, built the same way as inside the
                        // loop.
                        loStreamwriter.WriteLine(lnProcessnumber.ToString().PadLeft(7, '0') + "T" + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(15, '0') + "".PadLeft(75, '0') + lcOfferquantity + "".PadLeft(45, '0') + "".PadLeft(7, ' ') + lcOfferquantity);
                    }

                    if (loStreamwriter != null)
                    {
                        loStreamwriter.WriteLine("");
                        loStreamwriter.Close();
                    }

                    // Registers the last B file under the description, name and parent of the
                    // final group.
                    lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentopoolfile", lcOfferpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcOfferpath).Length, File.GetLastWriteTime(lcOfferpath));


                    // Offer for buy file for the offer transactions
                    if (offerforbuyexists)
                    {
                        // OFB file: a single file for the whole table, opened at the first 3637
                        // row, with one line for each 3637 row that has a non-zero quantity.
                        lbOfferfilecreated = false;
                        lnTotallinesbytransfer = 0;

                        for (int j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                        {
                            // Name and parent follow every row, so the registration below uses
                            // those of the last row.
                            lcTransacting = Convert.ToString(tblbentopool.Rows[j]["cname"]);
                            currentparent = Convert.ToInt32(tblbentopool.Rows[j]["cexzalrifen"]);

                            if (!lbOfferfilecreated)
                            {
                                if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637")
                                {
                                    lbOfferfilecreated = true;

                                    // The path is OFB, the branch code padded to four, and digits
                                    // 4-6 of the parent padded to seven: parent 1234567 at branch
                                    // 12 gives OFB0012567.txt. This name has no random part, so an
                                    // existing file is deleted first.
                                    lcOfferpath = lcFolder + "\\OFB" + Convert.ToString(tblbentopool.Rows[j]["cbranchcode"]).Trim().PadLeft(4, '0') + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(4, 3) + ".txt";

                                    ldRow = fileimports.NewRow();
                                    ldRow["cfilename"] = lcOfferpath;
                                    ldRow["cfilepassword"] = "";
                                    fileimports.Rows.Add(ldRow);

                                    try
                                    {
                                        if (File.Exists(lcOfferpath))
                                        {
                                            File.Delete(lcOfferpath);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        loLdcommon.gcWarningmessage = "Unable to delete" + lcOfferpath + ".";
                                    }

                                    loStreamwriter = new StreamWriter(lcOfferpath);
                                }
                            }

                            if (Convert.ToDouble(tblbentopool.Rows[j]["nchqty"]) != 0)
                            {
                                if (Convert.ToString(tblbentopool.Rows[j]["casstrans"]).Trim() == "3637")
                                {
                                    // Inside this block tnOfferforbuy is 1, so the first branch
                                    // always runs and writes the parent padded to seven in full.
                                    // Then come the certificate number padded to six, the folio
                                    // padded right to ten, and nchqty as text padded to seven.
                                    loStreamwriter.WriteLine(Convert.ToString(tblbentopool.Rows[j]["cbranchcode"]).Trim().PadLeft(4, '0') + (tnOfferforbuy == 1 ? Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).PadLeft(7, '0').Substring(0, 4) + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).PadLeft(7, '0').Substring(4, 3) : loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + Convert.ToString(tblbentopool.Rows[j]["cexzalrifen"]).Trim().PadLeft(7, '0').Substring(3, 4)) + Convert.ToString(tblbentopool.Rows[j]["ccertno"]).Trim().PadLeft(6, '0').Substring(0, 6) + Convert.ToString(tblbentopool.Rows[j]["cfoliono"]).PadRight(10, ' ') + Convert.ToString(tblbentopool.Rows[j]["nchqty"]).Trim().PadLeft(7, '0'));
                                    lnTotallinesbytransfer += 1;
                                }
                            }
                        }

                        if (loStreamwriter != null)
                        {
                            loStreamwriter.Close();
                        }

                        // Registered under bentoofferfile instead of bentopoolfile.
                        lcTmFile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "bentoofferfile", lcOfferpath, lcMajorreason, lcTransacting, currentparent, vnCount, lnTotallinesbytransfer, new FileInfo(lcOfferpath).Length, File.GetLastWriteTime(lcOfferpath));
                    }
                }

                // Success is reported only here; every early return leaves a different message.
                loLdcommon.gcErrormessage = "OK";

                return fileimports;
            }

            catch (Exception ex)
            {
                int vnlinenumber = 0;

                // Stack traces carry line numbers only when debug symbols are available, so
                // without them the number stays 0. The pattern also requires the line number at
                // the very end of the trace.
                if (Regex.IsMatch(ex.StackTrace, @"line \d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+$").Index > 0)
                        vnlinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @"line (\d+)$").Groups[1].Value);
                }

                // The message combines the exception text, the method name and the extracted line
                // number, and the same text is written to the error log.
                loLdcommon.gcErrormessage = "Nsdlexport Error for " + ex.Message + Environment.NewLine + "Error : " + MethodBase.GetCurrentMethod().Name + " in Line Number " + vnlinenumber;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                // Closes whichever file was open when the failure happened. Files already written
                // are not removed and remain listed nowhere, since null is returned.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }

                // As with the early returns, the shared connection is left closed and the caller
                // receives null.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();   // Close the connection
                }

                return null;
            }
        }

    }
}
