/*
 * Loads and saves reference records for the current user and packs them, together with lookup
 * lists, into clsZipFile results through Compressor. Each read method builds a fresh
 * DAL.dalReferenceMaster from the stored user, turns the returned DataTable rows into model
 * objects in a private Fill method, and hands the list to Compressor.Execute. GetReferenceMaster
 * and GetFatcaMasters first serialize several lists with Compressor.ExeByte and join them with
 * Compressor.AddCollection, so one result carries them all. SetReferenceMaster goes the other way:
 * it passes a record to the data layer and turns a reported error string into an exception. The
 * user object given to the constructor is shared by every call and also decides whether identity
 * numbers are masked.
 */
#region NameSpace
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
#endregion NameSpace

namespace BLL
{
    /// <summary>
    /// Summary description for bllReferenceMaster.
    /// </summary>
    public partial class bllReferenceMaster : BllDisposable
    {
        /// <summary>
        /// Keeps the caller's user object for the life of this instance. Nothing here checks it for
        /// null, so a null user fails as soon as FillReferenceMaster reads its FirmNumber.
        /// </summary>
        public bllReferenceMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        #region Private Properties
        /// <summary>
        /// Handed to every data-layer object this class creates, and read by FillReferenceMaster to
        /// choose the masking rule by firm number.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion Private Properties

        #region Public Methods
        /// <summary>
        /// Saves one reference record through the data layer and passes UserAction through
        /// unchanged. The data layer answers with a string that DAL.ErrorHelper.HasError inspects.
        /// On error, its message is thrown as a plain Exception; otherwise the string itself is
        /// returned to the caller.
        /// </summary>
        public String SetReferenceMaster(getReferenceMaster vReferenceParam, String UserAction, out String gMessage)
        {
            // variable Declarations
            string vstrError = string.Empty;
            // gMessage is never given any other value, so callers always receive an empty message
            // and see errors only as the thrown exception.
            gMessage = string.Empty;
            // Call data layer method
            String vstrReturn = new DAL.dalReferenceMaster(this.CurrUserObj).SetReferenceMaster(vReferenceParam,UserAction);
            // Check for error in data layer
            if (DAL.ErrorHelper.HasError(vstrReturn, out vstrError))
                // Throw business layer error
                throw new Exception(vstrError);
            else 
                // Return success value.
                return vstrReturn;
            
        }

