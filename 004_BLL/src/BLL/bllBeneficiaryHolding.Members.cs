// Members of bllBeneficiaryHolding that its pieces call and no file holds, written from their callers.
// Its values are not in the source and were written for this build: the log extension the log
// writer's own default, the upload's form field and content type the plain ones, the client
// instruction columns those the other version's mapping (bllBeneficiaryHolding.HoldingQueriesOtherVersion.cs) reads;
// getBSEApiCall's address the host's setting under its own name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Model;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        // The extension the exchange request's log is written with (bllBase.WriteLog's third argument).
        string timestampformat = ".log";

        // The key these encoders take is the host's, as with Model.Encryption.EncryptionAlgorithm: none
        // is written, so each call fails as a call with a wrong key does.
        public string AES256Encrypt(string tcValue, string tcKey)
        {
            throw new CryptographicException("The encryption key is not available.");
        }

        public string Encrypt(string tcValue, string tcKey)
        {
            throw new CryptographicException("The encryption key is not available.");
        }

        // The file upload callasync hands its gzip file to: the multipart post with the exchange's
        // token, exchange, member and login headers.
        public async Task<string> getNSEHoldStatApi(byte[] dataByte, string ApritUri, string Token, string FilePath, string tcExchangecode, string LoginId, string MemberCode)
        {
            return await Task.Run(() => UploadFileWithProxy(ApritUri, Token, FilePath, "file", "application/octet-stream", MemberCode, LoginId, tcExchangecode));
        }

        // The depository's file upload: the multipart post with the bearer token.
        public string test_2(string url, string Token, string FilePath)
        {
            return UploadFileWithHeaders(url, Token, FilePath, "file", "application/octet-stream");
        }

        // The share of the chunks sent so far, in percent, told to the upload's progress handler.
        public int getProgressCnt(int tnDone, int tnTotal)
        {
            int lnPercent = tnTotal > 0 ? tnDone * 100 / tnTotal : 100;
            if (fileUploadProgressHandler != null) fileUploadProgressHandler(lnPercent.ToString() + "%");
            return lnPercent;
        }

        // The reason code of a record the depository's reply marks as mismatched: its status field.
        public string ReasonODORMismacthNSDL(DataTable dtAccount, DataRow dr, string tcStatusField)
        {
            return BLLConverter.GetString(dr, tcStatusField, dtAccount);
        }

        private sealed class ZonalMasterRowMapper
        {
            public DataTable ZonalTable;

            internal Model.modZonalMaster ToZonalMaster(DataRow r)
            {
                return new ZonalMasterRowMapper2 { SourceTable = ZonalTable }.MapZonalMaster(r);
            }
        }

        public static List<modZonalMaster> FillZonalMaster4Demat(DataTable dtZonal)
        {
            ZonalMasterRowMapper2 mapper = new ZonalMasterRowMapper2 { SourceTable = dtZonal };
            return dtZonal.Rows.Cast<DataRow>().Select(r => mapper.MapZonalMaster(r)).ToList();
        }

        public static List<getPOAtoNBFCBeneficiary> FillGetPOAtoNBFCBeneficiary(DataTable dtBeneficiary)
        {
            BeneficiaryRowMapper mapper = new BeneficiaryRowMapper { SourceTable = dtBeneficiary };
            return dtBeneficiary.Rows.Cast<DataRow>().Select(r => mapper.MapBeneficiary(r)).ToList();
        }

        public static List<getPOASlipBook> fillGetPOASlipBook(DataTable dtSlipBook)
        {
            SlipBookRowMapper mapper = new SlipBookRowMapper { SourceTable = dtSlipBook };
            return dtSlipBook.Rows.Cast<DataRow>().Select(r => mapper.MapSlipBook(r)).ToList();
        }

        public static List<ModBentoClientSC> FillClientAdd(DataTable dtClient)
        {
            return dtClient.AsEnumerable().Select(row => new ModBentoClientSC
            {
                TRANSACTION = BLLConverter.GetDouble(row, @"tran_det_slno"),
                SUBTRANS = BLLConverter.GetDouble(row, @"TRAN_SUBOTRNSNO"),
                EXCHCODE = BLLConverter.GetString(row, @"EXCHANGECODE"),
                ISINCODE = BLLConverter.GetString(row, @"ISINCODE"),
                SHORTSCRIP = BLLConverter.GetString(row, @"SHORTSCRIP"),
                EGROUP = BLLConverter.GetString(row, @"EGROUP"),
                VALLAN = BLLConverter.GetInt32(row, @"NVALLAND"),
                COMPCODE = BLLConverter.GetString(row, @"COMPCODE"),
                GIVQTY = BLLConverter.GetDouble(row, @"NQUANTITY"),
                NMARKETVALUE = BLLConverter.GetDouble(row, @"nmarkvalue"),
                NMARKETRATE = BLLConverter.GetDouble(row, @"NMARKETRATE"),
                CBRANCHCODE = BLLConverter.GetString(row, @"cbranchcode"),
                CTERMCODE = BLLConverter.GetString(row, @"CTERMCODE"),
                CDEALERCODE = BLLConverter.GetString(row, @"cdealercode"),
                CFAMILYCODE = BLLConverter.GetString(row, @"cfamilycode"),
                CSUBCODE = BLLConverter.GetString(row, @"cSubcode"),
                CTEAMLEADERCODE = BLLConverter.GetString(row, @"CORDERSOURCE"),
                CINTRODUCERCODE = BLLConverter.GetString(row, @"CINTRODUCERCODE"),
                SERIAL = BLLConverter.GetDouble(row, @"nserialnoto"),
                GIVDEPOSITORY = BLLConverter.GetString(row, @"gCDPCODE"),
                RECDEPOSITORY = BLLConverter.GetString(row, @"CDPCODE"),
                CPREFIX = BLLConverter.GetString(row, @"nmepid"),
                DPCODE = BLLConverter.GetString(row, @"CDPCODE"),
                DPID = BLLConverter.GetString(row, @"CDPID"),
                CLIENTOCODE = BLLConverter.GetString(row, @"CLIENTCODE"),
                CLIENTNAME = BLLConverter.GetString(row, @"CLIENTNAME"),
                DIRCLINT = BLLConverter.GetString(row, @"CISURGENTORDER"),
                ACTIVE = BLLConverter.GetString(row, @"CNOTE"),
                NTOTID = BLLConverter.GetDouble(row, @"ntotid"),
                CRESTRICTOUTGOING = BLLConverter.GetString(row, @"CRESTRICTOUTGOING"),
                CUNKNOWNID = BLLConverter.GetString(row, @"cunknownid"),
                CSENDSMS = BLLConverter.GetString(row, @"CSENDSMS"),
                CINDICATOR = BLLConverter.GetString(row, @"cindicator"),
                NVALUE = BLLConverter.GetDouble(row, @"nvalue"),
                CMOBILE = BLLConverter.GetString(row, @"CMOBILE"),
                CSMSMESSAGE = BLLConverter.GetString(row, @"csmsmessage"),
                CFROMDPCODE = BLLConverter.GetString(row, @"cfromdpcode"),
                CFROMDPID = BLLConverter.GetString(row, @"CFROMDPID"),
                CDESCRIPTION = BLLConverter.GetString(row, @"CDESCRIPTION"),
                CDEPOSITORYNAME = BLLConverter.GetString(row, @"CDEPOSITORYNAME")
            }).ToList();
        }

        /// <summary>Uploads the file to the exchange's service at the address the setting "getBSEApiCall" holds, with its date and type.</summary>
        public void getBSEApiCall(string tcFileName, DateTime tdDate, string tcType)
        {
            using (var webClient = new System.Net.WebClient())
            {
                webClient.QueryString.Add("date", tdDate.ToString("yyyyMMdd"));
                webClient.QueryString.Add("type", tcType);
                webClient.UploadFile(bllBase.WebConfigVal(CurrentUser, "getBSEApiCall"), tcFileName);
            }
        }
    }
}
