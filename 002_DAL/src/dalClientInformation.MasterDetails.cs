/*
 * Serves the client-information lookup and master tables as DataTables, one public reader per
 * table, each returning the table or throwing. Most readers pass their filter arguments and the
 * shared _oLD object to a new clsClientInformation helper. Several instead call a master-table
 * method on _oLD itself with fixed arguments, and GetSetupParameters builds its own SQL for
 * _oLD.Ld_Datatable. After each fetch the reader copies _oLD.gcErrormessage into the lcErrorMsg
 * field and asks ErrorHelper whether it signals failure, so the fetch must complete before the
 * check. The readers share only _oLD and lcErrorMsg and need no particular call order among
 * themselves.
 */
using System;
using System.Data;
using System.Text;

namespace DAL
{

    
    public partial class dalClientInformation
    {
        /// <summary>
        /// Every reader in this class follows one pattern. It creates a fresh clsClientInformation,
        /// passes the arguments and _oLD to it, then reads
        /// _oLD.gcErrormessage and throws if the helper flags it. No
        /// state carries over between calls on the clsClientInformation, because each call gets a
        /// new one. BillingDetails filters by client code and branch code.
        /// </summary>
        public DataTable BillingDetails(string ccliencode, string cbranchcode)
        {
            DataTable objBillingDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The client and branch codes go through unchanged, in that order. Nothing here trims
            // or null-checks them, so whatever the caller supplies reaches the helper as given.
            objBillingDetails = objclsClientInformation.getbillingdetails(ccliencode, cbranchcode, _oLD);
            // The message is read only after the call returns, so it belongs to that call.
            // lcErrorMsg is an instance field that every method here
            // overwrites, so it holds only the most recent message on this instance.
            lcErrorMsg = _oLD.gcErrormessage;
            // HasErrorNoDet sees the raw message, and its verdict alone decides between throwing
            // and returning. An empty table with no flagged message is therefore returned
            // normally, not treated as a failure.
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                // The thrown Exception carries only the message text, and the field still holds
                // the same text after the throw.
                throw new Exception(lcErrorMsg);
            }
            // The reference returned is the helper's own result, so the caller receives exactly
            // the rows and columns the helper produced.
            return objBillingDetails;

        }
        /// <summary>
        /// Reads commodity item rows for a single client code. It is the one reader that lets a
        /// particular kind of message through before applying the usual error test.
        /// </summary>
        public DataTable Commodityitemdet(string cClientcode)
        {
            DataTable objCommoDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objCommoDetails = objclsClientInformation.getCommodityItemdet(cClientcode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            // StartsWith runs first and && short-circuits. A message beginning with "Records
            // Fetched", for example "Records Fetched 12", skips HasErrorNoDet entirely, and the
            // table is returned even if that test would flag such text. Because StartsWith is
            // called on the message itself, gcErrormessage must not be null here, or a
            // NullReferenceException is thrown before any error test.
            if (!lcErrorMsg.StartsWith("Records Fetched") && ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objCommoDetails;

        }

        /// <summary>
        /// The remissier readers take an internal code besides the client and branch codes. All
        /// three go to the helper in the order client, branch, internal code, ahead of
        /// _oLD.
        /// </summary>
        public DataTable RemissierDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable objRemissierDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The internal code is the third filter. All three parameters are strings, so swapping
            // two of them would still compile while sending the wrong filter to the helper.
            objRemissierDetails = objclsClientInformation.getremissierdetails(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objRemissierDetails;

        }
        public DataTable RemissierExchDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable objRemissierExchDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Takes the same three string filters as RemissierDetails, in the same order, but the
            // rows come from getremissierexchdetails. A flagged message from this helper also
            // surfaces as a plain Exception.
            objRemissierExchDetails = objclsClientInformation.getremissierexchdetails(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objRemissierExchDetails;

        }
        public DataTable Remissier1Details(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable objRemissier1Details = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // This third remissier reader has the same signature as the other two, so a caller
            // that picks the wrong one still compiles and silently gets another helper's table.
            objRemissier1Details = objclsClientInformation.getremissier1details(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objRemissier1Details;

        }
        public DataTable SegmentActivationDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable objSegmentActivationDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Segment activation rows are filtered by the same client, branch and internal code
            // triple, so the same ordering rule applies.
            objSegmentActivationDetails = objclsClientInformation.getsegmentactivatedetails(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSegmentActivationDetails;

        }
        public DataTable ProductActicaionDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable objProductActivationDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Product activation follows the segment activation reader step for step and differs
            // only in the helper method it calls.
            objProductActivationDetails = objclsClientInformation.getproductactivatedetails(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objProductActivationDetails;

        }
        public DataTable ExtraDetails(string ccliencode, string cbranchcode)
        {
            DataTable objExtraDetails = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Takes only the client and branch codes, with no internal code, matching the filter
            // shape of BillingDetails.
            objExtraDetails = objclsClientInformation.getextradetails(ccliencode, cbranchcode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objExtraDetails;

        }


        public DataTable BranchMasterDetail()
        {
            DataTable objBranchMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The table comes from _oLD's own getBranchmaster, with _oLD also passed as the last
            // argument. Every other argument is a constant, so each call issues the same request
            // regardless of the caller.
            objBranchMasterDetail = _oLD.getBranchmaster(1, 1, "", "", "", "", _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objBranchMasterDetail;

        }
        public DataTable UccCategoryDetail()
        {
            DataTable objUccCategoryDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Takes no filter. The helper receives only _oLD, so the rows depend solely on what it
            // reads through that object.
            objUccCategoryDetail = objclsClientInformation.getUccCategory(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objUccCategoryDetail;

        }
        public DataTable UccSubCategoryDetail()
        {
            DataTable objUccSubCategoryDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Sub-category rows are fetched separately from UccCategoryDetail. Nothing here ties a
            // sub-category to a chosen category, so any pairing is up to the caller.
            objUccSubCategoryDetail = objclsClientInformation.getUccSubCategory(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objUccSubCategoryDetail;

        }
        /// <summary>
        /// Filters family master rows by branch code alone; no client code is involved.
        /// </summary>
        public DataTable FamilyMasterDetail(string cbranchcode)
        {
            DataTable objFamilyMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Here _oLD comes first and the branch code second, the
            // reverse of the client readers above. Keep this order when editing the call.
            objFamilyMasterDetail = objclsClientInformation.getfamilymaster(_oLD,cbranchcode);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objFamilyMasterDetail;

        }

        public DataTable BankMasterDetail()
        {
            DataTable objBankMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Uses fixed arguments like BranchMasterDetail, but here the sixth is the integer 1
            // where getBranchmaster takes a string. The argument positions belong to getBankmaster
            // and cannot be copied between the two calls.
            objBankMasterDetail = _oLD.getBankmaster(1, 1, "", "", "", 1, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objBankMasterDetail;

        }
        public DataTable DpMasterDetail()
        {
            DataTable objDpMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Unlike the branch and bank calls, the second argument is 0 rather than 1 and the
            // sixth is the literal "ORACLE". All values are fixed, so callers cannot steer this
            // query.
            objDpMasterDetail = _oLD.getdpmaster(1, 0, "", "", "", "ORACLE", _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objDpMasterDetail;

        }
        public DataTable POAIDMasterDetail()
        {
            DataTable objPOAIDMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Goes back to the helper-based shape, passing only _oLD.
            objPOAIDMasterDetail = objclsClientInformation.getPOAIDMaster(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objPOAIDMasterDetail;

        }
        public DataTable ExchangeMasterDetail()
        {
            DataTable objExchangeMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Only index 0 of the result's Tables collection is kept, and any further tables are
            // dropped. The indexing happens before gcErrormessage is read, so if the collection is
            // empty the failure occurs here and the message check is never reached.
            objExchangeMasterDetail = _oLD.getExchangemaster(1, 1, _oLD).Tables[0];
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objExchangeMasterDetail;

        }
        public DataTable getLabelidentifier()
        {
            DataTable lblId = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Fetches the label identifier table through the helper with no filter, so callers
            // cannot narrow it.
            lblId = objclsClientInformation.getLabelIdentifier(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return lblId;

        }

        public DataTable ProductMasterDetail()
        {
            DataTable objProductMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Product master comes straight from _oLD with five fixed leading arguments, one empty
            // string fewer than getBranchmaster takes.
            objProductMasterDetail = _oLD.getProductmaster(1, 1, "", "", "", _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objProductMasterDetail;

        }
        public DataTable ClientDetail()
        {
            DataTable objClientlDetail = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            // No filter argument is passed, so the table's scope is set entirely by
            // getClientDetail.
            objClientlDetail = objclsClientInformation.getClientDetail(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            // This is the only reader that tests with ErrorHelper.HasError instead of
            // HasErrorNoDet. For the same message, the decision to throw can differ from every
            // other reader, so keep this check distinct when editing.
            if (ErrorHelper.HasError(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objClientlDetail;
        }

        public DataTable BrokerageDetail()
        {
            DataTable objBrokerageDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The public name says brokerage, but the rows come from getJobbingBrokMast.
            // BrokMastDetail below is the reader that uses getBrokMast.
            objBrokerageDetail = objclsClientInformation.getJobbingBrokMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objBrokerageDetail;

        }

        public DataTable BrokMastDetail()
        {
            DataTable objBrokMastDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Each reader builds its own helper, so calling both this and BrokerageDetail fetches
            // twice and shares nothing but _oLD.
            objBrokMastDetail = objclsClientInformation.getBrokMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objBrokMastDetail;

        }

        public DataTable SpanShortFallDetail()
        {
            DataTable objSpanShortFallDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // No argument besides _oLD is passed, so every call made through the same _oLD asks
            // for the same span shortfall data.
            objSpanShortFallDetail = objclsClientInformation.getSpanShortMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSpanShortFallDetail;

        }
        public DataTable DeliveryMastDetail()
        {
            DataTable objDeliveryMastDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Any error text the delivery helper leaves on _oLD is rethrown unchanged, with no
            // prefix naming this reader. The message alone must therefore identify where it came
            // from.
            objDeliveryMastDetail = objclsClientInformation.getDeliveryMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objDeliveryMastDetail;

        }

        public DataTable CarryFwdBrokMastDetail()
        {
            DataTable objCarryFwdBrokMastDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Like the other brokerage-related readers, this relies on the helper leaving
            // gcErrormessage current for this call before the check reads it.
            objCarryFwdBrokMastDetail = objclsClientInformation.getCarryForwardMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objCarryFwdBrokMastDetail;

        }

        public DataTable TurnMastDetail()
        {
            DataTable objTurnMastDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // A fresh clsClientInformation is constructed on every call, so repeated calls repeat
            // the fetch; nothing is cached here.
            objTurnMastDetail = objclsClientInformation.getTurnMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objTurnMastDetail;

        }
        public DataTable ChargesMasterDetail()
        {
            DataTable objChargesMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The name says charges master, but the helper is getExtraChargesMast.
            // SpanChargeMasterDetail below reads the span charges through a different method.
            objChargesMasterDetail = objclsClientInformation.getExtraChargesMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objChargesMasterDetail;

        }
        public DataTable SpanChargeMasterDetail()
        {
            DataTable objSpanChargeMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objSpanChargeMasterDetail = objclsClientInformation.getSpanChargesMast(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSpanChargeMasterDetail;

        }
        public DataTable SmsMessageDetail()
        {
            DataTable objSmsMessageDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Returns the SMS message lookup table; this reader adds no filtering or sorting of
            // its own.
            objSmsMessageDetail = objclsClientInformation.getSmsMessageLookup(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSmsMessageDetail;

        }
        public DataTable SegmentMasterDetail()
        {
            DataTable objSegmentMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Unlike SegmentActivationDetails, this takes no client, branch or internal code and
            // returns the segment master as a whole.
            objSegmentMasterDetail = objclsClientInformation.getSegmentMaster(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSegmentMasterDetail;

        }
        /// <summary>
        /// Unlike every other reader, this one builds its own SQL and runs it through
        /// _oLD.Ld_Datatable, with no clsClientInformation involved.
        /// It filters on both firm number and financial year.
        /// </summary>
        public DataTable GetSetupParameters(string vFirmNumber, string vFinancialYear)
        {
            DataTable objSetupParaDetail = new DataTable();
            StringBuilder cSqlStr = new StringBuilder();

            // The aliases fix the column names the caller sees as surcharge and cess_rate, and
            // code that reads this table by column name depends on them. Both SQL fragments begin
            // with a space, so appending them produces "cms_master where ..." rather than running
            // the words together.
            cSqlStr.Append(" select tds_surcharge as surcharge, cess_rate as cess_rate from cms_master");

            // Each value is coalesced from null to an empty string, then every single quote is
            // doubled before the value goes inside quotes. For example, a firm number of A'B
            // becomes firm_number='A''B', and a null year becomes clientfyear=''. Both filters
            // compare as quoted text, so the year must match the stored text exactly.
            cSqlStr.AppendFormat(" where firm_number='{0}' and clientfyear='{1}'", (vFirmNumber ?? string.Empty).Replace("'", "''"), (vFinancialYear ?? string.Empty).Replace("'", "''"));

            // The finished string goes to _oLD.Ld_Datatable, and the error check that follows is
            // the same one the helper-based readers use.
            objSetupParaDetail = _oLD.Ld_Datatable(cSqlStr.ToString());
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSetupParaDetail;

        }
        public DataTable PanExemptDetail()
        {
            DataTable objPanExemptDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objPanExemptDetail = objclsClientInformation.getPanExempt(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objPanExemptDetail;

        }
        public DataTable ResidenceStatusDetail()
        {
            DataTable objResidenceStatusDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Residence status is read without any filter. An empty result is returned as is,
            // since only the message decides whether to throw.
            objResidenceStatusDetail = objclsClientInformation.getResidenceStatus(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objResidenceStatusDetail;

        }
        public DataTable KraNriProofDetail()
        {
            DataTable objKraNriProofDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Each KRA reader that follows calls its own helper method with only _oLD and repeats
            // the same error check. A change to that check has to be made in each of them.
            objKraNriProofDetail = objclsClientInformation.getKraNriProof(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraNriProofDetail;

        }
        public DataTable NationilitylookupDetail()
        {
            DataTable objNationalityDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The call uses the helper's spelling, getNationilitylookup. Renaming either this
            // reader's call or the helper method alone breaks the build.
            objNationalityDetail = objclsClientInformation.getNationilitylookup(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objNationalityDetail;

        }
        public DataTable KraIDProofDetail()
        {
            DataTable objKraIDProofDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objKraIDProofDetail = objclsClientInformation.getKraIDProof(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraIDProofDetail;

        }
        public DataTable FatcaIDProofDetail()
        {
            DataTable objFatcaIDProofDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // FATCA ID proofs come from a different helper method than KraIDProofDetail uses, so
            // the two readers can return different lists.
            objFatcaIDProofDetail = objclsClientInformation.getFatcaIDProof(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objFatcaIDProofDetail;

        }
        public DataTable KraOccupationDetail()
        {
            DataTable objKraOccupationDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objKraOccupationDetail = objclsClientInformation.getKraOccupation(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraOccupationDetail;

        }
        public DataTable KraPepStatusDetail()
        {
            DataTable objKraPepStatus = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // If the helper flags a failure, the throw happens before the return, so the caller
            // never receives whatever table was loaded.
            objKraPepStatus = objclsClientInformation.getKraPepStatus(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraPepStatus;

        }
        public DataTable KraDocSubmissionDetail()
        {
            DataTable objKraDocSubmission = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // The document submission table leaves this method only when ErrorHelper raises no
            // flag.
            objKraDocSubmission = objclsClientInformation.getKraDocSubmission(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraDocSubmission;

        }
        public DataTable KraCompanyStatusDetail()
        {
            DataTable objKraCompanyStatus = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objKraCompanyStatus = objclsClientInformation.getKraCompanyStatus(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraCompanyStatus;

        }
        public DataTable KraPanRelationDetail()
        {
            DataTable objKraPanRelationShip = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // No client code is passed, so any narrowing of PAN relationships to one client must
            // happen in the caller.
            objKraPanRelationShip = objclsClientInformation.getKraPanRelationShip(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraPanRelationShip;

        }
        public DataTable KraAddressProofDetail()
        {
            DataTable objKraAddressProof = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objKraAddressProof = objclsClientInformation.getKraAddressProof(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objKraAddressProof;

        }
        public DataTable CountryLookupDetail()
        {
            DataTable objCountryLookup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Like the branch and product masters, this goes to _oLD directly with fixed
            // arguments. CountryKraLookupDetail below reads the KRA country list through the
            // helper instead.
            objCountryLookup = _oLD.getCountrylookup(1, 1, "", "", "", _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objCountryLookup;

        }

        public DataTable CountryKraLookupDetail()
        {
            DataTable objCountryLookup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objCountryLookup = objclsClientInformation.getKraCountryLookup(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objCountryLookup;

        }
        public DataTable StateLookupDetail()
        {
            DataTable objStateLookup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // StateLookupDetail uses getStateLookup while KraStateLookupDetail uses
            // getKraStateLookup, so the two readers can return different state lists.
            objStateLookup = objclsClientInformation.getStateLookup(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objStateLookup;

        }
        public DataTable KraStateLookupDetail()
        {
            DataTable objStateLookup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            objStateLookup = objclsClientInformation.getKraStateLookup(_oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objStateLookup;

        }
        public DataTable CityLookupDetail(int ChkCondition)
        {
            DataTable objCityLookup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            
            // ChkCondition is forwarded unchanged as the first argument. This reader neither
            // validates nor defaults it, so any integer, including zero or a negative one, reaches
            // getCityLookup.
            objCityLookup = objclsClientInformation.getCityLookup(ChkCondition, _oLD);
            
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objCityLookup;

        }

        /// <summary>
        /// Filtered by cdpcode, which is passed ahead of _oLD like the
        /// client readers.
        /// </summary>
        public DataTable BenMasterDetail(string cdpcode)
        {
            DataTable objBenMasterDetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // cdpcode is not trimmed or checked, so an empty or null code is handed to the helper
            // as given.
            objBenMasterDetail = objclsClientInformation.getBenMaster(cdpcode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objBenMasterDetail;

        }
        /// <summary>
        /// Sub-broker codes are filtered by branch code, which is passed ahead of
        /// _oLD.
        /// </summary>
        public DataTable SubBrokerCodeDetail(string cBranchcode)
        {
            DataTable objSubBrokerCodedetail = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // A null branch code is passed on unchanged, and any problem it causes surfaces only
            // if the helper records it in gcErrormessage.
            objSubBrokerCodedetail = objclsClientInformation.getSubBrokerCode(cBranchcode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSubBrokerCodedetail;

        }
        /// <summary>
        /// Sub-family groups are filtered by branch only, the same filter FamilyMasterDetail uses.
        /// </summary>
        public DataTable SubFamilyGroupDetail(string cbranchcode)
        {
            DataTable objSubFamilyGroup = new DataTable();

            clsClientInformation objclsClientInformation = new clsClientInformation();
            // Like getfamilymaster, this call takes _oLD first and
            // the branch code second. Do not align it with SubBrokerCodeDetail's order.
            objSubFamilyGroup = objclsClientInformation.getSubFamilyGroup(_oLD,cbranchcode);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
            {
                throw new Exception(lcErrorMsg);
            }
            return objSubFamilyGroup;

        }
    }



}
