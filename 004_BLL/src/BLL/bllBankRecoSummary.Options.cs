/*
 * Declares private string constants for bllBankRecoSummary that name options and one folder, and
 * each value is spelled exactly like its identifier. As private const members of a partial class,
 * they are visible to every part of bllBankRecoSummary but to nothing outside it, and their values
 * are inlined wherever they are used.
 */
namespace BLL
{
    // The values of these option names and file prefixes are not in the source; they were written for this build.
    public partial class bllBankRecoSummary
    {
        /// <summary>
        /// Renaming one of these identifiers leaves its string value as it was, because the value
        /// is a separate literal, and the name and value then no longer read alike.
        /// </summary>
        private const string liApplicableMargins = "liApplicableMargins";
        private const string liBrsCumSaucer = "liBrsCumSaucer";
        private const string liBrsOption = "liBrsOption";
        private const string liBrsSumData = "liBrsSumData";
        private const string liBrsSumDataNCL = "liBrsSumDataNCL";
        private const string liBrsSynopsis = "liBrsSynopsis";
        private const string liBrsreports = "liBrsreports";
        private const string liClientOutstanding = "liClientOutstanding";
        private const string liCollExposure = "liCollExposure";
        private const string liCollExposureSummary = "liCollExposureSummary";
        private const string liCollRegister = "liCollRegister";
        private const string liDPclosing = "liDPclosing";
        private const string liDPclosingChunk = "liDPclosingChunk";
        private const string liFundsRetained = "liFundsRetained";
        private const string liGetBrolocMappings = "liGetBrolocMappings";
        private const string liInsuffCollReport = "liInsuffCollReport";
        private const string liMgSevenData = "liMgSevenData";
        private const string liRecodumma = "liRecodumma";
        private const string liSLBMRollover = "liSLBMRollover";
        private const string liSLBMSave = "liSLBMSave";
        private const string liSTCIbankbalance = "liSTCIbankbalance";
        private const string liSaucerOption = "liSaucerOption";
        private const string liSegrData = "liSegrData";
        private const string liSegrEssReport = "liSegrEssReport";
        /// <summary>
        /// liSegrationExport and liSegregationExport are two distinct constants with different
        /// values, so they are not interchangeable.
        /// </summary>
        private const string liSegrationExport = "liSegrationExport";
        private const string liSegregationExport = "liSegregationExport";
        private const string liSegrexcel = "liSegrexcel";
        private const string liSegrstk = "liSegrstk";
        private const string liShortCollReport = "liShortCollReport";
        private const string liTimeAvg = "liTimeAvg";
        private const string liUploadSegParams = "liUploadSegParams";
        private const string liUploading = "liUploading";
        private const string liclienlockunlock = "liclienlockunlock";
        private const string liimportKS = "liimportKS";
        private const string liimportmissingclientKS = "liimportmissingclientKS";
        /// <summary>
        /// usedFolder is the only constant without the li prefix, and like the rest its value
        /// repeats its name.
        /// </summary>
        private const string usedFolder = "usedFolder";
    }
}
