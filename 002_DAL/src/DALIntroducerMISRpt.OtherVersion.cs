/*
 * Produces four introducer MIS report tables by passing filters and dates to the evlalia nb
 * engine, together with the ldcls object that carries the connection and the engine's error text.
 * Every public method follows the same sequence. It logs an option-history entry under 2075,
 * initializes the connection on ldcls, runs the engine query, and reads ldcls.gcErrormessage,
 * throwing when ErrorHelper.HasError flags it. The finally block then kills the connection. The
 * crossing and breakup methods also write their result to an XML file under the application's Temp
 * folder before returning it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.XPath;
using Ldcommon;
using System.Security.AccessControl;
using System.EnterpriseServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using evlalia;

namespace DAL
{
    /// <summary>
    /// This class represents Introducer MIS Report.
    /// </summary>
    public class DALIntroducerMISRpt
    {
        private Database db;
        private string gcErrormessage;
        /// <summary>
        /// Shared by every method of this instance. Initconnection sets it up, Kill tears it down,
        /// and the engine leaves its error text in its gcErrormessage. Concurrent calls on one
        /// instance would therefore share one connection and one error slot.
        /// </summary>
        ldclasslibrary ldcls = null;
        /// <summary>
        /// User passed both to the connection setup and to dalLDClassLibrary for history logging.
        /// </summary>
        Model.modUser gCurrUser = null;
        #region Properties


        /// <summary>
        /// This is a common function to all classes. It initializes the class.
        /// </summary>
        /// <param name="currUser">User detail</param>
        /// <remarks></remarks>
        public DALIntroducerMISRpt(Model.modUser currUser)
        {
            ldcls = new ldclasslibrary();
            gCurrUser = currUser;
            // Opens the connection at construction. Each report method kills it in its finally
            // block, so each method initializes it again before querying.
            DBConnection.Initconnection(currUser, ldcls);
        }

        #endregion
        /// <summary>
        /// This function retrieves Introducer Monthwise Report
        /// </summary>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tcProductFilter"></param>
        /// <param name="tnInclstkprice"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getIntrobrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            // Starts as an empty table and is replaced by the engine's result. It reaches the
            // caller only when no exception escapes the try block.
            DataTable dtproductordetail = new DataTable();
            try
            {

                #region History Parameter Logging

                string lParameterLog;
                int lOptionName;
                lParameterLog = "Left Menu" + " , " + "Introducer MIS" + " , " + "";
                lOptionName = 2075;
                dalLDClassLibrary objHistory1 = new dalLDClassLibrary(gCurrUser);
                // OptionHistory is called before the connection is initialized and before the
                // query, so the call happens whether or not the report later fails.
                objHistory1.OptionHistory("Reports", lParameterLog, lOptionName, "I", "", "", 0, true);

                #endregion

                // Re-initializes ldcls, because an earlier call's finally block may have killed
                // the connection. The returned string is replaced by the engine's message after
                // the query, so only that message decides whether to throw.
                string rcConninit = DBConnection.Initconnection(gCurrUser, ldcls);
                nb objnb = new nb();
                dtproductordetail = objnb.Introbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, ldcls, tnInclstkprice);
                // The engine's error text is read from ldcls after the call. When HasError flags
                // it, the text becomes the message of a new exception.
                rcConninit = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(rcConninit))
                {
                    throw new Exception(rcConninit);
                }



            }

            catch (Exception ex)
            {
                // Callers receive a plain Exception with the same message, whatever type was
                // thrown inside the try block.
                throw new Exception(ex.Message);
            }

            finally
            {
                // Kill is called on success and on failure alike, so the connection initialized
                // above is ended before the method returns or throws.
                DBConnection.Kill(ldcls);
            }

            return dtproductordetail;
        }

        /// <summary>
        /// This function retrieves Introducer company Monthwise Report
        /// </summary>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tcProductFilter"></param>
        /// <param name="tnFirstbrok"></param>
        /// <param name="tnSecondbrok"></param>
        /// <param name="tnThirdbrok"></param>
        /// <param name="tnFourthbrok"></param>
        /// <param name="tnFifthbrok"></param>
        /// <param name="tnSixthbrok"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getIntrobrokcompmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            DataTable dtproductordetail = new DataTable();
            try
            {

                #region History Parameter Logging

                string lParameterLog;
                int lOptionName;
                lParameterLog = "Left Menu" + " , " + "Introducer MIS" + " , " + "";
                lOptionName = 2075;
                dalLDClassLibrary objHistory1 = new dalLDClassLibrary(gCurrUser);
                objHistory1.OptionHistory("Reports", lParameterLog, lOptionName, "I", "", "", 0, true);

                #endregion

                string rcConninit = DBConnection.Initconnection(gCurrUser, ldcls);
                nb objnb = new nb();
                // The six brokerage values are passed through in the same order. Unlike the
                // monthwise report, this engine call takes no stock-price flag and receives ldcls
                // last.
                dtproductordetail = objnb.Introbrokcompmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, ldcls);
                rcConninit = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(rcConninit))
                {
                    throw new Exception(rcConninit);
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(ldcls);
            }

            return dtproductordetail;
        }


        /// <summary>
        /// This function retrieves Introducer Crossing Monthwise Report
        /// </summary>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tcProductFilter"></param>
        /// <param name="tnInclstkprice"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getIntrocrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            DataTable dtproductordetail = new DataTable();
            try
            {

                #region History Parameter Logging

                string lParameterLog;
                int lOptionName;
                lParameterLog = "Left Menu" + " , " + "Introducer MIS" + " , " + "";
                lOptionName = 2075;
                dalLDClassLibrary objHistory1 = new dalLDClassLibrary(gCurrUser);
                objHistory1.OptionHistory("Reports", lParameterLog, lOptionName, "I", "", "", 0, true);

                #endregion

                string rcConninit = DBConnection.Initconnection(gCurrUser, ldcls);
                nb objnb = new nb();
                // Same filters and stock-price flag as the monthwise report, but ldcls comes
                // before the flag in this engine call.
                dtproductordetail = objnb.getIntrocrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, ldcls, tnInclstkprice);
                rcConninit = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(rcConninit))
                {
                    throw new Exception(rcConninit);
                }
                // A fresh GUID in the name keeps files from repeated or concurrent calls from
                // overwriting each other.
                string lcName = "Introduser_Crossing_MIS_" + System.Guid.NewGuid().ToString();
                string lcPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "Temp\\";
                // WriteXml needs a table name, because an unnamed DataTable cannot be serialized.
                // The name is therefore set just before writing.
                dtproductordetail.TableName = "Introduser_Crossing_MIS";
                // WriteSchema stores the column definitions with the rows, so the file can be read
                // back into a typed DataTable. A write failure, such as a missing Temp folder,
                // goes to the catch block, and the table is not returned.
                dtproductordetail.WriteXml(lcPath + lcName + ".xml", XmlWriteMode.WriteSchema);

            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(ldcls);
            }

            return dtproductordetail;
        }

        /// <summary>
        /// This function retrieves Introducer Breakupbrok Monthwise Report
        /// </summary>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tcProductFilter"></param>
        /// <param name="tnFirstbrok"></param>
        /// <param name="tnSecondbrok"></param>
        /// <param name="tnThirdbrok"></param>
        /// <param name="tnFourthbrok"></param>
        /// <param name="tnFifthbrok"></param>
        /// <param name="tnSixthbrok"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getIntrobreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            DataTable dtproductordetail = new DataTable();
            try
            {

                #region History Parameter Logging

                string lParameterLog;
                int lOptionName;
                lParameterLog = "Left Menu" + " , " + "Introducer MIS" + " , " + "";
                lOptionName = 2075;
                dalLDClassLibrary objHistory1 = new dalLDClassLibrary(gCurrUser);
                objHistory1.OptionHistory("Reports", lParameterLog, lOptionName, "I", "", "", 0, true);

                #endregion

                string rcConninit = DBConnection.Initconnection(gCurrUser, ldcls);
                nb objnb = new nb();
                // Passes the six brokerage values in order, with ldcls last, as in the company
                // monthwise report.
                dtproductordetail = objnb.Introbreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok, ldcls);
                rcConninit = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(rcConninit))
                    throw new Exception(rcConninit);
                string lcName, lcPath;
                // Here the file name is the bare GUID, with no report prefix.
                lcName = Guid.NewGuid().ToString();
                lcPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "Temp\\";
                dtproductordetail.TableName = "Introducer_MIS";
                // The saved file carries the Introducer_MIS table name and its schema. A failure
                // here also ends in the catch block, after the query has already succeeded.
                dtproductordetail.WriteXml(lcPath + lcName + ".xml", XmlWriteMode.WriteSchema);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(ldcls);
            }

            return dtproductordetail;
        }
    }
}
