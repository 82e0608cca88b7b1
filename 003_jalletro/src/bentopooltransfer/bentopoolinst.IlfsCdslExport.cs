/*
 * Exports pool transfer rows to fixed-layout text files, one file for each run of consecutive rows
 * that share a TRADEID and trnsctn_type once the rows are sorted by order_no. Ilfscdslexport first
 * loads matching mpanualdetails rows into the result table. It then pre-scans the first group for
 * its row count and net quantity, which form the header of the first file. Next it walks every
 * row, writing one detail line per row. Whenever the group key changes, it closes the current
 * file, reports it through setUserImportFilesstat, and opens the next file with a fresh header.
 * The transfer criteria chooses one of three line layouts, with file prefixes BP_, CM_ or DM_.
 * Each file name is appended to the returned table, and any exception is logged and returns null.
 */
using System;
using System.Data;
using System.IO;

namespace bentopooltransfer
{
    public partial class bentopoolinst
    {
        /// <summary>
        /// Returns the queried rows plus one added row per file written, or null on any failure,
        /// with the outcome text left in loLdcommon.gcErrormessage. tcDpcode needs at least 8
        /// characters and tblbentopool at least one row.
        /// </summary>
        public DataTable Ilfscdslexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, Int32 tnDirectexport, 
                                        string tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon)
        {
            // Filled from mpanualdetails and then extended with file-name rows, so its schema
            // comes from the query and must include Filename and capturemode columns for the rows
            // added below.
            DataTable oTable = new DataTable();
            // Declared outside the try so the catch block can close a file left open by a failure
            // mid-write.
            StreamWriter tw = null;
            string lcSerialNumber, lcSql, claimId, n; Double netQty;
            int m, s, t, bunchcnt, cnt;
            string pass1, aesc;
            Int32 recid; DataRow dr;
            string batch_number, forward_dpid;
            int cnt2, j;
            string lcExchange;
            string filename;
            int k;
            string lcPoolId, lcInvestorname, snoa, snums;
            string lcXtranType, lcQty, lcSuffix;

            try
            {
                // Holds the settlement field of a detail line. It is set only for MP, CE and O
                // rows, so any other row type reuses the value of the last such row, or empty if
                // none came before.
                lcExchange = string.Empty;
                lcSql = string.Empty;
                // Selects rows for the execution date and DP code with flag MP and rejection H or
                // J; both values are bound as Oracle parameters, not concatenated into the SQL.
                lcSql = "select * from mpanualdetails ";
                lcSql = lcSql + " where trf_date=:xtransferdate ";
                lcSql = lcSql + " and DPid=:id";
                lcSql = lcSql + " and xtransferflag='MP' and rejection in ('H','J')";
                Oracle.ManagedDataAccess.Client.OracleDataAdapter loAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loAdapter.SelectCommand.Parameters.Add("xtransferdate", tdExecutiondate);
                loAdapter.SelectCommand.Parameters.Add("id", tcDpcode);
                // The adapter is also stored on loLdcommon as its current data adapter; Fill opens
                // the shared connection itself if it is closed.
                loLdcommon.moDataadapter = loAdapter;
                loLdcommon.moDataadapter.Fill(oTable);
                // Grouping below works only on consecutive rows of this sorted copy, so a TRADEID
                // and type pair that reappears after another key starts a new file. Setting the
                // sort also changes the caller's DefaultView.
                tblbentopool.DefaultView.Sort = "order_no";
                tblbentopool = tblbentopool.DefaultView.ToTable();
                // Reading row 0 throws on an empty table, and the catch then turns that into a
                // null result.
                claimId = Convert.ToString(tblbentopool.Rows[0]["TRADEID"]);
                n = Convert.ToString(tblbentopool.Rows[0]["trnsctn_type"]);
                netQty = 0;
                t = 0;
                // Pre-scan of the first group: t counts its rows and netQty sums their quantities
                // for the first file's header. The loop stops at the first differing key, so keys
                // A, A, B give t = 2.
                for (s = 0; s <= tblbentopool.Rows.Count - 1; s++)
                {
                    if (n != Convert.ToString(tblbentopool.Rows[s]["trnsctn_type"]))
                        break;
                    if (claimId != Convert.ToString(tblbentopool.Rows[s]["TRADEID"]))
                        break;
                    t++;
                    if (Convert.ToString(tblbentopool.Rows[s]["XTRAN_TYPE"]).Trim() != "B")
                    {
                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[s]["NETQTY"]);
                    }
                    else
                    {
                        // For B rows NETQTY is scaled by LOT_SIZE, so NETQTY 3 with LOT_SIZE 50
                        // adds 150; every other type adds NETQTY as is.
                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[s]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[s]["LOT_SIZE"]);
                    }
                }                            

