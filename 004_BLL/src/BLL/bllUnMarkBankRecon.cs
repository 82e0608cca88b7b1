/*
 * Sends bank reconciliation unmark requests and bank response requests for a list of rows, handing
 * each selected row to dalUnMarkBankRecon and writing a status text into that row's Reason.
 * UnMarkBankReco and getBankResponse loop over the rows, call senddRequest or Responserequest for
 * the selected ones, and then serialize the whole list through Compressor into a clsZipFile.
 * Before its DAL call, getBankResponse may rewrite a row's imported file into tilde-delimited text
 * via csvToExcelConvert. It also zips the output files of the selected rows into its out
 * parameter. GetMCXContract fetches contract rows and packs them the same way. File names are
 * resolved under the download path by downloadFilePath, which rejects names that resolve outside
 * that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using DAL;
using Model;
using System.Runtime.InteropServices;



namespace BLL
{
    public class bllUnMarkBankRecon : BllDisposable
    {
        public bllUnMarkBankRecon(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The user object given to the constructor; every DAL object and every
        /// bllCommon.filedirectory call here receives it.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        string g_ls_excsm_collno = string.Empty;
        static Microsoft.Office.Interop.Excel.Workbook excelWorkbook;
        static Microsoft.Office.Interop.Excel.Application excelApp;
        static Microsoft.Office.Interop.Excel.Worksheet excelWorksheet;
        DataTable dtabe = null;

        /// <summary>
        /// Delegates to evviLorClassLibrary, built with the current user, and returns its result
        /// unchanged.
        /// </summary>
        public Model.clsZipFile getExchangeDetailsWithBookType()
        {
            evviLorClassLibrary oBllExchange = new evviLorClassLibrary(CurrUserObj);
            return oBllExchange.GetExchangeDetails();
        }

        public string DirPath()
        {
            // The two literals are joined with no separator, so the result is
            // C:\Thirdparty\ADDONS\BSESFTPExchange.
            return @"C:\Thirdparty\ADDONS\BSESFTP" + @"Exchange";
        }

        /// <summary>
        /// Reads only the first cell of the first row; an empty table throws
        /// IndexOutOfRangeException from Rows[0].
        /// </summary>
        Model.GetDirPath getDirPath(DataTable dtblGetDirPath)
        {
            Model.GetDirPath oDirPath = new Model.GetDirPath()
            {
                DirPath = dtblGetDirPath.Rows[0][0].ToString(),
            };

            return oDirPath;
        }

        /// <summary>
        /// Needs the columns cmbexchcode and operation, and leaves the status fields blank; a table
        /// with no rows gives an empty list.
        /// </summary>
        List<Model.UnMarkBankReconData> getUnMarkBankReconRows(DataTable vDatatable)
        {
            List<Model.UnMarkBankReconData> fetchList = null;
            fetchList = vDatatable.Rows.Cast<DataRow>().Select(x => new Model.UnMarkBankReconData
            {
                ErrorFlag = string.Empty,
                ExchangeCode = bllBase.String(x["cmbexchcode"], true),
                OPERATION = bllBase.String(x["operation"], true),
                FileImport = string.Empty,
                Reason = string.Empty,
            }).ToList();

            return fetchList;
        }

        /// <summary>
        /// Only rows with NSelect set are sent, and each sent row gets its Reason updated in place.
        /// The whole list, unselected rows included, is still serialized into the result.
        /// OptionName reaches the DAL as the tag.
        /// </summary>
        public Model.clsZipFile UnMarkBankReco(List<Model.UnMarkBankReconData> lstUnMarkBankReco, string OptionName)
        {
            string loErrormsg = string.Empty;
            string lcReturn = string.Empty;
            DataTable dtTable = new DataTable();

            foreach (Model.UnMarkBankReconData loItem in lstUnMarkBankReco)
            {
                if (loItem.NSelect)
                {
                    this.senddRequest(loItem, OptionName);
                }
            }

            var lstClient = lstUnMarkBankReco;
            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            lstContainer = Compressor.AddCollection(
                        Compressor.ExeByte<List<UnMarkBankReconData>>(lstClient, "")
                      );
            return Compressor.Execute<List<Model.ListContainer>>(lstContainer, true, false, "");
        }

        private void senddRequest(Model.UnMarkBankReconData oItem, string cTag)
        {
            try
            {
                string lcErrormsg = string.Empty;
                // isMutualFund goes to the DAL as 1 or 0, and the file directory is resolved for
                // the current user on each call.
                lcErrormsg = new DAL.dalUnMarkBankRecon(CurrUserObj).UnMarkBankRecon(oItem.OPERATION
                    , oItem.ExchangeCode, oItem.BankCode, cTag, oItem.FileImport, oItem.isMutualFund ? 1 : 0, oItem.lcmainfilename, bllCommon.filedirectory(CurrUserObj));
                string loErrormsg = string.Empty;
                // When HasError reports an error, its text becomes the Reason. For the XML_To_Bank
                // tag that text is replaced by a success message instead.
                if (ErrorHelper.HasError(lcErrormsg, out loErrormsg))
                {
                    if (cTag == "XML_To_Bank")
                    {
                        loErrormsg = "Request Sent Sucessfully";
                    }

                    oItem.Reason = loErrormsg;
                }
                else
                {
                    oItem.Reason = "Processed Successfully";
                }
            }
            catch (Exception ex)
            {
                oItem.Reason = ex.Message;
            }

        }

        /// <summary>
        /// Converts the import file where needed, requests a bank response for each selected row,
        /// and returns the serialized list. The zip of generated output files is returned
        /// separately through loOutFile.
        /// </summary>
        public Model.clsZipFile getBankResponse(List<Model.UnMarkBankReconData> lstUnMarkBankReco, out Model.clsZipFile loOutFile)
        {
            string loErrormsg = string.Empty;
            string lcReturn = string.Empty;

            DataTable dtTable = new DataTable();
            foreach (Model.UnMarkBankReconData oItem in lstUnMarkBankReco)
            {
                if (oItem.NSelect)
                {
                    // Conversion is skipped when the operation is XML_To_BSEClearing, CloseOut,
                    // BSEClearing_From_BSE or BSEClearing_To_Bank, or when CFILETYPE is M or S.
                    // Any other selected row has FileImport replaced by the converted file name.
                    if (!oItem.OPERATION.Equals("XML_To_BSEClearing")
                        && !oItem.CFILETYPE.Equals("M") && !oItem.OPERATION.Equals("CloseOut")
                        && !oItem.OPERATION.Equals("BSEClearing_From_BSE") && !oItem.CFILETYPE.Equals("S")
                        && !oItem.OPERATION.Equals("BSEClearing_To_Bank"))
                    {
                        oItem.FileImport = this.csvToExcelConvert(oItem.FileImport);
                    }

                    // Each selected row gets a fresh output name before the DAL call, because
                    // Responserequest passes tcoutputfile on as the target file.
                    oItem.tcoutputfile = "BankResp_" + bllBase.getFileName();
                    this.Responserequest(oItem);
                }
            }

            // Every selected row received an output name above, so this collects the download-path
            // location of each selected row's output file.
            string[] filestozip = lstUnMarkBankReco.Where(x => (!string.IsNullOrWhiteSpace(x.tcoutputfile)) && x.NSelect)
                              .Select(x => bllBase.getDownloadPath("", false) + x.tcoutputfile).ToArray();
            loOutFile = new Model.clsZipFile();
            // With nothing to zip, the out parameter stays an empty clsZipFile.
            if (filestozip != null && filestozip.Length > 0) loOutFile = Compressor.createZip(bllBase.getFileName(), filestozip);

            var lstClient = lstUnMarkBankReco;
            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            lstContainer = Compressor.AddCollection(
                        Compressor.ExeByte<List<UnMarkBankReconData>>(lstClient, "")
                      );
            return Compressor.Execute<List<Model.ListContainer>>(lstContainer, true, false, "");
        }

        /// <summary>
        /// For names containing .xml in any case, the file is rewritten in place with every comma
        /// turned into a tilde. The returned name only has Txt replaced by csv; the file on disk is
        /// not renamed. Other files are read through the OLE DB text driver and written to a new
        /// .csv file, whose name is returned.
        /// </summary>
        private string csvToExcelConvert(string lcfilename)
        {
            if (lcfilename.ToUpper().Contains(".xml".ToUpper()))
            {
                string lcExportPath = downloadFilePath(lcfilename);
                String[] readAllLines = System.IO.File.ReadAllLines(lcExportPath);
                var writer = new StreamWriter(lcExportPath);
                for (int i = 0; i < readAllLines.Count(); i++)
                {
                    writer.WriteLine(readAllLines[i].Replace(',', '~'));
                }
                writer.Close();
            }
            else
            {
                string fle = downloadFilePath(lcfilename);
                // IntPtr is 4 bytes in a 32-bit process, giving 32, which selects the Jet
                // provider; a 64-bit process gives 64 and selects ACE.
                string connectionstring = Marshal.SizeOf(typeof(IntPtr)) * 8 == 32 ? string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0};Extended Properties=\"Text;HDR=No;FMT=Delimited\"", fle) : string.Format(@"Provider=Microsoft.ACE.OLEDB.12.0; data source={0};Extended Properties=""Text;HDR=No;FMT=Delimited""", fle);
                OleDbConnection connection = new OleDbConnection(connectionstring);
                connection.Open();
                DataTable schemaTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string workSheet = "";
                // Takes the third column of the first schema row as the table name and makes it
                // end in exactly one $, so both abc and abc$ become abc$.
                if (schemaTable.Rows.Count > 0)
                {
                    workSheet = schemaTable.Rows[0][2].ToString();
                    workSheet = workSheet.Replace("$", "") + "$";
                }
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(string.Format("select * from [{0}]", workSheet), connectionstring);
                schemaTable = new DataTable();
                dataAdapter.Fill(schemaTable);
                // Output goes beside the source file as "<path with Txt replaced by csv>.csv". This
                // branch returns the same name relative to the download folder.
                var writer = new StreamWriter(string.Format(@"{0}.csv", fle.Replace("Txt", "csv")));
                string line = "";
                foreach (DataRow dr in schemaTable.Rows)
                {
                    bool first = true;
                    line = "";
                    foreach (var field in dr.ItemArray)
                    {
                        // Empty fields are dropped and each kept field gets a trailing tilde, so
                        // fields A, empty, 5 produce A~5~. Columns after an empty one therefore
                        // shift left.
                        if (field.ToString() != "")
                        {
                            line = line + field.ToString() + "~";
                        }
                        first = false;
                    }
                    writer.WriteLine(line);
                }
                connection.Close();
                writer.Close();
                // The connection and writer are closed only on this path; an exception earlier
                // leaves them open.
                return string.Format(@"{0}.csv", lcfilename.Replace("Txt", "csv"));
            }
            return lcfilename.Replace("Txt", "csv");
        }

        /// <summary>
        /// Joins the name to the download path and checks that the full path still lies under that
        /// folder. For example, ..\x.txt resolves outside it and throws ArgumentException. An empty
        /// base uses the current directory as the root.
        /// </summary>
        private static string downloadFilePath(string lcfilename)
        {
            string lcBase = bllBase.getDownloadPath("", false);
            string lcPath = lcBase + lcfilename;
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." + Path.DirectorySeparatorChar : lcBase);
            if (!Path.GetFullPath(lcPath).StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name: " + lcfilename);
            }
            return lcPath;
        }

        /// <summary>
        /// Runs the query against a delimited text file through Jet and returns the filled DataSet.
        /// The source file is then deleted, both after a successful read and again in finally, so
        /// it is removed even when the read fails.
        /// </summary>
        private DataSet GetData(string fileName, string query)
        {
            try
            {
                DataSet ds = new DataSet();

                using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + fileName + "; Extended Properties= \"Text;HDR=No;FMT=Delimited\""))
                {
                    conn.Open();

                    OleDbDataAdapter odda = new OleDbDataAdapter(query, conn);
                    odda.Fill(ds);
                }

                DeleteSchemaFile(fileName);

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DeleteSchemaFile(fileName);
            }

        }

        /// <summary>
        /// The existence check makes the second delete in GetData a no-op.
        /// </summary>
        private void DeleteSchemaFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Follows the same pattern as senddRequest, but has no tag-based override of the error
        /// text.
        /// </summary>
        private void Responserequest(Model.UnMarkBankReconData oItem)
        {
            try
            {
                string lcErrormsg = string.Empty;
                // Sends tcoutputfile and CFILETYPE so that the DAL writes the response file that
                // getBankResponse later zips.
                lcErrormsg = new DAL.dalUnMarkBankRecon(CurrUserObj).BankResponse(oItem.BankCode, oItem.OPERATION, oItem.FileImport, oItem.lcmainfilename, oItem.tcoutputfile, oItem.CFILETYPE, bllCommon.filedirectory(CurrUserObj));
                string loErrormsg = string.Empty;
                if (ErrorHelper.HasError(lcErrormsg, out loErrormsg))
                {
                    oItem.Reason = loErrormsg;
                }
                else oItem.Reason = "Processed Successfully";
            }
            catch (Exception ex)
            {
                oItem.Reason = ex.Message;
            }
        }

        /// <summary>
        /// Maps only the reason column, so every other field keeps its default value.
        /// </summary>
        public static List<Model.UnMarkBankReconData> getUnMarkBankReconData(DataTable vDatatable)
        {
            List<Model.UnMarkBankReconData> fetchList = null;
            fetchList = vDatatable.Rows.Cast<DataRow>().Select(x => new Model.UnMarkBankReconData
            {
                Reason = bllBase.String(x["reason"], true),
            }).ToList();

            return fetchList;
        }

        /// <summary>
        /// Fetches contract rows for the exchange, book type, settlement and scrip master file,
        /// maps them, and packs them the same way as the reconciliation lists.
        /// </summary>
        public Model.clsZipFile GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            DataTable loTable = new DataTable();

            loTable = new DAL.dalUnMarkBankRecon(CurrUserObj).GetMCXContract(tcExchangecode,
                tcBooktypecode, tnSettlement, tcScripmasterfile, bllCommon.filedirectory(CurrUserObj));

            List<Model.ExchSpanMarginSC> lstContracts = Getcontractratelist(loTable);

            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();
            lstContainer = Compressor.AddCollection(
                        Compressor.ExeByte<List<Model.ExchSpanMarginSC>>(lstContracts, "")
                      );

            return Compressor.Execute<List<Model.ListContainer>>(lstContainer, true, false, "");

        }

        /// <summary>
        /// A null table returns null instead of an empty list. cmbexchcode is optional and defaults
        /// to an empty string, but tdtransactiondate must exist in every table.
        /// </summary>
        List<Model.ExchSpanMarginSC> Getcontractratelist(DataTable vDatatable)
        {
            List<Model.ExchSpanMarginSC> fetchList = null;
            if (vDatatable != null)
            {
                fetchList = vDatatable.Rows.Cast<DataRow>().Select(x => new ExchSpanMarginSC
                {
                    EXCHCODE = (vDatatable.Columns.Contains("cmbexchcode") ? bllBase.String(x["cmbexchcode"], true) : null) ?? "",
                    TDTRANSACTIONDATE = bllBase.DateTime(x["tdtransactiondate"]),

                }).ToList();
            }

            return fetchList;
        }
    }







}
