/*
 * Data-access methods that each run one query or command against the user's firm database and
 * return the result as a DataTable, a count or a message. They share the partial class's
 * connection wrapper loConn and the current-user object m_CurrUserObj, which supplies firm number,
 * user name and financial year as filters. Most methods read loConn.gcErrormessage after the
 * query, turn a non-empty error into an exception, and call DBConnection.Kill(loConn) in a finally
 * block. A method that calls another such method must therefore re-initialise loConn before
 * querying again, as getProfileSettingDetails does.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        /// <summary>
        /// Deletes the current user's saved layout that matches the layout's report code, name and
        /// software type, and returns a readable status message instead of a row count.
        /// </summary>
        public string DeleteLayout(Model.LayoutSC layout)
        {
            string result = "";
            try
            {
                string lcSP = "";
                lcSP += "delete  from vchargecodesc where cfcode=:cfcode and  nreportcode=:nreportcode";
                lcSP += " and clayoutname=:clayoutname and csoftwaretype=:csoftwaretype";


                string strExpression = null;
                OracleCommand cmd = null;
                cmd = new OracleCommand(lcSP, loConn.gcConn);
                // Named binding makes Oracle match the ":name" placeholders to parameter names
                // rather than to the order in which they are added.
                cmd.BindByName = true;
                // A null value from the user or the layout is sent as DBNull.Value, so that
                // condition compares against SQL NULL and matches no row.
                cmd.Parameters.Add(new OracleParameter("cfcode", (object)m_CurrUserObj.UserName ?? DBNull.Value));
                cmd.Parameters.Add(new OracleParameter("nreportcode", (object)layout.NReportCode ?? DBNull.Value));
                cmd.Parameters.Add(new OracleParameter("clayoutname", (object)layout.LayoutName ?? DBNull.Value));
                cmd.Parameters.Add(new OracleParameter("csoftwaretype", (object)layout.cSoftwaretype ?? DBNull.Value));
                // ExecuteNonQuery returns the number of rows deleted. Zero means nothing matched,
                // which gives "No Record Found" rather than an error.
                int i = cmd.ExecuteNonQuery();                                
                if (i > 0)
                    result = "Deleted Layout " + layout.LayoutName;
                else
                    result = "No Record Found";


                return result;
            }
            catch (Exception ex)
            {
                // The failure is rethrown as a new Exception that carries only the original
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns lndaysid and calphacode rows for one software value, ordered by lndaysid.
        /// </summary>
        public DataTable GetPeriodicity(int eltalioSoftware)
        {
            try
            {
                // The integer is written directly into the SQL text, so only numeric text can
                // appear there.
                string lcSP = "select lndaysid,calphacode from ci_holidaysetupmaster where  ctclsoftware = " + eltalioSoftware + " order by lndaysid";
                DataTable Dt = loConn.Ld_Datatable(lcSP);
                lcErrormessage = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }

        /// <summary>
        /// Runs the sp_contractnet procedure with a positional argument list and returns whatever
        /// table it produces.
        /// </summary>
        public DataTable GetClientNetRate(string icexchcode, string icexchangeoperation, string icbooktypecode, int inproductcode, string icclientcode, string icinternalclientcode, string icscripcode, DateTime idtransactiondate, string icbuyselltype, double inmarketrate, double instrikeprice, string icinstrumenttype, double inquantity)
        {
            DataTable Dt = null;
            try
            {
                Dt = new DataTable();
                string lcsp = "sp_contractnet ";

                // Arguments must stay in this exact order because the call text passes them by
                // position. String values are quoted, and the caller-supplied ones go through
                // EscapeSqlLiteral first.
                lcsp += "'" + m_CurrUserObj.FirmNumber + "',";
                lcsp += "'" + m_CurrUserObj.FinancialYear + "',";
                lcsp += "'" + EscapeSqlLiteral(icexchcode) + "','" + EscapeSqlLiteral(icexchangeoperation) + "',";
                lcsp += "'" + EscapeSqlLiteral(icbooktypecode) + "'," + inproductcode + ",'" + EscapeSqlLiteral(icclientcode) + "',";
                // The transaction date is written with a four-digit year, two-digit month and
                // two-digit day separated by slashes, ignoring any time part.
                lcsp += "'" + EscapeSqlLiteral(icinternalclientcode) + "','" + EscapeSqlLiteral(icscripcode) + "','" + idtransactiondate.ToString("yyyy/MM/dd") + "',";
                lcsp += "'" + EscapeSqlLiteral(icbuyselltype) + "'," + inmarketrate + "," + instrikeprice + ",'" + EscapeSqlLiteral(icinstrumenttype) + "',";
                lcsp += inquantity + ",'p'";

                Dt = loConn.Ld_Datatable(lcsp);
                lcErrormessage = loConn.gcErrormessage;
                // This overload of HasError also hands back the message through its out parameter,
                // and that message becomes the exception text.
                if (ErrorHelper.HasError(lcErrormessage, out lcErrormessage))
                    throw new Exception(lcErrormessage);
                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }
        /// <summary>
        /// Returns the firm row with its logo column, or null when the firm has no row.
        /// </summary>
        public DataTable GetCompanyLogo(string lcFirmNumber, string lcFinancialYear)
        {
            try
            {
                string lcSP = "select cfirm,clogo  from up_firmmaster where cfirm='" + EscapeSqlLiteral(lcFirmNumber) + "'";
                string con = DBConnection.Initconnection(m_CurrUserObj, loConn, "");
                // The query runs through a fresh dalLDClassLibrary built for the same user. The
                // error check below still reads the message from this instance's loConn.
                DataTable Dt = new dalLDClassLibrary(m_CurrUserObj).LD_DataTable(lcSP, true);
                lcErrormessage = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    return Dt;
                }
                return null;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }

        /// <summary>
        /// Returns the user's profile settings and creates a default row the first time. If the
        /// read finds no rows, it inserts one and reads again only when exactly one row was
        /// inserted. Any other insert count returns the empty table.
        /// </summary>
        public DataTable getProfileSettingDetails()
        {
            DataTable Dt = new DataTable();
            string lcSP = string.Empty;
            int Rows = 0;
            try
            {

                Dt = getSettingDetails();
                if (Dt.Rows.Count <= 0)
                {
                    Rows = InsertProfileSettingDetails();
                    if (Rows == 1)
                    {
                        // getSettingDetails and InsertProfileSettingDetails both call
                        // DBConnection.Kill(loConn) on exit, so loConn is initialised again before
                        // the second read.
                        string con = DBConnection.Initconnection(m_CurrUserObj, loConn, "");
                        Dt = getSettingDetails();
                    }
                }

                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }

        }
        /// <summary>
        /// Reads the current user's up_profilesetting row for the current firm.
        /// </summary>
        private DataTable getSettingDetails()
        {
            DataTable Dt = new DataTable();
            string lcSP = string.Empty;
            try
            {
                // Several columns come back under alias names, such as ctradeseries as about_desc
                // and cbranch_code as advancesall. Callers must read the alias names, not the
                // column names.
                lcSP = "select csoftwaretype,cstatus,ctradesymbol,ctradeseries about_desc,cuserprofile,cbranch_code advancesall";
                lcSP = lcSP + ",ccolumnname cbillingmethod,clanguage cclient,cdepository cinstrument,cDormantClient cexchange  from up_profilesetting";
                lcSP = lcSP + " where cfirmnumber='" + m_CurrUserObj.FirmNumber + "'";
                lcSP = lcSP + " and cusername='" + m_CurrUserObj.UserName + "'";

                Dt = loConn.Ld_Datatable(lcSP);
                string lcErrorM = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorM))
                    throw new Exception(lcErrorM);
                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }
        /// <summary>
        /// Inserts one up_profilesetting row for the current firm and user and returns the affected
        /// row count, which getProfileSettingDetails expects to be 1.
        /// </summary>
        public int InsertProfileSettingDetails()
        {
            string lcSP = string.Empty;
            int Rows = 0;
            DbCommand loCmd = null;
            try
            {
                // The insert goes through the Enterprise Library Database object for the user, not
                // through loConn.
                currentDatabase = DBHelper.GetDatabase(m_CurrUserObj);
                lcSP = "insert into up_profilesetting(csoftwaretype,cstatus,ctradesymbol,ctradeseries,cgroup,cuserprofile ";
                lcSP = lcSP + " ,cbranch_code,ccolumnname,creportname,clanguage,cdepository,cDiskDepository,cDormantClient                                                                                                            ,cfirmnumber,cusername,cnoldforglcode,cmemberbrokercode,cprdlist,ccolor_code,cfoliobillmethod,cfoliobilltype,cfolioglcode                                                                                                         ,cnopgroup,lncopies,cvoucherprinteroption,cvoucherprinter,cvoucherpreviewoption,COBSubjectCode,COBTurnoverCode,COBSubSubjectCode                                                                                                        ,OBGLCode)                                                                                                                                                                                                           ";
                lcSP = lcSP + " values(:0,:1,:2,:3,:4,:5,                                                                                                                                                                            ";
                lcSP = lcSP + " :6,:7,:8,:9,:10,:11,:12";
                // Firm number and user name are written into the VALUES list as quoted literals,
                // in the positions of cfirmnumber and cusername.
                lcSP = lcSP + " ,'" + m_CurrUserObj.FirmNumber + "',";
                lcSP = lcSP + "'" + m_CurrUserObj.UserName + "',";
                lcSP = lcSP + " :15,:16,:17,:18,:19,:20,:21                                                                                                                                                                     ";
                lcSP = lcSP + " ,:22,:23,:24,:25,:26,:27,:28,:29,:30                                                                                                                                                                      ";
                lcSP = lcSP + " )                                                                                                                                                                        ";
                loCmd = currentDatabase.GetSqlStringCommand(lcSP);

                // Adds a cursor parameter named MyCursor to the command through
                // DBHelper.AddCursor.
                DBHelper.AddCursor(ref loCmd, "MyCursor");
                Rows = currentDatabase.ExecuteNonQuery(loCmd);
                // Errors are read from loConn even though the insert ran on currentDatabase.
                string lcErrorM = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorM))
                    throw new Exception(lcErrorM);
                return Rows;
            }
            finally
            {
                DBConnection.Kill(loConn);
                // The command is disposed after the connection is killed, and only if it was
                // created.
                if (loCmd != null) loCmd.Dispose();

            }
        }
        /// <summary>
        /// Returns the current firm's UP_FIRMMASTER row: address, contact, tax identifiers,
        /// signatory names and designations, and exchange or depository codes.
        /// </summary>
        public DataTable getFirmCreationMaster()
        {
            DataTable Dt = null;
            try
            {
                string lcSP = string.Empty;
                lcSP = "SELECT  Cfirm,  CFIRMNAME,  CADDRESS,   CCITY,   CSTATE,  CCOUNTRY,  CPIN,   CSTD,   CPHONE,  CFAX,   CPAN,  CIN,   CPMIS ";
                lcSP = lcSP + " ,TESTFIELD1, TESTFIELD2, tig_TestField1, cluno_EffectiveFrom , cSignAuth1 , BILLSIGNATORYNAME1 , BILLSIGNATORYDESIGNATION1 ";
                lcSP = lcSP + ", cSignAuth2 , BILLSIGNATORYNAME2 , BILLSIGNATORYDESIGNATION2  , CSHORTNAME  ,cmsbcode,cdpid,cclidp,ccmbid";
                lcSP = lcSP + " ,cmcxcode,caltcode,cncdexcode";
                lcSP = lcSP + "  FROM UP_FIRMMASTER  ";                
                lcSP = lcSP + "  where cfirm='" + m_CurrUserObj.FirmNumber + "'";

                Dt = loConn.Ld_Datatable(lcSP);
                lcErrormessage = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }

        /// <summary>
        /// Returns bank columns for the current firm from two SELECTs joined by UNION ALL.
        /// </summary>
        public DataTable getDefaultBank(string DefaultSeries)
        {
            DataTable Dt = null;
            string lcSP = string.Empty;
            try
            {
                lcSP = "select CFIRM,cleadbank,cbanks from up_firmmaster";
                lcSP = lcSP + " where cfirm='" + m_CurrUserObj.FirmNumber + "'";
                // UNION ALL keeps duplicates, so the firm's row appears once from the first SELECT
                // and can appear again from the second.
                lcSP = lcSP + " union all";
                lcSP = lcSP + " select CFIRM,cleadbank,cbanks from up_firmmaster ";
                lcSP = lcSP + " where cfirm='" + m_CurrUserObj.FirmNumber + "'";
                lcSP = lcSP + " and cleadbank not in (select cleadbank from up_firmmaster where BEXIT ='0' )  and bexit ='0' ";
                // The second SELECT also excludes lead banks that already appear as the paying
                // bank on cheque-tracker entries in the given series where bexit and bcancel are
                // '0'.
                lcSP = lcSP + " and cleadbank not in (select cpaybank  from tc_chequetracker where cseries = '" + EscapeSqlLiteral(DefaultSeries) + "'";
                lcSP = lcSP + "           and bexit ='0' and bcancel = '0' )";
                Dt = loConn.Ld_Datatable(lcSP);
                lcErrormessage = loConn.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return Dt;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }

        /// <summary>
        /// Passes all filter arguments, plus loConn, to brokerage.brokqry.Gsttaxpayable and returns
        /// its table.
        /// </summary>
        public DataTable Gsttaxpayable(int lnEntireExchange, string lcExchange, DateTime ldStartDate, DateTime ldEndDate, int tnAngleselection, string lcMainstring, string lcSubstring, int lnEntireZone, string lcZone, int lnEntireRegion, string lcRegion, int lnEntireBranch, string lcBranch, string lcFirmfilter,int tnFinancePosting)
        {
            try
            {
                brokerage.brokqry gst = new brokerage.brokqry();
                DataTable DtGet = gst.Gsttaxpayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring, lcSubstring, lnEntireZone, lcZone, lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, lcFirmfilter, loConn,tnFinancePosting);
                // The external query reports failure through loConn.gcErrormessage, so that
                // message is checked here.
                if (ErrorHelper.HasError(loConn.gcErrormessage))
                    throw new Exception(loConn.gcErrormessage);
                return DtGet;
            }
            catch (Exception ex)
            {
                // The message is written to a log under the method name before the exception is
                // rethrown, and the connection is still killed in finally.
                DALHelper.FileWrite("Gsttaxpayable", ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loConn);
            }
        }



        /// <summary>
        /// Returns the code that ldclasslibrary.getStockexchangecode produces for the given
        /// operation type.
        /// </summary>
        public string getstockexhcangecode(string OperationTye)
        {
            string NSEBSEcode = string.Empty;
            try
            {
                var svc = new ldclasslibrary();
                NSEBSEcode = svc.getStockexchangecode(OperationTye);
                return NSEBSEcode;
            }
            finally
            {
                DBConnection.Kill(loConn);
            }

        }


    }
}
