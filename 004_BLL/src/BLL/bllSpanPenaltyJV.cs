/*
 * Business-layer operations for span penalty JVs. They fetch settlement rows, lookup masters and
 * account lists through the data layer, turn DataTable rows into model lists, and return the
 * result packed by Compressor.Execute. UpdateSpanPenalty writes an option-history entry for the
 * chosen action. For Save it also resolves a bill prefix. It then runs the JV update through
 * dalSpanPenaltyJV, turns any error text in the result into an exception, and maps the returned
 * rows. Every data-access object here is built with the user stored by the constructor.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public class bllSpanPenaltyJV : BllDisposable
    {
        /// <summary>
        /// Keeps the user so that every data-access object created in this class runs under that
        /// user.
        /// </summary>
        public bllSpanPenaltyJV(modUser vCurrUser)
        {
            currUser = vCurrUser;
        }
        private modUser currUser { get; set; }
        /// <summary>
        /// Passes the arguments unchanged to the settlement query. The rows are mapped by
        /// commonEnt_FillAll_SC and compressed with the second argument set to true.
        /// </summary>
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, System.DateTime tdTransactiondate)
        {
            DataTable dt = null;
            dt = new dalLDClassLibrary(currUser).getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate);
            return Compressor.Execute<List<SpanPenaltyJVRequestSC>>(commonEnt_FillAll_SC(dt), true);
        }
        /// <summary>
        /// Loads three lookups in order: series, then product, then narration. Each list is
        /// serialized to bytes and combined into one container list in that same order, so the
        /// caller must unpack them in that order.
        /// </summary>
        public clsZipFile GetSpanPenaltyMasters()
        {
            DataTable dt = null;
            // The series query uses angle selection 2. The product and narration queries below
            // reset it to 1. Session id is 0 and the alias and filter strings are empty for all
            // three.
            int nAngleSelection = 2;
            int nDataSessionId = 0;
            string tcDbfalias = string.Empty;
            string tcMainString = string.Empty;
            string tcSubString = string.Empty;
            string tcBackend = "Default";
            dt = new dalLDClassLibrary(currUser).getSeriesmaster(nAngleSelection, nDataSessionId, tcDbfalias, tcMainString, tcSubString, tcBackend);
            List<getSeriesmaster> getSeriesmasterList = bllCommon.FillgetSeriesmasterSC(dt);
            nAngleSelection = 1;
            tcMainString = string.Empty;
            dt = new dalLDClassLibrary(currUser).GetProductMaster(nAngleSelection, nDataSessionId, tcDbfalias, tcMainString, tcSubString);
            List<GetProductMaster> GetProductMasterList = bllCommon.FillGetProductMasterSC(dt);

            nAngleSelection = 1;
            dt = new dalLDClassLibrary(currUser).GetNarrationDetails(nAngleSelection, nDataSessionId, tcDbfalias, tcMainString, tcSubString, tcBackend);
            List<getNarrationmaster> getNarrationmasterList = bllCommon.FillgetNarrationmasterSC(dt);
            List<ListContainer> objList = new List<ListContainer>();
            // The empty list created above is replaced by the combined collection.
            objList = Compressor.AddCollection(Compressor.ExeByte(getSeriesmasterList), Compressor.ExeByte(GetProductMasterList), Compressor.ExeByte(getNarrationmasterList));
            return Compressor.Execute(objList, true);
        }
        /// <summary>
        /// The option-history entry is written before any prefix lookup or update. It therefore
        /// stays recorded even if a later step throws. An option name not listed here logs nothing
        /// but still reaches the update call.
        /// </summary>
        public clsZipFile UpdateSpanPenalty(SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, System.DateTime dtTransDate, string strOptionName)
        {
            if (strOptionName == "Save")
                new dalLDClassLibrary(currUser).OptionHistory("B2B TO ANGEL", "New JV Generated SPAN PENALTY FOR " + dtTransDate.ToString("dd/MM/yyyy") + " !", 1802, "Button click success", "", "", 0, true);

            else if (strOptionName == "Delete")
                new dalLDClassLibrary(currUser).OptionHistory("B2B TO ANGEL", "JV Generated SPAN PENALTY Deleted", 1760, "Button click success", "", "", 0, true);

            else if (strOptionName == "Reject")
                new dalLDClassLibrary(currUser).OptionHistory("B2B TO ANGEL", "SPAN PENALTY JV Traded Rejected For " + dtTransDate.ToString("dd/MM/yyyy") + " !", 1937, "Button click success", "", "", 0, true);

            else if (strOptionName == "Accepted")
                new dalLDClassLibrary(currUser).OptionHistory("B2B TO ANGEL", "Populate JV For " + dtTransDate.ToString("dd/MM/yyyy") + " !", 1814, "Button click success", "", "", 0, true);

            // Only Save needs a bill prefix. It is looked up by exchange, book type code and
            // settlement number, and stored on the request before the update runs.
            if (strOptionName == "Save")
            {
                int nAngleSelection = 2;
                int nDataSessionId = 0;
                string tcMainstring = "cexchange,cbooktypecode,nsettlementno";
                // Builds a quoted value list matching the three column names. Nulls become empty
                // and single quotes are doubled. For example, exchange NSE, book type A'B and
                // settlement 5 give 'NSE','A''B',5.
                string tcSubstring = "'" + (objSpanPenaltyJVRequest.cExchange ?? string.Empty).Replace("'", "''") + "','" + (objSpanPenaltyJVRequest.cBookTypeCode ?? string.Empty).Replace("'", "''") + "'," + objSpanPenaltyJVRequest.nSettlementNo;
                string tcDbfAlias = string.Empty;
                DataTable dt = new dalLDClassLibrary(currUser).getBillprefix(nAngleSelection, nDataSessionId, tcMainstring, tcSubstring, tcDbfAlias);
                // Only the first row's cprefix is used. An empty result stops the save with an
                // exception, so no update happens.
                if (dt.Rows.Count > 0)
                {
                    string cPrefix = dt.Rows[0]["cprefix"].ToString();
                    objSpanPenaltyJVRequest.cBillPrefix = cPrefix;
                }
                else
                {
                    throw new System.Exception("User Not Available Please Enter Right JV Number OR Login To JV Creation Window & Try Again!...");
                }
            }

            string cResult, cErr;
            DataTable dt_Response = new dalSpanPenaltyJV(currUser).UpdateSpanPenaltyJV(objSpanPenaltyJVRequest, dtTransDate, strOptionName, out cResult, bllCommon.filedirectory(currUser));
            // cResult carries the data layer's status. When HasError reports a message, it is
            // thrown and no response list is built.
            if (DAL.ErrorHelper.HasError(cResult, out cErr))
                throw new System.Exception(cErr);
            List<SpanPenaltyResponseSC> objSpanPenaltyResponse = new List<SpanPenaltyResponseSC>();
            // With no response rows an empty list is returned, not null.
            if (dt_Response != null && dt_Response.Rows.Count > 0)
                objSpanPenaltyResponse = commonEnt_FillAll_SC_Span(dt_Response, strOptionName);
            return Compressor.Execute(objSpanPenaltyResponse, true);

        }
        /// <summary>
        /// AccountType chooses which master query to run. Client passes only session id, angle
        /// selection and backend. The other types also pass the alias, filter strings and, for
        /// SubClient and Dealer, the sort order. An unrecognized type leaves dt null, so an empty
        /// list is returned.
        /// </summary>
        public clsZipFile getAccountDetails(AccountDetailsReqParams objAccountDetailsReq, string AccountType)
        {
            DataTable dt = null;

            int tnAngleselection = objAccountDetailsReq.tnAngleselection;
            int tnDatasessionid = objAccountDetailsReq.tnDatasessionid;
            string tcDbfalias = objAccountDetailsReq.tcDbfalias;
            string tcMainstring = objAccountDetailsReq.tcMainstring;
            string tcSubstring = objAccountDetailsReq.tcSubstring;
            int tnSortorder = objAccountDetailsReq.tnSortorder;
            string tcBackend = objAccountDetailsReq.tcBackend;
            switch (AccountType)
            {
                case "Client":
                    dt = new dalLDClassLibrary(currUser).GetFamilyMaster(tnDatasessionid, tnAngleselection, tcBackend);
                    break;
                case "SubClient":
                    dt = new dalLDClassLibrary(currUser).GetSubfamily(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnSortorder);
                    break;
                case "Dealer":
                    dt = new dalLDClassLibrary(currUser).GetDealerMaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnSortorder);
                    break;
                case "TeamLeader":
                    dt = new dalLDClassLibrary(currUser).GetTeamLeaderMaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring);
                    break;
                case "Introducer":
                    dt = new dalLDClassLibrary(currUser).GetIntroducerMaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring);
                    break;

            }
            List<getClientlisttable> objList = new List<getClientlisttable>();
            if (dt != null && dt.Rows.Count > 0)
                objList = commonEnt_FillAll_SC_Client(dt);
            return Compressor.Execute(objList, true);
        }
        /// <summary>
        /// Reads only book type, book type code, exchange, settlement number and operation from
        /// each row. The other fields are filled with defaults: empty strings, product code -1, and
        /// the current time for all three dates.
        /// </summary>
        List<SpanPenaltyJVRequestSC> commonEnt_FillAll_SC(DataTable dt)
        {
            List<SpanPenaltyJVRequestSC> info = null;
            info = dt.Rows.Cast<DataRow>().Select(info1 => new SpanPenaltyJVRequestSC()
            {
                cAccountCode = string.Empty,
                cBookType = bllBase.String(info1["booktype"], true),
                cBookTypeCode = bllBase.String(info1["cbooktypecode"], true),
                cExchange = bllBase.String(info1["cexchange"], true),
                cFileName = string.Empty,
                cNarration1 = string.Empty,
                cNarration2 = string.Empty,
                cNarration3 = string.Empty,
                cNarration4 = string.Empty,
                NPRODUCTCODE = -1,
                SERIESCODE = string.Empty,
                nSettlementNo = bllBase.Int32(info1["nsettlementno"]),
                cResponse = string.Empty,
                cOperation = bllBase.String(info1["coperation"], true),
                dtBillCrPosting = System.DateTime.Now,
                DTSPANJV = System.DateTime.Now,
                dtBillDrPosting = System.DateTime.Now,

            }).ToList();
            return info;
        }
        /// <summary>
        /// Returns null when dt is null. Reject rows are read from a different column set than
        /// other options. In that case ntradestatus 1 becomes "Success", any other value becomes
        /// "Failure", and ndifference is kept as text.
        /// </summary>
        List<SpanPenaltyResponseSC> commonEnt_FillAll_SC_Span(DataTable dt, string strOptionName = "")
        {
            List<SpanPenaltyResponseSC> info = null;
            if (dt != null)
            {
                if (strOptionName == "Reject")
                {
                    info = dt.Rows.Cast<DataRow>().Select(info1 => new SpanPenaltyResponseSC()
                    {
                        cFailureResponse = bllBase.String(info1["cfailureresponse"], true),
                        cOrderNumber = bllBase.String(info1["corderno"], true),
                        nDifference = bllBase.String(info1["ndifference"], true),
                        cTradeNumber = bllBase.String(info1["ctradeno"], true),
                        cTradeStatus = bllBase.Int32(info1["ntradestatus"]) == 1 ? "Success" : "Failure"
                    }).ToList();
                }
                else
                {
                    info = dt.Rows.Cast<DataRow>().Select(info1 => new SpanPenaltyResponseSC()
                    {

                        cExchangeCode = bllBase.String(info1["cexchangecode"], true),
                        cFailureResponse = bllBase.String(info1["cfailureresponse"], true),
                        cOrderNumber = bllBase.String(info1["corderno"], true),
                        cScriptCode = bllBase.String(info1["cscriptcode"], true),
                        cTradeNumber = bllBase.String(info1["ctradeno"], true),
                        cTradeStatus = bllBase.String(info1["ctradestatus"], true),
                    }).ToList();
                }
            }
            return info;
        }

        /// <summary>
        /// Which columns exist decides the mapping, once per table and not per row. The code is
        /// taken from cdealercode, else cclientcode, else ctlcode, else empty. The name is taken
        /// from fibbname, else ctlname, else cintrname, else empty. A table with none of these
        /// columns yields rows of empty strings.
        /// </summary>
        List<getClientlisttable> commonEnt_FillAll_SC_Client(DataTable dis) {
    return dis.Rows.Cast<DataRow>().Select(lo => new getClientlisttable() { OOWNCODE = (!dis.Columns.Contains("cdealercode")? (!dis.Columns.Contains("cclientcode") ? (!dis.Columns.Contains("ctlcode") ? "" : bllBase.String(lo["ctlcode"],true)) : bllBase.String(lo["cclientcode"],true)) : bllBase.String(lo["cdealercode"],true)),FIBSACCT = dis.Columns.Contains("fibbname") ? bllBase.String(lo["fibbname"],true) : dis.Columns.Contains("ctlname") ? bllBase.String(lo["ctlname"],true): dis.Columns.Contains("cintrname") ? bllBase.String(lo["cintrname"],true) : "" }).ToList();}
    }
    }
