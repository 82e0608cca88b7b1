/*
 * Turns the KRA rows that dalKRADetails returns into model lists and packs them with Compressor
 * into a clsZipFile, either for one client's holders or for the shared lookup codes. getKRADetails
 * runs three holder queries for one client code, maps each DataTable through its Fill…SC method,
 * turns each list into a byte array and bundles the three arrays into one result. getKRALookup
 * does the same with seventeen tables taken by index from one DataSet. The static Fill methods
 * only map rows by column name and keep no state, so they work on any table that carries those
 * columns. The only instance state is the user object given to the constructor, which is handed to
 * every dalKRADetails the instance creates.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// Instance methods depend on the user passed at construction; the static mapping methods do
    /// not read it.
    /// </summary>
    public class bllKRADetails : BllDisposable
    {
        #region "Constructor"
        /// <summary>
        /// Stores the user without checking it, so a null user reaches each dalKRADetails built
        /// later unchanged.
        /// </summary>
        public bllKRADetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region 'Properties'
        /// <summary>
        /// Private and set only by the constructor, so every data call made by one instance runs as
        /// the same user.
        /// </summary>
        modUser CurrUserObj { get; set; }
        #endregion

        #region "KRA Details"

        /// <summary>
        /// Maps every row of the first-holder table to a FirstHolder. An empty table gives an empty
        /// list, not null; a null table throws. The columns are those the holder query selects; the
        /// KRA fields it does not select read as empty. Renaming a column in the query means
        /// changing its string here too.
        /// </summary>
        public static List<FirstHolder> FillFirstHolderSC(DataTable vDataTable)
        {
            // The null start value is never returned, because the catch below rethrows instead of
            // falling through to the return.
            List<FirstHolder> lstMaster = null;

            try
            {
                // ToList runs the whole query here, so any exception from BLLConverter is raised
                // inside this try and not later when the list is used; rows keep the table's
                // order.
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new FirstHolder
                             {
                                 // Every field is read as text. Date columns such as networthdate
                                 // and KRA_CompanyIncorpDate therefore travel as text, not as
                                 // DateTime.
                                 cpostcode = BLLConverter.GetString(dr, "firstpincode"),
                                 centitycode = BLLConverter.GetString(dr, "KRA_FirstHolderCityCode"),
                                 cappno = BLLConverter.GetString(dr, "KRA_FirstHolderAppNo"),
                                 cidproof = BLLConverter.GetString(dr, "KRA_IdProof_Code"),
                                 cpanenclose = BLLConverter.GetString(dr, "KRA_PanEnclosed"),
                                 cispanexempt = BLLConverter.GetString(dr, "KRA_IsPanExempt"),
                                 cexemptcat = BLLConverter.GetString(dr, "KRA_PanExempt_Code"),
                                 coccupation = BLLConverter.GetString(dr, "firstoccupationcode"),
                                 coccupationdet = BLLConverter.GetString(dr, "firstoccupation"),
                                 cnationality = BLLConverter.GetString(dr, "KRA_Nationality_Code"),
                                 cothers = BLLConverter.GetString(dr, "KRA_Others"),
                                 cadharno = BLLConverter.GetString(dr, "KRA_AadharNo"),
                                 centityregno = BLLConverter.GetString(dr, "KRA_EntityRegistrationNo"),
                                 ccorraddproof = BLLConverter.GetString(dr, "KRA_Corr_AddProof_Code"),
                                 ccorraddproofdt = BLLConverter.GetString(dr, "firstaddress1"),
                                 ccorrRefid = BLLConverter.GetString(dr, "KRA_Corr_AddProof_IdRefNo"),
                                 ccorrcountry = BLLConverter.GetString(dr, "firstcountry"),
                                 ccorrstate = BLLConverter.GetString(dr, "firststate"),
                                 ccorrothstate = BLLConverter.GetString(dr, "KRA_Corr_Country_Other"),
                                 cperaddproof = BLLConverter.GetString(dr, "KRA_Per_AddProof_Code"),
                                 cperaddproofdt = BLLConverter.GetString(dr, "firstperadd1"),
                                 cperRefid = BLLConverter.GetString(dr, "KRA_Per_AddProof_IdRefNo"),
                                 cpercountry = BLLConverter.GetString(dr, "firstpercountry"),
                                 cperstate = BLLConverter.GetString(dr, "firstperstate"),
                                 cperothstate = BLLConverter.GetString(dr, "KRA_Per_Country_Other"),
                                 cresistatus = BLLConverter.GetString(dr, "KRA_ResidentialStatus_Code"),
                                 cnriresistate = BLLConverter.GetString(dr, "KRA_NriStayPeriod_Code"),
                                 cannualincome = BLLConverter.GetString(dr, "KRA_AnnualIncome"),
                                 cmaritalstatus = BLLConverter.GetString(dr, "KRA_MaritalStatus_Code"),
                                 cnetworth = BLLConverter.GetString(dr, "networth"),
                                 cnetworthdt = BLLConverter.GetString(dr, "networthdate"),
                                 cpoliticalconn = BLLConverter.GetString(dr, "KRA_PoliticalConnection_Code"),
                                 cdocsubmitted = BLLConverter.GetString(dr, "KRA_DocubmittedToFirst_Code"),
                                 ccompanystatus = BLLConverter.GetString(dr, "KRA_CompanyStatus_Code"),
                                 ccompanydt = BLLConverter.GetString(dr, "KRA_CompanyIncorpDate"),
                                 cfirstholderother = BLLConverter.GetString(dr, "KRA_FirstHolderOthers_Code"),
                                 cincorplace = BLLConverter.GetString(dr, "KRA_FirstHolderPlaceOfIncorp_Code"),
                                 cincorothdet = BLLConverter.GetString(dr, "KRA_FirstHolderOthers_Code"),
                                 cinperverify = BLLConverter.GetString(dr, "KRA_InPersonVerification"),
                                 cipvdt = BLLConverter.GetString(dr, "KRA_InPersVerifyDate"),
                                 cnameofper = BLLConverter.GetString(dr, "KRA_NameOfPerformingIPV_Code"),
                                 cnameofdesig = BLLConverter.GetString(dr, "KRA_NameOfDesignation_Code"),
                                 cnameoforg = BLLConverter.GetString(dr, "KRA_NameOfOrganisation_Code")
                             }).ToList();
            }
            catch (Exception)
            {

                // A bare throw rethrows the same exception with its stack trace intact; the catch
                // adds no handling of its own.
                throw;
            }

            // Reached only when the mapping succeeds, so the value returned is the list built
            // above.
            return lstMaster;
        }

        /// <summary>
        /// Maps second-holder rows to SecondHolder. Unlike the first-holder mapping, it reads
        /// gender, the Phealth registration and father's name, occupation code and detail, the
        /// address detail columns, and the ISD, STD, telephone, mobile and fax columns. It takes
        /// the permanent country and state from the KRA_Per_ columns rather than from
        /// firstpercountry and firstperstate. getKRADetails passes it the SecondHolderDetail table.
        /// </summary>
        public static List<SecondHolder> FillSecondHolderSC(DataTable vDataTable)
        {
            // Stays null only until the query below either returns a list or throws.
            List<SecondHolder> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new SecondHolder
                             {
                                 // Every field except nisdno is read with GetString. nisdno is
                                 // read with GetInt64, so the ISD code is the one numeric value,
                                 // while the STD, residence, office, mobile and fax numbers stay
                                 // text.
                                 ccorraddproof = BLLConverter.GetString(dr, "KRA_Corr_AddProof_Code"),
                                 ccorrRefid = BLLConverter.GetString(dr, "KRA_Corr_AddProof_IdRefNo"),
                                 ccorraddproofdt = BLLConverter.GetString(dr, "KRA_Corr_AddProof_AddressDetail"),
                                 ccorrcountry = BLLConverter.GetString(dr, "firstcountry"),
                                 ccorrstate = BLLConverter.GetString(dr, "firststate"),
                                 ccorrothstate = BLLConverter.GetString(dr, "KRA_Corr_Country_Other"),
                                 cperaddproof = BLLConverter.GetString(dr, "KRA_Per_AddProof_Code"),
                                 cperaddproofdt = BLLConverter.GetString(dr, "KRA_Per_AddProof_AddressDetail"),
                                 cperRefid = BLLConverter.GetString(dr, "KRA_Per_AddProof_IdRefNo"),
                                 cpercountry = BLLConverter.GetString(dr, "KRA_Per_Country_Code"),
                                 cperstate = BLLConverter.GetString(dr, "KRA_Per_State_Code"),
                                 cperothstate = BLLConverter.GetString(dr, "KRA_Per_Country_Other"),
                                 cresistatus = BLLConverter.GetString(dr, "KRA_ResidentialStatus_Code"),
                                 cnriresistate = BLLConverter.GetString(dr, "KRA_NriStayPeriod_Code"),
                                 cannualincome = BLLConverter.GetString(dr, "KRA_AnnualIncome"),
                                 cmaritalstatus = BLLConverter.GetString(dr, "KRA_MaritalStatus_Code"),
                                 cnetworth = BLLConverter.GetString(dr, "networth"),
                                 cnetworthdt = BLLConverter.GetString(dr, "networthdate"),
                                 cpoliticalconn = BLLConverter.GetString(dr, "KRA_PoliticalConnection_Code"),
                                 cdocsubmitted = BLLConverter.GetString(dr, "KRA_DocubmittedToFirst_Code"),
                                 cgender = BLLConverter.GetString(dr, "KRA_Gender_Code"),
                                 cregno = BLLConverter.GetString(dr, "KRA_Phealth_RegNo"),
                                 cfathername = BLLConverter.GetString(dr, "KRA_Phealth_FathersName"),
                                 coccupation = BLLConverter.GetString(dr, "KRA_Occupation_Code"),
                                 coccupationdet = BLLConverter.GetString(dr, "KRA_Occupation_Detail"),
                                 cpanenclose = BLLConverter.GetString(dr, "KRA_PanEnclosed"),
                                 cidproof = BLLConverter.GetString(dr, "KRA_IdProof_Code"),
                                 cispanexempt = BLLConverter.GetString(dr, "KRA_IsPanExempt"),
                                 cexemptcat = BLLConverter.GetString(dr, "KRA_PanExempt_Code"),
                                 cnationality = BLLConverter.GetString(dr, "KRA_Nationality_Code"),
                                 cothers = BLLConverter.GetString(dr, "KRA_Others"),
                                 cadharno = BLLConverter.GetString(dr, "KRA_AadharNo"),
                                 nisdno = BLLConverter.GetInt64(dr, "KRA_ISD_Code"),
                                 nstdno = BLLConverter.GetString(dr, "KRA_STD_Code"),
                                 nresino = BLLConverter.GetString(dr, "KRA_ResiTelephone_No"),
                                 nofficeno = BLLConverter.GetString(dr, "KRA_OfficeTelephone_No"),
                                 nmobileno = BLLConverter.GetString(dr, "KRA_Mobile_No"),
                                 nfaxno = BLLConverter.GetString(dr, "KRA_FaxNo"),
                                 cinperverify = BLLConverter.GetString(dr, "KRA_InPersonVerification"),
                                 cipvdt = BLLConverter.GetString(dr, "KRA_InPersVerifyDate"),
                                 cnameofper = BLLConverter.GetString(dr, "KRA_NameOfPerformingIPV_Code"),
                                 cnameofdesig = BLLConverter.GetString(dr, "KRA_NameOfDesignation_Code"),
                                 cnameoforg = BLLConverter.GetString(dr, "KRA_NameOfOrganisation_Code")

                             }).ToList();
            }
            catch (Exception)
            {

                // Rethrows the original exception, so a failing row stops the whole mapping and no
                // partial list is returned.
                throw;
            }

            // An empty table yields an empty list here, which getKRADetails still serializes and
            // packs.
            return lstMaster;
        }

        /// <summary>
        /// Builds the third-holder list with the same SecondHolder type and the same
        /// column-to-field pairs as FillSecondHolderSC, so both methods have to change together
        /// when the holder queries change. getKRADetails passes it the ThirdHolderDetail table,
        /// which must therefore expose the same column names as the second-holder table.
        /// </summary>
        public static List<SecondHolder> FillThirdHolderSC(DataTable vDataTable)
        {
            List<SecondHolder> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new SecondHolder
                             {
                                 // Field for field this matches the second-holder mapping,
                                 // including nisdno as the only value read with GetInt64.
                                 ccorraddproof = BLLConverter.GetString(dr, "KRA_Corr_AddProof_Code"),
                                 ccorrRefid = BLLConverter.GetString(dr, "KRA_Corr_AddProof_IdRefNo"),
                                 ccorraddproofdt = BLLConverter.GetString(dr, "KRA_Corr_AddProof_AddressDetail"),
                                 ccorrcountry = BLLConverter.GetString(dr, "firstcountry"),
                                 ccorrstate = BLLConverter.GetString(dr, "firststate"),
                                 ccorrothstate = BLLConverter.GetString(dr, "KRA_Corr_Country_Other"),
                                 cperaddproof = BLLConverter.GetString(dr, "KRA_Per_AddProof_Code"),
                                 cperaddproofdt = BLLConverter.GetString(dr, "KRA_Per_AddProof_AddressDetail"),
                                 cperRefid = BLLConverter.GetString(dr, "KRA_Per_AddProof_IdRefNo"),
                                 cpercountry = BLLConverter.GetString(dr, "KRA_Per_Country_Code"),
                                 cperstate = BLLConverter.GetString(dr, "KRA_Per_State_Code"),
                                 cperothstate = BLLConverter.GetString(dr, "KRA_Per_Country_Other"),
                                 cresistatus = BLLConverter.GetString(dr, "KRA_ResidentialStatus_Code"),
                                 cnriresistate = BLLConverter.GetString(dr, "KRA_NriStayPeriod_Code"),
                                 cannualincome = BLLConverter.GetString(dr, "KRA_AnnualIncome"),
                                 cmaritalstatus = BLLConverter.GetString(dr, "KRA_MaritalStatus_Code"),
                                 cnetworth = BLLConverter.GetString(dr, "networth"),
                                 cnetworthdt = BLLConverter.GetString(dr, "networthdate"),
                                 cpoliticalconn = BLLConverter.GetString(dr, "KRA_PoliticalConnection_Code"),
                                 cdocsubmitted = BLLConverter.GetString(dr, "KRA_DocubmittedToFirst_Code"),
                                 cgender = BLLConverter.GetString(dr, "KRA_Gender_Code"),
                                 cregno = BLLConverter.GetString(dr, "KRA_Phealth_RegNo"),
                                 cfathername = BLLConverter.GetString(dr, "KRA_Phealth_FathersName"),
                                 coccupation = BLLConverter.GetString(dr, "KRA_Occupation_Code"),
                                 coccupationdet = BLLConverter.GetString(dr, "KRA_Occupation_Detail"),
                                 cpanenclose = BLLConverter.GetString(dr, "KRA_PanEnclosed"),
                                 cidproof = BLLConverter.GetString(dr, "KRA_IdProof_Code"),
                                 cispanexempt = BLLConverter.GetString(dr, "KRA_IsPanExempt"),
                                 cexemptcat = BLLConverter.GetString(dr, "KRA_PanExempt_Code"),
                                 cnationality = BLLConverter.GetString(dr, "KRA_Nationality_Code"),
                                 cothers = BLLConverter.GetString(dr, "KRA_Others"),
                                 cadharno = BLLConverter.GetString(dr, "KRA_AadharNo"),
                                 nisdno = BLLConverter.GetInt64(dr, "KRA_ISD_Code"),
                                 nstdno = BLLConverter.GetString(dr, "KRA_STD_Code"),
                                 nresino = BLLConverter.GetString(dr, "KRA_ResiTelephone_No"),
                                 nofficeno = BLLConverter.GetString(dr, "KRA_OfficeTelephone_No"),
                                 nmobileno = BLLConverter.GetString(dr, "KRA_Mobile_No"),
                                 nfaxno = BLLConverter.GetString(dr, "KRA_FaxNo"),
                                 cinperverify = BLLConverter.GetString(dr, "KRA_InPersonVerification"),
                                 cipvdt = BLLConverter.GetString(dr, "KRA_InPersVerifyDate"),
                                 cnameofper = BLLConverter.GetString(dr, "KRA_NameOfPerformingIPV_Code"),
                                 cnameofdesig = BLLConverter.GetString(dr, "KRA_NameOfDesignation_Code"),
                                 cnameoforg = BLLConverter.GetString(dr, "KRA_NameOfOrganisation_Code")
                             }).ToList();
            }
            catch (Exception)
            {

                // Same rethrow as the other holder mappings: the caller sees the original
                // exception.
                throw;
            }

            // The returned list always comes from ToList, so it is never null.
            return lstMaster;
        }

        /// <summary>
        /// Builds the holder bundle for one client code in a fixed sequence: three queries, three
        /// mappings, three byte blocks and one clsZipFile. Nothing is cached, so each call queries
        /// the database three times. If a holder query returns an empty table, that position
        /// carries an empty list rather than being dropped. Any exception from a query or a mapping
        /// propagates, and no result is built.
        /// </summary>
        public clsZipFile getKRADetails(string tcClientCode)
        {
            // One variable holds each holder table in turn.
            DataTable dtList = null;

            // Each query gets a fresh dalKRADetails built with the same user. Because dtList is
            // reused, each table is mapped before the next query overwrites the variable.
            dtList = new dalKRADetails(CurrUserObj).FirstHolderDetail(tcClientCode);
            List<FirstHolder> FInccmingList = FillFirstHolderSC(dtList);

            // The second and third holders both map into SecondHolder lists, so the three blocks
            // hold two distinct element types.
            dtList = new dalKRADetails(CurrUserObj).SecondHolderDetail(tcClientCode);
            List<SecondHolder> SInccmingList = FillSecondHolderSC(dtList);

            dtList = new dalKRADetails(CurrUserObj).ThirdHolderDetail(tcClientCode);
            List<SecondHolder> TInccmingList = FillThirdHolderSC(dtList);

            // Each list is serialized on its own by Compressor.ExeByte with an empty string as the
            // second argument, and the three results then become parts of one container.
            byte[] fByte = Compressor.ExeByte(FInccmingList, "");
            byte[] sByte = Compressor.ExeByte(SInccmingList, "");
            byte[] tByte = Compressor.ExeByte(TInccmingList, "");
            
            List<ListContainer> pList = new List<ListContainer>();
            // The array order is first, second, third holder. Code that reads the result by
            // position depends on this order, so it must stay in step with that code.
            pList = Compressor.AddCollection(new byte[][] { fByte, sByte, tByte});

            // Execute turns the container list into the returned clsZipFile; getKRALookup calls it
            // with the same flag and string arguments.
            return Compressor.Execute(pList, true, false, "");
        }
        #endregion

        #region "Lokup Table"
        /// <summary>
        /// Maps a two-column code table to code/description pairs. Str1 takes the code and Str2 the
        /// description, both passed through bllBase.String, which the static using brings in.
        /// Columns are read by name with the DataRow indexer, which throws ArgumentException when
        /// the table lacks the column. getKRALookup passes Tables[0] here.
        /// </summary>
        public static List<ChargeLabelPair> FillKRAUpdateSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                // Row order in the list follows the table's row order, so any sorting has to
                // happen in the query.
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_FileUptType_Code"], true),
                                 Str2 = String(dr["KRA_FileUptType_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                // Rethrowing keeps the original exception, so a missing column surfaces as the
                // DataRow indexer's own error.
                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Same code/description shape for entity types; getKRALookup passes Tables[1].
        /// </summary>
        public static List<ChargeLabelPair> FillKRAEntitySC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_EntityType_Code"], true),
                                 Str2 = String(dr["KRA_EntityType_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Address-proof pairs from Tables[2]. Their code column is named KRA_AddProof_Code, while
        /// the holder mappings read KRA_Corr_AddProof_Code and KRA_Per_AddProof_Code.
        /// </summary>
        public static List<ChargeLabelPair> FillAddressSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_AddProof_Code"], true),
                                 Str2 = String(dr["KRA_AddProof_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Country pairs from Tables[3].
        /// </summary>
        public static List<ChargeLabelPair> FillCountrySC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_Country_Code"], true),
                                 Str2 = String(dr["KRA_Country_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Residential-status pairs from Tables[4]. The code column has the same name,
        /// KRA_ResidentialStatus_Code, that the holder mappings read into cresistatus.
        /// </summary>
        public static List<ChargeLabelPair> FillResiStatusSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_ResidentialStatus_Code"], true),
                                 Str2 = String(dr["KRA_ResidentialStatus_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// NRI stay-period pairs from Tables[5]. The code column matches the KRA_NriStayPeriod_Code
        /// that the holders read into cnriresistate.
        /// </summary>
        public static List<ChargeLabelPair> FillNriProofSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_NriStayPeriod_Code"], true),
                                 Str2 = String(dr["KRA_NriStayPeriod_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// ID-proof pairs from Tables[6]. The code column matches the KRA_IdProof_Code that all
        /// three holder mappings read into cidproof.
        /// </summary>
        public static List<ChargeLabelPair> FillIDProofSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_IdProof_Code"], true),
                                 Str2 = String(dr["KRA_IdProof_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// PAN-exemption pairs from Tables[7]. The code column matches the KRA_PanExempt_Code that
        /// the holders read into cexemptcat.
        /// </summary>
        public static List<ChargeLabelPair> FillPanExemptSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_PanExempt_Code"], true),
                                 Str2 = String(dr["KRA_PanExempt_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Nationality pairs from Tables[8]. The code column matches the KRA_Nationality_Code that
        /// the holders read into cnationality.
        /// </summary>
        public static List<ChargeLabelPair> FillNationalitySC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_Nationality_Code"], true),
                                 Str2 = String(dr["KRA_Nationality_Desc"], true)

                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Area-of-income pairs from Tables[9], read from the KRA_AreaOfIncome columns.
        /// </summary>
        public static List<ChargeLabelPair> FillAiCodeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_AreaOfIncome_Code"], true),
                                 Str2 = String(dr["KRA_AreaOfIncome_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Marital-status pairs from Tables[10]. The code column matches the KRA_MaritalStatus_Code
        /// that the holders read into cmaritalstatus.
        /// </summary>
        public static List<ChargeLabelPair> FillMaritalSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_MaritalStatus_Code"], true),
                                 Str2 = String(dr["KRA_MaritalStatus_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Pairs from Tables[11], read from the KRA_PepConn_Code and KRA_PepConn_Desc columns.
        /// </summary>
        public static List<ChargeLabelPair> FillPepStatusSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_PepConn_Code"], true),
                                 Str2 = String(dr["KRA_PepConn_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Pairs from Tables[12], read from the KRA_DocToFirstHolder columns.
        /// </summary>
        public static List<ChargeLabelPair> FillDocSubmissionSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
           
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_DocToFirstHolder_Code"], true),
                                 Str2 = String(dr["KRA_DocToFirstHolder_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Gender pairs from Tables[13]. The code column matches the KRA_Gender_Code that the
        /// second- and third-holder mappings read into cgender.
        /// </summary>
        public static List<ChargeLabelPair> FillGenderCodeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_Gender_Code"], true),
                                 Str2 = String(dr["KRA_Gender_Desc"], true)

                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Occupation pairs from Tables[14]. The code column matches the KRA_Occupation_Code that
        /// the second- and third-holder mappings read.
        /// </summary>
        public static List<ChargeLabelPair> FillOccupationSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_Occupation_Code"], true),
                                 Str2 = String(dr["KRA_Occupation_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Company-status pairs from Tables[15]. The code column matches the KRA_CompanyStatus_Code
        /// that the first-holder mapping reads into ccompanystatus.
        /// </summary>
        public static List<ChargeLabelPair> FillCompanyCodeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;
            
            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_CompanyStatus_Code"], true),
                                 Str2 = String(dr["KRA_CompanyStatus_Desc"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }

        /// <summary>
        /// Only Str1 is set, so the POS table from Tables[16] needs just the KRA_POS_Code column,
        /// and Str2 keeps whatever default ChargeLabelPair gives it.
        /// </summary>
        public static List<ChargeLabelPair> FillPosCodeSC(DataTable vDataTable)
        {
            List<ChargeLabelPair> lstMaster = null;

            try
            {
                lstMaster = (from DataRow dr in vDataTable.Rows
                             select new ChargeLabelPair
                             {
                                 Str1 = String(dr["KRA_POS_Code"], true)
                             }).ToList();
            }
            catch (Exception)
            {

                throw;
            }

            return lstMaster;
        }
        /// <summary>
        /// Loads every lookup list in one call. It fetches one DataSet from getLookupTables, reads
        /// seventeen tables by fixed index 0 to 16, and maps, serializes and packs each one in the
        /// same order. The indexes assume getLookupTables returns the tables in exactly this order.
        /// A DataSet with fewer than seventeen tables makes Tables[n] throw before anything is
        /// packed.
        /// </summary>
        public clsZipFile getKRALookup()
        {
            DataSet dsLookup = new dalKRADetails(CurrUserObj).getLookupTables();

            // A table given to the wrong Fill method fails on its first row with a missing column.
            // An empty table at the wrong index goes unnoticed, because no row is ever read.
            List<ChargeLabelPair> FileUpdList = FillKRAUpdateSC(dsLookup.Tables[0]);
            List<ChargeLabelPair> EntityType = FillKRAEntitySC(dsLookup.Tables[1]);
            List<ChargeLabelPair> Address = FillAddressSC(dsLookup.Tables[2]);
            
            // Tables[3] to [5] hold country, residential status and NRI stay period.
            List<ChargeLabelPair> Country = FillCountrySC(dsLookup.Tables[3]);
            List<ChargeLabelPair> ResidentStatus = FillResiStatusSC(dsLookup.Tables[4]);
            List<ChargeLabelPair> NriProof = FillNriProofSC(dsLookup.Tables[5]);

            List<ChargeLabelPair> IDProof = FillIDProofSC(dsLookup.Tables[6]);
            List<ChargeLabelPair> PanExempt = FillPanExemptSC(dsLookup.Tables[7]);
            List<ChargeLabelPair> Nationality = FillNationalitySC(dsLookup.Tables[8]);
           
            // Tables[9] to [11] hold area of income, marital status and the PepConn codes.
            List<ChargeLabelPair> AiCode = FillAiCodeSC(dsLookup.Tables[9]);
            List<ChargeLabelPair> Marital = FillMaritalSC(dsLookup.Tables[10]);
            List<ChargeLabelPair> PepStatus = FillPepStatusSC(dsLookup.Tables[11]);

            List<ChargeLabelPair> DocSubm = FillDocSubmissionSC(dsLookup.Tables[12]);
            List<ChargeLabelPair> GenderCode = FillGenderCodeSC(dsLookup.Tables[13]);
            List<ChargeLabelPair> Occupation = FillOccupationSC(dsLookup.Tables[14]);

            // The last two slots, 15 and 16, are company status and the single-column POS table.
            List<ChargeLabelPair> CompanyStatus = FillCompanyCodeSC(dsLookup.Tables[15]);
            List<ChargeLabelPair> PosCode = FillPosCodeSC(dsLookup.Tables[16]);
            
            // Serialized in the same order as the tables were read, so byte block n comes from
            // Tables[n].
            byte[] uptByte = Compressor.ExeByte(FileUpdList, "");
            byte[] etype = Compressor.ExeByte(EntityType, "");
            byte[] add = Compressor.ExeByte(Address, "");

            byte[] con = Compressor.ExeByte(Country, "");
            byte[] resi = Compressor.ExeByte(ResidentStatus, "");
            byte[] nrip = Compressor.ExeByte(NriProof, "");

            byte[] idpr = Compressor.ExeByte(IDProof, "");
            byte[] panex = Compressor.ExeByte(PanExempt, "");
            byte[] nat = Compressor.ExeByte(Nationality, "");

            byte[] aic = Compressor.ExeByte(AiCode, "");
            byte[] mari = Compressor.ExeByte(Marital, "");
            byte[] pep = Compressor.ExeByte(PepStatus, "");

            byte[] dosu = Compressor.ExeByte(DocSubm, "");
            byte[] gen = Compressor.ExeByte(GenderCode, "");
            byte[] occup = Compressor.ExeByte(Occupation, "");

            byte[] comp = Compressor.ExeByte(CompanyStatus, "");
            // The POS list is serialized like the others even though its pairs carry only Str1.
            byte[] pos = Compressor.ExeByte(PosCode, "");
           

            List<ListContainer> pList = new List<ListContainer>();
            // The array lists all seventeen blocks in index order. Adding a lookup table means
            // adding its Fill call, its ExeByte call and its slot here at the matching position.
            pList = Compressor.AddCollection(new byte[][] { uptByte, etype, add, con, resi, nrip, idpr, panex, nat, aic, mari, pep, dosu, gen, occup, comp, pos });

            // Packed with the same Execute arguments as getKRADetails, so both results are built
            // the same way.
            return Compressor.Execute(pList, true, false, "");
        }
        #endregion
    }
}