                // Current group key for the write loop, starting from row 0 so the first row never
                // triggers a file switch.
                claimId = Convert.ToString(tblbentopool.Rows[0]["TRADEID"]);
                n = Convert.ToString(tblbentopool.Rows[0]["trnsctn_type"]);
                // Running file sequence number: each name takes the current value and then
                // increments it, giving suffixes 00001, 00002 and so on across the whole run.
                m = 1; 
                // bunchcnt stays the total input row count and is reported with every file, while
                // cnt counts the detail lines of the file being written.
                bunchcnt = tblbentopool.Rows.Count; 
                cnt = 0;
                // CCP_NAME, CCP_SHORT and SETTLORNO of a group's first row are passed along with
                // that file's statistics.
                pass1 = Convert.ToString(tblbentopool.Rows[0]["CCP_NAME"]);
                aesc = Convert.ToString(tblbentopool.Rows[0]["CCP_SHORT"]);
                recid = Convert.ToInt32(tblbentopool.Rows[0]["SETTLORNO"]);

                // Any value other than 1, 2 or 3 writes no file and returns only the queried rows,
                // still with the success message set.
                switch (tcTransfercriteria.Trim())
                {
                    case "1":
                        filename = string.Empty;
                        // Names are built by plain concatenation, so a nonblank tcFilepath must
                        // end with its own separator; Path.GetTempPath, used when it is blank,
                        // already ends with one.
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            filename = Path.GetTempPath();
                        }
                        else
                        {
                            filename = tcFilepath.Trim();
                        }
                        lcSerialNumber = string.Empty;
                        // For tcDpcode AB123456 and m = 1 the name is the folder plus
                        // BP_123456_00001; Substring(2, 6) throws if tcDpcode is shorter than 8
                        // characters.
                        lcSerialNumber = filename + "BP_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                        m++;
                        try
                        {
                            // A file of the same name is removed first. A failed delete only
                            // records a warning and the run continues; opening the writer may then
                            // fail and end in the catch.
                            if (File.Exists(lcSerialNumber))
                            {
                                File.Delete(lcSerialNumber);
                            }
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                        }
                        // Each created file is recorded as a new result row with an empty capture
                        // mode.
                        dr = oTable.NewRow();
                        dr["Filename"] = lcSerialNumber;
                        dr["capturemode"] = "";
                        oTable.Rows.Add(dr);

