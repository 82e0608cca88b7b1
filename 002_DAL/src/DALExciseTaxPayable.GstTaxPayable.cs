/*
 * Builds a GST tax-payable report by running one or more report queries in parallel and returning
 * the results as one table plus fourteen out tables. Each query calls the same data-library
 * procedure with a different angle number. getGSTTaxPayable uses the angle selection and marker
 * substrings in the main string to decide which queries to start, each on its own task. Each task
 * goes through GstTaxPayable, which makes a data-library object for the current user and logs any
 * failure before rethrowing. After the tasks finish, failures other than "No Data Found" are
 * raised together, a shared error message is checked, the temporary tables are copied to the out
 * parameters, and the connection held by mobjldcommanclass is killed on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;


namespace DAL
{
    public partial class DALExciseTaxPayable : DalDispose
    {


        /// <summary>
        /// Runs one report query. The angle argument picks which result the data library's
        /// Gsttaxpayable produces, and the other arguments pass straight through in the same order.
        /// tcBclient is the client filter; every caller in this method passes an empty string. A
        /// new dalLDClassLibrary is created on each call, so concurrent tasks do not share one.
        /// </summary>
        private DataTable GstTaxPayable(int tnExchange, string tcSegment, DateTime tdStartDate, DateTime tdEndDate, int tnAngleSelection,
                                    string tcMainstring, string tcSubstring, int tnEntireZone, string tcZone, int tnEntireRegion,
                                    string tcRegion, int tnEntireBranch, string tcBranch, string tcBclient, int tnFinancePosting)
        {
            try
            {
                dalLDClassLibrary lobjdalClstext = new dalLDClassLibrary(CurrUserObj);
                DataTable gstoutdtl = lobjdalClstext.Gsttaxpayable(tnExchange, tcSegment, tdStartDate,
                                                    tdEndDate, tnAngleSelection, tcMainstring,
                                                    tcSubstring, tnEntireZone, tcZone, tnEntireRegion,
                                                    tcRegion, tnEntireBranch, tcBranch, tcBclient
                                                    , tnFinancePosting);
                return gstoutdtl;
            }
            catch (Exception ex)
            {
                // The failure is logged here inside the task, before it reaches the WaitAll in
                // getGSTTaxPayable. The rethrown exception carries only the message text, not the
                // original exception or its stack trace.
                DALHelper.FileWrite("DB_File", ex.Message);
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Branch comes before region in this parameter list, but the calls below pass zone,
        /// region, branch in the order GstTaxPayable expects. tnAngleselection picks the main
        /// query, and lcMainstring carries marker substrings that switch on extra queries.
        /// </summary>
        public DataTable getGSTTaxPayable(int tnAngleselection, DateTime ldStartDate, DateTime ldEndDate, int lnEntireExchange, string lcExchange,
                                string lcMainstring, string lcSubstring, int lnEntireZone, string lcZone, int lnEntireBranch, string lcBranch,
                                 int lnEntireRegion, string lcRegion, int tnFinancePosting, out DataTable dtExtraGst,
                                out DataTable dtRevCre, out DataTable dtClientDet, out DataTable dtIGSTDet, out DataTable dtJVIncome, out DataTable dtHeaderJv,
                                out DataTable dtCrBreakup, out DataTable dtInvRevJV, out DataTable dtInvRevHeaderJv, out DataTable dtCanInv, out DataTable dtB2cDtl,
                                out DataTable dtFinQR, out DataTable dtContQR, out DataTable dtGSTDetSeg)
        {
            // Every output starts as an empty table. A query that never starts, or that fails with
            // "No Data Found", therefore leaves an empty DataTable rather than null.
            DataTable lcOutTable = new DataTable();
            dtExtraGst = new DataTable();
            dtRevCre = new DataTable();
            dtClientDet = new DataTable();
            dtIGSTDet = new DataTable();
            dtJVIncome = new DataTable();
            dtHeaderJv = new DataTable();
            dtCrBreakup = new DataTable();
            dtInvRevJV = new DataTable();
            dtInvRevHeaderJv = new DataTable();
            dtCanInv = new DataTable();
            dtB2cDtl = new DataTable();
            dtFinQR = new DataTable();
            dtContQR = new DataTable();
            dtGSTDetSeg = new DataTable();
            // Lambdas cannot capture out parameters, so each task writes its own local temporary
            // instead. The temporaries are copied into the out parameters only after every task
            // has ended.
            DataTable dtCompGstTemp = new DataTable();
            DataTable dtRecCreGstTemp = new DataTable();
            DataTable dtClintGstTemp = new DataTable();
            DataTable dtInterQr = new DataTable();
            DataTable dtintraQr = new DataTable();
            DataTable dtcpregcoll = new DataTable();
            DataTable dthdrb2cigst = new DataTable();
            DataTable dthirecoll = new DataTable();
            DataTable dthitcpregcoll = new DataTable();
            DataTable dthdrb2cigslab = new DataTable();
            DataTable dtjvincomecureng = new DataTable();
            DataTable dtjvincomestudy = new DataTable();
            DataTable dtclntdet = new DataTable();
            DataTable dtGSTSEgregate = new DataTable();
            string lcErrorMessage = string.Empty;
            List<Task> taskList = new List<Task>();
            int lnAngleSeltemp = tnAngleselection;
            try
            {
                // Markers are honoured only when the main string starts with "subeleref_ewb". In
                // that case the whole string moves into mainstr and lcMainstring is cleared, so
                // the queries receive an empty main string. Otherwise mainstr stays empty, every
                // Contains test below is false, and only the angle-2 query can run.
                string mainstr = string.Empty;
                if (lcMainstring.StartsWith("subeleref_ewb"))
                {
                                mainstr = lcMainstring;
                                lcMainstring = string.Empty;
                }
                // lnCount is handed to each task only as its state object; none of the lambdas
                // read that state.
                int lnCount = 0;
                brokerage.brokqry lobjbrokqry = new brokerage.brokqry();
                // Angle 1 fills the returned table only when the gstr1 marker is present. With
                // angle 1 and no such marker, the method returns the empty table created above.
                if (tnAngleselection == 1 && mainstr.Contains("subele_intelligate_gstr1"))
                {
                    taskList.Add(Task.Factory.StartNew(state => lcOutTable = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                }
                lnCount = lnCount + 1;
                // Angle 2 always fills the returned table. The marker block below is skipped for
                // angle 2, so no other query runs.
                if (tnAngleselection == 2)
                    taskList.Add(Task.Factory.StartNew(state => lcOutTable = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, tnAngleselection, lcMainstring,
                   lcSubstring, lnEntireZone, lcZone,
                   lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                lnCount = lnCount + 1;
                // Every other angle runs only the marker-driven queries, each with its own fixed
                // angle number instead of tnAngleselection. With angle 1 they run alongside the
                // gstr1 query. For an angle such as 35, the returned table stays empty and only
                // the out tables can hold data.
                if (tnAngleselection != 2)
                {
                    if (mainstr.Contains("subele_intelligate_gstr2b"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtCompGstTemp = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 3, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subele_intelligate_gstr2a"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtRecCreGstTemp = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 4, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    // mainstr is non-empty only when it starts with "subeleref_ewb", so this query
                    // runs whenever any marker-driven query runs.
                    if (mainstr.Contains("subeleref_ewb"))
                    {
                        // Angle 5 is used unless the caller asked for angle 35, which is passed on
                        // unchanged. For example, tnAngleselection 35 sends 35 and
                        // tnAngleselection 1 sends 5; either result goes to dtClientDet.
                        lnAngleSeltemp = 5;
                        if (tnAngleselection == 35) lnAngleSeltemp = tnAngleselection;
                        taskList.Add(Task.Factory.StartNew(state => dtClintGstTemp = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, lnAngleSeltemp, lcMainstring,
                              lcSubstring, lnEntireZone, lcZone,
                              lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_intfinqr"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtjvincomestudy = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 15, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_intcontqr"))
                    {
                        // The choice between 17 and 16 depends only on the user's licence value;
                        // both results end up in dtContQR.
                        int lnQrAngle = CurrUserObj.lcLicVal == "LICENCE_VALUE" ? 17 : 16;
                        taskList.Add(Task.Factory.StartNew(state => dtclntdet = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, lnQrAngle, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_gstenhanced"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtInterQr = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 6, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_file"))
                    {
                        // The file marker starts two queries, angles 7 and 8, whose results become
                        // dtJVIncome and dtHeaderJv.
                        taskList.Add(Task.Factory.StartNew(state => dtintraQr = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 7, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                        taskList.Add(Task.Factory.StartNew(state => dtcpregcoll = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 8, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_invrevjv"))
                    {
                        // The invrevjv marker likewise starts two queries, angles 11 and 12,
                        // feeding dtInvRevJV and dtInvRevHeaderJv.
                        taskList.Add(Task.Factory.StartNew(state => dthirecoll = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 11, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                        taskList.Add(Task.Factory.StartNew(state => dthitcpregcoll = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 12, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_pendingeinvcon"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dthdrb2cigslab = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 13, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_noeinv"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dthdrb2cigst = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 9, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subeleref_gsrtb2cgroup"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtjvincomecureng = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 14, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                    if (mainstr.Contains("subele_gstdetailedsep"))
                    {
                        taskList.Add(Task.Factory.StartNew(state => dtGSTSEgregate = GstTaxPayable(lnEntireExchange, lcExchange, ldStartDate, ldEndDate, 18, lcMainstring,
                          lcSubstring, lnEntireZone, lcZone,
                          lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", tnFinancePosting), lnCount));
                        lnCount = lnCount + 1;
                    }
                }
                try
                {
                    // This wait must finish before the temporaries are read. WaitAll returns or
                    // throws only after every task has ended, and it gathers all task failures
                    // into one AggregateException.
                    Task.WaitAll(taskList.ToArray());
                }
                catch (AggregateException ex)
                {
                    string errors = string.Empty;
                    foreach (Exception innerException in ex.InnerExceptions)
                    {
                        // Inner exceptions other than "No Data Found" are joined into one message,
                        // each with its stack trace.
                        if (innerException.Message.Contains("No Data Found")) continue;
                        errors = errors + innerException.Message + "\n" + innerException.StackTrace;
                    }
                    // Any other collected error is raised. Tables from tasks that found no data
                    // keep the empty DataTable they were created with.
                    if (errors.Length > 0) throw (new Exception(errors));
                }
                // Besides exceptions, failures can be reported through the shared gcErrormessage
                // on mobjldcommanclass. If ErrorHelper finds an error there, it is raised and the
                // out parameters keep their empty tables.
                lcErrorMessage = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);
                // Angle-to-output mapping: 3 goes to dtExtraGst, 4 to dtRevCre, 5 or 35 to
                // dtClientDet, 6 to dtIGSTDet, 7 to dtJVIncome, 8 to dtHeaderJv, 9 to dtCrBreakup,
                // 11 to dtInvRevJV, 12 to dtInvRevHeaderJv, 13 to dtCanInv, 14 to dtB2cDtl, 15 to
                // dtFinQR, 16 or 17 to dtContQR, and 18 to dtGSTDetSeg.
                dtExtraGst = dtCompGstTemp;
                dtRevCre = dtRecCreGstTemp;
                dtClientDet = dtClintGstTemp;
                dtIGSTDet = dtInterQr;
                dtJVIncome = dtintraQr;
                dtHeaderJv = dtcpregcoll;
                dtCrBreakup = dthdrb2cigst;
                dtInvRevJV = dthirecoll;
                dtInvRevHeaderJv = dthitcpregcoll;
                dtCanInv = dthdrb2cigslab;
                dtB2cDtl = dtjvincomecureng;
                dtFinQR = dtjvincomestudy;
                dtContQR = dtclntdet;
                dtGSTDetSeg = dtGSTSEgregate;
                return lcOutTable;
            }
            catch (Exception err)
            {
                // Errors raised above, including the combined task errors, are logged again here.
                // A task failure can therefore appear twice in the log: once from GstTaxPayable
                // and once here. The exception is rethrown with its message only.
                DALHelper.FileWrite("DB_File", err.Message);
                throw new Exception(err.Message);
            }
            finally
            {
                // Kill receives mobjldcommanclass on every exit path, whether the method returns
                // normally or throws.
                DBConnection.Kill(mobjldcommanclass);
            }
        }
    }
}
