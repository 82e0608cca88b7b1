/*
 * Loads short-margin client rows for a date range through the data layer, maps each row to a
 * ShortMarginClientSC with the bllBase converters, and returns the list compressed as a
 * clsZipFile. The user given to the constructor is passed on to the data-layer object, so it must
 * be set before getShortMarginCli runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    public class BLLShortMarginClient:BllDisposable
    {
        private modUser currUserObj { get; set; }


        public BLLShortMarginClient(modUser currUser)
        {
            currUserObj = currUser;
        }

        public clsZipFile getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            DataTable vDataTable = new DALShortMarginClient(currUserObj).getShortMarginCli(ldStartDate, ldEndDate);
            return Compressor.Execute(FillShortMarginClient(vDataTable));
        }

        private List<ShortMarginClientSC> FillShortMarginClient(DataTable vDataTable)
        {
            List<ShortMarginClientSC> vList = new List<ShortMarginClientSC>();
            // A null table or one with no rows yields an empty list rather than null, so the
            // compressor always receives a list.
            if (vDataTable != null)
            {
                if (vDataTable.Rows.Count > 0)
                {
                    vList = vDataTable.Rows.Cast<DataRow>().Select(d => new ShortMarginClientSC
                    {
                        DTRDATE = bllBase.DateTime(d["DTRDATE"]),
                        CCLIENTCODE = bllBase.String(d["CCLIENTCODE"], true),
                        NFINAMT = bllBase.Double(d["NFINAMT"]),
                        CSCHEMETYPE = bllBase.String(d["CSCHEMETYPE"], true),
                    }).ToList();
                }
            }

            return vList;
        }
    }



}
