using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.Net.Mail;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {

        public string UpdateUserApproval(List<Model.GroupUserDetailSC> _userApru)
        {
            string str = "Error occured. Please check with system administrator.";
            string Qry = string.Empty;
            int Result = 0;
            string ScreenPermision = CurrUserObj.DataString;
            string FirmName = CurrUserObj.UserName;
            string FirmPassword = CurrUserObj.Password;


            OracleTransaction transaction = null;
            transaction = dbConnection.gcConn.BeginTransaction();
            OracleCommand cmdTransaction = dbConnection.gcConn.CreateCommand();
            cmdTransaction.CommandType = CommandType.Text;
            cmdTransaction.Transaction = transaction;
            cmdTransaction.BindByName = true;

            try
            {
                foreach (Model.GroupUserDetailSC _drData in _userApru)
                {
                    Model.GroupUserDetailSC drData = _drData;
                    string PreviouslyApproved = string.Empty;
                    string strChkApp;
                    switch (drData.CAPPROVED)
                    {
                        case "YES":
                            {
                                PreviouslyApproved = "NEW";
                                break;
                            }

                        case "NO":
                            {
                                PreviouslyApproved = "YES";
                                break;
                            }

                        default:
                            {
                                PreviouslyApproved = "NO";
                                break;
                            }
                    }

                    this.writeProgresFile("First Insert End Time" + Convert.ToString(DateTime.Now));
                    Qry = string.Empty;
                    Qry += " INSERT INTO DLEUSER_PWD_HISTORY(LEUSER_ID,LEUSER_FIRM_CODE,DPWD_ALLOTED,LAST_MODIFIED_BY,CAPPROVED) ";
                    Qry = Qry + "VALUES(:userId,:userFirmCode";
                    Qry += @"
                    ";
                    Qry += @"
                        ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry = Qry + ",TO_DATE('" + DateTime.Today.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy'),:modifiedBy,:approvedFlag)";
                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "userFirmCode", drData.CUSERFIRMCODE, "modifiedBy", CurrUserObj.UserName, "approvedFlag", PreviouslyApproved);
                    this.writeProgresFile(Qry);
                    Result = cmdTransaction.ExecuteNonQuery();
                    this.writeProgresFile("First Insert End Time" + Convert.ToString(DateTime.Now));
                    strChkApp = (PreviouslyApproved == "YES" ? "NO" : "YES");
                    //  Update user to System Log

                    this.writeProgresFile("Second Insert End Time" + Convert.ToString(DateTime.Now));
                    Qry = string.Empty;
                    Qry += " INSERT INTO DLEUSER_LOG(LEUSER_ID, LEUSER_FIRM_CODE, FINANCIAL_YEAR, VCH_NO, VCH_SR_NO, VCH_TYPE, DSEC_REC_TYPE, DSEC_REC_DATE, DLAST_MODIFIED_DATE, VCH_ACTION, CAPPROVED, SCREENNAME, COMPANY_NAME) ";
                    Qry = Qry + "VALUES(:userId,:userFirmCode, :financialYear, '0','1','U','USER',SYSDATE, SYSDATE";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry = Qry + ",'" + strChkApp + "'" + @"
                    ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry += @"
                    ";
                    Qry = Qry + ",'" + strChkApp + "' ,'FrmUserProfileMasterInsert',SUBSTRING(:companyName,1,50))";
                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "userFirmCode", drData.CUSERFIRMCODE, "financialYear", CurrUserObj.FinancialYear.Trim(), "companyName", CurrUserObj.CompanyName.Trim());
                    this.writeProgresFile(Qry);
                    Result = cmdTransaction.ExecuteNonQuery();
                    this.writeProgresFile("Second Insert Time End" + Convert.ToString(DateTime.Now));

                    if (CurrUserObj.FirmNumber== "362033" && PreviouslyApproved == "NEW")
                    {
                        Qry = string.Empty;
                        Qry = Qry + @" delete from dlegroup_to_user_det where leuser_id=:userId
                                ";
                        SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                        int hc = cmdTransaction.ExecuteNonQuery();


                        Qry = string.Empty;
                        Qry = Qry + @" delete from dleusercag_relation where firm_number =:firmNumber AND LEUSER_ID =:userId
                                ";
                        SetBoundQuery(cmdTransaction, Qry, "firmNumber", CurrUserObj.FirmNumber, "userId", drData.CUSERID);
                        int lc = cmdTransaction.ExecuteNonQuery();

                        Qry = string.Empty;
                        Qry = @"delete from dlegrp_menu_access_domain_det where firm_number =:firmNumber AND GROUP_ID=:groupId
                                ";
                        SetBoundQuery(cmdTransaction, Qry, "firmNumber", CurrUserObj.FirmNumber, "groupId", drData.CUSERID);
                        int io = cmdTransaction.ExecuteNonQuery();

                        int CountWindowužserZone;
                        Qry = string.Empty;
                        Qry = @" Select count(1) from dleuser_window_det where LEUSER_ID=:userId
                               ";
                        SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                        CountWindowužserZone = 0;
                        CountWindowužserZone = Convert.ToInt32(cmdTransaction.ExecuteScalar());

                        if (CountWindowužserZone == 1)
                        {
                            Qry = string.Empty;
                            Qry = @" Delete from dleuser_window_det where LEUSER_ID=:userId
                                    ";
                            SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                            int n1 = cmdTransaction.ExecuteNonQuery();

                        }

                        Qry = string.Empty;
                        Qry = @" Select count(1) from dlegroup_window_det where GROUP_ID=:groupId
                               ";
                        SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CUSERID);
                        CountWindowužserZone = 0;
                        CountWindowužserZone = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                        if (CountWindowužserZone > 0)
                        {
                            Qry = string.Empty;
                            Qry = @"Select LISTAGG(WINDOW_ID,',') Within Group (order by window_id)Window_Id ";
                            Qry = Qry + @"from Dlegroup_Window_Det where Group_Id =:groupId
                                ";
                            SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CUSERID);
                            int n0 = cmdTransaction.ExecuteNonQuery();

                            OracleDataReader DR3 = cmdTransaction.ExecuteReader();
                            string strMenuList = string.Empty;
                            while (DR3.Read())
                            {
                                strMenuList = Convert.ToString(DR3[0]);
                            }
                            DR3.Close();

                            Qry = string.Empty;
                            Qry = Qry + " BEGIN SP_UPDATE_USER_ZONE_RIGHT( p_INP_GROUPID  => :groupIds, p_INP_LOGINID  => :loginId); END;";
                            SetBoundQuery(cmdTransaction, Qry, "groupIds", strMenuList, "loginId", drData.CUSERID);
                            int n2 = cmdTransaction.ExecuteNonQuery();
                        }
                    }

                    if (PreviouslyApproved == "YES")
                    {

                        string strQuery = string.Empty;
                        if (drData.CPSWDEXPIRED == "NO" && drData.CUSERLOCK == "NO")
                        {
                            strQuery = string.Empty; //"Unlock User"
                        }
                        else if (drData.CPSWDEXPIRED == "YES" && drData.CUSERLOCK == "YES")
                        {
                            strQuery = ",DUNLOCK_DATE = SYSDATE"; //"Lock User and Expire Password"
                        }
                        else if (drData.CPSWDEXPIRED == "YES" && drData.CUSERLOCK == "NO") //Expire Password
                        {
                            strQuery = ",DPWD_EXPIRY_DATE=SYSDATE-1 ";
                        }

                        else if (drData.CPSWDEXPIRED == "NO" && drData.CUSERLOCK == "YES") //Lock User and UnExpire Password
                        {
                            strQuery = ",DUNLOCK_DATE = SYSDATE";
                        }

                        int Exist = 0;
                        Qry = string.Empty;
                        Qry = @"SELECT COUNT(*) AS DEFLDELETED FROM dleuser_det WHERE leuser_id = :userId 
                                ";
                        SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                        Exist = 0;
                        Exist = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                        string UPWD_PASSWORD = DecodeFrom64(drData.CPASSWORD);
                        if (Exist == 0)
                        {
                            this.writeProgresFile("Insert Query Start Time" + Convert.ToString(DateTime.Now));
                            Qry = string.Empty;
                            Qry = Qry + " INSERT INTO dleuser_det(LEUSER_ID,OUPWD_PASSWORD,PWD_PROFILE_NAME)VALUES(:userId";
                            Qry += @"
";
                            Qry += @"
";
                            Qry = Qry + ",:userPassword";
                            Qry = Qry + ",:userProfile";
                            Qry += strQuery;

                            SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "userPassword", (UPWD_PASSWORD == string.Empty) ? "<default-password>" : UPWD_PASSWORD, "userProfile", drData.CPROFILE);
                            this.writeProgresFile(string.IsNullOrEmpty(UPWD_PASSWORD) ? Qry.Replace("<default-password>", "****") : Qry.Replace(UPWD_PASSWORD, "****"));
                            int Res = cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Insert Query End Time" + Convert.ToString(DateTime.Now));

                            string VPASWWORD = string.Empty;
                            this.writeProgresFile(" VPASWWORD Get Start Time" + System.Convert.ToString(System.DateTime.Now));

                            Qry = string.Empty;
                            Qry = @" Select DVALUE from DLECONTROLS_DET where vkey = 'Q23' ";
                            Qry += @"
                                    ";

                            if (CurrUserObj.FirmNumber == "362012" || CurrUserObj.FirmNumber == "362033")
                            {
                                Qry = Qry + @"  BEGIN SP_UserMapping(:groupId,:userProfile); END;
                                    ";
                                Qry += @" 
                                    ";
                                Qry += @" 
                                    ";
                            }


                            else
                            {
                                Qry = Qry + "  BEGIN SP_FirmedMapping(:groupId,:userProfile); END;";
                                Qry += @" 
                                  ";


                            }

                            SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CGROUPID, "userProfile", drData.CPROFILE);
                            this.writeProgresFile(Qry);
                            cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Function Exec1 End Time" + Convert.ToString(DateTime.Now));

                            OracleDataReader QueryResult = cmdTransaction.ExecuteReader();
                            while (QueryResult.Read())
                            {
                                VPASWWORD = Convert.ToString(QueryResult[0]);
                            }
                            QueryResult.Close();

                            if ((!string.IsNullOrWhiteSpace(VPASWWORD)))
                                VPASWWORD = "&pass=" + VPASWWORD;

                            Qry = string.Empty;
                            this.writeProgresFile("Function Exec2 Start Time" + Convert.ToString(DateTime.Now));
                            Qry = Qry + @" BEGIN SP_FirmadminSec(:secValue,:userId); END;
                                  ";
                            SetBoundQuery(cmdTransaction, Qry, "secValue", VPASWWORD.Trim(), "userId", drData.CUSERID);
                            this.writeProgresFile(string.IsNullOrWhiteSpace(VPASWWORD) ? Qry : Qry.Replace(VPASWWORD.Trim(), "&pass=****"));
                            int bnm = cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Function Exec2 End Time" + CurrUserObj.FirmNumber + Convert.ToString(DateTime.Now));

                            if (CurrUserObj.FirmNumber == "362033")
                            {
                                string[] _maillti = drData.CUSEREMAILID.Split(new string[] { ";" }, StringSplitOptions.None);

                                Qry = @" Insert into dlemail_det(activity_number,firm_number,mail_subject)
                                 values(:activityNumber, :firmNumber, 'Your Group is ready')  ";

                                SetBoundQuery(cmdTransaction, Qry, "activityNumber", drData.CUSERID, "firmNumber", drData.CUSERID);
                                this.writeProgresFile(Qry);
                                cmdTransaction.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            if (drData.CPSWDEXPIRED == "YES")
                            {
                                this.writeProgresFile("Expire Update Query Start Time" + Convert.ToString(DateTime.Now));
                                Qry = string.Empty;
                                Qry = Qry + " UPDATE dleuser_det SET (CPSWDEXPIRED) = ('YES'),DPWD_EXPIRY_DATE=SYSDATE-1 WHERE leuser_id= :userId";
                                Qry += @"
 ";
                                SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                                this.writeProgresFile(Qry);
                                cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Expire Update Query End Time" + Convert.ToString(DateTime.Now));
                            }

                            if (drData.CUSERLOCK == "NO")
                            {
                                this.writeProgresFile("Unlock Update Query Start Time" + Convert.ToString(DateTime.Now));
                                Qry = string.Empty;
                                Qry = Qry + " UPDATE dleuser_det SET (CUSERLOCK) = ('NO') WHERE leuser_id= :userId";
                                if (!string.IsNullOrEmpty(UPWD_PASSWORD))
                                    Qry = Qry + " AND OUPWD_PASSWORD = :userPassword";
                                Qry += @"
";
                                if (string.IsNullOrEmpty(UPWD_PASSWORD))
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                                else
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "userPassword", UPWD_PASSWORD);
                                this.writeProgresFile(string.IsNullOrEmpty(UPWD_PASSWORD) ? Qry : Qry.Replace(UPWD_PASSWORD, "****"));
                                int sa = cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Unlock Update Query End Time" + Convert.ToString(DateTime.Now));
                            }

                            if (drData.CUSERLOCK == "YES")
                            {
                                this.writeProgresFile("Lock Update Query Start Time" + Convert.ToString(DateTime.Now));
                                Qry = string.Empty;
                                Qry = Qry + " UPDATE dleuser_det SET (CUSERLOCK) = ('YES') WHERE leuser_id= :userId";
                                if (!string.IsNullOrEmpty(UPWD_PASSWORD))
                                    Qry = Qry + " AND OUPWD_PASSWORD = :userPassword";
                                Qry += @"
";
                                if (string.IsNullOrEmpty(UPWD_PASSWORD))
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                                else
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "userPassword", UPWD_PASSWORD);
                                this.writeProgresFile(string.IsNullOrEmpty(UPWD_PASSWORD) ? Qry : Qry.Replace(UPWD_PASSWORD, "****"));
                                int sw = cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Lock Update Query End Time" + Convert.ToString(DateTime.Now));
                            }

                            Qry = string.Empty;
                            Qry = Qry + @" Select count(1) from dlegroup_window_det where GROUP_ID=:groupId
