/*
 * Business layer for hierarchy masters and state/GST account masters. Each public method creates a
 * DAL object bound to the current user, maps the returned DataTable or DataSet rows into model
 * lists, and packs them with Compressor into a clsZipFile. GetHierarchyDetails is the central
 * path: it fetches role buttons, loads the level above the requested one, and stops when that
 * level's count is zero; otherwise it returns the requested level followed by its parent level.
 * GetHirerchyDetails sends the country, state, city and firm lookups together in one payload.
 * Between calls the class keeps only the current user and a scratch DataTable field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// No connection or cache is held here; every DAL object is built inside the method that needs
    /// it, using CurrUserObj.
    /// </summary>
    public class bllHirerchymaster : BllDisposable
    {
        /// <summary>
        /// User context passed to every DAL constructor; its FirmNumber filters the firm query and
        /// its FinancialYear is stamped on each hierarchy row.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Scratch table reused across the four lookups in GetHirerchyDetails. After that call it
        /// holds whatever the firm query returned. Other methods declare a local of the same name,
        /// which hides this field.
        /// </summary>
        DataTable ldtbl = new DataTable();
        /// <summary>
        /// The user must be supplied here, because no method checks CurrUserObj for null before
        /// using it.
        /// </summary>
        public bllHirerchymaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Builds one payload of four lists in a fixed order: countries, states, cities, then firm
        /// rows. A list whose table is null or has no rows stays empty but still takes its
        /// position, so the reader always finds four entries.
        /// </summary>
        public clsZipFile GetHirerchyDetails()
        {
            List<getCityStateLookupSC> LcountryList = new List<getCityStateLookupSC>();
            List<getCityStateLookupSC> LstateList = new List<getCityStateLookupSC>();
            List<getCityStateLookupSC> LcityList = new List<getCityStateLookupSC>();
            List<GetFirmMaster> LFirmList = new List<GetFirmMaster>();


            List<ListContainer> lstCompressor = new List<ListContainer>();

            // The same GetCountryLookup mapper handles the country, state and city tables; it
            // fills whichever of CCOUNTRY, CSTATE and CCITY each table has.
            ldtbl = new dalClientInformation(CurrUserObj).CountryLookupDetail();
            if(IsValidDataTable(ldtbl))
                LcountryList = GetCountryLookup(ldtbl);

            ldtbl = new dalClientInformation(CurrUserObj).StateLookupDetail();
            if (IsValidDataTable(ldtbl))
                LstateList = GetCountryLookup(ldtbl);

            // The argument 0 is passed as-is to the city lookup.
            ldtbl = new dalClientInformation(CurrUserObj).CityLookupDetail(0);
            if (IsValidDataTable(ldtbl))
                LcityList = GetCountryLookup(ldtbl);

            // Concatenating "" with the firm number turns a null value into an empty string before
            // Replace runs. Each single quote is then doubled so it stays inside the quoted
            // literal; for example, A'B becomes A''B.
            ldtbl = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("SELECT * FROM FIRMMASTER WHERE CFIRMNUMBER='" + ("" + CurrUserObj.FirmNumber).Replace("'", "''") + "'");
            if (IsValidDataTable(ldtbl))
                LFirmList = FillGetFirmMasterSC(ldtbl);

            // The position of each ExeByte entry is the payload layout; reordering or removing one
            // changes what the reader gets at each slot.
            lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LcountryList),
                Compressor.ExeByte(LstateList),
                Compressor.ExeByte(LcityList),
                 Compressor.ExeByte(LFirmList)
                });
            return Compressor.Execute(lstCompressor);

        }
        /// <summary>
        /// Treats a table with zero rows the same as a null one, so callers skip mapping and keep
        /// their empty list.
        /// </summary>
        private bool IsValidDataTable(DataTable ldtbl)
        {
            return (ldtbl != null && ldtbl.Rows.Count > 0);
        }

        /// <summary>
        /// Projects each firm row one to one. Both cFirmnumber and CUSERFIRMCODE are filled from
        /// CFIRMNUMBER. Every column named here must exist, because the DataRow indexer throws
        /// ArgumentException for a missing column name.
        /// </summary>
        public static List<GetFirmMaster> FillGetFirmMasterSC(DataTable vDataTable)
        {
            List<GetFirmMaster> retList = new List<GetFirmMaster>();

            retList = vDataTable.Rows.Cast<DataRow>().Select(p => new GetFirmMaster()
            {
                cFirmnumber = String(p["CFIRMNUMBER"], true),
                CUSERFIRMCODE = String(p["CFIRMNUMBER"], true),
                CFIRMNAME = String(p["CFIRMNAME"], true),
                NCOMMODITY = Double(p["NCOMMODITY"]),
                CSHORTNAME = String(p["CSHORTNAME"], true),
                NNBFCFIRM = Int32(p["NNBFCFIRM"])
            }).ToList<GetFirmMaster>();

            return retList;
        }
        /// <summary>
        /// Columns are optional here: a missing CCOUNTRY, CSTATE or CCITY column, or a null result
        /// from String, yields "". A table with only a CSTATE column therefore gives rows with
        /// empty country and city. A null table returns an empty list.
        /// </summary>
        private List<getCityStateLookupSC> GetCountryLookup(DataTable ldtbl)
        {
            List<getCityStateLookupSC> retList = new List<getCityStateLookupSC>();
            if (ldtbl != null)
            {
                retList = ldtbl.Rows.Cast<DataRow>().Select(p => new getCityStateLookupSC()
                {
                    Ccountry = ldtbl.Columns.Contains("CCOUNTRY") ? String(p["CCOUNTRY"], true) ?? "" : "",
                    Cstate = ldtbl.Columns.Contains("CSTATE") ? String(p["CSTATE"], true) ?? "" : "",
                    Ccity = ldtbl.Columns.Contains("CCITY") ? String(p["CCITY"], true) ?? "" : ""
                }).ToList<getCityStateLookupSC>();
            }

            return retList;
        }

        /// <summary>
        /// Passes the model straight to the DAL and returns its string result unchanged; this
        /// method adds no validation.
        /// </summary>
        public string AddHirerchyMaster(ModHirerchyMaster param)
        {
            return new dalHirerchymaster(CurrUserObj).AddHirerchyMaster(param);
           
        }
        private string ValidationHirerchymaster(List<ModHirerchyMaster> tabHirerchymaster)
        {
            string SHCODE = string.Empty;

            if (tabHirerchymaster != null)
            {
                foreach (ModHirerchyMaster param in tabHirerchymaster)
                {
                    SHCODE += string.Format("'{0}',", ("'" + param.cNationalheadcode.Trim() + "'"));
                }
                if (!string.IsNullOrWhiteSpace(SHCODE))
                {
                    if (SHCODE.Length > 3)
                    {
                        SHCODE = SHCODE.Substring(0, SHCODE.Length - 3);
                        return "AND HM.CNATIONALHEADCODE IN (" + SHCODE + ")";
                    }
                }

                return string.Empty;
            }
            else
            {
                return string.Empty;
            }
        }

        private bool IsValidDataTable(DataSet ldtbl)
        {
            return (ldtbl != null && ldtbl.Tables.Count>0 && ldtbl.Tables[0] != null && ldtbl.Tables[0].Rows.Count > 0);
        }

        /// <summary>
        /// Returns true only when the DAL count for the level below OptionType is zero. OptionType
        /// "1" through "6" maps to DAL option "0" through "5", always with AllRecords true and an
        /// empty search string. Any other OptionType, or a result set with fewer than two tables,
        /// returns false. vCount is always 0 on return.
        /// </summary>
        public Boolean GetHierarchyCheck(int? vRecordnumber, bool AllRecords, string OptionType, out int vCount)
        { 
 
            string MainingHierarchy = string.Empty;
            string string2 = string.Empty;


            List<ListContainer> lstCompressor = new List<ListContainer>();

            List<ModHirerchyMaster> LModHirerchyMaster = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster3 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster2 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster4 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster6 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster5 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster7 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster8 = new List<ModHirerchyMaster>();
            vCount = 0;
            int nCount = 0;
            DataSet ldshirechy = new DataSet();
            string OptionType2 = string.Empty;
            // Each branch subtracts one from OptionType. For example, "4" queries DAL option "3",
            // the level that must already have rows.
            if (OptionType == "1")
            {
                OptionType2 = "0";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }
            else if (OptionType == "2")
            {
                OptionType2 = "1";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }
            else if (OptionType == "3")
            {
                OptionType2 = "2";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }
            else if (OptionType == "4")
            {
                OptionType2 = "3";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }
            else if (OptionType == "5")
            {
                OptionType2 = "4";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }
            else if (OptionType == "6")
            {
                OptionType2 = "5";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
            }


            // The count sits in row 0, column 0 of the second table. If that table has no rows,
            // the indexer throws instead of returning.
            if (ldshirechy != null && ldshirechy.Tables.Count > 1)
            {
                nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
                if (nCount == 0)
                    return true;
            }
            return false;
          
        }

        /// <summary>
        /// Returns the requested hierarchy level, plus its parent level for options "1" to "6",
        /// after confirming that the parent level has rows. RoleButton is set on every path. vCount
        /// comes from the second table of the requested level. For OptionType "3", the role check
        /// uses the generic keys, because "3" has no branch of its own in the role chain.
        /// </summary>
        public clsZipFile GetHierarchyDetails(int? vRecordnumber, bool AllRecords, string OptionType, out int vCount,out String[] RoleButton)
        {
            // Add or Delete keys are chosen by OptionType; "0" uses the national add key. Any
            // value not listed, including "3", falls through to the generic security-key request.
            RoleButton = null; if (OptionType == "0") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("ADD- NATIONAL HIERARCHY MASTER", "NATIONAL HIERARCHY MASTER", "ADD- NATIONAL HIERARCHY MASTER");
            else if (OptionType == "1") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("NATIONAL HIERARCHY MASTER(Delete)", "NATIONAL HIERARCHY MASTER", "NATIONAL HIERARCHY MASTER(Delete)");
            else if (OptionType == "2") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("STATE HIERARCHY MASTER(Add)", "STATE HIERARCHY MASTER", "STATE HIERARCHY MASTER(Add)");
            else if (OptionType == "4") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("STATE HIERARCHY MASTER(Delete)", "STATE HIERARCHY MASTER", "STATE HIERARCHY MASTER(Delete)");
            else if (OptionType == "5") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("CITY HIERARCHY MASTER(Add)", "CITY HIERARCHY MASTER", "CITY HIERARCHY MASTER(Add)");
            else if (OptionType == "6") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("CITY HIERARCHY MASTER(Delete)", "CITY HIERARCHY MASTER", "CITY HIERARCHY MASTER(Delete)");
            else RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("use the following security keys", "use the following security keys", "use the following security keys");

            string MainingHierarchy = string.Empty;
            string string2 = string.Empty;


            List<ListContainer> lstCompressor = new List<ListContainer>();

            List<ModHirerchyMaster> LModHirerchyMaster = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster3 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster2 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster4 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster6 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster5 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster7 = new List<ModHirerchyMaster>();
            List<ModHirerchyMaster> LModHirerchyMaster8 = new List<ModHirerchyMaster>();
            vCount = 0;
            int nCount = 0;
            DataSet ldshirechy = new DataSet();
            string OptionType2 = string.Empty;
            // Each branch loads the parent level, which is OptionType minus one, and reads its
            // count. ldshirechy is kept because its first table becomes the second list in the
            // payload.
            if (OptionType == "1")
            {
                OptionType2 = "0";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }
            else if (OptionType == "2")
            {
                OptionType2 = "1";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }
            else if (OptionType == "3")
            {
                OptionType2 = "2";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }
            else if (OptionType == "4")
            {
                OptionType2 = "3";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }
            else if (OptionType == "5")
            {
                OptionType2 = "4";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }
            else if (OptionType == "6")
            {
                OptionType2 = "5";
                ldshirechy = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, true, OptionType2, "");
                if (ldshirechy != null && ldshirechy.Tables.Count > 1)
                    nCount = Convert.ToInt32(ldshirechy.Tables[1].Rows[0][0]);
            }


            // Any OptionType other than "0" whose parent count is zero throws, and that includes
            // values outside "1" to "6", since nCount stays 0 for them. With OptionType "3" and no
            // level-"2" rows, the message reads "Please add 2 before add another".
            if (OptionType != "0" && nCount == 0)
                throw new Exception("Please add " + OptionType2 + " before add another");
            // Unlike the parent fetch, this one passes the caller's AllRecords and the original
            // OptionType.
            DataSet ldtbl = new dalHirerchymaster(CurrUserObj).GetHierarchyDetails(vRecordnumber, AllRecords, OptionType, "");
            // vCount is updated only when a second table is returned; otherwise it keeps the 0 set
            // above.
            if (ldtbl.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(ldtbl.Tables[1].Rows[0][0]);
            }
            // Only "0" through "6" can reach here because of the check above. Each option packs
            // its own rows first, tagged with OptionType, then the parent rows, tagged with
            // OptionType minus one.
            if (OptionType == "0")
            {
               // Level "0" has no parent, so its payload holds a single list.
               LModHirerchyMaster3 = GetHierarchyDet(ldtbl.Tables[0],"0");

                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster3)
                });
            }
            else if (OptionType == "1")
            {
                LModHirerchyMaster2 = GetHierarchyDet(ldtbl.Tables[0], "1");
               // The parent rows come from the first fetch, ldshirechy, not from the
               // requested-level DataSet.
               LModHirerchyMaster3 = GetHierarchyDet(ldshirechy.Tables[0], "0");
                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster2),
                Compressor.ExeByte(LModHirerchyMaster3)
                });
            }
            else if (OptionType == "2")
            {
                LModHirerchyMaster = GetHierarchyDet(ldtbl.Tables[0], "2");
                LModHirerchyMaster2 = GetHierarchyDet(ldshirechy.Tables[0], "1");

                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster),
                Compressor.ExeByte(LModHirerchyMaster2)
                });
            }
            else if (OptionType == "3")
            {
                LModHirerchyMaster4 = GetHierarchyDet(ldtbl.Tables[0], "3");
                LModHirerchyMaster = GetHierarchyDet(ldshirechy.Tables[0], "2");
                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster4),
                Compressor.ExeByte(LModHirerchyMaster)
                });
            }

            else if (OptionType == "4")
            {
                LModHirerchyMaster7 = GetHierarchyDet(ldtbl.Tables[0], "4");
                LModHirerchyMaster4 = GetHierarchyDet(ldshirechy.Tables[0], "3");

                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster7),
                Compressor.ExeByte(LModHirerchyMaster4)
                });
            }
            else if (OptionType == "5")
            {
                LModHirerchyMaster6 = GetHierarchyDet(ldtbl.Tables[0], "5");
                LModHirerchyMaster7 = GetHierarchyDet(ldshirechy.Tables[0], "4");

                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster6),
                Compressor.ExeByte(LModHirerchyMaster7)
                });
            }
            else if (OptionType == "6")
            {
                LModHirerchyMaster5 = GetHierarchyDet(ldtbl.Tables[0], "6");
                LModHirerchyMaster6 = GetHierarchyDet(ldshirechy.Tables[0], "5");

                lstCompressor = Compressor.AddCollection(new[]
                {
                Compressor.ExeByte(LModHirerchyMaster5),
                Compressor.ExeByte(LModHirerchyMaster6)
                });
            }

            return Compressor.Execute(lstCompressor);

        }


        /// <summary>
        /// Maps every row to a ModHirerchyMaster. Missing columns become "". nFinancialyear is
        /// taken from the current user, not from the table. cOption records which level the row
        /// came from, so rows can be told apart after unpacking. nRowNumber is the zero-based
        /// position in the table; the third row gets 2.
        /// </summary>
        private List<ModHirerchyMaster> GetHierarchyDet(DataTable vDataTable, string cOption)
        {
            List<ModHirerchyMaster> retList = new List<ModHirerchyMaster>();


            if (cOption == "0")
            {
                // Level "0" rows use the same column set as every other level; only the stamped
                // cOption differs.
                retList = vDataTable.Rows.Cast<DataRow>().Select(p => new ModHirerchyMaster()
                {
                    cFirmnumber = vDataTable.Columns.Contains("CFIRMNUMBER") ? String(p["CFIRMNUMBER"], true) : "",
                    nFinancialyear = CurrUserObj.FinancialYear,

                    cNationalheadcode = vDataTable.Columns.Contains("CNATIONALHEADCODE") ? String(p["CNATIONALHEADCODE"], true) : "",

                    cNationalheadname = vDataTable.Columns.Contains("CNATIONALHEADNAME") ? String(p["CNATIONALHEADNAME"], true) : "",
                    cAddress1 = vDataTable.Columns.Contains("CADDRESS1") ? String(p["CADDRESS1"], true) : "",
                    cAddress2 = vDataTable.Columns.Contains("CADDRESS2") ? String(p["CADDRESS2"], true) : "",
                    cAddress3 = vDataTable.Columns.Contains("CADDRESS3") ? String(p["CADDRESS3"], true) : "",
                    cCity = vDataTable.Columns.Contains("CCITY") ? String(p["CCITY"], true) : "",
                    nPincode = vDataTable.Columns.Contains("NPINCODE") ? String(p["NPINCODE"], true) : "",

                    cCountry = vDataTable.Columns.Contains("CCOUNTRY") ? String(p["CCOUNTRY"], true) : "",
                    cState = vDataTable.Columns.Contains("CSTATE") ? String(p["CSTATE"], true) : "",
                    cEmail = vDataTable.Columns.Contains("CEMAIL") ? String(p["CEMAIL"], true) : "",
                    cEmailcc = vDataTable.Columns.Contains("CEMAILCC") ? String(p["CEMAILCC"], true) : "",
                    cEmailbc = vDataTable.Columns.Contains("CEMAILBC") ? String(p["CEMAILBC"], true) : "",
                    cMobile = vDataTable.Columns.Contains("CMOBILE") ? String(p["CMOBILE"], true) : "",

                    cOptionalCode = vDataTable.Columns.Contains("COPTIONALCODE") ? String(p["COPTIONALCODE"], true) : "",
                    cOptionalName = vDataTable.Columns.Contains("COPTIONALNAME") ? String(p["COPTIONALNAME"], true) : "",
                    nRowNumber = vDataTable.Rows.IndexOf(p),
                    cOption = cOption

                }).ToList<ModHirerchyMaster>();




            }
            else
            {
                // Projection for levels "1" and above. The column handling matches the level-"0"
                // branch, so a column added to one branch must also be added to the other to keep
                // them in step.
                retList = vDataTable.Rows.Cast<DataRow>().Select(p => new ModHirerchyMaster()
                {
                    cFirmnumber = vDataTable.Columns.Contains("CFIRMNUMBER") ? String(p["CFIRMNUMBER"], true) : "",
                    nFinancialyear = CurrUserObj.FinancialYear,

                    cNationalheadcode = vDataTable.Columns.Contains("CNATIONALHEADCODE") ? String(p["CNATIONALHEADCODE"], true) : "",

                    cNationalheadname = vDataTable.Columns.Contains("CNATIONALHEADNAME") ? String(p["CNATIONALHEADNAME"], true) : "",
                    cAddress1 = vDataTable.Columns.Contains("CADDRESS1") ? String(p["CADDRESS1"], true) : "",
                    cAddress2 = vDataTable.Columns.Contains("CADDRESS2") ? String(p["CADDRESS2"], true) : "",
                    cAddress3 = vDataTable.Columns.Contains("CADDRESS3") ? String(p["CADDRESS3"], true) : "",
                    cCity = vDataTable.Columns.Contains("CCITY") ? String(p["CCITY"], true) : "",
                    nPincode = vDataTable.Columns.Contains("NPINCODE") ? String(p["NPINCODE"], true) : "",

                    cCountry = vDataTable.Columns.Contains("CCOUNTRY") ? String(p["CCOUNTRY"], true) : "",
                    cState = vDataTable.Columns.Contains("CSTATE") ? String(p["CSTATE"], true) : "",
                    cEmail = vDataTable.Columns.Contains("CEMAIL") ? String(p["CEMAIL"], true) : "",
                    cEmailcc = vDataTable.Columns.Contains("CEMAILCC") ? String(p["CEMAILCC"], true) : "",
                    cEmailbc = vDataTable.Columns.Contains("CEMAILBC") ? String(p["CEMAILBC"], true) : "",
                    cMobile = vDataTable.Columns.Contains("CMOBILE") ? String(p["CMOBILE"], true) : "",

                    cOptionalCode = vDataTable.Columns.Contains("COPTIONALCODE") ? String(p["COPTIONALCODE"], true) : "",
                    cOptionalName = vDataTable.Columns.Contains("COPTIONALNAME") ? String(p["COPTIONALNAME"], true) : "",
                    nRowNumber = vDataTable.Rows.IndexOf(p),
                    cOption = cOption

                }).ToList<ModHirerchyMaster>();




            }



            return retList;
        }
        /// <summary>
        /// Passes both search strings to the DAL. A null or empty result still produces a payload,
        /// holding an empty list.
        /// </summary>
        public clsZipFile HierarchyExcelDet(string tcSearchKey, string tcsubstring)
        {
            DataTable ldtbl = null; List<HirerchyMasterExcelSC> hirerchy = new List<HirerchyMasterExcelSC>();
            ldtbl = new dalHirerchymaster(CurrUserObj).HierarchyExcelDet(tcSearchKey, tcsubstring);
            if (ldtbl != null && ldtbl.Rows.Count > 0) hirerchy = GetHirerchy_Excel(ldtbl);
            return Compressor.Execute(hirerchy);
        }

        /// <summary>
        /// Renames the stored C-prefixed columns to the A-prefixed export fields. Any missing
        /// column, or a null String result, becomes "". NROWNUMBER is read from its column when
        /// present and is 0 otherwise; it is not computed from row position as in GetHierarchyDet.
        /// </summary>
        private List<HirerchyMasterExcelSC> GetHirerchy_Excel(DataTable ldtbl)
         => ldtbl.Rows.Cast<DataRow>().Select(p => new HirerchyMasterExcelSC { ACODE = ldtbl.Columns.Contains("CNATIONALHEADCODE") ? String(p["CNATIONALHEADCODE"], true) ?? "" : "", ANAME = ldtbl.Columns.Contains("CNATIONALHEADNAME") ? String(p["CNATIONALHEADNAME"], true) ?? "" : "", COPTIONALCODE = ldtbl.Columns.Contains("COPTIONALCODE") ? String(p["COPTIONALCODE"], true) ?? "" : "", COPTIONALNAME = ldtbl.Columns.Contains("COPTIONALNAME") ? String(p["COPTIONALNAME"], true) ?? "" : "", AADDRESS1 = ldtbl.Columns.Contains("CADDRESS1") ? String(p["CADDRESS1"], true) ?? "" : "", AADDRESS2 = ldtbl.Columns.Contains("CADDRESS2") ? String(p["CADDRESS2"], true) ?? "" : "", AADDRESS3 = ldtbl.Columns.Contains("CADDRESS3") ? String(p["CADDRESS3"], true) ?? "" : "", ACITY = ldtbl.Columns.Contains("CCITY") ? String(p["CCITY"], true) ?? "" : "", APINCODE = ldtbl.Columns.Contains("NPINCODE") ? String(p["NPINCODE"], true) ?? "" : "", ACOUNTRY = ldtbl.Columns.Contains("CCOUNTRY") ? String(p["CCOUNTRY"], true) ?? "" : "", ASTATE = ldtbl.Columns.Contains("CSTATE") ? String(p["CSTATE"], true) ?? "" : "", AEMAIL = ldtbl.Columns.Contains("CEMAIL") ? String(p["CEMAIL"], true) ?? "" : "", AEMAILCC = ldtbl.Columns.Contains("CEMAILCC") ? String(p["CEMAILCC"], true) ?? "" : "", AEMAILBC = ldtbl.Columns.Contains("CEMAILBC") ? String(p["CEMAILBC"], true) ?? "" : "", AMOBILE = ldtbl.Columns.Contains("CMOBILE") ? String(p["CMOBILE"], true) ?? "" : "", NROWNUMBER = ldtbl.Columns.Contains("NROWNUMBER") ? Int32(p["NROWNUMBER"]) : 0 }).ToList<HirerchyMasterExcelSC>();
        #region State_Gst_Acc
        /// <summary>
        /// Passes the search string to the DAL and compresses the mapped rows; the mapper turns a
        /// null table into an empty list.
        /// </summary>
        public clsZipFile GetStateGstAccDet(string tcMainstring)
        {
            DataTable ldtbl = new DataTable();
            ldtbl = new dalHirerchymaster(CurrUserObj).GetStateGstAccDet(tcMainstring);
            return Compressor.Execute(GetSetupAcconts_Search(ldtbl));
        }

        /// <summary>
        /// The four columns are required; a table missing any of them throws ArgumentException from
        /// the DataRow indexer.
        /// </summary>
        private List<GetSetupAccountsSearch> GetSetupAcconts_Search(DataTable ldtbl)
        {
            List<GetSetupAccountsSearch> retList = new List<GetSetupAccountsSearch>();
            if (ldtbl != null)
            {
                retList = ldtbl.Rows.Cast<DataRow>().Select(p => new GetSetupAccountsSearch()
                {
                    OOWNCODE = String(p["OOWNCODE"], true),
                    FIBSACCT = String(p["FIBSACCT"], true),
                    BRANCHCODE = String(p["BRANCHCODE"], true),
                    TERMINALCODE = String(p["TERMINALCODE"], true)
                }).ToList<GetSetupAccountsSearch>();

            }
            return retList;
        }

        /// <summary>
        /// Passes the model to the DAL and returns its string result unchanged.
        /// </summary>
        public string SaveStateGstAcc(modStateGstAcc param)
        {
            string retString = string.Empty;
            retString = new dalHirerchymaster(CurrUserObj).SaveStateGstAcc(param);
             
            return retString;
        }
        /// <summary>
        /// Logs the call, resolves role buttons only for a new record (RecordNum null), then loads
        /// the account rows. tcOptionName picks the row shape: "SAVE" maps commodity and exchange
        /// columns; any other value maps the account rows with their GST type label. tcOptionType
        /// appears only in the log text.
        /// </summary>
        public clsZipFile GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionType, string tcOptionName, out int vcount,out String[] RoleButton)
        {
            string logMessage = "Inside Method tcOptionType : " + tcOptionType + " -  GetStateAccDetails";

            // The numeric code and the literal arguments are passed to OptionHistory as they are.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("BLL", logMessage, 2720, "STATE/GST A/C MASTER", "", "", 0, true, 1);

            List<modStateGstAcc> hirerchy = new List<modStateGstAcc>();
            // When RecordNum has a value, RoleButton stays null. "SAVE" requests the Save key with
            // an empty second argument; every other option name requests the Delete keys.
            RoleButton = null; if (RecordNum == null)
            {
                if (tcOptionName == "SAVE") RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("STATE/GST A/C MASTER(Save)", "", "STATE/GST A/C MASTER(Save)");
                else RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("STATE/GST A/C MASTER(Delete)", "STATE/GST A/C MASTER", "STATE/GST A/C MASTER(Delete)");
            }
                // The DAL fills vcount first; the second-table count below overrides it when
                // present.
                DataSet ldtbl = new dalHirerchymaster(CurrUserObj).GetStateAccDetails(RecordNum, AllRecords, tcOptionName, out vcount);
            if (ldtbl.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ldtbl.Tables[1].Rows[0][0]);
            }
            // An empty first table throws "Data is incorrect" rather than returning an empty
            // payload. For this reason the mappers below are only ever called with at least one
            // row.
            if (ldtbl.Tables[0] != null && ldtbl.Tables[0].Rows.Count>0)
            {
                if (tcOptionName == "SAVE")
                {
                    hirerchy = GetStateGstAcc_Search(ldtbl.Tables[0]);
                }
                else
                {
                    hirerchy = GetStateGstAcc_Save(ldtbl.Tables[0]);
                }
            }
            else
                throw new Exception("Data is incorrect");

            return Compressor.Execute(hirerchy);
        }

        /// <summary>
        /// Returns null for a table with no rows; otherwise it maps only CCOMMODITYITEM and
        /// CEXCHANGECODE into each model.
        /// </summary>
        private List<modStateGstAcc> GetStateGstAcc_Search(DataTable ldtbl)
        {
            List<modStateGstAcc> retList = new List<modStateGstAcc>();
            if (ldtbl.Rows.Count == 0)
            {
                retList = null; return null;
            }
            else
            {
                retList = ldtbl.Rows.Cast<DataRow>().Select(p => new modStateGstAcc()
                {
                    CCOMMODITYITEM = String(p["CCOMMODITYITEM"], true),
                    CEXCHANGECODE = String(p["CEXCHANGECODE"], true)
                }).ToList<modStateGstAcc>();
                return retList;

            }
        }

        /// <summary>
        /// Maps each account row and derives cAccType from NACCTYPE: 0 gives OLD, 1 CGST, 2 SGST, 3
        /// CGST3, 4 SGST3, 5 IGST3, 6 IGST, and anything else ALL. For example, 5 gives "IGST3" and
        /// 9 gives "ALL". Convert.ToInt32 throws on a DBNull NFINANCIALYEAR or NACCTYPE. A table
        /// with no rows returns null.
        /// </summary>
        private List<modStateGstAcc> GetStateGstAcc_Save(DataTable ldtbl)
        {
            List<modStateGstAcc> retList = new List<modStateGstAcc>();
            if (ldtbl.Rows.Count == 0)
            {
                retList = null; return null;
            }
            else
            {
                retList = ldtbl.Rows.Cast<DataRow>().Select(p => new modStateGstAcc()
                {
                    cFirmnumber = String(p["CFIRMNUMBER"], true)
                    , nFinancialyear = Convert.ToInt32(p["NFINANCIALYEAR"])
                                        , cAccCode = String(p["CACCCODE"], true),
                    cState = String(p["CSTATE"], true),
                        nAccType = Convert.ToInt32(p["NACCTYPE"])
                        , cAccType = Convert.ToInt32(p["NACCTYPE"]) == 0 ? "OLD" : (Convert.ToInt32(p["NACCTYPE"]) == 1 ? "CGST" : (Convert.ToInt32(p["NACCTYPE"]) == 2 ? "SGST" : (Convert.ToInt32(p["NACCTYPE"]) == 3 ? "CGST3" : (Convert.ToInt32(p["NACCTYPE"]) == 4 ? "SGST3" : (Convert.ToInt32(p["NACCTYPE"]) == 5 ? "IGST3" : (Convert.ToInt32(p["NACCTYPE"]) == 6 ? "IGST" : "ALL"))))))
                        , NROWNUMBER = Int32(p["NROWNUMBER"])
                }).ToList<modStateGstAcc>();
                return retList;

            }
        }
        #endregion
    }
}
