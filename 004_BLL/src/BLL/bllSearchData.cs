/*
 * Runs a client search for a filter string and returns the matching rows as a packed clsZipFile.
 * getSeachDetail builds a dalSearchMaster with the user given to the constructor. It maps the
 * returned table to getSearchData objects and compresses that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public class bllSearchData : BllDisposable
    {
        modUser CurrUserObj;

        public bllSearchData(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Copies each column into the property of the same name, one object per row.
        /// DACCOUNTOPENDON also goes through String, so the date reaches callers as text. A null
        /// table gives a null list.
        /// </summary>
        List<getSearchData> GetClientSearchData(System.Data.DataTable DtTable)
        {
            List<getSearchData> vList = null;
            try
            {
                if (DtTable != null)
                {

                    vList = (from System.Data.DataRow row in DtTable.Rows
                             select
                             (new getSearchData
                             {
                                 CCLIENTCODE = String(row["CCLIENTCODE"]),
                                 CCLIENTNAME = String(row["CCLIENTNAME"]),
                                 CCOMMONBRANCHCODE = String(row["CCOMMONBRANCHCODE"]),
                                 CTERMINALID = String(row["CTERMINALID"]),
                                 CPANNUMBER = String(row["CPANNUMBER"]),
                                 CEMAILADDRESS = String(row["CEMAILADDRESS"]),
                                 CMOBILENUMBER = String(row["CMOBILENUMBER"]),
                                 DACCOUNTOPENDON = String(row["DACCOUNTOPENDON"]),

                             })).ToList();
                }
            }
            finally
            { }

            return vList;
        }
        public clsZipFile getSeachDetail(string lcFilter)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // lcFilter is passed to the DAL unchanged.
            dt = new DAL.dalSearchMaster(CurrUserObj).SearchMaster(lcFilter);
            return Compressor.Execute(GetClientSearchData(dt), true, false);
        }

     

    }
}
