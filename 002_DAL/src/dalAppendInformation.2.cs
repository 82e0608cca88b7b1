using Ldcommon;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Model;

using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using DAL;

namespace DAL
{
    /// <summary>
    /// Dal class for Firm
    /// </summary>
    public partial class dalAppendInformation : DalDispose
    {
        /// <summary>
        /// Two access paths are kept: the ldclasslibrary connection for creating firms and for
        /// logos, and the Enterprise Library Database for SaveFirmList.
        /// </summary>
        private ldclasslibrary objLDClassLibrary;
        private DbCommand objDbCommand = null;
        #region -------- CREATE VARIABLE --------------

        Database objLDMamager = default(Database);
        private Model.modUser CurrUserObj = null;
        private string ErrorMsg = null;

        #endregion


        public dalAppendInformation(Model.modUser vCurrUserObj)
        {
            objLDClassLibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string ERRMSG = DBConnection.Initconnection(CurrUserObj, objLDClassLibrary, "");
            objLDMamager = DBHelper.GetDatabase(CurrUserObj);
        }

        public bool CreateFirm(AppendInformationSC mAppendInformationSC)
        {
            // The history entry is written before the create runs, so it is recorded even when
            // CreateFirm returns false or throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Firm Master", "Created Firm(" + mAppendInformationSC.CFIRMCODE , 3, "", "", "", 0, true, 1);

            bool blnCreated;
            try
            {
                FirmOperation.Firmdetails objFirmdetails = new FirmOperation.Firmdetails();
                blnCreated = objFirmdetails.CreateFirm(objLDClassLibrary, mAppendInformationSC.CFIRMCODE, mAppendInformationSC.CFIRMNAME, mAppendInformationSC.CUSERFIRMCODE, mAppendInformationSC.CADDRESS1, mAppendInformationSC.CADDRESS2, mAppendInformationSC.CADDRESS3, mAppendInformationSC.CBACKUPREMINDER,  mAppendInformationSC.CSTARTFY,  mAppendInformationSC.CENDFY,
                    mAppendInformationSC.CCONNECTION, mAppendInformationSC.CDATASOURCENAME, mAppendInformationSC.CDATASTORE, mAppendInformationSC.CSHORTNAME, mAppendInformationSC.CCORRADDRESS1,
                        mAppendInformationSC.CCORRADDRESS2, mAppendInformationSC.CCORRADDRESS3, mAppendInformationSC.NCOMMODITY, mAppendInformationSC.CEMAILID,
                        mAppendInformationSC.CFAXNUMBER, mAppendInformationSC.CTELENUMBER, mAppendInformationSC.CCOMPLIANCEOFFICER, mAppendInformationSC.CCOMPLIANCEEMAILID, mAppendInformationSC.CCOMPLIANCECONTACT);



                // Failures come back through gcErrormessage rather than as an exception, so the
                // message is checked and rethrown here.
                ErrorMsg = objLDClassLibrary.gcErrormessage;
                if ( ErrorHelper.HasError(ErrorMsg))
                {
                    throw new Exception(ErrorMsg);
                }
            }
            finally
            {
                // Kill runs whether or not the create succeeded or threw.
                DBConnection.Kill(objLDClassLibrary);
            }
            return blnCreated;
        }

