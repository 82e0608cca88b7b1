/*
 * Turns rows of imported DataTables into model records, reading each named column through the
 * static String, Int32, Int64, Double and DateTime helpers from bllBase. DematTableContext builds
 * one tblFocloseTbl1SC per row and stamps it with the context's exchange code. ExchangeCodeMatcher
 * holds one row and tests an exchange master entry against it, so it fits as a one-argument
 * predicate. ExposureMarginMapper copies its Exchange field into every exposure or MVM margin
 * record it creates. Callers must assign Row or Exchange before calling the matching methods.
 */
using Model;
using System;
using System.Data;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        private sealed partial class DematTableContext
        {
            /// <summary>
            /// Each column named here except "Delivery Quantity" must exist, because the DataRow
            /// string indexer throws ArgumentException for an unknown column. "Future Option
            /// Indicator" is read twice: as an Int32 into NPRODUCTCODE and as text into CBOOKTYPE.
            /// </summary>
            internal tblFocloseTbl1SC ToFocloseRecord(DataRow x)
            {
                return new tblFocloseTbl1SC
                {
                    EXCHCODE = ExchangeCode.ToString(),
                    CCLIENTCODE = String(x["Client code / Folio No."], true),
                    CCLIENTNAME = String(x["Name (Purchased held)"], true),
                    CTERMCODE = String(x["Branch Code"], true),
                    CFAMILY = String(x["Associate"], true),
                    CSUBCODE = String(x["Sub-Broker Code"], true),
                    CBRANCHCODE = String(x["Branch Code.1"], true),
                    CSUBFAMILY = String(x["Sub-Associate"], true),
                    CDEALERCODE = String(x["Dealer"], true),
                    CTEAMLEADER = String(x["Team Leader"], true),
                    CINTRODUCERCODE = String(x["Introducer"], true),
                    CRELATIONSHIPCODE = String(x["Relationship Code"], true),
                    CSCRIPCODE = String(x["Symbol/Scrip Code"], true),
                    NPRODUCTCODE = Int32(x["Future Option Indicator"]),
                    NMULTIPLIER = Int64(x["Multiplier"]),
                    CEXCHCODE = String(x["Exchange Code"], true),
                    CBOOKTYPE = String(x["Future Option Indicator"], true),
                    NVALLAN = Int64(x["Delivery Note"]),
                    DDTOFTRAN = DateTime(x["Transaction Date"]),
                    NSTRIKEPRICE = Double(x["Strike Price"]),
                    COPTIONTYPE = String(x["Option Type Series/Security Type"], true),
                    CSCRIPNAME = String(x["Symbol/Scrip Name"], true),
                    CINSTRUTYP = String(x["Instrument Type/Security Type"], true),
                    NBASEUNIT = Int32(x["Base Unit of Measurement"]),
                    CUNITOFMEASUREMENT = String(x["Unit Of Measurement"], true),
                    CUNITOFTRADING = String(x["Unit Of Trading"], true),
                    NTRADEABLELOT = Int64(x["Tradable Lot"]),
                    NPRICENUMERATOR = Int64(x["Price Numerator"]),
                    NPRICEDENOMINATOR = Int64(x["Price Denominator"]),
                    NGENERALNUMERATOR = Int64(x["General Numerator"]),
                    NGENERALDENOMINATOR = Int64(x["General Denominator"]),
                    DEXPIRYDATE = DateTime(x["Expiry Date"]),
                    COPERATION = String(x["Operation"], true),
                    NTRADINGMEMBEREXIST = Int64(x["Trading Member - Exists"]),
                    CFUTCLEARING = String(x["FUTCLEARING"], true),
                    CMEMBERSHIPCODE = String(x["Membership Code -L/T/C/M"], true),
                    COLDCLIENTID = String(x["Old Client Identification"], true),
                    CTRADINGMEMBERCODE = String(x["Trading Member Code."], true),
                    NPURCHQTY = Int64(x["Purchase Quantity"]),
                    NPURCHVALUE = Double(x["Purchase Value"]),
                    NSALESQTY = Int64(x["Sales Quantity"]),
                    NSALESVALUE = Double(x["Sales Value"]),
                    NNETQTY = Int64(x["Net Quantity"]),
                    NNETVALUE = Double(x["Value"]),
                    NDELQUANTITY = Table.Columns.Contains("Delivery Quantity") ? Int64(x["Delivery Quantity"]) : 0,
                    CSCRIPDOWNLOADCODE = String(x["Security code"], true),
                    NTRADINGMEMBERCODE = Int64(x["Tm Membership number"]),
                    NHAVALARATE = Double(x["Haircut And VAR Rate"]),
                    NMARKETRATE = Double(x["MTM"])
                };
            }
        }

        private sealed class ExchangeCodeMatcher
        {
            /// <summary>
            /// Public field with no initializer; it stays null until assigned, so it must be set
            /// before MatchesExchange runs.
            /// </summary>
            public DataRow Row;

            internal bool MatchesExchange(getExchangemaster x)
            {
                // Both sides are trimmed before an ordinal, case-sensitive comparison, so a master
                // code "ABC " matches a cell "ABC" but not "abc".
                return x.CODE.Trim() == Row.Field<string>("Exchange Code").Trim();
            }
        }

        private sealed class ExposureMarginMapper
        {
            /// <summary>
            /// Copied unchanged into each record, so one mapper instance serves one exchange's
            /// file.
            /// </summary>
            public string Exchange;

            /// <summary>
            /// Reads SRNO, SYMBOL, the three position columns and RECORD FOUND, and leaves
            /// NMVMMARGIN at its default.
            /// </summary>
            internal ExposureMarginSC ToExposureMargin(DataRow Row)
            {
                return new ExposureMarginSC
                {
                    NSRNO = Int32(Row["SRNO"]),
                    CSYMBOL = String(Row["SYMBOL"], true),
                    NMARKPOSITION = Double(Row["MARK POSITION"]),
                    NCLIPOSITION = Double(Row["CLI POSITION"]),
                    NFIIPOSITION = Double(Row["FII POSITION"]),
                    CRECORDFOUND = String(Row["RECORD FOUND"], true),
                    Exchange = Exchange,
                };
            }

            /// <summary>
            /// Shares the SRNO, SYMBOL and RECORD FOUND columns with ToExposureMargin but takes
            /// "MVAR+ADDMVAR MARGIN" instead of the positions, so both file layouts produce the
            /// same record type.
            /// </summary>
            internal ExposureMarginSC ToMvmMargin(DataRow Row)
            {
                return new ExposureMarginSC
                {
                    NSRNO = Int32(Row["SRNO"]),
                    CSYMBOL = String(Row["SYMBOL"], true),
                    NMVMMARGIN = Double(Row["MVAR+ADDMVAR MARGIN"]),
                    CRECORDFOUND = String(Row["RECORD FOUND"], true),
                    Exchange = Exchange,
                };
            }
        }

        private sealed partial class DataRowContractMapper
        {
            /// <summary>
            /// Public field with no initializer; it stays null until a caller assigns a table.
            /// </summary>
            public DataTable Table;
        }
    }
}
