using System;
using System.Data;
using Ldcommon;

namespace contract
{
    /// <summary>
    /// An exchangecontract job DAL's dalInstutionalXLSConfirmation runs that no file holds: as the others in
    /// exchangecontract.Procedures.cs, it hands its values to the database procedure of its own name through
    /// the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class exchangecontract
    {
        public DataTable Instexcelreport(ldclasslibrary loLdcommon, string tcClientcode, int tnCashexist,
            int tnFoexist, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter,
            string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcMainString,
            int tnGeneratebyfamily)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Instexcelreport", new string[0],
                "tcClientcode", tcClientcode, "tnCashexist", tnCashexist, "tnFoexist", tnFoexist,
                "tdTransactiondate", tdTransactiondate, "tnAnglselection", tnAnglselection,
                "tcContractselfilter", tcContractselfilter, "tcFamilyfilter", tcFamilyfilter,
                "tcCashclientfilter", tcCashclientfilter, "tcfoclientfilter", tcfoclientfilter,
                "tcMainString", tcMainString, "tnGeneratebyfamily", tnGeneratebyfamily);
            return loResult.Tables[0];
        }
    }
}
