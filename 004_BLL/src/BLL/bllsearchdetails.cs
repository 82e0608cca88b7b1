/*
 * Fetches the cash and bank payment client search rows for a filter and branch, shapes them with
 * bllCommon.FillSearchSC, and returns them compressed by Compressor.Execute.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;
using Model;
using System.IO.Compression;

namespace BLL
{
    public class bllSearchDetails : BllDisposable
    {
        public bllSearchDetails(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        public clsZipFile CashBankPay(string vFilter, string vBranchCode)
        {
            DataTable dtb = new DataTable();

            dtb = new DAL.dalLDClassLibrary(CurrUserObj).getCashBankPayClientSearchList(vFilter, vBranchCode);
            return Compressor.Execute(bllCommon.FillSearchSC(dtb));

        }
    }
}