                        // append false truncates any existing file, and this constructor writes
                        // UTF-8 without a byte-order mark.
                        tw = new StreamWriter(lcSerialNumber, false);
                        // Header: row count padded to 6 digits, net quantity times 1000 padded to
                        // 15, then type and TRADEID. t = 3 and netQty = 12.5 give
                        // 000003000000000012500. Convert.ToString uses the current culture, so a
                        // fractional product keeps that culture's decimal separator.
                        snoa = Convert.ToString(t).PadLeft(6, '0');
                        snums = Convert.ToString(netQty * 1000).Trim();
                        snums = snums.PadLeft(15, '0');
                        tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[0]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["TRADEID"]));

                        for (j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                        {
                            // A key change ends the current group: the open file is closed and
                            // reported before a new file for the new key is started.
                            if (claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]) || n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]))
                            {
                                if (tw != null)
                                {
                                    tw.Close();
                                }

                                // Reports the finished file with its size and last write time; the
                                // writer is closed first so its buffered text is on disk and the
                                // length is final.
                                loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, Convert.ToInt64(bunchcnt), Convert.ToInt64(cnt), (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                                cnt = 0;
                                // The next file's statistics take the CCP and settlor values of
                                // the new group's first row.
                                pass1 = Convert.ToString(tblbentopool.Rows[j]["CCP_NAME"]);
                                aesc = Convert.ToString(tblbentopool.Rows[j]["CCP_SHORT"]);
                                recid = Convert.ToInt32(tblbentopool.Rows[j]["SETTLORNO"]);
                                lcSerialNumber = string.Empty;
                                lcSerialNumber = filename + "BP_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                                m++;
                                try
                                {
                                    if (File.Exists(lcSerialNumber))
                                    {
                                        File.Delete(lcSerialNumber);
                                    }
                                }
                                catch (Exception)
                                {
                                    loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                                }
                                dr = oTable.NewRow();
                                dr["Filename"] = lcSerialNumber;
                                dr["capturemode"] = "";
                                oTable.Rows.Add(dr);
                                claimId = Convert.ToString(tblbentopool.Rows[j]["TRADEID"]);
                                n = Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]);
                                netQty = 0;
                                t = 0;
                                // k saves the group's first row index. The while loop advances j
                                // to count the group, and j is reset to k so the for loop still
                                // writes this row's detail line.
                                k = j;
                                
                                // Same count and sum as the initial pre-scan, now for the new
                                // group, feeding the header of the new file.
                                while (j <= tblbentopool.Rows.Count - 1)
                                {
                                    if (n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]) || claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]))
                                        break;
                                    t++;

                                    if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]);
                                    }
                                    else
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]);
                                    }
                                    j++;
                                }

                                j = k;
                                tw = new StreamWriter(lcSerialNumber, false);
                                snoa = Convert.ToString(t).PadLeft(6, '0');
                                snums = Convert.ToString(netQty * 1000).Trim();
                                snums = snums.PadLeft(15, '0');
                                // The header is written only after the whole group is scanned,
                                // because its count and total come first in the file.
                                tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]));
                            }

                            // Case 1 leaves batch_number empty for row types other than MP, CE and
                            // O, so those lines carry no batch field.
                            batch_number = string.Empty;
                            lcXtranType = Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim();
                            // For MP rows the settlement field is characters 2-3 and 7-8 of
                            // gcFinancialyear followed by digits from settlement_id, so
                            // gcFinancialyear must be at least 9 characters long.
                            if (lcXtranType == "MP")
                            {
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                forward_dpid = string.Empty;
                                cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                // A settlement_id of 7 or more digits contributes its 5th to 7th
                                // digits, so 2024123 gives 123. A shorter one is zero-padded to 3,
                                // so 45 gives 045, while 4 to 6 digit values stay whole.
                                if (cnt2.ToString().Trim().Length >= 7)
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim().Substring(4, 3);
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                                else
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim();
                                    forward_dpid = forward_dpid.PadLeft(3, '0');
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                            }
                            else if (lcXtranType == "CE" || lcXtranType == "O")
                            {
                                // CE and O rows use the same batch concatenation but take the
                                // plain settlement_id as the settlement field, with no year
                                // prefix.
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                // Passing through Int32 writes settlement_id as bare integer
                                // digits without leading zeros.
                                lcExchange = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"])).Trim();
                            }

                            lcQty = string.Empty;
                            // Here XTRAN_TYPE is trimmed, like the header sum, so a "B" value
                            // with padding is still scaled by its lot size.
                            if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                            {
                                // Scaled by 1000 like the header but not padded, so the field
                                // width varies with the value; NETQTY 2.5 gives 2500.
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * 1000);
                            }
                            else
                            {
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]) * 1000);
                            }

                            // BUYER_DPID must be numeric. The Int32 conversion drops leading
                            // zeros, and the result is right-padded to 15 characters.
                            lcPoolId = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["BUYER_DPID"])).PadRight(15, ' ');
                            // Case 1 line: date as dd/MM/yyyy in invariant culture, then type,
                            // TRADEID, ORDER_NO and quantity. Next come literal O, 8 spaces, the
                            // first 8 characters of ID, and the batch and settlement pair twice.
                            // It ends with buyer DP, literal 01N, fifteen zeros and 100 spaces. An
                            // ID shorter than 8 characters throws.
                            tw.WriteLine(tdExecutiondate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]).Trim() +
                                Convert.ToString(tblbentopool.Rows[j]["ORDER_NO"]) + lcQty + "O" + "".PadLeft(8, ' ') + Convert.ToString(tblbentopool.Rows[j]["ID"]).Substring(0, 8) +
                                batch_number + lcExchange + batch_number + lcExchange + lcPoolId + "01N" + "0".PadLeft(15, '0') + "".PadLeft(100, ' '));

                            // Counts lines written to the current file for its statistics.
                            cnt = cnt + 1;
                        }
                        // Closes and reports the last group's file, which the key-change branch
                        // never reaches.
                        if (tw != null)
                        {
                            tw.Close();
                        }
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, bunchcnt, cnt, (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                        break;

                    case "2":
                        filename = string.Empty;
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            filename = Path.GetTempPath();
                        }
                        else
                        {
                            filename = tcFilepath.Trim();
                        }
                        lcSerialNumber = string.Empty;
                        // Case 2 follows the same grouping, header and naming as case 1, but with
                        // the CM_ prefix.
                        lcSerialNumber = filename + "CM_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                        m++;
                        try
                        {
                            if (File.Exists(lcSerialNumber))
                            {
                                File.Delete(lcSerialNumber);
                            }
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                        }
                        dr = oTable.NewRow();
                        dr["Filename"] = lcSerialNumber;
                        dr["capturemode"] = "";
                        oTable.Rows.Add(dr);

                        tw = new StreamWriter(lcSerialNumber, false);
                        snoa = Convert.ToString(t).PadLeft(6, '0');
                        snums = Convert.ToString(netQty * 1000).Trim();
                        snums = snums.PadLeft(15, '0');
                        tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[0]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["TRADEID"]));

                        for (j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                        {
                            if (claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]) || n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]))
                            {
                                if (tw != null)
                                {
                                    tw.Close();
                                }
                                // On a key change the CM_ file is closed and reported, and the
                                // next one starts with the following sequence number.
                                loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, bunchcnt, cnt, (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                                cnt = 0;
                                pass1 = Convert.ToString(tblbentopool.Rows[j]["CCP_NAME"]);
                                aesc = Convert.ToString(tblbentopool.Rows[j]["CCP_SHORT"]);
                                recid = Convert.ToInt32(tblbentopool.Rows[j]["SETTLORNO"]);
                                lcSerialNumber = string.Empty;
                                lcSerialNumber = filename + "CM_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                                m++;
                                try
                                {
                                    if (File.Exists(lcSerialNumber))
                                    {
                                        File.Delete(lcSerialNumber);
                                    }
                                }
                                catch (Exception)
                                {
                                    loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                                }
                                dr = oTable.NewRow();
                                dr["Filename"] = lcSerialNumber;
                                dr["capturemode"] = "";
                                oTable.Rows.Add(dr);
                                claimId = Convert.ToString(tblbentopool.Rows[j]["TRADEID"]);
                                n = Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]);
                                netQty = 0;
                                t = 0;
                                k = j;
                                while (j <= tblbentopool.Rows.Count - 1)
                                {
                                    if (n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]) || claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]))
                                        break;
                                    t++;

                                    if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]);
                                    }
                                    else
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]);
                                    }
                                    j++;
                                }
                                j = k;
                                tw = new StreamWriter(lcSerialNumber, false);
                                snoa = Convert.ToString(t).PadLeft(6, '0');
                                snums = Convert.ToString(netQty * 1000).Trim();
                                snums = snums.PadLeft(15, '0');
                                tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]));
                            }
                            // Case 2 defaults batch_number to 000 for row types other than MP, CE
                            // and O, so those lines still carry a three-character batch field.
                            batch_number = "000";
                            lcXtranType = Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim();

                            if (lcXtranType == "MP")
                            {
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                forward_dpid = string.Empty;
                                cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                // Same settlement derivation as in case 1: 7 or more digits give
                                // digits 5 to 7, shorter values are zero-padded to 3.
                                if (cnt2.ToString().Trim().Length >= 7)
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim().Substring(4, 3);
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                                else
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim();
                                    forward_dpid = forward_dpid.PadLeft(3, '0');
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                            }
                            else if (lcXtranType == "CE" || lcXtranType == "O")
                            {
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                lcExchange = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"])).Trim();
                            }

                            lcQty = string.Empty;
                            if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                            {
                                // Quantity is scaled by 1000 here as in case 1, so NETQTY 4 writes
                                // 4000.
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * 1000);
                            }
                            else
                            {
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]) * 1000);
                            }

                            // In this layout BUYER_DPID is padded to 16 characters, not 15.
                            lcPoolId = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["BUYER_DPID"])).PadRight(16, ' ');
                            // Uses DEALERNAME when DEALERSHORTNAME is non-empty, otherwise
                            // DEALERMEMBERTMID. A DBNull short name converts to an empty string
                            // and so selects the member id. PadRight(8) does not truncate longer
                            // names.
                            lcInvestorname = !string.IsNullOrEmpty(Convert.ToString(tblbentopool.Rows[j]["DEALERSHORTNAME"])) ? Convert.ToString(tblbentopool.Rows[j]["DEALERNAME"]) : Convert.ToString(tblbentopool.Rows[j]["DEALERMEMBERTMID"]);
                            lcInvestorname = lcInvestorname.PadRight(8, ' ');
                            // Case 2 line: date, type, TRADEID, ORDER_NO, quantity, literal O,
                            // investor field, batch, settlement and buyer DP, with no fixed
                            // trailer.
                            tw.WriteLine(tdExecutiondate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]).Trim() +
                                Convert.ToString(tblbentopool.Rows[j]["ORDER_NO"]) + lcQty + "O" + lcInvestorname + batch_number + lcExchange + lcPoolId);

                            cnt = cnt + 1;
                        }
                        if (tw != null)
                        {
                            tw.Close();
                        }
                        // Reports the final CM_ file with the last group's line count.
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, bunchcnt, cnt, (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                        break;

                    case "3":
                        filename = string.Empty;
                        loLdcommon.Createdirectory(tcFilepath);
                        if (tcFilepath.Trim() == "")
                        {
                            filename = Path.GetTempPath();
                        }
                        else
                        {
                            filename = tcFilepath.Trim();
                        }
                        lcSerialNumber = string.Empty;
                        // Case 3 uses the same grouping and numbering with the DM_ prefix.
                        lcSerialNumber = filename + "DM_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                        m++;
                        try
                        {
                            if (File.Exists(lcSerialNumber))
                            {
                                File.Delete(lcSerialNumber);
                            }
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                        }
                        dr = oTable.NewRow();
                        dr["Filename"] = lcSerialNumber;
                        dr["capturemode"] = "";
                        oTable.Rows.Add(dr);

                        tw = new StreamWriter(lcSerialNumber, false);
                        snoa = Convert.ToString(t).PadLeft(6, '0');
                        snums = Convert.ToString(netQty * 1000).Trim();
                        snums = snums.PadLeft(15, '0');
                        tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[0]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[0]["TRADEID"]));

                        for (j = 0; j <= tblbentopool.Rows.Count - 1; j++)
                        {
                            if (claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]) || n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]))
                            {
                                if (tw != null)
                                {
                                    tw.Close();
                                }
                                // This branch keeps pass1, aesc and recid from row 0, so each DM_
                                // file is reported with the first row's CCP and settlor values.
                                loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, bunchcnt, cnt, (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                                cnt = 0;
                                lcSerialNumber = string.Empty;
                                lcSerialNumber = filename + "DM_" + tcDpcode.Substring(2, 6) + "_" + m.ToString().Trim().PadLeft(5, '0');
                                m++;
                                try
                                {
                                    if (File.Exists(lcSerialNumber))
                                    {
                                        File.Delete(lcSerialNumber);
                                    }
                                }
                                catch (Exception)
                                {
                                    loLdcommon.gcWarningmessage = "Error in Deleting file " + lcSerialNumber;
                                }
                                dr = oTable.NewRow();
                                dr["Filename"] = lcSerialNumber;
                                dr["capturemode"] = "";
                                oTable.Rows.Add(dr);
                                claimId = Convert.ToString(tblbentopool.Rows[j]["TRADEID"]);
                                n = Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]);
                                netQty = 0;
                                t = 0;
                                k = j;
                                while (j <= tblbentopool.Rows.Count - 1)
                                {
                                    if (n != Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]) || claimId != Convert.ToString(tblbentopool.Rows[j]["TRADEID"]))
                                        break;
                                    t++;

                                    if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]);
                                    }
                                    else
                                    {
                                        netQty = netQty + Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]);
                                    }
                                    j++;
                                }
                                j = k;
                                tw = new StreamWriter(lcSerialNumber, false);
                                snoa = Convert.ToString(t).PadLeft(6, '0');
                                snums = Convert.ToString(netQty * 1000).Trim();
                                snums = snums.PadLeft(15, '0');
                                tw.WriteLine(snoa + snums + Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]));
                            }
                            // As in case 2, batch_number defaults to 000 when the row type sets no
                            // batch value.
                            batch_number = "000";
                            lcXtranType = Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim();

                            if (lcXtranType == "MP")
                            {
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                forward_dpid = string.Empty;
                                cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                // Settlement digits are derived as in the other layouts: digits 5
                                // to 7 for long ids, zero-padded to 3 for short ones.
                                if (cnt2.ToString().Trim().Length >= 7)
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim().Substring(4, 3);
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                                else
                                {
                                    cnt2 = Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"]);
                                    forward_dpid = cnt2.ToString().Trim();
                                    forward_dpid = forward_dpid.PadLeft(3, '0');
                                    lcExchange = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + forward_dpid;
                                }
                            }
                            else if (lcXtranType == "CE" || lcXtranType == "O")
                            {
                                batch_number = Convert.ToString(tblbentopool.Rows[j]["EXCHANGE_ID"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["MARKET_TYPE"]) +
                                                         Convert.ToString(tblbentopool.Rows[j]["SETTLEMENT_TYPE"]);
                                lcExchange = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["settlement_id"])).Trim();
                            }

                            lcQty = string.Empty;
                            if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "B")
                            {
                                // Case 3 writes the quantity unscaled: a B row with NETQTY 2 and
                                // LOT_SIZE 50 gives 100, where cases 1 and 2 give 100000.
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]));
                            }
                            else
                            {
                                lcQty = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[j]["NETQTY"]) * Convert.ToDouble(tblbentopool.Rows[j]["LOT_SIZE"]));
                            }

                            lcPoolId = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[j]["BUYER_DPID"])).PadRight(16, ' ');

                            // The trailing suffix is empty except for CE rows. Those get 4 spaces
                            // when CCP_SHORT is exactly NSE, BSE or MSE, and 5 otherwise;
                            // CCP_SHORT is compared untrimmed.
                            if (Convert.ToString(tblbentopool.Rows[j]["XTRAN_TYPE"]).Trim() != "CE")
                            {
                                lcSuffix = "";
                            }
                            else if (Convert.ToString(tblbentopool.Rows[j]["CCP_SHORT"]) == "NSE" || Convert.ToString(tblbentopool.Rows[j]["CCP_SHORT"]) == "BSE" || Convert.ToString(tblbentopool.Rows[j]["CCP_SHORT"]) == "MSE")
                            {
                                lcSuffix = "".PadLeft(4, ' ');
                            }
                            else
                            {
                                lcSuffix = "".PadLeft(5, ' ');
                            }

                            // Case 3 line: date, type, TRADEID, CLIENTID right-aligned in 16
                            // characters, ORDER_NO, quantity, literal T, buyer DP in 16, batch,
                            // settlement and suffix.
                            tw.WriteLine(tdExecutiondate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) +
                                Convert.ToString(tblbentopool.Rows[j]["trnsctn_type"]).Trim() + Convert.ToString(tblbentopool.Rows[j]["TRADEID"]).Trim() +
                                Convert.ToString(tblbentopool.Rows[j]["CLIENTID"]).Trim().PadLeft(16, ' ') +
                                Convert.ToString(tblbentopool.Rows[j]["ORDER_NO"]) + lcQty + "T" + lcPoolId + batch_number + lcExchange + lcSuffix);

                            cnt = cnt + 1;
                        }
                        if (tw != null)
                        {
                            tw.Close();
                        }
                        // Reports the final DM_ file.
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", lcSerialNumber, pass1, aesc, recid, bunchcnt, cnt, (new FileInfo(lcSerialNumber).Length), File.GetLastWriteTime(lcSerialNumber));
                        break;                                        

                }

                // Success text goes into the same gcErrormessage field the catch fills, so callers
                // tell the outcomes apart by the null return.
                loLdcommon.gcErrormessage = "Excel Export Successfully Completed";
                return oTable;
            }
            catch (Exception e)
            {
                // Takes the first line number found in the stack trace; it stays 0 when the trace
                // carries no line information.
                Int32 myErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"line (\d+)").Groups[1].Value, out myErrorLine);
                    }
                }
                // Message combines the exception text, this method's name and the line number
                // found.
                loLdcommon.gcErrormessage = "Error: " + e.Message + Environment.NewLine +
                             "StackTrace at Procedure/Function: " +
                             System.Reflection.MethodBase.GetCurrentMethod().Name + " at line:[" + myErrorLine;
                // The log entry also carries the firm number and user id held on loLdcommon.
                loLdcommon.WriteToErrorLog("Excel Export", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closes a writer left open by a failure during output. The partial file and any
                // files written earlier stay on disk.
                if (tw != null)
                {
                    tw.Close();
                }
                // Closes the shared connection if it is still open after the failure.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // null signals failure, and the file-name rows already added to oTable are not
                // returned.
                return null;
            } 
        }
    }
}
