/*
 * Maintains direct-client master records for the current user's firm through an Enterprise Library
 * Database object set up in the constructor. getDirectClientMaster does not run anything itself:
 * it writes a history entry and returns UPDATE text for the caller to execute.
 * ExProcDirectClientMast writes a history entry, then runs one of two stored procedures chosen by
 * the action, returning an empty string on success or the exception's message on failure.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Ldcommon;
using Model;


namespace DAL
{
    public class dalDirectClientMaster : DalDispose
    {
        Database db;
        string xmlFile;

        ldclasslibrary ldcls = null;
        /// <summary>
        /// The user must be set before the database is resolved, because DBHelper.GetDatabase reads
        /// it.
        /// </summary>
        public dalDirectClientMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ldcls = new ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            string result = DBConnection.Initconnection(CurrUserObj, ldcls, "");

        }

        private Model.modUser CurrUserObj
        {
            get;
            set;
        }
        /// <summary>
        /// The returned statement still holds the :i_icclientcode placeholder, which the caller
        /// must bind. It sets status 'S' only for a direct client of this firm that has no row in
        /// cmbpbankaccts. The history entry is written when the text is built, whether or not it is
        /// ever executed.
        /// </summary>
        public string getDirectClientMaster()
        {
            string strQuery = string.Empty;
            strQuery += "UPDATE ldteam.cmbpmast set CLIENTSTATUS ='S' ";
            strQuery += " where icclientcode=:i_icclientcode";
            // LIKE without wildcards acts as an exact, case-insensitive comparison with the
            // uppercased company name.
            strQuery += " and  upper(iccmpname) like 'DIRECT CLIENT'";
            strQuery = strQuery + " and icfirmnumber =" + CurrUserObj.FirmNumber + " ";
            strQuery += " and not exists (select icclientcode from ldteam.cmbpbankaccts where cmbpmast.icclientcode=cmbpbankaccts.icclientcode";
            strQuery += " and cmbpmast.icfirmnumber=cmbpbankaccts.icfirmnumber";
            strQuery += ")";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("ldteam.cmbpmast", "Static SQL Updated", 54, "", "", "", 0, true, 1);

            return strQuery;
        }

        public string ExProcDirectClientMast(DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            String output = null;
            // The database is resolved again on every call instead of reusing the one from the
            // constructor.
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                string description = "Process Direct Client Code :" + vGetProcsDirectclientParam.icclientcode + " Name :" + vGetProcsDirectclientParam.icclientname + (UserAction == "ADD" ? "Executed" : "Initialized");
                string Tablename = "ldteam.cmbpmast";
                int TableCode = 54;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Tablename, description, TableCode, "", "", "", 0, true, 1);


                // "ADD" and "EDIT" share one procedure and "UPDATE" uses another; both receive the
                // same parameter set.
                if ((UserAction == "ADD") || (UserAction == "EDIT"))
                {
                    cmd = db.GetStoredProcCommand("clm_updatedirectclientmast");
                    db.AddInParameter(cmd, "i_firmnumber", DbType.String, vGetProcsDirectclientParam.icfirmnumber);
                    db.AddInParameter(cmd, "i_icclientcode", DbType.String, vGetProcsDirectclientParam.icclientcode);
                    db.AddInParameter(cmd, "i_iccmpname", DbType.String, vGetProcsDirectclientParam.icclientname);
                    db.AddInParameter(cmd, "i_icdpcode", DbType.String, vGetProcsDirectclientParam.icdpcode);
                    db.AddInParameter(cmd, "i_icdpid", DbType.String, vGetProcsDirectclientParam.icdpid);
                    db.AddInParameter(cmd, "i_socialsecuiritycode", DbType.String, vGetProcsDirectclientParam.icmainclientcode);
                    // The action sent to the procedure comes from the parameter object's
                    // icuseraction, not from the UserAction argument that chose the procedure.
                    db.AddInParameter(cmd, "USERACTION", DbType.String, vGetProcsDirectclientParam.icuseraction);
                }
                else if (UserAction == "UPDATE")
                {
                    cmd = db.GetStoredProcCommand("clm_updatedcm");
                    db.AddInParameter(cmd, "i_firmnumber", DbType.String, vGetProcsDirectclientParam.icfirmnumber);
                    db.AddInParameter(cmd, "i_icclientcode", DbType.String, vGetProcsDirectclientParam.icclientcode);
                    db.AddInParameter(cmd, "i_iccmpname", DbType.String, vGetProcsDirectclientParam.icclientname);
                    db.AddInParameter(cmd, "i_icdpcode", DbType.String, vGetProcsDirectclientParam.icdpcode);
                    db.AddInParameter(cmd, "i_icdpid", DbType.String, vGetProcsDirectclientParam.icdpid);
                    db.AddInParameter(cmd, "i_socialsecuiritycode", DbType.String, vGetProcsDirectclientParam.icmainclientcode);
                    db.AddInParameter(cmd, "USERACTION", DbType.String, vGetProcsDirectclientParam.icuseraction);
                }

                int val = db.ExecuteNonQuery(cmd);
                // An empty string signals success to the caller, while any exception's message is
                // returned instead.
                output = "";
            }
            catch (Exception e)
            {
                output = e.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return output;
        }
    }
}
