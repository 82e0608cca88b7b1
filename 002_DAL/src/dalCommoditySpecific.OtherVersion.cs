/*
 * Reads and updates commodity-specific rows for the firm of the user passed to the constructor.
 * The constructor sets the Database and the ldclasslibrary instance that the methods share, and
 * every query filters by CurrUserObj.FirmNumber. The view, other-details and browse methods build
 * SQL text by concatenation and return a DataSet or DataTable. GetCommoditySpecificView also
 * writes a history entry and appends a record-count table. Rows marked DELETE are left out of the
 * view and browse reads, while GetCommoditySpecificUpdate sends new, edited and deleted rows
 * through a stored procedure and reports the outcome as a string.
 */
using System;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public class dalCommoditySpecific
    {
        /// <summary>
        /// Database resolved from the user in the constructor; the view, other-details and update
        /// methods build and run their DbCommand objects against it.
        /// </summary>
        Database LD_DB;
        Model.modUser CurrUserObj;
        /// <summary>
        /// Library object whose connection the constructor initialises; GetCommoditySpecificBrowse
        /// runs its query through it and kills that connection when it returns.
        /// </summary>
        Ldcommon.ldclasslibrary m_ldclasslibrary = null;
        /// <summary>
        /// Stores the user, whose FirmNumber scopes every query, resolves the Database for that
        /// user and initialises the connection of m_ldclasslibrary; the returned connection string
        /// is kept only in a local.
        /// </summary>
        public dalCommoditySpecific(Model.modUser vCurrUserObj)
        {

            m_ldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            LD_DB = DBHelper.GetDatabase(CurrUserObj);
            string strConnectiveString = DBConnection.Initconnection(CurrUserObj, m_ldclasslibrary, "");
        }

        public DataSet GetCommoditySpecificView(int? vRecordnumber, Boolean AllRecords, out Int32 Count, Boolean SearchRecord, string lcOownCode)
        {
            DataSet LdResultDataSet = new DataSet();
            DataTable NewTable = new DataTable();
            DbCommand LD_dbCommand = null;
            string strQuery = string.Empty;
            try
            {

                // An out parameter must be assigned before the method returns, so it is set to 0
                // here.
                Count = 0;
                // The displayed stamp code joins the code and the owner name with an underscore,
                // so AB with owner XYZ gives AB_XYZ; a NULL code becomes 0 first. The (nolock)
                // hint reads without shared locks, so uncommitted rows can be returned.
                strQuery = "SELECT icid,isnull(icstampcode,0)+'_'+ ieownname icstampcode,";
                strQuery += " iccompcode,iccommoditydesc,icchargeon,icfirmnumber,";
                strQuery += " icuseraction,RowId From ld_iccommspecific_vfp (nolock)";
                strQuery += " Left join ld_iconame_vfp (nolock)on ieownname = icstampcode ";

                if (vRecordnumber == null)
                {
                    // Every branch restricts rows to the user's firm and drops rows marked DELETE;
                    // a NULL icuseraction counts as not deleted.
                    strQuery = strQuery + " Where icfirmnumber=" + CurrUserObj.FirmNumber + " AND ";
                    strQuery += " ( icuseraction IS NULL OR icuseraction !='DELETE' ) AND ";
                    // The search text may match anywhere inside icstampcode, icdemasharenumber and
                    // icpanno joined together.
                    strQuery += " (concat(icstampcode,icdemasharenumber,icpanno) like '%'+@condition+'%')";
                    if (!AllRecords)
                    {
                        strQuery += " AND (icid between @start and @end)";
                    }

                    // QueryCreator receives the query text and an order-by fragment made of the
                    // firm number followed by _Desc.
                    string[] Querystr = new string[] { strQuery, "order by " + CurrUserObj.FirmNumber + "_Desc" };
                    strQuery = DBHelper.QueryCreator(Querystr);
                }
                else
                {
                    if (SearchRecord)
                    {
                        // lcOownCode must contain a ~: the text before it is the stamp code and
                        // the text after it is the company code. Without a ~, Key[1] throws
                        // IndexOutOfRangeException.
                        string[] Key = lcOownCode.Split(new string[] { "~" }, StringSplitOptions.None);

                        strQuery = strQuery + " Where icfirmnumber=" + CurrUserObj.FirmNumber + " AND ";
                        strQuery += " ( icuseraction IS NULL OR icuseraction !='DELETE' ) ";
                        // If either code is empty, only the firm and delete filters apply, so
                        // every live row of the firm comes back. Example: "AB~C'D" adds
                        // icstampcode = 'AB' and iccompcode = 'C''D'.
                        if(Key[0]!= string.Empty && Key[1]!= string.Empty)
                        {
                        strQuery += " AND ( icuseraction IS NULL OR icuseraction !='DELETE' ) AND ";
                        strQuery = strQuery + " (icstampcode ='" + Key[0].Replace("'", "''") + "') ";
                        strQuery = strQuery + " and (iccompcode= '" + Key[1].Replace("'", "''") + "') ";
                        }

                    }
                    else
                    {
                    strQuery = strQuery + " Where icfirmnumber=" + CurrUserObj.FirmNumber + " AND ";
                    strQuery += " ( icuseraction IS NULL OR icuseraction !='DELETE' ) AND ";
                    // vRecordnumber is an int, so its text holds only digits and an optional minus
                    // sign.
                    strQuery += " (icid <= " + vRecordnumber + " )";
                    }
                }
                LD_dbCommand = LD_DB.GetSqlStringCommand(strQuery);

                string Reason = "SHOWING COMMODITYSPECIFIC";
               // Writes a history entry for this view, with the reason text and the action View,
               // before the query runs.
               new dalLDClassLibrary(CurrUserObj). OptionHistory(DateTime.Now.ToString(), Reason, 1214, "View", "", "", 0, true);

                // Two cursor outputs are registered in this order, and they become the result
                // tables read below.
                DBHelper.AddCursor(ref LD_dbCommand, "PageEntity");
                DBHelper.AddCursor(ref LD_dbCommand, "PageCount");

                LdResultDataSet = LD_DB.ExecuteDataSet(LD_dbCommand);

                // The count query runs only when the first table has rows. It takes the first
                // row's first column as the upper icid and its third column as the text to match.
                // Its result is appended as an extra table whose Pagename column holds FIRST.
                if (LdResultDataSet.Tables[0].Rows.Count > 0)
                {
                    strQuery = "";
                    strQuery += " SELECT COUNT(*) RecordCount, 'FIRST' Pagename FROM ld_iccommspecific_vfp (nolock)";
                    strQuery += " Left join ld_iconame_vfp (nolock) on ieownname  = icstampcode";
                    strQuery += " Left JOIN (SELECT icuniquekey,rowid Filter_rowid_dncommspecific FROM ld_icuquerylog01";
                    strQuery += " WHERE queryid = 'Filter_rowid_dncommspecific' AND firmnumber =";
                    strQuery += "" + CurrUserObj.FirmNumber + ") lcrowid ON icid = icuniquekey";
                    strQuery = strQuery + " WHERE icfirmnumber = " + CurrUserObj.FirmNumber + " and (icid <='" + Convert.ToString(LdResultDataSet.Tables[0].Rows[0][0]).Replace("'", "''") + "')";
                    strQuery = strQuery + "  AND ( icuseraction IS NULL OR icuseraction !='DELETE' ) ";
                    strQuery = strQuery + "  and (icstampcode+'_'+ iccommoditydesc) like '%" + Convert.ToString(LdResultDataSet.Tables[0].Rows[0][2]).Replace("'", "''") + "%'";
                    NewTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery, true);
                    LdResultDataSet.Tables.Add(NewTable);

                }

            }
            finally
            {
                // Disposes the command whether the query succeeded or threw.
                if (LD_dbCommand != null) LD_dbCommand.Dispose();
            }


            return LdResultDataSet;
        }

        /// <summary>
        /// Returns the firm's ld_iconame_vfp rows whose IEOWNTYPE is O. The query passes through
        /// QueryCreator and the result comes back under the cursor name CPInfo.
        /// </summary>
        public DataSet GetCommoditySpecificOtherDetails()
        {
            DataSet LdResultDataSet = new DataSet();
            DbCommand LD_dbCommand = null;
            string strQuery = string.Empty;
            try
            {

                string[] Querystr = new string[] { "Select * from ld_iconame_vfp (nolock) where ieaccfirmnumber =" + CurrUserObj.FirmNumber + " and IEOWNTYPE='O'" };
                strQuery += DBHelper.QueryCreator(Querystr);

                LD_dbCommand = LD_DB.GetSqlStringCommand(strQuery);

                DBHelper.AddCursor(ref LD_dbCommand, "CPInfo");

                LdResultDataSet = LD_DB.ExecuteDataSet(LD_dbCommand);


            }
            finally
            {
                if (LD_dbCommand != null) LD_dbCommand.Dispose();
            }


            return LdResultDataSet;
        }

        /// <summary>
        /// A non-blank tcMainstring must have the form stamp~company and becomes an equality filter
        /// on both codes. tcSubString sorts by icid when it is icstampcode or iccompanyname and is
        /// dropped otherwise. Neither argument may be null, because Trim is called on both.
        /// </summary>
        public DataTable GetCommoditySpecificBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable LdResultDataSet = null;
            string lcQry = string.Empty;
            try
            {

                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] Key = tcMainstring.Split(new string[] { "~" }, StringSplitOptions.None);
                    tcMainstring = "icstampcode ='" + Key[0].Replace("'", "''") + "'" + " AND iccompcode ='" + Key[1].Replace("'", "''") + "'";
                }

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "icstampcode")
                    {
                        tcSubString = " order by icid ";
                    }
                    else if (tcSubString.Trim() == "iccompanyname")
                    {
                        tcSubString = " order by icid ";
                    }
                    else
                    {
                        tcSubString = string.Empty;
                    }
                }

                // Each code is shown with its name after an underscore, so AB with owner XYZ gives
                // AB_XYZ. The company name comes from the second left join.
                lcQry = "Select isnull(icstampcode,0)+'_'+ ieownname icstampcode,isnull(iccompcode,0)+'_'+ iccompname iccompanyname,iccommoditydesc,rowid";
                lcQry += " from ld_iccommspecific_vfp (nolock)";
                lcQry += " Left join ld_iconame_vfp (nolock) on ieownname = icstampcode";
                lcQry += " Left join ld_iccompany_vfp (nolock) on iccompname = iccompcode";
                lcQry = lcQry + " Where icfirmnumber =" + CurrUserObj.FirmNumber + "";
                lcQry += "  AND ( icuseraction IS NULL OR icuseraction !='DELETE' ) ";
                if (tcMainstring.Trim() != string.Empty)
                    lcQry = lcQry + " and " + tcMainstring + " ";
                lcQry = lcQry + " " + tcSubString + " ";

                LdResultDataSet = m_ldclasslibrary.Ld_Datatable(lcQry);

                // Ld_Datatable reports failure through gcErrormessage, so the text is copied to
                // p_Error and thrown when ErrorHelper sees an error.
                p_Error = m_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                return LdResultDataSet;
            }
            finally
            {
                // Kills the library connection on every exit, including the throw above.
                DBConnection.Kill(m_ldclasslibrary);
            }
        }
        /// <summary>
        /// Sends the fields of the parameter object to the stored procedure
        /// PR_LD_COMMODITYSPEC_UPDATE. Returns "End of Line" on success and an exception's message
        /// on any failure, so callers must compare the returned string.
        /// </summary>
        public string GetCommoditySpecificUpdate(Model.CommoditySpecificParam vCommoditySpecificParam, string UserAction)
        {

            string result = null;
            DbCommand LD_dbCommand = null;
            try
            {

                // Only NEW, EDIT and DELETE build the command. The action written to the table
                // comes from vCommoditySpecificParam.icuseraction, not from UserAction.
                if (UserAction == "NEW" || UserAction == "EDIT" || UserAction == "DELETE")
                {
                    LD_dbCommand = LD_DB.GetStoredProcCommand("DateMate_Xchange.PR_LD_COMMODITYSPEC_UPDATE");

                    LD_DB.AddInParameter(LD_dbCommand, "@icuseraction", System.Data.DbType.String, vCommoditySpecificParam.icuseraction);
                    LD_DB.AddInParameter(LD_dbCommand, "@icfirmnumber", System.Data.DbType.String, vCommoditySpecificParam.icfirmnumber);

                    LD_DB.AddInParameter(LD_dbCommand, "@icstampcode", System.Data.DbType.String, vCommoditySpecificParam.icstampcode);

                    LD_DB.AddInParameter(LD_dbCommand, "@iccompcode", System.Data.DbType.String, vCommoditySpecificParam.iccompcode);

                    LD_DB.AddInParameter(LD_dbCommand, "@iccommoditydesc", System.Data.DbType.String, vCommoditySpecificParam.iccommoditydesc);

                    LD_DB.AddInParameter(LD_dbCommand, "@icchargeon", System.Data.DbType.String, vCommoditySpecificParam.icchargeon);

                    LD_DB.AddInParameter(LD_dbCommand, "@iccomstampdetails", System.Data.DbType.String, vCommoditySpecificParam.iccomstampdetails);

                }

                LD_DB.ExecuteNonQuery(LD_dbCommand);
                result = "End of Line";

                return result;
            }
            catch (Exception ex)
            {
                result = ex.Message;

            }
            finally
            {
                if (LD_dbCommand != null) LD_dbCommand.Dispose();
            }

            return result;
        }
    }
}
