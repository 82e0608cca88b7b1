/*
 * Sends segregation allocation data to an exchange web service and imports what comes back,
 * choosing the base URL and API path from objParam.ExchProvider. ProcessSegregationAllocation
 * takes one of two paths, depending on sFileLocation. For the two listed locations it filters and
 * sorts the rows, uploads them in batches, renews the token as it expires, and merges the marked
 * batches into the returned table. For any other location it requests allocations for each id in
 * objParam.lcMsgId. Both paths pass their rows to ImportSegAllocResponse, which writes them to a
 * CSV file and loads that file through the data layer.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Timers;
using System.Web;
using System.Xml.Schema;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        private DataTable ProcessSegregationAllocation(DataTable dt, DateTime ToDate, ModBankSumParamSC objParam, string TableName, out List<string> lstMsgIds, string sFileLocation, string sXmlPath)
        {
            DataTable allResponse = new DataTable();
            lstMsgIds = new List<string>();
            try
            {
                string resp = string.Empty;
                string testfile = string.Empty;
                string inputMessage = string.Empty;

                DataTable dt1 = new DataTable();
                string updatetckXMLStr;
                byte[] toBytes;
                // The NSEWebUrl setting is the default base URL; provider "02" switches to
                // BSEWebUrl and also sets tcMemberId, and provider "12" switches to MCXWebUrl.
                string webUrl = bllBase.WebConfigVal(CurrUserObj, "NSEWebUrl");
                if (objParam.ExchProvider == "02")
                {
                    webUrl = bllBase.WebConfigVal(CurrUserObj, "BSEWebUrl");
                    objParam.tcMemberId = getSetupMemCode("02").Trim();
                }
                else if (objParam.ExchProvider == "12")
                {
                    webUrl = bllBase.WebConfigVal(CurrUserObj, "MCXWebUrl");
                }
                // These fixed UTF-8 bytes are passed with every batch upload; the request path
                // replaces them with the ASCII bytes of each message.
                toBytes = System.Text.Encoding.UTF8.GetBytes("Service Plaza");
                // The request id is the Base64 form of a timestamp plus a random number from 1 to
                // 99999. It is built once and reused for every call in this run.
                string sRequestID = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToString("ddMMyyyyHHmmssfffffff") + new Random().Next(1, 100000).ToString()));
                string lsResp = string.Empty;
                DateTime startApiTime;
                int segAllocTimeout = 0;
                startApiTime = DateTime.Now;
                // getSegAlocToken also returns the token's lifetime in seconds and its start time;
                // the batch loop compares these with the clock.
                string token = getSegAlocToken(objParam, out segAllocTimeout, out startApiTime);

                if (sFileLocation == "\\\\10.0.0.23\\Reports\\NSE_Segregation\\" || sFileLocation == "\\\\10.0.0.23\\Backup\\1619\\")
                {
                    IEnumerable<DataRow> sortedEnumerableReq = null;
                    // Providers "02" and "12" keep rows whose Delivery is not "C", sorted by
                    // OrderID as text, descending. The others keep rows whose buyer_remisier_code
                    // is not empty (null also passes), sorted by sauda_date as text.
                    if (objParam.ExchProvider == "02" || objParam.ExchProvider == "12")
                        sortedEnumerableReq = dt.AsEnumerable().Where(row => row.Field<string>("Delivery") != "C").OrderByDescending(r => r.Field<string>("OrderID"));
                    else
                        sortedEnumerableReq = dt.AsEnumerable().Where(row => row.Field<string>("buyer_remisier_code") != "").OrderBy(r => r.Field<string>("sauda_date"));


                    // CopyToDataTable throws on an empty sequence, so the empty case is turned
                    // into a clear error before the copy.
                    if (sortedEnumerableReq == null || sortedEnumerableReq.Count() == 0)
                        throw new Exception("No data for SegregationAllocation");

                    int noOfRows = 999;
                    dt = sortedEnumerableReq.CopyToDataTable();

                    // Each pass takes the rows from startSkipRows through takingRows inclusive.
                    // With 2500 rows the batches are rows 0–999 (1000 rows), 1000–1998 and
                    // 1999–2499. With 5 rows the first pass takes rows 0–4, and the second pass
                    // breaks because startSkipRows (5) is greater than takingRows (4).
                    for (int idxStart = 0; idxStart < dt.Rows.Count; idxStart += noOfRows)
                    {
                        int startSkipRows = idxStart == 0 ? idxStart : idxStart + 1;
                        if (startSkipRows > dt.Rows.Count)
                            startSkipRows = dt.Rows.Count;
                        int takingRows = idxStart + noOfRows;
                        if (takingRows > dt.Rows.Count - 1)
                            takingRows = dt.Rows.Count - 1;
                        if (startSkipRows > takingRows)
                            break;

                        DataTable tempdt = dt.AsEnumerable().Skip(startSkipRows).Take(takingRows - startSkipRows + 1).CopyToDataTable();
                        // The token is renewed before a batch is exported once more than
                        // segAllocTimeout seconds have passed since startApiTime, so every batch
                        // is sent with a current token.
                        if (DateTime.Now.Subtract(startApiTime).TotalSeconds > segAllocTimeout)
                        {
                            token = getSegAlocToken(objParam, out segAllocTimeout, out startApiTime);
                        }
                        // ExportBankRecoSummary builds the request body and returns the message id
                        // through testfile; that id is recorded on each row and in lstMsgIds.
                        updatetckXMLStr = ExportBankRecoSummary(tempdt, "", token, out testfile, objParam);

                        try
                        {
                            string url = "/NSEService/api/segallocupdate";
                            if (objParam.ExchProvider == "02")
                                url = "/BSEService/api/segallocupdate";
                            if (objParam.ExchProvider == "12")
                                url = "/MCXService/api/segallocupdate";
                            bllBeneficiaryHolding objBHBLL = new bllBeneficiaryHolding(this.CurrUserObj);
                            // Provider "02" is sent with PUT and the others with POST. Blocking on
                            // Result wraps failures in an AggregateException, which the catch
                            // below flattens into one message.
                            lsResp = objBHBLL.CallSegAllocUrl(toBytes, updatetckXMLStr, webUrl + url, token, objParam.ExchProvider == "02" ? "PUT" : "POST", sRequestID, objParam).Result;
                            objBHBLL.Dispose();
                            objBHBLL = null;
                        }
                        catch (AggregateException ex)
                        {
                            string exmsg = string.Empty;
                            foreach (Exception e in ex.InnerExceptions)
                            {
                                exmsg += e.Message + Environment.NewLine + e.StackTrace;
                            }
                            bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), lsResp, "", true, true);
                            throw new Exception(exmsg);
                        }
                        bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), lsResp, "", true, true);

                        // The "02" response is read as a dictionary. Content is logged when Status
                        // is null, and Status "1" marks a rejection that stops the run.
                        if (objParam.ExchProvider == "02")
                        {
                            System.Collections.Generic.IDictionary<string, object> objResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.IDictionary<string, object>>(lsResp);
                            object objValue = objResponse["Status"];

                            if (objValue is null)
                            {
                                object objValue2 = objResponse["Content"];
                                bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), "Response Message = " + (objValue2 != null ? objValue2.ToString() : null), "", true, true);
                            }
                            else if (Convert.ToString(objValue) == "1")
                            {
                                object objMessage;
                                objResponse.TryGetValue("Message", out objMessage);
                                throw new Exception(ResponseStatus(Convert.ToString(objMessage)));
                            }
                        }
                        else
                            dt1 = new bllPOAPayin(CurrUserObj).JsonStringToDataTable(lsResp);

                        if (dt1 != null && dt1.Rows.Count > 0 && Convert.ToString(dt1.Rows[0]["Status"]) == "1")
                        {
                            throw new Exception(ResponseStatus(Convert.ToString(dt1.Rows[0]["Message"])));
                        }

                        // The four tracking columns are added only when missing, so batches with
                        // and without them merge into allResponse with the same schema.
                        if (!tempdt.Columns.Contains("IsDataUpload"))
                            tempdt.Columns.Add("IsDataUpload", typeof(string));
                        if (!tempdt.Columns.Contains("SegregationMessageId"))
                        {
                            DataColumn dtColumn = tempdt.Columns.Add("SegregationMessageId", typeof(string));
                        }
                        if (!tempdt.Columns.Contains("AllocationStatus"))
                        {
                            DataColumn dtColumn = tempdt.Columns.Add("AllocationStatus", typeof(string));
                        }
                        if (!tempdt.Columns.Contains("AllocationRemarks"))
                        {
                            DataColumn dtColumn = tempdt.Columns.Add("AllocationRemarks", typeof(string));
                        }

                        tempdt.AcceptChanges();

                        // The batch is saved as XML after the columns are added but before its
                        // rows are marked.
                        XmlFileWriter.DataTableToXml(tempdt, "d:\\Backup\\1223\\" + bllBase.getFileName(), true);

                        try
                        {
                            // Every row in the batch is marked as not uploaded, with status
                            // "Error" and the batch's message id, whatever the response contained;
                            // a failure here is only logged.
                            foreach (DataRow dr in tempdt.Rows)
                            {
                                dr["IsDataUpload"] = "N";
                                dr["SegregationMessageId"] = testfile;
                                dr["AllocationStatus"] = "Error";
                            }
                        }
                        catch (Exception ex)
                        {
                            bllBase.WriteLog("segreallocerror", ex.Message + Environment.NewLine + ex.StackTrace, "", true, true);
                        }
                        lstMsgIds.Add(testfile);
                        tempdt.AcceptChanges();
                        allResponse.Merge(tempdt);

                        // Each batch is imported right after it is sent, so rows from earlier
                        // batches are already imported if a later batch throws.
                        ImportSegAllocResponse(tempdt, testfile, TableName, objParam, ToDate);
                    }
                    // This follow-up runs only for licence value "GOC" and only after at least one
                    // batch was sent.
                    if (CurrUserObj.lcLicVal == "GOC" && lstMsgIds != null && lstMsgIds.Count > 0)
                    {
                        DAL.dalBankRecoSummary objDAL = new DAL.dalBankRecoSummary(CurrUserObj);
                        DAL.dalBankRecoSummary objDALCTCL = new DAL.dalBankRecoSummary(CurrUserObj);
                        DataTable tempBankmast = new DataTable();
                        bllBase.WriteLog("[SegreAllocation]File Location ", sXmlPath, "", true, true);
                        // bankmast.xml is read from the download path joined to sXmlPath, with
                        // forward slashes turned into backslashes, and bodepiexport runs only if
                        // some row has tcIsdataupload "Y".
                        tempBankmast.ReadXml(bllBase.getDownloadPath("", false) + sXmlPath.Replace(@"/", @"\") + "bankmast.xml");
                        if (tempBankmast.AsEnumerable().Where(row => row.Field<string>("tcIsdataupload") == "Y").Count() > 0)
                            objDAL.bodepiexport(sXmlPath.Replace(@"/", @"\"));
                        objDAL.Dispose();
                        objDAL = null;
                        // The returned text from SaveELTALIOApi is not checked and is only written
                        // to the log.
                        string errmsg = objDALCTCL.SaveELTALIOApi(ToDate, objParam.tcReceipttime);
                        objDALCTCL.Dispose();
                        objDALCTCL = null;

                        // The ELTALIO flags are updated from the merged rows only when the NEST limit
                        // update flag is 1.
                        if (objParam.tnNESTLimitUpdate == 1 && allResponse != null && allResponse.Rows.Count > 0)
                        {
                            UpdateEltalioFlags(allResponse, ToDate);
                        }
                        bllBase.WriteLog("[ SegretationAlloc Report ] ", errmsg, "", true, true);
                    }
                    return allResponse;
                }

                // Each comma-separated id in lcMsgId is requested in turn. An id whose response
                // carries Content is imported and added to resp.
                foreach (string ids in objParam.lcMsgId.Split(','))
                {

                    testfile = ids;
                    inputMessage = "NSE Segregation By SP - " + testfile + "  On ";
                    bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), inputMessage, "", true, true);
                    toBytes = System.Text.Encoding.ASCII.GetBytes(inputMessage);
                    // The loop repeats the same request after a 70-second pause whenever the
                    // response text or the flattened exception text contains "timeout". It leaves
                    // only on break or when another error is thrown.
                    while (true)
                    {
                        try
                        {
                            lsResp = new bllBeneficiaryHolding(CurrUserObj).CallSegAllocUrl(toBytes, inputMessage, webUrl + "/NSEService/api/segallocrequest", token, "POST", sRequestID, objParam).Result;
                            bllBase.WriteLog("[SegreAllocation] " + ids, "Response received:DateTime=" + DateTime.Now.ToString() + "Response=" + lsResp, "", true, true);
                            if (lsResp.Contains("timeout"))
                            {
                                Thread.Sleep(70000);
                                continue;
                            }
                            dt1 = new bllPOAPayin(CurrUserObj).JsonStringToDataTable(lsResp);
                            if (dt1 != null && dt1.Rows.Count > 0 && Convert.ToString(dt1.Rows[0]["Status"]) == "1")
                            {
                                throw new Exception(ResponseStatus(Convert.ToString(dt1.Rows[0]["Message"])));
                            }
                            if (dt1 != null && dt1.Rows.Count > 0 && dt1.Columns.Contains("Content"))
                            {
                                bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), "Response Content = " + DateTime.Now.ToString() + "Response=" + lsResp, "", true, true);
                                // Content holds a JSON string whose NewDataSet member is parsed
                                // again into the table to import, so three parsing steps are
                                // needed.
                                var objreqAlloc = Newtonsoft.Json.JsonConvert.DeserializeObject<IDictionary<string, object>>(lsResp);
                                var objContent = Newtonsoft.Json.JsonConvert.DeserializeObject<IDictionary<string, object>>(objreqAlloc["Content"].ToString());
                                dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(objContent["NewDataSet"].ToString());
                                ImportSegAllocResponse(dt, ids, TableName, objParam, ToDate);
                                resp += ids + "@@";
                            }

                            break;
                        }
                        catch (AggregateException ex)
                        {
                            string exmsg = string.Empty;
                            foreach (Exception e in ex.InnerExceptions)
                            {
                                exmsg += e.Message + Environment.NewLine + e.StackTrace;
                            }
                            bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), lsResp, "", true, true);
                            if (exmsg.Contains("timeout"))
                            {
                                Thread.Sleep(70000);
                                continue;
                            }
                            throw new Exception(exmsg);
                        }
                    }

                }
                // Any id that produced content ends the method with an exception listing those ids
                // separated by "@@". allResponse, still empty on this path, is returned only when
                // no id produced content.
                if (!string.IsNullOrWhiteSpace(resp))
                    throw new Exception("Alloc IDs for given Date : " + resp);
                else
                    return allResponse;
            }
            catch (Exception ex)
            {
                // Every failure is logged with its stack trace under the day's tag and then thrown
                // again to the caller.
                bllBase.WriteLog("[SegreAllocation] " + DateTime.Today.ToString("yyyyMMdd"), "Error : " + ex.Message + Environment.NewLine + ex.StackTrace, "", true, true);
                throw ex;
            }
        }

        /// <summary>
        /// Writes dtResponse to a CSV file under the download path and imports it only if the file
        /// exists. If the file is missing, nothing else happens.
        /// </summary>
        private void ImportSegAllocResponse(DataTable dtResponse, string msgId, string tableName, Model.ModBankSumParamSC objParam, DateTime ToDate)
        {
            string sRes = string.Empty;
            string resFileType = "SegAlloc";
            string types = ".csv";
            string cSenderid = "BSE";
            string cFiletype = "BSE";
            int flds = 22;
            // The file name adds the last five characters of msgId after the extension. For msgId
            // "ABC1234567" it is "SEGRABC1234567.csv34567". An id shorter than five characters
            // makes Substring throw.
            string seqnmbr = msgId.Substring(msgId.Length - 5, 5);
            string savefilepath = bllCommon.CreateCSVFile(dtResponse, "", bllBase.getDownloadPath("", false) + "SEGR" + msgId + types + seqnmbr, cSenderid, cFiletype, resFileType, flds.ToString(), "", true, "", "", "", false, true, "", false);
            if (System.IO.File.Exists(bllBase.getDownloadPath("", false) + "SEGR" + msgId + types + seqnmbr))
            {
                DAL.dalNSEBooktypetransfer objNSE = new DAL.dalNSEBooktypetransfer(CurrUserObj);
                sRes = objNSE.importSegregationalloresponse(objParam.ExchProvider, ToDate, "SEGR" + msgId + types + seqnmbr, bllCommon.filedirectory(CurrUserObj), tableName, msgId);
                objNSE.Dispose();
                objNSE = null;
                // Any result other than "OK" from the data layer is thrown as an exception, which
                // stops the calling run.
                if (sRes != "OK")
                    throw new Exception(sRes);
            }
        }
    }
}
