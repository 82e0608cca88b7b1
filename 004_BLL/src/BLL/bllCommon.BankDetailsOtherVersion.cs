/*
 * Turns rows from dalCommon lookups into model objects for a client's bank accounts, a ledger's
 * default bank, and an exchange's master settings. Each method builds a new dalCommon with
 * UserInfo and maps columns to properties through the String, Int32, Double and DateTime helpers.
 * Columns that may be absent are checked first and given defaults. The bank-detail and exchange
 * lookups return empty objects on any error, while the default-bank lookup lets errors reach the
 * caller.
 */
using System;
using System.Data;
using System.Collections.Generic;

using DAL;
using Model;
using System.Linq;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        /// <summary>
        /// Builds one ClientBankDetails per row. DEFAULTBANK and PREVIOUSDEFAULTBANK always start
        /// at 0. ACTIVE is reduced to a flag: "YES" gives "Y", and any other text gives "N".
        /// </summary>
        public List<ClientBankDetails> GetClientBankDetailsLst(string Display)
        {
            try
            {
                DataTable objDT = new dalCommon(UserInfo).GetClientBankDetails(Display);
                // P_FINYEAR and CUPID are checked against objDT's columns, so a result set without
                // them yields 0 and "" instead of failing. Every other column is read directly,
                // and a missing one throws.
                return objDT.AsEnumerable().Select(objDR => new ClientBankDetails()
                {
                    AccountType = String(objDR["ACCOUNTTYPE"], Is.Required),
                    BankACNo = String(objDR["BANKACNO"], Is.Required),
                    BankCode = String(objDR["BANKCODE"], Is.Required),
                    BankName = String(objDR["BANKNAME"], Is.Required),
                    BranchCode = String(objDR["BRANCHCODE"], Is.Required),
                    FinancialYear = (objDT.Columns.Contains("P_FINYEAR") ? Int32(objDR["P_FINYEAR"]) : 0),
                    MICR = String(objDR["MICRCODE"], Is.Required),
                    Mode = String(objDR["MODE01"], Is.Required),
                    POA = String(objDR["POA"], Is.Required),
                    ProductCode = Int32(objDR["PRODUCTCODE"]),
                    ChequeName = String(objDR["CHEQUENAME"], Is.Required),
                    IFSCCode = String(objDR["IFSCCODE"], Is.Required),
                    BrokTransNo = Int32(objDR["BROK_TRANS_NO"]),
                    DEFAULTBANK = 0,
                    PREVIOUSDEFAULTBANK = 0,
                    CUPID = (objDT.Columns.Contains("CUPID") ? String(objDR["CUPID"], Is.Required) : ""),
                    Active = (String(objDR["ACTIVE"], Is.Required) == "YES" ? "Y" : "N"),
                    cUcccategory = BLLConverter.GetString(objDR, "CUCCCATEGORY"),
                    cOptforupi1 = BLLConverter.GetString(objDR, "COPTFORUPI1"),
                    cPannumber = BLLConverter.GetString(objDR, "CPANNUMBER")
                }).ToList();
            }
            catch (Exception err)
            {
                // Any failure, such as a missing column or a conversion error, ends here. The
                // caller then cannot tell an error apart from a client with no bank rows.
                return new List<ClientBankDetails>();
            }
        }

        /// <summary>
        /// Returns the first default-bank row for the ledger, or null when there are none. Because
        /// Select is lazy and FirstOrDefault stops after one item, at most one row is mapped. The
        /// cheque-number lookup below therefore runs at most once.
        /// </summary>
        public DefaultBankDetails GetDefaultBankID(Ledger objLedger)
        {
            try
            {
                // chequeno comes from the row's LEDGERSERIESCHQNO when the ledger's ccategory is
                // blank or whitespace. Otherwise it comes from lastchequeno, called with this
                // row's BANKCODE and that category.
                return new dalCommon(UserInfo).DefaultBankLst(objLedger).Select(drDefaultBank => new DefaultBankDetails()
                {
                    Bankcode = String(drDefaultBank["BANKCODE"], Is.Required),
                    BankName = String(drDefaultBank["BANKNAME"], Is.Required),
                    SERIESCODE = String(drDefaultBank["SERIESCODE"], Is.Required),
                    chequeno = Double(string.IsNullOrWhiteSpace(objLedger.ccategory) ? drDefaultBank["LEDGERSERIESCHQNO"] : new dalPaymentDeterminationReport(UserInfo).lastchequeno(string.Empty, drDefaultBank["BANKCODE"].ToString(), objLedger.ccategory, 1)),
                    NINCREMENTNUMBER = Double(drDefaultBank["NINCREMENTNUMBER"]),
                    cClientbank = BLLConverter.GetString(drDefaultBank, "cLedgercbclientbank")
                }).FirstOrDefault();
            }
            catch (Exception err)
            {
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            // Not reached: errors from the lookup pass to the caller, and no rows give null.
            return new DefaultBankDetails();
        }

        /// <summary>
        /// Passes the settlement number and type straight to the data layer.
        /// </summary>
        public bool ExistClient(string SettNo, string SettType)
        {
            return new dalCommon(UserInfo).ExistClient(SettNo, SettType);
        }
        /// <summary>
        /// Maps only the first row of the exchange lookup. On an empty table, ToList()[0] throws,
        /// so the catch returns an empty object.
        /// </summary>
        public getExchangemaster GetExchangeMasRecords(string code)
        {
            try
            {
                DataTable objdtExch = new dalCommon(UserInfo).GetExchangeMasInfo(code);
                // Optional columns fall back to defaults: "" or empty for text, 1 for
                // NENTIRESERIES and NNSDLEDPM, today's date for DEXCUTIONDT, and "STT" for
                // CORDERBY. The ?? binds tighter than ?:, so it applies only to the String result.
                return objdtExch.AsEnumerable().Select(objDR => new getExchangemaster()
                {
                    CODE = !objdtExch.Columns.Contains("EXCD_EXCH") ? "" : String(objDR["EXCD_EXCH"], Is.Required) ?? "",
                    OPERATION = !objdtExch.Columns.Contains("EXCD_NAME") ? "" : String(objDR["EXCD_NAME"], Is.Required) ?? "",
                    CSEGMENTPERMITTED = !objdtExch.Columns.Contains("EXCD_PERIOD") ? "" : String(objDR["EXCD_PERIOD"], Is.Required) ?? "",
                    NPREFERENCE = !objdtExch.Columns.Contains("EXCD_EXCH_SEG") ? "" : String(objDR["EXCD_EXCH_SEG"], Is.Required) ?? "",
                    COOWNCODE = objdtExch.Columns.Contains("EXCD_POOLACC") ? String(objDR["EXCD_POOLACC"], Is.Required) : string.Empty,
                    FIBSACCT = objdtExch.Columns.Contains("EXCD_FIBSACCT") ? String(objDR["EXCD_FIBSACCT"], Is.Required) : string.Empty,
                    CSCRIPCODE = objdtExch.Columns.Contains("EXCD_DESIGNATED_SECURITY_CD") ? String(objDR["EXCD_DESIGNATED_SECURITY_CD"], Is.Required) : string.Empty,
                    CSCRIPNAME = objdtExch.Columns.Contains("EXCD_DESIGNATED_SECURITY") ? String(objDR["EXCD_DESIGNATED_SECURITY"], Is.Required) : string.Empty,
                    NENTIRESERIES = objdtExch.Columns.Contains("EXCD_FOR_ENTIRE_RANGE") ? Int32(objDR["EXCD_FOR_ENTIRE_RANGE"]) : 1,
                    NNSDLEDPM = objdtExch.Columns.Contains("EXCD_TRADINGFILEFORMAT") ? Int32(objDR["EXCD_TRADINGFILEFORMAT"]) : 1,
                    DEXCUTIONDT = objdtExch.Columns.Contains("EXCD_EXECDATEFROM") ? DateTime(objDR["EXCD_EXECDATEFROM"]) : System.DateTime.Today,
                    CORDERBY = objdtExch.Columns.Contains("EXCD_ORDERBY") ? String(objDR["EXCD_ORDERBY"], Is.Required) : "STT",
                    NREASONCODE = objdtExch.Columns.Contains("NB_T_ID") ? Int32(objDR["NB_T_ID"]) : 0,
                    NDIRECTCDSLNSDL = objdtExch.Columns.Contains("T_CDSL_NSDL") ? Int32(objDR["T_CDSL_NSDL"]) : 0

                }).ToList()[0];
            }
            catch (Exception err)
            {
                // Returned both on errors and when no row exists.
                return new getExchangemaster();
            }
        }

    }
}
