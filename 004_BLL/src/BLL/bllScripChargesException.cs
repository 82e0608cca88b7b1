/*
 * Loads, searches and updates scrip charges exception records for the current user. Reads first
 * log a search-history entry, then fetch rows through dalScripChargesException, map each DataTable
 * row into a GetScripChargesException object, and return the list compressed by
 * Compressor.Execute. tcOption picks one of three row mappings: "AllConSettlement",
 * "MobileTrading", or any other value, which the code treats as F&O trading. Updates go to the
 * DAL, and an error it reports is raised as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Transactions;
using Model;
using DAL;

namespace BLL
{
    public class bllScripChargesException : BllDisposable
    {
        public bllScripChargesException(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Set once by the constructor and handed to every DAL object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// The history entry is written before the data is read. tcOptionType only appears in the
        /// history text, while tcOption goes to the DAL and chooses the mapping.
        /// </summary>
        public clsZipFile GetScripChgsException(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord,
            string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOptionType, string tcOption)
        {
            DataSet lObjDataSet;

            // Used to Manage Access History
            if (tcOption == "AllConSettlement")
            {
                string lcSearchText = @"Search By Dropdown In All Contract Note Settlement : " + tcOptionType + @" where ";
                string lcIndexFields = "Scrip Charges Exception";
                int lnParam = 2958;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcIndexFields, lcSearchText, lnParam);
            }
            else if (tcOption == "MobileTrading")
            {
                string lcSearchText = @"Search By Dropdown In A Mobile Trading : " + tcOptionType + @" where ";
                string lcIndexFields = "Scrip Charges Exception";
                int lnParam = 2712;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcIndexFields, lcSearchText, lnParam);
            }
            else // F&O Trading
            {
                // Any tcOption other than the two names above lands here, including null. Each
                // branch passes its own fixed parameter number to OptionHistory.
                string lcSearchText = @"Search By Dropdown In F&O Trading : " + tcOptionType + @" where ";
                string lcIndexFields = "Scrip Charges Exception";
                int lnParam = 1641;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(lcIndexFields, lcSearchText, lnParam);
            }

            // The DAL sets vCount through the out parameter; the next step may replace it.
            lObjDataSet = new dalScripChargesException(this.CurrUserObj).GetScripChgsException(vRecordnumber, AllRecords,
                out vCount, SearchRecord, lcExchCode, lcScripCode, ldStart_date, tcOption);

            // When the DAL returns a second table, the total count comes from row 0, column 0 of
            // that table. For example, a second table holding 250 sets vCount to 250. With a
            // single table, the DAL's own count stays.
            if (lObjDataSet.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(lObjDataSet.Tables[1].Rows[0][0]);
            }

            // Only the first table becomes the returned list.
            return Compressor.Execute<List<GetScripChargesException>>(this.CreateList(lObjDataSet.Tables[0], tcOption), true);
        }

        /// <summary>
        /// Unlike GetScripChgsException, no history entry is written. The rows are mapped by the
        /// same tcOption rules.
        /// </summary>
        public clsZipFile SearchScripChgsException(string lcSearchstring, string lcSubString, string tcOption)
        {
            DataTable lObjDataTable = null;

            lObjDataTable =
                new dalScripChargesException(this.CurrUserObj).SearchScripChgsException(lcSearchstring, lcSubString,
                    tcOption);

            return Compressor.Execute<List<GetScripChargesException>>(this.CreateList(lObjDataTable, tcOption), true);
        }

        /// <summary>
        /// Builds one object per row, with the set of fields chosen by tcOption. An empty table
        /// yields an empty list, not null. Columns guarded by Columns.Contains are optional. The
        /// unguarded ones, such as NRECORDNO, must exist, because the DataRow indexer throws
        /// ArgumentException for an unknown column name.
        /// </summary>
        private List<GetScripChargesException> CreateList(DataTable tObjDataTable, string tcOption)
        {
            List<GetScripChargesException> lRetList = null;

            try
            {
                if (tcOption == "AllConSettlement")
                {
                    lRetList = (from DataRow lrow_Data in tObjDataTable.Rows
                                select new GetScripChargesException()
                                {
                                    // A missing optional column falls back to "" for text and "0"
                                    // for the charge amounts.
                                    CSYMBOL = lrow_Data.Table.Columns.Contains("CSYMBOL") ? bllBase.String(lrow_Data["CSYMBOL"]) : "",
                                    NFUTCHARGES = lrow_Data.Table.Columns.Contains("NFUTCHARGES") ? bllBase.String(lrow_Data["NFUTCHARGES"]) : "0",
                                    NOPTCHARGES = lrow_Data.Table.Columns.Contains("NOPTCHARGES") ? bllBase.String(lrow_Data["NOPTCHARGES"]) : "0",
                                    DVALIDUPTO = BLLConverter.GetDateTime(lrow_Data, "DVALIDUPTO"),
                                    NRECORDNO = bllBase.Int32(lrow_Data["NRECORDNO"]),
                                    EXCHANGE = lrow_Data.Table.Columns.Contains("EXCHANGE") ? bllBase.String(lrow_Data["EXCHANGE"]) : "",
                                }).ToList();
                }
                else if (tcOption == "MobileTrading")
                {
                    lRetList = (from DataRow lrow_Data in tObjDataTable.Rows
                                select new GetScripChargesException()
                                {
                                    // The ?? "" turns a null from bllBase.String into an empty
                                    // string, so these fields are never null.
                                    EXCHANGE = lrow_Data.Table.Columns.Contains("EXCHANGE") ? bllBase.String(lrow_Data["EXCHANGE"]) ?? "" : "",
                                    SCODE = bllBase.String(lrow_Data["SCODE"]),
                                    SNAME = bllBase.String(lrow_Data["SNAME"]),
                                    STARTDATE = bllBase.DateTime(lrow_Data["STARTDATE"]),
                                    ENDDATE = bllBase.DateTime(lrow_Data["ENDDATE"]),
                                    RECORDDATE = lrow_Data.Table.Columns.Contains("RECORDDATE") ? bllBase.DateTime(lrow_Data["RECORDDATE"]) != DateTime.MinValue ? bllBase.DateTime(lrow_Data["RECORDDATE"]) : (DateTime?)null : (DateTime?)null,
                                    PURCHASERATE = bllBase.Double(lrow_Data["PURCHASERATE"]),
                                    CUTOFFRATE = bllBase.Double(lrow_Data["CUTOFFRATE"]),
                                    CUTOFFRATETIME = lrow_Data.Table.Columns.Contains("CUTOFFRATETIME") ? this.FormatTime(bllBase.String(lrow_Data["CUTOFFRATETIME"])) : "",
                                    inonlyledgercredit = bllBase.Double(lrow_Data["inonlyledgercredit"]),

                                    inblockpercentage = bllBase.Double(lrow_Data["inblockpercentage"]),
                                    BOKKTYPE = bllBase.String(lrow_Data["BOKKTYPE"]),
                                    BOKKTYPENAME = bllBase.String(lrow_Data["BOKKTYPENAME"]),

                                    CHARGECODE = lrow_Data.Table.Columns.Contains("CHARGECODE") ? bllBase.String(lrow_Data["CHARGECODE"]) ?? "" : "",
                                    INTERNALDESCRIPTION = lrow_Data.Table.Columns.Contains("INTERNALDESCRIPTION") ? bllBase.String(lrow_Data["INTERNALDESCRIPTION"]) ?? "" : "",
                                    NRECORDNO = bllBase.Int32(lrow_Data["NRECORDNO"]),
                                    inonlypoaclients = bllBase.Double(lrow_Data["inonlypoaclients"]),
                                }).ToList();
                }
                else
                {
                    // The F&O mapping fills only the identity, date and charge-code fields. The
                    // rate and percentage fields keep their defaults.
                    lRetList = (from DataRow lrow_Data in tObjDataTable.Rows
                                select new GetScripChargesException()
                                {
                                    EXCHANGE = lrow_Data.Table.Columns.Contains("EXCHANGE") ? bllBase.String(lrow_Data["EXCHANGE"]) ?? "" : "",
                                    SCODE = bllBase.String(lrow_Data["SCODE"]),
                                    SNAME = bllBase.String(lrow_Data["SNAME"]),
                                    STARTDATE = bllBase.DateTime(lrow_Data["STARTDATE"]),
                                    ENDDATE = bllBase.DateTime(lrow_Data["ENDDATE"]),
                                    CHARGECODE = lrow_Data.Table.Columns.Contains("CHARGECODE") ? bllBase.String(lrow_Data["CHARGECODE"]) ?? "" : "",
                                    INTERNALDESCRIPTION = lrow_Data.Table.Columns.Contains("INTERNALDESCRIPTION") ? bllBase.String(lrow_Data["INTERNALDESCRIPTION"]) ?? "" : "",
                                    NRECORDNO = bllBase.Int32(lrow_Data["NRECORDNO"])
                                }).ToList();
                }
            }
            finally
            {
            }
            // The finally block is empty, so any mapping exception reaches the caller.
            return lRetList;
        }

        /// <summary>
        /// A message that starts with "Your Record has been " skips ErrorHelper.HasError because of
        /// short-circuit evaluation, so the method returns the empty lcError rather than the
        /// success text. Other messages are checked by HasError. A detected error is thrown with
        /// the extracted text; otherwise the method returns whatever HasError put into lcError.
        /// </summary>
        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption)
        {
            var lcErrorMessage = new dalScripChargesException(this.CurrUserObj).GetScripChgsExceptionUpdate(vScripChgsExceptionParam, UserAction, tcOption);

            var lcError = string.Empty;
            if (!lcErrorMessage.StartsWith("Your Record has been ") && ErrorHelper.HasError(lcErrorMessage, out lcError))
                throw new Exception(lcError);
            else
                return lcError;
        }
        /// <summary>
        /// Returns the input unchanged unless it is null, empty or whitespace, which give "". For
        /// example, "10:30" stays "10:30" and "   " becomes "".
        /// </summary>
        private string FormatTime(string time)
        {
            // Define a variable to hold the formatted time
            string formattedTime = string.Empty;

            // Check if the input time string is not null or empty
            if (!string.IsNullOrWhiteSpace(time))
            {
                formattedTime = time;
            }

            return formattedTime;
        }
    }
}
