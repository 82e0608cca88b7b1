/*
 * Business-layer methods that read and save a client's other-income, net-worth, present-balance
 * and premium data. Each method creates a new dalClientInformation and passes its argument
 * straight through. Three methods share one data call, GetPastYearNetIncome, and map only its
 * first row into OtherIncomeDetailsSC; they differ in which fields they fill and how they set
 * dates. A column missing from the result gives a default value instead of an exception.
 * GetPOIPresentBalance is the only method that catches failures and reports them in a message box.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        #region
        /// <summary>
        /// Returns the data layer's table for the member ID as it is, with no checks or mapping.
        /// </summary>
        public DataTable GetOtherIncomeDetails(string Coremid)
        {
            var result = new dalClientInformation().GetOtherIncomeDetails(Coremid);
            return result;
        }

        public Model.OtherIncomeDetailsSC GetPastYearNetIncome(string Coremid)
        {
            var dt = new dalClientInformation().GetPastYearNetIncome(Coremid);
            // The row count decides which branch runs, but in both branches FirstOrDefault gives
            // null when the table is empty, so callers must handle a null result.
            if (dt.Rows.Count>0)
            {
                // Maps only the first row and ignores any other rows. A null year becomes "". A
                // date that converts to DateTime.MinValue is stored as null, so callers see an
                // unset date rather than the minimum date.
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Cyear = dt.Columns.Contains("cyear") ? bllBase.String(row["cyear"], true) ?? "" : "",
                        Nincome = dt.Columns.Contains("nincome") ? bllBase.Double(row["nincome"]) : 0,
                        Nnetworth = dt.Columns.Contains("nnetworth") ? bllBase.Double(row["nnetworth"]) : 0,
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,
                        Dtnetworth = dt.Columns.Contains("dtnetworth")
                            ? (bllBase.DateTime(row["dtnetworth"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dtnetworth"]) : (DateTime?)null)
                            : (DateTime?)null,
                        Dtincome = dt.Columns.Contains("dtincome")
                            ? (bllBase.DateTime(row["dtincome"]) != DateTime.MinValue ? (DateTime?)bllBase.DateTime(row["dtincome"]) : (DateTime?)null)
                            : (DateTime?)null,
                    }).FirstOrDefault();
            }
            else
            {
                // This branch runs only on an empty table, so Select has no rows to project and
                // the method returns null; the defaults written here never reach the caller.
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Cyear = "",
                        Nincome = 0.0,
                        Nnetworth = 0.0,
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,
                        Dtnetworth = (DateTime?)null,
                        Dtincome = (DateTime?)null,
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses the same query as GetPastYearNetIncome but fills only Namlprofile. Both branches
        /// are identical, so a missing column gives 0 and an empty table gives null.
        /// </summary>
        public Model.OtherIncomeDetailsSC GetExitstingNwForNegativeCheck(string Coremid)
        {
            var dt = new dalClientInformation().GetPastYearNetIncome(Coremid);
            if (dt.Rows.Count > 0)
            {
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,

                    }).FirstOrDefault();
            }
            else
            {
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,

                    }).FirstOrDefault();
            }
        }
        /// <summary>
        /// Works like GetPastYearNetIncome, but Dtnetworth is always today's date at midnight
        /// instead of the stored date. Dtincome is not set, so it keeps the model's default.
        /// </summary>
        public Model.OtherIncomeDetailsSC GetPastYearNetIncome1(string Coremid)
        {
            var dt = new dalClientInformation().GetPastYearNetIncome(Coremid);
            if (dt.Rows.Count > 0)
            {
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Cyear = dt.Columns.Contains("cyear") ? bllBase.String(row["cyear"], true) ?? "" : "",
                        Nincome = dt.Columns.Contains("nincome") ? bllBase.Double(row["nincome"]) : 0,
                        Nnetworth = dt.Columns.Contains("nnetworth") ? bllBase.Double(row["nnetworth"]) : 0,
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,
                        Dtnetworth = DateTime.Today.Date,
                    }).FirstOrDefault();
            }
            else
            {
                return dt.AsEnumerable()
                    .Select(row => new Model.OtherIncomeDetailsSC
                    {
                        Cyear = "",
                        Nincome = 0.0,
                        Nnetworth = 0.0,
                        Namlprofile = dt.Columns.Contains("namlprofile") ? bllBase.Int32(row["namlprofile"]) : 0,
                        Dtnetworth = DateTime.Today.Date,
                    }).FirstOrDefault();
            }
        }


        /// <summary>
        /// The data layer reports problems through the ref error string instead of throwing.
        /// </summary>
        public Model.PresentBalance GetPOIPresentBalance(string lineNo)
        {
            string error = null;
            Model.PresentBalance returndata = null;
            try
            {
                returndata=new dalClientInformation().GetPOIPresentBalance(lineNo, ref error);
                // When error is set, it is shown to the user and the code goes on to return
                // whatever the data layer gave back, so the result is not guaranteed to be null.
                if (error!=null)
                    MessageUtility.MessageUtils.ShowError(error);                
                else
                    return returndata;

            }
            catch (Exception ex)
            {
                // If the data call throws, returndata is still null. The full exception text,
                // including the stack trace, is shown and null is returned.
                MessageUtility.MessageUtils.ShowError(ex.ToString());
            }
            return returndata;
            
        }
        public Model.ResidentIncome GetClientSavedOtherIncomeData(string coreMemberID)
        {
            var result = new dalClientInformation().GetClientSavedOtherIncomeData(coreMemberID);
            return result;
        }
        public Model.ResidentIncome GetAgentSavedOtherIncomeData(string coreMemberID)
        {
            var result= new dalClientInformation().GetAgentSavedOtherIncomeData(coreMemberID);
            return result;
        }

        /// <summary>
        /// Passes the amount to the data layer unchanged and returns the data layer's string result
        /// without reading it.
        /// </summary>
        public string InsertPremiumAmount(string corenumber,double amount)
        {
            var result = new dalClientInformation().InsertPremiumAmount(corenumber, amount);
            return result;
        }

        public bool GetInsertedPremiumAmount(string corenumber)
        {
            var result = new dalClientInformation().GetInsertedPremiumAmount(corenumber);
            return result;
        }
        #endregion
    }
}
