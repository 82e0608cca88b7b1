/*
 * Builds a confirmation-statement report as an XML file and returns the file's base name.
 * GetConfirmReportName reads the caller from the incoming WCF message headers through GetUserObj,
 * deserializes the filter criteria, and fetches clients, transactions and notional profit/loss
 * rows. It links them by tnClientId in one DataSet and writes that DataSet with its schema to the
 * download folder. The modUser field is overwritten on every call and passed to each data class.
 */
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
namespace BLL.ReportHelper
{
    public class ConfirmationStatement : BllDisposable {

        /// <summary>
        /// Holds the user from the most recent GetConfirmReportName call, so two calls on one
        /// instance share it.
        /// </summary>
        private Model.modUser modUser;
        public ConfirmationStatement(){
        }

        /// <summary>
        /// Gets the user object from the incoming message headers
        /// </summary>
        public static Model.modUser GetUserObj()
        {

            // Returns null outside a WCF operation, where there are no incoming headers to read.
            if (OperationContext.Current != null)
            {
                MessageHeaders messageHeaders = OperationContext.Current.IncomingMessageHeaders;

                // The user header is read only when the message has more than two headers; with
                // two or fewer the result is null.
                if (messageHeaders.Count > 2)
                {
                    Model.modUser h = messageHeaders.GetHeader<Model.modUser>("modUser", "LogDtls");

                    return h;
                }
                else
                    return null;

            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Turns a comma-separated code list into a parenthesized, quoted list with embedded single
        /// quotes doubled, e.g. "A,O'B" gives "('A','O''B')".
        /// </summary>
        private string GetMarketManager(string mmanager)
        {
            string st = string.Empty;
            string[] s = mmanager.Split(',');
            foreach (string m in s)
            {
                st += string.Format("'{0}',", m.Replace("'", "''"));
            }
            if (st.Length > 0)
            {
                // Drops the trailing comma left by the loop before wrapping the list in
                // parentheses.
                st = st.Substring(0, st.Length - 1);
                st = string.Format("({0})", st);
            }

            return st;
        }

        public string GetConfirmReportName(byte[] ServiceReply)
        {
            modUser = GetUserObj();

            #region Function Object Decalaration
            Model.NotionalPrfLossFilterCriteria reportFilterCriteria = (Model.NotionalPrfLossFilterCriteria)Serialization.Server.Deserialize(ServiceReply);
            // Prefixes "lr1" to a 32-character hex GUID, so each report gets a distinct file name.
            string fileName = string.Format("lr1{0}", System.Guid.NewGuid().ToString("N"));


            int vnLogType = 4;
            string parameter = string.Empty;
            string ownCode = "";
            // An empty owner code leaves both filters empty; otherwise the client query gets the
            // quoted list and the other two queries get the raw string.
            if (reportFilterCriteria.OOWNCODE == string.Empty)
            {
                parameter = string.Empty;
                ownCode = "";
            }
            else
            {
                ownCode = GetMarketManager(reportFilterCriteria.OOWNCODE);
                parameter = reportFilterCriteria.OOWNCODE;
            }

            DataTable dtblTransactions = new DataTable();
            DataTable dtblultimate = new DataTable();
            DataTable dtblClients = new DataTable();

            DataSet dsFinal = new DataSet();

            #endregion

            #region Data Fetching

            dtblTransactions = new bllTransactions(modUser).getTransactions(vnLogType, parameter, "", "", "", "", "", reportFilterCriteria.CashString, reportFilterCriteria.FoString, reportFilterCriteria.EntireAccounts, reportFilterCriteria.StockExchangeCode,
                reportFilterCriteria.tcStartclientcode, reportFilterCriteria.tcEndclientcode, reportFilterCriteria.tcStartclientname, reportFilterCriteria.tcEndclientname);
            dtblClients = new bllNotionalProfitLossDer(modUser).getClientList(1, reportFilterCriteria.SortingBy, reportFilterCriteria.CashString, reportFilterCriteria.FoString, ownCode,
                reportFilterCriteria.tcStartclientcode, reportFilterCriteria.tcEndclientcode, reportFilterCriteria.tcStartclientname, reportFilterCriteria.tcEndclientname,
                reportFilterCriteria.tcClientfilter, reportFilterCriteria.tnPrintbouncedContract, reportFilterCriteria.tnOnlyFailure, reportFilterCriteria.MergedContract, reportFilterCriteria.TransactionDate);
            dtblultimate = new bllNotionalProfitLossDer(modUser).getNotionalProfitLoss(6, parameter, "", "", "", "", "", reportFilterCriteria.CashString, reportFilterCriteria.FoString, reportFilterCriteria.EntireAccounts, true, reportFilterCriteria.tlOptionsatprevclose);

            // Table order matters: indexes 0, 1 and 2 below refer to clients, transactions and
            // profit/loss in the order they are added here.
            dsFinal.Tables.Add(dtblClients);
            dsFinal.Tables[0].TableName = "t";
            dsFinal.Tables.Add(dtblTransactions);
            dsFinal.Tables[1].TableName = "a";
            dsFinal.Tables.Add(dtblultimate);
            dsFinal.Tables[2].TableName = "f";

            DataColumn[] key = new DataColumn[1];
            key[0] = dsFinal.Tables[0].Columns["tnClientId"];
            // Setting this key fails if tnClientId has duplicate or null values in the client
            // table.
            dsFinal.Tables[0].PrimaryKey = key;

            // Passing false creates no constraints, so transaction or profit/loss rows whose
            // tnClientId has no client row do not raise an error.
            DataRelation lcDataRelation = new DataRelation("relActTradesform",
               dsFinal.Tables[0].Columns["tnClientId"], dsFinal.Tables[1].Columns["tnClientId"],
               false);
            dsFinal.Relations.Add(lcDataRelation);

            DataRelation lcformDataRelation1 = new DataRelation("relformftr",
               dsFinal.Tables[0].Columns["tnClientId"], dsFinal.Tables[2].Columns["tnClientId"],
               false);
            dsFinal.Relations.Add(lcformDataRelation1);
            #endregion

            #region XML Dump

            string lcDownloadFilesPath = bllBase.getDownloadPath("", false);
            // Writing with the schema keeps the key and both relations in the file along with the
            // rows.
            dsFinal.WriteXml(lcDownloadFilesPath + @"\" + fileName + ".xml", XmlWriteMode.WriteSchema);

            #endregion
            // Returns the name without the ".xml" extension or folder path.
            return fileName;
        }
    } 
}
