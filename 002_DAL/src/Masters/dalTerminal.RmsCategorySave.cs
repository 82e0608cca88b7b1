/*
 * Saves risk-management category settings and loads the series-segment list through the shared
 * Oracle connection held in LDCommon. setrmscatlookup branches on rmscat.tcoptname: "Incentive
 * Level" rewrites the ApexRMSCATEGORYMAP rows for one incentive type and firm, "Proxy" hands off
 * to UpdateProxydetails, and any other option inserts or updates an LDRMSCATEGORY row chosen by
 * the first letter of the user action. Every branch except Proxy runs inside one transaction that
 * is committed and nulled on success, so the shared finally block rolls back only work left
 * uncommitted. The DbText helper turns null text into DBNull for the bound parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// Returns a status message instead of throwing for failures inside the try block; a null
        /// rmscat fails at the first tcoptname check, before the try, so that exception reaches the
        /// caller. An "Incentive Level" save returns an empty string on success.
        /// </summary>
        public string setrmscatlookup(Model.rmscatlookup rmscat, string tcUseraction, List<Model.rmscatlookup> listselected)
        {
            string lcretmsg = string.Empty;
            // Proxy runs with no transaction, so moTran stays null and the finally block has
            // nothing to roll back.
            Oracle.ManagedDataAccess.Client.OracleTransaction moTran = null; ;
            if (rmscat.tcoptname != "Proxy")
            {
                moTran = LDCommon.gcConn.BeginTransaction();
            }
            Oracle.ManagedDataAccess.Client.OracleCommand moCmd = LDCommon.gcConn.CreateCommand();
            moCmd.CommandType = CommandType.Text;
            // Parameters are matched by name, so the UPDATE below can add pcalllevel and pproduct
            // last even though they appear after the SET list.
            moCmd.BindByName = true;
            if (rmscat.tcoptname != "Proxy")  moCmd.Transaction = moTran;
            string lcsql = string.Empty;
          

            try
            {

                // Writes an option-history entry, deletes every map row for this incentive type
                // and firm, then re-inserts the selected rows, so the table ends up holding
                // exactly the rows in listselected.
                if (rmscat.tcoptname == "Incentive Level")
                {

                    string ltawtake = "Incentive Level " + tcUseraction + " From RMS CATEGORY ...";
                    Int16 nNodeImage = 2861;
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(" LD Master", ltawtake, nNodeImage, "INSERT", "", "", 0, true);
                    lcsql = "DELETE FROM ApexRMSCATEGORYMAP WHERE Cincentivetype = :pcincentivetype AND FirmNumber = :pfirmnumber";
                    moCmd.CommandText = lcsql;
                    moCmd.Parameters.Clear();
                    moCmd.Parameters.Add("pcincentivetype", DbText(rmscat.Cincentivetype));
                    moCmd.Parameters.Add("pfirmnumber", DbText(_CurrentUser.FirmNumber));
                    int N = moCmd.ExecuteNonQuery();
                    moCmd.CommandType = CommandType.Text;
                    // A userstate of "delete" stops after the DELETE, leaving no rows for this
                    // type; an empty listselected has the same result.
                    if (rmscat.userstate != "delete")
                    {
                        // Each range row reuses the one command, clearing its parameters first,
                        // and all inserts share the transaction, so one failing row rolls back the
                        // DELETE as well.
                        foreach (rmscatlookup t in listselected)
                        {
                            Model.rmscatlookup tt = t;
                            lcsql = string.Empty;
                            lcsql = "INSERT INTO ApexRMSCATEGORYMAP ";
                            lcsql += "  (FirmNumber,";
                            lcsql += "     CINCENTIVETYPE,";
                            lcsql += "     STARTS,";
                            lcsql += "     ENDRS,";
                            lcsql += "     NINCENTIVERATE,";
                            lcsql += "     NACCOUNTOPEN,";
                            lcsql += "     NACCOUNTOPENCROSS)";
                            lcsql += "VALUES (";
                            lcsql += "  :pfirmnumber, :pcincentivetype, :pstarts, :pendrs, :pnincentiverate, :pnaccountopen, :pnaccountopencross";
                            lcsql += ")";
                            moCmd.CommandText = lcsql;
                            moCmd.Parameters.Clear();
                            moCmd.Parameters.Add("pfirmnumber", DbText(_CurrentUser.FirmNumber));
                            moCmd.Parameters.Add("pcincentivetype", DbText(rmscat.Cincentivetype));
                            moCmd.Parameters.Add("pstarts", tt.STARTS.ToString());
                            moCmd.Parameters.Add("pendrs", tt.ENDRS.ToString());
                            moCmd.Parameters.Add("pnincentiverate", tt.Nincentiverate.ToString());
                            moCmd.Parameters.Add("pnaccountopen", tt.Naccountopen.ToString());
                            moCmd.Parameters.Add("pnaccountopencross", tt.Naccountopencross.ToString());
                            int N1 = moCmd.ExecuteNonQuery();
                        }
                    }
                    // Committing and then setting moTran to null keeps the finally block from
                    // calling Rollback on a transaction that has already been committed.
                    moTran.Commit();
                    moCmd.Dispose(); moCmd = null;
                    moTran.Dispose(); moTran = null;
                }

                else if (rmscat.tcoptname=="Proxy")
                {
                    // Returns the proxy update result directly, skipping the success message at
                    // the end of the try block.
                    return lcretmsg = UpdateProxydetails(LDCommon, rmscat.tcoldchequeno);
                }
                else
                {
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(" Asset Managment", "RmsCategoryrmscat " + tcUseraction + " From RMS CATEGORY ...", 2754, "INSERT", "", "", 0, true);
                    // The action is read only by its first character; an empty tcUseraction makes
                    // Substring throw, and that error comes back as "Error in saving.", after the
                    // history entry has already been written.
                    if (tcUseraction.Substring(0, 1) == "U" | tcUseraction.Substring(0, 1) == "D")
                    {
                        if (tcUseraction.Substring(0, 1) == "U")
                        {
                            // "U" inserts a new LDRMSCATEGORY row keyed by call level and product
                            // code together with its four limits.
                            lcsql = "INSERT INTO LDRMSCATEGORY ";
                            lcsql += "  ( CALLLEVEL,";
                            lcsql += "  PRODUCT,";
                            lcsql += "  CUSERLEVEL,";
                            lcsql += "  CUSERID,";
                            lcsql += "  NEXPOSURELIMIT,";
                            lcsql += "  NTURNOVERLIMIT,";
                            lcsql += "  NGROSSEXPOSUREDERLIMIT,";
                            lcsql += "  NCOMBINEDDERLIMIT)";
                            lcsql += "VALUES (";
                            lcsql += "  :pcalllevel, :pproduct, :pcuserlevel, :pcuserid, :pnexposurelimit, :pnturnoverlimit, :pngrossexposurederlimit, :pncombinedlimit";
                            lcsql += "  )";
                            moCmd.CommandText = lcsql;
                            moCmd.Parameters.Clear();
                            moCmd.Parameters.Add("pcalllevel", DbText(rmscat.CALLLEVELCATEGORY));
                            moCmd.Parameters.Add("pproduct", rmscat.NPRODUCTCODE.ToString());
                            moCmd.Parameters.Add("pcuserlevel", DbText(rmscat.CUSERLEVELCATEGORY));
                            moCmd.Parameters.Add("pcuserid", DbText(rmscat.CUCCCATEGORY));
                            moCmd.Parameters.Add("pnexposurelimit", rmscat.NEXPOSURELIMIT.ToString());
                            moCmd.Parameters.Add("pnturnoverlimit", rmscat.NTURNOVERLIMIT.ToString());
                            moCmd.Parameters.Add("pngrossexposurederlimit", rmscat.NGROSSEXPOSUREDERLIMIT.ToString());
                            moCmd.Parameters.Add("pncombinedlimit", rmscat.NCOMBINEDLIMIT.ToString());
                            int N = moCmd.ExecuteNonQuery();
                            moTran.Commit();
                            moCmd.Dispose(); moCmd = null;
                            moTran.Dispose(); moTran = null;
                        }

                        else if (tcUseraction.Substring(0, 1) == "D")
                        {

                            // "D" overwrites the user level, user id and four limits of the row
                            // that matches both CALLLEVEL and PRODUCT; if no row matches, nothing
                            // changes and the method still reports success.
                            lcsql = "UPDATE LDRMSCATEGORY SET ";
                            lcsql += "  CUSERLEVEL  = :pcuserlevel,";
                            lcsql += "  CUSERID  = :pcuserid,";
                            lcsql += "  NEXPOSURELIMIT = :pnexposurelimit,";
                            lcsql += "  NTURNOVERLIMIT = :pnturnoverlimit,";
                            lcsql += "  NGROSSEXPOSUREDERLIMIT     = :pngrossexposurederlimit,";
                            lcsql += "  NCOMBINEDDERLIMIT     = :pncombinedlimit";
                            lcsql += "  WHERE  CALLLEVEL   =  :pcalllevel";
                            lcsql += "   and  PRODUCT    =   :pproduct";
                            moCmd.CommandText = lcsql;
                            moCmd.Parameters.Clear();
                            moCmd.Parameters.Add("pcuserlevel", DbText(rmscat.CUSERLEVELCATEGORY));
                            moCmd.Parameters.Add("pcuserid", DbText(rmscat.CUCCCATEGORY));
                            moCmd.Parameters.Add("pnexposurelimit", rmscat.NEXPOSURELIMIT.ToString());
                            moCmd.Parameters.Add("pnturnoverlimit", rmscat.NTURNOVERLIMIT.ToString());
                            moCmd.Parameters.Add("pngrossexposurederlimit", rmscat.NGROSSEXPOSUREDERLIMIT.ToString());
                            moCmd.Parameters.Add("pncombinedlimit", rmscat.NCOMBINEDLIMIT.ToString());
                            moCmd.Parameters.Add("pcalllevel", DbText(rmscat.CALLLEVELCATEGORY));
                            moCmd.Parameters.Add("pproduct", rmscat.NPRODUCTCODE.ToString());

                            int N = moCmd.ExecuteNonQuery();
                            moTran.Commit();
                            moCmd.Dispose(); moCmd = null;
                            moTran.Dispose(); moTran = null;
                        }
                    }
                    else if (tcUseraction.Substring(0, 1) == "X")
                    {
                        // "X" logs a second history entry without the action text, runs the
                        // statement keyed by CALLLEVEL and PRODUCT, and commits.
                        new dalLDClassLibrary(_CurrentUser).OptionHistory(" Asset Managment", "RmsCategoryrmscat From RMS CATEGORY ...", 2754, "INSERT", "", "", 0, true);
                        lcsql = "SELECT CALLLEVEL, PRODUCT FROM LDRMSCATEGORY WHERE  CALLLEVEL   =  :pcalllevel";
                        lcsql += "   and  PRODUCT    =   :pproduct";

                        moCmd.CommandText = lcsql;
                        moCmd.Parameters.Clear();
                        moCmd.Parameters.Add("pcalllevel", DbText(rmscat.CALLLEVELCATEGORY));
                        moCmd.Parameters.Add("pproduct", rmscat.NPRODUCTCODE.ToString());

                        int N = moCmd.ExecuteNonQuery();
                        moTran.Commit();
                        moCmd.Dispose(); moCmd = null;
                        moTran.Dispose(); moTran = null;
                    }
                }
                    // Also runs when the first letter is none of U, D or X; in that case no
                    // statement was executed and the finally block rolls back the still-open
                    // transaction.
                    if (rmscat.tcoptname != "Incentive Level") lcretmsg = "Information Saved Successfully...";
            }
            catch (System.Exception ex)
            {
                // The database or argument message is appended to the text; any uncommitted
                // transaction is rolled back in finally.
                lcretmsg = "Error in saving. " + ex.Message;
            }
            finally
            {
                // moTran is non-null here only if an exception occurred before a commit, or if no
                // branch committed.
                if (moTran != null)
                {
                    moTran.Rollback();
                }
            }

            return lcretmsg;
        }

        /// <summary>
        /// Null becomes DBNull.Value so Oracle binds a SQL NULL; any other value is sent as its
        /// ToString text, for example 5 becomes "5".
        /// </summary>
        private static object DbText(object value)
        {
            return value == null ? (object)DBNull.Value : value.ToString();
        }

        /// <summary>
        /// Reads every LDSERIESSEGMENT row ordered by CCATEGORY, then passes LDCommon to
        /// DBConnection.Kill whether or not the read succeeded.
        /// </summary>
        public System.Data.DataTable getrmschildcat()
        {

            System.Data.DataTable dt = new System.Data.DataTable();
            string lcerrmsg = string.Empty;
            string lcsql = string.Empty;
            try
            {
                lcsql += " SELECT ";
                lcsql += " CCATEGORY,";
                lcsql += "  CNAME, ";
                lcsql += "  CTYPE,";
                lcsql += "  CSHORTDESC, ";
                lcsql += "  CDAYS";
                lcsql += "  FROM";
                lcsql += "  LDSERIESSEGMENT";
                lcsql += "  ORDER BY";
                lcsql += "  CCATEGORY ASC";
                // Ld_Datatable reports failure through LDCommon.gcErrormessage rather than
                // throwing, so the message is checked right after the call.
                dt = LDCommon.Ld_Datatable(lcsql);
                lcerrmsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcerrmsg))
                {
                    throw new System.Exception(lcerrmsg);
                }
            }
            catch (System.Exception)
            {
                // A failure is rethrown only when gcErrormessage holds an error; otherwise the
                // exception is swallowed and dt, possibly the empty table created above, is
                // returned.
                lcerrmsg = (LDCommon.gcErrormessage);
                if (ErrorHelper.HasError(lcerrmsg)) throw new System.Exception(lcerrmsg);
            }
            finally
            {
                // Runs after the return value is decided, so callers always receive the table with
                // the connection already handed to Kill.
                DBConnection.Kill(LDCommon);
            }
            return dt;
        }
    }
}
