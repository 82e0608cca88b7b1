/*
 * Serves job and report data: it reads job records, fetches contract, country-group, order and
 * statement results, and writes contract broker names and trade analysis values. Reports come from
 * stored procedures whose rows arrive through an Oracle ref cursor output, added on the command
 * cast to OracleCommand because the generic Database API has no cursor type. Except in chkJob,
 * failures inside the query block are appended to Error.txt under bllBase.getDownloadPath() and
 * rethrown unchanged. getUkUsReport and getStatement also append their inputs to that file. Each
 * result is returned exactly as ExecuteDataSet produced it, with no reshaping.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Every method opens its own Database through DBConnection.GetDatabase against "CentralDB" and
    /// stores it in the static currentDatabase, which is kept per thread, so each thread sees
    /// the connection its own most recent call assigned.
    /// </summary>
    public class JobReportDal:DalDispose
    {

        /// <summary>
        /// Hidden from debugger variable windows; inspect currentDatabase instead. The value starts
        /// out null on every thread.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [ThreadStatic]
        private static Database _currentDatabase;

        public JobReportDal()
        {
        }

        /// <summary>
        /// A plain pass-through to the thread-static field. Because it is static, all JobReportDal
        /// objects on one thread share it, and each call replaces whatever the previous call on
        /// that thread stored.
        /// </summary>
        public static Database currentDatabase
        {
            [CompilerGenerated]
            get
            {
                return _currentDatabase;
            }
            [CompilerGenerated]
            set
            {
                _currentDatabase = value;
            }
        }


        /// <summary>
        /// Returns every jb_master column for rows whose job name equals JobName and whose type,
        /// firm and financial year match. This method only reads. No match gives an empty
        /// Tables[0], and errors reach the caller without a log entry.
        /// </summary>
        public DataTable chkJob(string UserName, string Password, string DataString, string JobName, string jobtype, string FirmNumber, int FinancialYear)
        {
            DataSet ds = null;
            System.Text.StringBuilder sb = new StringBuilder();
            currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
            // Parameters are added in the same order as their placeholders appear in the text.
            // That keeps the values in the right slots even if the command binds by position.
            sb.Append(@"SELECT * FROM jb_master WHERE jobname =:jobname");
            sb.Append(@" and jb_master.jobtype=:jobtype and  jb_master.frmnumber =:frmnumber and jb_master.finyear =:finyear");
            var cmd = currentDatabase.GetSqlStringCommand(Convert.ToString(sb));
            currentDatabase.AddInParameter(cmd, "jobname", DbType.String, JobName);
            currentDatabase.AddInParameter(cmd, "jobtype", DbType.String, jobtype);
            currentDatabase.AddInParameter(cmd, "frmnumber", DbType.String, FirmNumber);
            currentDatabase.AddInParameter(cmd, "finyear", DbType.Int32, FinancialYear);

            ds = currentDatabase.ExecuteDataSet(cmd);

            return ds.Tables[0];
        }



        /// <summary>
        /// Calls proc_getContractReport with the firm, the financial year and only the date part of
        /// currDate. The rows come back through the p_result cursor.
        /// </summary>
        public DataSet getContractReport(string UserName, string Password, string DataString, DateTime currDate, string FirmNumber, int FinancialYear)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
                var cmd = currentDatabase.GetStoredProcCommand("proc_getContractReport");


                currentDatabase.AddInParameter(cmd, "FIRMNUMBER", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(cmd, "FINYEAR", DbType.Int32, FinancialYear);
                currentDatabase.AddInParameter(cmd, "RPTDATE", DbType.Date, currDate.Date);
                ((OracleCommand)cmd).Parameters.Add("p_result", OracleDbType.RefCursor, ParameterDirection.Output);
                var ds = currentDatabase.ExecuteDataSet(cmd);

                return ds;
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"ex:\t\\t" + ep.Message);
                throw;
            }

        }

        /// <summary>
        /// Uses the same pattern as getContractReport, against p_getContractFii, adding the filter
        /// type, the code as pcode, and the segment.
        /// </summary>
        public DataSet getContractFii(string UserName, string Password, string DataString, DateTime currDate, string FirmNumber, int FinancialYear, string FilterType, string Code, string segment)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
                var cmd = currentDatabase.GetStoredProcCommand("p_getContractFii");

                currentDatabase.AddInParameter(cmd, "FIRMNUMBER", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(cmd, "FINYEAR", DbType.Int32, FinancialYear);
                currentDatabase.AddInParameter(cmd, "RPTDATE", DbType.Date, currDate.Date);
                currentDatabase.AddInParameter(cmd, "Filtertype", DbType.String, FilterType);
                currentDatabase.AddInParameter(cmd, "pcode", DbType.String, Code);
                currentDatabase.AddInParameter(cmd, "segment", DbType.String, segment);
                ((OracleCommand)cmd).Parameters.Add("p_result", OracleDbType.RefCursor, ParameterDirection.Output);
                var ds = currentDatabase.ExecuteDataSet(cmd);

                return ds;
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"ex:\t\\t" + ep.Message);
                throw;
            }
        }


        /// <summary>
        /// Runs a select, then sends one block that holds two updates and the commits between them.
        /// The second update only touches rows whose basisofan is still null after the first, so an
        /// 'EXCHA' backup value takes precedence over an 'EXCHI' one. MAX makes the second update
        /// pick a single value when several 'EXCHI' rows match.
        /// </summary>
        public DataSet getUkReportConditions(string UserName, string Password, string DataString, string FirmNumber, DateTime currDate)
        {
            // The DataSet returned holds only the select result. Nothing from the update block is
            // reported back to the caller.
            var ds = new DataSet();
            try
            {
                var sb = new StringBuilder();
                // Pairs each portfolio-country subgroup with its full-country-name family for the
                // same reference and exchange. The reference types are limited to those listed in
                // tbl_config_param for the firm, with FINYEAR fixed at 19, and only groups
                // effective on getLTD(:rptdate,'P') are kept. The substr calls take characters
                // 7–10, 4–5 and 1–2 of getLtd's text in that order. A value shaped like dd/mm/yyyy
                // therefore becomes yyyymmdd to compare with CG_REF_VER.
                sb.Append("select lgrp.cg_grp_cd CountryFamily, grp.cg_grp_cd CountrySubGroup,  ");
                sb.Append("grp.CG_GRP_DESC SubGroupName,lgrp.CG_LGRP_CD GroupName, lGrp.CG_LGRP_DESC CountryFamilyName ");
                sb.Append("from dbo.cg_ref_master master, view_countryGroup grp, view_Countrygroup lgrp  where grp.CG_REF_ID = MASTER.CG_REF_ID and master.cg_ref_id = lgrp.CG_REF_ID  and master.EXCH = grp.EXCH and master.EXCH = lgrp.EXCH and lgrp.cg_lgrp_cls = 'FULL_COUNTRY_NAME' and grp.cg_grp_cls = 'PORTFOLIO_COUNTRY' and master.CG_REF_TYPE IN (SELECT delimitedvalues FROM tbl_config_param WHERE PARAMNAME = 'POST_CIW_COUNTRY_KEY'  AND FIRMNUMBER=:frmnumber AND FINYEAR=19)  and master.CG_REF_VER = substr(getLtd(:rptdate, 'P'), 7, 4) ||  substr(getLtd(:rptdate, 'P'), 4, 2) ||  substr(getLtd(:rptdate, 'P'), 1, 2) and trunc(grp.effective_from) <= getLTD(:rptdate, 'P') AND (grp.effective_to IS NULL OR trunc(grp.effective_to) >= getLTD(:rptdate, 'P')) and trunc(lGrp.effective_from) <= getLTD(:rptdate, 'P') AND (lGrp.effective_to IS NULL OR trunc(lGrp.effective_to) >= getLTD(:rptdate, 'P'))");
                var ub = new StringBuilder();
                ub.Append("BEGIN ");
                // Both updates touch only the firm's trades with a null basisofan whose settlement
                // pair appears in SETT_MST with settlmenttype E or A, settype D, and a contract
                // date within FromDATE–ToDATE. This subquery has no aggregate, so more than one
                // matching 'EXCHA' row raises an Oracle error and stops the block.
                ub.Append(@"UPDATE trades t SET basisofan = (SELECT BASISOFANALYSIS FROM tbl_back_ups B  WHERE Exchange=:frmnumber AND POOLACCOUNT='EXCHA' AND B.CONTRACTDATE = T.CONTRACTDATE AND B.CONTRACTNOPREFIX = T.CONTRACTNOPREFIX AND B.CONTRACTNOSUFFIX = T.CONTRACTNOSUFFIX AND B.SERIALNO = T.SERIALNO) WHERE frmnumber=:frmnumber AND basisofan IS NULL AND (Sett_No,Sett_type) IN (SELECT SETT_NO,SETT_TYPE FROM SETT_MST WHERE frmnumber =:frmnumber AND settlmenttype IN ('E','A') AND settype ='D' AND Contractdate BETWEEN FromDATE AND ToDATE); ");
                ub.Append("commit;");
                ub.Append(" ");
                ub.Append(@"UPDATE trades t SET basisofan = (SELECT MAX(b.BASISOFANALYSIS) BASISOFANALYSIS FROM tbl_Back_Ups B WHERE B.Exchange=:frmnumber AND B.POOLACCOUNT='EXCHI' AND B.CONTRACTDATE = T.CONTRACTDATE AND B.CONTRACTNOPREFIX = T.CONTRACTNOPREFIX AND B.CONTRACTNOSUFFIX = T.CONTRACTNOSUFFIX AND B.SERIALNO = T.SERIALNO) WHERE frmnumber=:frmnumber AND basisofan IS NULL AND (Sett_No,Sett_type) IN (SELECT SETT_NO,SETT_TYPE FROM SETT_MST WHERE frmnumber =:frmnumber AND settlmenttype IN ('E','A') AND settype ='D' AND Contractdate BETWEEN FromDATE AND ToDATE); ");
                ub.Append("commit; END;");
                // The connection is opened only after both SQL texts are built, and inside the
                // try, so connection failures are logged too.
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
                var cmd = currentDatabase.GetSqlStringCommand(sb.ToString());
                ((OracleCommand)cmd).BindByName = true;
                // BindByName is set just before this line. :frmnumber and :rptdate each occur
                // several times in the text, and name binding lets one parameter fill every
                // occurrence. Positional binding would need one parameter per occurrence.
                currentDatabase.AddInParameter(cmd, "frmnumber", DbType.String, FirmNumber);
                // rptdate is sent as dd/MMM/yyyy text, with the month abbreviation taken from the
                // current culture, and getLtd receives that string.
                currentDatabase.AddInParameter(cmd, "rptdate", DbType.String, currDate.Date.ToString("dd/MMM/yyyy"));
                ds = currentDatabase.ExecuteDataSet(cmd);
                // Sends both updates as one PL/SQL block with commits inside it. If the second
                // update fails, the first update's changes are already committed.
                var ucmd = currentDatabase.GetSqlStringCommand(ub.ToString());
                ((OracleCommand)ucmd).BindByName = true;
                currentDatabase.AddInParameter(ucmd, "frmnumber", DbType.String, FirmNumber);
                currentDatabase.ExecuteNonQuery(ucmd);
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"ex:\t\\t UK US Report " + ep.Message);
                throw;
            }
            return ds;
        }


        /// <summary>
        /// Logs the trade date and both country codes, then calls proc_getUkUs_Repprt with the
        /// firm, the two codes and a trade date. The trade date is PetraReportdl.LastTradeDate for
        /// the day before rptDate, or the day before today when rptDate is null. The log lines run
        /// outside the try, so a failure there reaches the caller without the error entry.
        /// </summary>
        public DataSet getUkUsReport(string UserName, string Password, string Datastring, string FirmNumber, string FamilyCountry, string SubgoupCountry, DateTime? rptDate = null)
        {
            if (rptDate != null)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" Date rptDate " + new PetraReportdl().LastTradeDate(UserName,Password,Datastring,rptDate.Value.Date.AddDays(-1),FirmNumber));
            }
            else {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" Date rptDate " + new PetraReportdl().LastTradeDate(UserName, Password, Datastring, DateTime.Now.Date.AddDays(-1), FirmNumber));
            }
            File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" FamilyCountry " + FamilyCountry);
            File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" SubgoupCountry " + SubgoupCountry);
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, Datastring, "CentralDB");

                var cmd = currentDatabase.GetStoredProcCommand("proc_getUkUs_Repprt");
                currentDatabase.AddInParameter(cmd, "FIRMNUMBER", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(cmd, "ct_family_Cd", DbType.String, FamilyCountry);
                currentDatabase.AddInParameter(cmd, "ct_Country_Cd", DbType.String, SubgoupCountry);
                // Repeats the date choice made for the log above and calls LastTradeDate again.
                // Keep both in step, or the logged date and the date sent will differ.
                currentDatabase.AddInParameter(cmd, "p_rptdate", DbType.Date, rptDate != null ? new PetraReportdl().LastTradeDate(UserName, Password, Datastring, rptDate.Value.Date.AddDays(-1), FirmNumber): new PetraReportdl().LastTradeDate(UserName, Password, Datastring, DateTime.Now.Date.AddDays(-1), FirmNumber));

              
                ((OracleCommand)cmd).Parameters.Add("exrefcursor", OracleDbType.RefCursor, ParameterDirection.Output);
                var ds=new DataSet();
                ds = currentDatabase.ExecuteDataSet(cmd);

                return ds;
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"Error DAL UK US Get:\t\\t" + ep.Message);
                throw;
            }

        }

        /// <summary>
        /// Calls proc_getOrderPlaced for one firm and client code on the date part of rptDate, or
        /// today when rptDate is null.
        /// </summary>
        public DataTable getOrderReport(string UserName, string Password, string DataString, string FirmNumber,string ClientID, DateTime? rptDate = null)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "CentralDB");
                var cmd = currentDatabase.GetStoredProcCommand("proc_getOrderPlaced");
                var ds = new DataSet();
                currentDatabase.AddInParameter(cmd, "FIRMNUMBER", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(cmd, "cCODE", DbType.String, ClientID);
                // Only the date part is sent, so any time in rptDate is dropped.
                currentDatabase.AddInParameter(cmd, "p_rptdate", DbType.Date,((rptDate==null)? DateTime.Now.Date : (rptDate.Value.Date)));

                ((OracleCommand)cmd).Parameters.Add("exrefcursor", OracleDbType.RefCursor, ParameterDirection.Output);
                ds = currentDatabase.ExecuteDataSet(cmd);
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        return ds.Tables[0];
                    }
                }
            }
            catch (Exception ep)
            {
                // Logs InnerException; when it is null, the entry holds only the label.
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"Error ORDERPLACED:\t\\t" + ep.InnerException);
                throw;
            }
            // This is reached when no DataSet or no table came back, so callers must check for
            // null as well as for zero rows.
            return null;

        }

        /// <summary>
        /// Sets brokernameofcontnote on buy ('B') accounting rows with NOTREPORTED equal to 1 that
        /// match the contract number, client, date, exchange, egroup and vallan. The value set is
        /// the client's familyname from tbl_Client_info. If that client has two distinct family
        /// names, the subquery returns several rows and Oracle raises an error; if there is none,
        /// the column is set to null.
        /// </summary>
        public void updateContract(modUser mmodeuser, string Exchange, string Egroup, int vallan, string ClientCode, DateTime ContraDate, int ContraNo)
        {
            try
            {
                var sb = new StringBuilder();
                sb.Append(@"UPDATE accounting a SET brokernameofcontnote=(SELECT DISTINCT familyname FROM tbl_Client_info WHERE frmnumber=:frmnumber AND pACCODE16=:pcode) WHERE A.CONTRACTNO=:contractno AND A.NOTREPORTED*1=1 AND BORCR='B' and A.bcode=:bcode and A.contractdate=:contractdate AND exchange=:exchange AND egroup=:egroup  AND vallan =:vallan");
                currentDatabase = DBConnection.GetDatabase(mmodeuser.UserName, mmodeuser.Password, mmodeuser.DataString, "CentralDB");
                var cmd = currentDatabase.GetSqlStringCommand(sb.ToString());
                // Parameters are added in the order their placeholders appear in the statement, so
                // the values line up even under positional binding.
                currentDatabase.AddInParameter(cmd, "frmnumber", DbType.String, mmodeuser.FirmNumber);
                currentDatabase.AddInParameter(cmd, "pcode", DbType.String, ClientCode);
                currentDatabase.AddInParameter(cmd, "contractno", DbType.String, ContraNo.ToString());
                // ClientCode is bound twice: once as pcode for the lookup and once as bcode to
                // select the accounting rows.
                currentDatabase.AddInParameter(cmd, "bcode", DbType.String, ClientCode);
                // The date is sent as 'dd MMM yyyy' text with a culture-dependent month name, and
                // the database must convert it implicitly when comparing with contractdate.
                currentDatabase.AddInParameter(cmd, "contractdate", DbType.String, ContraDate.ToString("dd MMM yyyy"));
                currentDatabase.AddInParameter(cmd, "exchange", DbType.String, Exchange);
                currentDatabase.AddInParameter(cmd, "egroup", DbType.String, Egroup);
                currentDatabase.AddInParameter(cmd, "vallan", DbType.Int32, vallan);
                int count = currentDatabase.ExecuteNonQuery(cmd);
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"ERROR updateContract:\t\\t" + ep.InnerException);
                throw;
            }
        }

        /// <summary>
        /// When Fromdate is null, the period end becomes the day before the issue day. If today's
        /// day of month has not yet reached the issue day, that end falls in the previous month.
        /// Example: with issue day 10, running on the 4th gives an end on the 9th of the previous
        /// month, and running on the 15th gives the 9th of this month. An issue day past the end of
        /// the previous month, such as the 31st, is taken as that month's last day.
        /// </summary>
        public DataTable getStatement(modUser mmodUser, DateTime issueDate, string Frequency, int FinYear, out DateTime outFromdate, DateTime? Fromdate = null)
        {
            DataTable dt = null;
            DateTime newFromdate = new DateTime();
            if (Fromdate == null)
            {
                // The end date moves to the previous month only when today's day of month is still
                // before the issue day.
                if (DateTime.Now.Date.Day < issueDate.Day)
                {
                    issueDate = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, Math.Min(issueDate.Day, DateTime.DaysInMonth(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month))).AddDays(-1);
                }
                else
                {
                    // In this branch today's day of month is at least issueDate.Day, so that day
                    // always exists in the current month and needs no clamping.
                    issueDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, issueDate.Day).AddDays(-1);
                }
                // The Frequency codes are "MONTH", "QTR", "HFY" and "ANN"; any other value,
                // including null, acts as MONTH. Example: with issue day 1, the end is the last
                // day of the previous month. AddDays(1) moves back to the 1st, and QTR then gives
                // the 1st three months before that.
                switch (Frequency)
                {
                    case "MONTH":
                        newFromdate = issueDate.AddDays(1).AddMonths(-1);
                        break;
                    case "QTR":
                        newFromdate = issueDate.AddDays(1).AddMonths(-3);
                        break;
                    case "HFY":
                        newFromdate = issueDate.AddDays(1).AddMonths(-6);
                        break;
                    case "ANN":
                        newFromdate = issueDate.AddDays(1).AddYears(-1);
                        break;
                    default:
                        newFromdate = issueDate.AddDays(1).AddMonths(-1);
                        break;
                }
            }
            try
            {
                currentDatabase = DBConnection.GetDatabase(mmodUser.UserName, mmodUser.Password, mmodUser.DataString, "CentralDB");
                var cmd = currentDatabase.GetStoredProcCommand("prood_getStatement");
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" Firmnumber " + mmodUser.FirmNumber);
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" issueDate " + issueDate.ToString("dd/MMM/yyyy"));
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" Fromdate " + (Fromdate == null ? newFromdate.Date.ToString("dd/MMM/yyyy") : Fromdate.Value.Date.ToString("dd/MMM/yyyy")));
                var ds = new DataSet();
                currentDatabase.AddInParameter(cmd, "FIRMNUMBER", DbType.String,mmodUser.FirmNumber);
                // Both dates go to the procedure as dd/MMM/yyyy text, with month abbreviations
                // from the current culture. The supplied Fromdate wins over the computed one.
                currentDatabase.AddInParameter(cmd, "p_fromdate", DbType.String, (Fromdate == null ? newFromdate.Date.ToString("dd/MMM/yyyy") : Fromdate.Value.Date.ToString("dd/MMM/yyyy")));
                currentDatabase.AddInParameter(cmd, "p_issueDate", DbType.String, issueDate.ToString("dd/MMM/yyyy"));
                currentDatabase.AddInParameter(cmd, "finyear", DbType.Int32, FinYear);

                ((OracleCommand)cmd).Parameters.Add("exrefcursor", OracleDbType.RefCursor, ParameterDirection.Output);
                ds = currentDatabase.ExecuteDataSet(cmd);
                // When the caller supplied Fromdate, newFromdate is still the default DateTime,
                // and that is what outFromdate receives.
                outFromdate = newFromdate;
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @" ds " + ds.Tables[0].Rows.Count.ToString());
                        return ds.Tables[0];
                    }
                }
            }
            catch (Exception ep)
            {
                File.AppendAllText(string.Format(@"{0}\Error.txt", bllBase.getDownloadPath()), @"Error getStatement:\t\\t" + ep.Message);
                throw;
            }
            // This is reached only when no DataSet or no table came back, so dt is still null.
            return dt;

        }
    }
}
