/*
 * Turns a table of pool-transfer rows into one or more fixed-width text instruction files, one
 * file for each run of rows that share an ISIN and a delivering DP client id. The rows are first
 * sorted so that each group is contiguous. For each group the method counts the rows and sums
 * their quantities for a batch header, then writes one detail line per row. A results table is
 * loaded from the database and gets one extra row per file written. Errors are caught, logged
 * through the shared class library, and signalled by returning null.
 */
using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace bentopooltransfer
{
    public partial class bentopoolinst
    {
        /// <summary>
        /// Returns the database result table plus one row per generated file, with gcErrormessage
        /// cleared; returns null with gcErrormessage set on any failure, including an empty
        /// tblbentopool, a tcDpcode shorter than 8 characters or a pledgee id shorter than 8
        /// characters. On success the shared connection is left as Fill found it; it is closed only
        /// on the error path.
        /// </summary>
        public DataTable Stockcdsl(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            DataTable tblbeninf = new DataTable();
            StreamWriter textfile = null;
            string lcDetail1 = string.Empty;
            string lcDeliverdpclid = string.Empty;
            string lcIsin = string.Empty;
            string lcAccountnumber = string.Empty;
            double lnQty = 0;

            int lnbeneficiary = 0;
            int k = 0;
            int lnfileno = 1;
            string lcFilepath = string.Empty;
            string lcTargetfilename = string.Empty;
            DataRow loNewRow;
            string lcBeneficiaries = string.Empty;
            string lcBeneficiariestotalqty = string.Empty;
            int lnorder = 0;
            int i = 0;
            int ln;

            try
            {
                lcDetail1 = string.Empty;
                // If tcTransfercriteria matches none of these cases, lcDetail1 stays empty and
                // detail lines are written without that field.
                switch (tcTransfercriteria)
                {

                    case clscdslstockconst.cnPRIMARYTOFREEZETYPE1:
                    case clscdslstockconst.cnPRIMARYTOFREEZETYPE2:
                        lcDetail1 = clscdslstockconst.cnPRIMARYTOFREEZEDETAIL;
                        break;
                    case clscdslstockconst.cnPRIMARYTOMARGIN:
                        lcDetail1 = clscdslstockconst.cnPRIMARYTOMARGINDETAIL;
                        break;

                    case clscdslstockconst.cnPRIMARYTOPLEDGE:
                        lcDetail1 = clscdslstockconst.cnPRIMARYTOPLEDGEDETAIL;
                        break;
                }

                string lcClosingbalance = string.Empty;

                string lcBeneficiary;
                // The query is built only from constants, so no argument changes which rows come
                // back.
                lcBeneficiary = clscdslstockconst.cnBENEFICIARYQUERYPOOL;

                lcBeneficiary += clscdslstockconst.cnBENEFICIARYQUERYPOOLCONDITION;
                lcBeneficiary += clscdslstockconst.cnBENEFICIARYQUERYPOOL1;
                lcBeneficiary += clscdslstockconst.cnBENEFICIARYQUERYPOOL2;
                
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcBeneficiary, loldclasslibrary.gcConn);
                // Fill opens the connection if it is closed and returns it to its prior state. The
                // result must contain the columns named by cnFILENAME and cnEXPORT, because rows
                // added later set them.
                loldclasslibrary.moDataadapter.Fill(tblbeninf);

                //sort the stock transfer table on ISIN and so that it could be executed on ISIN basis
                tblbentopool.DefaultView.Sort = "cisin,ctransdpclid ";
                // ToTable gives a sorted copy, so the caller's table keeps its row order, although
                // its DefaultView keeps this sort. The grouping below depends on rows with the
                // same key being adjacent.
                tblbentopool = tblbentopool.DefaultView.ToTable();

                #region Generate account list and target file

                // An empty table throws here and ends in the catch block, which returns null.
                lcDeliverdpclid = Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnDELIVERDPCLId]);
                lcIsin = Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnISIN]);
                lnQty = 0;
                lnbeneficiary = 0;
                // Pre-scans the first group only, stopping at the first row whose ISIN or
                // delivering client id differs, so that the header can carry the row count before
                // any detail line is written.
                for (ln = 0; ln <= tblbentopool.Rows.Count - 1; ln++)
                {
                    if (lcIsin != Convert.ToString(tblbentopool.Rows[ln][clscdslstockname.cnISIN]))
                    {
                        break;
                    }

                    if (lcDeliverdpclid != Convert.ToString(tblbentopool.Rows[ln][clscdslstockname.cnDELIVERDPCLId]))
                    {
                        break;
                    }
                    lnbeneficiary = lnbeneficiary + 1; //no of instructions or no of accounts
                    if (Convert.ToString(tblbentopool.Rows[ln][clscdslstockname.cnKPTYPE]).Trim() != clscdslstockconst.cnCOLUMNNAMEBALKDP)//balqty in KD
                    {
                        lnQty = lnQty + Convert.ToDouble(tblbentopool.Rows[ln][clscdslstockname.cnQUANTITY]);
                    }
                    else
                    {
                        // Rows of the KDP type count quantity times the one-KE factor; all other
                        // types count their plain quantity.
                        lnQty = lnQty + (Convert.ToDouble(tblbentopool.Rows[ln][clscdslstockname.cnQUANTITY]) * Convert.ToDouble(tblbentopool.Rows[ln][clscdslstockname.cnONEKEPAY]));
                    }
                }

                // These reset the key to row 0, so when the main loop starts at i = 0 it sees no
                // key change and writes into the file opened here.
                lcDeliverdpclid = Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnDELIVERDPCLId]);
                lcIsin = Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnISIN]);
                lnfileno = 1;
                //create text file

                lcFilepath = string.Empty;

                loldclasslibrary.Createdirectory(tcFilepath);

                // A blank path falls back to the system temp folder, but Createdirectory has
                // already been called with the untrimmed argument.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                lcTargetfilename = string.Empty;
                // The part number is zero-padded to five digits, so file 1 ends in 00001 and file
                // 12 ends in 00012. tcDpcode.Substring(2, 6) needs at least 8 characters.
                lcTargetfilename = lcFilepath + clscdslstockconst.cnPOOLINSTRCHARFILENAME + tcDpcode.Substring(2, 6) + clscdslstockconst.cnPOOLFILETRANSCRETERIAPARTFILE + lnfileno.ToString().Trim().PadLeft(5, '0');
                lnfileno = lnfileno + 1;

                try
                {
                    // A failed delete only records a warning and processing continues; the
                    // StreamWriter below then tries to overwrite the file.
                    if (File.Exists(lcTargetfilename))
                    {
                        File.Delete(lcTargetfilename);
                    }
                }
                catch (Exception)
                {
                    loldclasslibrary.gcWarningmessage = clscdslstockconst.cnCANTDELETE + lcTargetfilename + clscdslstockconst.cnRESTOFFILE;
                }

                // Each generated file is reported to the caller as a new row holding its full path
                // and the export value.
                loNewRow = tblbeninf.NewRow();
                loNewRow[clscdslstockname.cnFILENAME] = lcTargetfilename;
                loNewRow[clscdslstockname.cnEXPORT] = clscdslstockconst.cnRESTOFFILE;
                tblbeninf.Rows.Add(loNewRow);


                textfile = new StreamWriter(lcTargetfilename);

                lcBeneficiaries = Convert.ToString(lnbeneficiary).PadLeft(8, '0');//no of instructions
                lcBeneficiariestotalqty = Convert.ToString((lnQty) * 1000).Trim();
                lcBeneficiariestotalqty = lcBeneficiariestotalqty.PadLeft(15, '0');



                // Batch header: type, trimmed ISIN, delivering client id, the 8-digit row count
                // (written twice), the instrument set padded to 16 characters, and the execution
                // date.
                textfile.WriteLine(clscdslstockconst.cnBATCHHEADERTYPE + Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnISIN]).Trim() + Convert.ToString(tblbentopool.Rows[0][clscdslstockname.cnDELIVERDPCLId]) + lcBeneficiaries + clscdslstockconst.cnINSTRUMENTSET.PadLeft(16, '0') + lcBeneficiaries + tdExecutiondate.ToString(clscdslstockconst.cnINSTRUCTIONDATE));

                lnorder = 1;

                // Each row gets a detail line in the current file; a change of ISIN or delivering
                // client id first closes that file and starts the next one.
                for (i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                {

                    // This is true only at the first row of a new group, because sorting keeps
                    // each group contiguous.
                    if (lcDeliverdpclid != Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERDPCLId]) || lcIsin != Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnISIN]))
                    {
                        if (textfile != null)
                        {
                            textfile.Close();
                        }

                        // Sequence numbers restart at 1 in every file.
                        lnorder = 1;
                        lcTargetfilename = lcFilepath + clscdslstockconst.cnPOOLINSTRCHARFILENAME +
                                                                                tcDpcode.Substring(2, 6) +
                                                                                clscdslstockconst.cnPOOLFILETRANSCRETERIAPARTFILE +
                                                                                lnfileno.ToString().Trim().PadLeft(5, '0');

                        // The counter rises for every file, so each group gets a distinct name
                        // within this call.
                        lnfileno = lnfileno + 1;//to cretae unique file
                        try
                        {
                            if (File.Exists(lcTargetfilename))
                            {
                                File.Delete(lcTargetfilename);
                            }
                        }
                        catch (Exception)
                        {
                            loldclasslibrary.gcWarningmessage = clscdslstockconst.cnCANTDELETE + lcTargetfilename + clscdslstockconst.cnRESTOFFILE;
                        }
                        loNewRow = tblbeninf.NewRow();
                        loNewRow[clscdslstockname.cnFILENAME] = lcTargetfilename;
                        loNewRow[clscdslstockname.cnEXPORT] = clscdslstockconst.cnRESTOFFILE;
                        tblbeninf.Rows.Add(loNewRow);

                        lcDeliverdpclid = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERDPCLId]);
                        lcIsin = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnISIN]);
                        lnQty = 0;
                        lnbeneficiary = 0;

                        // This loop advances i itself to scan ahead through the new group while k
                        // keeps the group's first index; it stops at the next key change or at the
                        // end of the table.
                        for (k = i; i <= tblbentopool.Rows.Count - 1; i++)
                        {
                            if ((lcIsin != Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnISIN])) || (lcDeliverdpclid != Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERDPCLId])))
                            {
                                break;
                            }
                            lnbeneficiary = lnbeneficiary + 1;
                            if (Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnKPTYPE]).Trim() != clscdslstockconst.cnCOLUMNNAMEBALKDP)//balqty in KD
                            {
                                lnQty = lnQty + Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnQUANTITY]);
                            }
                            else
                            {
                                lnQty = lnQty + (Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnQUANTITY]) * Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnONEKEPAY]));
                            }

                        }//end of account temporary for

                        // Restoring i to the group's first row lets the outer loop write detail
                        // lines for every row it just counted.
                        i = k;
                        textfile = new StreamWriter(lcTargetfilename);


                        lcBeneficiaries = Convert.ToString(lnbeneficiary).PadLeft(8, '0');//no of instructions
                        lcBeneficiariestotalqty = Convert.ToString((lnQty) * 1000).Trim();
                        lcBeneficiariestotalqty = lcBeneficiariestotalqty.PadLeft(15, '0');

                        // Row i is again the group's first row, so the header shows that group's
                        // ISIN and client id.
                        textfile.WriteLine(clscdslstockconst.cnBATCHHEADERTYPE + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnISIN]).Trim() + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERDPCLId]) + lcBeneficiaries + clscdslstockconst.cnINSTRUMENTSET.PadLeft(16, '0') + lcBeneficiaries + tdExecutiondate.ToString(clscdslstockconst.cnINSTRUCTIONDATE));
                    }

                    #endregion

                    lcAccountnumber = string.Empty;

                    // For any KPTYPE other than these cases, the account number stays empty in the
                    // detail line.
                    switch (Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnKPTYPE]).Trim())
                    {
                        case clscdslstockconst.cnCOLUMNNAMEBAL:
                            {
                                string lcSerialnumber = string.Empty;
                                if (Convert.ToInt32(tblbentopool.Rows[i][clscdslstockname.cnTRANSSERIALNUMBER]).ToString().Trim().Length >= 6)
                                {
                                    lcSerialnumber = Convert.ToInt32(tblbentopool.Rows[i][clscdslstockname.cnTRANSSERIALNUMBER]).ToString().Trim();
                                    // For six or more digits, the start index is min(4, length -
                                    // 3): 123456 gives 456 and 1234567 gives 567, but 12345678
                                    // gives 567 rather than its last three digits. Shorter values
                                    // are left-padded, so 42 becomes 042, while 1234 stays four
                                    // digits because PadLeft never truncates.
                                    lcSerialnumber = lcSerialnumber.Substring(Math.Min(4, lcSerialnumber.Length - 3), 3);
                                }
                                else
                                {
                                    lcSerialnumber = Convert.ToInt32(tblbentopool.Rows[i][clscdslstockname.cnTRANSSERIALNUMBER]).ToString().Trim();
                                    lcSerialnumber = lcSerialnumber.PadLeft(3, '0');
                                }
                                // Takes the characters at positions 2-3 and 7-8 of
                                // gcFinancialyear, so that string must be at least 9 characters
                                // long.
                                lcAccountnumber = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERBOID]) + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERCLIENTID]) + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnTRANSACCOUNTNUMBER]) + loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(7, 2) + lcSerialnumber;
                            }
                            break;
                        case clscdslstockconst.cnCOLUMNNAMEBALKD:
                        case clscdslstockconst.cnCOLUMNNAMEBALKDPKN:
                            {
                                string lcdelverdp = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERBOID]);
                                string lcdelverdpclid = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnDELIVERCLIENTID]);
                                string lcdelveraccount = Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnTRANSACCOUNTNUMBER]);

                                int lnserialnumber = Convert.ToInt32(tblbentopool.Rows[i][clscdslstockname.cnTRANSSERIALNUMBER]);
                                // These types append the serial number unpadded and without any
                                // financial-year part.
                                lcAccountnumber = lcdelverdp + lcdelverdpclid + lcdelveraccount + lnserialnumber.ToString().Trim();
                                break;
                            }
                    }

                    lcClosingbalance = string.Empty;

                    if (Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnKPTYPE]).Trim() != clscdslstockconst.cnCOLUMNNAMEBALKDP)// not equal
                    {
                        // The quantity is scaled by 1000 before padding, so a quantity of 12.5
                        // becomes 12500 and is written as 000000000012500.
                        lcClosingbalance = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnQUANTITY]) * 1000);
                    }
                    else //is equal
                    {
                        lcClosingbalance = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnQUANTITY]) * Convert.ToDouble(tblbentopool.Rows[i][clscdslstockname.cnONEKEPAY]) * 1000);
                    }

                    // Detail line: record type, the criteria detail, a 2-digit sequence number,
                    // the account number, the first 8 characters of the pledgee id right-aligned
                    // in 16, the free balance padded to 8, the date, the lock-in reason code, the
                    // 15-digit balance, and the account number again.
                    textfile.WriteLine(clscdslstockconst.cnPOOLINSTRRECTYPE + lcDetail1 + lnorder.ToString().PadLeft(2, '0') + (tcTransfercriteria.Trim() == clscdslstockconst.cnPRIMARYTOPLEDGE ? lcAccountnumber : lcAccountnumber) + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnPLEDGEESOID]).Substring(0, 8).PadLeft(16, ' ') + clscdslstockconst.cnFREEBALANCE.PadLeft(8, ' ') + tdExecutiondate.ToString(clscdslstockconst.cnLOCKINREASONCODEDATE) + Convert.ToString(tblbentopool.Rows[i][clscdslstockname.cnLOCKINREASONCODE]) + lcClosingbalance.PadLeft(15, '0') + (tcTransfercriteria.Trim() == clscdslstockconst.cnPRIMARYTOPLEDGE ? lcAccountnumber : lcAccountnumber));
                    // From 100 upward the sequence field becomes three characters wide, since
                    // PadLeft(2) does not truncate.
                    lnorder = lnorder + 1;

                }//end of table traversal

                // Closes the last file, which no key change inside the loop would otherwise close.
                if (textfile != null)
                {
                    textfile.Close();
                }

                loldclasslibrary.gcErrormessage = "";
                return tblbeninf;
            }
            catch (Exception ex)
            {
                lnfileno = 0;
                // lnfileno is reused here to hold a line number parsed from the stack trace. If no
                // "line N" text is present, TryParse fails and the value reported is 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "ln"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "ln").Index > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnfileno);
                    }
                }
                loldclasslibrary.gcErrormessage = "Error " + ex.Message + Environment.NewLine + "In Module " + System.Reflection.MethodBase.GetCurrentMethod().Name + "  at Line - " + lnfileno;
                loldclasslibrary.WriteToErrorLog(clscdslstockname.cnBENEPOOLINSTTRANSFERFILE, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid);

                // Closes a file left open by the failure so that its handle is released before
                // returning.
                if (textfile != null)
                {
                    textfile.Close();
                }
                // Only the error path closes the shared connection, so later callers that use
                // gcConn must reopen it.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // A null return is the failure signal; callers must check for it and read
                // gcErrormessage.
                return null;
            }
        }
    }
}
