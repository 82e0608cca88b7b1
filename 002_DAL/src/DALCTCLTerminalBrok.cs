/*
 * Serves the terminal/broker brokerage, IT turnover and payment-request screens in two ways. The
 * report methods hand the shared ldclasslibrary instance to external report libraries and then
 * read its gcErrormessage. The product and branch lookups build SQL with colon-prefixed bind
 * parameters and run it through the Enterprise Library Database. Both paths are set up once in the
 * constructor and share the instance fields. Each report method passes ldcomm to DBConnection.Kill
 * in its finally block. SaveChangePymtReqStatus runs its updates in one transaction on
 * ldcomm.gcConn and writes an option-history entry after the commit.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Ldcommon;
using Model;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class DALCTCLTerminalBrok
    {
        Database dbPE_ELTALIO;
        /// <summary>
        /// Working values shared by the report methods. getITTurnoverReport and
        /// getChangePymtReqStatus overwrite lcOptionName, strtodays and pnoption on each call, and
        /// each report method overwrites lcErrorMessage before checking it.
        /// </summary>
        string lcErrorMessage, lcOptionName;
        string strtodays;
        int pnoption;
        Ldcommon.ldclasslibrary ldcomm = null;
        Model.modUser currUser = null;


        /// <summary>
        /// Prepares the dbPE_ELTALIO used for parameterised queries. It also opens the ldcomm
        /// connection that the library calls and SaveChangePymtReqStatus rely on.
        /// </summary>
        public DALCTCLTerminalBrok(Model.modUser currUser)
        {
            ldcomm = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            dbPE_ELTALIO = DBHelper.GetDatabase(currUser);
            DBConnection.Initconnection(currUser, ldcomm);
        }

        //ELTALIO Terminal / Broker Brokerage
        public DataTable getELTALIOTerminalMaster(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate,
               string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            DataTable ad = new DataTable();
            try
            {
                // The history text holds only the date range in dd/MM/yyyy form; the firm, branch
                // and product filters are not part of it.
                string strquery = "eltalio  Rstbshtrbrokerage.Firm=;stdate=" + tdStartdate.ToString("dd/MM/yyyy") + " ;endate=" + tdEnddate.ToString("dd/MM/yyyy") +
                              " ";
                // The history entry is written before the report runs, with option code 2072, so a
                // request is logged even when the report then fails.
                new dalLDClassLibrary(currUser).OptionHistory("Eltalio-Rstbshtrbrokerage", strquery, 2072, "", "", "", 0, true);
                raga.ragadetail terbroker = new raga.ragadetail();
                ad = terbroker.getEltalioTerminalbrokerage(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice, ldcomm);

                // The library reports failure through gcErrormessage rather than by throwing, so
                // the text must be read and turned into an exception here. ErrorHelper.HasError
                // decides whether it counts as an error.
                lcErrorMessage = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the one raised above, is rethrown as a plain Exception
                // that carries only the message text.
                throw new System.Exception(ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so ldcomm is handed to Kill after every call
                // to this method.
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        /// <summary>
        /// Turns a comma-separated filter into bare values for bind parameters. Each item is
        /// trimmed, and an item wrapped in single quotes loses them and has its doubled quotes
        /// collapsed. For example, "'B01', 'O''K' ,X" gives B01, O'K and X. An empty item between
        /// two commas stays an empty string.
        /// </summary>
        private static string[] SplitInFilter(string tcFilter)
        {
            string[] items = tcFilter.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string lcItem = items[i].Trim();
                // The length check keeps a one-character item, such as a lone quote, from being
                // taken as both opening and closing quote.
                if (lcItem.Length >= 2 && lcItem[0] == '\'' && lcItem[lcItem.Length - 1] == '\'')
                    lcItem = lcItem.Substring(1, lcItem.Length - 2).Replace("''", "'");
                items[i] = lcItem;
            }
            return items;
        }

        /// <summary>
        /// Builds the placeholder text for an IN list: BuildInList("prod", 3) gives ":prod0,
        /// :prod1, :prod2". These names must match the parameters added later as prefix plus index,
        /// without the colon.
        /// </summary>
        private static string BuildInList(string tcPrefix, int tnCount)
        {
            string[] names = new string[tnCount];
            for (int i = 0; i < tnCount; i++)
                names[i] = ":" + tcPrefix + i;
            return string.Join(", ", names);
        }

        public DataSet getProductMastDtls(string lcProductFirmFilter)
        {
            DataSet objDs = new DataSet();

            DbCommand objDbCmd = null;
            string lcQry = string.Empty;
            string[] lcProducts = null;

            try
            {
                // With no filter, the query is limited to the current user's firm. With a filter,
                // it matches only on the listed product codes, one bind parameter per code, and
                // the firm is not part of the condition.
                if (string.IsNullOrWhiteSpace(lcProductFirmFilter))
                {
                    lcQry = " SELECT A.prfi_firm, A.prfi_product, A.prfi_descript, A.prfi_prodgrp, A.prfi_display FROM  prodmast A WHERE";
                    lcQry += " A.prfi_firm=" + currUser.FirmNumber + "";
                }
                else
                {
                    lcQry = " SELECT A.prfi_firm, A.prfi_product, A.prfi_descript, A.prfi_prodgrp, A.prfi_display FROM  prodmast A WHERE ";
                    lcProducts = SplitInFilter(lcProductFirmFilter);
                    lcQry += " A.prfi_product IN (" + BuildInList("prod", lcProducts.Length) + ")";
                }

                string cQry = DBHelper.QueryCreator(lcQry);

                objDbCmd = dbPE_ELTALIO.GetSqlStringCommand(cQry);
                DBHelper.AddCursor(ref objDbCmd);
                // Parameters are added only when a filter was given, using the same index numbers
                // that BuildInList put into the query text.
                if (lcProducts != null)
                {
                    for (int i = 0; i < lcProducts.Length; i++)
                        dbPE_ELTALIO.AddInParameter(objDbCmd, "prod" + i, DbType.String, lcProducts[i]);
                }
                objDs = dbPE_ELTALIO.ExecuteDataSet(objDbCmd);
            }
            finally
            {
                // The command is disposed even when the query throws; the exception itself is not
                // caught here and reaches the caller unchanged.
                if (objDbCmd != null) objDbCmd.Dispose();
            }
            return objDs;
        }

        public DataSet getBranchMastDtls(string lcBranchFirmFilter)
        {
            DataSet objDs = new DataSet();

            DbCommand objDbCmd = null;
            string lcQry = string.Empty;
            string[] lcBranches = null;

            try
            {
                // This has the same two shapes as getProductMastDtls. The unfiltered query joins
                // syblogin to branchmast on branch code and keeps the current firm. The filtered
                // one keeps the join but matches the listed branch codes instead of the firm.
                if (string.IsNullOrWhiteSpace(lcBranchFirmFilter))
                {
                    lcQry = " SELECT B.mart_firm, A.msbr_branchcode, A.msbr_name, A.msbr_messcode, A.msbr_emailid FROM msajag.syblogin A, mintern.branchmast B WHERE";
                    lcQry += " A.msbr_branchcode = B.mart_cltcode AND B.mart_firm=" + currUser.FirmNumber + "";
                }
                else
                {
                    lcQry = " SELECT B.mart_firm, A.msbr_branchcode, A.msbr_name, A.msbr_messcode, A.msbr_emailid FROM msajag.syblogin A, mintern.branchmast B WHERE ";
                    lcBranches = SplitInFilter(lcBranchFirmFilter);
                    lcQry += " A.msbr_branchcode = B.mart_cltcode AND  A.msbr_branchcode IN (" + BuildInList("brch", lcBranches.Length) + ")";
                }

                string cQry = DBHelper.QueryCreator(lcQry);

                objDbCmd = dbPE_ELTALIO.GetSqlStringCommand(cQry);
                DBHelper.AddCursor(ref objDbCmd);
                if (lcBranches != null)
                {
                    for (int i = 0; i < lcBranches.Length; i++)
                        dbPE_ELTALIO.AddInParameter(objDbCmd, "brch" + i, DbType.String, lcBranches[i]);
                }
                objDs = dbPE_ELTALIO.ExecuteDataSet(objDbCmd);
            }
            finally
            {
                if (objDbCmd != null) objDbCmd.Dispose();
            }
            return objDs;
        }


        //IT Turn over Report
        public DataTable getITTurnoverReport(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection)
        {
            DataTable ad = new DataTable();
            try
            {
                lcOptionName = "ReballocateInfo";
                // An angle selection of 1 sets option code 1763, and any other value sets 1761;
                // the history text is the same in both branches.
                if (tnAngleselection == 1)
                {
                    strtodays = "eltalio  Rstbtshtrbrokerage.Firm=;stdate=" + tdStartdate.ToString("dd/MM/yyyy") + " ;endate=" + tdEnddate.ToString("dd/MM/yyyy") +
                                  " ";
                    pnoption = 1763;
                }
                else
                {
                    strtodays = "eltalio  Rstbtshtrbrokerage.Firm=;stdate=" + tdStartdate.ToString("dd/MM/yyyy") + " ;endate=" + tdEnddate.ToString("dd/MM/yyyy") +
                                  " ";
                    pnoption = 1761;
                }

                genericfunctions.genfunction quancutgen = new genericfunctions.genfunction();
                // tnAngleselection is passed on unchanged, and the table is filled by ItTurnover
                // using ldcomm.
                ad = quancutgen.ItTurnover(tdStartdate, tdEnddate, tnAngleselection, ldcomm);

                lcErrorMessage = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        public DataTable getChangePymtReqStatus(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable ad = new DataTable();

            lcOptionName = "ChangePymtReqStatus";
            strtodays = "eltalio  Rstbtshtrbrokerage.Firm=;stdate=" + tdStartdate.ToString("dd/MM/yyyy") + " ;endate=" + tdEnddate.ToString("dd/MM/yyyy") +
                         " ";
            pnoption = 2564;
            // This call sits outside the try block, so if writing the history fails, the exception
            // reaches the caller as it is and DBConnection.Kill is not run.
            new dalLDClassLibrary(currUser).OptionHistory(lcOptionName, strtodays, pnoption, "", "", "", 0, true);
            try
            { 
                dalvezo.rel payReqStatus = new dalvezo.rel();
                ad = payReqStatus.ChangePayReqStatus(ldcomm, tdStartdate, tdEnddate);

                lcErrorMessage = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }

        /// <summary>
        /// Applies fixed authorisation values to each payout request listed in p_Str, all in one
        /// transaction on ldcomm.gcConn, so it needs the connection the constructor set up. Errors
        /// are not thrown: the message is stored in p_Error and also returned.
        /// </summary>
        public string SaveChangePymtReqStatus(string p_Str, ref string p_Error)
        {
            string lcQry = string.Empty;
            OracleTransaction oTrans = null;
            // Starting the transaction and creating the command happen before the try, so a
            // failure here throws to the caller instead of filling p_Error.
            oTrans = ldcomm.gcConn.BeginTransaction();
            OracleCommand oCmd = ldcomm.gcConn.CreateCommand();
            oCmd.CommandType = CommandType.Text;
            oCmd.Transaction = oTrans;
            oCmd.BindByName = true;
           
            try
            {
                // Rows are separated by $$, and the loop stops before the last piece, so the input
                // is expected to end with $$. For example, "U1||C1||D1$$U2||C2||D2$$" splits into
                // three pieces and updates two rows. Input with no $$ updates nothing and leaves
                // p_Error as passed in.
                string[] rows = p_Str.Split(new string[] { "$$" }, StringSplitOptions.None);
                string[] arr;
                for (int i = 0; i <= rows.Length - 2; i++)
                {
                    // Fields are separated by ||: index 0 is the unique id, 1 the client code and
                    // 2 the request date. A row with fewer than three fields throws, and the whole
                    // batch is rolled back.
                    arr = rows[i].Split(new string[] { "||" }, StringSplitOptions.None);

                    lcQry = " UPDATE ldmi.TBL_PAYOUT_REQ_AUTH ";
                    lcQry += " SET BLK_CLIENT = 'C'";
                    lcQry += " , LS_EXCHANGE = 'NSECM'";
                    lcQry += " , LS_SEGMENT = 'CM'";
                    lcQry += " , REMARK = NULL";
                    lcQry += " , REFFERENCE_NO = 'N'";
                    lcQry += " , UPDATE_TIME = SYSTIMESTAMP ";
                    lcQry += " WHERE FIRM_ID = :firmId";
                    lcQry += " AND REQ_DATE = :reqDate";
                    lcQry += " AND REQ_CLIENT_CODE = :reqClientCode";
                    lcQry += " AND REQ_UNIQUE_ID = :reqUniqueId";

                    oCmd.CommandText = lcQry;
                    // The query text is the same for every row, and only the four bind values
                    // change. Clearing the parameters keeps them from piling up across rows.
                    // Because BindByName is set, they match by name rather than by order.
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(new OracleParameter("firmId", Convert.ToString(currUser.FirmNumber)));
                    oCmd.Parameters.Add(new OracleParameter("reqDate", arr[2]));
                    oCmd.Parameters.Add(new OracleParameter("reqClientCode", arr[1]));
                    oCmd.Parameters.Add(new OracleParameter("reqUniqueId", arr[0]));
                    oCmd.ExecuteNonQuery();
                    p_Error = "";
                }
                // The commit happens only after every row has updated. The command is then
                // disposed and set to null, which the catch block uses to tell a failure after the
                // commit from one before it.
                oTrans.Commit();
                oCmd.Dispose();
                oCmd = null;

                var lcErrorMess = "Save ELTALIO terminalbrok - Requests Authorization";
                new dalLDClassLibrary(currUser).OptionHistory("SaveCTCLterminalbrok", lcErrorMess, 1838, "", "", "", 0, true);
            }
            catch (Exception ex)
            {
                // A null command means the commit already happened, so a failure in the history
                // call only sets p_Error. Otherwise a rollback is attempted, and any error from it
                // is ignored so the original message is kept.
                if (oCmd != null)
                {
                    try { oTrans.Rollback(); } catch (Exception) { }
                    oCmd.Dispose();
                    oCmd = null;
                }
                p_Error = ex.Message;
            }
            return p_Error;
        }
    }
}
