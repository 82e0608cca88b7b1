/*
 * Reads and writes client risk-template assignments for the current user's firm in an Oracle
 * database. The constructor picks an Enterprise Library Database for the user and prepares the
 * ldclasslibrary connection. Read methods run SQL text through currentDatabase, or through an
 * OracleDataAdapter on ldcon.gcConn for the lists of unassigned clients. The two Set methods open
 * a transaction on ldcon.gcConn, write an option-history entry, array-bind inserts into
 * dmatriskdetails, then call a pkgclientinfo procedure and commit, returning the error message
 * instead of throwing. Every public method ends with DBConnection.Kill(ldcon) in its finally
 * block.
 */
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
/// <summary>
/// The DAL namespace.
/// </summary>
namespace DAL
{
    /// <summary>
    /// Class dalClientRiskTemplate.
    /// Implements the <see cref="DAL.DalDispose"/>
    /// </summary>
    /// <seealso cref="DAL.DalDispose"/>
    public partial class dalClientRiskTemplate : DalDispose
    {
        /// <summary>
        /// The current database
        /// </summary>
        public Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase;
        /// <summary>
        /// The ldcon
        /// </summary>
        ldclasslibrary ldcon = null;
        /// <summary>
        /// The curr user
        /// </summary>
        modUser currUser = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="dalClientRiskTemplate"/> class.
        /// </summary>
        /// <param name="currUser">The curr user.</param>
        public dalClientRiskTemplate(modUser currUser)
        {

            string tempDb = string.Empty;

            // The ldclasslibrary instance supplies gcConn, gcFirmnumber and moDataadapter, which
            // the write and unassigned-client methods use directly.
            ldcon = new ldclasslibrary();
            this.currUser = currUser;
            // Chosen per user, so the currentDatabase reads run against that user's database.
            currentDatabase = DBHelper.GetDatabase(this.currUser);

            // Must run before any Set method, since those start a transaction on ldcon.gcConn
            // straight away.
            DBConnection.Initconnection(currUser, ldcon, tempDb);
        }

        /// <summary>
        /// Gets the client risk templatedal.
        /// </summary>
        /// <param name="RecordNum">The record number.</param>
        /// <param name="AllRecords">if set to <c>true</c> [all records].</param>
        /// <param name="Count">The count.</param>
        /// <param name="mResult">The m result.</param>
        /// <returns>DataSet.</returns>
        public DataSet GetClientRiskTemplatedal(int? RecordNum, bool AllRecords, out int Count, out string mResult)
        {
            // Errors are not thrown: mResult stays FormMessage.MSG0000 on success and becomes
            // MSG0080 plus the exception message on failure, and the DataSet is then empty. Count
            // is always 0 when the method returns.
            DataSet ds_get_dalClientRiskTemplate_Db = new DataSet();
            DbCommand cmd_dalClientRiskTemplate = null;
            Count = 0;
            mResult = FormMessage.MSG0000;
            string strSql = string.Empty;
            try
            {
                strSql = "select CLIENTCODE, CLIENTNAME, a.BRANCHCODE,BRANCHNAME,a.FAMILYCODE ";
                strSql = strSql + " ,FAMILYNAME,a.REGIONCODE,REGIONNAME,a.ZONALCODE,ZONALNAME,a.SUBBROKERCODE,a.FAMILYCODE as SUBFAMILY ,TRADERCODE,a.STATUSCODE,STATUSNAME ";
                strSql = strSql + " ,b.INTRODUCERCODE,INTRODUCERNAME,RELATIONSHIPCODE,RELMANAGERNAME,TEAMLEADERCODE,TEAMMEMBERNAME ";
                strSql = strSql + " ,DTAVAILABLEACC,DTAVAILABLENET,a.SWPROVIDER,RISKTEMPLATE ";

                strSql = strSql + " from dmattable a  left OUTER JOIN ";
                strSql = strSql + " dmatintroducer b   ";
                // Introducers whose status is FD or AC are left out of the join, so their clients
                // still appear but with null introducer columns.
                strSql = strSql + "ON a.FIRMNUMBER = b.FIRMNUMBER  AND a.INTRODUCER = b.INTRODUCERCODE  AND b.STATUSCODE NOT IN ('FD', 'AC')  ";
                strSql = strSql + " left OUTER JOIN dmatrelmanagertable l ON l.RELMANAGERCODE = a.RELATIONSHIPCODE ";
                strSql = strSql + " left OUTER JOIN dmatteammembertable m ON m.TEAMMEMBERCODE = a.TEAMLEADERCODE ";
                // These comma-listed tables are inner joins through the WHERE clause, so a client
                // lacking a matching branch, zonal, region, family or status row drops out of the
                // result.
                strSql = strSql + " ,dmatbranchtable g, dmataccounttype h,dmatzonaltable i ";
                strSql = strSql + " ,dmatregiontable j,dmatfamilytable k  ";
                strSql = strSql + " ,dmatstatustable n  ";
                strSql = strSql + " where  a.firmnumber ='" + currUser.FirmNumber + "' ";
                strSql = strSql + "and    g.BRANCHCODE = a.branchcode ";
                // A client appears only if its firm has at least one dmataccounttype row of type
                // 'G'. Zonal, region and family rows must match on both firm and code.
                strSql = strSql + "  and    h.FIRMNUMBER = a.firmnumber " + "and    h.ACCOUNTTYPE = 'G' " + " and    i.FIRMNUMBER = a.firmnumber " + "and    i.ZONALCODE = a.ZONALCODE" + " and    j.FIRMNUMBER = a.firmnumber " + " and    j.REGIONCODE = a.REGIONCODE"
                    + " and    k.FIRMNUMBER = a.firmnumber" + " and    k.FAMILYCODE = a.FAMILYCODE" + " and    n.STATUSCODE = a.STATUSCODE ";

                // Highest client code comes first.
                strSql = strSql + "ORDER BY CLIENTCODE DESC ";

              
                cmd_dalClientRiskTemplate = currentDatabase.GetSqlStringCommand(strSql);
                // Every currentDatabase read in this class adds the cur_pkg cursor through
                // DBHelper before it runs.
                DBHelper.AddCursor(ref cmd_dalClientRiskTemplate, "cur_pkg");


                ds_get_dalClientRiskTemplate_Db = currentDatabase.ExecuteDataSet(cmd_dalClientRiskTemplate);
            }
            catch (Exception ex)
            {
                // Example: a timeout would give MSG0080 followed by the driver text and a full
                // stop.
                mResult = FormMessage.MSG0080 + ex.Message + ".";
            }
            finally
            {
                // Kill runs before the command is disposed, on both the success path and the
                // failure path.
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_dalClientRiskTemplate);
            }
            return ds_get_dalClientRiskTemplate_Db;
        }

