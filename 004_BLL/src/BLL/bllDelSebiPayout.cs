/*
 * Business-layer operations for one user, passing requests to the data-access classes
 * DalDeleteSebiPayout and dalLDClassLibrary and returning their results in packaged form. Most
 * public methods call one data-access method, map the returned DataTable or DataSet rows into
 * model lists through private Fill helpers, and pack those lists with Compressor.ExeByte,
 * AddCollection and Execute into a clsZipFile. Some methods also zip files produced on the server
 * with Compressor.createZip and put the zip bytes into the same container. File names that callers
 * supply are resolved against the download path through GetDownloadFilePath before they are read
 * or passed on. Only GetClientAnnexure uses the shared dalDelsebi field and releases it in its
 * finally block; every other method creates its own data-access objects for each call.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Model;
using System.Data.OleDb;
using System.DirectoryServices;
using System.Data.Common;
using System.ServiceModel;
using System.IO;
using DAL;
using System.Security.Cryptography.X509Certificates;



namespace BLL
{
    /// <summary>
    /// Derives from BllDisposable, which supplies the DisposeDataTable and DisposeGenericList
    /// helpers that GetClientAnnexure calls in its cleanup.
    /// </summary>
    public class bllDelSebiPayout : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to every DAL and BLL object this class creates,
        /// so each call carries the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds a value only while GetClientAnnexure is running; DisposeDALOBJECT resets it to
        /// null afterwards.
        /// </summary>
        DalDeleteSebiPayout dalDelsebi = null;

        /// <summary>
        /// The user object is stored as given, with no null check.
        /// </summary>
        public bllDelSebiPayout(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Disposes the shared DAL object and then sets the field to null, so a repeated call does
        /// nothing.
        /// </summary>
        private void DisposeDALOBJECT()
        {
            if (dalDelsebi != null) 
                dalDelsebi.Dispose();
            dalDelsebi = null;
        }

        /// <summary>
        /// Forwards the model to the DAL and returns the DAL's message string unchanged.
        /// </summary>
        public string InsertSebiPayout(Model.DelSebiPayout _listtemp)
        {

            string cReturnMessage = string.Empty;
            try
            {
                // On failure the exception is passed on to the caller.
                DalDeleteSebiPayout dalDelsebi = new DalDeleteSebiPayout(CurrUserObj);
                cReturnMessage = dalDelsebi.InsertSebiPayout(_listtemp);
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                // The bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
            return cReturnMessage;
        }

        /// <summary>
        /// Saves the list through the DAL, then returns the caller's own list packaged by
        /// Compressor.Execute with flags true and false.
        /// </summary>
        public Model.clsZipFile CompanyIssueDetails(List<ScripIssueSizeSC> lstScripissueDet, string tcExchangecode, string tcMainfilename, long lnFilesize)
        {
            var returnmsg = new DalDeleteSebiPayout(CurrUserObj).CompanyIssueDetails(lstScripissueDet, tcExchangecode, tcMainfilename, lnFilesize);
            return Compressor.Execute(lstScripissueDet, true, false);
        }

        /// <summary>
        /// The connectionString argument is a file path. It is placed between two string-table
        /// fragments to form the OLE DB connection string, and it is also the file deleted once the
        /// read is done.
        /// </summary>
        private DataSet Executeexcelread(string connectionString, string Command)
        {
            try
            {
                DataSet returndata = new DataSet();
                using (OleDbConnection Con = new OleDbConnection(Reports.StringTable.EncryptString(371926) + connectionString + Reports.StringTable.EncryptString(372928)))
                {
                    Con.Open();
                    OleDbDataAdapter da = new OleDbDataAdapter(Command, Con);
                    int recsAffected = da.Fill(returndata);
                }
                // The file is deleted after a successful fill and again in finally; the
                // File.Exists check in DASendFileDelete makes the second call do nothing.
                DASendFileDelete(connectionString);
                return returndata;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DASendFileDelete(connectionString);
            }
        }

        /// <summary>
        /// Confines a requested file to a base directory. For example, basePath "D:\dl\" with
        /// fileName "a.zip" resolves to "D:\dl\a.zip" and is returned. With fileName "..\x.txt" it
        /// resolves to "D:\x.txt", which lies outside the base, so an ArgumentException is thrown.
        /// An empty fileName resolves to the base itself, so the length check rejects it.
        /// </summary>
        private static string GetDownloadFilePath(string basePath, string fileName)
        {
            // With no base path, the current directory plus exactly one trailing separator serves
            // as the base, and relative names resolve against it.
            string lcBase = string.IsNullOrEmpty(basePath)
                ? Path.GetFullPath(".").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar
                : Path.GetFullPath(basePath);
            // The two parts are joined by plain concatenation, so the join depends on basePath
            // already ending in a separator.
            string lcFullPath = Path.GetFullPath((basePath ?? string.Empty) + fileName);
            // The prefix comparison ignores case, matching how Windows treats paths.
            if (!lcFullPath.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase) || lcFullPath.Length == lcBase.Length)
                throw new ArgumentException("Invalid file name.", nameof(fileName));
            return lcFullPath;
        }

        /// <summary>
        /// Does nothing when the file is not there, so calling it more than once is harmless.
        /// </summary>
        private void DASendFileDelete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Reads a compressed, serialized file from the download folder, decompresses and
        /// deserializes it, saves the rows through the DAL and returns them repackaged.
        /// </summary>
        public Model.clsZipFile companyIssueSizeforNSE(string tcfilename, string tcExchCode, string tcMainfilename, long lnFilesize)
        {
            string filepath = GetDownloadFilePath(bllBase.getDownloadPath("", false), tcfilename);
            byte[] lstE = Compressor.ConvertFileToByteArr(filepath);
            byte[] lstD = Compressor.getUncompressByteArray(lstE);
            // The as cast yields null if the payload is not a List<ScripIssueSizeSC>, and that
            // null then goes to both the DAL and Compressor.
            var listSavedata = Serialization.Server.Deserialize(lstD) as List<ScripIssueSizeSC>;

            string returnmsg = new DalDeleteSebiPayout(CurrUserObj).CompanyIssueDetailsforNSE(listSavedata, tcExchCode, tcMainfilename, lnFilesize);
            return Compressor.Execute(listSavedata, true, false);
        }

        /// <summary>
        /// The DAL reply is a pipe-delimited string whose fields 1 and 3 name files in the download
        /// folder. For example, "x|a.txt|y|b.txt" zips downloadPath+"a.txt" and
        /// downloadPath+"b.txt". The reply itself is returned, and the packaged data comes back
        /// through loZipData.
        /// </summary>
        public string GetFOContractMultiplier(string tcfilename, string tcExchangecode, out clsZipFile loZipData)
        {
            string ReturnMsg = string.Empty;
            loZipData = new clsZipFile();
            ReturnMsg = new DAL.DalDeleteSebiPayout(CurrUserObj).GetFOContractMultiplier(tcfilename, tcExchangecode, bllCommon.filedirectory(CurrUserObj));
            List<string> lstFileName = new List<string>();
            // Indexing field 1 requires at least two pipe-separated fields, and a non-blank field
            // 1 then requires field 3 as well; otherwise an IndexOutOfRangeException is thrown.
            if (!string.IsNullOrWhiteSpace(ReturnMsg.Split('|')[1]))
            {
                lstFileName.Add(bllBase.getDownloadPath("", false) + ReturnMsg.Split('|')[1]);
                lstFileName.Add(bllBase.getDownloadPath("", false) + ReturnMsg.Split('|')[3]);
            }
            byte[] compressedByte = null;
            // When no files are named, compressedByte stays null and is added to the container as
            // it is.
            if (lstFileName != null && lstFileName.Count > 0)
            {
                clsZipFile loCompressed = Compressor.createZip(bllBase.getFileName(), lstFileName.ToArray());
                compressedByte = loCompressed.ZipStream;
            }

            List<ListContainer> lstContainer = new List<ListContainer>();
            // The container holds a result cursor built from an empty DataTable, followed by the
            // zip bytes, in that order.
            lstContainer = Compressor.AddCollection(
                            Compressor.ExeByte(
                                            new bllImportExchange(CurrUserObj).FillResCursor(new DataTable())
                                            ),
                             compressedByte
                            );
            loZipData = Compressor.Execute(lstContainer, true, false);
            return ReturnMsg;
        }

        /// <summary>
        /// Fetches the exchange details with arguments 0 and 2, maps the first table into
        /// getExchangemaster items and packages them; a DataSet with no tables makes Tables[0]
        /// throw.
        /// </summary>
        public clsZipFile FOGetExchList()
        {
            int lnBSE_NSE = 2;
            DataSet dsExch = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, lnBSE_NSE);
            List<getExchangemaster> Exchangelist = bllCommon.FillgetExchangemasterSC(dsExch.Tables[0]);
            return Compressor.Execute(Exchangelist);
        }

        /// <summary>
        /// Runs the DAL update and then replaces the DAL reply with a message chosen here. Only
        /// when the old name equals one particular string-table value does the reply decide between
        /// two messages. For any other old name, the fixed message 12649 is returned whatever the
        /// DAL said.
        /// </summary>
        public string UpdateFirmName(string tcoldFirmName, string tcnewFirmName)
        {
            string returnmsg = string.Empty;
            try
            {
                DalDeleteSebiPayout dalDelsebi = new DalDeleteSebiPayout(CurrUserObj);
                returnmsg = dalDelsebi.UpdateFirmName(tcoldFirmName, tcnewFirmName);

                if (tcoldFirmName == Reports.StringTable.EncryptString(373080))
                {
                    if (returnmsg == Reports.StringTable.EncryptString(31058))
                        returnmsg = Reports.StringTable.EncryptString(12649);
                    else
                        returnmsg = Reports.StringTable.EncryptString(373111);
                }
                else
                    returnmsg = Reports.StringTable.EncryptString(12649);
            }
            catch (Exception ex)
            {
                // The full exception text becomes the return value; ErrorHelper.HasError decides
                // whether it is instead rethrown as a new Exception carrying that text.
                returnmsg = ex.ToString();
                if (DAL.ErrorHelper.HasError(returnmsg))
                    throw new Exception(returnmsg);
            }
            return returnmsg;
        }

        /// <summary>
        /// Maps the exchange's client annexure rows and packages them. Compressor.Execute runs
        /// before finally, so the data is already packed when the DAL object, table and list are
        /// released.
        /// </summary>
        public clsZipFile GetClientAnnexure(string tcExchange)
        {
            List<ClientAnnexureSC> lstClientAnnexure = new List<ClientAnnexureSC>() { };
            DataTable dtClientAnnexure = new DataTable();
            dalDelsebi = new DalDeleteSebiPayout(CurrUserObj);
            try
            {
                dtClientAnnexure = dalDelsebi.GetClientAnnexure(tcExchange);
                lstClientAnnexure = FillClientAnnexure(dtClientAnnexure);

                return Compressor.Execute(lstClientAnnexure);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeDALOBJECT();
                DisposeDataTable(ref dtClientAnnexure);
                DisposeGenericList(ref lstClientAnnexure);
            }
        }

        /// <summary>
        /// Builds one ClientAnnexureSC for each row and returns an empty list for an empty table.
        /// Every text column goes through bllBase.String with true, and the serial number goes
        /// through bllBase.Int32. A column missing from the table makes the DataRow indexer throw
        /// ArgumentException.
        /// </summary>
        private List<ClientAnnexureSC> FillClientAnnexure(DataTable DT)
        {
            List<ClientAnnexureSC> ClientAnnexureList = new List<ClientAnnexureSC>();

            ClientAnnexureList = DT.Rows.Cast<DataRow>().Select(x => new ClientAnnexureSC()
            {
                NSERIALNO = bllBase.Int32(x[Reports.StringTable.EncryptString(266677)]),
                CLIENTCODE = bllBase.String(x[Reports.StringTable.EncryptString(562226)], true),
                CLIENTNAME = bllBase.String(x[Reports.StringTable.EncryptString(257042)], true),
                AGREEMENTDATE = bllBase.String(x[Reports.StringTable.EncryptString(1058219)], true),
                REFERRED = bllBase.String(x[Reports.StringTable.EncryptString(1140579)], true),
                ADDRESS = bllBase.String(x[Reports.StringTable.EncryptString(1123913)], true),
                TELEPHONE1 = bllBase.String(x[Reports.StringTable.EncryptString(1140596)], true),
                MOBILE = bllBase.String(x[Reports.StringTable.EncryptString(108756)], true),
                FAX = bllBase.String(x[Reports.StringTable.EncryptString(689717)], true),
                EMAIL = bllBase.String(x[Reports.StringTable.EncryptString(290718)], true),
                DATEOFBIRTH = bllBase.String(x[Reports.StringTable.EncryptString(1058302)], true),
                BANKACCOUNTNUMBER = bllBase.String(x[Reports.StringTable.EncryptString(1078193)], true),
                BANKNAME = bllBase.String(x[Reports.StringTable.EncryptString(911215)], true),
                BANKBRANCH = bllBase.String(x[Reports.StringTable.EncryptString(1140617)], true),
                PROOF = bllBase.String(x[Reports.StringTable.EncryptString(1140638)], true),
                IDENTITYNO = bllBase.String(x[Reports.StringTable.EncryptString(1140649)], true)

            }).ToList();
            return ClientAnnexureList;
        }

        /// <summary>
        /// Maps the option type to a role key and asks the DAL for the matching role buttons. Any
        /// unmatched option type falls through to the final key. The same array is returned both
        /// through the out parameter and as the result.
        /// </summary>
        public string[] RoleCheck(out string[] RoleButton, string tcOptionType)
        {
            if (tcOptionType == Reports.StringTable.EncryptString(373116))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373149), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373182))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373213), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373248))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373281), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373314))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373347), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373392))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373425), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373462))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373495), "");
            else if (tcOptionType == Reports.StringTable.EncryptString(373080))
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373524), "");
            else
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("", Reports.StringTable.EncryptString(373565), "");
            return RoleButton;
        }

        /// <summary>
        /// The DAL fills lodt through its out parameter. Any exception is replaced by a new
        /// Exception carrying only the message, so the original exception type and stack trace are
        /// not kept.
        /// </summary>
        public clsZipFile GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation, out string lcErrorMeassge)
        {
            DataTable lodt = new DataTable();
            DataTable loerrdt = new DataTable();
            lcErrorMeassge = string.Empty;

            try
            {
                bool result = new DAL.DalDeleteSebiPayout(CurrUserObj).GetSebiMtfdata(tcExchange, tcfilename, tcOperation, out lodt);
            }
            catch (Exception ex)
            {
                lcErrorMeassge = ex.Message;
                throw new Exception(ex.Message);
            }

            List<ScripIssueSizeSC> lstDet = new List<ScripIssueSizeSC>();
            lstDet = FillSebiMtfdata(lodt);
            return Compressor.Execute(lstDet);
        }

        /// <summary>
        /// Keeps only the scrip code and remark from each row; Convert.ToString turns DBNull into
        /// an empty string rather than throwing.
        /// </summary>
        private List<ScripIssueSizeSC> FillSebiMtfdata(DataTable DT)
        {
            List<ScripIssueSizeSC> ClientSebiMtfdata = new List<ScripIssueSizeSC>();

            ClientSebiMtfdata = DT.Rows.Cast<DataRow>().Select(x => new ScripIssueSizeSC()
            {
                CScripCode = Convert.ToString(x[Reports.StringTable.EncryptString(202699)]),
                CRemark = Convert.ToString(x[Reports.StringTable.EncryptString(190424)])

            }).ToList();
            return ClientSebiMtfdata;
        }

        /// <summary>
        /// The option-history entry is written before the update runs, so it is recorded even when
        /// the update later reports an error.
        /// </summary>
        public string UpdateCheckSQL(int CheckAccountGroup, int CheckAccount)
        {
            int hist_option_no = 683;
            string chist_option_tag = Reports.StringTable.EncryptString(373594);
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(Reports.StringTable.EncryptString(64298), chist_option_tag, hist_option_no, Reports.StringTable.EncryptString(11423), "", "", 0, true, 1);
            string returnmsg = string.Empty;
            Model.GetDirPath lodirpath = bllCommon.filedirectory(CurrUserObj);
            string lcResult = new DAL.DalDeleteSebiPayout(CurrUserObj).UpdateCheckSQL(CheckAccountGroup, CheckAccount, bllBase.getDocumentPath(Constants.CommunicationType.none), lodirpath);
            // A null result skips the error check and is returned as null; a result that
            // ErrorHelper flags is thrown with the message it extracts.
            if (lcResult != null)
            {
                if (ErrorHelper.HasError(lcResult, out returnmsg))
                {
                    throw new Exception(returnmsg);
                }
            }
            return lcResult;
        }

        /// <summary>
        /// Loads the series master (option type 1, series code 0) and the receipt purpose codes,
        /// and packs them in that order. A reader must unpack them in the same order.
        /// </summary>
        public clsZipFile getSeriesMaster()
        {
            DataTable lodt = null;
            int loseriescode = 0;
            string lotag = Reports.StringTable.EncryptString(10962);
            int foptiontype = 1;
            lodt = new DAL.dalLDClassLibrary(CurrUserObj).getSeriesmaster(foptiontype, loseriescode, string.Empty, Reports.StringTable.EncryptString(8730), string.Empty, lotag);

            List<getSeriesmaster> lstSeriesmaster = bllCommon.FillgetSeriesmasterSC(lodt);

            // lodt is reused for the second query; the first table has already been mapped into
            // lstSeriesmaster by this point.
            lodt = new DAL.dalLDClassLibrary(CurrUserObj).getrecpurposecode();
            List<Purposecode> lstPurposecode = bllCommon.FillPurposecode(lodt);

            List<ListContainer> lstContainer = new List<ListContainer>();
            lstContainer = Compressor.AddCollection(
                Compressor.ExeByte(lstSeriesmaster),
                Compressor.ExeByte(lstPurposecode)
            );

            return Compressor.Execute(lstContainer);
        }

        /// <summary>
        /// Generates the payment, receipt and journal files through the DAL and returns them
        /// zipped, together with the two mapped result tables. The caller's tcFilepath is ignored
        /// and replaced with the download path, and tcFiletouse is confined to that folder.
        /// </summary>
        public clsZipFile GetFundsTransferDet(string tcFiletouse, int tnchkClientbocode, string tcFilepath, string tcPySeriescode, string tcPySeriestag, string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag, DateTime dtTransactiondate, string tcExchange, int tnPurpose)
        {
            DataTable loDataTable = new DataTable();
            DataTable loDataTable1 = new DataTable();
            List<ScripIssueSizeSC> clientsign = new List<ScripIssueSizeSC>();
            List<ScripIssueSizeSC> clientname = new List<ScripIssueSizeSC>();
            List<ListContainer> lstContainer = new List<ListContainer>();
            string lcPayFileNames = string.Empty;
            string lcRecFileNames = string.Empty;
            string lcJVFileNames = string.Empty;
            DataSet loinfoDataSet = new DataSet();
            tcFilepath = bllBase.getDownloadPath("", false);
            loinfoDataSet = new DAL.DalDeleteSebiPayout(CurrUserObj).GetFundsTransferDet(GetDownloadFilePath(tcFilepath, tcFiletouse), tnchkClientbocode, tcFilepath, tcPySeriescode,
                tcPySeriestag, tcReSeriescode, tcReSeriestag, tcJvSeriescode, tcJvSeriestag, dtTransactiondate, tcExchange, tnPurpose);

            // When the DAL returns a null DataSet, the method returns null instead of a package.
            if (loinfoDataSet != null)
            {
                // Both tables are looked up by name; a missing table gives null, and
                // FillScripIssueSizeSC then fails when it reads TableName.
                loDataTable = loinfoDataSet.Tables[Reports.StringTable.EncryptString(65817)];
                loDataTable1 = loinfoDataSet.Tables[Reports.StringTable.EncryptString(373697)];

                clientsign = FillScripIssueSizeSC(loDataTable);
                clientname = FillScripIssueSizeSC(loDataTable1);

                // Expects at least three rows, in the order payment, receipt, journal; fewer rows
                // throw ArgumentOutOfRangeException.
                lcPayFileNames = clientsign[0].cFileName;
                lcRecFileNames = clientsign[1].cFileName;
                lcJVFileNames = clientsign[2].cFileName;

                var Arraynames = new[] {
                    lcPayFileNames,
                    lcRecFileNames,
                    lcJVFileNames
                };

                clsZipFile loCompressed = Compressor.createZip(Reports.StringTable.EncryptString(373710) + bllBase.getFileName(), Arraynames);
                // Container order is the remarks list, then the file-name list, then the zip
                // bytes.
                lstContainer = Compressor.AddCollection(
                     Compressor.ExeByte(clientname), Compressor.ExeByte(clientsign)
                     , loCompressed.ZipStream
                   );
                return Compressor.Execute(lstContainer);
            }
            return null;
        }

        /// <summary>
        /// Chooses the column mapping by table name. The file-name table fills only cFileName, and
        /// any other table fills only CRemark, so one element type carries either value.
        /// </summary>
        private List<ScripIssueSizeSC> FillScripIssueSizeSC(DataTable DT)
        {
            List<ScripIssueSizeSC> lstScripIssue = new List<ScripIssueSizeSC>();

            if (DT.TableName == Reports.StringTable.EncryptString(65817))
            {
                lstScripIssue = DT.Rows.Cast<DataRow>().Select(x => new ScripIssueSizeSC()
                {
                    cFileName = Convert.ToString(x[Reports.StringTable.EncryptString(131616)])
                }).ToList();
            }
            else
            {
                lstScripIssue = DT.Rows.Cast<DataRow>().Select(x => new ScripIssueSizeSC()
                {
                    CRemark = Convert.ToString(x[Reports.StringTable.EncryptString(190424)])
                }).ToList();
            }
            return lstScripIssue;
        }

        /// <summary>
        /// Expects a DataSet of four tables. The first cell of table 0 is a file name to zip, and
        /// tables 1 to 3 hold transactions, GST details and client master rows.
        /// </summary>
        public clsZipFile GetGstDetails(string tcExchange, DateTime tdTransDate, DateTime tdStartDate, DateTime tdEndDate, string tcoptionType)
        {
            clsZipFile loZipData = new clsZipFile();
            DataTable dtExchClientDate = new DataTable();
            DataTable dtClientTransDet = new DataTable();
            DataTable dtGstDetals = new DataTable();
            DataTable dtClientMast = new DataTable();
            DataSet dsGSTDet = new DataSet();

            List<ClientTransaction> ClientTransDetList = new List<ClientTransaction>();
            List<ClientGstDet> GstDetalsList = new List<ClientGstDet>();
            List<ClientMastDet> ClientMastList = new List<ClientMastDet>();

            dsGSTDet = new DalDeleteSebiPayout(CurrUserObj).GetGstDetails(tcExchange, tdTransDate, tdStartDate, tdEndDate, tcoptionType);

            // A null DataSet or one with no tables throws an exception carrying a fixed
            // string-table message. A DataSet with fewer than four tables fails later at
            // Tables[n], and an empty table 0 fails at Rows[0].
            if (dsGSTDet == null || dsGSTDet.Tables.Count == 0)
                throw new Exception(Reports.StringTable.EncryptString(373729));

            dtExchClientDate = dsGSTDet.Tables[0];

            string lcClientDate = dtExchClientDate.Rows[0][0].ToString();
            loZipData = Compressor.createZip(Reports.StringTable.EncryptString(373774) + bllBase.getFileName(), new[] { (lcClientDate) });

            dtClientTransDet = dsGSTDet.Tables[1];
            dtGstDetals = dsGSTDet.Tables[2];
            dtClientMast = dsGSTDet.Tables[3];

            // Each empty or null table leaves its list empty, so the container still has four
            // entries.
            if (dtClientTransDet != null && dtClientTransDet.Rows.Count > 0)
                ClientTransDetList = FillClientTransDet(dtClientTransDet);
            if (dtGstDetals != null && dtGstDetals.Rows.Count > 0)
                GstDetalsList = FillGstDetals(dtGstDetals);
            if (dtClientMast != null && dtClientMast.Rows.Count > 0)
                ClientMastList = FillClientMast(dtClientMast);

            List<ListContainer> lstContainers = new List<ListContainer>();
            // Container order is the zip bytes, then transactions, then GST details, then client
            // master.
            lstContainers = Compressor.AddCollection(loZipData.ZipStream,
                                                Compressor.ExeByte(ClientTransDetList),
                                                Compressor.ExeByte(GstDetalsList),
                                                 Compressor.ExeByte(ClientMastList)
                                                );

            return Compressor.Execute(lstContainers);
        }

        private List<ClientTransaction> FillClientTransDet(DataTable DT)
        {
            List<ClientTransaction> ClientTransBal = new List<ClientTransaction>();

            ClientTransBal = DT.Rows.Cast<DataRow>().Select(x => new ClientTransaction()
            {
                CREQTYPE = Convert.ToString(x[Reports.StringTable.EncryptString(1140670)]),
                OOWNCODE = Convert.ToString(x[Reports.StringTable.EncryptString(132611)]),
                BANKCODE = Convert.ToString(x[Reports.StringTable.EncryptString(492944)]),
                CGSTNO = Convert.ToString(x[Reports.StringTable.EncryptString(480806)]),
                CSERVICECODE = Convert.ToString(x[Reports.StringTable.EncryptString(1140687)]),
                CSECCODE = Convert.ToString(x[Reports.StringTable.EncryptString(1137205)]),
                NTAXABLEAMOUNT = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140712)]),
                NTAXABLEAMOUNT1 = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140741)]),
                DTRANSDATE = Convert.ToString(x[Reports.StringTable.EncryptString(1140772)]),
                NINVOICENUMBER = Convert.ToString(x[Reports.StringTable.EncryptString(539602)]),
                NFIRMSTATE = Convert.ToString(x[Reports.StringTable.EncryptString(1140793)]),
                CCURRENCY = Convert.ToString(x[Reports.StringTable.EncryptString(1140814)]),
                cflag = Convert.ToString(x[Reports.StringTable.EncryptString(1140833)]),
                NCGSTAMOUNT = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140844)]),
                NSGSTAMOUNT = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140867)]),
                NIGSTAMOUNT = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140890)]),
                NUGSTAMOUNT = Convert.ToDouble(x[Reports.StringTable.EncryptString(1140913)]),
                CBANKACCOUNTNUMBER = Convert.ToString(x[Reports.StringTable.EncryptString(176185)]),
                NINVOICENUMBER1 = Convert.ToString(x[Reports.StringTable.EncryptString(1140936)]),
                CACCOUNTNUMBER = Convert.ToString(x[Reports.StringTable.EncryptString(176156)]),
                CCLIENTNAME = Convert.ToString(x[Reports.StringTable.EncryptString(31255)])
            }).ToList();
            return ClientTransBal;
        }

        /// <summary>
        /// Reads the owner code, GST number, flag and date through the same column keys that
        /// FillClientTransDet uses, plus the GST state code.
        /// </summary>
        private List<ClientGstDet> FillGstDetals(DataTable DT)
        {
            List<ClientGstDet> GstDetals = new List<ClientGstDet>();

            GstDetals = DT.Rows.Cast<DataRow>().Select(x => new ClientGstDet()
            {
                OOWNCODE = Convert.ToString(x[Reports.StringTable.EncryptString(132611)]),
                NGSTSTATECODE = Convert.ToString(x[Reports.StringTable.EncryptString(480819)]),
                CGSTNO = Convert.ToString(x[Reports.StringTable.EncryptString(480806)]),
                cflag = Convert.ToString(x[Reports.StringTable.EncryptString(1140833)]),
                DTRANSDATE = Convert.ToString(x[Reports.StringTable.EncryptString(1140772)])
            }).ToList();
            return GstDetals;
        }

        /// <summary>
        /// Maps every column to a string, so DBNull values become empty strings instead of causing
        /// errors.
        /// </summary>
        private List<ClientMastDet> FillClientMast(DataTable DT)
        {
            List<ClientMastDet> ClientMast = new List<ClientMastDet>();

            ClientMast = DT.Rows.Cast<DataRow>().Select(x => new ClientMastDet()
            {

                cflag = Convert.ToString(x[Reports.StringTable.EncryptString(1140833)]),
                CFIRSTNAME = Convert.ToString(x[Reports.StringTable.EncryptString(608116)]),
                CTERMCODE = Convert.ToString(x[Reports.StringTable.EncryptString(193189)]),
                CSECONDNAME = Convert.ToString(x[Reports.StringTable.EncryptString(608137)]),
                CLASTNAME = Convert.ToString(x[Reports.StringTable.EncryptString(608160)]),
                CDTOFBIRTH = Convert.ToString(x[Reports.StringTable.EncryptString(1140967)]),
                CDTOAGREE = Convert.ToString(x[Reports.StringTable.EncryptString(1140988)]),
                CDTOCLOSE = Convert.ToString(x[Reports.StringTable.EncryptString(1141007)]),
                ADDRESS1 = Convert.ToString(x[Reports.StringTable.EncryptString(303471)]),
                ADDRESS2 = Convert.ToString(x[Reports.StringTable.EncryptString(303540)]),
                ADDRESS3 = Convert.ToString(x[Reports.StringTable.EncryptString(303557)]),
                PINCODE = Convert.ToString(x[Reports.StringTable.EncryptString(303497)]),
                CITY = Convert.ToString(x[Reports.StringTable.EncryptString(303488)]),
                CSTATE = Convert.ToString(x[Reports.StringTable.EncryptString(303512)]),
                EMAIL = Convert.ToString(x[Reports.StringTable.EncryptString(290718)])
            }).ToList();
            return ClientMast;
        }
    }
}
