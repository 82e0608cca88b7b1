/*
 * Loads a client's DP ID data for a client master screen and returns it as compressed payloads.
 * Each public method creates a data-access object with the stored user and runs one query. A
 * private mapper turns the returned DataTable rows into model lists, and the list goes to
 * Compressor.Execute. GetClientDPDetails is the main entry point. Given a client code, it returns
 * that client's master row and, for a single-record request, its DP grid; given none, it returns
 * exchange, product and DP master lookup lists instead. GetdpidDetails is the one method that
 * forwards a parameter object and turns an error result into an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Newtonsoft.Json;
using DAL;
using static DAL.dalcommon;
using static DAL.dalBase;
using static BLL.bllBase;
using Newtonsoft.Json.Linq;


namespace BLL
{
    /// <summary>
    /// Holds no state other than the user; each call creates its own data-access objects.
    /// </summary>
    public class bllClientdpidmaster : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every data-access object built here, so each
        /// query runs in the context of this user.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }

        public bllClientdpidmaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns a five-slot compressed bundle. vCount comes from the data-access call only when
        /// a client code is given and is otherwise 0. RoleButton is filled only when vRecordnumber
        /// is null. If the client query returns no row, the method throws instead of returning.
        /// </summary>
        public clsZipFile GetClientDPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {


            try
            {
                RoleButton = null;
                // Role buttons are looked up only for a request without a record number; for a
                // record request RoleButton stays null.
                if (vRecordnumber == null)
                {
                    RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Val.ToString(FrmType.DI), "");
                }
                vCount = 0;
                // These two values go unchanged to both the exchange and the product lookup, so
                // the two lists are filtered alike.
                int angleselection = 2;
                int pnAngleOrSelect1ComboTransactionType = 0;

                DataTable vproductdetailtable = new DataTable();
                DataSet ds = new DataSet();
                List<getExchangemaster> lstCXCH = null;
                List<getclimastdpidmast> lstclimastdpidmast = null;
                List<getclimastdpidgrid> lstclimastdpidgrid = null;
                List<GetProductMaster> lstProductMaster = null;
                List<DPSplitMasterDetailSC> lstdpmatserdetailcolsc = null;


                // A null or empty client code selects the lookup branch below, so the two branch
                // outcomes never mix in one result.
                if (!string.IsNullOrEmpty(cclientcode))
                {
                    // vCount is assigned here by the data-access call; on the lookup branch it
                    // keeps the 0 set above.
                    ds = new DAL.dalclientdpidmaster(CurrUserObj).GetClientDPID(vRecordnumber, AllRecords, cclientcode, out vCount);
                    lstclimastdpidmast = FillclimastdpidmastSC(ds.Tables[0]);

                    DataSet dsgrid = new DataSet();
                    lstclimastdpidgrid = new List<getclimastdpidgrid>();
                    // A client code with no matching row ends in this exception; the grid is only
                    // loaded for a single found client and built from the first row's RECORDNUMBER.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // With AllRecords set, the grid list stays the empty list created above
                        // rather than null.
                        if (!AllRecords)
                        {
                            dsgrid = new DAL.dalclientdpidmaster(CurrUserObj).GetDPMasterGrid(Convert.ToString(ds.Tables[0].Rows[0]["RECORDNUMBER"]));
                            lstclimastdpidgrid = Fillclimastdpidgrid(dsgrid.Tables[0]);
                        }
                    }
                    else
                    {
                        throw new Exception("Client details not found.");
                    }

                }
                else
                {
                    // Exchange, product and DP master lists are loaded only when no client code
                    // was given; the client lists then stay null.
                    ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(pnAngleOrSelect1ComboTransactionType, angleselection);
                    lstCXCH = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

                    vproductdetailtable = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(angleselection, pnAngleOrSelect1ComboTransactionType, "", "", "");
                    lstProductMaster = bllCommon.FillGetProductMasterSC(vproductdetailtable);

                    DataSet dpmasterds = new DAL.dalclientdpidmaster(CurrUserObj).getDPMaster();
                    lstdpmatserdetailcolsc = FillDPMasterSC(dpmasterds.Tables[0]);
                }
                List<ListContainer> oByteList = new List<ListContainer>();

                // The array order fixes each list's slot: master, grid, exchange, product, DP
                // master. The variables the chosen branch did not load are still passed in their
                // slots.
                oByteList = Compressor.AddCollection(new[]
                            {
                                        Compressor.ExeByte(lstclimastdpidmast),
                                        Compressor.ExeByte(lstclimastdpidgrid),
                                        Compressor.ExeByte(lstCXCH),
                                        Compressor.ExeByte(lstProductMaster),
                                        Compressor.ExeByte(lstdpmatserdetailcolsc),
                            });

                return Compressor.Execute(oByteList, true, false);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps DP master rows to code/name pairs. A null table yields a null list, not an empty
        /// one. An empty table yields an empty list.
        /// </summary>
        private List<DPSplitMasterDetailSC> FillDPMasterSC(DataTable vDataTable)
        {
            List<DPSplitMasterDetailSC> lst = null;

            try
            {
                if (vDataTable != null)
                {
                    lst = (from rw in vDataTable.AsEnumerable()
                           select new DPSplitMasterDetailSC
                           {
                               DpCode = String(rw["DPCODE"], true),
                               DpName = String(rw["DPNAME"], true)
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        /// <summary>
        /// Searches the client list by name and returns the matches compressed. Contact record,
        /// product code, product group and ordering are all passed empty or 0, so only the angle
        /// selection and the name filter narrow the result.
        /// </summary>
        public clsZipFile getdpSearchMaster(int tnAngleselection, string lcFilter)
        {
            try
            {
                DataTable table = new DataTable();
                bllCommon blk = new bllCommon();
                string whereText = string.Empty;
                string orderBy = "";
                int contactRecordNumber = 0;

                string vProductgroup = "";
                string vproductcode = "";

                // "*" and "BLOCKED" both produce the same filter, which only requires a non-empty
                // client name.
                if (lcFilter == "*")
                {
                    whereText = "ClientNAME <> '' ";
                }
                else if (lcFilter == "BLOCKED")
                {
                    whereText = "ClientNAME <> ''";
                }
                else
                {
                    // A null filter becomes an empty pattern, which matches every non-empty name.
                    // Single quotes are doubled before the text goes into the LIKE pattern; for
                    // example, O'Neil becomes O''Neil inside '%O''Neil%'.
                    whereText = "ClientNAME <> '' and ( ClientNAME like '%" + (lcFilter ?? "").Replace("'", "''") + "%')";
                }

                table = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(tnAngleselection, contactRecordNumber, vproductcode, vProductgroup, whereText, orderBy, "");

                List<getClientlisttable> filteredSearch = bllCommon.FillgetClientListTableSC(table);
                return Compressor.Execute(filteredSearch, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up DP master rows for one dpid and returns them compressed as code/name pairs.
        /// </summary>
        public clsZipFile GetClientDMaster(string dpid)
        {
            try
            {
                DataSet dsBuy = new DAL.dalclientdpidmaster(CurrUserObj).GetDPMaster(dpid);
                return Compressor.Execute(FillGetDPMasterSC(dsBuy.Tables[0]), true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the demat rows (client code, DP code, DP ID) for one client code, compressed.
        /// </summary>
        public clsZipFile getDematDetails(string lcClientcode)
        {
            try
            {
                DataSet dsBuy = new DAL.dalclientdpidmaster(CurrUserObj).getDematDetails(lcClientcode);
                return Compressor.Execute(getDematDetailsSC(dsBuy.Tables[0]), true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the parameter object and the user action to the data layer, which returns a result
        /// string. ErrorHelper.HasError decides whether that string holds an error.
        /// </summary>
        public string GetdpidDetails(ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            string result = new dalclientdpidmaster(CurrUserObj).GetdpidDetails(vAddressParam, UserAction);
            string errorMessage = string.Empty;
            // When an error is reported, its extracted message is raised as an exception;
            // otherwise the method returns whatever message HasError produced.
            if (ErrorHelper.HasError(result, out errorMessage))
            {
                throw new Exception(errorMessage);
            }
            return errorMessage;
        }

        /// <summary>
        /// A null table gives a null list. These three columns are read without a presence check,
        /// so each must exist in the table.
        /// </summary>
        private List<getdematdetails> getDematDetailsSC(DataTable vDataTable)
        {
            List<getdematdetails> lst = null;

            try
            {
                if (vDataTable != null)
                {
                    lst = (from rw in vDataTable.AsEnumerable()
                           select new getdematdetails
                           {
                               CCLIENTCODE = String(rw["CCLIENTCODE"], true),
                               DpCode = String(rw["DPCODE"], true),
                               DpId = String(rw["DPID"], true),
                           }).ToList();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        /// <summary>
        /// Maps the client master rows. Text columns are guarded by Columns.Contains and default to
        /// "", while the numeric cost columns are read directly, so a missing cost column throws.
        /// Unlike the other mappers, it has no null-table check.
        /// </summary>
        private List<getclimastdpidmast> FillclimastdpidmastSC(DataTable vDataTable)
        {
            List<getclimastdpidmast> MyItems = null;
            MyItems = (from rw in vDataTable.AsEnumerable()
                       select new getclimastdpidmast
                       {
                           // Math.Round(x, 2) keeps two decimals, so 12.3456 becomes 12.35.
                           // nFreezeaccount is true only when NFREEZEACCOUNT reads as 1; any other
                           // value, such as 0 or 2, gives false.
                           CFIRMNUMBER = vDataTable.Columns.Contains("CFIRMNUMBER") ? String(rw["CFIRMNUMBER"], true) ?? "" : "",
                           CLIENTNAME = vDataTable.Columns.Contains("CLIENTNAME") ? String(rw["CLIENTNAME"], true) ?? "" : "",
                           CLIENTCODE = vDataTable.Columns.Contains("CLIENTCODE") ? String(rw["CLIENTCODE"], true) ?? "" : "",
                           CTERMINAL = vDataTable.Columns.Contains("CTERMINAL") ? String(rw["CTERMINAL"], true) ?? "" : "",
                           DEBITCOSTMIN = Math.Round(Double(rw["NDCBOSTMFT"]), 2),
                           DEBITCOSTPER = Math.Round(Double(rw["NDCBOSTPER"]), 2),
                           CREDITCOSTMIN = Math.Round(Double(rw["NCCBOSTMFT"]), 2),
                           CREDITCOSTPER = Math.Round(Double(rw["NCCBOSTPER"]), 2),
                           HOLDINGCOST = Math.Round(Double(rw["NHOLDINGCOST"]), 2),
                           PLEDGECOSTMIN = Math.Round(Double(rw["NPLEDGEPEROADPID"]), 2),
                           PLEDGECOSTPER = Math.Round(Double(rw["NPLEDGEMININAMOUNT"]), 2),
                           UNPLEDGECOSTMIN = Math.Round(Double(rw["NPLEDGEPEROADPID"]), 2),
                           UNPLEDGECOSTPER = Math.Round(Double(rw["NPLEDGEMININAMOUNT"]), 2),
                           cnsdlpoadpid = vDataTable.Columns.Contains("CNSDLPOADPID") ? String(rw["CNSDLPOADPID"], true) ?? "" : "",
                           cnsdlpoadpcode = vDataTable.Columns.Contains("CNSDLPOADPCODE") ? String(rw["CNSDLPOADPCODE"], true) ?? "" : "",
                           ccdslpoadpid = vDataTable.Columns.Contains("CCDSLPOADPID") ? String(rw["CCDSLPOADPID"], true) ?? "" : "",
                           ccdslpoadpcode = vDataTable.Columns.Contains("CCDSLPOADPCODE") ? String(rw["CCDSLPOADPCODE"], true) ?? "" : "",
                           nFreezeaccount = BLLConverter.GetInt16(rw, "NFREEZEACCOUNT") == 1 ? true : false,
                       }).ToList();

            return MyItems;
        }

        /// <summary>
        /// Maps DP grid rows. Most text columns fall back to "" when absent. The Y/N transfer and
        /// freeze columns are read without a presence check and must exist.
        /// </summary>
        private List<getclimastdpidgrid> Fillclimastdpidgrid(DataTable vDataTable)
        {
            List<getclimastdpidgrid> MyItems = null;
            MyItems = (from rw in vDataTable.AsEnumerable()
                       select new getclimastdpidgrid
                       {
                           // A flag column becomes "Yes" only for exactly "Y"; anything else,
                           // including "", gives "No". CDEFAULT keeps the raw NDEFAULT text, while
                           // NDefault turns it into a bool through ChkIsPresent.
                           CDPID = vDataTable.Columns.Contains("DPID") ? String(rw["DPID"], true) ?? "" : "",
                           CDPNAME = vDataTable.Columns.Contains("DPNAME") ? String(rw["DPNAME"], true) ?? "" : "",
                           CDPCODE = vDataTable.Columns.Contains("DPCODE") ? String(rw["DPCODE"], true) ?? "" : "",
                           CBENAC = vDataTable.Columns.Contains("BENAC") ? String(rw["BENAC"], true) ?? "" : "",
                           CDPCDGRID = vDataTable.Columns.Contains("DPCODE") ? String(rw["DPCODE"], true) ?? "" : "",
                           CDPIDGRID = vDataTable.Columns.Contains("DPID") ? String(rw["DPID"], true) ?? "" : "",
                           CBENACNAME = vDataTable.Columns.Contains("BENAC") ? String(rw["BENAC"], true) ?? "" : "",
                           CEXCH = vDataTable.Columns.Contains("EXCH") ? String(rw["EXCH"], true) ?? "" : "",
                           CBENGRAC = vDataTable.Columns.Contains("BENGRAC") ? String(rw["BENGRAC"], true) ?? "" : "",
                           CPOA = vDataTable.Columns.Contains("POA") ? String(rw["POA"], true) ?? "" : "",
                           CRESTRICT = vDataTable.Columns.Contains("RESTRICT") ? String(rw["RESTRICT"], true) ?? "" : "",
                           CPRODUCTDESCRIPTION = vDataTable.Columns.Contains("PRODUCTDESCRIPTION") ? String(rw["PRODUCTDESCRIPTION"], true) ?? "" : "",
                           CMB = vDataTable.Columns.Contains("MB") ? String(rw["MB"], true) ?? "" : "",
                           NPRODUCTCODE = vDataTable.Columns.Contains("NPRODUCTCODE") ? String(rw["NPRODUCTCODE"], true) ?? "" : "",
                           CDEFAULT = vDataTable.Columns.Contains("NDEFAULT") ? String(rw["NDEFAULT"], true) ?? "" : "",
                           NDefault = ChkIsPresent("NDEFAULT", vDataTable, rw),
                           CDPTRANSACTIONNO = vDataTable.Columns.Contains("DPTRANSACTIONNO") ? String(rw["DPTRANSACTIONNO"], true) ?? "" : "",
                           NSELECT = String("NSELECT", true) == "Y" ? true : false,
                           CDdpiflag = vDataTable.Columns.Contains("DPIFLAG") ? String(rw["DPIFLAG"], true) ?? "" : "",
                           NDDPIMFTRF = String(rw["NDDPIMFTRF"], true) == "Y" ? "Yes" : "No",
                           NDDPIPLEDGETRF = String(rw["NDDPIPLEDGETRF"], true) == "Y" ? "Yes" : "No",
                           NDDPIOFSTRF = String(rw["NDDPIOFSTRF"], true) == "Y" ? "Yes" : "No",
                           NDDPIPAYINTRF = String(rw["NDDPIPAYINTRF"], true) == "Y" ? "Yes" : "No",
                           CSTANDINGINSTRUCTION = BLLConverter.GetString(rw, "CSTANDINGINSTRUCTION"),
                           NFREEZEACCOUNT = String(rw["NFREEZEACCOUNT"], true) == "Y" ? "Yes" : "No",
                       }).ToList();

            return MyItems;
        }

        /// <summary>
        /// Maps DP master rows to code/name pairs, with "" for an absent column. A null table
        /// yields a null list.
        /// </summary>
        private List<getdpmaster> FillGetDPMasterSC(DataTable vDataTable)
        {
            List<getdpmaster> lst = null;

            try
            {
                if (vDataTable != null)
                {
                    lst = (from rw in vDataTable.AsEnumerable()
                           select new getdpmaster
                           {
                               CDPCODE = vDataTable.Columns.Contains("DPCODE") ? String(rw["DPCODE"], true) ?? "" : "",
                               CDPNAME = vDataTable.Columns.Contains("DPNAME") ? String(rw["DPNAME"], true) ?? "" : ""
                           }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        /// <summary>
        /// True only when the column exists and its value is "Y" or "1". A missing column, "N", "0"
        /// or "" all give false.
        /// </summary>
        private bool ChkIsPresent(string vColumn, DataTable vDataTable, DataRow vRow)
        {
            if (vDataTable.Columns.Contains(vColumn) && (String(vRow[vColumn], true) == "Y" | String(vRow[vColumn], true) == "1"))
                return true;
            else
                return false;
        }
    }
}
