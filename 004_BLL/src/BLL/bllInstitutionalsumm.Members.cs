using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

// Members of bllInstitutionalsumm that its callers use and no file holds, written from those callers.
namespace BLL
{
    public partial class bllInstitutionalsumm
    {
        /// <summary>The round-off client trades of the order-wise query, one a row, through the row mapper of DelegateCache.</summary>
        private List<RoundOffClientTrade> listRoundOffClientTrade(DataTable vDatatable)
        {
            DelegateCache loCache = new DelegateCache();
            return vDatatable.Rows.Cast<DataRow>().Select(loCache.MapRoundOffTrade).ToList();
        }

        /// <summary>
        /// The bulk brokerage rows as the screen lists them: each row's columns into the
        /// Institutionalsumm properties of the same name. The option name picks the data layer's
        /// query before this; the mapping is the same for every option.
        /// </summary>
        private List<Institutionalsumm> GetInstSummary(DataTable vDatatable, string tcOptionname)
        {
            return CommonMethods.ColToList<Institutionalsumm>(vDatatable);
        }

        /// <summary>
        /// Marks the custodian trades of the exchanges, book types and settlements given (comma
        /// lists) through the data layer. The rate update waits for "0" on success, so the data
        /// layer's "True" is handed back as "0"; anything else is handed back as it came.
        /// </summary>
        public string Bsecustmarkup(string tcExchangecode, string tcBooktypecode, string tnVallan, string tcTransactionfilter, DateTime tdTrandate,
            string tcBooktype, string tcOperation, string tcMainoperation, int tnClearingmethod)
        {
            string lcResult = new DAL.dalInstitutionalsummary(CurrUserObj).GetBSECustmarkup(tcExchangecode, tcBooktypecode, tnVallan,
                tcTransactionfilter, tcOperation, tdTrandate, string.Empty, tcBooktype, tcMainoperation, tnClearingmethod);
            return lcResult == Convert.ToString(true) ? "0" : lcResult;
        }
    }
}
