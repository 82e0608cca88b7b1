/*
 * Implements the bulk-brokerage and lot-brokerage operations of the partial bllInstitutionalsumm
 * class, plus product-master lookup and a few helpers. getBulkbrokeragedet and setLotbrok follow
 * the same path: they resolve an uploaded file name through getDownloadFilePath, uncompress and
 * deserialize its bytes into a list of Institutionalsumm, and convert that list to a DataTable.
 * The first then flattens the rows into a delimited XML-like string for a DAL call and compresses
 * the summaries built from its result. The second writes the rows to a schema-bearing XML file for
 * the DAL. getProduct maps the product master table by column position and compresses the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Model;
using System.DirectoryServices;

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// The rows are read from Dat by the list index, so Dat must have at least as many rows as
        /// the list. If the deserialized object is not a List&lt;Institutionalsumm&gt;, the as cast
        /// yields null rather than throwing, and later code dereferences it.
        /// </summary>
        public clsZipFile getBulkbrokeragedet(string tcXmlfilename, double tnBrokerage, string tcBroktype, string tcOptionname, string tcBrokcode,  DateTime tdTransactiondate, bool tlProductchange, int tnProductcode,
                                              bool tlCashSegment, bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingexchange)
        {
            string productcode = string.Empty;
            string clientcode = string.Empty;
            string box1 = string.Empty;
            DataTable Dat = new DataTable();
            var data = Compressor.ConvertFileToByteArr(getDownloadFilePath(tcXmlfilename));
             var unzipData = Compressor.getUncompressByteArray(data);
            var m_tblInstitutionalsumm = Serialization.Server.Deserialize(unzipData) as List<Institutionalsumm>;
        
            Dat = XmlFileWriter.ListToDataTable(m_tblInstitutionalsumm);
            if(tlCashSegment)
            {
               for (int cnt = 0; cnt <= m_tblInstitutionalsumm.Count - 1; cnt++)
               {
                    // The separator goes only between records, so three records give
                    // P1|RECSEP|P2|RECSEP|P3.
                    box1 += cnt > 0 ? "|RECSEP|" : "";
                    // PadRight only widens and never truncates: "B1" becomes "B1" followed by
                    // eight spaces, while a 12-character code stays 12 characters.
                    box1 += "<Product><Branchcode>" + Convert.ToString(Dat.Rows[cnt]["branch_code"]).PadRight(10, ' ') + "</Branchcode><Familycode>" + Convert.ToString(Dat.Rows[cnt]["family"]).PadRight(10, ' ') +"</Familycode>";
                                          
                // With tnClearingexchange equal to 1, exch/excd go in an Exchange element.
                // Otherwise they go in a Clearing element, and the terminal tag becomes
                // Trmid_honbse, still filled from the trmid_exch column.
                if (tnClearingexchange==1)
                            {
                    box1 += "<Exchange><Exch>" + Convert.ToString(Dat.Rows[cnt]["exch"]).PadRight(2, ' ') + "</Exch><Excd>" + Convert.ToString(Dat.Rows[cnt]["excd"]).PadRight(2, ' ')+ "</Excd></Exchange>" +
                            "<Terminal><Trmid_exch>" +Dat.Rows[cnt]["trmid_exch"]?.ToString()+ "</Trmid_exch><SA>"+ Dat.Rows[cnt]["SA"]?.ToString() + "</SA></Terminal>";
                          
                            }
                            else
                {
                    box1 += "<Clearing><Exch>" + Convert.ToString(Dat.Rows[cnt]["exch"]).PadRight(2, ' ') + "</Exch><Excd>" + Convert.ToString(Dat.Rows[cnt]["excd"]).PadRight(2, ' ')+ "</Excd></Clearing>" +
                    "<Terminal><Trmid_honbse>" + Dat.Rows[cnt]["trmid_exch"]?.ToString() + "</Trmid_honbse><SA>" + Dat.Rows[cnt]["SA"]?.ToString() + "</SA></Terminal>";
                }

                // The Scripcode element is opened here and closed at the start of the next
                // statement. Both steps test tlTerminal, so the tags stay paired.
                if (tlTerminal)
                {
                     box1 += "<Scripcode>" +Dat.Rows[cnt]["symbol"].ToString().PadRight(6, ' ');
                             }

                box1 += (tlTerminal ? "</Scripcode>" : "") + "<Buy>" + Convert.ToString(Dat.Rows[cnt]["BUY"]) + "</Buy><Broksym>" + Dat.Rows[cnt]["BROKSYM"]?.ToString()+ "</Broksym></Product>";                    
               }
            }
            else
            {
                // Outside the cash segment, each record carries both an Exchange element and a
                // Clearing element. The clearing values come from clexch/clexcd, unpadded.
                for (int cnt = 0; cnt <= m_tblInstitutionalsumm.Count - 1; cnt++)
                {
                    box1 += cnt > 0 ? "|RECSEP|" : "";
                    box1 += "<Product><Branchcode>" + Convert.ToString(Dat.Rows[cnt]["branch_code"]).PadRight(10, ' ') + "</Branchcode><Familycode>" + Convert.ToString(Dat.Rows[cnt]["family"]).PadRight(10, ' ') + "</Familycode>";
                     box1 += "<Exchange><Exch>" + Convert.ToString(Dat.Rows[cnt]["exch"]).PadRight(2, ' ') + "</Exch><Excd>" + Convert.ToString(Dat.Rows[cnt]["excd"]).PadRight(2, ' ') + "</Excd></Exchange>";
                     box1 += "<Terminal><Trmid_exch>" + Dat.Rows[cnt]["trmid_exch"]?.ToString() + "</Trmid_exch><SA>" + Dat.Rows[cnt]["SA"]?.ToString() + "</SA></Terminal>";
                     box1 += "<Clearing><Exch>" + Dat.Rows[cnt]["clexch"]?.ToString() + "</Exch><Excd>" + Dat.Rows[cnt]["clexcd"]?.ToString() + "</Excd></Clearing>";
                    if (tlTerminal)
                    {
                        box1 += "<Scripcode>" + Dat.Rows[cnt]["symbol"].ToString().PadRight(6, ' ');                       
                    }
                  box1 += (tlTerminal ? "</Scripcode>" : "") + "<Buy>" + Convert.ToString(Dat.Rows[cnt]["BUY"]) + "</Buy><Broksym>" + Dat.Rows[cnt]["BROKSYM"]?.ToString() + "</Broksym></Product>";
 
               }
            }
            // The separator-joined records are wrapped in a single Products root only after the
            // loop. An empty list gives "<Products></Products>".
            box1 = "<Products>" + box1 + "</Products>";
            // Dat is replaced by the DAL result. tcOptionname is not sent to the DAL; it is
            // applied afterwards by GetInstSummary.
            Dat= new DAL.dalInstitutionalsummary(CurrUserObj).getBulkbrokeragedet( tnBrokerage,  tcBroktype,  tcBrokcode,  box1,  tlProductchange,  tnProductcode,
                                             tlCashSegment,  tlClientcodechange,  tcClientcode,  tnIgnoreSpecialInd,  tcStarttime,  tcEndtime, tnClearingexchange);

            List<Institutionalsumm> Institutionalsumms = GetInstSummary(Dat,tcOptionname);
            return Compressor.Execute(Institutionalsumms);
        }

        public string setLotbrok(string tcXmlfile, bool tlTerminal, int tnClearingmethod)
        {
            string ERROR = string.Empty;
            string tcpath = string.Empty;
            DataTable Dat = new DataTable();
            var data = Compressor.ConvertFileToByteArr(getDownloadFilePath(tcXmlfile));
            var unzipData = Compressor.getUncompressByteArray(data);
            var m_tblInstitutionalsumm = Serialization.Server.Deserialize(unzipData) as List<Institutionalsumm>;
            Dat = XmlFileWriter.ListToDataTable(m_tblInstitutionalsumm);

            // DataColumnCollection's string indexer returns null for a missing column, so every
            // rename below throws NullReferenceException if that column is absent. Renames that
            // assign the same name therefore only require that the column exists.
            Dat.TableName = "Institutionalsumm";


            Dat.Columns["branch_code"].ColumnName = "BRANCH_CODE";

            Dat.Columns["family"].ColumnName = "FAMILY";
            Dat.Columns["exch"].ColumnName = "EXCH";
            Dat.Columns["excd"].ColumnName = "EXCD";

            Dat.Columns["clexch"].ColumnName = "CLEARINGEXCH";
            Dat.Columns["clexcd"].ColumnName = "CLEARINGEXCD";

            Dat.Columns["POA_id"].ColumnName = "OA";
            Dat.Columns["trmid_exch"].ColumnName = "TERMINALEXCH";

            Dat.Columns["MapinSaarenId"].ColumnName = "MAPINSAARENID";
            Dat.Columns["Saarenid"].ColumnName = "SAARENID";
            Dat.Columns["Commgivinsaarenid"].ColumnName = "COMMGIVINSAARENID";
            Dat.Columns["CommgetinsaarenId"].ColumnName = "COMMGETINSAARENID";

            Dat.Columns["trmid_honbse"].ColumnName = "TERMINALHONBSE";
            Dat.Columns["scripname"].ColumnName = "SCRIPNAME";

            Dat.Columns["expirydt"].ColumnName = "EXPIRYDT";
            Dat.Columns["instrument"].ColumnName = "INSTRUMENT";
            Dat.Columns["strprice"].ColumnName = "STRPRICE";

            Dat.Columns["maxlot"].ColumnName = "MAXLOT";
            Dat.Columns["uniqueid"].ColumnName = "UNIQUEID";
            Dat.Columns["BRANCHNAME"].ColumnName = "BRANCHNAME";


            Dat.Columns["STR_BIGF2"].ColumnName = "STR_BIGF2";

            Dat.Columns["LCBPDPID"].ColumnName = "LCBPDPID";
            Dat.Columns["CUNITTYPE"].ColumnName = "CUNITTYPE";


            Dat.Columns["FR_GRP_VAL"].ColumnName = "FR_GRP_VAL";
            Dat.Columns["TGSTPER"].ColumnName = "TGSTPER";

            Dat.Columns["cTmpFieldname"].ColumnName = "cTmpFieldname";
            Dat.Columns["BUY"].ColumnName = "BUY";


            Dat.Columns["cltdptid"].ColumnName = "cltdptid";
            Dat.Columns["total"].ColumnName = "total";

            Dat.Columns["BROKFLAGC"].ColumnName = "BROKFLAGC";
            Dat.Columns["canclbrok"].ColumnName = "canclbrok";

            Dat.Columns["STANDOFF"].ColumnName = "STANDOFF";

            Dat.Columns["PRODGRP"].ColumnName = "PRODGRP";



            Dat.Columns["Brokerage"].ColumnName = "Brokerage";
            Dat.Columns["steamid"].ColumnName = "steamid";

            Dat.Columns["Multiplier"].ColumnName = "Multiplier";

            // The symbol column is required only when tlTerminal is set, matching
            // getBulkbrokeragedet, which reads symbol only in that case.
            if (tlTerminal)
            {
                Dat.Columns["symbol"].ColumnName = "symbol";
            }







            // A new GUID per call keeps concurrent calls from writing to the same file name. The
            // name has no extension.
            string xmlFile = bllBase.getDownloadPath() + "temp" + System.Guid.NewGuid().ToString();

            // WriteSchema embeds the table schema, so a reader can rebuild the column names and
            // types along with the data.
            Dat.WriteXml(xmlFile, XmlWriteMode.WriteSchema);

            ERROR = new DAL.dalInstitutionalsummary(CurrUserObj).setLotbork(xmlFile, tlTerminal, tnClearingmethod);
            // An out variable declared in an if condition stays in scope for the rest of the
            // method, so message is still available for the return after the check.
            if (DAL.ErrorHelper.HasError(ERROR, out string message))
            {
                throw new Exception(message);
            }

            return message;
        }

        /// <summary>
        /// Fetches the product master table from the DAL, maps it with BuildProductList and returns
        /// the list in compressed form.
        /// </summary>
        public clsZipFile getProduct()
        {
            List<ProductMasterDetailSC> Product = new List<ProductMasterDetailSC>();
            DataTable Dat = new DataTable();

            Dat = new DAL.dalClientInformation(CurrUserObj).ProductMasterDetail();

            Product = BuildProductList(Dat);
            return Compressor.Execute(Product);
        }

        /// <summary>
        /// Fields are read by column ordinal 0 through 41, so the DAL query must return its columns
        /// in exactly this order. A null table gives an empty list rather than null.
        /// </summary>
        private List<Model.ProductMasterDetailSC> BuildProductList(DataTable tblProductMasterDetail)
        {
             try
            {
                List<ProductMasterDetailSC> ProductMasterDetail = new List<ProductMasterDetailSC>();
                if (tblProductMasterDetail != null)
                {
                    ProductMasterDetail = tblProductMasterDetail.Rows.Cast<DataRow>().Select(row =>new Model.ProductMasterDetailSC{
                        nSrNo = bllBase.Int32(row[0]),
                        nRecontype = bllBase.Int32(row[1]),
                        nProductcode = bllBase.Int32(row[2]),
                        dTransfromdt = bllBase.DateTime(row[3]),
                        dTranstodt = bllBase.DateTime(row[4]),
                        nSubrecode = bllBase.Int32(row[5]),
                        cSubdescripshort = bllBase.String(row[6], true),
                        cSubdescriplong = bllBase.String(row[7], true),
                        cFrequency = bllBase.String(row[8], true),
                        cOptionname = bllBase.String(row[9], true),
                        cWhatfor = bllBase.String(row[10], true),
                        nSegcode = bllBase.Int32(row[11]),
                        cSupername = bllBase.String(row[12], true),
                        cTradglimit = bllBase.String(row[13], true),
                        cVoucherlim = bllBase.String(row[14], true),
                        cBrokision = bllBase.String(row[15], true),
                        cOTBChrg = bllBase.String(row[16], true),
                        cOTGRecovInd = bllBase.String(row[17], true),
                        cOTGCharge = bllBase.String(row[18], true),
                        nOTGDays = bllBase.Int32(row[19]),
                        nOTGActiveDays = bllBase.Int32(row[20]),
                        cBFind = bllBase.String(row[21], true),
                        cBrokInstrument = bllBase.String(row[22], true),
                        cBalOnDeliv = bllBase.String(row[23], true),
                        cSupertType = bllBase.String(row[24], true),
                        cMemoType = bllBase.String(row[25], true),
                        cIntLedType = bllBase.String(row[26], true),
                        cTrialBalType = bllBase.String(row[27], true),
                        cChqlst = bllBase.String(row[28], true),
                        cBrokAutoProdType = bllBase.String(row[29], true),
                        cBrokAutoSubReType = bllBase.String(row[30], true),
                        cTurnOverType = bllBase.String(row[31], true),
                        cRegIntProd = bllBase.String(row[32], true),
                        cRegIntSub = bllBase.String(row[33], true),
                        cProMarginType = bllBase.String(row[34], true),
                        cBackBrBook = bllBase.String(row[35], true),
                        cActiveTable = bllBase.String(row[36], true),
                        cActivatedDate = bllBase.String(row[37], true),
                        cBrokSettDate = bllBase.String(row[38], true),
                        cMarginType = bllBase.String(row[39], true),
                        cRestricClientEntry = bllBase.String(row[40], true),
                        cPositionProdType = bllBase.String(row[41], true)
                    }).ToList();

                }
                 return ProductMasterDetail;
            }
            finally
            {
                
            }
        }
        /// <summary>
        /// Rejects file names that resolve outside the download folder. With basePath "C:\dl\", the
        /// full path of "C:\dl\x" has directory "C:\dl", which becomes "C:\dl\" once the separator
        /// is added. A name of "..\a.zip" resolves to "C:\a.zip", which fails the prefix test and
        /// raises ArgumentException.
        /// </summary>
        private static string getDownloadFilePath(string tcFilename)
        {
            string basePath = bllBase.getDownloadPath();
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "x"));
            string fullPath = Path.GetFullPath(basePath + tcFilename);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", nameof(tcFilename));
            // The unnormalized concatenation is returned, not fullPath. The check above has
            // already confirmed that it resolves inside the base directory.
            return basePath + tcFilename;
        }

        private void AppendToLogFile(string Message)
        {
            string folder = string.Empty;
            string filename = string.Empty;
            string filepath = string.Empty;

            folder = "LogFile_";
            // The name holds the minute on a 12-hour clock with an AM/PM marker, so every message
            // in the same minute lands in one file.
            filename = folder + DateTime.Now.ToString("ddMMMyyyyhmmtt") + ".txt";
            filepath = bllBase.getDownloadPath() + filename.ToString().Trim();

            // Append mode creates the file if it does not exist and otherwise adds to its end.
            // Disposing the writer flushes the line.
            using (var writer = new StreamWriter(filepath, true))
            {
                writer.WriteLine(Message);
            }
        }

        /// <summary>
        /// The result is delivered only through tcDefSendEmailId, which stays empty when no row
        /// matches. The return value is always an empty string.
        /// </summary>
        public string getSystemSendEmaiID(out string tcDefSendEmailId)
        {
            tcDefSendEmailId = "";
            // Both embedded values have single quotes doubled, so a quote inside them does not end
            // the SQL string literal.
            String Sql = "SELECT cDefSendEmailId from mstBrokerNew where cSenderRecord = 'P' and dactivedate between '" + Convert.ToString(this.CurrUserObj.UserName)?.Replace("'", "''") + "' and '3000-01-01 '" +
                 " and cfirm_id = '" + Convert.ToString(this.CurrUserObj.FirmNumber)?.Replace("'", "''") + "'";
            DataTable dtSendDetail = new evviLorClassLibrary(CurrUserObj).LD_DataTable(Sql);
            if (dtSendDetail != null && dtSendDetail.Rows.Count > 0)
                tcDefSendEmailId = Convert.ToString(dtSendDetail.Rows[0][0].ToString());
            return "";
        }
    }
}
