using System;
using System.Data;
using Ldcommon;

namespace chequeprint
{
    public partial class Cqprint
    {
        /// <summary>
        /// The cheque export in the form DAL's payment details screen calls it (with the number of
        /// records to export): it hands its values to the database procedure of its own name through
        /// the session (ldclasslibrary.Ld_Procedure); the exported files come back in the table given
        /// and the procedure's first value is the answer.
        /// </summary>
        public string Chequeexport(string tcChqXmlfile, ldclasslibrary loLdcommon, string tcExportcriteria,
            string tcFilepath, string tcBankcode, int tnPrintbankdetails, string tcRtgsExportFormat,
            int tnUseTerminalcode, ref DataTable tblFileexport, int tnDomainexport, long tnTotalrecordstoexport)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Chequeexport", new string[0],
                "tcChqXmlfile", tcChqXmlfile, "tcExportcriteria", tcExportcriteria, "tcFilepath", tcFilepath,
                "tcBankcode", tcBankcode, "tnPrintbankdetails", tnPrintbankdetails,
                "tcRtgsExportFormat", tcRtgsExportFormat, "tnUseTerminalcode", tnUseTerminalcode,
                "tnDomainexport", tnDomainexport, "tnTotalrecordstoexport", tnTotalrecordstoexport);
            tblFileexport = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
