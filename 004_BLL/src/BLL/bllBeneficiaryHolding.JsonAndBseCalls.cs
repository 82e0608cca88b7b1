/*
 * Moves depository holding data between JSON text, DataTables and a benaccount list, and posts
 * requests to an external HTTPS endpoint. Incoming responses are parsed by JsonStringToDataTable
 * or the Newtonsoft converters, and fillbenExpRes maps rows onto benaccount objects through
 * GetRowString. ConvertTable reshapes a holdings table by dropping, renaming and reordering
 * columns, and CreatJson then serialises it behind a caller-supplied heading. BSEZip gzips a
 * string into a byte-per-char string, callUrlBse POSTs a byte payload with optional token headers
 * through a configured proxy, and AcceptAllCertifications is a certificate-validation callback.
 */
using Model;
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Net.Security;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        /// <summary>
        /// When the table has a colName column, that row's value for colName is returned;
        /// a string[] value yields its first element. Otherwise colName itself is returned.
        /// </summary>
        private string GetRowString(DataTable dataTable, DataRow row, string colName)
        {
            // A missing column does not throw; the column name comes back instead, so a table
            // without "Fees" gives Fees = "Fees".
            if (dataTable.Columns.Contains(colName))
            {
                // Cells deserialised from JSON arrays can hold string[]; any other cell type gives
                // null here and falls through to Convert.ToString.
                var settlement_no = row[colName] as string[];
                // An empty array or a non-array value drops to Convert.ToString, which turns
                // DBNull into an empty string.
                return settlement_no?.Length > 0 ? settlement_no[0] : Convert.ToString(row[colName]);
            }

            return colName;
        }
        #region Trans Change on 29-AUG-2022


        /// <summary>
        /// Builds one benaccount per row, with every field read as a string through GetRowString.
        /// An empty table gives an empty list.
        /// </summary>
        public List<Model.benaccount> fillbenExpRes(DataTable dataTable, string lcTranDt, string lchrdCode)
        {
            List<Model.benaccount> retVal = new List<Model.benaccount>();
            try
            {
                // Request_Date is the only field not taken from the row; every object gets the
                // caller's lcTranDt.
                retVal = dataTable.Rows.Cast<DataRow>().Select(row =>
                new Model.benaccount
                {
                    Request_ID = GetRowString(dataTable, row, "Request_ID"),
                    Request_Date = lcTranDt,
                    Response_Date = GetRowString(dataTable, row, "Response_Date"),
                    Account_Type = GetRowString(dataTable, row, "Account_Type"),
                    Broker_Code = GetRowString(dataTable, row, "Broker_Code"),
                    Depository = GetRowString(dataTable, row, "Depository"),
                    DP_Id = GetRowString(dataTable, row, "DP_Id"),
                    Client_Id = GetRowString(dataTable, row, "Client_Id"),
                    Client_Name = GetRowString(dataTable, row, "Client_Name"),
                    S_Holding = GetRowString(dataTable, row, "S_Holding"),
                    F_Holding = GetRowString(dataTable, row, "F_Holding"),
                    RMS_Block = GetRowString(dataTable, row, "RMS_Block"),
                    DP_Block = GetRowString(dataTable, row, "DP_Block"),
                    Isin = GetRowString(dataTable, row, "Isin"),
                    Available_Qty = GetRowString(dataTable, row, "Available_Qty"),
                    NCS_Pledged = GetRowString(dataTable, row, "NCS_Pledged"),
                    NCS_Lock_In = GetRowString(dataTable, row, "NCS_Lock_In"),
                    Ban_Status = GetRowString(dataTable, row, "Ban_Status"),
                    Coll_Status = GetRowString(dataTable, row, "Coll_Status"),
                    ASLBLOCK_Status = GetRowString(dataTable, row, "ASLBLOCK_Status"),
                    Void_Qty = GetRowString(dataTable, row, "Void_Qty"),
                    Err_Status_Cd = GetRowString(dataTable, row, "Err_Status_Cd"),
                    Unaccepted = GetRowString(dataTable, row, "Unaccepted"),
                    Encumbered = GetRowString(dataTable, row, "Encumbered"),
                    Disputed = GetRowString(dataTable, row, "Disputed"),
                    OffMktPledge = GetRowString(dataTable, row, "OffMktPledge"),
                    P2C = GetRowString(dataTable, row, "P2C"),
                    CMPool = GetRowString(dataTable, row, "CMPool"),
                    CMCollateral = GetRowString(dataTable, row, "CMCollateral"),
                    CorpAction = GetRowString(dataTable, row, "CorpAction"),
                    RefinancedQty = GetRowString(dataTable, row, "RefinancedQty"),
                    Fees = GetRowString(dataTable, row, "Fees"),
                    Response_Version = GetRowString(dataTable, row, "Response_Version"),
                    Usable_AvaibleQty = GetRowString(dataTable, row, "Usable_AvaibleQty"),
                    Segregated = GetRowString(dataTable, row, "Segregated"),
                    OF_Pledg = GetRowString(dataTable, row, "OF_Pledg"),
                    NSE_SETTLEMENT_NO = GetRowString(dataTable, row, "NSE_SETTLEMENT_NO"),
                    Server_Status = GetRowString(dataTable, row, "Server_Status"),
                }).ToList();
            }
            finally
            {

            }

            return retVal;
        }

        #endregion Trans Change on 29-AUG-2022

        #region Trans Change on API 20-SEP-2022

        /// <summary>
        /// Parses a flat JSON array of objects by string splitting rather than a JSON parser. Every
        /// cell is stored as a string, and the column set is taken from the first object alone.
        /// </summary>
        public DataTable JsonStringToDataTable(string jsonString)
        {
            DataTable dataTable = new DataTable();
            // All square brackets are removed, then the text is split after each "}" that is
            // followed by a comma. As a result, nested arrays and brackets inside values are lost.
            string[] jsonStringArray = Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "(?<=})\\s*,");
            List<string> ColumnsName = new List<string>();

            foreach (string jSA in jsonStringArray)
            {
                // Splits one object into key:value pieces on every comma, so a value that contains
                // a comma becomes several pieces.
                string[] jsonStringData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                foreach (string jSD in jsonStringData)
                {
                    try
                    {
                        // A piece without a colon gives idx -1, and the Substring below then
                        // throws.
                        int idx = jSD.IndexOf(":");
                        // Taking idx - 1 characters drops the character just before the colon,
                        // which is the closing quote of the key. For "Isin":"INE0", idx is 6, the
                        // substring is "Isin with its opening quote, and removing quotes leaves
                        // Isin.
                        string ColumnsNameData = jSD.Substring(0, idx - 1).Replace("\"", "");

                        if (!ColumnsName.Contains(ColumnsNameData))
                        {
                            ColumnsName.Add(ColumnsNameData);
                        }
                    }
                    catch (Exception)
                    {
                        // During column discovery, any unparsable piece stops the whole parse.
                        // Empty input also ends up here, because it yields a single empty piece.
                        throw new Exception(string.Format("Error Parsing Column Name : {0}", jSD));
                    }
                }
                // Only the first object is scanned, so keys that appear only in later objects
                // never become columns.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                DataColumn dataColumn = dataTable.Columns.Add(AddColumnName.Trim());
            }

            foreach (string jSA in jsonStringArray)
            {
                // Each object, including the first, becomes one row, and its pieces are parsed
                // again in the same way.
                string[] RowData = Regex.Split(jSA.Replace("}", "").Replace("{", ""), ",");
                DataRow nr = dataTable.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // The value is everything after the first colon with all double quotes
                        // removed, so a value such as a time keeps its later colons.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        // If the key is not a column, the indexer throws and the catch below skips
                        // just that piece.
                        nr[RowColumns.Trim()] = RowDataString;

                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                // A row is added even when none of its pieces matched, so its cells stay empty.
                dataTable.Rows.Add(nr);
            }
            return dataTable;
        }
        #endregion Trans Change on API 20-SEP-2022


        #region Trans Change on API 24-SEP-2022

        /// <summary>
        /// Newtonsoft maps each top-level property of the JSON object to a table, and each table's
        /// value must be an array of row objects.
        /// </summary>
        public DataSet NewtonsoftConvertDataSet(string lcResponse)
        {
            DataSet dataset = JsonConvert.DeserializeObject<DataSet>(lcResponse);
            return dataset;
        }

        public DataTable NewtonsoftConvert(string lcResponse)
        {
            DataSet dataset = JsonConvert.DeserializeObject<DataSet>(lcResponse);
            // The result comes from deserialising the response directly as a DataTable, which
            // expects a JSON array of row objects at the top level.
            return (DataTable)JsonConvert.DeserializeObject(lcResponse, (typeof(DataTable)));
        }
        #endregion Trans Change on API 24-SEP-2022

        #region Trans Change on 21-NOV-2023
        /// <summary>
        /// Reshapes the table in place into the layout the later JSON export uses, and returns the
        /// same instance.
        /// </summary>
        public DataTable ConvertTable(DataTable dt)
        {
            // The added Client_Gr_Id column defaults to an empty string, so existing and new rows
            // get "" instead of DBNull.
            if (!dt.Columns.Contains("Client_Gr_Id"))
            {
                DataColumn clientGroupColumn = new DataColumn("Client_Gr_Id");
                clientGroupColumn.DataType = typeof(string);
                clientGroupColumn.DefaultValue = "";
                dt.Columns.Add(clientGroupColumn);
            }
            // These removals skip columns that are absent, so the method can run on tables with or
            // without the extra holding columns.
            if (dt.Columns.Contains("Encumbered")) dt.Columns.Remove("Encumbered");
            if (dt.Columns.Contains("OffMktPledge")) dt.Columns.Remove("OffMktPledge");
            if (dt.Columns.Contains("P2C")) dt.Columns.Remove("P2C");
            if (dt.Columns.Contains("CMPool")) dt.Columns.Remove("CMPool");
            if (dt.Columns.Contains("CMCollateral")) dt.Columns.Remove("CMCollateral");
            if (dt.Columns.Contains("CorpAction")) dt.Columns.Remove("CorpAction");
            if (dt.Columns.Contains("RefinancedQty")) dt.Columns.Remove("RefinancedQty");
            if (dt.Columns.Contains("Fees")) dt.Columns.Remove("Fees");
            // The renames also skip missing columns. The SetOrdinal calls below, however, look up
            // the new names without checking and throw if any were never present.
            if (dt.Columns.Contains("Depository")) dt.Columns["Depository"].ColumnName = "Depository_Cd";
            if (dt.Columns.Contains("Client_Id")) dt.Columns["Client_Id"].ColumnName = "Client_Cd";
            if (dt.Columns.Contains("Broker_Code")) dt.Columns["Broker_Code"].ColumnName = "Broker_Cd";
            if (dt.Columns.Contains("Response_Version")) dt.Columns["Response_Version"].ColumnName = "Ver_no";
            if (dt.Columns.Contains("Request_Id")) dt.Columns["Request_Id"].ColumnName = "response_MesgId";
            if (dt.Columns.Contains("Response_Date")) dt.Columns["Response_Date"].ColumnName = "Rspnse_Dt";
            if (dt.Columns.Contains("Account_Type")) dt.Columns["Account_Type"].ColumnName = "Acc_Type";
            if (dt.Columns.Contains("Server_Status")) dt.Columns["Server_Status"].ColumnName = "Rsn_Cd";


            // Columns are placed in ascending positions 0 to 11. Each move only shifts columns
            // after that position, so the earlier placements hold and the remaining columns follow
            // in their previous relative order.
            dt.Columns["DP_Id"].SetOrdinal(0);
            dt.Columns["response_MesgId"].SetOrdinal(1);
            dt.Columns["Rspnse_Dt"].SetOrdinal(2);
            dt.Columns["Acc_Type"].SetOrdinal(3);
            dt.Columns["Rsn_Cd"].SetOrdinal(4);
            dt.Columns["Client_Name"].SetOrdinal(5);
            dt.Columns["S_Holding"].SetOrdinal(6);
            dt.Columns["F_Holding"].SetOrdinal(7);
            dt.Columns["Client_Gr_Id"].SetOrdinal(8);
            dt.Columns["Depository_Cd"].SetOrdinal(9);
            dt.Columns["Broker_Cd"].SetOrdinal(10);
            dt.Columns["Client_Cd"].SetOrdinal(11);



            return dt;
        }
        #endregion Trans Change on 21-NOV-2023

        #region Trans Change on 24-NOV-2023
        /// <summary>
        /// Heading is expected to open a JSON object that ends with a key, and the closing brace is
        /// appended here. With no rows, DataTableToJsonObj returns null and the result is just
        /// Heading followed by "}".
        /// </summary>
        public string CreatJson(DataTable dt, string Heading, string tcExchangecode = "")
        {
            string jsonString = string.Empty;
            string data = DataTableToJsonObj(dt, tcExchangecode);
            jsonString = Heading + data + "}";
            return jsonString;
        }
        /// <summary>
        /// Writes each row as a JSON object with every value as a quoted, trimmed string, and
        /// returns null for a table with no rows.
        /// </summary>
        public string DataTableToJsonObj(DataTable tblExportable, string tcExchangecode = "")
        {
            DataSet dataSet = new DataSet();
            // Merge copies the table into a fresh DataSet, so Tables[0] below is that copy and the
            // caller's table is not modified.
            dataSet.Merge(tblExportable);
            StringBuilder jsonString = new StringBuilder();
            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
            {
                jsonString.Append("[");
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    jsonString.Append("{");
                    for (int j = 0; j < dataSet.Tables[0].Columns.Count; j++)
                    {
                        // For these three code columns, embedded CRLF pairs are also removed from
                        // the value.
                        if (dataSet.Tables[0].Columns[j].ColumnName.Trim() == "Depository_Cd" || dataSet.Tables[0].Columns[j].ColumnName.Trim() == "Broker_Cd" || dataSet.Tables[0].Columns[j].ColumnName.Trim() == "Client_Cd")
                        {
                            // Every field except the last in a row is followed by a comma, so no
                            // trailing comma appears before the closing brace.
                            if (j < dataSet.Tables[0].Columns.Count - 1)
                            {
                                jsonString.Append("\"" + dataSet.Tables[0].Columns[j].ColumnName.Trim() + "\":" + "\"" + dataSet.Tables[0].Rows[i][j].ToString().Trim().Replace("\r\n", "") + "\"" + ",");
                            }
                            else if (j == dataSet.Tables[0].Columns.Count - 1)
                            {
                                jsonString.Append("\"" + dataSet.Tables[0].Columns[j].ColumnName.Trim() + "\":" + "\"" + dataSet.Tables[0].Rows[i][j].ToString().Trim().Replace("\r\n", "") + "\"");
                            }
                        }
                        else
                        {
                            string lcValue = dataSet.Tables[0].Rows[i][j].ToString().Trim();
                            // The reason-code column is blanked when the exchange code is "B" or
                            // "X". The comparison ignores the case of the column name but not the
                            // case of the exchange code.
                            if (dataSet.Tables[0].Columns[j].ColumnName.Trim().ToUpper() == "RSN_CD" && (tcExchangecode == "B" || tcExchangecode == "X")) lcValue = "";
                            if (j < dataSet.Tables[0].Columns.Count - 1)
                            {
                                jsonString.Append("\"" + dataSet.Tables[0].Columns[j].ColumnName.Trim() + "\":" + "\"" + lcValue + "\"" + ",");
                            }
                            else if (j == dataSet.Tables[0].Columns.Count - 1)
                            {
                                jsonString.Append("\"" + dataSet.Tables[0].Columns[j].ColumnName.Trim() + "\":" + "\"" + lcValue + "\"" + "");
                            }
                        }

                    }
                    // Objects are separated by commas, with none after the last row.
                    if (i == dataSet.Tables[0].Rows.Count - 1)
                    {
                        jsonString.Append("}");
                    }
                    else
                    {
                        jsonString.Append("},");
                    }
                }
                jsonString.Append("]");
                return jsonString.ToString();
            }
            else
            {
                return null;
            }
        }

        #endregion Trans Change on 24-NOV-2023

        #region Trans Change on 05-DEC-2023
        /// <summary>
        /// Can be used as a RemoteCertificateValidationCallback; it accepts a certificate only when
        /// the framework reported no SSL policy errors.
        /// </summary>
        public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion Trans Change on 05-DEC-2023

        #region Trans Change on 06-DEC-2023
        /// <summary>
        /// Gzips the string and returns the compressed bytes as a string with one char per byte
        /// (values 0 to 255), not as Base64.
        /// </summary>
        public string BSEZip(string value)
        {
            byte[] data = new byte[value.Length];

            int i = 0;
            // Each char is narrowed to its low byte, so characters above U+00FF do not survive the
            // round trip.
            foreach (char c in value.ToCharArray()) data[i++] = (byte)c;

            MemoryStream ms = new MemoryStream();
            GZipStream gzip = new GZipStream(ms, CompressionMode.Compress);

            gzip.Write(data, 0, data.Length);
            // Closing the GZip stream writes the final block and footer, so ms.ToArray must come
            // after this call to get complete data.
            gzip.Close();

            data = ms.ToArray();

            StringBuilder sb = new StringBuilder(data.Length);

            foreach (byte b in data)
            {
                sb.Append((char)b);
            }
            ms.Close();
            gzip.Dispose();
            ms.Dispose();
            return sb.ToString();
        }
        #endregion Trans Change on 06-DEC-2023

        #region Trans Change on 07-dec-2023


        /// <summary>
        /// POSTs dataByte to BEFSUrl and returns the response body decoded as UTF-8. Failures are
        /// logged and then rethrown.
        /// </summary>
        public string callUrlBse(byte[] dataByte, string BEFSUrl, string Token, string MemberCode = "", string LoginId = "", string LastWeekDay = "")
        {
            try
            {
                // This sets the protocol list for the whole process, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest apiServiceWebRequestCred = (HttpWebRequest)HttpWebRequest.Create(BEFSUrl);
                apiServiceWebRequestCred.UserAgent = @"something";
                // A proxy is used only when both PublicIP and Port are configured. A Port value
                // that is not numeric throws in Convert.ToInt32 and ends up in the catch.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "PublicIP")) && !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "Port")))
                {
                    apiServiceWebRequestCred.UseDefaultCredentials = true;
                    apiServiceWebRequestCred.Proxy = new WebProxy(bllBase.WebConfigVal(CurrentUser, "PublicIP"), Convert.ToInt32(bllBase.WebConfigVal(CurrentUser, "Port")));
                }
                else
                    apiServiceWebRequestCred.Proxy.Credentials = CredentialCache.DefaultCredentials;

                apiServiceWebRequestCred.ContentType = "application/json";

                // The four custom headers are sent only with a non-blank token, and blank
                // MemberCode, LoginId or LastWeekDay values are still added as headers.
                if (!string.IsNullOrWhiteSpace(Token))
                {
                    apiServiceWebRequestCred.Headers.Add("MFAToken", Token);
                    apiServiceWebRequestCred.Headers.Add("WDate", LastWeekDay);
                    apiServiceWebRequestCred.Headers.Add("MemberCode", MemberCode);
                    apiServiceWebRequestCred.Headers.Add("LoginId", LoginId);
                }

                apiServiceWebRequestCred.Method = "POST";
                // GetRequestStream opens the connection, so every header and property that must
                // affect the request has to be set before this call.
                Stream requestStream = apiServiceWebRequestCred.GetRequestStream();
                requestStream.Write(dataByte, 0, dataByte.Length);
                requestStream.Close();
                apiServiceWebRequestCred.KeepAlive = true;
                HttpWebResponse apiResweb;
                // GetResponse throws a WebException for HTTP error statuses, so error responses
                // reach the catch instead of being returned as text.
                apiResweb = (HttpWebResponse)apiServiceWebRequestCred.GetResponse();
                StreamReader responseReader = new StreamReader(apiResweb.GetResponseStream(), Encoding.UTF8);
                return responseReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged, and the bare throw then passes the
                // original exception up with its stack intact.
                bllBase.WriteLog("BSE RETN ensure Port used is correct", ex.Message + "\r\n" + ex.StackTrace, "Microsoft", true, true);
                throw;
            }
        }

        #endregion Trans Change on 07-dec-2023

    }
}
