/*
 * Builds compressed result packages for the current user. Pledgee-security rows fetched for a
 * date, firm number and flag are mapped into letter models. Firm master rows are mapped into a
 * list. Both results go through Compressor.Execute with true, and the user object supplied at
 * construction is handed to each data-layer object created.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Model;

    public class bllNbfcLetters : BllDisposable
    {
        #region Constructor

        public bllNbfcLetters(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Each data-layer object is built from this value, so reassigning it affects later calls.
        /// </summary>
        public modUser currUserobj { get; set; }

        #endregion Properties

        #region Methods




        public clsZipFile getNbfcLetters(DateTime dtTodayDate, string tcNbfcFirmnumber, int tnUserdefined)
        {

            var lodt = new DAL.dalNbfcPledgeeSecurities(currUserobj).NBFCPledgee(dtTodayDate, tcNbfcFirmnumber, tnUserdefined);
            var lolist = this.GetNBFC(lodt);

            return Compressor.Execute(lolist, true);
        }

        public List<modNbfcLetters> GetNBFC(DataTable dt)
        {
            List<modNbfcLetters> l = null;
            // Columns are found by names looked up from the string table. Text fields pass through
            // bllBase.String with true and the stock total through bllBase.Double. Row order is
            // kept, and an empty table yields an empty list.
            l = dt.Rows.Cast<DataRow>()
            .Select(row => new modNbfcLetters
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CSCRIPCODE = bllBase.String(row[Reports.StringTable.Get(204161)], true),
                CISINCODE = bllBase.String(row[Reports.StringTable.Get(204532)], true),
                CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                CPANNUMBER = bllBase.String(row[Reports.StringTable.Get(316588)], true),
                CPROMOTERFLAG = bllBase.String(row[Reports.StringTable.Get(1118567)], true),
                CSCRIPCODE1 = bllBase.String(row[Reports.StringTable.Get(204140)], true),
                NTOTALSTOCKS = bllBase.Double(row[Reports.StringTable.Get(1118594)])
            })
            .ToList();
            return l;
        }
        public clsZipFile GetFirmNumber()
        {
            var lodt = new DAL.dalLDClassLibrary(this.currUserobj).GetFirmMaster(string.Empty);
            var lolist = bllCommon.FillGetFirmMasterSC(lodt);
            return Compressor.Execute(lolist, true);
        }
        #endregion Methods
    }
}
