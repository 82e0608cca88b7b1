/*
 * Builds four brokerage report tables for a date range, firm, branch and product filters. Each
 * public method writes an option-history entry, runs DBConnection.Initconnection again on the
 * shared loLD object, and asks a new nb instance for the table. It then turns any error text that
 * nb left in loLD.gcErrormessage into an exception, saves the table with its schema as a
 * GUID-named XML file, and returns it. The constructor must run first because it creates loLD, and
 * every method passes loLD to DBConnection.Kill in its finally block.
 */
using Ldcommon;
using System;
using System.Security.Cryptography;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// One ldclasslibrary per instance is shared by all four methods, so per-call state such as the
    /// error text lives in that object between a fetch and the check that follows it.
    /// </summary>
    public class DALFranchiseeMISRpt
    {
        Database loDatabase ;
        string lcErrormessage;
        /// <summary>
        /// Created in the constructor and never replaced, so every method reads errors from and
        /// releases the same object.
        /// </summary>
        ldclasslibrary loLD = null;
        modUser CurrUserObj = null;
        /// <summary>
        /// loLD must exist before Initconnection receives it, which is why it is created first; the
        /// string that Initconnection returns is not kept.
        /// </summary>
        public DALFranchiseeMISRpt(modUser currUser)
        {
            loLD = new ldclasslibrary();
            CurrUserObj = currUser;
            string lcErrormsg = DBConnection.Initconnection(currUser, loLD, "");
         }
        /// <summary>
        /// tnInclstkprice is passed unchanged to nb.Robrokmth as its last argument, after loLD.
        /// </summary>
        public DataTable getRobrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            try
            {
                DataTable lotmpTab = new DataTable();
                string lcerrormessage = "Franchisee Brokerage Generation Initiated Between " + tdStartdate.ToString("dd/MM/yyyy") + "  and " +
                tdEnddate.ToString("dd/MM/yyyy") + " for Constituent ";
                // The history entry is written before the fetch, so a request is recorded even
                // when the fetch or the file write fails afterwards.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("403", lcerrormessage, 2069, "I", "", "", 0, true);

                // Initialisation is repeated here because each earlier call ended with
                // DBConnection.Kill(loLD) in its finally block.
                string lcConStr = DBConnection.Initconnection(CurrUserObj, loLD, "");
                nb lonb = new nb();
                lotmpTab = lonb.Robrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, loLD, tnInclstkprice );
                // nb reports failure through loLD.gcErrormessage rather than by throwing.
                // ErrorHelper.HasError decides whether that text counts as an error, and if it
                // does, the text becomes the exception message.
                lcErrormessage = loLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                // A fresh GUID per call gives each XML file its own name, so repeated calls add
                // files rather than overwrite one.
                string lcguid = Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "common\\DynFiles\\";

                // DataTable.WriteXml needs a table name, and the name also becomes the row element
                // in the file; WriteSchema stores the column types so the file can be read back as
                // a typed table.
                lotmpTab.TableName = "MEMTAB";
                lotmpTab.WriteXml(lcFilePath + lcguid + ".xml", XmlWriteMode.WriteSchema);
                return lotmpTab;
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception; the original type and stack
                // trace are not.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, after the return value has been chosen.
                DBConnection.Kill(loLD);
            }
            }
        /// <summary>
        /// The six brokerage values are passed in order to nb.Fambrokmth, ahead of loLD, which here
        /// comes last instead of in the middle.
        /// </summary>
        public DataTable getFambrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            try
            {
                DataTable lotmpTab = new DataTable();
                string lcerrormessage = "Franchisee Brokerage Generation Initiated Between " + tdStartdate.ToString("dd/MM/yyyy") + "  and " +
                tdEnddate.ToString("dd/MM/yyyy") + " for Constituent ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("403", lcerrormessage, 2069, "I", "", "", 0, true);

                string lcConStr = DBConnection.Initconnection(CurrUserObj, loLD, "");
                nb lonb = new nb();
                lotmpTab = lonb.Fambrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, loLD);
                lcErrormessage = loLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                string lcguid = Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "common\\DynFiles\\";
                // MEMTAB1 keeps this table's XML element name apart from the other reports.
                lotmpTab.TableName = "MEMTAB1";
                lotmpTab.WriteXml(lcFilePath + lcguid + ".xml", XmlWriteMode.WriteSchema);
                return lotmpTab;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loLD);
            }
        }
        /// <summary>
        /// getFamilycrossmonth follows the getRobrokmth pattern: same parameters, with loLD placed
        /// before tnInclstkprice in the nb call.
        /// </summary>
        public DataTable getFamilycrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            try
            {
                DataTable lotmpTab = new DataTable();
                string lcerrormessage = "Franchisee Brokerage Generation Initiated Between " + tdStartdate.ToString("dd/MM/yyyy") + "  and " +
                tdEnddate.ToString("dd/MM/yyyy") + " for Constituent ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("403", lcerrormessage, 2069, "I", "", "", 0, true);

                string lcConStr = DBConnection.Initconnection(CurrUserObj, loLD, "");
                nb lonb = new nb();
                lotmpTab = lonb.getFamilycrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, loLD, tnInclstkprice);
                lcErrormessage = loLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                string lcguid = Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "common\\DynFiles\\";
                // MEMTAB2 names the rows in this report's XML file.
                lotmpTab.TableName = "MEMTAB2";
                lotmpTab.WriteXml(lcFilePath + lcguid + ".xml", XmlWriteMode.WriteSchema);
                return lotmpTab;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loLD);
            }
        }
        public DataTable getFambreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            try
            {
                DataTable lotmpTab = new DataTable();
                string lcerrormessage = "Franchisee Brokerage Generation Initiated Between " + tdStartdate.ToString("dd/MM/yyyy") + "  and " +
                tdEnddate.ToString("dd/MM/yyyy") + " for Constituent ";
                // Logged under code "963", while the other three methods use "403"; the message
                // text is the same.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("963", lcerrormessage, 2069, "I", "", "", 0, true);
                string lcConStr = DBConnection.Initconnection(CurrUserObj, loLD, "");
                nb lonb = new nb();
                lotmpTab = lonb.Fambreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, loLD);
                lcErrormessage = loLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                string lcguid = Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "common\\DynFiles\\";
                // MEMTAB3 names the rows in this report's XML file.
                lotmpTab.TableName = "MEMTAB3";
                lotmpTab.WriteXml(lcFilePath + lcguid + ".xml", XmlWriteMode.WriteSchema);
                return lotmpTab;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loLD);
            }
        }
        }
}
