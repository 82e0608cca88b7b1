using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;


namespace DAL
{
    public partial class dalCategoryMaster : DalDispose
    {
        private Database _objDatabase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        private string vMessage;
        Ldcommon.ldclasslibrary objClass = null;
        public dalCategoryMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            objClass = new ldclasslibrary();
            _objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj,objClass,"");
        }

        private Model.modUser CurrUserObj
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
        public string getApprovedPerson()
        {
            string vsqlCategory = string.Empty;
            vsqlCategory = "SELECT p.nprovider_id,P.CREGIONALHEAD,P.CRMCHEAD,P.CCEOHEAD,P.CSTOCKHEAD From investordb.Token_Providers p where P.CINACTIVE='N' and p.cfirmnumber=";
            vsqlCategory += "'" + CurrUserObj.FirmNumber + "'";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERIC", "View Approved Persons", 2292, "A", "", "", 0, true, 1);
            return vsqlCategory;
        }
        public string CategoryQuiry()
        {
            string vsqlCategory = string.Empty;
            vsqlCategory = "SELECT ICCATEGORYCODE,icsubcategorycode,ICCATEGORYDESCRIPTION,ICSCHEME FROM SETT.CATEGORY_MASTER where cinactive = 'N'";
            vsqlCategory += "and cfirmnumber=" + "'" + CurrUserObj.FirmNumber + "'";
            vsqlCategory += " ORDER BY ICCATEGORYCODE ASC";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERIC", "View Category Master", 1934, "A", "", "", 0, true, 1);
            return vsqlCategory;
        }
        public string getChequeStatus()
        {
            string vsqlchequestatus = string.Empty;
            vsqlchequestatus = "select RETURNCODE,STATUS1,STATUS2,STATUS3,FINALSTATUS,DEFAULTSTATUS from SETT.RETURNBOUNCED_MASTER where cinactive = 'N'";
                        vsqlchequestatus += " and cfirmnumber=" + "'" + CurrUserObj.FirmNumber + "'";
                                                    vsqlchequestatus += " ORDER BY RETURNCODE ASC";
            return vsqlchequestatus;
        }
        public string InsertUpdateAppPerson(int Noptionprovider, string Cregionhead, string Crmchead, string Cceohead, string Cstockhead, string UserAction)
        {
            string vMessage = "0";
            string strQry = string.Empty;
            OracleTransaction trans = null;
            trans = objClass.gcConn.BeginTransaction();

            OracleCommand cmd = objClass.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = trans;
            cmd.BindByName = true;

            try
            {
                string ssql = "insert into MULTIBROKER.OPTION_HISTORY (RUNAT,SSQL,INOPTION,cfirmnumber, CLIENTIP, SERVERIP, CLIENTPORT, ISEXEVIEW, USERID ) VALUES (sysdate, '" 
                    + "Option provider codes : " + Noptionprovider + " , parameter action" + (UserAction == "E" ? "Add" : (UserAction == "M" ? "Edit" : "Delete"));
                int intOption = 2292;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERIC", ssql, intOption, "A", "", "", 0, true, 1);

                if (UserAction == "E")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(nprovider_id) from Investordb.Token_Providers WHERE nprovider_id = :nprovider_id and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("nprovider_id", Noptionprovider);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 0)
                    {
                        strQry = string.Empty;
                        strQry += "INSERT INTO investordb.Token_Providers (";
                        strQry += "CFIRMNUMBER,nprovider_id,CREGIONALHEAD,CRMCHEAD,CCEOHEAD,CSTOCKHEAD";
                        strQry += ") VALUES (";
                        strQry = strQry + ":cfirmnumber,:nprovider_id,:cregionalhead,:crmchead,:cceohead,:cstockhead)";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        cmd.Parameters.Add("nprovider_id", Noptionprovider);
                        cmd.Parameters.Add("cregionalhead", Cregionhead);
                        cmd.Parameters.Add("crmchead", Crmchead);
                        cmd.Parameters.Add("cceohead", Cceohead);
                        cmd.Parameters.Add("cstockhead", Cstockhead);
                        int vCnt1 = cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("Option Provider already Exists.");                    }
                }

                if (UserAction == "M")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(nprovider_id) from Investordb.Token_Providers WHERE nprovider_id = :nprovider_id and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("nprovider_id", Noptionprovider);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 1)
                    {
                        strQry = string.Empty;
                        strQry += "UPDATE Investordb.Token_Providers ";
                        strQry += " SET CREGIONALHEAD = :cregionalhead,CRMCHEAD = :crmchead,CCEOHEAD = :cceohead,CSTOCKHEAD = :cstockhead";
                        strQry += " where nprovider_id = :nprovider_id and cfirmnumber = :cfirmnumber";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("cregionalhead", Cregionhead);
                        cmd.Parameters.Add("crmchead", Crmchead);
                        cmd.Parameters.Add("cceohead", Cceohead);
                        cmd.Parameters.Add("cstockhead", Cstockhead);
                        cmd.Parameters.Add("nprovider_id", Noptionprovider);
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        int vCnt1 = cmd.ExecuteNonQuery();

                    }
                    else
                    {
                        throw new Exception("Option Provider does not Exists.");
                    }
                }
                if (UserAction == "D")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(nprovider_id) from Investordb.Token_Providers WHERE nprovider_id = :nprovider_id and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("nprovider_id", Noptionprovider);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 1)
                    {
                        strQry = string.Empty;
                        strQry = "DELETE FROM Investordb.Token_Providers WHERE nprovider_id = :nprovider_id and cfirmnumber = :cfirmnumber";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("nprovider_id", Noptionprovider);
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        int vCnt1 = cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("Option Provider does not Exists.");
                    }
                }

                trans.Commit();

                cmd.Dispose();
                cmd = null;
                if (UserAction == "E" || UserAction == "M")
                    vMessage = "200";
                else
                    vMessage = "100";
            }
            catch (Exception exe)
            {
                trans.Rollback();
                if (exe.Message.StartsWith("FK"))
                    throw new Exception("Child Record Found. Cannot Delete.");
                throw new Exception(exe.Message);
            }
            return vMessage;
        }

        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII, string statusIII, string Finalstatus, int DefaultStatus, string UserAction)
        {
            string vMessage = "0";
            string strQry = string.Empty;
            OracleTransaction trans = null;
            trans = objClass.gcConn.BeginTransaction();

            OracleCommand cmd = objClass.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = trans;
            cmd.BindByName = true;

            int cheqst = 0;
            int cheqst1 = 0;
            try
            {
                string ssql = "insert into MULTIBROKER.OPTION_HISTORY (RUNAT,SSQL,INOPTION,cfirmnumber, CLIENTIP, SERVERIP, CLIENTPORT, ISEXEVIEW, USERID ) VALUES (sysdate, '" + returncode
                    + " , parameter action" + (UserAction == "E" ? "Add" : (UserAction == "M" ? "Edit" : "Delete"));
                int intOption = 2295;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERIC", ssql, intOption, "A", "", "", 0, true, 1);

                if (UserAction == "E")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(returncode) from SETT.RETURNBOUNCED_MASTER WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("returncode", returncode);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 0)
                    {
                        strQry = string.Empty;
                        strQry = strQry + "SELECT count(returncode) from SETT.RETURNBOUNCED_MASTER WHERE DEFAULTSTATUS = :defaultstatus";
                        strQry = strQry + " and cfirmnumber = :cfirmnumber";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        cheqst = System.Convert.ToInt32(cmd.ExecuteScalar());
                        if (cheqst == 0 && DefaultStatus == 1)
                        {
                            strQry = string.Empty;
                            strQry += "INSERT INTO SETT.RETURNBOUNCED_MASTER (cfirmnumber,RETURNCODE,STATUS1,STATUS2,";
                            strQry += "STATUS3,FINALSTATUS,DEFAULTSTATUS";
                            strQry += ") VALUES (";
                            strQry = strQry + ":cfirmnumber,:returncode,:status1,:status2,:status3,:finalstatus,:defaultstatus)";
                            cmd.CommandText = strQry;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                            cmd.Parameters.Add("returncode", returncode);
                            cmd.Parameters.Add("status1", statusI);
                            cmd.Parameters.Add("status2", statusII);
                            cmd.Parameters.Add("status3", statusIII);
                            cmd.Parameters.Add("finalstatus", Finalstatus);
                            cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                            cheqst1 = cmd.ExecuteNonQuery();
                        }
                        else if (DefaultStatus == 0)
                        {
                            strQry = string.Empty;
                            strQry += "INSERT INTO SETT.RETURNBOUNCED_MASTER (cfirmnumber,RETURNCODE,STATUS1,STATUS2,";
                            strQry += "STATUS3,FINALSTATUS,DEFAULTSTATUS";
                            strQry += ") VALUES (";
                            strQry = strQry + ":cfirmnumber,:returncode,:status1,:status2,:status3,:finalstatus,:defaultstatus)";
                            cmd.CommandText = strQry;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                            cmd.Parameters.Add("returncode", returncode);
                            cmd.Parameters.Add("status1", statusI);
                            cmd.Parameters.Add("status2", statusII);
                            cmd.Parameters.Add("status3", statusIII);
                            cmd.Parameters.Add("finalstatus", Finalstatus);
                            cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                            cheqst1 = cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            throw new Exception("Default status can only be one.");
                        }

                    }
                    else
                    {
                        throw new Exception("Option Provider already Exists.");
                    }
                }

                if (UserAction == "M")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(returncode) from SETT.RETURNBOUNCED_MASTER WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("returncode", returncode);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 1)
                    {
                        int cheqst2 = 0;
                        strQry = string.Empty;
                        strQry = strQry + "SELECT count(returncode) from SETT.RETURNBOUNCED_MASTER WHERE DEFAULTSTATUS = :defaultstatus";
                        strQry = strQry + " and cfirmnumber = :cfirmnumber";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        cheqst2 = System.Convert.ToInt32(cmd.ExecuteScalar());
                        if (cheqst2 == 0 && DefaultStatus == 1)
                        {
                            strQry = string.Empty;
                            strQry += "UPDATE SETT.RETURNBOUNCED_MASTER SET STATUS1 = :status1,";
                            strQry += "STATUS2 = :status2,STATUS3 = :status3,";
                            strQry += "FINALSTATUS = :finalstatus,DEFAULTSTATUS = :defaultstatus";
                            strQry += " WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                            cmd.CommandText = strQry;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add("status1", statusI);
                            cmd.Parameters.Add("status2", statusII);
                            cmd.Parameters.Add("status3", statusIII);
                            cmd.Parameters.Add("finalstatus", Finalstatus);
                            cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                            cmd.Parameters.Add("returncode", returncode);
                            cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                            int cheqst3 = cmd.ExecuteNonQuery();
                        }
                        else if (DefaultStatus == 0)
                        {
                            strQry = string.Empty;
                            strQry += "UPDATE SETT.RETURNBOUNCED_MASTER SET STATUS1 = :status1,";
                            strQry += "STATUS2 = :status2,STATUS3 = :status3,";
                            strQry += "FINALSTATUS = :finalstatus,DEFAULTSTATUS = :defaultstatus";
                            strQry += " WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                            cmd.CommandText = strQry;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add("status1", statusI);
                            cmd.Parameters.Add("status2", statusII);
                            cmd.Parameters.Add("status3", statusIII);
                            cmd.Parameters.Add("finalstatus", Finalstatus);
                            cmd.Parameters.Add("defaultstatus", DefaultStatus.ToString());
                            cmd.Parameters.Add("returncode", returncode);
                            cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                            int cheqst3 = cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            throw new Exception("Default status can only be one.");
                        }
                    }
                    else
                    {
                        throw new Exception("No Records Found");
                    }
                }
                if (UserAction == "D")
                {
                    strQry = string.Empty;
                    strQry = "SELECT count(returncode) from SETT.RETURNBOUNCED_MASTER WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                    cmd.CommandText = strQry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("returncode", returncode);
                    cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                    int vCnt = 0;
                    vCnt = System.Convert.ToInt32(cmd.ExecuteScalar());
                    if (vCnt == 1)
                    {
                        strQry = string.Empty;
                        strQry += "DELETE FROM SETT.RETURNBOUNCED_MASTER WHERE returncode = :returncode and cfirmnumber = :cfirmnumber";
                        cmd.CommandText = strQry;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add("returncode", returncode);
                        cmd.Parameters.Add("cfirmnumber", CurrUserObj.FirmNumber);
                        int cheqst4 = cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        throw new Exception("No records found in the Return Code");
                    }
                }

                trans.Commit();

                cmd.Dispose();
                cmd = null;
                if (UserAction == "E" || UserAction == "M")
                    vMessage = "200";
                else
                    vMessage = "100";
            }
            catch (Exception exe)
            {
                trans.Rollback();
                if (exe.Message.StartsWith("FK"))
                    throw new Exception("Child Record Found. Cannot Delete.");
                throw new Exception(exe.Message);
            }
            return vMessage;
        }
        public string ExProcCategoryMast(Model.CategoryParam vGetProcCategoryParam, string UserAction)
        {
           
            string vMessage1 = null;
            _objDatabase = DBHelper.GetDatabase(CurrUserObj);
            System.Data.Common.DbCommand cmnd_gs = null;

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GENERIC", "c_category_master " + vGetProcCategoryParam.iccategorycode + " , parameter action" + UserAction, 1934, "A", "", "", 0, true, 1);
                if (UserAction == "Add" || UserAction == "Edit" || UserAction == "Delete")
                {
                    cmnd_gs = _objDatabase.GetStoredProcCommand("c_category_master");
                    _objDatabase.AddInParameter(cmnd_gs, "icfirmnumber", System.Data.DbType.String, vGetProcCategoryParam.icfirmnumber);
                    _objDatabase.AddInParameter(cmnd_gs, "infinancialyear", System.Data.DbType.String, vGetProcCategoryParam.infinancialyear);
                    _objDatabase.AddInParameter(cmnd_gs, "iccategorycode", System.Data.DbType.String, vGetProcCategoryParam.iccategorycode);
                    _objDatabase.AddInParameter(cmnd_gs, "icsubcategorycode", System.Data.DbType.String, vGetProcCategoryParam.icsubcategorycode);
                    _objDatabase.AddInParameter(cmnd_gs, "iccategoryscheme", System.Data.DbType.String, vGetProcCategoryParam.icscheme);
                    _objDatabase.AddInParameter(cmnd_gs, "iccategorydescription", System.Data.DbType.String, vGetProcCategoryParam.iccategorydescription);
                    _objDatabase.AddInParameter(cmnd_gs, "icuact", System.Data.DbType.String, vGetProcCategoryParam.icuact);
                }

                int nRow = _objDatabase.ExecuteNonQuery(cmnd_gs);

                vMessage1 = "Y";
            }
            catch (Exception e)
            {
                vMessage1 = e.Message;
            }
            finally
            {
                if (cmnd_gs != null)
                    cmnd_gs.Dispose();
            }
            return vMessage1;


        }
    }

}
