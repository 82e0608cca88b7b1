/*
 * Serves the beneficiary-upload screens by reading data through DAL classes, mapping DataTable
 * rows to Model lists and returning them packed with Compressor as a clsZipFile. Uploads arrive as
 * compressed, serialized files in the download folder, which GetDownloadFilePath confines to that
 * folder before they are read. GetBeneficiarydet runs the upload procedure for each exchange entry
 * and maps the rows with GenBendetails. Executebentoclinsert sends the edited rows back by
 * renaming their columns to the procedure's names and writing them as XML.
 * SaveInvalidBenficRecords marks rejected rows with a remark, and the remaining methods are
 * lookups for master, client, scrip and company data.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public class bllBeneficiaryupload : BllDisposable
    {
        #region Constructors

        /// <summary>
        /// The user given here is handed to every DAL object this class creates.
        /// </summary>
        public bllBeneficiaryupload(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        #endregion Constructors

        #region Properties

        private Model.modUser CurrUserObj { get; set; }
        #endregion Properties

        /// <summary>
        /// Builds the full path of a file in the download folder and rejects any name that would
        /// point outside it.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lBase = bllBase.getDownloadPath();
            string lPath = lBase + tcFileName;
            // An empty base resolves against the current directory. The trailing separator added
            // below stops a sibling such as "C:\dl2\x" from passing a check against root "C:\dl".
            string lRoot = Path.GetFullPath(string.IsNullOrEmpty(lBase) ? "." : lBase);
            if (!lRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lRoot += Path.DirectorySeparatorChar;
            // The check is made on the resolved path. For example, base "C:\dl\" with name "..\x"
            // resolves to "C:\x", which does not start with "C:\dl\", so it throws. An empty or
            // null name also throws.
            if (string.IsNullOrEmpty(tcFileName) || !Path.GetFullPath(lPath).StartsWith(lRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
            return lPath;
        }

        #region Callback methods
        /// <summary>
        /// To call Masters procedure to fetch depository master details
        /// </summary>
        public Model.clsZipFile GetBendpdet()
        {
            DataTable l_table = null;

            // The beneficiary master is read with argument 1 and mapped by bllCommon.
            l_table = new DAL.dalLDClassLibrary(this.CurrUserObj).getBenMaster(1);
            List<GetBenMaster> cls_beMaster = bllCommon.FillGetBenMasterSC(l_table);

            DataSet l_Dataset = new DAL.dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(0, 2);
            List<Booktype> l_arraylistExch = null;
            List<BenExchlist> l_filenameList = new List<BenExchlist>();
            // Only the second table of the exchange details result supplies the book types.
            l_arraylistExch = bllCommon.FillBooktypeSC(l_Dataset.Tables[1]);

            DataTable dtable = new DAL.dalMarginMoney(CurrUserObj).getExchfilename("", DateTime.Now, AppConfig.SERVER_DATEFORMAT, "", "", "", 0);
            if (dtable != null && dtable.Rows.Count > 0)
            {
                foreach (DataRow dr in dtable.Rows)
                {
                    // A filename row is matched to a book type when both nExchgrpCode equals Code
                    // and nExchSegmentCode equals GroupCode, after trimming. Only the first
                    // matching book type is updated, and a later row for the same pair overwrites
                    // an earlier FileName.
                    var listbooktype = l_arraylistExch.Where(xx => xx.Code.Trim() == dr.Field<string>("nExchgrpCode").Trim() && xx.GroupCode.Trim() == dr.Field<string>("nExchSegmentCode").Trim()).FirstOrDefault();
                    if (listbooktype != null)
                    {
                        listbooktype.FileName = dr.Field<string>("cpath").Trim();
                    }
                }
            }

            List<ListContainer> li = new List<ListContainer>();
            // Each of the two lists is serialized on its own, with the master list first and the
            // book types second, so the client must read them back in that order.
            li = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetBenMaster>>
                (cls_beMaster, ""), Compressor.ExeByte<List<Model.Booktype>>(l_arraylistExch, ""));

            return Compressor.Execute<List<Model.ListContainer>>(li, true, false, "");
        }

        /// <summary>
        /// To call Masters procedure to fetch depository ID
        /// </summary>
        /// <param name="vDatatable">Type of DataTable</param>
        public static List<Model.BenIDList> GetBendpid(DataTable vDatatable)
        {
            List<Model.BenIDList> lBranchcode = null;
            try
            {
                // One BenIDList is made per row; cells are converted with the String and Int32
                // extensions.
                lBranchcode = vDatatable.Rows.Cast<DataRow>().Select(cr => new Model.BenIDList
                {
                    BenDPCode = cr["nDpCode"].String(),
                    BenDPId = cr["cDpId"].String(),
                    Depositoryname = cr["cDpName"].String(),
                    Productcode = cr["nProductcode"].Int32()
                }).ToList();
            }
            finally
            {
            }
            return lBranchcode;
        }

        /// <summary>
        /// Reads an uploaded file from the download folder, uncompresses it and expects it to
        /// deserialize to a List&lt;BenExchlist&gt;.
        /// </summary>
        public Model.clsZipFile GetBeneficiarydet(string tcXmlfile)
        {
            DataTable ldt = new DataTable();
            string lError = string.Empty;
            byte[] bs = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] retFile = Compressor.getUncompressByteArray(bs);
            var list = (Serialization.Server.Deserialize(retFile)) as List<Model.BenExchlist>;
            List<Model.ListContainer> li = new List<Model.ListContainer>();
            for (int i = 0; i <= list.Count - 1; i++)
            {
                DataTable l_table = null;
                string outMessage = string.Empty;
                // Runs the upload procedure for one exchange and book type. cFilename is passed
                // for four of the arguments, together with the source file, the main file and the
                // user's file directory.
                l_table = new DAL.dalBeneficiaryupload(this.CurrUserObj).Executebenuplodproc(list[i].Code, list[i].Booktypecode, list[i].cFilename, list[i].cFilename, list[i].cSourcefile, list[i].cFilename, list[i].cMainfilename, out outMessage, bllCommon.filedirectory(CurrUserObj));
                // An error reported in outMessage aborts the whole call, so entries after the
                // failing one are not processed.
                if (DAL.ErrorHelper.HasError(outMessage, out lError))
                    throw new Exception(lError);
                List<Model.Beneficiaryupload> cls = GenBendetails(l_table);
                // One container is added per input entry, in the same order, so the client can
                // pair results with its list by index.
                li.Add(new ListContainer { ListItem = Compressor.ExeByte(cls, "") });
            }
            return Compressor.Execute<List<ListContainer>>(li, true, false, "");
        }

        public static List<Model.Beneficiaryupload> GenBendetails(DataTable vDatatable)
        {
            List<Model.Beneficiaryupload> lBranchcode = null;
            try
            {
                // Maps the procedure's column names to Beneficiaryupload properties.
                // Executebentoclinsert reverses this same mapping before sending rows back.
                lBranchcode = vDatatable.Rows.Cast<DataRow>().Select(cr => new Model.Beneficiaryupload
                {
                    dTransactiondate = cr["dcreatedat"].DateTime(),
                    nDematTransact = cr["nDematno"].Int64(),
                    cIsincode = cr["isin_symbol"].String(),
                    cRecFromdpid = cr["trmid"].String(),
                    cRecFromdpcode = cr["clientid"].String(),
                    nErrorstatus = cr["errstatus"].Int32(),
                    cMessage = "Failed (" + cr["errdesc"].String(),
                    nDematgivsubnumber = cr["nDematgivsubno"].Int64(),
                    nDematrecsubnumber = cr["nDematrecsubno"].Int64(),
                    nDematmainnumber = cr["nDematmainno"].Int64(),
                    cGivdepository = cr["cGivDepository"].String(),
                    cScripname = cr["cScripname"].String(),
                    cScripcode = cr["cScripcode"].String(),
                    cBranchcode = cr["cBranchcode"].String(),
                    cSubfamily = cr["Family"].String(),
                    cRelationshipcode = cr["cRelationshipcode"].String(),
                    cIntroducercode = cr["cIntroducercode"].String(),
                    cTeamleader = cr["teamleadercode"].String(),
                    cDealercode = cr["saleperscode"].String(),
                    cTermcode = cr["cterminalcode"].String(),
                    cFamilycode = cr["cfamilycode"].String(),
                    nQuantity = cr["nQuantity"].Double(),
                    cClientcode = cr["clientcode"].String(),
                    cClientname = cr["cClientname"].String(),
                    _RowState = "None",
                }).ToList();
            }
            finally
            {
            }
            return lBranchcode;
        }

        /// <summary>
        /// Writes each deserialized Benlistcont's rows to an XML file and passes it to the
        /// client-insert procedure. Entry i of the file is paired with _listbenexch[i], so that
        /// list needs at least as many entries as the file.
        /// </summary>
        public string Executebentoclinsert(string tcXmlfile, List<BenExchlist> _listbenexch)
        {
            string outMessage = string.Empty;
            string lError = string.Empty;
            byte[] bs = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] retFile = Compressor.getUncompressByteArray(bs);
            var list = (Serialization.Server.Deserialize(retFile)) as List<Model.Benlistcont>;
            for (int i = 0; i <= list.Count - 1; i++)
            {
                List<Model.Beneficiaryupload> lbenupl = list[i]._Listben;
                // The table takes its column names from the Beneficiaryupload properties, and the
                // renames below turn them back into the names the procedure reads. Some of these
                // renames keep the same name.
                DataTable dtbenupl = XmlFileWriter.ListToDataTable(lbenupl);
                dtbenupl.Columns["dTransactiondate"].ColumnName = "dcreatedat";
                dtbenupl.Columns["nDematTransact"].ColumnName = "nDematno";
                dtbenupl.Columns["cIsincode"].ColumnName = "isin_symbol";
                dtbenupl.Columns["cRecFromdpid"].ColumnName = "trmid";
                dtbenupl.Columns["cRecFromdpcode"].ColumnName = "clientid";
                dtbenupl.Columns["nErrorstatus"].ColumnName = "errstatus";
                dtbenupl.Columns["cMessage"].ColumnName = "errdesc";
                dtbenupl.Columns["nDematgivsubnumber"].ColumnName = "nDematgivsubno";
                dtbenupl.Columns["nDematrecsubnumber"].ColumnName = "nDematrecsubno";
                dtbenupl.Columns["nDematmainnumber"].ColumnName = "nDematmainno";
                dtbenupl.Columns["cGivdepository"].ColumnName = "cGivDepository";
                dtbenupl.Columns["cScripname"].ColumnName = "cScripname";
                dtbenupl.Columns["cScripcode"].ColumnName = "cScripcode";
                dtbenupl.Columns["cBranchcode"].ColumnName = "cBranchcode";
                dtbenupl.Columns["cSubfamily"].ColumnName = "Family";
                dtbenupl.Columns["cRelationshipcode"].ColumnName = "cRelationshipcode";
                dtbenupl.Columns["cIntroducercode"].ColumnName = "cIntroducercode";
                dtbenupl.Columns["cTeamleader"].ColumnName = "teamleadercode";
                dtbenupl.Columns["cDealercode"].ColumnName = "saleperscode";
                dtbenupl.Columns["cTermcode"].ColumnName = "cterminalcode";
                dtbenupl.Columns["cFamilycode"].ColumnName = "cfamilycode";
                dtbenupl.Columns["nQuantity"].ColumnName = "nQuantity";
                dtbenupl.Columns["cClientcode"].ColumnName = "clientcode";
                dtbenupl.Columns["cClientname"].ColumnName = "cClientname";
                // Each batch gets a new GUID file name under the download path, so batches do not
                // overwrite each other's files.
                string lxmlfile = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString();
                dtbenupl.TableName = "imp_beneficiaryaccount";
                // The schema is written with the data so the column types can be read back from
                // the file.
                dtbenupl.WriteXml(lxmlfile, XmlWriteMode.WriteSchema);
                string ldownloadpath = bllBase.getDownloadPath();
                outMessage = new DAL.dalBeneficiaryupload(this.CurrUserObj).Executebentoclientinsert(_listbenexch[i].Code, _listbenexch[i].Booktypecode, ldownloadpath, lxmlfile, _listbenexch[i].CBENDPID, _listbenexch[i].CBENDPCODE, _listbenexch[i].nProductcode);

                //Error handling block
                if (DAL.ErrorHelper.HasError(outMessage, out lError))
                    throw new Exception(lError);
            }
            // Only the last batch's message is returned. If the list is empty, an empty string is
            // returned.
            return outMessage;
        }

        /// <summary>
        /// The option is compared case-insensitively. "BBM" sets remarks on the rows, "SYM" lets
        /// the DAL rebuild the list, and any other option returns the list unchanged.
        /// </summary>
        public Model.clsZipFile SaveInvalidBenficRecords(List<Beneficiaryupload> objlstbenup, string tcOption)
        {
            string outMessage = string.Empty;
            DataTable l_table = new DataTable();
            string lerror = string.Empty;
            if (tcOption.ToUpperInvariant().Equals("BBM"))
            {
                string filename = bllBase.getDownloadPath() + "BBM_" + Guid.NewGuid().ToString();
                DataTable dt = XmlFileWriter.ListToDataTable(objlstbenup);
                // The table and file names use the first row's cExchange, so the BBM branch needs
                // a non-empty list.
                dt.TableName = "imp_BeneficiaryAccount" + CurrUserObj.FirmNumber + "_" + objlstbenup[0].cExchange;
                dt.WriteXml(filename, XmlWriteMode.WriteSchema);
                string lsegname = objlstbenup[0].cExchange;
                dt = XmlFileWriter.ListToDataTable(objlstbenup);
                string ldownloadpath = bllBase.getDownloadPath();
                string ldt = "BBM_" + CurrUserObj.FirmNumber + "_" + lsegname;
                string lc = ",";
                string lQuat = "";
                // The CSV is written under the name "BBM_<firm>_<segment>", which is the same name
                // passed to the DAL call below.
                string filename1 = bllCommon.CreateCSVFile(dt, "", ldownloadpath + ldt, lc, lQuat, "", CurrUserObj.FirmNumber, CurrUserObj.UserId, false, "", "Invalid", "", false, false, "", false);
                // The returned table lists client codes; a row whose code is among them gets
                // "Invalid TradingCode", and every other row gets "Invalid DP Details".
                l_table = new dalBeneficiaryupload(this.CurrUserObj).SaveInvalidBeneficiaryRec(objlstbenup, ldt);
                if (l_table.Rows.Count > 0)
                {
                    for (int i = 0; i < l_table.Rows.Count; i++)
                    {
                        foreach (var row in objlstbenup)
                        {
                            if (Convert.ToString(l_table.Rows[i]["cClientcode"]).Trim() == Convert.ToString(row.cClientcode).Trim())
                            {
                                row.cRemark = "Invalid TradingCode";
                            }
                            else if (i == 0 || row.cRemark != "Invalid TradingCode")
                            {
                                row.cRemark = "Invalid DP Details";
                            }
                        }
                    }
                }
                else
                {
                    // If no client codes come back, every row is marked as having invalid DP
                    // details.
                    foreach (var row in objlstbenup)
                    {
                        row.cRemark = "Invalid DP Details";
                    }
                }
                string output = string.Empty;
            }
            else if (tcOption.ToUpperInvariant().Equals("SYM"))
            {
                objlstbenup = new DAL.dalBeneficiaryupload(this.CurrUserObj).SaveInvalidISINRec(objlstbenup);
            }
            return Compressor.Execute<List<Model.Beneficiaryupload>>(objlstbenup, true, false, "");
        }

        public Model.clsZipFile CheckClientcode(string tcClientcode)
        {
            DataTable l_table = null;
            //Method called with string parameter

            l_table = new DAL.dalBeneficiaryupload(this.CurrUserObj).CheckClientcode(tcClientcode);
            List<Model.ListContainer> li = new List<Model.ListContainer>();
            // Only the client code and name are filled. ToString turns a DBNull cell into an empty
            // string.
            List<Beneficiaryupload> lbenefup = l_table.Rows.Cast<DataRow>().Select(cr => new Beneficiaryupload
            {
                cClientcode = cr["cClientcode"].ToString(),
                cClientname = cr["cClientname"].ToString()
            }).ToList();
            return Compressor.Execute<List<Model.Beneficiaryupload>>(lbenefup, true, false, "");

        }

        public List<Model.Beneficiaryupload> GetScripCode(DataTable vdatatable)
        {
            // Only the scrip code and scrip name are filled, taken from the columns with those
            // names.
            List<Model.Beneficiaryupload> lBranchcod = vdatatable.Rows.Cast<DataRow>().Select(cr => new Beneficiaryupload
            {
                cScripcode = cr["cScripcode"].ToString(),
                cScripname = cr["cScripname"].ToString(),
            }).ToList();
            return lBranchcod;
        }

        public Model.clsZipFile getcompanydetails()
        {
            // Company rows come from the dividend-allocation DAL and are carried in
            // Beneficiaryupload objects.
            DataTable l_table = new DAL.dalBeneficiarydivallocation(this.CurrUserObj).getcompanylisttable();
            List<Beneficiaryupload> lcompdet = Getcompdetails(l_table);
            return Compressor.Execute<List<Model.Beneficiaryupload>>(lcompdet, true, false, "");
        }

        public List<Model.Beneficiaryupload> Getcompdetails(DataTable vdatatable)
        {
            // retainScripCode goes into cScripcode and cName goes into cScripname, so company data
            // reuses the scrip fields.
            List<Model.Beneficiaryupload> lBranchcod = vdatatable.Rows.Cast<DataRow>().Select(cr => new Beneficiaryupload
            {
                cScripcode = cr["retainScripCode"].ToString(),
                cScripname = cr["cName"].ToString(),
            }).ToList();
            return lBranchcod;
        }
        #endregion Callback methods
    }
}
