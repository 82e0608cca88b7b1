/*
 * Wraps the import data layer for exchange files (margin statements, position limits, debarred
 * entities, PTST info, pin and link files) and loads the lookup lists that import screens need.
 * Each method creates a fresh DAL object for the current user and hands it the user's file
 * directory, so the only shared state is the user and the path fixed in the constructor. Where the
 * DAL returns a result string, DAL.ErrorHelper.HasError pulls out any error and the method throws
 * it as an Exception. Lists are turned into bytes with Compressor.ExeByte and grouped with
 * Compressor.AddCollection. Compressor.Execute then packs them, and the order of the byte arrays
 * sets each list's position in the returned container.
 */
using System;
using System.Linq;

namespace BLL
{
    public class bllImportMarginStatement : BllDisposable
    {
        public bllImportMarginStatement(Model.modUser vCurrUserObj)
        {
            // The user must be stored first, because the next line reads CurrUserObj to resolve
            // the directory; swapping the two lines would pass null.
            CurrUserObj = vCurrUserObj;

            mcfilepath = bllCommon.filedirectory(CurrUserObj);
        }
        #region " Class Properties "

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        /// <summary>
        /// Resolved once per instance and read only by GetOpenPositionLimit; the other methods call
        /// bllCommon.filedirectory again on each call.
        /// </summary>
        private Model.GetDirPath mcfilepath = null;
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion
        public string Bloombergcode()
        {

            // Passes the DAL's string back unchanged, with no error check.
            return new DAL.dalImportMarginStatement(CurrUserObj).Bloombergcode();
        }
        public Model.clsZipFile getExchangeDetails(string Option)
        {
            System.Collections.Generic.List<Model.ListContainer> loListContainer = new System.Collections.Generic.List<Model.ListContainer>();
            // The two margin-settings options return exchanges (ordered by IORDER, then
            // description) and then pledge types, both mapped through FillLookup so only EXCHCODE
            // is kept per row; any other option falls to the firm-based branch.
            if (Option == "MarginSettings" || Option == "MarginSettingsCollateral")
            {
				System.Data.DataTable vData = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT * FROM EXCHANGEMASTER WHERE NFLAGDELSTATUS <> -1 ORDER BY IORDER,CEXCHDESCRIPTION",true);
                System.Data.DataTable PledgeTypeTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT CPLEDGEDESC,CPLEDGECODE FROM PLEDGETYPE WHERE NFLAGDELSTATUS <> -1 ",true);
                loListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(FillLookup(vData)), Compressor.ExeByte(FillLookup(PledgeTypeTable)) });
                return Compressor.Execute(loListContainer);
            }
            else
            {
                int LoopMax = 2;
                // Only Tables[0] of the returned set is read here.
                System.Data.DataSet vData = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, LoopMax);
                System.Collections.Generic.List<Model.getExchangemaster> loListExchangemasterSC = bllCommon.FillgetExchangemasterSC(vData.Tables[0]);
                System.Collections.Generic.List<Model.GetFirmMaster> loListGetFirmMasterSC = new System.Collections.Generic.List<Model.GetFirmMaster>();

