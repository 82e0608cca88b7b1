using System;
using System.Data;
using Ldcommon;

namespace billplusfinance
{
    /// <summary>
    /// The bill plus finance job DAL runs: hands its values to the database procedure of its own
    /// name through the session (ldclasslibrary.Ld_Procedure) and gives back the rows it answers.
    /// </summary>
    public class billfinance : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The clients' bills of the cash and F&amp;O pay-in and pay-out dates, with their finance balances.</summary>
        public DataTable getBillplusfinance(DateTime tdCashpayindate, DateTime tdCashpayoutdate, DateTime tdFoPayindate,
            DateTime tdFopayoutdate, int tnEntireexchange, string tcExchangecode, int tnAngleselection, string tcLoginid,
            string tcMainstring, string tcSubstring, string tcClientfilter, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            return loLdcommon.Ld_Procedure("getBillplusfinance", new string[0], "tdCashpayindate", tdCashpayindate,
                "tdCashpayoutdate", tdCashpayoutdate, "tdFoPayindate", tdFoPayindate, "tdFopayoutdate", tdFopayoutdate,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode, "tnAngleselection", tnAngleselection,
                "tcLoginid", tcLoginid, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcClientfilter", tcClientfilter,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname).Tables[0].Copy();
        }
    }
}
