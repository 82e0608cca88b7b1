/*
 * Turns a dividend allocation held in an XML file into a text file of journal voucher legs, sends
 * that file to a server, and has an Oracle stored procedure load it before a query reads back the
 * result. SaveCorpobendivjvexport runs the whole path in one call. It checks the open connection,
 * the process bitness and its inputs, then reads the XML into a DataTable. For each row it writes
 * two legs, plus two TDS legs when a TDS amount arises, then uploads the file and runs the
 * procedure inside a transaction. Status and errors travel through
 * loldclasslibrary.gcErrormessage, and the shared connection in loldclasslibrary.gcConn is closed
 * before every return taken after it was found open.
 */
using System;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// Returns the DataTable filled by the closing query on success, and null on any failed
        /// check or exception, so the caller must read gcErrormessage for the reason. The
        /// connection must already be open on entry, because the method never opens it.
        /// </summary>
        public System.Data.DataTable SaveCorpobendivjvexport(Ldcommon.ldclasslibrary loldclasslibrary, string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcXmlFilename, string tcFilepath, string tcExchcode, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, string tcSeriescode, string tcSeriestag, DateTime tdUpdatedate, DateTime tdJvDate, int tnMarkDebitQty, double tnRatepershare, bool tlBendividend, bool tlScripwisealloc, string tcTdsaccount, double tnTdsrate)
        {
            string loDestination = string.Empty;
            string lcncsqlstr = string.Empty;
            System.IO.StreamWriter sw = null;
            // Declared outside the try and started only after the upload succeeds, so no
            // transaction exists during the file checks and the writing.
            Oracle.ManagedDataAccess.Client.OracleTransaction lotransaction = null;
            string lcDmpfilepath;
            System.Data.DataTable laccpetrow;
            bool llCreatedirectory;
            string lcLocalfilepath;
            bool lldefaultnarration;
            string lcNarration1;
            string lcNarration2;
            string lcNarration3;
            string lcLastvouchernumber;
            int lnAmounttype;
            int lnAmountlegid;
            int lnAdj;
            uint lnSlno;
            int lnI;
            System.Collections.Generic.List<string> LSTVOUCHERNUMBER;

            try
            {
                lcDmpfilepath = string.Empty;
                laccpetrow = new System.Data.DataTable();
                // Without an open connection nothing else can run, so this is the one early return
                // that leaves the connection untouched.
                if ((int)(loldclasslibrary.gcConn.State) != (int)System.Data.ConnectionState.Open)
                {
                    // Every failed check below follows the same pattern: a coded message goes into
                    // gcErrormessage, the connection is closed if open, and null is returned
                    // instead of throwing to the caller.
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(1) + "";
                    return null;
                }
                // A 32-bit process on a 64-bit system is turned away before any file is read or
                // written.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "" + Convert.ToChar(205) + "";
                        if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }
                // A blank XML path is rejected before File.Exists, so the message built in the
                // next check never calls Trim on a null name.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(6402181) + "";
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Only the file's existence is checked here. Its content is first parsed by
                // ReadXml below, so a malformed file shows up as an exception handled by the catch
                // block.
                if (System.IO.File.Exists(tcXmlFilename) == false)
                {
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(6402268) + "" + tcXmlFilename.Trim() + "" + Convert.ToChar(443218) + "";
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // A rate of zero means no TDS legs are written at all. A positive rate needs a TDS
                // account, because that account receives the second TDS leg in the loop.
                if (tnTdsrate < 0)
                {
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(6402303) + "" + tnTdsrate + "" + Convert.ToChar(6402322) + "";
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (tnTdsrate > 0 & string.IsNullOrEmpty(tcTdsaccount))
                {
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(6402377) + "";
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // The loop reads the columns a_accode, n_amount, t_dramt, n_partial, n_seqnumber,
                // n_bowqty and d_dpiacc, and d_checkdate in scrip-wise mode. A missing column
                // makes the row indexer throw, and the catch block then returns null.
                System.Data.XmlReadMode readMode = laccpetrow.ReadXml(tcXmlFilename);
                llCreatedirectory = loldclasslibrary.Createdirectory(tcFilepath);
                if (llCreatedirectory == false)
                {
                    loldclasslibrary.gcErrormessage = "" + Convert.ToChar(1592531) + "";
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // A blank or all-space path sends the export file to the temp folder given by
                // Path.GetTempPath; otherwise the trimmed path is used.
                if (tcFilepath.Trim() == "")
                {
                    lcDmpfilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcDmpfilepath = tcFilepath.Trim();
                }
                // The file name is built from the scrip code, the trimmed user id and the current
                // local time, so it records who ran the export and when.
                lcLocalfilepath = lcDmpfilepath + Convert.ToChar(6402496) + tcScripcode + Convert.ToChar(588692) + loldclasslibrary.gcUserid.Trim() + Convert.ToChar(588692) + System.DateTime.Now.ToString(Convert.ToChar(568801) + "") + Convert.ToChar(1420322) + "";
                // StreamWriter creates the file or overwrites it. This local path is later handed
                // both to the upload and to the stored procedure.
                sw = new System.IO.StreamWriter(lcLocalfilepath);
                lldefaultnarration = false;
                // Default narrations are used only when the caller leaves the first narration
                // blank. In the scrip-wise dividend case nothing is set here, because the loop
                // builds all four narrations for each row. Otherwise all four are built from the
                // scrip name, the rate per share and the scrip code.
                if (string.IsNullOrWhiteSpace(tcNarration1))
                {
                    if (tlBendividend)
                    {
                        if (!tlScripwisealloc)
                        {
                            tcNarration1 = Convert.ToChar(6402505) + "";
                            // Convert.ToString formats the rate per share with the current
                            // culture, so a rate such as 2.5 may be written with a comma as the
                            // decimal separator on some machines.
                            tcNarration2 = tcScripname.Trim() + Convert.ToChar(6402592) + Convert.ToString(tnRatepershare) + Convert.ToChar(6402599) + "";
                            tcNarration3 = Convert.ToChar(5262) + "";
                            tcNarration4 = Convert.ToChar(6402624) + tcScripcode.Trim() + Convert.ToChar(6402655) + "";
                        }
                    }
                    else
                    {
                        tcNarration1 = Convert.ToChar(6402505) + "";
                        tcNarration2 = tcScripname.Trim() + Convert.ToChar(6402592) + Convert.ToString(tnRatepershare) + Convert.ToChar(6402599) + "";
                        tcNarration3 = Convert.ToChar(5262) + "";
                        tcNarration4 = Convert.ToChar(6402624) + tcScripcode.Trim() + Convert.ToChar(6402655) + "";
                    }
                    // The flag is set even when the branch above filled nothing. It only takes
                    // effect outside scrip-wise mode, where it makes the loop rewrite narrations
                    // three and four for each row.
                    lldefaultnarration = true;
                }

                lcNarration1 = string.Empty;
                lcNarration2 = Convert.ToChar(5262) + "";
                lcNarration3 = Convert.ToChar(21625) + "";
                // These leg fields never change below, so every line written carries amount type
                // 0, amount leg id 1, adjustment 0 and serial number 0.
                lnAmounttype = 0;
                lnAmountlegid = 1;
                lnAdj = 0;
                lnSlno = 0;
                // Every voucher number fetched is added here: two per row when a TDS amount arises
                // and one otherwise.
                LSTVOUCHERNUMBER = new System.Collections.Generic.List<string>();

                // There is one pass per XML row. An empty table still produces an empty file,
                // which is uploaded and handed to the stored procedure like any other.
                for (lnI = 0; lnI <= laccpetrow.Rows.Count - 1; lnI++)
                {
                    // A fresh voucher number is fetched for every voucher, and the number is kept
                    // for that voucher's two legs. A failed fetch closes the writer and the
                    // connection and returns null here, and the partly written file stays on
                    // disk.
                    lcLastvouchernumber = getLastvouchernumber(loldclasslibrary, tcSeriescode, tcSeriestag);
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != Convert.ToChar(21467) + "")
                    {
                        loldclasslibrary.gcErrormessage = loldclasslibrary.gcErrormessage + "" + Convert.ToChar(3995044) + "";
                        sw.Close();
                        if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                    LSTVOUCHERNUMBER.Add(lcLastvouchernumber);
                    // In scrip-wise mode each row supplies its own narrations: the account code
                    // and amount, the quantity with the check date as dd/MM/yyyy, and the d_dpiacc
                    // value. Outside that mode with default narrations, only narrations three and
                    // four change per row. Narrations supplied by the caller are written unchanged
                    // on every row.
                    if (tlScripwisealloc)
                    {
                        tcNarration1 = Convert.ToChar(6402505) + "";
                        tcNarration2 = Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]).Trim() + Convert.ToChar(6402592) + Convert.ToString(laccpetrow.Rows[lnI]["n_amount"]) + Convert.ToChar(6402599) + "";
                        tcNarration3 = Convert.ToChar(6402687) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_bowqty"]) + Convert.ToChar(6402721) + "" + Convert.ToDateTime(laccpetrow.Rows[lnI]["d_checkdate"]).ToString("dd/MM/yyyy") + "";
                        tcNarration4 = Convert.ToChar(6402624) + Convert.ToString(laccpetrow.Rows[lnI]["d_dpiacc"]).Trim() + Convert.ToChar(6402655) + "";
                    }
                    else
                    {
                        if (lldefaultnarration)
                        {
                            // tdUpdatedate is joined using its default ToString, so its text
                            // follows the current culture. In scrip-wise mode, d_checkdate is
                            // fixed to dd/MM/yyyy instead.
                            tcNarration3 = Convert.ToChar(6402687) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_bowqty"]) + Convert.ToChar(6402721) + "" + tdUpdatedate + "";
                            tcNarration4 = Convert.ToChar(6402624) + Convert.ToString(laccpetrow.Rows[lnI]["d_dpiacc"]).Trim() + Convert.ToChar(6402655) + "";
                        }
                    }
                    // lnshareamount stays 0 when the TDS rate is 0, and that zero is what keeps
                    // the TDS legs below from being written.
                    double lnshareamount = 0;
                    if (tnTdsrate == 0)
                    {
                        double lnshareamt = System.Math.Abs(Convert.ToDouble(laccpetrow.Rows[lnI]["n_amount"]));
                    }
                    else
                    {
                        // The TDS amount is the absolute row amount times the rate as a
                        // percentage, rounded to two places. For example, n_amount -1500 at a rate
                        // of 10 gives 1500 × 10 / 100 = 150. Math.Round rounds half to even by
                        // default, so 0.125 becomes 0.12.
                        lnshareamount = System.Math.Round(System.Math.Abs(Convert.ToDouble(laccpetrow.Rows[lnI]["n_amount"])) * tnTdsrate / 100, 2);
                        double lnshareamt = System.Math.Abs(Convert.ToDouble(laccpetrow.Rows[lnI]["n_amount"]));
                    }
                    // This is the voucher's first leg. Its fields are joined with one separator
                    // character in a fixed order, and it posts the absolute row amount to the
                    // account in the row's t_dramt column. n_partial picks the marker character.
                    // The second leg takes the other marker for the same n_partial, so the pair
                    // carries equal amounts with opposite markers under one voucher number.
                    sw.WriteLine("" + lcLastvouchernumber + "" + Convert.ToChar(222424) + "" + tdJvDate.ToString("dd/MM/yyyy") + "" + Convert.ToChar(222424) + "" + tcExchcode + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmounttype) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration2) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration3) + "" + Convert.ToChar(222424) + "" + laccpetrow.Rows[lnI]["t_dramt"] + "" + Convert.ToChar(222424) + "" + System.Math.Abs(Convert.ToDouble(laccpetrow.Rows[lnI]["n_amount"])) + "" + Convert.ToChar(222424) + "" + (Convert.ToInt16(laccpetrow.Rows[lnI]["n_partial"]).Equals(0) ? Convert.ToChar(3932215) + "" : Convert.ToChar(3932220) + "") + "" + Convert.ToChar(222424) + "" + tcNarration1 + "" + Convert.ToChar(222424) + "" + tcNarration2 + "" + Convert.ToChar(222424) + "" + tcNarration3 + "" + Convert.ToChar(222424) + "" + tcNarration4 + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmountlegid) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_seqnumber"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnSlno) + "" + Convert.ToChar(6402841) + "");
                    // The second leg uses the same voucher number, date, exchange and amount, but
                    // posts to tcDebitaccode, the account passed in by the caller.
                    sw.WriteLine("" + lcLastvouchernumber + "" + Convert.ToChar(222424) + "" + tdJvDate.ToString("dd/MM/yyyy") + "" + Convert.ToChar(222424) + "" + tcExchcode + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmounttype) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration2) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration3) + "" + Convert.ToChar(222424) + "" + tcDebitaccode + "" + Convert.ToChar(222424) + "" + System.Math.Abs(Convert.ToDouble(laccpetrow.Rows[lnI]["n_amount"])) + "" + Convert.ToChar(222424) + "" + (Convert.ToInt16(laccpetrow.Rows[lnI]["n_partial"]).Equals(0) ? Convert.ToChar(3932220) + "" : Convert.ToChar(3932215) + "") + "" + Convert.ToChar(222424) + "" + tcNarration1 + "" + Convert.ToChar(222424) + "" + tcNarration2 + "" + Convert.ToChar(222424) + "" + tcNarration3 + "" + Convert.ToChar(222424) + "" + tcNarration4 + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmountlegid) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAdj) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnSlno) + "" + Convert.ToChar(6402841) + "");
                    // A nonzero TDS amount adds a separate voucher with its own number. The row's
                    // t_dramt account gets the marker that its first leg did not have, and
                    // tcTdsaccount gets the marker that first leg had. In the example above, both
                    // TDS legs carry 150.
                    if (lnshareamount != 0)
                    {
                        if (tlScripwisealloc)
                        {
                            // Scrip-wise TDS narrations repeat the row's values under a different
                            // first narration. The next row's pass resets narration one at the top
                            // of the loop.
                            tcNarration1 = Convert.ToChar(6402856) + "";
                            tcNarration2 = Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]).Trim() + Convert.ToChar(6402592) + Convert.ToString(laccpetrow.Rows[lnI]["n_amount"]) + Convert.ToChar(6402599) + "";
                            tcNarration3 = Convert.ToChar(6402687) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_bowqty"]) + Convert.ToChar(6402721) + "" + Convert.ToDateTime(laccpetrow.Rows[lnI]["d_checkdate"]).ToString("dd/MM/yyyy") + "";
                            tcNarration4 = Convert.ToChar(6402624) + Convert.ToString(laccpetrow.Rows[lnI]["d_dpiacc"]).Trim() + Convert.ToChar(6402655) + "";
                        }
                        else
                        {
                            // With default narrations, narration three takes a different prefix
                            // for the TDS legs, and the next row's pass rewrites it before its
                            // main legs are written.
                            if (lldefaultnarration)
                            {
                                tcNarration3 = Convert.ToChar(6402933) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_bowqty"]) + Convert.ToChar(6402721) + "" + tdUpdatedate + "";
                                tcNarration4 = Convert.ToChar(6402624) + Convert.ToString(laccpetrow.Rows[lnI]["d_dpiacc"]).Trim() + Convert.ToChar(6402655) + "";
                            }
                        }
                        // The TDS voucher number is drawn right after the row's main one, so
                        // numbers are taken in the order main, TDS, then the next row's main. A
                        // failed fetch here ends the method just as the fetch at the top of the
                        // loop does.
                        lcLastvouchernumber = getLastvouchernumber(loldclasslibrary, tcSeriescode, tcSeriestag);
                        if (loldclasslibrary.gcErrormessage.Substring(0, 2) != Convert.ToChar(21467) + "")
                        {
                            loldclasslibrary.gcErrormessage = loldclasslibrary.gcErrormessage + "" + Convert.ToChar(3995044) + "";
                            sw.Close();
                            if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                            {
                                loldclasslibrary.gcConn.Close();
                            }
                            return null;
                        }
                        LSTVOUCHERNUMBER.Add(lcLastvouchernumber);
                        sw.WriteLine("" + lcLastvouchernumber + "" + Convert.ToChar(222424) + "" + tdJvDate.ToString("dd/MM/yyyy") + "" + Convert.ToChar(222424) + "" + tcExchcode + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmounttype) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration2) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration3) + "" + Convert.ToChar(222424) + "" + laccpetrow.Rows[lnI]["t_dramt"] + "" + Convert.ToChar(222424) + "" + System.Math.Abs(lnshareamount) + "" + Convert.ToChar(222424) + "" + (Convert.ToInt16(laccpetrow.Rows[lnI]["n_partial"]).Equals(0) ? Convert.ToChar(3932220) + "" : Convert.ToChar(3932215) + "") + "" + Convert.ToChar(222424) + "" + tcNarration1 + "" + Convert.ToChar(222424) + "" + tcNarration2 + "" + Convert.ToChar(222424) + "" + tcNarration3 + "" + Convert.ToChar(222424) + "" + tcNarration4 + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmountlegid) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_seqnumber"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnSlno) + "" + Convert.ToChar(6402841) + "");
                        sw.WriteLine("" + lcLastvouchernumber + "" + Convert.ToChar(222424) + "" + tdJvDate.ToString("dd/MM/yyyy") + "" + Convert.ToChar(222424) + "" + tcExchcode + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmounttype) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration2) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["a_accode"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lcNarration3) + "" + Convert.ToChar(222424) + "" + tcTdsaccount + "" + Convert.ToChar(222424) + "" + System.Math.Abs(lnshareamount) + "" + Convert.ToChar(222424) + "" + (Convert.ToInt16(laccpetrow.Rows[lnI]["n_partial"]).Equals(0) ? Convert.ToChar(3932215) + "" : Convert.ToChar(3932220) + "") + "" + Convert.ToChar(222424) + "" + tcNarration1 + "" + Convert.ToChar(222424) + "" + tcNarration2 + "" + Convert.ToChar(222424) + "" + tcNarration3 + "" + Convert.ToChar(222424) + "" + tcNarration4 + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnAmountlegid) + "" + Convert.ToChar(222424) + "" + Convert.ToString(laccpetrow.Rows[lnI]["n_seqnumber"]) + "" + Convert.ToChar(222424) + "" + Convert.ToString(lnSlno) + "" + Convert.ToChar(6402841) + "");
                    }
                }

                // The writer has to be closed before the upload, so that the buffered lines reach
                // the disk and the file is no longer held open.
                if (sw != null)
                {
                    sw.Close();
                }
                // The server copy gets a random name from GetRandomFileName with an extension
                // added, so it is not the local file name. Both names are passed to the stored
                // procedure.
                string lctempfile = System.IO.Path.GetRandomFileName() + Convert.ToChar(1420322);
                // The upload reports its outcome through gcErrormessage rather than a return
                // value, so the message prefix is checked immediately afterwards.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcLocalfilepath, lctempfile, loldclasslibrary);
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != Convert.ToChar(21467) + "")
                {
                    if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }


                // The transaction covers only the stored procedure call. The upload above and the
                // query below run outside it.
                lotransaction = loldclasslibrary.gcConn.BeginTransaction();
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
                // ODP.NET binds parameters by position unless BindByName is set, and it is not set
                // here, so the order of the Add calls below must match the procedure's parameter
                // order.
                cmd.CommandText = Convert.ToChar(6402952) + "";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Connection = loldclasslibrary.gcConn;
                cmd.Transaction = lotransaction;

                Oracle.ManagedDataAccess.Client.OracleParameter lofirmnumber = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(6403029) + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                lofirmnumber.Value = loldclasslibrary.gcFirmnumber;
                cmd.Parameters.Add(lofirmnumber);

                Oracle.ManagedDataAccess.Client.OracleParameter lofinancialyear = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(1420356) + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 9);
                lofinancialyear.Value = loldclasslibrary.gcFinancialyear;
                cmd.Parameters.Add(lofinancialyear);

                Oracle.ManagedDataAccess.Client.OracleParameter lotempfile = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(6403054) + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                lotempfile.Value = lctempfile;
                cmd.Parameters.Add(lotempfile);

                Oracle.ManagedDataAccess.Client.OracleParameter lotxtfile = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(6403079) + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                // The procedure receives the uploaded random name, the full local path and the
                // Oracle dump directory from gcOracledmpdir.
                lotxtfile.Value = lcLocalfilepath;
                cmd.Parameters.Add(lotxtfile);

                Oracle.ManagedDataAccess.Client.OracleParameter lotxtpath = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(6403108) + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 100);
                lotxtpath.Value = loldclasslibrary.gcOracledmpdir;
                cmd.Parameters.Add(lotxtpath);

                Oracle.ManagedDataAccess.Client.OracleParameter lnrecords = new Oracle.ManagedDataAccess.Client.OracleParameter(Convert.ToChar(6403139) + "", Oracle.ManagedDataAccess.Client.OracleDbType.NChar, 1);
                lnrecords.Value = 1;
                cmd.Parameters.Add(lnrecords);

                // If the procedure fails, it throws into the catch block before Commit runs, so
                // its work is never committed by this method.
                int lnretval = cmd.ExecuteNonQuery();
                lotransaction.Commit();

                System.Data.DataTable lotemptable = new System.Data.DataTable();
                // The query text is put together from six pieces and runs after the commit, so it
                // sees whatever the procedure committed.
                lcncsqlstr = Convert.ToChar(6403172) + "";
                lcncsqlstr += Convert.ToChar(6403293) + "";
                lcncsqlstr += Convert.ToChar(6403416) + "";
                lcncsqlstr += Convert.ToChar(6403535) + "";
                lcncsqlstr += Convert.ToChar(6403660) + "";
                lcncsqlstr += Convert.ToChar(6403790) + "";
                // The adapter is stored on the shared library object, which replaces any adapter
                // left there by an earlier call.
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcncsqlstr, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(lotemptable);
                // On success gcErrormessage holds a status prefix followed by the row count, for
                // example the prefix then 12 for a twelve-row result.
                loldclasslibrary.gcErrormessage = "" + Convert.ToChar(23245) + "" + lotemptable.Rows.Count.ToString();
                if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The table is filled completely before the connection closes, so the caller gets
                // data that no longer needs the connection.
                return lotemptable;
            }
            catch (Exception e1)
            {
                // The catch block tries to pull a line number out of the stack trace for the log.
                // It takes the digits after the first ":line " in the trace, and logs 0 when the
                // trace carries no line numbers.
                int lnexactlinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(e1.StackTrace, "\\d+"))
                {
                    if (Microsoft.VisualBasic.Conversion.Val(System.Text.RegularExpressions.Regex.Match(e1.StackTrace, "\\d+").Index) > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(e1.StackTrace, ":line (\\d+)").Groups[1].Value, out lnexactlinenumber);
                    }
                }
                // The message joins the exception text, the current method's name taken by
                // reflection, and the line number found above, which is 0 when none was found.
                loldclasslibrary.gcErrormessage = "" + Convert.ToChar(23276) + "" + e1.Message + "" + Environment.NewLine + "" + Convert.ToChar(23323) + "" + System.Reflection.MethodBase.GetCurrentMethod().Name + "" + Convert.ToChar(218294) + "" + lnexactlinenumber + "";
                if ((int)(loldclasslibrary.gcConn.State) == (int)System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The log entry also records the raw stack trace, and it identifies the session by
                // the user id joined directly to the login IP address.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e1.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return null;
            }
        }
    }
}
