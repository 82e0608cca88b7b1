/*
 * Reads and saves terminal brokerage rows in ld.terminalbrok, always filtered by the current
 * user's firm number. The constructor must run first: it gets the Database used by the view,
 * details and update methods, and it initialises the connection of the helper object used by the
 * browse method. The view and details methods build SQL text, run it as a command with a cursor
 * attached, and return a DataSet. The browse method turns a "brokercode-software" key and a sort
 * choice into a filtered, ordered query and releases the helper in its finally block. The update
 * method writes an audit history entry and then calls a stored procedure, returning any error as
 * text.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.Windows.Forms;

namespace DAL
{
    public class dalTerminalBrokerage
    {
        /// <summary>
        /// Built once from the user in the constructor and shared by every method except the browse
        /// method.
        /// </summary>
        private Database DB;
        private modUser _CurrUserObj;
        /// <summary>
        /// Only the browse method queries through this helper, and it passes the helper to
        /// DBConnection.Kill when it finishes.
        /// </summary>
        ldclasslibrary objLDCommon = null;

        public dalTerminalBrokerage(modUser vCurrUserObj)
        {
            // The helper must exist before Initconnection receives it, so this order matters.
            objLDCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DB = DBHelper.GetDatabase(CurrUserObj);
            string tcError = DBConnection.Initconnection(CurrUserObj, objLDCommon, "");

        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Has three modes. When vRecordnumber is null, it fetches the first firm row. When
        /// SearchRecord is true, it fetches the row matching lcOownCode. Otherwise it filters by
        /// rownum equal to vRecordnumber. Count is set to 0 and is not changed afterwards.
        /// </summary>
        public DataSet GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet ldsTerminalBrokerage = new DataSet();
            DataTable ldtSetValuation = new DataTable();
            DbCommand cmd = null;
            string mySql = string.Empty;
            string[] lcOwnLogDetails = null;
            try
            {
                Count = 0;

                //SELECT
                mySql = " Select rownum as rnum, brokercode||'-'||software Code, ";
                mySql += " brokercode, software";
                mySql += " from ld.terminalbrok";


                if (vRecordnumber == null)
                {
                    //WHERE
                    mySql += " WHERE firmnumber = '" + CurrUserObj.FirmNumber + "'";

                    //Conditions
                    mySql += " and rownum = 1";

                    // ORDER BY is added only when AllRecords is false.
                    if (AllRecords == false)
                    {
                        mySql += " ORDER BY rnum";
                    }

                    // QueryCreator gets the query and a COUNT fragment, and the command runs its
                    // returned text.
                    mySql = DBHelper.QueryCreator(mySql, " COUNT(1) as rnum fROM ld.Terminalbrok WHERE FirmNumber='" + CurrUserObj.FirmNumber + "'");
                }
                else
                {
                    if (SearchRecord == true)
                    {
                        // Only the first two pieces are used. For "B01-S1", brokercode becomes
                        // 'B01' and software becomes 'S1'. With fewer than two pieces, or a blank
                        // piece, no WHERE clause is added at all.
                        lcOwnLogDetails = lcOownCode.Split('-');
                        if (lcOwnLogDetails.Length > 1
                         && lcOwnLogDetails[0].Trim() != ""
                         && lcOwnLogDetails[1].Trim() != "")
                        {
                            mySql += " WHERE FirmNumber='" + CurrUserObj.FirmNumber + "'";
                            // Single quotes are doubled so that the values stay inside their SQL
                            // string literals.
                            mySql += " AND brokercode = '" + lcOwnLogDetails[0].Replace("'", "''") + "'";
                            mySql += " AND software = '" + lcOwnLogDetails[1].Replace("'", "''") + "'";
                        }

                    }
                    else
                    {
                        mySql += " WHERE FirmNumber='" + CurrUserObj.FirmNumber + "'";
                        mySql += " and rownum=" + vRecordnumber + "";
                    }
                }
                cmd = DB.GetSqlStringCommand(mySql);
                DBHelper.AddCursor(ref cmd, "cv_TerminalBrokerage");
                DBHelper.AddCursor(ref cmd, "cv_TerminalBrokerage");

                ldsTerminalBrokerage = DB.ExecuteDataSet(cmd);

                // Runs only when a row came back. Columns 2 and 3 of that first row are brokercode
                // and software (after rnum and Code). The count of matching rows is added as a
                // further table after those the first query returned.
                if (ldsTerminalBrokerage.Tables[0].Rows.Count > 0)
                {
                    mySql = "";
                    mySql += "Select count(1) from ld.terminalbrok ";
                    mySql += "where firmnumber= '" + CurrUserObj.FirmNumber + "'";
                    mySql += "and brokercode ='" + ldsTerminalBrokerage.Tables[0].Rows[0][2] + "'";
                    mySql += "and software ='" + ldsTerminalBrokerage.Tables[0].Rows[0][3] + "'";
                    mySql += "and rownum=1";

                    ldtSetValuation = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mySql, true);

                    ldsTerminalBrokerage.Tables.Add(ldtSetValuation);
                }


                return ldsTerminalBrokerage;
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
        /// Returns five columns for every row of the firm. QueryCreator gets no count fragment
        /// here.
        /// </summary>
        public DataSet GetTerminalBrokerageOtherDetails()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string mySql = string.Empty;
            try
            {
                //Select Query

                mySql = "";
                mySql += "SELECT brokercode, software, terminal, brokdefault, brokdetail ";
                mySql += " FROM TERMINALBROK ";

                mySql += "WHERE FirmNumber='" + CurrUserObj.FirmNumber + "'";
                mySql = DBHelper.QueryCreator(mySql);
                cmd = DB.GetSqlStringCommand(mySql);
                DBHelper.AddCursor(ref cmd, "cv_TerminalBrokerage");

                ds = DB.ExecuteDataSet(cmd);
                return ds;

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// tcMainstring is a "brokercode-software" key that becomes the filter, and tcSubString
        /// picks the ORDER BY column. Errors from the helper are copied into p_Error and then
        /// thrown.
        /// </summary>
        public DataTable GetTerminalBrokerageBrowse(string tcMainstring, string tcSubString, ref string  p_Error)
        {
            DataTable ldt_Brows = null;
            string lccmd = string.Empty;

            try
            {

                if (tcMainstring.Trim() != string.Empty)
                {

                    string[] ValueArray = tcMainstring.Split('-');

                    if (ValueArray.Length > 1 && (ValueArray[0].Trim() != "" && ValueArray[1].Trim() != ""))
                    {
                        // Example: "B01-S1" becomes " brokercode='B01' and software ='S1'", which
                        // is later appended after AND.
                        tcMainstring = " brokercode='" + ValueArray[0].Replace("'", "''") + "' and software ='" + ValueArray[1].Replace("'", "''") + "'";
                    }
                    else
                    {
                        tcMainstring = string.Empty;
                    }
                }
                if (tcSubString.Trim() != string.Empty)
                {
                    // The display label is mapped to the column name that the inner query defines.
                    if (tcSubString.Trim() == "Operational Status")
                    {
                        tcSubString = "lcbrokdefault";
                    }
                    else if (tcSubString.Trim() == "Operational Status")
                    {
                        tcSubString = "lcBrokDetail";
                    }
                    else if (!System.Text.RegularExpressions.Regex.IsMatch(tcSubString, @"^\s*\w+\s*$"))
                    {
                        tcSubString = string.Empty;
                    }
                   
                }

                lccmd = " SELECT distinct brokercode||'-'||software as code, lcbrokdetail ";
                lccmd += " ,brokercode ";
                lccmd += " ,software ";
                lccmd += " ,terminal ";
                lccmd += " ,lcbrokdefault ";
                // brokdefault '1' shows as Yes and '2' as No. Any other value shows as Default.
                lccmd += " ,Decode(lcbrokdefault, '1','Yes', '2','No','Default' ) Operational_Status  ";
                lccmd += " ,incontractbrok ";
                // Adds a constant empty column named Action to each row.
                lccmd += " ,'' Action ";



                lccmd += "         FROM ";
                // The inner query renames brokdefault and brokdetail, so the outer SELECT and any
                // ORDER BY must use lcbrokdefault and lcbrokdetail.
                lccmd += "         (SELECT brokercode, software, terminal,";
                lccmd += "         brokdefault lcbrokdefault, incontractbrok, brokdetail lcbrokdetail ";
                lccmd += "         FROM ld.terminalbrok ";

                lccmd += "         WHERE firmnumber='" +
                CurrUserObj.FirmNumber + "' " + ")";

                // "1=1" lets the optional filter be appended with a leading AND.
                lccmd = lccmd + " where 1=1 ";

                if (tcMainstring.Trim() != string.Empty)
                    lccmd = lccmd + "  AND " + tcMainstring + " ";
                if (tcSubString.Trim() != string.Empty)
                    lccmd = lccmd + " ORDER BY " + tcSubString + " ";




                ldt_Brows = objLDCommon.Ld_Datatable(lccmd);
                // The error text is read from the helper after the query. p_Error is assigned
                // before any throw, so the ref variable holds the message either way.
                p_Error = objLDCommon.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                return ldt_Brows;
            }
            finally
            {
                // Runs on both the return and the throw paths.
                DBConnection.Kill(objLDCommon);
            }

        }
        /// <summary>
        /// Returns "" after the stored procedure runs. If anything fails, including the audit
        /// write, it returns the exception message instead of throwing, so callers must test the
        /// returned string.
        /// </summary>
        public string GetTerminalBrokerageUpdate(TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {

            string lcError = null;

            DbCommand cmd = null;

            try
            {

                //User Audit

                if (UserAction == "Save" | UserAction == "Add" |
                    UserAction == "Update")
                {
                    // Example: icbrokcode "B01" with "Save" gives "Broker Code : B01 ^^ Inserted".
                    // "Add" also gives Inserted, and "Update" gives Updated.
                    string pnStnLetter = "Broker Code : " + vTerminalBrokerageParam.icbrokcode + @" ^^ " +
                        ((UserAction == "Save") ? "Inserted" : ((UserAction == "Add") ? "Inserted" : "Updated")) + "";

                    string vpcEditWindowName = "frmTerminalBrokerage";

                    Int32 vpnMenuId = 1843;


                    // The history entry is written before the procedure runs, so it is recorded
                    // even if the procedure later fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(vpcEditWindowName, pnStnLetter,
                    vpnMenuId, "ADD", "", "", 0, true);
                    cmd = DB.GetStoredProcCommand("ld.Sp_InsParamTerminalBrokerage");

                    //Input
                    DB.AddInParameter(cmd, "icfirmnumber", DbType.String, vTerminalBrokerageParam.icfirmnumber);
                    DB.AddInParameter(cmd, "icfinancialyear", DbType.String, vTerminalBrokerageParam.icfinancialyear);
                    DB.AddInParameter(cmd, "icuseraction", DbType.String, vTerminalBrokerageParam.icuseraction);
                    DB.AddInParameter(cmd, "icbrokcode", DbType.String, vTerminalBrokerageParam.icbrokcode);
                    DB.AddInParameter(cmd, "icterminal", DbType.String, vTerminalBrokerageParam.icterminal);
                    DB.AddInParameter(cmd, "icbrokdefault", DbType.String, vTerminalBrokerageParam.icbrokdefault);
                    // incontractbrok is the only parameter sent as Double. All the others are
                    // strings.
                    DB.AddInParameter(cmd, "incontractbrok", DbType.Double, vTerminalBrokerageParam.incontractbrok);
                    DB.AddInParameter(cmd, "icbrokdetail", DbType.String, vTerminalBrokerageParam.icbrokdetail);

                }

                // The row count that ExecuteNonQuery returns is not examined.
                int iResult = DB.ExecuteNonQuery(cmd);

                lcError = "";

                return lcError;
            }
            catch (Exception excp)
            {
                lcError = excp.Message;

            }
            finally
            {
                if(cmd != null)
                {
                    cmd.Dispose();
                }

            }
            // Reached only after the catch block stores the message.
            return lcError;
        }

    }
}
