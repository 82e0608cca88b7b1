/*
 * Reads client records for one firm from an Oracle database, using the open connection held by the
 * shared ldclasslibrary object, and returns each result as a DataTable. Every public method runs
 * the same steps: check the connection is open, refuse to run in a 32-bit process on a 64-bit OS,
 * bind the client code and the library's gcFirmnumber by name, fill a table through an adapter
 * stored on the shared object, and report the outcome in gcErrormessage. A null return means
 * either an error or no rows, and the caller must read gcErrormessage to tell which. The caller
 * must open the connection beforehand. The 32-bit guard and an empty result close it, while
 * success leaves it open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Text.RegularExpressions;
using System.ServiceModel;

namespace DAL
{
    public partial class ldbackofficeclass
    {

        /// <summary>
        /// Returns the client's sms_master rows within the current firm, or null with
        /// gcErrormessage set. For example, a client with two SMS rows yields a two-row table and
        /// the message "number of records selected= 2".
        /// </summary>
        public System.Data.DataTable getSmsGridInform(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            //Get client sms information
            string strsql = "";
            DataTable dt = new DataTable();
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection was not opened";
                return null;
            }

            // Fires only when a 64-bit OS hosts a 32-bit process. It closes the open connection
            // before returning null, so the caller must reopen it before trying again.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {

                loldclasslibrary.gcErrormessage = "Oracle Managed Data Access does not support the 32-bit Windows Operating System";

                if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            try
            {
                strsql = " SELECT sm.CLI_CODE,sm.SMSM_ID,sm.STATUS, sm.FRM_CODE FROM sms_master sm  ";
                strsql = strsql + " WHERE sm.CLI_CODE =:clicode AND sm.frm_code =:frmcode";

                OracleCommand loCommand = new OracleCommand(strsql, loldclasslibrary.gcConn);
                // With BindByName the parameters are matched to the :clicode and :frmcode
                // placeholders by name, so the order in which they are added need not follow their
                // order in the SQL.
                loCommand.BindByName = true;
                // A null client code is sent as DBNull. An equality test against NULL matches no
                // row in SQL, so that case ends in the empty-result branch below.
                loCommand.Parameters.Add(new OracleParameter("clicode", (object)tcClientCode ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("frmcode", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                // The adapter is stored on the shared object and replaces any adapter left by an
                // earlier call, so it reflects only the most recent query.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(dt);

                // No rows counts as a failure. The table is discarded, the connection is closed,
                // and null is returned just as for an error, differing only in gcErrormessage.
                if (dt.Rows.Count == 0)
                {

                    if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                        loldclasslibrary.gcConn.Close();

                    loldclasslibrary.gcErrormessage = "Sorry no records selected";
                    return null;
                }
                 
                // On success gcErrormessage holds a row count rather than an error, so callers
                // must not treat a non-empty message as failure.
                loldclasslibrary.gcErrormessage = "number of records selected= " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception tiex_Err)
            {
                loldclasslibrary.gcErrormessage = tiex_Err.Message;
                int ll_ErrorLineNumber = 0;
                //error line number
                if (Regex.IsMatch(tiex_Err.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(tiex_Err.StackTrace, @"line \d+").Index > 0)
                        ll_ErrorLineNumber = Convert.ToInt32(Regex.Match(tiex_Err.StackTrace, @"line \d+").Value.Substring(5));
                }
                // gcErrormessage carries the exception message. The connection stays open.
                return null;
            }
        }

        /// <summary>
        /// Builds the client's status history from family_master, with one labelled row for each
        /// matching branch: 'closed' when closedon is set, 'expired' when expiryon is set, and
        /// 'hold' when holddab is '1'. UNION merges the branches and drops identical rows. Dates
        /// come back as dd/mm/yyyy text, not date values.
        /// </summary>
        public System.Data.DataTable getClientStatus(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            //Get client status
            string strsql = "";
            DataTable dt = new DataTable();
            // This early exit leaves the connection untouched, unlike the 32-bit and empty-result
            // branches further down.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection was not opened";
                return null;
            }

            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {

                loldclasslibrary.gcErrormessage = "Oracle Managed Data Access does not support the 32-bit Windows Operating System";

                if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            try
            {
                strsql = " select 'closed' status,to_char(lastupdatedon,'dd/mm/yyyy') upddate,";
                strsql = strsql + " '' dateofpress,lastupdatedby COLLECTEDBY,to_char(entereddate,'dd/mm/yyyy') entdate FROM family_master ";
                strsql = strsql + " WHERE frm_code=:frmcode AND cli_code=:clicode AND closedon IS NOT NULL ";
                strsql = strsql + " UNION ";
                strsql = strsql + " select 'expired' status,to_char(expiryon,'dd/mm/yyyy') upddate,";
                strsql = strsql + " '' dateofpress,expiryby COLLECTEDBY,to_char(entereddate,'dd/mm/yyyy') entdate FROM family_master ";
                strsql = strsql + " WHERE frm_code=:frmcode AND cli_code=:clicode AND expiryon IS NOT NULL ";
                strsql = strsql + " UNION ";
                strsql = strsql + " select 'hold' status,to_char(holdon,'dd/mm/yyyy') upddate,";
                strsql = strsql + " to_char(press_dt,'dd/mm/yyyy') dateofpress,press_code COLLECTEDBY,to_char(entereddate,'dd/mm/yyyy') entdate FROM family_master ";
                strsql = strsql + " WHERE frm_code=:frmcode AND cli_code=:clicode AND holddab='1' ";

                OracleCommand loCommand = new OracleCommand(strsql, loldclasslibrary.gcConn);
                // Each placeholder appears three times in the statement. Binding by name lets one
                // frmcode and one clicode parameter supply all six occurrences.
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("frmcode", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clicode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(dt);

                // An empty result here means the client is neither closed, expired nor on hold,
                // and the method still closes the connection and returns null.
                if (dt.Rows.Count == 0)
                {
                    if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                        loldclasslibrary.gcConn.Close();

                    loldclasslibrary.gcErrormessage = "Sorry no records selected";
                    return null;
                }

            
                loldclasslibrary.gcErrormessage = "number of records selected= " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception tiex_Err)
            {
                loldclasslibrary.gcErrormessage = tiex_Err.Message;
                int ll_ErrorLineNumber = 0;
                //error line number
                if (Regex.IsMatch(tiex_Err.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(tiex_Err.StackTrace, @"line \d+").Index > 0)
                        ll_ErrorLineNumber = Convert.ToInt32(Regex.Match(tiex_Err.StackTrace, @"line \d+").Value.Substring(5));
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the active client's profile row for the current firm. Address, contact,
        /// identity, balance and relationship fields are renamed through column aliases, and
        /// callers read them by those names. Left joins keep the client row when a matching driver,
        /// cr, br, party or sub master row is missing, and leave those name columns null. opncr is
        /// the constant 0.
        /// </summary>
        public System.Data.DataTable getBasicDataIV(string tcClientCode, ldclasslibrary loldclasslibrary)
        {
            //Get client basic details for Invetment
            string strsql = "";
            DataTable dt = new DataTable();
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection was not opened";
                return null;
            }

            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {

                loldclasslibrary.gcErrormessage = "Oracle Managed Data Access does not support the 32-bit Windows Operating System";

                if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            try
            {
                strsql = "select to_char(fm.DOB,'dd/mm/yyyy') Dob,Fam_Code FMCode,fm.Cli_Code CLCode,";
                strsql = strsql + "fm.Name CLName,fm.perAddr1 Add1,fm.perAddr2 Add2,fm.perAddr3 Add3,";
                strsql = strsql + " fm.perCity City,fm.perPin Pincode,fm.Fax Mobileno,fm.email EMailID,";
                strsql = strsql + "fm.dapremarks remarks,fm.PANNO PAN,fm.PERPHONE Phone,";
                strsql = strsql + " fm.sebino BOID,fm.entereddate joindate,fm.city Kacheri,fm.KANO KANo,dr.dr_name drname,";
                strsql = strsql + "cr.cr_name crname,br.br_name brname,fm.opngBal opnDr,0 opncr,fm.state,fm.country,fm.idproruf,fm.addproofruf,'' warstatus,";
                strsql = strsql + "associatedcode,AGINST_CLI,effort_cat1 relcode,effort_cat2 relagcode,effort_cat3 refbrcode,";
                strsql = strsql + "low_risk lowrisk,y.SUB_TYPE subtype,c1_code, relgname,effort_cat1, effort_cat2, APPL_NO, FRM_CODE";
                // SALE_D comes from an uncorrelated subquery on sale_master, so it carries the
                // same value on every returned row whatever the client.
                strsql = strsql + ", effort_cat1, effort_cat2,(SELECT 1 FROM sale_master WHERE sale_type = 'EXEC_CHANGE' "; 
                strsql = strsql + ") as SALE_D FROM family_master fm ";
                strsql = strsql + " left join driver_mast dr on fm.DR_CODE=dr.DR_CODE";
                strsql = strsql + " left join cr_mast cr on fm.CR_CODE=cr.CR_CODE";
                strsql = strsql + " left join br_mast br on fm.BR_CODE=br.BR_CODE";
                strsql = strsql + " left join party_mast pm on fm.RELGNAME=pm.c1_code";
                strsql = strsql + " left join sub_mast y on fm.SUBTYPE=y.SUB_CODE";
                // Only rows with active = '1' qualify, so an inactive client takes the
                // empty-result branch and closes the connection instead of returning details.
                strsql = strsql + " WHERE fm.frm_code=:frmcode AND fm.cli_code=:clicode AND fm.active ='1'";

                OracleCommand loCommand = new OracleCommand(strsql, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("frmcode", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clicode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(dt);

                if (dt.Rows.Count == 0)
                {
                    if (!(loldclasslibrary.gcConn.State != ConnectionState.Open))
                        loldclasslibrary.gcConn.Close();

                    loldclasslibrary.gcErrormessage = "Sorry no records selected";
                    
                    return null;
                }

                 
                // As in the other methods, the success message is a row count, normally 1 for a
                // single active client code within a firm.
                loldclasslibrary.gcErrormessage = "number of records selected= " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception tiex_Err)
            {
                loldclasslibrary.gcErrormessage = tiex_Err.Message;
                int ll_ErrorLineNumber = 0;
                //error line number
                if (Regex.IsMatch(tiex_Err.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(tiex_Err.StackTrace, @"line \d+").Index > 0)
                        ll_ErrorLineNumber = Convert.ToInt32(Regex.Match(tiex_Err.StackTrace, @"line \d+").Value.Substring(5));
                }
                return null;
            }
        }
    }
}