        public void InsertLogo(string FirmNumber, byte[] Logo)
        {
            byte[] blankBLOB = null;
            string StrSql = string.Empty;

            OracleCommand command =objLDClassLibrary.gcConn.CreateCommand();
            OracleParameter oparam = null;
            try
            {
                // The literal "None" is stored as Imgcontenttype for every inserted row.
                string filename = "None";
                StrSql = "";
                StrSql = StrSql + "Insert into firmmaster (firmnumber,Imgcontenttype,Image,ContentType, rcontentType,  Logo, thumLogo, LogoContentType ) values (";
                StrSql = StrSql + "(:FirmNumber), :Imgcontenttype, :fsite , (:fmt), (:rFormat), (:branddetail), (:blankBLOB), (:LogoContentType))";

                command = new OracleCommand(StrSql, objLDClassLibrary.gcConn);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Char;
                oparam.ParameterName = "FirmNumber";
                oparam.Value = FirmNumber;
                command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Varchar2;
                oparam.ParameterName = "Imgcontenttype";
                oparam.Value = filename;
                OracleParameter parameterImg = command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Blob;
                oparam.ParameterName = "fsite";
                oparam.Value = blankBLOB;
                OracleParameter parameterFSC = command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Blob;
                oparam.ParameterName = "fmt";
                oparam.Value = blankBLOB;
                OracleParameter parameterFMT = command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Blob;
                oparam.ParameterName = "branddetail";
                oparam.Value = Logo;
                command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Blob;
                oparam.ParameterName = "blankBLOB";
                oparam.Value = blankBLOB;
                OracleParameter parameterTempLogo = command.Parameters.Add(oparam);

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // An exception whose message ErrorHelper.HasError does not report as an error is
                // dropped, and the method returns normally.
                string ErrMsg = ex.Message;
                if ((ErrorHelper.HasError(ErrMsg, out ErrMsg)))
                {
                    throw new Exception(ErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(objLDClassLibrary);

                if ((objDbCommand != null))
                {
                    objDbCommand.Dispose();
                }
            }
        }

        public void UpdateLogo(string FirmNumber, byte[] Logo)
        {
            string StrSql = string.Empty;
            OracleCommand command =objLDClassLibrary.gcConn.CreateCommand();
            OracleParameter oparam = null;


            try
            {
                StrSql = "";
                StrSql = StrSql + "Update firmmaster ";
                StrSql = StrSql + " Set  branddetail= :Logo where firmnumber = :FirmNumber";
                command = new OracleCommand(StrSql, objLDClassLibrary.gcConn);

                // The parameters are added in the same order as the placeholders in the SQL, Logo
                // and then FirmNumber. OracleCommand binds by position unless BindByName is set,
                // so the order decides which value fills which placeholder, not the names.
                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Blob;

                oparam.ParameterName = "branddetail";
                oparam.Value = Logo;
                OracleParameter parameterImg = command.Parameters.Add(oparam);

                oparam = new OracleParameter();
                oparam.OracleDbType = OracleDbType.Char;
                oparam.ParameterName = "FirmNumber";
                oparam.Value = FirmNumber;
                command.Parameters.Add(oparam);

                int result = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string ErrMsg = ex.Message;
                if ((ErrorHelper.HasError(ErrMsg, out ErrMsg)))
                {
                    throw new Exception(ErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(objLDClassLibrary);
                if ((objDbCommand != null))
                {
                    objDbCommand.Dispose();
                }
            }
        }

        public System.Data.DataTable GetFirmList()
        {
            DataTable dataTable = new DataTable();
            try
            {
                string ErrorMsg = string.Empty;
                StringBuilder stringQuery = new StringBuilder();
                // TO_CHAR reads TEMPLATE as text. COMMODITY is aliased to NCOMMODITY, the name the
                // model uses.
                stringQuery.AppendFormat(
                    @"SELECT FIRMNUMBER,FIRMNAME,CBACKUPREMINDER, ADDRESS1,USERFIRMCODE,ADDRESS2,ADDRESS3,STARTFY,ENDFY,FIRMREGISTRATIONNO,
FIRMTYPE,EMAILID,TELENUMBER, FAXNUMBER,COMPLIANCEOFFICER, COMPLIANCEEMAILID,COMPLIANCECONTACT,AUTHORISEDPERSON,DP_ID,
                     PANNO,GSTNO,CBACKUPPATH,CCORRADDRESS1,CCORRADDRESS2,CCORRADDRESS3,CSHORTNAME,TO_CHAR(TEMPLATE) TEMPLATE ,COMMODITY NCOMMODITY,CSPECIALPRODFLAG,cspecialprodspecificdetail,clientlevelintials,cgsthoverride,csebibod,csebipan FROM firmmaster WHERE (SELECT ADMINISTRATOR FROM USER_SEC_MAS WHERE USERNAME ='{0}') = 'Y'
                     OR 
                     FIRMNUMBER IN (SELECT FIRMNUMBER FROM LDSEC_BRANCH_CODE_USER_MAP WHERE USER_CODE=(SELECT USER_CODE FROM USER_SEC_MAS WHERE USERNAME ='{0}'))
                     ORDER BY FIRMNUMBER", (CurrUserObj.UserName ?? string.Empty).Replace("'", "''"));
                dataTable=new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(stringQuery.ToString(),true);
            }
            catch (Exception ex)
            {
                string ErrMsg = ex.Message;
                if ((ErrorHelper.HasError(ErrMsg, out ErrMsg)))
                {
                    throw new Exception(ErrMsg);
                }
            }

            finally
            {
                DBConnection.Kill(objLDClassLibrary);
            }
            // If a dropped exception occurs, the empty table created above is returned.
            return dataTable;
        }

        public string SaveFirmList(AppendInformationSC mData)
        {
            DbCommand objDbCommand = null;

            StringBuilder strSqlQuery = new StringBuilder();
            try
            {
                // Rows are matched on USERFIRMCODE, not FIRMNUMBER. An update that matches no row
                // is not reported.
                strSqlQuery.Append(@"UPDATE FIRMMASTER SET ADDRESS1=:ADDRESS1, ADDRESS2=:ADDRESS2, ADDRESS3=:ADDRESS3,  CCORRADDRESS1=:CCORRADDRESS1, CCORRADDRESS2=:CCORRADDRESS2, CCORRADDRESS3=:CCORRADDRESS3, CSHORTNAME=:CSHORTNAME, COMPLIANCEOFFICER=:COMPLIANCEOFFICER, COMPLIANCEEMAILID=:COMPLIANCEEMAILID, COMPLIANCECONTACT=:COMPLIANCECONTACT,Techtelnumber=:TECHTELNUMBER,Techemailid=:TECHEMAILID,Custemailid=:CUSTEMAILID,Custtelnumber=:CUSTTELNUMBER,clientlevelintials=:CLIENTLEVEL WHERE USERFIRMCODE =:USERFIRMCODE");

                // This path uses the Enterprise Library Database, which opens and closes its own
                // connection for ExecuteNonQuery. That is why there is no Kill call here.
                objDbCommand = objLDMamager.GetSqlStringCommand(Convert.ToString(strSqlQuery.ToString()));
                objLDMamager.AddInParameter(objDbCommand, "ADDRESS1", DbType.String, mData.CADDRESS1);
                objLDMamager.AddInParameter(objDbCommand, "ADDRESS2", DbType.String, mData.CADDRESS2);
                objLDMamager.AddInParameter(objDbCommand, "ADDRESS3", DbType.String, mData.CADDRESS3);
                // Oracle stores an empty VARCHAR2 as NULL, so a correspondence address that is
                // blank or whitespace only is saved as NULL. The other fields are passed through
                // unchanged.
                objLDMamager.AddInParameter(objDbCommand, "CCORRADDRESS1", DbType.String, (string.IsNullOrWhiteSpace(mData.CCORRADDRESS1) == true ? "" : mData.CCORRADDRESS1));
                objLDMamager.AddInParameter(objDbCommand, "CCORRADDRESS2", DbType.String, (string.IsNullOrWhiteSpace(mData.CCORRADDRESS2) == true ? "" : mData.CCORRADDRESS2));
                objLDMamager.AddInParameter(objDbCommand, "CCORRADDRESS3", DbType.String, (string.IsNullOrWhiteSpace(mData.CCORRADDRESS3) == true ? "" : mData.CCORRADDRESS3));
                objLDMamager.AddInParameter(objDbCommand, "CSHORTNAME", DbType.String, mData.CSHORTNAME);
                objLDMamager.AddInParameter(objDbCommand, "COMPLIANCEOFFICER", DbType.String, mData.CCOMPLIANCEOFFICER);
                objLDMamager.AddInParameter(objDbCommand, "COMPLIANCEEMAILID", DbType.String, mData.CCOMPLIANCEEMAILID);
                objLDMamager.AddInParameter(objDbCommand, "COMPLIANCECONTACT", DbType.String, mData.CCOMPLIANCECONTACT);
                objLDMamager.AddInParameter(objDbCommand, "TECHTELNUMBER", DbType.String, mData.CTECHTELNUMBER);
                objLDMamager.AddInParameter(objDbCommand, "TECHEMAILID", DbType.String, mData.CTECHEMAILID);
                objLDMamager.AddInParameter(objDbCommand, "CUSTEMAILID", DbType.String, mData.CCUSTEMAILID);
                objLDMamager.AddInParameter(objDbCommand, "CUSTTELNUMBER", DbType.String, mData.CCUSTTELNUMBER);
                // Convert.ToString turns a null value into an empty string, which Oracle also
                // stores as NULL.
                objLDMamager.AddInParameter(objDbCommand, "CLIENTLEVEL", DbType.String, Convert.ToString(mData.NCLIENTLEVEL));
                objLDMamager.AddInParameter(objDbCommand, "USERFIRMCODE", DbType.String, mData.CUSERFIRMCODE);
                objLDMamager.ExecuteNonQuery(objDbCommand);
                // Unlike CreateFirm, this history entry is written only after the update has run
                // without an exception.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Firm Master", "Edit(" + mData.CUSERFIRMCODE, 3, "", "", "", 0, true, 1);
            }
            catch (Exception ex)
            {

                string ErrMsg = ex.Message;
                if ((ErrorHelper.HasError(ErrMsg, out ErrMsg)))
                    throw new Exception(ErrMsg);
            }

            finally
            {
                if ((objDbCommand != null))
                    objDbCommand.Dispose();
            }
            // "Success" is returned whenever no exception is rethrown, including when the catch
            // drops one.
            return "Success";
        }
    }
}
