/*
 * Converts DataTables of bill, charge, client and activation data into typed lists, with one
 * private converter per result shape. Each converter starts with an empty list and keeps it for a
 * null table. Otherwise it projects every DataRow, in table order, through a LINQ query that runs
 * when ToList is called inside a try whose catch only rethrows. Columns are read by name, and
 * apart from RMID, RMDEALERCODE and IsKBATSegment in ConvertToBillDetailsList they are never
 * checked for presence. The table schema must therefore match the names used. The converters share
 * no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Builds one DeliveryBrokSC per row, in table row order. A null table gives an empty list,
        /// never null. The table must have every column named below, or the row indexer throws and
        /// no list is returned.
        /// </summary>
        private List<DeliveryBrokSC> ConvertToDeliveryBrokList(DataTable dataTableBillInformation)
        {
            var DeliveryDetails = new List<DeliveryBrokSC>();
            // catch { throw; } rethrows the original exception with its stack intact. Because
            // ToList runs inside the try block, one bad row discards the whole result, and the
            // caller never receives a partial list.
            try
            {
                // A table with zero rows also passes this check, and ToList then gives an empty
                // list. A caller therefore cannot tell an empty table from a null one by looking
                // at the result.
                if (dataTableBillInformation != null)
                {
                    // Buy becomes "Y" when the BUY column gives "BUY", "S" or "Y", and "N" for
                    // anything else, including lower case. For example, "S" gives "Y", while "B"
                    // or "buy" gives "N".
                    DeliveryDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                       select new DeliveryBrokSC
                                       {
                                           // Convert.ToInt32 throws InvalidCastException for a
                                           // DBNull id, and FormatException or OverflowException
                                           // for text that is not an int in range.
                                           Id = Convert.ToInt32(row["id"]),
                                           Clientcode = String(row["CLIENTCODE"]),
                                           Date = Date(row["DATE"]),
                                           Symbol = String(row["SYMBOL"]),
                                           Exchange = String(row["EXCHANGE"]),
                                           DocumentNo = String(row["DOCUMENTNO"]),
                                           Isin = String(row["ISIN"]),
                                           Series = String(row["SERIES"]),
                                           InstrumentName = String(row["INSTRUMENTNAME"]),
                                           Quantity = String(row["QUANTITY"]),
                                           Rate = String(row["RATE"]),
                                           Trancharges = String(row["TRANCHARGES"]),
                                           Otherchgs = String(row["OTHERCHGS"]),
                                           Brokernote = String(row["BROKERNOTE"]),
                                           Securitytransactiontax = String(row["SECURITYTRANSACTIONTAX"]),
                                           Cgstsgstigst = String(row["CGSTSGSTIGST"]),
                                           Sebitax = String(row["SEBITAX"]),
                                           Stampduty = String(row["STAMPDUTY"]),
                                           Tds = String(row["TDS"]),
                                           Interest = String(row["INTEREST"]),
                                           Debit = String(row["DEBIT"]),
                                           Buy = (String(row["BUY"]) == "BUY" || String(row["BUY"]) == "BUY" || String(row["BUY"]) == "S" || String(row["BUY"]) == "Y") ? "Y" : "N",
                                           Segment = String(row["SEGMENT"]),
                                           Settno = String(row["SETTNO"])
                                       }).ToList();
                }
            }
            catch { throw; }
            // Reached only after every row mapped. The list then has exactly one DeliveryBrokSC
            // per DataRow, so its Count equals the table's Rows.Count and index i matches row i.
            return DeliveryDetails;
        }

        /// <summary>
        /// Builds one TurnoverBrokSC per row, in table order, using String, Date and
        /// ConvertToDateTime. Several properties come from differently named columns: Stprcharges
        /// reads STAMDUTYCHARGES, Namea reads Namea and JournalVourchar reads JOURNAL_VOURCHAR. If
        /// the query behind the table renames any of these, every row fails with ArgumentException
        /// from the row indexer and no list is returned. A null or empty table gives an empty list.
        /// </summary>
        private List<TurnoverBrokSC> ConvertToTurnoverBrokList(DataTable dataTableBillInformation)
        {
            // Stays as this empty instance for a null table. When a row fails, the assignment
            // below never happens and the exception leaves the method, so this list is not
            // returned half-filled.
            var TurnoverDetails = new List<TurnoverBrokSC>();
            try
            {
                // Column names are matched without regard to case, so docdate matches a column
                // named DOCDATE, but the spelling must be exact. For example, CHEQUENUMBER and
                // chequedate are two distinct columns, and both must exist.
                if (dataTableBillInformation != null)
                {
                    // Documentno has its leading zeros trimmed: "000123" becomes "123", and an
                    // all-zero value such as "000" becomes an empty string. The ?. leaves
                    // Documentno null when String returns null. docdate and chequedate are cast
                    // directly with (string), so they must hold string values. A DBNull or
                    // DateTime value there throws InvalidCastException.
                    TurnoverDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                       select new TurnoverBrokSC
                                       {
                                           // Convert.ToInt32 rounds fractional ids to the nearest
                                           // even integer, so 2.5 becomes 2 and 3.5 becomes 4. A
                                           // value above int.MaxValue, such as 3000000000, throws
                                           // OverflowException and abandons the whole list.
                                           Id = Convert.ToInt32(row["id"]),
                                           Clientcode = String(row["CLIENTCODE"]),
                                           Date = Date(row["DATE"]),
                                           Narration = String(row["NARRATION"]),
                                           Remarks = String(row["REMARKS"]),
                                           Documentno = String(row["DOCUMENTNO"])?.TrimStart(new char[] { '0' }),
                                           Docdate = ConvertToDateTime((string)row["docdate"]),
                                           Chequedate = ConvertToDateTime((string)row["chequedate"]),
                                           Othercharges = String(row["OTHERCHARGES"]),
                                           Serviceproviderchg = String(row["SERVICEPROVIDERCHG"]),
                                           Stt = String(row["STT"]),
                                           Brokeragefullattempt = String(row["BROKERAGEFULLATTEMPT"]),
                                           Exchangechg = String(row["EXCHANGECHG"]),
                                           Sebiservicetax = String(row["SEBISERVICETAX"]),
                                           Vatontrxchrgs = String(row["VATONTRXCHRGS"]),
                                           Stampduty = String(row["STAMPDUTY"]),
                                           Tds = String(row["TDS"]),
                                           Interest = String(row["INTEREST"]),
                                           Narration1 = String(row["NARRATION1"]),
                                           Credit = String(row["CREDIT"]),
                                           Debit = String(row["DEBIT"]),
                                           Balance = String(row["BALANCE"]),
                                           Balanceamntsigns = String(row["BALANCEAMNTSIGNS"]),
                                           FundPayout = String(row["FUNDPAYOUT"]),
                                           Other = String(row["OTHER"]),
                                           Module = String(row["MODULE"]),
                                           Exchange = String(row["EXCHANGE"]),
                                           Series = String(row["SERIES"]),
                                           Brokerage = String(row["BROKERAGE"]),
                                           Tax = String(row["TAX"]),
                                           Dptcharges = String(row["DPTCHARGES"]),
                                           Stprcharges = String(row["STAMDUTYCHARGES"]),
                                           Segment = String(row["SEGMENT"]),
                                           Instrumentname = String(row["INSTRUMENTNAME"]),
                                           Symbol = String(row["SYMBOL"]),
                                           Qty = String(row["QTY"]),
                                           Rate = String(row["RATE"]),
                                           Clientcode1 = String(row["CLIENTCODE1"]),
                                           Accountline = String(row["AccountLine"]),
                                           Namea = String(row["Namea"]),
                                           Transactionholding = String(row["transactionholding"]),
                                           FundPayin = String(row["FUNDPAYIN"]),
                                           JournalVourchar = String(row["JOURNAL_VOURCHAR"]),
                                           ChequeNumber = String(row["CHEQUENUMBER"])
                                       }).ToList();
                }
            }
            catch { throw; }
            // The returned list keeps table order, with one entry per row, and no totals or
            // balances are recomputed. Balance and Balanceamntsigns are copied as stored.
            return TurnoverDetails;
        }

        /// <summary>
        /// Maps margin and collateral rows to CarryForwardBrokSC, with an integer Id and twenty
        /// text fields. Some properties read columns with other names: Dcashcollatearl reads
        /// DCMINUSMTMCASHCOLLATERAL, Sharecollatearl reads SECURITYCOLLATERAL and FOstocksecurities
        /// reads FNOSTOCKSECURITIES. Any change to those column names has to be matched here.
        /// </summary>
        private List<CarryForwardBrokSC> ConvertToCarryForwardBrokList(DataTable dataTableBillInformation)
        {
            // Returned unchanged when the table is null. Otherwise it is replaced by the ToList
            // result, so the caller never sees this instance and a filled one at once.
            var CarryForwardDetails = new List<CarryForwardBrokSC>();
            try
            {
                // VALUEDATE goes through String rather than Date, so no date conversion is applied
                // to it here. The value reaches Valuedate in whatever text form String returns for
                // the stored type.
                if (dataTableBillInformation != null)
                {
                    // Every field except Id is read as text, so numeric amounts stay as strings.
                    // Parsing them is left to the consumer.
                    CarryForwardDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                           select new CarryForwardBrokSC
                                           {
                                               // This is the only Convert call in this mapping, so
                                               // a DBNull id throws InvalidCastException. A text id
                                               // such as "12.0" throws FormatException, because it
                                               // is parsed as a whole number.
                                               Id = Convert.ToInt32(row["id"]),
                                               Clientcode = String(row["CLIENTCODE"]),
                                               Valuedate = String(row["VALUEDATE"]),
                                               Drcr = String(row["DRCR"]),
                                               Commitmentamount = String(row["COMMITMENTAMOUNT"]),
                                               Fullpayoutamount = String(row["FULLPAYOUTAMOUNT"]),
                                               Parentfundflad = String(row["PARENTFUNDFLAD"]),
                                               Blockamount = String(row["BLOCKAMOUNT"]),
                                               Cashcollateral = String(row["CASHCOLLATERAL"]),
                                               Dcashcollatearl = String(row["DCMINUSMTMCASHCOLLATERAL"]),
                                               Bgnfda = String(row["BGNFDA"]),
                                               Sharecollatearl = String(row["SECURITYCOLLATERAL"]),
                                               Premiumamt = String(row["PREMIUMAMT"]),
                                               Netcommitment = String(row["NETCOMMITMENT"]),
                                               Accountline = String(row["AccountLine"]),
                                               Exchange = String(row["EXCHANGE"]),

                                               Nfscashcollateral = String(row["NFSCASHCOLLATERAL"]),
                                               FOstocksecurities = String(row["FNOSTOCKSECURITIES"]),
                                               Cashlimit = String(row["CASHLIMIT"]),
                                               Mtm = String(row["MTM"]),
                                               Guaranteeamt = String(row["GUARANTEEAMT"])
                                           }).ToList();
                }
            }
            catch { throw; }
            // One CarryForwardBrokSC per row, in table order. Amounts such as Netcommitment are
            // copied per row and are not summed or checked against each other.
            return CarryForwardDetails;
        }

        /// <summary>
        /// Maps GST levy rows to ExtraLeviesChargesSC: an Id, a Date and text fields for each
        /// charge group's amounts, state codes, PANs, GSTINs and yes/no markers. A few properties
        /// read differently named columns. Cminsgst reads CMINUSSGST, Cssgst reads CSGST,
        /// Dpcigstgsml and Dpcsgstgsml read DPCIGSTGSTML and DPCSGSTGSTML, and the three Dpc*mlyn
        /// properties read DPC*YNML columns.
        /// </summary>
        private List<ExtraLeviesChargesSC> ConvertToExtraLeviesChargesList(DataTable dataTableBillInformation)
        {
            // Stays empty for a null table. A failing row leaves the method through the rethrow
            // before this is replaced, so a partly mapped list is never returned.
            var ExtraLeviesDetails = new List<ExtraLeviesChargesSC>();
            try
            {
                // The yes/no columns such as CMCGSTYN are copied as text and not turned into
                // booleans, so callers compare the stored marker themselves.
                if (dataTableBillInformation != null)
                {
                    // Only Id is converted to a number. Each GST, state-code and PAN column must
                    // exist under the exact name used here.
                    ExtraLeviesDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new ExtraLeviesChargesSC
                                          {
                                              // DBNull here throws InvalidCastException. A text id
                                              // like "12" converts to 12, but "12.0" throws
                                              // FormatException, because the text is parsed as an
                                              // integer under the current culture.
                                              Id = Convert.ToInt32(row["id"]),
                                              Clientcode = String(row["CLIENTCODE"]),
                                              Date = Date(row["DATE"]),
                                              Segment = String(row["SEGMENT"]),
                                              Cminsgst = String(row["CMINUSSGST"]),
                                              Fnocgst = String(row["FNOCGST"]),
                                              Fnosgst = String(row["FNOSGST"]),
                                              Cmcgst = String(row["CMCGST"]),
                                              Cmsgst = String(row["CMSGST"]),
                                              Cmigst = String(row["CMIGST"]),
                                              Cmgststatecode = String(row["CMGSTSTATECODE"]),
                                              Ccgst = String(row["CCGST"]),
                                              Cssgst = String(row["CSGST"]),
                                              Cigst = String(row["CIGST"]),
                                              Cgststatecode = String(row["CGSTSTATECODE"]),
                                              Ncdexigst = String(row["NCDEXIGST"]),
                                              Ncdexsgst = String(row["NCDEXSGST"]),
                                              Dpccgst = String(row["DPCCGST"]),
                                              Dpcsgst = String(row["DPCSGST"]),
                                              Dpcigst = String(row["DPCIGST"]),
                                              Tcccgst = String(row["TCCCGST"]),
                                              Tccsgst = String(row["TCCSGST"]),
                                              Tccigst = String(row["TCCIGST"]),
                                              Ccigst = String(row["CCIGST"]),
                                              Ccsgst = String(row["CCSGST"]),
                                              Ccstatecode = String(row["CCSTATECODE"]),
                                              Ccpan = String(row["CCPAN"]),
                                              Ccgstin = String(row["CCGSTIN"]),
                                              Dpcigstgsml = String(row["DPCIGSTGSTML"]),
                                              Dpcsgstgsml = String(row["DPCSGSTGSTML"]),
                                              Dpcstatecode = String(row["DPCSTATECODE"]),
                                              Dppan = String(row["DPPAN"]),
                                              Dpgstin = String(row["DPGSTIN"]),
                                              Tccccgstml = String(row["TCCCGSTML"]),
                                              Tccigstml = String(row["TCCIGSTML"]),
                                              Tccsgstml = String(row["TCCSGSTML"]),
                                              Tccstatecode = String(row["TCCSTATECODE"]),
                                              Tccpan = String(row["TCCPAN"]),
                                              Tccgstin = String(row["TCCGSTIN"]),
                                              Persuccgst = String(row["PERSUCCGST"]),
                                              Persuccgstml = String(row["PERSUCCGSTML"]),
                                              Persucigst = String(row["PERSUCIGST"]),
                                              Persucigstml = String(row["PERSUCIGSTML"]),
                                              Persucsgst = String(row["PERSUCSGST"]),
                                              Persucsgstml = String(row["PERSUCSGSTML"]),
                                              Persucstatecode = String(row["PERSUCSTATECODE"]),
                                              Persucpan = String(row["PERSUCPAN"]),
                                              Persucgstin = String(row["PERSUCGSTIN"]),
                                              Cmcgstyn = String(row["CMCGSTYN"]),
                                              Cmsgstyn = String(row["CMSGSTYN"]),
                                              Cmigstyn = String(row["CMIGSTYN"]),
                                              Cccgstyn = String(row["CCCGSTYN"]),
                                              Ccsgstyn = String(row["CCSGSTYN"]),
                                              Ccigstyn = String(row["CCIGSTYN"]),
                                              Cgstsyn = String(row["CGSTSYN"]),
                                              Dpccgstmlyn = String(row["DPCCGSTYNML"]),
                                              Dpcsgstmlyn = String(row["DPCSGSTYNML"]),
                                              Dpcigstmlyn = String(row["DPCIGSTYNML"]),
                                              Tcccgstdpyn = String(row["TCCCGSTDPYN"]),
                                              Tccsgstdpyn = String(row["TCCSGSTDPYN"]),
                                              Tccigstdpyn = String(row["TCCIGSTDPYN"]),
                                              Persuccgstyn = String(row["PERSUCCGSTYN"]),
                                              Persucsgstyn = String(row["PERSUCSGSTYN"]),
                                              Persucigstyn = String(row["PERSUCIGSTYN"]),
                                              Cmcgstamt = String(row["CMCGSTAMT"]),
                                              Cmsgstamt = String(row["CMSGSTAMT"]),
                                              Cmigstamt = String(row["CMIGSTAMT"])
                                          }).ToList();
                }
            }
            catch { throw; }
            // The list holds one ExtraLeviesChargesSC per row, in table order. No amounts are
            // combined across rows or across CGST, SGST and IGST fields.
            return ExtraLeviesDetails;
        }

        /// <summary>
        /// Maps per-document GST charge rows, keyed by GIDOCNO and SEG, to ExtraChargesSC. Apart
        /// from Id, every field is passed through String one to one. Nothing is summed or
        /// cross-checked, so a row with an amount but an empty invoice value still maps.
        /// </summary>
        private List<ExtraChargesSC> ConvertToExtraChargesList(DataTable dataTableBillInformation)
        {
            // Replaced only after all rows convert. A null table returns this empty list.
            var ExtraDetails = new List<ExtraChargesSC>();
            try
            {
                // Each group reads parallel columns for rate, PAN, GSTIN, amount, invoice value
                // and state code. Some groups also read a DOTCOM column, and LOCALSTATECODE and
                // PERSUCSGSTDPID appear once each, so all of these must be present.
                if (dataTableBillInformation != null)
                {
                    // The column set is fixed. Adding a property to ExtraChargesSC needs a
                    // matching column in the source table, or the row indexer throws.
                    ExtraDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                    select new ExtraChargesSC
                                    {
                                        // Id is the only numeric conversion. Fractional ids round
                                        // to the nearest even integer, so 4.5 becomes 4. DBNull
                                        // throws InvalidCastException.
                                        Id = Convert.ToInt32(row["id"]),
                                        Clientcode = String(row["CLIENTCODE"]),
                                        Gidocno = String(row["GIDOCNO"]),
                                        Seg = String(row["SEG"]),
                                        Dpccgstbrkgadrate = String(row["DPCCGSTBRKGADRATE"]),
                                        Dpccgstpan = String(row["DPCCGSTPAN"]),
                                        Dpccgstgstin = String(row["DPCCGSTGSTIN"]),
                                        Dpccgstamt = String(row["DPCCGSTAMT"]),
                                        Dpccgstinvvalue = String(row["DPCCGSTINVVALUE"]),
                                        Dpccgststatecode = String(row["DPCCGSTSTATECODE"]),
                                        Localstatecode = String(row["LOCALSTATECODE"]),
                                        Ccigstbrkgrate = String(row["CCIGSTBRKGRATE"]),
                                        Ccigstpan = String(row["CCIGSTPAN"]),
                                        Ccigstgstin = String(row["CCIGSTGSTIN"]),
                                        Ccigstamt = String(row["CCIGSTAMT"]),
                                        Ccigstinvvalue = String(row["CCIGSTINVVALUE"]),
                                        Ccigststatecode = String(row["CCIGSTSTATECODE"]),
                                        Cmcgstbrkgrate = String(row["CMCGSTBRKGRATE"]),
                                        Cmcgstdotcom = String(row["CMCGSTDOTCOM"]),
                                        Cmcgstpan = String(row["CMCGSTPAN"]),
                                        Cmcgstgstin = String(row["CMCGSTGSTIN"]),
                                        Cmcgstamt = String(row["CMCGSTAMT"]),
                                        Cmcgstinvvalue = String(row["CMCGSTINVVALUE"]),
                                        Cmcgststatecode = String(row["CMCGSTSTATECODE"]),
                                        Cmsgstbrkgrate = String(row["CMSGSTBRKGRATE"]),
                                        Cmsgstdotcom = String(row["CMSGSTDOTCOM"]),
                                        Fnocgstamt = String(row["FNOCGSTAMT"]),
                                        Fnocgstinvoicevalue = String(row["FNOCGSTINVOICEVALUE"]),
                                        Fnocgstpan = String(row["FNOCGSTPAN"]),
                                        Fnocgstgstin = String(row["FNOCGSTGSTIN"]),
                                        Fnocgststatecode = String(row["FNOCGSTSTATECODE"]),
                                        Fnosgstbrkgrate = String(row["FNOSGSTBRKGRATE"]),
                                        Fnosgstdotcom = String(row["FNOSGSTDOTCOM"]),
                                        Cmsgstpan = String(row["CMSGSTPAN"]),
                                        Cmsgstgstin = String(row["CMSGSTGSTIN"]),
                                        Cmsgststatecode = String(row["CMSGSTSTATECODE"]),
                                        Cmigstbrkgrate = String(row["CMIGSTBRKGRATE"]),
                                        Cmigstdotcom = String(row["CMIGSTDOTCOM"]),
                                        Cmigstinvvalue = String(row["CMIGSTINVVALUE"]),
                                        Cmigstpan = String(row["CMIGSTPAN"]),
                                        Cmigstgstin = String(row["CMIGSTGSTIN"]),
                                        Cmigststatecode = String(row["CMIGSTSTATECODE"]),
                                        Cmsgstamt = String(row["CMSGSTAMT"]),
                                        Cmsgstinvvalue = String(row["CMSGSTINVVALUE"]),
                                        Cmigstamt = String(row["CMIGSTAMT"]),
                                        Ccsgstbrkgrate = String(row["CCSGSTBRKGRATE"]),
                                        Ccsgstdotcom = String(row["CCSGSTDOTCOM"]),
                                        Ccsgstamt = String(row["CCSGSTAMT"]),
                                        Ccsgstinvvalue = String(row["CCSGSTINVVALUE"]),
                                        Ccsgstpan = String(row["CCSGSTPAN"]),
                                        Ccsgstgstin = String(row["CCSGSTGSTIN"]),
                                        Ccsgststatecode = String(row["CCSGSTSTATECODE"]),
                                        Tcccgstbrkgrate = String(row["TCCCGSTBRKGRATE"]),
                                        Tcccgstpan = String(row["TCCCGSTPAN"]),
                                        Tcccgstgstin = String(row["TCCCGSTGSTIN"]),
                                        Tcccgstamt = String(row["TCCCGSTAMT"]),
                                        Tcccgstinvvalue = String(row["TCCCGSTINVVALUE"]),
                                        Tcccgststatecode = String(row["TCCCGSTSTATECODE"]),
                                        Dpcigstbrkgrate = String(row["DPCIGSTBRKGRATE"]),
                                        Dpcigstpan = String(row["DPCIGSTPAN"]),
                                        Dpcigstgstin = String(row["DPCIGSTGSTIN"]),
                                        Dpcigstamt = String(row["DPCIGSTAMT"]),
                                        Dpcigstinvvalue = String(row["DPCIGSTINVVALUE"]),
                                        Dpcigststatecode = String(row["DPCIGSTSTATECODE"]),
                                        Dpcsgstbrkgrate = String(row["DPCSGSTBRKGRATE"]),
                                        Dpcsgstdotcom = String(row["DPCSGSTDOTCOM"]),
                                        Dpcsgstamt = String(row["DPCSGSTAMT"]),
                                        Dpcsgstinvvalue = String(row["DPCSGSTINVVALUE"]),
                                        Dpcsgstpan = String(row["DPCSGSTPAN"]),
                                        Dpcsgstgstin = String(row["DPCSGSTGSTIN"]),
                                        Dpcsgststatecode = String(row["DPCSGSTSTATECODE"]),
                                        Tccsgstbrkgrate = String(row["TCCSGSTBRKGRATE"]),
                                        Tccsgstpan = String(row["TCCSGSTPAN"]),
                                        Tccsgstgstin = String(row["TCCSGSTGSTIN"]),
                                        Tccsgstamt = String(row["TCCSGSTAMT"]),
                                        Tccsgstinvvalue = String(row["TCCSGSTINVVALUE"]),
                                        Tccsgststatecode = String(row["TCCSGSTSTATECODE"]),
                                        Tccigstbrkgrate = String(row["TCCIGSTBRKGRATE"]),
                                        Tccigstpan = String(row["TCCIGSTPAN"]),
                                        Tccigstgstin = String(row["TCCIGSTGSTIN"]),
                                        Tccigstamt = String(row["TCCIGSTAMT"]),
                                        Tccigstinvvalue = String(row["TCCIGSTINVVALUE"]),
                                        Tccigststatecode = String(row["TCCIGSTSTATECODE"]),
                                        Persucigstbrkgrate = String(row["PERSUCIGSTBRKGRATE"]),
                                        Persucigstpan = String(row["PERSUCIGSTPAN"]),
                                        Persucigstgstin = String(row["PERSUCIGSTGSTIN"]),
                                        Persucigstamt = String(row["PERSUCIGSTAMT"]),
                                        Persucigstinvvalue = String(row["PERSUCIGSTINVVALUE"]),
                                        Persucigststatecode = String(row["PERSUCIGSTSTATECODE"]),
                                        Persucsgstbrkgrate = String(row["PERSUCSGSTBRKGRATE"]),
                                        Persucsgstamt = String(row["PERSUCSGSTAMT"]),
                                        Persucsgstinvvalue = String(row["PERSUCSGSTINVVALUE"]),
                                        Persucsgstdpid = String(row["PERSUCSGSTDPID"])
                                    }).ToList();
                }
            }
            catch { throw; }
            // One ExtraChargesSC per row, in table order. Text values keep the stored formatting
            // of the rate and amount columns.
            return ExtraDetails;
        }

        /// <summary>
        /// Maps message and e-mail settings rows to SmsDetailsSC, with three 64-bit fields, one
        /// 32-bit field and text for the rest. Cover reads the COVERTYPE column, not a column named
        /// COVER.
        /// </summary>
        private List<SmsDetailsSC> ConvertToSmsDetailsList(DataTable dataTableBillInformation)
        {
            // Returned empty for a null table. Otherwise it is replaced by the ToList result once
            // every row has converted.
            var smsDetails = new List<SmsDetailsSC>();
            try
            {
                // A zero-row table yields an empty list here too. Because the four numeric columns
                // have no DBNull fallback, one null flag in any row loses the whole result.
                if (dataTableBillInformation != null)
                {
                    // id, BFSLCEDENTITYID and FLAG are read as 64-bit integers, and ECNFLAG as a
                    // 32-bit integer. All four must be non-null.
                    smsDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                  select new SmsDetailsSC
                                  {
                                      // Convert.ToInt64 accepts ids beyond int range, such as
                                      // 5000000000, which the Int32-based converters in this class
                                      // would reject with OverflowException. ECNFLAG, read with
                                      // Convert.ToInt32, still overflows above 2147483647.
                                      Id = Convert.ToInt64(row["id"]),

                                      BfslcedentityId = Convert.ToInt64(row["BFSLCEDENTITYID"]),

                                      Clientcode = String(row["CLIENTCODE"]),

                                      Status = String(row["STATUS"]),

                                      Email = String(row["EMAIL"]),

                                      Flag = Convert.ToInt64(row["FLAG"]),

                                      Coverpage = String(row["COVERPAGE"]),

                                      EmailCoverpage = String(row["EMAILCOVERPAGE"]),

                                      EcnFlag = Convert.ToInt32(row["ECNFLAG"]),

                                      Format = String(row["FORMAT"]),

                                      FormType = String(row["FORMTYPE"]),

                                      Cover = String(row["COVERTYPE"]),

                                      Documentname = String(row["DOCUMENTNAME"]),

                                      Subject = String(row["SUBJECT"]),
                                  }).ToList();
                }
            }
            catch { throw; }
            // One SmsDetailsSC per row, in table order. EMAIL is copied as text and is not
            // validated here.
            return smsDetails;
        }

        /// <summary>
        /// Maps each row to a client, field name and field value triple. Rows are not grouped or
        /// deduplicated, so repeated field names for a client stay as separate entries.
        /// </summary>
        private List<UserdefinedDetailsSC> ConvertToUserdefinedDetailsList(DataTable dataTableBillInformation)
        {
            var smsDetails = new List<UserdefinedDetailsSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Only three text columns are read and there is no Id. A table lacking any of
                    // them throws ArgumentException from the row indexer on the first row, and
                    // nothing is returned.
                    smsDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                  select new UserdefinedDetailsSC
                                  {
                                      // DATAFIELDVALUE is read as text whatever the field holds,
                                      // so numeric or date user-defined values need parsing by the
                                      // consumer.
                                      Clientcode = String(row["CLIENTCODE"]),
                                      Datafieldname = String(row["DATAFIELDNAME"]),
                                      Datafieldvalue = String(row["DATAFIELDVALUE"])
                                  }).ToList();
                }
            }
            catch { throw; }
            // Entry i comes from row i. Callers wanting one value per field name must choose among
            // repeats themselves.
            return smsDetails;
        }

        /// <summary>
        /// Maps client master rows to OtherDetailsSC: address, phones, PAN, categories, RM and
        /// sub-broker ids, billing settings and bank fields. Only three columns are integers and
        /// all others are text. The Galtedor* properties read EDEL* columns and RMId reads RMID, so
        /// renaming a column or a property needs both sides updated together.
        /// </summary>
        private List<OtherDetailsSC> ConvertToOtherDetailsList(DataTable dataTableBillInformation)
        {
            // Stays empty for a null table. Otherwise it is replaced once the query has mapped
            // every row.
            var OtherDetails = new List<OtherDetailsSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // GROUPID must be non-null. A client row with no group throws
                    // InvalidCastException and no list is returned, even though every text column
                    // tolerates whatever String does with nulls.
                    OtherDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                    select new OtherDetailsSC
                                    {
                                        // Here id, BFSLCEDENTITYID and GROUPID go through
                                        // Convert.ToInt32. Values outside the int range throw
                                        // OverflowException, even though the SMS mapping reads
                                        // BFSLCEDENTITYID as 64-bit.
                                        Id = Convert.ToInt32(row["id"]),

                                        BfslcedentityId = Convert.ToInt32(row["BFSLCEDENTITYID"]),

                                        Clientcode = String(row["CLIENTCODE"]),

                                        Templatecode = String(row["TEMPLATECODE"]),

                                        Category = String(row["CATEGORY"]),

                                        BillsCategory = String(row["BILLSCATEGORY"]),

                                        GroupId = Convert.ToInt32(row["GROUPID"]),

                                        Branchcode = String(row["BRANCHCODE"]),

                                        Name = String(row["NAME"]),

                                        Address1 = String(row["ADDRESS1"]),

                                        Address2 = String(row["ADDRESS2"]),

                                        Address3 = String(row["ADDRESS3"]),

                                        Address4 = String(row["ADDRESS4"]),

                                        City = String(row["CITY"]),

                                        Pincode = String(row["PINCODE"]),

                                        State = String(row["STATE"]),

                                        Residentphone1 = String(row["RESIDENTPHONE1"]),

                                        Residentphone2 = String(row["RESIDENTPHONE2"]),

                                        Mobilephone1 = String(row["MOBILEPHONE1"]),

                                        Mobilephone2 = String(row["MOBILEPHONE2"]),

                                        Officephone1 = String(row["OFFICEPHONE1"]),

                                        Officephone2 = String(row["OFFICEPHONE2"]),

                                        Fax = String(row["FAX"]),

                                        Panno = String(row["PANNO"]),

                                        Email = String(row["EMAIL"]),

                                        Category1 = String(row["CATEGORY1"]),

                                        Category2 = String(row["CATEGORY2"]),

                                        Contactperson = String(row["CONTACTPERSON"]),

                                        Defaultrmid = String(row["DEFAULTRMID"]),

                                        Defaultsubbrokerid = String(row["DEFAULTSUBBROKERID"]),

                                        BillingMethod = String(row["BILLINGMETHOD"]),

                                        BillingMode = String(row["BILLINGMODE"]),

                                        BillSendingDt = String(row["BILLSENDINGDT"]),

                                        BillSendingPeriod = String(row["BILLSENDINGPERIOD"]),

                                        BillProcessingDt = String(row["BILLPROCESSINGDT"]),

                                        BillProcessingPeriod = String(row["BILLPROCESSINGPERIOD"]),

                                        ClientGroupPrcNreq = String(row["CLIENTGROUPPRCNREQ"]),

                                        CollectionDt = String(row["COLLECTIONDT"]),

                                        CompPan = String(row["COMPPAN"]),

                                        ContactBillType = String(row["CONTACTBILLTYPE"]),

                                        ContactBillValue = String(row["CONTACTBILLVALUE"]),

                                        ContactCurrId = String(row["CONTACTCURRID"]),

                                        ContactCurrValue = String(row["CONTACTCURRVALUE"]),

                                        ContactPeriod = String(row["CONTACTPERIOD"]),

                                        CreditLimit = String(row["CREDITLIMIT"]),

                                        CustodianClientCode = String(row["CUSTODIANCLIENTCODE"]),

                                        DispatchMode = String(row["DISPATCHMODE"]),

                                        GaltedorBankName = String(row["EDELBANKNAME"]),

                                        GaltedorBankNo = String(row["EDELBANKNO"]),

                                        GaltedorBillMessage = String(row["EDELBILLMESSAGE"]),

                                        GaltedorBranchCode = String(row["EDELBRANCHCODE"]),

                                        GaltedorDepBankname = String(row["EDELDEPBANKNAME"]),

                                        GaltedorDepBranchName = String(row["EDELDEPBRANCHNAME"]),

                                        GaltedorDepositoryNo = String(row["EDELDEPOSITORYNO"]),

                                        GaltedorNetBanking = String(row["EDELNETBANKING"]),

                                        GaltedorRtgscode = String(row["EDELRTGSCODE"]),

                                        Faxetc = String(row["FAXETC"]),

                                        RMId = String(row["RMID"]),

                                        Fileno = String(row["FILENO"]),

                                        Grpclbillmsg = String(row["GRPCLBILLMSG"]),

                                        Instruction = String(row["INSTRUCTION"]),

                                        Jointname1 = String(row["JOINTNAME1"]),

                                        Jointname2 = String(row["JOINTNAME2"]),

                                        MemberCode = String(row["MEMBERCODE"]),

                                        SubBrokerId = String(row["SUBBROKERID"]),

                                        BillType = String(row["BILLTYPE"]),

                                        CommonId = String(row["COMMONID"]),

                                        DpId = String(row["DPID"]),

                                        Upsi = String(row["UPSI"]),

                                        YOB = String(row["YOB"]),

                                        Industry = String(row["INDUSTRY"]),

                                        Familynetprofitamt = String(row["FAMILYNETPROFITAMT"])
                                    }).ToList();
                }
            }
            catch { throw; }
            // One OtherDetailsSC per row, in table order. The billing dates such as BILLSENDINGDT
            // remain text and are not parsed here.
            return OtherDetails;
        }

        /// <summary>
        /// Rows keep their table order; this method does no sorting or date filtering. De is
        /// declared but never read.
        /// </summary>
        private List<OtherIncomeDetailsSC> ConvertToOtherIncomeDetailsByDate(DataTable dataTableBillInformation)
        {
            // This converter, ConvertToOtherIncomeDetailsList and
            // ConvertToOtherIncomeDetailsSortedDescending fill the same OtherIncomeDetailsSC
            // fields. Only the source column for PlasActualAmt1 and the final ordering differ
            // between the three.
            var OtherIncomeDetails = new List<OtherIncomeDetailsSC>();
            DateTime? De = null;
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Sctrdcmcharges, Sctrdcmncharges, Sctrdcmcrges and Sctrdcmncrges read four
                    // distinct columns, so all four must exist in the table. Likewise NFOSTAMT1
                    // and NFOSTAMT2 are separate columns.
                    OtherIncomeDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new OtherIncomeDetailsSC
                                          {
                                              // Id is the one numeric field. DBNull throws
                                              // InvalidCastException, and a fractional id rounds
                                              // to the nearest even integer, so 6.5 becomes 6.
                                              Id = Convert.ToInt32(row["id"]),
                                              Clientcode = String(row["CLIENTCODE"]),
                                              Stax1 = String(row["STAX1"]),
                                              Stax2 = String(row["STAX2"]),
                                              Sbtaxableamt = String(row["SBTAXABLEAMT"]),
                                              Stamount1 = String(row["STAMOUNT1"]),
                                              Stamount2 = String(row["STAMOUNT2"]),
                                              PlasActualAmt1 = String(row["PLASACTUALAMT1"]),
                                              PlasActualAmt2 = String(row["PLASACTUALAMT2"]),
                                              Stvar1 = String(row["STVAR1"]),
                                              Stvar2 = String(row["STVAR2"]),
                                              Taxableamount = String(row["TAXABLEAMOUNT"]),
                                              Taxnotliabletodn = String(row["TAXNOTLIABLETODN"]),
                                              Netprofitguranteeamount = String(row["NETPROFITGURANTEEAMOUNT"]),
                                              Idlccategory1 = String(row["IDLCCATEGORY1"]),
                                              Idlccategory2 = String(row["IDLCCATEGORY2"]),
                                              Netprofitguranteenature = String(row["NETPROFITGURANTEENATURE"]),
                                              Inctaxisurchrgcess = String(row["INCTAXISURCHRGCESS"]),
                                              Inctaxisurchrgrate = String(row["INCTAXISURCHRGRATE"]),
                                              Inctaxrate = String(row["INCTAXRATE"]),
                                              Inctaxisurcharge = String(row["INCTAXISURCHARGE"]),
                                              Inctaxcess = String(row["INCTAXCESS"]),
                                              Netavailabletdsinctax = String(row["NETAVAILABLETDSINCTAX"]),
                                              Inctaxsurcharge = String(row["INCTAXSURCHARGE"]),
                                              Provisionalptax = String(row["PROVISIONALPTAX"]),
                                              Advancetaxtdsonincome = String(row["ADVANCETAXTDSONINCOME"]),
                                              Advancetaxothers = String(row["ADVANCETAXOTHERS"]),
                                              Calculatedcess = String(row["CALCULATEDCESS"]),
                                              Calculatedptax = String(row["CALCULATEDPTAX"]),
                                              Totalannualincometax = String(row["TOTALANNUALINCOMETAX"]),
                                              Interestinpt = String(row["INTERESTINPT"]),
                                              Deductions = String(row["DEDUCTIONS"]),
                                              Surchgrate = String(row["SURCHGRATE"]),
                                              Taxplatform = String(row["TAXPLATFORM"]),
                                              Totalincomeschi = String(row["TOTALINCOMESCHI"]),
                                              Netprofitpermitted = String(row["NETPROFITPERMITTED"]),
                                              Netlossvalue = String(row["NETLOSSVALUE"]),
                                              Boltaxableamt = String(row["BOLTAXABLEAMT"]),
                                              Bolstamt = String(row["BOLSTAMT"]),
                                              Nfotaxableamt = String(row["NFOTAXABLEAMT"]),
                                              Nfostamt1 = String(row["NFOSTAMT1"]),
                                              Nfostamt2 = String(row["NFOSTAMT2"]),
                                              Scharebuyton = String(row["SCHAREBUYTON"]),
                                              Scharesellton = String(row["SCHARESELLTON"]),
                                              Scharebuyamt = String(row["SCHAREBUYAMT"]),
                                              Scharesellamt = String(row["SCHARESELLAMT"]),
                                              Ecapnsmt = String(row["ECAPNSMT"]),
                                              Ecapbsmt = String(row["ECAPBSMT"]),
                                              Balctvtotal = String(row["BALCTVTOTAL"]),
                                              Fobuyton = String(row["FOBUYTON"]),
                                              Fosellton = String(row["FOSELLTON"]),
                                              Fobuyamt = String(row["FOBUYAMT"]),
                                              Fosellamt = String(row["FOSELLAMT"]),
                                              Fotradingvol = String(row["FOTRADINGVOL"]),
                                              Cmbuyton = String(row["CMBUYTON"]),
                                              Cmsellton = String(row["CMSELLTON"]),
                                              Cmbuyamt = String(row["CMBUYAMT"]),
                                              Cmsellamt = String(row["CMSELLAMT"]),
                                              Scharebuyavgprice = String(row["SCHAREBUYAVGPRICE"]),
                                              Scharesellavgprice = String(row["SCHARESELLAVGPRICE"]),
                                              Fobuyavgprc = String(row["FOBUYAVGPRC"]),
                                              Fosellavgprc = String(row["FOSELLAVGPRC"]),
                                              Balincomeincm = String(row["BALINCOMEINCM"]),
                                              Balincomeinnse = String(row["BALINCOMEINNSE"]),
                                              Noofintradaydeals = String(row["NOOFINTRADAYDEALS"]),
                                              Sctrdcmcharges = String(row["SCTRDCMCHARGES"]),
                                              Sctrdcmncharges = String(row["SCTRDCMNCHARGES"]),
                                              Netcashbrktotalsegment = String(row["NETCASHBRKTOTALSEGMENT"]),
                                              Bolscripavgprice = String(row["BOLSCRIPAVGPRICE"]),
                                              Bolscripbuytonnage = String(row["BOLSCRIPBUYTONNAGE"]),
                                              Nfosellavgprice = String(row["NFOSELLAVGPRICE"]),
                                              Nfosellton = String(row["NFOSELLTON"]),
                                              Sctrdcmcrges = String(row["SCTRDCMCRGES"]),
                                              Sctrdcmncrges = String(row["SCTRDCMNCRGES"]),
                                              Natpatxblamt = String(row["NATPATXBLAMT"]),
                                              Natpastamt = String(row["NATPASTAMT"]),
                                              Sccmchgeamt = String(row["SCCMCHGEAMT"])
                                          }).ToList();
                }
            }
            catch { throw; }
            // Returned in table order, one entry per row, with tax amounts, rates and tonnages
            // left as text.
            return OtherIncomeDetails;
        }

        /// <summary>
        /// Reads column PLASACTUALAMT into PlasActualAmt1. The other two income converters read
        /// PLASACTUALAMT1 instead, so each one needs a table with its own column name.
        /// </summary>
        private List<OtherIncomeDetailsSC> ConvertToOtherIncomeDetailsList(DataTable dataTableBillInformation)
        {
            var OtherIncomeDetails = new List<OtherIncomeDetailsSC>();
            try
            {
                // An empty table yields an empty list, and a null one keeps the initial empty
                // list. Both reach the caller as a list with Count 0.
                if (dataTableBillInformation != null)
                {
                    // All amounts, rates and tonnages stay as text and none is parsed, so a value
                    // like "1,234.50" keeps its separator and no culture affects it here.
                    OtherIncomeDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new OtherIncomeDetailsSC
                                          {
                                              // Convert.ToInt32 rounds a fractional id rather than
                                              // cutting it, so 7.5 becomes 8 and 6.5 becomes 6. An
                                              // id over int.MaxValue throws OverflowException.
                                              Id = Convert.ToInt32(row["id"]),
                                              Clientcode = String(row["CLIENTCODE"]),
                                              Stax1 = String(row["STAX1"]),
                                              Stax2 = String(row["STAX2"]),
                                              Sbtaxableamt = String(row["SBTAXABLEAMT"]),
                                              Stamount1 = String(row["STAMOUNT1"]),
                                              Stamount2 = String(row["STAMOUNT2"]),
                                              PlasActualAmt1 = String(row["PLASACTUALAMT"]),
                                              PlasActualAmt2 = String(row["PLASACTUALAMT2"]),
                                              Stvar1 = String(row["STVAR1"]),
                                              Stvar2 = String(row["STVAR2"]),
                                              Taxableamount = String(row["TAXABLEAMOUNT"]),
                                              Taxnotliabletodn = String(row["TAXNOTLIABLETODN"]),
                                              Netprofitguranteeamount = String(row["NETPROFITGURANTEEAMOUNT"]),
                                              Idlccategory1 = String(row["IDLCCATEGORY1"]),
                                              Idlccategory2 = String(row["IDLCCATEGORY2"]),
                                              Netprofitguranteenature = String(row["NETPROFITGURANTEENATURE"]),
                                              Inctaxisurchrgcess = String(row["INCTAXISURCHRGCESS"]),
                                              Inctaxisurchrgrate = String(row["INCTAXISURCHRGRATE"]),
                                              Inctaxrate = String(row["INCTAXRATE"]),
                                              Inctaxisurcharge = String(row["INCTAXISURCHARGE"]),
                                              Inctaxcess = String(row["INCTAXCESS"]),
                                              Netavailabletdsinctax = String(row["NETAVAILABLETDSINCTAX"]),
                                              Inctaxsurcharge = String(row["INCTAXSURCHARGE"]),
                                              Provisionalptax = String(row["PROVISIONALPTAX"]),
                                              Advancetaxtdsonincome = String(row["ADVANCETAXTDSONINCOME"]),
                                              Advancetaxothers = String(row["ADVANCETAXOTHERS"]),
                                              Calculatedcess = String(row["CALCULATEDCESS"]),
                                              Calculatedptax = String(row["CALCULATEDPTAX"]),
                                              Totalannualincometax = String(row["TOTALANNUALINCOMETAX"]),
                                              Interestinpt = String(row["INTERESTINPT"]),
                                              Deductions = String(row["DEDUCTIONS"]),
                                              Surchgrate = String(row["SURCHGRATE"]),
                                              Taxplatform = String(row["TAXPLATFORM"]),
                                              Totalincomeschi = String(row["TOTALINCOMESCHI"]),
                                              Netprofitpermitted = String(row["NETPROFITPERMITTED"]),
                                              Netlossvalue = String(row["NETLOSSVALUE"]),
                                              Boltaxableamt = String(row["BOLTAXABLEAMT"]),
                                              Bolstamt = String(row["BOLSTAMT"]),
                                              Nfotaxableamt = String(row["NFOTAXABLEAMT"]),
                                              Nfostamt1 = String(row["NFOSTAMT1"]),
                                              Nfostamt2 = String(row["NFOSTAMT2"]),
                                              Scharebuyton = String(row["SCHAREBUYTON"]),
                                              Scharesellton = String(row["SCHARESELLTON"]),
                                              Scharebuyamt = String(row["SCHAREBUYAMT"]),
                                              Scharesellamt = String(row["SCHARESELLAMT"]),
                                              Ecapnsmt = String(row["ECAPNSMT"]),
                                              Ecapbsmt = String(row["ECAPBSMT"]),
                                              Balctvtotal = String(row["BALCTVTOTAL"]),
                                              Fobuyton = String(row["FOBUYTON"]),
                                              Fosellton = String(row["FOSELLTON"]),
                                              Fobuyamt = String(row["FOBUYAMT"]),
                                              Fosellamt = String(row["FOSELLAMT"]),
                                              Fotradingvol = String(row["FOTRADINGVOL"]),
                                              Cmbuyton = String(row["CMBUYTON"]),
                                              Cmsellton = String(row["CMSELLTON"]),
                                              Cmbuyamt = String(row["CMBUYAMT"]),
                                              Cmsellamt = String(row["CMSELLAMT"]),
                                              Scharebuyavgprice = String(row["SCHAREBUYAVGPRICE"]),
                                              Scharesellavgprice = String(row["SCHARESELLAVGPRICE"]),
                                              Fobuyavgprc = String(row["FOBUYAVGPRC"]),
                                              Fosellavgprc = String(row["FOSELLAVGPRC"]),
                                              Balincomeincm = String(row["BALINCOMEINCM"]),
                                              Balincomeinnse = String(row["BALINCOMEINNSE"]),
                                              Noofintradaydeals = String(row["NOOFINTRADAYDEALS"]),
                                              Sctrdcmcharges = String(row["SCTRDCMCHARGES"]),
                                              Sctrdcmncharges = String(row["SCTRDCMNCHARGES"]),
                                              Netcashbrktotalsegment = String(row["NETCASHBRKTOTALSEGMENT"]),
                                              Bolscripavgprice = String(row["BOLSCRIPAVGPRICE"]),
                                              Bolscripbuytonnage = String(row["BOLSCRIPBUYTONNAGE"]),
                                              Nfosellavgprice = String(row["NFOSELLAVGPRICE"]),
                                              Nfosellton = String(row["NFOSELLTON"]),
                                              Sctrdcmcrges = String(row["SCTRDCMCRGES"]),
                                              Sctrdcmncrges = String(row["SCTRDCMNCRGES"]),
                                              Natpatxblamt = String(row["NATPATXBLAMT"]),
                                              Natpastamt = String(row["NATPASTAMT"]),
                                              Sccmchgeamt = String(row["SCCMCHGEAMT"])
                                          }).ToList();
                }
            }
            catch { throw; }
            // One entry per row, in table order. This list is not sorted by Id.
            return OtherIncomeDetails;
        }

        /// <summary>
        /// Convert.ToString turns DBNull into an empty string, so the text fields here tolerate
        /// nulls. The four Convert.ToInt32 columns still throw on DBNull.
        /// </summary>
        private List<ChargeLabelPair> ConvertToTblldList(DataTable dataTableBillInformation)
        {
            List<ChargeLabelPair> tblld = new List<ChargeLabelPair>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Two converters are mixed: Convert.ToString for the ids, file names, dates
                    // and audit columns, and String for RMID through CompanyCODDEALERCODE. Every
                    // named column must exist, even when its values are null.
                    tblld = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                             select new ChargeLabelPair
                             {
                                 // tempID, ldID and versionID are integers. finalDate, billDate
                                 // and the audit timestamps stay strings, so their format depends
                                 // on the stored type. A DateTime column, for example, is
                                 // formatted by Convert.ToString under the current culture.
                                 TempID = Convert.ToInt32(row["tempID"]),

                                 ClientCode = Convert.ToString(row["clientCode"]),

                                 ClientName = Convert.ToString(row["clientName"]),

                                 LDID = Convert.ToInt32(row["ldID"]),

                                 VersionID = Convert.ToInt32(row["versionID"]),

                                 Version = Convert.ToString(row["Version"]),

                                 finalDate = Convert.ToString(row["finalDate"]),

                                 billDate = Convert.ToString(row["billDate"]),

                                 ldFile = Convert.ToString(row["ldFile"]),

                                 pdFIle = Convert.ToString(row["pdFIle"]),

                                 receiptEntryDate = Convert.ToString(row["receiptEntryDate"]),

                                 emailBounced = Convert.ToString(row["emailBounced"]),

                                 reference1 = Convert.ToString(row["reference1"]),

                                 reference2 = Convert.ToString(row["reference2"]),

                                 reference3 = Convert.ToString(row["reference3"]),

                                 reference4 = Convert.ToString(row["reference4"]),

                                 reference5 = Convert.ToString(row["reference5"]),

                                 CreatedBy = Convert.ToString(row["CreatedBy"]),

                                 CreatedDateTime = Convert.ToString(row["CreatedDateTime"]),

                                 UpdatedBy = Convert.ToString(row["UpdatedBy"]),

                                 UpdatedDateTime = Convert.ToString(row["UpdatedDateTime"]),

                                 RMID = String(row["RMID"]),

                                 RMDEALERCODE = String(row["RMDEALERCODE"]),

                                 ProjectCode = String(row["ProjectCode"]),

                                 CINNO = String(row["CINNO"]),

                                 CompanyGSTNNO = String(row["CompanyGSTNNO"]),

                                 CompanyCODNO = String(row["CompanyCODNO"]),

                                 CompanyCODDEALERCODE = String(row["CompanyCODDEALERCODE"])
                             }).ToList();
                }
            }
            catch { throw; }
            // One ChargeLabelPair per row, in table order, with no grouping by clientCode or LDID.
            return tblld;
        }

        /// <summary>
        /// The Is* flags go through row[...].ToString(), which yields an empty string for DBNull
        /// before STRVAL_TO_BOOLEANVAL sees it. FONTSIZE and the four Forecolor channels must be
        /// non-null integers, or Convert.ToInt32 throws.
        /// </summary>
        private List<ClientSpecificTemplateMasterSC> ConvertToClientSpecificTemplateMasterList(DataTable dataTableBillInformation)
        {
            List<ClientSpecificTemplateMasterSC> clientSpecificTemplateMasterSC = new List<ClientSpecificTemplateMasterSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Each row describes one template field: its names and values, bold, italic,
                    // underline and strikeout flags, font family, size and a colour split into A,
                    // R, G and B integers. The colour channels are copied as read, with no range
                    // check, so any integer value passes through.
                    clientSpecificTemplateMasterSC = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                                      select new ClientSpecificTemplateMasterSC
                                                      {
                                                          // TemplateLinkID is converted but not used as a key.
                                                          // Rows sharing it stay as separate entries in table
                                                          // order.
                                                          TemplateLinkID = Convert.ToInt32(row["TemplateLinkID"]),

                                                          FieldName = Convert.ToString(row["FieldName"]),

                                                          TemplateNameFieldValue = Convert.ToString(row["TemplateNameFieldValue"]),

                                                          LDFieldName = Convert.ToString(row["LDFieldName"]),

                                                          ValueFieldValue = Convert.ToString(row["ValueFieldValue"]),

                                                          IsVariableToValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsVariableToValue"].ToString()),

                                                          VariableFieldValue = Convert.ToString(row["VariableFieldValue"]),

                                                          ToValueFieldValue = Convert.ToString(row["ToValueFieldValue"]),

                                                          AddFieldNameFieldValue = Convert.ToString(row["AddFieldNameFieldValue"]),

                                                          InvModeVariableMode = Convert.ToString(row["InvModeVariableMode"]),

                                                          IsBoldFieldValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsBoldFieldValue"].ToString()),

                                                          IsItalicFieldValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsItalicFieldValue"].ToString()),

                                                          IsUnderlineFieldValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsUnderlineFieldValue"].ToString()),

                                                          IsStrikeoutFieldValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsStrikeoutFieldValue"].ToString()),

                                                          ConstFontFamilyFieldValue = Convert.ToString(row["ConstFontFamilyFieldValue"]),

                                                          IsNumericClientCodeFieldValue = Reports.DATA_HANDLING.STRVAL_TO_BOOLEANVAL(row["IsNumericClientCodeFieldValue"].ToString()),

                                                          Cust_FontSize = Convert.ToInt32(row["FONTSIZE"]),

                                                          Cust_ForecolorA = Convert.ToInt32(row["ForecolorA"]),

                                                          Cust_ForecolorR = Convert.ToInt32(row["ForecolorR"]),

                                                          Cust_ForecolorG = Convert.ToInt32(row["ForecolorG"]),

                                                          Cust_ForecolorB = Convert.ToInt32(row["ForecolorB"]),
                                                      }).ToList();
                }
            }
            catch { throw; }
            // One ClientSpecificTemplateMasterSC per row, in table order. The boolean fields hold
            // whatever STRVAL_TO_BOOLEANVAL returned for each text value.
            return clientSpecificTemplateMasterSC;
        }

        /// <summary>
        /// Only three text columns are read, so any other columns in the table are ignored.
        /// </summary>
        private List<NomineeauthmodeSC> ConvertToNomineeAuthModeList(DataTable dataTableBillInformation)
        {
            List<NomineeauthmodeSC> nomineeauthmodeSC = new List<NomineeauthmodeSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Rows are not keyed by NONCLIENTCODE or DEMATID, so duplicate rows in the
                    // table produce duplicate entries.
                    nomineeauthmodeSC = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                         select new NomineeauthmodeSC
                                         {
                                             // APPLICABLE is kept as text rather than a bool, so
                                             // callers compare the stored marker themselves.
                                             NonclientCode = String(row["NONCLIENTCODE"]),
                                             Dematid = String(row["DEMATID"]),
                                             Applicable = String(row["APPLICABLE"])
                                         }).ToList();
                }
            }
            catch { throw; }
            // One NomineeauthmodeSC per row, in table order. A null table gives an empty list.
            return nomineeauthmodeSC;
        }

        /// <summary>
        /// Same mapping as ConvertToOtherIncomeDetailsByDate, then reordered by Id from highest to
        /// lowest. For example, Ids 3, 7, 5 come back as 7, 5, 3. OrderByDescending is a stable
        /// sort, so rows with equal Id keep their table order.
        /// </summary>
        private List<OtherIncomeDetailsSC> ConvertToOtherIncomeDetailsSortedDescending(DataTable dataTableBillInformation)
        {
            var OtherIncomeDetails = new List<OtherIncomeDetailsSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Two ToList calls run here. The first materialises the mapped rows, and the
                    // second builds the sorted copy, so the list assigned is a new instance
                    // separate from the mapped one.
                    OtherIncomeDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new OtherIncomeDetailsSC
                                          {
                                              // Sorting uses this converted Id, so a DBNull or
                                              // out-of-range id stops the method during mapping,
                                              // before any ordering happens.
                                              Id = Convert.ToInt32(row["id"]),
                                              Clientcode = String(row["CLIENTCODE"]),
                                              Stax1 = String(row["STAX1"]),
                                              Stax2 = String(row["STAX2"]),
                                              Sbtaxableamt = String(row["SBTAXABLEAMT"]),
                                              Stamount1 = String(row["STAMOUNT1"]),
                                              Stamount2 = String(row["STAMOUNT2"]),
                                              PlasActualAmt1 = String(row["PLASACTUALAMT1"]),
                                              PlasActualAmt2 = String(row["PLASACTUALAMT2"]),
                                              Stvar1 = String(row["STVAR1"]),
                                              Stvar2 = String(row["STVAR2"]),
                                              Taxableamount = String(row["TAXABLEAMOUNT"]),
                                              Taxnotliabletodn = String(row["TAXNOTLIABLETODN"]),
                                              Netprofitguranteeamount = String(row["NETPROFITGURANTEEAMOUNT"]),
                                              Idlccategory1 = String(row["IDLCCATEGORY1"]),
                                              Idlccategory2 = String(row["IDLCCATEGORY2"]),
                                              Netprofitguranteenature = String(row["NETPROFITGURANTEENATURE"]),
                                              Inctaxisurchrgcess = String(row["INCTAXISURCHRGCESS"]),
                                              Inctaxisurchrgrate = String(row["INCTAXISURCHRGRATE"]),
                                              Inctaxrate = String(row["INCTAXRATE"]),
                                              Inctaxisurcharge = String(row["INCTAXISURCHARGE"]),
                                              Inctaxcess = String(row["INCTAXCESS"]),
                                              Netavailabletdsinctax = String(row["NETAVAILABLETDSINCTAX"]),
                                              Inctaxsurcharge = String(row["INCTAXSURCHARGE"]),
                                              Provisionalptax = String(row["PROVISIONALPTAX"]),
                                              Advancetaxtdsonincome = String(row["ADVANCETAXTDSONINCOME"]),
                                              Advancetaxothers = String(row["ADVANCETAXOTHERS"]),
                                              Calculatedcess = String(row["CALCULATEDCESS"]),
                                              Calculatedptax = String(row["CALCULATEDPTAX"]),
                                              Totalannualincometax = String(row["TOTALANNUALINCOMETAX"]),
                                              Interestinpt = String(row["INTERESTINPT"]),
                                              Deductions = String(row["DEDUCTIONS"]),
                                              Surchgrate = String(row["SURCHGRATE"]),
                                              Taxplatform = String(row["TAXPLATFORM"]),
                                              Totalincomeschi = String(row["TOTALINCOMESCHI"]),
                                              Netprofitpermitted = String(row["NETPROFITPERMITTED"]),
                                              Netlossvalue = String(row["NETLOSSVALUE"]),
                                              Boltaxableamt = String(row["BOLTAXABLEAMT"]),
                                              Bolstamt = String(row["BOLSTAMT"]),
                                              Nfotaxableamt = String(row["NFOTAXABLEAMT"]),
                                              Nfostamt1 = String(row["NFOSTAMT1"]),
                                              Nfostamt2 = String(row["NFOSTAMT2"]),
                                              Scharebuyton = String(row["SCHAREBUYTON"]),
                                              Scharesellton = String(row["SCHARESELLTON"]),
                                              Scharebuyamt = String(row["SCHAREBUYAMT"]),
                                              Scharesellamt = String(row["SCHARESELLAMT"]),
                                              Ecapnsmt = String(row["ECAPNSMT"]),
                                              Ecapbsmt = String(row["ECAPBSMT"]),
                                              Balctvtotal = String(row["BALCTVTOTAL"]),
                                              Fobuyton = String(row["FOBUYTON"]),
                                              Fosellton = String(row["FOSELLTON"]),
                                              Fobuyamt = String(row["FOBUYAMT"]),
                                              Fosellamt = String(row["FOSELLAMT"]),
                                              Fotradingvol = String(row["FOTRADINGVOL"]),
                                              Cmbuyton = String(row["CMBUYTON"]),
                                              Cmsellton = String(row["CMSELLTON"]),
                                              Cmbuyamt = String(row["CMBUYAMT"]),
                                              Cmsellamt = String(row["CMSELLAMT"]),
                                              Scharebuyavgprice = String(row["SCHAREBUYAVGPRICE"]),
                                              Scharesellavgprice = String(row["SCHARESELLAVGPRICE"]),
                                              Fobuyavgprc = String(row["FOBUYAVGPRC"]),
                                              Fosellavgprc = String(row["FOSELLAVGPRC"]),
                                              Balincomeincm = String(row["BALINCOMEINCM"]),
                                              Balincomeinnse = String(row["BALINCOMEINNSE"]),
                                              Noofintradaydeals = String(row["NOOFINTRADAYDEALS"]),
                                              Sctrdcmcharges = String(row["SCTRDCMCHARGES"]),
                                              Sctrdcmncharges = String(row["SCTRDCMNCHARGES"]),
                                              Netcashbrktotalsegment = String(row["NETCASHBRKTOTALSEGMENT"]),
                                              Bolscripavgprice = String(row["BOLSCRIPAVGPRICE"]),
                                              Bolscripbuytonnage = String(row["BOLSCRIPBUYTONNAGE"]),
                                              Nfosellavgprice = String(row["NFOSELLAVGPRICE"]),
                                              Nfosellton = String(row["NFOSELLTON"]),
                                              Sctrdcmcrges = String(row["SCTRDCMCRGES"]),
                                              Sctrdcmncrges = String(row["SCTRDCMNCRGES"]),
                                              Natpatxblamt = String(row["NATPATXBLAMT"]),
                                              Natpastamt = String(row["NATPASTAMT"]),
                                              Sccmchgeamt = String(row["SCCMCHGEAMT"])
                                          }).ToList()
                                                  .OrderByDescending(r => r.Id).ToList();
                }
            }
            catch { throw; }
            // With Ids 4, 9, 9, 1 in table order, the result is 9, 9, 4, 1, and the two 9s stay in
            // their original relative order.
            return OtherIncomeDetails;
        }

        /// <summary>
        /// Maps bill rows to BillDetailsSC. RMID and RMDEALERCODE may be missing from the table.
        /// IsKBATSegment is read only when RetKBAT is true, so callers must pass false for tables
        /// without that column. Every other column must exist. The id, date, int and bool columns
        /// must also be non-null, because Convert on DBNull throws InvalidCastException and the
        /// whole conversion is abandoned.
        /// </summary>
        private List<BillDetailsSC> ConvertToBillDetailsList(DataTable dataTableBillInformation, bool RetKBAT)
        {
            // Stays empty for a null table. When any row fails, the exception leaves through the
            // rethrow and this list is discarded.
            var lstBill = new List<BillDetailsSC>();
            DateTime? De = null;
            try
            {
                // IsToHTML goes through Field<bool?>: DBNull gives null, which maps to false, and
                // only a stored true gives true. A column of another type, such as int, makes
                // Field throw InvalidCastException.
                if (dataTableBillInformation != null)
                {
                    // IsConsolidated, IsFileCreated and IsPassword use Convert.ToBoolean. A bit
                    // column gives its value, an int 0 gives false and any non-zero int gives
                    // true. Text must read "True" or "False" in any case, so "Y" or "1" stored as
                    // text throws FormatException.
                    lstBill = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                               select new BillDetailsSC
                               {
                                   // fromdate, todate and billdate use Convert.ToDateTime. A text
                                   // value is parsed with the current culture, so "03/04/2021" can
                                   // mean different days on machines with different date settings.
                                   // isExpMailSent and isemailsent are integers, while isprocessed
                                   // stays text.
                                   Id = Convert.ToInt32(row["id"]),
                                   UploadedID = Convert.ToInt32(row["uploadedid"]),
                                   ClientCode = Convert.ToString(row["clientcode"]),
                                   ClientName = Convert.ToString(row["clientname"]),
                                   FromDate = Convert.ToDateTime(row["fromdate"]),
                                   ToDate = Convert.ToDateTime(row["todate"]),
                                   BillDate = Convert.ToDateTime(row["billdate"]),
                                   sbtc_flag = Convert.ToString(row["sbtc_flag"]),
                                   sub_broker_id = Convert.ToString(row["sub_broker_id"]),
                                   other_sub_broker_id = Convert.ToString(row["other_sub_broker_id"]),
                                   billfilename = Convert.ToString(row["billfilename"]),
                                   filePassword = Convert.ToString(row["filePassword"]),
                                   validationdesc = Convert.ToString(row["validationdesc"]),
                                   raisedinvoiceof = Convert.ToString(row["raisedinvoiceof"]),
                                   invoiceno = Convert.ToString(row["invoiceno"]),
                                   invoicedate = Convert.ToString(row["invoicedate"]),
                                   invoicefullno = Convert.ToString(row["invoicefullno"]),
                                   invoicefooter = Convert.ToString(row["invoicefooter"]),
                                   invoiceheader = Convert.ToString(row["invoiceheader"]),
                                   invoiceperiod = Convert.ToString(row["invoiceperiod"]),
                                   invoicebreakup = Convert.ToString(row["invoicebreakup"]),
                                   insufunds = Convert.ToString(row["insufunds"]),
                                   shortdelivery = Convert.ToString(row["shortdelivery"]),
                                   bigwhitedelivery = Convert.ToString(row["bigwhitedelivery"]),
                                   holdingvalue = Convert.ToString(row["holdingvalue"]),
                                   DayLedgerAmount = Convert.ToString(row["DayLedgerAmount"]),
                                   tradingmessage = Convert.ToString(row["tradingmessage"]),
                                   pdffilename = Convert.ToString(row["pdffilename"]),
                                   isExpMailSent = Convert.ToInt32(row["isExpMailSent"]),
                                   isemailsent = Convert.ToInt32(row["isemailsent"]),
                                   isprocessed = Convert.ToString(row["isprocessed"]),
                                   varno = Convert.ToString(row["varno"]),
                                   amountpayableother = Convert.ToString(row["amountpayableother"]),
                                   leviesgstonbrok = Convert.ToString(row["leviesgstonbrok"]),
                                   markettype = Convert.ToString(row["markettype"]),
                                   amountpayabletousother = Convert.ToString(row["amountpayabletousother"]),
                                   drcr = Convert.ToString(row["drcr"]),
                                   NBFCEMAIL = Convert.ToString(row["NBFCEMAIL"]),
                                   AUTOEMAILSEND = Convert.ToString(row["AUTOEMAILSEND"]),
                                   ISBOUNCED = Convert.ToString(row["ISBOUNCED"]),
                                   IsConsolidated = Convert.ToBoolean(row["IsConsolidated"]),
                                   IsFileCreated = Convert.ToBoolean(row["IsFileCreated"]),
                                   IsPassword = Convert.ToBoolean(row["IsPassword"]),
                                   RMID = HasAcceptableColumnValue("RMID", dataTableBillInformation, row) ? String(row["RMID"]) : string.Empty,

                                   RMDEALERCODE = HasAcceptableColumnValue("RMDEALERCODE", dataTableBillInformation, row) ? String(row["RMDEALERCODE"]) : string.Empty,

                                   IsKBATSegment = RetKBAT ? Convert.ToBoolean(row["IsKBATSegment"]) : false,

                                   IsLDAttached = Convert.ToString(row["IsLDAttached"]),

                                   IsToHTML = (row.Field<bool?>("IsToHTML") == true) ? true : false
                               }).ToList();
                }
            }
            catch { throw; }
            // One BillDetailsSC per row, in table order. filePassword, billfilename and
            // pdffilename are copied as stored, with no path or content handling here.
            return lstBill;
        }

        /// <summary>
        /// Maps contract rows to RemissierDetailSC, with quantity, average price and two brokerage
        /// amounts as decimal, so callers can calculate with them without parsing.
        /// </summary>
        private List<RemissierDetailSC> ConvertToRemissierDetailList(DataTable dataTableBillInformation)
        {
            // Stays empty for a null table. Otherwise it is replaced after all rows convert.
            var lstRemissierDetail = new List<RemissierDetailSC>();
            DateTime? De = null;
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Qty, AvgPrice and the brokerage columns go through Convert.ToDecimal, and
                    // contractdate through Convert.ToDateTime. A DBNull in any of them throws and
                    // abandons the list.
                    lstRemissierDetail = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new RemissierDetailSC
                                          {
                                              // Convert.ToDecimal on a text value parses with the
                                              // current culture. "1,5" may read as 15 where the
                                              // comma is a group separator, or as 1.5 where it is
                                              // the decimal mark.
                                              Id = Convert.ToInt32(row["id"]),
                                              Activeflag = Convert.ToString(row["activeflag"]),
                                              Symbol = Convert.ToString(row["symbol"]),
                                              ContractNo = Convert.ToString(row["contractno"]),
                                              ContractDate = Convert.ToDateTime(row["contractdate"]),
                                              Qty = Convert.ToDecimal(row["qty"]),
                                              AvgPrice = Convert.ToDecimal(row["avgprice"]),
                                              Brokerage1 = Convert.ToDecimal(row["brokerage1"]),
                                              Brokerage2 = Convert.ToDecimal(row["brokerage2"]),
                                          }).ToList();
                }
            }
            catch { throw; }
            // One RemissierDetailSC per row, in table order. No brokerage totals are computed
            // here.
            return lstRemissierDetail;
        }

        /// <summary>
        /// Reads the same nine column names as ConvertToRemissierDetailList, so any table valid for
        /// one is valid for the other. Only the result type differs.
        /// </summary>
        private List<RemissierDetail1SC> ConvertToRemissierDetail1List(DataTable dataTableBillInformation)
        {
            var lstRemissierDetail = new List<RemissierDetail1SC>();
            DateTime? De = null;
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Same mapping as ConvertToRemissierDetailList, except symbol and contractno
                    // go through String rather than Convert.ToString.
                    lstRemissierDetail = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new RemissierDetail1SC
                                          {
                                              // activeflag is text. A DBNull there becomes ""
                                              // through Convert.ToString instead of throwing,
                                              // unlike the id, date and decimal columns.
                                              Id = Convert.ToInt32(row["id"]),

                                              Activeflag = Convert.ToString(row["activeflag"]),

                                              Symbol = String(row["symbol"]),

                                              ContractNo = String(row["contractno"]),

                                              ContractDate = Convert.ToDateTime(row["contractdate"]),

                                              Qty = Convert.ToDecimal(row["qty"]),

                                              AvgPrice = Convert.ToDecimal(row["avgprice"]),

                                              Brokerage1 = Convert.ToDecimal(row["brokerage1"]),

                                              Brokerage2 = Convert.ToDecimal(row["brokerage2"]),
                                          }).ToList();
                }
            }
            catch { throw; }
            // One RemissierDetail1SC per row, in table order.
            return lstRemissierDetail;
        }

        /// <summary>
        /// Exchange-level variant that reads ten columns. A table built for the other two remissier
        /// converters lacks segment and exchcontractno and throws ArgumentException on the first
        /// row.
        /// </summary>
        private List<RemissierExchDetailSC> ConvertToRemissierExchDetailList(DataTable dataTableBillInformation)
        {
            var lstRemissierDetail = new List<RemissierExchDetailSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Like the other remissier converters, but also reads segment and uses
                    // exchcontractno in place of contractno.
                    lstRemissierDetail = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                          select new RemissierExchDetailSC
                                          {
                                              // Convert.ToDecimal throws OverflowException for
                                              // values beyond decimal's range. A double of 1e30 in
                                              // qty, avgprice or either brokerage column therefore
                                              // abandons the list, while 1e20 converts.
                                              Id = Convert.ToInt32(row["id"]),

                                              Activeflag = Convert.ToString(row["activeflag"]),

                                              Segment = Convert.ToString(row["segment"]),

                                              Symbol = Convert.ToString(row["symbol"]),

                                              ExchContractNo = Convert.ToString(row["exchcontractno"]),

                                              ContractDate = Convert.ToDateTime(row["contractdate"]),

                                              Qty = Convert.ToDecimal(row["qty"]),

                                              AvgPrice = Convert.ToDecimal(row["avgprice"]),

                                              Brokerage1 = Convert.ToDecimal(row["brokerage1"]),

                                              Brokerage2 = Convert.ToDecimal(row["brokerage2"]),
                                          }).ToList();
                }
            }
            catch { throw; }
            // One RemissierExchDetailSC per row, in table order, with segment kept as text.
            return lstRemissierDetail;
        }

        /// <summary>
        /// Maps segment activation rows to SegmentActivationDetailsSC, each with a FromDate to
        /// ToDate period and text flags. The two dates are not compared, so a ToDate earlier than
        /// FromDate passes through unchanged.
        /// </summary>
        private List<SegmentActivationDetailsSC> ConvertToSegmentActivationDetailsList(DataTable dataTableBillInformation)
        {
            // Returned empty for a null table. A failure in any row replaces nothing and leaves
            // through the rethrow.
            var SegmentActivation = new List<SegmentActivationDetailsSC>();
            DateTime? De = null;
            try
            {
                if (dataTableBillInformation != null)
                {
                    // FromDate and ToDate must be non-null dates. The remaining fields pass
                    // through String.
                    SegmentActivation = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                         select new SegmentActivationDetailsSC
                                         {
                                             // Id and the two dates are the only typed
                                             // conversions. Flag, Holdingflag and HoldingAllowed
                                             // stay text, so their meaning is left to the
                                             // consumer.
                                             Id = Convert.ToInt32(row["id"]),

                                             vcActiveSegment = String(row["vcActiveSegment"]),

                                             Flag = String(row["Flag"]),

                                             IPVUserSegment = String(row["IPVUserSegment"]),

                                             SegmentCode = String(row["SegmentCode"]),

                                             IPVGroupProduct = String(row["IPVGroupProduct"]),

                                             ActiveUserSegment = String(row["ActiveUserSegment"]),

                                             FromDate = Convert.ToDateTime(row["FromDate"]),

                                             ToDate = Convert.ToDateTime(row["ToDate"]),

                                             ClientCode = String(row["ClientCode"]),

                                             HoldingAllowed = String(row["HoldingAllowed"]),

                                             Holdingflag = String(row["Holdingflag"]),

                                             SegmentDescription = String(row["SegmentDescription"]),
                                         }).ToList();
                }
            }
            catch { throw; }
            // One SegmentActivationDetailsSC per row, in table order, with no filtering by the
            // active period.
            return SegmentActivation;
        }

        /// <summary>
        /// Maps product activation rows to ProductActivationDetailsSC: four dates and several text
        /// flags, including Active_Flag, ActiveFlag, ManualFlag and ManualActiveFlag, each read
        /// from its own column.
        /// </summary>
        private List<ProductActivationDetailsSC> ConvertToProductActivationDetailsList(DataTable dataTableBillInformation)
        {
            // Stays empty for a null table. Otherwise it is replaced once every row has converted.
            var ProductActivationDetails = new List<ProductActivationDetailsSC>();
            try
            {
                if (dataTableBillInformation != null)
                {
                    // Open_Date, Expiry_Date, FromDate and ToDate all go through
                    // Convert.ToDateTime and must be non-null. Both Active_Flag and ActiveFlag
                    // columns must exist, because each is read separately.
                    ProductActivationDetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                                select new ProductActivationDetailsSC
                                                {
                                                    // Column lookup ignores case but not underscores, so
                                                    // Active_Flag and ActiveFlag are distinct columns
                                                    // and neither can stand in for the other.
                                                    Id = Convert.ToInt32(row["id"]),

                                                    Product_Code = String(row["Product_Code"]),

                                                    Product_Name = String(row["Product_Name"]),

                                                    Open_Date = Convert.ToDateTime(row["Open_Date"]),

                                                    Expiry_Date = Convert.ToDateTime(row["Expiry_Date"]),

                                                    Active_Flag = String(row["Active_Flag"]),

                                                    ActiveFlag = String(row["ActiveFlag"]),

                                                    MTFUserSegment = String(row["MTFUserSegment"]),

                                                    FromDate = Convert.ToDateTime(row["FromDate"]),

                                                    ToDate = Convert.ToDateTime(row["ToDate"]),

                                                    ClientCode = String(row["ClientCode"]),

                                                    HoldingAllowed = String(row["HoldingAllowed"]),

                                                    Holdingflag = String(row["Holdingflag"]),

                                                    ProductDescription = String(row["ProductDescription"]),

                                                    ManualFlag = String(row["ManualFlag"]),

                                                    ManualActiveFlag = String(row["ManualActiveFlag"]),
                                                }).ToList();
                }
            }
            catch { throw; }
            // One ProductActivationDetailsSC per row, in table order. Rows whose Expiry_Date has
            // passed are not removed here.
            return ProductActivationDetails;
        }

        /// <summary>
        /// Maps transaction detail rows to ExtraDetailsSC. Id is an integer, DMainDataDt a
        /// DateTime, and the rest are text fields for charges, taxes, payment details and the
        /// vcExtD1 to nExtD3 slots. StatusResaon reads STATUSREASON.
        /// </summary>
        private List<ExtraDetailsSC> ConvertToExtraDetailsList(DataTable dataTableBillInformation)
        {
            // Stays empty for a null table. A failing row leaves through the rethrow without
            // replacing it.
            var extradetails = new List<ExtraDetailsSC>();
            DateTime? De = null;
            try
            {
                // CHEQUEDATE stays text, unlike dMainData, so dMainData is the only column here
                // that goes through a date conversion.
                if (dataTableBillInformation != null)
                {
                    // The table must have column dMainData, which is stored as DMainDataDt, and
                    // the non-null date there is required. TransactionNo is read from column
                    // TransctionNo, spelled as shown.
                    extradetails = (from row in dataTableBillInformation.Rows.Cast<DataRow>()
                                    select new ExtraDetailsSC
                                    {
                                        // A DBNull id throws InvalidCastException. ServieTaxId,
                                        // NMODEID and the other id-like columns are not converted
                                        // and pass through String.
                                        Id = Convert.ToInt32(row["id"]),
                                        VcExchCoor = String(row["vcExchCoor"]),
                                        Email = String(row["EMAIL"]),
                                        TransactionNo = String(row["TransctionNo"]),
                                        Pl = String(row["PL"]),
                                        OtherUtilization = String(row["OtherUtilization"]),
                                        StampDuty = String(row["StampDuty"]),
                                        Brokerage = String(row["Brokerage"]),
                                        ExchangeTranFees = String(row["ExchangeTranFees"]),
                                        ServiceTax = String(row["ServiceTax"]),
                                        SebiSerTax = String(row["SebiSerTax"]),
                                        IncomeTax = String(row["IncomeTax"]),
                                        Cesstax = String(row["Cesstax"]),
                                        ProvHigherTax = String(row["ProvHigherTax"]),
                                        BrokerNote = String(row["BrokerNote"]),
                                        ServieTaxId = String(row["ServieTaxId"]),
                                        VcRate = String(row["vcRate"]),
                                        VcDPTxn = String(row["vcDPTxn"]),
                                        VcSgstAmt = String(row["vcSgstAmt"]),
                                        VcBgs = String(row["vcBgs"]),
                                        VcTds = String(row["vcTds"]),
                                        VcInt = String(row["vcInt"]),
                                        VcStdy = String(row["vcStdy"]),
                                        VcStamp = String(row["vcStamp"]),
                                        NMode = String(row["nMode"]),
                                        NeftNo = String(row["NeftNo"]),
                                        VcCoorType = String(row["vcCoorType"]),
                                        VcStax = String(row["vcStax"]),
                                        VcExtD1 = String(row["vcExtD1"]),
                                        VcExtD2 = String(row["vcExtD2"]),
                                        VcExtD3 = String(row["vcExtD3"]),
                                        NExtD1 = String(row["nExtD1"]),
                                        NExtD2 = String(row["nExtD2"]),
                                        NExtD3 = String(row["nExtD3"]),
                                        DMainDataDt = Convert.ToDateTime(row["dMainData"]),
                                        NDealCount = String(row["nDealCount"]),
                                        Cgstsgst = String(row["CGSTSGST"]),
                                        Nmodeid = String(row["NMODEID"]),
                                        BnStt = String(row["BNSTT"]),
                                        BnReceiptNo = String(row["BNRECEIPTNO"]),
                                        ChequeDate = String(row["CHEQUEDATE"]),
                                        Cheqno = String(row["CHEQNO"]),
                                        Flag = String(row["FLAG"]),
                                        PaymentMode = String(row["PAYMENTMODE"]),
                                        DocumentNo = String(row["DOCUMENTNO"]),
                                        StatusFlag = String(row["STATUSFLAG"]),
                                        StatusResaon = String(row["STATUSREASON"])
                                    }).ToList();
                }
            }
            catch { throw; }
            // One ExtraDetailsSC per row, in table order. Tax and charge amounts are copied as
            // text and not totalled.
            return extradetails;
        }
    }
}
