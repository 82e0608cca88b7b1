/*
 * Runs NSE book-type transfers and related exchange file updates by handing each request to
 * dalNSEBooktypetransfer, then shaping what it returns. The constructor stores the user and
 * resolves a directory path once; both are reused by the calls that follow. The list-returning
 * overload picks a DAL method by OptionName: bond and SMG options return at once, NoticeIssued
 * parses a CSV here before its update, and the rest go through updateNsebooktype. For DIS options
 * whose result holds a pipe, it zips the named files together with serialized result rows into
 * loZipData. The Fill helpers turn DataTable rows into models through RowMapper.Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using Model;
using DAL;

namespace BLL
{
    public partial class bllNSEBooktypetransfer :BLL.BllDisposable
    {
        #region "Variable and properties declaration "
        /// <summary>
        /// Kept out of debugger variable views; this user is handed to every DAL object the class
        /// creates and to bllCommon.filedirectory.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser currUserObj;
        /// <summary>
        /// Resolved once in the constructor and passed to every updateNsebooktype call, but not to
        /// the notice or bond updates.
        /// </summary>
        Model.GetDirPath dirPath = null;

        public bllNSEBooktypetransfer(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dirPath = bllCommon.filedirectory(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        #endregion
        #region "Call Procedure"

        /// <summary>
        /// Runs only updateNsebooktype and reports through lcErrorMeassge; the tables it returns
        /// are discarded.
        /// </summary>
        public void TransferNSEbooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype,
            DateTime dtTrans, out string lcErrorMeassge)
        {
            lcErrorMeassge = string.Empty;
            string lcXmlInstr = string.Empty;
            DataTable ldtData = new DataTable();
            DataTable ldtResdata = new DataTable();
            DataTable ltdFoexFormatData = new DataTable();
            ldtResdata = new DataTable();
            try
            {
                // The empty lcXmlInstr fills the segment argument, and both trailing flags are 0,
                // so common-EPI and SLBM handling stay off here; the DAL's returned string becomes
                // the message.
                lcErrorMeassge = new DAL.dalNSEBooktypetransfer(CurrUserObj).updateNsebooktype(tcFilename, tcExch, tcExchOperation, tnCorporateaction, OptionName, tcBooktype, dtTrans,
                        out ldtData, dirPath, lcXmlInstr, out ldtResdata, out ltdFoexFormatData, 0, 0);
            }
            catch (Exception ex)
            {
                // Exceptions never leave this overload; the caller gets a resource prefix followed
                // by the exception text instead.
                lcErrorMeassge = Resources.Resources.DummyGlobalRes009 + ex.Message;
            }
        }

        /// <summary>
        /// Returns the DAL result string, fills lstBSEScripDet with mapped rows, and fills
        /// loZipData only for DIS options. Otherwise both out values stay as new empty objects.
        /// </summary>
        public string TransferNSEbooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans,
           out List<Model.BookTypeTransfer> lstBSEScripDet, string tcSegment, out Model.clsZipFile loZipData, int tnCommonEpi, int tnslbmfile)
        {
            string lcXmlInstr = string.Empty;
            loZipData = new Model.clsZipFile();
            lstBSEScripDet = new List<Model.BookTypeTransfer>();
            DataTable ldtData = new DataTable();
            DataTable ldtResdata = new DataTable();
            DataTable ltdFoexFormatData = new DataTable();
            // CKYCCitibank calls updateNsebooktype with zero flags and skips the row mapping
            // below, so its list stays empty; it can still reach the DIS check.
            if (OptionName == "CKYCCitibank")
            {
                lcXmlInstr = new DAL.dalNSEBooktypetransfer(CurrUserObj).updateNsebooktype(tcFilename, tcExch, tcExchOperation, tnCorporateaction, OptionName, tcBooktype, dtTrans,
                    out ldtData, dirPath, tcSegment, out ldtResdata, out ltdFoexFormatData, 0, 0);
            }
            else
            {
                // Both options return from inside this block, so no mapping or zipping runs for
                // them.
                if (OptionName == "NSCBBOS" || OptionName == "NSCBSMG")
                {
                    if (OptionName == "NSCBSMG")
                    {
                        // lstBSEScripDet is still empty at this point, and the file name gets the
                        // download folder prefixed, unlike the NoticeIssued call.
                        lcXmlInstr = new DAL.dalNSEBooktypetransfer(CurrUserObj).UpdateNoticeIssued(lstBSEScripDet, bllBase.getDownloadPath("") + tcFilename, tcExch, OptionName);

                    }
                    else
                        lcXmlInstr = new DAL.dalNSEBooktypetransfer(CurrUserObj).updateBondscrips(tcFilename);

                    return lcXmlInstr;
                }
                ldtData = new DataTable();
                if (OptionName == "NoticeIssued")
                {
                    Boolean Flag = true;
                    string vFileName = bllBase.getDownloadPath("") + tcFilename;
                    int I = 0;
                    // Reads the file from the download folder in one pass and closes it before
                    // parsing.
                    StreamReader objFileData = new StreamReader(vFileName);
                    // Splitting on each character of the newline and dropping empty entries
                    // discards blank lines. For example, "H\r\nA,x,y,z,B,w\r\n" yields ["H",
                    // "A,x,y,z,B,w"].
                    string[] datacontenet = objFileData.ReadToEnd().Split(Environment.NewLine.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToArray();
                    objFileData.Close();
                    string str = string.Empty;
                    // Starts at 1, so the first line is treated as a header and never checked.
                    for (I = 1; I < datacontenet.Count(); I++)
                    {
                        // A row needs exactly six comma fields; only field 0 (ISIN) and field 4
                        // (symbol) are kept, trimmed. The row "A,x,y,z,B,w" gives ISIN "A" and
                        // symbol "B".
                        if (datacontenet[I].Split(',').Count() == 6)
                        {
                            String[] SetFilename = datacontenet[I].Split(',').ToArray();
                            lstBSEScripDet.Add(new Model.BookTypeTransfer()
                            {
                                cSecISIN = SetFilename[0] == "" ? "" : Convert.ToString(SetFilename[0].Trim()),
                                cSecAppliSymbol = SetFilename[4] == "" ? "" : Convert.ToString(SetFilename[4].Trim()),
                            });
                        }
                        else
                        {
                            // The first malformed row stops the loop, and rows after it are never
                            // read.
                            str = datacontenet[I];
                            Flag = false;
                            break;
                        }
                    }
                    if (!Flag)
                    {
                        // Nothing reaches the DAL when any row fails; the message ends with the
                        // offending line.
                        throw new Exception("Dummy_Resources.DummyGlobalUI033" + str);
                    }

                    // Passes the bare file name with empty exchange and option arguments.
                    lcXmlInstr = new DAL.dalNSEBooktypetransfer(CurrUserObj).UpdateNoticeIssued(lstBSEScripDet, tcFilename,"", "");
                }
                else
                    lcXmlInstr = new DAL.dalNSEBooktypetransfer(CurrUserObj).updateNsebooktype(tcFilename, tcExch, tcExchOperation, tnCorporateaction, OptionName, tcBooktype, dtTrans,
                        out ldtData, dirPath, tcSegment, out ldtResdata, out ltdFoexFormatData, tnCommonEpi, tnslbmfile);

                #region NSELarge Exchange file filling

                // Only the updateNsebooktype path sets ldtData here; for NoticeIssued it stays the
                // empty table from above, so the parsed list is kept.
                if (ldtData != null && ldtData.Rows.Count > 0)
                {
                    if (OptionName == "CKYCCitibank")
                        lstBSEScripDet = FillCkycStatuUpdatefile(ldtData);
                    else
                        lstBSEScripDet = FillBookTypeTransfers(ldtData);
                }
                #endregion
            }
            // The pipe is the marker that the DAL produced files to package; without one, the
            // string is returned unchanged.
            if ((OptionName == "DISNSDL" || OptionName == "DISCDSL" || OptionName == "DISCDSL-4" ||
                OptionName == "DISCDSL-2" || OptionName == "DISCDSL-5" || OptionName == "DISCDSL-6") && lcXmlInstr.Contains("|"))
            {

                #region nse stp requirement
                // Writes the response table to XML only when bllBase.WriteXmlFlag allows it.
                if (bllBase.WriteXmlFlag())
                    XmlFileWriter.DataTableToXml(ldtResdata, "DISNSE_CDSL_FoExTFormat", true);
                List<string> lstarchivepath = new List<string>();
                // Segments 1 and 3 name the files, so the string needs at least four
                // pipe-separated parts. For example, "x|a.txt|y|b.txt" archives download-path +
                // "a.txt" and download-path + "b.txt".
                if (!string.IsNullOrWhiteSpace(lcXmlInstr.Split('|')[1]))
                {
                    lstarchivepath.Add(bllBase.getDownloadPath("") + lcXmlInstr.Split('|')[1]);
                    lstarchivepath.Add(bllBase.getDownloadPath("") + lcXmlInstr.Split('|')[3]);
                }
                byte[] exebyte = null;
                // When segment 1 is blank, nothing is zipped and exebyte stays null in the
                // collection below.
                if (lstarchivepath != null && lstarchivepath.Count() > 0)
                {
                    var output = Compressor.createZip(bllBase.getFileName(), lstarchivepath.ToArray());
                    exebyte = output.ZipStream;

                }
                List<ListContainer> objList = new List<ListContainer>();

                // These two options package Citibank rows and reversal rows around the archive;
                // every other DIS option packages the FillResCursor result and the archive.
                if (OptionName == "DISCDSL-2" || OptionName == "DISCDSL-4")
                {
                    List<Model.modCitiBankSC> objCitiBankSC = new List<Model.modCitiBankSC>();
                    List<Model.modreversalfile> objreversalfile = new List<Model.modreversalfile>();
                    // A tnCommonEpi of 1 selects the FillCommonEp mapping; any other value uses
                    // ParseCitiBankRows.
                    if (tnCommonEpi == 1 && ldtResdata != null && ldtResdata.Rows.Count > 0)
                    {
                        objCitiBankSC = FillCommonEp(ldtResdata);
                    }
                    else if (ldtResdata != null && ldtResdata.Rows.Count > 0)
                    {
                        objCitiBankSC = ParseCitiBankRows(ldtResdata);
                    }
                    // The check is on ltdFoexFormatData, but the reversal entries are parsed from
                    // ldtResdata.
                    if (ltdFoexFormatData != null && ltdFoexFormatData.Rows.Count > 0)
                    {
                        objreversalfile = ParseReversalRows(ldtResdata);
                    }
                    // The order is Citibank bytes, then the archive, then reversal bytes.
                    objList = Compressor.AddCollection(new byte[][] {
                                Compressor.ExeByte(objCitiBankSC, ""), exebyte, Compressor.ExeByte(objreversalfile, "") });
                }
                else
                    objList = Compressor.AddCollection(new byte[][] {
                                Compressor.ExeByte(new BLL.bllImportExchange(CurrUserObj).FillResCursor(ldtResdata),""), exebyte });
                // Builds the final package from the collected byte arrays into loZipData.
                loZipData = Compressor.Execute(objList, true, false, "");
                #endregion
            }
            // Every path except the early return ends here with the DAL string, whether or not a
            // zip was built.
            return lcXmlInstr;
        }
        /// <summary>
        /// Maps each row with MapCitiBankTransaction2; an empty table gives an empty list.
        /// </summary>
        public List<Model.modCitiBankSC> FillCommonEp(DataTable vDataTable)
        {
            List<Model.modCitiBankSC> ListCitibnkSC = new List<Model.modCitiBankSC>();

            ListCitibnkSC = (from DataRow rowIfsc in vDataTable.Rows
                             select RowMapper.Instance.MapCitiBankTransaction2(rowIfsc)).ToList();
            return ListCitibnkSC;
        }

        /// <summary>
        /// Maps each row with MapBookTypeRemark, one model per row in table order.
        /// </summary>
        public List<Model.BookTypeTransfer> FillCkycStatuUpdatefile(DataTable vDataTable)
        {
            List<Model.BookTypeTransfer> objBookTypeTransferlist = new List<Model.BookTypeTransfer>();

            objBookTypeTransferlist = (from DataRow rowIfsc in vDataTable.Rows
                                       select RowMapper.Instance.MapBookTypeRemark(rowIfsc)).ToList();
            return objBookTypeTransferlist;
        }

        /// <summary>
        /// Maps each row with MapBookTypeDetail; this is the mapping the main overload uses for
        /// updateNsebooktype results.
        /// </summary>
        private List<Model.BookTypeTransfer> FillBookTypeTransfers(DataTable vDataTable)
        {
            List<Model.BookTypeTransfer> objBookTypeTransferlist = new List<Model.BookTypeTransfer>();

            objBookTypeTransferlist = (from DataRow rowIfsc in vDataTable.Rows
                                       select RowMapper.Instance.MapBookTypeDetail(rowIfsc)).ToList();
            return objBookTypeTransferlist;
        }
        #endregion
    }
}