                // The firm list excludes the user's own firm, so callers get only the other firms;
                // with no rows an empty list is still packed.
                System.Data.DataTable loDataTable = new DAL.DALTrialBalance(CurrUserObj).getMultiFirmDetails();
                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loListGetFirmMasterSC = bllCommon.FillGetFirmMasterSC(loDataTable);
                    if (loListGetFirmMasterSC != null && loListGetFirmMasterSC.Count > 0)
                    {
                        // FirstOrDefault removes only the first firm whose CUSERFIRMCODE matches,
                        // so any duplicate entries with the same code stay in the list.
                        Model.GetFirmMaster tmpGetFirmMaster = loListGetFirmMasterSC.Where(c => c.CUSERFIRMCODE == CurrUserObj.FirmNumber).FirstOrDefault();
                        if (tmpGetFirmMaster != null)
                            loListGetFirmMasterSC.Remove(tmpGetFirmMaster);
                    }
                }

                // Exchanges go in slot 0 and the other firms in slot 1.
                loListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loListExchangemasterSC), Compressor.ExeByte(loListGetFirmMasterSC) });

                return Compressor.Execute(loListContainer);

            }
        }
        /// <summary>
        /// Returns null for a null table; otherwise one item per row. A missing column or a null
        /// value gives "", so a table with only EXCHCODE yields items whose OPERATION is "".
        /// </summary>
        public System.Collections.Generic.List<Model.ExchSpanMarginSC> FillExch(System.Data.DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.ExchSpanMarginSC> Flist = null;

            if (vDataTable != null)
            {
                Flist = vDataTable.Rows.Cast<System.Data.DataRow>().Select
                    (
                    row => new Model.ExchSpanMarginSC
                    {

                        EXCHCODE = row.Table.Columns.Contains("EXCHCODE") ? bllBase.String(row["EXCHCODE"], true) ?? "" : "",
                        OPERATION = row.Table.Columns.Contains("OPERATION") ? bllBase.String(row["OPERATION"], true) ?? "" : "",
                    }
                ).ToList();
            }
            return Flist;
        }

        /// <summary>
        /// Keeps only EXCHCODE from each row and returns null when the table is null.
        /// </summary>
        public System.Collections.Generic.List<Model.ExchSpanMarginSC> FillLookup(System.Data.DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.ExchSpanMarginSC> Flist = null;

            if (vDataTable != null)
            {
                Flist = vDataTable.Rows.Cast<System.Data.DataRow>().Select
                    (
                    row => new Model.ExchSpanMarginSC
                    {
                        EXCHCODE = BLLConverter.GetString(row, "EXCHCODE"),
                    }
                ).ToList();
            }
            return Flist;
        }
        public string GetImportMarginStatement(string tcFilename,string tcOptionName,DateTime tdTransactionDate,System.Collections.Generic.List<Model.GetMarRiskMonitor> lstMarginMasterOptions,string tdBenDPID, string strSegment, string strExchange, int iExchange, string lcmainfilename)
        {
          
            String vResult = string.Empty;
            // All arguments pass straight to CopytoServer, together with the directory resolved
            // fresh for this user.
            vResult = new DAL.dalImportMarginStatement(CurrUserObj).CopytoServer(tcFilename, tcOptionName, tdTransactionDate,lstMarginMasterOptions, tdBenDPID, strSegment, strExchange, iExchange, bllCommon.filedirectory(CurrUserObj),lcmainfilename);
            
            string errormsg = string.Empty;
            // An error found in the result is rethrown as its extracted message; otherwise the raw
            // result string is returned to the caller.
            if (DAL.ErrorHelper.HasError(vResult, out errormsg))
                throw new Exception(errormsg);
                          

            return vResult;
        }
        /// <summary>
        /// Copies up to three files, tagging each with slot 1, 2 or 3 and using DateTime.Now as the
        /// date argument. A name equal to string.Empty is skipped, but a null name is not equal to
        /// it and is still passed on. The method returns string.Empty in every case.
        /// </summary>
        public string GetOpenPositionLimit(string tcOptionName, string tdTransactionDate, string strExchange, string tcFilename, string tcFileName1, string tcFileName2)
        {
            
            String vResult = string.Empty;
            if (tcFilename != string.Empty)
            {
                vResult = new DAL.dalImportMarginStatement(CurrUserObj).CopytoServer(tcFilename, tcOptionName, DateTime.Now, null, string.Empty, tdTransactionDate, strExchange, 1, mcfilepath,"");
            }
            if (tcFileName1 != string.Empty)
            {
                vResult = new DAL.dalImportMarginStatement(CurrUserObj).CopytoServer(tcFileName1, tcOptionName, DateTime.Now, null, string.Empty, tdTransactionDate, strExchange, 2, mcfilepath, "");
            }
            if (tcFileName2 != string.Empty)
            {
                vResult = new DAL.dalImportMarginStatement(CurrUserObj).CopytoServer(tcFileName2, tcOptionName, DateTime.Now, null, string.Empty, tdTransactionDate, strExchange, 3, mcfilepath, "");
            }
            return string.Empty;
        }

        public Model.clsZipFile GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            // The DAL reads the scrip master file from the user's directory; the rows are mapped
            // and packed as the container's only list.
            System.Data.DataTable loContract = new DAL.dalImportMarginStatement(CurrUserObj).GetMCXContract(tcExchangecode, tcBooktypecode, tnSettlement, tcScripmasterfile, bllCommon.filedirectory(CurrUserObj));
            System.Collections.Generic.List<Model.ExchSpanMarginSC> loExchSpanMargin = GetContractMCX(loContract);

            System.Collections.Generic.List<Model.ListContainer> loListContainer = new System.Collections.Generic.List<Model.ListContainer>();
            loListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loExchSpanMargin) });

            return Compressor.Execute(loListContainer);
        }

        /// <summary>
        /// CCODE becomes EXCHCODE ("" when that column is absent). TDTRANSACTIONDATE is indexed
        /// without a column check, so the DataRow indexer throws if the table lacks that column. A
        /// null table returns null.
        /// </summary>
        private System.Collections.Generic.List<Model.ExchSpanMarginSC> GetContractMCX(System.Data.DataTable loContractMCXNCDEX)
        {
            System.Collections.Generic.List<Model.ExchSpanMarginSC> FList = null;
            if (loContractMCXNCDEX != null)
            {
                FList = loContractMCXNCDEX.Rows.Cast<System.Data.DataRow>().Select
                    (
                    row => new Model.ExchSpanMarginSC
                    {
                        EXCHCODE = row.Table.Columns.Contains("CCODE") ? bllBase.String(row["CCODE"], true) ?? "" : "",
                        TDTRANSACTIONDATE = bllBase.DateTime(row["TDTRANSACTIONDATE"]),

                    }).ToList();
            }
            return FList;
        }

        public Model.clsZipFile InsertDebarredEntiry(string tcFilename,string tcOptionName)
        {
            string tcoutputmsg = string.Empty;
            // The DAL returns both a result table and an output message; the message is checked
            // before any row is mapped.
            System.Data.DataTable loContractMCXNCDEX = new DAL.dalImportMarginStatement(CurrUserObj).InsertDebarredEntity(tcFilename, tcOptionName, out tcoutputmsg, bllCommon.filedirectory(CurrUserObj));

            string errormsg = string.Empty;
            if (DAL.ErrorHelper.HasError(tcoutputmsg, out errormsg))
                throw new Exception(errormsg);

            var res = GetDebarredEntity(loContractMCXNCDEX);
            // The result list goes straight to Compressor.Execute without AddCollection, unlike
            // the other methods here.
            return Compressor.Execute(res);
        }

        /// <summary>
        /// Rows is read directly, so the table must not be null; each row maps PANNO, CLIENTNAME
        /// and RESULT into one result item.
        /// </summary>
        private System.Collections.Generic.List<Model.ClientUpdationResultSC> GetDebarredEntity(System.Data.DataTable loContractMCXNCDEX)
        {
            System.Collections.Generic.List<Model.ClientUpdationResultSC> FList = null;
            FList = loContractMCXNCDEX.Rows.Cast<System.Data.DataRow>().Select
                (
                row => new Model.ClientUpdationResultSC
                {
                    cPanNo = BLLConverter.GetString(row, "PANNO"),
                    cClientName = BLLConverter.GetString(row, "CLIENTNAME"),
                    cResult = BLLConverter.GetString(row, "RESULT"),

                }).ToList();
            return FList;
        }

        public string getImportPinDtls(string tcFilename, string tcOptionName,string lcmainfilename,out Model.clsZipFile loClsZip)
        {
            loClsZip = new Model.clsZipFile();
            string tcErrorMsg ;
            System.Collections.Generic.List<Model.GetMarRiskMonitor> lstMarginMasterOptions = null;
            // The "importstatecity" option reads its file from the download path joined with the
            // name. Every other option goes through CopytoServer with empty segment and exchange
            // values and slot 0.
            if (tcOptionName == "importstatecity")
                tcErrorMsg = new DAL.dalImportMarginStatement(CurrUserObj).importstatecity(bllBase.getDownloadPath("", false)+tcFilename);
            else
                tcErrorMsg = new DAL.dalImportMarginStatement(CurrUserObj).CopytoServer(tcFilename, tcOptionName, DateTime.Now, lstMarginMasterOptions, string.Empty, string.Empty, string.Empty, 0, bllCommon.filedirectory(CurrUserObj),lcmainfilename);

            string errormsg = string.Empty;
            // An empty result skips the error check and counts as success.
            if (tcErrorMsg != string.Empty && DAL.ErrorHelper.HasError(tcErrorMsg, out errormsg))
                throw new Exception(errormsg);

            // For ImportLinks, a result holding "11675" is split on '|', and fields 1 and 3 name
            // files in the download path to zip. The result must then have at least four fields,
            // since an index past the end throws. For example, "11675|a.xlsx|x|b.xlsx" zips a.xlsx
            // and b.xlsx.
            if(tcOptionName=="ImportLinks" && tcErrorMsg.Contains("11675") && !string.IsNullOrWhiteSpace(tcErrorMsg.Split('|')[1]))
            { 
                loClsZip = Compressor.createZip(bllBase.getFileName(), new string[] { bllBase.getDownloadPath("", false) + tcErrorMsg.Split('|')[1], bllBase.getDownloadPath("", false) + tcErrorMsg.Split('|')[3] });
            }
            return tcErrorMsg;

        }
        public Model.clsZipFile ImportPTSTInfo(string tcFilename, DateTime tdTransactionDate, System.Collections.Generic.List<Model.GetMarRiskMonitor> lstMarginMasterOptions)
        {
            Model.clsZipFile FmodelProcheck = new Model.clsZipFile();
            string tcresult = new DAL.dalImportMarginStatement(CurrUserObj).ImportPTSTInfo(tcFilename, tdTransactionDate, lstMarginMasterOptions, bllCommon.filedirectory(CurrUserObj));
       
            string errormsg = string.Empty;
            if (DAL.ErrorHelper.HasError(tcresult, out errormsg))
                throw new Exception(errormsg);

                // The DAL writes a dump named with today's ddMMyyyy date and a "_CMLINK" suffix.
                // The same name without "_CMLINK" is given to createZip along with the dump's full
                // download path.
                string filename = "PTSTInformationDump_" + DateTime.Today.ToString("ddMMyyyy") + "_CMLINK.xlsx";
                string filenames = filename.Replace("_CMLINK", "");

                FmodelProcheck = Compressor.createZip(filenames, new string[] { bllBase.getDownloadPath("", false) + filename });

                return FmodelProcheck;
        }
        public Model.clsZipFile getPrintingChargesMaster(string Option,out int LastChqNo)
        {
            LastChqNo = 0;
            // "formdet" hands off to the payment determination report and leaves LastChqNo at 0.
            if (Option == "formdet")
            {
                return new BLL.bllPaymentDeterminationReport(CurrUserObj).PaymentDeterminationDetails();
            }
            else
            {
                System.Data.DataTable Ftable = null;

                int WithCommand = 0, TableNo = 1;
                string condition = "NFLAGDELSTATUS<>-1";
                Ftable = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(TableNo,WithCommand, "", "", "", condition);
                System.Collections.Generic.List<Model.SeriesmasterSC> loListSeriesmasterSC = FillSeries(Ftable);
                System.Collections.Generic.List<Model.getNarrationmaster> loListNarrationmasterSC = bllCommon.FillgetNarrationmasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(TableNo,WithCommand,"","","",condition));
                System.Collections.Generic.List<Model.getClientlisttable> loListGetClientListTableSC = new System.Collections.Generic.List<Model.getClientlisttable>();

                // Selection fields are separated by "||"; when OleClass is set, a product code
                // column computed by fn_chgclass is added.
                string SelectionStr = "BSelect||";
                if (CurrUserObj.OleClass)
                    SelectionStr += "fn_chgclass(ClientCode) ProductCode||";

                string filter = string.Empty,groupby="ACCODE,ACDESC,ACLNAME,Address1,Address2,Address3,BILLPANNO,OCITY,OPINCODE,OSTATE";
                string orderby = string.Empty;
                int  noofrows = 0;
                Ftable = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(35,noofrows, groupby, filter, SelectionStr, orderby, condition,"");
                loListGetClientListTableSC = bllCommon.FillgetClientListTableSC(Ftable);
                string lcHideDrCr = "";
                // Bank Balance
                if (loListGetClientListTableSC != null && loListGetClientListTableSC.Count > 0 && loListSeriesmasterSC != null && loListSeriesmasterSC.Count > 0)
                    getLastChqNoWithDRCR(loListGetClientListTableSC[0].OOWNCODE, loListSeriesmasterSC[0].SERIESCODE,out LastChqNo, out lcHideDrCr);
                // TableNo is reused as the count passed to GetExchangeDetails, so Tables[0] holds
                // exchanges and Tables[1] holds book types.
                TableNo = 2;
                System.Data.DataSet loDataset = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, TableNo);
                System.Collections.Generic.List<Model.getExchangemaster> loListExchangemasterSC = bllCommon.FillgetExchangemasterSC(loDataset.Tables[0]);
                System.Collections.Generic.List<Model.Booktype> loListBooktypeSC = bllCommon.FillBooktypeSC(loDataset.Tables[1]);

                System.Collections.Generic.List<Model.ListContainer> loListContainer = new System.Collections.Generic.List<Model.ListContainer>();
                // Slot order is series, narrations, clients, exchanges, then book types.
                loListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loListSeriesmasterSC), Compressor.ExeByte(loListNarrationmasterSC), Compressor.ExeByte(loListGetClientListTableSC), Compressor.ExeByte(loListExchangemasterSC), Compressor.ExeByte(loListBooktypeSC) });

                return Compressor.Execute(loListContainer);
            }
        }
        /// <summary>
        /// Both out values start empty (0 and ""), so a caller gets them unchanged when no rows
        /// come back.
        /// </summary>
        public void getLastChqNoWithDRCR(string AccountCode,string SeriesCode,out int LastChqNo,out string BankBalance)
        {
           
            LastChqNo  = 0;
            BankBalance = string.Empty;

            // Single quotes in the series code are doubled before being put in the filter, so a
            // code O'X becomes O''X; a null code becomes an empty string.
            System.Data.DataTable loLastChqNo = new DAL.dalLDClassLibrary(CurrUserObj).getLastChequeNo(AccountCode, string.Format("BSERIESTYPE='C' AND NFLAGDELSTATUS <> -1 AND SERIESCODE='{0}'", (SeriesCode ?? string.Empty).Replace("'", "''")));
            if (loLastChqNo != null && loLastChqNo.Rows.Count > 0 && !string.IsNullOrWhiteSpace(Convert.ToString(loLastChqNo.Rows[0][0])))
            {
                // TryParse sets LastChqNo back to 0 if the value is not a whole number.
                int.TryParse(Convert.ToString(loLastChqNo.Rows[0][0]), out LastChqNo);
            }
            System.Data.DataTable loPersonalBalance = new DAL.dalLDClassLibrary(CurrUserObj).Personalbalance(AccountCode, 3);
            if(loPersonalBalance != null && loPersonalBalance.Rows.Count > 0)
            {
                // Both columns are read by name, so the DAL table must have them.
                string TotalDebitBal = Convert.ToString(loPersonalBalance.Rows[0]["TotalDebitBalance"]);
                string TotalCreditBal = Convert.ToString(loPersonalBalance.Rows[0]["TotalCreditBalance"]);
                // A "-" in a total marks it "(Dr)" and anything else "(Cr)"; the minus is then
                // stripped. For example, "-1500.00" and "200" give "Dr: 1500.00 (Dr)\nCr: 200
                // (Cr)". A blank total stays blank after its label.
                if (!string.IsNullOrWhiteSpace(TotalDebitBal))
                    TotalDebitBal += TotalDebitBal.Contains("-") ? " (Dr)" : " (Cr)";
                if (!string.IsNullOrWhiteSpace(TotalCreditBal))
                    TotalCreditBal += TotalCreditBal.Contains("-") ? " (Dr)" : " (Cr)";
                BankBalance = string.Format("Dr: {0}\nCr: {1}", TotalDebitBal.Replace("-",""), TotalCreditBal.Replace("-", ""));
            }
        }
        /// <summary>
        /// There is no null check, so a null table throws, and the empty finally lets that
        /// exception through. NCORRELATE 1 maps to "WithCorr" and any other value to "WithOutCorr";
        /// an empty LASTSERIESNO becomes "0".
        /// </summary>
        public System.Collections.Generic.List<Model.SeriesmasterSC> FillSeries(System.Data.DataTable vDataTable)
        {
            System.Collections.Generic.List<Model.SeriesmasterSC> FList = null;
            try
            {
                FList = vDataTable.Rows.Cast<System.Data.DataRow>().Select
                    (
                    row => new Model.SeriesmasterSC
                    {
                        SERIESCODE = BLLConverter.GetString(row, "SERIESCODE"),
                        SERIESDESC = BLLConverter.GetString(row, "SERIESDESC"),
                        SERIESTAG = BLLConverter.GetString(row, "SERIESTAG"),
                        BRCODE = BLLConverter.GetString(row, "BRCODE"),
                        NCORRELATE = BLLConverter.GetInt32(row, "NCORRELATE") == 1 ? "WithCorr" : "WithOutCorr",
                        SERIESTYPE = BLLConverter.GetString(row, "SERIESTYPE"),
                        SERIESMONTH = BLLConverter.GetString(row, "SERIESMONTH"),
                        LASTSERIESNO = BLLConverter.GetString(row, "LASTSERIESNO") == "" ? "0" : BLLConverter.GetString(row, "LASTSERIESNO"),
                        EXCHCODE = BLLConverter.GetString(row, "EXCHCODE"),
                        SERIESDATE = BLLConverter.GetNullableDateTime(row, "SERIESDATE"),
                        EXCOCDE = BLLConverter.GetString(row, "EXCOCDE"),
                        BANKCODE = BLLConverter.GetString(row, "BANKCODE"),
                    }
                ).ToList();
            }
            finally
            {
               
            }
            return FList;
        }
        public string InsertPrintingCharges(string tcClientCode,string tcReportCode,DateTime tdDateofPrint,int tnNoofCopies)
        {
            System.Data.DataTable dt= new System.Data.DataTable();
            System.Data.DataTable dt1 = new System.Data.DataTable();
            string result = string.Empty;

            // The DAL result is returned as is, without the HasError check used elsewhere.
            result = new DAL.dalImportMarginStatement(CurrUserObj).InsertPrintingCharges(tcClientCode, tcReportCode, tdDateofPrint, tnNoofCopies);
            return result;
        }

    }
}
