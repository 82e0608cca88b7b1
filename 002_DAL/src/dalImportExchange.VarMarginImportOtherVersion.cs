/*
 * Runs one exchange margin-file import by picking exactly one stored procedure from the
 * mutual-fund flag, the operation code, the group codes and the cut-off flag, then executing it
 * with no result set. Each procedure gets the file name, directory, the margin object's original
 * path, the media code, the current user's firm number and financial year, and the transaction
 * day, plus branch-specific extras. The caller gets back "Success" or the text of whatever
 * exception the chosen branch raised. The database handle is fetched again on each call and held
 * in a field, and the command is always disposed before returning.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalImportExchange
    {
        /// <summary>
        /// Reassigned at the start of every ImportVarMargin call and only used within it.
        /// </summary>
        Database db;
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Branches are tested in a fixed order, and the first match wins: the mutual-fund flag,
        /// then the Nifty case, then TRD, then PRE with group "14", then any other PRE, then
        /// everything else. For example, Operation "PRE", GroupName "14", lnMutualfundHc 0 and
        /// lstExch.GROUPCODE "14" fails the Nifty test and lands on spr_insertpremove.
        /// lnMutvarpercentage is sent only by the mutual-fund branch, and lnapprovedfile only by
        /// the Nifty and PRE cut-off branches. lstExch must be non-null on every path because
        /// tcOriginalPath is always read.
        /// </summary>
        public string ImportVarMargin(string ExchCode, string Operation, string GroupName, string FileName, string Directorypath, DateTime tdTransaction, double lnMutvarpercentage, int lnMutualfundHc, int lnapprovedfile, int lnExchcut, int lnT2TScrips, Model.ExchSpanMarginSC lstExch)
        {
            // Always overwritten, either by "Success" or by an exception message, before it is
            // returned.
            string message = string.Empty;
            // This runs outside the try, so a failure to obtain the database reaches the caller as
            // an exception rather than as a returned message.
            db = DBHelper.GetDatabase(CurrUserObj);
            // Starts as null so the finally block can tell whether any command was created.
            DbCommand dbComLd = null;

            try
            {

                

                // Checked first, so a value of 1 selects the mutual-fund procedure whatever
                // Operation, GroupName or the cut-off flag say.
                if ((lnMutualfundHc == 1))
                {
                    dbComLd = db.GetStoredProcCommand("spr_InsertMutual");
                    db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                    db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                    db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                    db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                    db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                    // Formatting to "dd MMM yyyy" and parsing back drops the time of day, so a
                    // transaction at 14:30 is sent as midnight of the same day. Both steps use the
                    // current culture, so the parse depends on that culture reading its own month
                    // abbreviation.
                    db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                    db.AddInParameter(dbComLd, "@mfpercentage", System.Data.DbType.Double, lnMutvarpercentage);
                    int retVal = (int)db.ExecuteNonQuery(dbComLd);

                }

                else if (((
lstExch.NNIFTYSCRIP == 1) && ((Operation == "PRE") && (lstExch.GROUPCODE == "13"))))
                {
                    // Reached only for PRE when the margin object's own NNIFTYSCRIP is 1 and its
                    // GROUPCODE is "13". The test reads lstExch.GROUPCODE, not the GroupName
                    // argument, so GroupName "13" alone does not select this branch.
                    dbComLd = db.GetStoredProcCommand("spr_InsertNifty");
                    db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                    db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                    db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                    db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                    db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                    db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                    // The int flags are passed with DbType.Int64; this and the PRE cut-off branch
                    // are the only ones that pass both the approved-file and T2T values.
                    db.AddInParameter(dbComLd, "@approvedfile", System.Data.DbType.Int64, lnapprovedfile);
                    db.AddInParameter(dbComLd, "@T2TScrips", System.Data.DbType.Int64, lnT2TScrips);
                    db.ExecuteNonQuery(dbComLd);

                }

                else if ((Operation == "TRD"))
                {
                    // Zero selects the plain TRD procedure; any other value, including negatives,
                    // selects the cut-off variant.
                    if ((lnExchcut == 0))
                    {
                        dbComLd = db.GetStoredProcCommand("spr_InsertTrdMedia");
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        // GroupName is sent as "@mggroupcode" only by the non-cut-off procedures;
                        // the cut-off variants receive T2TScrips instead.
                        db.AddInParameter(dbComLd, "@mggroupcode", System.Data.DbType.String, GroupName);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));

                        db.ExecuteNonQuery(dbComLd);
                    }

                    else
                    {
                        // Unlike the plain TRD procedure, the cut-off variant takes T2TScrips and
                        // no group code.
                        dbComLd = db.GetStoredProcCommand("spr_InsertTrdMediaCutOff");
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                        db.AddInParameter(dbComLd, "@T2TScrips", System.Data.DbType.Int64, lnT2TScrips);
                        int retVal = (int)db.ExecuteNonQuery(dbComLd);
                    }

                }

                else if (((Operation == "PRE") && (GroupName == "14")))
                {
                    // Group "14" under PRE never splits on the cut-off flag; it is the only branch
                    // that passes lnExchcut itself, typed as Int16.
                    dbComLd = db.GetStoredProcCommand("spr_insertpremove");
                    db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                    db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                    db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                    db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                    // This procedure receives the exchange code under "@@mediacode", where every
                    // other branch uses "@mediacode".
                    db.AddInParameter(dbComLd, "@@mediacode", System.Data.DbType.String, ExchCode);
                    db.AddInParameter(dbComLd, "@groupcode", System.Data.DbType.String, GroupName);
                    db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                    db.AddInParameter(dbComLd, "@cutoffcode", System.Data.DbType.Int16, lnExchcut);
                    int retVal = (int)db.ExecuteNonQuery(dbComLd);

                }

                else if ((Operation == "PRE"))
                {
                    // Reached for PRE with any group other than "14" that did not match the Nifty
                    // case.
                    if ((lnExchcut == 0))
                    {
                        dbComLd = db.GetStoredProcCommand("spr_InsertPreMedia");
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        db.AddInParameter(dbComLd, "@mggroupcode", System.Data.DbType.String, GroupName);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                        db.ExecuteNonQuery(dbComLd);
                    }

                    else
                    {
                        // The PRE cut-off variant also sends the approved-file flag, which the TRD
                        // and fallback cut-off variants do not.
                        dbComLd = db.GetStoredProcCommand("spr_InsertPreMediaCutOff");
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                        db.AddInParameter(dbComLd, "@approvedfile", System.Data.DbType.Int64, lnapprovedfile);
                        db.AddInParameter(dbComLd, "@T2TScrips", System.Data.DbType.Int64, lnT2TScrips);

                        int retVal = (int)db.ExecuteNonQuery(dbComLd);
                    }


                }

                else
                {

                    // Fallback for any Operation that is neither "TRD" nor "PRE". That includes
                    // null, empty and differently cased values such as "pre", because the
                    // comparisons are ordinal and case-sensitive.
                    if ((lnExchcut == 0))
                    {
                        // Same parameter set as the plain TRD and PRE procedures, differing only
                        // in the procedure called.
                        dbComLd = db.GetStoredProcCommand("spr_InsertVarMedia");
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        db.AddInParameter(dbComLd, "@mggroupcode", System.Data.DbType.String, GroupName);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                        db.ExecuteNonQuery(dbComLd);
                    }

                    else
                    {
                        // Same parameters as the TRD cut-off procedure: T2TScrips but no group
                        // code or approved-file flag.
                        dbComLd = db.GetStoredProcCommand("spr_InsertVarMediaCutOff");
                        db.AddInParameter(dbComLd, "@@firmnumber", System.Data.DbType.String, CurrUserObj.FirmNumber);
                        db.AddInParameter(dbComLd, "@@financialyear", System.Data.DbType.String, CurrUserObj.FinancialYear);
                        db.AddInParameter(dbComLd, "@mediacode", System.Data.DbType.String, ExchCode);
                        db.AddInParameter(dbComLd, "@filename", System.Data.DbType.String, FileName);
                        db.AddInParameter(dbComLd, "@path", System.Data.DbType.String, lstExch.tcOriginalPath);
                        db.AddInParameter(dbComLd, "@directorypath", System.Data.DbType.String, Directorypath);
                        db.AddInParameter(dbComLd, "@processdate", System.Data.DbType.Date, Convert.ToDateTime((tdTransaction.ToString("dd MMM yyyy"))));
                        db.AddInParameter(dbComLd, "@T2TScrips", System.Data.DbType.Int64, lnT2TScrips);
                        int retVal = (int)db.ExecuteNonQuery(dbComLd);
                    }
                }

                // Reached only when the chosen procedure ran without throwing; the affected-row
                // count is not checked, so zero rows still counts as success.
                message = "Success";

            }
            catch (Exception ex)
            {
                // Any exception from parameter building or execution, including database errors,
                // is turned into its message text, so callers must compare the result against
                // "Success" to detect failure.
                message = ex.Message;
            }
            finally
            {

                // The command is disposed whether the call succeeded or failed; it stays null only
                // if the failure happened before any command was created.
                if (dbComLd != null)
                    dbComLd.Dispose();
            }

            // The exception object itself is not returned, so only its message reaches the caller.
            return message;
        }

       
    }
}
