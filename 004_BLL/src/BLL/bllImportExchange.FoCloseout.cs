/*
 * Runs the F&O closeout for each selected margin entry and packages what it produced as zip
 * payloads. For each selected entry, focloseout calls ProcessFocloseEntry, which calls the data
 * layer and updates the entry's ErrorFlag and NEWFILENAME. That call also fills the shared class
 * fields fileNames, closeRecords and pendingContainers, which focloseout later zips, serializes
 * and disposes. LoadPledgeSetup gathers pledge setup tables and file names through the same shared
 * fileNames list. WriteFileBatches groups pledge rows into batches of up to 100, and
 * AppendLogBatch builds one request per batch, which is encrypted, posted to a configured API and
 * logged along with the decrypted reply.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DAL;
using Model;
using System.Data.SqlClient;
using DocumentFormat.OpenXml.Spreadsheet;
namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Returns the shared zipFiles list: first the zip of generated files, then one built from
        /// the serialized per-entry snapshots and the updated input list. Entries with Nselect not
        /// true are skipped and keep their ErrorFlag.
        /// </summary>
        public List<Model.clsZipFile> focloseout(List<Model.ExchSpanMarginSC> _listFoclose, DateTime DtransctionDate)
        {

            foreach (ExchSpanMarginSC _foclose in _listFoclose)
            {
                if (_foclose.Nselect == true)
                    ProcessFocloseEntry(_foclose, DtransctionDate);
            }
            // With no generated files, a zip is still added under the FileNotPresent name, so the
            // caller always gets an entry in this position.
            if (fileNames.Count > 0)
                zipFiles.Add(Compressor.createZip(bllBase.getFileName(), fileNames.ToArray()));
            else
                zipFiles.Add(Compressor.createZip(clsCodeReUse.Constants.FileNotPresent, new string[] { }));

            List<ExchSpanMarginSC> _listFocloseRecord = _listFoclose;
            // pendingContainers holds one serialized closeRecords snapshot per processed entry,
            // and the input list goes in after it with each entry's ErrorFlag now set.
            containers.Add(new ListContainer { ListItem = Compressor.ExeByte(pendingContainers, string.Empty) });
            containers.Add(new ListContainer { ListItem = Compressor.ExeByte(_listFocloseRecord, string.Empty) });
            zipFiles.Add(Compressor.Execute(containers, true, false, string.Empty));

            // Only disposed after serialization, since ExeByte and Execute need the lists to still
            // hold data.
            DisposeGenericList(ref _listFocloseRecord);
            DisposeGenericList(ref containers);
            DisposeDataTable(ref pledgeSetupTable);
            DisposeDataTable(ref pledgeDetailTable);
            DisposeGenericList(ref containers);
            DisposeGenericList(ref closeRecords);
            DisposeGenericList(ref pendingContainers);

            return zipFiles;
        }


        /// <summary>
        /// Sets ErrorFlag to "S" on success and otherwise to the exception message; either
        /// way a snapshot of closeRecords is added to pendingContainers.
        /// </summary>
        private void ProcessFocloseEntry(ExchSpanMarginSC _foclose, DateTime DtransctionDate)
        {
            DataSet _ds = null;
            try
            {
                dalImportExchange _dalImportExchange = new dalImportExchange(CurrUserObj);
                // Every field of the entry is passed through. The download path tells the data
                // layer where to write any files, and those paths come back in the FileNames
                // table.
                _ds = _dalImportExchange.focloseout(_foclose.COOWNCODE, _foclose.CSCRIPCODE, DtransctionDate, "", _foclose.EXCHCODE, _foclose.GROUPCODE, _foclose.VALLAN, Convert.ToString(bllBase.getDownloadPath()), _foclose.NSEPERATEFILE, _foclose.TRFEXCHCODE, _foclose.tcOption, Convert.ToInt32(_foclose.tnClearingmember), _foclose.OPERATION, _foclose.TRFGROUPCODE);
                _dalImportExchange.Dispose();
                _dalImportExchange = null;

                // For the PLWHTHDR option, the transfer segment must be NSE-FO, NSE-CURR or
                // NSE-EQ. The query returns a row only when TRFEXCHCODE matches one of these, and
                // if none comes back the entry fails through the catch. The check runs after the
                // data layer call.
                if (_foclose.tcOption == "PLWHTHDR")
                {
                    string _queryVarTable = "Declare @SEGMENTS TTBLSTRINGS Insert Into @SEGMENTS(Segment) Values ('NSE-FO') Insert Into @SEGMENTS(Segment) Values ('NSE-CURR') Insert Into @SEGMENTS(Segment) Values ('NSE-EQ')";
                    _queryVarTable = _queryVarTable + " SELECT SEGMENT FROM @SEGMENTS WHERE SEGMENT='" + EscapeSqlText(_foclose.TRFEXCHCODE) + "'";
                    _queryVarTable = _queryVarTable + "";

                    DataTable _dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(_queryVarTable, true);

                    if (_dt == null || _dt.Rows.Count == 0)
                        throw new Exception("Please Select Transfer Segment.");
                }

                if (_ds != null && _ds.Tables.Count > 0)
                {
                    // closeRecords is replaced with this entry's rows, or cleared when the table
                    // is missing or empty, so the snapshot added below covers this entry alone.
                    if (_ds.Tables["tblFocloseTbl1"] != null && _ds.Tables["tblFocloseTbl1"].Rows.Count > 0)
                        closeRecords = BuildFocloseRows(_ds.Tables["tblFocloseTbl1"], _foclose.EXCHCODE);
                    else
                        closeRecords.Clear();

                    if (_ds.Tables["FileNames"] != null && _ds.Tables["FileNames"].Rows.Count > 0)
                    {
                        List<string> _fileNames = _ds.Tables["FileNames"].AsEnumerable().Select(row => Path.GetFileName(row.Field<string>("FilePath"))).ToList();
                        // NEWFILENAME records only the first generated file, while every file (in
                        // the download folder it was written to) goes into the shared list that is
                        // zipped later.
                        _foclose.NEWFILENAME = Path.GetFileName(_fileNames[0]);
                        fileNames.AddRange(_fileNames.Select(f => bllBase.getDownloadPath() + f));
                    }
                }
                else
                    throw new Exception("No Data Found.");

                pendingContainers.Add(new ListContainer { ListItem = Compressor.ExeByte(closeRecords, string.Empty) });

                _foclose.ErrorFlag = "S";
            }
            catch (Exception ex)
            {
                // Stores the exception message as the error flag and in the error row prefixed
                // with the exchange code.
                _foclose.ErrorFlag = ex.Message;
                // The error row goes onto whatever closeRecords holds at that point, so a failure
                // after the rows were built leaves those rows in the snapshot alongside the error
                // row.
                closeRecords.Add(new tblFocloseTbl1SC { errorflag = _foclose.EXCHCODE + ":" + ex.Message });
                pendingContainers.Add(new ListContainer { ListItem = Compressor.ExeByte(closeRecords, string.Empty) });
            }
        }

        private static string EscapeSqlText(object value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// The returned set holds the two tables the data layer hands back through out parameters.
        /// The data set it returns directly is only scanned for file paths and is disposed in
        /// finally.
        /// </summary>
        private DataSet LoadPledgeSetup(ExchSpanMarginSC _foclose, string ClientCodeForMod5)
        {
            DataSet _ds = null;
            DataSet _dsResult = new DataSet();

            try
            {
                string _FileName = string.Empty;
                pledgeSetupTable = new DataTable();
                pledgeDetailTable = new DataTable();


                importExchangeDal = new dalImportExchange(CurrUserObj);
                _ds = importExchangeDal.getPledgeSetup(_foclose, Convert.ToString(bllBase.getDownloadPath()), ClientCodeForMod5, out _FileName, out pledgeSetupTable, out pledgeDetailTable);

                ReleaseDataAccess();

                // The tables are added before the null check, so they are attached even when the
                // method goes on to throw.
                _dsResult.Tables.Add(pledgeSetupTable);
                _dsResult.Tables.Add(pledgeDetailTable);

                if (_ds == null)
                    throw new Exception("No data found for Pledgee Wise Holding");

                int i = 0;
                foreach (DataTable _dt in _ds.Tables)
                {
                    i = i + 1;
                    if (_dt.Columns.Contains("FilePath"))
                    {
                        // Only bare file names are kept here, while ProcessFocloseEntry stores
                        // full download-path names in the same list.
                        List<string> _fileNames = _ds.Tables[_dt.TableName].AsEnumerable().Select(row => Path.GetFileName(row.Field<string>("FilePath"))).ToList();
                        fileNames.AddRange(_fileNames);
                    }
                }
                // fileNames is shared, so names added by earlier calls also count toward this
                // check.
                if (fileNames == null || fileNames.Count == 0)
                    throw new Exception("No data found for Pledgee Wise Holding");
            }
            catch (Exception ex)
            {
                // Errors mentioning "otherwise writing file" are rethrown with just that text. Any
                // other error is rethrown with its full ToString, stack trace included, as the
                // message.
                if (ex.ToString().Contains("otherwise writing file"))
                    throw new Exception("otherwise writing file");
                else
                    throw new Exception(ex.ToString());
            }
            finally
            {
                DisposeDataSet(ref _ds);
            }

            return _dsResult;
        }


        /// <summary>
        /// Adds one entry for a batch. Str1 is the trimmed DPClientID of the given row, Str2 is the
        /// passed key, Str3 is the SQL-style request text and Str4 is the sequence field.
        /// </summary>
        private void AppendLogBatch(ref List<Model.ChargeLabelPair> _arrFilesDetail, DataRow _drs, string docNoPlgRems, string ClientPlgesRemsNo)
        {
            string _strSQL = string.Empty;
            string _dpClientId = Convert.ToString(_drs["DPClientID"]).Trim();
            _arrFilesDetail.Add(new ChargeLabelPair { Str1 = _dpClientId, Str2 = ClientPlgesRemsNo });
            if (!string.IsNullOrWhiteSpace(docNoPlgRems))
            {
                // The batch text ends with a comma after its last tuple, and this swaps that comma
                // for a closing parenthesis.
                docNoPlgRems = docNoPlgRems.Substring(0, docNoPlgRems.Length - 1);
                docNoPlgRems = docNoPlgRems + ")";
            }
            int pSeqNo = new bllBankRecoSummary(CurrUserObj).getSeqNo("SCP_DIGITAL_PLEDGE");

            // Made of a yyMMdd date, the DP client id and the sequence number padded to 8 digits.
            // For example, sequence 42 becomes 00000042.
            string _tSEQNOFLD = DateTime.Now.ToString("yyMMdd") + _dpClientId + pSeqNo.ToString().PadLeft(8, '0');

            // The client id is padded to 8 digits and its first three characters dropped. For
            // example, 12345 becomes 00012345 and then 12345.
            _strSQL = "INSERT INTO dbo.SCP_DIGITAL_PLEDGE(Fld_Id, Dp_Id, Login_Id, Login_Time, Log_Flag, Report_Id) {0} "
                   + "SELECT '" + EscapeSqlText(_dpClientId.PadLeft(8, '0').Substring(3)) + "', '1' FldId, '" + DateTime.Now.ToString("HH:mm:ss") + "' LoginTime, 'Y' Logflag, '1' ReportId ";
            _strSQL = _strSQL + "Union Select " + docNoPlgRems + "";
            _arrFilesDetail[_arrFilesDetail.Count - 1].Str3 = _strSQL;

            _arrFilesDetail[_arrFilesDetail.Count - 1].Str4 = _tSEQNOFLD;
        }

        private string ToTrimmedString(object str)
        {
            return Convert.ToString(str).Trim();
        }

        private void WriteFileBatches(DataTable _dtPledge)
        {
            // The URL is the configured base and method name joined with "/".
            string _apiUrl = bllBase.WebConfigVal(CurrUserObj, "NSEPledgeApiUrl") + "/" + bllBase.WebConfigVal(CurrUserObj, "NSEPledgeApiMethod");
            if (!string.IsNullOrWhiteSpace(_apiUrl))
            {
                string _encryptKey = bllBase.WebConfigVal(CurrUserObj, "NSEPledgeEncryptKey");
                string _batch = "";
                List<Model.ChargeLabelPair> _arrFilesDetail = new List<Model.ChargeLabelPair>();
                DataRow _dr = null;

                for (int i = 0; i < _dtPledge.Rows.Count; i++)
                {
                    _dr = _dtPledge.Rows[i];
                    // A batch is flushed at rows 100, 200 and so on, before that row is appended.
                    // The row passed for the client id is therefore the first row of the next
                    // batch. For 250 rows, rows 0–99 and 100–199 are flushed here and rows 200–249
                    // after the loop, giving three entries.
                    if (i % 100 == 0 && i > 0)
                    {
                        AppendLogBatch(ref _arrFilesDetail, _dr, _batch, _encryptKey);
                        _batch = "";
                    }

                    // Each row becomes one quoted tuple of the combined DP and client id, pledgee,
                    // pledger, investor, execution date (dd-MMM-yyyy), quantity and ISIN, followed
                    // by a comma.
                    _batch = _batch + "('" + EscapeSqlText(ToTrimmedString(_dr["DPID"]) + ToTrimmedString(_dr["CLIENTID"]))
                           + "','" + EscapeSqlText(_dr["PLEDGEEID"])
                           + "','" + EscapeSqlText(_dr["PLEDGERID"])
                           + "','" + EscapeSqlText(_dr["INVSTID"])
                           + "','" + EscapeSqlText(Convert.ToDateTime(_dr["EXECUTIONDATE"]).ToString("dd-MMM-yyyy"))
                           + "','" + EscapeSqlText(_dr["QUANTITY"])
                           + "','" + EscapeSqlText(ToTrimmedString(_dr["ISIN"])) + "'),";
                }

                // Flushes the last partial batch. Checking _dr skips this when the table has no
                // rows.
                if (!string.IsNullOrWhiteSpace(_batch) && _dr != null)
                    AppendLogBatch(ref _arrFilesDetail, _dr, _batch, _encryptKey);

                if (_arrFilesDetail != null && _arrFilesDetail.Count > 0)
                {
                    foreach (Model.ChargeLabelPair _detail in _arrFilesDetail)
                    {
                        bllBase.WriteLog("PledgeRequest_" + DateTime.Now.ToString("yyyyMMdd"), _detail.Str1 + " : " + _detail.Str3, "NSEPledge", true, true);
                        // The plain request is logged first, then encrypted with the Str2 key and
                        // wrapped as a JSON object with a single data field.
                        string _encrypted = new bllPOAPayin(CurrUserObj).AuthEncryptString(_detail.Str3, _detail.Str2);
                        _detail.Str3 = "{\"data\":\"" + _encrypted + "\"}";
                        bllBase.WriteLog("PledgeRequest_" + DateTime.Now.ToString("yyyyMMdd"), _detail.Str1 + " : " + _detail.Str3, "NSEPledge", true, true);

                        byte[] _request = Encoding.ASCII.GetBytes(_detail.Str3);
                        // Sent as ASCII bytes, along with the trimmed client id and the sequence
                        // field built in AppendLogBatch.
                        string _response = new bllBeneficiaryHolding(CurrUserObj).getNSEHoldStatApi(_request, _apiUrl, "", "SCP_DIGITAL_PLEDGE", _detail.Str1.PadLeft(8, '0').Substring(3), _detail.Str4);
                        bllBase.WriteLog("PledgeRequest_" + DateTime.Now.ToString("yyyyMMdd"), _response, "NSEPledge", true, true);

                        // The reply is decrypted with the same key used for the request, and both
                        // the raw and decrypted forms are logged to the day's PledgeRequest log.
                        string _decrypted = new bllPOAPayin(CurrUserObj).Decrypt(_response, _detail.Str2);
                        bllBase.WriteLog("PledgeRequest_" + DateTime.Now.ToString("yyyyMMdd"), _decrypted, "NSEPledge", true, true);
                    }
                }
            }
        }
    }
}