";

                            SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CUSERID);
                            Exist = 0;
                            Exist = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                            string VPASWWORD = string.Empty;
                            OracleDataReader QueryResult = default(OracleDataReader);
                            if (Exist > 0)
                            {
                                Qry = string.Empty;
                                this.writeProgresFile("Function Exec1 Start Time" + Convert.ToString(DateTime.Now));
                                Qry = @"Select LISTAGG(WINDOW_ID,',') Within Group (order by window_id)Window_Id ";
                                Qry = Qry + @"from Dlegroup_Window_Det where Group_Id =:groupId
";

                                SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CUSERID);
                                this.writeProgresFile(Qry);
                                int FinalRes = cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Function Exec1 End Time" + Convert.ToString(DateTime.Now));

                                QueryResult = cmdTransaction.ExecuteReader();
                                VPASWWORD = string.Empty;
                                while (QueryResult.Read())
                                {
                                    VPASWWORD = Convert.ToString(QueryResult[0]);
                                }
                                QueryResult.Close();

                                Qry = string.Empty;
                                this.writeProgresFile("Zone Right Update Start Time" + Convert.ToString(DateTime.Now));
                                Qry = Qry + " BEGIN SP_UPDATE_USER_ZONE_RIGHT( p_INP_GROUPID  => :groupIds, p_INP_LOGINID  => :loginId); END;";
                                SetBoundQuery(cmdTransaction, Qry, "groupIds", VPASWWORD, "loginId", drData.CUSERID);
                                this.writeProgresFile(Qry);
                                int ZoneRes = cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Zone Right Update End Time" + Convert.ToString(DateTime.Now));
                            }

                            VPASWWORD = string.Empty;
                            Qry = string.Empty;

                            Qry += @" Select DVALUE from DLECONTROLS_DET where vkey = 'Q23' ";
                            Qry += @"
