using System;
using System.Linq;
using System.Text;
using Ldcommon;
using System.Data;
using Model;
using System.Data.SqlClient;
using System.Data.Common;
using Model.DependencyInjection;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
	public partial class dalClientScripAdditionalMargin : DalDispose
	{
		#region Private variables
		private Database mdatabase;
        private string mcxmlString;
		ldclasslibrary gLd = null;
		private Model.modUser lcUser=null;
		private DbCommand dbCommand = null;
        #endregion

		#region Constructor
		public dalClientScripAdditionalMargin(Model.modUser currUser)
		{
			gLd = new ldclasslibrary();
			lcUser = currUser;
			string error= DBConnection.Initconnection(currUser, gLd, "");
			  mdatabase = DBHelper.GetDatabase(lcUser);
		}

       
		#endregion

        #region Client ScripAdditionalMargin

        /*************** DAL CLIENT SCRIP ADDITIONAL MARGIN *************/
        public DataSet dalClientScriptAddMargin(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet pResult = new DataSet();
            StringBuilder sqlquery = new StringBuilder();
            string tQuery = string.Empty;
            try
            {
                Count = 0;
                string tcFirmNo = string.Format(" and a.firmNumber={0}", lcUser.FirmNumber);
                string tQuerytotalrows = "select count(*) Total " +
 " from " +
   "(SELECT id "+
   " FROM "+
   "(select row_number() over (ORDER BY scriptcode asc) as id "+
        "from ldExtScripAdditionalMargin a WHERE 1=1 " +
                  " " + tcFirmNo + ") a ";

                sqlquery.Append(" select *,ROW_COUNT  cnt " +
                                "  from (");
                sqlquery.Append(" select scriptcode,percentageMargin,firmnumber,partyname,maxno,tenure ");
                sqlquery.Append(" ,ROWNUM ROW_COUNT from ");
                sqlquery.Append(" (");
                sqlquery.Append(" select scriptcode,percentageMargin,a.firmnumber,o.partyname ");
                sqlquery.Append(" ,ROW_Number() Over (Order by scriptcode asc) as ROWNUM,isnull(rate,0.00) rate,maxno,tenure ");
                sqlquery.Append(" from ldExtScripAdditionalMargin a ");
                sqlquery.Append(" left join orgmaster o ");
                sqlquery.Append(" on a.firmnumber=o.firmnumber ");
                sqlquery.Append(" WHERE 1=1 " + tcFirmNo);
                sqlquery.Append(" )as RowConstrainedResult)");

                if (!vRecordnumber.HasValue)
                {
                    if (!AllRecords)
                    {
                        sqlquery.Append(" and ROWNUM<=100");
                    }
                    tQuery = DBHelper.QueryCreator(sqlquery.ToString(), tQuerytotalrows);
                }
                else
                {
                    sqlquery.Append(string.Format(" where ROWNUM={0}", vRecordnumber));
                    tQuery = sqlquery.ToString();
                }

                dbCommand = mdatabase.GetSqlStringCommand(tQuery);
                DBHelper.AddCursor(ref dbCommand, gDalAlias);
                DBHelper.AddCursor(ref dbCommand, gDalTable);
                pResult = mdatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return pResult;
        }

        public DataSet dalClientScriptAddMarginSearch(int? vRecordnumber, string tcSubString, string ViewState, out int Count)
        {
            DataSet pResult = new DataSet();
            StringBuilder sqlquery = new StringBuilder();
            string tQuery = string.Empty;
            try
            {
                Count = 0;
                string tcFirmNo = string.Format(" and a.firmNumber={0}", lcUser.FirmNumber);
                string tQuerytotalrows = "select count(*) Total " +
                                         " from " +
                                            "(select id " +
                                               " from " +
                 " (select row_number() over (ORDER BY scriptcode asc) as id " +
                                               "from ldExtScripAdditionalMigation  where 1=1 " +
                                                " " + tcFirmNo + ") a ";
                if (ViewState == "Search")
                {
                    sqlquery.Append(" select *,ROW_COUNT cnt " +
                                        "  from (");
                    sqlquery.Append(" select scriptcode,percentageMargin,firmnumber,partyname,maxno,tenure ");
                    sqlquery.Append(" ,ROWNUM ROW_COUNT from ");
                    sqlquery.Append(" (");
                    sqlquery.Append(" select scriptcode,percentageMargin,a.firmnumber,o.partyname ");
                    sqlquery.Append(" ,ROW_Number() Over (Order by scriptcode asc) as ROWNUM,isnull(rate,0.00) rate,maxno,tenure ");
                    sqlquery.Append(" from ldExtScripAdditionalMigration a ");
                    sqlquery.Append(" left join orgmaster o ");
                    sqlquery.Append(" on a.firmnumber=o.firmnumber ");
                    sqlquery.Append(" WHERE 1=1 " + tcSubString + tcFirmNo + ")");
                    sqlquery.Append(" as RowConstrainedResult)");

                    if (!vRecordnumber.HasValue)
                    {
                        tQuery = DBHelper.QueryCreator(sqlquery.ToString(), tQuerytotalrows);
                    }
                }
                else
                {
                    sqlquery.Append(" select *,ROW_COUNT from ");
                    sqlquery.Append(" (");
                    sqlquery.Append(" select scriptcode,percentageMargin,a.firmnumber,o.partyname ");
                    sqlquery.Append(" ,ROW_Number() Over (Order by scriptcode asc) as ROWNUM,isnull(rate,0.00) rate,maxno,tenure ");
                    sqlquery.Append(" from ldExtScripAdditionalMargin a ");
                    sqlquery.Append(" left join orgmaster o ");
                    sqlquery.Append(" on a.firmnumber=o.firmnumber ");
                    sqlquery.Append(" WHERE 1=1 " + tcSubString + tcFirmNo);
                    sqlquery.Append(" as RowConstrainedResult");

                    if (!vRecordnumber.HasValue)
                    {
                        tQuery = DBHelper.QueryCreator(sqlquery.ToString(), " select scriptcode,percentageMargin,firmnumber,partyname,maxno,tenure  from ldExtScripAdditionalMargin a where 1=1 " + tcFirmNo);
                    }
                    else
                    {
                        sqlquery.Append(string.Format(" where ROWNUM={0}", vRecordnumber));

                        tQuery = sqlquery.ToString();
                    }
                }

                dbCommand = mdatabase.GetSqlStringCommand(tQuery);
                DBHelper.AddCursor(ref dbCommand, gDalAlias);
                DBHelper.AddCursor(ref dbCommand, gDalTable);
                pResult = mdatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return pResult;
        }

        public Boolean dalClientScriptAddMarginClientCheck(string tcClientCode)
        {
            DataTable lcDataTable = new DataTable();
            StringBuilder lcSb = new StringBuilder();
            bool lbresult = false;
            string vcSqlQuery = string.Empty;

            try
            {
                string tcFirmNo = string.Format(" and a.firmNumber={0}", lcUser.FirmNumber);


                lcSb.Append(" select scriptcode,percentageMargin,a.firmnumber,o.partyname ");
                lcSb.Append(" ,ROW_Number() Over (Order by scriptcode asc) as ROWNUM,isnull(rate,0.00) rate,maxno,tenure ");
                lcSb.Append(" from ldExtScripAdditionalMigration a ");
                lcSb.Append(" left join orgmaster o ");
                lcSb.Append(" on a.firmnumber=o.firmnumber WHERE 1=1 " + tcFirmNo);
                lcSb.Append(" and scriptcode='" + EscapeSqlLiteral(tcClientCode) + "'");
                vcSqlQuery = lcSb.ToString();

                dbCommand = mdatabase.GetSqlStringCommand(vcSqlQuery);
                lcDataTable = gLd.Ld_Datatable(vcSqlQuery);
                if (ErrorHelper.HasError(gLd.gcErrormessage))
                {
                    throw new Exception(gLd.gcErrormessage);
                }
                if (lcDataTable.Rows.Count > 0)
                    lbresult = true;
                else lbresult = false;
                return lbresult;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();

                DBConnection.Kill(gLd);
            }

        }
        public DataSet dalClientScriptMarginGrid(String ClientCode, String FirmNumber)
        {
            DataSet pResult = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder sqlquery = new StringBuilder();
            string tQuery = string.Empty;
            try
            {
                sqlquery.Append(" select scriptcode,Legalgroup,rate,exchangecode,exposure,equity,NoofDays,NoofDaysAtatineMaxi ");
                sqlquery.Append(" isnull(maxno,0) maxno,tenure,MaxiMarginPer,percentageMargin,firmNumber,PosFlgAnyTime,GSec, ");
                sqlquery.Append(" isnull(MicroMaxValue,0.00) MicroMaxValue,isnull(MicroMaxFactor,0.00) MicroMaxFactor,applicablefrom ");
                sqlquery.Append(" from ldExtScripAdditionalMigration ");
                sqlquery.Append(string.Format(" where scriptcode='{0}'", EscapeSqlLiteral(ClientCode)));
                int lnFirmNumber;
                int.TryParse(FirmNumber, out lnFirmNumber);
                sqlquery.Append(string.Format(" and firmnumber ={0}", lnFirmNumber));

                tQuery = sqlquery.ToString();

                dbCommand = mdatabase.GetSqlStringCommand(tQuery);
                DBHelper.AddCursor(ref dbCommand, gDalAlias);
                pResult = mdatabase.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {

                    dbCommand.Dispose();
                }

            }
            return pResult;
        }
        public DataTable dalClientScriptMarginLookup()
        {
            DataTable pResult = new DataTable();
            StringBuilder mcQuery = new StringBuilder();

            string lcSqlQuery = string.Empty;

            try
            {
                mcQuery.Append(" select ");
                mcQuery.Append(" p.firmnumber,");
                mcQuery.Append(" a.Clientcode clientcode,");
                mcQuery.Append(" b.SecurityName securityname,");
                mcQuery.Append(" a.percentageMargin percentageMargin,");
                mcQuery.Append(" cast(p.GSec as int) GSec,a.exchangecode,exposure,equity,NoofDays,NoofDaysAtatineMaxi,");
                mcQuery.Append(" isnull(maxno,0) maxno,tenure,MaxiMarginPer,percentageMargin,firmNumber,PosFlgAnyTime,GSec,");
                mcQuery.Append(" isnull(MicroMaxValue,0.00) MicroMaxValue,isnull(MicroMaxFactor,0.00) MicroMaxFactor,applicablefrom");
                mcQuery.Append(" from ldExtScripAdditionalMigration a");
                mcQuery.Append(" join credentials p ");
                mcQuery.Append(" on a.ClientCode=ltrim(rtrim(p.CltCode))");
                mcQuery.Append(" join Billclient b");
                mcQuery.Append(" on a.ClientCode=ltrim(rtrim(b.ClientCode)) and p.FirmNumber=b.FirmNumber");
                mcQuery.Append(" where 1=1");
                mcQuery.Append(" and p.firmnumber=" + gLd.gcFirmnumber + "");
                lcSqlQuery = mcQuery.ToString();
                pResult = gLd.Ld_Datatable(lcSqlQuery);

                if (ErrorHelper.HasError(gLd.gcErrormessage))
                    throw new Exception(gLd.gcErrormessage);

                return pResult;
            }
            finally
            {
                DBConnection.Kill(gLd);
            }
        }
        public void dalCSAMUploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, gLd);
                string err_message = gLd.gcErrormessage;
                if (ErrorHelper.HasError(err_message))
                {
                    throw new Exception(err_message);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public string ExProcCSAMusedMast(EquateProcParameters vGetProcsCSAMParam)
        {
            string strMessage = null;
            mdatabase = DBHelper.GetDatabase(lcUser);
            try
            {
                string tQUpdateMode = vGetProcsCSAMParam.icUserAction == "8" ? "ADD" : (vGetProcsCSAMParam.icUserAction == "16" ? "MODIFY" : "DELETE");
                int ObjectNo = 2090;///For Option History
                string values = " " + tQUpdateMode;
                dalLDClassLibrary lcdalLDClassLibrary = new dalLDClassLibrary(lcUser);
                lcdalLDClassLibrary.OptionHistory("Client Scrip Additional Margin", values, ObjectNo, "", "", "", 0, true, 1);

                dbCommand = mdatabase.GetStoredProcCommand("ldScriptAdditionalMargin_Proc");
                mdatabase.AddInParameter(dbCommand, "p_useraction", System.Data.DbType.String, vGetProcsCSAMParam.icUserAction);
                mdatabase.AddInParameter(dbCommand, "p_FileDirectory", System.Data.DbType.String, vGetProcsCSAMParam.icFileDirectory);
                mdatabase.AddInParameter(dbCommand, "p_FileName", System.Data.DbType.String, vGetProcsCSAMParam.icCSAMUsedFile);
                int rsult = mdatabase.ExecuteNonQuery(dbCommand);
                strMessage = "0";
            }
            catch (Exception ex)
            {
                strMessage = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return strMessage;
        }

        private static string EscapeSqlLiteral(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        #endregion
    }
}
