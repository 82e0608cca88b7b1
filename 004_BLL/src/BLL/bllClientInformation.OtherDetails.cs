/*
 * Converts the first row of a client-details DataTable into a Model.OtherDetailsSC object, as part
 * of the partial bllClientInformation class. Each property reads a named column. Many numeric and
 * text columns are guarded by a Columns.Contains check and fall back to 0 or an empty string when
 * absent. Flag-like columns go through HasAcceptableColumnValue, and a few are read through
 * bllBase or BLLConverter helpers with no guard. Only one object is built however many rows the
 * table holds, and an empty table yields null.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Column names are looked up through DataColumnCollection.Contains and the DataRow string
        /// indexer, and both fall back to a case-insensitive match. That is why mixed spellings
        /// such as "COdinALIASCODE" or lowercase names can still find their columns. The table is
        /// expected to describe a single client; there is no filtering by client code here.
        /// </summary>
        public Model.OtherDetailsSC GetToOtherDetails(System.Data.DataTable dt)
        {
            // Stays null when the table has no rows, because FirstOrDefault returns the default of
            // a reference type for an empty sequence.
            Model.OtherDetailsSC obj = null;
            // Select is lazy and FirstOrDefault stops at the first element, so the initializer
            // runs only for row 0. With three rows, rows 1 and 2 are never read. A guarded column
            // missing from the table gives 0 or "" instead of an exception. DDATEOFCLIENTSTATUS,
            // CELECTRONICGOLDRECEIPT and cclientbseexchactivate are read through the DataRow
            // indexer with no Contains check, so a table lacking any of them throws
            // ArgumentException when the first row is projected. The same holds for the
            // BLLConverter columns if those helpers index the row directly. NElectronilgoldreceipt
            // is true only when bllBase.String returns exactly "Y"; any other value, such as "N",
            // gives false. CRemiAcc is true only when BLLConverter.GetInt16 returns 1; 0 or 2
            // gives false.
            obj = dt.AsEnumerable().Select(dataRow => new Model.OtherDetailsSC
            {

                Nnbfcpaymentratio = dt.Columns.Contains("nnbfcpayratio") ? bllBase.Double2Dig(dataRow["nnbfcpayratio"]) : 0,
                Cnbfcfinancialpickup = dt.Columns.Contains("CNBFCFINACIALPICKUP") ? (bllBase.String(dataRow["CNBFCFINACIALPICKUP"], true) ?? "") : "",
                Ntotalsanctionedlimit = dt.Columns.Contains("ntotalsanctionedlimit") ? bllBase.Int32(dataRow["ntotalsanctionedlimit"]) : 0,
                Nlimitpendingperscrip = dt.Columns.Contains("nlimitpendingperscrip") ? bllBase.Int32(dataRow["nlimitpendingperscrip"]) : 0,
                Cprintcontract = HasAcceptableColumnValue("cprintcontract", dt, dataRow),
                Cprintbill = HasAcceptableColumnValue("cprintbill", dt, dataRow),
                Cowntradingac = HasAcceptableColumnValue("cowntradingac", dt, dataRow),
                Cinstitutionclient = HasAcceptableColumnValue("cinstitutionclient", dt, dataRow),
                Cfiiclient = HasAcceptableColumnValue("cfiiclient", dt, dataRow),
                Cwarehousingclient = HasAcceptableColumnValue("cwarehousingclient", dt, dataRow),
                Nchargeextraspanmargin = HasAcceptableColumnValue("NCHARGEXTRASPANMARGIN", dt, dataRow),
                Cchargecarryforward = HasAcceptableColumnValue("cchargecarryforward", dt, dataRow),
                Nchargemtmmargin = HasAcceptableColumnValue("NCHARGEMTMMARGIN", dt, dataRow),
                Nstorenetratein4Digit = HasAcceptableColumnValue("NSTORENETRATEIN4DIGIT", dt, dataRow),
                Ntradingmember = dt.Columns.Contains("ntradingmember") ? bllBase.Int32(dataRow["ntradingmember"]) : 0,
                Cposttomarginaccount = HasAcceptableColumnValue("cposttomarginaccount", dt, dataRow),
                Cenableexchmarginrules = HasAcceptableColumnValue("cenableexchmarginrules", dt, dataRow),
                Ccashperratio = dt.Columns.Contains("ccashperratio") ? bllBase.Int32(dataRow["ccashperratio"]) : 0,
                Cclientmapinid = dt.Columns.Contains("CCLIENTMAPINID") ? (bllBase.String(dataRow["CCLIENTMAPINID"], true) ?? "") : "",
                Nconsolidate = dt.Columns.Contains("nconsolidate") ? bllBase.Int32(dataRow["nconsolidate"]) : 0,
                Nignoreofflineactivity = HasAcceptableColumnValue("nignoreofflineactivity", dt, dataRow),
                Nsebimtfallowed = HasAcceptableColumnValue("nsebimtfallowed", dt, dataRow),
                Nleinapplicable = HasAcceptableColumnValue("nleinapplicable", dt, dataRow),
                Nbtstclient = HasAcceptableColumnValue("nbtstclient", dt, dataRow),
                Nnbfctransfer = HasAcceptableColumnValue("nnbfctransfer", dt, dataRow),
                Narbitageclient = HasAcceptableColumnValue("narbitageclient", dt, dataRow),
                Cmaintainportfolio = HasAcceptableColumnValue("cmaintainportfolio", dt, dataRow),
                Neconfirmation = HasAcceptableColumnValue("neconfirmation", dt, dataRow),
                Ninternettradingclient = HasAcceptableColumnValue("ninternettradingclient", dt, dataRow),
                Nlasclient = HasAcceptableColumnValue("nlasclient", dt, dataRow),
                Cclientpaycategory = dt.Columns.Contains("cclientpaycategory") ? (bllBase.String(dataRow["cclientpaycategory"], true) ?? "") : "",
                Nclientriskprofile = dt.Columns.Contains("nclientriskprofile") ? bllBase.Int32(dataRow["nclientriskprofile"]) : 0,
                Cftpdir = dt.Columns.Contains("cftpdir") ? (bllBase.String(dataRow["cftpdir"], true) ?? "") : "",
                NInternetsoftware = dt.Columns.Contains("NINTERNETSOFTWARE") ? bllBase.Int32(dataRow["NINTERNETSOFTWARE"]) : 0,
                Nriclient = HasAcceptableColumnValue("nriclient", dt, dataRow),
                NROclient = HasAcceptableColumnValue("NROCLIENT", dt, dataRow),
                spanchargecode = dt.Columns.Contains("SPANCHARGECODE") ? (bllBase.String(dataRow["SPANCHARGECODE"], true) ?? "") : "",
                NOrdHistory = HasAcceptableColumnValue("NORDHISTORY", dt, dataRow),
                NOptionCommodity = HasAcceptableColumnValue("NOPTION_COMMODITY", dt, dataRow),
                NDirectctclsebimtf = HasAcceptableColumnValue("NDIRECTCTCLSEBIMTF", dt, dataRow),
                nIbtdotnet = HasAcceptableColumnValue("nibtdotnet", dt, dataRow),
                nIbtdotnetlite = HasAcceptableColumnValue("nibtdotnetlite", dt, dataRow),
                nIbtdotplus = HasAcceptableColumnValue("nibtdotplus", dt, dataRow),
                nIbtlbs = HasAcceptableColumnValue("nibtlbs", dt, dataRow),
                nIbtdotnetapp = HasAcceptableColumnValue("nibtdotnetapp", dt, dataRow),
                nIbtmobileex = HasAcceptableColumnValue("nibtmobileex", dt, dataRow),
                nIbtdotnetht = HasAcceptableColumnValue("nibtdotnetht", dt, dataRow),
                nIbtdotnethttab = HasAcceptableColumnValue("nibtdotnethttab", dt, dataRow),
                nIbtdotnethtmob = HasAcceptableColumnValue("nibtdotnethtmob", dt, dataRow),
                nWavemobile = HasAcceptableColumnValue("nwavemobile", dt, dataRow),
                nWavetablet = HasAcceptableColumnValue("nwavetablet", dt, dataRow),
                ndietcharges = dt.Columns.Contains("ndietcharges") ? bllBase.Double2Dig(dataRow["ndietcharges"]) : 0,
                NEFEFlag = HasAcceptableColumnValue("NEFEFLAG", dt, dataRow),
                NEntityIdNo = dt.Columns.Contains("NENTITYIDNO") ? bllBase.Int64(dataRow["NENTITYIDNO"]) : 0,
                cSubCategoryCommodity = (dt.Columns.Contains("CSUBCATEGORYCOMMODITY")) ? bllBase.String(dataRow["CSUBCATEGORYCOMMODITY"], true) : "",
                ccategorydesc = (dt.Columns.Contains("CCATEGORYTRADFI")) ? bllBase.String(dataRow["CCATEGORYTRADFI"], true) : "",
                Cclientstatusremark = (dt.Columns.Contains("CCLIENTSTATUSREMARK")) ? bllBase.String(dataRow["CCLIENTSTATUSREMARK"], true) : "",
                Ddateofclientstatus = bllBase.DateTime(dataRow["DDATEOFCLIENTSTATUS"]),
                NElectronilgoldreceipt = (bllBase.String(dataRow["CELECTRONICGOLDRECEIPT"], true) == "Y") ? true : false,
                cClientBSEexchangeactivate = bllBase.String(dataRow["cclientbseexchactivate"], true),
                NSEBIMTFPOSITIONLIMIT = BLLConverter.GetInt64(dataRow, "NSEBIMTFPOSITIONLIMIT"),
                cOdinaliascode = BLLConverter.GetString(dataRow, "COdinALIASCODE"),
                nAsbaclient = HasAcceptableColumnValue("NASBACLIENT", dt, dataRow),
                CRemiAcc = (BLLConverter.GetInt16(dataRow, "CREMIACC") == 1) ? true : false,
                cNomineeauthmode = BLLConverter.GetString(dataRow, "CNOMINEEAUTHMODE"),
                cnomineeauthdesc = BLLConverter.GetString(dataRow, "CNOMINEEAUTHMODE"),
                cIPAddress = BLLConverter.GetString(dataRow, "CIPADDRESS"),
                cLatitude = BLLConverter.GetString(dataRow, "CLATITUDE"),
                cLogitude = BLLConverter.GetString(dataRow, "CLOGITUDE")

            }).FirstOrDefault();
            // Callers get null for a table with no rows and must check before reading properties.
            // Otherwise the object reflects only the first row, with defaults for any guarded
            // columns that were missing.
            return obj;
        }
    }
}