";

                            if (CurrUserObj.FirmNumber == "362012" || CurrUserObj.FirmNumber == "362033")
                            {
                                Qry = Qry + " BEGIN SP_UserMapping(:groupId,:userProfile); END;";
                                Qry += @" 
";
                                Qry += @" 
";
                            }
                            else
                            {
                                Qry = Qry + @"  BEGIN SP_FirmedMapping(:groupId,:userProfile); END;";
                                Qry += @"
";
                            }

                            SetBoundQuery(cmdTransaction, Qry, "groupId", drData.CGROUPID, "userProfile", drData.CPROFILE);
                            cmdTransaction.ExecuteNonQuery();
                            QueryResult = cmdTransaction.ExecuteReader();
                            while (QueryResult.Read())
                            {
                                VPASWWORD = Convert.ToString(QueryResult[0]);
                            }
                            QueryResult.Close();

                            Qry = string.Empty;
                            if ((!string.IsNullOrWhiteSpace(VPASWWORD)))
                                VPASWWORD = "&pass=" + VPASWWORD;

                            this.writeProgresFile("Function Exec2 Start Time" + Convert.ToString(DateTime.Now));
                            Qry = Qry + @" BEGIN SP_FirmadminSec(:secValue,:userId); END;
 
";
                            SetBoundQuery(cmdTransaction, Qry, "secValue", VPASWWORD.Trim(), "userId", drData.CUSERID);
                            this.writeProgresFile(string.IsNullOrWhiteSpace(VPASWWORD) ? Qry : Qry.Replace(VPASWWORD.Trim(), "&pass=****"));
                            int z = cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Function Exec2 End Time" + Convert.ToString(DateTime.Now));
                        }

                        Qry = string.Empty;
                        Qry = Qry + @" SELECT COUNT(*) FROM docid_change_log WHERE FIRM_CODE = :firmCode AND LEUSER_FIRM_CODE = :userFirmCode AND FINANCIAL_YEAR = :financialYear
