/*
 * Builds one chunk of a confirmation report and saves it as an XML file that includes its schema.
 * ProcessChunk turns a chunk index into letter-prefixed source names and writes filter text back
 * into the shared ScreenState. It then fetches client rows and turns their DP IDs into an IN
 * filter for the statement query. The client, statement, segment, summary and detail tables are
 * copied into this chunk's slots of the context arrays and bundled with an email-log table into
 * one DataSet. The output path is added to ColumnNames and keys returned by the email call to
 * RowKeys, and both keep growing across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        private sealed partial class ReportLoadContext
        {
            /// <summary>
            /// obj must be a boxed int chunk index, which is also the slot used in every per-chunk
            /// array. Any other type throws InvalidCastException at the cast. If the client query
            /// returns no rows, nothing is stored for this slot and no file is written.
            /// </summary>
            internal void ProcessChunk(object obj)
            {
                int i = (int)obj;
                DataTable dt = new DataTable();
                DataTable dtSegmentdata = new DataTable();
                DataSet ds = new DataSet();
                DataTable dtSegmentactive = new DataTable();
                try
                {
                    // The chunk index picks three consecutive letters starting at code 65 + 3i.
                    // For i = 0 the names are [Afrm_finstatement_window],
                    // [Bfrm_finstatement_window] and [Cfrm_finstatement_window_exchange]; for i =
                    // 1 they start at D.
                    char rownumber = (char)((i * 3) + 65);
                    string strMainOnly = "[" + rownumber + @"frm_finstatement_window]"; 

                    strMainOnly = string.Concat(strMainOnly ,  ", [" , (char)((i * 3) + 66) , @"frm_finstatement_window]");
                    // For i = 8 the first two letters are Y and Z, and the third code would be 91,
                    // which is not a letter, so a fixed name takes the third place.
                    if (i != 8)
                        strMainOnly = string.Concat(strMainOnly , ", [" , (char)((i * 3) + 67) , @"frm_finstatement_window_exchange]");
                    else
                        strMainOnly = strMainOnly + ", [HH_ofinstatement_window_eperiod]";
                    // The client window source is added for every angle selection except 13.
                    if (ScreenState.GridFilter.AngleSelection != 13)
                    {
                        strMainOnly = string.Concat(strMainOnly, ", [HH_othfinstatement_window_client]");
                    }

                    // strMainOnly and GridFilter.strSub both end up holding the source list plus
                    // the previous strSub, so the client query below sees the combined text. With
                    // entire accounts, strSub is cleared and the source list goes to UDSString,
                    // which the email call reads later.
                    if (ScreenState.Criteria.EntireAccounts != 1)
                    {
                        strMainOnly = strMainOnly + ScreenState.GridFilter.strSub.Trim();
                        ScreenState.GridFilter.strSub = strMainOnly;
                    }
                    else
                    {
                        ScreenState.GridFilter.strSub = "";
                        ScreenState.Criteria.UDSString = strMainOnly;
                    }

                    // This must run before the client query because AngleSelectionClient is one of
                    // its arguments.
                    if (ScreenState.Criteria.IncludeMargin == 1)
                        ScreenState.Criteria.AngleSelectionClient = 4;

                    // The sort argument is 1 only for the exact text "Client Code"; any other
                    // value, including null, gives 2.
                    dt = new bllFinanceScreen(ScreenState.Owner.CurrUserObj).getClientprintinformation(ScreenState.GridFilter.strSub, ScreenState.Criteria.SortingBy == "Client Code" ? 1 : 2,
                        ScreenState.Criteria.StartDate, ScreenState.Criteria.EndDate, ScreenState.Criteria.OnlyClient, ScreenState.Criteria.AngleSelectionClient,
                        ScreenState.Criteria.tnParticularExchange, ScreenState.Criteria.ExchangeName, strMainOnly, ScreenState.Criteria.PrintWithoutTxn,
                        ScreenState.GridFilter.tnEconfirmFlag, ScreenState.GridFilter.tnOnlyactiveclients);

                    // The segment columns are renamed only when present, so a result without them
                    // passes through unchanged.
                    if (dt.Columns.Contains("DPSEG3ID"))
                    {
                        dt.Columns["DPSEG3ID"].ColumnName = "Segment_Type";
                    }

                    if (dt.Columns.Contains(("DPSEG3DESC")))
                    {
                        dt.Columns[("DPSEG3DESC")].ColumnName = "Segment_Desc";
                    }
                    if (dt.Columns.Contains(("DPSEG2ID")))
                    {
                        dt.Columns[("DPSEG2ID")].ColumnName = "Lead_Type";
                    }
                    if (dt.Columns.Contains("DPSEG2DESC"))
                    {
                        dt.Columns["DPSEG2DESC"].ColumnName = "Lead_Type_Desc";
                    }

                    if (dt.Columns.Contains("DPSEG1ID"))
                    {
                        dt.Columns["DPSEG1ID"].ColumnName = "Branch_Cd";
                    }
                    if (dt.Columns.Contains("DPSEG1DESC"))
                    {
                        dt.Columns["DPSEG1DESC"].ColumnName = "Branch_Desc";
                    }
                    if (dt.Columns.Contains(Reports.StringTable.Get(480785)))
                    {
                        dt.Columns[Reports.StringTable.Get(480785)].ColumnName = Reports.StringTable.Get(492445);
                    }

                    // With no client rows there are no IDs to filter on, so the whole statement
                    // step is skipped.
                    if (dt.Rows.Count > 0)
                    {
                        string strMainFilter = ScreenState.GridFilter.strMain;
                        // With entire accounts, the source list replaces the stored main filter
                        // and no ID list is built.
                        if (ScreenState.Criteria.EntireAccounts == 1)
                            ScreenState.GridFilter.strMain = strMainFilter = strMainOnly;
                        else
                        {
                            string dpc = string.Empty;
                            // Above 1000 IDs the list is split into several IN groups joined by
                            // OR. Each ID is given an N prefix and has its single quotes doubled.
                            if (dt.Rows.Count > 1000)
                            {
                                // There is one more slot than full groups. For 2500 rows: 2500 /
                                // 1000 + 1 = 3 slots holding 1000, 1000 and 500 IDs. For exactly
                                // 2000 rows the third slot stays null.
                                int arrItems = (dt.Rows.Count / 1000) + 1;
                                string[] arrSplitMem = new string[arrItems];

                                string strDPcID = "";
                                int kl = 0;
                                int ijk = 0;

                                for (int item = 0; item < dt.Rows.Count; item++)
                                {
                                    strDPcID = strDPcID + @"N'" + Convert.ToString(dt.Rows[item]["DPM_DPID"]).Replace("'", "''") + @"',";
                                    // kl counts 0 to 999 within a group, so a group is flushed
                                    // after its 1000th ID and the trailing comma is cut.
                                    if (kl == 999)
                                    {
                                        arrSplitMem[ijk] = strDPcID.Substring(0, strDPcID.Length - 1);
                                        strDPcID = "";
                                        kl = 0;
                                        ijk++;
                                    }
                                    else
                                        kl++;
                                }

                                // This stores the last, partial group. When the row count is an
                                // exact multiple of 1000, the text is empty and nothing is stored.
                                if (!string.IsNullOrWhiteSpace(strDPcID))
                                    arrSplitMem[ijk] = strDPcID.Substring(0, strDPcID.Length - 1);

                                // Slot 0 opens the condition. Later slots are added with OR only
                                // when filled, so the null slot left by an exact multiple of 1000
                                // is skipped.
                                for (int i1 = 0; i1 < arrSplitMem.Count(); i1++)
                                {
                                    if (i1 == 0)
                                        dpc = string.Concat(dpc, " DPM_DPID IN (" + arrSplitMem[i1], ")");
                                    else if (!string.IsNullOrWhiteSpace(arrSplitMem[i1]))
                                        dpc = string.Concat(dpc, " OR DPM_DPID IN (" + arrSplitMem[i1], ")");
                                }

                                dpc = dpc + @"";
                            }
                            else
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    // This branch trims each ID, which the branch above does not.
                                    // Remove(Length - 1) cuts only the trailing comma, so the
                                    // closing quote of the last ID stays.
                                    dpc += string.Format("'{0}',", Convert.ToString(dr["DPM_DPID"]).Trim().Replace("'", "''"));
                                }
                                if (dpc.Length > 0)
                                    dpc = string.Format(" DPM_DPID IN ({0})", dpc.Remove(dpc.Length - 1, 1));
                            }


                            // dpc begins with a space and has no AND or OR of its own; it is
                            // appended directly to the stored main filter.
                            strMainFilter += dpc;
                        }

                        // This runs only when EntireAccounts is exactly 0 and angle selection is
                        // 13. It rewrites the quoted literals 'NSDL' and 'IN0' in the filter to
                        // 'CDSL'.
                        if (ScreenState.Criteria.EntireAccounts == 0 && ScreenState.GridFilter.AngleSelection == 13)
                        {
                            strMainFilter = strMainFilter.Replace(@"'NSDL'", @"'CDSL'");
                            strMainFilter = strMainFilter.Replace(@"'IN0'", @"'CDSL'");
                        }

                        ds = new bllFinanceScreen(ScreenState.Owner.CurrUserObj).getFinstatementWindow(ScreenState.GridFilter.StartDate, ScreenState.GridFilter.EndDate, ScreenState.GridFilter.IgnoreFirmNumber, ScreenState.GridFilter.AngleSelection,
                            ScreenState.GridFilter.DataSessionID, ScreenState.GridFilter.strBackEnd, ScreenState.GridFilter.strDbFalias, strMainFilter, "", ScreenState.GridFilter.IgnoreStartDate, ScreenState.GridFilter.IgnoreExchange,
                            ScreenState.GridFilter.PerticularExchange, ScreenState.GridFilter.ExchangeName, ScreenState.GridFilter.PerticularBranch, ScreenState.GridFilter.BranchCode, ScreenState.GridFilter.FirmCodes, ScreenState.GridFilter.tnEconfirmFlag,
                            ScreenState.Criteria.PrintWithoutTxn, ScreenState.GridFilter.PreFinancialYear, 0);

                        // The order matters: dpm_excsm_id is renamed here first, which frees that
                        // name for the DPM_DPID column at the end. Each lookup must find its
                        // column, because a missing name makes the indexer return null and the
                        // rename throw.
                        ds.Tables[0].Columns["dpm_excsm_id"].ColumnName = "Clearing No";
                        ds.Tables[0].Columns["FIRM_CODE"].ColumnName = "Firm_Code";
                        ds.Tables[0].Columns["Clsm_dpa_Internal_acct"].ColumnName = "Client_Number";
                        ds.Tables[0].Columns["Clsm_dpa_acctno"].ColumnName = "Client_Code";
                        ds.Tables[0].Columns["CLSM_DPA_ACCTNAME"].ColumnName = "Client_Name_1";
                        ds.Tables[0].Columns["CLSM_DPA_LJ_ACCTNAME"].ColumnName = "Client_Name_2";
                        ds.Tables[0].Columns["CLSM_dpa_averageprice"].ColumnName = "Average_Price";
                        ds.Tables[0].Columns["AngleCode"].ColumnName = "Angel_Code";
                        ds.Tables[0].Columns["isin"].ColumnName = "ISIN";
                        ds.Tables[0].Columns["CLSM_JOINT_AC_HOLDERNAME"].ColumnName = "Joint_Account_Holder";
                        ds.Tables[0].Columns["dpm_dpId"].ColumnName = "Dpm_Dp_ID";
                        ds.Tables[0].Columns["DPT_AUDIO_TRACE_NO"].ColumnName = "Audio_Trace_No";
                        // The statement table's DPM_DPID column takes the name dpm_excsm_id. This
                        // is the child column that the relation below links to the client table's
                        // Dp_ID.
                        ds.Tables[0].Columns["DPM_DPID"].ColumnName = "dpm_excsm_id";

                        dtSegmentdata = ds.Tables[0].Copy();

                        // The client table is renamed only after its rows have been read for the
                        // ID filter above, which used the name DPM_DPID.
                        dt.Columns["dpm_dpId"].ColumnName = "Dp_ID";
                        dt.Columns["DPM_EXCSM_ID"].ColumnName = "Exch_Seg_Code";
                        dt.Columns["Clsm_dpa_Internal_acct"].ColumnName = "Client_Number";
                        dt.Columns["Clsm_dpa_acctno"].ColumnName = "Client_Code";
                        dt.Columns[Reports.StringTable.Get(303540)].ColumnName = Reports.StringTable.Get(493052);
                        dt.Columns[Reports.StringTable.Get(303557)].ColumnName = Reports.StringTable.Get(493069);

                        // Each table is copied because a DataTable can belong to only one DataSet.
                        // This is why the context's shared SummaryTable and DetailTable are
                        // copied, rather than added directly, for every chunk.
                        FinanceTables[i] = dt.Copy();
                        FinanceTables[i].TableName = "Client_Table";

                        LedgerTables[i] = dtSegmentdata.Copy();
                        LedgerTables[i].TableName = "Data_Table";

                        SummaryTables[i] = SummaryTable.Copy();
                        SummaryTables[i].TableName = "Filter_data";

                        ExtraTables[i] = DetailTable.Copy();
                        ExtraTables[i].TableName = "getupsstatus";

                        // FinConfirmation is converted with Convert.ToInt16, so a non-numeric
                        // value throws here.
                        if (Convert.ToInt16(ScreenState.Criteria.FinConfirmation) == 1)
                        {
                            string strSegment = string.Empty;
                            if (ScreenState.Criteria.EntireAccounts != 1)
                            {
                                // The segment filter is the main filter with ReportTitle's text
                                // removed and 'NSDL' replaced by a string-table value. With entire
                                // accounts, the bare source list is used instead.
                                if (ReportTitle.Length > 0)
                                    strSegment = strMainFilter.Replace(ReportTitle, "");
                                else
                                    strSegment = strMainFilter;
                                strSegment = strSegment.Replace(@"'NSDL'", Reports.StringTable.Get(1188227));
                            }
                            else
                            {
                                strSegment = strMainOnly;
                            }
                            // The segment type is 3, or 4 when margin is included, matching the
                            // AngleSelectionClient switch made earlier.
                            int segmentType = 3;
                            if (ScreenState.Criteria.IncludeMargin == 1)
                                segmentType = 4;
                            dtSegmentactive = new bllFinanceScreen(ScreenState.Owner.CurrUserObj).getclientsegactivate(segmentType, 0, "", strSegment, "", Reports.StringTable.Get(10962),
                                ScreenState.Criteria.StartDate, ScreenState.Criteria.EndDate, ScreenState.Criteria.tnParticularExchange, ScreenState.Criteria.ExchangeName,
                                ScreenState.GridFilter.tnEconfirmFlag, ScreenState.Criteria.PrintWithoutTxn, ScreenState.GridFilter.tnOnlyactiveclients);
                            ResultTables[i] = dtSegmentactive.Copy();
                            ResultTables[i].TableName = "Segment_Table";
                        }
                        else
                        {
                            // Without confirmation, an empty table is built from an empty list so
                            // that Segment_Table still exists with its columns. The relation and
                            // XML output below both depend on that.
                            List<Model.ClientSegmentSC> segmentList = new List<Model.ClientSegmentSC>();
                            DataTable dtEmptySegment = XmlFileWriter.ListToDataTable<Model.ClientSegmentSC>(segmentList);
                            ResultTables[i] = dtEmptySegment.Copy();
                            ResultTables[i].TableName = "Segment_Table";
                        }

                        // The tables are added in a fixed order because the relations address them
                        // by position: 0 Client_Table, 1 Data_Table, 2 Segment_Table.
                        var dataSet = new DataSet();
                        dataSet.Tables.Add(FinanceTables[i]);
                        dataSet.Tables.Add(LedgerTables[i]);
                        dataSet.Tables.Add(ResultTables[i]);
                        dataSet.Tables.Add(SummaryTables[i]);
                        dataSet.Tables.Add(ExtraTables[i]);
                        // Relations are added only when the output target is not "FILE", ignoring
                        // case and surrounding spaces. Setting the primary key requires Dp_ID
                        // values to be unique and non-null, or it throws.
                        if (ScreenState.Criteria.SendOutPutTo.ToUpper().Trim() != "FILE")
                        {
                            DataColumn[] key = new DataColumn[1];
                            key[0] = dataSet.Tables["Client_Table"].Columns["Dp_ID"];
                            dataSet.Tables["Client_Table"].PrimaryKey = key;
                            // The relations are created with createConstraints false, so statement
                            // or segment rows without a matching client are still allowed.
                            DataRelation relation = new DataRelation("childrelation", dataSet.Tables[0].Columns["Dp_ID"], dataSet.Tables[1].Columns["dpm_excsm_id"], false);

                            dataSet.Relations.Add(relation);

                            // Adding child relations.
                            DataRelation relation1 = new DataRelation("childrelation1", dataSet.Tables[0].Columns["Dp_ID"], dataSet.Tables[2].Columns["DPM_DPID"], false);
                            // Segment_Table needs a DPM_DPID column in both branches above, or
                            // this relation cannot be built.
                            dataSet.Relations.Add(relation1);
                        }
                        List<string> pOutPutLst = new List<string>();

                        BLLClientDematConf objEmailLog = new BLLClientDematConf(ScreenState.Owner.CurrUserObj);
                        // The last argument carries the chunk letter and ReportCode, e.g. "A_" +
                        // ReportCode for chunk 0. The out list receives output keys collected
                        // below.
                        DataSet dEmail = objEmailLog.getFinDematTransaction(ScreenState.Criteria.DataCriteria, ScreenState.Criteria.StartDate, ScreenState.Criteria.EndDate, ScreenState.Criteria.IncludeBeneficiary, 
                            ScreenState.Criteria.FDEntireExchange, ScreenState.Criteria.FDExchange, ScreenState.Criteria.ConfirmStatement, ScreenState.Criteria.FileType, ScreenState.Criteria.NoOfCopies, ScreenState.Criteria.FileName, 
                            ScreenState.Criteria.FromName, ScreenState.Criteria.ToName, ScreenState.Criteria.ClientNameFrom, ScreenState.Criteria.ClientNameTo, ScreenState.Criteria.UDSString, ScreenState.Criteria.redAlpha, 
                            ScreenState.Criteria.RangeSelected, ScreenState.Criteria.UDSSelected, ScreenState.Criteria.EntAcc, ScreenState.Criteria.AlphaSel, ScreenState.GridFilter.tnOnlyactiveclients, out pOutPutLst, strMainOnly, 
                            ScreenState.Criteria.SendOutPutTo, 0, ((char)((i * 3) + 65)) + "_" + ReportCode);

                        DataTable dtEmailLog = new DataTable();
                        // When no email data comes back, an empty table is used instead, so the
                        // DataSet always contains an EmailLog table.
                        if (dEmail != null && dEmail.Tables.Count > 0)
                            dtEmailLog = dEmail.Tables[0];

                        dtEmailLog.TableName = @"EmailLog";

                        dataSet.Tables.Add(dtEmailLog.Copy());
                        // For chunk 0 the file is A_DP_CONFIRM_<ReportCode>.xml in the download
                        // path. WriteSchema stores the inline schema, including keys and
                        // relations, so reading the file back restores the table structure.
                        string fileName = string.Format("{0}_DP_CONFIRM_{1}", ((char)((i * 3) + 65)), ReportCode);
                        string sfileName = string.Format(@"{0}/{1}.xml", bllBase.getDownloadPath(), fileName);
                        //writing data into an XML file
                        dataSet.WriteXml(sfileName, XmlWriteMode.WriteSchema);
                        // ColumnNames collects output file paths, one for each chunk that had
                        // client rows.
                        ColumnNames.Add(sfileName);
                        // RowKeys accumulates across chunks, and lstpOutPutLst ends up referring
                        // to that same list, so later additions also appear there.
                        if (pOutPutLst != null)
                        {
                            RowKeys.AddRange(pOutPutLst);
                            ScreenState.GridFilter.lstpOutPutLst = new System.Collections.Generic.List<string>();
                            ScreenState.GridFilter.lstpOutPutLst = RowKeys;
                        }
                    }
                }
                catch (Exception ex)
                {
                    //log file for all statement seperation
                    File.WriteAllText(string.Format(@"{0}{1}", bllBase.getDownloadPath(), bllBase.getFileName()), string.Format("for {0}: \r\n {1}", i, string.Concat(ex.Message, "\r\n ", ex.StackTrace)));
                    // Before this rethrow, the message and stack trace are written under the chunk
                    // index to a file in the download path. WriteAllText replaces any existing
                    // file with that name.
                    throw ex;
                }
            }
        }
    }
}
