/*
 * Runs the portfolio position transfer through Yetrf, with start and end entries written to option
 * history around it. An error left on the shared ldclasslibrary instance is turned into an
 * exception.
 */
using System;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

using Ldcommon;


namespace DAL
{
    public class dalPortfolioPosition
    {
        private Database mDBdatabase;

        private modUser CurrUserobj;

        /// <summary>
        /// This instance is set up against the current user's connection in the constructor and
        /// passed to Yetrf. Its gcErrormessage is read after the transfer to detect failure.
        /// </summary>
        ldclasslibrary ldclasslibraryObj = null;

        string mErrormessage = string.Empty;

        public dalPortfolioPosition(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            mDBdatabase = DBHelper.GetDatabase(CurrUserObj);
            ldclasslibraryObj = new ldclasslibrary();
            string strReturn = DBConnection.Initconnection(CurrUserObj, ldclasslibraryObj, "");
        }




        public modUser CurrUserObj
        {
            get { return CurrUserobj; }
            set { CurrUserobj = value; }
        }



        public Boolean Myportfoliotransfer(int tnTrfsettlement, int tnOnlyPortclient, 
        string tcExportcriteria, string tcExchangecode, string tcMethod,
         int tnInternalcodecompare, string tcFilepath, bool tlOnlyFile, out string tcFilename)
        {
            Yetrf clsObj = new Yetrf();

            string Errmessage = string.Empty;

            dalLDClassLibrary dalLDClassLibraryObj = new dalLDClassLibrary(CurrUserObj);

            dalLDClassLibraryObj.OptionHistory("PORTFOLIOPOSITION", "PORTFOLIO EXTRACT PROCESS START", 1416, LDLinkValueClass.ICModuleCode, "", "", 0, true);

            // The exchange code is trimmed before the call, so a null value throws before the
            // transfer starts.
            bool isupdated = clsObj.portfoliotransfer(tnTrfsettlement, tnOnlyPortclient, tcExportcriteria, tcExchangecode.Trim(), tcMethod, tnInternalcodecompare, ldclasslibraryObj, tcFilepath, tlOnlyFile, out tcFilename);

            mErrormessage = ldclasslibraryObj.gcErrormessage;

            string strErrorMessage = string.Empty;

            // When HasError finds an error the method throws here, so the end entry with choice
            // 1636 is written only for runs without one.
            if (ErrorHelper.HasError(mErrormessage, out strErrorMessage)) throw new Exception(strErrorMessage);

            new dalLDClassLibrary(CurrUserObj).OptionHistory("PORTFOLIOPOSITION", "PORTFOLIO EXTRACT PROCESS END", 1636, LDLinkValueClass.ICModuleCode, "", "", 0, true);

            return isupdated;
        }
    }
}
