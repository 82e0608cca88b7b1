/*
 * Writes an instruction export file and returns a one-row table holding its path. It reads two
 * tables through the shared connection and adapter held by loLdcommon: the first gives the result
 * table its columns, and the first row of the second gives the batch number. It sorts the input
 * rows by PODELBKNM and writes a header line with the row count and batch number. Each row then
 * becomes one detail record whose transaction code and certificate number come from CTLDESTYP and
 * PODELTYPE. Errors and warnings are reported through loLdcommon fields; any exception is logged,
 * the writer and shared connection are closed, and null is returned.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.Common;

namespace dematInstructions
{
    public partial class deminst
    {
        public DataTable cdslexport(string tcBackend, DataTable tblPoatonbfcben, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer)
        {
            DataTable lotblResults = new DataTable();
            StreamWriter moStreamWriter = null;
            string lcCertificatenumber;
            string lcTransactionType;
            StringBuilder lotbCertificatenumber;
            string lcSourceTable;
            double lnTotalquantity;
            int lnTotalrecordcount;
            int lnStart;
            DataTable lotblMaincount;
            string lcInstructionbatch;
            string lcExportfilename;
            DataRow loNewDataRow;
            string lcMessage;
            int lnI;
            string lcQty;
            string lcdpfolio;
            int lnPerformanceStart;
            try
            {
                lcCertificatenumber = String.Empty;
                lcTransactionType = String.Empty;
                // The returned text is the adapter's select command; filling gives lotblResults
                // the POEXPORLOC and POMSG columns used below. It also replaces the adapter stored
                // on loLdcommon.
                lcSourceTable = Ldcommon.ldclasslibrary.ldcreatetable(Ldcommon.ldclasslibrary.gclddmailoutexportfile);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSourceTable, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lotblResults);

                tblPoatonbfcben.DefaultView.Sort = "PODELBKNM ASC";
                // ToTable copies the rows in sorted view order, so the index loops below write
                // records in ascending PODELBKNM order. A null POQUANTITY makes the sum below
                // throw into the outer catch.
                tblPoatonbfcben = tblPoatonbfcben.DefaultView.ToTable();
                lnTotalquantity = 0;
                lnTotalrecordcount = tblPoatonbfcben.Rows.Count;
                for (lnStart = 0; lnStart <= tblPoatonbfcben.Rows.Count - 1; lnStart++)
                {
                    lnTotalquantity = lnTotalquantity + Convert.ToDouble(tblPoatonbfcben.Rows[lnStart]["POQUANTITY"]);
                }

                lotblMaincount = new DataTable();
                lcSourceTable = Ldcommon.ldclasslibrary.ldcreatetable(Ldcommon.ldclasslibrary.gclddseqctl);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSourceTable, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lotblMaincount);
                // The batch number is the integer CTLDESENO of the first row, zero-padded to five
                // digits, so 42 gives "00042". An empty table throws here and the method returns
                // null.
                lcInstructionbatch = Convert.ToString(Convert.ToInt32(lotblMaincount.Rows[0]["CTLDESENO"])).PadLeft(5, '0');
                lcExportfilename = "";
                loLdcommon.Createdirectory(tcFilepath);
                // A blank path falls back to the system temp folder.
                if (tcFilepath.Trim() == "")
                {
                    lcExportfilename = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcExportfilename = tcFilepath.Trim();
                }
                // The name is "MDM", six characters of tcDpcode from its third character on, the
                // execution date as ddMMMyy and the batch number. An eight-character code
                // "AB123456" gives "123456"; a code shorter than eight characters throws. The
                // month abbreviation comes from the current culture.
                lcExportfilename = lcExportfilename + "/" + "MDM" + tcDpcode.Substring(2, 6) + "." + tdExecutiondate.ToString("ddMMMyy") + "." + lcInstructionbatch;
                try
                {
                    if (File.Exists(lcExportfilename))
                    {
                        File.Delete(lcExportfilename);
                    }
                }
                catch (Exception loException)
                {
                    loLdcommon.gcWarningmessage = Ldcommon.ldclasslibrary.gclnotsufficientaccess + "exportfile" + lcExportfilename + "'. Please contact the system administrator";
                }
                // The result row is added before writing, but the table is returned only if every
                // record is written; otherwise the caller gets null.
                loNewDataRow = lotblResults.NewRow();
                loNewDataRow["POEXPORLOC"] = lcExportfilename;
                loNewDataRow["POMSG"] = Ldcommon.ldclasslibrary.gclnowarningmessages;
                lotblResults.Rows.Add(loNewDataRow);

                moStreamWriter = new StreamWriter(lcExportfilename);
                // Row count zero-padded to six digits, so 37 rows give "000037".
                lcMessage = Convert.ToString(lnTotalrecordcount).PadLeft(6, '0');
                // A zero tnDirectexport ends lines with Environment.NewLine; any other value ends
                // them with a bare '\n'.
                if (tnDirectexport == 0)
                {
                    moStreamWriter.WriteLine(tcDpcode.Substring(2, 6) + "400001" + lcMessage + "" + lcInstructionbatch + "" + tdExecutiondate.ToString("yyyyMMdd"));
                }
                else
                {
                    moStreamWriter.Write(tcDpcode.Substring(2, 6) + "400001" + lcMessage + "" + lcInstructionbatch + "" + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                }

                for (lnI = 0; lnI <= tblPoatonbfcben.Rows.Count - 1; lnI++)
                {
                    // Only CR, DK and DF set the transaction code and certificate number. Any
                    // other value leaves both as they were for the previous row, or empty for the
                    // first row.
                    switch (Convert.ToString(tblPoatonbfcben.Rows[lnI]["CTLDESTYP"]).Trim())
                    {
                        case "CR":
                            // PODELTYPE D, 8 or R gives "401"; any other value gives "402".
                            if (Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELTYPE"]).Trim() == "D" | (Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELTYPE"]).Trim() == "8" | Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELTYPE"]).Trim() == "R"))
                            {
                                lcTransactionType = "401";
                            }
                            else
                            {
                                lcTransactionType = "402";
                            }
                            lcCertificatenumber = "";
                            // PODELBKNM must convert to Int32; text or an overflowing value throws
                            // into the outer catch.
                            int lnBencertno = Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODELBKNM"]);
                            // For six or more digits, characters five to seven are kept, e.g.
                            // 1234567 gives "567", and a six-digit number keeps its last three.
                            // gcFinancialyear must have at least nine characters for the two year
                            // slices.
                            if (lnBencertno.ToString().Trim().Length >= 6)
                            {
                                lnBencertno = Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODELBKNM"]);
                                lcCertificatenumber = lnBencertno.ToString().Trim().Substring(Math.Min(4, lnBencertno.ToString().Trim().Length - 3), 3);
                                lotbCertificatenumber = new StringBuilder();
                                // The prefix is characters three to four and eight to nine of
                                // gcFinancialyear: "abcdefghi" with 1234567 gives "cdhi567".
                                lotbCertificatenumber.Append(loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcCertificatenumber);
                                lcCertificatenumber = lotbCertificatenumber.ToString();
                            }
                            else
                            {
                                int lnCertno = Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODELBKNM"]);
                                lcCertificatenumber = lnCertno.ToString().Trim();
                                // Shorter numbers are zero-padded to three digits: 42 gives
                                // "cdhi042" with the same prefix; four or five digits are kept
                                // whole.
                                lcCertificatenumber = lcCertificatenumber.PadLeft(3, '0');
                                lotbCertificatenumber = new StringBuilder();
                                lotbCertificatenumber.Append(loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcCertificatenumber);
                                lcCertificatenumber = lotbCertificatenumber.ToString();
                            }
                            break;
                        case "DK":
                            // Unlike the CR case, PODELTYPE is compared here without trimming, so
                            // a padded value falls through to the default code.
                            switch (Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELTYPE"]))
                            {
                                case "5":
                                case "6":
                                    lcTransactionType = "431";
                                    break;
                                case "7":
                                    lcTransactionType = "433";
                                    break;
                                case "D":
                                case "8":
                                case "R":
                                    lcTransactionType = "401";
                                    break;
                                default:
                                    lcTransactionType = "430";
                                    break;
                            }
                            // DK and DF certificate numbers are the bare integer text, with no
                            // year prefix or padding.
                            lcCertificatenumber = Convert.ToString(Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODELBKNM"])).Trim();
                            break;
                        case "DF":
                            switch (Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELTYPE"]))
                            {
                                case "5":
                                case "6":
                                    lcTransactionType = "432";
                                    break;
                                case "7":
                                    lcTransactionType = "434";
                                    break;
                                case "D":
                                case "8":
                                case "R":
                                    lcTransactionType = "401";
                                    break;
                                default:
                                    lcTransactionType = "431";
                                    break;
                            }
                            lcCertificatenumber = Convert.ToString(Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODELBKNM"])).Trim();
                            break;
                    }
                    lcQty = String.Empty;
                    // This test does not trim CTLDESTYP, unlike the switch above.
                    if (Convert.ToString(tblPoatonbfcben.Rows[lnI]["CTLDESTYP"]) != "CR")
                    {
                        // The "0." format rounds to a whole number and prints no decimal point:
                        // 12.6 gives "13". CR rows first multiply by POISSUERMULTIPLIER, so
                        // quantity 10 with multiplier 5 gives "50".
                        lcQty = String.Format("{0:0.}", Convert.ToDouble(Convert.ToDouble(tblPoatonbfcben.Rows[lnI]["POQUANTITY"])));
                    }
                    else
                    {
                        lcQty = String.Format("{0:0.}", Convert.ToDouble((Convert.ToDouble(tblPoatonbfcben.Rows[lnI]["POQUANTITY"]) * Convert.ToDouble(tblPoatonbfcben.Rows[lnI]["POISSUERMULTIPLIER"]))));
                    }
                    lcdpfolio = string.Empty;
                    if (tnPrefixformat == 0)
                    {
                        // The right padding to 16 is trimmed away where lcdpfolio is written, so
                        // only the integer text of PODPFolio reaches the file.
                        lcdpfolio = Convert.ToString(Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODPFolio"])).PadRight(16, ' ');
                    }
                    else
                    {
                        // Prefix plus folio zero-padded to twelve digits: prefix "X" with folio
                        // 345 gives "X000000000345".
                        lcdpfolio = Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODPBBNMPrefix"]) + Convert.ToString(Convert.ToInt32(tblPoatonbfcben.Rows[lnI]["PODPFolio"])).PadLeft(12, '0');
                    }
                    // Format 0 writes the short record with the line ending chosen by
                    // tnDirectexport. Any other format writes the longer record and always ends it
                    // with '\n'.
                    if (tnPrefixformat == 0)
                    {
                        if (tnDirectexport == 0)
                        {
                            // Fields are joined with no separators, and the empty literals add
                            // nothing, so every field width comes from the column values
                            // themselves. The transaction code and certificate number are joined
                            // and trimmed as one field.
                            moStreamWriter.WriteLine("5000001" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["CUSTODIANCODE"]).Trim() + "" + tdExecutiondate.ToString("yyyyMMdd") + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ1"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ2"]) + "01" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["POISCCDCSETLID"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODPID"]) + "" + "INE" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["ISECODE"]) + "" + "2" + lcQty + "" + "" + lcdpfolio.Trim() + "" + (lcTransactionType + lcCertificatenumber).Trim() + "");
                        }
                        else
                        {
                            moStreamWriter.Write("5000001" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["CUSTODIANCODE"]).Trim() + "" + tdExecutiondate.ToString("yyyyMMdd") + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ1"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ2"]) + "01" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["POISCCDCSETLID"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODPID"]) + "" + "INE" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["ISECODE"]) + "" + "2" + lcQty + "" + "" + lcdpfolio.Trim() + "" + (lcTransactionType + lcCertificatenumber).Trim() + "" + '\n');
                        }
                    }
                    else
                    {
                        // The longer record adds the transfer reason code, a physical-transfer
                        // marker set when tnPhysicaltransfer is 1, the folio again and the user
                        // id. A user id longer than twelve characters keeps only its first twelve.
                        moStreamWriter.Write("5000001" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["CUSTODIANCODE"]).Trim() + "" + tdExecutiondate.ToString("yyyyMMdd") + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ1"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODELBKQ2"]) + "01" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["POISCCDCSETLID"]) + "" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["PODPID"]) + "" + "INE" + Convert.ToString(tblPoatonbfcben.Rows[lnI]["ISECODE"]) + "" + "2" + lcQty + "" + tcTransferreasoncode + "" + lcdpfolio.Trim() + "" + (lcTransactionType + lcCertificatenumber).Trim() + "RemRef" + (tnPhysicaltransfer == 1 ? "  P11" : "     ") + "" + lcdpfolio.Trim() + "CP" + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) + "0000" + '\n');
                    }
                }
                if (moStreamWriter != null)
                {
                    // Closing flushes the buffered records; until then the file may be incomplete.
                    moStreamWriter.Close();
                }
                // On success the error text is set to the shared no-warnings value, which
                // overwrites any earlier error text.
                loLdcommon.gcErrormessage = Ldcommon.ldclasslibrary.gclnowarningmessages;
                return lotblResults;

            }


            catch (Exception loException)
            {
                lnPerformanceStart = 0;
                // A line number is taken only when the pattern matches past the start of the
                // trace. The digits are read from six characters after the first "line" in the
                // trace; otherwise the number stays 0.
                if (Regex.IsMatch(loException.StackTrace, "Class[0-9]+.vb:line[0-9]+."))
                {
                    if (Regex.Match(loException.StackTrace, "Class[0-9]+.vb:line[0-9]+.").Index > 0)
                    {
                        lnPerformanceStart = Convert.ToInt32(loException.StackTrace.Substring(loException.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error while processing " + loException.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + " Linenumber : " + lnPerformanceStart;
                loLdcommon.WriteToErrorLog(Ldcommon.ldclasslibrary.gclliabilityinstructiongen, loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (moStreamWriter != null)
                {
                    moStreamWriter.Close();
                }
                // The shared connection is closed only on failure; the success path leaves its
                // state unchanged.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Callers detect failure by the null result and read the details from
                // gcErrormessage.
                return null;
            }
        }
    }
}
