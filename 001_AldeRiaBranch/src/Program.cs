/*
 * Checks individual field values against fixed lists of accepted codes, with one private method
 * per field, each returning true on a match and false otherwise. On a miss, each method appends
 * the value and a newline to a text file whose path joins bllBase.getDownloadPath() with a
 * literal, so rejected values from every method accumulate in that file across calls. The methods
 * share no state except that file and can be called in any order.
 */
using System;
using System.Linq;
using System.IO;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {

        /// <summary>
        /// Returns true when the value passes the Contains test and equals one of five listed
        /// codes, or, failing that, when it is not null or whitespace and equals one further code.
        /// A null argument throws NullReferenceException at Contains before the whitespace check is
        /// reached, so callers must pass a non-null string.
        /// </summary>
        private bool ValidateCodeGroupOne(string strAccountingManager)
        {
            if (strAccountingManager.Contains("") &&
                (strAccountingManager == "" ||
                 strAccountingManager == "" ||
                 strAccountingManager == "" ||
                 strAccountingManager == "" ||
                 strAccountingManager == ""))
            {
                return true;
            }
            if (!(string.IsNullOrWhiteSpace(strAccountingManager)) && strAccountingManager == "")
            {
                return true;
            }
            // Reached only when neither branch matched; File.AppendAllText creates the file if it
            // is absent and opens and closes it on every call, so each rejection costs one
            // separate file write.
            File.AppendAllText(bllBase.getDownloadPath() + "", strAccountingManager + Environment.NewLine);

            return false;
        }

        /// <summary>
        /// Same two-branch pattern as ValidateCodeGroupOne, with a single code in each branch; a
        /// null argument likewise throws at Contains rather than being logged.
        /// </summary>
        private bool ValidateCodeGroupTwo(string strCrusGUID)
        {
            if (strCrusGUID.Contains("") && (strCrusGUID == ""))
            {
                return true;
            }
            if (!(string.IsNullOrWhiteSpace(strCrusGUID)) && strCrusGUID == "")
            {
                return true;
            }
            // A rejected value is written on its own line, so repeated misses for the same input
            // produce repeated lines.
            File.AppendAllText(bllBase.getDownloadPath() + "", strCrusGUID + Environment.NewLine);
            return false;

        }

        /// <summary>
        /// Accepts only a non-blank value equal to one listed code. Because the whitespace test
        /// runs first and short-circuits, null returns false instead of throwing, and null plus
        /// Environment.NewLine writes an empty line to the file.
        /// </summary>
        private bool ValidateNonBlankEntry(string strWorkCode, string strAction)
        {
            if (!(string.IsNullOrWhiteSpace(strWorkCode)) && strWorkCode == "")
            {
                return true;
            }
            File.AppendAllText(bllBase.getDownloadPath() + "", strWorkCode + Environment.NewLine);
            return false;
        }

        private bool LogAndValidateGroupThree(string strStatioCode)
        {
            // Unlike the other methods, the value is appended before any check, so an accepted
            // value is written once and a rejected one twice. A null argument is first logged as
            // an empty line and then throws at Contains.
            File.AppendAllText(bllBase.getDownloadPath() + "", strStatioCode + Environment.NewLine);
            // The first list, which includes the literal c1, sits behind the Contains test; the
            // longer second list below applies only to values that are not null or whitespace.
            if (strStatioCode.Contains("") &&
                (strStatioCode == "" ||
                strStatioCode == "c1" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == "" ||
                strStatioCode == ""))
            {
                return true;
            }
            if (!(string.IsNullOrWhiteSpace(strStatioCode)) &&
                    (strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == "" ||
                    strStatioCode == ""))
            {
                return true;
            }
            // This second append for the same value is what makes a rejection appear twice in the
            // file.
            File.AppendAllText(bllBase.getDownloadPath() + "", strStatioCode + Environment.NewLine);

            return false;

        }

        /// <summary>
        /// Accepts a non-blank value equal to either of two codes; null or whitespace
        /// short-circuits to the log line, where null is written as an empty line.
        /// </summary>
        private bool ValidateNotSpecialValues(string strStatus)
        {
            if (!(string.IsNullOrWhiteSpace(strStatus)) && (strStatus == "" || strStatus == ""))
            {
                return true;
            }
            File.AppendAllText(bllBase.getDownloadPath() + "", strStatus + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Single-code check guarded by the whitespace test, so null is logged rather than
        /// throwing.
        /// </summary>
        private bool ValidateNotSingleValue(string strOrgGUID)
        {
  
            if (!(string.IsNullOrWhiteSpace(strOrgGUID)) && strOrgGUID == "")
            {
                return true;
            }
            File.AppendAllText(bllBase.getDownloadPath() + "", strOrgGUID + Environment.NewLine);

            return false;

        }

        /// <summary>
        /// Has only one branch, the Contains test combined with a list of 28 codes, and no separate
        /// whitespace-guarded list; a null argument throws at Contains.
        /// </summary>
        private bool ValidateGroupFour(string strRegion)
        {
            if (strRegion.Contains("") &&
                (strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == "" ||
                strRegion == ""))
            {
                return true;
            }
            // Any value outside the 28 codes, including whitespace-only input, is logged here.
            File.AppendAllText(bllBase.getDownloadPath() + "", strRegion + Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Two lists are checked in order: six codes behind the Contains test, then seventeen that
        /// apply only to non-blank values. A null argument throws at Contains before the second
        /// list is reached.
        /// </summary>
        private bool ValidateGroupFive(string strCurency)
        {
            if (strCurency.Contains("") &&
                (strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == ""))
            {
                return true;
            }
            if (!(string.IsNullOrWhiteSpace(strCurency)) &&
                (strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "" ||
                strCurency == "")
                )
            {
                return true;
            }
            // Logged only after both lists fail, so each rejected currency produces one line.
            File.AppendAllText(bllBase.getDownloadPath() + "", strCurency + Environment.NewLine);
            return false;

        }

        /// <summary>
        /// Single-code check like ValidateNotSingleValue; null or whitespace skips the comparison
        /// and is logged, with null written as an empty line.
        /// </summary>
        private bool ValidateNotTagValue(string strStoreTransfer)
        {
            if (!(string.IsNullOrWhiteSpace(strStoreTransfer)) && strStoreTransfer == "")
            {
                return true;
            }
            File.AppendAllText(bllBase.getDownloadPath() + "", strStoreTransfer + Environment.NewLine);
            return false;
        }
    }
}
