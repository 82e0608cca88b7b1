/*
 * Imports exchange files into the system and returns the results as compressed payloads from
 * Compressor.Execute. Most import methods follow the same loop over ExchSpanMarginSC rows. For
 * selected rows, the local file from GetDownloadFilePath is uploaded with UploadDataServer, then a
 * dalImportExchange import routine runs on it. The returned message goes through
 * ErrorHelper.HasError and is stored in the row's ErrorFlag, either as error text or "SUCCESS".
 * The updated row list is then serialized back to the caller. The shared importExchangeDal field
 * is recreated before each data call and released through ReleaseDataAccess once the work is done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.IO;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Builds the exchange master list for an import screen and adds book types and sample file
        /// fields when OptionName needs them. The payload always holds three collections in this
        /// order: exchange masters, book types, samples.
        /// </summary>
        public clsZipFile GetExchangeDetails(string OptionName)
        {
            // Each collection stays null unless a branch below fills it, and is passed on to
            // ExeByte as null.
            DataSet dataSet = null;
            List<getExchangemaster> dataExchMstObj = null;
            List<Booktype> dataBookObj = null;
            List<ListContainer> Container = null;
            List<SampleFiles> SampleObj = null;
            // Sample file fields are loaded first; for Daldevel the margin block below replaces
            // them with the option margin samples.
            if (OptionName == "ImportMargin" || OptionName == "ImportExchange")
            {
                // "ImportExchange" loads the sample set named "FormImportSpanExposure".
                // "ImportMargin" loads its own set.
                var SampleName = OptionName == "ImportMargin" ? "ImportMargin" : "FormImportSpanExposure";
                DataTable dtCollection = new dalLDClassLibrary(CurrUserObj).getSampleFileFields(SampleName);
                SampleObj = bllCommon.FillSampleFiles(dtCollection);
            }
            // ProductCodeMaster reads through dalImportExchange and releases data access right
            // away. Every other option reads through dalLDClassLibrary with ReqType 2 and OrdAlert
            // 0.
            if (OptionName == "ProductCodeMaster")
            {
                importExchangeDal = new dalImportExchange(CurrUserObj);
                dataSet = importExchangeDal.GetExcahgeDetails();
                ReleaseDataAccess();
            }
            else if (OptionName == "Optionmargin")
            {
                var ReqType = 2;
                var OrdAlert = 0;
                dataSet = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(OrdAlert, ReqType);
                // The second table of the result holds book types, which are only converted for
                // Optionmargin.
                dataBookObj = bllCommon.FillBooktypeSC(dataSet.Tables[1]);

                DataTable dtCollection = new dalLDClassLibrary(CurrUserObj).getSampleFileFields("FromImportOptionMargin");
                SampleObj = bllCommon.FillSampleFiles(dtCollection);
            }
            else
            {
                var ReqType = 2;
                var OrdAlert = 0;
                dataSet = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(OrdAlert, ReqType);
            }
            // Table 0 is converted to exchange masters for every option, so each branch must
            // return a DataSet with at least one table.
            dataExchMstObj = bllCommon.FillgetExchangemasterSC(dataSet.Tables[0]);
            if (OptionName == "ImportMargin" || OptionName == "ImportMarginBse" || OptionName == "ImportMarginMCX" || OptionName == "Daldevel" || OptionName == "ImportMarginOther")
            {
                // Each margin option picks a file-name key. ImportMarginOther sets none and keeps
                // the initial value.
                string tbName = "";
                if (OptionName == "ImportMargin")
                    tbName = "IMPORTMARGIN";
                else if (OptionName == "ImportMarginBse")
                    tbName = "IMPORTMARGINBSE";
                else if (OptionName == "ImportMarginMCX")
                    tbName = "IMPORTMARGINEMCX";
                else if (OptionName == "Daldevel")
                {
                    tbName = "FormImportSpanExposure";
                    DataTable dtCollection = new dalLDClassLibrary(CurrUserObj).getSampleFileFields("FromImportOptionMargin");
                    SampleObj = bllCommon.FillSampleFiles(dtCollection);
                }
                // Rows for the current date supply a FILEDIRECTORY per exchange code. It is
                // copied, trimmed, onto the matching exchange master.
                DataTable dtImportMargin = new dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, tbName, "", "", "", 0);
                if (dtImportMargin != null && dtImportMargin.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtImportMargin.Rows)
                    {
                        // Only the first master with the same code is updated, and rows whose code
                        // matches no master are skipped. If two rows share a code, the later row's
                        // directory wins.
                        var selRow = dataExchMstObj.Where(item => item.Exchcode == dr.Field<string>("CEXCHCODE")).FirstOrDefault();
                        if (selRow != null)
                        {
                            selRow.FileDirectry = dr.Field<string>("FILEDIRECTORY").Trim();
                        }
                    }
                }
            }
            Container = new List<ListContainer>();
            Container = Compressor.AddCollection(Compressor.ExeByte(dataExchMstObj), Compressor.ExeByte(dataBookObj), Compressor.ExeByte(SampleObj));
            return Compressor.Execute(Container, true);
        }
        /// <summary>
        /// Imports NAV files for every selected row through UploadFileNavDetails and returns the
        /// whole list, unselected rows included and unchanged. lcErrorMeassge ends as the flag of
        /// the last failing row: if rows 1 and 3 fail, it holds row 3's error.
        /// </summary>
        public clsZipFile ImportNavDetails(List<ExchSpanMarginSC> lstExch, string Option, out string lcErrorMeassge)
        {
            lcErrorMeassge = string.Empty;
            foreach (ExchSpanMarginSC ExSpanObj in lstExch)
            {
                if (ExSpanObj.Nselect)
                {
                    UploadFileNavDetails(ExSpanObj, Option, dirPathInfo.DirPath);
                    // A blank flag or "SUCCESS" is not reported, so an earlier error is kept
                    // unless a later row fails.
                    if (!string.IsNullOrWhiteSpace(ExSpanObj.ErrorFlag) && ExSpanObj.ErrorFlag != "SUCCESS") lcErrorMeassge = ExSpanObj.ErrorFlag;
                }
            }
            List<ExchSpanMarginSC> ListObj = lstExch;
            List<ListContainer> Container = new List<ListContainer>();
            Container = Compressor.AddCollection(Compressor.ExeByte(ListObj));
            return Compressor.Execute(Container, true);
        }
        /// <summary>
        /// Uploads the row's local file to the server under its NEWFILENAME and then runs the NAV
        /// import on it. The outcome is written into ErrorFlag instead of being returned. Any
        /// exception is caught and its message stored in ErrorFlag, so one bad row does not stop
        /// the caller's loop. Data access is released in every case.
        /// </summary>
        public void UploadFileNavDetails(ExchSpanMarginSC lstExch, string Option, string Path)
        {
            try
            {
                string ErrorMeg = string.Empty;
                importExchangeDal = new dalImportExchange(CurrUserObj);
                // The upload result is not checked; the import runs whether or not the upload
                // reported anything.
                String Uploded = importExchangeDal.UploadDataServer("", GetDownloadFilePath(lstExch.NEWFILENAME), lstExch.NEWFILENAME);
                importExchangeDal = new dalImportExchange(CurrUserObj);
                // The import runs on a new dalImportExchange instance, not the one used for the
                // upload.
                ErrorMeg = importExchangeDal.ImportNavDetails(lstExch.EXCHCODE, lstExch.NEWFILENAME, Path, Option, Convert.ToString(lstExch.OPERATION), lstExch.tcOriginalPath, lstExch.TrType);
                string lcError = string.Empty;
                // HasError decides from the message whether it signals an error and puts the
                // readable text into lcError.
                if (DAL.ErrorHelper.HasError(ErrorMeg, out lcError))
                {
                    lstExch.ErrorFlag = lcError;
                }
                else
                {
                    lstExch.ErrorFlag = "SUCCESS";
                }
            }
            catch (Exception ex)
            {
                lstExch.ErrorFlag = ex.Message;
            }
            finally
            {
                ReleaseDataAccess();
            }

        }
        /// <summary>
        /// Runs the product code update for one exchange, group and settlement. It returns the DAL
        /// message, and through loGrid the resulting rows plus any DDPI/POA files zipped together.
        /// For Exchange and ExchangeRoll the "AcceptFile" lock status is checked first, and a
        /// status of 0 aborts with an exception before any update runs.
        /// </summary>
        public string prodCodeUpdate(string lcExch, string lcGroupCode, string lcVallan, string lcOperation, string lcNewFile, int lnFileType, string OptionName, string lcmainfilename, string lcGroupName, DateTime tdTranDate, int NDefaultOrderSource, out clsZipFile loGrid)
        {
            DataTable loDtExchange = new DataTable();
            loGrid = new clsZipFile();
            if (OptionName == "Exchange" || OptionName == "ExchangeRoll")
            {
                // lcVallan must be a numeric string; Convert.ToInt32 throws otherwise, here and
                // when building ObjItem.
                int lnAcceptFlag = new dalLDClassLibrary(CurrUserObj).checklockstatus("AcceptFile", lcExch, lcGroupCode, Convert.ToInt32(lcVallan), "", DateTime.MinValue, false);
                if (lnAcceptFlag == 0)
                {
                    throw new Exception("EOD Flag Not checked.Uploading the Exchange file is not Allowed");
                }
            }
            string lcErrorMeassge = new dalImportExchange(CurrUserObj).prodCodeUpdate(lcExch, lcGroupCode, lcVallan, lcOperation, lcNewFile, lnFileType, OptionName, lcmainfilename, bllCommon.filedirectory(CurrUserObj), lcGroupName, tdTranDate, NDefaultOrderSource, out loDtExchange);
            ExchSpanMarginSC ObjItem = new ExchSpanMarginSC() { EXCHCODE = lcExch, GROUPCODE = lcGroupCode, VALLAN = Convert.ToInt32(lcVallan) };
            // A "~" marks a message that carries extra fields split on '|'. In a message such as
            // "E~|P1|S1|C1", the POA id is P1, the scrip name S1 and the POA code C1. At least
            // four '|' fields are needed or the indexing throws.
            if (lcErrorMeassge.Contains("~"))
            {
                ObjItem.CSCRIPNAME = lcErrorMeassge.Split('|')[2];
                ObjItem.tcDdpiPoaid = lcErrorMeassge.Split('|')[1];
                ObjItem.tcDdpiPoacode = lcErrorMeassge.Split('|')[3];
            }
            #region ddpipoa imagefiles download.
            List<string> FilePath = new List<string>();
            // Both files are added only when the POA id is non-blank. The POA code is not checked
            // separately.
            if (!string.IsNullOrWhiteSpace(ObjItem.tcDdpiPoaid))
            {
                FilePath.Add(GetDownloadFilePath(ObjItem.tcDdpiPoaid));
                FilePath.Add(GetDownloadFilePath(ObjItem.tcDdpiPoacode));
            }
            #endregion ddpipoa imagefiles download.
            byte[] lcDpipoaStream = null;
            // FilePath is never null here, so only its count matters. It is zero whenever the
            // message carried no POA id, leaving lcDpipoaStream null.
            if (FilePath != null && FilePath.Count > 0)
            {
                // Only the zip's bytes are kept. The file name comes from bllBase.getFileName.
                clsZipFile objzip = Compressor.createZip(bllBase.getFileName(), FilePath.ToArray());
                lcDpipoaStream = objzip.ZipStream;
            }

            List<ListContainer> Container = new List<ListContainer>();
            // Payload order is the converted ModCusaCDSL rows, then the DDPI/POA zip bytes (null
            // when there were no files).
            Container = Compressor.AddCollection(Compressor.ExeByte(CommonMethods.ColToList<ModCusaCDSL>(loDtExchange)), lcDpipoaStream);
            loGrid = Compressor.Execute(Container, true);
            return lcErrorMeassge;
        }
        /// <summary>
        /// Records an option history entry (operation id 644, type "I") and then runs the
        /// brought-forward transfer in the DAL, returning its message. The history entry is written
        /// before the transfer, so it exists even if the transfer fails.
        /// </summary>
        public string BFTrans(string Exch, string GroupCode, int Vallan, double PrevSett, int nMethodType, int UseIntCode)
        {
            int NOprId = 644;
            string observation = "BF TRANS PROCESS EXECUTED";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("F_ST", observation, NOprId, "I", "", "", 0, true, 1);
            return new dalImportExchange(CurrUserObj).BFTrans(Exch, GroupCode, Vallan, PrevSett, nMethodType, UseIntCode);
        }

        /// <summary>
        /// Same flow as ImportNavDetails but with no combined error message. Callers must read each
        /// row's ErrorFlag.
        /// </summary>
        public clsZipFile ImportSettleMast(List<ExchSpanMarginSC> lstExch)
        {
            foreach (ExchSpanMarginSC ExSpanObj in lstExch)
            {
                if (ExSpanObj.Nselect)
                {
                    SettleMastImport(ExSpanObj);
                }
            }
            List<ExchSpanMarginSC> ListObj = lstExch;
            List<ListContainer> Container = new List<ListContainer>();
            Container = Compressor.AddCollection(Compressor.ExeByte(ListObj));
            return Compressor.Execute(Container, true);
        }
        /// <summary>
        /// Uploads the row's file and imports it as settlement master data, storing the result in
        /// ErrorFlag. Exceptions become the flag text, and data access is released in every case.
        /// </summary>
        public void SettleMastImport(ExchSpanMarginSC lstExch)
        {
            try
            {
                string ErrorMeg = string.Empty;
                importExchangeDal = new dalImportExchange(CurrUserObj);
                String Uploded = importExchangeDal.UploadDataServer("", GetDownloadFilePath(lstExch.NEWFILENAME), lstExch.NEWFILENAME);
                importExchangeDal = new dalImportExchange(CurrUserObj);
                // The NiftyExcel layout passes the group code, group name and 0 in the positions
                // where other layouts pass TrType, Year and NNIFTYSCRIP.
                if (lstExch.OPERATION == "NiftyExcel")
                    ErrorMeg = importExchangeDal.SettleMastImport(lstExch.EXCHCODE, lstExch.OPERATION, Convert.ToInt32(lstExch.NMUTUALFUNDHC), lstExch.GROUPCODE, lstExch.GROUPNAME, lstExch.NEWFILENAME, lstExch.tcOriginalPath, bllCommon.filedirectory(CurrUserObj), 0);
                else
                    ErrorMeg = importExchangeDal.SettleMastImport(lstExch.EXCHCODE, lstExch.OPERATION, Convert.ToInt32(lstExch.NMUTUALFUNDHC), lstExch.TrType, lstExch.Year, lstExch.NEWFILENAME, lstExch.tcOriginalPath, bllCommon.filedirectory(CurrUserObj), lstExch.NNIFTYSCRIP);
                string lcError = string.Empty;
                if (DAL.ErrorHelper.HasError(ErrorMeg, out lcError))
                {
                    // When "Success" appears after the start of the raw message, only the tail
                    // from "Success" on is appended to the extracted error. For example, "Bad
                    // rows" plus a message ending in "Success: 5" gives "Bad rowsSuccess: 5". A
                    // message starting with "Success" falls to the else branch and is appended
                    // whole.
                    if (ErrorMeg.IndexOf("Success") > 0)
                    {
                        lstExch.ErrorFlag = lcError + ErrorMeg.Substring(ErrorMeg.IndexOf("Success"));
                    }
                    else
                        lstExch.ErrorFlag = lcError + ErrorMeg;
                }
                else
                {
                    lstExch.ErrorFlag = "SUCCESS";
                }
            }
            catch (Exception ex)
            {
                lstExch.ErrorFlag = ex.Message;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Imports exposure margin files for selected rows. Each row whose DAL call returns a table
        /// adds one converted list to the payload. Slot 0 is reserved for the request list itself,
        /// so the payload holds one entry plus one per row that returned a table. There is no
        /// upload step: the DAL reads the local file path directly.
        /// </summary>
        public clsZipFile ImportExposureMargin(List<ExchSpanMarginSC> lstExpoMar, DateTime tdTransactionDate, string OptionName)
        {
            DataTable dtExpMarCharges = new DataTable();
            List<ListContainer> Container = new List<ListContainer>();
            Container.Add(new ListContainer());
            foreach (ExchSpanMarginSC ExSpanObj in lstExpoMar)
            {
                if (ExSpanObj.Nselect)
                {
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    dtExpMarCharges = importExchangeDal.ImpExposureMargin(ExSpanObj, GetDownloadFilePath(ExSpanObj.NEWFILENAME), tdTransactionDate);
                    // A null table leaves ErrorFlag with whatever value it already had, and adds
                    // nothing to the payload.
                    if (dtExpMarCharges != null)
                        Container.Add(new ListContainer() { ListItem = Compressor.ExeByte(ConvertExposureMargins(dtExpMarCharges, ExSpanObj.EXCHCODE, OptionName)) });
                    else
                        ExSpanObj.ErrorFlag = ExSpanObj.ErrorFlag;
                }
            }
            // The request list is serialized after the loop so that slot 0 carries any flags set
            // during import.
            Container[0].ListItem = Compressor.ExeByte(lstExpoMar);
            var loGrid = Compressor.Execute(Container, true);
            ReleaseDataAccess();
            DisposeGenericList(ref lstExpoMar);
            DisposeGenericList(ref Container);
            DisposeDataTable(ref dtExpMarCharges);
            return loGrid;
        }

        /// <summary>
        /// This function is developed  for change the DataTable to Uni from Pass a DataTable.
        /// </summary>
        /// <param name="pDt"></param>
        /// <returns></returns>
        private static List<ExposureMarginSC> ConvertExposureMargins(DataTable pDt, string lcSettCat, string OptionName)
        {
            List<ExposureMarginSC> DListUni = new List<ExposureMarginSC>();
            // The BSE layout reads the columns Title, ISIN, UniqueScripName and ExposureMargin.
            // Every other layout reads Title, Scrip and Exp.Margin and leaves ISIN empty. In both
            // layouts a null margin becomes 0, and the margin column must be typed decimal for
            // Field<decimal> to succeed.
            if (OptionName == "ImportMarginBse")
            {
                DListUni = pDt.AsEnumerable().Select(x => new ExposureMarginSC
                {
                    SettCat = lcSettCat,
                    Title = x.Field<string>("Title") != null ? x.Field<string>("Title").Trim() : "",
                    ISIN = x.Field<object>("ISIN") != null ? x.Field<string>("ISIN").Trim() : "",
                    Unique_Scrip_Name = x.Field<string>("UniqueScripName") != null ? x.Field<string>("UniqueScripName").Trim() : "",
                    Exposure_Margin = x.Field<object>("ExposureMargin") == null ? 0 : x.Field<decimal>("ExposureMargin"),
                }).ToList();
            }
            else
            {
                DListUni = pDt.AsEnumerable().Select(x => new ExposureMarginSC
                {
                    SettCat = lcSettCat,
                    Title = x.Field<string>("Title") != null ? x.Field<string>("Title").Trim() : "",
                    ISIN = "",
                    Unique_Scrip_Name = x.Field<string>("Scrip").Trim(),
                    Exposure_Margin = x.Field<object>("Exp.Margin") == null ? 0 : x.Field<decimal>("Exp.Margin"),
                }).ToList();
            }
            // Each source row yields one item, and all items carry the exchange code as SettCat.
            return DListUni;
        }

        /// <summary>
        /// Reads MCX contract files for selected rows. The payload has slot 0 for the request list
        /// with updated flags and slot 1 for contracts. McxStatic is replaced on each row that
        /// returns data, so with two such rows only the second row's contracts are sent. With none,
        /// an empty list is sent.
        /// </summary>
        public clsZipFile GetMCXContract(List<ExchSpanMarginSC> lstMCXContract)
        {
            DataTable dt = new DataTable();
            List<ListContainer> Container = new List<ListContainer>();
            List<MCXContract> McxStatic = new List<MCXContract>();
            Container.Add(new ListContainer());
            foreach (ExchSpanMarginSC ExSpanObj in lstMCXContract)
            {
                if (ExSpanObj.Nselect)
                {
                    string lcErrMsg = string.Empty;
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    dt = importExchangeDal.GetMCXContract(ExSpanObj.EXCHCODE, GetDownloadFilePath(ExSpanObj.NEWFILENAME), ExSpanObj.OPERATION, out lcErrMsg, bllCommon.filedirectory(CurrUserObj));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        McxStatic = ConvertMcxContracts(dt);
                        ExSpanObj.ErrorFlag = "SUCCESS";
                    }
                    else
                    {
                        // A message containing "~" is cut to the part after the first "~". For
                        // example, "E01~File missing" becomes "File missing".
                        if (!string.IsNullOrWhiteSpace(lcErrMsg) && lcErrMsg.Contains("~"))
                        {
                            string[] err = lcErrMsg.Split('~');
                            lcErrMsg = err[1];
                        }
                        ExSpanObj.ErrorFlag = lcErrMsg;
                    }
                }
            }
            Container[0].ListItem = Compressor.ExeByte(lstMCXContract);
            Container.Add(new ListContainer() { ListItem = Compressor.ExeByte(McxStatic) });
            var loGrid = Compressor.Execute(Container, true);
            ReleaseDataAccess();
            DisposeGenericList(ref lstMCXContract);
            DisposeGenericList(ref Container);
            DisposeDataTable(ref dt);
            return loGrid;
        }

        /// <summary>
        /// Maps FIN_* text columns of the contract file to MCXContract. Strike price, tick size and
        /// lot quantity are parsed with Convert, and fields not present in the file are set to
        /// zero, empty or null. Returns null when pDt is null.
        /// </summary>
        private List<MCXContract> ConvertMcxContracts(DataTable pDt)
        {
            List<MCXContract> McxStatic = null;
            if (pDt != null)
            {
                // CSCRIP_CD and CSYMBOL both come from FIN_UND_SYM, and NFREEZEQTY and
                // NOPENINTERESTQTY both from FIN_NO_OF_FREZ. For NFREEZLIMIT, a config value of 6
                // gives truncate(1050000 / FIN_MIN_LOT); a minimum lot of 100 gives 10500.
                // Otherwise the MCXSILVERMICROFREEZE setting is divided by the minimum lot and
                // rounded by Convert.ToInt32: 5000 / 3 gives 1667. A minimum lot of 0 throws
                // DivideByZeroException.
                McxStatic = pDt.AsEnumerable().Select(x => new MCXContract
                {
                    INAME = x.Field<string>("FIN_INSTRTP").Trim(),
                    CSCRIP_CD = x.Field<string>("FIN_UND_SYM") == null ? "" : x.Field<string>("FIN_UND_SYM").Trim(),
                    CSERIES = x.Field<string>("FIN_PRD_TYP") == null ? "" : x.Field<string>("FIN_PRD_TYP").Trim(),
                    CSYMBOL = x.Field<string>("FIN_UND_SYM") == null ? "" : x.Field<string>("FIN_UND_SYM").Trim(),
                    CNAME = x.Field<string>("FIN_UND_NME") == null ? "" : x.Field<string>("FIN_UND_NME").Trim(),
                    DEXPIRYDATE = x.Field<string>("FIN_XPRY_DT") == null ? "" : x.Field<string>("FIN_XPRY_DT").Trim(),
                    NSTRIKEPRICE = Convert.ToDecimal(x.Field<string>("FIN_STRK_PRC")),
                    COPTIONTYPE = x.Field<string>("FIN_OPT_TYP").Trim(),
                    NLOT_QUANTITY = Convert.ToInt32(x.Field<string>("FIN_PRD_QTY")),
                    NTICK_SIZE = Convert.ToDecimal(x.Field<string>("FIN_TCK_SZ")),
                    CBASEVALUE = x.Field<string>("FIN_BSE_VAL"),
                    NPLOT_PRICE = 0,
                    NBASEVALUE = 0,
                    NDELTA = 0,
                    NPRICE_FACTOR = 0,
                    CTREATEON = null,
                    CDELETEflag = "",
                    Productcode = x.Field<string>("FIN_UNQ_ID").Trim(),
                    dclosedate = null,
                    CHABEVENT = "",
                    LEVENT = false,
                    ILOT1 = 0,
                    ILOT2 = 0,
                    IISFIRSTLOT = false,
                    WARNINGLIMIT = 0,
                    MARGIN1 = 0,
                    MARGIN2 = 0,
                    MARGIN3 = 0,
                    VALLAN = 0,
                    GROUPCODE = "",
                    EXCHCODE = "",
                    NSPAN_SPRD_CHRG_LEG = 0,
                    IBSEPROCESS = 0,
                    DTM = null,
                    COPERATION = x.Field<string>("OPERATION"),
                    NHIGHPRICE = 0,
                    NLOWPRICE = 0,
                    NFREEZLIMIT = bllCommon.ConfigValue("MCX_SECURITY_TYPE", "VALUE") == 6 ? Convert.ToInt32(Math.Truncate(3 * 350000 / Convert.ToDecimal(x.Field<string>("FIN_MIN_LOT")))) : Convert.ToInt32(Convert.ToDecimal(bllBase.GetSetting("MCXSILVERMICROFREEZE")) / Convert.ToDecimal(x.Field<string>("FIN_MIN_LOT"))),
                    NPRICE_UNIT = x.Field<string>("FIN_PRC_UNT"),
                    NPRICE_QUOTE_UNIT = x.Field<string>("FIN_PRC_QUT_UNT"),
                    NFREEZEQTY = x.Field<string>("FIN_NO_OF_FREZ"),
                    NOPENINTERESTQTY = x.Field<string>("FIN_NO_OF_FREZ"),
                    NMINLOTQTY = x.Field<string>("FIN_MIN_LOT"),
                    NMAXLOTQTY = x.Field<string>("FIN_MAX_LOT"),
                }).ToList();
            }
            return McxStatic;
        }
        /// <summary>
        /// Importing the Pool TransactionDetails
        /// </summary>
        /// <param name="tdTransDate"></param>
        /// <param name="lstExch"></param>
        /// <returns></returns>
        public clsZipFile ImportPoolTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            // Logs the pool transaction run (operation id 2539) with the billing date first. It
            // then uploads and imports the file for every row in the list, with no Nselect check.
            // Finally it returns the list with flags set, after releasing data access and
            // disposing the lists.
            string lcErrorMeassge = string.Empty;
            string errorCode = string.Empty;
            // The observation reads "POOL TRANSACTION PROCESSED ", then the date as dd/MM/yyyy,
            // then " BILLED DATED".
            string observation = string.Format("{0}" + tdTransDate.ToString("dd/MM/yyyy") + " BILLED DATED", "POOL TRANSACTION PROCESSED ");
            new dalLDClassLibrary(CurrUserObj).OptionHistory("F_ST", observation, 2539, "I", "", "", 0, true, 1);
            foreach (ExchSpanMarginSC ExSpanObj in lstExch)
            {
                importExchangeDal = new dalImportExchange(CurrUserObj);
                String Uploded = importExchangeDal.UploadDataServer("", GetDownloadFilePath(ExSpanObj.NEWFILENAME), ExSpanObj.NEWFILENAME);
                importExchangeDal = new dalImportExchange(CurrUserObj);
                int flag = 0;
                // The import runs twice per file, with flag 0 and then flag 1. Only the second
                // call's message is kept and checked.
                lcErrorMeassge = importExchangeDal.ImportPoolTransaction(ExSpanObj.TrType, ExSpanObj.NEWFILENAME, dirPathInfo.DirPath, flag, tdTransDate);
                flag = 1;
                lcErrorMeassge = importExchangeDal.ImportPoolTransaction(ExSpanObj.TrType, ExSpanObj.NEWFILENAME, dirPathInfo.DirPath, flag, tdTransDate);
                // HasError reads lcErrorMeassge and writes the extracted error back into the same
                // variable.
                if (DAL.ErrorHelper.HasError(lcErrorMeassge, out lcErrorMeassge))
                {
                    ExSpanObj.ErrorFlag = lcErrorMeassge;
                }
                else
                {
                    ExSpanObj.ErrorFlag = "SUCCESS";
                }
            }
            #region ZipFile Generation
            List<ExchSpanMarginSC> ListObj = lstExch;
            List<ListContainer> Container = new List<ListContainer>();
            Container = Compressor.AddCollection(Compressor.ExeByte(ListObj));
            var objZip = Compressor.Execute(Container, true);

            ReleaseDataAccess();
            DisposeGenericList(ref lstExch);
            DisposeGenericList(ref Container);
            #endregion ZipFile Generation
            return objZip;
        }


        /// <summary>
        /// Reads file import/export status rows for the date range, with tnTrandatechk passed
        /// straight to the DAL. The converted list is passed to Compressor.Execute directly,
        /// without a container.
        /// </summary>
        public clsZipFile FileImpExpstat(int tnTrandatechk, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable loDt = new dalImportExchange(CurrUserObj).getFileimpexpstat(tnTrandatechk, tdStartdate, tdEnddate);
            List<Fileimpexpstat> DListUni = ConvertFileImpExpStats(loDt);
            return Compressor.Execute(DListUni, true);
        }

        /// <summary>
        /// iline and actiondate are read as nullable types, so database nulls become null instead
        /// of throwing. The other columns are plain strings.
        /// </summary>
        private static List<Fileimpexpstat> ConvertFileImpExpStats(DataTable pDt)
        {
            List<Fileimpexpstat> DListUni = new List<Fileimpexpstat>();
            DListUni = pDt.AsEnumerable().Select(x => new Fileimpexpstat
            {
                cexchcode = x.Field<string>("cexchcode"),
                cexchfunc = x.Field<string>("cexchfunc"),
                iline = x.Field<decimal?>("iline"),
                csonline = x.Field<string>("csonline"),
                cactive = x.Field<string>("cactive"),
                cmessage = x.Field<string>("cmessage"),
                actiondate = x.Field<DateTime?>("actiondate")
            }).ToList();
            return DListUni;
        }
    }
}
