/*
 * Reads operator names through the data layer and resets the session of a single operator.
 * GetDetail maps each row's COPERATOR to a modResetSession and returns the list compressed.
 * saveResetSession passes the operator straight to the data layer and returns its result string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;

namespace BLL
{
    public class bllResetSession : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        public bllResetSession(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile GetDetail()
        {
            // The empty table made here is replaced at once by the data layer's table.
            DataTable dt = new DataTable();
            dt = new DAL.dalResetSession(CurrUserObj).GetDetail();
            List<modResetSession> olist = FillModel(dt);
            return Compressor.Execute(olist, true);
        }
        private List<modResetSession> FillModel(DataTable dt)
        {
            // Each row yields an item holding only its operator name; an empty table gives an
            // empty list.
            List<modResetSession> olist = null;
            olist = dt.Rows.Cast<DataRow>().Select(k => new modResetSession
            {
                COPERATOR = bllBase.String(k["COPERATOR"])
            }).ToList();
            return olist;
        }
        public string saveResetSession(string Coperator)
        {
            return new DAL.dalResetSession(CurrUserObj).saveResetSession(Coperator);
        }
    }
}
