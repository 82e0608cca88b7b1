/*
 * Turns a table of reconciliation counts into a text report, submits it and turns the reply into a
 * DataTable; a separate method hands out a per-day counter kept in a text file. BuildReportTable
 * first reshapes the columns by reordering, renaming them to dates and removing some. It then
 * reads configuration and a token through a bllBeneficiaryHolding helper and writes the report
 * under the download path. It uploads the report in one of two ways depending on the product code,
 * saves the raw reply beside it, and either checks a response code or converts the reply to a data
 * set. getSeqNo shares no state with it.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;


namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable 
    {
        /// <summary>
        /// dtbData is changed in place. The method returns the table parsed from a successful coded
        /// reply, the first table of a data-set reply, or the reshaped input when that data set is
        /// null or empty; otherwise it throws.
        /// </summary>
        private DataTable BuildReportTable(DataTable dtbData, DateTime dtWorkingDate, string strProduct)
        {
            string strProductCode = Reports.StringTable.Get(384387);
            // For TZR the three cutoff and total columns must all exist: a missing name makes the
            // indexer return null and the SetOrdinal call fails.
            if (strProduct == "TZR")
            {
                dtbData.Columns["CUTOFF DT"].SetOrdinal(0);
                dtbData.Columns["CUTOFF"].SetOrdinal(1);
                dtbData.Columns["TOTAL WORK CNT"].SetOrdinal(2);

                // The dd-MM-yyyy form of dtWorkingDate labels the T-date count column, or the T_0
                // column when there is no T-date column.
                if (dtbData.Columns.Contains("YES_T_DATE_CNT")) dtbData.Columns["YES_T_DATE_CNT"].ColumnName = dtWorkingDate.ToString("dd-MM-yyyy");
                else if (dtbData.Columns.Contains("YES_T_0_CNT")) dtbData.Columns["YES_T_0_CNT"].ColumnName = dtWorkingDate.ToString("dd-MM-yyyy");

                if (dtbData.Columns.Contains("KEYWORD")) dtbData.Columns.Remove("KEYWORD");
            }
            else
            {
                if (dtbData.Columns.Contains("YES_T_DATE_CNT")) dtbData.Columns["YES_T_DATE_CNT"].ColumnName = dtWorkingDate.ToString("dd-MM-yyyy");

            }

            string strNSDLConfig, strCDSLCount, strFilePath;
            bllBeneficiaryHolding objComm = new bllBeneficiaryHolding(CurrUserObj);

            // When balances are skipped, every offset column still under its original name is
            // dropped. A T_0 column already renamed at the TZR step survives.
            if (SkipBalances)
            {
                if (dtbData.Columns.Contains("YES_T_5_CNT"))
                    dtbData.Columns.Remove("YES_T_5_CNT");

                if (dtbData.Columns.Contains("YES_T_4_CNT"))
                    dtbData.Columns.Remove("YES_T_4_CNT");

                if (dtbData.Columns.Contains("YES_T_3_CNT"))
                    dtbData.Columns.Remove("YES_T_3_CNT");

                if (dtbData.Columns.Contains("YES_T_2_CNT"))
                    dtbData.Columns.Remove("YES_T_2_CNT");

                if (dtbData.Columns.Contains("YES_T_1_CNT"))
                    dtbData.Columns.Remove("YES_T_1_CNT");

                if (dtbData.Columns.Contains("YES_T_0_CNT"))
                    dtbData.Columns.Remove("YES_T_0_CNT");
            }
            else
            {
                // Offsets count backwards from the working date: T_5 is one day earlier and T_1
                // five days earlier. For example, with a working date on the 10th, YES_T_5_CNT
                // becomes the 9th and YES_T_1_CNT the 5th. T_0 is left as is here.
                if (dtbData.Columns.Contains("YES_T_5_CNT"))
                {
                    DataColumn objData = dtbData.Columns["YES_T_5_CNT"];
                    objData.ColumnName = dtWorkingDate.AddDays(-1).ToString("dd-MM-yyyy");
                }

                if (dtbData.Columns.Contains("YES_T_4_CNT"))
                {
                    DataColumn objData = dtbData.Columns["YES_T_4_CNT"];
                    objData.ColumnName = dtWorkingDate.AddDays(-2).ToString("dd-MM-yyyy");
                }

                if (dtbData.Columns.Contains("YES_T_3_CNT"))
                {
                    DataColumn objData = dtbData.Columns["YES_T_3_CNT"];
                    objData.ColumnName = dtWorkingDate.AddDays(-3).ToString("dd-MM-yyyy");
                }

                if (dtbData.Columns.Contains("YES_T_2_CNT"))
                {
                    DataColumn objData = dtbData.Columns["YES_T_2_CNT"];
                    objData.ColumnName = dtWorkingDate.AddDays(-4).ToString("dd-MM-yyyy");
                }

                if (dtbData.Columns.Contains("YES_T_1_CNT"))
                {
                    DataColumn objData = dtbData.Columns["YES_T_1_CNT"];
                    objData.ColumnName = dtWorkingDate.AddDays(-5).ToString("dd-MM-yyyy");
                }
            }

            // Both values are keyed by the product code. The first is the base of the upload
            // address in both branches, and the second is only used in the non-IND branch.
            strNSDLConfig = objComm.getConfigDet("NSDLIP", strProductCode);
            strCDSLCount = objComm.getConfigDet("CDSLIP", strProductCode);
            string strDPID = string.Empty;
            string strProdColname = Reports.StringTable.Get(467482);
            // The first row of this lookup, filtered by firm number and financial year, supplies
            // the prefix of the file name. With no rows the prefix is empty and the name starts
            // with AcctRecon.
            DataTable dtbDPID = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Reports.StringTable.Get(467334) + CurrUserObj.FirmNumber + " And Branchyear=" + CurrUserObj.FinancialYear + Reports.StringTable.Get(10841), true);
            if (dtbDPID != null && dtbDPID.Rows.Count > 0) strDPID = Convert.ToString(dtbDPID.Rows[0][strProdColname]).Trim();

            string strExt = ".rpt";
            // A token set in web configuration takes precedence; getToken is only asked when that
            // value is blank.
            string strToken = bllBase.WebConfigDirectVal("jwt_token_nsdl");
            if (string.IsNullOrWhiteSpace(strToken)) strToken = objComm.getToken(strProductCode);

            strFilePath = bllBase.getDownloadPath("", false) + strDPID + "AcctRecon_DPM_CMR_" + dtWorkingDate.ToString("yyyyMMdd") + ".rpt";

            // These renames run after the TZR reorder, so the cutoff and total columns keep their
            // leading positions under their new headers.
            if (dtbData.Columns.Contains(Reports.StringTable.Get(462425))) dtbData.Columns.Remove(Reports.StringTable.Get(462425));
            if (dtbData.Columns.Contains(Reports.StringTable.Get(131321))) dtbData.Columns.Remove(Reports.StringTable.Get(131321));
            if (dtbData.Columns.Contains(Reports.StringTable.Get(131357))) dtbData.Columns.Remove(Reports.StringTable.Get(131357));
            if (dtbData.Columns.Contains("CUTOFF DT")) dtbData.Columns["CUTOFF DT"].ColumnName = Reports.StringTable.Get(467534);
            if (dtbData.Columns.Contains("CUTOFF")) dtbData.Columns["CUTOFF"].ColumnName = Reports.StringTable.Get(467565);
            if (dtbData.Columns.Contains("TOTAL WORK CNT")) dtbData.Columns["TOTAL WORK CNT"].ColumnName = Reports.StringTable.Get(467574);

            string strHeader = @"* | 000022261990000003100001  62799 181113   13      23681720500 NSDL 1.0 D1.0 10001911016          |" + "\n";

            // The body comes from TableToText, placed between the fixed header line and a trailing
            // string.
            string strContent = strHeader + TableToText(dtbData) + Reports.StringTable.Get(35653);

            // AppendAllText would add to an earlier run's file, so the old file is deleted first
            // to leave only this report.
            if (System.IO.File.Exists(strFilePath)) System.IO.File.Delete(strFilePath);
            System.IO.File.AppendAllText(strFilePath, strContent);

            #region Compression & write claim file in to the local folder

            byte[] objBytes = null;
            string strResult = string.Empty;

            // For IND the report is zipped under its name without extension and the bytes are
            // posted; .Result blocks until the asynchronous call completes. Other codes gunzip the
            // file and pass the path with strExt appended to test_2.
            if (strProductCode == "IND")
            {
                clsZipFile objZipF = Compressor.createZip(System.IO.Path.GetFileNameWithoutExtension(strFilePath), new[] { strFilePath });
                objBytes = objZipF.ZipStream;
                strResult = objComm.callasync(objBytes, strNSDLConfig + "=1&TransactionType=AcctRecon_DPM_CMR",
                    strToken, strFilePath + strExt
                    , strProductCode, "", "", "").Result;
            } else
            {
                System.IO.FileInfo objfile = new System.IO.FileInfo(strFilePath);
                objComm.GunZip(objfile);
                objBytes = System.IO.File.ReadAllBytes(strFilePath + strExt);
                strResult = objComm.test_2(strNSDLConfig + Reports.StringTable.Get(467697) + strCDSLCount, strToken, strFilePath + strExt);
            }

            // The reply is saved next to the report, with .rpt replaced by _Response.txt, before
            // it is checked, so even a blank reply is kept.
            if (System.IO.File.Exists(strFilePath.Replace(".rpt", "_Response.txt")))
                System.IO.File.Delete(strFilePath.Replace(".rpt", "_Response.txt"));
            System.IO.File.AppendAllText(strFilePath.Replace(".rpt", "_Response.txt"), strResult);

            #endregion

            if (string.IsNullOrWhiteSpace(strResult)) throw new Exception("Response not Recd");

            // The 17-character wrapper means responseCode must appear within the first 33
            // characters of the reply to pass the 50-character check.
            strResult = "{'responseData':[" + strResult + "]}";
            if (!string.IsNullOrWhiteSpace(strResult) && strResult.Length > 50 &&
                strResult.Substring(0, 50).Contains("responseCode"))
            {
                dtbData = objComm.JsonStringToDataTable(strResult);
                string strResponseStatus = string.Empty;
                string strResponseCode = string.Empty;
                if (dtbData != null && dtbData.Rows.Count > 0)
                {
                    if (dtbData.Columns.Contains("responseCode")) strResponseCode = Convert.ToString(dtbData.Rows[0]["responseCode"]);
                    if (dtbData.Columns.Contains("status")) strResponseStatus = (string)dtbData.Rows[0]["status"];
                    if (dtbData.Columns.Contains("responseCode")) strResponseCode = Convert.ToString(dtbData.Rows[0]["responseCode"]); ;
                    if (dtbData.Columns.Contains("status")) strResponseStatus = (string)dtbData.Rows[0]["status"];
                    // A Failed status is replaced by the text ResponseStatus gives for the code.
                    if (!string.IsNullOrWhiteSpace(strResponseStatus) && strResponseStatus.Trim() == "Failed") strResponseStatus = objComm.ResponseStatus(strResponseCode);
                }
                // Any code other than 000 throws, including an empty code when the table has no
                // responseCode column or no rows.
                if (strResponseCode != "000") throw new Exception("NSDL gave an Error in Processing:" + strResponseCode + ", " + strResponseStatus);
            }
            else
            {
                System.Data.DataSet objSet = objComm.NewtonsoftConvertDataSet(strResult);
                if (objSet != null && objSet.Tables.Count > 0) dtbData = objSet.Tables[0];
            }

            return dtbData;

        }




        /// <summary>
        /// The counter file is named from FileName and today's yyyyMMdd in the application base
        /// directory, so numbering restarts at 1 each day.
        /// </summary>
        public int getSeqNo(string FileName = "SegAlloc")
        {
            int mySeqNo = 1;
            string f = @"{0}seqno{1}.txt".Replace("seqno", FileName);
            string d = AppDomain.CurrentDomain.BaseDirectory;
            string strPath = ""; System.DateTime d1 = DateTime.Now;
            strPath = string.Format(f, d, d1.ToString("yyyyMMdd"));
            // A file holding 7 yields 8, and 8 is written back. Unparseable text leaves 0, so 1 is
            // returned. A whitespace-only file returns 1 without being rewritten.
            if (System.IO.File.Exists(strPath))
            {
                string strText = System.IO.File.ReadAllText(strPath);
                if (!string.IsNullOrWhiteSpace(strText))
                {
                    bool b = int.TryParse(strText, out mySeqNo);
                    mySeqNo += 1;
                    System.IO.File.WriteAllText(strPath, mySeqNo.ToString());
                }
            }
            else
                System.IO.File.WriteAllText(strPath, mySeqNo.ToString());

            return mySeqNo;
        }
    }

}
