using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;
using Ldcommon; using Model; using genericfunctions;

namespace DAL
{   
    public partial class DALCTCLTerminalBrok : DalDispose
    {
        #region " Private Class Level Variables across this class part "
        private Microsoft.Practices.EnterpriseLibrary.Data.Database database;
        private string errorMessage;
        private string optionName;
        private string optionDetail;
        private int optionCode;
        private Ldcommon.ldclasslibrary ldLibrary = null;
        private Model.modUser currentUser = null;
        #endregion

        #region " Constructor"
        public DALCTCLTerminalBrok(Model.modUser currUser)
        {
            ldLibrary = new Ldcommon.ldclasslibrary();

            //Set the current user as it is a pass through here
            currentUser = currUser;

            #region " IMPRTANT DATABASE CONNECTION FOR NEW DLL - DONT DELETE THIS CODE - AND DO NOT INVOKE DefaultCotor() - That will overwrite the Connection string and debug code will not work"
            database = DBHelper.GetDatabase(currentUser);
            string error = DBConnection.Initconnection(currUser, ldLibrary, "");
            #endregion
        }
        #endregion

        #region "getELTALIOTerminalMaster"
        public System.Data.DataTable getELTALIOTerminalMaster(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            raga.ragadetail ragadetail = new raga.ragadetail();
            try
            {
                string lcstr = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889291) + tdStartdate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343843) + tdEnddate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343891); new dalLDClassLibrary(currentUser).OptionHistory(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2020949), lcstr, 2072, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);

                ldtbl = ragadetail.getEltalioTerminalbrokerage(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice, ldLibrary);

                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
            }
            return ldtbl;
        }
        #endregion

        #region "getProductMastDtls"
        public DataSet getProductMastDtls(string lcProductFirmFilter)
        {
            DataSet ds = new DataSet();
            DbCommand lobjCommon = null;

            string lcSql = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(lcProductFirmFilter))
                {
                    lcSql = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889368);
                    lcSql = lcSql + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889594) + currentUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889667);
                }
                else
                {
                    lcSql = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889714);
                    lcSql = lcSql + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889932) + lcProductFirmFilter + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3889979);
                }

                string lb_SqlStr = DBHelper.QueryCreator(lcSql);

                lobjCommon = database.GetSqlStringCommand(lb_SqlStr);
                DBHelper.AddCursor(ref lobjCommon, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(360888));
                ds = database.ExecuteDataSet(lobjCommon);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                DBCmdDispose(ref lobjCommon);
            }

            return ds;
        }
        #endregion

        #region "getBranchMastDtls"
        public DataSet getBranchMastDtls(string lcBranchFirmFilter)
        {
            DataSet ds = new DataSet();
            DbCommand lobjCommon = null;

            string lcSql = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(lcBranchFirmFilter))
                {
                    lcSql = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890094);
                    lcSql = lcSql + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890288) + currentUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890351);
                }
                else
                {
                    lcSql = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890396);
                    lcSql = lcSql + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890554) + lcBranchFirmFilter + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890593);
                }

                string lb_SqlStr = DBHelper.QueryCreator(lcSql);

                lobjCommon = database.GetSqlStringCommand(lb_SqlStr);
                DBHelper.AddCursor(ref lobjCommon, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(360888));
                ds = database.ExecuteDataSet(lobjCommon);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                DBCmdDispose(ref lobjCommon);
            }

            return ds;
        }
        #endregion

        #region "getITTurnoverReport"
        public System.Data.DataTable getITTurnoverReport(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            genericfunctions.genfunction genfunction = new genericfunctions.genfunction();
            try
            {
                optionName = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(14937);

                if (tnAngleselection == 1)
                {
                    optionDetail = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890690) + tdStartdate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343843) + tdEnddate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343891);
                    optionCode = 1763;
                }
                else
                {
                    optionDetail = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890789) + tdStartdate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343843) + tdEnddate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343891);
                    optionCode = 1761;
                }

                ldtbl = genfunction.ItTurnover(tdStartdate, tdEnddate, tnAngleselection, ldLibrary);

                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage)) throw new Exception(errorMessage);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((BLL.BllDisposable)genfunction).Dispose();
                genfunction = null;
            }
            return ldtbl;
        }
        #endregion

        #region "getChangePymtReqStatus"
        public System.Data.DataTable getChangePymtReqStatus(DateTime tdStartdate, DateTime tdEnddate)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            dalvezo.rel rel = new dalvezo.rel();
            optionName = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(14690);
            optionDetail = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890890) + tdStartdate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343843) + tdEnddate.ToString(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(290632)) + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(343891);
            optionCode = 2564;
            new dalLDClassLibrary(currentUser).OptionHistory(optionName, optionDetail, optionCode, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);
            try
            {
                ldtbl = rel.ChangePayReqStatus(ldLibrary, tdStartdate, tdEnddate);

                //Call ErrorHelper helper class if needed to get formatted error messages or a boolean check if there is an error msg
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage)) throw new Exception(errorMessage);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((BLL.BllDisposable)rel).Dispose();
                rel = null;
            }
            return ldtbl;
        }
        #endregion

        #region "SaveChangePymtReqStatus"
        public string SaveChangePymtReqStatus(string p_Str, ref string p_Error)
        {
            string lsqlstr = string.Empty;
            OracleTransaction objtran = null;
            objtran = ldLibrary.gcConn.BeginTransaction();
            OracleCommand objcom = ldLibrary.gcConn.CreateCommand();
            objcom.CommandType = System.Data.CommandType.Text;
            objcom.Transaction = objtran;
            objcom.BindByName = true;
            try
            {
                string[] p_Arr = p_Str.Split(new string[] { A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(334269) }, StringSplitOptions.None);

                for (int i = 0; i <= (p_Arr.Length - 2); i++)
                {
                    string[] p_Arr2 = p_Arr[i].Split(new string[] { A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13764) }, StringSplitOptions.None);
                    lsqlstr = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3890979);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891024);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891119);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891214);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891309);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891404);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891499);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891594);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891689);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891784);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891879);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3891978);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892077);
                    lsqlstr += A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892188);
                    lsqlstr = lsqlstr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892281) + currentUser.FirmNumber + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                    lsqlstr = lsqlstr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892356) + p_Arr2[2].Replace("'", "''") + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);
                    lsqlstr = lsqlstr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892433) + p_Arr2[1].Replace("'", "''") + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(401040);
                    lsqlstr = lsqlstr + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892544) + p_Arr2[0].Replace("'", "''") + A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(15714);

                    objcom.CommandText = lsqlstr;
                    int lnrtn = objcom.ExecuteNonQuery();
                    p_Error = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(10371);
                }

                objtran.Commit();
                objcom.Dispose();
                objcom = null;
                string lcOrason = A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(3892619); new dalLDClassLibrary(currentUser).OptionHistory(A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(2269049), lcOrason, 1838, A.c93c9090fce146c51ea49e0e5f6e5008f.ccd1c3805b5781de7957985d36787f8bd(13356), "", "", 0, true, 1);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                OraTranDispose(ref objtran);
                CmdDispose(ref objcom);
            }

            return p_Error;
        }
        #endregion
    }
}
