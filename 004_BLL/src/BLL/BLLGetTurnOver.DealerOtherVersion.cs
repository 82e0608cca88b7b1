/*
 * Loads dealer turnover rows from the data-access layer and turns each row of the returned
 * DataTable into a Model.getDealerTurn object. The partial method asks the class's data-access
 * field for a table, copies named columns into the model's properties through BLLConverter string
 * and double readers, and returns the list. Rows come out in table order, one object per row.
 * Failures during the fetch or the mapping either pass through unchanged, for custom message
 * exceptions, or are wrapped with a fixed message.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        ///  Gets Dealer Turnover
        /// </summary>
        public List<Model.getDealerTurn> LoadDealerTurnover() 
        {
            // Starts as an empty list so that a null table or a table with no rows still returns
            // an empty list rather than null to the caller.
            List<Model.getDealerTurn> getTurnOver = new List<getDealerTurn>();
            // Both the fetch and the full mapping sit inside this try, so a failure in either one
            // is handled by the catch blocks below.
            try
            {
                // The table comes from the class's data-access field, and its column names must
                // match the string keys used in the mapping below; renaming a column in the query
                // without changing the key here breaks that field's mapping.
                DataTable getDataTable = oDalGetTurnOver.DealerTurnover();
                // The null check comes before Rows.Count so a null table never has its rows read;
                // for example, a table with zero rows skips mapping and returns the empty list
                // from above.
                if (getDataTable != null && getDataTable.Rows.Count > 0)
                {
                    // Text columns go through GetString and numeric ones through GetDouble, so
                    // even the counts such as ORDER_COUNT become doubles. Several keys do not
                    // follow the property names: NCASHBROKERAGE reads NCVALUE, NFOBROKERAGE reads
                    // FOVALUE, CBRANCHCODE reads CBRANCH while CBRANCHCODE1 reads CBRANCH_CODE,
                    // and CDEALERCODE1 reads CDEALER_CODE. CEXCHLEVEL is the one field that checks
                    // Columns.Contains first and falls back to an empty string when the column is
                    // absent or the converted value is null. ToList runs the whole projection
                    // right away, inside the try, so a conversion error on any row is caught
                    // below.
                    getTurnOver = getDataTable.AsEnumerable().Select(datalist => new Model.getDealerTurn
                    {
                        CDEALERCODE = BLLConverter.GetString(datalist, "CDEALERCODE"),
                        CDEALERNAME = BLLConverter.GetString(datalist, "CDEALERNAME"),
                        CBRANCHCODE = BLLConverter.GetString(datalist, "CBRANCH"),
                        CBRANCHNAME = BLLConverter.GetString(datalist, "BRANCH_NAME"),
                        CREGIONCODE = BLLConverter.GetString(datalist, "CREGION"),
                        CREGIONNAME = BLLConverter.GetString(datalist, "REGION_NAME"),
                        CZONALCODE = BLLConverter.GetString(datalist, "CZONE"),
                        CZONALNAME = BLLConverter.GetString(datalist, "ZONE_NAME"),
                        NORDERCOUNT = BLLConverter.GetDouble(datalist, "ORDER_COUNT"),
                        NTRADECOUNT = BLLConverter.GetDouble(datalist, "TRADE_COUNT"),
                        GROSSPURCH= BLLConverter.GetDouble(datalist, "GROSS_PURCH"),
                        NCASHGROSSPURCH = BLLConverter.GetDouble(datalist, "CASH_GROSS_PURCH"),
                        NFOGROSSPURCH = BLLConverter.GetDouble(datalist, "FO_GROSS_PURCH"),
                        NCURGROSSPURCH = BLLConverter.GetDouble(datalist, "CURR_GROSS_PURCH"),
                        NDERGROSSPURCH = BLLConverter.GetDouble(datalist, "DER_GROSS_PURCH"),
                        GROSSSALES = BLLConverter.GetDouble(datalist, "GROSS_SALES"),
                        NCASHGROSSSALES = BLLConverter.GetDouble(datalist, "CASH_GROSS_SALES"),
                        NFOGROSSSALES = BLLConverter.GetDouble(datalist, "FO_GROSS_SALES"),
                        NCURGROSSSALES = BLLConverter.GetDouble(datalist, "CURR_GROSS_SALES"),
                        NDERGROSSSALES = BLLConverter.GetDouble(datalist, "DER_GROSS_SALES"),
                        TOTALVOL = BLLConverter.GetDouble(datalist, "TOTAL_VOL"),
                        NCASHTOTALVOL = BLLConverter.GetDouble(datalist, "CASH_TOTAL_VOL"),
                        NFOTOTALVOL = BLLConverter.GetDouble(datalist, "FO_TOTAL_VOL"),
                        NCURTOTALVOL = BLLConverter.GetDouble(datalist, "CURR_TOTAL_VOL"),
                        NDERTOTALVOL = BLLConverter.GetDouble(datalist, "DER_TOTAL_VOL"),
                        NETPSVALUE = BLLConverter.GetDouble(datalist, "NETPS_VALUE"),
                        NCASHNETPSVALUE = BLLConverter.GetDouble(datalist, "CASH_NETPS_VALUE"),
                        NFONETPSVALUE = BLLConverter.GetDouble(datalist, "FO_NETPS_VALUE"),
                        NCURNETPSVALUE = BLLConverter.GetDouble(datalist, "CURR_NETPS_VALUE"),
                        NDERNETPSVALUE = BLLConverter.GetDouble(datalist, "DER_NETPS_VALUE"),
                        BROKERAGE = BLLConverter.GetDouble(datalist, "BROKERAGE"),
                        NCURRBROKERAGE = BLLConverter.GetDouble(datalist, "CURR_BROKERAGE"),
                        NDERBROKERAGE = BLLConverter.GetDouble(datalist, "DER_BROKERAGE"),
                        NCASHBROKERAGE = BLLConverter.GetDouble(datalist, "NCVALUE"),
                        NFOBROKERAGE = BLLConverter.GetDouble(datalist, "FOVALUE"),
                        NREFUND = BLLConverter.GetDouble(datalist, "REFUND"),
                        NCASHREFUND = BLLConverter.GetDouble(datalist, "CASH_REFUND"),
                        NDERREFUND = BLLConverter.GetDouble(datalist, "DER_REFUND"),
                        NTURNPIE = BLLConverter.GetDouble(datalist, "TURN_PIE"),
                        NETBROKERAGE = BLLConverter.GetDouble(datalist, "NET_BROKERAGE"),
                        NETVOLPER = BLLConverter.GetDouble(datalist, "NET_VOL_PERCENT"),
                        VOLPER = BLLConverter.GetDouble(datalist, "VOLUME_PERCENT"),
                        
                        NGROSSBRKPIE = BLLConverter.GetDouble(datalist, "GROSS_BRKPIE"),
                        NNETBRKPIE = BLLConverter.GetDouble(datalist, "NET_BRKPIE"),
                        NMAPPEDCLIENTS = BLLConverter.GetDouble(datalist, "MAPPED_CLIENTS"),
                        NTRADEDCLIENTS = BLLConverter.GetDouble(datalist, "TRADED_CLIENTS"),
                        NAUM = BLLConverter.GetDouble(datalist, "AUM"),
                        CEXCHLEVEL = getDataTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(datalist["CEXCHLEVEL"], true) ?? "" : "",
                        CCLIENTCODE = BLLConverter.GetString(datalist, "CCLIENTCODE"),
                        CCLIENTNAME = BLLConverter.GetString(datalist, "CCLIENTNAME"),

                        CBRANCHCODE1 = BLLConverter.GetString(datalist, "CBRANCH_CODE"),
                        CFAMILY = BLLConverter.GetString(datalist, "CFAMILY"),
                        CSUBCODE = BLLConverter.GetString(datalist, "CSUBCODE"),
                        CTERMCODE = BLLConverter.GetString(datalist, "CTERM_CODE"),
                        CSUBFAMILY = BLLConverter.GetString(datalist, "CSUB_FAMILY"),
                        CDEALERCODE1 = BLLConverter.GetString(datalist, "CDEALER_CODE"),
                        CDEALERNAME1 = BLLConverter.GetString(datalist, "CDEALER_NAME"),
                        CTEAMLEADER = BLLConverter.GetString(datalist, "CTEAM_LEADER"),
                        CINTRODUCERCODE = BLLConverter.GetString(datalist, "CINTRODUCER_CODE"),
                        CRELATIONSHIPCODE = BLLConverter.GetString(datalist, "CRELATIONSHIP_CODE"),
                        CFAMILYNAME = BLLConverter.GetString(datalist, "FAMILY_NAME"),
                        CSUBFAMILYNAME = BLLConverter.GetString(datalist, "SUB_FAMILY_NAME"),
                        CTEAMLEADERNAME = BLLConverter.GetString(datalist, "TEAM_LEADER_NAME"),
                        CINTRODUCERNAME = BLLConverter.GetString(datalist, "INTRODUCER_NAME"),
                        CRELATIONSHIPNAME = BLLConverter.GetString(datalist, "RELATIONSHIP_NAME"),
                        CNATIONALHEADCODE = BLLConverter.GetString(datalist, "NATIONAL_HEAD_CODE"),
                        CNATIONALHEADNAME = BLLConverter.GetString(datalist, "NATIONAL_HEAD_NAME"),
                        CREGIONALHEADCODE = BLLConverter.GetString(datalist, "REGIONAL_HEAD_CODE"),
                        CREGIONALHEADNAME = BLLConverter.GetString(datalist, "REGIONAL_HEAD_NAME"),
                        CREGIONALMANAGERCODE = BLLConverter.GetString(datalist, "REGIONAL_MANAGER_CODE"),
                        CREGIONALMANAGERNAME = BLLConverter.GetString(datalist, "REGIONAL_MANAGER_NAME"),
                        CAREAMANAGERCODE = BLLConverter.GetString(datalist, "AREA_MANAGER_CODE"),
                        CAREAMANAGERNAME = BLLConverter.GetString(datalist, "AREA_MANAGER_NAME"),
                        CBRANCHMANAGERCODE = BLLConverter.GetString(datalist, "BRANCH_MANAGER_CODE"),
                        CBRANCHMANAGERNAME = BLLConverter.GetString(datalist, "BRANCH_MANAGER_NAME"),
                        CCLUSTERHEADCODE = BLLConverter.GetString(datalist, "CLUSTER_HEAD_CODE"),
                        CCLUSTERHEADNAME = BLLConverter.GetString(datalist, "CLUSTER_HEAD_NAME"),
                        CTEAMMANAGERCODE = BLLConverter.GetString(datalist, "TEAM_MANAGER_CODE"),
                        CTEAMMANAGERNAME = BLLConverter.GetString(datalist, "TEAM_MANAGER_NAME"),
                    }).ToList();
                }
            }
            catch (CustomMessageException cex)
            {
                // A CustomMessageException is thrown again without wrapping, so the caller still
                // receives its own type and message. This catch comes before the general one
                // below, so these exceptions are not wrapped by it.
                throw cex;
            }
            catch (Exception ex)
            {
                // Every other exception is wrapped with a fixed message, and the original is kept
                // as the inner exception so its details are still available to the caller.
                throw new Exception("Error Loading the Dealer Turnover", ex);
            }
            // This line is reached only when no exception escaped, and it returns either the
            // mapped rows or the empty list created at the start.
            return getTurnOver;
        }
    }
}