        /// <summary>
        /// Returns one package holding the reference records plus four fixed lookup lists. Through
        /// its out parameters it also reports the total record count and which of the Add, Modify
        /// and Delete actions the user may perform.
        /// </summary>
        public clsZipFile GetReferenceMaster(int? vRecordnumber, bool AllRecords,String vCourierCode, out int vCount, out String[] RoleButton)
        {
            // Runs before any data is read, with the courier code as its only input.
            SetHistory(vCourierCode);
            RoleButton = null;
            // RolesCheck gets the three action names, and whatever string array it returns is
            // handed back unchanged as RoleButton.
            RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck(new string[] { "Add", "Modify", "Delete" });
            // vCount is cleared first; the data-layer call below then sets it again through its
            // own out parameter.
            vCount = 0;
            List<ListContainer> listReferenceMaster = new List<ListContainer>();
            // vRecordnumber and AllRecords go straight to the data layer, which also supplies a
            // first value for vCount.
            DataSet DtSetReferenceMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GetReferenceMaster(vRecordnumber, AllRecords, out vCount);
            if (DtSetReferenceMaster.Tables.Count >= 0)
            {
                // When a second table is present, its first cell replaces the count from the data
                // layer. For example, a second table whose first cell holds 250 makes vCount 250,
                // even if the first table holds only one page of rows. With only one table, the
                // data layer's count stands.
                if (DtSetReferenceMaster.Tables.Count > 1)
                {
                    vCount = Convert.ToInt32(DtSetReferenceMaster.Tables[1].Rows[0][0]);
                }
                // The first table holds the record rows that become getReferenceMaster objects.
                var listgetReferenceMaster = FillReferenceMaster(DtSetReferenceMaster.Tables[0]);
                // The gender, marital status, nationality and residential status lists are built
                // in code here rather than read from the database, so changing a choice means
                // changing these lines.
                var listGender = new List<modGender>();
                listGender.Add(new modGender() { Desc = "MALE", Code = "M" });
                listGender.Add(new modGender() { Desc = "FEMALE", Code = "F" });
                var listModMaritialstatus = new List<modMaritialstatus>();
                listModMaritialstatus.Add(new modMaritialstatus() { Desc = "Married", Code = "M" });
                listModMaritialstatus.Add(new modMaritialstatus() { Desc = "Unmarried", Code = "U" });
                var listmodNationality = new List<modNationality>();
                listmodNationality.Add(new modNationality() { Desc = "INDIAN", Code = "INDIAN" }); listmodNationality.Add(new modNationality() { Desc = "OTHERS", Code = "OTHERS" });
                var listResidentalStatus = new List<modResidentialStatus>();
                listResidentalStatus.Add(new modResidentialStatus() { Desc = "Resident(ROI)", Code = "ROI" });
                listResidentalStatus.Add(new modResidentialStatus() { Desc = "Non Resident (NRI)", Code = "NRI" });
                listResidentalStatus.Add(new modResidentialStatus() { Desc = "Person of Indian Origin (PIO)", Code = "PIO" });
                // Each list is serialized by ExeByte and passed to AddCollection in this order:
                // records, gender, marital status, nationality, residential status. The records
                // stay first and the four lookups follow them.
                listReferenceMaster = Compressor.AddCollection(
                                                Compressor.ExeByte(listgetReferenceMaster),
                                                Compressor.ExeByte(listGender),
                                                Compressor.ExeByte(listModMaritialstatus),
                                                Compressor.ExeByte(listmodNationality),
                                                Compressor.ExeByte(listResidentalStatus)
                                                );
                // The packed lists go to Compressor.Execute with true, as in every other public
                // method here.
                return (Compressor.Execute(listReferenceMaster, true));
            }
            else
                return null;
        }
        /// <summary>
        /// Packs two lookups into one package, the UBO master and the country master, each read by
        /// its own data-layer call.
        /// </summary>
        public clsZipFile GetFatcaMasters()
        {
            DataTable DtUBOMaster = new DataTable();
            DataTable DtCountryMaster = new DataTable();

            DtUBOMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GetUBOMaster();
            List<modUBOMaster> listUBOMaster = FillUBOMaster(DtUBOMaster);

            // A second data-layer object is created for the country query; both objects use the
            // same user.
            DtCountryMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GetCountryMaster();
            List<modCountryMaster> listCountryMaster = FillCountryMaster(DtCountryMaster);


            List<ListContainer> listModFatcaMaster = new List<ListContainer>();
            // The UBO list is serialized first and the country list second, and AddCollection
            // receives them in that order.
            listModFatcaMaster = Compressor.AddCollection(
                                                Compressor.ExeByte(listUBOMaster),
                                                Compressor.ExeByte(listCountryMaster)
                                                );
            return Compressor.Execute(listModFatcaMaster, true);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps each row of the record table into a getReferenceMaster, reading most columns
        /// straight across with BLLConverter and deriving a few values. Every object is marked
        /// ReadOnly. NROWNUMBER is the row's position counted from 1, so the first row gets 1 and
        /// the tenth gets 10. cIsUBO falls back to N when the table has no cIsUBO column. An empty
        /// table yields an empty list.
        /// </summary>
        private List<getReferenceMaster> FillReferenceMaster(DataTable vDataTable)
        {

            // CMASKEDUNIQUEID depends on the firm. For any firm number other than 5221 it is the
            // CUNIQUEID text as is, falling back to eleven asterisks only if that text is null.
            // For 5221, a value of at least 12 characters keeps its first 2 characters and its
            // characters 9 to 12, with six asterisks between. So ABCDEFGHIJKLMN becomes
            // AB******IJKL, and anything past the twelfth character is dropped. A shorter or empty
            // value becomes eleven asterisks.
            var vlistReferenceMaster = new List<getReferenceMaster>();
            // Filling list data from model
            vlistReferenceMaster = (from DataRow drReferenceMaster in vDataTable.Rows
                                    select new getReferenceMaster
                                    {
                                        // cMaskedproofdoc applies the same 12-character mask to
                                        // CAGEPROOF, but only when CMAINADDPROOFID, trimmed, is 1
                                        // and the firm number is 5221; in every other case it
                                        // carries CAGEPROOF unmasked. CFATHERSPOUSEFLAG does not
                                        // keep the stored code: an empty value stays empty, S
                                        // becomes SPOUSE NAME and any other value becomes FATHER
                                        // NAME. NPINCODE, NPERPINCODE and nUBOpercentage are read
                                        // as integers and the two dates as DateTime values.
                                        CCODE = BLLConverter.GetString(drReferenceMaster, "CCODE"),
                                        CNAME = BLLConverter.GetString(drReferenceMaster, "CNAME"),
                                        CADDRESS1 = BLLConverter.GetString(drReferenceMaster, "CADDRESS1"),
                                        CADDRESS2 = BLLConverter.GetString(drReferenceMaster, "CADDRESS2"),
                                        CADDRESS3 = BLLConverter.GetString(drReferenceMaster, "CADDRESS3"),
                                        CCITY = BLLConverter.GetString(drReferenceMaster, "CCITY"),
                                        NPINCODE = BLLConverter.GetInt32(drReferenceMaster, "NPINCODE"),
                                        CCOUNTRY = BLLConverter.GetString(drReferenceMaster, "CCOUNTRY"),
                                        CPANNO = BLLConverter.GetString(drReferenceMaster, "CPANNO"),
                                        CDESIGNATION = BLLConverter.GetString(drReferenceMaster, "CDESIGNATION"),
                                        CTELEPHONE1 = BLLConverter.GetString(drReferenceMaster, "CTELEPHONE1"),
                                        CTELEPHONE2 = BLLConverter.GetString(drReferenceMaster, "CTELEPHONE2"),
                                        CEMAILID = BLLConverter.GetString(drReferenceMaster, "CEMAILID"),
                                        CUNIQUEID = BLLConverter.GetString(drReferenceMaster, "CUNIQUEID"),
                                        CMASKEDUNIQUEID = ((this.CurrUserObj.FirmNumber != "5221") ? BLLConverter.String(drReferenceMaster["CUNIQUEID"], true) : !string.IsNullOrEmpty(BLLConverter.String(drReferenceMaster["CUNIQUEID"], true)) && BLLConverter.String(drReferenceMaster["CUNIQUEID"], true).ToString().Length >= 12 ? string.Concat(BLLConverter.String(drReferenceMaster["CUNIQUEID"], true).Substring(0, 2).PadRight(8, '*'), BLLConverter.String(drReferenceMaster["CUNIQUEID"], true).Substring(8, 4)) : "***********") ?? "***********",
                                        CDIRECTORID = BLLConverter.GetString(drReferenceMaster, "CDIRECTORID"),
                                        crelid = BLLConverter.GetString(drReferenceMaster, "crelid"),
                                        CGENDER = BLLConverter.GetString(drReferenceMaster, "CGENDER"),
                                        CMARITIALSTATUS = BLLConverter.GetString(drReferenceMaster, "CMARITIALSTATUS"),
                                        CNATIONALITY = BLLConverter.GetString(drReferenceMaster, "CNATIONALITY"),
                                        COTHERNATIONALITY = BLLConverter.GetString(drReferenceMaster, "COTHERNATIONALITY"),
                                        CRESIDENTIALSTATUS = BLLConverter.GetString(drReferenceMaster, "CRESIDENTIALSTATUS"),
                                        CNAMEASPERPAN = BLLConverter.GetString(drReferenceMaster, "CNAMEASPERPAN"),
                                        CSTATE = BLLConverter.GetString(drReferenceMaster, "CSTATE"),
                                        COCCUPATIONCODE = BLLConverter.GetString(drReferenceMaster, "COCCUPATIONCODE"),
                                        COCCUPATIONDESC = BLLConverter.GetString(drReferenceMaster, "COCCUPATIONDESC"),
                                        CAGEPROOF = BLLConverter.GetString(drReferenceMaster, "CAGEPROOF"),
                                        cMaskedproofdoc = (BLLConverter.GetString(drReferenceMaster, "CMAINADDPROOFID").Trim() == "1" && this.CurrUserObj.FirmNumber == "5221") ? (!string.IsNullOrEmpty(BLLConverter.String(drReferenceMaster["CAGEPROOF"], true)) && BLLConverter.String(drReferenceMaster["CAGEPROOF"], true).ToString().Length >= 12 ? string.Concat(BLLConverter.String(drReferenceMaster["CAGEPROOF"], true).Substring(0, 2).PadRight(8, '*'), BLLConverter.String(drReferenceMaster["CAGEPROOF"], true).Substring(8, 4)) : "***********") : BLLConverter.String(drReferenceMaster["CAGEPROOF"], true),
                                        CMAINADDPROOFID = BLLConverter.GetString(drReferenceMaster, "CMAINADDPROOFID"),
                                        CMAINADDPROOFDESC = BLLConverter.GetString(drReferenceMaster, "CMAINADDPROOFDESC"),
                                        COTHEROCCUPATION = BLLConverter.GetString(drReferenceMaster, "COTHEROCCUPATION"),
                                        cUBOCode = BLLConverter.GetString(drReferenceMaster, "cUBOCode"),
                                        cFatherName = BLLConverter.GetString(drReferenceMaster, "cFatherName"),
                                        dDateofBirth = BLLConverter.GetDateTime(drReferenceMaster, "dDateofBirth"),
                                        cCountryOfBirth = BLLConverter.GetString(drReferenceMaster, "cCountryOfBirth"),
                                        cTaxPayIdNumber = BLLConverter.GetString(drReferenceMaster, "cTaxPayIdNumber"),
                                        cAddressType = BLLConverter.GetString(drReferenceMaster, "cAddressType"),
                                        cCountryOfTax = BLLConverter.GetString(drReferenceMaster, "cCountryOfTax"),
                                        ddtofissue = BLLConverter.GetDateTime(drReferenceMaster, "ddtofissue"),
                                        cPlaceofissue = BLLConverter.GetString(drReferenceMaster, "cPlaceofissue"),
                                        cKycDocuments = BLLConverter.GetString(drReferenceMaster, "cKycDocuments"),
                                        cIDType = BLLConverter.GetString(drReferenceMaster, "cIDType"),
                                        cIDNumber = BLLConverter.GetString(drReferenceMaster, "cIDNumber"),
                                        cTaxResi1 = BLLConverter.GetString(drReferenceMaster, "cTaxResi1"),
                                        cTaxPayID1 = BLLConverter.GetString(drReferenceMaster, "cTaxPayID1"),
                                        cTaxPayReason1 = BLLConverter.GetString(drReferenceMaster, "cTaxPayReason1"),
                                        cTaxPayRemark1 = BLLConverter.GetString(drReferenceMaster, "cTaxPayRemark1"),
                                        cTaxResi2 = BLLConverter.GetString(drReferenceMaster, "cTaxResi2"),
                                        cTaxPayID2 = BLLConverter.GetString(drReferenceMaster, "cTaxPayID2"),
                                        cTaxPayReason2 = BLLConverter.GetString(drReferenceMaster, "cTaxPayReason2"),
                                        cTaxPayRemark2 = BLLConverter.GetString(drReferenceMaster, "cTaxPayRemark2"),
                                        cTaxResi3 = BLLConverter.GetString(drReferenceMaster, "cTaxResi3"),
                                        cTaxPayID3 = BLLConverter.GetString(drReferenceMaster, "cTaxPayID3"),
                                        cTaxPayReason3 = BLLConverter.GetString(drReferenceMaster, "cTaxPayReason3"),
                                        cTaxPayRemark3 = BLLConverter.GetString(drReferenceMaster, "cTaxPayRemark3"),
                                        cTaxResi4 = BLLConverter.GetString(drReferenceMaster, "cTaxResi4"),
                                        cTaxPayID4 = BLLConverter.GetString(drReferenceMaster, "cTaxPayID4"),
                                        cTaxPayReason4 = BLLConverter.GetString(drReferenceMaster, "cTaxPayReason4"),
                                        cTaxPayRemark4 = BLLConverter.GetString(drReferenceMaster, "cTaxPayRemark4"),
                                        cTaxResi5 = BLLConverter.GetString(drReferenceMaster, "cTaxResi5"),
                                        cTaxPayID5 = BLLConverter.GetString(drReferenceMaster, "cTaxPayID5"),
                                        cTaxPayReason5 = BLLConverter.GetString(drReferenceMaster, "cTaxPayReason5"),
                                        cTaxPayRemark5 = BLLConverter.GetString(drReferenceMaster, "cTaxPayRemark5"),
                                        CPERADDRESS1 = BLLConverter.GetString(drReferenceMaster, "CPERADDRESS1"),
                                        CPERADDRESS2 = BLLConverter.GetString(drReferenceMaster, "CPERADDRESS2"),
                                        CPERADDRESS3 = BLLConverter.GetString(drReferenceMaster, "CPERADDRESS3"),
                                        CPERCITY = BLLConverter.GetString(drReferenceMaster, "CPERCITY"),
                                        NPERPINCODE = BLLConverter.GetInt32(drReferenceMaster, "NPERPINCODE"),
                                        CPERCOUNTRY = BLLConverter.GetString(drReferenceMaster, "CPERCOUNTRY"),
                                        CPERSTATE = BLLConverter.GetString(drReferenceMaster, "CPERSTATE"),
                                        cCityOfBirth = BLLConverter.GetString(drReferenceMaster, "cCityOfBirth"),
                                        CFATHERSPOUSEFLAG = string.IsNullOrEmpty(BLLConverter.GetString(drReferenceMaster, "CFATHERSPOUSEFLAG")) ? "" : (BLLConverter.GetString(drReferenceMaster, "CFATHERSPOUSEFLAG") == "S" ? "SPOUSE NAME" : "FATHER NAME"),
                                        CFATHERSPOUSEPREFIX = BLLConverter.GetString(drReferenceMaster, "CFATHERSPOUSEPREFIX"),
                                        CFATCAPLACEOFBIRTH = BLLConverter.GetString(drReferenceMaster, "CFATCAPLACEOFBIRTH"),
                                        COTHERKYCDOCUMENT = BLLConverter.GetString(drReferenceMaster, "COTHERKYCDOCUMENT"),
                                        cAuthorizesign = BLLConverter.GetString(drReferenceMaster, "cAuthorizesign"),
                                        cDirector = BLLConverter.GetString(drReferenceMaster, "cDirector"),
                                        nUBOpercentage = BLLConverter.GetInt32(drReferenceMaster, "nUBOpercentage"),
                                        cCitizenship = BLLConverter.GetString(drReferenceMaster, "cCitizenship"),
                                        cPrefix = BLLConverter.GetString(drReferenceMaster, "cPrefix"),
                                        ReadOnly = true,
                                        cIsUBO = vDataTable.Columns.Contains("cIsUBO") ? BLLConverter.GetString(drReferenceMaster, "cIsUBO") : "N",
                                        CUNIENROLID = BLLConverter.GetString(drReferenceMaster, "CUNIENROLID"),
                                        CREFERENCEID = BLLConverter.GetString(drReferenceMaster, "CREFERENCEID"),
                                        CSTDISDCODE = BLLConverter.GetString(drReferenceMaster, "CSTDISDCODE"),
                                        NROWNUMBER = vDataTable.Rows.IndexOf(drReferenceMaster) + 1,
                                    }).ToList<getReferenceMaster>();

            // The list keeps the row order of the table, which is also the order NROWNUMBER
            // follows.
            return vlistReferenceMaster;
        }

        /// <summary>
        /// Returns the state list as a package of modNationality items, reusing that type for
        /// states.
        /// </summary>
        public clsZipFile GenerateStateList()
        {
            DataTable DtReferenceMaster = new DataTable();
            List<modNationality> listReferenceMaster = new List<modNationality>();
            DtReferenceMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GenerateRefState();
            listReferenceMaster = FillReferenceList(DtReferenceMaster);
            return Compressor.Execute(listReferenceMaster, true);
        }

        /// <summary>
        /// Returns the occupation code and description pairs, packed by Compressor.
        /// </summary>
        public clsZipFile GetOccupation()
        {
            DataTable DtReferenceMaster = new DataTable();
            List<OccupationDetailsSC> listReferenceMaster = new List<OccupationDetailsSC>();
            DtReferenceMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GetOccupation();
            listReferenceMaster = FillOccupation(DtReferenceMaster);
            return Compressor.Execute(listReferenceMaster, true);
        }

        /// <summary>
        /// Maps each row to its occupation code and description. No other column is read, and an
        /// empty table gives an empty list.
        /// </summary>
        private List<OccupationDetailsSC> FillOccupation(DataTable vDataTable)
        {
            List<OccupationDetailsSC> vlistReferenceMaster = null;
            // Filling list data from model
            vlistReferenceMaster = (from DataRow drReferenceMaster in vDataTable.Rows
                                    select new OccupationDetailsSC
                                    {
                                        COCCUPATIONCODE = BLLConverter.GetString(drReferenceMaster, "COCCUPATIONCODE"),
                                        COCCUPATIONDESC = BLLConverter.GetString(drReferenceMaster, "COCCUPATIONDESC"),

                                    }).ToList<OccupationDetailsSC>();
            return vlistReferenceMaster;
        }

        /// <summary>
        /// Returns the address proof choices, each an id with its description, packed by
        /// Compressor.
        /// </summary>
        public clsZipFile GetAddProof()
        {
            DataTable DtReferenceMaster = new DataTable();
            List<getAddProof> listReferenceMaster = new List<getAddProof>();
            DtReferenceMaster = new DAL.dalReferenceMaster(this.CurrUserObj).GetAddProof();
            listReferenceMaster = FillAddProof(DtReferenceMaster);
            return Compressor.Execute(listReferenceMaster, true);
        }

        /// <summary>
        /// Reads only CMAINADDPROOFID and CMAINADDPROOFDESC from each row, the same two columns
        /// FillReferenceMaster copies onto each record.
        /// </summary>
        private List<getAddProof> FillAddProof(DataTable vDataTable)
        {
            List<getAddProof> vlistReferenceMaster = null;
            // Filling list data from model
            vlistReferenceMaster = (from DataRow drReferenceMaster in vDataTable.Rows
                                    select new getAddProof
                                    {
                                        CMAINADDPROOFID = BLLConverter.GetString(drReferenceMaster, "CMAINADDPROOFID"),
                                        CMAINADDPROOFDESC = BLLConverter.GetString(drReferenceMaster, "CMAINADDPROOFDESC"),

                                    }).ToList<getAddProof>();
            return vlistReferenceMaster;
        }

        /// <summary>
        /// Builds the state items that GenerateStateList packs.
        /// </summary>
        private List<modNationality> FillReferenceList(DataTable vDataTable)
        {
            List<modNationality> vlistReferenceMaster = null;
            // Filling list data from model
            vlistReferenceMaster = (from DataRow drReferenceMaster in vDataTable.Rows
                                    select new modNationality
                                    {
                                        // Code and Desc both come from the CSTDISDCODE column, so
                                        // each item shows the same text it stores.
                                        Code = BLLConverter.GetString(drReferenceMaster, "CSTDISDCODE"),
                                        Desc = BLLConverter.GetString(drReferenceMaster, "CSTDISDCODE"),
                                    }).ToList<modNationality>();
            return vlistReferenceMaster;
        }
        /// <summary>
        /// Maps the UBO master rows to code and description pairs for GetFatcaMasters.
        /// </summary>
        private List<modUBOMaster> FillUBOMaster(DataTable vDataTable)
        {

            List<modUBOMaster> vlistRefMaster = null;
            // Filling list data from model
            vlistRefMaster = (from DataRow drRefMaster in vDataTable.Rows
                              select new modUBOMaster
                              {
                                  cUBOCode = BLLConverter.GetString(drRefMaster, "cUBOCode"),
                                  cDescription = BLLConverter.GetString(drRefMaster, "cDescription"),

                              }).ToList<modUBOMaster>();
            return vlistRefMaster;
        }

        /// <summary>
        /// Only cCountryName is set on each object built here.
        /// </summary>
        private List<modCountryMaster> FillCountryMaster(DataTable vDataTable)
        {

            List<modCountryMaster> vlistRefMaster = null;
            // Filling list data from model
            vlistRefMaster = (from DataRow drRefMaster in vDataTable.Rows
                              select new modCountryMaster
                              {
                                  cCountryName = BLLConverter.GetString(drRefMaster, "cCountryName"),
                              }).ToList<modCountryMaster>();
            return vlistRefMaster;
        }

        /// <summary>
        /// Returns the designation list, reusing getReferenceMaster with only CDESIGNATION filled
        /// in.
        /// </summary>
        public clsZipFile GetDesignation()
        {
            DataTable DtDesignation = new DataTable();
            List<getReferenceMaster> objDesignationList = new List<getReferenceMaster>();
            DtDesignation = new DAL.dalReferenceMaster(this.CurrUserObj).GetDesignation();
            objDesignationList = FillDesignation(DtDesignation);
            return Compressor.Execute(objDesignationList, true);
        }

        /// <summary>
        /// Public, although it sits among the private helpers. Each row yields a getReferenceMaster
        /// whose other fields keep their defaults.
        /// </summary>
        public List<getReferenceMaster> FillDesignation(DataTable vDataTable)
        {
            //variable Declaration
            List<getReferenceMaster> vList = new List<getReferenceMaster>();
            //Call the method to fill data table into list
            vList = (from DataRow dr in vDataTable.Rows
                     select new getReferenceMaster()
                     {
                         // Reads the raw cell through BLLConverter.String with the flag true, the
                         // same call the masking code uses, rather than GetString.
                         CDESIGNATION = BLLConverter.String(dr["CDESIGNATION"], true),
                     }).ToList<getReferenceMaster>();

            return vList;
        }
        #endregion Private Methods

    }
}
