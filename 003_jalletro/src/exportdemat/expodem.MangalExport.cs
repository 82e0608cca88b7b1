/*
 * Writes up to three fixed-layout text export files for one exchange settlement from Oracle
 * transaction rows: a delivery file, a receipt file and an own-receipt file. The method checks
 * that the process is 64-bit and that the shared connection in loLdcommon is open, then loads the
 * exchange parameter row that later supplies account ids and market type. Each section runs its
 * own RMSTRNS query. When that query returns rows, the section writes a header and one detail line
 * per row, records the file name in exportfile, and reports the file through
 * setUserImportFilesstat. Failure returns null with the reason in loLdcommon.gcErrormessage;
 * success returns every queried table in a DataSet.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Data.Common;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Escapes a value for use inside a single-quoted Oracle literal by doubling each
        /// apostrophe, so "A'B" becomes "A''B". A null value becomes an empty string, so the
        /// literal becomes ''. Every text filter below that takes a caller or session value goes
        /// through this helper.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Only runs with an open loLdcommon.gcConn, and leaves it closed when it returns. tcDpid
        /// needs at least eight characters, because characters 2 to 7 name the files and fill the
        /// headers. tnVallan is the settlement number placed in every query filter and reference.
        /// tnDirectexport picks the line layout, and tnSettlementPocket adds the delivery-reference
        /// columns. Any exception, including one from a short tcDpid or a short parameter value,
        /// ends in the catch block and returns null.
        /// </summary>
        public DataSet mangalexport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet, DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder, string tcBackend, string tcDpid,int tnClubbentransfer, string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnDirectexport, int tnSettlementPocket)
        {
            // Collects the three query tables and the file list for the caller. Tables are added
            // only at the very end, so a failure part way through returns null rather than a
            // partial set.
            DataSet loDs = new DataSet();
            DataTable loDt = null;
            DataTable and_loDt = null;
            DataTable non_loDt = null;
            DataTable exportfile = null;
            DataTable loDtExParam = null;

            // A single writer serves all three files in turn. It is kept outside the sections so
            // the catch block can close whichever file is open when an exception occurs.
            StreamWriter outputFile = null;
            
            string lcSqlcommand = string.Empty;
            // Several of these locals are reused for different fields in each section. For
            // example, lcEndserialno holds the padded record count in the delivery header but the
            // padded total quantity in the receipt headers, and lcIsinnos holds a settlement-style
            // reference in the receipt file but the padded factor in the own-receipt file.
            string lcFilename, lcEndserialno, lcBenaccno;
            int nobackslashrcords;
            string lcSerialnoex, lcSerialnoin, lcSerialnoto, lcIsinnos, lcShortref, lcToseries, lcFromseries, lcTransactiondate, lcRef, lcDpidclid, lcEquitytype, lcFilepath, lcExecutiondate, lcDeliveryDate;
            string lcBookpad, lcClientid, lcLenderDpDetails, lcSettlref;
            DataRow loDr;
            string lcSettlorno, lcExchangeseg;
            double lnQuantity, lnQuantity1;
            string lcBenaccno_nsdl;
            int vClass, nAccflag, lnRowcount, lnCounter, lnCounter1;
            try
            {
                #region

                // A 32-bit process on a 64-bit machine stops here with error 205 before any query
                // runs, closing the connection if it is open.
                if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "205" + "- " + "You must Install 64Bit Oracle Client to run DEMAT Output files!!!!.Please click Ok to exit Demat.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Without an open connection the method returns at once. The message text starts
                // with "1", so callers that test the first characters of gcErrormessage for "OK"
                // see a failure.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "1 - Output files can't not be made: Database not Connected";
                    return null;
                }

                lcFilename = string.Empty;
                lcSerialnoex = string.Empty;
                if (tnEntireseries == 0)
                {
                    lcSerialnoex = " And  Instr_Seq_No<=" + tnStartserialno + "  and Instr_Seq_No>=" + tnEndserialno;
                }

                nAccflag = tnDirectexport;
                lcShortref = string.Empty;
                lcRef = string.Empty;
                lcTransactiondate = string.Empty;
                lcToseries = string.Empty;
                lcSerialnoin = string.Empty;
                lcSerialnoto = string.Empty;
                lcDeliveryDate = string.Empty;
                lcIsinnos = string.Empty;
                lcFromseries = string.Empty;
                lcBenaccno_nsdl = string.Empty;

                loDr = null;

                lcFilepath = string.Empty;
                lcEndserialno = string.Empty;
                lcBenaccno = string.Empty;
                lcExecutiondate = string.Empty;
                lcEquitytype = string.Empty;

                nobackslashrcords = 0;
                lnQuantity = 0;
                lnQuantity1 = 0;

                // A blank path sends the files to the user's temp folder. A null tcFilepath throws
                // here and is reported through the catch block. File names are later joined to
                // this folder with a forward slash.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                // Reads the parameter row for this exchange and the session's financial year. Its
                // mkt_typ, PS_DP_ID, RMS_DP_ID, RMS_CLT_ID and settlor_no columns supply account
                // and market fields in the detail lines.
                lcSqlcommand = "Select * from rmsexparam where exchange_cd='"+SqlText(tcExchangecode)+"'  and year='"+SqlText(loLdcommon.gcFinancialyear);
                lcSqlcommand += "'";

                loDtExParam = loAldeRia.getExchangeparameter(1,1, lcSqlcommand,"",tcBackend, "", tcExchangecode, tcExchangeoperation,loLdcommon);
                                
                // Any message not starting with "OK" after the parameter lookup is treated as
                // failure. The connection is closed and null is returned before any file is
                // touched, so every later read of loDtExParam.Rows[0] assumes at least one
                // parameter row came back.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {                    
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                exportfile = new DataTable();

                lcSqlcommand = "";
                // Fills exportfile with the exchange's NSDL segment row or rows, then adds a
                // Filename column. Each file written later appends a row holding only its file
                // name, so the returned table lists the segment rows first and then the files in
                // the order they were written.
                lcSqlcommand = "select NSDL_EXCHNG_SEG from Exchnmst where exchng_cd='" + SqlText(tcExchangecode.Trim()) + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(exportfile);
                exportfile.Columns.Add("Filename", typeof(string));

                // The segment code derived from the operation restricts the delivery and receipt
                // queries. The own-receipt query omits it and compares each row's exchng_seg
                // against it instead.
                lcExchangeseg = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                // This fixed settlor number is part of the filter in all three queries and in the
                // Demoblig subquery, so only transactions under this settlor are exported.
                lcSettlorno = "SNWXX01";
                lcSerialnoex = "";
                if (tnEntireseries == 0)
                {
                    // When tnEntireseries is 0, only instructions whose Instr_Seq_No lies between
                    // the start and end numbers, both inclusive, are selected. Any other value
                    // exports the whole settlement.
                    lcSerialnoex = " And  Instr_Seq_No>=" + tnStartserialno + "  and Instr_Seq_No<=" + tnEndserialno + " ";
                }

                // A value of 0 selects the fixed-width layout written with WriteLine. Any other
                // value selects the variant that separates some header fields with tabs and ends
                // every line with a bare '\n'.
                nAccflag = tnDirectexport;
                loDt = new DataTable();

                lcSqlcommand = "";
                // The delivery query selects pending rows (eff_status 'N') for this firm,
                // exchange, book type, settlement, settlor, depository and segment, executed on or
                // before tdExecutiondate. It excludes accounts starting with BB and transfer
                // statuses CA and 12. exec_qty comes back already divided by the quantity factor.
                lcSqlcommand +=  " Select Rmstrns.Cert_Dist_No,(exec_qty/nvl(nsdl_qty_factor,1)) as exec_qty,instr_iss_name,dpid,cltid,";
                lcSqlcommand +=  " instrid ,instr_iss_reg_off_add_1,instr_iss_reg_off_add_2,";
                lcSqlcommand +=  " instr_iss_reg_off_add_3,instr_iss_reg_off_add_4,instr_iss_reg_off_add_5,";
                // For operation A, the NSDL_SETTLMNT_NO column is filled from ndm_setlment_type;
                // every other operation uses the RMSTRNS settlement number. The same choice is
                // repeated in the two later queries.
                if (tcExchangeoperation.Trim() == "A")
                {
                    lcSqlcommand += " ndm_setlment_type as NSDL_SETTLMNT_NO,";
                }
                else
                {
                    lcSqlcommand += " Rmstrns.SETTLMNT_NO as NSDL_SETTLMNT_NO,";
                }
                // nsdl_qty_factor is returned as nvl(...,1), so a null factor reads as 1 in C#.
                // The exec_qty division in the same select applies the same default.
                lcSqlcommand +=  " instr_type_sh_name,exchng_inv_id,trans_no,from_ser_no,to_ser_no,trd_rep_no,nvl(nsdl_qty_factor,1) as nsdl_qty_factor,";
                lcSqlcommand +=  " to_char(trans_date,'dd/mm/yyyy') as trans_date,Rmstrns.exchng_cd,sett_type,Stocksrl,Rmstrns.SETTLMNT_NO from RMSTRNS";
                lcSqlcommand +=  " left outer join demsrl on demsrl.exchng_inv_id = rmstrns.ndm_normal_transno ";
                lcSqlcommand +=  " Left Outer " + " Join instrmst on (instrmst.instr_code = rmstrns.instrid) ";
                lcSqlcommand +=  " Left outer Join DEMACCT On (RMSTRNS.Accessno = demacct.dpid_clno ";
                lcSqlcommand +=  " And demacct.dfltac ='1') ";
                lcSqlcommand +=  " where Rmstrns.firm_no='" + SqlText(loLdcommon.gcFirmnumber) + "' and Rmstrns.Exchng_Cd='" + SqlText(tcExchangecode) + "'";
                lcSqlcommand +=  " and Rmstrns.Bktype='" + SqlText(tcBooktypecode) + "'";
                // The integer settlement number is compared as quoted text against SETTLMNT_NO. It
                // needs no escaping because an int can only render digits and an optional minus
                // sign.
                lcSqlcommand +=  " and Rmstrns.SETTLMNT_NO='" + (tnVallan) + "'";
                // trunc drops the time part of exec_date, so every transaction on the execution
                // date itself is included, whatever its time.
                lcSqlcommand +=  " and trunc(Rmstrns.exec_date)<=to_date('" + tdExecutiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                lcSqlcommand +=  " and eff_status='N'";
                lcSqlcommand +=  lcSerialnoex;
                lcSqlcommand +=  " " + "  and dpid_clno not like 'BB%'";
                lcSqlcommand +=  " and Rmstrns.settlor_no='" + SqlText(lcSettlorno) + "'";
                lcSqlcommand +=  " and Rmstrns.depository='" + SqlText(tcDepository) + "'";
                lcSqlcommand +=  " and Rmstrns.exchng_seg='" + SqlText(lcExchangeseg) + "'";
                lcSqlcommand +=  " And " + "not  Ndm_Tr_Status In('CA','12')";
                // Sort order "N" groups rows by certificate, then by settlement type and number.
                // Any other value groups by certificate, then by issuer name. The chosen order is
                // the order of the detail lines in the file.
                lcSqlcommand += (tcSortorder == "N" ? " ORDER BY RMSTRNS.cert_dist_no,RMSTRNS.sett_type,RMSTRNS.SETTLMNT_NO,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.instr_iss_name,RMSTRNS.dpid,RMSTRNS.cltid" : " ORDER BY RMSTRNS.cert_dist_no,RMSTRNS.instr_iss_name,RMSTRNS.SETTLMNT_NO,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.sett_type,RMSTRNS.dpid,RMSTRNS.cltid");
                
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDt);

                vClass = 0;

                // The loop simply counts rows, so nobackslashrcords ends equal to loDt.Rows.Count,
                // and the delivery file is skipped when the query returned nothing.
                while (vClass <= loDt.Rows.Count - 1)
                {
                    nobackslashrcords++;
                    vClass++;
                }

                if (nobackslashrcords != 0)
                {
                    // Operation A, and any code other than D, C or B, matches no case here. lcRef
                    // and lcTransactiondate then keep their empty initial values in every delivery
                    // line.
                    switch (tcExchangeoperation.Trim())
                    {
                        case "D":
                            // A settlement number of three or more digits, zero-padded to seven,
                            // contributes only its characters from index 4 to 6. Shorter numbers are zero-padded to
                            // three. Either way the reference is four financial-year characters
                            // plus three digits. For example, with a financial year string
                            // "2023-2024" and settlement 1234567, the reference is "2024" + "567"
                            // = "2024567".
                            if (tnVallan.ToString().Trim().Length >= 3)
                            {
                                lcShortref = tnVallan.ToString().Trim().PadLeft(7, '0').Substring(4, 3);
                                lcRef = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcShortref.Trim().PadLeft(3, '0');
                            }
                            else
                            {
                                // With a settlement number of one or two digits, the padded number
                                // itself is appended, so 45 contributes "045".
                                lcRef = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                            }
                            // Settlement number, exchange code and trade report number come from
                            // the first row only. The result is reused unchanged in every delivery
                            // detail line, even when later rows carry other values.
                            lcTransactiondate = Convert.ToString(loDt.Rows[0]["SETTLMNT_NO"]) + Convert.ToString(loDt.Rows[0]["exchng_cd"]) + Convert.ToString(loDt.Rows[0]["trd_rep_no"]);
                            break;

                        case "C":
                        case "B":
                            // For C and B, the reference is the settlement number exactly as
                            // written, with no financial-year prefix and no padding.
                            lcRef = tnVallan.ToString().Trim();
                            lcTransactiondate = Convert.ToString(loDt.Rows[0]["SETTLMNT_NO"]) + Convert.ToString(loDt.Rows[0]["exchng_cd"]) + Convert.ToString(loDt.Rows[0]["trd_rep_no"]);
                            break;
                    }

                    // The delivery file name is the folder plus "CADDINP." plus characters 2 to 7
                    // of the DP id plus ".SNW"; "AB123456" gives "CADDINP.123456.SNW".
                    lcFilename = lcFilepath + "/CADDINP." + tcDpid.Substring(2, 6) + ".SNW";

                    try
                    {
                        // A file that cannot be deleted only sets a warning and does not stop the
                        // export. The StreamWriter below opens the same path, creating the file or
                        // truncating it.
                        if (File.Exists(lcFilename))
                            File.Delete(lcFilename);
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "The file " + lcFilename + " is in Use Delete First";
                    }
                    outputFile = new StreamWriter(lcFilename);                    
                    // exportfile was filled from Exchnmst; its Filename column is added right
                    // after that fill.
                    loDr = exportfile.NewRow();
                    loDr["Filename"] = lcFilename;
                    exportfile.Rows.Add(loDr);

                    // The header's count field is the row count padded to five digits, so 42 rows
                    // give "00042".
                    lcEndserialno = Convert.ToString(nobackslashrcords).Trim().PadLeft(5, '0');

                    if (nAccflag == 0)
                    {
                        // Fixed header: six DP-id characters, then the user id padded or cut to
                        // exactly six characters ("ab" becomes "ab" plus four spaces), then the
                        // five-digit count, 17 characters in all.
                        outputFile.WriteLine(tcDpid.Substring(2, 6) + loLdcommon.gcUserid.Trim().PadRight(6, ' ').Substring(0, 6) + lcEndserialno);
                    }
                    else
                    {
                        // Writing '\n' directly keeps a bare line feed as the line end, whereas
                        // WriteLine would use Environment.NewLine.
                        outputFile.Write(tcDpid.Substring(2, 6) + "\t" + lcEndserialno + '\n');
                    }

                    lnRowcount = loDt.Rows.Count;
                    lnCounter = 0;
                    lnCounter1 = 0;

                    for (lnCounter = 0; lnCounter <= loDt.Rows.Count - 1; lnCounter++)
                    {
                        lnQuantity = Convert.ToDouble(loDt.Rows[lnCounter]["exec_qty"]);
                        // The market type comes from the single parameter row and is padded to
                        // eight characters. PadRight does not shorten, so a longer value widens
                        // the line.
                        lcEquitytype = Convert.ToString(loDtExParam.Rows[0]["mkt_typ"]).PadRight(8, ' ');
                        // Quantities are written in thousandths: 12.5 becomes "12500", then is
                        // padded to 16 digits as "0000000000012500". A quantity with more than
                        // three decimals keeps its decimal point in the field.
                        lcToseries = (lnQuantity * 1000 ).ToString().Trim();
                        lcToseries = lcToseries.PadLeft(16, '0');
                        lcFromseries = loDt.Rows[lnCounter]["StockSrl"].ToString().Trim().PadRight(16, ' ');
                        lcSerialnoin = loDt.Rows[lnCounter]["from_ser_no"].ToString().Trim().PadRight(10, ' ');
                        lcSerialnoto = loDt.Rows[lnCounter]["to_ser_no"].ToString().Trim().PadRight(10, ' ');

                        // The book padding is added only for operation C: four spaces for book
                        // types NR, ND and NS, five for any other book type. Other operations add
                        // nothing.
                        if (tcExchangeoperation.Trim() != "C")
                        {
                            lcBookpad = "";
                        }
                        else if (tcBooktypecode == "NR" || tcBooktypecode == "ND" || tcBooktypecode == "NS")
                        {
                            lcBookpad = " ".PadLeft(4, ' ');
                        }
                        else
                        {
                            lcBookpad = " ".PadLeft(5, ' ');
                        }

                        if (nAccflag == 0)
                        {
                            // PS_DP_ID must have at least 16 characters, or Substring throws and
                            // the export fails in the catch block. The fixed layout ends with the
                            // from and to serial numbers; the tab variant stops after the stock
                            // serial.
                            outputFile.WriteLine("0203" + Convert.ToString(loDt.Rows[lnCounter]["SETTLMNT_NO"]) + lcTransactiondate + lcRef + lcBookpad + tcDpid.Substring(2, 6) + lcEquitytype + Convert.ToString(loDtExParam.Rows[0]["PS_DP_ID"]).Substring(0, 16) + Convert.ToString(loDt.Rows[lnCounter]["Cert_Dist_No"]) + "DELIVERYNEW" + lcToseries + "RL" + lcFromseries + lcSerialnoin + lcSerialnoto);
                        }
                        else
                        {
                            outputFile.Write("0203" + Convert.ToString(loDt.Rows[lnCounter]["SETTLMNT_NO"]) + lcTransactiondate + lcRef + lcBookpad + tcDpid.Substring(2, 6) + lcEquitytype + Convert.ToString(loDtExParam.Rows[0]["PS_DP_ID"]).Substring(0, 16) + Convert.ToString(loDt.Rows[lnCounter]["Cert_Dist_No"]) + "DELIVERYNEW" + lcToseries + "RL" + lcFromseries + '\n');
                        }

                        // lnCounter1 counts the lines written. It is reported alongside the
                        // fetched row count, and the two match whenever the loop completes.
                        lnCounter1 = lnCounter1 + 1;
                    }

                    if (outputFile != null)
                    {
                        // Closing the writer first flushes its buffer, so the file length and
                        // write time passed to setUserImportFilesstat describe the finished file.
                        outputFile.Close();
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "(DELIVERY)", lcFilename, tcExchangecode, tcBooktypecode, tnVallan, lnRowcount, lnCounter1, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                    }
                }

                and_loDt = new DataTable();

                lcSqlcommand = "";
                // The Oblig subquery takes the obligation attributes for this settlement from
                // Demoblig. It is joined by trade report number, and its missing type, subtype and
                // own-account values become 0 through nvl.
                lcSqlcommand +=  " With Oblig As (Select Trd_Rep_No as Obl_Trd_Rep_No,Instr_Type_Cd,Instr_Sub_Type,Own_Account,";
                lcSqlcommand +=  " Org_Rec_Dpid,Org_Rec_Clid,Org_Seller_Dpid2,Org_Seller_Clid2 from Demoblig";
                lcSqlcommand +=  " where firm_no='" + SqlText(loLdcommon.gcFirmnumber) + "'";
                lcSqlcommand +=  " and Exchng_Cd='" + SqlText(tcExchangecode) + "'";
                lcSqlcommand +=  " and Bktype='" + SqlText(tcBooktypecode) + "'";
                lcSqlcommand +=  " and SETTLMNT_NO='" + (tnVallan) + "'";
                lcSqlcommand +=  " and settlor_no='" + SqlText(lcSettlorno) + "'";
                lcSqlcommand +=  " and depository='" + SqlText(tcDepository) + "')";
                lcSqlcommand +=  " Select Rmstrns.Cert_Dist_No,(exec_qty/nvl(nsdl_qty_factor,1)) as exec_qty,instr_iss_name,Rmstrns.dpid,Rmstrns.cltid,";
                lcSqlcommand +=  " instrid ,instr_iss_reg_off_add_1,instr_iss_reg_off_add_2,";
                lcSqlcommand +=  " instr_iss_reg_off_add_3,instr_iss_reg_off_add_4,instr_iss_reg_off_add_5,";
                if (tcExchangeoperation.Trim() == "A")
                {
                    lcSqlcommand += " ndm_setlment_type as NSDL_SETTLMNT_NO,";
                }
                else
                {
                    lcSqlcommand += " Rmstrns.SETTLMNT_NO as NSDL_SETTLMNT_NO,";
                }
                lcSqlcommand +=  " instr_type_sh_name,exchng_inv_id,trans_no,from_ser_no,to_ser_no,trd_rep_no,nvl(nsdl_qty_factor,1) as nsdl_qty_factor,";
                lcSqlcommand +=  " to_char(trans_date,'dd/mm/yyyy') as trans_date,Rmstrns.exchng_cd,sett_type,Stocksrl,Rmstrns.SETTLMNT_NO,";
                lcSqlcommand +=  " nvl(Oblig.Instr_Type_Cd,0) as instr_type_cd,nvl(Oblig.Instr_Sub_Type,0) as instr_sub_type,nvl(Oblig.Own_Account,0) as own_account,";
                lcSqlcommand +=  " Oblig.Org_Rec_Dpid as org_rec_dpid,Oblig.Org_Rec_Clid as org_rec_clid,";
                lcSqlcommand +=  " Oblig.Org_Seller_Dpid2 as org_seller_dpid2,Oblig.Org_Seller_Clid2 as org_seller_clid2,";
                lcSqlcommand +=  " Rmstrns.Accessno as accessno,Rmstrns.exchng_seg as exchng_seg";
                lcSqlcommand +=  " from RMSTRNS left outer join demsrl on demsrl.exchng_inv_id = rmstrns.ndm_normal_transno ";
                lcSqlcommand +=  " Left Outer " + " Join instrmst on (instrmst.instr_code = rmstrns.instrid) ";
                // The account join uses the original receiver DP id when RMSTRNS has one, and the
                // access number otherwise.
                lcSqlcommand +=  " Left Outer  Join DEMACCT On (CASE WHEN RMSTRNS.ORG_REC_DPID IS NULL THEN RMSTRNS.ACCESSNO else RMSTRNS.ORG_REC_DPID END = demacct.dpid_clno ";
                lcSqlcommand +=  " And demacct.dfltac ='1') ";
                lcSqlcommand +=  " Left Outer Join Oblig On (Oblig.Obl_Trd_Rep_No = Rmstrns.Trd_Rep_No) ";
                lcSqlcommand +=  " where Rmstrns.firm_no='" + SqlText(loLdcommon.gcFirmnumber) + "' and Rmstrns.Exchng_Cd='" + SqlText(tcExchangecode) + "'";
                lcSqlcommand +=  " and Rmstrns.Bktype='" + SqlText(tcBooktypecode) + "'";
                lcSqlcommand +=  " and Rmstrns.SETTLMNT_NO='" + (tnVallan) + "'";
                lcSqlcommand +=  " and trunc(Rmstrns.exec_date)<=to_date('" + tdExecutiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                // The receipt query selects active rows (eff_status 'A'). It excludes settlement
                // type ZP and any row whose Ndm_confirm_yn is Y or C. A null confirmation reads as
                // 'X' and is therefore kept.
                lcSqlcommand +=  " and eff_status='A'";
                lcSqlcommand +=  lcSerialnoex;
                lcSqlcommand +=  " " + "  and dpid_clno not like 'BB%'";
                lcSqlcommand +=  " and Sett_type Not In('ZP')" ;
                lcSqlcommand +=  " and Rmstrns.settlor_no='" + SqlText(lcSettlorno) + "'";
                lcSqlcommand +=  " and Rmstrns.depository='" + SqlText(tcDepository) + "'";
                lcSqlcommand +=  " and Rmstrns.exchng_seg='" + SqlText(lcExchangeseg) + "'";
                lcSqlcommand +=  " and Nvl(Ndm_confirm_yn,'X') Not In('Y','C')";
                lcSqlcommand += (tcSortorder == "N" ? " ORDER BY RMSTRNS.sett_type,RMSTRNS.SETTLMNT_NO,RMSTRNS.cert_dist_no,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.instr_iss_name,RMSTRNS.dpid,RMSTRNS.cltid" : " ORDER BY RMSTRNS.SETTLMNT_NO,RMSTRNS.instr_iss_name,RMSTRNS.cert_dist_no,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.sett_type,RMSTRNS.dpid,RMSTRNS.cltid");
                                
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                int lnRecord = loLdcommon.moDataadapter.Fill(and_loDt);

                // The counter and running quantity are reset here, because the header of this file
                // needs the row count and the summed exec_qty of the receipt rows only.
                nobackslashrcords = 0;
                lnQuantity1 = 0;

                for (lnCounter = 0; lnCounter <= and_loDt.Rows.Count - 1 ; lnCounter++)
                {
                    nobackslashrcords++;
                    lnQuantity1 = lnQuantity1 + Convert.ToDouble(and_loDt.Rows[lnCounter]["exec_qty"]);
                }

                if (nobackslashrcords != 0)
                {
                    // The timestamp format gives 16 characters: eight date digits, the hour, a
                    // colon, minutes, a colon and seconds. The same value starts every detail
                    // line.
                    lcExecutiondate = tdExecutiondate.ToString("yyyyMMddHH:mm:ss");
                    lcFilename = lcFilepath + "/CADDINPR." + tcDpid.Substring(2, 6) + ".SNW";

                    try
                    {
                        if (File.Exists(lcFilename))
                            File.Delete(lcFilename);
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "The file " + lcFilename + " is in Use Delete First";
                    }                    

                    outputFile = new StreamWriter(lcFilename);
                    loDr = exportfile.NewRow();
                    loDr["Filename"] = lcFilename;
                    exportfile.Rows.Add(loDr);

                    // Six-digit count and 13-digit total quantity: three rows totalling 150 give
                    // "000003" and "0000000000150". A fractional total keeps its decimal point
                    // inside the 13 characters.
                    lcBenaccno = nobackslashrcords.ToString().Trim().PadLeft(6, '0');
                    lcEndserialno = lnQuantity1.ToString().Trim().PadLeft(13, '0');

                    if (nAccflag == 0)
                    {
                        // After the count and quantity, the fixed header adds the literal "P0301",
                        // the user id cut or padded to six characters, and six DP-id characters.
                        // The tab variant leaves out the user id.
                        outputFile.WriteLine(lcBenaccno + lcEndserialno + "P0301" + loLdcommon.gcUserid.Trim().PadRight(6, ' ').Substring(0, 6) + tcDpid.Substring(2, 6));
                    }
                    else
                    {
                        outputFile.Write(lcBenaccno + lcEndserialno + "P" + "\t" + "0301" + "\t" + tcDpid.Substring(2, 6) + '\n');
                    }

                    // With settlement pocket 1, each detail line carries a trailing 13-character
                    // delivery-reference field, blank by default. Otherwise the field is empty and
                    // adds no width.
                    if (tnSettlementPocket == 1)
                    {
                        lcDeliveryDate = " ".PadLeft(13, ' ');
                    }
                    else
                    {
                        lcDeliveryDate = "";
                    }

                    lnRowcount = and_loDt.Rows.Count;
                    lnCounter1 = 0;

                    for (lnCounter = 0; lnCounter <= and_loDt.Rows.Count - 1; lnCounter++)
                    {
                        // The receipt quantity is also in thousandths but padded to 15 digits, one
                        // fewer than in the delivery file, so 12.5 becomes "000000000012500".
                        lcToseries = (Convert.ToDouble(and_loDt.Rows[lnCounter]["exec_qty"]) * 1000).ToString().Trim();
                        lcToseries = lcToseries.PadLeft(15, '0');
                        lcFromseries = and_loDt.Rows[lnCounter]["StockSrl"].ToString().Trim().PadRight(16, ' ');
                        lcSerialnoin = and_loDt.Rows[lnCounter]["from_ser_no"].ToString().Trim().PadRight(10, ' ');
                        lcSerialnoto = and_loDt.Rows[lnCounter]["to_ser_no"].ToString().Trim().PadRight(10, ' ');
                        lcIsinnos = "";

                        // The factor column is nvl'd to 1, so only a stored factor that rounds to
                        // 0 skips this block and leaves lcIsinnos empty. Convert.ToInt32 rounds a
                        // fractional factor to the nearest whole number.
                        if (Convert.ToInt32(and_loDt.Rows[lnCounter]["nsdl_qty_factor"]) != 0)
                        {
                            switch (tcExchangeoperation.Trim())
                            {
                                case "D":
                                    // For operation D, a factor of six or more characters keeps
                                    // its last three; a shorter one is zero-padded to three, so 1
                                    // gives "001". Either way four financial-year characters, at
                                    // indexes 2-3 and 7-8, are put in front. Other operations use
                                    // the factor text as it is.
                                    if (and_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim().Length >= 6)
                                    {
                                        lcShortref = and_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim().Substring(and_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim().Length - 3, 3);
                                        lcIsinnos = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcShortref.Trim().PadLeft(3, '0');
                                    }
                                    else
                                    {
                                        lcIsinnos = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + and_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim().PadLeft(3, '0');
                                    }
                                    break;

                                default:
                                    lcIsinnos = and_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim();
                                    break;
                            }
                        }

                        // With pocket 1, lcTransactiondate is rebuilt for each row from that row's
                        // settlement, exchange code and trade report number. The delivery
                        // reference then appends the settlement reference, unless the obligation
                        // has type 7 or subtype 17, in which case it stays 13 spaces.
                        if (tnSettlementPocket == 1)
                        {
                            lcDeliveryDate = " ".PadLeft(13, ' ');
                            switch (tcExchangeoperation.Trim())
                            {
                                case "D":
                                    lcTransactiondate = Convert.ToString(and_loDt.Rows[lnCounter]["SETTLMNT_NO"]) + Convert.ToString(and_loDt.Rows[lnCounter]["exchng_cd"]) + Convert.ToString(and_loDt.Rows[lnCounter]["trd_rep_no"]);
                                    if ((Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_type_cd"]) != 7) && (Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_sub_type"]) != 17))
                                    {
                                        // The financial-year prefix and the digits at indexes 4 to
                                        // 6 of the settlement number padded to seven match the
                                        // reference formula in the delivery section. A settlement
                                        // of 1234567 contributes "567".
                                        lcDeliveryDate = lcTransactiondate + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(7,'0').Substring(4, 3);
                                    }
                                    lcRef = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(7,'0').Substring(4, 3);
                                    break;
                                case "C":
                                case "B":
                                    lcTransactiondate = Convert.ToString(and_loDt.Rows[lnCounter]["SETTLMNT_NO"]) + Convert.ToString(and_loDt.Rows[lnCounter]["exchng_cd"]) + Convert.ToString(and_loDt.Rows[lnCounter]["trd_rep_no"]);
                                    if (Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_type_cd"]) != 7 && Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_sub_type"]) != 17)
                                    {
                                        lcDeliveryDate = lcTransactiondate + tnVallan.ToString().Trim();
                                    }
                                    // Unlike the D case, the reference for C and B is the unpadded
                                    // settlement number. For other operation codes,
                                    // lcTransactiondate and lcRef keep whatever earlier code left
                                    // in them.
                                    lcRef = tnVallan.ToString();
                                    break;
                            }
                        }

                        // The receiving account depends on the obligation. When the type is not 7
                        // and the subtype is not 17, a row with own_account 0 uses the RMS DP and
                        // client ids from the parameter row and any other value uses PS_DP_ID.
                        // Otherwise the original receiver's DP and client ids from Demoblig are
                        // used.
                        if (Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_type_cd"]) != 7 && Convert.ToInt32(and_loDt.Rows[lnCounter]["instr_sub_type"]) != 17)
                        {
                            if (Convert.ToInt32(and_loDt.Rows[lnCounter]["own_account"]) == 0)
                            {
                                lcDpidclid = Convert.ToString(loDtExParam.Rows[0]["RMS_DP_ID"]).Trim() + Convert.ToString(loDtExParam.Rows[0]["RMS_CLT_ID"]);
                            }
                            else
                            {
                                lcDpidclid = Convert.ToString(loDtExParam.Rows[0]["PS_DP_ID"]).Trim();
                            }
                        }
                        else
                        {
                            lcDpidclid = Convert.ToString(and_loDt.Rows[lnCounter]["org_rec_dpid"]).Trim() + Convert.ToString(and_loDt.Rows[lnCounter]["org_rec_clid"]).Trim();
                        }

                        // A nonzero factor puts the parameter PS_DP_ID in the lender field and the
                        // factor-based lcIsinnos in the reference field. A zero factor uses the
                        // row's own DP and client ids and the settlement reference lcRef.
                        lcLenderDpDetails = Convert.ToInt32(and_loDt.Rows[lnCounter]["nsdl_qty_factor"]) != 0 ? Convert.ToString(loDtExParam.Rows[0]["PS_DP_ID"]).Trim() : Convert.ToString(and_loDt.Rows[lnCounter]["dpid"]).Trim() + Convert.ToString(and_loDt.Rows[lnCounter]["cltid"]).Trim();
                        lcSettlref = Convert.ToInt32(and_loDt.Rows[lnCounter]["nsdl_qty_factor"]) == 0 ? lcRef : lcIsinnos;

                        // The fixed layout appends both serial numbers before the delivery field.
                        // The tab variant leaves them out. Without pocket 1 it also inserts five
                        // spaces for operation C.
                        if (nAccflag == 0)
                        {
                            outputFile.WriteLine(lcExecutiondate + lcDpidclid + lcLenderDpDetails + Convert.ToString(and_loDt.Rows[lnCounter]["Cert_Dist_No"]) + lcToseries + "R" + lcFromseries + lcTransactiondate + lcSettlref + lcSerialnoin + lcSerialnoto + lcDeliveryDate);
                        }
                        else if (tnSettlementPocket == 1)
                        {
                            outputFile.Write(lcExecutiondate + lcDpidclid + lcLenderDpDetails + Convert.ToString(and_loDt.Rows[lnCounter]["Cert_Dist_No"]) + lcToseries + "R" + lcFromseries + lcTransactiondate + lcSettlref + lcDeliveryDate + '\n');
                        }
                        else
                        {
                            outputFile.Write(lcExecutiondate + lcDpidclid + lcLenderDpDetails + Convert.ToString(and_loDt.Rows[lnCounter]["Cert_Dist_No"]) + lcToseries + "R" + lcFromseries + lcTransactiondate + lcSettlref + (tcExchangeoperation.Trim() == "C" ? " ".PadLeft(5, ' ') : "") + lcDeliveryDate + '\n');
                        }

                        lnCounter1 = lnCounter1 + 1;
                    }

                    if (outputFile != null)
                    {
                        outputFile.Close();
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "(RECEIPT)", lcFilename, tcExchangecode, tcBooktypecode, tnVallan, lnRowcount, lnCounter1, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                    }
                }

                non_loDt = new DataTable();

                lcSqlcommand = "";
                lcSqlcommand +=  " With Oblig As (Select Trd_Rep_No as Obl_Trd_Rep_No,Instr_Type_Cd,Instr_Sub_Type,Own_Account,";
                lcSqlcommand +=  " Org_Rec_Dpid,Org_Rec_Clid,Org_Seller_Dpid2,Org_Seller_Clid2 from Demoblig";
                lcSqlcommand +=  " where firm_no='" + SqlText(loLdcommon.gcFirmnumber) + "'";
                lcSqlcommand +=  " and Exchng_Cd='" + SqlText(tcExchangecode) + "'";
                lcSqlcommand +=  " and Bktype='" + SqlText(tcBooktypecode) + "'";
                lcSqlcommand +=  " and SETTLMNT_NO='" + (tnVallan) + "'";
                lcSqlcommand +=  " and settlor_no='" + SqlText(lcSettlorno) + "'";
                lcSqlcommand +=  " and depository='" + SqlText(tcDepository) + "')";
                lcSqlcommand +=  " Select Rmstrns.Cert_Dist_No,(exec_qty/nvl(nsdl_qty_factor,1)) as exec_qty,instr_iss_name,Rmstrns.dpid,Rmstrns.cltid,";
                lcSqlcommand +=  " instrid ,instr_iss_reg_off_add_1,instr_iss_reg_off_add_2,";
                lcSqlcommand +=  " instr_iss_reg_off_add_3,instr_iss_reg_off_add_4,instr_iss_reg_off_add_5,";
                if (tcExchangeoperation.Trim() == "A")
                {
                    lcSqlcommand += " ndm_setlment_type as NSDL_SETTLMNT_NO,";
                }
                else
                {
                    lcSqlcommand += " Rmstrns.SETTLMNT_NO as NSDL_SETTLMNT_NO,";
                }
                lcSqlcommand +=  " instr_type_sh_name,exchng_inv_id,trans_no,from_ser_no,to_ser_no,trd_rep_no,nvl(nsdl_qty_factor,1) as nsdl_qty_factor,";
                lcSqlcommand +=  " to_char(trans_date,'dd/mm/yyyy') as trans_date,Rmstrns.exchng_cd,sett_type,Stocksrl,Rmstrns.SETTLMNT_NO,";
                lcSqlcommand +=  " nvl(Oblig.Instr_Type_Cd,0) as instr_type_cd,nvl(Oblig.Instr_Sub_Type,0) as instr_sub_type,nvl(Oblig.Own_Account,0) as own_account,";
                lcSqlcommand +=  " Oblig.Org_Rec_Dpid as org_rec_dpid,Oblig.Org_Rec_Clid as org_rec_clid,";
                lcSqlcommand +=  " Oblig.Org_Seller_Dpid2 as org_seller_dpid2,Oblig.Org_Seller_Clid2 as org_seller_clid2,";
                lcSqlcommand +=  " Rmstrns.Accessno as accessno,Rmstrns.exchng_seg as exchng_seg";
                lcSqlcommand +=  " from RMSTRNS left outer join demsrl on demsrl.exchng_inv_id = rmstrns.ndm_normal_transno ";
                lcSqlcommand +=  " Left Outer Join instrmst on (instrmst.instr_code = rmstrns.instrid) ";
                lcSqlcommand +=  " Left outer  Join DEMACCT On (CASE WHEN RMSTRNS.ORG_REC_DPID IS NULL THEN RMSTRNS.ACCESSNO else RMSTRNS.ORG_REC_DPID END = demacct.dpid_clno ";
                lcSqlcommand +=  " And demacct.dfltac ='1') ";
                lcSqlcommand +=  " Left Outer Join Oblig On (Oblig.Obl_Trd_Rep_No = Rmstrns.Trd_Rep_No) ";
                lcSqlcommand +=  " where Rmstrns.firm_no='" + SqlText(loLdcommon.gcFirmnumber) + "' and Rmstrns.Exchng_Cd='" + SqlText(tcExchangecode) + "'";
                lcSqlcommand +=  " and Rmstrns.Bktype='" + SqlText(tcBooktypecode) + "'";
                lcSqlcommand +=  " and Rmstrns.SETTLMNT_NO='" + (tnVallan) + "'";
                lcSqlcommand +=  " and trunc(Rmstrns.exec_date)<=to_date('" + tdExecutiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                lcSqlcommand +=  " and eff_status='A'";
                lcSqlcommand +=  lcSerialnoex;
                lcSqlcommand +=  " " + "  and dpid_clno not like 'BB%'";
                lcSqlcommand +=  " and Sett_type Not In('ZP')" ;
                lcSqlcommand +=  " and Rmstrns.settlor_no='" + SqlText(lcSettlorno) + "'";
                lcSqlcommand +=  " and Rmstrns.depository='" + SqlText(tcDepository) + "'";
                lcSqlcommand +=  " and Nvl(Ndm_confirm_yn,'X') Not In('Y','C')";
                lcSqlcommand += (tcSortorder == "N" ? " ORDER BY RMSTRNS.sett_type,RMSTRNS.SETTLMNT_NO,RMSTRNS.cert_dist_no,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.instr_iss_name,RMSTRNS.dpid,RMSTRNS.cltid" : " ORDER BY RMSTRNS.SETTLMNT_NO,RMSTRNS.instr_iss_name,RMSTRNS.cert_dist_no,RMSTRNS.trd_rep_no,RMSTRNS.instrid,RMSTRNS.sett_type,RMSTRNS.dpid,RMSTRNS.cltid");
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                lnRecord = loLdcommon.moDataadapter.Fill(non_loDt);
                // Count and quantity are reset again so the own-receipt header reflects only this
                // query's rows.
                nobackslashrcords = 0;
                lnQuantity1 = 0;

                for (lnCounter = 0; lnCounter <= non_loDt.Rows.Count - 1; lnCounter++)
                {
                    nobackslashrcords = nobackslashrcords + 1;                    
                    lnQuantity1 = lnQuantity1 + Convert.ToDouble(non_loDt.Rows[lnCounter]["exec_qty"]);
                }

                if (nobackslashrcords != 0)
                {
                    lcExecutiondate = tdExecutiondate.ToString("yyyyMMddHH:mm:ss");
                    // Only DP ids 12010600 and 12010300 keep the .SNW extension for this file;
                    // every other DP id gets .SDW.
                    if (tcDpid.Trim() == "12010600" || tcDpid.Trim() == "12010300")
                    {
                        lcFilename = lcFilepath + "/CADDINPD." + tcDpid.Substring(2, 6)+ ".SNW";
                    }
                    else
                    {
                        lcFilename = lcFilepath + "/CADDINPD." + tcDpid.Substring(2, 6) + ".SDW";                        
                    }

                    try
                    {
                        if (File.Exists(lcFilename))
                            File.Delete(lcFilename);
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "The file " + lcFilename + " is in Use Delete First";
                    }                        
                    
                    outputFile = new StreamWriter(lcFilename);                    
                    loDr = exportfile.NewRow();
                    loDr["Filename"] = lcFilename;
                    exportfile.Rows.Add(loDr);

                    lcBenaccno = nobackslashrcords.ToString().Trim().PadLeft(6, '0');
                    lcEndserialno = lnQuantity1.ToString().Trim().PadLeft(13, '0');
                                        
                    if (nAccflag == 0)
                    {
                        // This header carries only the six-digit count, the 13-digit total
                        // quantity and "P0301", with no user id or DP id. The tab variant differs
                        // only in ending with a bare '\n'.
                        outputFile.WriteLine(lcBenaccno + lcEndserialno + "P0301");
                    }
                    else
                    {
                        outputFile.Write(lcBenaccno + lcEndserialno + "P0301" + '\n');
                    }

                    lnRowcount = non_loDt.Rows.Count;
                    lnCounter1 = 0;
                    for (lnCounter = 0; lnCounter <= non_loDt.Rows.Count - 1; lnCounter++)
                    {
                        // The account-reference part starts as "*" and keeps that value for
                        // operation codes other than D, C and B.
                        lcBenaccno_nsdl = "*";
                        lcDeliveryDate = "";
                        
                        // With pocket 1, the account-reference part is built from each row's
                        // settlement, exchange code and trade report number, as in the receipt
                        // file. Without it, the row's access number is used, and the delivery
                        // field is empty.
                        if (tnSettlementPocket == 1)
                        {
                            lcDeliveryDate = " ".PadLeft(13,' ');
                            switch (tcExchangeoperation.Trim())
                            {
                                case "D":
                                    lcBenaccno_nsdl = Convert.ToString(non_loDt.Rows[lnCounter]["SETTLMNT_NO"]) + Convert.ToString(non_loDt.Rows[lnCounter]["exchng_cd"]) + Convert.ToString(non_loDt.Rows[lnCounter]["trd_rep_no"]);
                                    if ((Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) != 7) && (Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_sub_type"]) != 17))
                                    {
                                        lcDeliveryDate = lcBenaccno_nsdl + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(7,'0').Substring(4, 3);
                                    }
                                    lcRef = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(7,'0').Substring(4, 3);
                                    break;
                                case "C":
                                case "B":
                                    lcBenaccno_nsdl = Convert.ToString(non_loDt.Rows[lnCounter]["SETTLMNT_NO"]) + Convert.ToString(non_loDt.Rows[lnCounter]["exchng_cd"]) + Convert.ToString(non_loDt.Rows[lnCounter]["trd_rep_no"]);
                                    if (Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) != 7 && Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_sub_type"]) != 17)
                                    {
                                        lcDeliveryDate = lcBenaccno_nsdl + tnVallan.ToString().Trim();
                                    }
                                    lcRef = tnVallan.ToString().Trim();
                                    break;
                            }
                        }
                        else
                        {
                            switch (tcExchangeoperation.Trim())
                            {
                                case "D":
                                    lcBenaccno_nsdl = Convert.ToString(non_loDt.Rows[lnCounter]["accessno"]);
                                    lcRef = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(7,'0').Substring(4, 3);
                                    break;
                                case "C":
                                case "B":
                                    lcBenaccno_nsdl = Convert.ToString(non_loDt.Rows[lnCounter]["accessno"]);
                                    lcRef = tnVallan.ToString().Trim();
                                    break;
                            }
                        }

                        lcToseries = (Convert.ToDouble(non_loDt.Rows[lnCounter]["exec_qty"]) * 1000).ToString().Trim();
                        lcToseries = lcToseries.PadLeft(15, '0');
                        lcFromseries = non_loDt.Rows[lnCounter]["StockSrl"].ToString().Trim().PadRight(16, ' ');
                        lcSerialnoin = non_loDt.Rows[lnCounter]["from_ser_no"].ToString().Trim().PadRight(10, ' ');
                        lcSerialnoto = non_loDt.Rows[lnCounter]["to_ser_no"].ToString().Trim().PadRight(10, ' ');
                        // Here lcIsinnos holds the factor zero-padded to seven characters, so a
                        // factor of 1 gives "0000001". It is used only in the reference for rows
                        // from another segment.
                        lcIsinnos = non_loDt.Rows[lnCounter]["nsdl_qty_factor"].ToString().Trim().PadLeft(7, '0');

                        // When an original second seller is recorded and instr_type_cd is neither
                        // 7 nor 17, the parameter PS_DP_ID is used. If that type is 7 or 17, the
                        // seller's DP and client ids are used. With no seller recorded, the RMS DP
                        // and client ids from the parameter row are used.
                        if (!string.IsNullOrWhiteSpace(Convert.ToString(non_loDt.Rows[lnCounter]["org_seller_dpid2"])))
                        {
                            if (Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) != 7 && Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) != 17)
                            {
                                lcDpidclid = Convert.ToString(loDtExParam.Rows[0]["PS_DP_ID"]).Trim();
                            }
                            else
                            {
                                lcDpidclid = Convert.ToString(non_loDt.Rows[lnCounter]["org_seller_dpid2"]).Trim() + Convert.ToString(non_loDt.Rows[lnCounter]["org_seller_clid2"]).Trim();
                            }
                        }
                        else
                        {
                            lcDpidclid = Convert.ToString(loDtExParam.Rows[0]["RMS_DP_ID"]).Trim() + Convert.ToString(loDtExParam.Rows[0]["RMS_CLT_ID"]).Trim();
                        }

                        // The client id is written only for rows from a segment other than the
                        // operation's and only when it is not blank. Every other row gets eight
                        // spaces instead.
                        if (Convert.ToString(non_loDt.Rows[lnCounter]["exchng_seg"]) != lcExchangeseg && !string.IsNullOrWhiteSpace(Convert.ToString(non_loDt.Rows[lnCounter]["cltid"])))
                        {
                            lcClientid = Convert.ToString(non_loDt.Rows[lnCounter]["cltid"]).Trim();
                        }
                        else
                        {
                            lcClientid = " ".PadLeft(8, ' ');
                        }

                        // A row from another segment names its own DP id as the counterparty. A
                        // row from the operation's segment uses the first eight characters of the
                        // parameter settlor_no, which must therefore have at least eight
                        // characters.
                        lcLenderDpDetails = Convert.ToString(non_loDt.Rows[lnCounter]["exchng_seg"]) != lcExchangeseg ? Convert.ToString(non_loDt.Rows[lnCounter]["dpid"]).Trim() : Convert.ToString(loDtExParam.Rows[0]["settlor_no"]).Substring(0, 8);

                        // Checked in order: rows from the operation's segment use the
                        // account-reference part plus lcRef. Rows from another segment use the
                        // NSDL settlement number plus the seven-digit factor when the factor is
                        // nonzero, 13 spaces when the type is 7 or 17, and otherwise the same
                        // account-reference part plus lcRef.
                        if (Convert.ToString(non_loDt.Rows[lnCounter]["exchng_seg"]) == lcExchangeseg)
                        {
                            lcSettlref = lcBenaccno_nsdl + lcRef;
                        }
                        else if (Convert.ToInt32(non_loDt.Rows[lnCounter]["nsdl_qty_factor"]) != 0)
                        {
                            lcSettlref = Convert.ToString(non_loDt.Rows[lnCounter]["NSDL_SETTLMNT_NO"]) + lcIsinnos;
                        }
                        else if (Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) == 7 || Convert.ToInt32(non_loDt.Rows[lnCounter]["instr_type_cd"]) == 17)
                        {
                            lcSettlref = " ".PadRight(13, ' ');
                        }
                        else
                        {
                            lcSettlref = lcBenaccno_nsdl + lcRef;
                        }

                        if (nAccflag == 0)
                        {
                            // The order of fields differs from the receipt file. The client id,
                            // counterparty and reference follow the "B" marker, and the stock
                            // serial comes after them. The fixed layout still appends both serial
                            // numbers before the delivery field.
                            outputFile.WriteLine(lcExecutiondate + lcDpidclid + Convert.ToString(non_loDt.Rows[lnCounter]["Cert_Dist_No"]) + lcToseries + "B" + lcClientid + lcLenderDpDetails + lcSettlref + lcFromseries + lcSerialnoin + lcSerialnoto + lcDeliveryDate);
                        }
                        else
                        {
                            outputFile.Write(lcExecutiondate + lcDpidclid + Convert.ToString(non_loDt.Rows[lnCounter]["Cert_Dist_No"]) + lcToseries + "B" + lcClientid + lcLenderDpDetails + lcSettlref + lcFromseries + lcDeliveryDate + '\n');
                        }

                        lnCounter1 = lnCounter1 + 1;
                    }

                    if (outputFile != null)
                    {
                        outputFile.Close();
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "(OWN RECEIPT)", lcFilename, tcExchangecode, tcBooktypecode, tnVallan, lnRowcount, lnCounter1, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                    }
                }


                // All three query tables are added even when empty and no file was written for
                // them, so the caller can index the four tables by position: delivery, receipt,
                // own receipt, file list.
                loDs.Tables.Add(loDt);
                loDs.Tables.Add(and_loDt);
                loDs.Tables.Add(non_loDt);
                loDs.Tables.Add(exportfile);

                // The shared connection is closed on success as well, so any later use of
                // loLdcommon.gcConn needs to open it again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.gcErrormessage = "Galvoza Exports Successfullly";

                return loDs;

                #endregion
            }
            catch (Exception loerr)
            {
                // The stack text is cut from six characters past the start of the first "Lin"
                // match, such as "Line". A match at index 0 is ignored, and the location part of
                // the message is then empty.
                String lcStackTrace = String.Empty;

                if (System.Text.RegularExpressions.Regex.IsMatch(loerr.StackTrace, "Lin. \\d+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loerr.StackTrace, "Lin. \\d+").Index > 0)
                    {
                        lcStackTrace = loerr.StackTrace.Substring(System.Text.RegularExpressions.Regex.Match(loerr.StackTrace, "Lin. \\d+").Index + 6);
                    }
                }

                loLdcommon.gcErrormessage = "Problem in Generation of out Files" + loerr.Message + System.Environment.NewLine + "Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "at " + lcStackTrace;

                // Only the file open when the exception occurred is closed here. Files finished
                // earlier stay on disk, and their rows remain in exportfile, which is not
                // returned.
                if (outputFile != null) { outputFile.Close(); }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log entry carries the last SQL text built, which may belong to a query that
                // already ran rather than to the step that failed.
                loLdcommon.WriteToErrorLog("DEMAT CLS Export Module", loerr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlcommand);

                // Null is the only failure signal to the caller. The reason is in
                // loLdcommon.gcErrormessage, and the connection has been closed.
                return null;
            }
        }
        
    }
}
