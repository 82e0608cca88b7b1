/*
 * Data access for firm records in the LDMASTER table, scoped to the user passed to the
 * constructor. The constructor opens a connection on the shared Obj helper and also obtains an
 * Enterprise Library Database for the same user. The logo methods run bound-parameter commands on
 * Obj.gcConn, and GetFirmList and SaveFirmList build SQL text with quote-escaped values. After
 * each call, the error text is passed to ErrorHelper.HasError, and the exception is rethrown only
 * when that check reports an error.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Model;

using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    #region AppendInformation
    public partial class dalAppendInformation
    {
        /// <summary>
        /// Used only by SaveFirmList. It runs through its own Database object, so the
        /// DBConnection.Kill calls elsewhere are not applied to it.
        /// </summary>
        private Database database;
        /// <summary>
        /// Holds the error text Obj reported after the last CreateFirm call.
        /// </summary>
        private string strMessage;
        private modUser _CurrUserObj;
        /// <summary>
        /// Carries the connection (gcConn) used by the logo methods and the error text set by
        /// Firmdetails.CreateFirm.
        /// </summary>
        Ldcommon.ldclasslibrary Obj = null;

        DbCommand _cmd = null;
        #region Class Constructors
        public dalAppendInformation(Model.modUser vCurrUserObj)
        {
            Obj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            // The returned message is discarded. Connection failures surface only later, when
            // Obj.gcConn or database is used.
            string mstrMessage = DBConnection.Initconnection(CurrUserObj, Obj, "");
            database = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion
        private modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }

            set
            {
                _CurrUserObj = value;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside '...' in formatted SQL. For example,
        /// O'Brien becomes O''Brien. A null input returns null, and String.Format renders that as
        /// an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        public bool CreateFirm(AppendInformationSC mAppendInformationSC)
        {

            // The "NEW" history entry is written before the firm is created, so it exists even if
            // creation then fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERAL", "CLIENT CODE:" + mAppendInformationSC.CFIRMCODE, 3,
                "NEW", "", "", 0, true);


            bool firmCreated = false;
            Firmdetails objFirmdetails = new Firmdetails();
            firmCreated = objFirmdetails.CreateFirm(Obj, mAppendInformationSC.CFIRMCODE, mAppendInformationSC.CFIRMNAME, mAppendInformationSC.CUSERFIRMCODE, mAppendInformationSC.CADDRESS1,
                mAppendInformationSC.CADDRESS2, mAppendInformationSC.CADDRESS3, mAppendInformationSC.CBACKUPREMINDER, mAppendInformationSC.CSTARTFY, mAppendInformationSC.CENDFY,
                mAppendInformationSC.CCONNECTION, mAppendInformationSC.CDATASOURCENAME, mAppendInformationSC.CDATASTORE, mAppendInformationSC.CSHORTNAME, mAppendInformationSC.CCORRADDRESS1,
                mAppendInformationSC.CCORRADDRESS2, mAppendInformationSC.CCORRADDRESS3, mAppendInformationSC.NCOMMODITY, mAppendInformationSC.CEMAILID, mAppendInformationSC.CFAXNUMBER,
                mAppendInformationSC.CTELENUMBER, mAppendInformationSC.CCOMPLIANCEOFFICER, mAppendInformationSC.CCOMPLIANCEEMAILID, mAppendInformationSC.CCOMPLIANCECONTACT);
            // Firmdetails reports failure through Obj.gcErrormessage rather than by throwing. It
            // is checked here and turned into an exception.
            strMessage = Obj.gcErrormessage;

            if (ErrorHelper.HasError(strMessage)) { throw new Exception(strMessage); }

            return firmCreated;

        }

        public void InsertLogo(string FirmNumber, byte[] Logo)
        {
            byte[] b = null;
            string strSql = string.Empty;
            OracleCommand cmd = Obj.gcConn.CreateCommand();  // Command -> The SQL query or procedure to be executed on the Database
            OracleParameter DBParam = null;
            try
            {
                string hashKey = "";
                strSql = "";
                // The IMAGE, CCLIENTLETTER and CBROKERLETTER columns are bound to the null array
                // b, and CHASHKEY to an empty string. Only CFIRMCODE and LOGO carry caller data.
                strSql = strSql + "INSERT INTO LDMASTER";
                strSql += " (CFIRMCODE,CHASHKEY,IMAGE,CCLIENTLETTER,CBROKERLETTER,LOGO)";
                strSql += " VALUES (:CFIRMCODE,:CHASHKEY,:IMAGE,:CCLIENTLETTER,:CBROKERLETTER,:LOGO)";
                // Parameters below are added in the same order as the placeholders in the SQL.
                // OracleCommand binds by position unless BindByName is set, so reordering either
                // side would put values in the wrong columns.
                cmd = new OracleCommand(strSql, Obj.gcConn);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Char;
                DBParam.ParameterName = "CFIRMCODE";
                DBParam.Value = FirmNumber;
                OracleParameter param = cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Varchar2;
                DBParam.ParameterName = "CHASHKEY";
                DBParam.Value = hashKey;
                cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Blob;
                DBParam.ParameterName = "IMAGE";
                DBParam.Value = b;
                OracleParameter param1 = cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Blob;
                DBParam.ParameterName = "CCLIENTLETTER";
                DBParam.Value = b;
                OracleParameter param2 = cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Blob;
                DBParam.ParameterName = "CBROKERLETTER";
                DBParam.Value = b;
                OracleParameter param3 = cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Blob;
                DBParam.ParameterName = "LOGO";
                DBParam.Value = Logo;
                OracleParameter param21 = cmd.Parameters.Add(DBParam);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string mobjError = ex.Message;
                // If HasError does not flag the message, the exception is swallowed and the caller
                // gets no sign the insert failed.
                if (ErrorHelper.HasError(mobjError, out mobjError))
                {
                    throw new Exception(mobjError);
                }


            }
            finally
            {
                // The connection held by Obj is released after every call, whether the insert
                // succeeded or not.
                DBConnection.Kill(Obj);

                if (_cmd != null)
                {
                    _cmd.Dispose();
                }
            }
        }

        public void UpdateLogo(string FirmNumber, byte[] Logo)
        {

            string strSql = string.Empty;
            OracleCommand cmd = Obj.gcConn.CreateCommand();  // Command -> The SQL query or procedure to be executed on the Database
            OracleParameter DBParam = null;
            try
            {
                strSql = "";
                strSql += "Update LDMASTER Set ";
                strSql = strSql + "Logo=:Logo Where CFIRMCODE=:CFIRMCODE";
                // Placeholder order is Logo then CFIRMCODE, and the parameters are added in that
                // order to match positional binding.
                cmd = new OracleCommand(strSql, Obj.gcConn);

                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Blob;
                DBParam.ParameterName = "Logo";
                DBParam.Value = Logo;
                OracleParameter param3 = cmd.Parameters.Add(DBParam);
                DBParam = new OracleParameter();
                DBParam.OracleDbType = OracleDbType.Varchar2;
                DBParam.ParameterName = "CFIRMCODE";
                // A null firm number becomes DBNull. Because CFIRMCODE = NULL is never true in
                // SQL, that updates no rows instead of failing.
                DBParam.Value = (object)FirmNumber ?? DBNull.Value;
                cmd.Parameters.Add(DBParam);
                // The affected-row count is not returned, so updating a missing firm looks the
                // same as success.
                int a = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string mobjError = ex.Message;
                if (ErrorHelper.HasError(mobjError, out mobjError)) { throw new Exception(mobjError); }
            }
            finally
            {
                DBConnection.Kill(Obj);

                if (_cmd != null)
                    _cmd.Dispose();
            }
        }

        public DataTable GetFirmList()
        {

            DataTable ds = new DataTable();

            try
            {

                string SQLString = String.Empty;
                StringBuilder StrSql = new StringBuilder();
                // Limits the list to rows whose CUSERNAME is the current user's name, escaped by
                // EscapeSql. Most text columns are wrapped in COALESCE, and NCLIENTLEVEL falls
                // back to '1' when absent.
                StringBuilder strb = StrSql.AppendFormat(@"select CFIRMCODE,CFIRMNAME,CADDRESS1,CADDRESS2,CADDRESS3,CBACKUPREMINDER,CENDFY,CCONNECTION,CSTARTFY,CUSERFIRMCODE,CDATASTORE, 
                                        COALESCE(SHORTNAME,'')SHORTNAME  , COALESCE(CCORRADDRESS1,'') CCORRADDRESS1, COALESCE(CCORRADDRESS2,'') CCORRADDRESS2, COALESCE(CCORRADDRESS3,'')CCORRADDRESS3
, CCUSTEMAILID, COALESCE(CCUSTCONTACTPERSON,'') CCUSTCONTACTPERSON, COALESCE(CCUSTTELENO,'') CCUSTTELENO, COALESCE(CCUSTMOBILENO,'') CCUSTMOBILENO, COALESCE(CTELENUMBER,'') CTELENUMBER , COALESCE(CCUSTCONTACTPERSON2,'') CCUSTCONTACTPERSON2, 
                                        COALESCE(CCUSTTELENO2,'') CCUSTTELENO2, COALESCE(CCUSTMOBILENO2,'') CCUSTMOBILENO2, COALESCE(NCLIENTLEVEL,'1') NCLIENTLEVEL, COALESCE(CDATASOURCENAME,'') CDATASOURCENAME 
                                        from LDMASTER WHERE CUSERNAME='{0}'
                                        order by CFIRMCODE", EscapeSql(CurrUserObj.UserName));
                  
                // A new dalLDClassLibrary is built per call for the current user to run the query.
                ds = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strb.ToString(), true);

            }
            catch (Exception ex)
            {
                string mobjError = ex.Message;
                if (ErrorHelper.HasError(mobjError, out mobjError))
                { throw new Exception(mobjError); }
            }
            finally
            {
                DBConnection.Kill(Obj);
            }
            // If an error is swallowed in the catch, this returns the empty table created at the
            // top.
            return ds;
        }

        public string SaveFirmList(AppendInformationSC mData)

        {

            DbCommand cmd = null;
            StringBuilder strb = new System.Text.StringBuilder();
            try
            {
                // Placeholders are positional and do not follow argument order. {7} and {8} are
                // the compliance officer and email, and {9} is CCOMPLIANCECONTACT written to
                // CCUSTCONTACTPERSON. {12} and {13} are CCUSTEMAILID and CCUSTTELNUMBER, and {14}
                // and {15} are NCLIENTLEVEL and the CUSERFIRMCODE key. Arguments 10 and 11 are
                // passed but not referenced. Blank correspondence addresses are normalised to ""
                // before escaping.
                StringBuilder strL = strb.AppendFormat(@" UPDATE LDMASTER SET CADDRESS1='{0}',CADDRESS2='{1}',CADDRESS3='{2}',CCORRADDRESS1='{3}',CCORRADDRESS2='{4}',
                                                CCORRADDRESS3='{5}',CSHORTNAME='{6}',CCUSTCONTACTPERSON='{9}',CCOMPLIANCEOFFICER='{7}',CCOMPLIANCEMAILID='{8}',CCUSTTELENO='{13}',
                                                CCUSTEMAILID='{12}',NCLIENTLEVEL='{14}'  where CUSERFIRMCODE='{15}'", EscapeSql(mData.CADDRESS1), EscapeSql(mData.CADDRESS2), EscapeSql(mData.CADDRESS3), EscapeSql(string.IsNullOrWhiteSpace(mData.CCORRADDRESS1) ? "" : mData.CCORRADDRESS1)
                                                , EscapeSql(string.IsNullOrWhiteSpace(mData.CCORRADDRESS2) ? "" : mData.CCORRADDRESS2)
                                                , EscapeSql(string.IsNullOrWhiteSpace(mData.CCORRADDRESS3) ? "" : mData.CCORRADDRESS3), EscapeSql(mData.CSHORTNAME),
                                                  EscapeSql(mData.CCOMPLIANCEOFFICER), EscapeSql(mData.CCOMPLIANCEEMAILID), EscapeSql(mData.CCOMPLIANCECONTACT), EscapeSql(mData.CTECHTELNUMBER), EscapeSql(mData.CTECHEMAILID), EscapeSql(mData.CCUSTEMAILID),
                                                  EscapeSql(mData.CCUSTTELNUMBER), EscapeSql(mData.NCLIENTLEVEL), EscapeSql(mData.CUSERFIRMCODE));

                cmd = database.GetSqlStringCommand(Convert.ToString(strb.ToString()));
                // Every row whose CUSERFIRMCODE matches is updated. The row count is not checked.
                var i = database.ExecuteNonQuery(cmd);

              

                // The "EDIT" history entry is written only after the update returns without
                // throwing.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERAL", "CLIENT CODE:" + mData.CUSERFIRMCODE, 3,
                "EDIT", "", "", 0, true);
                

            }
            catch (Exception ex)
            {
                string mobjError = ex.Message;
                if (ErrorHelper.HasError(mobjError, out mobjError))
                    throw new Exception(mobjError);

            }
            finally
            {
                if (cmd != null)
                {

                    cmd.Dispose();
                }

            }
            // The same message is returned whether or not any row matched, and also when an error
            // was swallowed in the catch.
            return "Record Updated Successfully";

        }
    }
    #endregion
}
