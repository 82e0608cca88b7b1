/*
 * Builds a packed snapshot of one client's data from a DataSet that dalRakshak returns for a
 * client code, branch and transaction date. getClientSnapShot fetches the data, then looks for up
 * to six named tables and hands each one to a private mapper. Each mapper copies chosen columns
 * into the numbered slots of modGridDataSource through BLLConverter. The five lists and the single
 * finance record are each passed through Compressor.ExeByte, gathered by Compressor.AddCollection
 * and turned into a clsZipFile by Compressor.Execute. The only shared state is the user object
 * given at construction, which is forwarded to the data layer.
 */
using Model;
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class BLLRakshak
    {
        /// <summary>
        /// Set once by the constructor and passed to every dalRakshak this class creates; nothing
        /// else is kept between calls.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public BLLRakshak(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// All filter and credential arguments go unchanged to the data layer, and vError carries
        /// back whatever message that layer sets. A null, empty or whitespace-only client code
        /// throws before any data access.
        /// </summary>
        public Model.clsZipFile getClientSnapShot(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string vRakshakUserName, string vRakshakUserPassword, string vRakshakDatstring, out String vError)
        {
            // Assigned first so the out parameter has a defined value on every path.
            vError = String.Empty;
            if (String.IsNullOrWhiteSpace(vClientCode)) { throw new Exception("Client code cannot be empty"); }

            // The parts start as empty lists, so a table missing from the result still gives a
            // non-null empty part. A mapper run on a table with zero rows returns null instead and
            // overwrites the empty list.
            List<ListContainer> vLstContainer = new List<ListContainer>();

            // Stays a default instance with unset slots when no EQONS table is returned.
            modGridDataSource vCmpnyFinance = new modGridDataSource();

            List<modGridDataSource> vListCash = new List<modGridDataSource>();

            List<modGridDataSource> vListDeposit = new List<modGridDataSource>();

            List<modGridDataSource> vListFunds = new List<modGridDataSource>();

            List<modGridDataSource> vListMisc = new List<modGridDataSource>();

            List<modGridDataSource> vListNetPosition = new List<modGridDataSource>();

            DataSet vDSUniverse_Client = new DataSet();

            try
            {
                // The user object from the constructor goes with the call, so the data layer acts
                // for the same user.
                vDSUniverse_Client = new dalRakshak(this.CurrUserObj).GetClientSnapShotDetails(vTransactionDate, vClientCode, vBranchCode, vIncludespan, vUseFoQuery, vRakshakUserName, vRakshakUserPassword, vRakshakDatstring, out vError);
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so callers see the text but not the original
                // exception type or stack.
                throw new Exception(ex.Message);
            }
            // A null DataSet and a DataSet with zero tables both end in the same "Client not
            // found" error.
            if (vDSUniverse_Client == null)
            {
                throw new Exception("Client not found");
            }
            else
            {
                if (vDSUniverse_Client != null && vDSUniverse_Client.Tables.Count > 0)
                {
                    // Tables are looked up by name, so a missing table is skipped rather than
                    // failing; DISPLAY feeds the cash list.
                    if(vDSUniverse_Client.Tables.Contains("DISPLAY"))
                        vListCash = GetListCash(vDSUniverse_Client.Tables["DISPLAY"]);

                    if (vDSUniverse_Client.Tables.Contains("DEPOSIT"))
                        vListDeposit = GetListDeposit(vDSUniverse_Client.Tables["DEPOSIT"]);

                    if (vDSUniverse_Client.Tables.Contains("FUNDS"))
                        vListFunds = GetListFunds(vDSUniverse_Client.Tables["FUNDS"]);

                    if (vDSUniverse_Client.Tables.Contains("MISC"))
                        vListMisc = GetListMisc(vDSUniverse_Client.Tables["MISC"]);

                    if (vDSUniverse_Client.Tables.Contains("VNETPOSITION"))
                        vListNetPosition = GetListNetPosition(vDSUniverse_Client.Tables["VNETPOSITION"]);

                    if (vDSUniverse_Client.Tables.Contains("EQONS"))
                        vCmpnyFinance = GetFinances(vDSUniverse_Client.Tables["EQONS"]);

                }
                else
                    throw new Exception("Client not found");
            }

            // The six parts are passed in a fixed order: net position, cash, deposit, funds, misc,
            // then the finance record. This order differs from the order in which the tables are
            // read above, so keep it unchanged when adding or moving a part.
            vLstContainer = Compressor.AddCollection(Compressor.ExeByte(vListNetPosition), Compressor.ExeByte(vListCash), Compressor.ExeByte(vListDeposit), Compressor.ExeByte(vListFunds), Compressor.ExeByte(vListMisc), Compressor.ExeByte(vCmpnyFinance));

            // Every part has been prepared by now, so an error in any mapper stops the whole
            // snapshot before anything is packed.
            return Compressor.Execute(vLstContainer, true, false, "");
        }

        /// <summary>
        /// Produces one item per DISPLAY row in row order, or null for a table with no rows.
        /// </summary>
        private List<modGridDataSource> GetListCash(DataTable dataTable)
        {
            List<modGridDataSource> vList = null;

            if (dataTable.Rows.Count == 0)
                return null;

            // Each column goes into a fixed numbered slot, for example LEDGBAL to NDOUBLE_0 and
            // AVBLCASH to NDOUBLE_2. Readers of the packed data find values by slot, so
            // renumbering a slot changes what they show.
            vList = (from eT in dataTable.Rows.Cast<DataRow>()
                     select new modGridDataSource
                     {
                         CSTRING_0 = BLLConverter.TryGetString(eT, "NAME"),
                         NDOUBLE_0 = BLLConverter.GetDouble(eT, "LEDGBAL"),
                         NDOUBLE_1 = BLLConverter.GetDouble(eT, "AVBLCASHNOB"),
                         NDOUBLE_2 = BLLConverter.GetDouble(eT, "AVBLCASH"),
                         NDOUBLE_3 = BLLConverter.GetDouble(eT, "CALLNOB"),
                         NDOUBLE_4 = BLLConverter.GetDouble(eT, "CALLAMOUNT"),

                     }).ToList();

            return vList;
        }

        /// <summary>
        /// Maps DEPOSIT rows. Slot numbers, not their order in the initializer, decide where values
        /// go: TRFCODE is listed among the numbers but lands in CSTRING_5.
        /// </summary>
        private List<modGridDataSource> GetListDeposit(DataTable dataTable)
        {
            List<modGridDataSource> vList = null;
            if (dataTable.Rows.Count == 0)
                return null;
            vList = (from eT in dataTable.Rows.Cast<DataRow>()
                     select new modGridDataSource
                     {
                         CSTRING_0 = BLLConverter.TryGetString(eT, "SL_NO"),
                         CSTRING_1 = BLLConverter.TryGetString(eT, "DESC"),
                         CSTRING_2 = BLLConverter.TryGetString(eT, "DPID"),
                         CSTRING_3 = BLLConverter.TryGetString(eT, "DPNAME"),
                         CSTRING_4 = BLLConverter.TryGetString(eT, "ACCNO"),
                         NDOUBLE_0 = BLLConverter.GetDouble(eT, "CONFIRMED"),
                         NDOUBLE_1 = BLLConverter.GetDouble(eT, "DP_MTM_VALUE"),
                         NDOUBLE_2 = BLLConverter.GetDouble(eT, "MARGIN"),
                         NDOUBLE_3 = BLLConverter.GetDouble(eT, "MTM_STOCK"),
                         NDOUBLE_4 = BLLConverter.GetDouble(eT, "LASTNOSOLDQTY"),
                         NDOUBLE_5 = BLLConverter.GetDouble(eT, "LASTNOSOLDAMT"),
                         NDOUBLE_6 = BLLConverter.GetDouble(eT, "TOTAL"),
                         NDOUBLE_7 = BLLConverter.GetDouble(eT, "RATE"),
                         NDOUBLE_8 = BLLConverter.GetDouble(eT, "LTP"),
                         NDOUBLE_9 = BLLConverter.GetDouble(eT, "MKV"),
                         NDOUBLE_10 = BLLConverter.GetDouble(eT, "Allocation"),
                         CSTRING_5 = BLLConverter.TryGetString(eT, "TRFCODE"),
                         NDOUBLE_11 = BLLConverter.GetDouble(eT, "NOOFUNSETTLED"),
                         NDOUBLE_12 = BLLConverter.GetDouble(eT, "UNSETTLEDVALUE"),
                         NDOUBLE_13 = BLLConverter.GetDouble(eT, "UNCONFIRMED"),
                         NDOUBLE_14 = BLLConverter.GetDouble(eT, "TOTALAVBLQTY"),
                         NDOUBLE_15 = BLLConverter.GetDouble(eT, "MKTVAL"),
                         NDOUBLE_16 = BLLConverter.GetDouble(eT, "SOLDQTY"),
                         NDOUBLE_17 = BLLConverter.GetDouble(eT, "SOLDAMT"),
                         NDOUBLE_18 = BLLConverter.GetDouble(eT, "HOLDING"),
                         CSTRING_6 = BLLConverter.TryGetString(eT, "")

                     }).ToList();

            return vList;

        }

        /// <summary>
        /// Maps FUNDS rows. COLLAMT is kept as a string while CLRAMT is a double, and CLRDATE is
        /// the only value placed in a date slot.
        /// </summary>
        private List<modGridDataSource> GetListFunds(DataTable dataTable)
        {
            List<modGridDataSource> vList = null;

            if (dataTable.Rows.Count == 0)
                return null;

            vList = (from eT in dataTable.Rows.Cast<DataRow>()
                     select new modGridDataSource
                     {
                         CSTRING_0 = BLLConverter.TryGetString(eT, "NAME"),
                         CSTRING_1 = BLLConverter.TryGetString(eT, "COLLAMT"),
                         CSTRING_2 = BLLConverter.TryGetString(eT, "BANKNAME"),
                         DDATE_0 = BLLConverter.GetDateTime(eT, "CLRDATE"),
                         NDOUBLE_0 = BLLConverter.GetDouble(eT, "CLRAMT"),
                         CSTRING_3 = BLLConverter.TryGetString(eT, "STATUS"),
                         NDOUBLE_1 = BLLConverter.GetDouble(eT, "MOBAEXPPREBLOCK"),
                         NDOUBLE_2 = BLLConverter.GetDouble(eT, "MOBAEXPPRECLEAR1"),
                         NDOUBLE_3 = BLLConverter.GetDouble(eT, "MOBAEXPPRECLEAR2"),
                         NDOUBLE_4 = BLLConverter.GetDouble(eT, "MOBAEXPPRECLEAR3"),
                         NDOUBLE_5 = BLLConverter.GetDouble(eT, "MOBAEXPPREF"),
                         NDOUBLE_6 = BLLConverter.GetDouble(eT, "MOBAEXPF"),
                         NDOUBLE_7 = BLLConverter.GetDouble(eT, "CNCBO"),
                         NDOUBLE_8 = BLLConverter.GetDouble(eT, "CNCC"),
                         NDOUBLE_9 = BLLConverter.GetDouble(eT, "BIDU"),
                         NDOUBLE_10 = BLLConverter.GetDouble(eT, "OBLUC"),
                         NDOUBLE_11 = BLLConverter.GetDouble(eT, "ADD"),
                         NDOUBLE_12 = BLLConverter.GetDouble(eT, "LESS"),
                         NDOUBLE_13 = BLLConverter.GetDouble(eT, "AVBLCASH"),
                         NDOUBLE_14 = BLLConverter.GetDouble(eT, "CALLNOB"),
                         NDOUBLE_15 = BLLConverter.GetDouble(eT, "DPMTM"),
                         NDOUBLE_16 = BLLConverter.GetDouble(eT, ""),
                         NDOUBLE_17 = BLLConverter.GetDouble(eT, ""),
                     }).ToList();

            return vList;

        }

        /// <summary>
        /// Maps MISC rows and adds two values worked out from the row.
        /// </summary>
        private List<modGridDataSource> GetListMisc(DataTable dataTable)
        {
            List<modGridDataSource> vList = null;

            if (dataTable.Rows.Count == 0)
                return null;

            vList = (from eT in dataTable.Rows.Cast<DataRow>()
                     select new modGridDataSource
                     {
                         // NDOUBLE_14 sums Cash, Curr and Dp, so 100, 50 and 25 give 175. Both
                         // status dates become day/month/four-digit-year text with zero padding.
                         // STATUSDATE2 is tested for null and becomes an empty string when it is
                         // null.
                         CSTRING_0 = BLLConverter.TryGetString(eT, "SCRIP_NAME"),
                         CSTRING_1 = BLLConverter.TryGetString(eT, "BSECODE"),
                         NDOUBLE_0 = BLLConverter.GetDouble(eT, "QTY"),
                         CSTRING_2 = BLLConverter.TryGetString(eT, "SL_NO"),
                         CSTRING_3 = BLLConverter.TryGetString(eT, "ACCNO"),
                         NDOUBLE_1 = BLLConverter.GetDouble(eT, "Cash"),
                         NDOUBLE_2 = BLLConverter.GetDouble(eT, "Cash_Count"),
                         NDOUBLE_3 = BLLConverter.GetDouble(eT, "FO_PENDING"),
                         NDOUBLE_4 = BLLConverter.GetDouble(eT, "Curr"),
                         NDOUBLE_5 = BLLConverter.GetDouble(eT, "Curr_Count"),
                         NDOUBLE_6 = BLLConverter.GetDouble(eT, "Dp"),
                         NDOUBLE_7 = BLLConverter.GetDouble(eT, "Funds"),
                         NDOUBLE_8 = BLLConverter.GetDouble(eT, "Funds_Count"),
                         NDOUBLE_9 = BLLConverter.GetDouble(eT, "Funds_FO"),
                         NDOUBLE_10 = BLLConverter.GetDouble(eT, "DPMTM"),
                         CSTRING_4 = string.Format("{0:dd/MM/yyyy}", BLLConverter.GetNullableDateTime(eT, "STATUSDATE")),
                         NDOUBLE_11 = BLLConverter.GetDouble(eT, "TotalMargin1"),
                         NDOUBLE_12 = BLLConverter.GetDouble(eT, "MtmValue"),
                         NDOUBLE_13 = BLLConverter.GetDouble(eT, "Total_FO_Margin"),
                         NDOUBLE_14 = (BLLConverter.GetDouble(eT, "Cash") + BLLConverter.GetDouble(eT, "Curr") + BLLConverter.GetDouble(eT, "Dp")),
                         CSTRING_5 = (BLLConverter.GetNullableDateTime(eT, "STATUSDATE2") == null ? "" : string.Format("{0:dd/MM/yyyy}", BLLConverter.GetNullableDateTime(eT, "STATUSDATE2")))
                     }).ToList();

            // Null is returned only for an empty table; a table with rows always gives a list with
            // one item per row.
            return vList;

        }

        /// <summary>
        /// Maps VNETPOSITION rows to four slots: two strings, market value and weighted average
        /// rate.
        /// </summary>
        private List<modGridDataSource> GetListNetPosition(DataTable dataTable)
        {
            List<modGridDataSource> vList = null;

            if (dataTable.Rows.Count == 0)
                return null;

            vList = (from eT in dataTable.Rows.Cast<DataRow>()
                     select new modGridDataSource
                     {
                         CSTRING_0 = BLLConverter.TryGetString(eT, "EXM"),
                         CSTRING_1 = BLLConverter.TryGetString(eT, "SL_NO"),
                         NDOUBLE_0 = BLLConverter.GetDouble(eT, "MKTVAL"),
                         NDOUBLE_1 = BLLConverter.GetDouble(eT, "WAVGRATE")
                     }).ToList();

            return vList;

        }

        /// <summary>
        /// Reads EQONS and returns a single record rather than a list. It returns null when the
        /// table has no rows.
        /// </summary>
        private modGridDataSource GetFinances(DataTable dataTable)
        {
            modGridDataSource vResult = null;
            if (dataTable.Rows.Count == 0)
                return null;

            // Every row is projected, but FirstOrDefault keeps only the first. Extra rows are
            // dropped, so with two rows only the first row's CLIENTCODE and amounts reach the
            // snapshot.
            vResult = (from eT in dataTable.Rows.Cast<DataRow>()
                       select new modGridDataSource
                       {
                           // The client code read here comes from the table itself, not from the
                           // code the caller passed in.
                           CSTRING_0 = BLLConverter.TryGetString(eT, "CLIENTCODE"),
                           NDOUBLE_0 = BLLConverter.GetDouble(eT, ""),
                           NDOUBLE_1 = BLLConverter.GetDouble(eT, "AVAILABLECASH"),
                           NINT_1 = BLLConverter.GetInt32(eT, ""),
                           NDOUBLE_2 = BLLConverter.GetDouble(eT, "UNCHEQBALANCE"),
                           NDOUBLE_3 = BLLConverter.GetDouble(eT, "PDC"),
                           NDOUBLE_4 = BLLConverter.GetDouble(eT, "COLLATERALVALUE"),
                           NDOUBLE_5 = BLLConverter.GetDouble(eT, "COLLATERALVALUEUNBLK"),
                           NDOUBLE_6 = BLLConverter.GetDouble(eT, ""),
                           NDOUBLE_7 = BLLConverter.GetDouble(eT, ""),
                           NDOUBLE_8 = BLLConverter.GetDouble(eT, "Curr_Count"),
                     }).ToList().FirstOrDefault();


            // Non-null whenever the table has at least one row, because the projection always
            // creates an object for the first row.
            return vResult;

        }

    }
}
