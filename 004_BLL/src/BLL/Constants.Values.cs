namespace BLL
{
    // Values not in the source, written for this build: the option-history menu name and the payment import's option names hold their own name; its files are named after the member (in the download folder); the yes flag is the "Y" the given code compares flags with; option types are distinct numbers in declaration order; the output types are the one-letter codes the screens compare the output with ("D" download, "C" common); the date that stands for no date is the "01/01/1900" the given code uses for it.
    public static partial class Constants
    {
        public const string DATEZERO = "01/01/1900";
        // The print file's extension, named after it.
        public const string PRT_EXT = ".prt";
        public const string SettlementPayment = "SettlementPayment";
        public const string PartialPayment = "PartialPayment";
        public const string ImportNetbanking = "ImportNetbanking";
        public const string JVonlPayment = "JVonlPayment";
        // The margin fetch's option-history menu, options and status.
        public const string c_Client = "Client";
        public const string c_margin_Fetch = "Margin Fetch";
        public const string c_vt_Margin_Fetch = "VT Margin Fetch";
        public const string c_Success = "Success";
        public const string importjv = "importjv";
        public const string ImportRecphase = "ImportRecphase";
        public const string importReceipt = "importReceipt";
        public const string DownloadReq = "DownloadReq";
        public const string PaymentResult = "PaymentResult";
        public const string PaymentResultError = "PaymentResultError";
        public const string FundTrans = "FundTrans";
        // The file XmlFileWriter.ListToXml writes for the list it is handed without a name.
        public const string PaymentUploadXML = ".xml";
        public const string Yes = "Y";

        // The exchange import's upload options (bllImportExchange.IlliquidAndBenImport): names, each holding its own name.
        public const string UploadExchange = "UploadExchange";
        public const string FinalizeImportExchange = "FinalizeImportExchange";
        public const string CreateBOCheckForUploadBSDAPayOut = "CreateBOCheckForUploadBSDAPayOut";
        public const string CreateSelectedBOCheckForUploadBSDAPayOut = "CreateSelectedBOCheckForUploadBSDAPayOut";
        public const string FinalizeBOCheckForUploadBSDAPayOut = "FinalizeBOCheckForUploadBSDAPayOut";
        public const string MaintainSheetCreation_FOBGREFUND = "MaintainSheetCreation_FOBGREFUND";
        public const string UploadIlliquid = "UploadIlliquid";

        // The NSE book type transfer's exchange and depository file options (bllNSEBooktypetransfer.CitiBankLien): names, each holding its own name; the pledgee code of the warehouse receipt file likewise.
        public const string CITIBANK = "CITIBANK";
        public const string CITIBANKDIGITALLIEN = "CITIBANKDIGITALLIEN";
        public const string NSEINTERESTMASTER = "NSEINTERESTMASTER";
        public const string NSEWAREHOUSE = "NSEWAREHOUSE";
        public const string NSESCHBNPRPL = "NSESCHBNPRPL";
        public const string NSEINVL = "NSEINVL";
        public const string NSEPLIA = "NSEPLIA";
        public const string NSEPLRA = "NSEPLRA";
        public const string NSEMARA = "NSEMARA";
        public const string NSEMIAA = "NSEMIAA";
        public const string NSEPLACI = "NSEPLACI";
        public const string NSEPLACS = "NSEPLACS";
        public const string NSEPLAC = "NSEPLAC";
        public const string NSEPLMTF = "NSEPLMTF";
        public const string NSEWAC = "NSEWAC";
        public const string NSEWICF = "NSEWICF";
        public const string NSERAC = "NSERAC";
        public const string NSEWERF = "NSEWERF";
        public const string NSERADEF = "NSERADEF";
        public const string NSERACF = "NSERACF";
        public const string NSEWACF = "NSEWACF";
        public const string NSEWIR = "NSEWIR";
        public const string NSEREACF = "NSEREACF";
        public const string NSEMIRRSWS = "NSEMIRRSWS";
        public const string NSEMIRSWS = "NSEMIRSWS";
        public const string NSEBIR = "NSEBIR";
        public const string NSEWERFPLEDGEECODE = "NSEWERFPLEDGEECODE";

        public static class ModuleConstants
        {
            public const string FormLoad = "FormLoad";
        }

        // The exchange API calls (bllBeneficiaryHolding): the log, option and setting names hold their own name; the content type and method are HTTP's; the gateway token is the host's, so none is written.
        public const string API_LOG = "API_LOG";
        public const string NSE_ReqDncrPtn = "NSE_ReqDncrPtn";
        public const string BSE_ReqDncrPtn = "BSE_ReqDncrPtn";
        public const string NSE_ReqDncrPtn_BC = "NSE_ReqDncrPtn_BC";
        public const string NSE_ReqDncrPtn_LODR_ADDCT = "NSE_ReqDncrPtn_LODR_ADDCT";
        public const string CLIENT_ID = "CLIENT_ID";
        public const string CLIENT_SECRET = "CLIENT_SECRET";
        public const string CONFIG_LODR_ONBOARD_VERSION = "CONFIG_LODR_ONBOARD_VERSION";
        public const string Config_bsebankcipherkey = "Config_bsebankcipherkey";
        public const string Config_bsebankserviceAPIID = "Config_bsebankserviceAPIID";
        public const string webConfig_ProxyURL = "webConfig_ProxyURL";
        public const string webConfig_Port = "webConfig_Port";
        public const string webConfig_ProxyName = "webConfig_ProxyName";
        public const string webConfig_ProxyPassword = "webConfig_ProxyPassword";
        public const string webConfig_NSENetUserAgent = "webConfig_NSENetUserAgent";
        public const string domainName = "domainName";
        public const string NSE_API_GTTOKEN = "";
        public const string contentTypeJson = "application/json";
        public const string webrequestpost = "POST";
        public const string UNREACHABLE_URL_ = "Unreachable URL : ";
        public const string EMP_ALLOCENT_CNF_ISSUE = "Allocation setting missing in configuration";


        // The span scheduler's exchange identifiers (BLLIequateScheduler.ScheduledDownloads), compared with the participant code DALIequateScheduler.getExchangeCode reads: each holds its own name.
        public const string C_NSEODIN = "NSEODIN";
        public const string C_NCDXFut = "NCDXFut";
        public const string C_NCDXOPT = "NCDXOPT";
        public const string C_MCXODIN = "MCXODIN";
        public const string C_MCXCDS = "MCXCDS";
        public const string C_NSEC = "NSEC";
        public const string C_BSEODIN = "BSEODIN";
        // Its log messages, which hold no text, and the date format the given code writes dates with.
        public const string C_AccessingIEquateService = "";
        public const string C_ExchangeNotProvided = "";
        public const string C_DateFormatDDMMYYYY = "dd/MM/yyyy";

        public enum Option_Type
        {
            Master = 1,
            GoldDelivery = 2,
        }
        public const string TYPE_DOWNLOAD = "D";
        public const string TYPE_COMMON = "C";
    }
}
