/*
 * Wraps the portexport library to produce portfolio exports and client lists for the current user.
 * The constructor opens a connection on an Ldcommon library object. Each public method runs an
 * export through that object and reads its gcErrormessage, turning a reported error into an
 * exception. In its finally block, each method passes the object to DBConnection.Kill, so this
 * happens on every exit path.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using System.Data.OleDb;
using portexport;


namespace DAL
{
    public class dalMilesSoftwareExport : DalDispose
    {
        private Database dbBank;
        /// <summary>
        /// Shared by both methods and by the portexport calls. Its gcErrormessage field is how the
        /// exporter reports failures.
        /// </summary>
        private Ldcommon.ldclasslibrary goLDConnBank = null;
        private modUser currentUser = null;
        public dalMilesSoftwareExport(modUser currUser)
        {
            goLDConnBank = new Ldcommon.ldclasslibrary();
            currentUser = currUser;
            dbBank = DBHelper.GetDatabase(currentUser);
            string gcErrormessage = DBConnection.Initconnection(currUser, goLDConnBank, "");
        }

        public DataTable getPortfolioexport(DateTime tdStartDate, DateTime tdEndDate, string tcClientFilter, string tcSegment, int tnAngleSelection, int tnEntireProduct, string tcProduct, out string tcOutputFile, string tcFilePath, int tnExportTerminal, int tnOnlynbfc,int tnEntirebranch,string tcBranchfilter, int tnIncludebf,out string tcXMLFileName)
        {
            DataTable PortfolioExport = null;
            try
            {
                bool Result = false;
                // Both out values are set first, so the conversion path can leave tcOutputFile
                // empty and still return.
                tcOutputFile = "";
                tcXMLFileName = "";
                string gcErrormessage = goLDConnBank.gcErrormessage;
                string opt_Rename = "Backup File Definition";
                new dalLDClassLibrary(currentUser).OptionHistory("AR Invoice Dispatch", opt_Rename, 1747, "Export", "", "", 0, true, 1);
                PortfolioExport = new DataTable();
                Ldcommon.ldclasslibrary dll = new Ldcommon.ldclasslibrary();
                portexport.portexport oclsportfolio = new portexport.portexport();
                // A client filter containing "BFPORTCONV_" in any casing switches from exporting
                // to updating portfolio details. The returned table then stays empty.
                if (!string.IsNullOrEmpty(tcClientFilter) && tcClientFilter.ToUpper().Contains("BFPORTCONV_"))
                {
                    // On this path tcSegment must not be null. A segment containing "TXT" in any
                    // casing sets the text-file flag.
                    bool Istextfile = (tcSegment.ToUpper().Contains("TXT")) ? true : false;
                    Result = oclsportfolio.UpdatePortfoliodetails(goLDConnBank, tcClientFilter, Istextfile);
                    // Here tcXMLFileName carries the update result as "True" or "False" rather
                    // than a file path.
                    tcXMLFileName = Convert.ToString(Result);
                    gcErrormessage = goLDConnBank.gcErrormessage;
                    // The exporter is disposed before the error check, so it is released even when
                    // the check throws.
                    oclsportfolio.Dispose();
                    oclsportfolio = null;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new System.Exception(gcErrormessage);
                }
                else
                {
                    PortfolioExport  = oclsportfolio.Portfolioexport(tdStartDate, tdEndDate, goLDConnBank, dll, tcClientFilter, tcSegment, ref tcOutputFile, tnAngleSelection, tcFilePath, tnEntireProduct, tcProduct, tnExportTerminal,tnOnlynbfc, tnEntirebranch, tcBranchfilter, tnIncludebf);
                    gcErrormessage = goLDConnBank.gcErrormessage;
                    oclsportfolio.Dispose();
                    oclsportfolio = null;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new System.Exception(gcErrormessage);
                    PortfolioExport.TableName = "PortfolioExport";
                    // Each call writes to a fresh GUID-named file in the tmp folder under the
                    // download path. The full path goes back to the caller through tcXMLFileName.
                    string tmpFileName = string.Format(@"{0}tmp\" + System.Guid.NewGuid().ToString() + @".xml", bllBase.getDownloadPath());
                    PortfolioExport.WriteXml(tmpFileName, XmlWriteMode.WriteSchema);
                    tcXMLFileName = tmpFileName;
                }
                return PortfolioExport;
            }
            finally
            {
                DBConnection.Kill(goLDConnBank);
            }
        }

        public DataTable getClientListTable(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, int tnOnlynbfc)
        {
            DataTable ClientListTable = null;
            try
            {
                portexport.portexport oclsportfolio = new portexport.portexport();
                // Fixed arguments are passed for the other filters. As above, the exporter is
                // disposed before a reported error is thrown.
                ClientListTable = oclsportfolio.getClientlisttable(_Angleselection, 0, " ", _Ordercriteria, _MainString, "", "FREE", goLDConnBank, _tcFirmFilter, tnOnlynbfc);
                string gcErrormessage = goLDConnBank.gcErrormessage;
                oclsportfolio.Dispose();
                oclsportfolio = null;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new System.Exception(gcErrormessage);

                return ClientListTable;
            }
            finally
            {
                DBConnection.Kill(goLDConnBank);
            }
        }
    }
}
