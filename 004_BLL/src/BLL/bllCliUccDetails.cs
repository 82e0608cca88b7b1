/*
 * Builds the data for a client UCC screen in one of two modes. Given a client code, it reads that
 * client's records through one DAL call and maps the first table into eight client lists. Given no
 * client code, it reads a master data set and maps 22 of its tables into 23 lookup lists. On every
 * call it also reads a PAN relation table. All the lists, filled or still null, are serialized by
 * Compressor into the clsZipFile that is returned. The Build methods turn one DataTable each into
 * a typed list by reading named columns with `as` casts, and every DAL object gets the user passed
 * to the constructor.
 */
using System.Collections.Generic;
using Model;
using System;
using System.Linq;
using DAL;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using System.Data;
using Model.Login;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllCliUccDetails:BllDisposable
    {
        /// <summary>
        /// Backing store for CurrUserObj. The attribute hides it from debugger variable windows, so
        /// look at the private property instead while debugging.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currUserObj;
        /// <summary>
        /// Takes the user on whose behalf every DAL object in this class is built. The value is
        /// stored as given and is not checked, so a null user reaches the DAL constructors
        /// unchanged.
        /// </summary>
        public bllCliUccDetails(Model.modUser vCurrUserObj)
        {
            // Goes through the private property, which reads and writes currUserObj with no extra
            // logic.
            this.CurrUserObj = vCurrUserObj;
        }


        /// <summary>
        /// Private wrapper over currUserObj. Each DAL constructor call in GetUccDetails reads the
        /// user through this property.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return this.currUserObj;
            }
            set
            {
                this.currUserObj = value;
            }
        }

        #region GetUccDetails
        /// <summary>
        /// Chooses its mode from cclientcode: text means one client's records, and null or empty
        /// means the lookup masters. vRecordnumber and AllRecords are passed straight to the client
        /// query and used nowhere else. On the master path vCount ends at 0 and RoleButton at null.
        /// On the client path both come from DAL calls. No exception from a DAL call or a mapping
        /// step is caught here, so each one reaches the caller.
        /// </summary>
        public Model.clsZipFile GetUccDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            // An out parameter must be assigned on every path. Setting RoleButton to null first
            // gives it a defined value on the master path, where the role check below does not
            // run.
            RoleButton = null;
            // Same test as the client branch further down, so role buttons are looked up only when
            // a client is being viewed.
            if (!string.IsNullOrEmpty(cclientcode))
            {
                // RolesCheck gets empty first and third arguments and a fixed key string. Its
                // array is handed to the caller unchanged as RoleButton.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("", @"DmGhC6GvwU9d8XJcr95TqUTn3WgBdq7uU8mTck0CRatH9gGcTbzN7BqNucULyXZ6", "");
            }
            // Default count for the master path. The client path overwrites it through the DAL's
            // out parameter.
            vCount = 0;
            List<ListContainer> lstJSon = new List<ListContainer>();
            DataSet ds = new DataSet();
            // Every list starts null, and each branch below fills only its own group. On a client
            // call the eight client lists are filled and the 23 master lists stay null; on a
            // master call it is the other way round. Only the PAN relation list is filled on both
            // paths.
            List<Model.getcliuccdetails> lstBasicInformation = null;
            List<Model.getkradetails> lstKraDetails = null;
            List<Model.getNationality> lstKRAMasterNationality = null;
            List<Model.getResiStatus> lstKRAMasterResiStatus = null;
            List<Model.getPanIDProof> lstKRAMasterPanIDProof = null;
            List<Model.getNriIDProof> lstKRAMasterNriProof = null;
            List<Model.getAddProof> lstKRAMasterAddProof = null;
            List<Model.getCompanyOthers> lstKRAMasterCompanyOthers = null;
            List<Model.PanExpmptCategorySC> lstKRAPanExpmptCategory = null;
            List<Model.OccupationDetailsSC> lstKRAOccupationDetails = null;
            List<Model.CountryLookupSC> lstKRACountryLookup = null;
            List<Model.getSourceWealthSC> lstKRASourceWealth = null;
            List<Model.getTaxExemptionSC> lstKRATaxExemption = null;
            List<Model.FatcaDetailsSC> lstKRAFatcaDetails = null;
            List<Model.FatcaDetailsISC> lstKRAFatcaDetailsI = null;
            List<Model.ClientUccCategoryMasterSC> lstKRAClientUccCategoryMaster = null;
            List<Model.getCityStateLookupSC> lstKRACityStateLookup = null;
            List<Model.getCityStateLookupSC> lstKRAStateLookup = null;
            List<Model.getNationilitylookupSC> lstKRANationalityLookup = null;
            List<Model.getHolderTypeSC> lstKRAHolderType = null;
            List<Model.SecondHolderFatcaDetailsSC> lstKRASecondFatcaDetails = null;
            List<Model.ThirdHolderFatcaDetailsSC> lstKRAThirdFatcaDetails = null;
            List<Model.CentralKycDetailsSC> lstKRACentralKycDetails = null;
            List<Model.getISICLocalSC> lstKRAISICLocal = null;
            List<Model.getISICGlobalSC> lstKRAISICGlobal = null;
            List<Model.NonIndFatcaDetailsSC> lstKRANonIndFatcaDetails = null;
            List<Model.getResidenceStatusSC> lstKRAResidenceStatus = null;
            List<Model.getKraAddressProofSC> lstKRAAddressProof = null;
            List<Model.getKraCorAddressProofSC> lstKRACorrespondenceAddressProof = null;
            List<Model.getKraOccupationSC> lstKRAOccupation = null;
            List<Model.getKraDocSubmissionSC> lstkraDocSubmission = null;
            List<Model.getKraPanRelationSC> lstKRAPanRelationDetail = null;
            // Client branch. One DAL call returns a DataSet, and all eight client lists are mapped
            // from its first table. Each of them therefore draws on the same rows.
            if (!string.IsNullOrEmpty(cclientcode))
            {
                dalCliuccdetails dalCliUcc = new dalCliuccdetails(this.CurrUserObj);
                // vCount is set here by the DAL through its out parameter. Only Tables[0] of the
                // returned set is read by this method.
                ds = dalCliUcc.GetUccDetails(vRecordnumber, AllRecords, cclientcode, out vCount);
                // Every call in this block receives the same Tables[0]. If the DAL returns a set
                // with no tables, this first indexing throws before any list is built.
                lstBasicInformation = LoadCliUccDetails(ds.Tables[0]);
                lstKraDetails = LoadKraDetails(ds.Tables[0]);
                lstKRAFatcaDetails = LoadFatcaDetails(ds.Tables[0]);
                // BuildFatcaDetailsIsc, BuildCentralKyc and BuildNonIndFatca below read many
                // columns by name. The client query's first table must contain each of those
                // columns, or the row indexer throws an ArgumentException on the first row.
                lstKRAFatcaDetailsI = BuildFatcaDetailsIsc(ds.Tables[0]);
                lstKRASecondFatcaDetails = LoadSecondHolderFatca(ds.Tables[0]);
                lstKRAThirdFatcaDetails = LoadThirdHolderFatca(ds.Tables[0]);
                // BuildCentralKyc and BuildFatcaDetailsIsc copy many of the same FATCA and
                // alternate-address columns from this table, so a change to one of those columns
                // usually touches both mappings.
                lstKRACentralKycDetails = BuildCentralKyc(ds.Tables[0]);
                lstKRANonIndFatcaDetails = BuildNonIndFatca(ds.Tables[0]);
            }
            // Exact complement of the client condition above, so on each call exactly one of the
            // two branches runs.
            if (string.IsNullOrEmpty(cclientcode))
            {
                dalCliuccdetails dalCliUccMasterDetails = new dalCliuccdetails(this.CurrUserObj);
                // The master query's tables are addressed purely by position, from Tables[0] up to
                // Tables[21]. The DAL must return at least 22 tables in this order; an index past
                // the end throws, and a table in the wrong slot makes the Build or Load call fail
                // to find its columns.
                DataSet dsUccMasterDetails = dalCliUccMasterDetails.GetKRAFatcaMasterDetails();
                // Tables 0 to 7 go to the Load methods in order: nationality, residential status,
                // PAN ID proof, NRI ID proof, address proof, company others, PAN exempt category
                // and occupation details.
                lstKRAMasterNationality = LoadNationalities(dsUccMasterDetails.Tables[0]);
                lstKRAMasterResiStatus = LoadResiStatuses(dsUccMasterDetails.Tables[1]);
                lstKRAMasterPanIDProof = LoadPanIdProofs(dsUccMasterDetails.Tables[2]);
                lstKRAMasterNriProof = LoadNriIdProofs(dsUccMasterDetails.Tables[3]);
                lstKRAMasterAddProof = LoadAddProofs(dsUccMasterDetails.Tables[4]);
                lstKRAMasterCompanyOthers = LoadCompanyOthers(dsUccMasterDetails.Tables[5]);
                lstKRAPanExpmptCategory = LoadPanExemptCategories(dsUccMasterDetails.Tables[6]);
                lstKRAOccupationDetails = LoadOccupationDetails(dsUccMasterDetails.Tables[7]);
                // Table 8 feeds the country lookup. BuildCountryLookup has no null check of its
                // own, but a table taken from the DataSet by index is never null, so here it
                // always gets a real table.
                lstKRACountryLookup = BuildCountryLookup(dsUccMasterDetails.Tables[8]);
                // Tables 9 to 11 go to source of wealth, tax exemption and the client UCC category
                // master.
                lstKRASourceWealth = LoadSourceWealth(dsUccMasterDetails.Tables[9]);
                lstKRATaxExemption = LoadTaxExemptions(dsUccMasterDetails.Tables[10]);
                lstKRAClientUccCategoryMaster = LoadClientUccCategories(dsUccMasterDetails.Tables[11]);
                // Table 12 goes to BuildCityStateLookupSecond and fills lstKRACityStateLookup.
                // Table 13 goes to BuildCityStateLookup and fills lstKRAStateLookup. Both methods
                // map the same columns into the same model, so the two lists differ only in the
                // table behind them.
                lstKRACityStateLookup = BuildCityStateLookupSecond(dsUccMasterDetails.Tables[12]);
                lstKRAStateLookup = BuildCityStateLookup(dsUccMasterDetails.Tables[13]);
                // Tables 14 to 18 feed the nationality lookup, holder type, ISIC local, ISIC
                // global and residence status. All five except the nationality lookup use the same
                // three-field SNO, code and description shape.
                lstKRANationalityLookup = BuildNationalityLookup(dsUccMasterDetails.Tables[14]);
                lstKRAHolderType = BuildHolderType(dsUccMasterDetails.Tables[15]);
                lstKRAISICLocal = BuildIsicLocal(dsUccMasterDetails.Tables[16]);
                lstKRAISICGlobal = BuildIsicGlobal(dsUccMasterDetails.Tables[17]);
                lstKRAResidenceStatus = BuildResidenceStatus(dsUccMasterDetails.Tables[18]);
                // Tables[19] feeds both address proof lists. The first copies nType as well and
                // the second does not. No rows are filtered here, so every row of table 19 appears
                // in both lists.
                lstKRAAddressProof = BuildKraAddressProof(dsUccMasterDetails.Tables[19]);
                lstKRACorrespondenceAddressProof = BuildKraCorAddressProof(dsUccMasterDetails.Tables[19]);
                // Table 20 feeds occupation and table 21 feeds document submission. Because table
                // 19 is used twice, each index from here on is one lower than the list's place in
                // the master sequence.
                lstKRAOccupation = BuildKraOccupation(dsUccMasterDetails.Tables[20]);
                lstkraDocSubmission = BuildKraDocSubmission(dsUccMasterDetails.Tables[21]);
            }
            // Runs after either branch, so the PAN relation lookup is part of both the client
            // result and the master result.
            DAL.dalClientInformation dalClientInfo = new DAL.dalClientInformation(this.CurrUserObj);
            // KraPanRelationDetail returns a DataTable directly, not a DataSet. Its rows are
            // mapped by LoadKraPanRelations on the next step.
            DataTable dtKRAPanRelationDetail = dalClientInfo.KraPanRelationDetail();

            lstKRAPanRelationDetail = LoadKraPanRelations(dtKRAPanRelationDetail);

            // Each list is serialized by Compressor.ExeByte and the byte arrays go to
            // AddCollection in this exact order, 33 entries in all, ending with the PAN relation
            // list. This order is not the load order. For example, the client FATCA list sits
            // fourteenth, between tax exemption and the UCC category master. Reordering, adding or
            // removing an entry shifts every later one, so any reader of the result must be kept
            // in step.
            lstJSon = Compressor.AddCollection(new byte[][]
           {
                Compressor.ExeByte(lstBasicInformation,@""),
                Compressor.ExeByte(lstKraDetails,@""),
                Compressor.ExeByte(lstKRAMasterNationality,@""),
                Compressor.ExeByte(lstKRAMasterResiStatus,@""),
                Compressor.ExeByte(lstKRAMasterPanIDProof,@""),
                Compressor.ExeByte(lstKRAMasterNriProof,@""),
                Compressor.ExeByte(lstKRAMasterAddProof,@""),
                Compressor.ExeByte(lstKRAMasterCompanyOthers,@""),
                Compressor.ExeByte(lstKRAPanExpmptCategory,@""),
                Compressor.ExeByte(lstKRAOccupationDetails,@""),
                Compressor.ExeByte(lstKRACountryLookup,@""),
                Compressor.ExeByte(lstKRASourceWealth,@""),
                Compressor.ExeByte(lstKRATaxExemption,@""),
                Compressor.ExeByte(lstKRAFatcaDetails,@""),
                Compressor.ExeByte(lstKRAClientUccCategoryMaster,@""),
                Compressor.ExeByte(lstKRACityStateLookup,@""),
                Compressor.ExeByte(lstKRAStateLookup,@""),
                Compressor.ExeByte(lstKRANationalityLookup,@""),
                Compressor.ExeByte(lstKRAFatcaDetailsI,@""),
                Compressor.ExeByte(lstKRASecondFatcaDetails,@""),
                Compressor.ExeByte(lstKRAThirdFatcaDetails,@""),
                Compressor.ExeByte(lstKRAHolderType,@""),
                Compressor.ExeByte(lstKRACentralKycDetails,@""),
                Compressor.ExeByte(lstKRAISICLocal,@""),
                Compressor.ExeByte(lstKRAISICGlobal,@""),
                Compressor.ExeByte(lstKRANonIndFatcaDetails,@""),
                Compressor.ExeByte(lstKRANonIndFatcaDetails,@""),
                Compressor.ExeByte(lstKRAResidenceStatus,@""),
                Compressor.ExeByte(lstKRAAddressProof,@""),
                Compressor.ExeByte(lstKRACorrespondenceAddressProof,@""),
                Compressor.ExeByte(lstKRAOccupation,@""),
                Compressor.ExeByte(lstkraDocSubmission,@""),
                Compressor.ExeByte(lstKRAPanRelationDetail,@"")
           });
            // Compressor.Execute turns the collected entries into the clsZipFile returned to the
            // caller. It is called with the flags true and false.
            return Compressor.Execute(lstJSon, true, false);

        }
        /// <summary>
        /// Maps each row of the client table into a NonIndFatcaDetailsSC by column name. A null
        /// table gives an empty list, not null. Every cell is read with `as`, so a DBNull cell
        /// becomes null instead of throwing. The try has an empty finally, so an exception from the
        /// mapping passes unchanged to GetUccDetails.
        /// </summary>
        private List<Model.NonIndFatcaDetailsSC> BuildNonIndFatca(DataTable dt)
        {

            // Starts as an empty list, so a null table still returns a list that can be enumerated
            // and serialized.
            List<Model.NonIndFatcaDetailsSC> lstNonIndFatcaDetailsSc = new List<Model.NonIndFatcaDetailsSC>();
            try
            {
                // GetUccDetails passes Tables[0] of the client set, which is never null. This
                // check only matters for other callers.
                if (dt != null)
                {
                    // ToList runs the projection at once, so every row is read here. The returned
                    // list does not follow later changes to the DataTable.
                    lstNonIndFatcaDetailsSc = (from item in dt.Rows.Cast<DataRow>()
                                               select new Model.NonIndFatcaDetailsSC
                                               {
                                                   // `as int?` gives null for DBNull, but also when the
                                                   // column holds another numeric type. For example, a
                                                   // bigint column holding 7 comes back as a boxed
                                                   // long, and Sno ends up null. The same holds for
                                                   // every `as String` and `as DateTime?` field below:
                                                   // a cell of another type is silently dropped rather
                                                   // than converted.
                                                   Sno = item["Sno"] as int?,
                                                   cClientcode = item["cClientcode"] as String,
                                                   cLocationalcode = item["cLocationalcode"] as String,
                                                   cCategoryName = item["cCategoryName"] as String,
                                                   cCode = item["cCode"] as String,
                                                   cName = item["cName"] as String,
                                                   cPermanentAdd = item["cPermanentAdd"] as String,
                                                   cPermanentAdd2 = item["cPermanentAdd2"] as String,
                                                   cPermanentAdd3 = item["cPermanentAdd3"] as String,
                                                   cCityCode = item["cCityCode"] as String,
                                                   cPermanentCityDesc = item["cPermanentCityDesc"] as String,
                                                   cPermanentCountryCode = item["cPermanentCountryCode"] as String,
                                                   cPermanentCountryDesc = item["cPermanentCountryDesc"] as String,
                                                   cPermanentPin = item["cPermanentPin"] as String,
                                                   cAccountOpeningPurpose = item["cAccountOpeningPurpose"] as String,
                                                   cPan = item["cPan"] as String,
                                                   cMaritalStatus = item["cMaritalStatus"] as String,
                                                   cSpouseName = item["cSpouseName"] as String,
                                                   cFatherOrSpouseFlag = item["cFatherOrSpouseFlag"] as String,
                                                   cFatherOrSpouseName = item["cFatherOrSpouseName"] as String,
                                                   cFatherMiddleName = item["cFatherMiddleName"] as String,
                                                   cFatherLastName = item["cFatherLastName"] as String,
                                                   cMotherOrSpouseFlag = item["cMotherOrSpouseFlag"] as String,
                                                   cMotherOrSpouseFirstName = item["cMotherOrSpouseFirstName"] as String,
                                                   cMotherOrSpouseMiddleName = item["cMotherOrSpouseMiddleName"] as String,
                                                   cMotherOrSpouseLastName = item["cMotherOrSpouseLastName"] as String,
                                                   cOccupCode = item["cOccupCode"] as String,
                                                   cOccupDesc = item["cOccupDesc"] as String,
                                                   cCorrespondenceAdd1 = item["cCorrespondenceAdd1"] as String,
                                                   cCorrespondenceAdd2 = item["cCorrespondenceAdd2"] as String,
                                                   cCorrespondenceAdd3 = item["cCorrespondenceAdd3"] as String,
                                                   cCorrespondenceCityCode = item["cCorrespondenceCityCode"] as String,
                                                   cCorrespondenceCityDesc = item["cCorrespondenceCityDesc"] as String,
                                                   cCorrespondenceCountryCode = item["cCorrespondenceCountryCode"] as String,
                                                   cCorrespondenceCountryDesc = item["cCorrespondenceCountryDesc"] as String,
                                                   cCorrespondencePin = item["cCorrespondencePin"] as String,
                                                   cIdProof1 = item["cIdProof1"] as String,
                                                   cIdProof2 = item["cIdProof2"] as String,
                                                   cIdProofNo1 = item["cIdProofNo1"] as String,
                                                   cIdProofNo2 = item["cIdProofNo2"] as String,
                                                   dIdProofValidFrom1 = item["dIdProofValidFrom1"] as DateTime?,
                                                   dIdProofValidTo1 = item["dIdProofValidTo1"] as DateTime?,
                                                   dIdProofValidFrom2 = item["dIdProofValidFrom2"] as DateTime?,
                                                   dIdProofValidTo2 = item["dIdProofValidTo2"] as DateTime?,
                                                   cAddressProofCode = item["cAddressProofCode"] as String,

                                                   cAddressProofDesc = item["cAddressProofDesc"] as String,
                                                   cAddressProofNo = item["cAddressProofNo"] as String,
                                                   dAddressProofValidFrom = item["dAddressProofValidFrom"] as DateTime?,
                                                   dAddressProofValidTo = item["dAddressProofValidTo"] as DateTime?,
                                                   dCorrespondenceAddStartDate = item["dCorrespondenceAddStartDate"] as DateTime?,
                                                   dCorrespondenceAddEndDate = item["dCorrespondenceAddEndDate"] as DateTime?,
                                                   cOccupation = item["cOccupation"] as String,
                                                   cTaxStatus = item["cTaxStatus"] as String,
                                                   cTaxStatusDesc = item["cTaxStatusDesc"] as String,
                                                   cSourceOfWealth = item["cSourceOfWealth"] as String,
                                                   cSourceOfWealthDesc = item["cSourceOfWealthDesc"] as String,
                                                   cCodeType = item["cCodeType"] as String,
                                                   cCodeTypeDesc = item["cCodeTypeDesc"] as String,
                                                   cVATNoTINNoTaxIdNo = item["cVATNoTINNoTaxIdNo"] as String,
                                                   cNatureOfActivity = item["cNatureOfActivity"] as String,
                                                   cNatureOfActivityDesc = item["cNatureOfActivityDesc"] as String,
                                                   cNatureOfActivityOther = item["cNatureOfActivityOther"] as String,
                                                   cCodeTypeNo = item["cCodeTypeNo"] as String,
                                                   cOccCode = item["cOccCode"] as String,
                                                   cOccCode1 = item["cOccCode1"] as String,
                                                   cOccCode2 = item["cOccCode2"] as String,
                                                   cOccCode3 = item["cOccCode3"] as String,
                                                   cOccCode4 = item["cOccCode4"] as String,
                                                   cOccDesc = item["cOccDesc"] as String,
                                                   cOccDesc1 = item["cOccDesc1"] as String,
                                                   cOccDesc2 = item["cOccDesc2"] as String,
                                                   cOccDesc3 = item["cOccDesc3"] as String,
                                                   cOccDesc4 = item["cOccDesc4"] as String,
                                                   cOccRemarks = item["cOccRemarks"] as String,
                                                   cOccRemarks1 = item["cOccRemarks1"] as String,
                                                   cOccRemarks2 = item["cOccRemarks2"] as String,
                                                   cOccRemarks3 = item["cOccRemarks3"] as String,
                                                   cOccRemarks4 = item["cOccRemarks4"] as String,
                                                   cCKYCNO = item["cCKYCNO"] as String,
                                                   cCKYCType = item["cCKYCType"] as String,
                                                   dCKYCDate = item["dCKYCDate"] as DateTime?,
                                                   cNameLookupFlag = item["cNameLookupFlag"] as string,
                                                   cRemarks = item["cRemarks"] as string,
                                                   cPermanentState = item["cPermanentState"] as string,
                                                   cCorrespondenceState = item["cCorrespondenceState"] as string,
                                                   cPermanentCountryResi = item["cPermanentCountryResi"] as string,
                                                   cCorrespondenceCountryResi = item["cCorrespondenceCountryResi"] as string,
                                               }).ToList<Model.NonIndFatcaDetailsSC>();
                }

            }
            finally
            {
            }
            // One element per row, in the table's row order, or an empty list when the table was
            // null.
            return lstNonIndFatcaDetailsSc;
        }
        /// <summary>
        /// Maps master table 16 into lookup entries of three fields: SNO, cLookupCode and
        /// cLookupDesc. BuildIsicGlobal, BuildResidenceStatus, BuildKraOccupation and
        /// BuildHolderType follow the same pattern on their own tables.
        /// </summary>
        private List<Model.getISICLocalSC> BuildIsicLocal(DataTable dt)
        {

            // Empty by default, so a null table yields an empty list rather than null.
            List<Model.getISICLocalSC> lstISICLocalSC = new List<Model.getISICLocalSC>();
            try
            {
                // GetUccDetails takes this table from the DataSet by index, so the check only
                // matters for other callers.
                if (dt != null)
                {
                    // All rows are kept; nothing is filtered or sorted here, so the lookup order
                    // is whatever the query returned.
                    lstISICLocalSC = (from item in dt.Rows.Cast<DataRow>()
                                      select new Model.getISICLocalSC
                                      {
                                          // A row whose SNO cell is DBNull or not a 32-bit integer
                                          // still produces an entry, with SNO set to null and the
                                          // code and description copied.
                                          SNO = item["SNO"] as int?,
                                          cLookupCode = item["cLookupCode"] as string,
                                          cLookupDesc = item["cLookupDesc"] as string,
                                      }).ToList<Model.getISICLocalSC>();
                }

            }
            finally
            {
            }
            // Returns the mapped entries, or the empty list when the table was null.
            return lstISICLocalSC;
        }
        /// <summary>
        /// Maps master table 17 into SNO, code and description entries. The shape and the rules are
        /// the same as in BuildIsicLocal, but the table and model type differ.
        /// </summary>
        private List<Model.getISICGlobalSC> BuildIsicGlobal(DataTable dt)
        {

            // Empty by default, so a null table gives an empty list.
            List<Model.getISICGlobalSC> lstISICGlobalSC = new List<Model.getISICGlobalSC>();
            try
            {
                if (dt != null)
                {
                    // ToList builds the whole list here, one entry per row.
                    lstISICGlobalSC = (from item in dt.Rows.Cast<DataRow>()
                                       select new Model.getISICGlobalSC
                                       {
                                           // A non-int SNO cell becomes null rather than throwing;
                                           // the two string fields act the same way for non-string
                                           // cells.
                                           SNO = item["SNO"] as int?,
                                           cLookupCode = item["cLookupCode"] as string,
                                           cLookupDesc = item["cLookupDesc"] as string,
                                       }).ToList<Model.getISICGlobalSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstISICGlobalSC;
        }
        /// <summary>
        /// Maps master table 18 into residence status lookups with the same three fields as the
        /// ISIC lists.
        /// </summary>
        private List<Model.getResidenceStatusSC> BuildResidenceStatus(DataTable dt)
        {

            // Empty by default, so a null table yields an empty list.
            List<Model.getResidenceStatusSC> lstResidenceStatusSC = new List<Model.getResidenceStatusSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row, in row order.
                    lstResidenceStatusSC = (from item in dt.Rows.Cast<DataRow>()
                                            select new Model.getResidenceStatusSC
                                            {
                                                SNO = item["SNO"] as int?,
                                                cLookupCode = item["cLookupCode"] as string,
                                                cLookupDesc = item["cLookupDesc"] as string,
                                            }).ToList<Model.getResidenceStatusSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstResidenceStatusSC;
        }
        /// <summary>
        /// Reads the same table 19 as BuildKraAddressProof. It keeps SNO, code, description and
        /// ChecksReq, and leaves out nType.
        /// </summary>
        private List<Model.getKraCorAddressProofSC> BuildKraCorAddressProof(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getKraCorAddressProofSC> lstKRACorAddProof = new List<Model.getKraCorAddressProofSC>();
            try
            {
                if (dt != null)
                {
                    // Every row of table 19 is copied, so this list has the same row count as the
                    // address proof list.
                    lstKRACorAddProof = (from item in dt.Rows.Cast<DataRow>()
                                         select new Model.getKraCorAddressProofSC
                                         {
                                             // ChecksReq, like SNO, is read with `as int?`. A
                                             // value of 1 stored in a non-int column comes back as
                                             // null here.
                                             SNO = item["SNO"] as int?,
                                             cLookupCode = item["cLookupCode"] as string,
                                             cLookupDesc = item["cLookupDesc"] as string,
                                             ChecksReq = item["ChecksReq"] as int?
                                         }).ToList<Model.getKraCorAddressProofSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRACorAddProof;
        }
        /// <summary>
        /// Maps table 19 into address proof entries. It carries the fields of the correspondence
        /// list plus nType.
        /// </summary>
        private List<Model.getKraAddressProofSC> BuildKraAddressProof(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getKraAddressProofSC> lstKRAAddProof = new List<Model.getKraAddressProofSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row of table 19, with no filtering on nType or ChecksReq.
                    lstKRAAddProof = (from item in dt.Rows.Cast<DataRow>()
                                      select new Model.getKraAddressProofSC
                                      {
                                          // All three integer fields use `as int?`, so each
                                          // becomes null independently when its cell is DBNull or
                                          // of another type.
                                          SNO = item["SNO"] as int?,
                                          cLookupCode = item["cLookupCode"] as string,
                                          cLookupDesc = item["cLookupDesc"] as string,
                                          ChecksReq = item["ChecksReq"] as int?,
                                          nType = item["nType"] as int?,
                                      }).ToList<Model.getKraAddressProofSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRAAddProof;
        }
        /// <summary>
        /// Maps master table 20 into occupation lookups of SNO, code and description.
        /// </summary>
        private List<Model.getKraOccupationSC> BuildKraOccupation(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getKraOccupationSC> lstKRAOccupation = new List<Model.getKraOccupationSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row, in row order.
                    lstKRAOccupation = (from item in dt.Rows.Cast<DataRow>()
                                        select new Model.getKraOccupationSC
                                        {
                                            SNO = item["SNO"] as int?,
                                            cLookupCode = item["cLookupCode"] as string,
                                            cLookupDesc = item["cLookupDesc"] as string,
                                        }).ToList<Model.getKraOccupationSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRAOccupation;
        }
        /// <summary>
        /// Maps master table 21 into document submission entries. It reads only cDocType and
        /// cDocDesc, so this table needs no SNO column.
        /// </summary>
        private List<Model.getKraDocSubmissionSC> BuildKraDocSubmission(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getKraDocSubmissionSC> lstkraDocSubmission = new List<Model.getKraDocSubmissionSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row; a DBNull type or description becomes null.
                    lstkraDocSubmission = (from item in dt.Rows.Cast<DataRow>()
                                           select new Model.getKraDocSubmissionSC
                                           {
                                               cDocType = item["cDocType"] as string,
                                               cDocDesc = item["cDocDesc"] as string,
                                           }).ToList<Model.getKraDocSubmissionSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstkraDocSubmission;
        }
        /// <summary>
        /// Maps each row of the client table into a CentralKycDetailsSC. It shares most of its
        /// FATCA, alternate-address and submission columns with BuildFatcaDetailsIsc and adds the
        /// KYC number, name and marital fields. dOccupationDate is read with `as string`, so it is
        /// filled only when that column holds text; a DateTime cell there gives null.
        /// </summary>
        private List<Model.CentralKycDetailsSC> BuildCentralKyc(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.CentralKycDetailsSC> lstKraCentralKycDetails = new List<Model.CentralKycDetailsSC>();
            try
            {
                if (dt != null)
                {
                    // ToList runs the projection here, one entry per client row.
                    lstKraCentralKycDetails = (from item in dt.Rows.Cast<DataRow>()
                                               select new Model.CentralKycDetailsSC
                                               {
                                                   // Sno is read under that spelling and
                                                   // cLocationalCode with a capital C. Column lookup by
                                                   // name in a DataTable ignores case when the match is
                                                   // unique, so these find the same columns other
                                                   // methods spell differently.
                                                   Sno = item["Sno"] as int?,
                                                   cLocationalCode = item["cLocationalCode"] as string,
                                                   cClientCode = item["cClientCode"] as string,
                                                   cCKYCNO = item["cCKYCNO"] as string,
                                                   cCKYCType = item["cCKYCType"] as string,
                                                   cName = item["cName"] as string,
                                                   cFatherOrSpousename = item["cFatherOrSpousename"] as string,
                                                   cMaritalstatus = item["cMaritalstatus"] as string,
                                                   cSpouseName = item["cSpouseName"] as string,
                                                   cKYCnote = item["cKYCnote"] as string,
                                                   dOccupationDate = item["dOccupationDate"] as string,
                                                   cFolioNo = item["cFolioNo"] as string,
                                                   cRemark = item["cRemark"] as string,
                                                   cFatcaCountryRegistration = item["cFatcaCountryRegistration"] as string,
                                                   cFatcaTaxResidenceType = item["cFatcaTaxResidenceType"] as string,
                                                   cFatcaTaxRefNo = item["cFatcaTaxRefNo"] as string,
                                                   cFatcaCountryRegistrationName = item["cFatcaCountryRegistrationName"] as string,
                                                   cFatcaCountryRegistration2 = item["cFatcaCountryRegistration2"] as string,
                                                   cFatcaTaxResidenceType2 = item["cFatcaTaxResidenceType2"] as string,
                                                   cFatcaTaxRefNo2 = item["cFatcaTaxRefNo2"] as string,
                                                   cFatcaCountryRegistrationName2 = item["cFatcaCountryRegistrationName2"] as string,
                                                   cFatcaCountryRegistration3 = item["cFatcaCountryRegistration3"] as string,
                                                   cFatcaTaxResidenceType3 = item["cFatcaTaxResidenceType3"] as string,
                                                   cFatcaTaxRefNo3 = item["cFatcaTaxRefNo3"] as string,
                                                   cFatcaCountryRegistrationName3 = item["cFatcaCountryRegistrationName3"] as string,
                                                   cFatcaCountryRegistration4 = item["cFatcaCountryRegistration4"] as string,
                                                   cFatcaTaxResidenceType4 = item["cFatcaTaxResidenceType4"] as string,
                                                   cFatcaTaxRefNo4 = item["cFatcaTaxRefNo4"] as string,
                                                   cFatcaCountryRegistrationName4 = item["cFatcaCountryRegistrationName4"] as string,
                                                   cFatcaCountryRegistration5 = item["cFatcaCountryRegistration5"] as string,
                                                   cFatcaTaxResidenceType5 = item["cFatcaTaxResidenceType5"] as string,
                                                   cFatcaTaxRefNo5 = item["cFatcaTaxRefNo5"] as string,
                                                   cFatcaCountryRegistrationName5 = item["cFatcaCountryRegistrationName5"] as string,
                                                   cFatherOrSpouseFlag = item["cFatherOrSpouseFlag"] as string,
                                                   cMotherOrSpouseMiddleName = item["cMotherOrSpouseMiddleName"] as string,
                                                   cMotherOrSpouseLastName = item["cMotherOrSpouseLastName"] as string,
                                                   cFatcaExempCategory = item["cFatcaExempCategory"] as string,
                                                   cFatcaExempCategoryDesc = item["cFatcaExempCategoryDesc"] as string,
                                                   cAlternateAddIdentificationRadio = item["cAlternateAddIdentificationRadio"] as string,
                                                   cAlternateAddIdentificationProofNo = item["cAlternateAddIdentificationProofNo"] as string,
                                                   cAlternateAddIdentificationProofType = item["cAlternateAddIdentificationProofType"] as string,
                                                   cAlternateAddIdentificationProofTypeDesc = item["cAlternateAddIdentificationProofTypeDesc"] as string,
                                                   cAlternateAddIdentificationDOBRadio = item["cAlternateAddIdentificationDOBRadio"] as string,
                                                   dDOI = item["dDOI"] as DateTime?,
                                                   cLastUpdate = item["cLastUpdate"] as DateTime?,
                                                   cChkKYCFatca = item["cChkKYCFatca"] as string,
                                                   cChkKYC = item["cChkKYC"] as string,
                                                   cChkDocVer = item["cChkDocVer"] as string,
                                                   cChkCersaiReg = item["cChkCersaiReg"] as string,
                                                   cPersonalRelation = item["cPersonalRelation"] as string,
                                                   cPersonalRelationDesc = item["cPersonalRelationDesc"] as string,
                                                   dAlterAddPrfIdSubDate = item["dAlterAddPrfIdSubDate"] as DateTime?,
                                                   cAlterAddPrfIdSubRef = item["cAlterAddPrfIdSubRef"] as string,
                                                   cAlterAddPrfDocId = item["cAlterAddPrfDocId"] as string,
                                                   dAlterAddPrforDobSubDate = item["dAlterAddPrforDobSubDate"] as DateTime?,
                                                   cAlterAddPrforDobSubRef = item["cAlterAddPrforDobSubRef"] as string,
                                                   cAlterAddPrforDobDocId = item["cAlterAddPrforDobDocId"] as string,
                                                   cKraAlternateAddPrfIdDocs = item["cKraAlternateAddPrfIdDocs"] as string,
                                                   cKraAlternateAddPrfIdDocsDesc = item["cKraAlternateAddPrfIdDocsDesc"] as string,
                                                   cKraAlternateAddPrforDobDocs = item["cKraAlternateAddPrforDobDocs"] as string,
                                                   cKraAlternateAddPrforDobDocsDesc = item["cKraAlternateAddPrforDobDocsDesc"] as string,
                                                   cKraPersonalRelation = item["cKraPersonalRelation"] as string,
                                                   cKraPersonalRelationDesc = item["cKraPersonalRelationDesc"] as string,
                                                   dNewTeqBldSubDate = item["dNewTeqBldSubDate"] as DateTime?,
                                                   cNewTeqBldSubRef = item["cNewTeqBldSubRef"] as string,
                                                   dModifiedDateTeqBldSubDate = item["dModifiedDateTeqBldSubDate"] as DateTime?,
                                                   cModifiedDateTeqBldSubRef = item["cModifiedDateTeqBldSubRef"] as string,

                                               }).ToList<Model.CentralKycDetailsSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKraCentralKycDetails;
        }
        /// <summary>
        /// Maps master table 15 into holder type lookups of SNO, code and description.
        /// </summary>
        private List<Model.getHolderTypeSC> BuildHolderType(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getHolderTypeSC> lstHolderType = new List<Model.getHolderTypeSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row, in row order.
                    lstHolderType = (from item in dt.Rows.Cast<DataRow>()
                                     select new Model.getHolderTypeSC
                                     {
                                         SNO = item["SNO"] as int?,
                                         cLookupCode = item["cLookupCode"] as string,
                                         cLookupDesc = item["cLookupDesc"] as string,
                                     }).ToList<Model.getHolderTypeSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstHolderType;
        }
        /// <summary>
        /// Maps each row of the client table into a FatcaDetailsISC. It holds up to five FATCA
        /// country, tax residence type and reference number sets, numbered plainly and then 2 to 5,
        /// plus the alternate address and submission fields. Unset sets simply come back as null.
        /// </summary>
        private List<Model.FatcaDetailsISC> BuildFatcaDetailsIsc(DataTable dt)
        {
            // Empty by default for a null table.
            List<Model.FatcaDetailsISC> lstFatcaDetails = new List<Model.FatcaDetailsISC>();
            try
            {
                if (dt != null)
                {
                    DateTime? date = null;
                    // One entry per client row. The five FATCA sets are copied as flat fields and
                    // are not gathered into a collection.
                    lstFatcaDetails = (from item in dt.Rows.Cast<DataRow>()
                                       select new Model.FatcaDetailsISC
                                       {
                                           // The key is SNO here but Sno in BuildNonIndFatca on
                                           // the same table. DataTable column lookup ignores case
                                           // when the name is unique, so both read the same column
                                           // into differently cased properties.
                                           SNo = item["SNO"] as int?,
                                           cLocationalCode = item["cLocationalCode"] as string,
                                           cClientCode = item["cClientCode"] as string,
                                           cFatcaCountryRegistration = item["cFatcaCountryRegistration"] as string,
                                           cFatcaTaxResidenceType = item["cFatcaTaxResidenceType"] as string,
                                           cFatcaTaxRefNo = item["cFatcaTaxRefNo"] as string,
                                           cFatcaCountryRegistrationName = item["cFatcaCountryRegistrationName"] as string,
                                           cFatcaCountryRegistration2 = item["cFatcaCountryRegistration2"] as string,
                                           cFatcaTaxResidenceType2 = item["cFatcaTaxResidenceType2"] as string,
                                           cFatcaTaxRefNo2 = item["cFatcaTaxRefNo2"] as string,
                                           cFatcaCountryRegistrationName2 = item["cFatcaCountryRegistrationName2"] as string,
                                           cFatcaCountryRegistration3 = item["cFatcaCountryRegistration3"] as string,
                                           cFatcaTaxResidenceType3 = item["cFatcaTaxResidenceType3"] as string,
                                           cFatcaTaxRefNo3 = item["cFatcaTaxRefNo3"] as string,
                                           cFatcaCountryRegistrationName3 = item["cFatcaCountryRegistrationName3"] as string,
                                           cFatcaCountryRegistration4 = item["cFatcaCountryRegistration4"] as string,
                                           cFatcaTaxResidenceType4 = item["cFatcaTaxResidenceType4"] as string,
                                           cFatcaTaxRefNo4 = item["cFatcaTaxRefNo4"] as string,
                                           cFatcaCountryRegistrationName4 = item["cFatcaCountryRegistrationName4"] as string,
                                           cFatcaCountryRegistration5 = item["cFatcaCountryRegistration5"] as string,
                                           cFatcaTaxResidenceType5 = item["cFatcaTaxResidenceType5"] as string,
                                           cFatcaTaxRefNo5 = item["cFatcaTaxRefNo5"] as string,
                                           cFatcaCountryRegistrationName5 = item["cFatcaCountryRegistrationName5"] as string,
                                           cFatherOrSpouseFlag = item["cFatherOrSpouseFlag"] as string,
                                           cMotherOrSpouseMiddleName = item["cMotherOrSpouseMiddleName"] as string,
                                           cMotherOrSpouseLastName = item["cMotherOrSpouseLastName"] as string,
                                           cFatcaExempCategory = item["cFatcaExempCategory"] as string,
                                           cFatcaExempCategoryDesc = item["cFatcaExempCategoryDesc"] as string,
                                           cAlternateAddIdentificationRadio = item["cAlternateAddIdentificationRadio"] as string,
                                           cAlternateAddIdentificationProofNo = item["cAlternateAddIdentificationProofNo"] as string,
                                           cAlternateAddIdentificationProofType = item["cAlternateAddIdentificationProofType"] as string,
                                           cAlternateAddIdentificationProofTypeDesc = item["cAlternateAddIdentificationProofTypeDesc"] as string,
                                           cAlternateAddIdentificationDOBRadio = item["cAlternateAddIdentificationDOBRadio"] as string,
                                           dDOI = item["dDOI"] as DateTime?,
                                           cLastUpdate = item["cLastUpdate"] as DateTime?,
                                           cChkKYCFatca = item["cChkKYCFatca"] as string,
                                           cChkKYC = item["cChkKYC"] as string,
                                           cChkDocVer = item["cChkDocVer"] as string,
                                           cChkCersaiReg = item["cChkCersaiReg"] as string,
                                           cPersonalRelation = item["cPersonalRelation"] as string,
                                           cPersonalRelationDesc = item["cPersonalRelationDesc"] as string,
                                           dAlterAddPrfIdSubDate = item["dAlterAddPrfIdSubDate"] as DateTime?,
                                           cAlterAddPrfIdSubRef = item["cAlterAddPrfIdSubRef"] as string,
                                           cAlterAddPrfDocId = item["cAlterAddPrfDocId"] as string,
                                           dAlterAddPrforDobSubDate = item["dAlterAddPrforDobSubDate"] as DateTime?,
                                           cAlterAddPrforDobSubRef = item["cAlterAddPrforDobSubRef"] as string,
                                           cAlterAddPrforDobDocId = item["cAlterAddPrforDobDocId"] as string,
                                           cKraAlternateAddPrfIdDocs = item["cKraAlternateAddPrfIdDocs"] as string,
                                           cKraAlternateAddPrfIdDocsDesc = item["cKraAlternateAddPrfIdDocsDesc"] as string,
                                           cKraAlternateAddPrforDobDocs = item["cKraAlternateAddPrforDobDocs"] as string,
                                           cKraAlternateAddPrforDobDocsDesc = item["cKraAlternateAddPrforDobDocsDesc"] as string,
                                           cKraPersonalRelation = item["cKraPersonalRelation"] as string,
                                           cKraPersonalRelationDesc = item["cKraPersonalRelationDesc"] as string,
                                           dNewTeqBldSubDate = item["dNewTeqBldSubDate"] as DateTime?,
                                           cNewTeqBldSubRef = item["cNewTeqBldSubRef"] as string,
                                           dModifiedDateTeqBldSubDate = item["dModifiedDateTeqBldSubDate"] as DateTime?,
                                           cModifiedDateTeqBldSubRef = item["cModifiedDateTeqBldSubRef"] as string,
                                       }).ToList<Model.FatcaDetailsISC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstFatcaDetails;
        }
        /// <summary>
        /// Maps master table 14 into nationality lookups. Besides the lookup fields it copies
        /// cCountryCode, cCode, cCategoryName and IdentityReq.
        /// </summary>
        private List<Model.getNationilitylookupSC> BuildNationalityLookup(DataTable dt)
        {

            // Empty by default for a null table.
            List<Model.getNationilitylookupSC> lstKRANationalitylookUpCOI = new List<Model.getNationilitylookupSC>();
            try
            {
                if (dt != null)
                {

                    // One entry per row. IdentityReq is read with `as int?`, so a DBNull or
                    // non-int cell gives null.
                    lstKRANationalitylookUpCOI = (from item in dt.Rows.Cast<DataRow>()
                                                  select new Model.getNationilitylookupSC
                                                  {
                                                      SNO = item["SNO"] as int?,
                                                      cLookupCode = item["cLookupCode"] as string,
                                                      cLookupDesc = item["cLookupDesc"] as string,
                                                      cLookupField = item["cLookupField"] as string,
                                                      cCountryCode = item["cCountryCode"] as string,
                                                      cCode = item["cCode"] as string,
                                                      cCategoryName = item["cCategoryName"] as string,
                                                      IdentityReq = item["IdentityReq"] as int?
                                                  }).ToList<Model.getNationilitylookupSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRANationalitylookUpCOI;
        }
        /// <summary>
        /// Fills lstKRAStateLookup from master table 13. Its mapping is identical, field for field,
        /// to BuildCityStateLookupSecond, so only the input table differs.
        /// </summary>
        private List<Model.getCityStateLookupSC> BuildCityStateLookup(DataTable dt)
        {
            // Empty by default for a null table.
            List<Model.getCityStateLookupSC> lstKRAStateLookUp = new List<Model.getCityStateLookupSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row. cStateCode is copied alongside the lookup code and
                    // description.
                    lstKRAStateLookUp = (from item in dt.Rows.Cast<DataRow>()
                                         select new Model.getCityStateLookupSC
                                         {
                                             SNo = item["SNo"] as int?,
                                             cLookupCode = item["cLookupCode"] as string,
                                             cLookupDesc = item["cLookupDesc"] as string,
                                             cLookupField = item["cLookupField"] as string,
                                             cStateCode = item["cStateCode"] as string,
                                             cCode = item["cCode"] as string,
                                             cCategoryName = item["cCategoryName"] as string,
                                             IdentityReq = item["IdentityReq"] as int?,
                                         }).ToList<Model.getCityStateLookupSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRAStateLookUp;
        }
        /// <summary>
        /// Fills lstKRACityStateLookup from master table 12, with the same model and columns as
        /// BuildCityStateLookup.
        /// </summary>
        private List<Model.getCityStateLookupSC> BuildCityStateLookupSecond(DataTable dt)
        {
            // Empty by default for a null table.
            List<Model.getCityStateLookupSC> lstKRACityStateLookUp = new List<Model.getCityStateLookupSC>();
            try
            {
                if (dt != null)
                {
                    // One entry per row, in row order.
                    lstKRACityStateLookUp = (from item in dt.Rows.Cast<DataRow>()
                                             select new Model.getCityStateLookupSC
                                             {
                                                 SNo = item["SNo"] as int?,
                                                 cLookupCode = item["cLookupCode"] as string,
                                                 cLookupDesc = item["cLookupDesc"] as string,
                                                 cLookupField = item["cLookupField"] as string,
                                                 cStateCode = item["cStateCode"] as string,
                                                 cCode = item["cCode"] as string,
                                                 cCategoryName = item["cCategoryName"] as string,
                                                 IdentityReq = item["IdentityReq"] as int?,
                                             }).ToList<Model.getCityStateLookupSC>();
                }

            }
            finally
            {
            }
            // Returns the list built above, or the empty one.
            return lstKRACityStateLookUp;
        }
        /// <summary>
        /// Maps master table 8 into country lookups with the same fields as the nationality lookup.
        /// This method has no null check: a null table throws NullReferenceException on dt.Rows,
        /// and the empty finally lets it through. GetUccDetails only passes a table taken by index,
        /// which is not null.
        /// </summary>
        private List<Model.CountryLookupSC> BuildCountryLookup(DataTable dt)
        {

            // Starts as null, but a successful run always replaces it with a list. An empty table
            // gives an empty list, not null.
            List<Model.CountryLookupSC> lstKRACountryLookupPOB = null;
            try
            {
                // ToList reads every row here. An absent column throws from the row indexer, and
                // the method then returns nothing.
                lstKRACountryLookupPOB = (from item in dt.Rows.Cast<DataRow>()
                                          select new Model.CountryLookupSC
                                          {
                                              SNO = item["SNO"] as int?,
                                              cLookupCode = item["cLookupCode"] as string,
                                              cLookupDesc = item["cLookupDesc"] as string,
                                              cLookupField = item["cLookupField"] as string,
                                              cCountryCode = item["cCountryCode"] as string,
                                              cCode = item["cCode"] as string,
                                              cCategoryName = item["cCategoryName"] as string,
                                              IdentityReq = item["IdentityReq"] as int?
                                          }).ToList<Model.CountryLookupSC>();
            }
            finally
            {
            }
            // Returns the list built above. This is never null on the normal return path.
            return lstKRACountryLookupPOB;
        }
        #endregion
    }
}
