/*
 * Runs two import jobs and exposes two directory-path helpers over a database chosen from the
 * current user. The constructor resolves the Database from the user and passes a shared
 * ldclasslibrary object to DBConnection.Initconnection. getImportEKYC records an option-history
 * entry and runs the Import_EKYC_XML procedure. When its message starts with gsP, it reads the
 * imported rows back with a SQL query. Ftodinvar hands the same shared ldclasslibrary object to
 * Veldevio.clientdetail, reads its error text from that object afterwards, and passes the object
 * to DBConnection.Kill in its finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        Database db;
        /// <summary>
        /// The instance is shared between the constructor's connection setup and Ftodinvar.
        /// Ftodinvar reads errors back from it and passes it to DBConnection.Kill.
        /// </summary>
        ldclasslibrary vobjldclasslibrary = null;
        Model.modUser vCurrUser = null;

        public dalImportHairCut(Model.modUser currUser)
        {
            vobjldclasslibrary = new ldclasslibrary();
            vCurrUser = currUser;
            db = DBHelper.GetDatabase(vCurrUser);
            DBConnection.Initconnection(currUser, vobjldclasslibrary, "");
        }

        /// <summary>
        /// Exceptions propagate to the caller. tcResult stays empty, and an empty DataTable is
        /// returned, when the procedure succeeds without a gsP-prefixed message.
        /// </summary>
        public System.Data.DataTable getImportEKYC(Model.getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom, out string tcResult)
        {

            System.Data.DataTable dt = new System.Data.DataTable();
            tcResult = String.Empty;
            string lcReturn = null;
            string lcFunctionname = null;

            DbCommand cmd = null;

            //Get the database objects
            db = DBHelper.GetDatabase(vCurrUser);

            try
            {
                DebugLog($"getImportEKYC() - Entry");

                //Call Option History
                string filedate = gsD;
                // The history call is made before the procedure runs, so it is recorded even if
                // the import later fails.
                string strSystemDate = DateTime.Now.ToString("yyyy-MM-dd");
                int DirId = 15;
                new dalLDClassLibrary(vCurrUser).OptionHistory(strSystemDate, filedate, DirId, gsN, "", "", 0, true, 1);

                DebugLog($"getImportEKYC() - Execute sproc 'Import_EKYC_XML'");

                cmd = db.GetStoredProcCommand("Import_EKYC_XML");
                // The output parameter is sized to 10000 so a long error or status message from
                // the procedure fits.
                db.AddOutParameter(cmd, gsErrmsg, System.Data.DbType.String, 10000);
                db.AddInParameter(cmd, "filename", System.Data.DbType.String, vgetEKYCImport.icxmlfilename);
                db.AddInParameter(cmd, "directory", System.Data.DbType.String, vgetEKYCImport.icxmldirectory);
                db.AddInParameter(cmd, "response", System.Data.DbType.String, vgetEKYCImport.icreponsefilename);
                db.AddInParameter(cmd, "calledfrom", System.Data.DbType.String, vgetEKYCImport.iccalledfromld);
                db.AddInParameter(cmd, "icmodified", System.Data.DbType.String, vgetEKYCImport.icmodified);

                int num = db.ExecuteNonQuery(cmd);
                lcReturn = db.GetParameterValue(cmd, gsErrmsg) as string;

                DebugLog($"getImportEKYC() - sproc 'Import_EKYC_XML' executed");

                // Procedure errors arrive through the output text rather than as database
                // exceptions, so they are rethrown here. The finally block still disposes the
                // command.
                if (ErrorHelper.HasError(lcReturn))
                {
                    throw new Exception(lcReturn);
                }

                DebugLog($"getImportEKYC() - lcReturn is {lcReturn}");
                // Only the first three characters are compared. A message shorter than three
                // characters would make Substring throw here.
                if (lcReturn.Substring(0, 3) == gsP)
                {
                    tcResult = lcReturn;
                    string lcFileName = (vgetEKYCImport.icxmlfilename ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
                    string SqlCmd = string.Empty;
                    // The query's first branch returns the status 'C' rows for this file whose
                    // icno has no match in brksource joined to brkdetail. Each row carries the
                    // batch counters from dekycsum.
                    SqlCmd += " select ";
                    SqlCmd += " df.cfilename,";
                    SqlCmd += " df.nbatchid,";
                    SqlCmd += " df.ctype,";
                    SqlCmd += " df.icno,";
                    SqlCmd += " df.cusername,";
                    SqlCmd += " df.caadhaar,";
                    SqlCmd += " df.caddress,";
                    SqlCmd += " df.cdob,";
                    SqlCmd += " df.cemail,";
                    SqlCmd += " df.cgender,";
                    SqlCmd += " df.refcode,";
                    SqlCmd += " df.cmobile,";
                    SqlCmd += " df.cpan,";
                    SqlCmd += " df.cstatus,";
                    SqlCmd += " ds.nnotsignedcount,";
                    SqlCmd += " ds.ninvaliddigsigcount,";
                    SqlCmd += " ds.nvaliddigsigcount,";
                    SqlCmd += " ds.ntotalrecordcount ";
                    SqlCmd += " from dekyc df";
                    SqlCmd += " join dekycsum ds on df.NBATCHID = ds.nbatchid";
                    SqlCmd += " where df.cfilename = '" + lcFileName + "' and df.cstatus = 'C'";
                    SqlCmd += " and not exists (";
                    SqlCmd += " select x.rluclient_code from brksource x";
                    SqlCmd += " join brkdetail y on x.rluclient_code = y.cclient_code";
                    SqlCmd += " where x.rluclient_code = df.icno)";
                    SqlCmd += " union all";
                    // The second branch appends a summary row labelled 'Total Records', with dash
                    // placeholders and status 'N', so the caller gets the batch counters even when
                    // no detail row passes the first filter.
                    SqlCmd += " select ";
                    SqlCmd += " df.cfilename,";
                    SqlCmd += " df.nbatchid,";
                    SqlCmd += " df.ctype,";
                    SqlCmd += " 'Total Records' as icno,";
                    SqlCmd += " '-,-,-,-' as cusername,";
                    SqlCmd += " '-' as caadhaar,";
                    SqlCmd += " '-' as caddress,";
                    SqlCmd += " '-' as cdob,";
                    SqlCmd += " '-' as cemail,";
                    SqlCmd += " '-' as cgender,";
                    SqlCmd += " '-' as refcode,";
                    SqlCmd += " '-' as cmobile,";
                    SqlCmd += " '-' as cpan,";
                    SqlCmd += " 'N' as cstatus,";
                    SqlCmd += " ds.nnotsignedcount,";
                    SqlCmd += " ds.ninvaliddigsigcount,";
                    SqlCmd += " ds.nvaliddigsigcount,";
                    SqlCmd += " ds.ntotalrecordcount ";
                    SqlCmd += " from dekyc df";
                    SqlCmd += " join dekycsum ds on df.NBATCHID = ds.nbatchid";
                    SqlCmd += " where df.cfilename = '" + lcFileName + "' and df.cstatus = 'C'";
                    // Grouping on the first column, cfilename, collapses the summary branch to one
                    // row per file name. Because the filter fixes a single name, at most one
                    // summary row is added.
                    SqlCmd += " group by 1;";

                    // The result replaces the empty table created at entry. That table is returned
                    // unchanged when the prefix check fails.
                    dt = new dalLDClassLibrary(vCurrUser).LD_DataTable(SqlCmd, true);
                }

                DebugLog($"getImportEKYC() - Sql execution complete - returning ");
                return dt;

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

        }

        /// <summary>
        /// tcVarfile is set only by the clientdetail call. An exception thrown before that call
        /// leaves the method without a normal return, so the out value never reaches the caller.
        /// </summary>
        public void Ftodinvar(string tcFilepath, string tcFilename, string tcOperation, out string tcVarfile, double tnAddpercentage, int tnAddVarToCurrent)
        {
            Veldevio.clientdetail vclientdetail = new Veldevio.clientdetail();

            try
            {
                //Call Option History
                string strFiledate = gsD;
                string strSystemDate = DateTime.Now.ToString("yyyy-MM-dd");
                int nDirectoryId = 2070;
                new dalLDClassLibrary(vCurrUser).OptionHistory(strSystemDate, strFiledate, nDirectoryId, gsN, "", "", 0, true, 1);

                vclientdetail.Ftodinvar(tcFilepath, tcFilename, vobjldclasslibrary, tcOperation, out tcVarfile, tnAddpercentage, tnAddVarToCurrent);
                // Errors are reported through the shared object's gcErrormessage rather than a
                // return value, so it must be read right after the call.
                string lcReturn = vobjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcReturn))
                    throw new Exception(lcReturn);

            }
            finally
            {
                // This runs on success and on failure alike. The clientdetail instance is disposed
                // and released as well.
                DBConnection.Kill(vobjldclasslibrary);
                vclientdetail.Dispose();
                vclientdetail = null;
            }
        }

        public string DirPath()
        {
            return gsC;
        }

        Model.GetDirPath GetDirPath(System.Data.DataTable dt)
        {
            // Takes the first cell of the first row. An empty table makes Rows[0] throw.
            Model.GetDirPath lGetDirPath = new Model.GetDirPath() { DirPath = dt.Rows[0][0].ToString() };
            return lGetDirPath;
        }
    }

}
