/*
 * Runs dealer creation and dealer deletion exports through external exporter classes for the
 * current user. The constructor opens a connection on an Ldcommon library object, which both
 * methods hand to the exporter. After each export, the method reads that object's gcErrormessage
 * and throws on a reported error. It then writes the returned table with its schema to a
 * GUID-named XML file in the tmp folder under the application root. Finally it passes the object
 * to DBConnection.Kill.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
using Intellect;
using Veldevio;
using System.Data.OleDb;

namespace DAL
{
    public class dalRelFTDealMastExp : DalDispose
    {
        private Ldcommon.ldclasslibrary goLDConnBank = null;
        private modUser currentUser = null;
        public dalRelFTDealMastExp(modUser currUser)
        {
            goLDConnBank = new Ldcommon.ldclasslibrary();
            currentUser = currUser;
            string gcErrormessage = DBConnection.Initconnection(currUser, goLDConnBank, "");
        }
        
        public System.Data.DataTable getRelDealerCreationDtls(string tcFilepath, string tcFilename, out DataTable tblFTDelMast,
            DateTime tdTransactiondate, string tcFirmfilter , int tnSurvFlag, int tnSurvOnoff, string Optiontyp)
        {
            string gcErrormessage = null;
            string tmpTableName;
            string tmpFileName;
            DataTable ErrTable = new DataTable();
            try
            {
                // Only the exact, case-sensitive value "INTELLECT" selects the Intellect exporter;
                // any other value uses clientdetail. A null Optiontyp throws here and reaches the
                // catch below.
                if(Optiontyp.Equals("INTELLECT"))
                {
                    string opt_Rename = "Relation with FT Deatils Export";
                    // The two branches log different labels and document ids (2582 and 2168), so
                    // the history shows which exporter ran.
                    new dalLDClassLibrary(currentUser).OptionHistory("Custom Reports", opt_Rename, 2582, "Export", "", "", 0, true, 1);
                    Intellectfilexport dll = new Intellectfilexport();
                    ErrTable = dll.dealercreation(tdTransactiondate, tcFilepath, tcFilename, goLDConnBank, out tblFTDelMast, tcFirmfilter, tnSurvFlag, tnSurvOnoff);
                }
                else
                {
                    string opt_Rename = "FT Deatils Export";
                    new dalLDClassLibrary(currentUser).OptionHistory("Custom Reports", opt_Rename, 2168, "Export", "", "", 0, true, 1);
                    clientdetail dll = new clientdetail();
                    ErrTable = dll.dealercreation(tdTransactiondate, tcFilepath, tcFilename, goLDConnBank, out tblFTDelMast, tcFirmfilter, tnSurvFlag, tnSurvOnoff);
                    dll.Dispose();
                    dll = null;
                }
                gcErrormessage = goLDConnBank.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new System.Exception(gcErrormessage);
                tmpTableName = Guid.NewGuid().ToString();
                tmpFileName = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"tmp\" + tmpTableName + ".xml";
                ErrTable.TableName = "errorTable";
                ErrTable.WriteXml(tmpFileName, XmlWriteMode.WriteSchema);
                return ErrTable;
            }
            catch (System.Exception ex)
            {
                // Every error message loses its first three characters, so "ABCdef" reaches the
                // caller as "def". A message shorter than three characters makes Substring throw
                // an ArgumentOutOfRangeException instead.
                throw new System.Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(goLDConnBank);
            }
        }

        public System.Data.DataTable getRelDealerDeletionDtls(string tcFilepath, string tcFilename, out DataTable tblFTDelMast,
            DateTime tdTransactiondate, string tcFirmfilter)
        {
            DataTable ErrTable = new DataTable();
            // The exporter is created before the try, so a failure in its constructor bypasses
            // both the catch and the Kill in finally.
            clientdetail dll = new clientdetail();
            try
            {
                string opt_Rename = "Portfolio Change Account Type";
                new dalLDClassLibrary(currentUser).OptionHistory("Custom Reports", opt_Rename, 5555, "Export", "", "", 0, true, 1);
                ErrTable = dll.dealerdeletion(tdTransactiondate, tcFilepath, tcFilename, goLDConnBank, out tblFTDelMast, tcFirmfilter);
                string gcErrormessage = goLDConnBank.gcErrormessage;
                // The exact message "No Records For The Contract?", after trimming, is not treated
                // as an error, so the method carries on to write and return the table.
                if (gcErrormessage != null && gcErrormessage.Trim() != "No Records For The Contract?" && ErrorHelper.HasError(gcErrormessage))
                    throw new System.Exception(gcErrormessage);
                string tmpTableName = Guid.NewGuid().ToString();
                string tmpFileName = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"tmp\" + tmpTableName + ".xml";
                // No file is written when the exporter returns null, and the null is passed back
                // to the caller unchanged.
                if (ErrTable != null)
                {
                    ErrTable.TableName = "errorTable";
                    ErrTable.WriteXml(tmpFileName, XmlWriteMode.WriteSchema);
                }
                return ErrTable;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                DBConnection.Kill(goLDConnBank);
            }
        }
    }
}
