using System;
using System.Data;
using Ldcommon;

namespace nsdlcdsl
{
    /// <summary>
    /// The external depository (NSDL/CDSL) bill and voucher jobs DAL runs: each hands its values to
    /// the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class externaldpdetails : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable getNSDLBillDetails(int tnVoucherno, int tnFees, string tcClientcode, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getNSDLBillDetails", new string[0],
                "tnVoucherno", tnVoucherno, "tnFees", tnFees, "tcClientcode", tcClientcode,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        public DataTable getCDSLBillDetails(int tnVoucherno, int tnFees, string tcClientcode, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCDSLBillDetails", new string[0],
                "tnVoucherno", tnVoucherno, "tnFees", tnFees, "tcClientcode", tcClientcode,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The voucher's details; its grid rows come back in the table given.</summary>
        public DataTable getNSDLVoucherDetails(string tcFinyear, string tcVoucherno, string tcClientcode,
            ldclasslibrary loLdcommon, ref DataTable tblGriddetail)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getNSDLVoucherDetails", new string[0],
                "tcFinyear", tcFinyear, "tcVoucherno", tcVoucherno, "tcClientcode", tcClientcode);
            tblGriddetail = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The voucher's details; its grid rows come back in the table given.</summary>
        public DataTable getCDSLVoucherDetails(string tcFinyear, string tcVoucherno, string tcClientcode,
            ldclasslibrary loLdcommon, ref DataTable tblGriddetail)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCDSLVoucherDetails", new string[0],
                "tcFinyear", tcFinyear, "tcVoucherno", tcVoucherno, "tcClientcode", tcClientcode);
            tblGriddetail = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
    }
}
