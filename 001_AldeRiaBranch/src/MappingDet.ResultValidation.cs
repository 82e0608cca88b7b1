/*
 * Checks the string results returned by the branch's email, step and processing routines against
 * fixed sets of recognised values, with one private validator for each kind of result. Each
 * validator returns true when it knows the value. Known values include named error codes as well
 * as status and email outcomes, so true means recognised rather than successful. Any other value
 * is appended as a line to Log.txt under the download folder from bllBase, and the validator then
 * returns false. The validators share no state besides that log file, and each can be called alone
 * in any order.
 */
using System;
using System.IO;
using System.Linq;

namespace AldeRia.Branch {
    public partial class MappingDet {

        /// <summary>
        /// Accepts the general error codes of the send-email flow, including the bare "Error", and
        /// the retry, email and status21 to status26 outcomes. result must not be null, because
        /// Contains is called on it before any null check.
        /// </summary>
        private bool ValidateSendEmailResult(string result) {
            // Every value is logged here before any test, so even an accepted result leaves a line
            // in Log.txt; AppendAllText creates the file when it is absent.
            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            // Contains is ordinal and case-sensitive, so "error_ReadFile" skips this block. A
            // value that holds "Error" but is not listed, such as "Error_Unknown", falls through
            // to the second list, fails it too and is rejected.
            if (result.Contains("Error")) {
                if (result == "Error_ValidateUser" ||
                        result == "Error_CreateFolder" ||
                        result == "Error_GetMaxExecutionLogID" ||
                        result == "Error_GetTotalRowsCount" ||
                        result == "Error_CreateFolder_1" ||
                        result == "Error_ReadFile" ||
                        result == "Error_SaveToTempTable" ||
                        result == "Error_UpdateExecutionLog" ||
                        result == "Error_ChangeAwayTables" ||
                        result == "Error_MoveTempTableAsNew" ||
                        result == "Error_GetPickedFilesForProcessing" ||
                        result == "Error" ||
                        result == "Error_SaveToCSLTable" ||
                        result == "Error_GetUniqueIPValue" ||
                        result == "Error_GetCslSchedules" ||
                        result == "Error_GetNotSentFiles" ||
                        result == "Error_UpdateCsl" ||
                        result == "Error_pickedForProcessingStatsEmail" ||
                        result == "Error_CopyNotSentFiles") {
                    return true;
                }
            }

            // Values without "Error" come straight here. For example, "retry" skips the first
            // block, matches in this list and returns true.
            if (!String.IsNullOrWhiteSpace(result)) {
                if (result == "retry" ||
                        result == "humanRetryAttempt" ||
                        result == "emailSentToAdmin" ||
                        result == "undueCslSource" ||
                        result == "emailForAllCslSource" ||
                        result == "emailUrsToDeactivate" ||
                        result == "emailNoFilesToProcess" ||
                        result == "emailInvalid-FileType-JobType" ||
                        result == "emailFailureInProcessing" ||
                        result == "emailSuccessAfterIntervention" ||
                        result == "emailFilesNotSent" ||
                        result == "emailForFilesNotProcessed" ||
                        result == "emailEmptyDataInFile" ||
                        result == "emailForMissingJobTypeOrInvalidFileType" ||
                        result == "emailForLoadingMissingMandatoryData" ||
                        result == "emailForUsedFileExtensions" ||
                        result == "noProductionServerFlag" ||
                        result == "ignoredDataFsAndAgentCodesNotFound" ||
                        result == "invalidApUrsIgnored" ||
                        result == "emailQueryColumnsMismatchWithFileColumns" ||
                        result == "status21" ||
                        result == "status22" ||
                        result == "status23" ||
                        result == "status24" ||
                        result == "status25" ||
                        result == "status26") {
                    return true;
                }
            }
            // A rejected value is written again here, so it appears twice in the log.
            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Only "emailProcessingDetails" and "emailShowchartForSuccessFiles" are accepted. Unlike
        /// the send-email validator, nothing is logged on success. A null result returns false
        /// without throwing, because no method is called on it.
        /// </summary>
        private bool ValidateSendEmailByExpressionResult(string result) {
            if (!(!String.IsNullOrWhiteSpace(result) &&
                    (result == "emailProcessingDetails" ||
                    result == "emailShowchartForSuccessFiles"))) {
                // A null or empty result concatenates to just the newline, so it shows as a blank
                // line in the log.
                File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the single value "emailAfterRetryIfValid"; any other input, null included, is
        /// logged and rejected.
        /// </summary>
        private bool ValidateSendEmailAfterRetryingResult(string result) {
            if (!(!String.IsNullOrWhiteSpace(result) && result == "emailAfterRetryIfValid")) {
                File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts only the listed Error_ codes. There is no second list, so any value without
        /// "Error", even "retry" or "normal", is logged and returns false. A null result throws
        /// from Contains.
        /// </summary>
        private bool ValidateStepErrorResult(string result) {
            if (result.Contains("Error")) {
                if (result == "Error_TruncateSsisCountTables" ||
                        result == "Error_GetQueryColumnNames" ||
                        result == "Error_GetSsisPackageColNoWithRuleSet" ||
                        result == "Error_GetSsisOutputColName" ||
                        result == "Error_GetSsisNotMatchedColNames" ||
                        result == "Error_GetFileHeaderColumnNames" ||
                        result == "Error_GetSsisNoOfErrorColumnRows" ||
                        result == "Error_GetSsisNotMatchedRowsCount" ||
                        result == "Error_GetSsisNullExceptionColNames" ||
                        result == "Error_GetSsisNullExceptionRowsCount" ||
                        result == "Error_GetSsisNullExceptionColErrMsg" ||
                        result == "Error_GetPackageNameFromSsisCounterTable" ||
                        result == "Error_UpdateFilesProcessingSkippedFlagAfterAdmin" ||
                        result == "Error_CheckSsisErrorStatus" ||
                        result == "Error_GetPackagePath" ||
                        result == "Error_runSsis" ||
                        result == "Error_ImportFromTempTableToIntTable" ||
                        result == "Error_UpdateCurrAppend" ||
                        result == "Error_UpdateLDAlternateColumnNames" ||
                        result == "Error_MoveDqmPassedRowsToIntTable" ||
                        result == "Error_UpdateFileAsProcessingComplete" ||
                        result == "Error_EmailForFilesNotProcessed" ||
                        result == "Error_GetFileHeaderRow1ColumnNames" ||
                        result == "Error_EmailTempTableRowsAfterDqmReject" ||
                        result == "Error_SendEmailAfterRetrying" ||
                        result == "Error_SendEmail" ||
                        result == "Error_SendEmailByExpression" ||
                        result == "Error_runSsisErrorWarningClearnce") {
                    return true;
                }
            }
            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Accepts Error_Step01 to Error_Step06 and status27 to status43. It has the same two-stage
        /// shape as the send-email validator but does not log on entry, so only rejected values
        /// reach the log. Null input throws from Contains.
        /// </summary>
        private bool ValidateProcessingResult(string result) {
            if (result.Contains("Error")) {
                if (result == "Error_Step01" ||
                        result == "Error_Step02" ||
                        result == "Error_Step03" ||
                        result == "Error_Step04" ||
                        result == "Error_Step05" ||
                        result == "Error_Step06") {
                    return true;
                }
            }

            // An unlisted error such as "Error_Step07" passes the Contains test, misses the first
            // list and misses this one, so it is rejected here; the file-processing validator
            // accepts that code instead.
            if (!String.IsNullOrWhiteSpace(result)) {
                if (result == "status27" ||
                        result == "status28" ||
                        result == "status29" ||
                        result == "status30" ||
                        result == "status31" ||
                        result == "status32" ||
                        result == "status33" ||
                        result == "status34" ||
                        result == "status35" ||
                        result == "status36" ||
                        result == "status37" ||
                        result == "status38" ||
                        result == "status39" ||
                        result == "status40" ||
                        result == "status41" ||
                        result == "status42" ||
                        result == "status43") {
                    return true;
                }
            }
            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Accepts only the exact, case-sensitive "normal". "Normal", or "normal" with a leading
        /// space, is logged and rejected, and null is logged as a blank line.
        /// </summary>
        private bool ValidateErrorWarningClearanceResult(string result) {
            if (!String.IsNullOrWhiteSpace(result) && result == "normal") {
                return true;
            }

            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Accepts Error_Step07 to Error_Step13 and status44 to status74. The numbering continues
        /// where the processing validator stops, so no code is accepted by both. Null input throws
        /// from Contains.
        /// </summary>
        private bool ValidateFileProcessingResult(string result) {
            if (result.Contains("Error")) {
                if (result == "Error_Step07" ||
                        result == "Error_Step08" ||
                        result == "Error_Step09" ||
                        result == "Error_Step10" ||
                        result == "Error_Step11" ||
                        result == "Error_Step12" ||
                        result == "Error_Step13") {
                    return true;
                }
            }

            // This list covers 31 contiguous codes, status44 through status74. For example,
            // "status43" misses it and is logged, and "status75" does the same.
            if (!String.IsNullOrWhiteSpace(result)) {
                if (result == "status44" ||
                        result == "status45" ||
                        result == "status46" ||
                        result == "status47" ||
                        result == "status48" ||
                        result == "status49" ||
                        result == "status50" ||
                        result == "status51" ||
                        result == "status52" ||
                        result == "status53" ||
                        result == "status54" ||
                        result == "status55" ||
                        result == "status56" ||
                        result == "status57" ||
                        result == "status58" ||
                        result == "status59" ||
                        result == "status60" ||
                        result == "status61" ||
                        result == "status62" ||
                        result == "status63" ||
                        result == "status64" ||
                        result == "status65" ||
                        result == "status66" ||
                        result == "status67" ||
                        result == "status68" ||
                        result == "status69" ||
                        result == "status70" ||
                        result == "status71" ||
                        result == "status72" ||
                        result == "status73" ||
                        result == "status74") {
                    return true;
                }
            }
            // This is the method's only log write, so accepted results leave no trace in Log.txt.
            File.AppendAllText(bllBase.getDownloadPath() + @"\Log.txt", result + Environment.NewLine);
            return false;
        }
    }
}
