/*
 * Builds a client data export as one compressed package. The data layer returns two tables: the
 * main table holds the client rows, and a second table lists file names. If that second table has
 * any rows, the files it names are zipped. The main rows are then mapped by createIFSCI into
 * modIFSCIcs objects, split into chunks and serialized. Both results go into one container, which
 * Compressor.Execute turns into the returned clsZipFile. The user passed to the constructor is the
 * only state shared between calls, and it is handed to the data layer on each export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL.SystemSupport.ExportData;


namespace BLL.SystemSupport.ExportData
{

    /// <summary>
    /// Each instance is tied to one user, which is fixed at construction. Every getIFSCI call on
    /// the instance queries the data layer as that user, so a different user needs a new instance.
    /// </summary>
    public class IfsciExportService: BllDisposable
    {

        readonly List<string> pathOfFiles = new List<string>();

        private List<clsZipFile> lstIfsciChunks = new List<clsZipFile>();
 
        /// <summary>
        /// Stores the user exactly as given, with no check. Whatever is passed here, including
        /// null, is what dalIFSCI receives on every later export call.
        /// </summary>
        public IfsciExportService(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// A private auto-property that is set only by the constructor and read only by getIFSCI
        /// when it creates the data access object.
        /// </summary>
        Model.modUser CurrUserObj { set; get; }


        /// <summary>
        /// The selection criteria, the two date-flag booleans and the start and end dates go
        /// unchanged to dalIFSCI.getIFSCI; this method does no checking of its own. The result is
        /// always built by Compressor.Execute from two byte arrays, even when the count table is
        /// empty, so callers get a package rather than null in that case.
        /// </summary>
        public clsZipFile getIFSCI(string tcSelectionCriteria, bool tlOpeningDate, bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            var dtbIfsci = new DataTable();
            // This empty instance is replaced by whatever the data layer assigns through the out
            // parameter, which may be null. The null test further down covers that case.
            DataTable dtbIFSCICount = new DataTable();
            var tcDefaultPath = bllBase.getDownloadPath("");
            string lcFilename = string.Empty;
            string lcTableName = string.Empty;
            var dtaListContainer = new List<ListContainer>();
 
            // A new data access object is created for each call and bound to the current user, so
            // calls share no data-layer state through this class.
            var objIfsci = new dalIFSCI(CurrUserObj);
            // Starting with an empty list rather than null means Compressor.ExeByte always
            // receives a list. When the count table has no rows, the list stays empty and no
            // serialization is done.
            List<clsZipFile > zipIfsciCollection = new List<clsZipFile >();

            try
            {
                // The data layer returns the main rows and fills dtbIFSCICount through the out
                // parameter. The second table supplies the "filename" column used below, and its
                // row count alone decides whether any records are mapped and exported.
                dtbIfsci = objIfsci.getIFSCI(tcSelectionCriteria, out dtbIFSCICount, tlOpeningDate, tlModifiedDate, tdStartdate, tdEnddate);

                // A fresh clsZipFile is used as the default, so reading zipFile1.ZipStream when
                // building the container still works when the block below is skipped. In that case
                // the container gets whatever ZipStream a new clsZipFile holds.
                clsZipFile zipFile1 = new clsZipFile();
                // Only the count table decides whether anything is exported. If it is null or has
                // zero rows, the main table is never mapped, even if it has rows, and both parts
                // of the package are built from the empty defaults above.
                if (dtbIFSCICount != null && dtbIFSCICount.Rows.Count > 0)
                {
                    // Each value in the "filename" column is cast directly to string. A DBNull
                    // value in any row throws InvalidCastException, and a count table without a
                    // "filename" column throws ArgumentException. Either exception reaches the
                    // catch block and is rethrown.
                    string[] filePaths = (from row in dtbIFSCICount.AsEnumerable() select (string)row["filename"]).ToArray();
                    // The archive name comes from bllBase.getFileName(), and the entries come from
                    // the file paths collected just above. This zip is built before any record
                    // mapping, so a failure here stops the export before createIFSCI runs.
                    zipFile1 = Compressor.createZip(bllBase.getFileName(), filePaths);

                    // Maps every row of the main table; column presence is checked inside
                    // createIFSCI, so a query that returns fewer columns still maps without error.
                    var dr = createIFSCI(dtbIfsci, tcSelectionCriteria);
                    // The mapped records are divided with a chunk size of 50000 before
                    // serialization, so a large export is handled in pieces instead of as one
                    // list.
                    var ifsciSplitCollection = Compressor.SplitIntoChunks(dr, 50000);
                    // The chunk collection is passed by reference, so SerializeLargeData may
                    // change or replace it. This method does not read that variable again; it
                    // keeps only the returned list of clsZipFile objects.
                    zipIfsciCollection = Compressor.SerializeLargeData(ref ifsciSplitCollection, "", true);
                }
                
                // The container receives the serialized record chunks first and the file zip
                // second. Swapping the two array elements changes the order in which AddCollection
                // receives the parts.
                dtaListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(zipIfsciCollection),  zipFile1.ZipStream });
                // The return happens inside the try block, so any exception from the data layer,
                // mapping, zipping or packaging reaches the catch block below.
                return Compressor.Execute(dtaListContainer);
            }
            catch (Exception ex)
            {
                // Every exception is passed on to the caller. The empty finally block does no
                // cleanup.
                throw ex;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Turns each DataRow into one modIFSCIcs, keeping the table's row order. Columns are
        /// looked up by qualified names of the form "table.column". Each property is read only when
        /// its column exists in the table; otherwise it falls back to an empty string. A table with
        /// no rows gives an empty list, not null.
        /// </summary>
        private List<modIFSCIcs> createIFSCI(DataTable dtbIfsci,string tcSelectionCriteria)
        {

            // This variable stays null only if the query throws. In that case the exception leaves
            // the method through the empty finally block and this value is never returned.
            List<modIFSCIcs> dtrRowsCriteria = null;
            try
            {
                // Columns.Contains checks the table's column set, not the row, so each property
                // takes the same branch for every row. The column checks are repeated for every
                // row on every property. Text values go through bllBase.String. NETWORTH is the
                // one numeric field: it goes through bllBase.Int64 and defaults to 0 instead of an
                // empty string. Some properties read the same source column. For example,
                // CCLIENTNAME and NAME both read client_master.name. DLASTTRADEDATE, FROMDATE,
                // TILLDATE and CSTATUSDATE all read client_master.dlastdate. POA_Holder,
                // POA_Holder_Name and cTradingPOAName all read HolderPOA.holder_name.
                dtrRowsCriteria = (from DataRow dtrRow in dtbIfsci.Rows
                                   select new modIFSCIcs
                                   {
                                       // CCLIENTCODE is the one property with two sources, tried
                                       // in order. If the table has client_master.ccd, that value
                                       // is used even when bs_personal.cas_ccd is also present. If
                                       // only bs_personal.cas_ccd exists, its value is used. If
                                       // neither exists, the result is an empty string.
                                       CCLIENTCODE = dtbIfsci.Columns.Contains("client_master.ccd") ? bllBase.String(dtrRow["client_master.ccd"]) : (dtbIfsci.Columns.Contains("bs_personal.cas_ccd") ? bllBase.String(dtrRow["bs_personal.cas_ccd"]) : ""),
                                       ADDTYPE = dtbIfsci.Columns.Contains("bs_personal.cadd_type") ? bllBase.String(dtrRow["bs_personal.cadd_type"]) : "",
                                       ADD1 = dtbIfsci.Columns.Contains("bs_personal.cadd1") ? bllBase.String(dtrRow["bs_personal.cadd1"]) : "",
                                       ADD2 = dtbIfsci.Columns.Contains("bs_personal.cadd2") ? bllBase.String(dtrRow["bs_personal.cadd2"]) : "",
                                       ADD3 = dtbIfsci.Columns.Contains("bs_personal.cadd3") ? bllBase.String(dtrRow["bs_personal.cadd3"]) : "",
                                       CTOWN = dtbIfsci.Columns.Contains("bs_personal.ccity") ? bllBase.String(dtrRow["bs_personal.ccity"]) : "",
                                       CITY = dtbIfsci.Columns.Contains("client_master.city") ? bllBase.String(dtrRow["client_master.city"]) : "",
                                       STATE = dtbIfsci.Columns.Contains("bs_personal.cstate") ? bllBase.String(dtrRow["bs_personal.cstate"]) : "",
                                       COUNRTY = dtbIfsci.Columns.Contains("bs_personal.ccountry") ? bllBase.String(dtrRow["bs_personal.ccountry"]) : "",
                                       PIN = dtbIfsci.Columns.Contains("bs_personal.cpin") ? bllBase.String(dtrRow["bs_personal.cpin"]) : "",
                                       CCASHUCCCODE = dtbIfsci.Columns.Contains("xp03.cccode") ? bllBase.String(dtrRow["xp03.cccode"]) : "",
                                       CFOUCCCODE = dtbIfsci.Columns.Contains("i04.cccode") ? bllBase.String(dtrRow["i04.cccode"]) : "",
                                       CBACKOFFICE = dtbIfsci.Columns.Contains("bank_mi.cAccountCode") ? bllBase.String(dtrRow["bank_mi.cAccountCode"]) : "",
                                       CPANNUMBER = dtbIfsci.Columns.Contains("client_master.ipan") ? bllBase.String(dtrRow["client_master.ipan"]) : "",
                                       CUID = dtbIfsci.Columns.Contains("bs_personal.cuid") ? bllBase.String(dtrRow["bs_personal.cuid"]) : "",
                                       CCLIENTNAME = dtbIfsci.Columns.Contains("client_master.name") ? bllBase.String(dtrRow["client_master.name"]) : "",
                                       CFIRSTNAME = dtbIfsci.Columns.Contains("client_master.cfirst") ? bllBase.String(dtrRow["client_master.cfirst"]) : "",
                                       CSECONDNAME  = dtbIfsci.Columns.Contains("client_master.cmdname") ? bllBase.String(dtrRow["client_master.cmdname"]) : "",
                                       CLASTNAME  = dtbIfsci.Columns.Contains("client_master.clast") ? bllBase.String(dtrRow["client_master.clast"]) : "",
                                       DDATEOFBIRTH  = dtbIfsci.Columns.Contains("bs_personal.ddob") ? bllBase.String(dtrRow["bs_personal.ddob"]) : "",
                                       CGENDER  = dtbIfsci.Columns.Contains("bs_personal.cgender") ? bllBase.String(dtrRow["bs_personal.cgender"]) : "",
                                       CUCCCLIENTCATEGORY  = dtbIfsci.Columns.Contains("bs_bfw.ccode") ? bllBase.String(dtrRow["bs_bfw.ccode"]) : "",
                                       NETWORTH  = dtbIfsci.Columns.Contains("bs_sandp.nnetworth") ? bllBase.Int64(dtrRow["bs_sandp.nnetworth"]) : 0,
                                       SEBIREGNNO  = dtbIfsci.Columns.Contains("bs_personal.creg_no") ? bllBase.String(dtrRow["bs_personal.creg_no"]) : "",
                                       CPASSPORTNO  = dtbIfsci.Columns.Contains("bs_personal.cpassport") ? bllBase.String(dtrRow["bs_personal.cpassport"]) : "",
                                       CPASSPORTCOUNTRY  = dtbIfsci.Columns.Contains("bs_personal.cpasscountry") ? bllBase.String(dtrRow["bs_personal.cpasscountry"]) : "",
                                       DPASSPORTISSUEDATE  = dtbIfsci.Columns.Contains("bs_personal.cpassIssue") ? bllBase.String(dtrRow["bs_personal.cpassIssue"]) : "",
                                       DPASSPORTEXPIRYDATE  = dtbIfsci.Columns.Contains("bs_personal.cpassexp") ? bllBase.String(dtrRow["bs_personal.cpassexp"]) : "",
                                       CFAMILYCODE  = dtbIfsci.Columns.Contains("client_master.cfamily") ? bllBase.String(dtrRow["client_master.cfamily"]) : "",
                                       CBRANCHCODE  = dtbIfsci.Columns.Contains("client_master.cbranch") ? bllBase.String(dtrRow["client_master.cbranch"]) : "",
                                       CSUBBROKCODE  = dtbIfsci.Columns.Contains("client_master.csubbroker") ? bllBase.String(dtrRow["client_master.csubbroker"]) : "",
                                       CSUBBROKNAME  = dtbIfsci.Columns.Contains("SubBroker.cname") ? bllBase.String(dtrRow["SubBroker.cname"]) : "",
                                       CSUBBROKPANNUMBER  = dtbIfsci.Columns.Contains("SubBroker.ipan") ? bllBase.String(dtrRow["SubBroker.ipan"]) : "",
                                       CINTRODUCERCODE  = dtbIfsci.Columns.Contains("client_master.crefcode") ? bllBase.String(dtrRow["client_master.crefcode"]) : "",
                                       CINTRODUCERNAME  = dtbIfsci.Columns.Contains("client_master.cbrcode") ? bllBase.String(dtrRow["client_master.cbrcode"]) : "",
                                        CINTRODUCERPAN  = dtbIfsci.Columns.Contains("Referral.ipan") ? bllBase.String(dtrRow["Referral.ipan"]) : "",
                                       CDEALERCODE  = dtbIfsci.Columns.Contains("client_master.cdealercode") ? bllBase.String(dtrRow["client_master.cdealercode"]) : "",
                                       CDEALERNAME  = dtbIfsci.Columns.Contains("client_master.dealername") ? bllBase.String(dtrRow["client_master.dealername"]) : "",
                                       CDEALERPAN  = dtbIfsci.Columns.Contains("Dealer.ipan") ? bllBase.String(dtrRow["Dealer.ipan"]) : "",
                                       CRMCODE  = dtbIfsci.Columns.Contains("client_master.ccdrm") ? bllBase.String(dtrRow["client_master.ccdrm"]) : "",
                                       CRMNAME  = dtbIfsci.Columns.Contains("client_master.cname") ? bllBase.String(dtrRow["client_master.cname"]) : "",
                                       CRMPAN  = dtbIfsci.Columns.Contains("cPanRm") ? bllBase.String(dtrRow["cPanRm"]) : "",
                                       CSTATUS  = dtbIfsci.Columns.Contains("client_master.cstatus") ? bllBase.String(dtrRow["client_master.cstatus"]) : "",
                                       DLASTTRADEDATE  = dtbIfsci.Columns.Contains("client_master.dlastdate") ? bllBase.String(dtrRow["client_master.dlastdate"]) : "",
                                       CREFERREDCODE1 = dtbIfsci.Columns.Contains("client_master.crefcode1") ? bllBase.String(dtrRow["client_master.crefcode1"]) : "",
                                       CREFERREDNAME1  = dtbIfsci.Columns.Contains("client_master.creferencename1") ? bllBase.String(dtrRow["client_master.creferencename1"]) : "",
                                       CDESIGNATION  = dtbIfsci.Columns.Contains("client_detail.cdesignation") ? bllBase.String(dtrRow["client_detail.cdesignation"]) : "",
                                       CTELEPHONE1  = dtbIfsci.Columns.Contains("client_master.ctelephone1") ? bllBase.String(dtrRow["client_master.ctelephone1"]) : "",
                                       CTELEPHONE2  = dtbIfsci.Columns.Contains("client_master.ctelephone2") ? bllBase.String(dtrRow["client_master.ctelephone2"]) : "",
                                       MOBILE  = dtbIfsci.Columns.Contains("bs_personal.mtel") ? bllBase.String(dtrRow["bs_personal.mtel"]) : "",
                                       FAX  = dtbIfsci.Columns.Contains("client_master.cfax") ? bllBase.String(dtrRow["client_master.cfax"]) : "",
                                       CEMAILID  = dtbIfsci.Columns.Contains("client_master.email") ? bllBase.String(dtrRow["client_master.email"]) : "",
                                       RELATIONPERIOD  = dtbIfsci.Columns.Contains("Relate.drelation") ? bllBase.String(dtrRow["Relate.drelation"]) : "",
                                       FROMDATE  = dtbIfsci.Columns.Contains("client_master.dlastdate") ? bllBase.String(dtrRow["client_master.dlastdate"]) : "",
                                       TILLDATE  = dtbIfsci.Columns.Contains("client_master.dlastdate") ? bllBase.String(dtrRow["client_master.dlastdate"]) : "",
                                       CEXCHCODE  = dtbIfsci.Columns.Contains("bse01.ccategory") ? bllBase.String(dtrRow["bse01.ccategory"]) : "",
                                       CEXCHANGE  = dtbIfsci.Columns.Contains("client_master.cexchange") ? bllBase.String(dtrRow["client_master.cexchange"]) : "",
                                       CSEGMENT  = dtbIfsci.Columns.Contains("client_master.csegment") ? bllBase.String(dtrRow["client_master.csegment"]) : "",
                                       CSTATUSDATE  = dtbIfsci.Columns.Contains("client_master.dlastdate") ? bllBase.String(dtrRow["client_master.dlastdate"]) : "",
                                       INTERMEDIARY_TYPE  = dtbIfsci.Columns.Contains("") ? bllBase.String(dtrRow[""]) : "",
                                       CODE  = dtbIfsci.Columns.Contains("client_master.ccode") ? bllBase.String(dtrRow["client_master.ccode"]) : "",
                                       NAME  = dtbIfsci.Columns.Contains("client_master.name") ? bllBase.String(dtrRow["client_master.name"]) : "",
                                       PAN  = dtbIfsci.Columns.Contains("bs_personal.cpan") ? bllBase.String(dtrRow["bs_personal.cpan"]) : "",
                                       CPARENTCODE  = dtbIfsci.Columns.Contains("Relationship.cntrlcode") ? bllBase.String(dtrRow["Relationship.cntrlcode"]) : "",
                                       COUNTRY  = dtbIfsci.Columns.Contains("1client_master.country") ? bllBase.String(dtrRow["1client_master.country"]) : "",
                                       TEL1  = dtbIfsci.Columns.Contains("") ? bllBase.String(dtrRow[""]) : "",
                                       TEL2  = dtbIfsci.Columns.Contains("") ? bllBase.String(dtrRow[""]) : "",
                                       CMOBILENO  = dtbIfsci.Columns.Contains("1client_master.cmobno") ? bllBase.String(dtrRow["1client_master.cmobno"]) : "",
                                       EMAIL  = dtbIfsci.Columns.Contains("1client_master.email") ? bllBase.String(dtrRow["1client_master.email"]) : "",
                                       Income_Range  = dtbIfsci.Columns.Contains("bs_addfin.cIncRange") ? bllBase.String(dtrRow["bs_addfin.cIncRange"]) : "",
                                        Income_Date  = dtbIfsci.Columns.Contains("bs_addfin.cincData") ? bllBase.String(dtrRow["bs_addfin.cincData"]) : "",
                                        Networth_Range  = dtbIfsci.Columns.Contains("bs_addfin.cnwrange") ? bllBase.String(dtrRow["bs_addfin.cnwrange"]) : "",
                                        Networth_Date  = dtbIfsci.Columns.Contains("bs_addfin.cnwdata") ? bllBase.String(dtrRow["bs_addfin.cnwdata"]) : "",
                                        Networth_Value  = dtbIfsci.Columns.Contains("bs_addfin.cnwvalue") ? bllBase.String(dtrRow["bs_addfin.cnwvalue"]) : "",
                                        Networth_Value_Date  = dtbIfsci.Columns.Contains("bs_addfin.cnwvdata") ? bllBase.String(dtrRow["bs_addfin.cnwvdata"]) : "",
                                        Networth_as_per_RM  = dtbIfsci.Columns.Contains("bs_addfin.cnwbyrm") ? bllBase.String(dtrRow["bs_addfin.cnwbyrm"]) : "",
                                        Depository  = dtbIfsci.Columns.Contains("bs_dpbank.dptype") ? bllBase.String(dtrRow["bs_dpbank.dptype"]) : "",
                                        DP_Name  = dtbIfsci.Columns.Contains("bs_dpbank.dpName") ? bllBase.String(dtrRow["bs_dpbank.dpName"]) : "",
                                        DP_ID  = dtbIfsci.Columns.Contains("client_master.cbenpid") ? bllBase.String(dtrRow["client_master.cbenpid"]) : "",
                                        Branch = dtbIfsci.Columns.Contains("branch.branch") ? bllBase.String(dtrRow["branch.branch"]) : "", 
                                        DP_Account_Number  = dtbIfsci.Columns.Contains("bs_dpbank.cBenefAccno") ? bllBase.String(dtrRow["bs_dpbank.cBenefAccno"]) : "",
                                        First_Holder_Name  = dtbIfsci.Columns.Contains("FirstHolder.Fname") ? bllBase.String(dtrRow["FirstHolder.Fname"]) : "",
                                        First_Holder_NamePAN  = dtbIfsci.Columns.Contains("FirstHolder.ipan") ? bllBase.String(dtrRow["FirstHolder.ipan"]) : "",
                                        Second_Holder_Name  = dtbIfsci.Columns.Contains("SecondHolder.Fname") ? bllBase.String(dtrRow["SecondHolder.Fname"]) : "",
                                        Second_Holder_NamePAN  = dtbIfsci.Columns.Contains("SecondHolder.ipan") ? bllBase.String(dtrRow["SecondHolder.ipan"]) : "",
                                        Third_Holder_Name  = dtbIfsci.Columns.Contains("ThirdHolder.Fname") ? bllBase.String(dtrRow["ThirdHolder.Fname"]) : "",
                                        Third_Holder_NamePAN  = dtbIfsci.Columns.Contains("ThirdHolder.ipan") ? bllBase.String(dtrRow["ThirdHolder.ipan"]) : "",
                                        POA_Holder  = dtbIfsci.Columns.Contains("HolderPOA.holder_name") ? bllBase.String(dtrRow["HolderPOA.holder_name"]) : "",
                                        POA_PAN  = dtbIfsci.Columns.Contains("HolderPOA.holder_pan") ? bllBase.String(dtrRow["HolderPOA.holder_pan"]) : "",
                                        First_Holder_Guardian  = dtbIfsci.Columns.Contains("HolderFirstGuardian.holder_name") ? bllBase.String(dtrRow["HolderFirstGuardian.holder_name"]) : "",
                                        First_Holder_Guardian_PAN = dtbIfsci.Columns.Contains("HolderFirstGuardian.holder_pan") ? bllBase.String(dtrRow["HolderFirstGuardian.holder_pan"]) : "",
                                        Second_Holder_Guardian = dtbIfsci.Columns.Contains("HolderSecondGuardian.holder_name") ? bllBase.String(dtrRow["HolderSecondGuardian.holder_name"]) : "",
                                        Second_Holder_Guardian_PAN = dtbIfsci.Columns.Contains("HolderSecondGuardian.holder_pan") ? bllBase.String(dtrRow["HolderSecondGuardian.holder_pan"]) : "",
                                        Third_Holder_Guardian  = dtbIfsci.Columns.Contains("HolderThirdGuardian.holder_name") ? bllBase.String(dtrRow["HolderThirdGuardian.holder_name"]) : "",
                                        Third_Holder_Guardian_PAN = dtbIfsci.Columns.Contains("HolderThirdGuardian.holder_pan") ? bllBase.String(dtrRow["HolderThirdGuardian.holder_pan"]) : "",
                                        Nominee = dtbIfsci.Columns.Contains("Nominee.holder_name") ? bllBase.String(dtrRow["Nominee.holder_name"]) : "",
                                        Nominee_PAN  = dtbIfsci.Columns.Contains("Nominee.ipan") ? bllBase.String(dtrRow["Nominee.ipan"]) : "",
                                        Nominee_Guardian = dtbIfsci.Columns.Contains("NomineeGuardian.holder_name") ? bllBase.String(dtrRow["NomineeGuardian.holder_name"]) : "",
                                        Nominee_Guardian_PAN = dtbIfsci.Columns.Contains("NomineeGuardian.holder_pan") ? bllBase.String(dtrRow["NomineeGuardian.holder_pan"]) : "",
                                        Bank_Name  = dtbIfsci.Columns.Contains("bank.cbankname") ? bllBase.String(dtrRow["bank.cbankname"]) : "",
                                        Bank_Account_Number = dtbIfsci.Columns.Contains("bank.cAccno") ? bllBase.String(dtrRow["bank.cAccno"]) : "",
                                        POA_Holder_Name  = dtbIfsci.Columns.Contains("HolderPOA.holder_name") ? bllBase.String(dtrRow["HolderPOA.holder_name"]) : "",
                                        RelationPeriod  = dtbIfsci.Columns.Contains("ContactPerson.drelation") ? bllBase.String(dtrRow["ContactPerson.drelation"]) : "",
                                        MICR_No  = dtbIfsci.Columns.Contains("bank.micr") ? bllBase.String(dtrRow["bank.micr"]) : "",
                                        cRiskCatType  = dtbIfsci.Columns.Contains("bs_bfw.ccat") ? bllBase.String(dtrRow["bs_bfw.ccat"]) : "",
                                        cRiskCat  = dtbIfsci.Columns.Contains("xcode7.cname") ? bllBase.String(dtrRow["xcode7.cname"]) : "",
                                        cCscRiskType  = dtbIfsci.Columns.Contains("bs_bfw.ccat") ? bllBase.String(dtrRow["bs_bfw.ccat"]) : "",
                                        cPoliticalPersonName  = dtbIfsci.Columns.Contains("ClientDetails.cPEPAuthName") ? bllBase.String(dtrRow["ClientDetails.cPEPAuthName"]) : "",
                                        cPAN = dtbIfsci.Columns.Contains("ClientDetails.cpan") ? bllBase.String(dtrRow["ClientDetails.cpan"]) : "",
                                        cPEPRelation = dtbIfsci.Columns.Contains("ClientDetails.cpepassociates") ? bllBase.String(dtrRow["ClientDetails.cpepassociates"]) : "",
                                        cRelation = dtbIfsci.Columns.Contains("ClientDetails.crlship") ? bllBase.String(dtrRow["ClientDetails.crlship"]) : "",
                                        cRelationPeriod = dtbIfsci.Columns.Contains("Relate.dEffectiveDate") ? bllBase.String(dtrRow["Relate.dEffectiveDate"]) : "",
                                        cFormDate = dtbIfsci.Columns.Contains("xbo1.daddtime") ? bllBase.String(dtrRow["xbo1.daddtime"]) : "",
                                        cTillDate = dtbIfsci.Columns.Contains("Relate.dEffectiveDate") ? bllBase.String(dtrRow["Relate.dEffectiveDate"]) : "",
                                        Contact_Type = dtbIfsci.Columns.Contains("xcd2.cselect") ? bllBase.String(dtrRow["xcd2.cselect"]) : "",
                                        Contact_Details = dtbIfsci.Columns.Contains("xcd2.cdescript") ? bllBase.String(dtrRow["xcd2.cdescript"]) : "",
                                        Default = dtbIfsci.Columns.Contains("bs_addfin.lDefault") ? bllBase.String(dtrRow["bs_addfin.lDefault"]) : "",
                                        cTradingPOAName = dtbIfsci.Columns.Contains("HolderPOA.holder_name") ? bllBase.String(dtrRow["HolderPOA.holder_name"]) : "",
                                        cTradingPOAPAN = dtbIfsci.Columns.Contains("HolderPOA.holder_pan") ? bllBase.String(dtrRow["HolderPOA.holder_pan"]) : ""
                                   }).ToList();
            }
            finally
            {

            }
            // The list is returned to getIFSCI, which passes it straight to
            // Compressor.SplitIntoChunks. The mapped records are kept in the same order as the
            // rows of the main table.
            return dtrRowsCriteria;
        }
    }
}
