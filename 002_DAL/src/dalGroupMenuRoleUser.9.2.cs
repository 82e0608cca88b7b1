using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        public string UpdateGroupApproval(string[] lcGroupID, string[] lcApproved)
        {
            string AnyValue = string.Empty;
            string connOLDFirmNumber = CurrUserObj.DataString;

            string oldUserName = CurrUserObj.UserName;
            string oldPassword = CurrUserObj.Password;
            OracleTransaction Trans = null;
            Trans = objDBConnection.gcConn.BeginTransaction(); OracleCommand Cmd = objDBConnection.gcConn.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            Cmd.Transaction = Trans;
            Cmd.BindByName = true;
            string colUserAppHO = string.Empty;
            DbCommand dbCmd = null;
            try
            {

                //STEP 1 : Update GroupID based on Approve
                colUserAppHO = colUserAppHO + " BEGIN ";
                colUserAppHO = colUserAppHO + "    UPDATE GROUPMENUROLEUSER ";
                colUserAppHO = colUserAppHO + "    SET APPROVED = :varApproved ";
                colUserAppHO = colUserAppHO + "    WHERE CREATEDBY = '" + QuoteSqlText(CurrUserObj.FirmNumber) + "' ";
                colUserAppHO = colUserAppHO + "       AND INENTITY=  2 ";
                colUserAppHO = colUserAppHO + "       AND ID= :varGroupID ";
                colUserAppHO = colUserAppHO + "       AND TALLY_GUID IS NULL; ";
                colUserAppHO = colUserAppHO + "  COMMIT; ";
                colUserAppHO = colUserAppHO + " END;";
                Cmd.CommandText = colUserAppHO;
                Cmd.CommandType = CommandType.Text;
                Cmd.BindByName = true;
                Cmd.ArrayBindCount = Convert.ToInt32(lcGroupID.Count());
                OracleParameter varGroupID = new OracleParameter("varGroupID", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter varApproved = new OracleParameter("varApproved", OracleDbType.Char, 1, ParameterDirection.Input);
                varGroupID.Value = lcGroupID;
                varApproved.Value = lcApproved;
                OracleParameter p1 = Cmd.Parameters.Add(varGroupID);
                OracleParameter p2 = Cmd.Parameters.Add(varApproved);

                writeProgresFile(colUserAppHO + "\n-------------------------------------\n");

                int ret = Cmd.ExecuteNonQuery();
                Trans.Commit();
                ///
                ///Step 1 Approval for Inserion in  GroupMenuRoleUser->Approved Column.
                ///
                writeProgresFile("Error Step :1" + "\n-----------------------------------\n");

                Trans = objDBConnection.gcConn.BeginTransaction();

                int colCount = 0;

                //Step 2 if Role Does Not Exist for Firm then Insert
                Dictionary<string, string> listGroupID_app = new Dictionary<string, string>();
                string connScriptD = string.Empty;
                if (CurrUserObj.FirmNumber == "S443")
                {
                    listGroupID_app = new Dictionary<string, string>();
                    colCount = 0;
                    colCount = Enumerable.Count(lcGroupID);
                    for (int i = 0; i < colCount; i++)
                    {
                        listGroupID_app.Add(lcGroupID[i].Replace("'", "''"), lcApproved[i]);
                    }

                    foreach (var projectPair in listGroupID_app)
                    {
                        //Check if Grpoup Exist f the Firm
                        if (projectPair.Value != "?")
                        {
                            connScriptD = string.Empty;
                            connScriptD = connScriptD + "SELECT COUNT(*) FROM GROUPMENUROLEUSER WHERE ID='" + projectPair.Key + "'";
                            Cmd.CommandText = connScriptD;
                            colCount = 0;
                            colCount = Convert.ToInt32(Cmd.ExecuteScalar());
                            //Firm will insert Group in MenuRoleUser if it Does Not Exist....
                            if (colCount == 0)
                            {
                                connScriptD = string.Empty;
                                connScriptD = connScriptD + " INSERT INTO GROUPMENUROLEUSER ";
                                connScriptD = connScriptD + " (     ID,      ENTITY,      CREATEDBY  ) ";
                                connScriptD = connScriptD + " VALUES  (      '" + projectPair.Key + "',      2,      '" + CurrUserObj.FirmNumber + "'  ) ";
                                Cmd.CommandText = connScriptD;
                                Cmd.ExecuteNonQuery();
                            }

                        }
                    }//For All Groups.  
                }

                ///
                ///Step 2 Approval for Inserion in  GroupMenuRoleUser->Approved Column.
                ///
                AnyValue = string.Empty;
                listGroupID_app = new Dictionary<string, string>();
                colCount = 0;
                colCount = Enumerable.Count(lcGroupID);
                for (int i = 0; i < colCount; i++)
                {
                    listGroupID_app.Add(lcGroupID[i].Replace("'", "''"), lcApproved[i]);
                }

                foreach (var projectPair in listGroupID_app)
                {

                    if (projectPair.Value == "Y")
                    {
                        //Step 3 Query for Approval 
                        AnyValue = string.Empty;
                        AnyValue = "SELECT \n"
                                      + "* \n"
                                      + "FROM GROUPMENUROLEUSER \n"
                                      + "WHERE INENTITY  =  2\n"
                                      + "AND ID          = '" + projectPair.Key + "' \n";
                        writeProgresFile(AnyValue + "\n-----------------------------------\n");
                        dbCmd = dbManager.GetSqlStringCommand(AnyValue);
                        DBHelper.AddCursor(ref dbCmd, "cur_Pointer");
                        DataSet dSet = dbManager.ExecuteDataSet(dbCmd);
                        DataTable dtAppClient = dSet.Tables[0];
                        writeProgresFile("Error Step : 3" + "\n-----------------------------------\n");
                        if (dtAppClient != null && dtAppClient.Rows.Count > 0)
                        {
                            List<string> varApproved1 = new List<string>();
                            List<string> varCreatedBy1 = new List<string>();
                            List<int> varEntity1 = new List<int>();
                            List<string> varID1 = new List<string>();
                            List<int> varInentity1 = new List<int>();
                            List<int> varRole1 = new List<int>();
                            List<string> varUser1 = new List<string>();
                            DataSet dSetFirmGroup;
                            DataTable dtFirmGroup;

                            for (int row = 0; row <= dtAppClient.Rows.Count - 1; row++)
                            {
                                varApproved1.Add(Convert.ToString(dtAppClient.Rows[row]["APPROVED"]));
                                varCreatedBy1.Add(Convert.ToString(dtAppClient.Rows[row]["CREATEDBY"]));
                                varEntity1.Add(Convert.ToInt16(dtAppClient.Rows[row]["ENTITY"]));
                                varID1.Add(Convert.ToString(dtAppClient.Rows[row]["ID"]));
                                varInentity1.Add(Convert.ToInt16(dtAppClient.Rows[row]["INENTITY"]));
                                varRole1.Add(Convert.ToInt16(dtAppClient.Rows[row]["ROLE"]));
                                varUser1.Add(Convert.ToString(dtAppClient.Rows[row]["USERS"]));
                            }

                            AnyValue = string.Empty;
                            AnyValue += " SELECT DISTINCT ID ";
                            AnyValue = AnyValue + "   FROM GROUPMENUROLEUSER WHERE CREATEDBY = '" + QuoteSqlText(CurrUserObj.FirmNumber) + "' ";
                            AnyValue = AnyValue + "   AND ID = '" + projectPair.Key + "'";
                            writeProgresFile(AnyValue + "\n-----------------------------------\n");
                            dbCmd = dbManager.GetSqlStringCommand(AnyValue);
                            DBHelper.AddCursor(ref dbCmd, "cur_Pointer");
                            dSetFirmGroup = dbManager.ExecuteDataSet(dbCmd);
                            dtFirmGroup = dSetFirmGroup.Tables[0];
                            writeProgresFile("Error Step : 4" + "\n-----------------------------------\n");
                            if (dtFirmGroup.Rows.Count > 0)
                            {
                                for (int row = 0; row <= dtFirmGroup.Rows.Count - 1; row++)
                                {
                                    AnyValue = string.Empty;
                                    AnyValue = " MERGE INTO ";
                                    AnyValue = AnyValue + "TP1_" + CurrUserObj.FirmNumber.ToString() + ".GROUPMENUROLEUSER T USING (SELECT '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' AS ID FROM DUAL) S ";
                                    AnyValue += " ON (T.ID = S.ID AND T.ENTITY = :varEntityKey AND T.ID = :varIDKey) ";
                                    AnyValue += " WHEN MATCHED THEN UPDATE SET T.APPROVED = :varApprovedKey ";
                                    AnyValue += " WHEN NOT MATCHED THEN INSERT \n";
                                    AnyValue += "   ( \n"
                                              + "    APPROVED, \n"
                                              + "    CREATEDBY, \n"
                                              + "    ENTITY, \n"
                                              + "    ID, \n"
                                              + "    INENTITY, \n"
                                              + "    ROLE, \n"
                                              + "    USERS \n"
                                              + "   ) \n";
                                    AnyValue += "   VALUES \n";
                                    AnyValue += "   ( \n"
                                              + "    :varApproved, \n"
                                              + "    :varCreatedBy, \n"
                                              + "    :varEntity, \n"
                                              + "    :varID, \n"
                                              + "    :varInentity, \n"
                                              + "    :varRole, \n"
                                              + "    :varUser \n"
                                              + "   ) \n";
                                    AnyValue = AnyValue + "   WHERE NOT EXISTS (SELECT 1 FROM TP1_" + CurrUserObj.FirmNumber.ToString() + ".GROUPMENUROLEUSER WHERE ID = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' AND ENTITY = :varEntity)";
                                    Cmd.Parameters.Clear();
                                    Cmd.CommandText = AnyValue;
                                    Cmd.CommandType = CommandType.Text;
                                    Cmd.BindByName = true;
                                    Cmd.ArrayBindCount = Convert.ToInt32(varApproved1.Count());
                                    OracleParameter prmEntityKey = new OracleParameter("varEntityKey", OracleDbType.Int32, 3, ParameterDirection.Input);
                                    OracleParameter prmIDKey = new OracleParameter("varIDKey", OracleDbType.Char, 10, ParameterDirection.Input);
                                    OracleParameter prmApprovedKey = new OracleParameter("varApprovedKey", OracleDbType.Char, 1, ParameterDirection.Input);
                                    OracleParameter prmApproved = new OracleParameter("varApproved", OracleDbType.Char, 1, ParameterDirection.Input);
                                    OracleParameter prmCreatedBy = new OracleParameter("varCreatedBy", OracleDbType.Char, 50, ParameterDirection.Input);
                                    OracleParameter prmEntity = new OracleParameter("varEntity", OracleDbType.Int32, 3, ParameterDirection.Input);
                                    OracleParameter prmID = new OracleParameter("varID", OracleDbType.Char, 10, ParameterDirection.Input);
                                    OracleParameter prmInentity = new OracleParameter("varInentity", OracleDbType.Int32, 4, ParameterDirection.Input);
                                    OracleParameter prmRole = new OracleParameter("varRole", OracleDbType.Int32, 9, ParameterDirection.Input);
                                    OracleParameter prmUser = new OracleParameter("varUser", OracleDbType.Char, 1, ParameterDirection.Input);
                                    prmEntityKey.Value = varEntity1.ToArray();
                                    prmIDKey.Value = varID1.ToArray();
                                    prmApprovedKey.Value = varApproved1.ToArray();
                                    prmApproved.Value = varApproved1.ToArray();
                                    prmCreatedBy.Value = varCreatedBy1.ToArray();
                                    prmEntity.Value = varEntity1.ToArray();
                                    prmID.Value = varID1.ToArray();
                                    prmInentity.Value = varInentity1.ToArray();
                                    prmRole.Value = varRole1.ToArray();
                                    prmUser.Value = varUser1.ToArray();
                                    OracleParameter p3 = Cmd.Parameters.Add(prmEntityKey);
                                    OracleParameter p4 = Cmd.Parameters.Add(prmIDKey);
                                    OracleParameter p5 = Cmd.Parameters.Add(prmApprovedKey);
                                    Cmd.Parameters.Add(prmApproved);
                                    OracleParameter p6 = Cmd.Parameters.Add(prmCreatedBy);
                                    OracleParameter p7 = Cmd.Parameters.Add(prmEntity);
                                    OracleParameter p8 = Cmd.Parameters.Add(prmID);
                                    OracleParameter p9 = Cmd.Parameters.Add(prmInentity);
                                    OracleParameter p10 = Cmd.Parameters.Add(prmRole);
                                    OracleParameter p11 = Cmd.Parameters.Add(prmUser);

                                    writeProgresFile(AnyValue + "\n-----------------------------------\n");

                                    int ret1 = Cmd.ExecuteNonQuery();
                                    Trans.Commit();
                                    Trans = objDBConnection.gcConn.BeginTransaction();

                                    writeProgresFile("Error Step : 5" + "\n-----------------------------------\n");
                                    string userid = string.Empty;
                                    AnyValue = string.Empty;
                                    AnyValue = AnyValue + "SELECT COUNT(*) As COLCOUNT "
                                                      + "  FROM GROUPMENUROLEUSER"
                                                      + "  WHERE ID = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' and ENTITY = 5";

                                    Cmd.CommandText = AnyValue;
                                    colCount = 0;
                                    colCount = Convert.ToInt32(Cmd.ExecuteScalar());
                                    OracleDataReader dr;
                                    if (colCount > 0)
                                    {
                                        AnyValue = string.Empty;
                                        AnyValue += "SELECT USERS As USERS   FROM GROUPMENUROLEUSER";
                                        AnyValue = AnyValue + "  WHERE ID = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "'";
                                        AnyValue += " and ENTITY = 5";

                                        writeProgresFile(AnyValue + "\n-----------------------------------\n");
                                        DataTable dtUser1 = new dalLDClassLibrary(CurrUserObj).LD_DataTable(AnyValue, true);
                                        userid = string.Empty;
                                        foreach (DataRow dr1 in dtUser1.Rows)
                                        {
                                            userid = userid + dr1.Field<string>("USERS") + ",";
                                        }
                                        if (!string.IsNullOrWhiteSpace(userid)) userid = userid.Substring(0, userid.Length - 1);


                                        AnyValue = string.Empty;
                                        AnyValue = AnyValue + "update GROUPMENUROLEUSER set USERS = '" + QuoteSqlText(userid) + "' where ID = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' and ENTITY = 2";
                                        Cmd.CommandText = AnyValue;

                                        writeProgresFile(AnyValue + "\n-----------------------------------\n");
                                        int ret2 = Cmd.ExecuteNonQuery();

                                        writeProgresFile(AnyValue + "Error Step : 6" + "\n-----------------------------------\n");
                                    }

                                    AnyValue = string.Empty;
                                    AnyValue = AnyValue + " Select USERS ";
                                    if (CurrUserObj.FirmNumber == "C425" || CurrUserObj.FirmNumber == "J118")
                                    {
                                        AnyValue = AnyValue + " from GROUPMENUROLEUSER@MKTPROD1 where ID = '" + projectPair.Key + "' AND ENTITY = 2 ";
                                    }
                                    else
                                    {
                                        AnyValue = AnyValue + " from GROUPMENUROLEUSER where ID = '" + projectPair.Key + "' AND ENTITY = 2 ";
                                    }
                                    Cmd.CommandText = AnyValue;
                                    writeProgresFile(AnyValue + "\n-----------------------------------\n");
                                    int ret3 = Cmd.ExecuteNonQuery();
                                    writeProgresFile("Error Step :  7" + "\n-----------------------------------\n");
                                    dr = Cmd.ExecuteReader();
                                    while (dr.Read())
                                    {
                                        userid = Convert.ToString(dr[0]);
                                    }
                                    dr.Close();
                                    if (!string.IsNullOrWhiteSpace(userid)) userid = "," + userid;

                                    AnyValue = string.Empty;
                                    AnyValue = AnyValue + " update GROUPMENUROLEUSER set users = '" + QuoteSqlText(userid.Trim()) + "' where ID = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' and ENTITY = 5";
                                    Cmd.CommandText = AnyValue;

                                    writeProgresFile(AnyValue + "\n-----------------------------------\n");
                                    int ret4 = Cmd.ExecuteNonQuery();
                                    writeProgresFile("Error Step : 8" + "\n-----------------------------------\n");


                                    Cmd.CommandText = " delete GROUPMENUROLEUSER where ID  = '" + QuoteSqlText(dtFirmGroup.Rows[row]["ID"].ToString().Trim()) + "' and ENTITY = 2";

                                    int ret5 = Cmd.ExecuteNonQuery();
                                    writeProgresFile("Error Step : 9" + "\n-----------------------------------\n");
                                }
                            }
                        }
                    }


                }

                Cmd.Dispose();
                Cmd = null;
                Trans.Dispose();

                AnyValue = "True";

            }
            catch (Exception ExcepErr)
            {
                writeProgresFile(ExcepErr.Message + "\n-----------------------------------\n");
                if (Trans != null) Trans.Rollback();
                Cmd.Dispose();
                Cmd = null;
                Trans = null;
                AnyValue = "Error in Update\r\n" + ExcepErr.Message + "\r\n" + Convert.ToString(ExcepErr.StackTrace.Substring(ExcepErr.StackTrace.IndexOf("at", 0) + 6));
                writeProgresFile(AnyValue);
            }
            finally
            {
                DBConnection.Kill(objDBConnection);
            }
            return AnyValue;
        }

        private static string QuoteSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
