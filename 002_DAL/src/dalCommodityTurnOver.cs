/*
 * Reads and writes commodity turnover code records for the current user's firm. Its queries join a
 * code table to a segment table and keep only channel 'IN', component 1 rows from the latest
 * posted date and timestamp. The constructor binds a Database and a class-library object to the
 * given user. The report, parameter and browse methods build SQL text from that user's firm number
 * and user id. The save method writes an option-history entry and then runs a stored procedure.
 * The browse query goes through the class-library object, which is killed after every browse call.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalCommodityTurnOver
    {
        /// <summary>
        /// Enterprise Library database resolved from the current user in the constructor; the
        /// report, parameter and save methods all run their commands through it.
        /// </summary>
        Database dbObj;
        private modUser mCurrUserObj;
        /// <summary>
        /// Class-library object that the browse query runs through; the constructor prepares its
        /// connection, and DBConnection.Kill releases it at the end of each browse.
        /// </summary>
        private Ldcommon.ldclasslibrary p_objClassLibrary = null;

        /// <summary>
        /// Order matters: the class library must exist before Initconnection receives it, and
        /// CurrUserObj must be set before GetDatabase and Initconnection read it.
        /// </summary>
        public dalCommodityTurnOver(modUser vCurrUserObj)
        {
            p_objClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            dbObj = DBHelper.GetDatabase(CurrUserObj);
            string msConn = DBConnection.Initconnection(CurrUserObj, p_objClassLibrary, "CMS");
        }

        private modUser CurrUserObj
        {
            get
            {
                return mCurrUserObj;
            }
            set
            {
                mCurrUserObj = value;
            }
        }

        #region REPORT
        /// <summary>
        /// Builds the report in one of three modes. A null vRecordnumber returns all latest rows
        /// for the firm, limited to the current user unless AllRecords is set. Otherwise
        /// SearchRecord filters by segment and code lists from lcOownCode. Failing both, rows up to
        /// vRecordnumber are returned. A per-user summary table is appended when results exist.
        /// </summary>
        public DataSet GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsObj = new DataSet();
            DataTable dtserachResult = new DataTable();
            DbCommand cmdObj = null;
            string lcSQL = string.Empty;
            try
            {
                // Count is set to zero and stays zero; the row count and rec_id range are returned
                // in the cnt, mn and mx columns of the appended summary table.
                Count = 0;
                lcSQL = "SELECT * FROM ( SELECT ccm.iccodes, cseg.iscsegments, ccm.icccommoditydesc, ";
                // Details is 'OTHERS' when the short name is empty, else the segment name;
                // dbms_lob.SUBSTR takes the first 2000 characters of the details LOB.
                lcSQL += "ccm.iccturnovercode, If(cseg.isshortname = '', 'OTHERS', cseg.iscsegments) ";
                lcSQL += "AS Details, dbms_lob.SUBSTR(ccm.icccomturndetails,2000,1) AS COMTURNDETAILS, ";
                lcSQL += "ccm.icscripcode,ccm.icchargeon,cseg.isshortname,ccm.ictaxonamt,ccm.ictax,ccm.ictscripwise, ";
                lcSQL += "ccm.icntaxonamt,ccm.icnontax,ccm.icncscripwise FROM alderia.tblcomturnovercode ccm inner join ";
                lcSQL += "alderia.tblcommodityseg cseg on  ccm.iccodes = cseg.isccodes ";
                if (vRecordnumber == null)
                {
                    // The "SELECT * FROM (" opened above is left unclosed here; each branch
                    // supplies its own closing parenthesis.
                    lcSQL = lcSQL + " WHERE ccm.masterfirmcode = " + CurrUserObj.FirmNumber + "";
                    lcSQL += " AND (ccm.channel_code = 'IN' and ccm.component_code = 1) ";
                    lcSQL += " AND  (cseg.channel_code = 'IN' and cseg.component_code = 1) ";
                    // Latest-version filter: rows must carry the maximum posted date for channel
                    // IN, component 1 and the maximum timestamp within that date. Example: dates
                    // D1 < D2 and, on D2, timestamps T1 < T2 leave only the D2/T2 rows. The same
                    // pair of checks is repeated for the segment table.
                    lcSQL += " AND ccm.Peatedon IN (SELECT MAX(a.Peatedon) FROM alderia.tblcomturnovercode A WHERE A.channel_code = 'IN' and A.component_code = 1)  ";
                    lcSQL += " AND ccm.peatedtimestamp in (SELECT MAX(b.peatedtimestamp) FROM alderia.Tblcomturnovercode b WHERE b.peatedon = ccm.peatedon AND b.channel_code = 'IN' and b.component_code = 1) ";
                    lcSQL += " AND cseg.peatedon IN (SELECT MAX(C.Peatedon) FROM alderia.tblcommodityseg C WHERE C.channel_code = 'IN' and C.component_code = 1)  ";
                    lcSQL += " AND cseg.peatedtimestamp in (SELECT MAX(D.peatedtimestamp) FROM alderia.Tblcommodityseg D WHERE D.peatedon = cseg.peatedon AND D.channel_code = 'IN' and D.component_code = 1) ";
                    // When AllRecords is false, only rows whose iccuserid equals the current user
                    // id are kept.
                    if (!AllRecords)
                    {
                        lcSQL += " and ccm.iccuserid='" + CurrUserObj.UserId + "'";
                    }
                    // The second element closes the derived table and sorts by commodity
                    // description before QueryCreator assembles the text.
                    string[] tcFieldNames = { lcSQL, " ) ORDER BY icccommoditydesc" };
                    lcSQL = DBHelper.QueryCreator(tcFieldNames);
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        // lcOownCode is expected as "segments∟codes", two comma lists split on
                        // "∟". The filter is added only when both parts are non-empty; the
                        // non-short-circuit & evaluates both tests.
                        string[] lstr = lcOownCode.Split(new string[] { "∟" }, StringSplitOptions.None);
                        if (lstr[0] != string.Empty & lstr[1] != string.Empty)
                        {
                            lcSQL = lcSQL + " WHERE ccm.masterfirmcode = " + CurrUserObj.FirmNumber + "";
                            lcSQL += " AND (ccm.channel_code = 'IN' and ccm.component_code = 1) ";
                            lcSQL += " AND  (cseg.channel_code = 'IN' and cseg.component_code = 1) ";
                            lcSQL += " AND ccm.Peatedon IN (SELECT MAX(a.Peatedon) FROM alderia.tblcomturnovercode A WHERE A.channel_code = 'IN' and A.component_code = 1) ";
                            lcSQL += " AND ccm.peatedtimestamp in (SELECT MAX(b.peatedtimestamp) FROM alderia.Tblcomturnovercode b WHERE b.peatedon = ccm.peatedon AND b.channel_code = 'IN' and b.component_code = 1) ";
                            lcSQL += " AND cseg.peatedon IN (SELECT MAX(C.Peatedon) FROM alderia.tblcommodityseg C WHERE C.channel_code = 'IN' and C.component_code = 1)  ";
                            lcSQL += " AND cseg.peatedtimestamp in (SELECT MAX(D.peatedtimestamp) FROM alderia.Tblcommodityseg D WHERE D.peatedon = cseg.peatedon AND D.channel_code = 'IN' and D.component_code = 1) ";
                            // Each entry is trimmed of spaces and surrounding single quotes, inner
                            // quotes are doubled, and it is requoted. Example: " 'ab'c' " becomes
                            // 'ab''c'. The column is compared through LOWER, so only lowercase
                            // entries can match.
                            lcSQL = lcSQL + " and LOWER(cseg.isscsegments) in (" + string.Join(",", Array.ConvertAll(lstr[0].Split(','), lcCode => "'" + lcCode.Trim().Trim('\'').Replace("'", "''") + "'")) + ")";
                            lcSQL = lcSQL + " and LOWER(ccm.iccturnovercode) in (" + string.Join(",", Array.ConvertAll(lstr[1].Split(','), lcCode => "'" + lcCode.Trim().Trim('\'').Replace("'", "''") + "'")) + ")";
                            // This branch closes the derived table without an ORDER BY.
                            lcSQL += " )";
                        }
                    }
                    else
                    {
                        lcSQL = lcSQL + " WHERE ccm.masterfirmcode = " + CurrUserObj.FirmNumber + "";
                        lcSQL += " AND (ccm.channel_code = 'IN' and ccm.component_code = 1) ";
                        lcSQL += " AND  (cseg.channel_code = 'IN' and cseg.component_code = 1) ";
                        lcSQL += " AND ccm.Peatedon IN (SELECT MAX(a.Peatedon) FROM alderia.tblcomturnovercode A WHERE A.channel_code = 'IN' and A.component_code = 1) ";
                        lcSQL += " AND ccm.peatedtimestamp in (SELECT MAX(b.peatedtimestamp) FROM alderia.Tblcomturnovercode b WHERE b.peatedon = ccm.peatedon AND b.channel_code = 'IN' and b.component_code = 1) ";
                        lcSQL += " AND cseg.peatedon IN (SELECT MAX(C.Peatedon) FROM alderia.tblcommodityseg C WHERE C.channel_code = 'IN' and C.component_code = 1)  ";
                        lcSQL += " AND cseg.peatedtimestamp in (SELECT MAX(D.peatedtimestamp) FROM alderia.Tblcommodityseg D WHERE D.peatedon = cseg.peatedon AND D.channel_code = 'IN' and D.component_code = 1) ";
                        // Record-number mode keeps rows with REC_ID at or below vRecordnumber,
                        // e.g. 50 returns rec_ids 1..50 that pass the filters. They are ordered by
                        // turnover code, then Details.
                        lcSQL = lcSQL + " and ccm.REC_ID <= " + vRecordnumber + " ) ORDER BY iccturnovercode,Details";
                    }
                }

                // Two cursor parameters, cur_Result and cur_Records, are attached before
                // ExecuteDataSet fills dsObj.
                cmdObj = dbObj.GetSqlStringCommand(lcSQL);
                DBHelper.AddCursor(ref cmdObj, "cur_Result");
                DBHelper.AddCursor(ref cmdObj, "cur_Records"); //(for records)
                dsObj = dbObj.ExecuteDataSet(cmdObj);

                // The summary is appended after the tables ExecuteDataSet returned, and only when
                // the first table has rows, so callers see a varying table count.
                if (dsObj.Tables[0].Rows.Count > 0)
                {
                    lcSQL = "";
                    // Groups the latest rows of all users by firm number concatenated with user
                    // id. The outer WHERE then keeps the current user's group. Example: firm 12
                    // and user "AB" give OwnCode '12AB', and cnt, mn and mx give that user's row
                    // count and lowest and highest rec_id.
                    lcSQL += " SELECT * FROM ( SELECT COUNT(ccm.rec_id) cnt, MIN(ccm.rec_id) mn,MAX(ccm.rec_id) mx, ";
                    lcSQL += " ccm.masterfirmcode||ccm.iccuserid OwnCode, ccm.iccuserid, ccm.masterfirmcode FROM alderia.Tblcomturnovercode ccm ";
                    lcSQL += "  inner join alderia.tblcommodityseg cseg on  ccm.iccodes = cseg.isccodes ";
                    lcSQL += " WHERE ccm.channel_code = 'IN' and ccm.component_code = 1 ";
                    lcSQL += " AND ccm.Peatedon IN (SELECT MAX(a.Peatedon) FROM alderia.Tblcomturnovercode A WHERE A.channel_code = 'IN' and A.component_code = 1) ";
                    lcSQL += " AND ccm.peatedtimestamp in (SELECT MAX(b.peatedtimestamp) FROM alderia.Tblcomturnovercode b WHERE b.peatedon = ccm.peatedon AND b.channel_code = 'IN' and b.component_code = 1) ";
                    lcSQL += "  AND cseg.channel_code = 'IN' and cseg.component_code = 1 ";
                    lcSQL += " AND cseg.peatedon IN (SELECT MAX(C.Peatedon) FROM alderia.tblcommodityseg C WHERE C.channel_code = 'IN' and C.component_code = 1) ";
                    lcSQL += " AND cseg.peatedtimestamp in (SELECT MAX(D.peatedtimestamp) FROM alderia.Tblcommodityseg D WHERE D.peatedon = cseg.peatedon AND D.channel_code = 'IN' and D.component_code = 1) ";
                    lcSQL = lcSQL + " GROUP BY ccm.masterfirmcode||ccm.iccuserid, ccm.iccuserid, ccm.masterfirmcode ) ";
                    lcSQL = lcSQL + " WHERE OwnCode = '" + CurrUserObj.FirmNumber + CurrUserObj.UserId + "'";
                    lcSQL = lcSQL + " and iccuserid = '" + CurrUserObj.UserId + "'";
                    lcSQL += " and masterfirmcode =" + CurrUserObj.FirmNumber;
                    // Runs through a fresh dalLDClassLibrary bound to the current user rather than
                    // the Database command path.
                    dtserachResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL, true);
                    dsObj.Tables.Add(dtserachResult);
                }

            }
            finally
            {
                // No catch: exceptions reach the caller after the command is disposed here.
                if (cmdObj != null)
                    cmdObj.Dispose();
            }
            return dsObj;
        }
        #endregion
        /// <summary>
        /// Returns the firm's charge-on code and description pairs through the cur_Parameter
        /// cursor; exceptions propagate after disposal.
        /// </summary>
        public DataSet GetCommodityTurnOverOtherDetails()
        {
            DataSet dsObj = new DataSet();
            DbCommand cmdObj = null;
            string lcSQL = string.Empty;
            try
            {
                string[] tcFieldNames = { "SELECT chargeoncode,chargeondesc FROM alderia.tblparameter WHERE MASTERFIRMCODE = " + CurrUserObj.FirmNumber + "" };
                lcSQL += DBHelper.QueryCreator(tcFieldNames);
                cmdObj = dbObj.GetSqlStringCommand(lcSQL);
                DBHelper.AddCursor(ref cmdObj, "cur_Parameter");
                dsObj = dbObj.ExecuteDataSet(cmdObj);
            }
            finally
            {
                if (cmdObj != null)
                {
                    cmdObj.Dispose();
                }
            }
            return dsObj;
        }
        #region Browse
        /// <summary>
        /// Browse query. tcMainstring carries "segments∟codes" and becomes two IN filters.
        /// tcSubString is appended verbatim as the tail of the statement. Class-library errors are
        /// copied to p_Error and then thrown.
        /// </summary>
        public DataTable GetCommodityTurnOverBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtOutput = null;
            string lcSQL = string.Empty;

            try
            {
                string[] lstr;
                if (tcMainstring.Trim() != string.Empty)
                {
                    lstr = tcMainstring.Split(new string[] { "∟" }, StringSplitOptions.None);
                    // Both parts must be non-blank; otherwise the whole main filter is dropped and
                    // all latest rows for the firm are returned.
                    if (lstr[0].Trim() != string.Empty & lstr[1].Trim() != string.Empty)
                    {
                        // Same quoting as the report: trim, strip outer quotes, double inner
                        // quotes, requote, and compare against lowercased columns.
                        string[] lFieldNames = { " and LOWER(cseg.isscsegments) in (", string.Join(",", Array.ConvertAll(lstr[0].Split(','), lcCode => "'" + lcCode.Trim().Trim('\'').Replace("'", "''") + "'")), ") and LOWER(ccm.iccturnovercode) in (", string.Join(",", Array.ConvertAll(lstr[1].Split(','), lcCode => "'" + lcCode.Trim().Trim('\'').Replace("'", "''") + "'")), ")" };
                        tcMainstring = string.Concat(lFieldNames);
                    }
                    else tcMainstring = string.Empty;
                }

                if (tcSubString.Trim() != string.Empty)
                {
                    // Either short-name or segment-name text is replaced with cseg.icgroup before
                    // being appended.
                    switch (tcSubString.Trim())
                    {
                        case "cseg.isshortname": case "cseg.iscsegments":
                            tcSubString = "cseg.icgroup";
                            break;
                    }
                }

                // The LEADING hint asks the optimizer to start the join from ccm. Unlike the
                // report, the join also matches channel and component codes, and Details falls
                // back to the short name instead of the segment name.
                lcSQL = "SELECT  /*+ LEADING(ccm cseg) */ ccm.iccodes, cseg.iscsegments, ccm.icccommoditydesc, ";
                lcSQL += "ccm.iccturnovercode, ccm.icscripcode, If(cseg.isshortname = '' OR cseg.isshortname = NULL, 'OTHERS', cseg.isshortname) ";
                lcSQL += "AS Details, dbms_lob.SUBSTR(ccm.icccomturndetails,2000,1) AS COMTURNDETAILS,ccm.icchargeon, ";
                lcSQL += "cseg.isshortname, cseg.isscsegments, ccm.ictaxonamt, ccm.ictax, ccm.ictscripwise, ccm.icntaxonamt, ";
                lcSQL += "ccm.icnontax, ccm.icncscripwise FROM alderia.tblcomturnovercode ccm inner join alderia.tblcommodityseg cseg on ccm.iccodes = cseg.isccodes and ccm.component_code = cseg.component_code and ccm.channel_code = cseg.channel_code ";
                lcSQL += "WHERE  ccm.channel_code = 'IN' and ccm.component_code = 1 ";
                lcSQL += " AND ccm.Peatedon IN (SELECT MAX(a.Peatedon) FROM alderia.Tblcomturnovercode A WHERE A.channel_code = 'IN' and A.component_code = 1)  ";
                lcSQL += " AND ccm.peatedtimestamp in (SELECT MAX(b.peatedtimestamp) FROM alderia.Tblcomturnovercode b WHERE b.peatedon = ccm.peatedon AND b.channel_code = 'IN' and b.component_code = 1) ";
                lcSQL += "  AND cseg.channel_code = 'IN' and cseg.component_code = 1  ";
                lcSQL += " AND cseg.peatedon IN (SELECT MAX(C.Peatedon) FROM alderia.tblcommodityseg C WHERE C.channel_code = 'IN' and C.component_code = 1)  ";
                lcSQL += " AND cseg.peatedtimestamp in (SELECT MAX(D.peatedtimestamp) FROM alderia.Tblcommodityseg D WHERE D.peatedon = cseg.peatedon AND D.channel_code = 'IN' and D.component_code = 1) ";
                lcSQL += " and ccm.masterfirmcode=" + CurrUserObj.FirmNumber + " ";
                // The main filter is appended first, then the substring, so any sorting or
                // grouping clause in tcSubString follows every filter.
                lcSQL = lcSQL + " " + tcMainstring + " ";
                lcSQL = lcSQL + " " + tcSubString + " ";

                dtOutput = p_objClassLibrary.Ld_Datatable(lcSQL);
                // The class library reports failure through gcErrormessage rather than an
                // exception, so the message is read and checked right after the query.
                p_Error = p_objClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);
                return dtOutput;
            }
            finally
            {
                // Kill runs whether the query succeeded or threw.
                DBConnection.Kill(p_objClassLibrary);
            }
        }
        #endregion Browse
        #region Save
        /// <summary>
        /// Records an option-history entry, then runs PR_I_SEGCOMTURNFINAL with the seven parameter
        /// values. It returns a success text, or the exception message instead of throwing. The
        /// history entry is written before the procedure runs, so it remains even if the procedure
        /// fails.
        /// </summary>
        public string GetCommodityTurnOverUpdate(CommodityTurnOverParam vCommoditySpecificParam, string UserAction)
        {
            object lcResult = null;
            DbCommand lcmdObj = null; string query;

            try
            {
                if (UserAction == EnumClass.UserAction.Add || UserAction == EnumClass.UserAction.Edit || UserAction == EnumClass.UserAction.Delete)
                {
                    string lcValue;

                    // Example: code T1, scrip S1 and Edit give " COMTURNOVERCODE : T1 SCRIPCODE :
                    // S1 ACTION : EDIT".
                    lcValue = " COMTURNOVERCODE : " + vCommoditySpecificParam.iccturnovercode + "" + " SCRIPCODE : " + vCommoditySpecificParam.icscripcode + "" + " ACTION : " + (UserAction == EnumClass.UserAction.Add ? "ADD" : UserAction == EnumClass.UserAction.Edit ? "EDIT" : "DELETE") + "" + "";

                    query = "DELETE FROM alderia.tblsegcomturnFinal";
                    int lnOptionCode = 1996;
                    // The DELETE statement text, the description and option code 1996 are handed
                    // to OptionHistory under the "DELETE" label.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(query, lcValue, lnOptionCode, "DELETE", "", "", 0, true);

                    //Call Stored Procedure
                    lcmdObj = dbObj.GetStoredProcCommand("IntrdCmsAddin.PR_I_SEGCOMTURNFINAL");

                    // Names must match the procedure's parameters; P_UserAction comes from the
                    // parameter object's icuseraction, not the UserAction argument.
                    dbObj.AddInParameter(lcmdObj, "P_UserAction", DbType.String, vCommoditySpecificParam.icuseraction);
                    dbObj.AddInParameter(lcmdObj, "icFirmNumber", DbType.String, vCommoditySpecificParam.icfirmnumber);
                    dbObj.AddInParameter(lcmdObj, "p_Turnovercode", DbType.String, vCommoditySpecificParam.iccturnovercode);
                    dbObj.AddInParameter(lcmdObj, "p_scripcode", DbType.String, vCommoditySpecificParam.icscripcode);
                    dbObj.AddInParameter(lcmdObj, "P_Description", DbType.String, vCommoditySpecificParam.iccommoditydesc);
                    dbObj.AddInParameter(lcmdObj, "P_ChangeonCode", DbType.String, vCommoditySpecificParam.icchargeon);
                    dbObj.AddInParameter(lcmdObj, "p_Details", DbType.String, vCommoditySpecificParam.iccomturndetails);
                }

                // The affected-row count is not examined; success means only that no exception was
                // raised.
                var lcIntretval = dbObj.ExecuteNonQuery(lcmdObj);
                lcResult = "PROCEDURE EXECUTED SUCCESSFULLY";
                return (string)lcResult;
            }
            catch (Exception ex)
            {
                // The exception message becomes the return value, so callers must compare the text
                // to detect failure.
                lcResult = ex.Message;
            }
            finally
            {
                if (lcmdObj != null)
                    lcmdObj.Dispose();
            }

            return (string)lcResult;
        }
        #endregion
    }
}