        /// <summary>
        /// Gets the marginType.
        /// </summary>
        /// <returns>DataSet.</returns>
        public DataSet getMarginType()
        {
            // Builds the margin-type list in memory with no database query. Codes are A
            // Account-Level, C Cash, Q Currency FO and K Commodity, in that row order.
            DataSet ds_data = new DataSet();
            try
            {
                DataTable dt_RiskList = new DataTable();
                DataColumn dc_MarginCode = dt_RiskList.Columns.Add("MarginCode", typeof(string));
                DataColumn dc_MarginDescr = dt_RiskList.Columns.Add("MarginDescr", typeof(string));
                dt_RiskList.Rows.Add(new object[] { "A", "Account-Level" }); //0
                DataRow dr_cash = dt_RiskList.Rows.Add(new object[] { "C", "Cash" });//1
                DataRow dr_fo = dt_RiskList.Rows.Add(new object[] { "Q", "Currency FO" });//2
                DataRow dr_Commodity = dt_RiskList.Rows.Add(new object[] { "K", "Commodity" });//3
                // The single table sits at index 0, so callers read ds.Tables[0].
                ds_data.Tables.Add(dt_RiskList);
            }
            finally
            {
                // Called even though no query runs, matching every other public method.
                DBConnection.Kill(ldcon);
            }
            return ds_data;
        }
        /// <summary>
        /// Sets the client risk template.
        /// </summary>
        /// <param name="RiskTemplateID">The risk template identifier.</param>
        /// <param name="Risktemplatecode">The risktemplatecode.</param>
        /// <param name="RiskTemplateDetails">The risk template details.</param>
        /// <param name="UserAction">The user action.</param>
        /// <returns>System.String.</returns>
        public string SetClientRiskTemplate(int RiskTemplateID, string Risktemplatecode, string RiskTemplateDetails, string UserAction)
        {
            // Returns null on success and the exception message on failure.
            Exception exMsg = null;
            string strsql = string.Empty;
            OracleTransaction oraTran = null;
            // The transaction starts outside the try, so a failure here or in CreateCommand
            // propagates to the caller instead of being returned as a message.
            oraTran = ldcon.gcConn.BeginTransaction();
            OracleCommand oraCmd = ldcon.gcConn.CreateCommand();
            try
            {

                int OptionID = 2089;
                string optDesc = "ClientRiskTemplateID : " + RiskTemplateID + ", Risktemplatecode : " + Risktemplatecode + " , " + "UserAction: " + UserAction;
                dalLDClassLibrary dalLib = new dalLDClassLibrary(currUser);
                // The option-history entry is written inside the try but before the transaction
                // work, with a description built from the template id, code and action.
                dalLib.OptionHistory("MF-16-01", optDesc, OptionID, Constants.API, "", "", 0, true, 1);

                // Both the array insert and the procedure call run on this one command and
                // transaction, so they commit or roll back together.
                oraCmd.Transaction = oraTran;
                oraCmd.Connection = ldcon.gcConn;

                OracleParameter firmnumber = new OracleParameter("parFirmnumber", OracleDbType.Char);
                // Declared NChar unlike its siblings; the procedure call below always sends 0
                // through it.
                OracleParameter RiskTemplateid = new OracleParameter("parRiskTemplateid", OracleDbType.NChar);
                OracleParameter Risk = new OracleParameter("parRisktemplatecode", OracleDbType.Char);
                OracleParameter Details = new OracleParameter("parDetails", OracleDbType.Char);
                OracleParameter Actioncd = new OracleParameter("parActioncd", OracleDbType.Char);


                // RiskTemplateDetails is a semicolon-separated list of client codes, and each code
                // becomes one dmatriskdetails row. A null value throws inside the try and comes
                // back as the returned message.
                string[] arrRiskTemplateDetails = RiskTemplateDetails.Split(';');
                if (arrRiskTemplateDetails.Length > 0)
                {
                    oraCmd.CommandType = CommandType.Text;
                    strsql = "INSERT into dmatriskdetails(CLIENTCODE,RISKTEMPLATECODE ) VALUES (:parDetails, :parRiskCode)";
                    oraCmd.CommandText = strsql;
                    // Only the first Length - 1 split items are bound. Example: "C1;C2;" splits
                    // into "C1", "C2" and "", so two rows are inserted with the same template
                    // code. The last split item is never bound.
                    oraCmd.ArrayBindCount = Convert.ToInt32(arrRiskTemplateDetails.Length - 1);
                    //Define parameters with the parameter values.
                    Details.Value = arrRiskTemplateDetails;
                    // OracleCommand binds by position unless BindByName is set, so the client-code
                    // array must be added before the template-code array to match the VALUES
                    // order.
                    oraCmd.Parameters.Add(Details);
                    // The template-code array is sized to the same ArrayBindCount, so each
                    // inserted row pairs one client code with the one template code.
                    oraCmd.Parameters.Add(RiskTemplateCodeArray(Risktemplatecode, oraCmd.ArrayBindCount));
                    oraCmd.ExecuteNonQuery();     // Execute the insert
                }

                // A fresh parDetails parameter replaces the one that carried the string array, so
                // the procedure gets a plain empty value.
                Details = new OracleParameter("parDetails", OracleDbType.Char);

                // Clearing the parameters and resetting ArrayBindCount to 0 must happen before the
                // procedure call. A leftover count would make the driver treat the scalar
                // parameters as arrays.
                oraCmd.Parameters.Clear();
                oraCmd.CommandType = CommandType.StoredProcedure;
                oraCmd.ArrayBindCount = 0;
                oraCmd.CommandText = "pkgclientinfo.sp_clientriskdetails";


                // With positional binding, these five parameters must stay in the order the
                // procedure expects: firm, template id, template code, details, action.
                oraCmd.Parameters.Add(firmnumber).Value = currUser.FirmNumber;
                oraCmd.Parameters.Add(RiskTemplateid).Value = 0;
                oraCmd.Parameters.Add(Risk).Value = Risktemplatecode;
                oraCmd.Parameters.Add(Details).Value = "";
                // Only the first character of UserAction is sent, for example "Add" becomes "A".
                // An empty string throws inside the try and comes back as the returned message.
                oraCmd.Parameters.Add(Actioncd).Value = UserAction.ToString().Substring(0, 1);

                int i = oraCmd.ExecuteNonQuery();

                // One commit covers the inserted rows and the procedure's changes together.
                oraTran.Commit();               // Commit the transaction
            }
            catch (Exception exp)
            {
                exMsg = exp;
                // Any failure after the transaction began undoes the array insert as well, so no
                // partial assignment is kept.
                if (oraTran != null) oraTran.Rollback();
            }
            finally
            {
                // Kill runs before the transaction and command are disposed.
                DBConnection.Kill(ldcon);

                OraTranDispose(ref oraTran);
                CmdDispose(ref oraCmd);
            }
            if (exMsg != null)
            {

                return exMsg.Message;
            }
            return null;
        }

