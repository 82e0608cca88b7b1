/*
 * Reads and saves per-firm records through dalRakshakAct for the user passed to the constructor,
 * and returns each result as a compressed RakshakActSC list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class bllRakshakAct : BllDisposable
    {
        public bllRakshakAct(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        public clsZipFile getFirmDetails()
        {
            List<RakshakActSC> lstRakshakActSC = new List<RakshakActSC>();
            DataTable getResult = new DAL.dalRakshakAct(this.CurrUserObj).getFirmDetails();
            lstRakshakActSC = fillRakshakActSC(getResult);
            return Compressor.Execute<List<RakshakActSC>>(lstRakshakActSC);
        }
        /// <summary>
        /// Maps each row to a RakshakActSC, and an empty table yields an empty list. The financial
        /// year joins cFinYear and cFinYearTo with a hyphen, so "2023" and "2024" give "2023-2024".
        /// </summary>
        private List<RakshakActSC> fillRakshakActSC(DataTable pdtbl)
        {
            List<RakshakActSC> lstRakshakActSC = new List<RakshakActSC>();

            lstRakshakActSC = (from DataRow dr in pdtbl.Rows
                               select new RakshakActSC
                               {
                                   cuserfirmcode = bllBase.String(dr["cUserFirmCode"], true),
                                   cfirmname = bllBase.String(dr["cFirmName"], true),
                                   cfinancialyear = bllBase.String(dr["cFinYear"], true) + '-' + bllBase.String(dr["cFinYearTo"], true)

                               }).ToList();

            return lstRakshakActSC;
        }
        /// <summary>
        /// The list returned by the data layer replaces the caller's list before compression. The
        /// result therefore reflects what the data layer hands back, not the input as given.
        /// </summary>
        public clsZipFile SaveRakshakDetails(List<RakshakActSC> lstRakshak)
        {
            lstRakshak = new DAL.dalRakshakAct(this.CurrUserObj).SaveRakshakDetails(lstRakshak);

            return Compressor.Execute<List<RakshakActSC>>(lstRakshak);
        }
    }
}
