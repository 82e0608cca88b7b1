/*
 * Lists day data rows for a date range and runs the delete-day process on them row by row.
 * GetDeleteDayData maps the data-layer table to tblDeleteDay items and returns them compressed.
 * The items come back to ExProcDelDayData, which calls the data layer once per item and writes
 * each outcome into that item's STATUS.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class bllDeleteDayData : BllDisposable
    {
        public bllDeleteDayData(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        public clsZipFile GetDeleteDayData(DateTime tdStartdate, DateTime tdEnddate, string tcFormoption,string tcFirmnumber)
        {
            DataTable lotbl = new dalDeleteDayData(CurrUserObj).getDeleteDayData(tdStartdate, tdEnddate, tcFormoption, tcFirmnumber);
            List<tblDeleteDay> lstTransactionsdetails = GetListTransactiondet(lotbl);
            return Compressor.Execute<List<tblDeleteDay>>(lstTransactionsdetails);
        }

        public static List<tblDeleteDay> GetListTransactiondet(DataTable vDataTable)
        {
            List<tblDeleteDay> lsttblDeleteDay = null;
            lsttblDeleteDay = (from r in vDataTable.Rows.Cast<DataRow>()
                               select new tblDeleteDay
                               {
                                   // An nsel value of 1 becomes true and any other number becomes
                                   // false. Convert.ToInt32 throws on a DBNull value, so the
                                   // column must be filled.
                                   _NSEL = (Convert.ToInt32(r["nsel"]) == 1 ? true : false),
                                   _EXCHCODE = bllBase.String(r["exchcode"], true),
                                   _GROUPNAME = bllBase.String(r["groupname"], true),
                                   _VALLAN = bllBase.Double(r["vallan"]),
                                   _SETTLEVALLAN = bllBase.Double(r["settlevallan"]),
                                   _OPDATE = bllBase.DateTime(r["opdate"]),
                                   _CLDATE = bllBase.DateTime(r["cldate"]),
                                   _GROUPCODE = bllBase.String(r["groupcode"], true),
                                   STATUS = ""
                               }).ToList();

            return lsttblDeleteDay;
        }

        public List<tblDeleteDay> ExProcDelDayData(List<tblDeleteDay> vDelDemaEntyExParm,DateTime tdStartDate,string TerminalNo,string TranType)
        {
            foreach (tblDeleteDay tblRow in vDelDemaEntyExParm)
            {
                string result = new dalDeleteDayData(CurrUserObj).ExProcDeleteDayData(tblRow, tdStartDate, TerminalNo, TranType);
                string outvalue = string.Empty; ;
                // A result of "SUCCESS" marks the row as processed; otherwise HasError supplies
                // the message. A non-SUCCESS result that HasError does not flag is also marked as
                // processed successfully.
                if (result != "SUCCESS" && ErrorHelper.HasError(result, out outvalue))
                {
                    tblRow.STATUS = outvalue;
                }
                else
                    tblRow.STATUS = "Processed Successfully...";
            }

            // The same list is returned, with STATUS set in place on every item.
            return vDelDemaEntyExParm;
        }
    }
}
