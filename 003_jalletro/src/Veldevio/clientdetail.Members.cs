using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Veldevio
{
    public partial class clientdetail : IDisposable
    {
        /// <summary>
        /// The brokerage of the clients between the two dates, of the product type, for the
        /// front office: written to tcFilename in tcFilepath, whose full name is given back in
        /// tcOutputfile. Returns the rows written.
        /// </summary>
        public DataTable ftBrokerageexport(DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, out string tcOutputfile, string tcFilename, int tnProducttype, ldclasslibrary loLdcommon)
        {
            tcOutputfile = string.Empty;
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_clientdetail.ftBrokerageexport", "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_producttype", tnProducttype);
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcFilename, ",");
            if (lcFile == null)
                return null;
            tcOutputfile = lcFile;
            return loDatatable;
        }

        /// <summary>
        /// The dealers to create in the front office as on the date (with the surveillance
        /// flag and switch given): written to tcFilename in tcFilepath and given back in
        /// tblDealermaster. Returns the dealers that could not be taken, with the reason.
        /// </summary>
        public DataTable dealercreation(DateTime tdTransactiondate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblDealermaster, string tcFirmfilter,
            int tnSurvflag, int tnSurvonoff)
        {
            return Dealerfile(loLdcommon, "pkg_clientdetail.dealercreation", tcFilepath, tcFilename, out tblDealermaster, "p_transactiondate", tdTransactiondate, "p_firmfilter", tcFirmfilter,
                "p_survflag", tnSurvflag, "p_survonoff", tnSurvonoff);
        }

        /// <summary>
        /// The dealers to delete from the front office as on the date: written to tcFilename in
        /// tcFilepath and given back in tblDealermaster. Returns the dealers that could not be
        /// taken, with the reason.
        /// </summary>
        public DataTable dealerdeletion(DateTime tdTransactiondate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblDealermaster, string tcFirmfilter)
        {
            return Dealerfile(loLdcommon, "pkg_clientdetail.dealerdeletion", tcFilepath, tcFilename, out tblDealermaster, "p_transactiondate", tdTransactiondate, "p_firmfilter", tcFirmfilter);
        }

        private static DataTable Dealerfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcFilename, out DataTable tblDealermaster, params object[] taValues)
        {
            tblDealermaster = null;
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, tcProcedure, 2, taValues);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            tblDealermaster = loDataset.Tables[0];
            return loDataset.Tables[1];
        }

        /// <summary>
        /// The front office's CRP template of the clients between the two dates, written to
        /// tcOutputfile in tcFilepath, whose full name is given back in tcOutputfilename.
        /// Returns the rows written.
        /// </summary>
        public DataTable getFtcrptemplate(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcOutputfile, out string tcOutputfilename, string tcFilepath)
        {
            tcOutputfilename = string.Empty;
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_clientdetail.getFtcrptemplate", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcOutputfile, ",");
            if (lcFile == null)
                return null;
            tcOutputfilename = lcFile;
            return loDatatable;
        }

        /// <summary>
        /// The companies' MTF haircuts for the front office: the haircuts to a file in tcFilepath
        /// named in tcHaircutfile, the companies to a second file named in tcCompanyhaircutfile.
        /// Returns the haircuts written.
        /// </summary>
        public DataTable CompanyMtfHaircut(string tcFilepath, ldclasslibrary loLdcommon, string tcOperation, out string tcHaircutfile, string tcVersioncontrol, DateTime tdTransactiondate,
            out string tcCompanyhaircutfile)
        {
            tcHaircutfile = string.Empty;
            tcCompanyhaircutfile = string.Empty;
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, "pkg_clientdetail.CompanyMtfHaircut", 2, "p_operation", tcOperation, "p_versioncontrol", tcVersioncontrol,
                "p_transactiondate", tdTransactiondate);
            if (loDataset == null)
                return null;
            string lcFile = oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Mtfhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", ",");
            string lcCompanyfile = lcFile == null ? null : oraprocedure.Writefile(loLdcommon, loDataset.Tables[1], tcFilepath, "Companyhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", ",");
            if (lcCompanyfile == null)
                return null;
            tcHaircutfile = lcFile;
            tcCompanyhaircutfile = lcCompanyfile;
            return loDataset.Tables[0];
        }

        /// <summary>
        /// The clients' F&amp;O positions for the front office (every client or the one given; by
        /// product classification, option writers' exposure, exchange and operation; with the
        /// dealer master options given), written to tcFilename in tcFilepath. Returns the
        /// positions written.
        /// </summary>
        public DataSet Ftderivativesposition(int tnOptionselected, int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon,
            int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation, string tcExportdatafor, int tnDealermaster,
            int tnDealerfrontendcode, int tnDealerexchangeselection, string tcVersioncontrol, string tcBackend, int tnLowestdealer, ldclasslibrary loAldeRia, int tnIgnoreprovider,
            int tnCommoninternetdealer, int tnGlobalnetaverage, DateTime tdRbirefdate, int tnNsesymbol, int tnBsestkcode)
        {
            DataSet loDataset = oraprocedure.FillSet(loLdcommon, "pkg_clientdetail.Ftderivativesposition", 1, "p_optionselected", tnOptionselected, "p_entireclients", tnEntireclients,
                "p_clientcode", tcClientcode, "p_productclassification", tnProductclassification, "p_optionwriterexposure", tcOptionwriterexposure, "p_exchangecode", tcExchangecode,
                "p_transactiondate", tdTransactiondate, "p_operation", tcOperation, "p_exportdatafor", tcExportdatafor, "p_dealermaster", tnDealermaster,
                "p_dealerfrontendcode", tnDealerfrontendcode, "p_dealerexchangeselection", tnDealerexchangeselection, "p_versioncontrol", tcVersioncontrol,
                "p_lowestdealer", tnLowestdealer, "p_ignoreprovider", tnIgnoreprovider, "p_commoninternetdealer", tnCommoninternetdealer, "p_globalnetaverage", tnGlobalnetaverage,
                "p_rbirefdate", tdRbirefdate, "p_nsesymbol", tnNsesymbol, "p_bsestkcode", tnBsestkcode);
            if (loDataset == null || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            return loDataset;
        }

        /// <summary>The F&amp;O scrips banned and no longer banned, for the front office (see oraprocedure.Bannedscrips).</summary>
        public DataTable Ftderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, ldclasslibrary loLdcommon, string tcOperation, out string tcBannedscrips,
            DateTime tdTransactiondate, out string tcUnbannedscrips)
        {
            return oraprocedure.Bannedscrips(loLdcommon, "pkg_clientdetail.Ftderivativesbanned", tcFilepath, tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate,
                out tcBannedscrips, out tcUnbannedscrips);
        }

        /// <summary>
        /// The clients' two-factor log-in (2FA) details for the front office vendor: every client
        /// or those opened between the dates, at the log-in level given.
        /// </summary>
        public DataTable getOdin2faexport(ldclasslibrary loLdcommon, string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginlevel)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_clientdetail.getOdin2faexport", "p_firmfilter", tcFirmnumber, "p_entiredate", tnEntiredate, "p_startdate", tdStartdate,
                "p_enddate", tdEnddate, "p_vendornumber", tnVendornumber, "p_loginlevel", tnLoginlevel);
        }

        /// <summary>
        /// The clients' front-office limits of the periodicity, by zone, region, branch, family,
        /// dealer, team, introducer, relationship and sub-family (every one, or those of the
        /// filter), of the software provider unless tnIgnoreswprovider is 1.
        /// </summary>
        public DataTable Frontendlimit(ldclasslibrary loLdcommon, string tcPeriodicity, int tnEntirezone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, int tnEntirefamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter,
            int tnEntireintroducer, string tcIntrofilter, int tnEntirerelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider,
            short tnIgnoreswprovider)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_clientdetail.Frontendlimit", "p_periodicity", tcPeriodicity, "p_entirezone", tnEntirezone, "p_zonefilter", tcZonefilter,
                "p_entireregion", tnEntireregion, "p_regionfilter", tcRegionfilter, "p_entirebranch", tnEntirebranch, "p_branchfilter", tcBranchfilter,
                "p_entirefamily", tnEntirefamily, "p_familyfilter", tcFamilyfilter, "p_entiredealer", tnEntiredealer, "p_dealerfilter", tcDealerfilter,
                "p_entireteam", tnEntireteam, "p_teamfilter", tcTeamfilter, "p_entireintroducer", tnEntireintroducer, "p_introfilter", tcIntrofilter,
                "p_entirerelationship", tnEntirerelationship, "p_relationfilter", tcRelationfilter, "p_entiresubfamily", tnEntiresubfamily, "p_subfamilyfilter", tcSubfamilyfilter,
                "p_softwareprovider", tnSoftwareprovider, "p_ignoreswprovider", (int)tnIgnoreswprovider);
        }

        /// <summary>clientdetail holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
