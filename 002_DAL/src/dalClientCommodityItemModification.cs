/*
 * Reads and writes commodity settings and payment gateway settings for the firm of the user given
 * to the constructor, using an Enterprise Library Database that DBHelper supplies. The read
 * methods build SQL text and pass each quoted value through EscapeSqlLiteral. They then hand the
 * command to DBHelper.AddCursor with the name oRefCursor and return the DataSet from
 * ExecuteDataSet. The save methods call Oracle stored procedures with typed input parameters. The
 * constructor must run first because every method uses the db field it sets, and the firm number
 * in each query comes from that same user object.
 */
using System;
using System.Data;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    public partial class dalClientCommodityItemModification
    {
        /// <summary>
        /// Set once in the constructor from the user object, and every query and stored procedure
        /// call in the class runs through it.
        /// </summary>
        private Database db;
        string errorMessage;
        modUser _CurrUserObj;
        Ldcommon.ldclasslibrary objAldeRia = null;
        //Constructors start here
        public dalClientCommodityItemModification(modUser vCurrUserObj)
        {
            objAldeRia = new Ldcommon.ldclasslibrary();
            // The user must be stored before GetDatabase is called, because that call reads it
            // back through CurrUserObj.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        //Constructors end here

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside the surrounding quoted SQL
            // literal, e.g. O'Neil becomes O''Neil. A null becomes an empty string instead of
            // raising NullReferenceException on Replace.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        //This method is used to get the client Commodity dropdown list
        public DataSet GetClientCommID(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            // Returns the COMMODITYMASTER rows whose CSUBCATDESC equals the current user's
            // FirmNumber and whose CLIENTCODE equals ccliencode.
            DataSet Dataset = new DataSet();
            DbCommand objcmd = null;
            string Sql = string.Empty;
            string nextClientCode = string.Empty;
            string ActionDate = string.Empty;
            Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                // Count is an out parameter, so it must be assigned before the method can return
                // normally; it is set here and stays at 0.
                Count = 0;
                Sql = " SELECT  lcCommItemUpdate, csubcatdesc, lcCommCategory, CCATEGORYCODE, SSEGMENTCODE, CCLOSINGMETHOD,";
                Sql = Sql + " NMARGIN, NMULTIPLIER, NQUANTITY, nlot, crateapplicable, nrate, csignatapplicable, CCOMMON,";
                Sql = Sql + " lcLinkcategory, lcLinksegment, lcControlContractPrefix,";
                Sql = Sql + " cmaxqtypercontract,NTNXPERCENT, CDEFAULTDELPCLOSE, CLOTAPPL,nMinlotsPerContract ";
                Sql = Sql + " FROM    COMMODITYMASTER ";
                Sql = Sql + " WHERE   CSUBCATDESC ='" + EscapeSqlLiteral(CurrUserObj.FirmNumber) + "'";
                Sql = Sql + " AND CLIENTCODE ='" + EscapeSqlLiteral(ccliencode) + "'";

                objcmd = db.GetSqlStringCommand(Sql);

                // The cursor named oRefCursor is attached before execution so that ExecuteDataSet
                // has it when filling the DataSet.
                DBHelper.AddCursor(ref objcmd, "oRefCursor");
                Dataset = db.ExecuteDataSet(objcmd);
            }
            finally
            {
                // There is no catch block, so database errors reach the caller, while the finally
                // block still disposes the command.
                if (objcmd != null) objcmd.Dispose();
            }
            return Dataset;
        }

        #region Client Commodity Item Modification save
        // Commodity code save method
        public string GetClientCommItemUpdate(modclientcommitemModificationgrd vParam, string UserAction)
        {
            string Success = null;

            DbCommand objcmd = null;
            try
            {
                // Sends the firm number of the current user plus the client code, category,
                // csubcatdesc and lcCommItemUpdate fields of vParam to the stored procedure.
                objcmd = db.GetStoredProcCommand("PKG_CM_COMMODITY_SAVE.PROC_COMMODITY_SAVE");
                db.AddInParameter(objcmd, "Pfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(objcmd, "CCLIENTCODE", DbType.String, vParam.CLIENTCODE);
                db.AddInParameter(objcmd, "lcCommCategory", DbType.String, vParam.lcCommodityCategory);
                db.AddInParameter(objcmd, "csubcatdesc", DbType.String, vParam.csubcatdesc);
                db.AddInParameter(objcmd, "lcCommItemUpdate", DbType.String, vParam.lcCommItemUpdate);
                db.ExecuteNonQuery(objcmd);

                // On success the method returns the literal string 1898, and on any exception it
                // returns ex.Message instead. Callers therefore tell the outcomes apart by
                // comparing the result with 1898, not by catching.
                Success = "1898";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (objcmd != null) objcmd.Dispose();
            }

            return Success;
        }
        #endregion
        #region get atom payment gateway det

        /// <summary>
        /// Returns the payment gateway settings of the current user's firm together with its
        /// CBBOCODEMASTER codes, sorted by CODE.
        /// </summary>
        public DataSet GetAtomPaymentGatewayDetails()
        {
            DataSet Dataset = new DataSet();
            DbCommand objcmd = null;
            string Sql = string.Empty;
            string nextClientCode = string.Empty;
            string ActionDate = string.Empty;
            string cPracticalFirm = "MK2";
            Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                Sql = "SELECT CFIRMNUMBER,CMERCHANTID,NTRANSACTIONAMT,CLOGINID,CPASSWORD,CPRODUCTID,CCURRENCY,CCHANNELID,CSIGNATURE_REQUEST,CSIGNATURE_RESPONSE,";
                Sql = Sql + "CDISCRIMINATOR,CTEST_URL,CURL,CUPDATEDIRECTLIMIT,CVOUCHERSERIES,";
                // The outer BANKNAME maps certificate type TPV to SBI and HDFCTPV or HDFCNTPV to
                // HDFC. Any other value, including null, gives an empty string.
                Sql = Sql + "CASE WHEN CERTIFICATETYPE='TPV' THEN 'SBI' WHEN CERTIFICATETYPE IN ('HDFCTPV','HDFCNTPV') THEN 'HDFC' ELSE '' END BANKNAME,CERTIFICATETYPE,CODE,OOWNCODE,CTPVKEY,CNTPVKEY ";
                // ORIGINALROW numbers rows within each CENTITYFIRM by firm number, and ROW_ORDER
                // numbers them within each CENTITYFIRM and firm number pair by merchant id. The
                // outer filter keeps only the rows where both positions agree.
                Sql = Sql + "FROM (SELECT ROW_NUMBER()OVER(PARTITION BY CENTITYFIRM ORDER BY FIRM.CFIRMNUMBER ASC)ORIGINALROW, ";
                Sql = Sql + "ROW_NUMBER()OVER(PARTITION BY CENTITYFIRM,FIRM.CFIRMNUMBER ORDER BY CMERCHANTID ASC) ROW_ORDER, ";
                Sql = Sql + "FIRM.CFIRMNUMBER,FIRM.CMERCHANTID,FIRM.NTRANSACTIONAMT,FIRM.CLOGINID, ";
                Sql = Sql + "FIRM.CPASSWORD,FIRM.CPRODUCTID,FIRM.CCURRENCY,FIRM.CCHANNELID,FIRM.CSIGNATURE_REQUEST, ";
                Sql = Sql + "FIRM.CSIGNATURE_RESPONSE,FIRM.CDISCRIMINATOR,FIRM.CTEST_URL,FIRM.CURL,FIRM.CUPDATEDIRECTLIMIT, ";
                Sql = Sql + "FIRM.CVOUCHERSERIES, ";
                Sql = Sql + "CASE WHEN CERTIFICATETYPE='TPV' THEN 'SBI' WHEN CERTIFICATETYPE IN ('HDFCTPV','HDFCNTPV') THEN 'HDFC' ELSE '' END BANKNAME,CERTIFICATETYPE, ";
                Sql = Sql + "CBBOCODEMASTER.CODE,CBBOCODEMASTER.OOWNCODE,CBBOCODEMASTER.CENTITYFIRM,FIRM.CTPVKEY,FIRM.CNTPVKEY ";
                Sql = Sql + "FROM FIRM LEFT JOIN CBBOCODEMASTER ON FIRM.CFIRMNUMBER=CBBOCODEMASTER.CFIRMNUMBER ";
                // Both FIRM.CFIRMNUMBER and CBBOCODEMASTER.CENTITYFIRM are compared with the same
                // escaped FirmNumber of the current user.
                Sql = Sql + "WHERE FIRM.CFIRMNUMBER IN ('" + EscapeSqlLiteral(CurrUserObj.FirmNumber) + "')";
                Sql = Sql + "AND CBBOCODEMASTER.CENTITYFIRM='" + EscapeSqlLiteral(CurrUserObj.FirmNumber) + "' )A WHERE ORIGINALROW=ROW_ORDER ORDER BY CODE";

                objcmd = db.GetSqlStringCommand(Sql);

                DBHelper.AddCursor(ref objcmd, "oRefCursor");
                Dataset = db.ExecuteDataSet(objcmd);
            }
            finally
            {
                if (objcmd != null) objcmd.Dispose();
            }
            return Dataset;
        }
        #endregion
        #region save atom payment gateway
        /// <summary>
        /// Saves one gateway row through PKG_CM_ATOM_PAYMENT_SAVE, sending the first letter of
        /// cUserAction as ACTION.
        /// </summary>
        public string saveAtomPaymentGateway(ModAtomPaymentGateway param)
        {
            string retmessage = string.Empty;
            string cXmldata = string.Empty;
            DbCommand objcmd = null;
            string cleardata = string.Empty;
            DataTable lotdetail = new DataTable();
            Oracle.ManagedDataAccess.Client.OracleTransaction transaction = null;
            try
            {
                // Only the first character decides the path, so "Add" and "A" both pass. Any other
                // first letter skips the call, and the method returns an empty string.
                if (param.cUserAction.Substring(0, 1) == "A" || param.cUserAction.Substring(0, 1) == "E" || param.cUserAction.Substring(0, 1) == "D")
                {
                    objcmd = db.GetStoredProcCommand("PKG_CM_ATOM_PAYMENT_SAVE.PROC_CM_ATOM_PAYMENT_SAVE");
                    db.AddInParameter(objcmd, "ACTION", DbType.String, param.cUserAction.Substring(0, 1));
                    db.AddInParameter(objcmd, "CFIRMNUMBER", DbType.String, param.CFIRMNUMBER);
                    db.AddInParameter(objcmd, "CMERCHANTID", DbType.String, param.CMERCHANTID);
                    // The transaction amount is sent as a 32-bit integer.
                    db.AddInParameter(objcmd, "NTRANSACTIONAMT", DbType.Int32, param.NTRANSACTIONAMT);
                    db.AddInParameter(objcmd, "CLOGINID", DbType.String, param.CLOGINID);
                    db.AddInParameter(objcmd, "CPASSWORD", DbType.String, param.CPASSWORD);
                    db.AddInParameter(objcmd, "CPRODUCTID", DbType.String, param.CPRODUCTID);
                    db.AddInParameter(objcmd, "CCURRENCY", DbType.String, param.CCURRENCY);
                    db.AddInParameter(objcmd, "CCHANNELID", DbType.String, param.CCHANNELID);
                    db.AddInParameter(objcmd, "CSIGNATURE_REQUEST", DbType.String, param.CSIGNATURE_REQUEST);
                    db.AddInParameter(objcmd, "CSIGNATURE_RESPONSE", DbType.String, param.CSIGNATURE_RESPONSE);
                    db.AddInParameter(objcmd, "CDISCRIMINATOR", DbType.String, param.CDISCRIMINATOR);
                    // CTEST_URL is sent as the fixed text MK2 rather than as a value taken from
                    // param.
                    db.AddInParameter(objcmd, "CTEST_URL", DbType.String, "MK2");
                    db.AddInParameter(objcmd, "CURL", DbType.String, param.CURL);
                    db.AddInParameter(objcmd, "CUPDATEDIRECTLIMIT", DbType.String, param.CUPDATEDIRECTLIMIT);
                    db.AddInParameter(objcmd, "CVOUCHERSERIES", DbType.String, param.CVOUCHERSERIES);
                    db.AddInParameter(objcmd, "CODE", DbType.String, param.CODE);
                    db.AddInParameter(objcmd, "OOWNCODE", DbType.String, param.OOWNCODE);
                    db.AddInParameter(objcmd, "CTPVKEY", DbType.String, param.CTPVKey);
                    db.AddInParameter(objcmd, "CNTPVKEY", DbType.String, param.CNTPVKey);
                    int result = db.ExecuteNonQuery(objcmd);
                    // The message reuses the full action text, e.g. cUserAction "Deleted" gives
                    // "Atom Payment gateway preference Deleted successfully."
                    retmessage = "Atom Payment gateway preference " + param.cUserAction + " successfully.";
                }

                return retmessage;
            }
            catch (Exception ex)
            {
                // Callers receive a new Exception whose message is the caught exception's stack
                // trace, and the original exception type and message are not carried along.
                throw new Exception(ex.StackTrace);
            }

        }
        #endregion

        #region get Bank Code details
        public DataSet GetBankCodeDetails()
        {
            DataSet Dataset = new DataSet();
            DbCommand objcmd = null;
            string Sql = string.Empty;
            string nextClientCode = string.Empty;
            string ActionDate = string.Empty;
            Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                objcmd = db.GetSqlStringCommand(Sql);

                DBHelper.AddCursor(ref objcmd, "oRefCursor");
                Dataset = db.ExecuteDataSet(objcmd);
            }
            finally
            {
                if (objcmd != null) objcmd.Dispose();
            }
            return Dataset;
        }
        #endregion
    }
}
