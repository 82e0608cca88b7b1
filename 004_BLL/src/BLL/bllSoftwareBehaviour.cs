/*
 * Loads the software-behaviour settings through the data layer for the current user and maps each
 * returned row into a GetSoftwareBehaviour object. It then passes the list to Compressor.Execute
 * and returns the resulting clsZipFile. The caller gets the record count through an out parameter.
 * The data layer sets it first, and the first cell of a second result table replaces it when that
 * table is present. An empty settings table still yields a one-item list of zeroed defaults, so
 * callers never receive an empty list. A separate method fetches the role buttons for the
 * software-behaviour module.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using static BLL.bllBase;

namespace BLL
{
    public class bllSoftwareBehaviour : BllDisposable
    {
        /// <summary>
        /// Stores the user object that every data-layer object in this class is built from, so it
        /// must be set before any method here is called.
        /// </summary>
        public bllSoftwareBehaviour(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// Each method reads this property when it creates its dal object, not at construction, so
        /// reassigning it changes the user for every later call on the same instance.
        /// </summary>
        public modUser currUserobj { get; set; }

        /// <summary>
        /// RecordNum and AllRecords pass to the data layer unchanged, and no paging happens here.
        /// vcount is always assigned on return, because the data-layer call sets it before the
        /// optional override.
        /// </summary>
        public clsZipFile GetSotwareBehaviour(int? RecordNum, bool AllRecords, out int vcount)
        {
            DataSet ds = new dalSoftwareBehaviour(currUserobj).GetSoftwareBehaviour(RecordNum, AllRecords, out vcount);
            // A second result table is taken to carry the count. With only one table, the value
            // the data layer put in vcount stands. For example, if the data layer sets vcount to 0
            // and returns two tables whose second holds 250 in its first cell, the caller sees
            // 250.
            if (ds.Tables.Count > 1)
            {
                // Reads row 0, column 0 through the bllBase Int32 helper. A second table with no
                // rows therefore throws instead of keeping the earlier count.
                vcount = Int32(ds.Tables[1].Rows[0][0]);
            }
            // Only the first table is mapped into settings, and any further tables besides the
            // count table are ignored. Common never returns null, so the compressor always
            // receives a list with at least one item.
            return Compressor.Execute(Common(ds.Tables[0]), true, false, "");
        }

        #region Common

        /// <summary>
        /// Produces one entry per row in row order, or a single default entry when the table is
        /// empty. Column lookups go by name through DataRow's string indexer. That indexer ignores
        /// case when no two columns differ only by case, so reads such as "nTplus2AGEING" for
        /// nTplus2ageing still match. nJvsegment reads the column "Jvsegment", not a column named
        /// after the field.
        /// </summary>
        private List<GetSoftwareBehaviour> Common(DataTable table)
        {
            // Both branches below assign this, so it is never returned as null. A failure leaves
            // the method through an exception instead.
            List<GetSoftwareBehaviour> data = null;
            // There is no catch. A conversion or missing-column error on any row propagates to
            // GetSotwareBehaviour and then to its caller, and no partial list is compressed.
            try
            {
                // An empty table is not an error here. It produces a placeholder so that callers
                // and the compressor always see one settings object.
                if (table.Rows.Count == 0)
                {
                    // The placeholder sets every numeric setting to 0 or 0.0 and every string to
                    // "". The exception is dClientValidCutoffdate, which takes DateTime.Now at the
                    // moment of the call. Two calls against an empty table therefore return
                    // different cutoff dates.
                    data = new List<GetSoftwareBehaviour> { new GetSoftwareBehaviour 
                    { PanCompulsory=0,ThirdPartyCheque=0, CheckDuplicateReceiptCheque = 0, CurrencyMinimum = 0, DerivativesMinimum = 0, IncDecMarketRate = 0, IncDecBrokerage = 0, IncDecNetrate = 0,HtmlPassword=0,TurnBrokMinimum=0,UsePanAsPassword=0,InstitutionRateUpdate=0,DisAllowCashInstrate=0,DisAllowFoInstrate=0,FlashZeroBrokerage=0,BseAutoCustodian=0,RunTurnForInstitution=0,ClientExternalInterface=0
                                ,RestrictAcctAccess=0,ChkMakerReceiptAtho=0,ChkMakerPaymentAtho=0,StateStampCharges=0,GraceOnRunning=0,  MaxBrokAllowed=0.0, CheckerAllowDelete=0, DratLeastAvg=0 ,ProMarkUp=0,
                                IncludeBF=0, PanConfirmation=0, InclGlobBrok=0, FoAllowNegative=0, GenerateClientCode=0, FinanceDrColorIndicator="", FinanceCrColorIndicator="",
                                PanCategoryWise=0, PrintReceiptVoucher=0, PrintPaymentVoucher=0, PrintJournalVoucher=0, ChkMakerJournalAtho=0, ExchangeLogoOptional=0, GenerateFamilyCode=0,
                                HostName = "", LoginUser = "", LoginPassword = "", PortNumber=0, SplitSpanMVM = 0, IgnorePostingOfCharges = 0, IgnoreFirmName = 0, KycNumberOfDays = 0, CCMCheckerMaker = 0, DaysBeforeValidity = 0, RunSepForMut = 0 ,SMTPServer="", SMTPLoginName="", SMTPLoginPassword="", SMTPPortNumber=0, UnrealizedCredit = 0.0, ContractAutoSequenceNumber = 0, UseInLDFTPTransfer=0, GlobalBenToPoolChg=0, OFFMarketChg = 0.0, IntSettleChg= 0.0, PANVerifAddr="", GlobalProductCharge=0, nJvsegment=0,nAllowOtherIncomeinmis=0,HostName1="",LoginUser1="",LoginPassword1="",PortNumber1=0,
                                nTplus2ageing=0, nTdspercentage=0.0, dClientValidCutoffdate=System.DateTime.Now, nCclposting=0, nSPLCLICustodian=0, Cqrcodeprovider="", nMultiDPOTP=0, NMFSTTDISPLAY=0, NGLOBALSUBPOSTING=0, NRUNLOTFORINSTITUTION=0, NCOOMCLRCCCASHFO=0, NSAMEONLINEINTRABROK=0, NPROFEEONSUBBROK=0, NPRODUCTMTFPLEDGE=0,
                                NDAYDUPLICATEUTRNO=0, NINTERESTSUBBROK=0, NONETOONEJV=0, NINSTSHORTCODEFIELD=0, NFASTPAYMENTIMPORT=0, NIGNOREBROKONZERORATE=0, NBILLTRIGGERDISABLE=0, NPROCFEEACROSS=0, NIGNOREZEROFINPOSTING=0, NORDERBROKACROSSTRAN=0, NDPCASPERCCVALUATION=0, NONESIDETIMEWISE=0
                    } };
                }
                else
                {
                    // Each row maps column by column, so a renamed or dropped column throws here
                    // for the whole list.
                    data = table.Rows.Cast<DataRow>().Select(information => new GetSoftwareBehaviour
                    {
                        PanCompulsory = Int32(information["PanCompulsory"]),
                        ThirdPartyCheque = Int32(information["ThirdPartyCheque"]),
                        CheckDuplicateReceiptCheque = Int32(information["CheckDuplicateReceiptCheque"]),
                        CurrencyMinimum = Int32(information["CurrencyMinimum"]),
                        DerivativesMinimum = Int32(information["DerivativesMinimum"]),
                        IncDecMarketRate = Double(information["IncDecMarketRate"]),
                        IncDecBrokerage = Double(information["IncDecBrokerage"]),
                        IncDecNetrate = Double(information["IncDecNetrate"]),
                        HtmlPassword=Int32(information["HtmlPassword"]),
                        TurnBrokMinimum = Int32(information["TurnBrokMinimum"]),
                        UsePanAsPassword = Int32(information["UsePanAsPassword"]),
                        InstitutionRateUpdate = Int32(information["InstitutionRateUpdate"]),
                        DisAllowCashInstrate = Int32(information["DisAllowCashInstrate"]),
                        DisAllowFoInstrate = Int32(information["DisAllowFoInstrate"]),
                        FlashZeroBrokerage = Int32(information["FlashZeroBrokerage"]),
                        BseAutoCustodian = Int32(information["BseAutoCustodian"]),
                        RunTurnForInstitution = Int32(information["RunTurnForInstitution"]),
                        ClientExternalInterface = Int32(information["ClientExternalInterface"]),
                        RestrictAcctAccess = Int32(information["RestrictAcctAccess"]),
                        ChkMakerReceiptAtho = Int32(information["ChkMakerReceiptAtho"]),
                        ChkMakerPaymentAtho = Int32(information["ChkMakerPaymentAtho"]),
                        StateStampCharges = Int32(information["StateStampCharges"]),
                        GraceOnRunning = Int32(information["GraceOnRunning"]),
                        MaxBrokAllowed = Double(information["MaxBrokAllowed"]),
                        CheckerAllowDelete = Int32(information["CheckerAllowDelete"]),
                        DratLeastAvg = Int32(information["DratLeastAvg"]),
                        ProMarkUp = Double(information["ProMarkUp"]),
                        IncludeBF = Int32(information["IncludeBF"]),
                        PanConfirmation = Int32(information["PanConfirmation"]),
                        InclGlobBrok = Int32(information["InclGlobBrok"]),
                        FoAllowNegative = Int32(information["FoAllowNegative"]),
                        GenerateClientCode = Int32(information["GenerateClientCode"]),
                        FinanceDrColorIndicator = String(information["FinanceDrColorIndicator"], true),
                        FinanceCrColorIndicator = String(information["FinanceCrColorIndicator"], true),
                        PanCategoryWise = Int32(information["PanCategoryWise"]),
                        PrintReceiptVoucher = Int32(information["PrintReceiptVoucher"]),
                        PrintPaymentVoucher = Int32(information["PrintPaymentVoucher"]),
                        PrintJournalVoucher = Int32(information["PrintJournalVoucher"]),
                        ChkMakerJournalAtho = Int32(information["ChkMakerJournalAtho"]),
                        ExchangeLogoOptional = Int32(information["ExchangeLogoOptional"]),
                        GenerateFamilyCode = Int32(information["GenerateFamilyCode"]),
                        HostName = String(information["HostName"], true),
                        LoginUser = String(information["LoginUser"], true),
                        LoginPassword = String(information["LoginPassword"], true),
                        PortNumber = Int32(information["PortNumber"]),
                        SplitSpanMVM = Int32(information["SplitSpanMVM"]),
                        IgnorePostingOfCharges = Int32(information["IgnorePostingOfCharges"]),
                        IgnoreFirmName = Int32(information["IgnoreFirmName"]),
                        KycNumberOfDays=Int32(information["KycNumberOfDays"]),
                        CCMCheckerMaker =Int32(information["CCMCheckerMaker"]),
                        DaysBeforeValidity =Int32(information["DaysBeforeValidity"]),
                        RunSepForMut=Int32(information["RunSepForMut"]),
                        SMTPServer=String(information["SMTPServer"],true),
                        SMTPLoginName=String(information["SMTPLoginName"], true),
                        SMTPLoginPassword=String(information["SMTPLoginPassword"], true),
                        SMTPPortNumber=Int32(information["SMTPPortNumber"]),
                        UnrealizedCredit = Double(information["UnrealizedCredit"]),
                        ContractAutoSequenceNumber=Int32(information["ContractAutoSequenceNumber"]),
                        UseInLDFTPTransfer=Int32(information["UseInLDFTPTransfer"]),
                        GlobalBenToPoolChg= Double(information["GlobalBenToPoolChg"]),
                        OFFMarketChg= Double(information["OFFMarketChg"]),
                        IntSettleChg= Double(information["IntSettleChg"]),
                        PANVerifAddr= String(information["PANVerifAddr"],true),
                        GlobalProductCharge=Int32(information["GlobalProductCharge"]),
                        nJvsegment=Int32(information["Jvsegment"]),
                        nAllowOtherIncomeinmis=Int32(information["nAllowOtherIncomeinmis"]),
                        HostName1 =String(information["HostName1"],true),
                        LoginUser1 = String(information["LoginUser1"], true),
                        LoginPassword1 = String(information["LoginPassword1"], true),
                        PortNumber1=Int32(information["PortNumber1"]),
                        nTplus2ageing =Int32(information["nTplus2AGEING"]),
                        nTdspercentage= Double(information["nTDSPercentage"]),
                        dClientValidCutoffdate= DateTime(information["DCLIENTVALIDCUTOFFDATE"]),
                        nCclposting= Int32(information["NCCLPOSTING"]),
                        nSPLCLICustodian= Int32(information["NSPLCLICUSTODIAN"]),
                        Cqrcodeprovider= BLLConverter.GetString(information, "Cqrcodeprovider"),
                        nMultiDPOTP= Int32(information["NMULTIDPOTP"]),
                        NMFSTTDISPLAY=Int32(information["NMFSTTDISPLAY"]),
                        NGLOBALSUBPOSTING=Int32(information["NGLOBALSUBPOSTING"]),
                        NRUNLOTFORINSTITUTION=Int32(information["NRUNLOTFORINSTITUTION"]),
                        NCOOMCLRCCCASHFO=Int32(information["NCOOMCLRCCCASHFO"]),
                        NSAMEONLINEINTRABROK=Int32(information["NSAMEONLINEINTRABROK"]),
                        NPROFEEONSUBBROK=Int32(information["NPROFEEONSUBBROK"]),
                        NPRODUCTMTFPLEDGE=Int32(information["NPRODUCTMTFPLEDGE"]),
                        NDAYDUPLICATEUTRNO=Int32(information["NDAYDUPLICATEUTRNO"]),
                        NINTERESTSUBBROK=Int32(information["NINTERESTSUBBROK"]),
                        NONETOONEJV=Int32(information["NONETOONEJV"]),
                        NINSTSHORTCODEFIELD=Int32(information["NINSTSHORTCODEFIELD"]),
                        NFASTPAYMENTIMPORT=Int32(information["NFASTPAYMENTIMPORT"]),
                        NIGNOREBROKONZERORATE=Int32(information["NIGNOREBROKONZERORATE"]),
                        NBILLTRIGGERDISABLE=Int32(information["NBILLTRIGGERDISABLE"]),
                        NPROCFEEACROSS=Int32(information["NPROCFEEACROSS"]),
                        NIGNOREZEROFINPOSTING=Int32(information["NIGNOREZEROFINPOSTING"]),
                        NORDERBROKACROSSTRAN=Int32(information["NORDERBROKACROSSTRAN"]),
                        NDPCASPERCCVALUATION=Int32(information["NDPCASPERCCVALUATION"]),
                        NONESIDETIMEWISE=Int32(information["NONESIDETIMEWISE"]) }).ToList();
                }
            }
            finally
            {
            }
            // Returns the list built by whichever branch ran. Each row-mapped entry's values come
            // from the bllBase conversion helpers, and Cqrcodeprovider comes from
            // BLLConverter.GetString.
            return data;
        }

        #endregion Common

        /// <summary>
        /// The role data reaches the caller only through RoleButton. The returned string is always
        /// empty, so callers must read the out array rather than the return value.
        /// </summary>
        public string CheckSwBehaviourRole(out string[] RoleButton)
        {
            // Asks the data layer for roles using the software-behaviour module code with two
            // empty string arguments. The resulting array is handed back as received, with no
            // filtering or null check.
            RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck(modUser.ModuleCode_SoftwareBehaviour, "", "");
            // A fixed empty string is returned regardless of what RolesCheck produced, so it
            // carries no success or failure information.
            return string.Empty;
        }

    }
}
