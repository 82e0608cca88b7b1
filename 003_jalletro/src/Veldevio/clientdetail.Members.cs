using System;
using System.Data;
using System.Linq;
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
            DataTable loDatatable = loLdcommon.Ld_Procedure("ftBrokerageexport", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnProducttype", tnProducttype).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcFilename, ",");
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
            return Dealerfile(loLdcommon, "dealercreation", tcFilepath, tcFilename, out tblDealermaster, "tdTransactiondate", tdTransactiondate, "tcFirmfilter", tcFirmfilter,
                "tnSurvflag", tnSurvflag, "tnSurvonoff", tnSurvonoff);
        }

        /// <summary>
        /// The dealers to delete from the front office as on the date: written to tcFilename in
        /// tcFilepath and given back in tblDealermaster. Returns the dealers that could not be
        /// taken, with the reason.
        /// </summary>
        public DataTable dealerdeletion(DateTime tdTransactiondate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblDealermaster, string tcFirmfilter)
        {
            return Dealerfile(loLdcommon, "dealerdeletion", tcFilepath, tcFilename, out tblDealermaster, "tdTransactiondate", tdTransactiondate, "tcFirmfilter", tcFirmfilter);
        }

        private static DataTable Dealerfile(ldclasslibrary loLdcommon, string tcProcedure, string tcFilepath, string tcFilename, out DataTable tblDealermaster, params object[] taValues)
        {
            tblDealermaster = null;
            DataSet loDataset = loLdcommon.Ld_Procedure(tcProcedure, new string[0], taValues);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",") == null)
                return null;
            tblDealermaster = loDataset.Tables[0];
            return ldclasslibrary.Ld_Table(loDataset, 1);
        }

        /// <summary>
        /// The front office's CRP template of the clients between the two dates, written to
        /// tcOutputfile in tcFilepath, whose full name is given back in tcOutputfilename.
        /// Returns the rows written.
        /// </summary>
        public DataTable getFtcrptemplate(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcOutputfile, out string tcOutputfilename, string tcFilepath)
        {
            tcOutputfilename = string.Empty;
            DataTable loDatatable = loLdcommon.Ld_Procedure("getFtcrptemplate", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, tcOutputfile, ",");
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
            DataSet loDataset = loLdcommon.Ld_Procedure("CompanyMtfHaircut", new string[0], "tcOperation", tcOperation, "tcVersioncontrol", tcVersioncontrol,
                "tdTransactiondate", tdTransactiondate);
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            string lcFile = oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, "Mtfhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", ",");
            string lcCompanyfile = lcFile == null ? null : oraprocedure.Writefile(loLdcommon, ldclasslibrary.Ld_Table(loDataset, 1), tcFilepath, "Companyhaircut_" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", ",");
            if (lcCompanyfile == null)
                return null;
            tcHaircutfile = lcFile;
            tcCompanyhaircutfile = lcCompanyfile;
            return loDataset.Tables[0].Copy();
        }

        /// <summary>
        /// The clients' F&amp;O positions for the front office (every client or the one given; by
        /// product classification, option writers' exposure, exchange and operation; with the
        /// dealer master options given), written to tcFilename in tcFilepath. Returns the file
        /// written (FILENAME, first table), then the positions and the procedure's other tables.
        /// </summary>
        public DataSet Ftderivativesposition(int tnOptionselected, int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon,
            int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation, string tcExportdatafor, int tnDealermaster,
            int tnDealerfrontendcode, int tnDealerexchangeselection, string tcVersioncontrol, string tcBackend, int tnLowestdealer, ldclasslibrary loAldeRia, int tnIgnoreprovider,
            int tnCommoninternetdealer, int tnGlobalnetaverage, DateTime tdRbirefdate, int tnNsesymbol, int tnBsestkcode)
        {
            DataSet loDataset = loLdcommon.Ld_Procedure("Ftderivativesposition", new string[0], "tnOptionselected", tnOptionselected, "tnEntireclients", tnEntireclients,
                "tcClientcode", tcClientcode, "tnProductclassification", tnProductclassification, "tcOptionwriterexposure", tcOptionwriterexposure, "tcExchangecode", tcExchangecode,
                "tdTransactiondate", tdTransactiondate, "tcOperation", tcOperation, "tcExportdatafor", tcExportdatafor, "tnDealermaster", tnDealermaster,
                "tnDealerfrontendcode", tnDealerfrontendcode, "tnDealerexchangeselection", tnDealerexchangeselection, "tcVersioncontrol", tcVersioncontrol,
                "tnLowestdealer", tnLowestdealer, "tnIgnoreprovider", tnIgnoreprovider, "tnCommoninternetdealer", tnCommoninternetdealer, "tnGlobalnetaverage", tnGlobalnetaverage,
                "tdRbirefdate", tdRbirefdate, "tnNsesymbol", tnNsesymbol, "tnBsestkcode", tnBsestkcode);
            string lcWritten = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDataset.Tables[0], tcFilepath, tcFilename, ",");
            if (lcWritten == null)
                return null;
            DataSet loResult = new DataSet();
            loResult.Tables.Add("FILES").Columns.Add("FILENAME", typeof(string));
            loResult.Tables[0].Rows.Add(lcWritten);
            foreach (DataTable loTable in loDataset.Tables.Cast<DataTable>().ToList())
            {
                loDataset.Tables.Remove(loTable);
                loResult.Tables.Add(loTable);
            }
            return loResult;
        }

        /// <summary>The F&amp;O scrips banned and no longer banned, for the front office (see oraprocedure.Bannedscrips).</summary>
        public DataTable Ftderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, ldclasslibrary loLdcommon, string tcOperation, out string tcBannedscrips,
            DateTime tdTransactiondate, out string tcUnbannedscrips)
        {
            return oraprocedure.Bannedscrips(loLdcommon, "Ftderivativesbanned", tcFilepath, tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate,
                out tcBannedscrips, out tcUnbannedscrips);
        }

        /// <summary>
        /// The clients' two-factor log-in (2FA) details for the front office vendor: every client
        /// or those opened between the dates, at the log-in level given.
        /// </summary>
        public DataTable getOdin2faexport(ldclasslibrary loLdcommon, string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginlevel)
        {
            return loLdcommon.Ld_Procedure("getOdin2faexport", new string[0], "tcFirmnumber", tcFirmnumber, "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnVendornumber", tnVendornumber, "tnLoginlevel", tnLoginlevel).Tables[0].Copy();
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
            return loLdcommon.Ld_Procedure("Frontendlimit", new string[0], "tcPeriodicity", tcPeriodicity, "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnEntirefamily", tnEntirefamily, "tcFamilyfilter", tcFamilyfilter, "tnEntiredealer", tnEntiredealer, "tcDealerfilter", tcDealerfilter,
                "tnEntireteam", tnEntireteam, "tcTeamfilter", tcTeamfilter, "tnEntireintroducer", tnEntireintroducer, "tcIntrofilter", tcIntrofilter,
                "tnEntirerelationship", tnEntirerelationship, "tcRelationfilter", tcRelationfilter, "tnEntiresubfamily", tnEntiresubfamily, "tcSubfamilyfilter", tcSubfamilyfilter,
                "tnSoftwareprovider", tnSoftwareprovider, "tnIgnoreswprovider", (int)tnIgnoreswprovider).Tables[0].Copy();
        }

        /// <summary>clientdetail holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        // The position exports DAL's FT position export screen runs, in the forms it calls them: each
        // hands its values to the database procedure of its own name through the session
        // (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
        public DataSet Ftderivativesposition(int tnOptionselected, int tnEntireclients, string tcClientcode,
            string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, int tnProductclassification,
            string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation,
            string tcExportdatafor, int tnDealermaster, int tnDealerfrontendcode, int tnDealerexchangeselection,
            string tcVersioncontrol, string tcValue, int tnLowestdealer, ldclasslibrary loAldeRia,
            int tnIgnoreprovider, int tnCommoninternetdealer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ftderivativesposition", new string[0],
                "tnOptionselected", tnOptionselected, "tnEntireclients", tnEntireclients,
                "tcClientcode", tcClientcode, "tcFilepath", tcFilepath, "tcFilename", tcFilename,
                "tnProductclassification", tnProductclassification, "tcOptionwriterexposure", tcOptionwriterexposure,
                "tcExchangecode", tcExchangecode, "tdTransactiondate", tdTransactiondate, "tcOperation", tcOperation,
                "tcExportdatafor", tcExportdatafor, "tnDealermaster", tnDealermaster,
                "tnDealerfrontendcode", tnDealerfrontendcode, "tnDealerexchangeselection", tnDealerexchangeselection,
                "tcVersioncontrol", tcVersioncontrol, "tcValue", tcValue, "tnLowestdealer", tnLowestdealer,
                "tnIgnoreprovider", tnIgnoreprovider, "tnCommoninternetdealer", tnCommoninternetdealer);
            return loResult;
        }

        public DataSet Ftmtfposition(int tnOptionselected, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon,
            int tnProductclassification, DateTime tdTransactiondate, string tcVersioncontrol, string tcValue,
            ldclasslibrary loAldeRia, int tnIgnoreprovider, DateTime tdTransactiondate2, int tnIpaddress,
            int tnVarmargin, int tnHasindicator, string tcExchangecode, string tcBooktypecode,
            string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode, int tnLowestdealer,
            int tnUsecommonscripmaster, int tnPartialsquareoff)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ftmtfposition", new string[0],
                "tnOptionselected", tnOptionselected, "tcFilepath", tcFilepath, "tcFilename", tcFilename,
                "tnProductclassification", tnProductclassification, "tdTransactiondate", tdTransactiondate,
                "tcVersioncontrol", tcVersioncontrol, "tcValue", tcValue, "tnIgnoreprovider", tnIgnoreprovider,
                "tdTransactiondate2", tdTransactiondate2, "tnIpaddress", tnIpaddress, "tnVarmargin", tnVarmargin,
                "tnHasindicator", tnHasindicator, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tcExchangeoperation", tcExchangeoperation, "tnDealermaster", tnDealermaster,
                "tnDealerfrontcode", tnDealerfrontcode, "tnLowestdealer", tnLowestdealer,
                "tnUsecommonscripmaster", tnUsecommonscripmaster, "tnPartialsquareoff", tnPartialsquareoff);
            return loResult;
        }

        // The client exports DAL's client master export runs, in the forms it calls them: each hands
        // its values to the database procedure of its own name through the session.

        /// <summary>The bank details of the clients (every client or the one given) between the dates.</summary>
        public DataTable getbankdetails(ldclasslibrary loLdcommon, int tnEntireclient, string tcClientcode, int tnTimeselection, string tcStartdate, string tcEnddate, string tcFirmfilter,
            string tcExportcriteria)
        {
            return loLdcommon.Ld_Procedure("getbankdetails", new string[0], "tnEntireclient", tnEntireclient, "tcClientcode", tcClientcode, "tnTimeselection", tnTimeselection,
                "tcStartdate", tcStartdate, "tcEnddate", tcEnddate, "tcFirmfilter", tcFirmfilter, "tcExportcriteria", tcExportcriteria).Tables[0].Copy();
        }

        /// <summary>
        /// The client master export for the front office: returns the export's rows (given back in
        /// toGrid too) and, in toTable, the procedure's second table.
        /// </summary>
        public DataTable Clientexport(string tcOptionselected, string tcEntireclient, string tcClientcode, string tcInternetclient, string tcExportdatafor, string tcIgnorefirmnumber,
            string tcTimeselection, string tcExportcriteria, string tcStartdate, string tcEnddate, string tcFilepath, string tcFilename1, string tcFilename2, ldclasslibrary loLdcommon,
            out DataTable toGrid, string tcFirmselection, string tcActiveclient, string tcVersioncontrol, string tcAutosurveillance, string tcSpanmargin, string tcBranchcode,
            string tcSurveillance, string tcUccconfirmation, out DataTable toTable, string tcTransactiondate, string tcGlobalonlineclient, string tcGlobalofflineclient,
            string tcConverttoonline, string tcClientvalidation, string tcMarginexportindicator, string tcUserdefined, string tcFilename3, int tnValue, string tcUserdefined1,
            int tnValue2, string tcSecuritypoa, string tcCheckkrastatus, string tcIgnorepanstatusformcx, string tcIncludeslbm)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexport", new string[0], "tcOptionselected", tcOptionselected, "tcEntireclient", tcEntireclient,
                "tcClientcode", tcClientcode, "tcInternetclient", tcInternetclient, "tcExportdatafor", tcExportdatafor, "tcIgnorefirmnumber", tcIgnorefirmnumber,
                "tcTimeselection", tcTimeselection, "tcExportcriteria", tcExportcriteria, "tcStartdate", tcStartdate, "tcEnddate", tcEnddate, "tcFilepath", tcFilepath,
                "tcFilename1", tcFilename1, "tcFilename2", tcFilename2, "tcFirmselection", tcFirmselection, "tcActiveclient", tcActiveclient,
                "tcVersioncontrol", tcVersioncontrol, "tcAutosurveillance", tcAutosurveillance, "tcSpanmargin", tcSpanmargin, "tcBranchcode", tcBranchcode,
                "tcSurveillance", tcSurveillance, "tcUccconfirmation", tcUccconfirmation, "tcTransactiondate", tcTransactiondate,
                "tcGlobalonlineclient", tcGlobalonlineclient, "tcGlobalofflineclient", tcGlobalofflineclient, "tcConverttoonline", tcConverttoonline,
                "tcClientvalidation", tcClientvalidation, "tcMarginexportindicator", tcMarginexportindicator, "tcUserdefined", tcUserdefined, "tcFilename3", tcFilename3,
                "tnValue", tnValue, "tcUserdefined1", tcUserdefined1, "tnValue2", tnValue2, "tcSecuritypoa", tcSecuritypoa, "tcCheckkrastatus", tcCheckkrastatus,
                "tcIgnorepanstatusformcx", tcIgnorepanstatusformcx, "tcIncludeslbm", tcIncludeslbm);
            toGrid = loResult.Tables[0];
            toTable = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
}
}
