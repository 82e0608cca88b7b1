using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace paymentrelease
{
    public partial class paymentdetermination : IDisposable
    {
        /// <summary>
        /// The early pay-in (EPI) of the positions of the XML file on the exchange date: exported
        /// for the exchange to a file in tcFilepath (serial numbers from tcSerialnumbers, the
        /// end-of-day serial when tnEodserial is 1, the NBFC series given); the rows written go
        /// back in tblExport. Returns the pay-ins.
        /// </summary>
        public DataTable EpiExport(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdExchangedate, string tcXmlfilename, string tcFilepath, int tnOption,
            string tcSerialnumbers, DateTime tdTransactiondate, int tnEodserial, string tcNbfcseries, ref DataTable tblExport)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            DataSet loDataset = lcXmldata == null ? null : loLdcommon.Ld_Procedure("EpiExport", new string[0], "tcXmlfilename", lcXmldata,
                "tnAngleselection", tnAngleselection, "tdExchangedate", tdExchangedate, "tnOption", tnOption, "tcSerialnumbers", tcSerialnumbers,
                "tdTransactiondate", tdTransactiondate, "tnEodserial", tnEodserial, "tcNbfcseries", tcNbfcseries);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "EPI_" + tdExchangedate.ToString("ddMMyyyy") + ".txt", ",") == null)
                return null;
            tblExport = ldclasslibrary.Ld_Table(loDataset, 1);
            return loDataset.Tables[0].Copy();
        }

        /// <summary>Sends the clients of the XML file the SMS of their early pay-in on the exchange date. True when sent.</summary>
        public bool EpiSms(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdExchangedate, string tcXmlfilename, string tcFilepath, int tnOption)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            if (lcXmldata != null)
                loLdcommon.Ld_Procedure("EpiSms", new string[0], "tcXmlfilename", lcXmldata, "tnAngleselection", tnAngleselection,
                    "tdExchangedate", tdExchangedate, "tnOption", tnOption);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The clients' funds blocked for early pay-in between the two dates (consolidated when
        /// tnConsolidate is 1; of the CDSL date and the options given).
        /// </summary>
        public DataTable Epifunds(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, int tnConsolidate, int tnAngleselection, string tcCdsldate, int tnGenprs,
            int tnAllguys, int tnClientinit)
        {
            return loLdcommon.Ld_Procedure("Epifunds", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnConsolidate", tnConsolidate,
                "tnAngleselection", tnAngleselection, "tcCdsldate", tcCdsldate, "tnGenprs", tnGenprs, "tnAllguys", tnAllguys, "tnClientinit", tnClientinit).Tables[0].Copy();
        }

        /// <summary>paymentdetermination holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
