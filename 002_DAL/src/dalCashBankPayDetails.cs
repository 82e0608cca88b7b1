/*
 * Builds the Oracle query text for a journal voucher lookup, quoting string literals through one
 * helper. The journal routine reads the voucher's group and number segments, looks up the matching
 * jvmaint number for the current user's firm and financial year, and rewrites the voucher number
 * inside the voucher and main journal strings.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalCashBankPayDetails
    {
        #region Variable Declaration

        private Model.modUser _currUserObj;
       
        #endregion

        #region Constructor
        

        #endregion

        #region Property Collection
        #endregion

        #region Sql Helper

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; null stays
        /// null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region Get Client gst charges


        #endregion

        #region To Get record existance for maker and checker


        #endregion

        #region Cash Bank Entry
        #endregion 

        #region Journal Entry
        private void AddVoucherNostoXml(ref JournalParam vJournalParam)
        {
            // The voucher needs at least seven characters, or Substring throws
            // ArgumentOutOfRangeException.
            string tcoldvoucher = vJournalParam.icjournalvoucher;
            string tcselectcheck = "select jvmaintnumber from jvmaint where FIRMNUMBER = " + _CurrUserObj.FirmNumber;
            tcselectcheck = tcselectcheck + " and FINANCIALYEAR = '" + SqlText(_CurrUserObj.FinancialYear) + "' and jvmaintnumber = substr('";
            tcselectcheck = tcselectcheck + SqlText(tcoldvoucher.Substring(2, 5)) + "',0,length('" + SqlText(tcoldvoucher.Substring(0, 2)) + "')) and bjvgrp='" + SqlText(tcoldvoucher.Substring(0, 2)) + "'";

            DataTable tdrrecord = new dalLDClassLibrary(_CurrUserObj).LD_DataTable(tcselectcheck, true);

            if (tdrrecord != null && tdrrecord.Rows.Count > 0)
            {
                // Keeps the first seven characters and appends the found number padded to seven
                // digits, e.g. "JV12345" plus 42 gives "JV123450000042".
                String tcnewvoucher = string.Format("{0}" + "{1}", tcoldvoucher.Substring(0, 7), tdrrecord.Rows[0][0].ToString().PadLeft(7, '0'));
                // With no matching row, both strings are left unchanged.
                vJournalParam.icjournalvoucher = vJournalParam.icjournalvoucher.Replace(tcoldvoucher, tcnewvoucher);
                vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace(tcoldvoucher, tcnewvoucher);
            }
        }

        #endregion
    }
}