        /// <summary>
        /// Repeats one template code count times, for example ("RT1", 2) gives ["RT1", "RT1"]. A
        /// count of 0 gives an empty array. The parameter is named parRiskCode to match the
        /// :parRiskCode placeholder in both insert statements, and is typed Varchar2 unlike the
        /// Char parameters elsewhere.
        /// </summary>
        private static OracleParameter RiskTemplateCodeArray(string riskTemplateCode, int count)
        {
            string[] values = new string[count];
            for (int n = 0; n < count; n++) values[n] = riskTemplateCode;
            OracleParameter param = new OracleParameter("parRiskCode", OracleDbType.Varchar2);
            param.Value = values;
            return param;
        }

        /// <summary>
        /// Gets the riskID.
        /// </summary>
        /// <param name="mResult">The m result.</param>
        /// <returns>DataSet.</returns>
        public DataSet GetRiskID(out string mResult)
        {
            // Lists only templates with RISKTEMPLATESTATUS 'AC', giving id, code and description.
            // Failures come back through mResult in the same way as GetClientRiskTemplatedal.
            DataSet ds_RiskID = new DataSet();
            DbCommand cmd_RiskID = null;
            mResult = FormMessage.MSG0000;
            string strsql = string.Empty;
            try
            {
                strsql = " SELECT RISKTEMPLATEID,RISKTEMPLATECODE, RISKTEMPLATEDESCR ";
                strsql = strsql + " FROM  DMATRISKTEMPLATE ";
                strsql = strsql + " WHERE RISKTEMPLATESTATUS = 'AC' ";
                cmd_RiskID = currentDatabase.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd_RiskID, "cur_pkg");

                ds_RiskID = currentDatabase.ExecuteDataSet(cmd_RiskID);
            }
            catch (Exception ex)
            {
                mResult = FormMessage.MSG0080 + ex.Message + ".";
            }
            finally
            {
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_RiskID);
            }
            return ds_RiskID;
        }
		/// <summary>
		/// Returns the same active templates as GetRiskID, with code first, then description, then
		/// id. Callers that read columns by position depend on this order.
		/// </summary>
		public DataSet GetRiskTemplateCd(out string mResult)
        {
            DataSet ds_ClientRiskTemplateCode = new DataSet();
            DbCommand cmd_ClientRiskTemplateCode = null;
            string strsql = string.Empty;
            mResult = FormMessage.MSG0000;
            try
            {
                strsql = " SELECT RISKTEMPLATECODE, RISKTEMPLATEDESCR,RISKTEMPLATEID ";
                strsql = strsql + " FROM  DMATRISKTEMPLATE ";
                strsql = strsql + " WHERE RISKTEMPLATESTATUS = 'AC' ";
                cmd_ClientRiskTemplateCode = currentDatabase.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd_ClientRiskTemplateCode, "cur_pkg");
                ds_ClientRiskTemplateCode = currentDatabase.ExecuteDataSet(cmd_ClientRiskTemplateCode);
            }
            catch (Exception ex)
            {
                mResult = FormMessage.MSG0080 + ex.Message + ".";
            }
            finally
            {
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_ClientRiskTemplateCode);
            }
            return ds_ClientRiskTemplateCode;
        }

        public DataSet GetRiskTemplateDetail(out string mResult)
        {
            // Every template is listed whatever its status. The LEFT JOIN keeps templates without
            // DMATRISKTEMP rows, with null detail columns, and repeats a template once for each
            // matching DMATRISKTEMP row, for example once per module code.
            DataSet ds_ClientRiskTemplateCodeDetail = new DataSet();
            DbCommand cmd_ClientRiskTemplateCodeDetail = null;
            string strsql = string.Empty;
            mResult = FormMessage.MSG0000;
            try
            {
                strsql = " SELECT DMATRT.RISKTEMPLATECODE AS RISKTEMPLATECODE ";
                strsql = strsql + " ,DMATRT.RISKTEMPLATEDESCR AS RISKTEMPLATEDESCR ";
                // The aliases rename stored columns for callers: LASTMARGIN becomes
                // TOP10TRANSACTIONS, BEFACTOR becomes BALANCEEXPFACTOR and ISLEDGER becomes
                // COVERLEDGERLIMIT.
                strsql = strsql + " ,LASTMARGIN  AS TOP10TRANSACTIONS ";
                strsql = strsql + " ,MARGINTYPE AS MARGINTYPE ";
                strsql = strsql + " ,EXPRFACTOR AS EXPOSUREFACTOR ";
                strsql = strsql + " ,BEFACTOR AS BALANCEEXPFACTOR ";
                strsql = strsql + " ,COVERALERTPERIOD AS COVERALERTPERIOD";
                strsql = strsql + " ,COVERALERTREPORT as COVERALERTREPORT";
                strsql = strsql + " ,ISLEDGER AS COVERLEDGERLIMIT";
                strsql = strsql + " ,TOTALPERCENT AS TOTALPERCENT";
                strsql = strsql + " ,COVERPERCENT AS COVERPERCENT";
                strsql = strsql + " ,UBCODE AS UBCODE";
                strsql = strsql + " ,MULTIORDERPERCENT AS MULTIORDERPERCENT";
                strsql = strsql + " ,ISEXPOSURERULE AS ISEXPOSURERULE";
                strsql = strsql + " ,BACOFMINUS AS BACOFMINUS";
                strsql = strsql + " ,DMATRISKTEMP.MODULECODE AS MODULECODE";
                strsql = strsql + " FROM DMATRISKTEMPLATE DMATRT";
                strsql = strsql + " LEFT JOIN DMATRISKTEMP DMATRISKTEMP ";
                strsql = strsql + " ON DMATRT.RISKTEMPLATEID = DMATRISKTEMP.RISKTEMPLATEID ";


                cmd_ClientRiskTemplateCodeDetail = currentDatabase.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd_ClientRiskTemplateCodeDetail, "cur_pkg");
                ds_ClientRiskTemplateCodeDetail = currentDatabase.ExecuteDataSet(cmd_ClientRiskTemplateCodeDetail);
            }
            catch (Exception ex)
            {
                mResult = FormMessage.MSG0080 + ex.Message + ".";
            }
            finally
            {
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_ClientRiskTemplateCodeDetail);
            }
            return ds_ClientRiskTemplateCodeDetail;
        }


        /// <summary>
        /// Assigns a template either to an explicit list of clients (SaveFlag "A") or to the
        /// semicolon list in RiskTemplateDetails. It then calls
        /// pkgclientinfo.sp_clientriskdetailsall with filter fragments built from the
        /// comma-separated arguments, in one transaction. It returns null on success or the
        /// exception message after a rollback.
        /// </summary>
        public string SetClientRiskDetails(string ClientCode, string Risktemplatecode, string RiskTemplateDetails, string UserAction, string tcBranchfilter, string tcFamilyfilter, string tcRegionfilter, string tcZonalfilter, string tcDealerfilter, string tcSubfamilyfilter, string tcIntroducerfilter, string tcRelatioshipfilter, string tcTeamleaderfilter, string SaveFlag, int tnIgnoreswprovider, List<GetClientRiskTemplate> _lstSaveRecClient)
        {
            Exception exMsg = null;
            string strsql = string.Empty;
            DataSet ds = new DataSet();
            OracleTransaction oraTran = null;
            // As in SetClientRiskTemplate, the transaction starts before the try, so failures here
            // reach the caller as exceptions.
            oraTran = ldcon.gcConn.BeginTransaction();
            OracleCommand oraCmd = ldcon.gcConn.CreateCommand();
            try
            {
                int OptionID = 2182;
                string optDesc = "ClientCode : " + ClientCode + " , " + "UserAction: " + UserAction;
                dalLDClassLibrary dalLib = new dalLDClassLibrary(currUser);
                dalLib.OptionHistory("MF-16-01", optDesc, OptionID, Constants.API, "", "", 0, true, 1);

                string strClientCode;
                // Turns a comma list into an IN clause and doubles any single quote. For example
                // "C1,C2" becomes " and   CLIENTCODE  in ('C1','C2' )", and O'B becomes 'O''B'. A
                // blank argument gives an empty fragment, meaning no filter.
                if (!string.IsNullOrWhiteSpace(ClientCode)) strClientCode = " and   CLIENTCODE  in ('" + ClientCode.Replace("'", "''").Replace(",", "','") + "' )"; else strClientCode = "";
                string strBranch, strFamily, strRegion, strZonal, strDealer, strSubfamily, strIntroducer, strRelatioship, strTeamleader;
                // Each filter follows the same pattern on its own column. These fragments are sent
                // as parameter values to the procedure rather than added to SQL in this method.
                strBranch = string.IsNullOrWhiteSpace(tcBranchfilter) ? "" : " and   Branchcode  in ('" + tcBranchfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strFamily = string.IsNullOrWhiteSpace(tcFamilyfilter) ? "" : " and   Familycode  in ('" + tcFamilyfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strRegion = string.IsNullOrWhiteSpace(tcRegionfilter) ? "" : " and   regioncode  in ('" + tcRegionfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strZonal = string.IsNullOrWhiteSpace(tcZonalfilter) ? "" : " and   zonalcode in ('" + tcZonalfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strDealer = string.IsNullOrWhiteSpace(tcDealerfilter) ? "" : " and   tradercode in ('" + tcDealerfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strSubfamily = string.IsNullOrWhiteSpace(tcSubfamilyfilter) ? "" : " and   SUBFAMILY in ('" + tcSubfamilyfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strIntroducer = string.IsNullOrWhiteSpace(tcIntroducerfilter) ? "" : " and   INTRODUCER in ('" + tcIntroducerfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strRelatioship = string.IsNullOrWhiteSpace(tcRelatioshipfilter) ? "" : " and   Relationshipcode in ('" + tcRelatioshipfilter.Replace("'", "''").Replace(",", "','") + "' )";
                strTeamleader = string.IsNullOrWhiteSpace(tcTeamleaderfilter) ? "" : " and   TEAMLEADERCODE in ('" + tcTeamleaderfilter.Replace("'", "''").Replace(",", "','") + "' )";

                oraCmd.Transaction = oraTran;
                oraCmd.Connection = ldcon.gcConn;

                OracleParameter firmnumber = new OracleParameter("parFirmnumber", OracleDbType.Char);
                // This parameter serves twice: first as the client-code array for the insert, then
                // as the CLIENTCODE filter fragment for the procedure.
                OracleParameter strClientCodeTmp = new OracleParameter("parstrClientCodeTmp", OracleDbType.Char);
                OracleParameter Risk = new OracleParameter("parRisktemplatecode", OracleDbType.Char);
                OracleParameter Details = new OracleParameter("parDetails", OracleDbType.Char);
                OracleParameter Actioncd = new OracleParameter("parActioncd", OracleDbType.Char);
                OracleParameter branch = new OracleParameter("parBranch", OracleDbType.Char);
                OracleParameter Introducer = new OracleParameter("parIntroducer", OracleDbType.Char);
                OracleParameter Relatioship = new OracleParameter("parRelatioship", OracleDbType.Char);
                OracleParameter Team_leader = new OracleParameter("parTeam_leader", OracleDbType.Char);
                OracleParameter zonal = new OracleParameter("parZonal", OracleDbType.Char);
                OracleParameter Region = new OracleParameter("parRegion", OracleDbType.Char);
                OracleParameter family = new OracleParameter("parFamily", OracleDbType.Char);
             
                // parSf carries the SUBFAMILY fragment and parSubbroker carries the tradercode
                // fragment built from tcDealerfilter.
                OracleParameter sf = new OracleParameter("parSf", OracleDbType.Char);
                OracleParameter Subbroker = new OracleParameter("parSubbroker", OracleDbType.Char);
               
                OracleParameter SaveFlags = new OracleParameter("parSaveFlag", OracleDbType.Char);
                OracleParameter tnIgnoreswproviders = new OracleParameter("parIgnoreswprovider", OracleDbType.Int32);


                // Any SaveFlag other than "A" takes the semicolon path below. Both paths end with
                // the same procedure call and pass SaveFlag through to it.
                if (SaveFlag == "A")
                {
                    string strcl = string.Empty;
                    // Joins the client codes with commas, for example [C1, C2] becomes "C1,C2",
                    // and the split below turns this back into an array. An empty list gives a
                    // single empty string, so one element is bound.
                    for (int i = 0; i < _lstSaveRecClient.Count; i++)
                    {
                        if (i != _lstSaveRecClient.Count - 1) strcl = strcl + _lstSaveRecClient[i].ClientCode + ",";
                        else strcl += _lstSaveRecClient[i].ClientCode;
                    }
                    string[] arrClientList = strcl.Split(',');
                    if (arrClientList.Length > 0)
                    {
                        oraCmd.CommandType = CommandType.Text;
                        strsql = "INSERT into dmatriskdetails(CLIENTCODE,RISKTEMPLATECODE ) VALUES (:parstrClientCodeTmp, :parRiskCode)";
                        oraCmd.CommandText = strsql;
                        // Unlike the semicolon path, every split item is bound here, so the row
                        // count equals the number of listed clients.
                        oraCmd.ArrayBindCount = Convert.ToInt32(arrClientList.Length);
                        strClientCodeTmp.Value = arrClientList;
                        oraCmd.Parameters.Add(strClientCodeTmp);
                        // The template-code array is sized to the client array, so both parameters
                        // carry the same number of elements.
                        oraCmd.Parameters.Add(RiskTemplateCodeArray(Risktemplatecode, arrClientList.Length));
                        oraCmd.ExecuteNonQuery();     // Execute the insert
                    }

                    // The insert's array parameters must be cleared and ArrayBindCount reset
                    // before the scalar procedure call.
                    oraCmd.Parameters.Clear();
                    oraCmd.CommandType = CommandType.StoredProcedure;
                    oraCmd.ArrayBindCount = 0;
                    oraCmd.CommandText = "pkgclientinfo.sp_clientriskdetailsall";

                    // Positional binding means these sixteen parameters must keep the order the
                    // procedure declares. tnIgnoreswprovider is passed as an Int32.
                    oraCmd.Parameters.Add(firmnumber).Value = currUser.FirmNumber;
                    // After the Clear, the same parameter object is re-added with the filter
                    // fragment in place of the array.
                    oraCmd.Parameters.Add(strClientCodeTmp).Value = strClientCode;
                    oraCmd.Parameters.Add(Risk).Value = Risktemplatecode;
                    oraCmd.Parameters.Add(Details).Value = "";
                    // UserAction must be non-empty, or Substring throws inside the try and the
                    // message is returned.
                    oraCmd.Parameters.Add(Actioncd).Value = UserAction.ToString().Substring(0, 1);
                    oraCmd.Parameters.Add(branch).Value = strBranch;
                    oraCmd.Parameters.Add(zonal).Value = strZonal;
                    oraCmd.Parameters.Add(Region).Value = strRegion;
                    oraCmd.Parameters.Add(family).Value = strFamily;
                    oraCmd.Parameters.Add(sf).Value = strSubfamily;
                    oraCmd.Parameters.Add(Subbroker).Value = strDealer;
                    oraCmd.Parameters.Add(Introducer).Value = strIntroducer;
                    oraCmd.Parameters.Add(Relatioship).Value = strRelatioship;
                    oraCmd.Parameters.Add(Team_leader).Value = strTeamleader;
                    oraCmd.Parameters.Add(SaveFlags).Value = SaveFlag;
                    oraCmd.Parameters.Add(tnIgnoreswproviders).Value = tnIgnoreswprovider;
                    int rowsAffected = oraCmd.ExecuteNonQuery();
                }
                else
                {
                    // Same semicolon handling as SetClientRiskTemplate: "C1;C2;" inserts rows for
                    // C1 and C2 only.
                    string[] arrRiskTemplateDetails = RiskTemplateDetails.Split(';');
                    if (arrRiskTemplateDetails.Length > 0)
                    {
                        oraCmd.CommandType = CommandType.Text;
                        strsql = "INSERT into dmatriskdetails(CLIENTCODE,RISKTEMPLATECODE ) VALUES (:parDetails, :parRiskCode)";
                        oraCmd.CommandText = strsql;
                        oraCmd.ArrayBindCount = Convert.ToInt32(arrRiskTemplateDetails.Length - 1);
                        //Define parameters with the parameter values.
                        Details.Value = arrRiskTemplateDetails;
                        oraCmd.Parameters.Add(Details);
                        oraCmd.Parameters.Add(RiskTemplateCodeArray(Risktemplatecode, oraCmd.ArrayBindCount));
                        oraCmd.ExecuteNonQuery();     // Execute the insert
                    }

                    // A fresh parDetails replaces the array-valued one before the scalar call.
                    Details = new OracleParameter("parDetails", OracleDbType.Char);

                    oraCmd.Parameters.Clear();
                    oraCmd.CommandType = CommandType.StoredProcedure;
                    oraCmd.ArrayBindCount = 0;
                    oraCmd.CommandText = "pkgclientinfo.sp_clientriskdetailsall";


                    // Same parameter order as the "A" branch, because both call the same
                    // procedure.
                    oraCmd.Parameters.Add(firmnumber).Value = currUser.FirmNumber;
                    oraCmd.Parameters.Add(strClientCodeTmp).Value = strClientCode;
                    oraCmd.Parameters.Add(Risk).Value = Risktemplatecode;
                    oraCmd.Parameters.Add(Details).Value = "";
                    oraCmd.Parameters.Add(Actioncd).Value = UserAction.ToString().Substring(0, 1);
                    oraCmd.Parameters.Add(branch).Value = strBranch;
                    oraCmd.Parameters.Add(zonal).Value = strZonal;
                    oraCmd.Parameters.Add(Region).Value = strRegion;
                    oraCmd.Parameters.Add(family).Value = strFamily;
                    oraCmd.Parameters.Add(sf).Value = strSubfamily;
                    oraCmd.Parameters.Add(Subbroker).Value = strDealer;
                    oraCmd.Parameters.Add(Introducer).Value = strIntroducer;
                    oraCmd.Parameters.Add(Relatioship).Value = strRelatioship;
                    oraCmd.Parameters.Add(Team_leader).Value = strTeamleader;
                    oraCmd.Parameters.Add(SaveFlags).Value = SaveFlag;
                    oraCmd.Parameters.Add(tnIgnoreswproviders).Value = tnIgnoreswprovider;
                    int i = oraCmd.ExecuteNonQuery();
                }
                // A single commit covers whichever insert ran and the procedure call.
                oraTran.Commit();               // Commit the transaction



            }
            catch (Exception exp)
            {
                exMsg = exp;
                exMsg = exp;
                // Rollback undoes the insert too, so a failed procedure call leaves no new
                // dmatriskdetails rows.
                if (oraTran != null) oraTran.Rollback();
            }
            finally
            {
                // Kill runs first, then the transaction and command are disposed, whether the work
                // committed or rolled back.
                DBConnection.Kill(ldcon);

                OraTranDispose(ref oraTran);
                CmdDispose(ref oraCmd);
            }
            if (exMsg != null)
            {

                return exMsg.Message;
            }
            return null;
        }

        /// <summary>
        /// Runs the same query as GetClientRiskTemplatedal and reports errors the same way: MSG0000
        /// or MSG0080 in mResult, with Count always 0.
        /// </summary>
        public DataSet GetClientDetails(int? RecordNum, bool AllRecords, out int Count, out string mResult)
        {
            DataSet ds_get_dalClientRiskDetails_Db = new DataSet();
            DbCommand cmd_dalClientRiskDetails = null;
            Count = 0;
            mResult = FormMessage.MSG0000;
            string strSql = string.Empty;
            try
            {
                    strSql = "select CLIENTCODE, CLIENTNAME, a.BRANCHCODE,BRANCHNAME,a.FAMILYCODE ";
                    strSql = strSql + " ,FAMILYNAME,a.REGIONCODE,REGIONNAME,a.ZONALCODE,ZONALNAME,a.SUBBROKERCODE,a.FAMILYCODE as SUBFAMILY ,TRADERCODE,a.STATUSCODE,STATUSNAME ";
                    strSql = strSql + " ,b.INTRODUCERCODE,INTRODUCERNAME,RELATIONSHIPCODE,RELMANAGERNAME,TEAMLEADERCODE,TEAMMEMBERNAME ";
                    strSql = strSql + " ,DTAVAILABLEACC,DTAVAILABLENET,a.SWPROVIDER,RISKTEMPLATE ";

                    strSql = strSql + " from dmattable a  left OUTER JOIN ";
                    strSql = strSql + " dmatintroducer b  ";
                    strSql = strSql + "ON a.FIRMNUMBER = b.FIRMNUMBER  AND a.INTRODUCER = b.INTRODUCERCODE  AND b.STATUSCODE NOT IN ('FD', 'AC')  ";
                    strSql = strSql + " left OUTER JOIN dmatrelmanagertable l ON l.RELMANAGERCODE = a.RELATIONSHIPCODE ";
                    strSql = strSql + " left OUTER JOIN dmatteammembertable m ON m.TEAMMEMBERCODE = a.TEAMLEADERCODE ";
                    strSql = strSql + " ,dmatbranchtable g, dmataccounttype h,dmatzonaltable i ";
                    strSql = strSql + " ,dmatregiontable j,dmatfamilytable k  ";
                    strSql = strSql + " ,dmatstatustable n  ";
                    strSql = strSql + " where  a.firmnumber ='" + currUser.FirmNumber + "' ";
                    strSql = strSql + "and    g.BRANCHCODE = a.branchcode ";
                    strSql = strSql + "  and    h.FIRMNUMBER = a.firmnumber " + "and    h.ACCOUNTTYPE = 'G' " + " and    i.FIRMNUMBER = a.firmnumber " + "and    i.ZONALCODE = a.ZONALCODE" + " and    j.FIRMNUMBER = a.firmnumber " + " and    j.REGIONCODE = a.REGIONCODE"
                        + " and    k.FIRMNUMBER = a.firmnumber" + " and    k.FAMILYCODE = a.FAMILYCODE" + " and    n.STATUSCODE = a.STATUSCODE ";

                    strSql = strSql + "ORDER BY CLIENTCODE DESC ";

                cmd_dalClientRiskDetails = currentDatabase.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref cmd_dalClientRiskDetails, "cur_pkg");
                
             
                ds_get_dalClientRiskDetails_Db = currentDatabase.ExecuteDataSet(cmd_dalClientRiskDetails);
            }
            catch (Exception ex)
            {
                mResult = FormMessage.MSG0080 + ex.Message + ".";
            }
            finally
            {
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_dalClientRiskDetails);
            }
            return ds_get_dalClientRiskDetails_Db;
        }

        public DataSet GetClientRiskDetailsBrowse()
        {
            // There is no catch here, so a failure propagates to the caller after the finally
            // block has run Kill and disposed the command.
            DataSet ds_get_dalClientRiskdetailsBrowse_Db = new DataSet();
            DbCommand cmd_getdalClientRiskdetailsBrowse = null;
            string strsql = string.Empty;
            try
            {

                int OptionID = 2182;
                string optDesc = "";
                dalLDClassLibrary dalLib = new dalLDClassLibrary(currUser);
                // Even this read writes an option-history entry, with an empty description.
                dalLib.OptionHistory("MF-16-01", optDesc, OptionID, Constants.API, "", "", 0, true, 1);

                
                strsql =   " SELECT ClIENTCODE ,CLIENTNAME,a.BRANCHCODE,BRANCHNAME ,a.FAMILYCODE ,FAMILYNAME, a.REGIONCODE, REGIONNAME, a.ZONALCODE ";
                strsql = strsql + " ,ZONALNAME ,SUBBROKERCODE,a.FAMILYCODE as SUBFAMILY ,TRADERCODE ,a.STATUSCODE ,STATUSNAME, B.INTRODUCERCODE, INTRODUCERNAME, RELATIONSHIPCODE ";
                strsql = strsql + " ,RELMANAGERNAME ,TEAMLEADERCODE ,TEAMMEMBERNAME ,DTAVAILABLEACC ,DTAVAILABLENET ,a.SWPROVIDER ,RISKTEMPLATE ";
                // Introducers with status FD or AC are left out of the join, as in the other
                // client queries.
                strsql = strsql + " from dmattable  a left outer join dmatintroducer b on a.FIRMNUMBER =b.FIRMNUMBER and a.INTRODUCER = B.INTRODUCERCODE and b.STATUSCODE not in ('FD','AC') ";
                // Relationship managers and team members are joined only within the same firm and
                // only when their status is 'A'. Otherwise their name columns are null.
                strsql = strsql + " left outer join dmatrelmanagertable RM on a.FIRMNUMBER = RM.FIRMNUMBER and a.RELATIONSHIPCODE = RM.RELMANAGERCODE and RM.STATUSCODE = 'A'";
                strsql = strsql + " left outer join  dmatteammembertable TM on a.FIRMNUMBER = TM.FIRMNUMBER and a.TEAMLEADERCODE = TM.TEAMMEMBERCODE and TM.STATUSCODE='A'";
                // The status table is outer-joined here, so a client without a matching status row
                // still appears with a null STATUSNAME.
                strsql = strsql + " left outer join dmatstatustable D on a.STATUSCODE = D.STATUSCODE ,";
                strsql = strsql + " dmatbranchtable C, dmatfamilytable E, dmatregiontable F, dmatzonaltable G ";
                // Only clients with status 'AC' in ldcon.gcFirmnumber's firm are listed, and
                // branch, family, region and zonal must all match within that firm.
                strsql = strsql + " where a.FIRMNUMBER = '" + ldcon.gcFirmnumber + "' and a.STATUSCODE in ('AC') and a.FIRMNUMBER =C.FIRMNUMBER and a.BRANCHCODE = C.BRANCHCODE  and a.FIRMNUMBER =E.FIRMNUMBER and a.FAMILYCODE = E.FAMILYCODE and a.FIRMNUMBER =F.FIRMNUMBER and a.REGIONCODE = F.REGIONCODE and a.FIRMNUMBER =G.FIRMNUMBER and a.ZONALCODE = G.ZONALCODE " ;
                 
                

                cmd_getdalClientRiskdetailsBrowse = currentDatabase.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd_getdalClientRiskdetailsBrowse, "cur_pkg");
                ds_get_dalClientRiskdetailsBrowse_Db = currentDatabase.ExecuteDataSet(cmd_getdalClientRiskdetailsBrowse);
            }
            finally
            {
                DBConnection.Kill(ldcon);
                DBCmdDispose(ref cmd_getdalClientRiskdetailsBrowse);
            }
            return ds_get_dalClientRiskdetailsBrowse_Db;
        }


        /// <summary>
        /// Gets the client risk data.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable getClientriskData(bool RecAddClient, int tnIgnoreswprovider)
        {
            // Lists the firm's clients that have no risk-template assignment at any level in
            // DMATRISKDETAILS. There is no catch, so query errors reach the caller.
            DataTable dt = new DataTable();

            string strSQL = string.Empty;

            try
            {
                strSQL = "select CLIENTCODE, CLIENTNAME, a.BRANCHCODE,BRANCHNAME,a.FAMILYCODE ";
                strSQL = strSQL + " ,FAMILYNAME,a.REGIONCODE,REGIONNAME,a.ZONALCODE,ZONALNAME,a.SUBBROKERCODE,a.FAMILYCODE as SUBFAMILY ,TRADERCODE,a.STATUSCODE,STATUSNAME ";
                strSQL = strSQL + " ,b.INTRODUCERCODE,INTRODUCERNAME,RELATIONSHIPCODE,RELMANAGERNAME,TEAMLEADERCODE,TEAMMEMBERNAME ";
                strSQL = strSQL + " ,DTAVAILABLEACC,DTAVAILABLENET,a.SWPROVIDER,RISKTEMPLATE ";

                strSQL = strSQL + " from dmattable a  left OUTER JOIN ";
                strSQL = strSQL + " dmatintroducer b  ";
                strSQL = strSQL + "ON a.FIRMNUMBER = b.FIRMNUMBER  AND a.INTRODUCER = b.INTRODUCERCODE  AND b.STATUSCODE NOT IN ('FD', 'AC')  ";
                strSQL = strSQL + " left OUTER JOIN dmatrelmanagertable l ON l.RELMANAGERCODE = a.RELATIONSHIPCODE ";
                strSQL = strSQL + " left OUTER JOIN dmatteammembertable m ON m.TEAMMEMBERCODE = a.TEAMLEADERCODE ";
                strSQL = strSQL + " ,dmatbranchtable g, dmataccounttype h,dmatzonaltable i ";
                strSQL = strSQL + " ,dmatregiontable j,dmatfamilytable k  ";
                strSQL = strSQL + " ,dmatstatustable n  ";
                strSQL = strSQL + " where  a.firmnumber ='" + currUser.FirmNumber + "' ";
                strSQL = strSQL + "and    g.BRANCHCODE = a.branchcode ";
                strSQL = strSQL + "  and    h.FIRMNUMBER = a.firmnumber " + "and    h.ACCOUNTTYPE = 'G' " + " and    i.FIRMNUMBER = a.firmnumber " + "and    i.ZONALCODE = a.ZONALCODE" + " and    j.FIRMNUMBER = a.firmnumber " + " and    j.REGIONCODE = a.REGIONCODE"
                    + " and    k.FIRMNUMBER = a.firmnumber" + " and    k.FAMILYCODE = a.FAMILYCODE" + " and    n.STATUSCODE = a.STATUSCODE ";


                // With 0, clients whose SWPROVIDER is 'Y' are excluded; any other value keeps
                // them. Rows with a null SWPROVIDER are also excluded under 0, because a
                // comparison with null is not true in SQL.
                if (tnIgnoreswprovider == 0)
                {
                    strSQL = strSQL + " and a.SWPROVIDER !='Y' ";
                }

                // Drops clients that have their own client-level row in DMATRISKDETAILS.
                strSQL = strSQL + " AND NOT EXISTS( SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND CLIENTCODE=a.CLIENTCODE )";
                // A branch-level assignment is a row whose BRANCHCODE is set and every other
                // dimension holds a single space. Example: a row with BRANCHCODE 'B1' and all
                // others ' ' hides every client in branch B1.
                strSQL = strSQL + " AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + "  AND BRANCHCODE=a.BRANCHCODE AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                // Each of the following clauses uses the same single-space pattern to test one
                // other dimension: family, region, zonal, subfamily, trader, introducer,
                // relationship and team leader.
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=a.FAMILYCODE AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=a.REGIONCODE AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=a.ZONALCODE AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                // The subfamily level is matched against a.FAMILYCODE, the same column the SELECT
                // exposes as SUBFAMILY.
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=a.FAMILYCODE  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=a.TRADERCODE AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=a.INTRODUCER AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=a.RELATIONSHIPCODE AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=a.TEAMLEADERCODE AND STATUSCODE=' ' )";
                // A status-level row hides every client with that status code.
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=a.STATUSCODE )";



                // This query runs on ldcon.gcConn through a data adapter stored in
                // ldcon.moDataadapter, not through currentDatabase.
                ldcon.moDataadapter = new OracleDataAdapter(strSQL, ldcon.gcConn);
                ldcon.moDataadapter.Fill(dt);
            }
            finally
            {
                DBConnection.Kill(ldcon);
            }

            return dt;
        }


        /// <summary>
        /// get data for navigation.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable getDataForNavigation(int tnIgnoreswprovider)
        {
            // Builds the same query with the same SWPROVIDER handling as getClientriskData, so
            // both return the same unassigned clients for a given tnIgnoreswprovider value.
            DataTable dt = new DataTable();
          
            string strSQL = string.Empty;

            try
            {
                strSQL = "select CLIENTCODE, CLIENTNAME, a.BRANCHCODE,BRANCHNAME,a.FAMILYCODE ";
                strSQL = strSQL + " ,FAMILYNAME,a.REGIONCODE,REGIONNAME,a.ZONALCODE,ZONALNAME,a.SUBBROKERCODE,a.FAMILYCODE as SUBFAMILY ,TRADERCODE,a.STATUSCODE,STATUSNAME ";
                strSQL = strSQL + " ,b.INTRODUCERCODE,INTRODUCERNAME,RELATIONSHIPCODE,RELMANAGERNAME,TEAMLEADERCODE,TEAMMEMBERNAME ";
                strSQL = strSQL + " ,DTAVAILABLEACC,DTAVAILABLENET,a.SWPROVIDER,RISKTEMPLATE ";

                strSQL = strSQL + " from dmattable a  left OUTER JOIN ";
                strSQL = strSQL + " dmatintroducer b  ";
                strSQL = strSQL + "ON a.FIRMNUMBER = b.FIRMNUMBER  AND a.INTRODUCER = b.INTRODUCERCODE  AND b.STATUSCODE NOT IN ('FD', 'AC')  ";
                strSQL = strSQL + " left OUTER JOIN dmatrelmanagertable l ON l.RELMANAGERCODE = a.RELATIONSHIPCODE ";
                strSQL = strSQL + " left OUTER JOIN dmatteammembertable m ON m.TEAMMEMBERCODE = a.TEAMLEADERCODE ";
                strSQL = strSQL + " ,dmatbranchtable g, dmataccounttype h,dmatzonaltable i ";
                strSQL = strSQL + " ,dmatregiontable j,dmatfamilytable k  ";
                strSQL = strSQL + " ,dmatstatustable n  ";
                strSQL = strSQL + " where  a.firmnumber ='"+currUser.FirmNumber+"' ";
                strSQL = strSQL + "and    g.BRANCHCODE = a.branchcode ";
                strSQL = strSQL + "  and    h.FIRMNUMBER = a.firmnumber " + "and    h.ACCOUNTTYPE = 'G' " + " and    i.FIRMNUMBER = a.firmnumber " + "and    i.ZONALCODE = a.ZONALCODE" + " and    j.FIRMNUMBER = a.firmnumber " + " and    j.REGIONCODE = a.REGIONCODE"
                    + " and    k.FIRMNUMBER = a.firmnumber" + " and    k.FAMILYCODE = a.FAMILYCODE" + " and    n.STATUSCODE = a.STATUSCODE ";


                // With 0, SWPROVIDER 'Y' and null rows are excluded, as in getClientriskData.
                if (tnIgnoreswprovider == 0)
                {
                    strSQL = strSQL + " and a.SWPROVIDER !='Y' ";
                }
                // Client-level rows exclude the client outright. Each clause below drops clients
                // covered by an assignment on one dimension, with every other dimension set to a
                // single space.
                strSQL = strSQL + " AND NOT EXISTS ( SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND CLIENTCODE=a.CLIENTCODE )";
                strSQL = strSQL + " AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + "  AND BRANCHCODE=a.BRANCHCODE AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=a.FAMILYCODE AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=a.REGIONCODE AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=a.ZONALCODE AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=a.FAMILYCODE  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=a.TRADERCODE AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=a.INTRODUCER AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=a.RELATIONSHIPCODE AND TEAMLEADERCODE=' 'AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=a.TEAMLEADERCODE AND STATUSCODE=' ' )";
                strSQL = strSQL + "AND NOT EXISTS (SELECT 1 FROM DMATRISKDETAILS WHERE FIRMNUMBER =" + ldcon.gcFirmnumber + " AND BRANCHCODE=' ' AND CLIENTCODE = ' ' AND FAMILYCODE=' ' AND REGIONCODE=' ' AND ZONALCODE=' ' AND SUBFAMILY=' '  AND TRADERCODE=' ' AND INTRODUCER=' ' AND RELATIONSHIPCODE=' ' AND TEAMLEADERCODE=' 'AND STATUSCODE=a.STATUSCODE )";

                

                ldcon.moDataadapter = new OracleDataAdapter(strSQL, ldcon.gcConn);
                // Fill returns the number of rows loaded.
                int count = ldcon.moDataadapter.Fill(dt);
            }
            finally
            {
                // There is no catch, so query errors propagate after Kill has run.
                DBConnection.Kill(ldcon);
            }
      
            return dt;
        }

    }
}
