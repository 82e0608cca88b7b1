/*
 * Business-layer service for the "Auto Cash/Bank" screen. It loads master lists, looks up client,
 * bank and cheque details, filters clients, validates a client and saves entries, all through the
 * DAL. Most public methods follow one path: query a DAL class, map each returned DataRow into a
 * model object with a private Fill method, then pack the lists into a clsZipFile through
 * Compressor. Validation and saving return strings from the DAL instead. The only shared state is
 * the current user, which is handed to every DAL object created here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public class bllAutoCshBnk : BllDisposable
    {
        /// <summary>
        /// Every DAL object in this class is built from the user stored here, so the instance must
        /// be created for the user whose permissions and data apply.
        /// </summary>
        public bllAutoCshBnk(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Fills RoleButton with the role check for "Auto Cash/Bank". It then gathers seven lists
        /// and packs them in a fixed order: series, exchange, narration, cash/bank accounts, lock
        /// date, firm behaviour and purpose codes.
        /// </summary>
        public clsZipFile getMasterDetails(out string[] RoleButton)
        {
            DataTable tbl = null;
            RoleButton = null;
            DataSet ds = null;
            // COALESCE over the scalar subquery yields the first CONTROL row's CASCADEDW, or 'Y'
            // when the table is empty or the value is null. The series and narration lookups
            // receive this query text.
            string tcCascade = "SELECT COALESCE((SELECT CASCADEDW FROM CONTROL LIMIT 1),'Y') AS CASCADE";
            bllCommon bllcomm = new bllCommon();
            List<ListContainer> oTable = new List<ListContainer>();
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Auto Cash/Bank", "", "");
            tbl = new dalLDClassLibrary(this.CurrUserObj).getSeriesmaster(1, 0, "", "frmAutoCashBnk", "", tcCascade);
            List<getSeriesmaster> seriesMaster = bllCommon.FillgetSeriesmasterSC(tbl);

            tbl = null;
            {
                ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            }
            // Only the first table of the returned DataSet is read; any further tables are
            // ignored.
            List<getExchangemaster> Exchange = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            List<getNarrationmaster> Narration = bllCommon.FillgetNarrationmasterSC(new dalLDClassLibrary(this.CurrUserObj).GetNarrationDetails(1, 0, "", "", "", tcCascade));

            tbl = new dalAutoCshBank(CurrUserObj).getCashBank();
            List<tblCashBank> cashbank = FilltblCashBank(tbl);
            tbl = null;
            tbl = new dalAutoCshBank(CurrUserObj).getLockDate();
            List<tblLockDate> lockdate = FilltblLockDate(tbl);
            tbl = null;
            tbl = new dalAutoCshBank(CurrUserObj).getFirmBehaviour();
            List<tblFirmBehaviour> firmbehaviour = FilltblFirmBehaviour(tbl);
            tbl = new DAL.dalLDClassLibrary(CurrUserObj).getrecpurposecode();
            List<Purposecode> Purpose = bllCommon.FillPurposecode(tbl);

            // Each list is serialised separately and then collected, so the array order here is
            // the order the lists appear in the package.
            oTable = Compressor.AddCollection(new[] { Compressor.ExeByte(seriesMaster, ""), Compressor.ExeByte(Exchange, ""), Compressor.ExeByte(Narration, ""), Compressor.ExeByte(cashbank, ""), Compressor.ExeByte(lockdate, ""), Compressor.ExeByte(firmbehaviour, ""), Compressor.ExeByte(Purpose, "") });
            return Compressor.Execute(oTable, true, false, "");
        }
        /// <summary>
        /// Each Fill method maps one DataRow to one model object by column name, so an empty table
        /// gives an empty list. A missing column throws when the row is read.
        /// </summary>
        private List<tblLockDate> FilltblLockDate(DataTable tbl)
        {
            List<tblLockDate> tblLockDate = null;
            tblLockDate = tbl.Rows.Cast<DataRow>().Select(c => new tblLockDate
            {
                LOCKDATE = bllBase.String(c["LOCKDATE"], true),
            }).ToList();

            return tblLockDate;
        }
        private List<tblCashBank> FilltblCashBank(DataTable tbl)
        {
            List<tblCashBank> tblCashBank = null;
            tblCashBank = tbl.Rows.Cast<DataRow>().Select(c => new tblCashBank
            {
                OOWNCODE = bllBase.String(c["OOWNCODE"], true),
                FIBSACCT = bllBase.String(c["FIBSACCT"], true),
                CBRANCHCODE = bllBase.String(c["CBRANCHCODE"], true),
            }).ToList();

            return tblCashBank;
        }
        /// <summary>
        /// Both behaviour flags are read as integers through bllBase.Int32 rather than as strings.
        /// </summary>
        private List<tblFirmBehaviour> FilltblFirmBehaviour(DataTable tbl)
        {
            List<tblFirmBehaviour> tblFirmBehaviour = null;
            tblFirmBehaviour = tbl.Rows.Cast<DataRow>().Select(c => new tblFirmBehaviour
            {
                NCHECKDUPLICATERECEIPTCHEQUE = bllBase.Int32(c["NCHECKDUPLICATERECEIPTCHEQUE"]),
                NTHIRDPARTYCHEQUE = bllBase.Int32(c["NTHIRDPARTYCHEQUE"]),
            }).ToList();
            return tblFirmBehaviour;
        }
        /// <summary>
        /// The DAL reply "Yes" short-circuits the error check, so tMsg stays string.Empty and that
        /// empty string is returned. Any other reply that HasError flags throws an Exception
        /// carrying the extracted text. Otherwise the method returns whatever HasError placed in
        /// tMsg.
        /// </summary>
        public string fnClientValidate(string p_str, string p_Error)
        {
            string cMessage = new dalAutoCshBank(CurrUserObj).fnClientValidate(p_str, p_Error);
            string tMsg = string.Empty;
            if (cMessage != "Yes" && DAL.ErrorHelper.HasError(cMessage, out tMsg))
            {
                throw new Exception(tMsg);
            }
            return tMsg;
        }
        /// <summary>
        /// Runs two DAL queries with the same row handle and client code: one for client details
        /// and one for that client's bank accounts. The two lists are packed in that order.
        /// </summary>
        public clsZipFile getClientDetails(int tnRowHandle, string tcClientCode, ref string p_Error)
        {
            DataTable tbl = null;
            List<ListContainer> oTable = new List<ListContainer>();
            tbl = new DAL.dalAutoCshBank(CurrUserObj).getClientDetails(tnRowHandle, tcClientCode);
            List<tblClDetails> clientdetails = FilltblClDetails(tbl);
            tbl = new DAL.dalAutoCshBank(CurrUserObj).getClBankDetails(tnRowHandle, tcClientCode);
            List<tblClBkDetails> cashbank = FilltblClBkDetails(tbl);
            oTable = Compressor.AddCollection(new[] { Compressor.ExeByte(clientdetails, ""), Compressor.ExeByte(cashbank, "") });
            return Compressor.Execute(oTable, true, false, "");

        }
        private List<tblClDetails> FilltblClDetails(DataTable tbl)
        {
            List<tblClDetails> tblClDetails = null;
            tblClDetails = tbl.Rows.Cast<DataRow>().Select(c => new tblClDetails
            {
                CCLIENTCODE = bllBase.String(c["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(c["CCLIENTNAME"], true),
                CBANKDETAILS = bllBase.String(c["CBANKDETAILS"], true),
                CBRANCHCODE = bllBase.String(c["CBRANCHCODE"], true),
            }).ToList();
            return tblClDetails;
        }
        private List<tblClBkDetails> FilltblClBkDetails(DataTable tbl)
        {
            List<tblClBkDetails> tblClBkDetails = null;
            tblClBkDetails = tbl.Rows.Cast<DataRow>().Select(c => new tblClBkDetails
            {
                CBANKCODE = bllBase.String(c["CBANKCODE"], true),
                CBANKACNUMBER = bllBase.String(c["CBANKACNUMBER"], true),
                CBANKNAME = bllBase.String(c["CBANKNAME"], true),
            }).ToList();
            return tblClBkDetails;
        }
        /// <summary>
        /// Unlike the multi-list methods, this passes its single list straight to
        /// Compressor.Execute without AddCollection.
        /// </summary>
        public clsZipFile getChequeDetails(string tcAcCode, string tcCheque, ref string p_Error)
        {
            DataTable tbl = null;
            tbl = new DAL.dalAutoCshBank(CurrUserObj).getChequeDetails(tcAcCode, tcCheque);
            List<tblChqDetails> chqdetails = FilltblChqDetails(tbl);
            return Compressor.Execute(chqdetails, true, false, "");
        }
        private List<tblChqDetails> FilltblChqDetails(DataTable tbl)
        {
            List<tblChqDetails> tblChqDetails = null;
            // The source column is Cheq_Dd_No, but the value is stored in the CCHEQUE property.
            tblChqDetails = tbl.Rows.Cast<DataRow>().Select(c => new tblChqDetails
            {
                CCHEQUE = bllBase.String(c["Cheq_Dd_No"], true),
            }).ToList();
            return tblChqDetails;
        }
        /// <summary>
        /// The correlate value, series branch code and search text are handed unchanged to the DAL.
        /// Each matching row becomes a client code, name, branch code and terminal code.
        /// </summary>
        public clsZipFile getClientFilter(int tnCorrelate, string tcSeriesBrCode, string tcSearchFilter, ref string p_Error)
        {
            DataTable tbl = null;
            tbl = new DAL.dalAutoCshBank(CurrUserObj).getClientFilter(tnCorrelate, tcSeriesBrCode, tcSearchFilter);
            List<tblClientFilter> chqdetails = FilltblClientFilter(tbl);
            return Compressor.Execute(chqdetails, true, false, "");
        }
        private List<tblClientFilter> FilltblClientFilter(DataTable tbl)
        {
            List<tblClientFilter> tblTransectionEditFilter = null;
            tblTransectionEditFilter = tbl.Rows.Cast<DataRow>().Select(c => new tblClientFilter
            {
                CCLIENTCODE = bllBase.String(c["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(c["CCLIENTNAME"], true),
                CBRCODE = bllBase.String(c["CBRCODE"], true),
                CTERMCODE = bllBase.String(c["CTERMCODE"], true),
            }).ToList();
            return tblTransectionEditFilter;
        }
        /// <summary>
        /// An OptionHistory entry is written with fixed literal arguments before the update runs.
        /// If that call throws, the update is never attempted. p_msg is passed by reference to the
        /// DAL, so any message the DAL sets reaches the caller, and the DAL's returned string is
        /// passed back unchanged.
        /// </summary>
        public string UpdateAutoCashBank(string p_ComionStr, string p_LoginDet, string p_Str, ref string p_msg)
        {
            new dalLDClassLibrary(CurrUserObj).OptionHistory("DESKTOP", "frmEditing", 2022, "17/03/2021 To 17/03/2022", "", "", 0, true, 1);
            string tcStr = new dalAutoCshBank(CurrUserObj).UpdateAutoCashBank(p_ComionStr, p_LoginDet, p_Str, ref p_msg);

            return tcStr;
        }
    }
}
