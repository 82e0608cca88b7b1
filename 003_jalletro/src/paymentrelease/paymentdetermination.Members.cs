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
            DataSet loDataset = lcXmldata == null ? null : oraprocedure.FillSet(loLdcommon, "pkg_paymentdetermination.EpiExport", 2, "p_xmldata", lcXmldata,
                "p_angleselection", tnAngleselection, "p_exchangedate", tdExchangedate, "p_option", tnOption, "p_serialnumbers", tcSerialnumbers,
                "p_transactiondate", tdTransactiondate, "p_eodserial", tnEodserial, "p_nbfcseries", tcNbfcseries);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[1], tcFilepath, "EPI_" + tdExchangedate.ToString("ddMMyyyy") + ".txt", ",") == null)
                return null;
            tblExport = loDataset.Tables[1];
            return loDataset.Tables[0];
        }

        /// <summary>Sends the clients of the XML file the SMS of their early pay-in on the exchange date. True when sent.</summary>
        public bool EpiSms(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdExchangedate, string tcXmlfilename, string tcFilepath, int tnOption)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcXmlfilename);
            return lcXmldata != null && oraprocedure.Execute(loLdcommon, "pkg_paymentdetermination.EpiSms", "p_xmldata", lcXmldata, "p_angleselection", tnAngleselection,
                "p_exchangedate", tdExchangedate, "p_option", tnOption);
        }

        /// <summary>
        /// The clients' funds blocked for early pay-in between the two dates (consolidated when
        /// tnConsolidate is 1; of the CDSL date and the options given).
        /// </summary>
        public DataTable Epifunds(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, int tnConsolidate, int tnAngleselection, string tcCdsldate, int tnGenprs,
            int tnAllguys, int tnClientinit)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_paymentdetermination.Epifunds", "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_consolidate", tnConsolidate,
                "p_angleselection", tnAngleselection, "p_cdsldate", tcCdsldate, "p_genprs", tnGenprs, "p_allguys", tnAllguys, "p_clientinit", tnClientinit);
        }

        /// <summary>paymentdetermination holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
