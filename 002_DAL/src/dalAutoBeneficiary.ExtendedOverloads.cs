/*
 * Runs the auto beneficiary transfer steps through an Autobeneficiary.Autobendemat worker.
 * Autobentransfer fetches the transfer rows, or the SMS and email rows when tnSMSMAil is 1.
 * Autobenformula computes the formula data set, and SaveAutobentransfer posts a transfer from an
 * XML file. Each method reads goLdclasslibrary.gcErrormessage right after the worker call and
 * throws when ErrorHelper flags it, so the worker must leave its status there. The two fetch
 * methods also write their result, with its schema, to a new file under the download path. Every
 * method kills the goLdclasslibrary connection and disposes the worker in finally, on success or
 * failure.
 */
using System;
using System.Data;
namespace DAL
{
    public partial class dalAutoBeneficiary : DalDispose
    {
        
        #region Private Variables

                /// <summary>
                /// Status text copied from goLdclasslibrary after each worker call; every method
                /// overwrites it before testing it, so it only reflects the latest call.
                /// </summary>
                string vErrorMessage;

          
        #endregion


        /// <summary>
        /// Returns the transfer grid and hands back through vXmlFileName the path of its XML copy,
        /// which is written with schema. Option 854 is logged before any work starts.
        /// </summary>
        public DataTable Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, int tnPoaAccounttransfer, out string vXmlFileName, int tnSipformula, string tcBranchxmlfile,int tnHoldLasclient,int tnTransfermodeclearance,int tnPledgetransfer,bool tlIgnoreOtpMtfstatus,int tnCuspaPledgetransfer,int tnSMSMAil, DateTime tdVardate)
        {
            Autobeneficiary.Autobendemat _oAutobendemat = new Autobeneficiary.Autobendemat();
            directpayout.directpayout _dirpayout = new directpayout.directpayout();
            try
            {
                dalLDClassLibrary dalldclass = new dalLDClassLibrary(myUser);
                dalldclass.OptionHistory("P", "Auto Beneficiary Transfer -Formula", 854, "", "", "", 0, true, 1);

                DataTable rset = new DataTable();

                // Derives the pledgee filter from the demat filter by renaming column references,
                // e.g. "mt.dpid = 'X'" becomes "pledgeee_dpid = 'X'"; only mt.dpcode, mt.dpid and
                // mt.clientid are rewritten.
                string PlegFilter = tcDematsettlementfilter.Replace("mt.dpcode", "pledgeee_dpcode").Replace("mt.dpid", "pledgeee_dpid").Replace("mt.clientid", "pledgeee_clientid");


                // With tnSMSMAil equal to 1, only the demat filter is used and the other inputs
                // are not passed on. tcExchangecode is still trimmed for the file name, so it must
                // not be null in either branch.
                if (tnSMSMAil == 1)
                {
                    int tnDisplaycm = 1;

                    string tcFilter = tcDematsettlementfilter;
                    rset = _oAutobendemat.CuspaSmsemail(tnDisplaycm, tcFilter, goLdclasslibrary);
                }
                else
                    rset = _oAutobendemat.Autobentransfer(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection, tdEffectivedate, tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter, goLdclasslibrary, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, new Ldcommon.ldclasslibrary(), tnPoaAccounttransfer, tnSipformula, tcBranchxmlfile, tnHoldLasclient, tnTransfermodeclearance, tnPledgetransfer,PlegFilter, tlIgnoreOtpMtfstatus,tnCuspaPledgetransfer,tdVardate);
                vErrorMessage = goLdclasslibrary.gcErrormessage;
                // A message beginning with OK passes even if ErrorHelper would flag it; any other
                // flagged message becomes the exception text.
                if (!vErrorMessage.StartsWith("OK") && ErrorHelper.HasError(vErrorMessage))
                    throw new Exception(vErrorMessage);

                // WriteXml uses the table name as the row element name, so the file always carries
                // DataTable rows whatever name the worker gave the table.
                rset.TableName = "DataTable";

                // The file name is the download path, then dma, the trimmed exchange code, a new
                // GUID and .xml; e.g. exchange code " X " gives dmaX followed by the GUID. The
                // GUID keeps concurrent runs from sharing a file.
                vXmlFileName = string.Format(@"{0}dma" + tcExchangecode.Trim() + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                rset.WriteXml(vXmlFileName, System.Data.XmlWriteMode.WriteSchema);
                return rset;
            }
            finally
            {
                DBConnection.Kill(goLdclasslibrary);
                _oAutobendemat.Dispose();
                _oAutobendemat = null;
            }
        }

        /// <summary>
        /// Builds the formula data set and writes a schema-bearing XML copy whose path is not
        /// returned to the caller.
        /// </summary>
        public DataSet Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, string tcXmlFile, int tnIgnorePartialdelivery, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, double tnHaircut, int tnIgnorevalfactor, int StockValue, DateTime tdPoadate, int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, double tnAdditionalspanper, int tnIgnoreSebiMTF, int tnPoaaccounttransfer, int tnIncludecashmargin, int tnOnlycuspabenefit, int tnLowestvarfirst)
        {
            Ldcommon.ldclasslibrary dc = new Ldcommon.ldclasslibrary();
            Autobeneficiary.Autobendemat _oAutobendemat = new Autobeneficiary.Autobendemat();
            try
            {
                DataSet rset = new DataSet();
                // Replaces the incoming settlement filter with tcDematdetails, so the worker
                // receives the same text in both filter positions.
                tcDematsettlementfilter = tcDematdetails;
                rset = _oAutobendemat.Autobenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate, tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter, goLdclasslibrary, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, dc, tnHaircut, tnIgnorevalfactor, tcXmlFile, tnIgnorePartialdelivery, tnPoaEffectivedate, tdPoaEffectivedate, StockValue, tdPoadate, tnAddPurchasehaircut, tnIgnoreOspurchases, tnOssalesper, tnIgnorePoaamount, tdSpandate, tnTransfermodeclearance, tnAdditionalfinper, tnAdditionalspanper, tnIgnoreSebiMTF, tnPoaaccounttransfer, tnIncludecashmargin, tnOnlycuspabenefit, tnLowestvarfirst);

                vErrorMessage = goLdclasslibrary.gcErrormessage;
                // Only messages starting with OK COUNT IS - are exempt here, a narrower prefix
                // than the plain OK accepted by Autobentransfer.
                if (!vErrorMessage.StartsWith("OK COUNT IS -") && ErrorHelper.HasError(vErrorMessage))
                    throw new Exception(vErrorMessage);

                // Same naming scheme as Autobentransfer, but with the dam prefix and no exchange
                // code.
                string vXmlFileName = string.Format(@"{0}dam" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                rset.WriteXml(vXmlFileName, System.Data.XmlWriteMode.WriteSchema);
                return rset;
            }
            finally
            {
                DBConnection.Kill(goLdclasslibrary);
                _oAutobendemat.Dispose();
                _oAutobendemat = null;
                // dc is a library instance created just for this call, so it is disposed here
                // along with the worker.
                dc.Dispose();
                dc = null;
            }
        }

