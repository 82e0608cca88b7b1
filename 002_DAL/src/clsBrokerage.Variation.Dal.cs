using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Text;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.Common;

namespace DAL
{

    /// <summary>
    /// Writes brokerage variations through Oracle stored procedures, using the connection held in
    /// objconn for the current user.
    /// </summary>
    public partial class dalBrokerageVariation
    {
        private Database Database_Renamed;
        private Model.modUser objBuss;
        ldclasslibrary objconn = null;
        string sError = string.Empty;
        /// <summary>
        /// CurrUserObj must be assigned first, because both the database lookup and the connection
        /// setup read it.
        /// </summary>
        public dalBrokerageVariation(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.Database_Renamed = DBHelper.GetDatabase(this.CurrUserObj);
            objconn = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objconn);
        }
        public Model.modUser CurrUserObj
        {
            get
            {
                return this.objBuss;
            }
            set
            {
                this.objBuss = value;
            }
        }


        /// <summary>
        /// Saves new brokerage slab codes for each client row in listallcode, one call per trade
        /// type that has a new code. Returns the success text or the error message.
        /// </summary>
        public string SaveBrokVariatn(Model.GetDirPath tcOutputlocation, Model.modBrokerageVariation param, List<Model.AllCode> listallcode, List<Model.getClientlisttable> ListOffset = null, string filePath = "", string fileName = "")
        {
            OracleTransaction transaction = null;
            int nOfset;
            if (ListOffset != null && ListOffset.Count > 0)
            {
                nOfset = 0;
                // The upload runs before the try block and before the transaction begins. An
                // upload error is therefore thrown to the caller instead of being returned as
                // text, and no procedure call is made.
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + fileName, fileName, objconn);
                sError = objconn.gcErrormessage;
                if ((ErrorHelper.HasError(sError)))
                {
                    throw new System.Exception(sError);
                }
                ASCIIEncoding encode = new ASCIIEncoding();
            }
            else
            {
                nOfset = 1;
            }
            var message = string.Empty;
            string sBranch = StringHelper.strValues.SP_TRADE; int nBranchCnt = 0; string empty = string.Empty; int nCodeCnt = 0;
            OracleCommand cmd = objconn.gcConn.CreateCommand();
            try
            {
                // Every procedure call for every code shares this transaction. They commit
                // together only after the whole list has been processed.
                transaction = objconn.gcConn.BeginTransaction();
                int j = 0;
                while (j < listallcode.Count())
                {
                    // A row whose four new codes are all blank makes no procedure call.
                    nCodeCnt = 0;
                    // The count adds turnover before carry-over, but the selection below checks
                    // carry-over before turnover. Only the total is used here, so the order of
                    // these checks does not change it.
                    if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWJOBBINGCODE)) { nCodeCnt += 1; }
                    if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWDELIVERYCODE)) { nCodeCnt += 1; }
                    if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWTURNCODE)) { nCodeCnt += 1; }
                    if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWCARRYCODE)) { nCodeCnt += 1; }
                    // Each non-blank new code gives one procedure call. With all four present, i
                    // selects trade, delivery, carry-over and turnover in turn. With only jobbing
                    // and turnover, nCodeCnt is 2 and the calls go trade, then turnover.
                    for (int i = 0; i < nCodeCnt; i++) //LOOP STARTS Here
                    {
                        if (i == 0)
                        {
                            if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWJOBBINGCODE)) { sBranch = StringHelper.strValues.SP_TRADE; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWDELIVERYCODE)) { sBranch = StringHelper.strValues.SP_DELIVERY; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWCARRYCODE)) { sBranch = StringHelper.strValues.SP_CARRYOVER; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWTURNCODE)) { sBranch = StringHelper.strValues.SP_TURNOVER; }
                        }
                        if (i == 1)
                        {
                            if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWDELIVERYCODE)) { sBranch = StringHelper.strValues.SP_DELIVERY; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWCARRYCODE)) { sBranch = StringHelper.strValues.SP_CARRYOVER; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWTURNCODE)) { sBranch = StringHelper.strValues.SP_TURNOVER; }
                        }
                        if (i == 2)
                        {
                            if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWCARRYCODE)) { sBranch = StringHelper.strValues.SP_CARRYOVER; }
                            else if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWTURNCODE)) { sBranch = StringHelper.strValues.SP_TURNOVER; }
                        }
                        if (i == 3)
                        {
                            if (!string.IsNullOrWhiteSpace(listallcode[j].CNEWTURNCODE)) { sBranch = StringHelper.strValues.SP_TURNOVER; }
                        }
                        // The same command is reused for every call, so its parameters must be
                        // cleared each time. Without the clear, the previous call's parameters
                        // would still be bound.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "SP_BROKERAGE_VARIATION";
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = transaction;
                        cmd.Parameters.Add(new OracleParameter("AN_FIRMNO", OracleDbType.Char, CurrUserObj.FirmNumber.Trim(), ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AN_FINYEAR", OracleDbType.Char, CurrUserObj.FinancialYear, ParameterDirection.Input));
                        // Ordering rule: the parameters are added without setting BindByName, so
                        // ODP.NET binds them by position. The order of every Add below must match
                        // the parameter order of SP_BROKERAGE_VARIATION.
                        cmd.Parameters.Add(new OracleParameter("AN_OPTION", OracleDbType.Int16, nOfset, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AN_COL_ELEMNT_PRSNT", OracleDbType.Int16, nBranchCnt, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AN_COL_ELEMNT_STRING", OracleDbType.Char, empty, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_BRANCH_STRING", OracleDbType.Char, empty, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_CONFRM_BRNCH_STR", OracleDbType.Char, empty, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_OLD_SYBRANCHCODE", OracleDbType.Char, empty, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_BRANCHCODESTRING", OracleDbType.Char, empty, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AN_BRANCHSPCLBRKG", OracleDbType.Int16, param.nentireproducts, ParameterDirection.Input));
                        // The product code is sent only when nentireproducts is 0. Otherwise
                        // AN_BRANCHBRKG is 0.
                        cmd.Parameters.Add(new OracleParameter("AN_BRANCHBRKG", OracleDbType.Int16, ((param.nentireproducts == 0) ? param.nProductCodevalue : 0), ParameterDirection.Input));
                        // Formatting the value and parsing it back drops the time of day, so only
                        // the date is sent. Both steps use the current culture.
                        cmd.Parameters.Add(new OracleParameter("AD_EXPIRY_DT", OracleDbType.Date, Convert.ToDateTime(param.dOldExpirydt.ToString("dd-MMM-yyyy")), ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_CLSCODE", OracleDbType.Char, listallcode[j].Code, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("AV_EXCDCODE", OracleDbType.Char, listallcode[j].GROUPCODE, ParameterDirection.Input));
                        // The new code sent in AV_NEWBRANCHCODE is the one that matches the trade
                        // type selected for this pass.
                        if (sBranch == StringHelper.strValues.SP_TRADE)
                        {
                            OracleParameter param6 = cmd.Parameters.Add(new OracleParameter("AV_NEWBRANCHCODE", OracleDbType.Char, listallcode[j].CNEWJOBBINGCODE, ParameterDirection.Input));
                        }
                        else if (sBranch == StringHelper.strValues.SP_DELIVERY)
                        {
                            OracleParameter param6 = cmd.Parameters.Add(new OracleParameter("AV_NEWBRANCHCODE", OracleDbType.Char, listallcode[j].CNEWDELIVERYCODE, ParameterDirection.Input));
                        }
                        else if (sBranch == StringHelper.strValues.SP_CARRYOVER)
                        {
                            OracleParameter param6 = cmd.Parameters.Add(new OracleParameter("AV_NEWBRANCHCODE", OracleDbType.Char, listallcode[j].CNEWCARRYCODE, ParameterDirection.Input));
                        }
                        else
                        {
                            OracleParameter param6 = cmd.Parameters.Add(new OracleParameter("AV_NEWBRANCHCODE", OracleDbType.Char, listallcode[j].CNEWTURNCODE, ParameterDirection.Input));
                        }

                        cmd.Parameters.Add(new OracleParameter("AV_BRANCH_CODE", OracleDbType.Char, sBranch, ParameterDirection.Input));

                        // AN_BRK_UPLOAD is 0 when an old code exists for this trade type, and 1
                        // when there is none. In that case AV_OLDBRANCHCODE is sent as an empty
                        // string.
                        if (sBranch == StringHelper.strValues.SP_TRADE)
                        {
                            OracleParameter param14 = cmd.Parameters.Add(new OracleParameter("AN_BRK_UPLOAD", OracleDbType.Int32, (!string.IsNullOrWhiteSpace(listallcode[j].COLDJOBBINGCODE) ? 0 : 1), ParameterDirection.Input));
                            OracleParameter param8 = cmd.Parameters.Add(new OracleParameter("AV_OLDBRANCHCODE", OracleDbType.Char, (!string.IsNullOrWhiteSpace(listallcode[j].COLDJOBBINGCODE) ? listallcode[j].COLDJOBBINGCODE : string.Empty), ParameterDirection.Input));
                        }
                        else if (sBranch == StringHelper.strValues.SP_DELIVERY)
                        {
                            cmd.Parameters.Add(new OracleParameter("AN_BRK_UPLOAD", OracleDbType.Int32, (!string.IsNullOrWhiteSpace(listallcode[j].COLDDELIVERYCODE) ? 0 : 1), ParameterDirection.Input));
                            OracleParameter param8 = cmd.Parameters.Add(new OracleParameter("AV_OLDBRANCHCODE", OracleDbType.Char, (!string.IsNullOrWhiteSpace(listallcode[j].COLDDELIVERYCODE) ? listallcode[j].COLDDELIVERYCODE : string.Empty), ParameterDirection.Input));
                        }
                        else if (sBranch == StringHelper.strValues.SP_CARRYOVER)
                        {

                            OracleParameter param14 = cmd.Parameters.Add(new OracleParameter("AN_BRK_UPLOAD", OracleDbType.Int32, (!string.IsNullOrWhiteSpace(listallcode[j].COLDCARRYCODE) ? 0 : 1), ParameterDirection.Input));
                            OracleParameter param8 = cmd.Parameters.Add(new OracleParameter("AV_OLDBRANCHCODE", OracleDbType.Char, (!string.IsNullOrWhiteSpace(listallcode[j].COLDCARRYCODE) ? listallcode[j].COLDCARRYCODE : string.Empty), ParameterDirection.Input));
                        }
                        else
                        {
                            cmd.Parameters.Add(new OracleParameter("AN_BRK_UPLOAD", OracleDbType.Int32, (!string.IsNullOrWhiteSpace(listallcode[j].COLDTURNCODE) ? 0 : 1), ParameterDirection.Input));
                            cmd.Parameters.Add(new OracleParameter("AV_OLDBRANCHCODE", OracleDbType.Char, (!string.IsNullOrWhiteSpace(listallcode[j].COLDTURNCODE) ? listallcode[j].COLDTURNCODE : string.Empty), ParameterDirection.Input));
                        }
                        OracleParameter param25 = cmd.Parameters.Add(new OracleParameter("AN_FILENAME", OracleDbType.Varchar2, fileName, ParameterDirection.Input));
                        OracleParameter param26 = cmd.Parameters.Add(new OracleParameter("AN_LOCATION", OracleDbType.Char, tcOutputlocation.DirPath, ParameterDirection.Input));
                        var res = cmd.ExecuteNonQuery();
                        message = "Sucessfully Saved";
                    }
                    j++;
                }
                // An empty code list commits nothing and still returns the success text.
                transaction.Commit();
                message = "Successfully Saved";
                transaction.Dispose();
                return message;
            }
            catch (Exception exH) { return exH.Message.ToString(); }
            finally
            {
                // This runs on success and on failure, so the connection set up in the constructor
                // is handed to DBConnection.Kill after every save.
                DBConnection.Kill(objconn);
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// Saves extra variations by book type and state, one procedure call per row of
        /// listextracode, all in one transaction. Returns the success text or the error message.
        /// </summary>
        public string SaveExtraVariatn(Model.GetDirPath tcOutputlocation, Model.modBrokerageVariation param, List<Model.AllCode> listextracode, List<Model.getClientlisttable> ListOffset = null, string filePath = "", string fileName = "")
        {
            OracleTransaction transaction = null;
            int nOfset;
            if (ListOffset != null && ListOffset.Count > 0)
            {
                nOfset = 0;
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + fileName, fileName, objconn);
                sError = objconn.gcErrormessage;
                if ((ErrorHelper.HasError(sError)))
                {
                    throw new System.Exception(sError);
                }
                ASCIIEncoding encode = new ASCIIEncoding();
            }
            else
            {
                nOfset = 1;
            }
            var cmd = default(DbCommand);
            var message = string.Empty;
            int nBranchCnt = 0; string empty = string.Empty;
            OracleCommand cmd1 = objconn.gcConn.CreateCommand();
            try
            {
                transaction = objconn.gcConn.BeginTransaction();
                int j = 0;
                while (j < listextracode.Count())
                {
                    // The same positional binding applies here: the Add order must match
                    // SP_BUSSCON_BRKVARI_EXT. The command is reused, so its parameters are cleared
                    // on each row.
                    cmd1.Parameters.Clear();
                    cmd1.CommandText = "SP_BUSSCON_BRKVARI_EXT";
                    cmd1.CommandType = CommandType.StoredProcedure;
                    cmd1.Transaction = transaction;
                    cmd1.Parameters.Add(new OracleParameter("AN_FIRMNO", OracleDbType.Varchar2, CurrUserObj.FirmNumber.Trim(), ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_FINYEAR", OracleDbType.Varchar2, CurrUserObj.FinancialYear, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_OPTION", OracleDbType.Int16, nOfset, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_COL_ELEMNT_PRSNT", OracleDbType.Int16, nBranchCnt, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_COL_ELEMNT_STRING", OracleDbType.Varchar2, empty, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_BRANCH_STRING", OracleDbType.Varchar2, empty, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_CONFRM_BRNCH_STR", OracleDbType.Varchar2, empty, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_OLD_SYBRANCHCODE", OracleDbType.Varchar2, empty, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_BRANCHCODESTRING", OracleDbType.Varchar2, empty, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_BRANCHSPCLBRKG", OracleDbType.Int16, param.nentireproducts, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_BRANCHBRKG", OracleDbType.Int16, ((param.nentireproducts == 0) ? param.nProductCodevalue : 0), ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AD_EXPIRY_DT", OracleDbType.Date, Convert.ToDateTime(param.dOldExpirydt.ToString("dd-MMM-yyyy")), ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_CLSCODE", OracleDbType.Varchar2, listextracode[j].Code, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_BOOKTYPE", OracleDbType.Varchar2, listextracode[j].BookType, ParameterDirection.Input));
                    // In this procedure AV_NEWBRANCHCODE takes the row's GROUPCODE, and the new
                    // jobbing code goes to AV_CLSCODE_REG.
                    cmd1.Parameters.Add(new OracleParameter("AV_NEWBRANCHCODE", OracleDbType.Varchar2, listextracode[j].GROUPCODE, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AV_CLSCODE_REG", OracleDbType.Varchar2, listextracode[j].CNEWJOBBINGCODE, ParameterDirection.Input));
                    cmd1.Parameters.Add(new OracleParameter("AN_ALLSTATEFLAG", OracleDbType.Int16, param.nentirestate, ParameterDirection.Input));
                    // A state is sent only when nentirestate is 0. Otherwise AV_STATE is an empty
                    // string.
                    cmd1.Parameters.Add(new OracleParameter("AV_STATE", OracleDbType.Varchar2, (param.nentirestate == 0 ? param.cstate : string.Empty), ParameterDirection.Input));
                    // Only the old jobbing code decides AN_BRK_UPLOAD here: 0 when it exists, 1
                    // when it is blank.
                    cmd1.Parameters.Add(new OracleParameter("AN_BRK_UPLOAD", OracleDbType.Int16, (!string.IsNullOrWhiteSpace(listextracode[j].COLDJOBBINGCODE) ? 0 : 1), ParameterDirection.Input));
                    OracleParameter param8 = cmd1.Parameters.Add(new OracleParameter("AV_OLDBRANCHCODE", OracleDbType.Varchar2, (!string.IsNullOrWhiteSpace(listextracode[j].COLDJOBBINGCODE) ? listextracode[j].COLDJOBBINGCODE : string.Empty), ParameterDirection.Input));
                    OracleParameter param25 = cmd1.Parameters.Add(new OracleParameter("AN_FILENAME", OracleDbType.Varchar2, fileName, ParameterDirection.Input));
                    OracleParameter param26 = cmd1.Parameters.Add(new OracleParameter("AN_LOCATION", OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));
                    var result = cmd1.ExecuteNonQuery();
                    j++;
                }
                transaction.Commit();
                message = "Saved Successfully";
                transaction.Dispose();
                return message;
            }
            catch (Exception exH) { return exH.Message.ToString(); }
            finally
            {
                DBConnection.Kill(objconn);
                if (cmd != null) cmd.Dispose();
            }
        }

    }
}
