using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Model;

namespace DAL
{
    /// <summary>
    /// The automatic trade upload: the trades file of the day put to the server, each exchange
    /// file copied into the trades, the scrip name of a code and the net rate of trades moved to
    /// another client. Each member runs the stored procedure of its name, the caller's values as
    /// parameters; the procedures belong to the database the source doesn't hold.
    /// </summary>
    public class dalAutoTransUpload : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public dalAutoTransUpload(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Uploads the trades file of the settlement; true when the status is a success.</summary>
        public bool Tradeupload(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcTradesxmlfile, string tcOperation,
            DateTime tdTransactiondate, string tcDownloadPath, string tcBooktype, string tcMembercode, bool tlClienttoclient, string tcCroExchoperation)
        {
            return !ErrorHelper.HasError(dalProcedure.Execute(moDatabase, "USP_TRADEUPLOAD",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHANGECODE", tcExchangecode, "ICBOOKTYPECODE", tcBooktypecode,
                "INVALLAN", tnVallan, "ICTRADESXMLFILE", tcTradesxmlfile, "ICOPERATION", tcOperation, "IDTRANSACTIONDATE", tdTransactiondate,
                "ICDOWNLOADPATH", tcDownloadPath, "ICBOOKTYPE", tcBooktype, "ICMEMBERCODE", tcMembercode,
                "ILCLIENTTOCLIENT", tlClienttoclient, "ICCROEXCHOPERATION", tcCroExchoperation, "ICUSER", CurrUserObj.UserName));
        }

        /// <summary>
        /// Copies the settlement's exchange file into the trades: the response rows come back, the
        /// procedure's status in tcError and the number of trades it inserted added to tnInsertCount.
        /// </summary>
        public DataTable CopytoServer(ModSettleExchMast voSettle, string tcTrnDate, ref string tcError, GetDirPath voDirectory, ref int tnInsertCount)
        {
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = dalProcedure.Command(moDatabase, "USP_COPYTOSERVER", new object[] {
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICEXCHANGE", voSettle.CEXCHANGE, "ICBOOKTYPE", voSettle.CBOOKTYPE,
                    "ICBOOKTYPECODE", voSettle.CBOOKTYPECODE, "ICOPERATION", voSettle.COPERATION, "INSETTLEMENTNO", voSettle.NSETTLEMENTNO,
                    "ICFILENAME", voSettle.CNEWFILENAME, "ICFILETYPE", voSettle.CFILETYPE, "ICMEMBERCODE", voSettle.MemberCode,
                    "ICTRNDATE", tcTrnDate, "ICDIRECTORY", voDirectory == null ? "" : voDirectory.DirPath, "ICUSER", CurrUserObj.UserName });
                DBHelper.AddCursor(ref objDbCommand, "RESULT");
                moDatabase.AddOutParameter(objDbCommand, "ONINSERTCOUNT", DbType.Int32, 10);
                moDatabase.AddRetValParam(objDbCommand);
                DataSet ds = moDatabase.ExecuteDataSet(objDbCommand);
                object loCount = moDatabase.GetParameterValue(objDbCommand, "ONINSERTCOUNT");
                if (loCount != null && loCount != DBNull.Value)
                    System.Threading.Interlocked.Add(ref tnInsertCount, Convert.ToInt32(loCount));
                tcError = moDatabase.GetReturnValue(objDbCommand);
                return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
        }

        /// <summary>The name of the scrip code; empty when none comes back.</summary>
        public string ScripName(string tcScripCode)
        {
            DataTable dt = dalProcedure.Table(moDatabase, "USP_SCRIPNAME", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICSCRIPCODE", tcScripCode);
            return dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0][0]).Trim() : string.Empty;
        }

        /// <summary>
        /// Moves each trade to the new client and reads back its net rate: each trade's row takes
        /// the values the procedure answers (client name, final rate, brokerage per contract).
        /// </summary>
        public List<ModAutoUploadResponse> UpdateClientNetRate(List<ModAutoUploadResponse> voTrades, string tcNewClientCode, string tcExchCode,
            string tcExchangeOperation, string tcBooktypeCode, DateTime tdTransactionDate)
        {
            foreach (ModAutoUploadResponse loTrade in voTrades)
            {
                DataTable dt = dalProcedure.Table(moDatabase, "USP_UPDATECLIENTNETRATE",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOLDCLIENTCODE", loTrade.CCLIENTCODE, "ICNEWCLIENTCODE", tcNewClientCode,
                    "ICEXCHCODE", tcExchCode, "ICEXCHANGEOPERATION", tcExchangeOperation, "ICBOOKTYPECODE", tcBooktypeCode,
                    "IDTRANSACTIONDATE", tdTransactionDate, "ICSCRIPCODE", loTrade.CSCRIPCODE, "ICTRADENUMBER", loTrade.CTRADENUMBER,
                    "ICBUYSELL", loTrade.CBUYSELL, "INQUANTITY", loTrade.NQUANTITY, "INMARKETRATE", loTrade.NMARKETRATE, "ICUSER", CurrUserObj.UserName);
                loTrade.CCLIENTCODE = tcNewClientCode;
                if (dt.Rows.Count == 0)
                    continue;
                DataRow dr = dt.Rows[0];
                if (dt.Columns.Contains("CCLIENTNAME")) loTrade.CCLIENTNAME = Convert.ToString(dr["CCLIENTNAME"]).Trim();
                if (dt.Columns.Contains("NFINALRATE") && dr["NFINALRATE"] != DBNull.Value) loTrade.NFINALRATE = Convert.ToDouble(dr["NFINALRATE"]);
                if (dt.Columns.Contains("NBROKPERCONTRACT") && dr["NBROKPERCONTRACT"] != DBNull.Value) loTrade.NBROKPERCONTRACT = Convert.ToDouble(dr["NBROKPERCONTRACT"]);
            }
            return voTrades;
        }
    }
}
