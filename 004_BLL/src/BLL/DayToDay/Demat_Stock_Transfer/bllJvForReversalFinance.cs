/*
 * Builds reversal journal voucher data for a range of voucher numbers. The data layer both returns
 * the rows and writes an output file into the download folder. The rows come back compressed as
 * the return value, and the written file comes back as zip data through an out parameter. An empty
 * result is raised as an exception rather than returned as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Model;
using DAL.DayToDay;

namespace BLL.DayToDay.Demat_Stock_Transfer
{

    /// <summary>
    /// Holds the current user for the object's lifetime and hands it to every data-layer call, so
    /// one instance serves one user.
    /// </summary>
    public class bllJvForReversalFinance : BllDisposable
    {
        public bllJvForReversalFinance(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// The return value is the compressed list of voucher rows, while vFileDetail carries the
        /// file the data layer wrote, read back from the download folder. Date, series, exchange
        /// and narration values pass straight through to the data layer.
        /// </summary>
        public clsZipFile GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out clsZipFile vFileDetail)
        {
            List<modJvForReversalFinance> lstOut = new List<modJvForReversalFinance>();

            vFileDetail = new clsZipFile();
            String cFilePath = String.Empty;
            // This one folder is both the data layer's output location and the prefix later
            // stripped from the returned path, so the two stay consistent.
            string dBDestinationPath = bllBase.getDownloadPath("", false);
            DataTable dt = new dalJvForReversalFinance(CurrUserObj).GetJvForReversalFinance(tcStartJvnumber, tcEndJvnumber, dBDestinationPath, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, out cFilePath);

            // Null and zero rows are treated alike and stop the call before any file is looked up.
            if (dt == null || dt.Rows.Count == 0) { throw new Exception("Sorry!! No Records Found for your Search"); }
            lstOut = dt_To_List(dt);

            // Reduces the full path to a bare file name. With a folder of D:\Out\ and a path of
            // D:\Out\JV1.txt, the folder is removed and any remaining backslashes are dropped,
            // leaving JV1.txt. This relies on the data layer having set cFilePath.
            string lcAcceptFileName = cFilePath.ToString().Replace(dBDestinationPath, "").Replace("\\", "");

            vFileDetail = bllCommon.getZipData(lcAcceptFileName, dBDestinationPath, "\\");

            return Compressor.Execute<List<modJvForReversalFinance>>(lstOut, true, false, "");
        }



        /// <summary>
        /// Maps each row by column name through BLLConverter. It returns null rather than an empty
        /// list when there are no rows, a case the caller never reaches because it rejects empty
        /// tables first.
        /// </summary>
        private List<modJvForReversalFinance> dt_To_List(DataTable dt)
        {
            List<modJvForReversalFinance> lstOut = null;
            if (dt.Rows.Count > 0)
                lstOut = dt.Rows.Cast<DataRow>().Select(im =>
                                                    new modJvForReversalFinance()
                                                    {
                                                        cVoucherno = BLLConverter.GetString(im, "cVoucherno"),
                                                        dRequestdate = BLLConverter.GetDateTime(im, "dRequestdate"),
                                                        cExchange = BLLConverter.GetString(im, "cExchange"),
                                                        nVallan = BLLConverter.GetInt32(im, "nVallan"),
                                                        cBooktype = BLLConverter.GetString(im, "cBooktype"),
                                                        cBranchcode = BLLConverter.GetString(im, "cBranchcode"),
                                                        cSpecial = BLLConverter.GetString(im, "cSpecial"),
                                                        cAccountcode = BLLConverter.GetString(im, "cAccountcode"),
                                                        nVoucheramount = BLLConverter.GetInt32(im, "nVoucheramount"),
                                                        cVoucherDrcr = BLLConverter.GetString(im, "cVoucherDrcr"),
                                                        cNarration1 = BLLConverter.GetString(im, "cNarration1"),
                                                        cNarration2 = BLLConverter.GetString(im, "cNarration2"),
                                                        cNarration3 = BLLConverter.GetString(im, "cNarration3"),
                                                        cNarration4 = BLLConverter.GetString(im, "cNarration4"),
                                                        nEntrytype = BLLConverter.GetInt32(im, "nEntrytype"),
                                                        nProductcode = BLLConverter.GetInt32(im, "nProductcode"),
                                                        nSubproductcode = BLLConverter.GetInt32(im, "nSubproductcode"),
                                                        nInvoicenumber = BLLConverter.GetInt32(im, "nInvoicenumber"),
                                                        nIncomeFlag = BLLConverter.GetInt32(im, "nIncomeFlag"),
                                                        nRevInvoicenumber = BLLConverter.GetInt32(im, "nRevInvoicenumber")

                                                    }).ToList();


            return lstOut;
        }
    }
}
