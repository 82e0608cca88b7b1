/*
 * Serves the branch master screen by turning data-layer results about branches into packed list
 * containers for the caller. Each public method builds data-layer objects around the user passed
 * to the constructor, maps the returned DataTables into model lists, serializes each list with
 * Compressor.ExeByte and wraps the set with Compressor.Execute. The read path records an
 * option-history entry, then loads branch rows and the segment activation rows of the first
 * branch. The details path loads role buttons and many lookup lists. The update path saves through
 * the data layer and turns an error result into an exception; the caller unpacks containers by
 * position, so the order of adding lists is part of the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using Model;
using DAL;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace BLL
{
    /// <summary>
    /// Business layer class for branch master records; it keeps no state besides the current user.
    /// </summary>
    public class bllBranchMaster : BllDisposable
    {

        #region Constructor Region
        /// <summary>
        /// The user is kept so every data-layer object this class creates runs on behalf of the
        /// same user.
        /// </summary>
        public bllBranchMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region :- Properties -:
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region :- Methods Region -:
        #region :- GetBranchMasterView -:
        /// <summary>
        /// Returns the branch rows and, when any exist, the segment activation rows of the first
        /// branch, as two packed containers. vCount is first set by the data layer and may be
        /// replaced below.
        /// </summary>
        public clsZipFile GetBranchMasterView(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, bool SearchRecord, string lcOownCode)
        {

            string lcProcParameter = "Option Type: " + tcOptionType + Environment.NewLine;
            string lcProcedure = "LDADDUPDT.PcGentBranchMaster_Read";
            int liTranNo = 1844;
            // The option history entry is written before the read, so the call is logged even if
            // the read later fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcProcedure, lcProcParameter, liTranNo, "", "", "", 0, true, 1);

            DataSet dsBranchMaster = new dalBranchMaster(CurrUserObj).GetBranchMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);
            // When the procedure returns a second table, its first cell holds the count that
            // replaces the out value; for example a second table whose first cell is 250 sets
            // vCount to 250.
            if (dsBranchMaster.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(dsBranchMaster.Tables[1].Rows[0][0]);
            }

            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            // The branch list is mapped straight from table 0, so an empty table gives an empty
            // list.
            List<BranchMasterSC> BranchMasterList = FillBranchMasterSC(dsBranchMaster.Tables[0]);
            List<getSegmentActivation> SegmentActivationList = null;
            // Segment activation is looked up only when at least one branch row exists; otherwise
            // SegmentActivationList stays null and that null list is packed in its place.
            if (dsBranchMaster != null && dsBranchMaster.Tables[0] != null && dsBranchMaster.Tables[0].Rows.Count > 0)
            {
                // Only the first row's branch code is used, so with several rows the activation
                // list covers that one branch. With code B01 the parameter becomes "BRANCHCODE B01
                // " including the trailing space.
                string cFilter = Convert.ToString(dsBranchMaster.Tables[0].Rows[0]["icbranchcode"]);
                string lcParm = "BRANCHCODE " + cFilter + " ";

                DataTable dtSegmentActivation = new dalBranchMaster(CurrUserObj).GetBranchSegmentActivation(0, 1, "809,810,", "ERR,PRINT,", lcParm, "");

                // The record number column is renamed before mapping so the activation rows carry
                // it under the nbranchactcode name.
                if (dtSegmentActivation != null && dtSegmentActivation.Columns.Contains("RECORDNO"))
                    dtSegmentActivation.Columns["RECORDNO"].ColumnName = "nbranchactcode";

                SegmentActivationList = bllCommon.FillSegmentActivationSC(dtSegmentActivation);

            }
            // Container 0 is the branch list and container 1 the activation list; the caller reads
            // them in this order.
            lstContainer = Compressor.AddCollection(Compressor.ExeByte(BranchMasterList), Compressor.ExeByte(SegmentActivationList));
            return Compressor.Execute<List<Model.ListContainer>>(lstContainer);
        }



        /// <summary>
        /// Maps each row to one BranchMasterSC by column name; a column missing from the table
        /// makes the DataRow indexer throw. NDEFAULTCODE is 1 only when icdefaultcode is "1", and
        /// NACTIVE is 1 only when icbranchactive is exactly "Yes", so "YES" or "1" gives 0.
        /// COPENDATE and CCLOSEDATE hold the dates as day, month and four-digit year joined by
        /// dashes.
        /// </summary>
        private List<BranchMasterSC> FillBranchMasterSC(DataTable dt)
        {
            List<BranchMasterSC> objList = null;
            objList = dt.Rows.Cast<DataRow>().Select(dr => new BranchMasterSC()
            {

                BRANCHCODE = bllBase.String(dr["icbranchcode"], true),
                BRANCHNAME = bllBase.String(dr["icbranchname"], true),
                DEFAULTCODE = bllBase.String(dr["icdefaultcode"], true),
                NDEFAULTCODE = bllBase.String(dr["icdefaultcode"], true) == "1" ? 1 : 0,
                //page 1
                EMAIL = bllBase.String(dr["icemail"], true),
                FTPDIR = bllBase.String(dr["icftpdir"], true),
                AUTHSIGN1 = bllBase.String(dr["icauthsign1"], true),
                AUTHSIGN2 = bllBase.String(dr["icauthsign2"], true),
                ADDRESS1 = bllBase.String(dr["icaddress1"], true),
                ADDRESS2 = bllBase.String(dr["icaddress2"], true),
                ADDRESS3 = bllBase.String(dr["icaddress3"], true),
                CTCLBRANCHCODE = bllBase.String(dr["icctclbranchcode"], true),
                CTCLDEALERCODE = bllBase.String(dr["icctcldealercode"], true),
                CFOFRONTCODE = bllBase.String(dr["icFoFrontCode"], true),
                CCURFRONTCODE = bllBase.String(dr["icCurFrontCode"], true),
                CROCODE = bllBase.String(dr["icrocode"], true),
                ACTIVE = bllBase.String(dr["icbranchactive"], true),
                NACTIVE = bllBase.String(dr["icbranchactive"], true) == "Yes" ? 1 : 0,
                TEL1 = bllBase.String(dr["ictelephone1"], true),
                BRANCHTYPE = bllBase.String(dr["icbranchtype"], true),
                BRANCHSUBTYPE = bllBase.String(dr["icsubbranchtype"], true),
                CONTACTPERSON = bllBase.String(dr["iccontactperson"], true),
                OPENDATE = bllBase.DateTime(dr["idopendate"]),
                CLOSEDATE = bllBase.DateTime(dr["idclosedate"]),
                COPENDATE = bllBase.String(bllBase.DateTime(dr["idopendate"]).ToString("dd-MM-yyyy"), true),
                CCLOSEDATE = bllBase.String(bllBase.DateTime(dr["idclosedate"]).ToString("dd-MM-yyyy"), true),
                HDFCPRINTLOCATION = bllBase.String(dr["ichdfcprintlocation"], true),
                UTIPRINTLOCATION = bllBase.String(dr["icutiprintlocation"], true),
                SCBPRINTLOCATION = bllBase.String(dr["icscbprintlocation"], true),
                CITIPRINTLOCATION = bllBase.String(dr["iccitiprintlocation"], true),
                ICICIPRINTLOCATION = bllBase.String(dr["iciciciprintlocation"], true),
                IDBIPRINTLOCATION = bllBase.String(dr["icidbiprintlocation"], true),
                YESPRINTLOCATION = bllBase.String(dr["icyesbankprintlocation"], true),
                MOBILENO = bllBase.String(dr["icmobileno"], true),
                CTCLIPADDRESS = bllBase.String(dr["icctclipaddress"], true),
                CSERVICEBRANCH = bllBase.String(dr["icservicebranch"], true),
                CPRINTBRANCH = bllBase.String(dr["icPrintBranch"], true),
                NNOOFCOPIES = bllBase.Double(dr["innoofcopies"]),

                Ccity = bllBase.String(dr["icbranchcity"], true),
                NPINCODE = bllBase.Double(dr["inbranchpincode"]),
                Cstate = bllBase.String(dr["icbranchstate"], true),
                Ccountry = bllBase.String(dr["icbranchcountry"], true),

                cPanno = bllBase.String(dr["icPannumber"], true),
                cApregistrationno = bllBase.String(dr["icApregistrationno"],true),
                CKOTAKPRINTLOCATION = bllBase.String(dr["ickotakprintlocation"], true),

                CLOCATIONCODE = BLLConverter.GetString(dr, "iclocationcode"),
                NLOCCODE = BLLConverter.GetDouble(dr, "inloccode")

            }).ToList();
            return objList;
        }

        #endregion

        #region :- GetBranchMasterDetails -:
        /// <summary>
        /// Builds every lookup list the branch master form needs and returns them packed, or
        /// returns null when the data layer yields one table or fewer. RoleButton is filled before
        /// that check, so the caller gets the allowed actions even when null is returned.
        /// </summary>
        public clsZipFile GetBranchMasterDetails(string OptionType, out string[] RoleButton)
        {

            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("A,E,P,V,", "ALLOWBRANCHMASTER", "699,");
            DataTable dt = null;
            bllCommon ObjbllCommon = new bllCommon();
            DataSet dsBranchMasterDetails = new dalBranchMaster(CurrUserObj).GetBranchMasterDetails();
            if (dsBranchMasterDetails.Tables.Count > 1)
            {
                // The detail tables are read by fixed position 0 to 7: country, state, city,
                // branch type, branch subtype, branch codes, location description and location
                // list, so the procedure's table order decides what each list holds.
                List<Model.GetEpayLookup> CountryList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[0]);
                List<Model.GetEpayLookup> StateList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[1]);
                List<Model.GetEpayLookup> CityList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[2]);
                List<Model.GetEpayLookup> BranchTypeList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[3]);
                List<Model.GetEpayLookup> BranchSubTypeList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[4]);
                List<Model.GetEpayLookup> dtbranchCodes = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[5]);
                List<Model.GetEpayLookup> dtlocationdesc = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[6]);
                List<Model.GetEpayLookup> dtlocationList = ObjbllCommon.FillGetEpayLookupSC(dsBranchMasterDetails.Tables[7]);

                List<Model.getCityStateLookupSC> dtCountry = new List<Model.getCityStateLookupSC>();
                List<Model.getCityStateLookupSC> dtState = new List<Model.getCityStateLookupSC>();
                List<Model.getCityStateLookupSC> dtCity = new List<Model.getCityStateLookupSC>();

                // These country, state and city lists come from the client information data layer
                // rather than the branch procedure and are mapped with FillCityStateLookupSC.
                dt = new dalClientInformation(CurrUserObj).CountryLookupDetail();
                dtCountry = FillCityStateLookupSC(dt);
                dt = new dalClientInformation(CurrUserObj).StateLookupDetail();
                dtState = FillCityStateLookupSC(dt);
                dt = new dalClientInformation(CurrUserObj).CityLookupDetail(28);
                dtCity = FillCityStateLookupSC(dt);
                // Data mode 1 with empty code, group and date strings is passed to the region,
                // Ctclipgroup and branch lookups below.
                int tnDataMode = 1;
                int tnDetailIndex = 0;
                string tccode = string.Empty;
                string tngroupcode = string.Empty;
                string tnDate = string.Empty;
                ////to bind Findmaster List
                string tcModuleCode = "ALDERIA";

                dt = new dalLDClassLibrary(CurrUserObj).GetRegionmaster(tnDataMode, tnDetailIndex, tngroupcode, tccode, tnDate);
                List<Model.GetRegionMaster> lstRegionmaster = bllCommon.FillGetRegionMasterSC(dt);

                dt = new dalLDClassLibrary(CurrUserObj).GetCtclipgroup(tnDataMode, tnDetailIndex, tngroupcode, tccode, tnDate);
                List<Model.GetCtclipgroup> lstCtcliGroup = bllCommon.FillGetCtclipgroupSC(dt);


                tnDataMode = 1;
                dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnDataMode, tnDetailIndex, string.Empty, tccode, tnDate, tcModuleCode);
                List<Model.GetBranchMaster> lstBranchMaster = bllCommon.FillGetBranchMasterSC(dt);


                List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
                // The fourteen entries keep this exact order: the seven lookup lists from tables 0
                // to 6, region master, Ctclipgroup, branch master, the three client information
                // lists, and the location list from table 7 last.
                lstContainer = Compressor.AddCollection(Compressor.ExeByte(CountryList), Compressor.ExeByte(StateList), Compressor.ExeByte(CityList), Compressor.ExeByte(BranchTypeList), Compressor.ExeByte(BranchSubTypeList),
                    Compressor.ExeByte(dtbranchCodes), Compressor.ExeByte(dtlocationdesc),
                Compressor.ExeByte(lstRegionmaster), Compressor.ExeByte(lstCtcliGroup), Compressor.ExeByte(lstBranchMaster), Compressor.ExeByte(dtCountry), Compressor.ExeByte(dtState), Compressor.ExeByte(dtCity), Compressor.ExeByte(dtlocationList)
                );

                // Only for option type BM are two more entries appended, giving sixteen: the
                // series master list, then the narration list.
                if (OptionType == "BM")
                {
                    // The series lookup gets code AE; the code is cleared again before the
                    // narration lookup, so that call receives an empty code.
                    tccode = "AE";
                    dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(tnDataMode, tnDetailIndex, string.Empty, tccode, tnDate, tcModuleCode);
                    List<Model.getSeriesmaster> lstSeriesmaster = bllCommon.FillgetSeriesmasterSC(dt);

                    tnDataMode = 1;
                    tccode = "";
                    dt = new DataTable();

                    dt = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(tnDataMode, tnDetailIndex, string.Empty, tccode, tnDate, tcModuleCode);


                    lstContainer.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(lstSeriesmaster) });
                    lstContainer.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(bllCommon.FillgetNarrationmasterSC(dt)) });
                }
                return Compressor.Execute<List<Model.ListContainer>>(lstContainer);
            }
            else
                return null;

        }

        /// <summary>
        /// Never returns null: a null table gives an empty list. Ccountry25 holds the country cut
        /// to at most 25 characters, so a 30-character name keeps its first 25 and a 10-character
        /// name is unchanged.
        /// </summary>
        private List<Model.getCityStateLookupSC> FillCityStateLookupSC(DataTable dt)
        {
            List<Model.getCityStateLookupSC> objList = new List<Model.getCityStateLookupSC>();
            if (dt != null)
            {
                objList = dt.Rows.Cast<DataRow>().Select(dr => new Model.getCityStateLookupSC()
                {
                    Ccountry = bllBase.String(dr["CCOUNTRY"], true) ?? "",
                    Ccountry25 = dt.Columns.Contains("CCOUNTRY") ? Left(bllBase.String(dr["CCOUNTRY"], true), 25) ?? "" : "",
                    Cstate = bllBase.String(dr["CSTATE"], true) ?? "",
                    Ccity = bllBase.String(dr["CCITY"], true) ?? ""
                }).ToList();
            }
            return objList;
        }

        /// <summary>
        /// Returns the first length characters, or the whole string when it is not longer; str must
        /// not be null because Length is read directly.
        /// </summary>
        private string Left(string str, int length)
        {
            if (str.Length > length)
                return str.Substring(0, length);
            return str;

        }
        #endregion

        #region :- GetBranchMasterUpdate -:
        /// <summary>
        /// Saves the branch through the data layer and returns the message found in its result. A
        /// result of exactly "YES" skips the error check and returns an empty message; any other
        /// result goes to ErrorHelper.HasError, and when that reports an error its message is
        /// thrown as an Exception, so nothing after it runs.
        /// </summary>
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction)
        {
            string For18lac = new dalBranchMaster(CurrUserObj).GetBranchMasterUpdate(vBranchMasterParam, UserAction);
            string vMessage = string.Empty;
            if (For18lac != "YES" && ErrorHelper.HasError(For18lac, out vMessage))
            {
                throw new Exception(vMessage);
            }
            // This extra step runs only after a save that did not throw, and only when the current
            // user's lcLicVal equals PCLIN2.
            if (CurrUserObj.lcLicVal == "PCLIN2")
                LicensesColleges(vBranchMasterParam);
            return vMessage;
        }

        private void LicensesColleges(BranchMasterParam vBranchMasterParam)
        {
            
        }
        #endregion
        #endregion
    }
}
