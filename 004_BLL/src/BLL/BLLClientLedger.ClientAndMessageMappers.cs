/*
 * Turns database rows into model objects for client details and for e-mail, SMS and demat transfer
 * records. MapClientDetails reads a client row column by column, sends each address field through
 * SelectIfBlank and derives two flags from the row. The nested RowMapper has instance mapping
 * methods that read through BLLConverter, along with static delegate fields in row-to-model, row
 * filter and ledger filter shapes and one shared Instance. None of the shown methods keeps state
 * between calls. The only shared state is those static fields, which every caller sees.
 */
using System;
using System.Data;
using System.Text;
namespace BLL
{
    public partial class BLLClientLedger : BllDisposable
    {
        /// <summary>
        /// Builds a client record from one row, choosing between the primary address columns
        /// (Address1..3, AddressCity, AddressState, AddressCountry, AddressPin) and the
        /// correspondence columns (Add1..3, City, State, Country, Pin). Every column read here must
        /// exist in the row, or the indexer throws.
        /// </summary>
        private Model.ClientDetails MapClientDetails(DataRow dr)
        {
            Model.ClientDetails objResult = new Model.ClientDetails
            {
                ClientCode = bllBase.String(dr[BllConstants.ClientCode], true),
                Address1 = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.Address1], true), bllBase.String(dr[BllConstants.Add1], true)),
                Address2 = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.Address2], true), bllBase.String(dr[BllConstants.Add2], true)),
                Address3 = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.Address3], true), bllBase.String(dr[BllConstants.Add3], true)),
                City = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.AddressCity], true), bllBase.String(dr[BllConstants.City], true)),
                Country = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.AddressCountry], true), bllBase.String(dr[BllConstants.Country], true)),
                PinCode = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.AddressPin], true), bllBase.String(dr[BllConstants.Pin], true)),

                Telephone1 = bllBase.String(dr[BllConstants.Telephone1], true),
                Mobile = bllBase.String(dr[BllConstants.Mobile], true),
                Fax = bllBase.String(dr[BllConstants.FAX], true),
                Email = bllBase.String(dr[BllConstants.EMailid], true),
                BranchCode = bllBase.String(dr[BllConstants.BranchCode], true),
                CDPCode = bllBase.String(dr[BllConstants.CDPCode], true),
                ClientName = bllBase.String(dr[BllConstants.ClientName], true),
                TermCode = bllBase.String(dr[BllConstants.TerminalCode], true),
                Telephone3 = bllBase.String(dr[BllConstants.Telephone3], true),
                Telephone2 = bllBase.String(dr[BllConstants.Telephone2], true),
                TeamLeader = bllBase.String(dr[BllConstants.TeamLeader], true),
                SubFamily = bllBase.String(dr[BllConstants.SubFamily], true),
                SubGroup = bllBase.String(dr[BllConstants.Subgroup], true),
                FamilyCode = bllBase.String(dr[BllConstants.FamilyCode], true),
                STDNo = bllBase.String(dr[BllConstants.STDNo], true),
                State = SelectIfBlank(bllBase.String(dr[BllConstants.Add1], true), bllBase.String(dr[BllConstants.AddressState], true), bllBase.String(dr[BllConstants.State], true)),
                RelationshipCode = bllBase.String(dr[BllConstants.Relational], true),
                CorrespondenceAddress1 = bllBase.String(dr[BllConstants.Add1], true),
                CorrespondenceAddress2 = bllBase.String(dr[BllConstants.Add2], true),
                CorrespondenceAddress3 = bllBase.String(dr[BllConstants.Add3], true),
                CorrespondenceCity = bllBase.String(dr[BllConstants.City], true),
                CorrespondenceCountry = bllBase.String(dr[BllConstants.Country], true),
                CorrespondencePincode = bllBase.String(dr[BllConstants.Pin], true),
                CorrespondenceState = bllBase.String(dr[BllConstants.State], true),
                DealerCode = bllBase.String(dr[BllConstants.BrkCode], true),
                IntroducerCode = bllBase.String(dr[BllConstants.Introducer], true),
                ISDNo = bllBase.String(dr[BllConstants.ISDNo], true),
                Prefix = bllBase.String(dr[BllConstants.Prefix], true),
                PanGir = bllBase.String(dr[BllConstants.PANGIR], true),
                ReferredBy =bllBase.String(dr[BllConstants.nfaRefNo], true)

            };
            // Any value other than BllConstants.C turns e-confirmation on, including an empty or
            // missing value.
            objResult.isEconfirmation = bllBase.String(dr[BllConstants.EConfirmation], true) != BllConstants.C ? true : false;
            // Convert.ToBoolean throws on DBNull, so this column must always hold a value.
            objResult.isPanAsPassWord = Convert.ToBoolean(dr[BllConstants.ISPANASPASSWORD]);
            // Unlike the fields above, this value is read through BLLConverter rather than
            // bllBase.String.
            objResult.CFINITYFISDOMFLAG = BLLConverter.GetString(dr, BllConstants.CFINITYFISDOMFLAG);
            // The record is built fresh on every call. Its string fields hold what the readers
            // returned and keep no link back to the row.
            return objResult;
        }

        [Serializable]
        private sealed partial class RowMapper
        {
            /// <summary>
            /// These delegate fields are static, so one assignment is seen by every RowMapper and
            /// every thread. Each stays null until some code assigns it, and invoking an unassigned
            /// one throws NullReferenceException. They are public and not readonly, so any code
            /// that can reach this nested class may replace them.
            /// </summary>
            public static Func<DataRow, Model.EmailLogGrid> EmailLogGridMapper;
            /// <summary>
            /// HasPendingEmailPredicate has the same row-to-bool shape as IsClientPayModeValid and
            /// IsExchangeRowPredicate. Only the names keep them apart, so assigning one in place of
            /// another still compiles.
            /// </summary>
            public static Func<DataRow, bool> HasPendingEmailPredicate;
            public static Func<DataRow, Model.SMSSEND> SmsSendMapper;
            public static Func<DataRow, Model.PDFqfoDemat> PdfDematMapper;
            public static Func<DataRow, Model.PDFqfoFin> PdfFinMapper;
            public static Func<DataRow, Model.PayoutDetails> PayoutDetailsMapper;
            /// <summary>
            /// The filters and selectors from HasDueAmountFilter to IsLedgerOpenFilter take a
            /// mapped Model.ClientLedger instead of a DataRow. They work on ledger objects after
            /// mapping, not on raw rows.
            /// </summary>
            public static Func<Model.ClientLedger, bool> HasDueAmountFilter;
            public static Func<Model.ClientLedger, bool> HasCreditFilter;
            public static Func<Model.ClientLedger, bool> IsSettledFilter;
            /// <summary>
            /// LedgerAmountSelector and LedgerBalanceSelector return double, not decimal, so any
            /// total taken through them is done in binary floating point.
            /// </summary>
            public static Func<Model.ClientLedger, double> LedgerAmountSelector;
            public static Func<Model.ClientLedger, double> LedgerBalanceSelector;
            public static Func<Model.ClientLedger, bool> IsLedgerOpenFilter;
            /// <summary>
            /// IsClientPayModeValid with ClientPayModeMapper, and IsExchangeRowPredicate with
            /// ExchangeMasterMapper below, have the shapes of a row filter and mapper for the types
            /// that FillClientPayMode and FillExchangemasterSC build. Those methods filter with
            /// TransactionMode and ValidateInteger inline and do not read these fields.
            /// </summary>
            public static Func<DataRow, bool> IsClientPayModeValid;
            public static Func<DataRow, Model.ClientPayMode> ClientPayModeMapper;
            public static Func<DataRow, bool> IsExchangeRowPredicate;
            public static Func<DataRow, Model.getExchangemaster> ExchangeMasterMapper;
            public static Func<DataRow, Model.BenTransfer> BenTransferMapper;
            /// <summary>
            /// ClientBreakUpMapper produces Model.ClientBreakUpDetails, not Model.ClientBreakUp.
            /// The two are separate model types with different columns, and ToClientBreakUps and
            /// ToClientBreakUpDetails build them separately.
            /// </summary>
            public static Func<DataRow, Model.ClientBreakUpDetails> ClientBreakUpMapper;
            /// <summary>
            /// TurnoverMapper through LedgerBalMapper target the same nine model types that the
            /// FillgetZoom methods build. Those methods map rows inline and do not call these
            /// delegates.
            /// </summary>
            public static Func<DataRow, Model.Turnover> TurnoverMapper;
            public static Func<DataRow, Model.Interest> InterestMapper;
            public static Func<DataRow, Model.Netstock> NetstockMapper;
            public static Func<DataRow, Model.Reldate> ReldateMapper;
            public static Func<DataRow, Model.Spanbreak> SpanbreakMapper;
            public static Func<DataRow, Model.Chargemargin> ChargemarginMapper;
            public static Func<DataRow, Model.OtherthanShares> OtherThanSharesMapper;
            public static Func<DataRow, Model.Collshares> CollsharesMapper;
            public static Func<DataRow, Model.Ledgerbal> LedgerBalMapper;
            public static Func<DataRow, Model.Adhoc> AdhocMapper;
            public static Func<DataRow, Model.BankGuarantee> BankGuaranteeMapper;
            public static Func<DataRow, Model.ExchangeSetup> ExchangeSetupMapper;
            public static Func<DataRow, Model.tblCollateralDet> CollateralDetMapper;
            /// <summary>
            /// Instance is created once, when the type is first initialized, and being readonly it
            /// can never point to another object. The class has no instance fields, so every
            /// instance behaves alike. Static fields are not serialized, so the Serializable
            /// attribute carries none of the delegates.
            /// </summary>
            public static readonly RowMapper Instance = new RowMapper();

            /// <summary>
            /// The constructor does nothing, so creating a RowMapper has no side effects and leaves
            /// the static delegates as they are. A new instance works the same as Instance.
            /// </summary>
            public RowMapper()
            {
            }

            /// <summary>
            /// Every mapped entry starts with the default send status and an empty OptionName,
            /// whatever the row holds.
            /// </summary>
            internal Model.EmailLogGrid MapEmailLogGrid(DataRow dr) => new Model.EmailLogGrid
            {
                CCLIENTCODE = BLLConverter.GetString(dr, BllConstants.ClientCode),
                CCLIENTNAME = BLLConverter.GetString(dr, BllConstants.ClientName),
                CBRANCHCODE = BLLConverter.GetString(dr, BllConstants.BranchCode),
                CSENDSTATUS = BllConstants.DefaultSendStatus,
                OptionName = ""
            };

            /// <summary>
            /// The flag comparison is ordinal and case-sensitive, so a flag in a different case
            /// does not count as on. A mobile number that is only whitespace also fails the check.
            /// </summary>
            internal bool HasSendableMobile(DataRow dr) => BLLConverter.GetString(dr, BllConstants.SmsFlag).Equals(BllConstants.SmsFlagOn) && !string.IsNullOrWhiteSpace(BLLConverter.GetString(dr, BllConstants.MobileNo));

            /// <summary>
            /// A long message is split into two columns of up to 65000 characters each. PadRight
            /// makes sure Substring never runs past the end of a short message. For example, a
            /// 70000-character message gives 65000 characters in CMESSAGE and 5000 in CMESSAGE1.
            /// Text beyond 130000 characters is dropped.
            /// </summary>
            internal Model.SMSSEND MapSmsSend(DataRow dr) => new Model.SMSSEND
            {
                CCLIENTCODE = BLLConverter.GetString(dr, BllConstants.ClientCode),
                CCLIENTNAME = BLLConverter.GetString(dr, BllConstants.ClientName),
                CMOBILE = BLLConverter.GetString(dr, BllConstants.MobileNo),
                CVOUCHERNUMBER = BLLConverter.GetString(dr, BllConstants.VoucherNo),
                CMESSAGE = BLLConverter.GetString(dr, BllConstants.Message).PadRight(65000).Substring(0, 65000).Trim(),
                CMESSAGE1 = BLLConverter.GetString(dr, BllConstants.Message).PadRight(130000).Substring(65000, 65000).Trim()
            };

            /// <summary>
            /// Demat transfer rows use their own client code and name columns, and they take the
            /// primary address columns only, with no fallback to the correspondence address.
            /// </summary>
            internal Model.PDFqfoDemat MapPdfDemat(DataRow dr) => new Model.PDFqfoDemat
            {
                RowId = BLLConverter.GetInt32(dr, BllConstants.RowId),
                ClientCode = BLLConverter.GetString(dr, BllConstants.DematClientCode),
                TRANSFERDATE = BLLConverter.GetDateTime(dr, BllConstants.TransferDate),
                VALLAN = BLLConverter.GetInt32(dr, BllConstants.Vallan),
                COMPCODE = BLLConverter.GetString(dr, BllConstants.CompCode),
                CLIENTNAME = BLLConverter.GetString(dr, BllConstants.DematClientName),
                SHORTSCRIP = BLLConverter.GetString(dr, BllConstants.ShortScrip),
                ISINCODE = BLLConverter.GetString(dr, BllConstants.IsinCode),
                RECQTY = BLLConverter.GetDouble(dr, BllConstants.RecQty),
                GIVQTY = BLLConverter.GetDouble(dr, BllConstants.GivQty),
                SERIAL = BLLConverter.GetInt64(dr, BllConstants.Serial),
                GIVDEPOSITORY = BLLConverter.GetString(dr, BllConstants.GivDepository),
                RECDEPOSITORY = BLLConverter.GetString(dr, BllConstants.RecDepository),
                DPCODE = BLLConverter.GetString(dr, BllConstants.DpCode),
                DPID = BLLConverter.GetString(dr, BllConstants.DpId),
                TRANSFERFLAG = BLLConverter.GetString(dr, BllConstants.TransferFlag),
                BOOKTYPE = BLLConverter.GetString(dr, BllConstants.BookType),
                NDEMATTYPE = BLLConverter.GetInt32(dr, BllConstants.DematType),
                ADDRESS1 = BLLConverter.GetString(dr, BllConstants.Address1),
                ADDRESS2 = BLLConverter.GetString(dr, BllConstants.Address2),
                ADDRESS3 = BLLConverter.GetString(dr, BllConstants.Address3),
                CSTATE = BLLConverter.GetString(dr, BllConstants.AddressState),
                CITY = BLLConverter.GetString(dr, BllConstants.AddressCity),
                PINCODE = BLLConverter.GetInt32(dr, BllConstants.AddressPin),
                COUNTRY = BLLConverter.GetString(dr, BllConstants.AddressCountry)
            };
        }
    }
}
