/*
 * Turns uploaded, compressed transfer files into XML files and hands their paths to the data layer
 * that inserts beneficiary-to-client and pledge records. Each upload is read from the download
 * folder through GetDownloadFilePath and decompressed. It is then deserialized into a list of
 * containers, and each container's item is itself a compressed, serialized list: item 0 holds the
 * transfer rows, and item 1 or 2 holds the pledge rows, depending on the path. bentocliinsert
 * picks the path from tcOption and tnMarformula, then either calls one of the two export helpers
 * or builds the file names itself, and passes the resulting names to a DAL object. The static Get
 * methods map DataTable rows back into model lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model;
using System.IO;

namespace BLL
{
    public partial class bllBenToClient : BllDisposable
    {
        #region [FileUpload]
        /// <summary>
        /// Resolves a file name against the configured download folder and throws ArgumentException
        /// when the result lands outside that folder. For example, with a folder of C:\dl\, "a.zip"
        /// gives C:\dl\a.zip, while "..\a.zip" resolves to C:\a.zip and is rejected. An empty
        /// folder setting falls back to the current directory.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath();
            // The folder is normalized and given a trailing separator, so the prefix test below
            // cannot match a sibling folder whose name merely starts with the same text.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            // The name is appended to the raw setting by plain concatenation, not Path.Combine, so
            // the folder setting must end with a separator for any name to pass the check below.
            string fullPath = Path.GetFullPath(basePath + fileName);
            // The comparison ignores case, so a prefix that differs only in letter case still
            // counts as inside the folder.
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", nameof(fileName));
            return fullPath;
        }

        /// <summary>
        /// Unpacks an upload holding at least two containers and writes the transfer rows and the
        /// pledge rows to two XML files with embedded schema, returning their names through BentoDT
        /// and PledgeDT. Formula "UnitBased" turns on four pledge column renames; bentocliinsert
        /// calls this method without a Formula, so on that path the renames are skipped.
        /// </summary>
        private void ExportBenToClientFiles(string CompressedFileName, out string BentoDT, out string PledgeDT, string Formula = "")
        {
            // The file bytes are decompressed once to get the outer container list; each
            // container's ListItem is compressed separately and is decompressed again before its
            // own deserialization.
            byte[] by1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(CompressedFileName));

            byte[] by2 = Compressor.getUncompressByteArray(by1);

            // Items 0 and 1 are indexed below, so the list must hold at least two containers or
            // the indexer throws ArgumentOutOfRangeException.
            List<ListContainer> TrxDataList = Serialization.Server.Deserialize(by2) as List<ListContainer>;

            List<Model.BenToClientSC> bendt = Serialization.Server.Deserialize(
                Compressor.getUncompressByteArray(TrxDataList[0].ListItem)) as List<Model.BenToClientSC>;
            // The as cast yields null when item 1 does not deserialize to a modDematdelReq list,
            // which sends control to the empty-table branch below.
            List<Model.modDematdelReq> pledgedt = Serialization.Server.Deserialize(
                Compressor.getUncompressByteArray(TrxDataList[1].ListItem)) as List<Model.modDematdelReq>;

            DataTable dtbendt = XmlFileWriter.ListToDataTable(bendt);
            dtbendt.TableName = "ClintBenToBenDt";
            // The format contains only {0}, so the name is the prefix, a new GUID and .xml, with
            // no folder; WriteXml then resolves it against the process's current directory. The
            // GUID gives each export its own file.
            BentoDT = string.Format("ClintBenToBenDt{0}.xml", Guid.NewGuid().ToString(), bllBase.getDownloadPath());
            dtbendt.WriteXml(BentoDT, XmlWriteMode.WriteSchema);

            // The variable is reused for the pledge table; this fresh instance matters only to the
            // else branch, which fills it with columns.
            dtbendt = new DataTable();
            if (pledgedt != null)
            {
                dtbendt = XmlFileWriter.ListToDataTable(pledgedt);
                // Each of these four source columns must exist, because the Columns indexer
                // returns null for an unknown name and the assignment then throws
                // NullReferenceException.
                if (Formula == "UnitBased")
                {
                    dtbendt.Columns["BENEFICIARYSNAME"].ColumnName = "BENEFICIARIES_NAME";
                    dtbendt.Columns["INDATE"].ColumnName = "PLEDGE_IN_DATE";
                    dtbendt.Columns["OUTDATE"].ColumnName = "PLEDGE_OUT_DATE";
                    dtbendt.Columns["BRANCHCODE"].ColumnName = "BRANCH_CODE";
                }
                // Unlike the renames above, this rename is guarded, so tables without HOLDERCODE
                // pass through unchanged.
                if (dtbendt.Columns.Contains("HOLDERCODE")) dtbendt.Columns["HOLDERCODE"].ColumnName = "REQ_BENEFICIARIES_CODE";
            }
            else
            {

                // With no pledge list, an empty table with a fixed set of 27 columns is written,
                // so the pledge file still carries a schema. The set has both the raw names
                // (BRANCHCODE, INDATE, OUTDATE, BENEFICIARYSNAME) and the renamed ones
                // (BRANCH_CODE, PLEDGE_IN_DATE, PLEDGE_OUT_DATE, BENEFICIARIES_NAME), and it
                // includes every column GetPledgeAddListCached reads.
                DataColumn PLEDGE_TYPE = dtbendt.Columns.Add("PLEDGE_TYPE");
                DataColumn ACCTNAME = dtbendt.Columns.Add("ACCTNAME");
                DataColumn BENEFICIARIES_CODE = dtbendt.Columns.Add("BENEFICIARIES_CODE");
                DataColumn ISINCODE = dtbendt.Columns.Add("ISINCODE");
                DataColumn QUANTITY = dtbendt.Columns.Add("QUANTITY");
                DataColumn BENEFICIARIES_NAME = dtbendt.Columns.Add("BENEFICIARIES_NAME");
                DataColumn QUANTITY1 = dtbendt.Columns.Add("QUANTITY1");
                DataColumn PARTY_RELEASE_QTY = dtbendt.Columns.Add("PARTY_RELEASE_QTY");
                DataColumn BENEFICIARIES_CODE1 = dtbendt.Columns.Add("BENEFICIARIES_CODE1");
                DataColumn BENEFICIARIES_NAME1 = dtbendt.Columns.Add("BENEFICIARIES_NAME1");
                DataColumn SHARETYPE = dtbendt.Columns.Add("SHARETYPE");
                DataColumn Quantity2 = dtbendt.Columns.Add("QUANTITY2");
                DataColumn PLEDGE_IN_DATE = dtbendt.Columns.Add("PLEDGE_IN_DATE");
                DataColumn PLEDGE_OUT_DATE = dtbendt.Columns.Add("PLEDGE_OUT_DATE");
                DataColumn BRANCHCODE = dtbendt.Columns.Add("BRANCHCODE");
                dtbendt.Columns.Add("BENEFICIARYSNAME");
                DataColumn INDATE = dtbendt.Columns.Add("INDATE");
                DataColumn OUTDATE = dtbendt.Columns.Add("OUTDATE");
                DataColumn PLEDGE_GIVE_FLAG = dtbendt.Columns.Add("PLEDGE_GIVE_FLAG");
                DataColumn BRANCH_CODE = dtbendt.Columns.Add("BRANCH_CODE");
                DataColumn REMARKS1 = dtbendt.Columns.Add("REMARKS");
                DataColumn opr_id = dtbendt.Columns.Add("opr_id");
                DataColumn FIELD1 = dtbendt.Columns.Add("FIELD1");
                DataColumn FIELD2 = dtbendt.Columns.Add("FIELD2");
                DataColumn FIELD3 = dtbendt.Columns.Add("FIELD3");
                DataColumn REQ_BENEFICIARIES_CODE = dtbendt.Columns.Add("REQ_BENEFICIARIES_CODE");
                DataColumn canc_flag = dtbendt.Columns.Add("canc_flag");
            }
            dtbendt.TableName = "ClientPledgeDt";
            PledgeDT = string.Format("ClientPledgeDt{0}.xml", Guid.NewGuid().ToString(), bllBase.getDownloadPath());
            dtbendt.WriteXml(PledgeDT, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Same unpacking as ExportBenToClientFiles, but the pledge rows are GrossNotionalDel
        /// items, and the transfer table can be narrowed to selected columns before it is written.
        /// With UnitBased the pledge list comes from container item 2 instead of item 1, so the
        /// upload must then hold three containers.
        /// </summary>
        private void ExportGrossNotionalFiles(string CompressedFileName, out string BentoDT, out string PledgeDT, string Formula = "",
            string SelectColumnValue = "")
        {
            byte[] by1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(CompressedFileName));

            byte[] by2 = Compressor.getUncompressByteArray(by1);

            List<ListContainer> TrxDataList = Serialization.Server.Deserialize(by2) as List<ListContainer>;

            List<Model.BenToClientSC> bendt = Serialization.Server.Deserialize(
                Compressor.getUncompressByteArray(TrxDataList[0].ListItem)) as List<Model.BenToClientSC>;
            List<Model.GrossNotionalDel> pledgedt = Serialization.Server.Deserialize(
                Compressor.getUncompressByteArray(TrxDataList[1].ListItem)) as List<Model.GrossNotionalDel>;

            // Item 1 has already been deserialized above; in this case the list from item 2
            // replaces it.
            if (Formula == "UnitBased")
            {
                pledgedt = new List<GrossNotionalDel>();
                pledgedt = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(TrxDataList[2].ListItem)) as List<Model.GrossNotionalDel>;
            }

            DataTable dtbendt = XmlFileWriter.ListToDataTable(bendt);
            dtbendt.TableName = "ClintBenToBenDt";
            BentoDT = string.Format("ClintBenToBenDt{0}.xml", Guid.NewGuid().ToString(), bllBase.getDownloadPath());

            int j = 0;
            // SelectColumnValue holds quoted upper-case names such as 'ISINCODE','QUANTITY'; a
            // blank or whitespace value keeps every column.
            if (!string.IsNullOrWhiteSpace(SelectColumnValue))
            {
                for (int i = 0; i < dtbendt.Columns.Count; i++)
                {
                    // Each column name is trimmed, upper-cased and wrapped in single quotes, then
                    // searched for as a substring. The search is case-sensitive, so the selection
                    // must spell names in upper case. Columns that are not found are removed.
                    if (!SelectColumnValue.Contains("'" + dtbendt.Columns[i].ColumnName.Trim().ToUpper() + "'"))
                    {
                        dtbendt.Columns.Remove(dtbendt.Columns[i].ColumnName);
                        j = j + 1;
                        // Removing a column shifts the later ones down one index, so i steps back
                        // to re-test the same position. Example: columns FROMDPID and ISINCODE
                        // with selection 'ISINCODE'. At i = 0 FROMDPID is removed and i returns to
                        // 0, where ISINCODE now sits and is kept; the loop then ends.
                        i--;
                    }
                }
                dtbendt.AcceptChanges();
            }

            dtbendt.WriteXml(BentoDT, XmlWriteMode.WriteSchema);

            dtbendt = new DataTable();
            if (pledgedt != null)
            {
                dtbendt = XmlFileWriter.ListToDataTable(pledgedt);
                // Here the UnitBased renames take REMARKS, not BENEFICIARYSNAME, into
                // BENEFICIARIES_NAME. As above, each source column must exist, or the indexer's
                // null makes the assignment throw.
                if (Formula == "UnitBased")
                {
                    dtbendt.Columns["REMARKS"].ColumnName = "BENEFICIARIES_NAME";
                    dtbendt.Columns["INDATE"].ColumnName = "PLEDGE_IN_DATE";
                    dtbendt.Columns["OUTDATE"].ColumnName = "PLEDGE_OUT_DATE";
                    dtbendt.Columns["BRANCHCODE"].ColumnName = "BRANCH_CODE";
                }
            }
            else
            {
                // This fallback table has 11 columns and uses the unrenamed names REMARKS,
                // BRANCHCODE, INDATE and OUTDATE, even when Formula is UnitBased.
                DataColumn PLEDGE_TYPE = dtbendt.Columns.Add("PLEDGE_TYPE");
                DataColumn ACCTNAME = dtbendt.Columns.Add("ACCTNAME");
                DataColumn ISINCODE = dtbendt.Columns.Add("ISINCODE");
                DataColumn QUANTITY = dtbendt.Columns.Add("QUANTITY");
                DataColumn REMARKS1 = dtbendt.Columns.Add("REMARKS");
                dtbendt.Columns.Add("BRANCHCODE");
                dtbendt.Columns.Add("PLEDGE_GIVE_FLAG");
                DataColumn BENEFICIARIES_CODE = dtbendt.Columns.Add("BENEFICIARIES_CODE");
                DataColumn INDATE = dtbendt.Columns.Add("INDATE");
                DataColumn OUTDATE = dtbendt.Columns.Add("OUTDATE");
                DataColumn opr_id = dtbendt.Columns.Add("opr_id");
            }
            dtbendt.TableName = "ClientPledgeDt";
            PledgeDT = string.Format("ClientPledgeDt{0}.xml", Guid.NewGuid().ToString(), bllBase.getDownloadPath());

            dtbendt.WriteXml(PledgeDT, XmlWriteMode.WriteSchema);
        }
        #endregion
        #region [FileUpload]
        /// <summary>
        /// Inserts an uploaded transfer batch. OFSWing writes one renamed transfer table, hands it
        /// to dalPOAPayin.setOFSstatusupdate, and throws unless the reply starts with OK. Every
        /// other option builds transfer and pledge XML files, either under generated names (OFS) or
        /// through the export helpers, then passes their paths to the DAL insert and returns its
        /// reply.
        /// </summary>
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdExecutiondate, string tcReasonfortransfer,
                DateTime tdTransferdate, string tcXmlFile, int tnMarformula, string tcOption, DateTime tdTodaydate, bool tlGeneratepledgerequest, bool tlGenerateonlyotp)
        {
            string rtnMsg = string.Empty;
            if (tcOption == "OFSWing")
            {
                byte[] by1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlFile));

                byte[] by2 = Compressor.getUncompressByteArray(by1);

                List<ListContainer> TrxDataList = Serialization.Server.Deserialize(by2) as List<ListContainer>;

                List<Model.BenToClientSC> bendt = Serialization.Server.Deserialize(
                    Compressor.getUncompressByteArray(TrxDataList[0].ListItem)) as List<Model.BenToClientSC>;

                DataTable dtbendt = XmlFileWriter.ListToDataTable(bendt);

                dtbendt = XmlFileWriter.ListToDataTable(bendt);
                dtbendt.TableName = "ClintBenToBenDt";
                string BentoDT = string.Format("ClintBenToBenDt{0}.xml", Guid.NewGuid().ToString(), bllBase.getDownloadPath());

                int settlroid = 2;

                // Five columns are given new names before writing. Each source column must exist,
                // HOLDERCOD included as spelled, or the null indexer result makes the assignment
                // throw.
                dtbendt.Columns["HOLDERCOD"].ColumnName = "DP_ID";
                dtbendt.Columns["HOLDACCT"].ColumnName = "DP_ACCT_NO";
                dtbendt.Columns["OPENBAL"].ColumnName = "Trxn_Qty";
                dtbendt.Columns["CLOSEBAL"].ColumnName = "Source_Bank_Code";
                dtbendt.Columns["REMARKS"].ColumnName = "Target_Bank_Code";

                dtbendt.WriteXml(BentoDT, XmlWriteMode.WriteSchema);
                // The file name has no folder, because the format uses only {0}, so the file is
                // written and passed as a path relative to the current directory.
                rtnMsg = new DAL.dalPOAPayin(CurrUserObj).setOFSstatusupdate(BentoDT, tdTodaydate, settlroid, tcOption);
                // The reply must start with OK; any other reply becomes the message of a thrown
                // Exception. A reply shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException instead, and a null reply throws
                // NullReferenceException.
                if (rtnMsg.Substring(0, 2) != "OK")
                {
                    throw new Exception(rtnMsg);
                }
            }
            else
            {
                string PledgeDT = string.Empty;
                string BentoDT = string.Empty;
                string PleReleDT = string.Empty;
                string PCdt = string.Empty;
                string TmpFolder = bllBase.getDownloadPath();
                string xmlFile = "";
                string PCXmlFile = "";
                // OFS builds its own file names from a fixed prefix plus bllBase.getFileName(). It
                // fills them from an optional POAPayin companion file and from container item 2,
                // then prefixes the download folder.
                if (tcOption == "OFS")
                {
                    BentoDT = string.Format("BentoPDel{0}",
                    string.Format(bllBase.getFileName())
                        );
                    PledgeDT = string.Format("PledgeDel{0}",
                    string.Format(bllBase.getFileName())
                        );
                    PleReleDT = string.Format("PleReleVirtual{0}",
                      string.Format(bllBase.getFileName())
                          );
                    PCdt = string.Format("PCXmlAdd{0}",
                    string.Format(bllBase.getFileName())
                    );

                    PCXmlFile = string.Format("PCXmlAdd{0}",
                        string.Format(bllBase.getFileName())
                        );

                    byte[] by1 = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlFile));

                    byte[] by2 = Compressor.getUncompressByteArray(by1);

                    List<ListContainer> TrxDataList = Serialization.Server.Deserialize(by2) as List<ListContainer>;

                    // The companion name is derived from the upload name: for example,
                    // BenetoClientInst42.zip becomes POAPayin42.xml, resolved inside the download
                    // folder.
                    string poaPayinFile = GetDownloadFilePath(tcXmlFile.Replace("BenetoClientInst", "POAPayin").Replace(".zip", ".xml"));
                    // The companion file is optional. When present, it must contain the
                    // ClintBenToBenDt, ClientPledgeDt and PleReleDt tables, since a missing table
                    // gives null from Tables and Copy then throws.
                    if (File.Exists(poaPayinFile))
                    {
                        DataSet DsBenpol = new DataSet();
                        System.Data.XmlReadMode status1 = DsBenpol.ReadXml(poaPayinFile);
                        {
                            XmlFileWriter.DataTableToXml(DsBenpol.Tables["ClintBenToBenDt"].Copy(), BentoDT, false);
                            XmlFileWriter.DataTableToXml(DsBenpol.Tables["ClientPledgeDt"].Copy(), PledgeDT, false);
                            XmlFileWriter.DataTableToXml(DsBenpol.Tables["PleReleDt"].Copy(), PleReleDT, false);
                        };
                    }

                    // A tnMarformula of 1 reads item 2 as modDematdelReq rows, and any other value
                    // reads it as GrossNotionalDel rows. The list is written under the same
                    // PledgeDT name used for the ClientPledgeDt table above. Item 2 must exist, so
                    // the container list needs three items.
                    if (tnMarformula == 1)
                    {
                        List<Model.modDematdelReq> pledgedt = Serialization.Server.Deserialize(
                        Compressor.getUncompressByteArray(TrxDataList[2].ListItem)) as List<Model.modDematdelReq>; ;

                        XmlFileWriter.ListToXml(pledgedt, PledgeDT);
                    }
                    else
                    {
                        List<Model.GrossNotionalDel> pledgedt = Serialization.Server.Deserialize(
                        Compressor.getUncompressByteArray(TrxDataList[2].ListItem)) as List<Model.GrossNotionalDel>;

                        XmlFileWriter.ListToXml(pledgedt, PledgeDT);
                    }

                    // Until here the names are bare; the DAL receives them as folder + name +
                    // .xml. For example, a folder of D:\tmp\ and the name BentoPDelA give
                    // D:\tmp\BentoPDelA.xml.
                    BentoDT = string.Format("{0}{1}.xml", TmpFolder, BentoDT);
                    PledgeDT = string.Format("{0}{1}.xml", TmpFolder, PledgeDT);
                    PCdt = string.Format("{0}{1}.xml", TmpFolder, PCdt);
                    PleReleDT = string.Format("{0}{1}.xml", TmpFolder, PleReleDT);
                }
                else
                {
                    // Other options go through the export helpers. Formula 1 uses
                    // ExportBenToClientFiles without a Formula, so no UnitBased renames are
                    // applied. Any other value uses ExportGrossNotionalFiles with UnitBased, which
                    // reads the pledges from item 2. PleReleDT and PCdt stay empty on this path.
                    if (tnMarformula == 1) ExportBenToClientFiles(tcXmlFile, out BentoDT, out PledgeDT); else ExportGrossNotionalFiles(tcXmlFile, out BentoDT, out PledgeDT, "UnitBased");
               }

                DataTable ddtt = new DataTable();
                // ddtt is an out argument, so the instance created above is replaced by whatever
                // the DAL assigns; the DAL object is disposed as soon as the insert returns.
                DAL.dalBenToClient _aobj = new DAL.dalBenToClient(CurrUserObj);
                rtnMsg = _aobj.bentocliinsert(tcExchcode, tcBooktypecode, tnSettlement, tdExecutiondate, tcReasonfortransfer,
                    tdTransferdate, TmpFolder, BentoDT, PledgeDT, xmlFile, out ddtt,
                    PleReleDT, tcOption, tlGeneratepledgerequest, tlGenerateonlyotp, PCdt);
                _aobj.Dispose();
                _aobj = null;
            }
            // On the non-OFSWing paths, the DAL reply is returned without the OK check that the
            // OFSWing path applies.
            return rtnMsg;
        }
        #endregion
        #region [+Convert DataTable To List]
        /// <summary>
        /// Maps each row to a BenToClientSC through the row extension readers. A null table yields
        /// null and an empty table yields an empty list. The empty finally block adds nothing, so
        /// reader exceptions propagate to the caller.
        /// </summary>
        public static List<Model.BenToClientSC> Getbeneficiarytoclient(DataTable vDataTable)
        {
            List<Model.BenToClientSC> _aljobj = null;

            try
            {
                if (vDataTable != null)
                {
                    _aljobj = (from DataRow _aobj in vDataTable.Rows
                               select new Model.BenToClientSC()
                               {
                                   // Property names match column names one to one. OPENBAL is read
                                   // with the NullAbsent decimal reader, while CLOSEBAL and the
                                   // other decimal columns use the plain one.
                                   FROMDPID = _aobj.DatatableStringColumnValue("FROMDPID"),
                                   FROMBENACC = _aobj.DatatableStringColumnValue("FROMBENACC"),
                                   FROMCDSLIDT = _aobj.DatatableStringColumnValue("FROMCDSLIDT"),
                                   ISINCODE = _aobj.DatatableStringColumnValue("ISINCODE"),
                                   TODPID = _aobj.DatatableStringColumnValue("TODPID"),
                                   TOBENACC = _aobj.DatatableStringColumnValue("TOBENACC"),
                                   TOCDSLIDT = _aobj.DatatableStringColumnValue("TOCDSLIDT"),
                                   EFFECTIVEDATE = _aobj.DatatableDateColumnValue("EFFECTIVEDATE"),
                                   DEMATACCTNO = _aobj.DatatableStringColumnValue("DEMATACCTNO"),
                                   PLANCODE = _aobj.DatatableStringColumnValue("PLANCODE"),
                                   NARRATION = _aobj.DatatableStringColumnValue("NARRATION"),
                                   OPENBAL = _aobj.DatatableDecimalColumnValueNullAbsent("OPENBAL"),
                                   CLOSEBAL = _aobj.DatatableDecimalColumnValue("CLOSEBAL"),
                                   IDENTIFIERCODE = _aobj.DatatableDecimalColumnValue("IDENTIFIERCODE"),
                                   CDSCYEARDATE = _aobj.DatatableStringColumnValue("CDSCYEARDATE"),
                                   APGCODE = _aobj.DatatableDecimalColumnValue("APGCODE"),
                                   HOLDERCODE = _aobj.DatatableDecimalColumnValue("HOLDERCODE"),
                                   LIVENONLIVE = _aobj.DatatableStringColumnValue("LIVENONLIVE"),
                                   DPINTERNALREFNO = _aobj.DatatableDecimalColumnValue("DPINTERNALREFNO")
                               }).ToList();
                }
            }
            finally
            {

            }
            return _aljobj;

        }
        #endregion

        #region [+GetPledgeTocCli]
        /// <summary>
        /// Maps rows to PledgeTocCli with the 13 fields of a basic pledge row; null input gives
        /// null. The REMARKS column fills the REMARKS1 property, and PLEDGE_OUT_DATE is read as a
        /// string while PLEDGE_IN_DATE is read as a date.
        /// </summary>
        public static List<Model.PledgeTocCli> GetPledgAdd(DataTable vDataTable)
        {
            List<Model.PledgeTocCli> _aljobj = null;

            try
            {
                if (vDataTable != null)
                {
                    _aljobj = (from DataRow _aobj in vDataTable.Rows
                               select new Model.PledgeTocCli()
                               {
                                   PLEDGE_TYPE = _aobj.DatatableStringColumnValue("PLEDGE_TYPE"),
                                   ACCTNAME = _aobj.DatatableStringColumnValue("ACCTNAME"),
                                   ISINCODE = _aobj.DatatableStringColumnValue("ISINCODE"),
                                   QUANTITY = _aobj.DatatableDecimalColumnValue("QUANTITY"),
                                   REQ_BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("REQ_BENEFICIARIES_CODE"),
                                   BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("BENEFICIARIES_CODE"),
                                   BENEFICIARIES_NAME = _aobj.DatatableStringColumnValue("BENEFICIARIES_NAME"),
                                   PLEDGE_IN_DATE = _aobj.DatatableDateColumnValue("PLEDGE_IN_DATE"),
                                   PLEDGE_OUT_DATE = _aobj.DatatableStringColumnValue("PLEDGE_OUT_DATE"),
                                   PLEDGE_GIVE_FLAG = _aobj.DatatableStringColumnValue("PLEDGE_GIVE_FLAG"),
                                   BRANCH_CODE = _aobj.DatatableStringColumnValue("BRANCH_CODE"),
                                   REMARKS1 = _aobj.DatatableStringColumnValue("REMARKS"),
                                   opr_id = _aobj.DatatableStringColumnValue("opr_id")
                               }).ToList();
                }
            }
            finally
            {

            }
            return _aljobj;

        }
        #endregion

        #region [+GetPledgeTocCli]
        /// <summary>
        /// Fuller variant of GetPledgAdd that also reads QUANTITY1, PARTY_RELEASE_QTY,
        /// BENEFICIARIES_CODE1, BENEFICIARIES_NAME1, SHARETYPE, QUANTITY2 (into Quantity2) and
        /// canc_flag. All of its 20 columns are among those of the empty pledge table built in
        /// ExportBenToClientFiles. Null input gives null.
        /// </summary>
        public static List<Model.PledgeTocCli> GetPledgeAddListCached(DataTable vDataTable)
        {
            List<Model.PledgeTocCli> _aljobj = null;

            try
            {
                if (vDataTable != null)
                {
                    _aljobj = (from DataRow _aobj in vDataTable.Rows
                               select new Model.PledgeTocCli()
                               {
                                   PLEDGE_TYPE = _aobj.DatatableStringColumnValue("PLEDGE_TYPE"),
                                   ACCTNAME = _aobj.DatatableStringColumnValue("ACCTNAME"),
                                   BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("BENEFICIARIES_CODE"),
                                   ISINCODE = _aobj.DatatableStringColumnValue("ISINCODE"),
                                   QUANTITY = _aobj.DatatableDecimalColumnValue("QUANTITY"),
                                   BENEFICIARIES_NAME = _aobj.DatatableStringColumnValue("BENEFICIARIES_NAME"),
                                   QUANTITY1 = _aobj.DatatableDecimalColumnValue("QUANTITY1"),
                                   PARTY_RELEASE_QTY = _aobj.DatatableDecimalColumnValue("PARTY_RELEASE_QTY"),
                                   BENEFICIARIES_CODE1 = _aobj.DatatableDecimalColumnValue("BENEFICIARIES_CODE1"),
                                   BENEFICIARIES_NAME1 = _aobj.DatatableStringColumnValue("BENEFICIARIES_NAME1"),
                                   SHARETYPE = _aobj.DatatableStringColumnValue("SHARETYPE"),
                                   Quantity2 = _aobj.DatatableDecimalColumnValue("QUANTITY2"),
                                   PLEDGE_IN_DATE = _aobj.DatatableDateColumnValue("PLEDGE_IN_DATE"),
                                   PLEDGE_OUT_DATE = _aobj.DatatableStringColumnValue("PLEDGE_OUT_DATE"),
                                   PLEDGE_GIVE_FLAG = _aobj.DatatableStringColumnValue("PLEDGE_GIVE_FLAG"),
                                   BRANCH_CODE = _aobj.DatatableStringColumnValue("BRANCH_CODE"),
                                   REMARKS1 = _aobj.DatatableStringColumnValue("REMARKS"),
                                   opr_id = _aobj.DatatableStringColumnValue("opr_id"),
                                   REQ_BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("REQ_BENEFICIARIES_CODE"),
                                   canc_flag = _aobj.DatatableStringColumnValue("canc_flag")
                               }).ToList();
                }
            }
            finally
            {

            }
            return _aljobj;

        }
        #endregion

        #region [+GetPledgeReleVirtual]
        /// <summary>
        /// Maps pledge-release rows with six fields each; a null table yields null. Unlike in the
        /// two pledge mappers, PLEDGE_OUT_DATE is read here as a date.
        /// </summary>
        public static List<Model.PledgeReleVirtual> GetPledgeReleVirtual(DataTable vDataTable)
        {
            List<Model.PledgeReleVirtual> _aljobj = null;

            try
            {
                if (vDataTable != null)
                {
                    _aljobj = (from DataRow _aobj in vDataTable.Rows
                               select new Model.PledgeReleVirtual()
                               {
                                   ISINCODE = _aobj.DatatableStringColumnValue("ISINCODE"),
                                   Quantity = _aobj.DatatableDecimalColumnValue("Quantity"),
                                   REQ_BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("REQ_BENEFICIARIES_CODE"),
                                   BENEFICIARIES_CODE = _aobj.DatatableDecimalColumnValue("BENEFICIARIES_CODE"),
                                   ACCTNAME = _aobj.DatatableStringColumnValue("ACCTNAME"),
                                   PLEDGE_OUT_DATE = _aobj.DatatableDateColumnValue("PLEDGE_OUT_DATE")
                               }).ToList();
                }
            }
            finally
            {

            }
            return _aljobj;

        }
        #endregion
    }
}
