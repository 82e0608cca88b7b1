/*
 * Serves an ODIN var margin master. OdinMarginDataView logs the visit under form 2118, reads the
 * margin rows, maps them to entries and returns them compressed together with a total count.
 * odinMarginSave forwards the save parameters to the data layer and returns its reply.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllOdinVarMargin : BllDisposable
    {
        public bllOdinVarMargin(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get; set; }

        public clsZipFile OdinMarginDataView(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount)
        {
            string tcOptionText = "Visited ODIN Var Margin master. Menu: " + tcOptionType + " ODIN Var Margin.";
            string tcUserName = "PUBLIC";
            int tnFormNumber = 2118;
            new dalLDClassLibrary(currUserobj).OptionHistory(tcUserName, tcOptionText, tnFormNumber, "", "", "", 0, true, 1);
            DataSet dsOdinMarginData = new dalOdinVarMargin(currUserobj).OdinMarginData(RecordNum, AllRecords);
            // vcount stays 0 when the dataset is null or has only one table. When a second table
            // exists, its first cell supplies the total.
            vcount = 0;
            if (dsOdinMarginData != null)
            {
                if (dsOdinMarginData.Tables.Count > 1)
                {
                    vcount = Convert.ToInt32(dsOdinMarginData.Tables[1].Rows[0][0]);
                }
                return Compressor.Execute(FillToEntityList(dsOdinMarginData.Tables[0]), true, false, "");
            }
            else
                return null;

        }
        /// <summary>
        /// Maps ROWNUM to the row number, CGROUPCODE to the group code and VARMARGIN to a double
        /// margin, one entry per row.
        /// </summary>
        List<modOdionVarMargin> FillToEntityList(DataTable arg)
        {
            List<modOdionVarMargin> Result = new List<modOdionVarMargin>();
            try
            {
                Result = arg.Rows.Cast<DataRow>().Select(row => new modOdionVarMargin
                {
                    NROWNUMBER = bllBase.Int32(row["ROWNUM"]),
                    CGROUPCODE = bllBase.String(row["CGROUPCODE"], true),
                    NVARMARGIN = bllBase.Double(row["VARMARGIN"]),
                }).ToList();
            }
            finally
            {
            }
            return Result;
        }

        /// <summary>
        /// cCalledFor is passed through unchanged. The data layer's string is returned without any
        /// error check in this method.
        /// </summary>
        public string odinMarginSave(modOdionVarMarginParam modOdionVarMarginparam, string cCalledFor)
        {
            string sResult = new dalOdinVarMargin(currUserobj).odinMarginSave(modOdionVarMarginparam, cCalledFor);
            return sResult;
        }
    }
}
