/*
 * Reads and saves scanned client documents for the current user. Document masters and per-client
 * scan rows come from the DAL as DataTables. These are turned into model lists and packed by
 * Compressor into a clsZipFile. Saving hands the criteria and download path to the DAL and turns a
 * reported error into an exception. A stored image is read with a quoted SQL query keyed on
 * client, document and firm. Each call creates its DAL object with the user set in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    public class bllScanUploadDetails : BllDisposable
    {
        /// <summary>
        /// User handed to every DAL object created here; it also supplies the firm number in the
        /// image query.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        public bllScanUploadDetails(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public Model.clsZipFile GetScanUploadMasters(int tnAngleSelection, string tcMainstring)
        {
            // Only the first table of the returned DataSet is converted; the list is serialised,
            // wrapped in a one-element collection and compressed.
            DataSet dsReturn = new DAL.dalScanUploadDetails(this.CurrUserObj).GetScanDocumentDetails();
            List<Model.getScanDocumentSC> listGetScanUpload = ConvertToScanDocList(dsReturn.Tables[0]);

            List<Model.ListContainer> lCon = new List<Model.ListContainer>();

            lCon = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(listGetScanUpload, "") });

            return Compressor.Execute(lCon, true);
        }
        public string getScanUpload(Model.getClientListCrietria objGetScanUpload, string UserAction)
        {
            string message = string.Empty;

            string DownloadPath = BLL.bllBase.getDownloadPath();



            // The DAL replies with a message string; when it is empty or whitespace, HasError is
            // not called and an empty string is returned.
            message = new DAL.dalScanUploadDetails(CurrUserObj).SaveScanUpload(DownloadPath, objGetScanUpload, UserAction);

            string loResult = string.Empty;
            if (!string.IsNullOrWhiteSpace(message))
            {
                // When HasError reports an error, its extracted text is thrown as a plain
                // Exception. Text containing 'The value is too long' is first replaced by
                // 'Filename is too long'.
                if (DAL.ErrorHelper.HasError(message, out loResult))
                {
                    if (loResult.Contains("The value is too long"))
                        loResult = "Filename is too long";
                    else if (loResult.Contains("Specified argument was out of the range of valid values.Parameter name: length"))
                        loResult = "Specified argument was out of the range of valid values.Parameter name: length";

                    throw new Exception(loResult);
                }
            }




            // With no error, this is whatever text HasError put out, or empty if the check was
            // skipped.
            return loResult;
        }

        public Model.clsZipFile GetScanImageDetails(Model.getClientListCrietria objGetScanUpload)
        {
            DataSet dsReturn = new DAL.dalScanUploadDetails(CurrUserObj).GetScanUploadDetails(objGetScanUpload);
            return Compressor.Execute(ConvertToScanUploadList(dsReturn.Tables[0]), true);
        }

        private List<Model.getClientListCrietria> ConvertToScanUploadList(System.Data.DataTable dataTable)
        {
            List<Model.getClientListCrietria> listGetScanUpload = null;
            try
            {
                // A missing column falls back to an empty string, and a missing EHOLDER_TYPE falls
                // back to 0 before the cast to short. CPROOF_ID, CFILENAME and CDOCUMENT_ID fill
                // the properties named without the C prefix.
                listGetScanUpload = dataTable.Rows.Cast<DataRow>().Select(dr => new Model.getClientListCrietria
                {
                    OOWNCODE = (dataTable.Columns.Contains("OOWNCODE") ? BLL.bllBase.String(dr["OOWNCODE"]) : "") ?? "",
                    FIBSACCT = (dataTable.Columns.Contains("FIBSACCT") ? BLL.bllBase.String(dr["FIBSACCT"]) : "") ?? "",
                    PROOFID = (dataTable.Columns.Contains("CPROOF_ID") ? BLL.bllBase.String(dr["CPROOF_ID"]) : "") ?? "",
                    FILENAME = (dataTable.Columns.Contains("CFILENAME") ? BLL.bllBase.String(dr["CFILENAME"]) : "") ?? "",
                    DOCUMENTID = (dataTable.Columns.Contains("CDOCUMENT_ID") ? BLL.bllBase.String(dr["CDOCUMENT_ID"]) : "") ?? "",
                    HolderType= (short)(dataTable.Columns.Contains("EHOLDER_TYPE") ? BLL.bllBase.Int32(dr["EHOLDER_TYPE"]) : 0)
                }).ToList();
            }
            finally
            {
            }
            return listGetScanUpload;
        }


        public Model.clsZipFile getScanImageUpload(string ClientCode, string CDocumentID)
        {
            // Both string values are quoted by EscapeSqlValue with inner single quotes doubled, so
            // O'Neil becomes 'O''Neil'; the firm number is appended as it is.
            var formatString = @"SELECT Document_Image from T_Ld_Scan_Upload_Document_Details where CCLIENT_CODE = " + EscapeSqlValue(ClientCode) + " and CDOCUMENT_ID = " + EscapeSqlValue(CDocumentID) + " and FIRM_NO = " + CurrUserObj.FirmNumber;
            System.Data.DataTable dataTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(formatString, true);

            byte[] imageBytes = null;
            // If several rows match, the image of the last row is kept; with no rows, ZipStream
            // stays null.
            foreach (DataRow tableRow in dataTable.Rows)
            {
                imageBytes = (byte[])tableRow["Document_Image"];
            }
            Model.clsZipFile zipFile = new Model.clsZipFile();
            // The raw image bytes are returned without going through Compressor.
            zipFile.ZipStream = imageBytes;
            return zipFile;
        }

        private static string EscapeSqlValue(string value)
        {
            // A null value becomes the empty quoted literal ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        private byte[] getColumnValue(System.Data.DataTable dataTable, int ncolumn)
        {
            if (dataTable.Rows.Count == 0)
                return null;

            // Null is returned for an empty table or when the first row's cell is not a byte
            // array.
            return dataTable.Rows[0][ncolumn] as byte[];
        }


        private List<Model.getScanDocumentSC> ConvertToScanDocList(System.Data.DataTable dataTable)
        {
            List<Model.getScanDocumentSC> listGetScanUpload = null;
            if (dataTable != null)
            {
                // A null table yields null rather than an empty list; missing cDocumentID or
                // cDescription columns give empty strings.
                listGetScanUpload = dataTable.Rows.Cast<DataRow>().Select(dr => new Model.getScanDocumentSC { cDocID = (dataTable.Columns.Contains("cDocumentID") ? BLL.bllBase.String(dr[@"cDocumentID"]) : "") ?? "", cDescription = (dataTable.Columns.Contains("cDescription") ? BLL.bllBase.String(dr[@"cDescription"]) : "") ?? "" 
                }).ToList();
            }
            return listGetScanUpload;
        }
    }
}
