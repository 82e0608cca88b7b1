/*
 * Fetches and saves branch mismatch audit details through the Auditreports library. The
 * constructor builds one library object and opens its connection for the current user. Each public
 * method writes an option-history entry, calls the library with that shared object, turns a
 * non-empty library error message into an exception, and releases the connection and helper
 * objects in a finally block. SaveAuditBranch treats the exact string "Lndtl" as a request for the
 * non-encrypted financial statement routine instead of an XML save.
 */
#region NameSpaces
using System;
using System.Data;
using Ldcommon;
using Auditreports;
using Model;
#endregion

namespace DAL
{
    /// <summary>
    /// This Class is used to fetch and save the branch mismatch details
    /// </summary>
    public class DALAuditBrMismatch : DalDispose
    {
        /// <summary>
        /// User whose id is written to option history and whose details open the connection.
        /// </summary>
        modUser currentuser;
        /// <summary>
        /// Shared by both methods of this instance; it carries the connection and the
        /// gcErrormessage that is checked after each library call.
        /// </summary>
        ldclasslibrary lclibobj = null; //Library Object Creation...
        string cErrormsg = string.Empty; // Error Message...
        #region
        /// <summary>
        /// function to initialize the data
        /// </summary>
        /// <param name="currUser">Current User</param>
        public DALAuditBrMismatch(modUser currUser)
        {
            this.currentuser = currUser;
            lclibobj = new ldclasslibrary();
            // Opens the connection on lclibobj that getAuditBranch and SaveAuditBranch use and
            // then release in their finally blocks.
            string err = DBConnection.Initconnection(currUser, lclibobj, "");
        }
        #endregion

        #region functions
        /// <summary>
        /// fetch the audit branch detail 
        /// </summary>
        /// <returns></returns>

        public DataTable getAuditBranch()
        {
            DataTable dtAuditBranchmismatchDet = new DataTable();
            Auditreports.Audit optronobj_audit = new Auditreports.Audit();

            try
            {

                short nOptmode = 2299;
                string CommentMsg = @"Process For Find Branch Mismatch "; ;
                // The history entry is written before the report runs, so it is logged even when
                // the fetch later fails.
                new dalLDClassLibrary(currentuser).OptionHistory("Get Branch Mismatch Report", CommentMsg, nOptmode, currentuser.Userid.ToString(), "", "", 0, true);

                dtAuditBranchmismatchDet = optronobj_audit.AuditBranchmismatch(lclibobj);
                // The library reports failure through gcErrormessage rather than by throwing, so
                // this check converts a non-empty message into an exception.
                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);

            }
            finally
            {
                // Runs on success and on failure, so the connection is released even when the
                // error check throws.
                DBConnection.Kill(lObjLibrary: lclibobj);
                optronobj_audit.Dispose();
                optronobj_audit = null;
            }

            return dtAuditBranchmismatchDet;

        }

        /// <summary>
        /// fetch the save Branch 
        /// </summary>
        /// <param name="lcXmlFile">XML File</param>
        /// <returns></returns>

        public bool SaveAuditBranch(string lcXmlFile)
        {
            bool SaveAudipBranchdetails;
            Auditreports.Audit Auditobj = new Auditreports.Audit();
            financestmt objfinencryptnonencrypt = new financestmt();

            try
            {
                // Only the exact, case-sensitive value "Lndtl" selects the financial statement
                // routine; any other string is passed on as the XML to save.
                if (lcXmlFile == "Lndtl")
                {
                    string CommentMsg = @"Process For Find Branch Mismatch xml File containinglndtl "; ;
                    new dalLDClassLibrary(currentuser).OptionHistory("Get Branch Mismatch Report", CommentMsg, 2288, currentuser.Userid.ToString(), "", "", 0, true);

                    // Passes tnEncrypt 0 to the non-encrypted statement routine; its boolean
                    // result becomes the return value.
                    SaveAudipBranchdetails = objfinencryptnonencrypt.Financialstatementnonencrypt(lclibobj, tnEncrypt: 0);
                    cErrormsg = lclibobj.gcErrormessage;
                    if (ErrorHelper.HasError(cErrormsg))
                        throw new Exception(cErrormsg);

                }
                else
                {
                    string CommentMsgelse = string.Empty;
                    CommentMsgelse = @"To Save Branch Mismatch details to the database table";

                    short nOptmode1 = 2299;
                    new dalLDClassLibrary(currentuser).OptionHistory("Get Branch Mismatch Report", CommentMsgelse, nOptmode1, currentuser.Userid.ToString(), "", "", 0, true);
                    // The XML string and the shared library object go to the save routine, whose
                    // boolean result is returned to the caller.
                    SaveAudipBranchdetails = Auditobj.AuditBranchmismatchsave(lcXmlFile, lclibobj);
                    cErrormsg = lclibobj.gcErrormessage;
                    if (ErrorHelper.HasError(cErrormsg))
                        throw new Exception(cErrormsg);
                }

                // Checks the library error message once more after either branch before the result
                // is returned.
                cErrormsg = lclibobj.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);


            }
            finally
            {
                // Releases the connection and disposes both helper objects whether or not a branch
                // threw.
                DBConnection.Kill(lObjLibrary: lclibobj);
                Auditobj.Dispose();
                Auditobj = null;
                objfinencryptnonencrypt.Dispose();
                objfinencryptnonencrypt = null;
            }
            return SaveAudipBranchdetails;

        }
        #endregion
    }
}
