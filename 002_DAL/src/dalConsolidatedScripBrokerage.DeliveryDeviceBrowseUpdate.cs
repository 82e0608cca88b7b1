/*
 * Runs a filtered browse over settlement rows joined to account, security, category and contract
 * data, and sends consolidated scrip brokerage changes to one of four stored procedures. The
 * browse method turns its two filter arguments into SQL fragments and appends them to a fixed
 * query. It runs the query on an ldclasslibrary connection opened for the current user and
 * releases that connection in finally. The update method writes an option-history entry, picks a
 * stored procedure by option type, and runs it through the db field. It returns any failure as a
 * message string instead of throwing.
 */
using System.Data;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System;
namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Used only by GetConsolidatedScripBrkUpdate to build and run stored procedure commands;
        /// neither method here assigns it, so it has to be set before an update is attempted.
        /// </summary>
        Database db;
        /// <summary>
        /// Replaced with a new instance on every browse call and killed in that call's finally
        /// block; because it is a field, calls on the same instance share it.
        /// </summary>
        ldclasslibrary _Ldc;
        /// <summary>
        /// Returns settlement rows, optionally narrowed by a settlement range in tcMainstring
        /// ("from-to") and a tax filter in tcSubString ("Taxable" or "NonTaxable"). Error text from
        /// the library is copied into p_Error and also thrown as an Exception. A null argument
        /// throws on Trim before any connection is opened.
        /// </summary>
        public DataTable GetConsolidatedScripDeliveryDeviceBrkBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable _DT = null;
            string sql = string.Empty;
            try
            {
                if (tcMainstring.Trim() != String.Empty)
                {
                    // Without a dash, or if either side of the dash is blank, the
                    // settlement filter is dropped entirely instead of becoming an open-ended
                    // range. For example, "101-110" becomes Settno Between '101' And '110'.
                    string[] splitOnDash = tcMainstring.Split('-');
                    // Only the first two pieces are used, so "101-110-120" still gives the range
                    // 101 to 110 and the third piece is ignored.
                    if (splitOnDash.Length > 1 && splitOnDash[0].Trim() != String.Empty && splitOnDash[1].Trim() != String.Empty)
                    {
                        // Each bound is placed inside a quoted literal, with backslashes and
                        // single quotes doubled first; for example 10'1 is written as '10''1'.
                        tcMainstring = " AND Settlement.Settno " + "Between '" + splitOnDash[0].Replace("\\", "\\\\").Replace("'", "''") + "' And '" + splitOnDash[1].Replace("\\", "\\\\").Replace("'", "''") + "'";
                    }
                    else
                    {
                        tcMainstring = String.Empty;
                    }
                }
                if (tcSubString.Trim() != String.Empty)
                {
                    // The match is case-sensitive, so "taxable" or any other text falls to default
                    // and applies no tax filter.
                    switch (tcSubString.Trim())
                    {
                        case "Taxable":
                            // Contracte is left joined, so rows with no contract have a NULL Dpid;
                            // under SQL NULL rules those rows fail both this test and the <> 'TAX'
                            // test.
                            tcSubString = " AND Contracte.Dpid = 'TAX'";
                            break;
                        case "NonTaxable":
                            tcSubString = " AND Contracte.Dpid <> 'TAX'";
                            break;
                        default:
                            tcSubString = String.Empty;
                            break;
                    }
                }
                sql = "SELECT " + Environment.NewLine;
                sql += "Accdetails.Name AS LongName ," + Environment.NewLine;
                sql += "Accdetails.Shortname ," + Environment.NewLine;
                sql += "Accdetails.Acccode AS Code ," + Environment.NewLine;
                sql += "Accdetails.Category ," + Environment.NewLine;
                sql += "Settlement.Bookct ," + Environment.NewLine;
                sql += "Settlement.Acccode AS ShortCode ," + Environment.NewLine;
                sql += "Settlement.Settno ," + Environment.NewLine;
                sql += "Settlement.Settyear ," + Environment.NewLine;
                sql += "Settlement.Date ," + Environment.NewLine;
                sql += "Settlement.Saudasrno ," + Environment.NewLine;
                sql += "Securitycode.Shortname AS ScripName ," + Environment.NewLine;
                sql += "Scripcategory.Shortname AS ClassType ," + Environment.NewLine;
                // The decimal casts fix Qty and Rate at scale 4 within 12 digits, and Amt at scale
                // 4 within 18 digits.
                sql += "decimal(Settlement.Qty,12,4) AS Qty ," + Environment.NewLine;
                sql += "decimal(Settlement.Rate,12,4) AS Rate ," + Environment.NewLine;
                sql += "Settlement.Billcur ," + Environment.NewLine;
                sql += "decimal(Settlement.Amt, 18, 4) as Amt, " + Environment.NewLine;
                sql += "Settlement.Bill ," + Environment.NewLine;
                sql += "Contracte.Esplit ," + Environment.NewLine;
                sql += "Contracte.Segment " + Environment.NewLine;
                sql += "from " + "Settlement " + Environment.NewLine;
                // The account table name is the current firm number followed by Accdetails. The
                // LEFT JOIN keeps settlement rows that have no account, with the account columns
                // left NULL.
                sql += "LEFT JOIN " + CurrUserObj.FirmNumber + "Accdetails AS Accdetails ON " + Environment.NewLine;
                sql += "Settlement.Acccode = Accdetails.Acccode " + Environment.NewLine;
                // This and the category join are inner joins, so settlement rows without a
                // matching security or category row are dropped from the result.
                sql += "JOIN " + Environment.NewLine;
                sql += "gensecurity AS Securitycode ON Settlement.scripcode = Securitycode.scripcode " + Environment.NewLine;
                sql += "JOIN " + Environment.NewLine;
                sql += "gencategory AS Scripcategory ON Settlement.GenCatGroup = Scripcategory.GenCatGroup " + Environment.NewLine;
                sql += "and Settlement.GenCatCode = Scripcategory.GenCatCode " + Environment.NewLine;
                // A contract row must match on all five keys, including Saudasrno, before it is
                // attached to a settlement row.
                sql += "Left join  " + CurrUserObj.FirmNumber.ToString().Trim() + "Contracte AS Contracte on Settlement.settno = Contracte.settno and Settlement.settyear =Contracte.settyear and Settlement.Bookct =Contracte.Bookct and Settlement.acccode =Contracte.Acccode  and  Settlement.saudasrno= Contracte.saudasrno " + Environment.NewLine;
                sql += "WHERE (Settlement.SettStatus <> '3' AND Settlement.SettStatus <> '4') " + Environment.NewLine;
                // RLIKE is not anchored, so the pattern matches anywhere in VNO. For example,
                // "AB1234567" passes on its seven-digit run, while "AB12345" does not.
                sql += "AND Settlement.VNO RLIKE '[[:digit:]]{6,16}[R]{0,1}'  " + Environment.NewLine;
                // Both filter fragments begin with AND, or are empty, so they can be appended
                // directly after the fixed WHERE conditions.
                sql += " " + tcMainstring + " ";
                sql += " " + tcSubString + " ";
                _Ldc = new ldclasslibrary();
                // The connection has to be initialised for the current user on this instance
                // before Ld_Datatable can run the query.
                DBConnection.Initconnection(CurrUserObj, _Ldc, "");
                _DT = _Ldc.Ld_Datatable(sql);
                // p_Error is assigned before the throw, so the caller's variable holds the message
                // even when the exception propagates.
                p_Error = _Ldc.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                return _DT;
            }
            finally
            {
                // Runs on both success and failure, so the connection opened above is always
                // handed to Kill.
                DBConnection.Kill(_Ldc);
            }
        }
        /// <summary>
        /// Returns "" when the procedure runs without an exception and the exception message when
        /// any step fails. It returns null when UserAction is not ADD, EDIT or UPDATE, in which
        /// case nothing is logged or executed.
        /// </summary>
        public string GetConsolidatedScripBrkUpdate(ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction,string tcOptionType)
        {
            string _RetVal = null;
            DbCommand dbcmd = null;
            try
            {
                if (UserAction == vFormActions.ADD || UserAction == vFormActions.EDIT || UserAction == vFormActions.UPDATE)
                {
                    // This is the default history text and the default value 19 goes with it; the
                    // Edit, EditBoth and IfBrkDevDef option types below replace both. brokUp keeps
                    // the defaults.
                    string strx = "ConsolidatedBrokerage BrokCode : " + vConsolidatedScripBrkParam.icbrokcode + " " + (UserAction == vFormActions.ADD ? "ADD" : UserAction == vFormActions.EDIT ? "EDIT" : "DELETE") + "";
                    string optionCode = "4.2.4.04";
                    int ofcnl = 19;
                    
                    if (tcOptionType == "Edit")
                    {
                        strx = "ClientInsert : " + vConsolidatedScripBrkParam.icbrokcode + " " + (UserAction == vFormActions.ADD ? "ADD" : UserAction == vFormActions.EDIT ? "EDIT" : "DELETE") + "";
                        ofcnl = 3040;
                    }
                    else if (tcOptionType == "EditBoth")
                    {
                        strx = "EditBoth : " + tcOptionType + "";
                        ofcnl = 3041;
                    }
                    else if (tcOptionType == "IfBrkDevDef")
                    {
                        strx = "IfBrokerageDeviceDefined : " + tcOptionType + "";
                        ofcnl = 3042;
                    }
                    dalLDClassLibrary objOptionModule = new dalLDClassLibrary(CurrUserObj);
                    // The history entry is written before a stored procedure is chosen or
                    // executed.
                    objOptionModule.OptionHistory(optionCode, strx, ofcnl, "Consolidated Scrip Delivery In", "", "", 0, true, 1);
                    // The four branches differ only in the procedure name and a few parameters.
                    // Edit and IfBrkDevDef add p_dpid from the trimmed device. EditBoth and
                    // IfBrkDevDef send p_contractbrok in place of p_Mintotalbrok.
                    if (tcOptionType == "brokUp")
                    {
                        dbcmd = db.GetStoredProcCommand("Ld_All_ConsolidatedScripBrkInsUpdDel");
                        db.AddInParameter(dbcmd, "p_firmnumber", DbType.String, vConsolidatedScripBrkParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "p_financeyear", DbType.String, vConsolidatedScripBrkParam.icfinancialyear);
                        db.AddInParameter(dbcmd, "p_Option", DbType.String, vConsolidatedScripBrkParam.icuseraction);
                        // A null brokcode throws here; the catch turns that into the returned
                        // message.
                        db.AddInParameter(dbcmd, "p_brokcode", DbType.String, vConsolidatedScripBrkParam.icbrokcode.Trim());
                        db.AddInParameter(dbcmd, "p_brokname", DbType.String, vConsolidatedScripBrkParam.icbrokname);
                        db.AddInParameter(dbcmd, "p_Mintotalbrok", DbType.String, vConsolidatedScripBrkParam.inmintotalbrok);
                        db.AddInParameter(dbcmd, "p_brokdefault", DbType.String, vConsolidatedScripBrkParam.icbrokdefault);
                        db.AddInParameter(dbcmd, "p_brokdetail", DbType.String, vConsolidatedScripBrkParam.icbrokdetail);
                    }
                    else if (tcOptionType == "Edit")
                    {
                        dbcmd = db.GetStoredProcCommand("Ld_All_ConsolidatedScripBrkEditInsUpdDel");
                        db.AddInParameter(dbcmd, "p_firmnumber", DbType.String, vConsolidatedScripBrkParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "p_financeyear", DbType.String, vConsolidatedScripBrkParam.icfinancialyear);
                        db.AddInParameter(dbcmd, "p_Option", DbType.String, vConsolidatedScripBrkParam.icuseraction);
                        db.AddInParameter(dbcmd, "p_brokcode", DbType.String, vConsolidatedScripBrkParam.icbrokcode.Trim());
                        db.AddInParameter(dbcmd, "p_dpid", DbType.String, vConsolidatedScripBrkParam.icdevice.Trim());
                        db.AddInParameter(dbcmd, "p_brokname", DbType.String, vConsolidatedScripBrkParam.icbrokname);
                        db.AddInParameter(dbcmd, "p_Mintotalbrok", DbType.String, vConsolidatedScripBrkParam.inmintotalbrok);
                        db.AddInParameter(dbcmd, "p_brokdefault", DbType.String, vConsolidatedScripBrkParam.icbrokdefault);
                        db.AddInParameter(dbcmd, "p_brokdetail", DbType.String, vConsolidatedScripBrkParam.icbrokdetail);
                    }
                    else if (tcOptionType == "EditBoth")
                    {
                        dbcmd = db.GetStoredProcCommand("Ld_All_ConsolidatedScripBrkEditBothInsUpdDel");
                        db.AddInParameter(dbcmd, "p_firmnumber", DbType.String, vConsolidatedScripBrkParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "p_financeyear", DbType.String, vConsolidatedScripBrkParam.icfinancialyear);
                        db.AddInParameter(dbcmd, "p_Option", DbType.String, vConsolidatedScripBrkParam.icuseraction);
                        db.AddInParameter(dbcmd, "p_brokcode", DbType.String, vConsolidatedScripBrkParam.icbrokcode.Trim());
                        db.AddInParameter(dbcmd, "p_brokname", DbType.String, vConsolidatedScripBrkParam.icbrokname);
                        db.AddInParameter(dbcmd, "p_brokdefault", DbType.String, vConsolidatedScripBrkParam.icbrokdefault);
                        db.AddInParameter(dbcmd, "p_contractbrok", DbType.String, vConsolidatedScripBrkParam.incontractbrok);
                        db.AddInParameter(dbcmd, "p_brokdetail", DbType.String, vConsolidatedScripBrkParam.icbrokdetail);
                    }
                    else if (tcOptionType == "IfBrkDevDef")
                    {
                        dbcmd = db.GetStoredProcCommand("Ld_All_ConsolidatedScripBrkIfBrkDevDefInsUpdDel");
                        db.AddInParameter(dbcmd, "p_firmnumber", DbType.String, vConsolidatedScripBrkParam.icfirmnumber);
                        db.AddInParameter(dbcmd, "p_financeyear", DbType.String, vConsolidatedScripBrkParam.icfinancialyear);
                        db.AddInParameter(dbcmd, "p_Option", DbType.String, vConsolidatedScripBrkParam.icuseraction);
                        db.AddInParameter(dbcmd, "p_brokcode", DbType.String, vConsolidatedScripBrkParam.icbrokcode.Trim());
                        db.AddInParameter(dbcmd, "p_dpid", DbType.String, vConsolidatedScripBrkParam.icdevice.Trim());
                        db.AddInParameter(dbcmd, "p_brokname", DbType.String, vConsolidatedScripBrkParam.icbrokname);
                        db.AddInParameter(dbcmd, "p_brokdefault", DbType.String, vConsolidatedScripBrkParam.icbrokdefault);
                        db.AddInParameter(dbcmd, "p_contractbrok", DbType.String, vConsolidatedScripBrkParam.incontractbrok);
                        db.AddInParameter(dbcmd, "p_brokdetail", DbType.String, vConsolidatedScripBrkParam.icbrokdetail);
                    }
                    // The affected-row count is not used; success is reported only as the empty
                    // string set next.
                    int retVal = db.ExecuteNonQuery(dbcmd);
                    _RetVal = "";
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the history write, parameter building and execution alike,
                // so the caller must check the returned string instead of catching exceptions.
                _RetVal = ex.Message;
            }
            finally
            {
                // The command is disposed only if one of the branches created it.
                if (dbcmd != null) dbcmd.Dispose();
            }
            return _RetVal;
        }
    }
}
