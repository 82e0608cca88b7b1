/*
 * Fetches age-violation data, saves it to a file under the download path, and fetches product-wise
 * ledger balances, each through an external library called with the _vlib instance set up in the
 * constructor. Each method then reads _vlib.gcErrormessage, throws when ErrorHelper.HasError flags
 * it, and passes _vlib to DBConnection.Kill in a finally block. The two age-violation methods
 * record an option-history entry with flag 2844 before doing the work, so the entry is written
 * even if the call then fails.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalproductwiseLedgerbalance :DalDispose
    {
        private Database _db = null;
        private string _ErrorMsg;
        /// <summary>
        /// Shared by all three methods and passed to DBConnection.Kill at the end of each call.
        /// </summary>
        private Ldcommon.ldclasslibrary _vlib = null;
        private Model.modUser _currUser = null;
        public dalproductwiseLedgerbalance(modUser currUser)
        {
            _currUser = currUser;
            _vlib = new Ldcommon.ldclasslibrary();
            _db = DBHelper.GetDatabase(_currUser);
            DBConnection.Initconnection(currUser, _vlib);

        }

        public DataTable getAgeViolation(int tnAgeAbove)
        {
            Ageing.Ageingdetails objCommon = new Ageing.Ageingdetails();
            try
            {
                #region call
                string OptionHistory = "Age Violation Export";
                dalLDClassLibrary dalObj = new dalLDClassLibrary(_currUser);
                dalObj.OptionHistory("cont", OptionHistory, 2844, "F", "", "", 0, true, 1);


               DataTable dt = objCommon.AgeViolation(_vlib, tnAgeAbove);
                #endregion

                _ErrorMsg = _vlib.gcErrormessage;
                // A message starting with "OK-" counts as success here even if HasError would flag
                // it; getSaveAgeViolation has no such exception.
                if (!_ErrorMsg.StartsWith("OK-") && ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);

                return dt;
            }
            finally
            {
                DBConnection.Kill(_vlib);                
                
            }
        }
        public string getSaveAgeViolation(string tcFileName)
        {
            Ageing.Ageingdetails objCommon = new Ageing.Ageingdetails();
            try
            {
                #region call
                string OptionHistory = "Age Violation Export";
                dalLDClassLibrary dalObj = new dalLDClassLibrary(_currUser);
                dalObj.OptionHistory("cont", OptionHistory, 2844, "F", "", "", 0, true, 1);

                // The file name is joined to getDownloadPath() by plain concatenation, so the
                // download path must already end in a separator.
                string Result = objCommon.SaveAgeViolation(_vlib, bllBase.getDownloadPath() + tcFileName);
                #endregion

                _ErrorMsg = _vlib.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);

                return Result;
            }
            finally
            {
                DBConnection.Kill(_vlib);
            }
        }

        public DataTable getproductwiseLedgerbalance(DateTime tdStartdate, DateTime tdEnddate,string tcClientcode)
        {
            try
            {
                MYCorporateBenefits objCommon = new MYCorporateBenefits();
                
                // Round-tripping through a dd/MM/yyyy string drops the time of day, so a start
                // value at 14:30 comes back at midnight of the same day; tdEnddate is passed
                // unchanged with its time.
                tdStartdate = DateTime.ParseExact(tdStartdate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), "dd/MM/yyyy", new System.Globalization.CultureInfo("en-GB"));

                DataTable ledbal = objCommon.SeptProductwiseledgerbalance(_vlib, tdStartdate, tdEnddate, tcClientcode);

                _ErrorMsg = _vlib.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);

                return ledbal;
            }
            finally
            {
                DBConnection.Kill(_vlib);                
                
            }
        }
    }
}
