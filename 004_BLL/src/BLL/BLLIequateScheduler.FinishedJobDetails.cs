/*
 * Writes a finished scheduler job's log through the data layer, then may notify people by email
 * and SMS depending on stored settings. InsertFinishedJobDetails does the insert first, then maps
 * the job's display name back to an option code. It then checks that this option has email
 * notification switched on and copies the first notification settings row into the param object.
 * The send-mode column decides what is sent: "S" sends on every call, "B" sends only when the job
 * status starts with "B". The data layer's insert result is returned unchanged on every path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;
using Model;

namespace BLL
{
    public partial class BLLIequateScheduler : BllDisposable
    {
        /// <summary>
        /// Expects param.JobName to be a display name from the table below, and param.JobRemarks to
        /// be non-null whenever an email goes out. When the send mode is "B", param.Status must
        /// also be non-empty, because its first character is read.
        /// </summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            // Builder for the settings query; ssql below is only a second reference to this same
            // builder, since AppendLine returns the builder it was called on.
            StringBuilder SQL = new StringBuilder();
            // The insert runs before any lookup or notification, so the log row is written even
            // when notification is skipped or a later send throws.
            string result = new DALIequateScheduler(CurrUserObj).InsertFinishedJobDetails(param);
            string JobNamenew = string.Empty;
            // Maps option code to display name. Every name ends with the firm number with
            // "WELVAVEX" removed, so "WELVAVEX7" yields a suffix of "7". param.JobName must match
            // the whole string, suffix included, for the reverse lookup below to find a code.
            Dictionary<string, string> JobCodenew = new Dictionary<string, string> {            
            { "PurchaseAutomaticTrends", "Purchase Based on Automatic Trends - Config"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "PurchaseAutomaticTrendsHolidayAlgorithm", "Purchase Based on Automatic Trends (Holiday Algorithm) " + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CollectionRecommendation", "Collection Recommendations" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CollectionRecommentationAmountBasedOnConfiguration", "Collection Recommendtion based no Terminal Config"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CollectionRecommendationFromBeginningCash", "Collection Recommendations based on Beginning Cash"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "PurchaseBaseOnCassetteShortWithdrawFloat", "Atm Purchase Algorithm" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "PurchaseWithTargetCash", "Purchase With Target Cash"  + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "PurchaseWithHighSpotSpeed", "Purchase based on highest Spot Speed"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
			{ "PurchaseWithNotUtilizedCassette", "Purchase based on not utilized Cassettes"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "TriggerOverduejobs", "Trigger Overdue Jobs"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },             
            { "CollectionDepositSlip", "Collection Deposit Slip Report"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "FillDepositSlip", "FillDepositSlip"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "TransactionHistory", "TransactionHistory"+ CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "DispenseCount", "Dispense  Count "+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "NonReconSlips", "Non Recon Slip Report" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ExceptionTransaction", "Exception Transaction Report" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "NonReconSlipsBranch", "Non Recon Slip Branch Report"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CommandCount", "Command Count" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CommandCountBranch", "Command Count Branch" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "BranchCollection", "Branch Collection Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CollectionExceptionReport", "Collection Exception Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "DataExtraction", "Data Extraction" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ClearUSBBasedOnMaster", "Clear USB" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ClearUSBBasedOnBranchMapping", "Clear USB BasedOnBranch" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },

            { "BranchOutBoundCashSummaryMail", "Branch OutBound Cash Summary Mail" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "BranchPositionSummaryMail", "Branch Position Summary Mail"+ CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "BudgetValues", "Budget Values" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ActualValues", "Actual Up-Time Down-Time Values" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "BankOutBoundCashSummary", "Bank OutBound Cash Summary"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "GetPositionSummaryDetails", "Position Summary"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "GetOutBoundCashSummaryDetails", "Live Monitor"+ CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "TransactionCount", "Transaction Count" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ActivenessReport", "Activeness Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ReportFillLevelStatus", "Fill level Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },


            { "CLM_SummaryMaster", "Consolidated Summary Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_AllOrderCount", "Processed Order History Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_DisbursementMaster", "Disbursement Report"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_ExceptionMaster", "Exception Report"+CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_PendingApproval", "Pending for Approval Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_AuthorizedOrders", "Authorized Orders Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_SupplementaryOrders", "Supplementary Orders Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_PendingAuthorization", "Pending for Authorization Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_AllStatusCount", "Status Count Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_BalancingSummary", "Balancing Summary Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_PendingMonitoring", "Live Log Monitoring Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_ApproachingMaturities", "Approaching Currency Maturities Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "CLM_ApproachingAdvanceMaturities", "Approaching Advance Currency Maturities Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },


             { "CLM_ApproachingMaturitiesQC", "Approaching Currency Maturities Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_ApproachingAdvanceMaturitiesQC", "Approaching Advance Currency Maturities Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_ValueDateMaturityQC", "Value Date Currency Maturity Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_DiscrepancyMaturityQC", "Discrepancy Currency Maturity Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_EscrowMaturityQC", "Escrow Currency Maturity Report" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_ECGCMaturityQC", "ECGC Alert Currency Maturity Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_GCAAlert", "GCA Report Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_GCRReversalAlert", "GCR Reversal Report Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_GCRAlert", "GCR Report Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_GCAAlertExporter", "GuaranteedCheque Report Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_LcPreserationAlert", "LC Preservation Expiry Maturity Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_LcValidityAlert", "LC Validity Expiry Maturity Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
             { "CLM_TaskListAlert", "Task List Report" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },

            { "TxnCountAlert", "Daily Transaction Count Alert"+ CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "MemoryAlert", "Empty Memory Alert" + CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "JitTimoutAlert", "Jit Response Timeout Alert"+ CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ATMUPtimeAlert", "ATM UpTime Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "NoSessionAlert", "No Actual session Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ATMTermsOpen", "ATM Cassettes Open Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "ATMDeviceStatus", "ATM Device Status Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "AtmDeviceStatusGeneral", "ATM All Device Status Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "Replenishment", "Replenishment Alert" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
            { "RepCashSummaryMail", "RepCash SummaryMail" +CurrUserObj.FirmNumber.Replace("WELVAVEX", "") },
};

            // Reverse lookup by value. For firm number "WELVAVEX7", a JobName of "Trigger Overdue
            // Jobs7" yields Key "TriggerOverduejobs". With no match, the default pair has a null
            // Key. The maturities reports and their QC variants share display names, so
            // FirstOrDefault returns whichever of the pair is enumerated first.
            KeyValuePair<string, string> FinishJob = JobCodenew.Where(s => s.Value == param.JobName).FirstOrDefault();
            // The settings statement uses the shared builder. The option check uses its own
            // builder and is run as a separate query.
            StringBuilder ssql = SQL.AppendLine("SELECT cemailid fromemailid,ccc_emailid ccemailid,cmobile_number mobileno, cemailsmssendon from lm_tnotificationsettings");
            // FinishJob.Key is either one of the dictionary's fixed codes or null. A null key
            // concatenates as an empty string, giving call_option_code = '', which matches only an
            // option stored with an empty code.
            StringBuilder ssq2 = new StringBuilder().AppendLine("select ccode from m_tmasteroption where cmaster_code = 'FWI' and call_option_code = '" + FinishJob.Key + "' and cemailid='Y' and cactivestatus = 'Y'");

            // The settings query has no filter, so it reads every row of lm_tnotificationsettings,
            // but only the first row is used below.
            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable( SQL.ToString(), true);

            // No notification is sent unless the job's option has email notification enabled.
            DataTable dtOption = new dalLDClassLibrary(CurrUserObj).LD_DataTable(ssq2.ToString(), true);
            // The log row already exists at this point, so returning early still hands back the
            // insert result.
            if (dtOption.Rows.Count == 0)
                return result;

            // If the settings table is empty, the param fields below keep whatever values the
            // caller set, and the send-mode checks run against those.
            if (dt.Rows.Count > 0)
            {
                // The row's cc address column is copied into ctoemailid, so the email below is
                // sent to the configured cc address.
                param.cfromemailid = dt.Rows[0]["fromemailid"].ToString();
                param.ctoemailid = dt.Rows[0]["ccemailid"].ToString();
                param.cmobileno = dt.Rows[0]["mobileno"].ToString();
                // The option code, not the display name, becomes the email subject. In the example
                // above, the subject would be "TriggerOverduejobs".
                param.OptionNamenew = FinishJob.Key;
                param.cemailsmssendon = dt.Rows[0]["cemailsmssendon"].ToString();
            }

            // Mode "S" sends on every call, whatever the job status.
            if (param.cemailsmssendon == "S")
            {
                // The email goes out only when both sender and recipient are non-blank. The
                // "Failed" flag is passed whenever JobRemarks contains "Failed" (case-sensitive);
                // otherwise null is passed. The body is built with the "iRequate" format.
                if (!string.IsNullOrWhiteSpace(param.cfromemailid) && !string.IsNullOrWhiteSpace(param.ctoemailid))
                    new SendEmail(CurrUserObj).SendSingleEmail(null, param.cfromemailid, param.ctoemailid, param.OptionNamenew, BuildJobLogMessage(param, "iRequate"), true, param.JobRemarks.Contains("Failed") == true ? "Failed" : null, null, "", "", "", "", 0, "", "");

                // SMS sending does not depend on the email. A blank mobile number skips only the
                // SMS.
                if (!string.IsNullOrWhiteSpace(param.cmobileno))
                {
                    // Numbers are separated by ';'. "111;222" sends two messages, and a trailing
                    // ';' adds an empty entry that is still passed to SendSms.
                    string[] mobile = param.cmobileno.Split(';');
                    if (mobile.Count() > 0)
                    {
                        // Each number gets its own SendSms call with the same "Sms"-format body,
                        // rebuilt on every iteration.
                        foreach (string m in mobile)
                            SendSms(m, BuildJobLogMessage(param, "Sms"));
                    }
                }
            }

            // Mode "B" sends only when Status begins with an uppercase "B"; any other status sends
            // nothing. The two mode checks exclude each other, so at most one block runs per call.
            if (param.cemailsmssendon == "B" && param.Status.Substring(0, 1) == "B")
            {
                // Same email rule as in mode "S": both addresses must be non-blank, and the
                // "Failed" flag follows JobRemarks.
                if (!string.IsNullOrWhiteSpace(param.cfromemailid) && !string.IsNullOrWhiteSpace(param.ctoemailid))
                    new SendEmail(CurrUserObj).SendSingleEmail(null, param.cfromemailid, param.ctoemailid, param.OptionNamenew, BuildJobLogMessage(param, "iRequate"), true, param.JobRemarks.Contains("Failed") == true ? "Failed" : null, null, "", "", "", "", 0, "", "");

                if (!string.IsNullOrWhiteSpace(param.cmobileno))
                {
                    // Same ';' split as in mode "S", so each listed number receives one message.
                    string[] mobile = param.cmobileno.Split(';');
                    if (mobile.Count() > 0)
                    {
                        foreach (string m in mobile)
                        {
                            SendSms(m, BuildJobLogMessage(param, "Sms"));
                        }
                    }
                }
            }

            // The result comes only from the insert. Sending outcomes never change it.
            return result;
        }
    }
}
