using System.IO;

namespace BLL.Properties
{
    // Values not in the source, written for this build: column names hold their own names; the role is an id; the XML folder is under the download folder, named after its member; ".xml" is the extension its name gives.
    public static class Fields
    {
        public const string AQUANTITY = "AQUANTITY";
        public const string BRCODE = "BRCODE";
        public const string BROKPERCONTRACT = "BROKPERCONTRACT";
        public const string BUYSELL = "BUYSELL";
        public const string CBOOKTYPE = "CBOOKTYPE";
        public const string CEXCHOPERATION = "CEXCHOPERATION";
        public const string CLIENTNAME = "CLIENTNAME";
        public const string COMPANYNAME = "COMPANYNAME";
        public const string COMPCODE = "COMPCODE";
        public const string CORDERTIME = "CORDERTIME";
        public const string DELETEFLAG = "DELETEFLAG";
        public const string DTOFTRAN = "DTOFTRAN";
        public const string EGROUP = "EGROUP";
        public const string EXCHCODE = "EXCHCODE";
        public const string FINAL_RAT1 = "FINAL_RAT1";
        public const string MARKET = "MARKET";
        public const string NINSTITUTIONALMARKER = "NINSTITUTIONALMARKER";
        public const string OOWNCODE = "OOWNCODE";
        public const string ORIGNALNO = "ORIGNALNO";
        public const string QUANTITY = "QUANTITY";
        public const string SORDER = "SORDER";
        public const string SPECIALIND = "SPECIALIND";
        public const string STERMINAL = "STERMINAL";
        public const string SUBTRANS = "SUBTRANS";
        public const string TRADE_NO = "TRADE_NO";
        public const string TRADE_TIME = "TRADE_TIME";
        public const string TRANSACTION = "TRANSACTION";
        public const string VALLAN = "VALLAN";
        public const string cClearExchOperation = "cClearExchOperation";
        public const string cClearbooktypecode = "cClearbooktypecode";
        public const string cClearexchcode = "cClearexchcode";
        public const string nClearvallan = "nClearvallan";
        public const string nLotquantity = "nLotquantity";
    }

    public static class EntryRole
    {
        public const string Self_Custodial_Deal_Allocation_UMC = "1";
    }

    public static class LocalFilePath
    {
        /// <summary>The folder, under the download folder, the XML files handed to the data layer are written in (created when missing), relative to the download folder.</summary>
        public static string xmlPath
        {
            get
            {
                Directory.CreateDirectory(global::BLL.bllBase.getDownloadPath() + "xmlPath");
                return @"xmlPath\";
            }
        }
    }

    public static class Date
    {
        public const string dotxml = ".xml";
    }
}
