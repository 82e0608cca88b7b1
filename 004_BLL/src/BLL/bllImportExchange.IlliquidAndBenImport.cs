/*
 * Runs three kinds of import through dalImportExchange: exchange files, illiquid-scrip files and
 * beneficiary transaction files. It also maps result DataTables into model lists. Each import
 * first uploads the file from the download path to the data server, then uses a fresh
 * dalImportExchange to run the import for the chosen Option. The returned status string goes
 * through ErrorHelper.HasError and lands in the item's ErrorFlag, where "No Records" marks a run
 * without error. ImportIlliquid and ImportBenTransction serialize the updated items and result
 * rows with Compressor into one clsZipFile. The three methods that use the DAL end with
 * ReleaseDataAccess in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using DAL;
using Model;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Maps each row by column name into ModCusaCDSL. A missing column makes the indexer throw,
        /// and that exception is rethrown. The three date columns go through ClsUtil.DateToString,
        /// and every other value uses ToString. When vExch is given, only the first element of the
        /// list receives the exchange settings.
        /// </summary>
        private List<ModCusaCDSL> BuildCusaRows(DataTable vDataTable, ExchSpanMarginSC vExch = null)
        {
            List<ModCusaCDSL> result = null;

            try
            {

                result = vDataTable.Rows.Cast<DataRow>().Select(row => new ModCusaCDSL
                {
                    TC_ACCNO = row["TC_ACCNO"].ToString(),
                    TC_ACTYPE = row["TC_ACTYPE"].ToString(),
                    TC_ACNAME = row["TC_ACNAME"].ToString(),
                    TDT_LSTUPD_DT = util.ClsUtil.DateToString(row["TDT_LSTUPD_DT"]),
                    TL_UPDL_LIM = row["TL_UPDL_LIM"].ToString(),
                    tc_status = row["tc_status"].ToString(),
                    TD_LST_TRN_DT = util.ClsUtil.DateToString(row["TD_LST_TRN_DT"]),
                    ERROR = row["ERROR"].ToString(),
                    TC_APPROVED = row["TC_APPROVED"].ToString(),
                    TC_COAPP1 = row["TC_COAPP1"].ToString(),
                    TC_COAPP2 = row["TC_COAPP2"].ToString(),
                    TC_COMP_PER2 = row["TC_COMP_PER2"].ToString(),
                    TC_COMP_PER3 = row["TC_COMP_PER3"].ToString(),
                    TC_COMP_PER4 = row["TC_COMP_PER4"].ToString(),
                    TC_COMP_PER5 = row["TC_COMP_PER5"].ToString(),
                    TC_CONST = row["TC_CONST"].ToString(),
                    TC_PERSNL_CODE = row["TC_PERSNL_CODE"].ToString(),
                    TC_SPOUSE = row["TC_SPOUSE"].ToString(),
                    TC_UIDNO = row["TC_UIDNO"].ToString(),
                    TL_COMU_PER = row["TL_COMU_PER"].ToString(),
                    TN_BLT = row["TN_BLT"].ToString(),
                    TN_NET_WTH = row["TN_NET_WTH"].ToString(),
                    TN_NRI = row["TN_NRI"].ToString(),
                    TN_NXT_RVW_DT = util.ClsUtil.DateToString(row["TN_NXT_RVW_DT"]),
                    TN_OTH6 = row["TN_OTH6"].ToString(),
                    TN_PAN_SRNO = row["TN_PAN_SRNO"].ToString(),
                    TN_RETN_NSE_CB = row["TN_RETN_NSE_CB"].ToString(),
                    TN_RETN_NSEF_CB = row["TN_RETN_NSEF_CB"].ToString(),
                    TN_RETN_BSE_CB = row["TN_RETN_BSE_CB"].ToString(),
                    TN_RETN_NCDEX_CB = row["TN_RETN_NCDEX_CB"].ToString(),
                    TN_TIME_PMLT = row["TN_TIME_PMLT"].ToString(),
                    TN_TOT_EXP6 = row["TN_TOT_EXP6"].ToString(),
                    TD_DOB_DOR = row["TD_DOB_DOR"].ToString()
                }).ToList();
            }
            catch (Exception vExp)
            {
                throw vExp;
            }

            // An empty table gives an empty list, so the settings are skipped and no index error
            // occurs.
            if (vExch != null && result != null && result.Count > 0)
            {
                result[0].EXCHCODE = vExch.EXCHCODE;
                result[0].EGROUP = vExch.GROUPCODE;
                result[0].VALLAN = vExch.VALLAN;
                // NAPPROVEDSCRIPS is tested first. Approved=1 and only-cash=1 gives 2, approved=0
                // and only-cash=1 gives 3, and both 0 gives 1.
                result[0].NPRODUCTCODE = vExch.NAPPROVEDSCRIPS == 1 ? 2 : (vExch.NONLYCASHCOMPSCRIP == 1 ? 3 : 1);
                result[0].COPERATION = vExch.OPERATION;
                result[0].CGROUPNAME = vExch.GROUPNAME;
                result[0].NICLVAR = vExch.NICLVAR;
                result[0].NEXCHHAIRCUT = vExch.NEXCHHAIRCUT;
                result[0].NMUTUALFUNDHC = vExch.NMUTUALFUNDHC;
                result[0].NNIFTYSCRIP = vExch.NNIFTYSCRIP;
                result[0].NCORPBOND = vExch.NCORPBOND;

                result[0].GROUPCODE = vExch.GROUPCODE;
                // NFOBGFILE is filled from NPRIDERENFILE, not from a field of the same name.
                result[0].NFOBGFILE = vExch.NPRIDERENFILE;
            }
            return result;
        }


        /// <summary>
        /// Turns each row's TC_CURSORCODE and TC_MESSAGE into a ModCursor, so the table must have
        /// both columns.
        /// </summary>
        public List<ModCursor> FillResCursor(DataTable vDataTable)
        {
            List<ModCursor> result = null;

            try
            {
                result = vDataTable.Rows.Cast<DataRow>().Select(row => new ModCursor
                {
                    TC_CURSORCODE = row["TC_CURSORCODE"].ToString(),
                    TC_MESSAGE = row["TC_MESSAGE"].ToString()
                }).ToList();
            }
            catch (Exception vExp)
            {
                throw vExp;
            }
            return result;
        }

        /// <summary>
        /// Only the TC_VALUE column of each row is read into the result.
        /// </summary>
        private List<ModDematCDSLTab1> BuildDematCdslRows(DataTable vDataTable,string fileType, string fileName, double count, int insertCode)
        {
            List<ModDematCDSLTab1> result = null;
            try
            {

                result = vDataTable.Rows.Cast<DataRow>().Select(row => new ModDematCDSLTab1
                {
                    TC_VALUE = row["TC_VALUE"].ToString(),
                }).ToList();
            }
            catch (Exception vExp)
            {
                throw vExp;
            }
           
            return result;
        }

        /// <summary>
        /// Remarks comes from the third column by position, so the table needs at least three
        /// columns. Every row is tagged with the given fileType.
        /// </summary>
        private List<tblFocloseTbl1SC> BuildFocloseRows(DataTable vDataTable, string fileType)
        {
            List<tblFocloseTbl1SC> result = null;
            try
            {

                result = vDataTable.Rows.Cast<DataRow>().Select(row => new tblFocloseTbl1SC
                {
                  FileType = fileType,
                  Remarks = row[2].ToString(),
                }).ToList();
            }
            catch (Exception vExp)
            {
                throw vExp;
            }

            return result;
        }

        /// <summary>
        /// Both out tables start empty, so callers receive non-null tables when an exception is
        /// caught. loResponse may be replaced by the DAL's out value. Failures are reported through
        /// lstExch.ErrorFlag, not thrown.
        /// </summary>
        public void ExchangeImport(ExchSpanMarginSC lstExch, string Option, string Path, out DataTable CAFoTable, out DataTable loResponse)
        {
            CAFoTable = new DataTable();
            loResponse = new DataTable();
            try
            {
                string lcResult = String.Empty;
                String lcMsg = String.Empty;
                String lcExchCode = lstExch.GROUPCODE;
                String lcExchName = lstExch.GROUPNAME;
                importExchangeDal = new dalImportExchange(CurrUserObj);
                // The upload's return value is overwritten by the import call below, so only the
                // import result is checked for errors.
                lcResult = importExchangeDal.UploadDataServer("", bllBase.getDownloadPath("", false) + lstExch.NEWFILENAME, lstExch.NEWFILENAME);
                // A new DAL object is created after the upload, and the import runs on that one.
                importExchangeDal = new dalImportExchange(CurrUserObj);

                // The upload and finalize branches pass identical arguments. The extended
                // parameters get null, zeros and empty strings, with MemberCode in the member
                // position.
                if (Option == Constants.UploadExchange)
                {
                    lcResult = importExchangeDal.ImportExchange(lstExch.EXCHCODE, lstExch.OPERATION, lcExchName, lcExchCode,
                   lstExch.VALLAN, lstExch.CSEGMENTPERMITTED, lstExch.NEWFILENAME, Path, Option, lstExch.NPRIDERENFILE, lstExch.tcOriginalPath, out loResponse,
                    lstExch.DOPDATE, lstExch.MemberCode, null, 0, 0, 0, "", "", 0);
                }
                else if (Option == Constants.FinalizeImportExchange)
                {
                    lcResult = importExchangeDal.ImportExchange(lstExch.EXCHCODE, lstExch.OPERATION, lcExchName, lcExchCode,
                   lstExch.VALLAN, lstExch.CSEGMENTPERMITTED, lstExch.NEWFILENAME, Path, Option, lstExch.NPRIDERENFILE, lstExch.tcOriginalPath, out loResponse, lstExch.DOPDATE, lstExch.MemberCode, null, 0, 0, 0, "", "", 0);
                    

                }
                else
                {
                    // Other options pass an empty member code and the extended fields:
                    // WapOperation, NAPPROVEDSCRIPS, NSEPERATEFILE, the second margin file and
                    // path, and tnASBA.
                    lcResult = importExchangeDal.ImportExchange(lstExch.EXCHCODE, lstExch.OPERATION, lcExchName, lcExchCode,
                   lstExch.VALLAN, lstExch.CSEGMENTPERMITTED, lstExch.NEWFILENAME, Path, Option, lstExch.NPRIDERENFILE, lstExch.tcOriginalPath, out loResponse, lstExch.DOPDATE, "", lstExch.WapOperation, lstExch.NAPPROVEDSCRIPS, lstExch.NSEPERATEFILE, lstExch.IgnorzalriFenage, lstExch.TCEXCHMARGINFILE_1, lstExch.tcOriginalPath_1, lstExch.tnASBA);

                    if (Option == Constants.CreateSelectedBOCheckForUploadBSDAPayOut || Option == Constants.CreateBOCheckForUploadBSDAPayOut)
                    {
                        // A result such as "BO|p1|s1|c1" is split into status "BO", tcDdpiPoaid
                        // "p1", CSCRIPNAME "s1" and tcDdpiPoacode "c1". These indexes need at
                        // least four pipe-separated parts.
                        if (lcResult.Contains('|') && lcResult.Substring(0, 2) == "BO")
                        {
                            lstExch.CSCRIPNAME = lcResult.Split('|')[2];
                            lstExch.tcDdpiPoaid = lcResult.Split('|')[1];
                            lstExch.tcDdpiPoacode = lcResult.Split('|')[3];
                            lcResult = lcResult.Split('|')[0];

                        }
                    }
                }
                
                string lcError = string.Empty;
                // On error the whole result string is stored in ErrorFlag, not the extracted
                // lcError text.
                if (DAL.ErrorHelper.HasError(lcResult, out lcError))
                {
                    lstExch.ErrorFlag = lcResult;
                }
                else
                {
                    
                    // "TmpDmtComp" is set only for the create and finalize BO-check options when
                    // rows came back. Every other case without error ends as "No Records".
                    if (loResponse != null && loResponse.Rows.Count > 0)
                    {
                        if (Option == Constants.CreateBOCheckForUploadBSDAPayOut || Option == Constants.FinalizeBOCheckForUploadBSDAPayOut)
                            lstExch.ErrorFlag = "TmpDmtComp";
                        else
                            lstExch.ErrorFlag = "No Records";

                    }
                    else
                        lstExch.ErrorFlag = "No Records";
                    // Builds an ALTER VIEW statement over CUSA_FOBG_REFUND_MASTER. Segment "N"
                    // targets CUSA_FOBG_REFUND_V18 and segment "C" targets CUSA_FOBG_REFUND_V18P.
                    // Firm number, exchange code and group code are embedded as quoted literals.
                    if (Option == Constants.MaintainSheetCreation_FOBGREFUND)
                    {
                        if (lstExch.CSEGMENTPERMITTED == "N")
                        {
                            lcMsg = String.Empty;
                            lcMsg = lcMsg + @"ALTER VIEW ";
                            lcMsg = lcMsg + @"CUSA_FOBG_REFUND_V18";
                            lcMsg = lcMsg + @" AS ";
                            lcMsg = lcMsg + @"with tbla as ";
                            lcMsg = lcMsg + @"(select tc_accttype , tc_accno , ";
                            // Doubling each single quote keeps the literal intact, so a firm
                            // number A'B becomes 'A''B'. A null value becomes ''.
                            lcMsg = lcMsg + @"'" + (CurrUserObj.FirmNumber ?? String.Empty).Replace("'", "''") + @"'";
                            lcMsg = lcMsg + @" as tc_firmno , '" + (lstExch.EXCHCODE ?? String.Empty).Replace("'", "''") + @"'";
                            lcMsg = lcMsg + @" as tc_exchcode , '" + (lstExch.GROUPCODE ?? String.Empty).Replace("'", "''") + @"'";
                            // VALLAN is inserted unquoted as its ToString text, so it appears as a
                            // number in the view.
                            lcMsg = lcMsg + @" as e_group , " + lstExch.VALLAN.ToString() + @" as vallan from [CUSA_FOBG_REFUND_MASTER]";
                            lcMsg = lcMsg + @") select * from tbla";
                        }
                        else if (lstExch.CSEGMENTPERMITTED == "C")
                        {
                            lcMsg = String.Empty;
                            lcMsg = lcMsg + @"ALTER VIEW ";
                            lcMsg = lcMsg + @"CUSA_FOBG_REFUND_V18P";
                            lcMsg = lcMsg + @" AS ";
                            lcMsg = lcMsg + @"with tbla as ";
                            lcMsg = lcMsg + @"(select tc_accttype , tc_accno , ";
                            lcMsg = lcMsg + @"'" + (CurrUserObj.FirmNumber ?? String.Empty).Replace("'", "''") + @"'";
                            lcMsg = lcMsg + @" as tc_firmno , '" + (lstExch.EXCHCODE ?? String.Empty).Replace("'", "''") + @"'";
                            lcMsg = lcMsg + @" as tc_exchcode , '" + (lstExch.GROUPCODE ?? String.Empty).Replace("'", "''") + @"'";
                            lcMsg = lcMsg + @" as e_group , " + lstExch.VALLAN.ToString() + @" as vallan from [CUSA_FOBG_REFUND_MASTER]";
                            lcMsg = lcMsg + @") select * from tbla";
                        }
                        // The statement built above is executed, and the returned table becomes
                        // CAFoTable.
                        CAFoTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcMsg, true);
                    }
                }

            }
            catch (Exception vExp)
            {
                // The exception message becomes the status, so the caller must read ErrorFlag to
                // see failures.
                lstExch.ErrorFlag = vExp.Message;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Uploads the file, derives the scrip type and collector flag, and runs ImportIlliquid in
        /// the DAL. It then sets lstExch.ErrorFlag from the result string and the response rows.
        /// Errors are caught into ErrorFlag.
        /// </summary>
        public void IlliquidImport(ExchSpanMarginSC lstExch, string Option, string Path, DateTime dtTransaction, out DataTable loResponse)
        {
            loResponse = new DataTable();
            try
            {

                String lcResult = String.Empty;
                importExchangeDal = new dalImportExchange(CurrUserObj);
                importExchangeDal.UploadDataServer("", bllBase.getDownloadPath("", false) + lstExch.NEWFILENAME, lstExch.NEWFILENAME);
                // Unlike BuildCusaRows, only-cash wins here. Approved=1 and only-cash=1 gives 3,
                // approved=1 alone gives 2, and neither gives 1.
                int lnType = lstExch.NAPPROVEDSCRIPS == 1 ? 2 : 1;
                if (lstExch.NONLYCASHCOMPSCRIP == 1) lnType = 3;
                int lnCollector = lstExch.NCOLLSCRIPS;

                importExchangeDal = new dalImportExchange(CurrUserObj);
                // Firm number and financial year come from the current user, and lnType and
                // lnCollector are passed as computed above.
                lcResult = importExchangeDal.ImportIlliquid(CurrUserObj.FirmNumber, CurrUserObj.FinancialYear, lstExch.EXCHCODE,
                   lstExch.NEWFILENAME, Path, dtTransaction, lnType, lnCollector, Option, lstExch.tcOriginalPath, out loResponse);
                if (Option == Constants.UploadIlliquid)
                {
                    // Same "BO|poaid|scripname|poacode" split as in ExchangeImport. Here it is
                    // applied only for UploadIlliquid.
                    if (lcResult.Contains('|') && lcResult.Substring(0, 2) == "BO")
                    {
                        lstExch.CSCRIPNAME = lcResult.Split('|')[2];
                        lstExch.tcDdpiPoaid = lcResult.Split('|')[1];
                        lstExch.tcDdpiPoacode = lcResult.Split('|')[3];
                        lcResult = lcResult.Split('|')[0];
                    }
                }
                string lcMsg = string.Empty;
                if (DAL.ErrorHelper.HasError(lcResult, out lcMsg))
                {
                    // Here the extracted message lcMsg is stored, not the raw result.
                    lstExch.ErrorFlag = lcMsg;
                }
                else
                {
                    // "TmpIlliquidUpl" needs a SaveMsg column and at least one row whose trimmed,
                    // lower-cased SaveMsg is "errors". For example, " Errors " matches. Anything
                    // else yields "No Records".
                    if (loResponse != null && loResponse.Rows.Count > 0 && loResponse.Columns.Contains("SaveMsg") && loResponse.AsEnumerable().Where(row => row["SaveMsg"].ToString().Trim().ToLower() == "errors").Count() > 0)
                    {
                        lstExch.ErrorFlag = "TmpIlliquidUpl";
                    }
                    else
                        lstExch.ErrorFlag = "No Records";
                }

            }
            catch (Exception vExp)
            {
                lstExch.ErrorFlag = vExp.Message;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Runs IlliquidImport for each item with Nselect set, in list order. loResponse is
        /// replaced on every call, so each item's rows come from its own import.
        /// </summary>
        public clsZipFile ImportIlliquid(List<ExchSpanMarginSC> lstExch, string Option, DateTime dtTransaction, out string lcErrorMeassge)
        {
            lcErrorMeassge = string.Empty;
            List<ListContainer> llstReturns = new List<ListContainer>();
            DataTable loResponse = new DataTable();
            List<string> lstZip = new List<string>();
            foreach (var item in lstExch)
            {
                if (item.Nselect)
                {
                    IlliquidImport(item, Option, dirPathInfo.DirPath, dtTransaction, out loResponse);
                    if (Option == Constants.UploadIlliquid)
                    {
                        // Each uploaded item adds one serialized list of ModCusaCDSL. The item's
                        // exchange settings are written onto the first row.
                        llstReturns.Add(new ListContainer { ListItem = Compressor.ExeByte(BuildCusaRows(loResponse, item), "") });
                        // Both files named by the split result must exist in the download path,
                        // and only then are both added to the zip list.
                        if (!string.IsNullOrWhiteSpace(item.tcDdpiPoaid) && File.Exists(bllBase.getDownloadPath("", false) + item.tcDdpiPoaid) && File.Exists(bllBase.getDownloadPath("", false) + item.tcDdpiPoacode))
                        {
                            lstZip.Add(bllBase.getDownloadPath("", false) + item.tcDdpiPoaid);
                            lstZip.Add(bllBase.getDownloadPath("", false) + item.tcDdpiPoacode);
                        }
                    }
                    else
                    {
                        // For options other than upload, a later item's non-"No Records" flag
                        // overwrites an earlier one, so only the last such message is returned.
                        if (!string.IsNullOrWhiteSpace(item.ErrorFlag) && item.ErrorFlag != "No Records") lcErrorMeassge = item.ErrorFlag;
                    }
                }
            }

            // lst1 is the same list as lstExch, so the serialized items carry the ErrorFlag and
            // split values set during the loop.
            List<ExchSpanMarginSC> lst1 = lstExch;
            byte[] File1 = null;
            if (lstZip != null && lstZip.Count > 0)
            {
                // The zip is built only when files were collected; otherwise File1 stays null.
                clsZipFile objReport = Compressor.createZip(bllBase.getFileName(), lstZip.ToArray());
                File1 = objReport.ZipStream;
            }

            List<ListContainer> llstResult1 = new List<ListContainer>();

            // Adds three things to the collection in this order: the serialized item list, the zip
            // bytes and the per-item row lists.
            llstResult1 = Compressor.AddCollection(Compressor.ExeByte(lst1, ""), File1, Compressor.ExeByte(llstReturns, ""));
            return Compressor.Execute(llstResult1);
        }

        /// <summary>
        /// Imports every item in lstExch without checking Nselect. Each item is uploaded, its
        /// TrType import runs for the given date, and its ErrorFlag is set. The updated list is
        /// then serialized into a clsZipFile. Exceptions here are rethrown rather than stored in
        /// ErrorFlag.
        /// </summary>
        public clsZipFile ImportBenTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            string lcErrors = string.Empty;
            string lcResult = string.Empty;
            try
            {
                foreach (var item in lstExch)
                {
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    string TempPath = importExchangeDal.UploadDataServer("", bllBase.getDownloadPath("", false) + item.NEWFILENAME, item.NEWFILENAME);
                    importExchangeDal = new dalImportExchange(CurrUserObj);
                    // TrType selects the transaction kind, and dirPathInfo.DirPath supplies the
                    // folder passed to the DAL.
                    lcResult = importExchangeDal.ImportBenTransaction(item.TrType, item.NEWFILENAME, dirPathInfo.DirPath, tdTransDate);
                    // The extracted error text becomes the item's ErrorFlag, and success is marked
                    // "No Records".
                    if (DAL.ErrorHelper.HasError(lcResult, out lcErrors))
                    {
                        item.ErrorFlag = lcErrors;
                    }
                    else
                    {
                        item.ErrorFlag = "No Records";
                    }
                }
                List<ExchSpanMarginSC> lst1 = lstExch;

                List<ListContainer> llstResult1 = new List<ListContainer>();

                // Only the item list is serialized, so the caller reads each item's status from
                // its ErrorFlag.
                llstResult1 = Compressor.AddCollection(Compressor.ExeByte(lst1, ""));
                clsZipFile objReport = Compressor.Execute(llstResult1);

                // The dispose calls run after Execute has already produced objReport.
                DisposeGenericList(ref lst1);
                DisposeGenericList(ref llstResult1);
                return objReport;
            }
            catch (Exception vExp)
            {
                throw vExp;
            }
            finally
            {

                // Runs on success and on the rethrow path alike.
                ReleaseDataAccess();
            }
        }
    }
}
