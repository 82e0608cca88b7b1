using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.ServiceModel;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
namespace DAL
{
    /// <summary>
    /// Class of dalCodeChange
    /// </summary>
    public partial class dalCodeChange : DalDispose
    {
        /// <summary>
        /// Local variable of the Database
        /// </summary>
        Database mDatabase;
        /// <summary>
        /// Model user variable
        /// </summary>
        private modUser _CurrUserObj;
        /// <summary>
        /// Current date
        /// </summary>
        DateTime mstrdate;
        /// <summary>
        /// Exception variable
        /// </summary>
        private string mstrErr;
        /// <summary>
        /// Class library object holding the connection
        /// </summary>
        private Ldcommon.ldclasslibrary mobjLDclass = null;
        /// <summary>
        /// Result of the last operation
        /// </summary>
        private string strResult = string.Empty;
        /// <summary>
        /// Database command
        /// </summary>
        private DbCommand cmd = null;
        /// <summary>
        /// SQL statement
        /// </summary>
        private string mstrSQL = string.Empty;

        #region "Code change"
        /// <summary>
        /// Class of dalCodeChange
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalCodeChange(modUser vCurrUserObj)
        {
            mobjLDclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mDatabase = DBHelper.GetDatabase(CurrUserObj);
          string mstr= DBConnection.Initconnection(CurrUserObj, mobjLDclass, "");
            mstrdate = DateTime.ParseExact(DateTime.Now.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new CultureInfo("en-gb"));
        }
        /// <summary>
        /// Member variable _CurrUserObj
        /// </summary>
        private modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }
        /// <summary>
        /// Get constraints 
        /// </summary>
        /// <returns></returns>
        public DataTable GetCodeChangeConstraints()
        {
            string strCodeChangeConstraints = string.Empty;
            strCodeChangeConstraints = "select ROWID FROM LDMAST.tblcodechangeconstraints where nlock = '0'";
            DataTable DTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strCodeChangeConstraints, true);
            if (DTable != null && DTable.Rows.Count > 0)
            {
                return DTable;
            }
            else
            {
                throw new Exception("Earlier job is still inprogress please try later");
            }

        }
        /// <summary>
        /// Get code change update
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, String OptionName)
        {
            DataTable dt = new DataTable();
            string strResult = string.Empty;

            OracleTransaction trans = null;
            OracleCommand comm = new OracleCommand();
            trans = mobjLDclass.gcConn.BeginTransaction();
            comm.Parameters.Clear();
            comm.CommandType = CommandType.StoredProcedure;
            comm.Connection = mobjLDclass.gcConn;
            string StoredProc = string.Empty;
            string tcAggregC = string.Empty;
            int nOptionCode = 0;
            OracleParameter OracleFirmnumberparam = new OracleParameter("pnFirmnumber", OracleDbType.Char, 10);
            OracleParameter OracleFinyearparam = new OracleParameter("pnFinyear", OracleDbType.Char, 9);
            try
            {
                try
                {
                    DataTable dtcodechange = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select tbx_taskqueue from ldmast.tbl_taskqueue  where tbx_exe='FRMCLIENTCODECHNAGE' and closed_ts is null and trunc(inserted_ts)=trunc(sysdate)", true);
                    if (OptionName != "SCRIPCODESINGLE" && dtcodechange != null && dtcodechange.Rows.Count > 0 && Convert.ToString(dtcodechange.Rows[0][1]).Trim() != "Y" && Convert.ToString(dtcodechange.Rows[0][1]).Trim() != "S")
                    {
                        //CodeChange is processed in CodeChangeProcess, so if any parent or child process is still working, restrict to proceed code change
                        int ackey = Convert.ToInt32(dtcodechange.Rows[0][0]);
                        if (ackey > 900 && ackey < 2100)
                        {
                            throw new Exception("Daily Processing is currently In-Progress. Please try later.\n");
                        }
                    }

                    strResult = CheckClientCode(vCodeChangeParam, OptionName);
                    if (strResult == "Y")
                    {
                        if (OptionName == "CLIENTCODE")
                        {
                            StoredProc = "pkgchngulfeed.CodeChangeClient";
                            tcAggregC = "CodeChangeClient(" + vCodeChangeParam.DSTARTDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.DENDDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.COLDCLIENTCODE + "," + vCodeChangeParam.COLDBRANCHCODE + "," + vCodeChangeParam.CNEWBRANCHCODE;
                            nOptionCode = 1258;
                            OracleParameter OracleClientparam = new OracleParameter("pnClientcode", OracleDbType.Char, 10);
                            OracleParameter OracleBranchcodeparam = new OracleParameter("pcBranchcode", OracleDbType.Char, 4);
                            comm.Parameters.Add(OracleFirmnumberparam).Value = CurrUserObj.FirmNumber;
                            comm.Parameters.Add(OracleFinyearparam).Value = CurrUserObj.FinancialYear;
                            comm.Parameters.Add(OracleClientparam).Value = vCodeChangeParam.COLDCLIENTCODE;
                            comm.Parameters.Add(OracleBranchcodeparam).Value = vCodeChangeParam.CNEWBRANCHCODE;
                        }
                        else if (OptionName == "BRANCHCODE")
                        {
                            StoredProc = "pkgchngulfeed.CodeChangebranchclient";
                            tcAggregC = "CodeChangebranchclient(" + vCodeChangeParam.DSTARTDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.DENDDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.COLDCLIENTCODE + "," + vCodeChangeParam.COLDBRANCHCODE + "," + vCodeChangeParam.CNEWBRANCHCODE;
                            nOptionCode = 1964;
                            OracleParameter OracleBranchOldcodeparam = new OracleParameter("pcOldBranchcode", OracleDbType.Char, 4);
                            OracleParameter OracleBranchNewcodeparam = new OracleParameter("pcNewBranchcode", OracleDbType.Char, 4);
                            OracleParameter OracleClientparam = new OracleParameter("pnClientcode", OracleDbType.Char, 10);
                            comm.Parameters.Add(OracleFirmnumberparam).Value = CurrUserObj.FirmNumber;
                            comm.Parameters.Add(OracleFinyearparam).Value = CurrUserObj.FinancialYear;
                            comm.Parameters.Add(OracleBranchOldcodeparam).Value = vCodeChangeParam.COLDBRANCHCODE;
                            comm.Parameters.Add(OracleBranchNewcodeparam).Value = vCodeChangeParam.CNEWBRANCHCODE;
                            comm.Parameters.Add(OracleClientparam).Value = vCodeChangeParam.COLDCLIENTCODE;
                        }
                        else if (OptionName == "SCRIPCODESINGLE")
                        {
                            StoredProc = "pkgchngulfeed.codechangescrip";
                            tcAggregC = "codechangescrip(" + vCodeChangeParam.DSTARTDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.DENDDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.COLDSCRIPCODE  + "," + vCodeChangeParam.CNEWSCRIPCODE;
                            nOptionCode = 1558;
                            OracleParameter OracleOldScripparam = new OracleParameter("pcOLDSCRIPCD", OracleDbType.Char);
                            OracleParameter OracleNewScripparam = new OracleParameter("pcNEWSCRIPCD", OracleDbType.Char);
                            comm.Parameters.Add(OracleFirmnumberparam).Value = CurrUserObj.FirmNumber;
                            comm.Parameters.Add(OracleFinyearparam).Value = CurrUserObj.FinancialYear;
                            comm.Parameters.Add(OracleOldScripparam).Value = vCodeChangeParam.COLDSCRIPCODE;
                            comm.Parameters.Add(OracleNewScripparam).Value = vCodeChangeParam.CNEWSCRIPCODE;
                        }
                        else
                        {
                            StoredProc = "pkgchngulfeed.codechange";
                            tcAggregC = "codechange(" + vCodeChangeParam.DSTARTDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.DENDDATE.ToString("dd-MMM-yyyy") + "," + vCodeChangeParam.COLDCLIENTCODE + "," + vCodeChangeParam.CNEWCLIENTCODE;
                            nOptionCode = 41;
                            OracleParameter OracleClientOldparam = new OracleParameter("pcOldClientcode", OracleDbType.Char);
                            OracleParameter OracleClientNewparam = new OracleParameter("pcNewClientcode", OracleDbType.Char);
                            OracleParameter NetShortageExchangeParam = new OracleParameter("pcclientsetoff", OracleDbType.Char, 1);

                            comm.Parameters.Add(OracleFirmnumberparam).Value = CurrUserObj.FirmNumber;
                            comm.Parameters.Add(OracleClientOldparam).Value = vCodeChangeParam.COLDCLIENTCODE;
                            comm.Parameters.Add(OracleClientNewparam).Value = vCodeChangeParam.CNEWCLIENTCODE;
                            comm.Parameters.Add(NetShortageExchangeParam).Value = "";
                        }
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("frmclientcodechange", tcAggregC, nOptionCode, "", "", "", 0, true, 1);
                        comm.CommandText = StoredProc;
                        comm.ExecuteNonQuery();

                        if (OptionName == "CLIENTCODE")
                        {
                            mstrSQL = "SELECT errormessage FROM clientsplit_status";
                            mstrSQL += " WHERE codechangetype = 'CLIENT'";
                            mobjLDclass.moDataadapter = new OracleDataAdapter(mstrSQL, mobjLDclass.gcConn);
                            mobjLDclass.moDataadapter.Fill(dt);
                            if (dt.Rows.Count > 0)
                            {
                                strResult = "Client code change exists fail. Error Message = " + dt.Rows[0]["errormessage"].ToString();
                            }
                            else
                            {
                                UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                                trans.Commit();

                                strResult = "Success";
                            }
                        }
                        else
                        {
                            UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                            trans.Commit();
                            strResult = "Success";

                        }
                    }
                    else
                    {

                        strResult = "Earlier job is still inprogress please try later";

                    }
                }
                catch (Exception ex)
                {

                    if (OptionName == "CLIENTCODE")
                    {
                        mstrSQL = "SELECT errormessage FROM clientsplit_status";
                        mstrSQL += " WHERE codechangetype = 'CLIENT'";
                        mobjLDclass.moDataadapter = new OracleDataAdapter(mstrSQL, mobjLDclass.gcConn);
                        int inrows = mobjLDclass.moDataadapter.Fill(dt);
                        mstrErr = ex.Message;
                        // validate internal error message to fetch table data
                        if (ErrorHelper.HasError(mstrErr, out strResult))
                        {
                            if (dt.Rows.Count > 0)
                            {
                                strResult = "Client code change exists fail. Error Message = " + dt.Rows[0]["errormessage"].ToString();
                            }
                            else
                            {
                                //if proc failes before updating tblupdateprocess status, executing following procedure called UpdateCodeChangeStatus 
                                UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                                strResult = "Client code change exists fail. Error Message = " + strResult;
                            }
                        }
                    }
                    else
                    {
                        if (OptionName == "BRANCHCODE")
                        {
                            if (ex.Message.Contains("ORA-02291"))
                                strResult = "ORA-02291: integrity constraint (Parent Key not Found) violated (Newbranchcode is not avaialble in the master table)";
                            else
                                strResult += ex.Message;
                            return strResult;


                        }
                        strResult += ex.Message;
                        return strResult;

                    }
                }
            }
            catch (Exception exOuter)
            {
                XmlFileWriter.FileWrite("CodeChangeLog", "GetCodeChangeUpdate : " + mstrErr + Environment.NewLine + exOuter.Message + Environment.NewLine + exOuter.StackTrace);
                if (ErrorHelper.HasError(exOuter.Message, out strResult))
                    throw new Exception(strResult);
                trans.Rollback();
                return strResult;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strResult;
        }

        /// <summary>
        /// Update code change status
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <param name="OptionName"></param>
        public void UpdateCodeChangeStatus(ModClientCodeChange vCodeChangeParam, String OptionName)
        {
            try
            {
                if (OptionName == "CLIENTCODE")
                {
                    mstrSQL = "UPDATE LDMAST.tblupdateprocess SET cStatus = '" + vCodeChangeParam.CSTATUS + "', cRemarks = '" + vCodeChangeParam.CREMARKS + "'";
                    mstrSQL = mstrSQL + " WHERE nFirmNumber = " + CurrUserObj.FirmNumber + " AND nDone = 0 AND cUpdatetype IN ('CLIENT','CLIENTRECDEL')";
                    mstrSQL = mstrSQL + " AND corafilename = '" + vCodeChangeParam.COLDBRANCHCODE + "' AND nKey2 = '" + vCodeChangeParam.CNEWBRANCHCODE + "'";
                }
                else if (OptionName == "BRANCHCODE")
                {
                    mstrSQL = "UPDATE LDMAST.tblupdateprocess SET cStatus = '" + vCodeChangeParam.CSTATUS + "', cRemarks = '" + vCodeChangeParam.CREMARKS + "'";
                    mstrSQL = mstrSQL + " WHERE nFirmNumber = " + CurrUserObj.FirmNumber + " AND NDONE=0 AND CUPDATETYPE ='BRANCHCLIENT'";
                    mstrSQL = mstrSQL + " AND corafilename = '" + vCodeChangeParam.COLDBRANCHCODE + "' AND nKey2 = '" + vCodeChangeParam.CNEWBRANCHCODE + "'";
                }
                else if (OptionName == "SCRIPCODESINGLE")
                {
                    mstrSQL = "UPDATE LDMAST.tblupdateprocess SET CSTATUS = '" + vCodeChangeParam.CSTATUS + "', CREMARKS= '" + vCodeChangeParam.CREMARKS + "'";
                    mstrSQL = mstrSQL + " WHERE nFirmNumber = " + CurrUserObj.FirmNumber + " AND nDone = 0 AND cUpdatetype IN ('CLIENT','CLIENTRECDEL')";
                    mstrSQL = mstrSQL + " AND CUPDATETYPE ='SCRIP' AND NKEY1 = '" + vCodeChangeParam.COLDSCRIPCODE + "' AND NKEY2 = '" + vCodeChangeParam.CNEWSCRIPCODE + "'";
                }
                else
                {
                    mstrSQL = "UPDATE LDMAST.tblupdateprocess SET cStatus = '" + vCodeChangeParam.CSTATUS + "', cRemarks = '" + vCodeChangeParam.CREMARKS + "'";
                    mstrSQL = mstrSQL + " WHERE nFirmNumber = " + CurrUserObj.FirmNumber + " AND nDone = 0 AND cUpdatetype='BENEDEL' AND nKey1 = '" + vCodeChangeParam.COLDCLIENTCODE + "'";
                    mstrSQL = mstrSQL + " AND nKey2 = '" + vCodeChangeParam.CNEWCLIENTCODE + "' AND dEnddate = '" + mstrdate.ToString("dd-MMM-yyyy") + "'";
                }

                cmd = mDatabase.GetSqlStringCommand(mstrSQL);
                int numrows1 = mDatabase.ExecuteNonQuery(cmd);
                strResult = "Success";
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Check new branchcode
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        public string CheckBranchcode(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            DataTable dt = new DataTable();
            if (OptionName == "CLIENTCODE" || OptionName == "BRANCHCODE")
            {
                mstrSQL = "SELECT ROWID FROM LDMAST.TBLBRANCHCODE";
                mstrSQL = mstrSQL + " where nfirmnumber = " + mobjLDclass.gcFirmnumber + "";
                mstrSQL = mstrSQL + " AND CBRANCHCODE = '" + vCodeChangeParam.CNEWBRANCHCODE + "'";

                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    vCodeChangeParam.CREMARKS = "Success";
                }
                else
                {
                    vCodeChangeParam.CREMARKS = "This branch code not available";
                }

            }
            else
            {

                mstrSQL = "SELECT ROWID FROM LDMAST.TBLBRANCH";
                mstrSQL = mstrSQL + " where nfirmnumber = " + mobjLDclass.gcFirmnumber + "";
                mstrSQL = mstrSQL + " AND CSBBRANCHCODE = '" + vCodeChangeParam.CNEWSCRIPCODE + "'";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    vCodeChangeParam.CREMARKS = "Success";
                }
                else
                {
                    vCodeChangeParam.CREMARKS = "This branch code not available";
                }

            }
            return vCodeChangeParam.CREMARKS;

        }
        /// <summary>
        /// Checking the Old Branchcode
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <returns></returns>
        public string CheckOldBranchcode(ModClientCodeChange vCodeChangeParam)
        {
            DataTable dt = new DataTable();
            mstrSQL = "SELECT ROWID FROM LDMAST.TBLBRANCHCODE";
            mstrSQL = mstrSQL + " where nfirmnumber = " + mobjLDclass.gcFirmnumber + "";
            mstrSQL = mstrSQL + " AND CBRANCHCODE = '" + vCodeChangeParam.COLDBRANCHCODE + "'";

            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
            if (dt != null && dt.Rows.Count > 0)
            {
                vCodeChangeParam.CREMARKS = "Success";
            }
            else
            {
                vCodeChangeParam.CREMARKS = "This branch code not available";
            }


            return vCodeChangeParam.CREMARKS;

        }

        /// <summary>
        /// insert new branch code
        /// </summary>
        /// <param name="mInsertList"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        public string InsertBrCode(List<ModClientCodeChange> mInsertList, DateTime jobStartDate)
        {

            OracleCommand comm = mobjLDclass.gcConn.CreateCommand();
            OracleTransaction trans = null;
            string updateType = "BENEDEL";
            var clientCodeList = new List<string>();
            var tmpclientCodeList = new List<string>();
            var tmpnewbrandchange = new List<string>();
            var tmpoldbrandchange = new List<string>();
            var tmpchange = new List<string>();
            try
            { 
                for (int i = 0; i <= mInsertList.Count - 1; i++)
                {
                    var idx = clientCodeList.IndexOf(mInsertList[i].COLDCLIENTCODE);
                    if (idx < 0)
                    {
                        clientCodeList.Add(mInsertList[i].COLDCLIENTCODE);
                        tmpclientCodeList.Add(mInsertList[i].COLDCLIENTCODE);
                        tmpnewbrandchange.Add(mInsertList[i].CNEWBRANCHCODE);
                        tmpoldbrandchange.Add(mInsertList[i].COLDBRANCHCODE);
                        tmpchange.Add(mInsertList[i].CREMARKS);
                    }
                }

                comm.CommandType = System.Data.CommandType.Text;
                trans = mobjLDclass.gcConn.BeginTransaction();
                comm.Transaction = trans;
                OracleParameter lcClientCode = new OracleParameter("lcclientcode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcNewbr = new OracleParameter("lcNewbr", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcOldbr = new OracleParameter("lcOldbr", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcChange = new OracleParameter("lcChange", OracleDbType.Char, ParameterDirection.Input);

                string lcSQL = "";
                lcSQL = "INSERT INTO ldmast.tblupdateprocess ( nfirmnumber, nkey1, nkey2, ckey3,";
                lcSQL += " dstartdate, corafilename, cremarks, cupdatetype,";
                lcSQL += " cstatus, ntotal, ndone, nprogress ) ";
                lcSQL = lcSQL + "VALUES ( '" + CurrUserObj.FirmNumber + "', :lcclientcode, :lcNewbr, ";
                lcSQL = lcSQL + "'" + CurrUserObj.UserName + "', '" + jobStartDate.ToString("dd-MMM-yyyy") + "', :lcOldbr, :lcChange, '" + updateType + "', 'Y', 0, 0, 0 )";


                comm.CommandText = lcSQL;
                comm.CommandType = System.Data.CommandType.Text;
                comm.BindByName = true;
                comm.ArrayBindCount = Convert.ToInt32(clientCodeList.Count());
                lcClientCode.Value = tmpclientCodeList.ToArray();
                lcNewbr.Value = tmpnewbrandchange.ToArray();
                lcOldbr.Value = tmpoldbrandchange.ToArray();
                lcChange.Value = tmpchange.ToArray();
                comm.Parameters.Clear();
                var param = comm.Parameters.Add(lcClientCode);
                comm.Parameters.Add(lcNewbr);
                var param1 = comm.Parameters.Add(lcOldbr);
                comm.Parameters.Add(lcChange);
                var numRows = comm.ExecuteNonQuery();
                trans.Commit();


            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw ex;
            }
            return "Success";
        }

        /// <summary>
        /// Insert code change
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <param name="optionName"></param>
        /// <param name="jobStartDate"></param>
        /// <returns></returns>
        public string InsertCodeChange(ModClientCodeChange vCodeChangeParam, String optionName, DateTime jobStartDate)
        {
            try
            {
                string strUser = "";

                strResult = CheckClientCode(vCodeChangeParam, optionName);
                if (strResult == "Y")
                {

                    if (optionName == "CLIENTCODE")
                    {
                        strUser = "BENEDEL";
                        strResult = CheckBranchcode(vCodeChangeParam, optionName);
                        mstrSQL = "INSERT INTO ldmast.tblupdateprocess ( nfirmnumber, nkey1, nkey2, ckey3,";
                        mstrSQL += " dstartdate, corafilename, cremarks, cupdatetype,";
                        mstrSQL += " cstatus, ntotal, ndone, nprogress ) ";
                        mstrSQL = mstrSQL + "VALUES ( '" + CurrUserObj.FirmNumber + "', '" + vCodeChangeParam.COLDCLIENTCODE + "', ";
                        mstrSQL = mstrSQL + "'" + vCodeChangeParam.CNEWBRANCHCODE + "', '" + CurrUserObj.UserName + "', '" + jobStartDate.ToString("dd-MMM-yyyy") + "', '" + vCodeChangeParam.COLDBRANCHCODE + "', '" + vCodeChangeParam.CREMARKS + "', '" + strUser + "', 'Y', 0, 0, 0 )";

                    }
                    else if (optionName == "BRANCHCODE")
                    {
                        strUser = "BENEDEL";
                        strResult = CheckOldBranchcode(vCodeChangeParam);
                        strResult = CheckBranchcode(vCodeChangeParam, optionName);
                        mstrSQL = "INSERT INTO ldmast.tblupdateprocess ( nfirmnumber, nkey1, nkey2, ckey3,";
                        mstrSQL += " dstartdate, corafilename, cremarks, cupdatetype,";
                        mstrSQL += " cstatus, ntotal, ndone, nprogress ) ";
                        mstrSQL = mstrSQL + "VALUES ( '" + CurrUserObj.FirmNumber + "', '" + vCodeChangeParam.COLDCLIENTCODE + "', ";
                        mstrSQL = mstrSQL + "'" + vCodeChangeParam.CNEWBRANCHCODE + "', '" + CurrUserObj.UserName + "', '" + jobStartDate.ToString("dd-MMM-yyyy") + "', '" + vCodeChangeParam.COLDBRANCHCODE + "', '" + vCodeChangeParam.CREMARKS + "', '" + strUser + "', 'Y', 0, 0, 0 )";
                    }
                    else if (optionName == "SCRIPCODESINGLE")
                    {
                        strUser = "BENEDEL";

                        strResult = CheckClientCode(vCodeChangeParam, optionName);
                        strResult = CheckBranchcode(vCodeChangeParam, optionName);
                        mstrSQL = "INSERT INTO ldmast.tblupdateprocess ( nfirmnumber, nkey1, nkey2, ckey3,";
                        mstrSQL += " dstartdate, cremarks, cupdatetype,";
                        mstrSQL += " cstatus, ntotal, ndone, nprogress ) ";
                        mstrSQL = mstrSQL + "VALUES ( '" + CurrUserObj.FirmNumber + "', '" + vCodeChangeParam.COLDSCRIPCODE + "', ";
                        mstrSQL = mstrSQL + "'" + vCodeChangeParam.CNEWSCRIPCODE + "', '" + CurrUserObj.UserName + "', '" + jobStartDate.ToString("dd-MMM-yyyy") + "', '" + vCodeChangeParam.CREMARKS + "', '" + strUser + "', 'Y', 0, 0, 0 )";
                    }
                    else
                    {

                        mstrSQL = "INSERT INTO ldmast.tblupdateprocess ( nfirmnumber, nkey1, nkey2, ckey3,";
                        mstrSQL += " dstartdate, corafilename,";
                        mstrSQL += " cstatus, ntotal, ndone, nprogress ) ";
                        mstrSQL = mstrSQL + "VALUES ( '" + CurrUserObj.FirmNumber + "', '" + vCodeChangeParam.COLDCLIENTCODE + "', ";
                        mstrSQL = mstrSQL + "'" + vCodeChangeParam.CNEWCLIENTCODE + "', '" + CurrUserObj.UserName + "', '" + mstrdate.ToString("dd-MMM-yyyy") + "', '" + vCodeChangeParam.COLDCLIENTCODE + "', 'Y', 0, 0, 0 )";
                    }

                    cmd = mDatabase.GetSqlStringCommand(mstrSQL);
                    mDatabase.ExecuteNonQuery(cmd);

                    strResult = "Process Started!";
                }
                else
                {

                    strResult = "Earlier job is still inprogress please try later";

                }

            }
            catch (Exception ex)
            {

                strResult = ex.Message.ToString();
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strResult;
        }

        /// <summary>
        /// Get client code
        /// </summary>
        /// <param name="OptionName"></param>
        /// <param name="JobStartDate"></param>
        /// <param name="JobEndDate"></param>
        /// <returns></returns>
        public DataTable GetClientCode(String OptionName, string JobStartDate, string JobEndDate)
        {
            string jobstatus = string.Empty;
            if (OptionName == "CLIENTCODE")
            {
                jobstatus = "SELECT A.NKEY1, A.NKEY2, A.DSTARTDATE, A.DENDDATE, CASE WHEN A.CSTATUS IS NULL THEN '' ELSE A.CSTATUS || '~ ' || A.CREMARKS END AS STATUS FROM LDMAST.tblupdateprocess A WHERE A.NFIRMNUMBER=" + CurrUserObj.FirmNumber + " AND A.CUPDATETYPE IN ('CLIENT','CLIENTRECDEL') AND TRUNC(A.DSTARTDATE) >= '" + JobStartDate.Substring(0, 10) + "' AND TRUNC(A.DENDDATE) <= '" + JobEndDate.Substring(0, 10) + "'";
            }
            else if (OptionName == "BRANCHCODE")
            {
                jobstatus = "SELECT A.NKEY1, A.NKEY2, A.DSTARTDATE, A.DENDDATE, CASE WHEN A.CSTATUS IS NULL THEN '' ELSE A.CSTATUS || '~ ' || A.CREMARKS END AS STATUS FROM LDMAST.tblupdateprocess A WHERE A.NFIRMNUMBER=" + CurrUserObj.FirmNumber + " AND TRUNC(A.DSTARTDATE) >= '" + JobStartDate.Substring(0, 10) + "' AND TRUNC(A.DENDDATE) <= '" + JobEndDate.Substring(0, 10) + "' AND A.CUPDATETYPE='BRANCHCLIENT'";
            }
            else if (OptionName == "SCRIPCODESINGLE")
            {
                jobstatus = "SELECT A.NKEY1 AS CCOADEFINECODE, A.NKEY2, A.DSTARTDATE, A.DENDDATE, CASE WHEN A.CSTATUS IS NULL THEN '' ELSE A.CSTATUS || '~ ' || A.CREMARKS END AS STATUS FROM LDMAST.tblupdateprocess A WHERE A.NFIRMNUMBER=" + CurrUserObj.FirmNumber + " AND TRUNC(A.DSTARTDATE) >= '" + JobStartDate.Substring(0, 10) + "' AND TRUNC(A.DENDDATE) <= '" + JobEndDate.Substring(0, 10) + "' AND A.CUPDATETYPE='SCRIP'";
            }
            else
            {
                jobstatus = "SELECT A.NKEY1 AS CAR_CLIENTCODE, A.NKEY2 AS CAR_NEWCLIENTCODE, A.DSTARTDATE, A.DENDDATE, CASE WHEN A.CSTATUS IS NULL THEN '' ELSE A.CSTATUS || '~ ' || A.CREMARKS END AS STATUS FROM LDMAST.tblupdateprocess A WHERE A.NFIRMNUMBER=" + CurrUserObj.FirmNumber + " AND TRUNC(A.DSTARTDATE) >= '" + JobStartDate.Substring(0, 10) + "' AND TRUNC(A.DENDDATE) <= '" + JobEndDate.Substring(0, 10) + "' AND A.CUPDATETYPE='BENEDEL'";
            }
            DataTable DTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(jobstatus, true);
            if (DTable != null && DTable.Rows.Count > 0)
            {
                return DTable;
            }
            else
            {

                throw new Exception("No Records Found");
            }
        }
        /// <summary>
        /// Method for data reteriveal
        /// </summary>
        /// <param name="tcStartDate"></param>
        /// <param name="tcEndDate"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        public DataTable GetDetailsfromtblbrchreq(DateTime tcStartDate, DateTime tcEndDate, string OptionName)
        {
            DataTable DTable = null;
            string tcAggregC = string.Empty;
            int tcOptionCd = 0;
            string mstrSQL = string.Empty;
            try
            {
                if (OptionName == "CLIENTCODE")
                {
                    tcAggregC = "Select Path.tblmonthbkoffflwpar(" + tcStartDate.ToString("dd-MMM-yyyy") + "," + tcEndDate.ToString("dd-MMM-yyyy") + ")";
                    tcOptionCd = 1258;
                    mstrSQL = "SELECT TRUNC(b.dtrntime) AS dtrdate, decode(b.ctrnaction,'SPLT','Client Split','Client Code Change') as ctrnaction, b.cautho, b.cpartymastcode,";
             mstrSQL +=  " b.coldclientcode, b.coldbranchcode, c.cbranchname as colbrcodename, b.cnewclientcode, b.cnewbranchcode, f.cbranchname as ccbrcodename, b.ntrnopr, b.ccomments, b.ctrnid ";
         mstrSQL +=   " FROM ldmast.tblbrchreq b LEFT JOIN ldmast.tblbranch c ON b.nfirmnumber = c.nfirmnumber";
         mstrSQL +=   " and b.coldbranchcode = c.cbranchcode";
         mstrSQL +=   " LEFT JOIN ldmast.tblbranch f ON b.nfirmnumber = f.nfirmnumber";
         mstrSQL +=   " and b.cnewbranchcode = f.cbranchcode";
         mstrSQL +=   " WHERE (b.ctrnaction = 'CLNT' or b.ctrnaction = 'CLSPLT')";
         mstrSQL +=   mobjLDclass.Loginoperatorfilter("b", "ntrnopr", 1, true);
         mstrSQL = mstrSQL + " and trunc(b.dtrntime) between '" + tcStartDate.ToString("dd-MMM-yyyy") + "' and '" + tcEndDate.ToString("dd-MMM-yyyy") + "'";
                }
                else if (OptionName == "BRANCHCODE")
                {
                    tcAggregC = "Select path.Tblmonthbkoffflwpar('" + tcStartDate.ToString("dd-MMM-yyyy") + "','" + tcEndDate.ToString("dd-MMM-yyyy") + "')";
                    tcOptionCd = 1964;
                    mstrSQL = "Select Trunc(B.Dtrntime) as Dtrdate,decode(b.ctrnaction,'BRSPLT','Branch Split','Branch Code Change') as ctrnaction,B.Cautho,B.Cpartymastcode,";
             mstrSQL +=   "B.Coldclientcode,B.Coldbranchcode, c.cbranchname as colbrcodename,B.Cnewclientcode,B.Cnewbranchcode, f.cbranchname as ccbrcodename,B.Ntrnopr, B.Ccomments,B.Ctrnid ";
             mstrSQL +=    " From Ldmast.Tblbrchreq B Left Join Ldmast.Tblbranch c on B.Nfirmnumber = c.Nfirmnumber";
             mstrSQL +=    " And B.Coldbranchcode = C.Cbranchcode";
             mstrSQL +=    " Left Join Ldmast.Tblbranch f on B.Nfirmnumber = f.Nfirmnumber And B.Cnewbranchcode = F.Cbranchcode";
             mstrSQL +=    " Where (b.ctrnaction in ('BRCLNT','BROLDC','BRCD')";
             mstrSQL +=    " or c.cbranchstatus = 'N' OR F.CBRANCHACTYPE IN('Y')";
             mstrSQL +=    "  or f.cbranchstatus = 'N' Or F.CBRANCHACTYPE IN('Y'))";
             mstrSQL +=    mobjLDclass.Loginoperatorfilter("B", "Ntrnopr", 1, true);
         mstrSQL = mstrSQL + " and trunc(b.dtrntime) between '" + tcStartDate.ToString("dd-MMM-yyyy") + "' and '" + tcEndDate.ToString("dd-MMM-yyyy") + "'";

                }
                else if (OptionName == "SCRIPCODESINGLE")
                {
                    tcAggregC = "Select path.Tblmonthbkoffflwpar('" + tcStartDate.ToString("dd-MMM-yyyy") + "', '" + tcEndDate.ToString("dd-MMM-yyyy") + "')";
                    tcOptionCd = 1558;
                    mstrSQL = "Select Trunc(b.dtrntime) as Dtrdate,decode(b.ctrnaction,'SCRP','Scrip Setoff','Script Change') as ctrnaction,B.Cautho,B.Cpartymastcode,";
             mstrSQL +=   "B.Coldclientcode,B.Coldbranchcode, c.cbranchname as colbrcodename,B.Cnewclientcode,B.Cnewbranchcode, f.cbranchname as ccbrcodename,B.Ntrnopr, B.Ccomments,B.Ctrnid ";
             mstrSQL +=    " From Ldmast.Tblbrchreq B Left Join Ldmast.Tblbranch c on B.Nfirmnumber = c.Nfirmnumber And B.Coldbranchcode = C.Cbranchcode";
             mstrSQL +=    " Left Join Ldmast.Tblbranch f on B.Nfirmnumber = f.Nfirmnumber And B.Cnewbranchcode = F.Cbranchcode" + " " ;
             mstrSQL +=    " Where ctrnaction in ('SCRP','SCRPCHNG')";
             mstrSQL = mstrSQL + " and trunc(b.dtrntime) between '" + tcStartDate.ToString("dd-MMM-yyyy") + "' and '" + tcEndDate.ToString("dd-MMM-yyyy") + "'";

                }
                else
                {
                    tcAggregC = "Select path.Tblmonthbkoffflwpar('" + tcStartDate.ToString("dd-MMM-yyyy") + "', '" + tcEndDate.ToString("dd-MMM-yyyy") + "')";
                    tcOptionCd = 41;
                    mstrSQL = "Select Trunc(b.dtrntime) as Dtrdate,decode(b.ctrnaction,'CIND','Client independed Changes','Client Change') as ctrnaction,B.Cautho,B.Cpartymastcode,";
             mstrSQL +=   "B.Coldclientcode,B.Coldbranchcode, c.cbranchname as colbrcodename,B.Cnewclientcode,B.Cnewbranchcode, f.cbranchname as ccbrcodename,B.Ntrnopr, B.Ccomments,B.Ctrnid ";
             mstrSQL +=    " From Ldmast.Tblbrchreq B Left Join Ldmast.Tblbranch c on B.Nfirmnumber = c.Nfirmnumber And B.Coldbranchcode = C.Cbranchcode";
             mstrSQL +=    " Left Join Ldmast.Tblbranch f on B.Nfirmnumber = F.Nfirmnumber And B.Cnewbranchcode = F.Cbranchcode";
             mstrSQL +=    " Where (ctrnaction in ('CIND','CBENE','BENE') or (ctrnaction in ('CINDINV','CINDINV') and ccomments like '%CRM%'))";
             mstrSQL +=    mobjLDclass.Loginoperatorfilter("B", "Ntrnopr", 1, true);
             mstrSQL = mstrSQL + " and trunc(b.dtrntime) between '" + tcStartDate.ToString("dd-MMM-yyyy") + "' and '" + tcEndDate.ToString("dd-MMM-yyyy") + "'";
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory("FRMOFFLINFLEXMG", tcAggregC, tcOptionCd, "VIEW", "", "", 0, true,1);
                DTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
                string strError = mobjLDclass.gcErrormessage;
                if (ErrorHelper.HasError(strError))
                    throw new FaultException(strError);
                if (DTable.Rows.Count > 0)
                {
                    return DTable;

                }
                else
                {
                    throw new Exception("No Records Found");
                }

            }
            finally
            {
                DBConnection.Kill(mobjLDclass);
            }
        }
        #endregion

        #region "Code Change"

        /// <summary>
        /// Check client code
        /// </summary>
        /// <param name="vCodeChangeParam"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        public string CheckClientCode(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            DataTable dt = new DataTable();
            string strErrorExecuting = string.Empty;
            if (OptionName == "SCRIPCODESINGLE")
            {
                mstrSQL = "SELECT ROWID FROM LDMAST.tblcmpny";
                mstrSQL = mstrSQL + " where nfirmnumber = " + mobjLDclass.gcFirmnumber + "";
                mstrSQL = mstrSQL + " AND CSCRIP = '" + vCodeChangeParam.COLDSCRIPCODE + "'";
            }
            else
            {
                if (OptionName == "BRANCHCODE") strErrorExecuting = " AND NVL(A.DISPLAY, ' ') NOT LIKE '%Executing Branch Code Change%'"; else strErrorExecuting = " AND NVL(A.DISPLAY, ' ') NOT LIKE '%Executing Code Change%'";
                mstrSQL = "Select ROWID FROM (Select a.rowid, a.nfirmnumber, a.cclicode, a.noperator, (SELECT CASE WHEN CSTATUS IS NULL THEN '' ELSE CSTATUS || '~ ' || CREMARKS END  FROM LDMAST.tblupdateprocess WHERE NFIRMNUMBER=a.NFIRMNUMBER AND NDONE=0 AND CUPDATETYPE IN ('CLIENT','CLIENTRECDEL') AND NKEY1 = a.CCLICODE";
                mstrSQL += " UNION SELECT 'Y' As DISPLAY FROM DUAL WHERE NOT EXISTS(SELECT CASE WHEN CSTATUS IS NULL THEN '' ELSE CSTATUS || '~ ' || CREMARKS END  FROM LDMAST.tblupdateprocess WHERE NFIRMNUMBER=a.NFIRMNUMBER AND NDONE=0 AND NKEY1 = a.CCLICODE AND CUPDATETYPE ='BENEDEL')) AS DISPLAY FROM LDMAST.tblclient a) A";
                mstrSQL = mstrSQL + " WHERE  A.NFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                mstrSQL = mstrSQL + " AND A.CCLICODE = '" + vCodeChangeParam.COLDCLIENTCODE.Trim() + "'";
                mstrSQL += mobjLDclass.Loginoperatorfilter("A", "NOPERATOR", 1, true);
                mstrSQL += strErrorExecuting;
                mstrSQL += " AND A.DISPLAY IS NOT NULL";
            }
            DataTable DTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
            if (DTable != null && DTable.Rows.Count > 0)
            {

                vCodeChangeParam.CREMARKS = "Y";
            }
            else
            {

                vCodeChangeParam.CREMARKS = "Earlier job is still inprogress please try later";
            }

            return vCodeChangeParam.CREMARKS;
        }



        /// <summary>
        /// Get scrip code
        /// </summary>
        /// <param name="tcSubString"></param>
        /// <returns></returns>
        public DataTable getScripCode(string tcSubString)
        {
            int nType = 8;
            string tcImpString = string.Empty;
            DataTable dt = new DataTable();
            AldeRia.ldclasslibrary nsecompanyuniqNotin = new AldeRia.ldclasslibrary();
            string tcMainString, tcExt = "";
            tcMainString = "";
            tcExt = "";

            dt = nsecompanyuniqNotin.getcompanylisttable(nType, 0, tcMainString, tcExt, tcImpString, tcSubString, this.mobjLDclass);
            return dt;
        }

        #endregion

        #region "Code Change Status"

        /// <summary>
        /// Loads the details of the given client codes through a work table
        /// </summary>
        /// <param name="clientCodes"></param>
        /// <param name="optionName"></param>
        /// <returns></returns>
        private DataTable GetCodeChangeDetails(List<ModClientCodeChange> clientCodes, string optionName)
        {
            var clientCodeList = new List<string>();
            OracleCommand comm;
            OracleTransaction trans;
            OracleParameter lcClientCode;
            string lcSQL;
            DataTable dtDetails;
            for (int i = 0; i <= clientCodes.Count - 1; i++)
            {
                var idx = clientCodeList.IndexOf(clientCodes[i].COLDCLIENTCODE);
                if (idx < 0)
                {
                    clientCodeList.Add(clientCodes[i].COLDCLIENTCODE);
                }
            }
            comm = mobjLDclass.gcConn.CreateCommand();
            trans = null;
            comm.CommandType = CommandType.Text;
            trans = mobjLDclass.gcConn.BeginTransaction();
            comm.Transaction = trans;
            lcClientCode = new OracleParameter("lcclientcode", OracleDbType.Char, 10, ParameterDirection.Input);
            lcSQL = "INSERT INTO path.tblcodechange (cclicode) VALUES (:lcclientcode)";
            comm.CommandText = lcSQL;
            comm.CommandType = CommandType.Text;
            comm.BindByName = true;
            comm.ArrayBindCount = Convert.ToInt32(clientCodeList.Count());
            lcClientCode.Value = clientCodeList.ToArray();
            comm.Parameters.Clear();
            comm.Parameters.Add(lcClientCode);
            comm.ExecuteNonQuery();
            comm.CommandText = "UPDATE path.tblcodechange SET cclicode = TRIM(cclicode)";
            comm.Parameters.Clear();
            comm.ArrayBindCount = 0;
            comm.CommandType = CommandType.Text;
            int numRows = comm.ExecuteNonQuery();
            dtDetails = new DataTable();
            if (optionName == "CLIENTCODE")
            {
                lcSQL = "SELECT a.CCLICODE, b.CACNAME, b.CBRANCHCODE, c.CBRANCHNAME FROM path.tblcodechange a";
                lcSQL += " INNER JOIN LDMAST.TBLCLIENT b ON a.CCLICODE = b.CCLICODE LEFT JOIN LDMAST.TBLBRANCH c ON b.NFIRMNUMBER = c.NFIRMNUMBER AND b.CBRANCHCODE = c.CBRANCHCODE";
                lcSQL = lcSQL + " WHERE b.NFIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY a.CCLICODE";
            }
            else
            {
                lcSQL = "SELECT b.CCLICODE AS CNEWCLICODE, b.CACNAME AS CEXISTACNAME FROM path.tblcodechange a INNER JOIN LDMAST.TBLCLIENT b ON a.CCLICODE = b.CCLICODE";
                lcSQL = lcSQL + " WHERE b.NFIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY b.CCLICODE";
            }
            mobjLDclass.moDataadapter = new OracleDataAdapter(lcSQL, mobjLDclass.gcConn);
            mobjLDclass.moDataadapter.Fill(dtDetails);
            return dtDetails;
        }

        /// <summary>
        /// Get details for import
        /// </summary>
        /// <param name="OptionName"></param>
        /// <param name="mClientCodes"></param>
        /// <returns></returns>
        public List<ModClientCodeChange> GetdetailsforImport(string OptionName, List<ModClientCodeChange> mClientCodes)
        {
            string cClient = string.Empty;
            DataTable dt = null;
            try
            {
                if (OptionName == "CLIENTCODE")
                {
                    string commandtxt = "SELECT CCLICODE,CACNAME,CBRANCHCODE,CBRANCHNAME FROM path.tblcodechange";

                    new dalLDClassLibrary(CurrUserObj).OptionHistory("frmclientcodechange", commandtxt, 1258, "VIEW", "", "", 0, true, 1);
                    DataTable DTable = GetCodeChangeDetails(mClientCodes, OptionName);

                    foreach (var client in mClientCodes)
                    {
                        var c = DTable.AsEnumerable().FirstOrDefault(cd => cd.Field<string>("CCLICODE").Trim() == client.COLDCLIENTCODE.Trim());
                        if (c != null)
                        {
                            client.COLDCLIENTNAME = c["CACNAME"].ToString();
                            client.COLDBRANCHCODE = c["CBRANCHCODE"].ToString();
                            client.COLDBRANCHNAME = c["CBRANCHNAME"].ToString();
                        }
                    }

                }
                else if (OptionName == "SCRIPCODESINGLE")
                {
                    string commandtxt = "SELECT CSCRIP,CCOMPANY FROM LDMAST.TBLCMPNY";

                    new dalLDClassLibrary(CurrUserObj).OptionHistory("frmclientcodechange", commandtxt, 1558, "VIEW", "", "", 0, true, 1);
                    for (int i = 0; i < mClientCodes.Count; i++)
                    {

                        cClient = "SELECT CCOMPANY FROM LDMAST.TBLCMPNY";
                        cClient = cClient + " where nfirmnumber = " + CurrUserObj.FirmNumber + " AND CSCRIP = '" + mClientCodes[i].COLDSCRIPCODE.ToString().ToUpperInvariant() + "'";

                        dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cClient, true);
                        if (dt.Rows.Count > 0)
                        {
                            mClientCodes[i].COLDSCRIPNAME = dt.Rows[0]["CCOMPANY"].ToString();
                        }
                    }

                }
                else
                {
                    string commandtxt = "SELECT CEXISTCLICODE,CEXISTACNAME,CNEWCLICODE,CNEWACNAME FROM PATH.TBLCODECHANGE";

                    new dalLDClassLibrary(CurrUserObj).OptionHistory("frmclientcodechange", commandtxt, 41, "VIEW", "", "", 0, true, 1);
                    DataTable DTable = GetCodeChangeDetails(mClientCodes, OptionName);

                    foreach (var client in mClientCodes)
                    {
                        var c = DTable.AsEnumerable().FirstOrDefault(cd => cd.Field<string>("CNEWCLICODE").Trim() == client.CNEWCLIENTCODE.Trim());
                        if (c != null)
                        {
                            client.COLDCLIENTNAME = Convert.ToString(c["CEXISTACNAME"]);
                        }
                    }
                }
                return mClientCodes;
            }
            finally
            {
                DBConnection.Kill(mobjLDclass);
            }
        }

        #endregion

        /// <summary>
        /// Get the account type of the branch
        /// </summary>
        /// <param name="lcbranchCode"></param>
        /// <returns></returns>
        public string CheckActiveBranch(String lcbranchCode)
        {
            DataTable dt = null;
            string strBranchType = string.Empty;

            try
            {
                string mstrSQL = "SELECT CBRANCHACTYPE FROM LDMAST.TBLBRANCH WHERE CBRANCHCODE = '" + lcbranchCode + "' AND  NFIRMNUMBER = " + CurrUserObj.FirmNumber + "";

                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
                if (dt.Rows.Count > 0)
                {
                    strBranchType = dt.Rows[0]["CBRANCHACTYPE"].ToString();
                }

                string strError = mobjLDclass.gcErrormessage;
                if (ErrorHelper.HasError(strError))
                    throw new FaultException(strError);
            }
            finally
            {
                DBConnection.Kill(mobjLDclass);
            }
            return strBranchType;



        }

        /// <summary>
        /// Search the client and broker accounts
        /// </summary>
        /// <param name="tcMainString"></param>
        /// <param name="tcSubString"></param>
        /// <returns></returns>
        public DataTable SearchAccountTable(string tcMainString, string tcSubString)
        {
            DataTable DTable = null;
            //create statement for retrieveing records from table
            string mstrSQL = string.Empty;
            string strError = string.Empty;
            try
            {
                string strEntryFilter = " AND P.CENTRYTYPE <> 'D'";
                string[] subStrings = tcSubString.Split(new string[] { "~" }, StringSplitOptions.None);
                if (subStrings.Count() > 1)
                {
                    strEntryFilter = "";
                }
                mstrSQL += @"SELECT CLIENT1.NFIRMNUMBER,NVL(CLIENT1.CCLICODE, '') AS CCLICODE, NVL(CLIENT1.CACNAME, '') AS CACNAME, ";
                mstrSQL += @"NVL(CLIENT1.CBRANCHCODE, '') AS CBRANCHCODE, CLIENT1.CBILLPRINT,CLIENT1.CSTATUS ";
                mstrSQL += @"FROM (SELECT P.NFIRMNUMBER,P.CCLICODE,P.CACNAME,P.CBRANCHCODE,";
                mstrSQL += @"0 AS CSTATUS,P.CSETTDEFAULT AS CBILLPRINT ";
                mstrSQL += "FROM LDMAST.VW_CLIENTCODECHANGESEARCH P";
                mstrSQL = mstrSQL + " WHERE P.NFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" + strEntryFilter + " ";
                mstrSQL += @" UNION ALL select p.nfirmnumber,p.ccode,p.ccompanyname, '','0' as cstatus,p.cbillprint from finasys.tblbroker p";
                mstrSQL += " )  CLIENT1 WHERE CLIENT1.CCLICODE IS NOT NULL";
                this.mstrSQL += mobjLDclass.Loginoperatorfilter("P", "NOPERATOR", 1, true);
                if (!string.IsNullOrEmpty(subStrings[0]))
                {
                    mstrSQL = mstrSQL + " " + subStrings[0] + " ";
                }
                if (!string.IsNullOrEmpty(tcMainString))
                {
                    mstrSQL = mstrSQL + " AND COALESCE(CLIENT1.CACNAME,'') like '%" + tcMainString + "%'";
                }

                DTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mstrSQL, true);
                strError = mobjLDclass.gcErrormessage;
                if (ErrorHelper.HasError(strError))
                {
                    throw new Exception(strError);
                }
                if (DTable == null || DTable.Rows.Count <= 0)
                {
                    throw new Exception("No records found in the search");
                }
            }
            finally
            {
                DBConnection.Kill(mobjLDclass);
            }
            //return the datatable retrieved
            return DTable;
        }
    }

}
