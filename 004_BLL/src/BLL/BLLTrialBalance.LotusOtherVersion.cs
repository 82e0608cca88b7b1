/*
 * Fetches trial-balance and view-detail result tables from DALTrialBalance and, for the trial
 * balance, also turns the table into a list of Model.getFinancialSummary. Every public method
 * builds its own DALTrialBalance and forwards the criteria object to the data-layer method of the
 * same name. GetLotusTrialBalance is the only method that adds a step: it calls
 * SpGetLotusTrialBalance and then maps each row. Nothing is cached between calls, so the methods
 * can be called in any order and a repeated call queries again. The mapping reads a fixed core of
 * columns and probes the table for every optional one, so narrow and wide result sets both map
 * through the same code.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// This class is a thin business layer over DALTrialBalance. Each call creates a new
    /// data-access instance, so no connection or state is held between calls.
    /// </summary>
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>
        /// Returns the table from DALTrialBalance.SpGetLotusTrialBalance for the given criteria
        /// without changing it. GetLotusTrialBalance reads its data through this method rather than
        /// through the data layer directly, so a change made here also reaches the typed list.
        /// </summary>
        public DataTable SpGetLotusTrialBalance(Model.getFinancialSummary.SearchCriteria objtr)
        {
            // The data-access object lives only for this expression and no reference to it is
            // kept, so two calls never share one instance.
            return new DALTrialBalance().SpGetLotusTrialBalance(objtr);
        }



        /// <summary>
        /// The view-detail methods below pass the same search criteria type to a per-segment and
        /// per-exchange query and return the raw table unchanged. Callers bind the columns
        /// directly, so a column rename in a procedure flows straight through to them.
        /// </summary>
        public DataTable SpGetViewDetailTrialBalance(Model.getViewdetail.SearchCriteria objview)
        {
            // Each segment or exchange view has its own method rather than one method with a
            // selector. The caller therefore picks the query by picking the method, and a new view
            // needs a method here and a matching one in DALTrialBalance.
            return new DALTrialBalance().SpGetViewDetailTrialBalance(objview);
        }
        /// <summary>
        /// Equity DERIVATIVE and Equity CM below form a pair that differs only in the
        /// DALTrialBalance method each one calls.
        /// </summary>
        public DataTable SpGetViewDetailTrialEquityDERIVATIVE(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialEquityDERIVATIVE(objview);
        }

        /// <summary>
        /// The CM half of the Equity pair takes the same criteria type as the DERIVATIVE method, so
        /// one criteria object can be passed to both.
        /// </summary>
        public DataTable SpGetViewDetailTrialEquityCM(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialEquityCM(objview);
        }
        /// <summary>
        /// The Cds pair follows the same DERIVATIVE and CM split as the Equity pair.
        /// </summary>
        public DataTable SpGetViewDetailTrialCdsDERIVATIVE(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialCdsDERIVATIVE(objview);
        }
        public DataTable SpGetViewDetailTrialCdsCM(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialCdsCM(objview);
        }
        /// <summary>
        /// Commodity has a single MCX method, while the LD views below are split by exchange into
        /// MCX and NSE.
        /// </summary>
        public DataTable SpGetViewDetailTrialCommodityMCX(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialCommodityMCX(objview);
        }
        public DataTable SpGetViewDetailTrialLD_MCX(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialLD_MCX(objview);
        }
        /// <summary>
        /// LD_NSE mirrors LD_MCX, and each returns its own table, so a screen that shows both makes
        /// two separate calls.
        /// </summary>
        public DataTable SpGetViewDetailTrialLD_NSE(Model.getViewdetail.SearchCriteria objview)
        {
            return new DALTrialBalance().SpGetViewDetailTrialLD_NSE(objview);
        }

        /// <summary>
        /// This method turns the trial-balance procedure's table into typed summary rows and fills
        /// the client, family, dealer and hierarchy details only where the result carries those
        /// columns.
        /// </summary>
        public List<Model.getFinancialSummary> GetLotusTrialBalance(Model.getFinancialSummary.SearchCriteria objtr)
        {
            // Going through SpGetLotusTrialBalance means one data-layer call per list. Every
            // optional column is probed with dtTrial.Columns.Contains on each row, so a column the
            // procedure leaves out gives "" for text fields or 0 for the four n-amount fields
            // instead of an exception. The six name fields from Cfamilyname to Cdealername also
            // turn a null from String into "", so they are never null. CMobileNo, the hierarchy
            // fields, CBRANCHNAME, CROCODE through CSTATE and cStatus pass String's result through
            // unchanged. cLocationcode has no Contains check and depends on BLLConverter.GetString
            // alone.
            DataTable dtTrial = SpGetLotusTrialBalance(objtr);
            // Each row maps to one list entry in table order. An empty result table gives an empty
            // list, not null. The fixed columns from CODE to CRELATIONSHIPCODE are read without a
            // column check, so the procedure must always return them. If one is missing, the
            // indexer throws while the list is being built.
            List<Model.getFinancialSummary> Ltrial = (from DataRow dr16 in dtTrial.Rows
                                                      select new Model.getFinancialSummary()
                                                      {
                                                          // CODE is the only field read through
                                                          // StringWithoutTrim rather than String. Keep it that
                                                          // way if rows are grouped or matched on the account
                                                          // code as the procedure returns it.
                                                          CODE = StringWithoutTrim(dr16["CODE"]),
                                                          ACCTNAME = String(dr16["ACCTNAME"]),
                                                          OPENDR = Decimal(dr16["OPENDR"]),
                                                          OPENCR = Decimal(dr16["OPENCR"]),
                                                          DRAMOUNT = Decimal(dr16["DRAMOUNT"]),
                                                          CRAMOUNT = Decimal(dr16["CRAMOUNT"]),
                                                          DRNETFIG = Decimal(dr16["DRNETFIG"]),
                                                          CRNETFIG = Decimal(dr16["CRNETFIG"]),
                                                          CBRANCHCODE = String(dr16["CBRANCHCODE"]),
                                                          CFAMILYCODE = String(dr16["CFAMILYCODE"]),
                                                          CTERMCODE = String(dr16["CTERMCODE"]),
                                                          CSUBFAMILY = String(dr16["CSUBFAMILY"]),
                                                          CDEALERCODE = String(dr16["CDEALERCODE"]),
                                                          CTEAMLEADER = String(dr16["CTEAMLEADER"]),
                                                          CINTRODUCERCODE = String(dr16["CINTRODUCERCODE"]),
                                                          CRELATIONSHIPCODE = String(dr16["CRELATIONSHIPCODE"]),
                                                          DrCrCombine = Convert.ToString(Double(dr16["DRNETFIG"])) + " ; " + Convert.ToString(Double(dr16["CRNETFIG"]))
                                                          ,
                                                          CMobileNo = dtTrial.Columns.Contains("CMobileNo") ? String(dr16["CMobileNo"]) : "",
                                                          Cfamilyname = dtTrial.Columns.Contains("Cfamilyname") ? (String(dr16["Cfamilyname"]) == null ? "" : String(dr16["Cfamilyname"])) : "",
                                                          Csubfamilyname = dtTrial.Columns.Contains("Csubfamilyname") ? (String(dr16["Csubfamilyname"]) == null ? "" : String(dr16["Csubfamilyname"])) : "",
                                                          Cteamleadername = dtTrial.Columns.Contains("Cteamleadername") ? (String(dr16["Cteamleadername"]) == null ? "" : String(dr16["Cteamleadername"])) : "",
                                                          Cintroducername = dtTrial.Columns.Contains("Cintroducername") ? (String(dr16["Cintroducername"]) == null ? "" : String(dr16["Cintroducername"])) : "",
                                                          Crelationshipname = dtTrial.Columns.Contains("Crelationshipname") ? (String(dr16["Crelationshipname"]) == null ? "" : String(dr16["Crelationshipname"])) : "",
                                                          Cdealername = dtTrial.Columns.Contains("Cdealername") ? (String(dr16["Cdealername"]) == null ? "" : String(dr16["Cdealername"])) : "",
                                                          Cnationalheadcode = dtTrial.Columns.Contains("Cnationalheadcode") ? String(dr16["Cnationalheadcode"]) : "",
                                                          Cnationalheadname = dtTrial.Columns.Contains("Cnationalheadname") ? String(dr16["Cnationalheadname"]) : "",
                                                          Cregionalheadcode = dtTrial.Columns.Contains("Cregionalheadcode") ? String(dr16["Cregionalheadcode"]) : "",
                                                          Cregionalheadname = dtTrial.Columns.Contains("Cregionalheadname") ? String(dr16["Cregionalheadname"]) : "",
                                                          Cregionalmanagercode = dtTrial.Columns.Contains("Cregionalmanagercode") ? String(dr16["Cregionalmanagercode"]) : "",
                                                          Cregionalmanagername = dtTrial.Columns.Contains("Cregionalmanagername") ? String(dr16["Cregionalmanagername"]) : "",
                                                          Careamanagercode = dtTrial.Columns.Contains("Careamanagercode") ? String(dr16["Careamanagercode"]) : "",
                                                          Careamanagername = dtTrial.Columns.Contains("Careamanagername") ? String(dr16["Careamanagername"]) : "",
                                                          Cbranchmanagercode = dtTrial.Columns.Contains("Cbranchmanagercode") ? String(dr16["Cbranchmanagercode"]) : "",
                                                          Cbranchmanagername = dtTrial.Columns.Contains("Cbranchmanagername") ? String(dr16["Cbranchmanagername"]) : "",
                                                          Cclusterheadcode = dtTrial.Columns.Contains("Cclusterheadcode") ? String(dr16["Cclusterheadcode"]) : "",
                                                          Cclusterheadname = dtTrial.Columns.Contains("Cclusterheadname") ? String(dr16["Cclusterheadname"]) : "",
                                                          Cteammanagercode = dtTrial.Columns.Contains("Cteammanagercode") ? String(dr16["Cteammanagercode"]) : "",
                                                          Cteammanagername = dtTrial.Columns.Contains("Cteammanagername") ? String(dr16["Cteammanagername"]) : "",
                                                          nGrossopencredit = dtTrial.Columns.Contains("nGrossopencredit") ? Double(dr16["nGrossopencredit"]) : 0,
                                                          nGrossopendebit = dtTrial.Columns.Contains("nGrossopendebit") ? Double(dr16["nGrossopendebit"]) : 0,
                                                          nNetFinalcredit = dtTrial.Columns.Contains("nNetFinalcredit") ? Double(dr16["nNetFinalcredit"]) : 0,
                                                          nNetfinaldebit = dtTrial.Columns.Contains("nNetfinaldebit") ? Double(dr16["nNetfinaldebit"]) : 0,
                                                          CBRANCHNAME = dtTrial.Columns.Contains("CBRANCHNAME") ? String(dr16["CBRANCHNAME"]) : "",
                                                          CROCODE = dtTrial.Columns.Contains("CROCODE") ? String(dr16["CROCODE"]) : "",
                                                          CRONAME = dtTrial.Columns.Contains("CRONAME") ? String(dr16["CRONAME"]) : "",
                                                          CZOCODE = dtTrial.Columns.Contains("CZOCODE") ? String(dr16["CZOCODE"]) : "",
                                                          CZONAME = dtTrial.Columns.Contains("CZONAME") ? String(dr16["CZONAME"]) : "",
                                                          CSTATE = dtTrial.Columns.Contains("CSTATE") ? String(dr16["CSTATE"]) : "",
                                                          cStatus = dtTrial.Columns.Contains("cStatus") ? String(dr16["cStatus"]) : "",
                                                          cLocationcode = BLLConverter.GetString(dr16, "cLocationcode")
                                                      }).ToList();




            // DrCrCombine joins the two net figures with " ; " after Double and Convert.ToString,
            // which formats with the current culture. If Double gives 2500.75 for DRNETFIG and 0
            // for CRNETFIG, a culture with a dot separator yields "2500.75 ; 0" and one with a
            // comma yields "2500,75 ; 0". ToList builds a new list on each call and nothing here
            // keeps it, so the caller owns the result.
            return Ltrial;
        }
    }
}