        /// <summary>
        /// Posts the transfer held in tcXmlFilename for the transaction date and returns the
        /// worker's message text; option 854 is logged first.
        /// </summary>
        public string SaveAutobentransfer(string tcXmlFilename,DateTime tdTransactiondate,string ExchBooktypeFilter, int tnPledgetransfer,string tcPledgeedpcode,string tcPledgeedpid, string tcEntrydoneat, int tnPoaaccounttransfer,int tnCuspaPledgetransfer)
        {            
            Autobeneficiary.Autobendemat _oAutobendemat = new Autobeneficiary.Autobendemat();
            try
            {
                dalLDClassLibrary dalldclass = new dalLDClassLibrary(myUser);
                dalldclass.OptionHistory("P", "Auto Beneficiary Transfer", 854, "", "", "", 0, true, 1);
                // Renames ld.csegmentcode to ld.segmentcode in the exchange and book type filter
                // before the worker applies it.
                ExchBooktypeFilter = ExchBooktypeFilter.Replace("ld.csegmentcode", "ld.segmentcode");
                string vMessage = _oAutobendemat.SaveAutobentransfer(goLdclasslibrary, tcXmlFilename, tdTransactiondate, ExchBooktypeFilter, tnPledgetransfer, tcEntrydoneat, myUser.cLoginComputer, tnPoaaccounttransfer, tnCuspaPledgetransfer);
                vErrorMessage = goLdclasslibrary.gcErrormessage;
                // Unlike the fetch methods, no OK prefix is exempt here: any flagged status
                // throws, and the worker's message is then not returned.
                if (ErrorHelper.HasError(vErrorMessage))
                    throw new Exception(vErrorMessage);
                return vMessage;
            }
            finally
            {
                DBConnection.Kill(goLdclasslibrary);
                _oAutobendemat.Dispose();
                _oAutobendemat = null;
            }
        }
            

    }
}
