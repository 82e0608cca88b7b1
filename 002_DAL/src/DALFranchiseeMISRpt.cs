/*
 * Serves the same four brokerage reports through a new evlalia.nb object per call, with the shared
 * castro object carrying the connection and error state. Each method logs its own description
 * under a menu id, runs DBConnection.Initconnection again, fetches, and throws if
 * castro.gcErrormessage holds an error. It then writes the table with its schema as a GUID-named
 * .XML file under XMLFiles and returns it. In finally, each method releases castro with
 * DBConnection.Kill and disposes the evlalia.nb object, in that order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web;
using System.Data.OleDb;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;




namespace DAL
{
    /// <summary>
    /// Data access for the franchisee MIS reports. Each public method logs the request to the
    /// option history, fetches a table through evlalia.nb using the shared castro object, and
    /// writes the result to an XML file before returning it.
    /// </summary>
    public class DALFranchiseeMISRpt : DAL.DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database datap;
        private string lcErrormessage;
        /// <summary>
        /// castro is passed to Initconnection, to every evlalia.nb call and to Kill, and is read
        /// for gcErrormessage after each fetch, so all of the methods depend on it.
        /// </summary>
        private Ldcommon.ldclasslibrary castro = null;
        private Model.modUser CurrUserObj = null;
        
        /// <summary>
        /// castro is created before Initconnection receives it; the returned connection string is
        /// not stored.
        /// </summary>
        public DALFranchiseeMISRpt(Model.modUser currUser)
        {
                       castro = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            string lcconnectionstring = DBConnection.Initconnection(currUser, castro,"");
        }
        #region Robrok
        /// <summary>
        /// tnInclstkprice goes to evlalia.nb.Robrokmth as its last argument, after castro.
        /// </summary>
        public DataTable getRobrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter,
  string tcProductFilter, int  tnInclstkprice)
        {
            // Both locals are declared outside try: the table so the return after finally can
            // reach it, and the evlalia.nb object so finally can dispose it.
            DataTable lrdatatable = new DataTable();
            evlalia.nb lPSCMbroker = new evlalia.nb();
            try
            {
                // Dates are written as day-month-year with hyphens inside the parentheses, for
                // example "(01-03-2024 to 31-03-2024)".
                string logstr = "Mothly Robrokage (" + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + ")";
                // Menu id "Robrokmth" is shared with getFambrokmth and getFamilycrossmonth; only
                // getFambreakupbrokmth logs under "Tberokage". The entry is written before the
                // fetch, so failed requests are recorded too.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Robrokmth", logstr, 2069, "insert", "", "", 0, true, 1);
                // Repeated per call because the previous call's finally block passed castro to
                // DBConnection.Kill.
                string lcconnectionstring = DBConnection.Initconnection(CurrUserObj, castro, "");                

                lrdatatable = lPSCMbroker.Robrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, castro,
                     tnInclstkprice);
                // evlalia.nb signals failure through castro.gcErrormessage; ErrorHelper.HasError
                // decides whether the text is an error, and it becomes the exception message.
                lcErrormessage = castro.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
              

                // A new GUID per call keeps each call's file separate in XMLFiles.
                string lcGuid = Guid.NewGuid().ToString();
                string lsPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "XMLFiles\\";
                // WriteXml needs a table name, which also becomes the row element; WriteSchema
                // keeps the column types in the file.
                lrdatatable.TableName = "robrokmthDataTable";
                lrdatatable.WriteXml(lsPath + lcGuid + ".XML", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                // The new exception keeps only the message, not the original type or stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                // castro is released before the evlalia.nb object is disposed, on both the success
                // and failure paths.
                DBConnection.Kill(castro);
                lPSCMbroker.Dispose();
                lPSCMbroker = null;
            }
            // Reached only when nothing in try threw, so the returned table has passed the error
            // check and been written to disk.
            return lrdatatable;
        }
        #endregion Robrok
        #region Fambrokmth
        /// <summary>
        /// The six brokerage doubles go to evlalia.nb.Fambrokmth in order, with castro last.
        /// </summary>
        public DataTable getFambrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter,
     string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok,
     double tnFifthbrok, double tnSixthbrok)
        {
            DataTable lrdatatable = new DataTable();
            evlalia.nb lPSCMbroker = new evlalia.nb();
            try
            {
                // Dates are formatted day-month-year with hyphens, as in the other reports.
                string logstr = "Month Breakup and Total Brok (" + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + ")";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Robrokmth", logstr, 2069, "insert", "", "", 0, true, 1);
                string lcconnectionstring = DBConnection.Initconnection(CurrUserObj, castro, "");               
                lrdatatable = lPSCMbroker.Fambrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter,
                    tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, castro);

                lcErrormessage = castro.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                string lcGuid = Guid.NewGuid().ToString();
                string lsPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "XMLFiles\\";
                // fambrokmthDataTable becomes the row element name in this report's XML file.
                lrdatatable.TableName = "fambrokmthDataTable";
                lrdatatable.WriteXml(lsPath + lcGuid + ".XML", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(castro);
                lPSCMbroker.Dispose();
                lPSCMbroker = null;
            }
            return lrdatatable;
        }
        #endregion Fambrokmth
        #region Familycrossmonth

        /// <summary>
        /// castro is passed to evlalia.nb.getFamilycrossmonth before tnInclstkprice, the reverse of
        /// the order used for the six-value reports.
        /// </summary>
        public DataTable getFamilycrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            DataTable lrdatatable = new DataTable();
            evlalia.nb lPSCMbroker = new evlalia.nb();
            try
            {
                // There is no space before the opening parenthesis, so the text reads
                // "Crossmonth(01-03-2024 to 31-03-2024)".
                string logstr = "Crossmonth(" + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + ")";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Robrokmth", logstr, 2069, "insert", "", "", 0, true, 1);

                string lcconnectionstring = DBConnection.Initconnection(CurrUserObj, castro, "");
                lrdatatable = lPSCMbroker.getFamilycrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter,
                tcProductFilter, castro, tnInclstkprice);
                lcErrormessage = castro.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                string lcGuid = Guid.NewGuid().ToString();
                string lsPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "XMLFiles\\";
                // familycrossmonthDataTable names the rows in this report's XML file.
                lrdatatable.TableName = "familycrossmonthDataTable";
                lrdatatable.WriteXml(lsPath + lcGuid + ".XML", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(castro);
                lPSCMbroker.Dispose();
                lPSCMbroker = null;
            }
            return lrdatatable;
        }
        #endregion Familycrossmonth

        #region Breakupbrokmth
        /// <summary>
        /// This method takes the same arguments as getFambrokmth but calls
        /// evlalia.nb.Fambreakupbrokmth.
        /// </summary>
        public DataTable getFambreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter,
     string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok,
     double tnFifthbrok, double tnSixthbrok)
        {
            DataTable lrdatatable = new DataTable();
            evlalia.nb lPSCMbroker = new evlalia.nb();
            try
            {
                string logstr = "Monthly Break up Broker(" + tdStartdate.ToString("dd-MM-yyyy") + " to " + tdEnddate.ToString("dd-MM-yyyy") + ")";
                // This is the only method logged under menu id "Tberokage".
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Tberokage", logstr, 2069, "insert", "", "", 0, true, 1);
                string lcconnectionstring = DBConnection.Initconnection(CurrUserObj, castro, "");
                lrdatatable = lPSCMbroker.Fambreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter,
                    tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, castro);
                lcErrormessage = castro.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                string lcGuid = Guid.NewGuid().ToString();
                string lsPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "XMLFiles\\";
                // fambreakupbrokmthDataTable names the rows in this report's XML file.
                lrdatatable.TableName = "fambreakupbrokmthDataTable";
                lrdatatable.WriteXml(lsPath + lcGuid + ".XML", XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(castro);
                lPSCMbroker.Dispose();
                lPSCMbroker = null;
            }
            return lrdatatable;
        }
        #endregion Breakupbrokmth



    }
}
