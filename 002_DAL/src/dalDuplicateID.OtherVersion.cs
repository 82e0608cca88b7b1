/*
 * Returns the duplicate-ID report for the chosen branch and family filters. The constructor opens
 * a connection on a new ldclasslibrary. GetDuplicateID records an option-history entry and then
 * runs duplicatedetails.duplicate.getDuplicateid on that connection. Any text in gcErrormessage is
 * turned into an exception whose wording depends on p_OutputType. Kill always runs at the end.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalDuplicateID
    {
        string msResult;
        Ldcommon.ldclasslibrary _ldclass = null;
        Model.modUser _CurrUserObj;
        public dalDuplicateID(Model.modUser vCurrUserObj)
        {

            _ldclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, _ldclass);

        }
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        public DataTable GetDuplicateID(int tnAngleselection,
                                             int lnentireBranch, string lcBranchcode,
                                            int lnentireFamily, string lcfamily,  
                                            string p_OutputType)
        {
            DataTable DataResult = null;
            try
            {
                dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the report runs, so it is recorded even if
                // the report then fails.
                objApp.OptionHistory("QV", "OPTION=Client/Trade Detl", 1356, "QV", "", "", 0, true);


                duplicatedetails.duplicate Task = new duplicatedetails.duplicate();
                DataResult = Task.getDuplicateid(tnAngleselection, lnentireBranch, lcBranchcode,
                                                lnentireFamily, lcfamily,_ldclass);
                msResult = _ldclass.gcErrormessage;
                // This single-argument HasError only tests the text; msResult itself is thrown
                // unchanged or trimmed.
                if (ErrorHelper.HasError(msResult))
                {
                    // Any output type other than "HTML", null included, gets the full message.
                    // "HTML" gets the text with its first three characters dropped.
                    if (p_OutputType != "HTML")
                    {
                        throw new Exception(msResult);
                    }
                    else
                    {
                        throw new Exception(msResult.Substring(3));
                    }
                }

                return DataResult;
            }
            finally
            {
                // The connection is released on the success path and the throw path alike.
                DBConnection.Kill(_ldclass);
            }
        }
        }
}
