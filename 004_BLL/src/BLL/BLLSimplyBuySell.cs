/*
 * Fetches a buy/sell data table through the data-access layer for the current user and the given
 * dates, maps its rows into one of two model lists and passes that list to Compressor.Execute to
 * build a zip-file model. The option string picks the path: "G" maps rows to transaction records,
 * "P" returns null, and any other value maps rows to client ledger records. The user given at
 * construction is reused for every data-access call. Both mapping methods return an empty list
 * when the table is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class BLLSimplyBuySell : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor; each getBuySell call builds a new DAL.DALSimplyBuySell with
        /// this user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        public BLLSimplyBuySell(Model.modUser currUser)
        {
            CurrUserObj = currUser;
        }
        
        /// <summary>
        /// Option is compared with ==, which is exact and case-sensitive, so "g", "p", null or any
        /// other string all take the client ledger path at the end.
        /// </summary>
        public Model.clsZipFile getBuySell(DateTime tdStartdate, DateTime tdEnddate, DateTime tdLedgerdate, string Option)
        {
            // The query runs for every option, including "P", before the option is examined. With
            // "P" its result is discarded.
            DataTable datatable = new DAL.DALSimplyBuySell(CurrUserObj).getBuySell(tdStartdate, tdEnddate, tdLedgerdate, Option);
            // Both compressing paths pass the same three trailing arguments to Compressor.Execute.
            // Only the list type differs.
            if (Option == "G") return Compressor.Execute(ConvertToOutput(datatable), true, false, "");
            else if (Option == "P") return null;
            // For example, Option "L", "g" or null reaches this line, and the rows are mapped as
            // ClientLedger records.
            return Compressor.Execute(ConvertToOutput2(datatable), true, false, "");
        }

        /// <summary>
        /// Builds one ClientLedger per row, in table order. The twenty hierarchy name and code
        /// columns are optional: each is checked with Columns.Contains and set to "" when absent.
        /// The columns from CCLIENTCODE onward are read without a check, so they must exist, or
        /// DataRow's indexer throws ArgumentException.
        /// </summary>
        private List<Model.ClientLedger> ConvertToOutput2(DataTable dtbl)
        {
            List<Model.ClientLedger> List = new List<Model.ClientLedger>();
            // A null table leaves the empty list created above, so the caller never receives null
            // from here. A table with no rows also gives an empty list.
            if (dtbl != null)
            {
                // The Columns.Contains checks are repeated for every row even though their answer
                // is the same across the whole table.
                List = dtbl.Rows.Cast<DataRow>().Select(dr => new Model.ClientLedger
                {
                    Cfamilyname = dtbl.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"], true) : "",
                    Csubfamilyname = dtbl.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"], true) : "",
                    Cdealername = dtbl.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) : "",
                    Cteamleadername = dtbl.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"], true) : "",
                    Cintroducername = dtbl.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"], true) : "",
                    Crelationshipname = dtbl.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"], true) : "",
                    Cnationalheadcode = dtbl.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"], true) : "",
                    Cnationalheadname = dtbl.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"], true) : "",
                    Cregionalheadcode = dtbl.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"], true) : "",
                    Cregionalheadname = dtbl.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"], true) : "",
                    Cregionalmanagercode = dtbl.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"], true) : "",
                    Cregionalmanagername = dtbl.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"], true) : "",
                    Careamanagercode = dtbl.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"], true) : "",
                    Careamanagername = dtbl.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"], true) : "",
                    Cbranchmanagercode = dtbl.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"], true) : "",
                    Cbranchmanagername = dtbl.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"], true) : "",
                    Cclusterheadcode = dtbl.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"], true) : "",
                    Cclusterheadname = dtbl.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"], true) : "",
                    Cteammanagercode = dtbl.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"], true) : "",
                    Cteammanagername = dtbl.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"], true) : "",
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                    NCURBALANCE = bllBase.Double(dr["NCURBALANCE"]),
                    CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                    CFAMILYCODE = bllBase.String(dr["CFAMILYCODE"], true),
                    CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                    CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                    CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                    CROCODE = bllBase.String(dr["CROCODE"], true),
                    CRONAME = bllBase.String(dr["CRONAME"], true),
                    CZOCODE = bllBase.String(dr["CZOCODE"], true),
                    CZONAME = bllBase.String(dr["CZONAME"], true)
                }).ToList();
            }
            // Holds the mapped rows, or is empty when the table was null or had no rows.
            return List;
        }

        /// <summary>
        /// Builds one UpdateloTrans per row, in table order, for the "G" path. Unlike
        /// ConvertToOutput2, every column is read without a Contains check, so all twenty must be
        /// present in the table. Counts and identifiers go through bllBase.Int64, prices and
        /// quantities through bllBase.Double, and the two dates through bllBase.DateTime.
        /// </summary>
        private List<Model.UpdateloTrans> ConvertToOutput(DataTable dtbl)
        {
            List<Model.UpdateloTrans> List = new List<Model.UpdateloTrans>();
            // As in ConvertToOutput2, a null table yields an empty list rather than null.
            if (dtbl != null)
            {
                List = dtbl.Rows.Cast<DataRow>().Select(dr => new Model.UpdateloTrans
                {
                    NTRANSACTIONNO = bllBase.Int64(dr["NTRANSACTIONNO"]),
                    NSUBTRANSNO = bllBase.Int64(dr["NSUBTRANSNO"]),
                    CEXCHCODE = bllBase.String(dr["CEXCHCODE"], true),
                    DTRANSACTIONDATE = bllBase.DateTime(dr["DTRANSACTIONDATE"]),
                    CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                    NMULTIPLIER = bllBase.Int64(dr["NMULTIPLIER"]),
                    CINSTRUTYP = bllBase.String(dr["CINSTRUTYP"], true),
                    NBASEUNIT = bllBase.Int64(dr["NBASEUNIT"]),
                    CUNITOFMEASUREMENT = bllBase.String(dr["CUNITOFMEASUREMENT"], true),
                    CUNITOFTRADING = bllBase.String(dr["CUNITOFTRADING"], true),
                    NTRADEABLELOT = bllBase.Int64(dr["NTRADEABLELOT"]),
                    NPRICENUMERATOR = bllBase.Double(dr["NPRICENUMERATOR"]),
                    NPRICEDENOMINATOR = bllBase.Double(dr["NPRICEDENOMINATOR"]),
                    NGENERALNUMERATOR = bllBase.Double(dr["NGENERALNUMERATOR"]),
                    NGENERALDENOMINATOR = bllBase.Double(dr["NGENERALDENOMINATOR"]),
                    EXPIRYDATE = bllBase.DateTime(dr["EXPIRYDATE"]),
                    COPERATION = bllBase.String(dr["COPERATION"], true),
                    NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                    NLOTQUANTITY = bllBase.Double(dr["NLOTQUANTITY"]),
                    NTRADE = bllBase.Int64(dr["NTRADE"]),
                }).ToList();
            }
            // Returns an empty list when the table was null or had no rows.
            return List;
        }
    }
}
