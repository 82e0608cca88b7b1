/*
 * Serves the four introducer MIS reports through evlalia.nb, creating a new engine object for each
 * call and disposing it in the finally block after DBConnection.Kill. Each method logs an
 * option-history entry with fixed arguments under 2075 and initializes the connection on
 * objLDCommon with an empty ODBC name. It then runs the query and throws when ErrorHelper.HasError
 * flags objLDCommon.gcErrormessage. Any failure is wrapped in a new Exception that carries its
 * message. The crossing and breakup reports also save the table as schema-bearing XML under
 * Temp\Files before returning it.
 */
using System;
using Model;
using Ldcommon;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MSP = Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class DALIntroducerMISRpt : DalDispose
    {
        Database dbSQL;
        /// <summary>
        /// A class field, so each call overwrites the value left by the previous one. Within a call
        /// it holds first the connection result and then the engine's message.
        /// </summary>
        string Error;

        /// <summary>
        /// Holds the connection state and the engine's error text for every method of this
        /// instance.
        /// </summary>
        ldclasslibrary objLDCommon = null;
        modUser currUser = null;

        public DALIntroducerMISRpt(modUser currUser)
        {
            objLDCommon = new ldclasslibrary();

            this.currUser = currUser;
            // Each report method initializes the connection again, because its own finally block
            // kills it after every call.
            string lcError = DBConnection.Initconnection(currUser, objLDCommon, "");
        }

        public DataTable getIntrobrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            DataTable ltable = new DataTable();
            // One engine object per call. The finally block disposes and clears it whether the
            // query succeeds or throws.
            evlalia.nb lobjintrodetail = new evlalia.nb();

            try
            {
                string lcUpdateAst = "12vb34f78cv908bn345m890-a1w245v67vb894n5y678890f2";
                // History is recorded before the query, with fixed string arguments and the option
                // number 2075 shared by all four reports.
                new dalLDClassLibrary(currUser).OptionHistory("12vb34f7si45byko", lcUpdateAst,
                2075, "5viw56ovdfkg56ih", "", "", 0, true, 1);

                // Every method here passes an empty ODBC name to Initconnection.
                string lcODBCName = "";

                Error = DBConnection.Initconnection(currUser, objLDCommon, lcODBCName);
                ltable = lobjintrodetail.Introbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, objLDCommon, tnInclstkprice);

                Error = objLDCommon.gcErrormessage;
                // The engine's message is checked after the call. When flagged, it is thrown and
                // then rewrapped by the catch block below.
                if (ErrorHelper.HasError(Error)) { throw new Exception(Error); }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
                // Kill and Dispose both run even when the history call or the query threw.
                lobjintrodetail.Dispose();
                lobjintrodetail = null;
            }
            return ltable;
        }

        public DataTable getIntrobrokcompmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            DataTable ltable = new DataTable();
            evlalia.nb lobjintrodetail = new evlalia.nb();

            try
            {
                string lcUpdateAst = "12vb34f78cv908bn345m890-a1w245v67vb894n5y678890f2";
                new dalLDClassLibrary(currUser).OptionHistory("12vb34f7si45byko", lcUpdateAst,
                2075, "5viw56ovdfkg56ih", "", "", 0, true, 1);

                string lcODBCName = "";
                Error = DBConnection.Initconnection(currUser, objLDCommon, lcODBCName);

                // The six brokerage values are forwarded unchanged, with objLDCommon last.
                ltable = lobjintrodetail.Introbrokcompmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter,
                                                          tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok,
                                                          objLDCommon);
                Error = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(Error)) { throw new Exception(Error); }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDCommon);

                lobjintrodetail.Dispose();
                lobjintrodetail = null;
            }
            return ltable;
        }

        public DataTable getIntrocrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            DataTable ltable = new DataTable();
            evlalia.nb lobjintrodetail = new evlalia.nb();

            try
            {
                string lcUpdateAst = "12vb34f78cv908bn345m890-a1w245v67vb894n5y678890f2";
                new dalLDClassLibrary(currUser).OptionHistory("12vb34f7si45byko", lcUpdateAst,
                2075, "5viw56ovdfkg56ih", "", "", 0, true, 1);

                string lcODBCName = "";
                Error = DBConnection.Initconnection(currUser, objLDCommon, lcODBCName);

                ltable = lobjintrodetail.getIntrocrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter,
                                                          objLDCommon, tnInclstkprice);
                Error = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(Error)) { throw new Exception(Error); }

                // The GUID suffix gives each call its own file name, so earlier files are not
                // overwritten.
                string lcpath = "IntrocrossmonthMIS" + Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "\\Temp\\Files\\";

                // The table must be named before WriteXml, because an unnamed DataTable cannot be
                // serialized.
                ltable.TableName = "Introcrossmonth";
                ltable.WriteXml(lcFilePath + lcpath + ".xml", XmlWriteMode.WriteSchema);

                // Returning inside the try block still runs finally, so the connection is killed
                // and the engine disposed after the table reference is captured.
                return ltable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDCommon);

                lobjintrodetail.Dispose();
                lobjintrodetail = null;
            }
        }

        public DataTable getIntrobreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate,
            string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok,
            double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            DataTable ltable = new DataTable();
            evlalia.nb lobjintrodetail = new evlalia.nb();
            try
            {
                string lcUpdateAst = "12vb34f78cv908bn345m890-a1w245v67vb894n5y678890f2";
                new dalLDClassLibrary(currUser).OptionHistory("12vb34f7si45byko", lcUpdateAst,
                2075, "5viw56ovdfkg56ih", "", "", 0, true, 1);
                string lcODBCName = "";

                Error = DBConnection.Initconnection(currUser, objLDCommon, lcODBCName);
                ltable = lobjintrodetail.Introbreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter,
                                                           tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok,
                                                          objLDCommon);
                Error = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(Error)) { throw new Exception(Error); }

                // The bare GUID serves as the file name here, and the table is saved under the
                // name Introbreakup.
                string lcpath = Guid.NewGuid().ToString();
                string lcFilePath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "\\Temp\\Files\\";

                ltable.TableName = "Introbreakup";
                // WriteSchema keeps the column types in the file. A write error goes to the catch
                // block, and the table is not returned.
                ltable.WriteXml(lcFilePath + lcpath + ".xml", XmlWriteMode.WriteSchema);
                return ltable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
                lobjintrodetail.Dispose();
                lobjintrodetail = null;

            }
        }
    }
}
