/*
 * Turns the delivery-position rows read from an XML file into fixed-width instruction text files
 * and returns a table that lists every file path it created. Consecutive rows that share
 * beneficiary account id, account type, settlor and holder category form one group. A row whose
 * key differs from the previous row starts a new group, so unsorted input gives several files for
 * the same key. The DP code, the speed-e, direct-export, tnNsdledpm and tnTransnet flags pick one
 * layout, and each layout has its own header, detail and trailer records. Some layouts raise the
 * ACTYPE counter in BME_Slipbook and build the batch sequence number from it. On failure the
 * method puts an "E~" message in gcErrormessage, closes the shared connection and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;
namespace dematInstructions
{
    public partial class deminst
    {
        /// <summary>
        /// loldclasslibrary supplies the open Oracle connection, firm number, financial year and
        /// user id, and it receives every error message. loAldeRia supplies the exchange-parameter
        /// and slip-book lookups. A blank tcFilepath sends output to the system temp folder. The
        /// returned table gets one "filename" row per file opened. A null return means failure, and
        /// gcErrormessage then holds the reason.
        /// </summary>
        public DataTable ExportDeliveryPosition(Ldcommon.ldclasslibrary loldclasslibrary, Ldcommon.ldclasslibrary loAldeRia, string tcFilepath, string tcDelPosXmlFile, string tcDpCode, int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet)
        {
            // The query below sets this table's columns. Each file created later is recorded here
            // through a "filename" column, so that query's result must contain a column of that
            // name.
            DataTable loDematFiles = new DataTable();
            // One writer is shared by every layout. It is reassigned each time a group's file is
            // opened, and it is closed again after the branches finish and in the catch block, so
            // a writer left open by an early exit still gets closed.
            StreamWriter loswfilename = null;
            try
            {
                // These four values hold the key of the group being written. All four empty or
                // zero together means that no group has been opened yet, and each loop tests that
                // condition to open its first file.
                string lcLastbenfcryacctid, lcLastaccttype, lcLastbenfcrysettlor;
                int lnLastacctholdercategory;
                lcLastbenfcryacctid = lcLastaccttype = lcLastbenfcrysettlor = string.Empty;
                lnLastacctholdercategory = 0;
                string lcPath = String.Empty;
                lcPath = loldclasslibrary.gcFrontoffice0;
                // The adapter fills loDematFiles from the text held in gcFrontoffice0 using the
                // shared connection. It is stored on the library object, so it replaces whatever
                // adapter was there before.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcPath, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDematFiles);
                DataTable loDelposDetails = new DataTable();
                // DataTable.ReadXml needs the XML to carry its own schema. The loops read the
                // columns benfcryacctid, accttype, benfcrysettlor, acctholdercategory, isin,
                // quantity and clientbenfccryaccnt, and one layout also reads fcvalue,
                // externalrefnumber and settlementno. A missing column throws, and the catch block
                // handles it.
                loDelposDetails.ReadXml(tcDelPosXmlFile);
                // This starts as the input row count, but most layouts reset it and reuse it as a
                // per-group or per-batch record count.
                double lnTotalrecords = loDelposDetails.Rows.Count;
                string lcFilepath = String.Empty;
                // A null, empty or whitespace-only path falls back to Path.GetTempPath(). Any
                // other path is trimmed before use.
                if (String.IsNullOrWhiteSpace(tcFilepath))
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }
                // If the folder cannot be created, the method stops before any file is written. It
                // leaves the error text with the gcFrontoffice33 value appended.
                bool llStatus = loldclasslibrary.Createdirectory(lcFilepath);
                if (llStatus == false)
                {
                    loldclasslibrary.gcErrormessage = "E~Unable to create temp directory." + loldclasslibrary.gcFrontoffice33;
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }


                DataTable loExctorslip = new DataTable();
                // Every filter argument is empty at this point, including the group account id,
                // because no row has been read yet. The returned table is narrowed later with
                // DataTable.Select by firm, account and financial year.
                loExctorslip = loAldeRia.getExchangeparameter(1, 0, String.Empty, String.Empty, "", String.Empty, lcLastbenfcryacctid, lcLastbenfcrysettlor, loldclasslibrary);
                // The callee reports success by leaving gcErrormessage starting with "OK".
                // Anything else aborts the method. A message shorter than two characters would
                // make Substring throw, and the catch block would handle that.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }


                DataTable loslipbook = new DataTable();
                // The slip-book table supplies SEQUENCENO and the ACTYPE counter. Several layouts
                // derive the batch sequence number from these and then write the counter back.
                loslipbook = loAldeRia.getslipbook(1, 0, "", "", "", loldclasslibrary);
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }


                // These working variables are shared by every layout branch. Several are reset
                // inside the branches, and lnBatchseq starts at 4 because the transnet-0 header
                // loop writes only when its counter equals this value.
                string lcExctnslipno = string.Empty;
                int lnNewdptranno = 0;
                string lcDptranno = string.Empty;
                string lcDptrntype = string.Empty;
                string lcExecutiondate = string.Empty;
                string lcPhysicalcertnum = string.Empty;
                string lcQTY = String.Empty;
                string lcFormatedCLientBenAccId = String.Empty;
                string lcToClientBenAC = String.Empty;
                string lcCMBPID = string.Empty;
                string lcCorpActionrejet = string.Empty;
                long lnSeqnum = 0;
                int lnExectype = 0;
                int lnLines = 0;
                int lnRemat = 0;
                int lnCorpAction = 0;
                int lnTemp = 0;
                int lnPhysicalcount = 0;
                int lnTransseqnum = 0;
                int lnExectypeorg = 0;
                string lcTransnetduedate = string.Empty;
                int lnBatchseq = 4;
                string lcCounterparty = string.Empty;
                string lcDpno = string.Empty;
                double lnTotqty = 0;
                bool llNeedtoclose = false;
                int lnLineno = 1;
                int lnTrantype = 0;
                string lcReceivingpartyacnumber = String.Empty;
                int lnSr = 0;
                string lcTime = string.Empty;
                int lnWritten = 0;
                double lnBatchcount = 0;
                int lnSlipcounter = 0;
                List<string> lstDematdet = new List<string>();
                string lcLineentry = string.Empty;
                string lcEdpmid = string.Empty;
                //DP CODE CHECKING
                if (tcDpCode == "IN302988" || tcDpCode == "IN301549" || tcDpCode == "IN301365" || tcDpCode == "IN301839" || tcDpCode == "IN300078")
                {
                    // In this layout each group goes to a ".ec" file. The file holds a header that
                    // starts with "07" and carries the DP number and line count, followed by
                    // detail lines that start with "07-02-". The details are buffered in
                    // lstDematdet because the header needs their count before it can be written.
                    lcExecutiondate = tdExecutiondate.ToString("yyyy-MM-dd");
                    // Rows are visited in table order. The group key of each row decides whether
                    // it continues the current file or flushes the old file and opens a new one.
                    for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                    {
                        // The first row, while the key is still empty, sets the key and opens the
                        // group's file. It does not write anything yet.
                        if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                        {
                            lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                            lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                            lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                            lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                            // The name is the account, type and settlor plus characters 2–7 of the
                            // DP code. For example, account A1, type TR, settlor 1 and DP code
                            // IN302988 give "A1_TR_1_Physical_302988.ec" in the output folder.
                            lcPhysicalcertnum = lcFilepath + @"\" + lcLastbenfcryacctid + "_" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_Physical_" + tcDpCode.Substring(2, 6) + ".ec";
                            DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                            lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                            loDematFiles.Rows.Add(lorowPhysicalcertnum);

                            // StreamWriter(path) creates the file or overwrites an existing file
                            // of the same name. Two groups with the same key therefore replace
                            // each other's output.
                            loswfilename = new StreamWriter(lcPhysicalcertnum);
                        }
                        else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                        {
                            // On a key change the previous group is finished first. Its header
                            // goes out before its buffered details, then the writer is closed and
                            // the key is moved to the current row.
                            if (tnDirectexport == 1)
                            {
                                // The header is "07", then the six DP digits, then the user id
                                // right-aligned in 6 characters, then the line count padded to 5
                                // digits. Three buffered lines give "00003".
                                loswfilename.WriteLine("07" + tcDpCode.Substring(2, 6) + (loldclasslibrary.gcUserid).Trim().PadLeft(6, ' ') + lstDematdet.Count.ToString().PadLeft(5, '0'));
                            }
                            else
                            {
                                loswfilename.WriteLine("07" + tcDpCode.Substring(2, 6) + "IDCDTNSD" + lstDematdet.Count.ToString().PadLeft(5, '0'));
                            }
                            foreach (var lcline in lstDematdet)
                            {
                                loswfilename.WriteLine(lcline);
                            }
                            loswfilename.Close();
                            // A fresh list makes sure that the next group's header counts only its
                            // own lines.
                            lstDematdet = new List<string>();
                            lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                            lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                            lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                            lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                            lcPhysicalcertnum = lcFilepath + @"\" + lcLastbenfcryacctid + "_" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_Physical_" + tcDpCode.Substring(2, 6) + ".ec";
                            DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                            lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                            loDematFiles.Rows.Add(lorowPhysicalcertnum);
                            loswfilename = new StreamWriter(lcPhysicalcertnum);
                        }
                        DataRow[] lorslipbookPhysicalcertnum = null;
                        // This picks the exchange-parameter rows for the current account, where
                        // YEARCODE matches the firm number and ACTYPE matches the financial year.
                        // Later code reads element [0], so an account with no match raises
                        // IndexOutOfRangeException, and the catch block handles it.
                        lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                        // Settlor "1708" builds the transaction number from the financial year and
                        // the holder category. Other settlors use the category unchanged.
                        if (lcLastbenfcrysettlor == "1708")
                        {
                            if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                            {
                                // For categories of six or more digits, only the last three are
                                // kept. For example, 123456 becomes "456". The Int32 round trip
                                // and the 3-digit pad turn 1000005 into "005".
                                lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                // The number is characters 2–3 of gcFinancialyear, then its last
                                // two characters, then the 3-digit slip part. A year value
                                // "12345678" with category 123456 gives "34"+"78"+"456" =
                                // "3478456".
                                lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                            }
                            else
                            {
                                // Shorter categories are padded to three digits, so 7 becomes
                                // "007". A five-digit category such as 12345 stays at five digits,
                                // because padding never truncates.
                                lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                            }

                            // The type code here is "2" plus a two-character suffix chosen by
                            // account type. Type 509 gets two spaces, which gives "2  ", and types
                            // not listed get "07".
                            lcDptrntype = "2";
                            switch (lcLastaccttype)
                            {
                                case "361": { lcDptrntype += "07"; break; }
                                case "509": { lcDptrntype += "  "; break; }
                                case "161": { lcDptrntype += "07"; break; }
                                case "TR": { lcDptrntype += "18"; break; }
                                case "CM": { lcDptrntype += "19"; break; }
                                case "CA": { lcDptrntype += "20"; break; }
                                default: { lcDptrntype += "07"; break; }
                            }
                        }
                        else
                        {
                            // For other settlors the category is used unpadded. The type code
                            // comes from the switch below and is either one or two characters,
                            // with "10" for types that are not listed.
                            lcDptranno = Convert.ToString(lnLastacctholdercategory);
                            switch (lcLastaccttype)
                            {
                                case "361": { lcDptrntype = "1"; break; }
                                case "355": { lcDptrntype = "1"; break; }
                                case "358": { lcDptrntype = "1"; break; }
                                case "2123202": { lcDptrntype = "22"; break; }
                                case "TR": { lcDptrntype = "23"; break; }
                                case "CA": { lcDptrntype = "25"; break; }
                                case "CM": { lcDptrntype = "24"; break; }
                                default: { lcDptrntype = "10"; break; }
                            }
                        }

                        // EDPMID is padded on the right to 8 characters so that the fields after
                        // it keep their positions. CMBPID is padded on the left to 16 characters
                        // when the line is built.
                        lcEdpmid = Convert.ToString(lorslipbookPhysicalcertnum[0]["EDPMID"]).PadRight(8, ' ');
                        lcCMBPID = Convert.ToString(lorslipbookPhysicalcertnum[0]["CMBPID"]);
                        lcQTY = Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]);
                        // The quantity text is zero-padded on the left to 13 characters. For
                        // example, 250 becomes "0000000000250". Padding never shortens a longer
                        // value.
                        lcQTY = lcQTY.PadLeft(13, '0');
                        lcToClientBenAC = (Convert.ToString(loDelposDetails.Rows[lcarow]["clientbenfccryaccnt"])).Trim();
                        lcFormatedCLientBenAccId = lcToClientBenAC.PadRight(16, ' ');

                        string lcTranflag;
                        // The flag is empty unless the settlor is "1", so lines for other settlors
                        // are two characters shorter. With settlor "1", types TR, CA and CM get
                        // "01" and every other type gets "00".
                        if (lcLastbenfcrysettlor != "1")
                        {
                            lcTranflag = "";
                        }
                        else if (lcLastaccttype == "TR" || lcLastaccttype == "CA" || lcLastaccttype == "CM")
                        {
                            lcTranflag = "01";
                        }
                        else
                        {
                            lcTranflag = "00";
                        }

                        // Without direct export, each row adds exactly one detail line.
                        if (tnDirectexport == 0)
                        {
                            // The layout is "07-02-", then "DD" for settlor 1708 or "ID"
                            // otherwise, then the type code, transaction number and flag. After
                            // those come the six DP digits, the 8-character EDPMID, the
                            // 16-character CMBPID, the ISIN and a space. It ends with the 13-digit
                            // quantity, "00" and the 16-character client account.
                            lcLineentry = "07-02-" + (lcLastbenfcrysettlor == "1708" ? "DD" : "ID") + lcDptrntype + lcDptranno + lcTranflag + tcDpCode.Substring(2, 6) + lcEdpmid + lcCMBPID.PadLeft(16, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim() + " " + lcQTY + "00" + lcFormatedCLientBenAccId;
                            lstDematdet.Add(lcLineentry);
                        }

                        else
                        {
                            // Direct-export detail lines carry sixteen zeros after the client
                            // account.
                            lcCorpActionrejet = "0000000000000000";
                            lstDematdet.Add(lcLineentry);
                            lcLineentry = "07-02-" + (lcLastbenfcrysettlor == "1708" ? "DD" : "ID") + lcDptrntype + lcDptranno + lcTranflag + tcDpCode.Substring(2, 6) + lcEdpmid + lcCMBPID.PadLeft(16, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim() + " " + lcQTY + "00" + lcFormatedCLientBenAccId + lcCorpActionrejet;
                            lstDematdet.Add(lcLineentry);
                        }
                    }

                    // After the loop the last group's header and lines are written. With no input
                    // rows no writer was ever opened, so this write throws and the catch block
                    // returns null.
                    if (tnDirectexport == 1)
                    {
                        loswfilename.WriteLine(tcDpCode.Substring(2, 6) + (loldclasslibrary.gcUserid).Trim().PadLeft(6, ' ') + lstDematdet.Count.ToString().PadLeft(5, '0'));
                    }

                    else
                    {
                        loswfilename.WriteLine(tcDpCode.Substring(2, 6) + "IDCDTNSD" + lstDematdet.Count.ToString().PadLeft(5, '0'));
                    }

                    foreach (var lcline in lstDematdet)
                    {
                        loswfilename.WriteLine(lcline);
                    }
                    if (loswfilename != null)
                    {
                        loswfilename.Close();
                    }
                }
                else
                {
                    // The speed-e layout applies to DP codes containing "IN3077". Each group goes
                    // to a .txt file: a "00" line, a header record "01" with the member id and
                    // detail count, the "ID" detail lines, a trailer record "02" with the total
                    // quantity, and a closing "00".
                    if (tcDpCode.Contains("IN3077") && tnSpeedeformat == 1)
                    {
                        // lnLineno numbers the detail lines within a group from 1. It goes back to
                        // 1 whenever a group's header is written.
                        lnLineno = 1;
                        for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                        {
                            if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                            {
                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                // From here on lnTotalrecords counts only the current group's
                                // detail lines, which go into the "01" header.
                                lnTotalrecords = 0;
                                // Substring(4, 10) of a GUID string takes hex digits 4–7, the
                                // first hyphen, the next four hex digits and the second hyphen.
                                // That gives a shape like "a1b2-c3d4-", so names look like
                                // "TR_1_a1b2-c3d4-.txt" and stay unique per run.
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + Guid.NewGuid().ToString().Substring(4, 10) + ".txt";
                                DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                                lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum);

                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                            }
                            else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                            {
                                DataRow[] lorslipbookPhysicalcertnum = null;
                                // The key has not moved yet, so this lookup is for the group being
                                // closed. It supplies that group's NSDLMEMBERID for the header.
                                lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                                // llNeedtoclose is true once the group has at least one detail
                                // line, so the "00" line and the "01" header are written only for
                                // groups that have content.
                                if (llNeedtoclose)
                                {
                                    lnLineno = 1;
                                    loswfilename.WriteLine("00");
                                    // Header layout: the sequence number padded to 7 digits, "01",
                                    // the trimmed member id, the group's detail count padded to 5
                                    // digits, and a trailing space. For example, sequence 1006
                                    // with 3 lines gives "0001006" + "01" + id + "00003 ".
                                    loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(7, '0') + "01" + Convert.ToString(lorslipbookPhysicalcertnum[0]["NSDLMEMBERID"]).Trim() + lnTotalrecords.ToString().PadLeft(5, '0') + " ");
                                    llNeedtoclose = false;
                                }
                                foreach (var lcline in lstDematdet)
                                {
                                    loswfilename.WriteLine(lcline);
                                }
                                // Trailer layout: the sequence, "02", the total padded to 12
                                // digits, "92", the same total again, and "000". A total of 1500
                                // gives "000000001500" in both places.
                                loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(7, '0') + "02" + lnTotqty.ToString().PadLeft(12, '0') + "92" + lnTotqty.ToString().PadLeft(12, '0') + "000");
                                loswfilename.WriteLine("00");
                                loswfilename.Close();
                                lstDematdet = new List<string>();
                                // The count and the quantity total are cleared so that the next
                                // group's header and trailer cover only its own rows.
                                lnTotalrecords = 0;
                                lnTotqty = 0;

                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + Guid.NewGuid().ToString().Substring(4, 10) + ".txt";
                                DataRow lorowPhysicalcertnum1 = loDematFiles.NewRow();
                                lorowPhysicalcertnum1["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum1);


                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                            }
                            DataRow[] lorslipbookPhysicalcertnum1 = null;
                            // Only the first row fetches the slip-book rows and moves the counter.
                            // Every later group in the run reuses the same lnSeqnum.
                            if (lcarow == 0)
                            {
                                lnSeqnum = 1;
                                // The slip-book filter uses EXECUTIONTYPE '1', because lnSeqnum
                                // was just set to 1. If the account has no such row, no sequence
                                // number can be formed and the export stops.
                                lorslipbookPhysicalcertnum1 = loslipbook.Select("BPID='" + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "'");
                                if (lorslipbookPhysicalcertnum1.Length <= 0)
                                {

                                    loldclasslibrary.gcErrormessage = "E~Unable to get next DP transaction number for the DepositoryParticipant - " + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "";
                                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                    {
                                        loldclasslibrary.gcConn.Close();
                                    }
                                    return null;
                                }
                            }
                            if (lcLastbenfcrysettlor == "1708")
                            {
                                if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                {
                                    lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                    lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                }
                            }
                            else
                            {
                                lcDptranno = lnLastacctholdercategory.ToString();
                            }
                            // lnExectype starts at 0, so an account type missing from the switch
                            // writes "00" in the two-digit execution-type field.
                            lnExectype = 0;
                            switch (lcLastaccttype)
                            {
                                case "2123202":
                                    {
                                        lnExectype = 22;
                                        break;
                                    }
                                case "1708":
                                    {
                                        lnExectype = 2;
                                        break;
                                    }
                                case "158":
                                case "161":
                                case "164":
                                    {

                                        // Types 158, 161 and 164 give 3 when the settlor is "1"
                                        // and 5 for any other settlor. Types 355, 358 and 361
                                        // below follow the same pattern with 13 and 5.
                                        lnExectype = lcLastbenfcrysettlor == "1" ? 3 : 5;
                                        break;
                                    }
                                case "309":
                                    {
                                        lnExectype = 4;
                                        break;
                                    }
                                case "355":
                                case "358":
                                case "361":
                                    {
                                        lnExectype = lcLastbenfcrysettlor == "1" ? 13 : 5;
                                        break;
                                    }
                                case "509":
                                    {
                                        lnExectype = (tcDpCode == "IN301466" || tcDpCode == "IN301925") && lcLastbenfcrysettlor == "1" ? 14 : 4;
                                        break;
                                    }
                                case "TR":
                                    {
                                        // TR, CM and CA each map to two codes: 18, 19 and 20 for
                                        // settlor "1708", and 23, 24 and 25 otherwise. Every
                                        // layout in the method uses the same pairing.
                                        lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23;
                                        break;
                                    }
                                case "CM":
                                    {
                                        lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24;
                                        break;
                                    }
                                case "CA":
                                    {
                                        lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25;
                                        break;
                                    }
                            }
                            lcExecutiondate = tdExecutiondate.ToString("yyyy-MM-dd");
                            DateTime tm = System.DateTime.Now;
                            lcTime = tm.ToString("yyyy-MM-dd");
                            lnLines = 0;
                            lnRemat = 0;
                            lnCorpAction = 0;
                            lnTemp = 0;
                            lnPhysicalcount = 0;
                            // A command is created for every row, but only the first row's
                            // slip-book loop runs statements on it.
                            OracleCommand lcsqlcmd = loldclasslibrary.gcConn.CreateCommand();
                            OracleTransaction loTra = null;
                            lnExectypeorg = 0;
                            lcTransnetduedate = "";
                            lnLines = lnLines + 1;
                            lnBatchseq = 4;
                            lcCounterparty = "".PadLeft(8, ' ');
                            lcDpno = "".PadLeft(8, ' ');

                            // The ACTYPE counter is raised by one in the in-memory row and then
                            // written back. Each update runs in its own transaction and is
                            // committed immediately, so it stays in place even if a later row
                            // fails.
                            if (lcarow == 0)
                            {
                                for (int llnSeq = 0; llnSeq <= lorslipbookPhysicalcertnum1.Length - 1; llnSeq++)
                                {
                                    // The counter is read as Int32 and written back through the
                                    // DataRow, so the later SEQUENCENO + ACTYPE sum uses the value
                                    // that was just raised.
                                    lorslipbookPhysicalcertnum1[llnSeq]["ACTYPE"] = Convert.ToInt32(lorslipbookPhysicalcertnum1[llnSeq]["ACTYPE"]) + 1;
                                    lcsqlcmd.CommandType = CommandType.Text;
                                    loTra = null;
                                    loTra = loldclasslibrary.gcConn.BeginTransaction();
                                    lcsqlcmd.Transaction = loTra;
                                    // The update targets one slip-book row by year code, account,
                                    // execution type, sequence number and DP type, all taken from
                                    // the row just changed.
                                    lcsqlcmd.CommandText = "Update BME_Slipbook set ACTYPE=:ACTYPE where YEARCODE=:YEARCODE and BPID=:BPID ";
                                    lcsqlcmd.CommandText += " and EXECUTIONTYPE=:EXECUTIONTYPE";
                                    lcsqlcmd.CommandText += " and SEQUENCENO=:SEQUENCENO and DPTYPE=:DPTYPE";
                                    // The same command object is used for every slip-book row in
                                    // this loop. Clearing the parameters stops each pass from
                                    // adding a second set of the same names.
                                    lcsqlcmd.Parameters.Clear();
                                    lcsqlcmd.Parameters.Add("ACTYPE", lorslipbookPhysicalcertnum1[llnSeq]["ACTYPE"]);
                                    lcsqlcmd.Parameters.Add("YEARCODE", loldclasslibrary.gcFirmnumber);
                                    lcsqlcmd.Parameters.Add("BPID", lorslipbookPhysicalcertnum1[llnSeq]["BPID"]);
                                    lcsqlcmd.Parameters.Add("EXECUTIONTYPE", lorslipbookPhysicalcertnum1[llnSeq]["EXECUTIONTYPE"]);
                                    lcsqlcmd.Parameters.Add("SEQUENCENO", lorslipbookPhysicalcertnum1[llnSeq]["SEQUENCENO"]);
                                    lcsqlcmd.Parameters.Add("DPTYPE", lorslipbookPhysicalcertnum1[llnSeq]["DPTYPE"]);
                                    lcsqlcmd.ExecuteNonQuery();
                                    loTra.Commit();
                                    // The sequence number is SEQUENCENO plus the new counter.
                                    // SEQUENCENO 1000 with ACTYPE raised from 4 to 5 gives 1005.
                                    // When several rows match, the last one decides the value.
                                    if (lcarow == 0) lnSeqnum = Convert.ToInt64(lorslipbookPhysicalcertnum1[llnSeq]["SEQUENCENO"]) + Convert.ToInt32(lorslipbookPhysicalcertnum1[llnSeq]["ACTYPE"]);
                                }
                            }
                            llNeedtoclose = false;
                            // The first row then adds one more, so the example above reaches 1006.
                            // That value is used for every header, detail line and trailer in this
                            // run.
                            if (lcarow == 0) lnSeqnum = lnSeqnum + 1;
                            // The quantity must convert to Int32. A value that does not convert
                            // throws, and the catch block returns null.
                            lnTotqty = lnTotqty + Convert.ToInt32(loDelposDetails.Rows[lcarow]["quantity"]);
                            // Setting the flag after the detail line is buffered tells the next
                            // key change to write the group's "00" line and header before the
                            // lines.
                            llNeedtoclose = true;
                            // Detail layout: the 7-digit sequence, "ID", the 5-digit line number
                            // and two spaces. Then the ISIN padded with spaces to 12, the quantity
                            // zero-padded to 12, "000" and the 2-digit execution type. After those
                            // come the transaction number, the yyyyMMdd date, 24 spaces and the
                            // client account padded with zeros to 20, ending in two spaces.
                            lcLineentry = lnSeqnum.ToString().PadLeft(7, '0') + "ID" + lnLineno.ToString().PadLeft(5, '0') + "  " + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadRight(12, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(12, '0') + "000" + Convert.ToString(lnExectype).Trim().PadLeft(2, '0') + lcDptranno.Trim() + tdExecutiondate.ToString("yyyyMMdd") + "                        " + Convert.ToString(loDelposDetails.Rows[lcarow]["clientbenfccryaccnt"]).Trim().PadRight(20, '0') + "  ";
                            lstDematdet.Add(lcLineentry);
                            lnLineno = lnLineno + 1;
                            lnTotalrecords = lnTotalrecords + 1;
                        }
                        // After the loop the trailer of the last group is buffered, as long as any
                        // detail line was numbered. In this final flush the trailer is written
                        // after the header, together with the details.
                        if (lnLineno != 1)
                        {
                            lcLineentry = lnSeqnum.ToString().PadLeft(7, '0') + "02" + lnTotqty.ToString().PadLeft(12, '0') + "92" + lnTotqty.ToString().PadLeft(12, '0') + "000";
                            lstDematdet.Add(lcLineentry);
                        }
                        // With no input rows no writer exists here, so this write throws and the
                        // catch block returns null.
                        loswfilename.WriteLine("00");
                        DataRow[] lorslipbookPhysicalcertnum2 = null;
                        // The last group's member id is looked up again because the earlier lookup
                        // inside the loop is scoped to that block.
                        lorslipbookPhysicalcertnum2 = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                        loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(7, '0') + "01" + Convert.ToString(lorslipbookPhysicalcertnum2[0]["NSDLMEMBERID"]).Trim() + lnTotalrecords.ToString().PadLeft(5, '0') + " ");
                        foreach (var lcline in lstDematdet)
                        {
                            loswfilename.WriteLine(lcline);
                        }
                        loswfilename.WriteLine("00");
                        if (loswfilename != null)
                        {
                            loswfilename.Close();
                        }
                    }
                    else if (tcDpCode == "IN302179" || tcDpCode == "IN302875" || tcDpCode == "IN303140" || tcDpCode == "IN303328" || tcDpCode == "IN303579" || tcDpCode == "IN300001" || tcDpCode == "IN300002" || tcDpCode.Contains("IN3077") && tnDirectexport == 1)
                    {
                        // This layout covers the listed DP codes, and also codes containing
                        // "IN3077" when direct export is 1. In the condition, && binds tighter
                        // than ||, so the direct-export test applies only to the "IN3077" case. It
                        // writes an "01" header, "03" detail lines and, after the loop, a "99"
                        // trailer, with wider fields when tnNsdledpm is 1.
                        for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                        {
                            if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                            {
                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);

                                // Substring(3, 10) of a GUID string takes five hex digits, the
                                // first hyphen and four more hex digits, as in "1a2b3-c4d5". This
                                // keeps file names unique per run.
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + Guid.NewGuid().ToString().Substring(3, 10) + ".txt";
                                DataRow lorowPhysicalcertnum2 = loDematFiles.NewRow();
                                lorowPhysicalcertnum2["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum2);

                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                                // The first file is marked as needing a header, and lnSeqnum gets
                                // a starting value of 1 before the first-row slip-book lookup
                                // replaces it.
                                llNeedtoclose = true;
                                lnSeqnum = 1;
                            }
                            else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                            {
                                if (llNeedtoclose)
                                {
                                    lnLineno = 1;
                                    if (tnNsdledpm == 1)
                                    {
                                        // The tnNsdledpm header has the sequence at 8 digits,
                                        // "01", the DP code in upper case, two spaces, the line
                                        // count at 6 digits, the execution date and sixteen zeros.
                                        // The other layout uses 7 digits, one space and 5 digits.
                                        loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(8, '0') + "01" + tcDpCode.ToUpper() + "  " + lstDematdet.Count.ToString().PadLeft(6, '0') + tdExecutiondate.ToString("yyyyMMdd") + "0000000000000000");
                                    }
                                    else
                                    {
                                        loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(7, '0') + "01" + tcDpCode.ToUpper() + " " + lstDematdet.Count.ToString().PadLeft(5, '0') + tdExecutiondate.ToString("yyyyMMdd") + "0000000000000000");
                                    }
                                    llNeedtoclose = false;
                                }
                                foreach (var lcline in lstDematdet)
                                {
                                    loswfilename.WriteLine(lcline);
                                }
                                loswfilename.Close();
                                lstDematdet = new List<string>();


                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + Guid.NewGuid().ToString().Substring(3, 10) + ".txt";
                                DataRow lorowPhysicalcertnum2 = loDematFiles.NewRow();
                                lorowPhysicalcertnum2["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum2);

                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                                // The quantity total restarts for the new group. The trailer built
                                // after the loop reports only the last group's total.
                                lnTotqty = 0;
                            }

                            DataRow[] lorslipbookPhysicalcertnum = null;
                            // These exchange-parameter rows supply PBID for tnNsdledpm detail
                            // lines and DPID for the other layout.
                            lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");

                            // This counts every input row with the same key, matched anywhere in
                            // the table and not only in adjacent rows. The category is compared as
                            // quoted text. Three rows sharing the key give 3, written as "000003"
                            // in tnNsdledpm detail lines.
                            lnTotalrecords = loDelposDetails.Select("benfcryacctid='" + lcLastbenfcryacctid + "' and accttype='" + lcLastaccttype + "' and benfcrysettlor='" + lcLastbenfcrysettlor + "' and acctholdercategory='" + lnLastacctholdercategory + "'").Length;

                            DataRow[] lorslipbookPhysicalcertnum2 = null;
                            // As in the speed-e layout, only the first row reads the slip-book
                            // rows and raises the counter. Without a matching row the run stops
                            // before any detail line is written.
                            if (lcarow == 0)
                            {
                                lnSeqnum = 1;
                                lorslipbookPhysicalcertnum2 = loslipbook.Select("BPID='" + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "'");
                                if (lorslipbookPhysicalcertnum2.Length <= 0)
                                {
                                    loldclasslibrary.gcErrormessage = "E~Unable to get next DP transaction number for the DepositoryParticipant - " + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "";
                                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                    {
                                        loldclasslibrary.gcConn.Close();
                                    }
                                    return null;
                                }
                            }
                            if (lcLastbenfcrysettlor == "1708")
                            {
                                if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                {
                                    lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                    lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                }
                            }
                            else
                            {
                                lcDptranno = lnLastacctholdercategory.ToString();
                            }

                            // This mapping is fixed per account type. The settlor matters only for
                            // TR, CM and CA, and types that are not listed give 0.
                            lnExectype = 0;
                            switch (lcLastaccttype)
                            {
                                case "2123202": { lnExectype = 22; break; }
                                case "1708": { lnExectype = 2; break; }
                                case "158": { lnExectype = 3; break; }
                                case "161": { lnExectype = 5; break; }
                                case "164": { lnExectype = 3; break; }
                                case "309": { lnExectype = 4; break; }
                                case "355": { lnExectype = 5; break; }
                                case "509": { lnExectype = 14; break; }
                                case "358": { lnExectype = 13; break; }
                                case "361": { lnExectype = 13; break; }
                                case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                            }

                            lnLines = 0;
                            lnRemat = 0;
                            lnPhysicalcount = 0;
                            // lnTrantype is always 1 here. That places the quantity total in the
                            // type-1 slot of the "99" trailer built after the loop.
                            lnTrantype = 1;
                            if (lcarow == 0)
                            {
                                for (int llnSeq = 0; llnSeq <= lorslipbookPhysicalcertnum2.Length - 1; llnSeq++)
                                {
                                    // A new command is created for each slip-book row, so no
                                    // parameter clearing is needed before the parameters are
                                    // added.
                                    OracleCommand lcsqlcmd = loldclasslibrary.gcConn.CreateCommand();
                                    OracleTransaction loTra = null;
                                    lorslipbookPhysicalcertnum2[llnSeq]["ACTYPE"] = Convert.ToInt32(lorslipbookPhysicalcertnum2[llnSeq]["ACTYPE"]) + 1;
                                    lcsqlcmd.CommandType = CommandType.Text;
                                    loTra = null;
                                    loTra = loldclasslibrary.gcConn.BeginTransaction();
                                    lcsqlcmd.Transaction = loTra;
                                    lcsqlcmd.CommandText = "Update BME_Slipbook set ACTYPE=:ACTYPE where YEARCODE=:YEARCODE and BPID=:BPID ";
                                    lcsqlcmd.CommandText += " and EXECUTIONTYPE=:EXECUTIONTYPE";
                                    lcsqlcmd.CommandText += " and SEQUENCENO=:SEQUENCENO and DPTYPE=:DPTYPE";
                                    lcsqlcmd.Parameters.Add("ACTYPE", lorslipbookPhysicalcertnum2[llnSeq]["ACTYPE"]);
                                    lcsqlcmd.Parameters.Add("YEARCODE", loldclasslibrary.gcFirmnumber);
                                    lcsqlcmd.Parameters.Add("BPID", lorslipbookPhysicalcertnum2[llnSeq]["BPID"]);
                                    lcsqlcmd.Parameters.Add("EXECUTIONTYPE", lorslipbookPhysicalcertnum2[llnSeq]["EXECUTIONTYPE"]);
                                    lcsqlcmd.Parameters.Add("SEQUENCENO", lorslipbookPhysicalcertnum2[llnSeq]["SEQUENCENO"]);
                                    lcsqlcmd.Parameters.Add("DPTYPE", lorslipbookPhysicalcertnum2[llnSeq]["DPTYPE"]);
                                    lcsqlcmd.ExecuteNonQuery();
                                    loTra.Commit();
                                    // As in the speed-e layout, the sequence becomes SEQUENCENO
                                    // plus the raised counter, and the first row then adds one.
                                    // SEQUENCENO 500 with ACTYPE moving from 9 to 10 ends at 511.
                                    if (lcarow == 0) lnSeqnum = Convert.ToInt64(lorslipbookPhysicalcertnum2[llnSeq]["SEQUENCENO"]) + Convert.ToInt32(lorslipbookPhysicalcertnum2[llnSeq]["ACTYPE"]);
                                }
                            }
                            if (lcarow == 0) lnSeqnum = lnSeqnum + 1;
                            // The trailer total sums the fcvalue column rather than quantity.
                            // fcvalue must exist in the XML and convert to Int32.
                            lnTotqty = lnTotqty + Convert.ToInt32(loDelposDetails.Rows[lcarow]["fcvalue"]);
                            if (tnNsdledpm == 1)
                            {
                                // The tnNsdledpm detail line starts with the 8-digit sequence,
                                // "03", the 6-digit line number and two spaces. A blank external
                                // reference puts four spaces in its slot and sixteen zeros after
                                // the quantity. Otherwise the slot holds the reference, the
                                // settlement number padded to 8 and a space, and sixteen spaces
                                // follow the quantity.
                                lcLineentry = lnSeqnum.ToString().PadLeft(8, '0') + "03" + lnLineno.ToString().PadLeft(6, '0') + "  "
                                    + (String.IsNullOrWhiteSpace(Convert.ToString(loDelposDetails.Rows[lcarow]["externalrefnumber"]).Trim()) ? "    " : Convert.ToString(loDelposDetails.Rows[lcarow]["externalrefnumber"]).Trim() + Convert.ToString(loDelposDetails.Rows[lcarow]["settlementno"]).Trim().PadLeft(8, '0') + " ")
                                    + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadRight(12, '0')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(15, '0')
                                    + "000"
                                    + (String.IsNullOrWhiteSpace(Convert.ToString(loDelposDetails.Rows[lcarow]["externalrefnumber"]).Trim()) ? "0000000000000000" : "                ")
                                    + Convert.ToString(lnExectype).Trim().PadLeft(2, '0')
                                    + lcDptranno.Trim()
                                    + lnTotalrecords.ToString().PadLeft(6, '0')
                                    + ""
                                    + tdExecutiondate.ToString("yyyyMMdd")
                                    + "".PadRight(49, ' ')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["settlementno"]).Trim().PadRight(35, ' ')
                                    + "0".PadRight(136, '0')
                                    + "".PadRight(24, ' ')
                                    + "".PadRight(400, ' ');
                                lstDematdet.Add(lcLineentry);
                            }
                            else
                            {
                                // The standard detail line has the 7-digit sequence, "03", the
                                // 5-digit line number, nine blanks and the DPID padded to 7. Then
                                // come the ISIN padded with zeros to 12, the quantity padded to
                                // 12, "000", ten spaces, the execution type, the date, 41 spaces
                                // and the client account padded with zeros to 20.
                                lcLineentry = lnSeqnum.ToString().PadLeft(7, '0') + "03" + lnLineno.ToString().PadLeft(5, '0') + "  "
                                    + "".PadRight(7, ' ')
                                    + Convert.ToString(lorslipbookPhysicalcertnum[0]["DPID"]).Trim().PadLeft(7, '0')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadRight(12, '0')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(12, '0')
                                    + "000"
                                    + "".PadRight(10, ' ')
                                    + Convert.ToString(lnExectype).Trim().PadLeft(2, '0')
                                    + tdExecutiondate.ToString("yyyyMMdd")
                                    + "".PadRight(41, ' ')
                                    + Convert.ToString(loDelposDetails.Rows[lcarow]["clientbenfccryaccnt"]).Trim().PadRight(20, '0')
                                    + (tcDpCode == "IN300002" ? "".PadRight(108, ' ') : "".PadRight(108, '0'));
                                lstDematdet.Add(lcLineentry);
                            }
                            lnLineno = lnLineno + 1;
                        }
                        // The trailer is added only when at least one detail line was produced,
                        // which is when lnLineno has moved past 1.
                        if (lnLineno != 1)
                        {
                            // The IN300002 trailer is made of 15-character fields. The total,
                            // padded to 12 digits plus "000", fills the slot matching lnTrantype.
                            // With type 1 and a total of 2500 that slot holds "000000002500000",
                            // and the same 12+3 total also ends the line.
                            if (tcDpCode == "IN300002")
                            {
                                lcLineentry = lnSeqnum.ToString().PadLeft(7, '0') + "99"
                                    + "".PadRight(15, '0')
                                    + "".PadRight(15, '0')
                                    + "".PadRight(15, '0')
                                    + "".PadRight(15, '0')
                                    + "".PadRight(15, '0')
                                    + "".PadRight(15, '0')
                                    + (lnTrantype == 2 || lnTrantype == 1 ? lnTotqty.ToString().PadLeft(12, '0') + "000" : "".PadRight(15, '0'))
                                    + (lnTrantype == 3 ? lnTotqty.ToString().PadLeft(12, '0') + "000" : "".PadRight(15, '0'))
                                    + "".PadRight(60, '0')
                                    + (lnTrantype == 5 ? lnTotqty.ToString().PadLeft(12, '0') + "000" : "".PadRight(15, '0'))
                                    + (lnTrantype == 4 ? lnTotqty.ToString().PadLeft(12, '0') + "000" : "".PadRight(15, '0'))
                                    + "".PadRight(90, '0')
                                    + "".PadRight(7, ' ')
                                    + lnTotqty.ToString().PadLeft(12, '0')
                                    + "000";
                                lstDematdet.Add(lcLineentry);
                            }
                            else if (tnNsdledpm == 1)
                            {
                                // The tnNsdledpm trailer uses 18-character fields, with the total
                                // padded to 15 digits plus "000" in the lnTrantype slot.
                                // "0".PadRight(30, ' ') gives one zero followed by 29 spaces.
                                lcLineentry = lnSeqnum.ToString().PadLeft(8, '0') + "99"
                                    + "0".PadRight(18, '0')
                                    + "0".PadRight(18, '0')
                                    + "0".PadRight(15, '0')
                                    + (lnTrantype == 2 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(18, '0'))
                                    + "0".PadRight(18, '0')
                                    + (lnTrantype == 1 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(18, '0'))
                                    + (lnTrantype == 3 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(18, '0'))
                                    + "0".PadRight(90, '0')
                                    + (lnTrantype == 5 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(18, '0'))
                                    + (lnTrantype == 4 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(18, '0'))
                                    + "0".PadRight(36, '0')
                                    + "0".PadRight(90, '0')
                                    + "0".PadRight(54, '0')
                                    + "0".PadRight(30, ' ')
                                    + lnTotqty.ToString().PadLeft(15, '0')
                                    + "000";
                                lstDematdet.Add(lcLineentry);
                            }
                            else
                            {
                                // The standard trailer uses 15-character zero fields. The type-1
                                // and type-3 slots hold the total padded to 15 plus "000", and the
                                // final field holds the total padded to 12 plus "000".
                                lcLineentry = lnSeqnum.ToString().PadLeft(7, '0') + "99"
                                    + "0".PadRight(15, '0')
                                    + "0".PadRight(15, '0')
                                    + "0".PadRight(15, '0')
                                    + (lnTrantype == 2 ? lnTotqty.ToString().PadLeft(12, '0') + "000" : "".PadRight(15, '0'))
                                    + "0".PadRight(15, '0')
                                    + (lnTrantype == 1 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(15, '0'))
                                    + (lnTrantype == 3 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(15, '0'))
                                    + "0".PadRight(75, '0')
                                    + (lnTrantype == 5 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(15, '0'))
                                    + (lnTrantype == 4 ? lnTotqty.ToString().PadLeft(15, '0') + "000" : "".PadRight(15, '0'))
                                    + "0".PadRight(120, '0')
                                    + "0".PadRight(270, '0')
                                    + "0".PadRight(30, ' ')
                                    + lnTotqty.ToString().PadLeft(12, '0')
                                    + "000";
                                lstDematdet.Add(lcLineentry);
                            }
                        }
                        if (llNeedtoclose)
                        {
                            // The list now ends with the trailer, so subtracting one gives the
                            // detail count for the header. Four details plus the trailer give 4.
                            int lnRecordcount = lstDematdet.Count() - 1;
                            if (tnNsdledpm == 1)
                            {
                                loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(8, '0') + "01" + tcDpCode.ToUpper() + "  " + lnRecordcount.ToString().PadLeft(6, '0') + tdExecutiondate.ToString("yyyyMMdd") + "0000000000000000");
                            }
                            else
                            {
                                loswfilename.WriteLine(lnSeqnum.ToString().PadLeft(7, '0') + "01" + tcDpCode.ToUpper() + " " + lnRecordcount.ToString().PadLeft(5, '0') + tdExecutiondate.ToString("yyyyMMdd") + "0000000000000000");
                            }
                            llNeedtoclose = false;
                        }
                        foreach (var lcline in lstDematdet)
                        {
                            loswfilename.WriteLine(lcline);
                        }

                        if (loswfilename != null)
                        {
                            loswfilename.Close();
                        }
                    }
                    else if (tcDpCode == "IN300003")
                    {
                        // This layout writes one line per input row into files named after the
                        // account, type, settlor and the execution date as ddMMyyyy. Each row
                        // reads and writes back its own slip-book row, and a file holds at most
                        // 100 instructions.
                        for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                        {
                            if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                            {
                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                // The execution date gives each group's name a per-day suffix.
                                // Rerunning with the same keys on the same day overwrites the
                                // earlier files.
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastbenfcryacctid + "_" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt";
                                DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                                lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum);
                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                            }
                            else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                            {
                                foreach (var lcline in lstDematdet)
                                {
                                    loswfilename.WriteLine(lcline);
                                }
                                loswfilename.Close();
                                lstDematdet = new List<string>();
                                lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                lcPhysicalcertnum = lcFilepath + @"\" + lcLastbenfcryacctid + "_" + lcLastaccttype + "_" + lcLastbenfcrysettlor + "_" + tdExecutiondate.ToString("ddMMyyyy") + ".txt";
                                DataRow lorowPhysicalcertnum1 = loDematFiles.NewRow();
                                lorowPhysicalcertnum1["filename"] = lcPhysicalcertnum;
                                loDematFiles.Rows.Add(lorowPhysicalcertnum1);
                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                            }
                            DataRow[] lorslipbookPhysicalcertnum = null;
                            lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                            // Every row looks up the slip-book rows for EXECUTIONTYPE '1'. It
                            // stops with an error if none exist.
                            lnSeqnum = 1;
                            DataRow[] lorslipbookPhysicalcertnum3 = null;
                            lorslipbookPhysicalcertnum3 = loslipbook.Select("BPID='" + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "'");
                            if (lorslipbookPhysicalcertnum3.Length <= 0)
                            {
                                loldclasslibrary.gcErrormessage = "E~Unable to get next DP transaction number for the DepositoryParticipant - " + lcLastbenfcryacctid + "' and EXECUTIONTYPE='" + lnSeqnum.ToString() + "";
                                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                {
                                    loldclasslibrary.gcConn.Close();
                                }
                                return null;
                            }
                            // Only settlor "1708" sets lcDptranno in this layout. For other
                            // settlors the value left by an earlier row is used, and it is empty
                            // at the start.
                            if (lcLastbenfcrysettlor == "1708")
                            {
                                if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                {
                                    lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                    lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                }
                            }

                            lnExectype = 0;
                            switch (lcLastaccttype)
                            {
                                // In this layout type 2123202 maps to 1 and type 509 maps to 7,
                                // unlike the other layouts. Types 158, 164 and 358 share code 3.
                                case "2123202": { lnExectype = 1; break; }
                                case "1708": { lnExectype = 2; break; }
                                case "158":
                                case "164":
                                case "358": { lnExectype = 3; break; }
                                case "309": { lnExectype = 4; break; }
                                case "355":
                                case "161": { lnExectype = 5; break; }
                                case "509": { lnExectype = 7; break; }
                                case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                            }
                            lnLines = 0;
                            lnRemat = 0;
                            lnCorpAction = 0;
                            lnLines = lnLines + 1;
                            lcCounterparty = "".PadLeft(8, ' ');
                            lcDpno = "".PadLeft(8, ' ');
                            // Rows are indexed from 0, so the 101st row triggers this error. By
                            // then the slip-book updates for the earlier rows have already been
                            // committed.
                            if (lcarow > 99)
                            {
                                loldclasslibrary.gcErrormessage = "E~Maximum 100 instructions can be exported in a single file.";
                                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                {
                                    loldclasslibrary.gcConn.Close();
                                }
                                return null;
                            }
                            // The sequence is SEQUENCENO plus the current counter of the first
                            // matching slip-book row, with no increment. For example, 1000 and 4
                            // give 1004.
                            lnSeqnum = Convert.ToInt32(lorslipbookPhysicalcertnum3[0]["SEQUENCENO"]) + Convert.ToInt32(lorslipbookPhysicalcertnum3[0]["ACTYPE"]);
                            lnSlipcounter = Convert.ToInt32(lorslipbookPhysicalcertnum3[0]["ACTYPE"]);
                            lnTrantype = 1;
                            llNeedtoclose = true;
                            if (lcLastbenfcrysettlor == "1")
                            {
                                // For settlor "1" the receiving party is "IN", the last four
                                // characters of EDPMID, and the sequence padded to 5 digits. For
                                // example, "12345678" with sequence 1004 gives "IN567801004".
                                // Other settlors use the whole trimmed EDPMID, as in
                                // "IN1234567801004".
                                lcReceivingpartyacnumber = "IN" + Convert.ToString(lorslipbookPhysicalcertnum[0]["EDPMID"]).Trim().Substring(Convert.ToString(lorslipbookPhysicalcertnum[0]["EDPMID"]).Length - 4) + lnSeqnum.ToString().PadLeft(5, '0');
                            }
                            else
                            {
                                lcReceivingpartyacnumber = "IN" + Convert.ToString(lorslipbookPhysicalcertnum[0]["EDPMID"]).Trim() + lnSeqnum.ToString().PadLeft(5, '0');
                            }
                            // The line has PBID from the first row of the whole exchange-parameter
                            // table, zero-padded to 8, and the ISIN padded with spaces to 12. Then
                            // come the quantity padded with spaces to 12, "000", the unpadded
                            // execution type, the transaction number, the yyMMdd date and the
                            // receiving party.
                            lcLineentry = Convert.ToString(loExctorslip.Rows[0]["PBID"]).Trim().PadLeft(8, '0') + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadRight(12, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(12, ' ') + "000" + Convert.ToString(lnExectype).Trim() + Convert.ToString(lcDptranno).Trim() + tdExecutiondate.ToString("yyMMdd") + lcReceivingpartyacnumber + "";
                            lstDematdet.Add(lcLineentry);
                            // Each matching slip-book row gets lnSlipcounter written back. That is
                            // the ACTYPE value just read, so the counter does not change.
                            for (int llnSeq = 0; llnSeq <= lorslipbookPhysicalcertnum3.Length - 1; llnSeq++)
                            {
                                lorslipbookPhysicalcertnum3[llnSeq]["ACTYPE"] = lnSlipcounter;
                                OracleCommand lcsqlcmd = loldclasslibrary.gcConn.CreateCommand();
                                OracleTransaction loTra = null;
                                lcsqlcmd.CommandType = CommandType.Text;
                                loTra = null;
                                loTra = loldclasslibrary.gcConn.BeginTransaction();
                                lcsqlcmd.Transaction = loTra;
                                lcsqlcmd.CommandText = "Update BME_Slipbook set ACTYPE=:ACTYPE where YEARCODE=:YEARCODE and BPID=:BPID ";
                                lcsqlcmd.CommandText += " and EXECUTIONTYPE=:EXECUTIONTYPE";
                                lcsqlcmd.CommandText += " and SEQUENCENO=:SEQUENCENO and DPTYPE=:DPTYPE";
                                lcsqlcmd.Parameters.Add("ACTYPE", lorslipbookPhysicalcertnum3[llnSeq]["ACTYPE"]);
                                lcsqlcmd.Parameters.Add("YEARCODE", loldclasslibrary.gcFirmnumber);
                                lcsqlcmd.Parameters.Add("BPID", lorslipbookPhysicalcertnum3[llnSeq]["BPID"]);
                                lcsqlcmd.Parameters.Add("EXECUTIONTYPE", lorslipbookPhysicalcertnum3[llnSeq]["EXECUTIONTYPE"]);
                                lcsqlcmd.Parameters.Add("SEQUENCENO", lorslipbookPhysicalcertnum3[llnSeq]["SEQUENCENO"]);
                                lcsqlcmd.Parameters.Add("DPTYPE", lorslipbookPhysicalcertnum3[llnSeq]["DPTYPE"]);
                                lcsqlcmd.ExecuteNonQuery();
                                loTra.Commit();
                            }
                            // The writer is closed at the end of every row in this layout.
                            if (loswfilename != null)
                            {
                                loswfilename.Close();
                            }
                        }
                    }
                    else
                    {
                        // The default layout goes in one of two directions depending on
                        // tnTransnet. Both write "07" batch headers followed by detail lines, and
                        // they name files by participant id, execution date and a two-digit file
                        // number.
                        lcExecutiondate = tdExecutiondate.ToString("yyyy-MM-dd");
                        DateTime tm = System.DateTime.Now;
                        lcTime = tm.ToString("yyyy-MM-dd");
                        lnLines = 0;
                        lnRemat = 0;
                        lnCorpAction = 0;
                        lnTemp = 0;
                        lnPhysicalcount = 0;
                        lnTotalrecords = 0;
                        lnExectypeorg = 0;
                        lcTransnetduedate = string.Empty;
                        lnBatchseq = 4;
                        lcCounterparty = "".PadRight(8, ' ');
                        lcDpno = "".PadRight(8, ' ');
                        // This selection is kept outside the loop so that the final header,
                        // written after the loop, can still read PBID for the last group.
                        DataRow[] lorslipbookPhysicalcertnum = null;
                        if (tnTransnet == 0)
                        {
                            // Files are numbered from 01 in the order the groups appear.
                            int lnFileno = 1;
                            for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                            {
                                // lnLines counts the rows seen in the current group. The row that
                                // triggers a key change is counted before the flush, and the count
                                // then restarts at 1 for it.
                                lnLines = lnLines + 1;
                                if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                                {
                                    lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                    lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                    lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                    lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                    lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                                    // The name is PBID zero-padded to 8, the date as ddMMyy and
                                    // the two-digit file number. For example, PBID "1234" for the
                                    // first file gives "00001234" + ddMMyy + "01.txt".
                                    lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().PadLeft(2, '0') + ".txt";
                                    if (lcLastbenfcrysettlor == "1708")
                                    {
                                        if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                        {
                                            lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                            lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                        }
                                        else
                                        {
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                        }
                                    }
                                    else
                                    {
                                        lcDptranno = lnLastacctholdercategory.ToString();
                                    }
                                    // The execution type and the transaction number are worked out
                                    // once, when a group opens, and every detail line of that
                                    // group reuses them.
                                    lnExectype = 0;
                                    switch (lcLastaccttype)
                                    {
                                        case "2123202": { lnExectype = 22; break; }
                                        case "1708": { lnExectype = 2; break; }
                                        case "158":
                                        case "161":
                                        case "164": { lnExectype = lcLastbenfcrysettlor == "1" ? 3 : 5; break; }
                                        case "309": { lnExectype = 4; break; }
                                        case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                        case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                        case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                                        case "355":
                                        case "358":
                                        case "361": { lnExectype = lcLastbenfcrysettlor == "1" ? 13 : 5; break; }
                                        case "509": { lnExectype = lcLastbenfcrysettlor == "1" ? 14 : 4; break; }
                                    }
                                    DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                                    lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                                    loDematFiles.Rows.Add(lorowPhysicalcertnum);
                                    loswfilename = new StreamWriter(lcPhysicalcertnum);
                                }
                                else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                                {
                                    lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                                    // The loop runs exactly once, with lnSr at 4. Because
                                    // lnBatchseq is 4, the header is written whenever the group
                                    // has counted rows.
                                    for (lnSr = 4; lnSr <= 4; lnSr++)
                                    {
                                        lnTotalrecords = lnLines;
                                        if (lnTotalrecords != 0 && lnBatchseq == lnSr)
                                        {
                                            // The header is "07", PBID padded to 8, and the line
                                            // count padded to 8 twice, because lnSr is 4. Then
                                            // come four zero fields of 8 digits and today's date
                                            // as yyyy-MM-dd, the value taken from lcTime.
                                            loswfilename.WriteLine("07" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + lstDematdet.Count.ToString().PadLeft(8, '0') + (lnSr != 4 ? "00000000" : lstDematdet.Count.ToString().PadLeft(8, '0')) + (lnSr == 1 ? lnRemat.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 5 ? lnCorpAction.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 2 ? lnTemp.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 3 ? lnPhysicalcount.ToString().PadLeft(8, '0') : "00000000") + lcTime);
                                            foreach (var lcline in lstDematdet)
                                            {
                                                loswfilename.WriteLine(lcline);
                                            }
                                            loswfilename.Close();
                                        }
                                    }
                                    // The counter is cleared and then set to 1, because the row
                                    // that triggered the change already belongs to the new group.
                                    lnLines = 0;
                                    lnTotalrecords = 0;
                                    lstDematdet = new List<string>();
                                    lnLines = lnLines + 1;
                                    lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                    lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                    lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                    lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                    lnFileno = lnFileno + 1;
                                    lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().PadLeft(2, '0') + ".txt";
                                    if (lcLastbenfcrysettlor == "1708")
                                    {
                                        if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                        {
                                            lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                            lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                        }
                                        else
                                        {
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                        }
                                    }
                                    else
                                    {
                                        lcDptranno = lnLastacctholdercategory.ToString();
                                    }
                                    lnExectype = 0;
                                    switch (lcLastaccttype)
                                    {
                                        case "2123202": { lnExectype = 22; break; }
                                        case "1708": { lnExectype = 2; break; }
                                        case "158":
                                        case "161":
                                        case "164": { lnExectype = lcLastbenfcrysettlor == "1" ? 3 : 5; break; }
                                        case "309": { lnExectype = 4; break; }
                                        case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                        case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                        case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                                        case "355":
                                        case "358":
                                        case "361": { lnExectype = lcLastbenfcrysettlor == "1" ? 13 : 5; break; }
                                        case "509": { lnExectype = lcLastbenfcrysettlor == "1" ? 14 : 4; break; }
                                    }
                                    DataRow lorowPhysicalcertnum1 = loDematFiles.NewRow();
                                    lorowPhysicalcertnum1["filename"] = lcPhysicalcertnum;
                                    loDematFiles.Rows.Add(lorowPhysicalcertnum1);
                                    loswfilename = new StreamWriter(lcPhysicalcertnum);
                                }
                                // The transaction sequence keeps rising across groups in this
                                // layout. After 99 rows the two-digit pad no longer limits it, and
                                // the field takes three digits.
                                lnTransseqnum = lnTransseqnum + 1;
                                // The detail line is two spaces, the client account zero-padded to
                                // 12, the sequence, the transaction number and the execution type.
                                // Then come an 8-character due date (spaces when empty), the
                                // original type "00", the counterparty and DP number fillers, the
                                // ISIN zero-padded to 12, the quantity padded to 12, "000" and the
                                // execution date.
                                lcLineentry = "  " + Convert.ToString(loDelposDetails.Rows[lcarow]["clientbenfccryaccnt"]).Trim().PadLeft(12, '0') + Convert.ToString(lnTransseqnum).Trim().PadLeft(2, '0') + "" + lcDptranno.Trim() + Convert.ToString(lnExectype).Trim().PadLeft(2, '0') + (!string.IsNullOrWhiteSpace(lcTransnetduedate) ? lcTransnetduedate.Trim().PadLeft(8, ' ') : "".PadLeft(8, ' ')) + Convert.ToString(lnExectypeorg).Trim().PadLeft(2, '0') + lcCounterparty.Trim().PadLeft(8, '0') + lcDpno.Trim().PadLeft(8, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadLeft(12, '0') + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(12, '0') + "000" + lcExecutiondate.Trim() + "";
                                lstDematdet.Add(lcLineentry);
                            }
                            // After the loop the last group's header and lines are written. With
                            // no input rows the PBID lookup is still null, so reading it throws
                            // and the catch block returns null.
                            for (lnSr = 4; lnSr <= 4; lnSr++)
                            {
                                lnTotalrecords = lnLines;
                                if (lnTotalrecords != 0 && lnBatchseq == lnSr)
                                {
                                    loswfilename.WriteLine("07" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + lstDematdet.Count.ToString().PadLeft(8, '0') + (lnSr != 4 ? "00000000" : lstDematdet.Count.ToString().PadLeft(8, '0')) + (lnSr == 1 ? lnRemat.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 5 ? lnCorpAction.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 2 ? lnTemp.ToString().PadLeft(8, '0') : "00000000") + (lnSr == 3 ? lnPhysicalcount.ToString().PadLeft(8, '0') : "00000000") + lcTime);
                                    foreach (var lcline in lstDematdet)
                                    {
                                        loswfilename.WriteLine(lcline);
                                    }
                                    loswfilename.Close();
                                    lstDematdet = new List<string>();
                                }
                            }
                        }
                        else
                        {
                            // With transnet the lines are written in batches of up to 75. Each
                            // batch gets its own "07" header, and every batch after the first gets
                            // a new numbered file.
                            double lnBatchlines = 0;
                            // The file counter starts at 0 and is raised before each file is
                            // opened, so the first file gets 01.
                            int lnFileno = 0;
                            lnLines = 0;
                            lnTotalrecords = 0;
                            for (int lcarow = 0; lcarow <= loDelposDetails.Rows.Count - 1; lcarow++)
                            {
                                lnLines = lnLines + 1;
                                if (String.IsNullOrWhiteSpace(lcLastbenfcryacctid) && String.IsNullOrWhiteSpace(lcLastbenfcrysettlor) && lnLastacctholdercategory.Equals(0) && String.IsNullOrWhiteSpace(lcLastaccttype))
                                {
                                    lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                    lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                    lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                    lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                    lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                                    lnFileno = lnFileno + 1;
                                    // Here the name uses the trimmed DPID rather than PBID,
                                    // followed by the ddMMyy date and the two-digit file number.
                                    lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["DPID"]).Trim() + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().Trim().PadLeft(2, '0') + ".txt";
                                    if (lcLastbenfcrysettlor == "1708")
                                    {
                                        if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                        {
                                            lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                            lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                        }
                                        else
                                        {
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                        }
                                    }
                                    else
                                    {
                                        lcDptranno = lnLastacctholdercategory.ToString();
                                    }
                                    lnExectype = 0;
                                    switch (lcLastaccttype)
                                    {
                                        case "2123202": { lnExectype = 22; break; }
                                        case "1708": { lnExectype = 2; break; }
                                        case "158":
                                        case "161":
                                        case "164": { lnExectype = lcLastbenfcrysettlor == "1" ? 3 : 5; break; }
                                        case "309": { lnExectype = 4; break; }
                                        case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                        case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                        case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                                        case "355":
                                        case "358":
                                        case "361": { lnExectype = lcLastbenfcrysettlor == "1" ? 13 : 5; break; }
                                        case "509": { lnExectype = lcLastbenfcrysettlor == "1" ? 14 : 4; break; }
                                    }
                                    DataRow lorowPhysicalcertnum = loDematFiles.NewRow();
                                    lorowPhysicalcertnum["filename"] = lcPhysicalcertnum;
                                    loDematFiles.Rows.Add(lorowPhysicalcertnum);
                                    loswfilename = new StreamWriter(lcPhysicalcertnum);
                                }
                                else if (!lcLastbenfcryacctid.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim()) || !lcLastaccttype.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim()) || !lcLastbenfcrysettlor.Equals(Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim()) || !lnLastacctholdercategory.Equals(Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"])))
                                {
                                    lorslipbookPhysicalcertnum = loExctorslip.Select("YEARCODE='" + loldclasslibrary.gcFirmnumber + "' and BPID='" + lcLastbenfcryacctid + "' and ACTYPE='" + loldclasslibrary.gcFinancialyear + "'");
                                    if (lcLastbenfcrysettlor == "1708")
                                    {
                                        if (Convert.ToString(lnLastacctholdercategory).Trim().Length >= 6)
                                        {
                                            lcExctnslipno = Convert.ToString(lnLastacctholdercategory).Substring((Convert.ToString(lnLastacctholdercategory).Length - 3));
                                            lnNewdptranno = Convert.ToInt32(lcExctnslipno);
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnNewdptranno.ToString().PadLeft(3, '0');
                                        }
                                        else
                                        {
                                            lcDptranno = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2, 2) + lnLastacctholdercategory.ToString().PadLeft(3, '0');
                                        }
                                    }
                                    else
                                    {
                                        lcDptranno = lnLastacctholdercategory.ToString();
                                    }
                                    lnExectype = 0;
                                    switch (lcLastaccttype)
                                    {
                                        case "2123202": { lnExectype = 22; break; }
                                        case "1708": { lnExectype = 2; break; }
                                        case "158":
                                        case "161":
                                        case "164": { lnExectype = lcLastbenfcrysettlor == "1" ? 3 : 5; break; }
                                        case "309": { lnExectype = 4; break; }
                                        case "TR": { lnExectype = lcLastbenfcrysettlor == "1708" ? 18 : 23; break; }
                                        case "CM": { lnExectype = lcLastbenfcrysettlor == "1708" ? 19 : 24; break; }
                                        case "CA": { lnExectype = lcLastbenfcrysettlor == "1708" ? 20 : 25; break; }
                                        case "355":
                                        case "358":
                                        case "361": { lnExectype = lcLastbenfcrysettlor == "1" ? 13 : 5; break; }
                                        case "509": { lnExectype = lcLastbenfcrysettlor == "1" ? 14 : 4; break; }
                                    }
                                    // The row that triggered the change was already counted, so
                                    // one is taken off to get the size of the group being closed.
                                    lnLines = lnLines - 1;
                                    // Starting lnSr at 6 makes the loop below run its body once
                                    // for the closing group.
                                    lnSr = 6;
                                    lnWritten = 0;
                                    lnTotalrecords = lnLines;
                                    for (; lnSr <= 6; lnSr++)
                                    {
                                        if (lnTotalrecords != 0)
                                        {
                                            // The first batch uses the writer already open for the
                                            // group. Only later batches open a new numbered file.
                                            if (lnWritten < lnTotalrecords && lnWritten > 0)
                                            {
                                                lnFileno = lnFileno + 1;
                                                lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["DPID"]).Trim() + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().Trim().PadLeft(2, '0') + ".txt";
                                                DataRow lorowPhysicalcertnum2 = loDematFiles.NewRow();
                                                lorowPhysicalcertnum2["filename"] = lcPhysicalcertnum;
                                                loDematFiles.Rows.Add(lorowPhysicalcertnum2);
                                                loswfilename = new StreamWriter(lcPhysicalcertnum);
                                            }
                                            else if (lnWritten == lnTotalrecords)
                                            {
                                                break;
                                            }
                                            // A batch holds 75 lines, or fewer when fewer remain.
                                            // With 100 remaining the first header says 75 and a
                                            // later one says 25.
                                            if (lnWritten + 75 <= lnTotalrecords)
                                            {
                                                lnBatchcount = 75;
                                            }
                                            else
                                            {
                                                lnBatchcount = lnTotalrecords - lnWritten;
                                            }
                                            // The batch header is "07", PBID padded to 8, and the
                                            // batch count padded to 8 twice. Then come 32 zeros
                                            // and the current date as yyyy-MM-dd.
                                            loswfilename.WriteLine("07" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + lnBatchcount.ToString().PadLeft(8, '0') + lnBatchcount.ToString().PadLeft(8, '0') + "00000000000000000000000000000000" + lcTime);
                                            lnBatchlines = 0;
                                            // Writing resumes at lnWritten and stops after 75
                                            // lines, so the next batch carries on where this one
                                            // ended.
                                            for (int lnIndex = lnWritten; lnIndex <= lstDematdet.Count - 1; lnIndex++)
                                            {
                                                lnBatchlines = lnBatchlines + 1;
                                                lnWritten = lnWritten + 1;
                                                loswfilename.WriteLine(lstDematdet[lnIndex]);
                                                if (lnBatchlines == 75)
                                                {
                                                    lnBatchlines = 0;
                                                    break;
                                                }
                                            }
                                            loswfilename.Close();
                                        }
                                    }
                                    lnLines = 0;
                                    lnTotalrecords = 0;
                                    // The per-line sequence restarts for each group, so the first
                                    // line of every group gets 01.
                                    lnTransseqnum = 0;
                                    lstDematdet = new List<string>();
                                    lnLines = lnLines + 1;
                                    lcLastbenfcryacctid = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcryacctid"]).Trim();
                                    lcLastaccttype = Convert.ToString(loDelposDetails.Rows[lcarow]["accttype"]).Trim();
                                    lcLastbenfcrysettlor = Convert.ToString(loDelposDetails.Rows[lcarow]["benfcrysettlor"]).Trim();
                                    lnLastacctholdercategory = Convert.ToInt32(loDelposDetails.Rows[lcarow]["acctholdercategory"]);
                                    lnFileno = lnFileno + 1;
                                    lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["DPID"]).Trim() + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().Trim().PadLeft(2, '0') + ".txt";
                                    DataRow lorowPhysicalcertnum3 = loDematFiles.NewRow();
                                    lorowPhysicalcertnum3["filename"] = lcPhysicalcertnum;
                                    loDematFiles.Rows.Add(lorowPhysicalcertnum3);
                                    loswfilename = new StreamWriter(lcPhysicalcertnum);
                                }
                                // The sequence wraps after 75, so it runs 01–75 and matches the
                                // batch size.
                                if (lnTransseqnum == 75)
                                {
                                    lnTransseqnum = 0;
                                }
                                // Rows with a zero or negative quantity produce no line and use no
                                // sequence number, although lnLines still counts them. The
                                // quantity must convert to Double.
                                if (Convert.ToDouble(loDelposDetails.Rows[lcarow]["quantity"]) > 0)
                                {
                                    lnTransseqnum = lnTransseqnum + 1;
                                    lcLineentry = "  " + Convert.ToString(loDelposDetails.Rows[lcarow]["clientbenfccryaccnt"]).Trim().PadLeft(12, '0') + Convert.ToString(lnTransseqnum).Trim().PadLeft(2, '0') + "" + lcDptranno.Trim() + Convert.ToString(lnExectype).Trim().PadLeft(2, '0') + (!string.IsNullOrWhiteSpace(lcTransnetduedate) ? lcTransnetduedate.Trim().PadLeft(8, ' ') : "".PadLeft(8, ' ')) + Convert.ToString(lnExectypeorg).Trim().PadLeft(2, '0') + lcCounterparty.Trim().PadLeft(8, '0') + lcDpno.Trim().PadLeft(8, ' ') + Convert.ToString(loDelposDetails.Rows[lcarow]["isin"]).Trim().PadLeft(12, '0') + Convert.ToString(loDelposDetails.Rows[lcarow]["quantity"]).Trim().PadLeft(12, '0') + "000" + lcExecutiondate.Trim();
                                    lstDematdet.Add(lcLineentry);
                                }
                            }
                            lnSr = 0;
                            lnWritten = 0;
                            lnTotalrecords = lstDematdet.Count;
                            // This computes the ceiling of records/75 by comparing the quotient
                            // with its rounded value. For 160 records, 2.13 rounds to 2 and the
                            // positive difference gives 3. For 120 records, 1.6 rounds to 2 and
                            // the difference is negative, so it stays 2.
                            double lnBatches = lnTotalrecords / 75d - Math.Round(lnTotalrecords / 75d) > 0d ? Math.Round(lnTotalrecords / 75d) + 1d : Math.Round(lnTotalrecords / 75d);
                            // The loop runs from 0 to lnBatches inclusive, which is one pass more
                            // than there are batches. For 160 lines the passes write 75, 75 and
                            // 10, and the fourth pass finds everything written and breaks.
                            for (; lnSr <= lnBatches; lnSr++)
                            {
                                lnTotalrecords = lstDematdet.Count;
                                // An empty list skips writing altogether. The file opened for the
                                // last group is then closed after the branches finish, with
                                // nothing in it.
                                if (lnTotalrecords != 0)
                                {
                                    // Each batch after the first goes to the next numbered file.
                                    // The PBID and DPID come from the last group's
                                    // exchange-parameter row.
                                    if (lnWritten < lnTotalrecords && lnWritten > 0)
                                    {
                                        lnFileno = lnFileno + 1;
                                        lcPhysicalcertnum = lcFilepath + @"\" + Convert.ToString(lorslipbookPhysicalcertnum[0]["DPID"]).Trim() + tdExecutiondate.ToString("ddMMyy") + lnFileno.ToString().Trim().PadLeft(2, '0') + ".txt";
                                        DataRow lorowPhysicalcertnum4 = loDematFiles.NewRow();
                                        lorowPhysicalcertnum4["filename"] = lcPhysicalcertnum;
                                        loDematFiles.Rows.Add(lorowPhysicalcertnum4);
                                        loswfilename = new StreamWriter(lcPhysicalcertnum);
                                    }
                                    else if (lnWritten == lnTotalrecords)
                                    {
                                        break;
                                    }
                                    if (lnWritten + 75 <= lnTotalrecords)
                                    {
                                        lnBatchcount = 75;
                                    }
                                    else
                                    {
                                        lnBatchcount = lnTotalrecords - lnWritten;
                                    }
                                    loswfilename.WriteLine("07" + Convert.ToString(lorslipbookPhysicalcertnum[0]["PBID"]).Trim().PadLeft(8, '0') + lnBatchcount.ToString().PadLeft(8, '0') + lnBatchcount.ToString().PadLeft(8, '0') + "00000000000000000000000000000000" + lcTime);
                                    lnBatchlines = 0;
                                    for (int lnIndex = lnWritten; lnIndex <= lstDematdet.Count - 1; lnIndex++)
                                    {
                                        lnBatchlines = lnBatchlines + 1;
                                        lnWritten = lnWritten + 1;
                                        loswfilename.WriteLine(lstDematdet[lnIndex]);
                                        if (lnBatchlines == 75)
                                        {
                                            lnBatchlines = 0;
                                            break;
                                        }
                                    }
                                    // Each batch file is closed as soon as its lines are written.
                                    // If the next pass only breaks, no new writer is opened.
                                    loswfilename.Close();
                                }
                            }
                        }
                    }
                }
                // In most layouts the writer has already been closed. Closing an already closed
                // StreamWriter again has no effect, so this call only matters when a layout left
                // it open.
                if (loswfilename != null)
                {
                    loswfilename.Close();
                }
                // On success the caller gets one row per file that was opened, in the order the
                // files were opened.
                return loDematFiles;
            }

            catch (Exception e)
            {
                int lnLneno = 0;
                // The reported line number is taken from the stack trace only when "Line" followed
                // by whitespace and a digit appears after its first character. Otherwise it stays
                // 0.
                if (Regex.IsMatch(e.StackTrace, @"Line\s\d"))
                {
                    if (Regex.Match(e.StackTrace, @"Line\s\d").Index > 0)
                    {
                        // This reads the text from six characters past the first "Line" to the end
                        // of the trace. That text must convert wholly to an integer.
                        lnLneno = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf("Line", 0) + 6));
                    }
                }
                // The message uses the same "E~" prefix as the other failures. It adds the
                // exception text and the current method's name, obtained through reflection, so
                // callers test one error convention.
                loldclasslibrary.gcErrormessage = "E~" + e.Message + Environment.NewLine + "Error in Procedure " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line " + lnLneno;
                // The failure is logged with the method name, stack trace, message, firm number
                // and user id before the connection is closed.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The writer may still be open if the exception happened mid-file. Closing it
                // flushes what was buffered and releases the file handle.
                if (loswfilename != null)
                {
                    loswfilename.Close();
                }

                // Every failure path returns null rather than a partial table. Files already
                // written stay on disk, and slip-book updates already committed stay in the
                // database.
                return null;
            }
        }
    }
}
