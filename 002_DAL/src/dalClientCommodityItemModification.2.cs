using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Data access for client commodity items, the online payment gateway settings and bank codes.
    /// Every call runs against the database chosen for the user given to the constructor.
    /// </summary>
    public partial class dalClientCommodityItemModification
    {
        private Database db;
        private Model.modUser _CurrUserObj;
        private string _vUserRights;

        Ldmasters.ldclasslibrary dalLDmaster = null;
        /// <summary>
        /// The database is picked from this user. The firm-scoped queries and saves use the same
        /// user's firm number.
        /// </summary>
        public dalClientCommodityItemModification(Model.modUser vCurrUserObj)
        {
            dalLDmaster = new Ldmasters.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public System.Data.DataSet GetClientCommID(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            DbCommand Dbcmd = null;
            string query = string.Empty;
            string Narration = string.Empty;
            string factor = string.Empty;
            Ldmasters.ldclasslibrary lalv = new Ldmasters.ldclasslibrary();
            try
            {
                // Assigned first so the out parameter is set before the method returns normally.
                Count = 0;
                query = "SELECT DISTINCT lccode, lcdesc, lapprleg as lcCommodityCategory, lcSubCategory,csubcatdesc, lnItem,lnItemno,lclosettlement,cgrpname, cstatus,dupdatedt,cupdatedby";
                query = query + " FROM commoditymaster ";
                // Left outer join, so a commodity with no matching settlement row is still listed,
                // with nulls in the joined columns.
                query = query + " left outer join settlementtypectlmodify ";
                query = query + " on commoditymaster.lapprleg=settlementtypectlmodify.lapprleg";
                query = query + " where commoditymaster.cfirmnumber = '" + CurrUserObj.FirmNumber + "'";
                // A null client code becomes an empty string. Single quotes are doubled so the
                // value stays inside the literal, e.g. O'Neil becomes O''Neil.
                query = query + " and commoditymaster.lccode= '" + (ccliencode ?? string.Empty).Replace("'", "''") + "'";
                Dbcmd = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref Dbcmd, "cur_output");
                ds = db.ExecuteDataSet(Dbcmd);
            }
            finally
            {
                // Disposed on every path. Query errors are not caught here and reach the caller.
                if (Dbcmd != null)
                {
                    Dbcmd.Dispose();
                }
            }
            
            return ds;
        }


        public string GetClientCommItemUpdate(Model.modclientcommitemModificationgrd vParam, string UserAction)
        {
            string retval = null;
            DbCommand cmd = null;
            try
            {
                string query = " 'lccode': '' , 'lcCommodityCategory': ' ','csubcatdesc': '' ,'UserAction': '' ";

                string OptField = "SAVE";
                int menuid = 2821;
                dalLDClassLibrary dalldcl = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the procedure runs, so it is recorded even
                // when the update then fails.
                dalldcl.OptionHistory(OptField, query, menuid, "", "", "", 0, true,1);
                cmd = db.GetStoredProcCommand("SPCLIENTCOMM_ITEM_UPDATE");
                db.AddInParameter(cmd, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(cmd, "PCLIENTCODE", DbType.String, vParam.CLIENTCODE); 
                db.AddInParameter(cmd, "PCOMMODITYCAT", DbType.String, vParam.lcCommodityCategory);
                db.AddInParameter(cmd, "PSUBCATEGORY", DbType.String, vParam.csubcatdesc);
                db.AddInParameter(cmd, "PCOMMITEMFLAG", DbType.String, vParam.lcCommItemUpdate);
                int retVal = db.ExecuteNonQuery(cmd);
                retval = "Saved Successfully";
            }
            catch (Exception ex)
            {
                // On failure the exception text is returned in place of the success text. Callers
                // can tell the outcomes apart only by the returned string.
                return retval = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return retval;
        }


        public System.Data.DataSet GetAtomPaymentGatewayDetails()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            DbCommand Dbcmd = null;
            string query1 = string.Empty;
            string Narration = string.Empty;
            string factor = string.Empty;
            string VpaCheck = "N";
            Ldmasters.ldclasslibrary lalv = new Ldmasters.ldclasslibrary();

            try
            {
                query1 = "SELECT CFIRMNUMBER , CMERCHANTID ,NTRANSACTIONAMT , CLOGINID , CPASSWORD ,CPRODUCTID , CCURRENCY , ";
                query1 = query1 + "CCHANNELID , CSIGNATURE_REQUEST ,CSIGNATURE_RESPONSE , CDISCRIMINATOR , CCHECKVPA , CURL , CUPDATEDIRECTLIMIT , ";
                query1 = query1 + "CVOUCHERSERIES , CODE , OOWNCODE ,CTPVKEY , CNTPVKEY , cTStatusInqueryurl , CCheckVPAurl ,CREQUESTSALT  , CRESPONSESALT";
                query1 = query1 + " FROM atom_payment_gateway_mst ";
                // Only the current firm's settings row is read.
                query1 = query1 + " WHERE CFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                Dbcmd = db.GetSqlStringCommand(query1);
                DBHelper.AddCursor(ref Dbcmd, "cur_output");
                ds = db.ExecuteDataSet(Dbcmd);
            }
            finally
            {
                if (Dbcmd != null)
                {
                    Dbcmd.Dispose();
                }
            }

            return ds;
        }

        public string saveAtomPaymentGateway(Model.ModAtomPaymentGateway param)
        {
            string retval = string.Empty;
            string strResult = string.Empty;
            DbCommand cmd = null;
            string strRetval = string.Empty;
            System.Data.DataTable dtServiceData = new DataTable();
            Oracle.ManagedDataAccess.Client.OracleTransaction objOraTransaction = null;
            try
            {
                // Only actions starting with A, M or C are saved. Any other action returns an
                // empty string and writes neither history nor data. A null or empty action throws,
                // and the catch below rethrows it.
                if (param.cUserAction.Substring(0, 1) == "A" || param.cUserAction.Substring(0, 1) == "M" || param.cUserAction.Substring(0, 1) == "C")
                {
                    string query = "'saveAtomPaymentGateway':'" + param.cUserAction + "' ";
                    int menuid = 2841;
                    dalLDClassLibrary dalldcl = new dalLDClassLibrary(CurrUserObj);
                    dalldcl.OptionHistory("SAVE", query , menuid, "", "", "", 0, true,1);
                    cmd = db.GetStoredProcCommand("SP_ATOM_PAYMENT_GATEWAY");
                    // The procedure receives only the first letter of the action. The message
                    // below uses the full text, e.g. "Modify" sends M and returns "Record Modify
                    // successfully".
                    db.AddInParameter(cmd, "PMODE", DbType.String, param.cUserAction.Substring(0, 1));
                    db.AddInParameter(cmd, "PFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(cmd, "CMERCHANTID", DbType.String, param.CMERCHANTID);
                    db.AddInParameter(cmd, "NTRANSACTIONAMT", DbType.Int32, param.NTRANSACTIONAMT);                    
                    db.AddInParameter(cmd, "CLOGINID", DbType.String, param.CLOGINID);
                    db.AddInParameter(cmd, "CPASSWORD", DbType.String, param.CPASSWORD);
                    db.AddInParameter(cmd, "CPRODUCTID", DbType.String, param.CPRODUCTID);
                    db.AddInParameter(cmd, "CCURRENCY", DbType.String, param.CCURRENCY);
                    db.AddInParameter(cmd, "CCHANNELID", DbType.String, param.CCHANNELID);
                    db.AddInParameter(cmd, "CSIGNATURE_REQUEST", DbType.String, param.CSIGNATURE_REQUEST);
                    db.AddInParameter(cmd, "CSIGNATURE_RESPONSE", DbType.String, param.CSIGNATURE_RESPONSE);
                    db.AddInParameter(cmd, "CDISCRIMINATOR", DbType.String, param.CDISCRIMINATOR);
                    // The VPA check flag is always stored as N, whatever the caller sent.
                    db.AddInParameter(cmd, "CCHECKVPA", DbType.String, "N");
                    db.AddInParameter(cmd, "CURL", DbType.String, param.CURL);
                    db.AddInParameter(cmd, "CUPDATEDIRECTLIMIT", DbType.String, param.CUPDATEDIRECTLIMIT);
                    db.AddInParameter(cmd, "CVOUCHERSERIES", DbType.String, param.CVOUCHERSERIES);
                    db.AddInParameter(cmd, "CODE", DbType.String, param.CODE);
                    db.AddInParameter(cmd, "OOWNCODE", DbType.String, param.OOWNCODE);
                    db.AddInParameter(cmd, "CTPVKEY", DbType.String, param.CTPVKey);
                    db.AddInParameter(cmd, "CNTPVKEY", DbType.String, param.CNTPVKey);
                    db.AddInParameter(cmd, "cTStatusInqueryurl", DbType.String, param.cTStatusInqueryurl);
                    db.AddInParameter(cmd, "CCheckVPAurl", DbType.String, param.CCheckVPAurl);
                    db.AddInParameter(cmd, "CREQUESTSALT", DbType.String, param.CREQUESTSALT);
                    db.AddInParameter(cmd, "CRESPONSESALT", DbType.String, param.CRESPONSESALT);
                    int retVal = db.ExecuteNonQuery(cmd);
                    retval = "Record " + param.cUserAction + " successfully";
                }
                return retval;
            }
            catch (Exception ex)
            {
                // The rethrown exception's message carries the original stack trace followed by
                // the original message. The original exception type is not passed on to the
                // caller.
                throw new Exception(ex.StackTrace + " Err Msg: " + ex.Message);
            }
        }

        public System.Data.DataSet GetBankCodeDetails()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            DbCommand Dbcmd = null;
            string query = string.Empty;
            string Narration = string.Empty;
            string factor = string.Empty;
            Ldmasters.ldclasslibrary lalv = new Ldmasters.ldclasslibrary();

            try
            {
                Dbcmd = db.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref Dbcmd, "cur_output");
                ds = db.ExecuteDataSet(Dbcmd);
            }
            finally
            {
                if (Dbcmd != null)
                {
                    Dbcmd.Dispose();
                }
            }

            return ds;
        }
    }

}
