using Model;
using System;
using System.Linq;
using System.Data;


namespace DAL
{
    /// <summary>
    /// Database access logic for POAto beneficairy ledger automatic instruction
    /// </summary>
    public class dalPOAtoBen : DalDispose
    {
        /// <summary>
        /// The library instance carries the connection opened in the constructor and the
        /// gcErrormessage text that every method checks after its call. Every method on this
        /// instance passes this same object into the Poatoobligation call.
        /// </summary>
        private Ldcommon.ldclasslibrary mclsAchilles = null;
        private modUser mModUser = null;


        #region constructor

        /// <summary>
        /// The constructor is the only place Initconnection runs. Each public method passes
        /// mclsAchilles to DBConnection.Kill in its finally block, so a second call on the same
        /// instance runs after Kill has been called. Create a new instance for each operation.
        /// </summary>
        public dalPOAtoBen(modUser currUser)
        {
            mclsAchilles = new Ldcommon.ldclasslibrary();
            mModUser = currUser;
            // The string returned by Initconnection is assigned but never read. A failed
            // connection is not raised here.
            string msError = DBConnection.Initconnection(currUser, mclsAchilles, "");
        }
        #endregion

        #region Methods

        public bool setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate, String tcPledgeeDpcode, String tcPledgeeDpid, string tcMarginreqfile, String tcMachineIP, String tcEntryDoneAt, DateTime tdExecutiondate)
        {
            try
            {
                // The option history entry is written before the update. It is therefore recorded
                // even when the update fails or throws.
                new dalLDClassLibrary(mModUser).OptionHistory("beneficiary to POA", "Update Pledge PoAto Beneficiary", 1855, "", "", "", 0, true, 1);
                bool lbResult = false;
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // A null, empty or whitespace-only pledgee DP code takes the plain stock update
                // branch. Any other value takes the margin pledge branch with the pledgee details.
                if (!String.IsNullOrWhiteSpace(tcPledgeeDpcode))
                {
                    // The call hands back its result text; errors on this path show up only
                    // through the gcErrormessage check below, so a return is success.
                    lclsasdfghg.UpdatePoatoMarginPledge(mclsAchilles, tcPledgeeDpcode, tcPledgeeDpid, tcPoaxmlfile,tcMachineIP,tcEntryDoneAt, true, tdExecutiondate, 0);
                    lbResult = true;
                }
                else
                {
                    lbResult = lclsasdfghg.setPoastkupdate(tcPoaxmlfile, mclsAchilles, tdPoadate, 2);
                }
                // The library reports failure through gcErrormessage rather than by throwing. The
                // text is rethrown as a plain Exception so callers see the failure, and finally
                // still calls Kill.
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);

                return lbResult;
            }
            finally
            {
                // Kill runs whether the call returned normally or threw, including when
                // OptionHistory itself throws.
                DBConnection.Kill(mclsAchilles);
            }
        }

        /// <summary>
        /// 	Poa to Beneficiary ledger instruction
        /// </summary>
        /// <param name="tnDatasessionid">Session id of datastreamgeneration & filtering in vbffilter table</param>
        /// <param name="tdPoadate">Date of Poa datastream to define how much poa is available in the instruction </param>
        /// <param name="tcDepository">Depository name (CDSL or NSDL)</param>
        /// <param name="tcTransfercritieria">Criteria of transfer in instruction (0-Net of buy/sell, 1-Pure sell,2- pure buy)</param>
        /// <param name="tcBackend">
        /// Backend/Decisionmaker (Y-indicative (If drilldown depth is set to DP Account then   beneficairy DP ledger will only be updated if the depth exists in existing instruction, no new foldres will be created because its indicative instruction, 
        /// N-Actual instruction,A-actual with auto booking,this include many processsing mode,like create new instruction)
        /// </param>
        /// <param name="tdExecutiondate">Execution date of the instruction.</param>
        /// <param name="tnBenapprovedscrips">Ignore unapproved scrips of beneficiary from mtfapprovedscrips table</param>
        /// <param name="tcBendpid">Beneficiary DPID in instruction to add new scrips in</param>
        /// <param name="tcBendpcode">Beneficiary DP Account number in instruction to add new scrips in</param>
        /// <param name="tdMarketdate">Market date on which all beneficiary balances to be calculated</param>  
        /// <param name="tdIlldate">Ill liquid date on which all beneficiary balances to be calculated if the liquidity is 2 then this date is to be selected		.Date picker either system date or holiday date</param>
        /// <param name="tcExchangecode">Exchange code</param>
        /// <param name="tcBooktypecode">Book Type if Null then all the book types </param>
        /// <param name="tnSebimtfapprovedscrips">Ignore non-sebimtf approved scrips from exposure to be calculated on scrip if enabled updates exposure to zero for non sebimtf scrips</param>
        /// <param name="tnOnlySebimtfclients">Select only sebimtf clients if enabled if beneficiaries are nonsebimtf it will be ignored</param>
        /// <param name="tnOnlyApprovedScrips">Select Only approved scrips to be used for calculation of exposure and to be added in the instruction</param>
        /// <param name="tnAngleselection">0-const selection,1-hold selection,2Groupwise,3-Dynamics,6-Net of all beneficiary holding less all beneficiary pledge</param>
        /// <param name="ImportfileName">Excel file to import poa+beneficiaries</param>
        /// <param name="tnProductpickup">1-NSECM+NSEOPTSTK+NSECD,2-NSECM,3-NSEOPTSTK,4-NSECD,5-BSECM+BSEOPTSTK+BSECD,6-BSECM,7-BSEOPTSTK,8-BSECD</param>
        /// <param name="tcCashsettlementfilter">Cash settlement will be compared with or string  to eliminate clients who have to settle the dues</param>
        /// <param name="tcPhysicalsettlementfilter">Physical settlement will be compared with or string  to eliminate clients who have physical settlement</param>
        /// <param name="tcDematsettlementfilter">Demat settlement will be compared with or string  to eliminate clients who have demat settlement</param>
        /// <param name="tnPeakshortage">When account wise netshortage is considered then compare value(Avgdaily vs Peak margin)</param>
        /// <returns>Data Table with Instructions</returns>
        public DataTable poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid,
            int tnProductpickup, string tcDepository, string tcTransfercritieria,
            string tcBackend, DateTime tdExecutiondate, int tnBenapprovedscrips,
            int tnIlliquidscrips, string tcBendpid, string tcBendpcode,
            DateTime tdMarketdate, DateTime tdIlldate,
            string tcExchangecode, string tcBooktypecode, int tnSebimtfapprovedscrips,
            int tnOnlySebimtfclients, int tnOnlyApprovedScrips, int tnAngleselection,
            string ImportfileName, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, int tnPeakshortage)
        {
            try
            {
                // The history entry uses the same menu id 1855 as the other actions in this class,
                // so entries differ only by their description text.
                new dalLDClassLibrary(mModUser).OptionHistory("beneficiary to POA", "PoAto Beneficiary Instruction", 1855, "", "", "", 0, true, 1);
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // Fresh AldeRia and Ldmasters library objects are built for this call. The shared
                // connection is supplied through mclsAchilles, not through these objects.
                DataTable ldtbl = lclsasdfghg.poatobeninstruction(tnDatasessionid, tdPoadate, tcDpid, tcDepository,
                    tcBackend, tdExecutiondate, mclsAchilles, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnBenapprovedscrips,
                    tnIlliquidscrips, tcBendpid, tcBendpcode,
                    tdMarketdate, tdIlldate, tcExchangecode, tcBooktypecode, tnSebimtfapprovedscrips,
                    tnOnlySebimtfclients, tnOnlyApprovedScrips, tnAngleselection, ImportfileName,tnProductpickup,
                    tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tnPeakshortage
                    );
                // A DataTable returned together with an error message is discarded, because the
                // exception is thrown before the return.
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mclsAchilles);
            }
        }

        /// <summary>
        /// 	Poa to Beneficiary margin shortfall summary (for PoA & Beneficiary)
        /// </summary>
        /// <param name="tcPoaxmlfile">XML file to be processed.</param>
        /// <param name="tdPoadate">Date of Poa datastream to define how much poa is available in the instruction</param>
        /// <param name="tnSpanshortfall">If 1 will calculate margin shortfall based off span and includes all other required parameters.If 0 calculates margin shortfall based off NSE</param>
        /// <returns>Returns Data table with 1 as success and message as empty else message in result table</returns>
        public DataTable poatobenmarginshortfall(string tcPoaxmlfile, DateTime tdPoadate, int tnSpanshortfall,int tnpeakshortage)
        {
            try
            {
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // Unlike the other public methods, this one writes no option history entry.
                DataTable ldtbl = lclsasdfghg.poatobenmarginshortfall(tcPoaxmlfile, mclsAchilles, tdPoadate, tnSpanshortfall, tnpeakshortage);
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mclsAchilles);
            }
        }


        /// <returns>PoA to Beneficiary ledger Sms Instruction</returns>
        public DataTable poatobenSms(string tcPoabenXmlfile)
        {
            try
            {
                new dalLDClassLibrary(mModUser).OptionHistory("Beneficiary to PoA", "PoAto Beneficiary Instruction (SMS)", 1855, "", "", "", 0, true, 1);
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // The XML file is passed through unchanged. The library reads it, and this method
                // does not check it.
                DataTable ldtbl = lclsasdfghg.poatobenSms(mclsAchilles, tcPoabenXmlfile);
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mclsAchilles);
            }
        }

        /// <summary>
        /// Calculates balance of Pending payin,Pending payout,MTM,Premium Payable/Receiable,in a given date range
        /// </summary>
        /// <param name="tnDatasessionid">Sessionid required while manually introducing records in vbffilter table</param>
        /// <param name="tnAngleselection">Handedness of funds Ledger,FO,Freebalance & required funds computation 0-Const,1-Hold,2-GroupWise,3-Dynamics,4-Most Effective Combination,5- Most Effective Price Combination</param>   
        /// <param name="tdTransactiondate">Date uptil which transactions are processed</param>
        /// <param name="tdEffectivedate">Profit&Loss will be based on tdEffectivedate Euqal/LesserThan/Between/Greaterthan uptil tdTransactiondate </param>
        /// <param name="tdFinupto">If round of transaction is defined in finuptoledgerposting then any pending transactions that would be finished uptil tdFinfupto are also taken for calculating funds</param>
        /// <param name="tnIgnoreamount">Provide amount in silent mode continue with filtering or it gives warning & filters pending transactions of amount less than provided(if 0 takes all pending transactions)</param>
        /// <param name="tcDematsettlementfilter">Demat settlement will be compared with or string  to eliminate clients who have demat settlement</param>
        /// <param name="tcBackend">(Y-Indicative,N-Real,D-Dummy,A-Automatic instructions (transactions may be in same instruction,clients can be booked in existing/new instructions))</param>
        /// <param name="tnClearbalance">1-Round off pending transactions in Accountnumber level,2-Round off pending transactions in Account and Instrument level</param>
        /// <param name="tnIgnorefirmnumber">In automatic mode,if the firmnumber is not 1 or we need to take account summary from PoA (not defaulted to account summary table) this need to be selected,eventhough the firmnumber is provided</param>
        /// <param name="tnIncludefobal">In ledgerexcluded export automatic mode,consider freebal of exlcuded in settlement else exclude from freebal calc</param>
        /// <param name="tcDematdetails"> Provide pending dematreceivepayout detials as binary data</param>
        /// <param name="tnIncludemargin">0-Ledger minus pending funds,1-Ledger plus Collateral minus pending funds (with 0 10 Special added with intial & additional margin</param>
        /// <param name="tcCashsettlementfilter">Cash settlement will be compared with or string  to eliminate clients who have to settle the dues</param>
        /// <param name="tnHaircut">Haircut to be given on total financial collateral</param>
        /// <param name="tnIgnorevalfactor">Ignores face value (Ignorevalfactor N) or Value factor (Y) for computing equivalent cover sheet</param>
        /// <param name="tcXmlFile">name of the xml file</param>
        /// <param name="tdPoadate">Date of access.</param>
        /// <param name="tnTransfermodeclearance">Clearance given for physical,demat,cash settlements</param>	
        /// <returns>Returns balance of Pending Funds a dataset seperated by clientgroup & individual client</returns>
        public DataSet Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter,
            string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter,
            string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, double tnHaircut, double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance, DateTime tdSpandate,
            int tnIgnoreSebimtf)
        {
            try
            {
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // The result must hold at least two tables, because Tables[1] is written out
                // below. A result with fewer tables throws IndexOutOfRangeException after the data
                // was computed, and no file is written.
                DataSet result = lclsasdfghg.Poabenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate, tdFinupto, tnIgnoreamount,
                    tcDematsettlementfilter, tcBackend, tnClearbalance, tnIgnorefirmnumber,
                    tnIncludefobal, mclsAchilles, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, new Ldcommon.ldclasslibrary(), tnHaircut, tnIgnorevalfactor, tcXmlFile,
                    tdPoadate, tnTransfermodeclearance, tdSpandate, tnIgnoreSebimtf
                    );
                // The error check comes before the file write, so a failed computation leaves no
                // XML file in the download folder.
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);
                string download = bllBase.getDownloadPath();
                // A new Guid per call gives each export its own file name, so earlier exports are
                // never overwritten. For example, two calls produce two separate files of the form
                // {downloadpath}/{guid}.xml. WriteSchema stores the column types with the data, so
                // the file can be read back into a DataTable with the same types. Only the second
                // table is written; the first table is returned but not saved.
                result.Tables[1].WriteXml(String.Format("{0}/{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid()), XmlWriteMode.WriteSchema);
                // The returned DataSet is the same object whose second table was just written.
                // Changes made by callers do not reach the file.
                return result;

            }
            finally
            {
                DBConnection.Kill(mclsAchilles);
            }
        }


        /// <summary>
        /// Poa to Beneficiary Export for Beneficiary
        /// </summary>
        /// <param name="tcCertificateSubject">Certificate subject to sign the file</param>
        /// <param name="tcDpid">DPID number for demat export</param>
        /// <param name="tcDepository">Depository:NSDL or CDSL</param>
        /// <param name="tcPoadepository">Poa number in the demat file</param>
        /// <param name="tcPoaXmlfile">XMLFILE generated by poa to beneficiary.xml file</param>
        /// <param name="tdExecutiondate">Execution date of the poa to beneficiary files</param>
        /// <param name="tcExchangecode">Exchange NSECM or BSECM</param>
        /// <param name="tcBooktype">Booktype selected in the form</param>
        /// <param name="tcBooktypecode">Booktype Code selected in the form</param>
        /// <param name="tnSettlement">Settlement number selected in the form</param>
        /// <param name="tcExchangeOperation">DVAH,DVAE,DVC,DVC,OTHR,EORD</param>
        /// <param name="tnSpicePoa">Value passed 1 or 0</param>
        /// <param name="tnChequeno">0,for demat file and cheque no for the Intimation Slip </param>
        /// <param name="tcPoadpid">POA DpID details</param>
        /// <param name="tnNsdledpm">1- NSDL EDPM file 0- Non NSDL EDPM file</param>
        /// <param name="tcDpcode">Pool account number</param>
        /// <param name="tnSettlementPocket">Pocket Settlement number</param>
        /// <param name="tcFilepath">Fileupload path</param>
        /// <param name="tcReasoncode">Reason code for transfering to pocket</param>
        /// <param name="tcReasondesc">Reason description</param>
        /// <param name="tnPhysicaltransfer">1- physical transfer 0- No physical transfer</param>
        /// <param name="tnPrefixformat">Surrounds the client code in the format. (Settlement collateral is for given settlement clients will be suffixed with the settlement number)</param>
        /// <param name="tcPrefix">Certain prefix will be given for all the clients based on how the clients are distributed in dp.(eg.Dynamos for settlement 1 means-D1001,D1002,D1003)</param>
        /// <param name="tcPoadpcode">Intioal POA DP Code for extracting the account number fromthe same tables</param>
        /// <returns>Data Table returned by the export</returns>
        public DataTable Poatobenexport(string tcCertificateSubject, string tcDpid, string tcDepository, string tcPoadepository, string tcPoaXmlfile, DateTime tdExecutiondate, string tcExchangecode, String tcBooktype,
           String tcBooktypecode, int tnSettlement, String tcExchangeOperation, int tnSpicePoa, long tnChequeno, String tcPoadpid, int tnDirectexport, int tnNsdledpm, string tcDpcode,
           int tnSettlementPocket, string tcLastExportedFile, string tcFilepath, string tcReasoncode, string tcReasondesc, int tnPhysicaltransfer, int tnPrefixformat, string tcPrefix, String tcPoadpcode)

        {
            try
            {
                // The export is logged before the file is built. A failed export still leaves an
                // option history entry.
                new dalLDClassLibrary(mModUser).OptionHistory("beneficiary to POA", "POAto Beneficiary Export", 1855, "", "", "", 0, true, 1);
                Poatoobligation.poainstructions lclsasdfghg = new Poatoobligation.poainstructions();
                // Each export gets a new AldeRia library object, while the connection and error
                // state come from mclsAchilles. The certificate subject is passed as the first
                // argument to sign the file.
                DataTable ldtbl = lclsasdfghg.Poatobenexport(tcCertificateSubject, mclsAchilles, new Ldcommon.ldclasslibrary(), tcDpid, tcDepository, tcPoadepository, tcPoaXmlfile,
                    tdExecutiondate, tcExchangecode, tcBooktype,
                    tcBooktypecode, tnSettlement, tcExchangeOperation, tnSpicePoa, tnChequeno, tcPoadpid, tnDirectexport, tnNsdledpm, tcDpcode, tnSettlementPocket, tcFilepath, tcReasoncode,
                    tcReasondesc, tnPhysicaltransfer, tnPrefixformat, tcPrefix, tcPoadpcode);
                // An export that wrote partial output but set gcErrormessage still throws here.
                // Any file already written is not removed by this method.
                if (ErrorHelper.HasError(mclsAchilles.gcErrormessage))
                    throw new Exception(mclsAchilles.gcErrormessage);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mclsAchilles);
            }

        }

        #endregion
    }
}