";
                        SetBoundQuery(cmdTransaction, Qry, "firmCode", drData.CUSERID, "userFirmCode", drData.CUSERFIRMCODE, "financialYear", CurrUserObj.FinancialYear);

                        Exist = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                        if (Exist == 0)
                        {
                            Qry = string.Empty;
                            this.writeProgresFile("Delete Query Start Time" + Convert.ToString(DateTime.Now));
                            Qry = Qry + @" INSERT INTO docid_change_log(LEUSER_FIRM_CODE , FIRM_CODE , DOCID_PREFIX, FINANCIAL_YEAR) 
                            VALUES(:userFirmCode, :firmCode , :docIdPrefix, :financialYear)";
                            SetBoundQuery(cmdTransaction, Qry, "userFirmCode", drData.CUSERFIRMCODE, "firmCode", drData.CUSERID, "docIdPrefix", CurrUserObj.CompanyName, "financialYear", CurrUserObj.FinancialYear);
                            this.writeProgresFile(Qry);
                            int ewr = cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Delete Query End Time" + Convert.ToString(DateTime.Now));
                        }
                        else
                        {
                            Qry = string.Empty;
                            this.writeProgresFile("Delete Query Start Time" + Convert.ToString(DateTime.Now));
                            Qry = Qry + @" DELETE docid_change_log WHERE FIRM_CODE = :firmCode AND LEUSER_FIRM_CODE = :userFirmCode AND FINANCIAL_YEAR = :financialYear
";
                            SetBoundQuery(cmdTransaction, Qry, "firmCode", drData.CUSERID, "userFirmCode", drData.CUSERFIRMCODE, "financialYear", CurrUserObj.FinancialYear);
                            this.writeProgresFile(Qry);
                            int err = cmdTransaction.ExecuteNonQuery();
                            this.writeProgresFile("Delete Query End Time" + Convert.ToString(DateTime.Now));
                        }

                        if (CurrUserObj.FirmNumber != "362012" || CurrUserObj.FirmNumber == "362033")
                        {
                            Qry = string.Empty;
                            Qry = Qry + @" Select count(*) LEUSER_ID from DLECUSTOMER_GROUPS where CUSTOMERGROUP_ID =:customerGroupId AND FIRM_NUMBER =:firmNumber
";
                            SetBoundQuery(cmdTransaction, Qry, "customerGroupId", drData.CUSERID, "firmNumber", drData.CUSERFIRMCODE);
                            Exist = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                            if (Exist == 0)
                            {
                                Qry = string.Empty;
                                this.writeProgresFile("Customer Group Insert Start Time" + Convert.ToString(DateTime.Now));
                                Qry += " INSERT INTO DLECUSTOMER_GROUPS(CUSTOMERGROUP_ID, DOP_ENTRY, DLEUSER_MOD_DATE, FIRM_NUMBER,CAPPROVED, APPROVED_BY, PARENT_GROUPID,ATTACHED_ENTITY_CODE) ";
                                Qry += @"
";
                                Qry = Qry + "VALUES(:customerGroupId, SYSDATE, SYSDATE, :firmNumber,'YES','Admin','Admin','Admin')";
                                SetBoundQuery(cmdTransaction, Qry, "customerGroupId", drData.CUSERID, "firmNumber", drData.CUSERFIRMCODE);
                                this.writeProgresFile(Qry);
                                cmdTransaction.ExecuteNonQuery();
                                this.writeProgresFile("Customer Group Insert End Time" + Convert.ToString(DateTime.Now));
                            }

                            if (CurrUserObj.FirmNumber == "362033" || CurrUserObj.FirmNumber == "362053" || CurrUserObj.FirmNumber == "362063")
                            {
                                Qry = string.Empty;
                                Qry = Qry + " Select count(*) LEUSER_ID from DLEUSERCAG_RELATION where LEUSER_ID =:userId AND FIRM_NUMBER =:firmNumber";
                                SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "firmNumber", drData.CUSERFIRMCODE);
                                int CagCount = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                                if (CagCount == 0)
                                {
                                    Qry = string.Empty;
                                    this.writeProgresFile("Category Group Query Start Time" + Convert.ToString(DateTime.Now));
                                    Qry = Qry + " Insert into DLEUSERCAG_RELATION(leuser_id,categorygroup_id,firm_number) Values(:userId, :categoryGroupId, :firmNumber)";
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "categoryGroupId", Convert.ToString(drData.CGROUPID), "firmNumber", drData.CUSERFIRMCODE);
                                    this.writeProgresFile(Qry);
                                    cmdTransaction.ExecuteNonQuery();
                                    this.writeProgresFile("Category Group Query End Time" + Convert.ToString(DateTime.Now));
                                }
                                else
                                {
                                    Qry = string.Empty;
                                    this.writeProgresFile("Category Group Query Start Time" + Convert.ToString(DateTime.Now));
                                    Qry = Qry + @" UPDATE DLEUSERCAG_RELATION SET categorygroup_id = :categoryGroupId WHERE leuser_id = :userId AND FIRM_NUMBER =:firmNumber
";
                                    SetBoundQuery(cmdTransaction, Qry, "categoryGroupId", Convert.ToString(drData.CGROUPID), "userId", drData.CUSERID, "firmNumber", drData.CUSERFIRMCODE);
                                    this.writeProgresFile(Qry);
                                    cmdTransaction.ExecuteNonQuery();
                                    this.writeProgresFile("Category Group Query End Time" + Convert.ToString(DateTime.Now));
                                }

                                Qry = string.Empty;
                                Qry = Qry + " Select count(*) LEUSER_ID from DLEUSERCAG_RELATION where LEUSER_ID =:userId AND FIRM_NUMBER =:firmNumber";
                                SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID, "firmNumber", drData.CUSERFIRMCODE);
                                int CagCountAfter = Convert.ToInt32(cmdTransaction.ExecuteScalar());
                                if (CagCountAfter == 1)
                                {
                                    this.writeProgresFile("User Update Query Start Time" + Convert.ToString(DateTime.Now));
                                    Qry = string.Empty;
                                    Qry = Qry + " UPDATE dleuser_det SET DLEUSER_MOD_DATE = SYSDATE WHERE leuser_id = :userId";
                                    SetBoundQuery(cmdTransaction, Qry, "userId", drData.CUSERID);
                                    this.writeProgresFile(Qry);
                                    int zwr = cmdTransaction.ExecuteNonQuery();
                                    this.writeProgresFile("User Update Query End Time" + Convert.ToString(DateTime.Now));
                                }
                            }
                        }
                    }
                }

                this.writeProgresFile("Commit End Time" + Convert.ToString(DateTime.Now));
                transaction.Commit();
                this.writeProgresFile("Commit End Time" + Convert.ToString(DateTime.Now));

                cmdTransaction.Dispose();
                cmdTransaction = null;
                str = "Update Successfully.";
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                str = ex.Message + "\n" + Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(".cs", 0) + 6));
            }
            finally
            {
                DBConnection.Kill(dbConnection);
            }
            return str;
        }

        private static void SetBoundQuery(OracleCommand command, string text, params object[] namesAndValues)
        {
            command.Parameters.Clear();
            command.CommandText = text;
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                command.Parameters.Add(new OracleParameter(Convert.ToString(namesAndValues[i]), namesAndValues[i + 1] ?? DBNull.Value));
            }
        }
    }
}
