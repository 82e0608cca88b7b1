using System;
using System.Data;
using Ldcommon;

namespace Pritalixbank
{
    /// <summary>
    /// The PritaLix jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class PritaLix : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataSet ImportPritalixbankresponse(ldclasslibrary loLdcommon, string tcDebitfile,
            string tcCreditfile, string tcRecSeriescode, string tcPayseriescode, string tcExchange)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ImportPritalixbankresponse", new string[0],
                "tcDebitfile", tcDebitfile, "tcCreditfile", tcCreditfile, "tcRecSeriescode", tcRecSeriescode,
                "tcPayseriescode", tcPayseriescode, "tcExchange", tcExchange);
            return loResult;
        }

        public DataSet QuavetiaExport(string tcValue, string tcExchange, DateTime tdTransDate,
            DateTime tdStartDate, DateTime tdEndDate, string tcTcoptionType, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("QuavetiaExport", new string[0], "tcValue", tcValue,
                "tcExchange", tcExchange, "tdTransDate", tdTransDate, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tcTcoptionType", tcTcoptionType);
            return loResult;
        }
    }
}
