/*
 * Loads one client's contract STP settings for the current user and returns them as one compressed
 * package. It also offers a single-record detail lookup that returns JSON text.
 * GetContractSTPDetails fetches the role buttons first, then the settings rows from the data
 * layer. Only when at least one settings row exists does it use the first column of the first row
 * as the key to fetch the per-exchange grid rows. The private mappers turn both tables into model
 * lists, falling back to empty strings or zero when a column is absent, and Compressor serializes
 * and packs the two lists together.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DAL;
using Model;
namespace BLL
{
    /// <summary>
    /// Holds the calling user so that every data-layer call made here runs under the same user. The
    /// base class supplies the disposal behaviour.
    /// </summary>
    public class bllContractSTPSetting : BllDisposable
    {
       /// <summary>
       /// The user object is stored as given and reused for the role check and for each data-layer
       /// request. Nothing here checks it for null.
       /// </summary>
       public bllContractSTPSetting(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private and set only in the constructor, so the user stays the same for the life of the
        /// instance.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Returns a package built from two lists, the contract settings and the grid rows, and
        /// passes out the role buttons and a count. vRecordnumber, AllRecords and cclientcode go to
        /// the data layer unchanged. An exception from the data layer, the mappers or Compressor is
        /// rethrown to the caller, so callers see data-access failures directly.
        /// </summary>
        public clsZipFile GetContractSTPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            try
            {
                RoleButton = null;
                // The role check uses the fixed key "103_20_1" with empty outer arguments. The
                // buttons returned therefore depend on the current user's rights for that key, not
                // on the client being requested.
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("", "103_20_1", "");
                List<ListContainer> oList = new List<ListContainer>();

                // One call both reads the settings and fills vCount. Table 0 of the returned set
                // is the only table this method reads.
                DataSet oDsGetContractSTP = new dalContractSTPSetting(CurrUserObj).GetContractSTPSetting(vRecordnumber, AllRecords, cclientcode, out vCount);
                vCount = 0;
                // The settings table is mapped even when it has no rows, which gives an empty list
                // rather than null. The package built below therefore always has a settings list
                // to serialize.
                List<getContractSTPSetting> oLcontract = PopulateGetContract(oDsGetContractSTP.Tables[0]);
             
                DataSet oDsContractSTPGrid = new DataSet();
                // The grid list starts out empty, so when no settings row exists an empty grid
                // list is still packed alongside the settings.
                List<getContractSTPGrid> olContractSTPGrid = new List<getContractSTPGrid>();
                // The grid is fetched only when settings exist. With zero rows, no second
                // data-layer call is made.
                if (oDsGetContractSTP.Tables[0].Rows.Count > 0)
                {
                    
                    // The grid key is ItemArray[0] of the first row, converted with ToString, so
                    // it depends on the column order of the settings result. If another column
                    // were moved to the front, the grid would be fetched for a different value.
                    // Rows after the first have no effect on the grid. Example: if the first row
                    // begins with 42, the grid is requested for "42".
                    oDsContractSTPGrid = new dalContractSTPSetting(CurrUserObj).GetContactSTPGrid(oDsGetContractSTP.Tables[0].Rows[0].ItemArray[0].ToString());
                    // Only table 0 of the grid set is mapped. Any further tables the data layer
                    // returns are ignored.
                    olContractSTPGrid = PopulateGetContractSTP(oDsContractSTPGrid.Tables[0]);
                }
                
                
                // Each list is turned into bytes by ExeByte with an empty string argument. The
                // settings bytes are passed first and the grid bytes second into the combined
                // container list.
                oList = Compressor.AddCollection(
                Compressor.ExeByte<List<getContractSTPSetting>>(oLcontract, ""),
                Compressor.ExeByte<List<getContractSTPGrid>>(olContractSTPGrid, ""));
               
                // The container list goes to Compressor.Execute with the flags true and false, and
                // its result is returned as it is.
                return Compressor.Execute<List<ListContainer>>(oList, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches one detail record through the data layer and returns it as JSON text. It throws
        /// instead when the data layer's reply is judged an error.
        /// </summary>
        public string GetContractStpDetails(ClientContractSTPParam vAddressParam)
        {
            // The data layer returns a string that is either the marker "ACT" or text for
            // ErrorHelper to inspect.
            var result = new dalContractSTPSetting(CurrUserObj).GetContractSTPDetail(vAddressParam);
            string jsonResult = string.Empty;
            // The && short-circuits. When the result is "ACT", HasError is not called and
            // jsonResult stays string.Empty. For any other result, HasError fills jsonResult; if
            // it reports an error, that text becomes the exception message.
            if (result != "ACT" && ErrorHelper.HasError(result, out jsonResult))
            {
                throw (new Exception(jsonResult));
            }
            // Example: a result of "ACT" returns "". A result for which HasError returns false
            // returns whatever HasError wrote into jsonResult.
            return jsonResult;
        }

        #region Mappers
        /// <summary>
        /// Turns each row of the settings table into one model object, in row order. Every string
        /// field checks Columns.Contains first, so a missing column yields "" instead of throwing.
        /// This lets the same mapper read result sets that lack some columns. bllBase.String
        /// converts the values that are present.
        /// </summary>
        private List<getContractSTPSetting> PopulateGetContract(DataTable dtContractSTP)
        {
            // nFreezeaccount is the only field here without a Columns.Contains guard. It reads the
            // column through BLLConverter.GetInt16 and is true only when the value is exactly 1.
            // Example: 0, 2 or -1 all give false.
            List<getContractSTPSetting> oLcontract = (from oRow in dtContractSTP.Rows.Cast<DataRow>()
                                                      select new getContractSTPSetting()
                                                      {
                                                          // The property names here do not always match the
                                                          // column names, so map by the column string when
                                                          // changing fields.
                                                          CFIRMNUMBER = dtContractSTP.Columns.Contains("idcfirmNumber")
                                                          ? bllBase.String(oRow["idcfirmNumber"]) : "",
                                                          CLIENTNAME = dtContractSTP.Columns.Contains("icclientname")
                                                          ? bllBase.String(oRow["icclientname"]) : "",
                                                          CLIENTCODE = dtContractSTP.Columns.Contains("icOnwnCode")
                                                          ? bllBase.String(oRow["icOnwnCode"]) : "",
                                                          CTERMINAL = dtContractSTP.Columns.Contains("ictermcode")
                                                          ? bllBase.String(oRow["ictermcode"]) : "",
                                                          OWNTRADINGAC = dtContractSTP.Columns.Contains("ictradeownac")
                                                          ? bllBase.String(oRow["ictradeownac"]) : "",
                                                          INSTCLIENT = dtContractSTP.Columns.Contains("icinstclient")
                                                          ? bllBase.String(oRow["icinstclient"]) : "",
                                                          FIICLIENT = dtContractSTP.Columns.Contains("icfiiclient")
                                                          ? bllBase.String(oRow["icfiiclient"]) : "",
                                                          WAREHOUSINGCLIENT = dtContractSTP.Columns.Contains("icwarehouseclient")
                                                          ? bllBase.String(oRow["icwarehouseclient"]) : "",
                                                          TURNOVERTAX = dtContractSTP.Columns.Contains("icturnovertax")
                                                          ? bllBase.String(oRow["icturnovertax"]) : "",
                                                          SERVICETAX = dtContractSTP.Columns.Contains("icservicetax")
                                                          ? bllBase.String(oRow["icservicetax"]) : "",
                                                          STAMPCHARGES = dtContractSTP.Columns.Contains("icstampcharges")
                                                          ? bllBase.String(oRow["icstampcharges"]) : "",
                                                          OTHERCHARGES = dtContractSTP.Columns.Contains("icothercharges")
                                                          ? bllBase.String(oRow["icothercharges"]) : "",
                                                          STTTAXES = dtContractSTP.Columns.Contains("icsttaxes")
                                                          ? bllBase.String(oRow["icsttaxes"]) : "",
                                                          LINE1 = dtContractSTP.Columns.Contains("iclien1")
                                                          ? bllBase.String(oRow["iclien1"]) : "",
                                                          LINE2 = dtContractSTP.Columns.Contains("iclien2")
                                                          ? bllBase.String(oRow["iclien2"]) : "",
                                                          LINE3 = dtContractSTP.Columns.Contains("iclien3")
                                                          ? bllBase.String(oRow["iclien3"]) : "",
                                                          LINE4 = dtContractSTP.Columns.Contains("iclien4")
                                                          ? bllBase.String(oRow["iclien4"]) : "",
                                                          LINE5 = dtContractSTP.Columns.Contains("iclien5")
                                                          ? bllBase.String(oRow["iclien5"]) : "",
                                                          STPPROVIDER = dtContractSTP.Columns.Contains("icstpprovider")
                                                          ? bllBase.String(oRow["icstpprovider"]) : "",
                                                          CLIENTEXCHCD = dtContractSTP.Columns.Contains("icexchcode")
                                                          ? bllBase.String(oRow["icexchcode"]) : "",
                                                          FUNDSMANGERCODE = dtContractSTP.Columns.Contains("icfundmgrcode")
                                                          ? bllBase.String(oRow["icfundmgrcode"]) : "",
                                                          CUSTODIANSEBI = dtContractSTP.Columns.Contains("iccustodiansebi")
                                                          ? bllBase.String(oRow["iccustodiansebi"]) : "",
                                                          BSECUSTODIAN = dtContractSTP.Columns.Contains("icbsecustodian")
                                                          ? bllBase.String(oRow["icbsecustodian"]) : "",
                                                          NSECUSTODIAN = dtContractSTP.Columns.Contains("icnsecustodian")
                                                          ? bllBase.String(oRow["icnsecustodian"]) : "",
                                                          BSEFOCUSTODIAN = dtContractSTP.Columns.Contains("icbsefocustodian")
                                                          ? bllBase.String(oRow["icbsefocustodian"]) : "",
                                                          NSEFOCUSTODIAN = dtContractSTP.Columns.Contains("icnsefocustodian")
                                                          ? bllBase.String(oRow["icnsefocustodian"]) : "",
                                                          MCXCASHCUSTODIAN = dtContractSTP.Columns.Contains("icmcxcashcustodian")
                                                          ? bllBase.String(oRow["icmcxcashcustodian"]) : "",
                                                          MCXFOCUSTODIAN = dtContractSTP.Columns.Contains("icmcxfocustodian")
                                                          ? bllBase.String(oRow["icmcxfocustodian"]) : "",
                                                          CPRINTBRANCHCONTRACT = dtContractSTP.Columns.Contains("icprintcontract")
                                                          ? bllBase.String(oRow["icprintcontract"]) : "",
                                                          CPRINTBRANCHBILL = dtContractSTP.Columns.Contains("icprintbill")
                                                          ? bllBase.String(oRow["icprintbill"]) : "",
                                                          CONTDELIVERY = dtContractSTP.Columns.Contains("iccontractdel")
                                                          ? bllBase.String(oRow["iccontractdel"]) : "",
                                                          CBANKCODE = dtContractSTP.Columns.Contains("icbankcode")
                                                          ? bllBase.String(oRow["icbankcode"]) : "",
                                                          CTAXINCL = dtContractSTP.Columns.Contains("ictaxincl")
                                                          ? bllBase.String(oRow["ictaxincl"]) : "",
                                                          CSBIREGISTRATION = dtContractSTP.Columns.Contains("icsebregino")
                                                          ? bllBase.String(oRow["icsebregino"]) : "",
                                                          INSTPAGEBREAK = dtContractSTP.Columns.Contains("icinstpagebreak")
                                                          ? bllBase.String(oRow["icinstpagebreak"]) : "",
                                                          NSECURRCUSTODIAN = dtContractSTP.Columns.Contains("cnsecurrcustodiancode")
                                                          ? bllBase.String(oRow["cnsecurrcustodiancode"]) : "",
                                                          BSECURRCUSTODIAN = dtContractSTP.Columns.Contains("cbsecurrcustodiancode")
                                                          ? bllBase.String(oRow["cbsecurrcustodiancode"]) : "",
                                                          nFreezeaccount = (BLLConverter.GetInt16(oRow, "nfreezeaccount") == 1)
                                                      }).ToList();

            // The list is empty, not null, when the table has no rows.
            return oLcontract;
        }
        /// <summary>
        /// Maps the per-exchange grid table the same way, one object per row. String columns
        /// default to "" and the plan id defaults to 0. The two fields passed through
        /// ConvertNullMarginValue default to the text "0" when their columns are absent.
        /// </summary>
        private List<getContractSTPGrid> PopulateGetContractSTP(DataTable dtContractSTP)
        {
            // The three base-or-floor fields use BLLConverter.GetString without a Columns.Contains
            // check, unlike the fields around them. How an absent column is handled for those
            // three is left to that helper.
            List<getContractSTPGrid> olContractSTPGrid = (from oRow in dtContractSTP.Rows.Cast<DataRow>()
                                                          select new getContractSTPGrid()
                                                          {
                                                              // GRNNINTRAZEROBROK and GRNNORDMINPERCENTAGE first
                                                              // read their column as an int through bllBase.Int32,
                                                              // then pass it to ConvertNullMarginValue together
                                                              // with the row. Those two fields therefore hold only
                                                              // the text "1" or "0", never the stored number
                                                              // itself.
                                                              GREXCHANGE = dtContractSTP.Columns.Contains("cexchangename")
                                                                ? bllBase.String(oRow["cexchangename"]) : "",
                                                              GRPRINTCONT = dtContractSTP.Columns.Contains("cprintandconv")
                                                                ? bllBase.String(oRow["cprintandconv"]) : "",
                                                              GRSCRIPCONT = dtContractSTP.Columns.Contains("crptscripconf")
                                                                ? bllBase.String(oRow["crptscripconf"]) : "",
                                                              GRORDCONT = dtContractSTP.Columns.Contains("corderregcont")
                                                                ? bllBase.String(oRow["corderregcont"]) : "",
                                                              GRTRDCONT = dtContractSTP.Columns.Contains("ctradereg")
                                                                ? bllBase.String(oRow["ctradereg"]) : "",
                                                              GRMKT4DIGIT = dtContractSTP.Columns.Contains("cmkt_4_digit")
                                                                ? bllBase.String(oRow["cmkt_4_digit"]) : "",
                                                              GRNET4DIGIT = dtContractSTP.Columns.Contains("cnet_4_digit")
                                                                ? bllBase.String(oRow["cnet_4_digit"]) : "",
                                                              GRBROK2DIGIT = dtContractSTP.Columns.Contains("cbrkc_2_digit")
                                                                ? bllBase.String(oRow["cbrkc_2_digit"]) : "",
                                                              GRBROKID = dtContractSTP.Columns.Contains("cbrokid")
                                                                ? bllBase.String(oRow["cbrokid"]) : "",
                                                              GRINCRMKT = dtContractSTP.Columns.Contains("cincr_mkt")
                                                                ? bllBase.String(oRow["cincr_mkt"]) : "",
                                                              GRINCRNET = dtContractSTP.Columns.Contains("cincr_net")
                                                                ? bllBase.String(oRow["cincr_net"]) : "",
                                                              GRINCLSTT = dtContractSTP.Columns.Contains("cincl_stt")
                                                                ? bllBase.String(oRow["cincl_stt"]) : "",
                                                              GRINCLSTAX = dtContractSTP.Columns.Contains("cincl_service_tax")
                                                                ? bllBase.String(oRow["cincl_service_tax"]) : "",
                                                              GRINCLSTAMP = dtContractSTP.Columns.Contains("cincl_stamp")
                                                                ? bllBase.String(oRow["cincl_stamp"]) : "",
                                                              GRINCLTT = dtContractSTP.Columns.Contains("cincl_tu_tax")
                                                                ? bllBase.String(oRow["cincl_tu_tax"]) : "",
                                                              csdoNiftybaseorfloor = BLLConverter.GetString(oRow, "cnifty_baseorfloor"),
                                                              csdoBankbaseorfloor = BLLConverter.GetString(oRow, "cbank_baseorfloor"),
                                                              csdoStockBaseorfloor = BLLConverter.GetString(oRow, "cstock_baseorfloor"),
                                                              GRINCLOTHER = dtContractSTP.Columns.Contains("cincl_other")
                                                                ? bllBase.String(oRow["cincl_other"]) : "",
                                                              GRSPANINTON = dtContractSTP.Columns.Contains("ccntcode")
                                                                ? bllBase.String(oRow["ccntcode"]) : "",
                                                              GRNPlanBasedval = dtContractSTP.Columns.Contains("iplanid")
                                                                ? bllBase.Int32(oRow["iplanid"]) : 0,
                                                              GRNNINTRAZEROBROK = dtContractSTP.Columns.Contains("nintrazerobrok")
                                                                ? ConvertNullMarginValue(bllBase.Int32(oRow["nintrazerobrok"]), dtContractSTP, oRow)
                                                                : "0",
                                                              GRCRoundOffStamp = dtContractSTP.Columns.Contains("croundoffstamp")
                                                                ? bllBase.String(oRow["croundoffstamp"]) : "",
                                                              GRCStampIncDec = dtContractSTP.Columns.Contains("cstampincdec")
                                                                ? bllBase.String(oRow["cstampincdec"]) : "",
                                                              GRNNORDMINPERCENTAGE = dtContractSTP.Columns.Contains("nordminpercentage")
                                                                                       ? ConvertNullMarginValue(bllBase.Int32(oRow["nordminpercentage"]), dtContractSTP, oRow)
                                                                                       : "0"
                                                          }).ToList();
            // Rows map in table order, and a table with no rows gives an empty list.
            return olContractSTPGrid;
        }

        #endregion

        /// <summary>
        /// Reduces a column value to the text "1" or "0"; those are the only two strings it can
        /// return. Callers rely on this to fill string-typed model fields from int columns.
        /// </summary>
        private string ConvertNullMarginValue(int Value, DataTable dtContractSTP, DataRow oRow)
        {
            // Any value other than 1 goes to the else branch and returns "0", including 0 and
            // negative numbers. Example: a stored nordminpercentage of 5 becomes "0".
            if (Value == 1)
            {
                // When Value is 1, a row item is read again as text and compared against "1", "-1"
                // and "+1". A match on any of the three returns "1".
                if (bllBase.String(oRow[Value]) == "1" || bllBase.String(oRow[Value]) == "-1" || bllBase.String(oRow[Value]) == "+1")
                {
                    return "1"; 
                }

            }
            else
            {

                // Covers every value except 1, so a single int comparison decides the result
                // without touching the row.
                return "0";
            }
            // Reached only when Value is 1 but the text check above does not match, in which case
            // the result is "0".
            return "0";
        }


    }
}
