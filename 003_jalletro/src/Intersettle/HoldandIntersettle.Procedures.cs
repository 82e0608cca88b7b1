using System;
using System.Data;
using Ldcommon;

namespace Intersettle
{
    /// <summary>
    /// The HoldandIntersettle jobs DAL runs that no file holds a body for: each hands its values to
    /// the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class HoldandIntersettle : IDisposable
    {
        /// <summary>HoldandIntersettle holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The instructions in process of the serial range, of every batch or the batch range given.</summary>
        public DataTable ChangeInprocessstatus(int tnDatasessionid, string tcDepository, int tnEntireserialno, long tnStartserialno, long tnEndserialno,
            DateTime tdOldExecutiondate, ldclasslibrary loLdcommon, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ChangeInprocessstatus", new string[0], "tnDatasessionid", tnDatasessionid, "tcDepository", tcDepository,
                "tnEntireserialno", tnEntireserialno, "tnStartserialno", tnStartserialno, "tnEndserialno", tnEndserialno, "tdOldExecutiondate", tdOldExecutiondate,
                "tnPledgeinstruction", tnPledgeinstruction, "tnEntirebatch", tnEntirebatch, "tnStartbatchnumber", tnStartbatchnumber,
                "tnEndbatchnumber", tnEndbatchnumber);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The instructions of the exchange whose execution date is to change, only beneficiary-to-client ones when tnOnlybentoclient is 1.</summary>
        public DataTable Changeexecutiondate(int tnDatasessionid, string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno,
            long tnEndserialno, DateTime tdOldExecutiondate, ldclasslibrary loLdcommon, int tnOnlybentoclient, int tnPledgeinstruction)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Changeexecutiondate", new string[0], "tnDatasessionid", tnDatasessionid, "tcDepository", tcDepository,
                "tcExchangecode", tcExchangecode, "tnEntireserialno", tnEntireserialno, "tnStartserialno", tnStartserialno, "tnEndserialno", tnEndserialno,
                "tdOldExecutiondate", tdOldExecutiondate, "tnOnlybentoclient", tnOnlybentoclient, "tnPledgeinstruction", tnPledgeinstruction);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The automatic hold instructions of the settlements between the dates, auctions left out when tnIgnoreauction is 1.</summary>
        public DataTable Autoholdsettlementinstruction(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange,
            int tnIgnoreauction)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Autoholdsettlementinstruction", new string[0], "tnDatasessionid", tnDatasessionid, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnoreArstatus", tnIgnoreArstatus, "tdExecutiondate", tdExecutiondate, "tcDepository", tcDepository,
                "tnAcrossExchange", tnAcrossExchange, "tnIgnoreauction", tnIgnoreauction);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The inter-settlement deliveries of the settlements between the dates.</summary>
        public DataTable InterSettledelivery(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("InterSettledelivery", new string[0], "tnDatasessionid", tnDatasessionid, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnoreArstatus", tnIgnoreArstatus, "tdExecutiondate", tdExecutiondate, "tcDepository", tcDepository,
                "tnAcrossExchange", tnAcrossExchange);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The inter-settlement instructions, summed (tnMode 1) or broken up (2), for the program code given.</summary>
        public DataTable Intersettlementinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, string tcProgramcode, DateTime tdExecutiondate, ldclasslibrary loLdcommon, string tcDematLesssettlementfilter,
            ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, int tnMode, string tcActioncashsettfilter, int tnCdslGrossPayin, int tnNsdlGrosspayin,
            int tnBenTransfer, int tnPoaTransfer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Intersettlementinstruction", new string[0], "tnDatasessionid", tnDatasessionid,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tcProgramcode", tcProgramcode, "tdExecutiondate", tdExecutiondate,
                "tcDematLesssettlementfilter", tcDematLesssettlementfilter, "tnMode", tnMode, "tcActioncashsettfilter", tcActioncashsettfilter,
                "tnCdslGrossPayin", tnCdslGrossPayin, "tnNsdlGrosspayin", tnNsdlGrosspayin, "tnBenTransfer", tnBenTransfer, "tnPoaTransfer", tnPoaTransfer);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the automatic inter-settlement instructions of the summary and breakup XML files.</summary>
        public string SaveAutointersettleinst(ldclasslibrary loLdcommon, string tcSummXmlFile, string tcBreakXmlFile, DateTime tdTransactiondate,
            DateTime tdTransferdate, DateTime tdDoExecutiondt, DateTime tdPayoutdate, int tnOption, int tnCDSLgrosspayin, int tnNSDLgrosspayin,
            int tnBeneficiaryTransfer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SaveAutointersettleinst", new string[0], "tcSummXmlFile", tcSummXmlFile, "tcBreakXmlFile", tcBreakXmlFile,
                "tdTransactiondate", tdTransactiondate, "tdTransferdate", tdTransferdate, "tdDoExecutiondt", tdDoExecutiondt, "tdPayoutdate", tdPayoutdate,
                "tnOption", tnOption, "tnCDSLgrosspayin", tnCDSLgrosspayin, "tnNSDLgrosspayin", tnNSDLgrosspayin, "tnBeneficiaryTransfer", tnBeneficiaryTransfer);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>The trades to move between book types for the settlement filters given.</summary>
        public DataTable Autobooktypetransfer(int tnValue, string tcMainDematsettlementfilter, int tnAngleSelection, ldclasslibrary loLdcommon,
            string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter,
            string tcExCashSettlementfilter)
        {
            return loLdcommon.Ld_Procedure("Autobooktypetransfer", new string[0], "tnValue", tnValue,
                "tcMainDematsettlementfilter", tcMainDematsettlementfilter, "tnAngleSelection", tnAngleSelection,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcNodelsettlementfilter", tcNodelsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter, "tcDematsettlementfilter", tcDematsettlementfilter,
                "tcExCashSettlementfilter", tcExCashSettlementfilter).Tables[0].Copy();
        }

        /// <summary>Saves the book type transfer of the files given; the procedure's first value comes back.</summary>
        public string SaveAutobooktypetransfer(ldclasslibrary loLdcommon, string tcDelFilename, string tcToBeDelFilename,
            DateTime tdExecutionDate, DateTime tdDoExecutionDate)
        {
            return ldclasslibrary.Ld_Firstvalue(loLdcommon.Ld_Procedure("SaveAutobooktypetransfer", new string[0],
                "tcDelFilename", tcDelFilename, "tcToBeDelFilename", tcToBeDelFilename, "tdExecutionDate", tdExecutionDate,
                "tdDoExecutionDate", tdDoExecutionDate));
        }
    }
}
