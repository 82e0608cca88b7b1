using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using AldeRia;


namespace DAL
{
    /// <summary>
    /// Version            : 1.0.0.0
    /// Abstraction        : Contains methods to export Milesoftware Files
    /// <cite>AldeRia DAL:dalMilesSoftwareExport.OtherVersion.cs</cite>
    /// </summary>
    public class dalMilesSoftwareExport
    {
        /// <summary>
        /// Database object used for direct data access
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database dbConnection; // Initialise the Datatbase Object

        /// <summary>
        /// Initializing Ldcommom library to make table access / connection string handling / error handling easy
        /// </summary>
        private Ldcommon.ldclasslibrary goLdlibrary = null;

        /// <summary>
        /// User Details are used to get customize settings and server path as well as validate the user license
        /// </summary>
        private modUser mpUser_Info = null;

        /// <summary>
        /// Sets up two data access paths, the Enterprise Library Database and the ldclasslibrary
        /// connection. The exports below go through goLdlibrary.
        /// </summary>
        public dalMilesSoftwareExport(modUser currUser)
        {
            goLdlibrary = new Ldcommon.ldclasslibrary();
            mpUser_Info = currUser;
            dbConnection = DBHelper.GetDatabase(mpUser_Info); // Get the Database Object
            string error = DBConnection.Initconnection(currUser, goLdlibrary, "");  // Get the Connection of the Database
        }

        /// <summary>
        /// Extract Portfolio Masters Schedule Details
        /// </summary>
        /// <param name="tdStartDate">Start Date</param>
        /// <param name="tdEndDate">End Date</param>
        /// <param name="tcClientFilter">Client Filter</param>
        /// <param name="tcSegment">Segment</param>
        /// <param name="tnAngleSelection"> Angle Master Selection - 0 < All Clients > 1< Single Client > 2 < Selected Clients></param>
        /// <param name="tnEntireProduct">Entire Product Angle Master (1) or Selected Products (0)</param>
        /// <param name="tcProduct">If Selective Product Angle Master - Product Filter Condition</param>
        /// <param name="tcOutputFile">Output File Name</param>
        /// <param name="tcFilePath">File Path</param>
        /// <param name="tnExportTerminal">(0) - Export To Terminal per Portfolio (1) -> Export to Single Terminal</param>
        /// <param name="tnOnlynbfc">(0) - Export All Firms (1) -> Export NBFC Firms</param>
        /// <param name="tnEntirebranch">Entire branch selection</param>
        /// <param name="tcBranchfilter">tcBranchfilter</param>
        /// <returns>Output Result-set (Portfolio Masters)</returns>
        public DataTable getPortfolioexport(DateTime tdStartDate, DateTime tdEndDate, string tcClientFilter, string tcSegment, int tnAngleSelection, int tnEntireProduct, string tcProduct, out string tcOutputFile, string tcFilePath, int tnExportTerminal, int tnOnlynbfc, int tnEntirebranch, string tcBranchfilter)
        {
            DataTable dtbPortfolio = null; ;
            try
            {
                //Log_History for Export
                String tcLogMessage = "Generating Portfolio Dump";
                String tcActiontype = "Q";
                // Document id 1747 marks the portfolio dump in the option history log.
                Int32 tnDocumentid = 1747;
                dalLDClassLibrary vLogFile = new dalLDClassLibrary(mpUser_Info);
                vLogFile.OptionHistory(tcActiontype, tcLogMessage, tnDocumentid, "Generating Client File", "", "", 0, true);

                dtbPortfolio = new DataTable();
                // The exporter takes a second library object from AldeRia, a different type from
                // Ldcommon.ldclasslibrary, alongside goLdlibrary.
                Ldcommon.ldclasslibrary oLib = new Ldcommon.ldclasslibrary();
                portexport.portexport objFinisher = new portexport.portexport();
                // The exporter assigns tcOutputFile. If the exporter throws, the exception
                // propagates and the caller receives no file name.
                dtbPortfolio = objFinisher.Portfolioexport(tdStartDate, tdEndDate, goLdlibrary, oLib, tcClientFilter, tcSegment, out tcOutputFile, tnAngleSelection, tcFilePath, tnEntireProduct, tcProduct, tnExportTerminal, tnOnlynbfc, tnEntirebranch, tcBranchfilter);

                // Errors come back through gcErrormessage, not as exceptions.
                string error = goLdlibrary.gcErrormessage;

                if (ErrorHelper.HasError(error)) throw new Exception(error);

                dtbPortfolio.TableName = "tblMilesoftdata";
                // The file name is fixed, so each portfolio export replaces the previous
                // MilesSoftwarePortExp.xml in the download path.
                dtbPortfolio.WriteXml(bllBase.getDownloadPath() + "MilesSoftwarePortExp.xml", XmlWriteMode.WriteSchema);
                return dtbPortfolio;
            }
            finally
            {
                // There is no catch here, so exceptions reach the caller with their full message.
                // The connection is still released.
                DBConnection.Kill(goLdlibrary);
            }
        }


        /// <summary>
        /// Extract Client Masters Details
        /// </summary>
        /// <param name="_Angleselection">Angle selection</param>
        /// <param name="_Ordercriteria">Filtering Order Criteria</param>
        /// <param name="_MainString">Client Query from Angle</param>
        /// <param name="_tcFirmFilter">Firm Filter</param>
        /// <param name="tnOnlynbfc">(0) - Export All Firms (1) -> Export NBFC Firms</param>
        /// <returns>Output Result-set (Client List)</returns>
        public DataTable getClientListTable(int _Angleselection, String _Ordercriteria, String _MainString, string _tcFirmFilter, int tnOnlynbfc)
        {
            DataTable dtbPortfolio = null; ;
            try
            {
                portexport.portexport objFinisher = new portexport.portexport();
                // The arguments are positional. The fixed 0, " ", "" and " " fill parameters this
                // wrapper does not expose, and their order must follow getClientlisttable.
                dtbPortfolio = objFinisher.getClientlisttable(_Angleselection, 0, " ", _Ordercriteria, _MainString, "", " ",  goLdlibrary, _tcFirmFilter, tnOnlynbfc);
                string error = goLdlibrary.gcErrormessage;

                if (ErrorHelper.HasError(error)) throw new Exception(error);

                return dtbPortfolio;
            }
            finally
            {
                DBConnection.Kill(goLdlibrary);
            }
        }
    }
}
