/*
 * Turns DataTables from the broker repository into lists of brokerage and client models for the
 * business layer. Each public method makes one repository call and maps each row to a new model
 * object in a LINQ projection. ToList then builds the list, so the table is read once per call.
 * Many columns are checked for presence and replaced by zero or empty defaults when absent, so the
 * same mapping works for result sets with different columns. Brokerage amounts in getClientBrok
 * are cut to two decimals through FormatNumber, while getClientWiseBrokDet keeps the doubles as
 * they are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using DAL;
using Model;

namespace BLL
{
    public partial class BLLClientwiszalriFenage: BllDisposable
    {
        /// <summary>
        /// Cuts an amount to two decimal places without ever rounding up. The value is converted to
        /// decimal first, so the cut works on decimal digits rather than binary fractions. A double
        /// outside decimal's range, or NaN, makes that conversion throw OverflowException.
        /// </summary>
        public static double FormatNumber(double Amount, int Precision)
        {
            // Zero and double.MinValue both skip the cut and return 0.0.
            if ((Amount != double.MinValue) && (Amount != 0))
            {
                // Precision 3 truncates toward zero and any other precision floors toward negative
                // infinity. Both keep two decimals and differ only for negatives: -1.239 gives
                // -1.23 here and -1.24 below. Positive 12.349 gives 12.34 on either path.
                if (Precision == 3)
                {
                    return (double)(Math.Truncate(100 * (decimal)Amount) / 100);
                }
                return (double)(Math.Floor(100 * (decimal)Amount) / 100);
            }
            return 0.0;
        }

        /// <summary>
        /// Maps the brokerage summary rows returned for the given filter. The filter's own Dtxndate
        /// is the fallback transaction date when the result has no Dtxndate column.
        /// </summary>
        public List<getClientBrokerage> getClientBrok(getClientBrokerage Clientbrokerage)
        {
            DataTable dt = this.dal_BrokerRepository.getClientBrok(Clientbrokerage);
            // hc is always true, which decides the TxnDate condition below.
            bool hc = true;
           
            var col= from DataRow data in dt.Rows
                     select new Model.getClientBrokerage
                    {
                        // When Dtxndate exists, !(... || hc) is false because hc is true, so the
                        // row's date is used even if it converts to DateTime.MinValue. The filter
                        // date is used only when the column is missing.
                        TxnDate = !dt.Columns.Contains("Dtxndate") ? Clientbrokerage.Dtxndate : !((bllBase.DateTime(data["Dtxndate"]) != System.DateTime.MinValue) || hc) ? Clientbrokerage.Dtxndate : new System.DateTime?(bllBase.DateTime(data["Dtxndate"])), 
                        nGrossBrokrank = dt.Columns.Contains("nGrossBrokrank") ? bllBase.Int64(data["nGrossBrokrank"]) : 0L, 
                        nNetBrokrank = dt.Columns.Contains("nNetBrokrank") ? bllBase.Int64(data["nNetBrokrank"]): 0L, 
                        NorBrok = dt.Columns.Contains("NorBrok") ? FormatNumber(bllBase.Double(data["NorBrok"]), 2) : 0.0, 
                        Nnorrefund = dt.Columns.Contains("Nnorrefund") ? FormatNumber(bllBase.Double(data["Nnorrefund"]), 2) : 0.0, 
                        DelBrok = dt.Columns.Contains("DelBrok") ? FormatNumber(bllBase.Double(data["DelBrok"]), 2) : 0.0, 
                        Ndelrefund = dt.Columns.Contains("Ndelrefund") ? FormatNumber(bllBase.Double(data["Ndelrefund"]), 2) : 0.0, 
                        FutBrok = dt.Columns.Contains("FutBrok") ? FormatNumber(bllBase.Double(data["FutBrok"]), 2) : 0.0,
                        Nfutrefund = dt.Columns.Contains("Nfutrefund") ? FormatNumber(bllBase.Double(data["Nfutrefund"]), 2) : 0.0, 
                        OptBrok = dt.Columns.Contains("OptBrok") ? FormatNumber(bllBase.Double(data["OptBrok"]), 2) : 0.0,
                        Noptrefund = dt.Columns.Contains("Noptrefund") ? FormatNumber(bllBase.Double(data["Noptrefund"]), 2) : 0.0, 
                        Brokerage = dt.Columns.Contains("Brokerage") ? FormatNumber(bllBase.Double(data["Brokerage"]), 2) : 0.0,
                        Refund = dt.Columns.Contains("Refund") ? FormatNumber(bllBase.Double(data["Refund"]), 2) : 0.0,
                        BalanceBrok = dt.Columns.Contains("BalanceBrok") ? FormatNumber(bllBase.Double(data["BalanceBrok"]), 2) : 0.0,
                        InclTax = dt.Columns.Contains("InclTax") ? FormatNumber(bllBase.Double(data["InclTax"]), 2) : 0.0, 
                        CexchLevel = dt.Columns.Contains("cExchCode") ? bllBase.String(data["cExchCode"], true) : "" 
                    };
            return col.ToList();
        }
        /// <summary>
        /// Maps per-client brokerage rows, carrying the client's hierarchy codes (branch, family,
        /// dealer, region, zone) and per-segment brokerage totals.
        /// </summary>
        public List<getClientBrokerage> getClientWiseBrokDet(getClientBrokerage BrokerageDetails)
        {
           
            DataTable dt= this.dal_BrokerRepository.getClientWiseBrokDet(BrokerageDetails);

            var col = from DataRow data in dt.Rows
                      select  new Model.getClientBrokerage
                              { 
                                // Only cExchCode is checked for presence. Every other column is
                                // read through BLLConverter by name, so BLLConverter's handling of
                                // a missing or null column decides the value.
                                AccountCode = BLLConverter.GetString(data, "cClientCode"), 
                                cExchCode = dt.Columns.Contains("cExchCode") ? BLLConverter.GetString(data, "cExchCode") : "",
                                AccountName = BLLConverter.GetString(data, "cClientName"), 
                                BranchCode = BLLConverter.GetString(data, "cBranchCode"), 
                                FamilyCode = BLLConverter.GetString(data, "cParticipantCode"), 
                                SubCode = BLLConverter.GetString(data, "cSubCode"), 
                                CtermCode = BLLConverter.GetString(data, "CtermCode"), 
                                SubFamily = BLLConverter.GetString(data, "SubParticipantCode"), 
                                CDealerCode = BLLConverter.GetString(data, "cDealerCode"),
                                Teamleadercode = BLLConverter.GetString(data, "cMasterDealerCode"),
                                IntroCode = BLLConverter.GetString(data, "cIntroCode"), 
                                RelationshipCode = BLLConverter.GetString(data, "cRelationshipCode"),
                                BranchName = BLLConverter.GetString(data, "cBranchName"),
                                cRoCode = BLLConverter.GetString(data, "cRoCode"),
                                cRoName = BLLConverter.GetString(data, "cRoName"),
                                cZoCode = BLLConverter.GetString(data, "cZoCode"),
                                cZoName = BLLConverter.GetString(data, "cZoName"),
                                nSubBrokerage = BLLConverter.GetDouble(data, "nSubBrokerage"),
                                nNormalBrok = BLLConverter.GetDouble(data, "nBrokerage"),
                                nDeliveryBrok = BLLConverter.GetDouble(data, "nDelBrokerage"), 
                                FutBrok = BLLConverter.GetDouble(data, "nFutBrokerage"), 
                                OptBrok = BLLConverter.GetDouble(data, "nOptBrokerage"), 
                                nDerFutBrok = BLLConverter.GetDouble(data, "nDerFutBrok"),
                                nDerOptBrok = BLLConverter.GetDouble(data, "nDerOptBrok"),
                                nCurDerFutBrok = BLLConverter.GetDouble(data, "nCurDerFutBrok"),
                                nCurDerOptBrok = BLLConverter.GetDouble(data, "nCurDerOptBrok"),
                                NLEDGERTOTAL = BLLConverter.GetDouble(data, "NLEDGERTOTAL") };
            return col.ToList();
        }

        /// <summary>
        /// Builds the client list from the repository's BranchCode1 result. Each column is optional
        /// and defaults to an empty string, or 0 for TOTALRECORDS.
        /// </summary>
        public List<getClientlisttable> GetClientslist()
        {
            DataTable table = this.dal_BrokerRepository.BranchCode1();
            
            var col = from DataRow data in table.Rows
                    select new Model.getClientlisttable
                            { 
                              // Property names do not match their source columns. OOWNCODE holds
                              // cClientCode, FIBSACCT the client name, CTERMCODE the branch name
                              // and FIBSTYPE the dealer code, so edits must follow the column
                              // named on the right.
                              OOWNCODE = table.Columns.Contains("cClientCode") ? bllBase.String(data["cClientCode"], true) : "", 
                              FIBSACCT = table.Columns.Contains("cClientName") ? bllBase.String(data["cClientName"], true) : "", 
                              BRCODE = table.Columns.Contains("cBranchCode") ? bllBase.String(data["cBranchCode"], true) : "", 
                              CTERMCODE = table.Columns.Contains("cBranchName") ? bllBase.String(data["cBranchName"], true) : "",
                              FIBSTYPE = table.Columns.Contains("cDealerCode") ? bllBase.String(data["cDealerCode"], true) : "",
                              CODE = table.Columns.Contains("cRelationshipCode") ? bllBase.String(data["cRelationshipCode"], true) : "",
                              FAMILY = table.Columns.Contains("cParticipantCode") ? bllBase.String(data["cParticipantCode"], true) : "", 
                              SUBCODE = table.Columns.Contains("cIntroCode") ? bllBase.String(data["cIntroCode"], true) : "",
                              GROUPCODE = table.Columns.Contains("areacode") ? bllBase.String(data["areacode"], true) : "",
                              SUBFAMILY = table.Columns.Contains("cParticipantBranch") ? bllBase.String(data["cParticipantBranch"], true) : "",
                              DEALERCODE = table.Columns.Contains("cMasterDealerCode") ? bllBase.String(data["cMasterDealerCode"], true) : "",
                              TOTALRECORDS = table.Columns.Contains("TOTALRECORDS") ? bllBase.Int64(data["TOTALRECORDS"]) : 0L};
            return col.ToList();
        }
    }
}
