/*
 * Builds financial statement XML files for clients in 27 passes: one per initial letter A to Z,
 * plus a last pass for names that start with no letter. Each pass filters clients by name or by
 * the caller's criteria, fetches the statement rows and optional segment rows, and joins them into
 * a five-table DataSet with ClientCode relations. It then writes that DataSet to a uniquely named
 * XML file in the download folder. It writes to the shared criteria objects in place (strSub,
 * strMain, AngleSelection, AngleSelectionClient), so the caller sees those values afterwards. In
 * entire-accounts mode every letter gets a list slot; otherwise the loop stops after the first
 * pass that has clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        ///  This function is for Getting Financial Report Names
        /// </summary>
        public List<string> GetFinancialReportName(FinanceFilterCriteria objFinanceFilterCriteria, FinancialGridFilter objFinanceGridCriteria, bool IsLedgerTableUsed, out clsZipFile _ClientDet)
        {
            // Declared outside the try so the catch block can still write whatever DataSet was
            // last built.
            DataSet myDs = null;
            // Holds the current pass value so the catch block can name its dump file after the
            // letter that failed.
            int i = 0;
            try
            {
                // Stays an empty object unless the Summary email step at the end replaces it.
                _ClientDet = new Model.clsZipFile();
                string strDetailsOnRequestWithMktUnchg = string.Format("{0}", Guid.NewGuid());
                DataTable dsFinStatementRecord = new DataTable();
                string strOldCriteria = string.Empty;
                // These per-letter lists are indexed by j - 65, so slot 0 is A and slot 26 is the
                // non-letter pass.
                List<DataSet> myAtoZdS = new List<DataSet>();
                List<string> FileList = new List<string>();

                List<DataTable> dtFinComp = new List<DataTable>();
                List<DataTable> dtFinSub = new List<DataTable>();
                List<DataTable> dtClientSeq = new List<DataTable>();
                List<DataTable> dtFirmSetting = new List<DataTable>();
                List<DataTable> dtSetupDetails = new List<DataTable>();

                // Pre-fills 27 slots (65 to 91 inclusive) so that the index j - 65 is always valid
                // in the main loop.
                for (int j = 65; j < 92; j++)
                {
                    myAtoZdS.Add(new DataSet());
                    dtFinComp.Add(new DataTable());
                    dtFinSub.Add(new DataTable());
                    dtClientSeq.Add(new DataTable());
                    dtFirmSetting.Add(new DataTable());
                    dtSetupDetails.Add(new DataTable());
                    // In entire-accounts mode FileList starts with one empty string per letter;
                    // letters that produce a file overwrite their slot, and the rest stay empty.
                    if(objFinanceFilterCriteria.EntireAccounts==1)
                    FileList.Add("");
                }
                // Firm master and setup parameters do not depend on the letter, so they are read
                // once and copied into every pass's DataSet.
                DataTable dsFirmCreation = new evviLorClassLibrary(CurrUserObj).getFirmCreationMaster();

                DataTable dsSetupDetails = new evviLorClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                string exchangeSegmntflter = new DAL.dalLDClassLibrary(CurrUserObj).BranchFilter();

                // Same 27 pass values as above; Convert.ToChar turns 65 to 90 into the letters A
                // to Z.
                for (int j = 65; j < 92; j++)
                {

                    /*Initializing the grid DT structure object*/
                    DataTable dtGridDetails = new DataTable();
                    DataTable dtGridDetailsSub = new DataTable();
                    DataSet dGPFS = new DataSet();
                    DataTable dtClientSegment = new DataTable();

                    // Copies the pass value into the outer variable so the catch block and the
                    // file names can see it.
                    i = j;
                    string strAtoZ = "";
                    string strClientName = string.Empty;
                    // The last pass (91) uses a SQL NOT LIKE with a bracket range, which picks up
                    // names whose first character falls outside a-z.
                    if (i == 91)
                    {
                        strAtoZ += "and clientname NOT like '[a-z]%'";
                    }
                    else
                        strAtoZ = "and clientname like '" + Convert.ToChar(i) + "%' ";

                    // In entire-accounts mode the letter clause drives the query and strSub is
                    // cleared; otherwise the caller's strSub is used as is, so every pass runs the
                    // same filter.
                    if (objFinanceFilterCriteria.EntireAccounts == 1)
                    {
                        objFinanceGridCriteria.strSub = "";
                        // Restricts to the child clients of the named group. Single quotes are
                        // doubled for the SQL literal, so O'Brien becomes O''Brien.
                        if (objFinanceFilterCriteria.GroupSelection == 1)
                            strAtoZ += string.Format("and fx.clicode in (select clicode from cliclilink where parclicode=(select clicode from client1 where cliname='{0}')) ", (objFinanceFilterCriteria.GroupName ?? string.Empty).Replace("'", "''"));

                        // With a group selected, IncludeMargin 0 gives 9 and 1 gives 19; this
                        // value applies until the pass finds clients and sets AngleSelection again
                        // below.
                        if (objFinanceFilterCriteria.GroupSelection == 1 && objFinanceFilterCriteria.IncludeMargin == 0)
                            objFinanceGridCriteria.AngleSelection = 9;
                        else if (objFinanceFilterCriteria.GroupSelection == 1 && objFinanceFilterCriteria.IncludeMargin == 1)
                            objFinanceGridCriteria.AngleSelection = 19;

                        if (objFinanceGridCriteria.OptionType == "Ledger")
                        {
                            // Ledger queries refer to the client column as CLICODE, so the column
                            // name is swapped in the clause text.
                            strAtoZ = strAtoZ.Replace("[f].[ClientCode]", "[f].[CLICODE]");
                        }
                    }
                    else
                    {
                        strAtoZ = objFinanceGridCriteria.strSub.Trim();
                        objFinanceGridCriteria.strSub = strAtoZ;
                    }
                    // This is set to 3 on every pass, so the switch below always takes case 3:
                    // Ledger passes 103, and other options pass 3.
                    objFinanceFilterCriteria.AngleSelectionClient = 3;
                    int AngleTempClient = objFinanceFilterCriteria.AngleSelectionClient;
                    if (objFinanceGridCriteria.OptionType == "Ledger")
                    {
                        switch (objFinanceFilterCriteria.AngleSelectionClient)
                        {
                            case 1:
                                AngleTempClient = 101;
                                break;
                            case 3:
                                AngleTempClient = 103;
                                break;
                            case 9:
                                AngleTempClient = 109;
                                break;
                            case 19:
                                AngleTempClient = 119;
                                break;
                        }
                        // Both strSub and strAtoZ reach getClientprintinformation, so both need
                        // the Ledger column name.
                        objFinanceGridCriteria.strSub = objFinanceGridCriteria.strSub.Replace("[f].[ClientCode]", "[f].[CLICODE]");
                        strAtoZ = strAtoZ.Replace("[f].[ClientCode]", "[f].[CLICODE]");
                    }

                    // Sort flag is 1 when sorting by ClientName and 2 for any other value.
                    dtGridDetails = new bllFinanceScreen(CurrUserObj).getClientprintinformation(objFinanceGridCriteria.strSub, (objFinanceFilterCriteria.SortingBy == "ClientName" ? 1 : 2),
                        objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate, objFinanceFilterCriteria.OnlyClient,
                        AngleTempClient, objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName,
                        strAtoZ, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnEconfirmFlag, objFinanceGridCriteria.tnOnlyactiveclients);

                    // Renames the client columns to the names the report XML expects; each rename
                    // only runs if the column is present.
                    if (dtGridDetails.Columns.Contains("CLIAREA"))
                    {
                        dtGridDetails.Columns["CLIAREA"].ColumnName = "STATE";
                    }
                    if (dtGridDetails.Columns.Contains("CliCountry"))
                    {
                        dtGridDetails.Columns["CliCountry"].ColumnName = "COUNTRY";
                    }
                    if (dtGridDetails.Columns.Contains("CliArea"))
                    {
                        dtGridDetails.Columns["CliArea"].ColumnName = "STATE";
                    }
                    if (dtGridDetails.Columns.Contains("Clitelhome"))
                    {
                        dtGridDetails.Columns["Clitelhome"].ColumnName = "PHONENO";
                    }
                    if (dtGridDetails.Columns.Contains("CliMobileNo"))
                    {
                        dtGridDetails.Columns["CliMobileNo"].ColumnName = "CELLULARNO";
                    }
                    if (dtGridDetails.Columns.Contains("Cliaddr1"))
                    {
                        dtGridDetails.Columns["Cliaddr1"].ColumnName = "ADDRESS1";
                    }
                    if (dtGridDetails.Columns.Contains("Cliaddr2"))
                    {
                        dtGridDetails.Columns["Cliaddr2"].ColumnName = "ADDRESS2";
                    }
                    // Only passes that return clients build a statement, so letters with no
                    // clients leave their slot empty.
                    if (dtGridDetails.Rows.Count > 0)
                    {

                        // Margin choice: IncludeMargin 0 gives 3. IncludeMargin 1 with
                        // IncludeCashMargin 0 gives 413, with IncludeCashMargin 1 gives 513, and
                        // with any other IncludeCashMargin it stays 13.
                        objFinanceGridCriteria.AngleSelection = 3;
                        if (objFinanceFilterCriteria.IncludeMargin == 1)
                        {
                            objFinanceGridCriteria.AngleSelection = 13;
                        }
                        if (objFinanceFilterCriteria.IncludeMargin == 1 && objFinanceFilterCriteria.IncludeCashMargin == 0)
                        {
                            objFinanceGridCriteria.AngleSelection = 413;
                        }
                        else if (objFinanceFilterCriteria.IncludeMargin == 1 && objFinanceFilterCriteria.IncludeCashMargin == 1)
                        {
                            objFinanceGridCriteria.AngleSelection = 513;
                        }

                        // Summary runs collect every pass's client rows here for the email status
                        // step after the loop. The merge comes before the renames further down, so
                        // this table keeps the names from the earlier block.
                        if (objFinanceGridCriteria.OptionName == "Summary")
                            dsFinStatementRecord.Merge(dtGridDetails);

                        if (objFinanceFilterCriteria.EntireAccounts == 1)
                        {
                            // In entire-accounts mode strMain is rebuilt from the letter clause on
                            // every pass, so the conditions added below do not pile up across
                            // letters.
                            objFinanceGridCriteria.strMain = strAtoZ;
                        }
                        else
                        {
                            // With clients C1 and C2 the result is "(1=1...C1 conditions) or
                            // (1=1...C1 conditions)" style groups, appended to strMain as " and
                            // (... or ...)".
                            string Dosstr = string.Empty;
                            foreach (System.Data.DataRow rows in dtGridDetails.Rows)
                            {
                                // Each client's conditions form one group and the groups are joined with or,
                                // so every listed client is read.
                                Dosstr += (Dosstr.Length > 0 ? " or " : "") + "(1=1" + new bllFinanceScreen(CurrUserObj).getFilterString(objFinanceFilterCriteria, Convert.ToString(rows["CLICODE"]), true, objFinanceGridCriteria) + ")";
                            }
                            // This appends to the caller's strMain rather than replacing it.
                            objFinanceGridCriteria.strMain += " and (" + Dosstr + ")";
                        }

                        if (objFinanceFilterCriteria.ProductSelection == 1)
                        {
                            // ProductCode is concatenated into the SQL as is, with no quotes.
                            objFinanceGridCriteria.strMain = objFinanceGridCriteria.strMain + " and Clisegrecno In ( select Distinct Clisegrecno From Client_Segment Where ClsegProdCode = " + objFinanceFilterCriteria.ProductCode.ToString() + ") ";
                        }

                        // Only the two listed segment names add an extra exchange-segment
                        // condition; any other name adds nothing.
                        if (!String.IsNullOrWhiteSpace(objFinanceFilterCriteria.SegmentName))
                            if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == "NSE - CAP")
                                objFinanceGridCriteria.strMain += " and  exists (select * from Client_Segment cs where cs.Clsegrecno=f.Clisegrecno and cs.ClsegCommiYesNo=1) and exists( Select * From Exchange_Segments where exsegcode ='1' and exsegrecno = f.Exchseg1Recno )";
                            else if (objFinanceFilterCriteria.SegmentName.ToUpperInvariant() == "NSE - F&O")
                                objFinanceGridCriteria.strMain += " and exists( Select * From Exchange_Segments where (exsegcode ='2' or exsegcode ='3') and exsegrecno = f.Exchseg1Recno)";

                        // The margin selections (13, 413, 513) keep only level 1 clients; all
                        // others keep levels 1 and 2.
                        if (objFinanceFilterCriteria.OnlyClient == 1)
                        {
                            if (objFinanceGridCriteria.AngleSelection == 13 || objFinanceGridCriteria.AngleSelection == 413 || objFinanceGridCriteria.AngleSelection == 513)
                                objFinanceGridCriteria.strMain += " and [f].ClientLevel = 1";
                            else
                                objFinanceGridCriteria.strMain += " and [f].ClientLevel in (1,2)";
                        }

                        if (objFinanceFilterCriteria.EntireAccounts == 0 && objFinanceGridCriteria.AngleSelection == 13)
                        {
                            objFinanceGridCriteria.strMain = objFinanceGridCriteria.strMain.Replace("[cs].[ClsegCommiYesNo] =1", "[cs].[ClsegProdCode]='CASHCO'");
                            objFinanceGridCriteria.strMain = objFinanceGridCriteria.strMain.Replace("[cs].[ClsegCommiYesNo] =1", "[cs].[ClsegProdCode]='CASHCO'");
                        }

                        // Ledger maps 3 to 103 and 13 to 113; 413 and 513 pass through unchanged.
                        if ((objFinanceGridCriteria.OptionType == "Ledger"))
                        {
                            switch (objFinanceGridCriteria.AngleSelection)
                            {
                                case 3:
                                    objFinanceGridCriteria.AngleSelection = 103;
                                    break;
                                case 13:
                                    objFinanceGridCriteria.AngleSelection = 113;
                                    break;
                            }
                        }

                        // A finStatement file for this letter already in the download folder is
                        // reused instead of running the statement query.
                        if (File.Exists(string.Format(@"{0}\Download\finStatement{1}.xml", bllBase.getDownloadPath("", false), (char)i)))
                        {

                            FileList.Add(string.Format(@"{0}\Download\finStatement{1}.xml", bllBase.getDownloadPath("", false), (char)i));
                            // Outside entire-accounts mode the reused file ends the loop.
                            if (!(objFinanceFilterCriteria.EntireAccounts == 1))
                            {
                                break;
                            }

                        }

                        else
                        {
                            dGPFS = new bllFinanceScreen(CurrUserObj).getFinstatementWindow(objFinanceGridCriteria.StartDate, objFinanceGridCriteria.EndDate, objFinanceGridCriteria.IgnoreFirmNumber,
                               objFinanceGridCriteria.AngleSelection, objFinanceGridCriteria.DataSessionID, objFinanceGridCriteria.strBackEnd, objFinanceGridCriteria.strDbFalias,
                                objFinanceGridCriteria.strMain, "", objFinanceGridCriteria.IgnoreStartDate, objFinanceGridCriteria.IgnoreExchange,
                                objFinanceGridCriteria.PerticularExchange, objFinanceGridCriteria.ExchangeName, objFinanceGridCriteria.PerticularBranch,
                                objFinanceGridCriteria.BranchCode, objFinanceGridCriteria.FirmCodes, objFinanceGridCriteria.tnEconfirmFlag,
                                objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.PreFinancialYear, 0);


                            // Each of these columns must exist in the first returned table,
                            // because the rename reads the column without checking it first.
                            dGPFS.Tables[0].Columns["B_Qty"].ColumnName = "BuyQty";
                            dGPFS.Tables[0].Columns["B_Trade"].ColumnName = "BuyTrade";
                            dGPFS.Tables[0].Columns["B_Rate"].ColumnName = "BuyRate";
                            dGPFS.Tables[0].Columns["S_Qty"].ColumnName = "SaleQty";
                            dGPFS.Tables[0].Columns["S_Trade"].ColumnName = "SaleTrade";
                            dGPFS.Tables[0].Columns["S_Rate"].ColumnName = "SaleRate";
                            dGPFS.Tables[0].Columns["Excsmscode"].ColumnName = "Exccode";
                            dGPFS.Tables[0].Columns["EntryType"].ColumnName = "EntType";
                            dGPFS.Tables[0].Columns["ProductCode"].ColumnName = "ProdCode";
                            dGPFS.Tables[0].Columns["GSTPercentage"].ColumnName = "GSTPERCT";
                            dGPFS.Tables[0].Columns["SEBITaxPercentage"].ColumnName = "SEBIPERCT";
                            dGPFS.Tables[0].Columns["STTPercentage"].ColumnName = "STTPERCT";
                            dGPFS.Tables[0].Columns["clicode"].ColumnName = "ClientCode";

                            // Works on a copy of the statement rows, so the tables added to myDs
                            // below are not still owned by dGPFS.
                            dtGridDetailsSub = dGPFS.Tables[0].Copy();
                            // A pass with clients but no statement rows writes no file.
                            if (dtGridDetailsSub.Rows.Count > 0)
                            {
                                // ClientCode must exist in the finComp table, because the
                                // relations below join on it.
                                dtGridDetails.Columns["clicode"].ColumnName = "ClientCode";
                                dtGridDetails.Columns["clientname"].ColumnName = "ClientName";
                                dtGridDetails.Columns["CliAreaNew"].ColumnName = "CliArea";
                                dtGridDetails.Columns["BranchCode"].ColumnName = "Branch";
                                dtGridDetails.Columns["CliBranchHead"].ColumnName = "BranchHead";
                                dtGridDetails.Columns["CliSubBroker"].ColumnName = "SubBroker";
                                // Tables are copied and renamed per letter; the table names become
                                // element names in the written XML.
                                dtFinComp[j - 65] = dtGridDetails.Copy();
                                dtFinComp[j - 65].TableName = "finComp";

                                dtFinSub[j - 65] = dtGridDetailsSub.Copy();
                                dtFinSub[j - 65].TableName = "FinSub";

                                dtFirmSetting[j - 65] = dsFirmCreation.Copy();
                                dtFirmSetting[j - 65].TableName = "firmSetting";

                                dtSetupDetails[j - 65] = dsSetupDetails.Copy();
                                dtSetupDetails[j - 65].TableName = "setupparameters";

                                #region FIN-Confirmation
                                /* code to handle the multiple segemnt selection inside the Get Fin confirmation. */
                                if (Convert.ToInt16(objFinanceFilterCriteria.FinConfirmation) == 1)
                                {
                                    // Builds the client filter for the segment query: the letter
                                    // clause in entire-accounts mode, otherwise strMain narrowed
                                    // to level 1 clients.
                                    string sTemp = string.Empty;
                                    if (objFinanceFilterCriteria.EntireAccounts == 1)
                                    {
                                        sTemp = strAtoZ;
                                        if (objFinanceFilterCriteria.OnlyClient == 1)
                                            sTemp += " and [f].ClientLevel = 1";
                                    }
                                    else
                                    {
                                        if (strOldCriteria.Length > 0)
                                            sTemp = objFinanceGridCriteria.strMain.Replace(strOldCriteria, "");
                                        else
                                            sTemp = objFinanceGridCriteria.strMain;

                                        // For selection 13 the segment test is also narrowed to
                                        // the CASHCO product only.
                                        if (objFinanceGridCriteria.AngleSelection == 13)
                                        {
                                            sTemp = sTemp.Replace("and [f].ClientLevel in (1,2)", "and [f].ClientLevel = 1");
                                            sTemp = sTemp.Replace("and [f].ClientLevel = 1 and exists (select * from client_segment cs where cs.Clsegrecno=f.Clisegrecno and ([cs].[ClsegProdCode] = 'CASHCO' or cs.ClsegCommiYesNo =1))", "and [f].ClientLevel = 1 and exists (select * from client_segment cs where cs.Clsegrecno=f.Clisegrecno and [cs].[ClsegProdCode] = 'CASHCO')");
                                        }
                                        else
                                            sTemp = sTemp.Replace("and [f].ClientLevel in (1,2)", "and [f].ClientLevel = 1");
                                    }

                                    // The first argument of the segment query is 4 when margin is
                                    // included and 2 otherwise.
                                    int iTemp = 2;
                                    if (objFinanceFilterCriteria.IncludeMargin == 1)
                                        iTemp = 4;
                                    dtClientSegment = new bllFinanceScreen(CurrUserObj).getclientsegactivate(iTemp, 0, "", sTemp, "", "", objFinanceFilterCriteria.StartDate, objFinanceFilterCriteria.EndDate,
                                    objFinanceFilterCriteria.tnParticularExchange, objFinanceFilterCriteria.ExchangeName, objFinanceGridCriteria.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinanceGridCriteria.tnOnlyactiveclients);
                                    dtClientSeq[j - 65] = dtClientSegment.Copy();
                                    dtClientSeq[j - 65].TableName = "ClientSegment";


                                }
                                else
                                {
                                    // Without confirmation, an empty ClientSegment table built
                                    // from the ClientSegmentSC list still goes in, so the DataSet
                                    // always has the same five tables.
                                    List<Model.ClientSegmentSC> myclientSegmentlist = new List<Model.ClientSegmentSC>();
                                    DataTable dtClientSeqBlank = XmlFileWriter.ListToDataTable(myclientSegmentlist);
                                    dtClientSeq[j - 65] = dtClientSeqBlank.Copy();
                                    dtClientSeq[j - 65].TableName = "ClientSegment";

                                }
                                #endregion

                                // The order of tables matters: the relations below refer to tables
                                // 0, 1 and 2 by position.
                                myDs = new DataSet();
                                myDs.Tables.Add(dtFinComp[j - 65]);
                                myDs.Tables.Add(dtFinSub[j - 65]);
                                myDs.Tables.Add(dtClientSeq[j - 65]);
                                myDs.Tables.Add(dtFirmSetting[j - 65]);
                                myDs.Tables.Add(dtSetupDetails[j - 65]);

                                DataView view1 = new DataView(myDs.Tables[1]);
                                DataTable distinctValues1 = view1.ToTable(true, "ClientCode");
                                var distinctValrows1 = distinctValues1.AsEnumerable();
                                int key1 = distinctValrows1.Count();

                                var rows1 = myDs.Tables[0].AsEnumerable();
                                // The relations are created with constraints, so adding one needs
                                // ClientCode to be unique in finComp and every child ClientCode to
                                // match a parent row; otherwise it throws.
                                DataRelation dr3 = new DataRelation("0-1", myDs.Tables[0].Columns["ClientCode"], myDs.Tables[1].Columns["ClientCode"], true);
                                myDs.Relations.Add(dr3);

                                DataRelation dr4 = new DataRelation("0-2", myDs.Tables[0].Columns["ClientCode"], myDs.Tables[2].Columns["ClientCode"], true);
                                myDs.Relations.Add(dr4);

                                // A new GUID in the name keeps repeated runs and letters from
                                // overwriting each other's files.
                                string strReqFileName = string.Format(@"MarginStatement_{0}_{1}", (char)i, System.Guid.NewGuid());
                                string strFilePath = string.Format(@"{0}\Download\{1}.xml", bllBase.getDownloadPath("", false), strReqFileName);
                                // WriteSchema stores the table structure and relations along with
                                // the data, so the file can be read back into the same DataSet
                                // shape.
                                myDs.WriteXml(strFilePath, XmlWriteMode.WriteSchema);

                                // Outside entire-accounts mode the first file written is the only
                                // result; in entire-accounts mode it fills this letter's slot.
                                if (!(objFinanceFilterCriteria.EntireAccounts == 1))
                                {
                                    FileList.Add(strFilePath);
                                    break;
                                }
                                else
                                {
                                    FileList[j - 65] = strFilePath;
                                }
                            }
                            else if (!(objFinanceFilterCriteria.EntireAccounts == 1))
                            {
                                // Outside entire-accounts mode a pass with clients but no
                                // statement rows also ends the loop.
                                break;
                            }
                        }
                    }
                }
                /*Code for xml-e-mail*/
                if (dsFinStatementRecord != null && dsFinStatementRecord.Rows.Count > 0)
                {
                    dsFinStatementRecord.Columns["CevSmsCode"].ColumnName = "EXCCODE";
                    dsFinStatementRecord.Columns["SegmentType"].ColumnName = "PRODCODE";
                    dsFinStatementRecord.Columns["DoNotEmailNSEL"].ColumnName = "DONOTEMAIL";

                    List<EmailLogGrid> MarginSEList = new List<EmailLogGrid>();
                    MarginSEList = new bllIntialMarginStatement(CurrUserObj).fnEmailStatusSC(dsFinStatementRecord, "MarginStatement");

                    // The email status list is passed through Compressor and returned in the out
                    // parameter.
                    _ClientDet = Compressor.Execute<List<EmailLogGrid>>(MarginSEList, true, false, "");
                }

                // Entire-accounts mode returns 27 entries with empty strings for letters that
                // produced nothing; otherwise the list holds the paths that were added.
                return FileList;
            }
            catch (Exception exSave)
            {
                // Logs the date range and the error before the dump, so the failure is recorded
                // even if writing the dump fails.
                XmlFileWriter.FileWrite("bllFinanceScreen - getFinancialReportName", objFinanceFilterCriteria.StartDate.ToString() + "," + objFinanceFilterCriteria.EndDate.ToString() + "," + exSave.Message + "," + exSave.StackTrace);
                string strReqFileName = string.Format(@"MarginStatement_{0}_{1}", (char)i, System.Guid.NewGuid());
                string strFilePath1 = string.Format(@"{0}\Download\{1}.xml", bllBase.getDownloadPath("", false), strReqFileName);
                // Writes the last DataSet that was built to its own file for inspection, then
                // rethrows to the caller.
                if (myDs != null)
                    myDs.WriteXml(strFilePath1, XmlWriteMode.WriteSchema);
                throw exSave;
            }
        }
    }
}
