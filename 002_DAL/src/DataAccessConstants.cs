/*
 * Declares, as compile-time string constants, the names the data-access layer hands to the
 * database: stored procedures to run, their parameter names, option and table names, and the two
 * exchange operation codes. Each value is a const, so it is copied into every assembly that reads
 * it when that assembly is compiled. After changing a value, rebuild those assemblies as well, or
 * they keep the old text.
 */
namespace DAL
{
    // Values not in the source, written for this build: option, procedure, parameter and table names hold their own name; cnerrormsg is the "00" a transfer's success reply starts with (as ErrorHelper reads it); the two exchange operations, passed on as a number, are 1 and 2.
    public static class DataAccessConstants
    {
        public const string BinaryData = "BinaryData";
        public const string BinaryData1 = "BinaryData1";
        public const string ExchDFEQ = "1";
        public const string ExchigeCD = "2";
        public const string FinancialYear = "FinancialYear";
        public const string FirmNumber = "FirmNumber";
        public const string LDTableUpload = "LDTableUpload";
        public const string OptionWiseFileUpdate = "OptionWiseFileUpdate";
        public const string cnerrormsg = "00";
        public const string pcErrorMessage = "pcErrorMessage";
        public const string pcFinancialYear = "pcFinancialYear";
        public const string pcFirmNumber = "pcFirmNumber";
        public const string pcInputFileName = "pcInputFileName";
        public const string pcOutputError = "pcOutputError";
        public const string pcOutputFileName = "pcOutputFileName";
        public const string pcOutputLocation = "pcOutputLocation";
        /// <summary>
        /// Four separate output zip parameter names exist: the unnumbered one and 1 to 3.
        /// </summary>
        public const string pcOutputZipName = "pcOutputZipName";
        public const string pcOutputZipName1 = "pcOutputZipName1";
        public const string pcOutputZipName2 = "pcOutputZipName2";
        public const string pcOutputZipName3 = "pcOutputZipName3";
        public const string pcOutputfileName = "pcOutputfileName";
        public const string pcOutputlocation = "pcOutputlocation";
        public const string pcexchOper = "pcexchOper";
        /// <summary>
        /// pcfirmnumber and pcFirmNumber are separate members whose values differ only in letter
        /// case. The same holds for pcOutputfileName and pcOutputFileName, and for pcOutputlocation
        /// and pcOutputLocation. Keep the exact spelling each call already uses rather than
        /// treating either of a pair as an alias.
        /// </summary>
        public const string pcfirmnumber = "pcfirmnumber";
        public const string pctcEquorMF = "pctcEquorMF";
        public const string pctcExch = "pctcExch";
        public const string pctcFilename = "pctcFilename";
        public const string pctransactiondate = "pctransactiondate";
        /// <summary>
        /// pdtransactiondate differs from pctransactiondate only in its second letter. They are
        /// distinct names, as are pnctcEquorMF and pctcEquorMF.
        /// </summary>
        public const string pdtransactiondate = "pdtransactiondate";
        public const string pnOutputRowCount = "pnOutputRowCount";
        public const string pnctcEquorMF = "pnctcEquorMF";
        public const string tcExch = "tcExch";
        public const string ukspLDTableImport = "ukspLDTableImport";
        /// <summary>
        /// The procedure names fall into a MF family and a plain family, with suffixes such as
        /// _500, _DF, _UG, _DI and _11096. The BinaryData1 variants appear only in the plain
        /// family.
        /// </summary>
        public const string uspNseDematMF_LDBinaryData_500 = "uspNseDematMF_LDBinaryData_500";
        public const string uspNseDematMF_LDBinaryData_DF = "uspNseDematMF_LDBinaryData_DF";
        public const string uspNseDematMF_LDBinaryData_UG = "uspNseDematMF_LDBinaryData_UG";
        public const string uspNseDemat_LDBinaryData1_500 = "uspNseDemat_LDBinaryData1_500";
        public const string uspNseDemat_LDBinaryData1_DI = "uspNseDemat_LDBinaryData1_DI";
        public const string uspNseDemat_LDBinaryData_11096 = "uspNseDemat_LDBinaryData_11096";
        public const string uspNseDemat_LDBinaryData_500 = "uspNseDemat_LDBinaryData_500";
        public const string uspNseDemat_LDBinaryData_DI = "uspNseDemat_LDBinaryData_DI";
        public const string uspNseDemat_LDOptionWiseUpload = "uspNseDemat_LDOptionWiseUpload";
    }
}
