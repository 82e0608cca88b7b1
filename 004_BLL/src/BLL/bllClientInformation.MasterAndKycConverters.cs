/*
 * Converts query result DataTables into lists of model records for a client's master, brokerage,
 * bank, depository, KYC, nominee and guardian data, one record per row in the table's row order,
 * each built as a LINQ Select over Rows followed by ToList. Columns are read by name through the
 * DataRow indexer, so every listed column must exist on the table or the whole call throws
 * ArgumentException. A NULL cell comes back as DBNull.Value, whose ToString gives an empty string,
 * but a NULL in any column passed to Convert.ToInt32 throws InvalidCastException. Date fields
 * either parse with DateTime.TryParse in the current culture and fall back to null, or stay as
 * text. Converters given an unmask flag send selected PAN values through MaskValue unless the flag
 * is true, and a null table yields an empty list from most converters but null from several.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Model;
using DAL;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Builds one brokerage and turnover code record per row, keeping the table's row order. A
        /// null table gives an empty list, never null.
        /// </summary>
        private List<BrokTurnCodeMasterSC> ConvertToBrokTurnCodes(DataTable dataTable)
        {
            // Starting from an empty list is what makes a null table return an empty list. When
            // the table exists, this instance is discarded and replaced by the ToList result.
            List<BrokTurnCodeMasterSC> brokList = new List<BrokTurnCodeMasterSC>();
            if (dataTable != null)
            {
                // All 24 columns below are read through the indexer, so a table missing any one of
                // them throws ArgumentException before any record is returned. Compcode is the
                // only numeric conversion: if the column arrives as a decimal or double,
                // Convert.ToInt32 rounds to the nearest integer with halves going to the even one,
                // so 12.5 becomes 12 and 13.5 becomes 14.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new BrokTurnCodeMasterSC
                    {
                        Sr_No = row["Sr_No"]?.ToString() ?? "",
                        Compcode = Convert.ToInt32(row["Compcode"]),
                        CompName = row["CompName"]?.ToString() ?? "",
                        TurnCode = row["TurnCode"]?.ToString() ?? "",
                        UcCode = row["UcCode"]?.ToString() ?? "",
                        EffDate = row["EffDate"]?.ToString() ?? "",
                        CmpgCode = row["CmpgCode"]?.ToString() ?? "",
                        TmpgCode = row["TmpgCode"]?.ToString() ?? "",
                        RmpgCode = row["RmpgCode"]?.ToString() ?? "",
                        CmpgUltimateClient = row["CmpgUltimateClient"]?.ToString() ?? "",
                        TmpgUltimateClient = row["TmpgUltimateClient"]?.ToString() ?? "",
                        RmpgUltimateClient = row["RmpgUltimateClient"]?.ToString() ?? "",
                        CmpgInternalAc = row["CmpgInternalAc"]?.ToString() ?? "",
                        TmpgInternalAc = row["TmpgInternalAc"]?.ToString() ?? "",
                        RmpgInternalAc = row["RmpgInternalAc"]?.ToString() ?? "",
                        CmpgRelatedParty = row["CmpgRelatedParty"]?.ToString() ?? "",
                        TmpgRelatedParty = row["TmpgRelatedParty"]?.ToString() ?? "",
                        RmpgRelatedParty = row["RmpgRelatedParty"]?.ToString() ?? "",
                        CmpgSourceOfBussiness = row["CmpgSourceOfBussiness"]?.ToString() ?? "",
                        TmpgSourceOfBussiness = row["TmpgSourceOfBussiness"]?.ToString() ?? "",
                        RmpgSourceOfBussiness = row["RmpgSourceOfBussiness"]?.ToString() ?? "",
                        UserName = row["UserName"]?.ToString() ?? "",
                        CreatedOn = row["CreatedOn"]?.ToString() ?? "",
                        IPAddress = row["IPAddress"]?.ToString() ?? ""
                    }).ToList();
            }
            // Select and ToList walk Rows in sequence, so the list order matches the table's row
            // order, and a table with no rows gives an empty list rather than null.
            return brokList;
        }

        /// <summary>
        /// One extra-code record per row, in table order. A null table gives an empty list.
        /// </summary>
        private List<BrokExtraCodeMasterSC> ConvertToBrokExtraCodes(DataTable dataTable)
        {
            // Same fallback as the turnover converter: the list is empty, never null, when no
            // table is passed.
            List<BrokExtraCodeMasterSC> brokList = new List<BrokExtraCodeMasterSC>();
            if (dataTable != null)
            {
                // CompCode is looked up with a capital C. DataColumnCollection falls back to a
                // case-insensitive match when no exact name exists, so a column named Compcode
                // also satisfies it. EFactor is copied as text, so any arithmetic on the factor
                // needs a parse by the caller.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new BrokExtraCodeMasterSC
                    {
                        Sr_No = row["Sr_No"]?.ToString() ?? "",
                        Compcode = Convert.ToInt32(row["CompCode"]),
                        CompName = row["CompName"]?.ToString() ?? "",
                        ECode = row["ECode"]?.ToString() ?? "",
                        EFactor = row["EFactor"]?.ToString() ?? "",
                        EffectiveDate = row["EffectiveDate"]?.ToString() ?? ""
                    }).ToList();
            }
            // Returns either the empty starting list or one BrokExtraCodeMasterSC per row.
            return brokList;
        }


        /// <summary>
        /// Builds the search result rows. chkunmask decides whether the PAN is shown in full.
        /// </summary>
        private List<getSearchData> ConvertToSearchData(DataTable dataTable, bool chkunmask)
        {
            // This list stays null when dataTable is null, unlike the brokerage converters, which
            // return an empty list. Callers must check for null before enumerating.
            List<getSearchData> brokList = null;
            // The mapping runs only for a non-null table. Otherwise the null assigned above is
            // what the caller receives.
            if (dataTable != null)
            {
                // When chkunmask is false, the PAN text is handed to MaskValue, and a NULL PAN
                // reaches it as an empty string, not null. familypan, UAckNo and the other fields
                // are copied as stored whatever the flag is.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new getSearchData
                    {
                        clientcode = row["clientcode"]?.ToString() ?? "",
                        longname = row["longname"]?.ToString() ?? "",
                        pan_no = chkunmask ? row["pan_no"]?.ToString() ?? "" : MaskValue(row["pan_no"]?.ToString() ?? ""),
                        familypan = row["familypan"]?.ToString() ?? "",
                        UAckNo = row["UAckNo"]?.ToString() ?? "",
                        BseCode = row["BseCode"]?.ToString() ?? "",
                        Address = row["Address"]?.ToString() ?? ""
                    }).ToList();
            }
            // The result is null, an empty list for a table without rows, or one getSearchData per
            // row.
            return brokList;
        }
        /// <summary>
        /// Maps the client bank account rows. Plain .ToString() is used without ?., so a NULL cell
        /// still yields an empty string via DBNull, but Compcode must be non-NULL.
        /// </summary>
        private List<CLDetMasterSC> ConvertToClDetails(DataTable dataTable)
        {
            // Returns null, not an empty list, for a null table. An empty table still yields an
            // empty list.
            List<CLDetMasterSC> brokList = null;

            if (dataTable != null)
            {
                // Convert.ToInt32 on a DBNull Compcode throws InvalidCastException. Because ToList
                // runs the whole projection inside this call, one bad row aborts the conversion
                // and no partial list is returned. AccNo, MICR and IFSC are copied as stored,
                // since this converter takes no unmask flag.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new CLDetMasterSC
                    {
                        Sr_No = row["Sr_No"].ToString(),
                        Compcode = Convert.ToInt32(row["Compcode"]),
                        CLIENTCODE = row["CLIENTCODE"].ToString(),
                        ClientBankCode = row["ClientBankCode"].ToString(),
                        BankName = row["BankName"].ToString(),
                        AccNo = row["AccNo"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        BankAddress = row["BankAddress"].ToString(),
                        MICR = row["MICR"].ToString(),
                        IFSC = row["IFSC"].ToString(),
                        AccountType = row["AccountType"].ToString()
                    }).ToList();
            }

            // A non-null result holds exactly one CLDetMasterSC per table row, in table order.
            return brokList;
        }
        /// <summary>
        /// Maps the ISIN rows for a scrip. CompCode must be non-NULL, or Convert.ToInt32 throws.
        /// </summary>
        private List<ISINDetailScripwise> ConvertToIsinDetails(DataTable dataTable)
        {
            // Returns null for a null table and an empty list for a table with no rows.
            List<ISINDetailScripwise> brokList = null;
            if (dataTable != null)
            {
                // ISINCode is copied verbatim, with no trimming or format check. Sr_No, UserName,
                // CreatedOn and IPAddress stay as the text the query returns.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new ISINDetailScripwise
                    {
                        Sr_No = row["Sr_No"].ToString(),
                        CompCode = Convert.ToInt32(row["CompCode"]),
                        ISINCode = row["ISINCode"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString()
                    }).ToList();
            }
            // The caller must tell null, meaning no table, apart from an empty list, meaning a
            // table with no ISIN rows.
            return brokList;

        }
        /// <summary>
        /// Def_Dp, like Compcode, goes through Convert.ToInt32, so both must be non-NULL in every
        /// row. A numeric string such as "1" converts to 1, while non-numeric text throws
        /// FormatException from the underlying parse.
        /// </summary>
        private List<CLDetMasterSC> ConvertToClDetailsAlternate(DataTable dataTable)
        {
            // Returns null for a null table. The same CLDetMasterSC type is filled with DP columns
            // here instead of the bank columns used by ConvertToClDetails, so the fields not read
            // here keep their defaults.
            List<CLDetMasterSC> brokList = null;

            if (dataTable != null)
            {
                // Each row is mapped on its own, with no rule across rows. Def_Dp is stored as
                // read, so any integer the query returns ends up on the record unchanged.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new CLDetMasterSC
                    {
                        Sr_No = row["Sr_No"].ToString(),
                        Compcode = Convert.ToInt32(row["Compcode"]),
                        CLIENTCODE = row["CLIENTCODE"].ToString(),
                        DPType = row["DPType"].ToString(),
                        DPId = row["DPId"].ToString(),
                        CltDpId = row["CltDpId"].ToString(),
                        Def_Dp = Convert.ToInt32(row["Def_Dp"]),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        SETTACCTYPE = row["SETTACCTYPE"].ToString()
                    }).ToList();
            }

            // Returns null for a null table, otherwise the mapped list, which is empty when the
            // table has no rows.
            return brokList;
        }
        #region "ClientInformation"
        /// <summary>
        /// Public entry point that builds the client master records. lbUnmask controls whether the
        /// main PAN is returned in full. A null table gives an empty list.
        /// </summary>
        public List<ClientInformationSC> FillClientMasterSC(DataTable vDataTable, bool lbUnmask)
        {
            // Empty list for a null table. Otherwise it is replaced wholesale by the mapped list,
            // so callers can enumerate without a null check.
            List<ClientInformationSC> brokList = new List<ClientInformationSC>();
            // Declared as a typed null so that the conditional expressions for the date fields
            // below have type DateTime?.
            DateTime? DateValue = null;
            // For StartDate and AccOpenDate, a DateTime cell is turned into text by ToString and
            // read back by TryParse, both in the current culture, so the value round-trips. A NULL
            // cell gives an empty string, TryParse fails, and the property becomes null through
            // DateValue rather than DateTime.MinValue.
            if (vDataTable != null)
            {
                // Each ClientInformationSC gets its KRADETAILS from the KRA columns of its own
                // row. The KRA columns must therefore sit on the same result table as the client
                // columns.
                brokList = vDataTable.Rows.Cast<DataRow>()
                    .Select(row => new ClientInformationSC
                    {
                        Dirshare = bln(row["Dirshare"]),
                        MarketAut = bln(row["MarketAut"]),
                        Sr_No = row["Sr_No"].ToString(),
                        StartDate = DateTime.TryParse(row["StartDate"].ToString(), out var startDate) ? startDate : DateValue,
                        AccOpenDate = DateTime.TryParse(row["AccOpenDate"].ToString(), out var accOpenDate) ? accOpenDate : DateValue,
                        LONGNAME = row["LONGNAME"].ToString(),
                        CLIENTCODE = row["CLIENTCODE"].ToString(),
                        CatagoryCode = row["CatagoryCode"].ToString(),
                        CatagoryDesc = row["CatagoryDesc"].ToString(),
                        SUB_BROKER = row["SUB_BROKER"].ToString(),
                        BANK_NAME = row["BANK_NAME"].ToString(),
                        ACC_NO = row["ACC_NO"].ToString(),
                        Acc_Emailid = row["Acc_Emailid"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        stat = row["stat"].ToString(),
                        Address1 = row["Address1"].ToString(),
                        Address2 = row["Address2"].ToString(),
                        Address3 = row["Address3"].ToString(),
                        City = row["City"].ToString(),
                        State = row["State"].ToString(),
                        Pincode = row["Pincode"].ToString(),
                        Country = row["Country"].ToString(),
                        Telephone1 = row["Telephone1"].ToString(),
                        Telephone2 = row["Telephone2"].ToString(),
                        FAX = row["FAX"].ToString(),
                        marketType = row["marketType"].ToString(),
                        BANKADD1 = row["BANKADD1"].ToString(),
                        BANKADD2 = row["BANKADD2"].ToString(),
                        BANKADD3 = row["BANKADD3"].ToString(),
                        Repoflag = row["Repoflag"].ToString(),
                        Exemptremark = row["Exemptremark"].ToString(),
                        EMAILID = row["EMAILID"].ToString(),
                        MOBILE_PAGER = row["MOBILE_PAGER"].ToString(),
                        PAN_NO = lbUnmask ? row["PAN_NO"].ToString() : MaskValue(row["PAN_NO"].ToString()),
                        UAckNo = row["UAckNo"].ToString(),
                        BseCode = row["BseCode"].ToString(),
                        Email_cc = row["Email_cc"].ToString(),
                        clienttype = row["clienttype"].ToString(),
                        ReferredBy = row["ReferredBy"].ToString(),
                        ForotherCompanyrepresentativeName = row["ForotherCompanyrepresentativeName"].ToString(),
                        KYCMode = row["KYCMode"].ToString(),
                        TradingId = row["TradingId"].ToString(),
                        BranchCode = row["BranchCode"].ToString(),
                        BranchName = row["BranchName"].ToString(),
                        AddressLine1 = row["AddressLine1"].ToString(),
                        AddressLine2 = row["AddressLine2"].ToString(),
                        AddressLine3 = row["AddressLine3"].ToString(),
                        StateCode = row["StateCode"].ToString(),
                        StateName = row["StateName"].ToString(),
                        CityCode = row["CityCode"].ToString(),
                        CityName = row["CityName"].ToString(),
                        PinCode = row["PinCode"].ToString(),
                        PAN = row["PAN"].ToString(),
                        GSTSTATECODE = row["GSTSTATECODE"].ToString(),
                        ISOCOUNTRYCODE = row["ISOCOUNTRYCODE"].ToString(),
                        ISOCOUNTRYName = row["ISOCOUNTRYName"].ToString(),
                        ModeOfHolding = row["ModeOfHolding"].ToString(),
                        ModeOfHoldingFetchingSEBI = row["ModeOfHoldingFetchingSEBI"].ToString(),
                        ContactPerson = row["ContactPerson"].ToString(),
                        Remarks = row["Remarks"].ToString(),
                        ResidencialCode = row["ResidencialCode"].ToString(),
                        ResidencialDesc = row["ResidencialDesc"].ToString(),
                        OccupationCode = row["OccupationCode"].ToString(),
                        OccupationDesc = row["OccupationDesc"].ToString(),
                        ClientInformation = row["ClientInformation"].ToString(),
                        Turnover = row["Turnover"].ToString(),
                        CreditRating = row["CreditRating"].ToString(),
                        SettlementFreq = row["SettlementFreq"].ToString(),
                        PMSAlo = row["PMSAlo"].ToString(),
                        AccLock = row["AccLock"].ToString(),
                        GatewayBrokerageBanks = row["GatewayBrokerageBanks"].ToString(),
                        ActInstructionsNotes = row["ActInstructionsNotes"].ToString(),
                        ActMandateExpDt = row["ActMandateExpDt"].ToString(),
                        ActMandateRemarks = row["ActMandateRemarks"].ToString(),
                        KRADETAILS = new List<KraClientDetailsIISC>
                        {
                            new KraClientDetailsIISC
                            {
                                // The KRA list always has exactly one entry per client, even when
                                // all four KRA cells are NULL, in which case each KRA field is an
                                // empty string.
                                KRAFlag = row["KRAFlag"].ToString(),
                                KRAStatus = row["KRAStatus"].ToString(),
                                KRARemarks = row["KRARemarks"].ToString(),
                                KRAResult = row["KRAResult"].ToString()
                            }
                        }
                    }).ToList();
            }
            // PAN_NO is masked unless lbUnmask is true, yet the PAN column read from the same row
            // is returned as stored, so both properties matter when the record is shown.
            return brokList;
        }

        /// <summary>
        /// Only KraMaintenance is read. The other members of KraClientDetailsSC keep their
        /// defaults. A null table gives an empty list.
        /// </summary>
        public List<KraClientDetailsSC> FillKRADetailsISC(DataTable vDataTable)
        {
            // A null table gives an empty list. Otherwise the list holds one KraClientDetailsSC
            // per row.
            List<KraClientDetailsSC> brokList = new List<KraClientDetailsSC>();
            DateTime? DateValue = null;
            if (vDataTable != null)
            {
                // Only the KraMaintenance column has to exist on the table. Any other columns are
                // ignored, and a NULL cell gives an empty string.
                brokList = vDataTable.Rows.Cast<DataRow>()
                    .Select(row => new KraClientDetailsSC
                    {
                        KraMaintenance = row["KraMaintenance"].ToString(),
                    }).ToList();
            }
            // Returns the empty starting list or the mapped one, never null.
            return brokList;
        }

        /// <summary>
        /// One KRA entry per row of the given table. FillClientMasterSC builds its KRA entries
        /// from each client row directly.
        /// </summary>
        private List<KraClientDetailsIISC> ConvertToKraDetailsII(DataTable dataTable)
        {
            // Never null: an absent table yields this empty list.
            List<KraClientDetailsIISC> brokList = new List<KraClientDetailsIISC>();
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // Reads the same four KRA columns that FillClientMasterSC reads, but the number of
                // entries follows the number of rows here, so an empty table gives no entries
                // instead of one.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new KraClientDetailsIISC
                    {
                        KRAFlag = row["KRAFlag"].ToString(),
                        KRAStatus = row["KRAStatus"].ToString(),
                        KRARemarks = row["KRARemarks"].ToString(),
                        KRAResult = row["KRAResult"].ToString()
                    }).ToList();
            }
            // One KraClientDetailsIISC per row, in table order.
            return brokList;
        }
        /// <summary>
        /// lbUnmask is not read in this method, so every bank field, including the account number,
        /// is copied as stored.
        /// </summary>
        private List<BankDetailsSC> ConvertToBankDetails(DataTable dataTable, bool lbUnmask)
        {
            // An empty list is returned when no table is given.
            List<BankDetailsSC> brokList = new List<BankDetailsSC>();
            if (dataTable != null)
            {
                // BankStartDate casts null to DateTime? inline, so an unparsable or NULL cell
                // gives null. DPSegAcFlag is the only numeric conversion, so a NULL there throws
                // InvalidCastException while NULL text columns become empty strings. IssuingMobNo
                // and IssuingMpin are copied as stored.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new BankDetailsSC
                    {
                        BankCurrencyCode = row["BankCurrencyCode"].ToString(),
                        BankSegmentCode = row["BankSegmentCode"].ToString(),
                        BankStartDate = DateTime.TryParse(row["BankStartDate"].ToString(), out var bankStartDate) ? bankStartDate : (DateTime?)null,
                        BankName = row["BankName"].ToString(),
                        BankAccNo = row["BankAccNo"].ToString(),
                        BankAccType = row["BankAccType"].ToString(),
                        BankAdd1 = row["BankAdd1"].ToString(),
                        BankAdd2 = row["BankAdd2"].ToString(),
                        BankAdd3 = row["BankAdd3"].ToString(),
                        BankMICR = row["BankMICR"].ToString(),
                        BankIFSC = row["BankIFSC"].ToString(),
                        BankModeofOperation = row["BankModeofOperation"].ToString(),
                        Default_Bank = row["Default_Bank"].ToString(),
                        FileCompleted = row["FileCompleted"].ToString(),
                        CopyofCheque = row["CopyofCheque"].ToString(),
                        CopyEBA = row["CopyEBA"].ToString(),
                        DPSegAcFlag = Convert.ToInt32(row["DPSegAcFlag"]),
                        Sr_No = row["Sr_No"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        IssuingMobNo = row["IssuingMobNo"].ToString(),
                        IssuingMpin = row["IssuingMpin"].ToString(),
                    }).ToList();
            }
            // Returns one BankDetailsSC per row, or the empty list for a null table.
            return brokList;
        }
        /// <summary>
        /// DPStartDate is kept as the raw text of the cell rather than parsed, so its format is
        /// whatever the query returns.
        /// </summary>
        private List<DPDetailsSC> ConvertToDpDetails(DataTable dataTable)
        {
            // Never null: a missing table gives this empty list.
            List<DPDetailsSC> brokList = new List<DPDetailsSC>();
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // Def_Dp is the only converted column, so a NULL Def_Dp in any row fails the whole
                // call, while NULLs elsewhere become empty strings. DPId, CltDpId and DPIDNo are
                // three separate columns and must all exist.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new DPDetailsSC
                    {
                        DPSegCode = row["DPSegCode"].ToString(),

                        DPStartDate = row["DPStartDate"].ToString(),
                        DPType = row["DPType"].ToString(),
                        DPIDNo = row["DPIDNo"].ToString(),
                        DPId = row["DPId"].ToString(),
                        CltDpId = row["CltDpId"].ToString(),
                        Def_Dp = Convert.ToInt32(row["Def_Dp"]),
                        Sr_No = row["Sr_No"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        IssuingMpin = row["IssuingMpin"].ToString(),
                        IssuingMobNo = row["IssuingMobNo"].ToString(),
                        SETTACCTYPE = row["SETTACCTYPE"].ToString(),
                        DPState = row["DPState"].ToString(),
                        ModeOfholding = row["ModeOfholding"].ToString()
                    }).ToList();
            }
            // One DPDetailsSC per row, in table order.
            return brokList;
        }
        /// <summary>
        /// Every field is copied as text, including the registration dates and limits. No parsing
        /// happens here, so bad values pass through unchanged.
        /// </summary>
        private List<BankandDpOtherDetailsSC> ConvertToBankAndDpOtherDetails(DataTable dataTable)
        {
            // An absent table yields this empty list.
            List<BankandDpOtherDetailsSC> brokList = new List<BankandDpOtherDetailsSC>();
            if (dataTable != null)
            {
                // All 35 columns below must exist on the table. Nothing is converted, so a missing
                // column is the only thing here that can throw, and any NULL just becomes an empty
                // string. The PAN and custodian account number take no unmask flag and are copied
                // as stored.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new BankandDpOtherDetailsSC
                    {
                        AuthorizedPerson = row["AuthorizedPerson"].ToString(),
                        DRFCheque = row["DRFCheque"].ToString(),
                        Retail = row["Retail"].ToString(),
                        FinInstitution = row["FinInstitution"].ToString(),
                        PMSReg = row["PMSReg"].ToString(),
                        PMSRegNo = row["PMSRegNo"].ToString(),
                        PMSRegDt = row["PMSRegDt"].ToString(),
                        MFReg = row["MFReg"].ToString(),
                        MFRegNo = row["MFRegNo"].ToString(),
                        MFRegDt = row["MFRegDt"].ToString(),
                        FIIReg = row["FIIReg"].ToString(),
                        FIIRegNo = row["FIIRegNo"].ToString(),
                        FIIRegDt = row["FIIRegDt"].ToString(),
                        MarginShortfall = row["MarginShortfall"].ToString(),
                        TradingLimit = row["TradingLimit"].ToString(),
                        ObligationRelease = row["ObligationRelease"].ToString(),
                        MarginType = row["MarginType"].ToString(),
                        SubscriptionType = row["SubscriptionType"].ToString(),
                        PAN = row["PAN"].ToString(),
                        BranchMICR = row["BranchMICR"].ToString(),
                        BranchCode = row["BranchCode"].ToString(),
                        CustodianBankCode = row["CustodianBankCode"].ToString(),
                        CustodianBranchCode = row["CustodianBranchCode"].ToString(),
                        CustodianAccNo = row["CustodianAccNo"].ToString(),
                        CustodianIFSC = row["CustodianIFSC"].ToString(),
                        BusinessType = row["BusinessType"].ToString(),
                        FIICategory = row["FIICategory"].ToString(),
                        FIIDate = row["FIIDate"].ToString(),
                        AccRemarks = row["AccRemarks"].ToString(),
                        AccountSource = row["AccountSource"].ToString(),
                        AutoPoolAccount = row["AutoPoolAccount"].ToString(),
                        AutoPoolConstant = row["AutoPoolConstant"].ToString(),
                        AutoPoolAccno = row["AutoPoolAccno"].ToString(),
                        AutoPoolNclCustCode = row["AutoPoolNclCustCode"].ToString(),
                        DefSettlementSeg = row["DefSettlementSeg"].ToString(),

                    }).ToList();
            }
            // Returns one BankandDpOtherDetailsSC per row.
            return brokList;
        }
        /// <summary>
        /// Compcode is the only column converted to a number. A NULL value there throws, while
        /// every other column may be NULL.
        /// </summary>
        private List<InstitutionalParameterSC> ConvertToInstitutionalParameters(DataTable dataTable)
        {
            // Empty, never null, when no table is passed.
            List<InstitutionalParameterSC> brokList = new List<InstitutionalParameterSC>();
            if (dataTable != null)
            {
                // Display_order is kept as text, so sorting these records by it compares strings:
                // "10" sorts before "9". The rest of the text columns, including ISOCOUNTRYCODE
                // and STDCODE, are copied unchecked.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new InstitutionalParameterSC
                    {
                        RCODE = row["RCODE"].ToString(),
                        RDESC = row["RDESC"].ToString(),
                        Display_order = row["Display_order"].ToString(),
                        Compcode = Convert.ToInt32(row["Compcode"]),
                        Sr_No = row["Sr_No"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString(),
                        ISOCOUNTRYCODE = row["ISOCOUNTRYCODE"].ToString(),
                        RESIDENTIALSTATUS = row["RESIDENTIALSTATUS"].ToString(),
                        STDCODE = row["STDCODE"].ToString(),
                        MCXEXCHANGE = row["MCXEXCHANGE"].ToString()
                    }).ToList();
            }
            // One InstitutionalParameterSC per row, in table order.
            return brokList;
        }

        /// <summary>
        /// All contract dates and amounts are kept as text. Callers doing date or price arithmetic
        /// must parse them themselves.
        /// </summary>
        private List<ContractParameterSC> ConvertToContractParameters(DataTable dataTable)
        {
            // A null table gives this empty list.
            List<ContractParameterSC> brokList = new List<ContractParameterSC>();
            if (dataTable != null)
            {
                // The 13 columns below must all exist, and each NULL becomes an empty string.
                // WeightPerLot and TotalPriceWORegnFees stay text like the dates, so two values
                // such as "5.0" and "5" compare unequal as strings.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new ContractParameterSC
                    {
                        AssetDescription = row["AssetDescription"].ToString(),
                        WeightUnit = row["WeightUnit"].ToString(),
                        WeightPerLot = row["WeightPerLot"].ToString(),
                        FulfillmentCompanyHeld = row["FulfillmentCompanyHeld"].ToString(),
                        TenderPeriodStart = row["TenderPeriodStart"].ToString(),
                        TenderPeriodEnd = row["TenderPeriodEnd"].ToString(),
                        DeliveryPeriodStart = row["DeliveryPeriodStart"].ToString(),
                        DeliveryPeriodEnd = row["DeliveryPeriodEnd"].ToString(),
                        DeliveryPeriodNPS = row["DeliveryPeriodNPS"].ToString(),
                        TotalPriceWORegnFees = row["TotalPriceWORegnFees"].ToString(),
                        OptionPremiumPolicy = row["OptionPremiumPolicy"].ToString(),
                        ExcerciseStartDate = row["ExcerciseStartDate"].ToString(),
                        ExcerciseEndDate = row["ExcerciseEndDate"].ToString(),
                    }).ToList();
            }
            // Returns one ContractParameterSC per row, in the table's order.
            return brokList;
        }

        /// <summary>
        /// The nominee PAN follows lbUnmask; the other nominee and minor identity fields are
        /// copied as stored.
        /// </summary>
        private List<MinorandNomineeDetailsSC> ConvertToMinorAndNomineeDetails(DataTable dataTable, bool lbUnmask)
        {
            // Never null: a missing table gives this empty list.
            List<MinorandNomineeDetailsSC> brokList = new List<MinorandNomineeDetailsSC>();
            // Null fallback shared by MINORAGEUPTO, MINORDOB and DOC_EXPIRE_DATE. On failure
            // TryParse leaves DateTime.MinValue in its out variable, and this local keeps that
            // value from reaching the record.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // IsNullOrEmpty catches a NULL NOMINEE_HOLDING because DBNull's ToString is an
                // empty string, giving 0. A value such as 12.3456 is formatted as "12.35" and
                // converted back, so the stored holding is 12.35. Both steps use the current
                // culture, and non-numeric text throws FormatException. NomineeSharePercentage, by
                // contrast, stays text.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new MinorandNomineeDetailsSC
                    {
                        Minor = bln(row["Minor"]),
                        NOMINEE_HOLDING = string.IsNullOrEmpty(row["NOMINEE_HOLDING"].ToString()) ? 0 : Convert.ToDecimal(Convert.ToDecimal(row["NOMINEE_HOLDING"]).ToString("0.00")),
                        MINORAGEUPTO = DateTime.TryParse(row["MINORAGEUPTO"].ToString(), out var MINORAGEUPTO) ? MINORAGEUPTO : DateValue,
                        MINORDOB = DateTime.TryParse(row["MINORDOB"].ToString(), out var minorDOB) ? minorDOB : DateValue,
                        NomineePAN = lbUnmask ? row["NomineePAN"]?.ToString() : MaskValue(row["NomineePAN"]?.ToString()),
                        PinCode = row["PinCode"]?.ToString(),
                        MobileNo = row["MobileNo"]?.ToString(),
                        EmailAddress = row["EmailAddress"]?.ToString(),
                        NomineeAdd1 = row["NomineeAdd1"]?.ToString(),
                        NomineeAdd2 = row["NomineeAdd2"]?.ToString(),
                        NomineeAdd3 = row["NomineeAdd3"]?.ToString(),
                        NomineeCity = row["NomineeCity"]?.ToString(),
                        NomineeState = row["NomineeState"]?.ToString(),
                        NomineeCountry = row["NomineeCountry"]?.ToString(),
                        NomineeSharePercentage = row["NomineeSharePercentage"]?.ToString(),
                        GuardianType = row["GuardianType"]?.ToString(),
                        PASSPORTNO = row["PASSPORTNO"]?.ToString(),
                        PASSPORT_VALIDTILL = row["PASSPORT_VALIDTILL"]?.ToString(),
                        RATION_CARD = row["RATION_CARD"]?.ToString(),
                        VOTERSID = row["VOTERSID"]?.ToString(),
                        DRIVING_LICENCE_VALIDTILL = row["DRIVING_LICENCE_VALIDTILL"]?.ToString(),
                        UIDNO = row["UIDNO"]?.ToString(),
                        DOCTYPE = row["DOCTYPE"]?.ToString(),
                        DOC_ISSUE_COUNTRY = row["DOC_ISSUE_COUNTRY"]?.ToString(),
                        DOC_EXPIRE_DATE = DateTime.TryParse(row["DOC_EXPIRE_DATE"].ToString(), out var DOCEXPIREDATE) ? DOCEXPIREDATE : DateValue,
                        NRIVISANO = row["NRIVISANO"]?.ToString(),
                        NREGAJOBCARDNO = row["NREGAJOBCARDNO"]?.ToString(),
                        NPR_RECNO = row["NPR_RECNO"].ToString(),
                        Sr_No = row["Sr_No"]?.ToString()
                    }).ToList();
            }
            // One MinorandNomineeDetailsSC per row, with the nominee PAN masked unless lbUnmask is
            // true.
            return brokList;
        }
        /// <summary>
        /// Only the nomination date and document expiry date are parsed into DateTime?; the other
        /// dates stay text. lbUnmask is not read.
        /// </summary>
        private List<SecondndNomineeDetailsSC> ConvertToSecondNomineeDetails(DataTable dataTable, bool lbUnmask)
        {
            // Empty, never null, for a null table.
            List<SecondndNomineeDetailsSC> brokList = new List<SecondndNomineeDetailsSC>();
            // Null fallback for the two dates parsed below, so an unparsable or NULL date gives
            // null rather than DateTime.MinValue.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // SecondNomineeHoldingPer stays text, unlike the first nominee's holding, which
                // becomes a two-decimal number. No PAN column is part of this record.
                // SecondPassport_Validtill and SecondDriving_License_Validtill remain text, while
                // SecondNomineeDate and SecondDocExpiryDate are parsed.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new SecondndNomineeDetailsSC
                    {
                        SecondNomineeName = row["SecondNomineeName"]?.ToString(),
                        SecondNomineeRel = row["SecondNomineeRel"]?.ToString(),
                        SecondNomineeDate = DateTime.TryParse(row["SecondNomineeDate"].ToString(), out var SecondNomineeDate) ? SecondNomineeDate : DateValue,
                        SecondNomineeHoldingPer = row["SecondNomineeHoldingPer"]?.ToString(),
                        SecondGstate = row["SecondGstate"]?.ToString(),
                        SecondaddrType = row["SecondaddrType"]?.ToString(),
                        SecondAddr1 = row["SecondAddr1"]?.ToString(),
                        SecondAddr2 = row["SecondAddr2"]?.ToString(),
                        SecondAddr3 = row["SecondAddr3"]?.ToString(),
                        SecondCity = row["SecondCity"]?.ToString(),
                        SecondCountry = row["SecondCountry"]?.ToString(),
                        SecondPincode = row["SecondPincode"]?.ToString(),
                        SecondMob = row["SecondMob"]?.ToString(),
                        SecondEmail = row["SecondEmail"]?.ToString(),
                        SecondGuardianType = row["SecondGuardianType"]?.ToString(),
                        SecondPassport = row["SecondPassport"]?.ToString(),
                        SecondPassport_Validtill = row["SecondPassport_Validtill"]?.ToString(),
                        SecondRationCard = row["SecondRationCard"]?.ToString(),
                        SecondVoterid = row["SecondVoterid"]?.ToString(),
                        SecondDriving_License_Validtill = row["SecondDriving_License_Validtill"]?.ToString(),
                        SecondUID = row["SecondUID"]?.ToString(),
                        SecondDocType = row["SecondDocType"]?.ToString(),
                        SecondDocUIssueCountry = row["SecondDocUIssueCountry"]?.ToString(),
                        SecondDocExpiryDate = DateTime.TryParse(row["SecondDocExpiryDate"].ToString(), out var SecondDocExpiryDate) ? SecondDocExpiryDate : DateValue,
                        SecondNRIVisa = row["SecondNRIVisa"]?.ToString(),
                        SecondNREGACardNo = row["SecondNREGACardNo"]?.ToString(),
                        SecondNPR_RECNO = row["SecondNPR_RECNO"]?.ToString(),
                    }).ToList();
            }
            // Returns one SecondndNomineeDetailsSC per row.
            return brokList;
        }
        /// <summary>
        /// ThirdDocExpiryDate stays text here, whereas the second nominee's expiry date is parsed
        /// into DateTime?. Consumers must handle the two shapes differently.
        /// </summary>
        private List<ThirdNomineeDetailsSC> ConvertToThirdNomineeDetails(DataTable dataTable, bool lbUnmask)
        {
            // An absent table yields this empty list.
            List<ThirdNomineeDetailsSC> brokList = new List<ThirdNomineeDetailsSC>();
            // Null fallback for ThirdNomineeDate, the only date in this record that is parsed.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // All 27 columns below must exist on the table. ThirdNomineeHoldingPer and both
                // validity dates stay as text, and a NULL cell gives an empty string.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new ThirdNomineeDetailsSC
                    {
                        ThirdNomineeName = row["ThirdNomineeName"]?.ToString(),
                        ThirdNomineeDate = DateTime.TryParse(row["ThirdNomineeDate"].ToString(), out var ThirdNomineeDate) ? ThirdNomineeDate : DateValue,
                        ThirdNomineeRel = row["ThirdNomineeRel"]?.ToString(),
                        ThirdNomineeHoldingPer = row["ThirdNomineeHoldingPer"]?.ToString(),
                        ThirdGstate = row["ThirdGstate"]?.ToString(),
                        ThirdAddrType = row["ThirdAddrType"]?.ToString(),
                        ThirdAddr1 = row["ThirdAddr1"]?.ToString(),
                        ThirdAddr2 = row["ThirdAddr2"]?.ToString(),
                        ThirdAddr3 = row["ThirdAddr3"]?.ToString(),
                        ThirdCity = row["ThirdCity"]?.ToString(),
                        ThirdCountry = row["ThirdCountry"]?.ToString(),
                        ThirdPincode = row["ThirdPincode"]?.ToString(),
                        ThirdMob = row["ThirdMob"]?.ToString(),
                        ThirdEmail = row["ThirdEmail"]?.ToString(),
                        ThirdGuardianType = row["ThirdGuardianType"]?.ToString(),
                        ThirdPassport = row["ThirdPassport"]?.ToString(),
                        ThirdPassport_Validtill = row["ThirdPassport_Validtill"]?.ToString(),
                        ThirdRationCard = row["ThirdRationCard"]?.ToString(),
                        ThirdVoterid = row["ThirdVoterid"]?.ToString(),
                        ThirdDriving_License_Validtill = row["ThirdDriving_License_Validtill"]?.ToString(),
                        ThirdUID = row["ThirdUID"]?.ToString(),
                        ThirdDocType = row["ThirdDocType"]?.ToString(),
                        ThirdDocUIssueCountry = row["ThirdDocUIssueCountry"]?.ToString(),
                        ThirdDocExpiryDate = row["ThirdDocExpiryDate"]?.ToString(),
                        ThirdNRIVisa = row["ThirdNRIVisa"]?.ToString(),
                        ThirdNREGACardNo = row["ThirdNREGACardNo"]?.ToString(),
                        ThirdNPR_RECNO = row["ThirdNPR_RECNO"]?.ToString(),

                    }).ToList();
            }
            // One ThirdNomineeDetailsSC per row, in table order.
            return brokList;
        }

        /// <summary>
        /// Only GuardianPan depends on lbUnmask; the other identity numbers in this record are
        /// copied as stored.
        /// </summary>
        private List<MinorGuardianDetailsSC> ConvertToMinorGuardianDetails(DataTable dataTable, bool lbUnmask)
        {
            // Empty, never null, when no table is passed.
            List<MinorGuardianDetailsSC> brokList = new List<MinorGuardianDetailsSC>();
            // Null fallback for GuardianDOB and DOCEXPIREDATE, which keeps DateTime.MinValue out
            // of the record when parsing fails.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // AuthorizedSignatories is the only value passed to bln. Only GuardianDOB and
                // DOCEXPIREDATE become DateTime?, while KycDate, KYDFormReceivedDate,
                // PopAddIntimDt and NoticeDt stay text. The guardian address block and the
                // AddressLine and CorresAddr block are both read from the same row, so the table
                // must carry both sets of columns.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new MinorGuardianDetailsSC
                    {
                        AuthorizedSignatories = bln(row["AuthorizedSignatories"]),
                        GuardianName = row["GuardianName"]?.ToString(),
                        RepresentativeName = row["RepresentativeName"]?.ToString(),
                        GuardianPan = lbUnmask ? row["GuardianPan"]?.ToString() : MaskValue(row["GuardianPan"]?.ToString()),
                        GuardianIdType = row["GuardianIdType"]?.ToString(),
                        IDNumber = row["IDNumber"]?.ToString(),
                        GuardianRelationShip = row["GuardianRelationShip"]?.ToString(),
                        GuardianSharePercentage = row["GuardianSharePercentage"]?.ToString(),
                        GuardianAddress1 = row["GuardianAddress1"]?.ToString(),
                        GuardianAddress2 = row["GuardianAddress2"]?.ToString(),
                        GuardianAddress3 = row["GuardianAddress3"]?.ToString(),
                        GuardianCity = row["GuardianCity"]?.ToString(),
                        GuardianState = row["GuardianState"]?.ToString(),
                        GuardianCountry = row["GuardianCountry"]?.ToString(),
                        GuardianPinCode = row["GuardianPinCode"]?.ToString(),
                        GuardianMobileNo = row["GuardianMobileNo"]?.ToString(),
                        GuardianEmail = row["GuardianEmail"]?.ToString(),
                        GuardianDOB = DateTime.TryParse(row["GuardianDOB"].ToString(), out var GuardianDOB) ? GuardianDOB : DateValue,
                        GaurdianON = row["GaurdianON"]?.ToString(),
                        GPASSPORTNO = row["GPASSPORTNO"]?.ToString(),
                        G_PASSPORT_VALIDTILL = row["G_PASSPORT_VALIDTILL"]?.ToString(),
                        G_RATION_CARD = row["G_RATION_CARD"]?.ToString(),
                        G_VOTERSID = row["G_VOTERSID"]?.ToString(),
                        G_DRIVING_LICENCE_VALIDTILL = row["G_DRIVING_LICENCE_VALIDTILL"]?.ToString(),
                        G_UIDNO = row["G_UIDNO"]?.ToString(),
                        G_DOCTYPE = row["G_DOCTYPE"]?.ToString(),
                        G_DOC_ISSUE_COUNTRY = row["G_DOC_ISSUE_COUNTRY"]?.ToString(),
                        DOCEXPIREDATE = DateTime.TryParse(row["DOCEXPIREDATE"].ToString(), out var DOCEXPIREDATE) ? DOCEXPIREDATE : DateValue,
                        G_NRIVISANO = row["G_NRIVISANO"]?.ToString(),
                        G_NREGAJOBCARDNO = row["G_NREGAJOBCARDNO"]?.ToString(),
                        NPR_RECNO = row["NPR_RECNO"]?.ToString(),
                        FHName = row["FHName"]?.ToString(),
                        Gender = row["Gender"]?.ToString(),
                        MartialStatus = row["MartialStatus"]?.ToString(),
                        BirthCity = row["BirthCity"]?.ToString(),
                        BirthCountry = row["BirthCountry"]?.ToString(),
                        MotherName = row["MotherName"]?.ToString(),
                        KycDate = row["KycDate"]?.ToString(),
                        KYDFormReceivedDate = row["KYDFormReceivedDate"]?.ToString(),
                        AddressProof = row["AddressProof"]?.ToString(),
                        GuardianAddress = row["GuardianAddress"]?.ToString(),
                        AddressLine1 = row["AddressLine1"]?.ToString(),
                        AddressLine2 = row["AddressLine2"]?.ToString(),
                        AddressLine3 = row["AddressLine3"]?.ToString(),
                        CorresAddrCity = row["CorresAddrCity"]?.ToString(),
                        CorresAddrState = row["CorresAddrState"]?.ToString(),
                        CorresAddrCountry = row["CorresAddrCountry"]?.ToString(),
                        CorresAddrPincode = row["CorresAddrPincode"]?.ToString(),
                        RelationShip = row["RelationShip"]?.ToString(),
                        PopAddType = row["PopAddType"]?.ToString(),
                        PopAddIntimDt = row["PopAddIntimDt"]?.ToString(),
                        NoticeDt = row["NoticeDt"]?.ToString(),
                        MaidenName = row["MaidenName"]?.ToString(),
                        STATEOFBIRTH = row["STATEOFBIRTH"]?.ToString(),
                        Sr_No = row["Sr_No"]?.ToString()
                    }).ToList();
            }
            // One MinorGuardianDetailsSC per row, with GuardianPan masked unless lbUnmask is true.
            return brokList;
        }
        /// <summary>
        /// The second guardian's PAN follows lbUnmask; the other identity fields do not.
        /// </summary>
        private List<SecondGuardiandetail> ConvertToSecondGuardianDetails(DataTable dataTable, bool lbUnmask)
        {
            // Never null: a missing table gives this empty list.
            List<SecondGuardiandetail> brokList = new List<SecondGuardiandetail>();
            // Null fallback for SecondGuardianDOB and SecondGuardianDOCEXPIREDATE.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // SecondAuthSign stays text here, while the first guardian's AuthorizedSignatories
                // is passed to bln, so consumers compare the two differently.
                // SecondGuardianIssueOn and both validity dates also remain text.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new SecondGuardiandetail
                    {
                        SecondGuardianName = row["SecondGuardianName"]?.ToString(),
                        SecondGuardianDOB = DateTime.TryParse(row["SecondGuardianDOB"].ToString(), out var SecondGuardianDOB) ? SecondGuardianDOB : DateValue,
                        SecondAuthSign = row["SecondAuthSign"]?.ToString(),
                        SecondGuardianAdd = row["SecondGuardianAdd"]?.ToString(),
                        SecondGuardianCity = row["SecondGuardianCity"]?.ToString(),
                        SecondGuardianState = row["SecondGuardianState"]?.ToString(),
                        SecondGuardianCountry = row["SecondGuardianCountry"]?.ToString(),
                        SecondGuardianPincode = row["SecondGuardianPincode"]?.ToString(),
                        SecondGuardianMbNo = row["SecondGuardianMbNo"]?.ToString(),
                        SecondGuardianEmailId = row["SecondGuardianEmailId"]?.ToString(),
                        SecondGuardianRelationship = row["SecondGuardianRelationship"]?.ToString(),
                        SecondGuardianSharePer = row["SecondGuardianSharePer"]?.ToString(),
                        SecondGuardianPAN = lbUnmask ? row["SecondGuardianPAN"]?.ToString() : MaskValue(row["SecondGuardianPAN"]?.ToString()),
                        SecondIdType = row["SecondIdType"]?.ToString(),
                        SecondIdNo = row["SecondIdNo"]?.ToString(),
                        SecondGuardianIssueOn = row["SecondGuardianIssueOn"]?.ToString(),
                        SecondGuardianPASSPORTNO = row["SecondGuardianPASSPORTNO"]?.ToString(),
                        SecondGuardianPASSPORT_VALIDTILL = row["SecondGuardianPASSPORT_VALIDTILL"]?.ToString(),
                        SecondGuardianRATION_CARD = row["SecondGuardianRATION_CARD"]?.ToString(),
                        SecondGuardianVOTERSID = row["SecondGuardianVOTERSID"]?.ToString(),
                        SecondGuardianDRIVING_LICENCE_VALIDTILL = row["SecondGuardianDRIVING_LICENCE_VALIDTILL"]?.ToString(),
                        SecondGuardianUIDNO = row["SecondGuardianUIDNO"]?.ToString(),
                        SecondGuardianDOCTYPE = row["SecondGuardianDOCTYPE"]?.ToString(),
                        SecondGuardianDOC_ISSUE_COUNTRY = row["SecondGuardianDOC_ISSUE_COUNTRY"]?.ToString(),
                        SecondGuardianDOCEXPIREDATE = DateTime.TryParse(row["SecondGuardianDOCEXPIREDATE"].ToString(), out var SecondGuardianDOCEXPIREDATE) ? SecondGuardianDOCEXPIREDATE : DateValue,
                        SecondGuardianNRIVISANO = row["SecondGuardianNRIVISANO"]?.ToString(),
                        SecondGuardianNREGAJOBCARDNO = row["SecondGuardianNREGAJOBCARDNO"]?.ToString(),
                        SecondGuardianNPR_RECNO = row["SecondGuardianNPR_RECNO"]?.ToString()
                    }).ToList();
            }
            // One SecondGuardiandetail per row, in table order.
            return brokList;
        }

        /// <summary>
        /// Mirrors the second guardian mapping: the PAN follows lbUnmask, and the DOB and document
        /// expiry parse to null when missing.
        /// </summary>
        private List<ThirdGuardiandetails> ConvertToThirdGuardianDetails(DataTable dataTable, bool lbUnmask)
        {
            // Empty, never null, for a null table.
            List<ThirdGuardiandetails> brokList = new List<ThirdGuardiandetails>();
            // Null fallback for ThirdGuardianDOB and ThirdGuardianDOCEXPIREDATE.
            DateTime? DateValue = null;
            if (dataTable != null)
            {
                // All 28 columns below must exist on the table. ThirdAuthSign is text, as
                // SecondAuthSign is, and a NULL ThirdGuardianPAN reaches MaskValue as an empty
                // string when lbUnmask is false.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new ThirdGuardiandetails
                    {
                        ThirdGuardianName = row["ThirdGuardianName"]?.ToString(),
                        ThirdGuardianDOB = DateTime.TryParse(row["ThirdGuardianDOB"].ToString(), out var ThirdGuardianDOB) ? ThirdGuardianDOB : DateValue,
                        ThirdAuthSign = row["ThirdAuthSign"]?.ToString(),
                        ThirdGuardianAdd = row["ThirdGuardianAdd"]?.ToString(),
                        ThirdGuardianCity = row["ThirdGuardianCity"]?.ToString(),
                        ThirdGuardianState = row["ThirdGuardianState"]?.ToString(),
                        ThirdGuardianCountry = row["ThirdGuardianCountry"]?.ToString(),
                        ThirdGuardianPincode = row["ThirdGuardianPincode"]?.ToString(),
                        ThirdGuardianMbNo = row["ThirdGuardianMbNo"]?.ToString(),
                        ThirdGuardianEmailId = row["ThirdGuardianEmailId"]?.ToString(),
                        ThirdGuardianRelationship = row["ThirdGuardianRelationship"]?.ToString(),
                        ThirdGuardianSharePer = row["ThirdGuardianSharePer"]?.ToString(),
                        ThirdGuardianPAN = lbUnmask ? row["ThirdGuardianPAN"]?.ToString() : MaskValue(row["ThirdGuardianPAN"]?.ToString()),
                        ThirdIdType = row["ThirdIdType"]?.ToString(),
                        ThirdIdNo = row["ThirdIdNo"]?.ToString(),
                        ThirdGuardianIssueOn = row["ThirdGuardianIssueOn"]?.ToString(),
                        ThirdGuardianPASSPORTNO = row["ThirdGuardianPASSPORTNO"]?.ToString(),
                        ThirdGuardianPASSPORT_VALIDTILL = row["ThirdGuardianPASSPORT_VALIDTILL"]?.ToString(),
                        ThirdGuardianRATION_CARD = row["ThirdGuardianRATION_CARD"]?.ToString(),
                        ThirdGuardianVOTERSID = row["ThirdGuardianVOTERSID"]?.ToString(),
                        ThirdGuardianDRIVING_LICENCE_VALIDTILL = row["ThirdGuardianDRIVING_LICENCE_VALIDTILL"]?.ToString(),
                        ThirdGuardianUIDNO = row["ThirdGuardianUIDNO"]?.ToString(),
                        ThirdGuardianDOCTYPE = row["ThirdGuardianDOCTYPE"]?.ToString(),
                        ThirdGuardianDOC_ISSUE_COUNTRY = row["ThirdGuardianDOC_ISSUE_COUNTRY"]?.ToString(),
                        ThirdGuardianDOCEXPIREDATE = DateTime.TryParse(row["ThirdGuardianDOCEXPIREDATE"].ToString(), out var ThirdGuardianDOCEXPIREDATE) ? ThirdGuardianDOCEXPIREDATE : DateValue,
                        ThirdGuardianNRIVISANO = row["ThirdGuardianNRIVISANO"]?.ToString(),
                        ThirdGuardianNREGAJOBCARDNO = row["ThirdGuardianNREGAJOBCARDNO"]?.ToString(),
                        ThirdGuardianNPR_RECNO = row["ThirdGuardianNPR_RECNO"]?.ToString()
                    }).ToList();
            }
            // One ThirdGuardiandetails per row, in table order.
            return brokList;
        }

        #region "JobbingBrokInformation"
        /// <summary>
        /// One jobbing record per row, in table order. CompCode must be non-NULL. A null table
        /// gives an empty list.
        /// </summary>
        private List<JobbingBrokSC> ConvertToJobbingBrokers(DataTable dataTable)
        {
            // A null table gives this empty list.
            List<JobbingBrokSC> brokList = new List<JobbingBrokSC>();
            // i is not read anywhere in this method.
            int i = 0;
            if (dataTable != null)
            {
                // CompCode is the only converted column: text such as "7" becomes 7, a NULL throws
                // InvalidCastException and aborts the whole call. Cmpg, Tmpg and Rmpg are copied
                // as text.
                brokList = dataTable.Rows.Cast<DataRow>()
                    .Select(row => new JobbingBrokSC
                    {
                        Sr_No = row["Sr_No"].ToString(),
                        CompCode = Convert.ToInt32(row["CompCode"]),
                        Cmpg = row["Cmpg"].ToString(),
                        Tmpg = row["Tmpg"].ToString(),
                        Rmpg = row["Rmpg"].ToString(),
                        UserName = row["UserName"].ToString(),
                        CreatedOn = row["CreatedOn"].ToString(),
                        IPAddress = row["IPAddress"].ToString()
                    }).ToList();
            }
            // One JobbingBrokSC per row, in the table's order.
            return brokList;
        }
        #endregion

        #endregion
    }
}
