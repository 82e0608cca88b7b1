/*
 * Most public instance methods here call one query on dalInstitutionalsummary or
 * dalLDClassLibrary, each built with the stored user. They map the returned DataTable rows into
 * model lists by reading named columns, then pass the list to Compressor.Execute and return its
 * clsZipFile. The static mappers need no instance and can be called on their own. UpdtCustMrksum
 * works the other way round: it unpacks a zip from the download folder and deserializes a client
 * list from it. It then builds ",~,"-joined strings and an XML file, passes them to the DAL
 * update, and throws when the result reports an error.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

/// <summary>
///     bllInstitutionalsumm contains the methods to get data by communicating with database (via dal method)
///     and stores it in respective fields
/// </summary>

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// The user given here is passed to every DAL object this class creates, one new DAL
        /// instance per call.
        /// </summary>
        public bllInstitutionalsumm(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        modUser CurrUserObj { get; set; }


        public clsZipFile GetFirmbehaviour()
        {
            DataTable lcResult = null;
            List<FirmBehaviour> vList = null;


            lcResult = new dalLDClassLibrary(CurrUserObj).GetFirmbehaviour();

            // Row-to-model mapping for this query lives in bllCommon, not in this class.
            vList = bllCommon.Firmbehaviourdet(lcResult);

            return Compressor.Execute(vList);
        }

        public string[] getCheckrole(string tcInstrole, string tcContractrole)
        {
            // tcContractrole is passed for both the second and third RolesCheck parameters.
            string[] tcCheckrole = new dalLDClassLibrary(CurrUserObj).RolesCheck(tcInstrole, tcContractrole,
                tcContractrole);
            return tcCheckrole;
        }

        public clsZipFile GetBatch()
        {
            DataTable lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).GetBatchnumber();

            // The "GetBatchno" option makes Getnetrate read only CM_BATCHNO into icBatchno.
            List<OrderTradeDet> vList = Getnetrate(lcResult, "GetBatchno");

            return Compressor.Execute(vList);
        }

        public clsZipFile Getdefaultdownload()
        {
            DataTable lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).getdefaultdownload();


            List<Filepathname> vList = getdownload(lcResult);

            return Compressor.Execute(vList);
        }

        public static List<Filepathname> getdownload(DataTable vDatatable)
        {
            List<Filepathname> vModelListObj = null;
            try
            {
                // Builds one Filepathname per row from rm_instfilepath. Convert.ToString turns a
                // DBNull cell into an empty string, but a missing column throws.
                vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                    select new Filepathname
                    {
                        tcInstFilepath = Convert.ToString(vDataRow["rm_instfilepath"])
                    }).ToList();
            }
            finally
            {
            }

            return vModelListObj;
        }


        public clsZipFile GetInstnetrate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode,
            string tcScripCode, string tcBuySell, double tnMarket, int tnQuantity, DateTime tdtrandate, int tnProduct)
        {
            DataTable lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).GetInstNetRate(tcExchangecode, tcBooktypecode,
                tcNewClientCode, tcScripCode, tcBuySell, tnMarket, tnQuantity, tdtrandate, tnProduct);

            // Any option other than "GetBatchno" selects the CM_NETRATE mapping, so "Instnetrate"
            // fills only icNetrate.
            List<OrderTradeDet> vList = Getnetrate(lcResult, "Instnetrate");

            return Compressor.Execute(vList);
        }

        public clsZipFile Getcustmrkup(string tcClientfilter, DateTime tdTransactiondate, string tcCashclientfilter,
            string tcTrantype)
        {
            DataTable lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).CustMrkupsum(tcClientfilter, tdTransactiondate,
                tcCashclientfilter, tcTrantype);

            List<Institutionalsumm> vList = Getcustmrkupsum(lcResult);

            return Compressor.Execute(vList);
        }

        public static List<Institutionalsumm> Getcustmrkupsum(DataTable vDatatable)
        {
            List<Institutionalsumm> vModelListObj = null;
            try
            {
                // Every listed column must exist in the result, or the DataRow indexer throws.
                // DBNull values come through as empty strings.
                vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                    select new Institutionalsumm
                    {
                        icClientcode = Convert.ToString(vDataRow["cm_acshortname"]),
                        icSaudaType = Convert.ToString(vDataRow["ud_showrecpayins"]),
                        icBooktypecode = Convert.ToString(vDataRow["ud_booktype"]),
                        icExchCode = Convert.ToString(vDataRow["ud_segmentfilter"]),
                        icScripcode = Convert.ToString(vDataRow["ud_scripnamefilter"]),
                        icScripGroup = Convert.ToString(vDataRow["ud_assettype"])
                    }).ToList();
            }
            finally
            {
            }

            return vModelListObj;
        }

        /// <summary>
        /// tcFilename names an .xml file, but the zip of the same name in the download folder is
        /// what gets read; for example, "clients.xml" becomes "clients.zip". GetDownloadFilePath
        /// throws ArgumentException if that name resolves outside the folder.
        /// </summary>
        public string UpdtCustMrksum(string tcFilename, string tcSaudaType, DateTime TdTrandate,
            int tnClearingexchange)
        {
            string lcResult = string.Empty;
            string lcExchcode = string.Empty;
            string lcBooktype = string.Empty;
            string lcValLan = string.Empty;
            string lcAcshortableteams = string.Empty;
            string lcAssettype = string.Empty;

            byte[] fileBytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false),
                                                               tcFilename.Replace(".xml", ".zip")));

            // The unpacked content is written to this single path in the download folder, under
            // the name returned by bllBase.getFileName().
            string searchFilePath = bllBase.getDownloadPath(bllBase.getFileName());

            using (MemoryStream ms = new MemoryStream(fileBytes))
            {
                ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInputStream =
                    new ICSharpCode.SharpZipLib.Zip.ZipInputStream(ms);

                ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(ms);

                // Every file entry is copied to the same searchFilePath, and File.Create truncates
                // it first. If the archive holds several files, only the last one's bytes are
                // deserialized below.
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zipFile)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }

                    string entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];
                    Stream zipStream = zipFile.GetInputStream(zipEntry);
                    string fullZipToPath = Path.Combine(new[] { searchFilePath });
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }

            byte[] lcFilebytes = Compressor.ConvertFileToByteArr(searchFilePath);

            // The bytes must deserialize to a List<Institutionalsumm>; any other type makes this
            // cast throw InvalidCastException.
            List<Institutionalsumm> lcIcUpdateClients =
                (List<Institutionalsumm>)Serialization.Server.Deserialize(lcFilebytes);

            // Rows sharing client code, sauda type, vallan and book type collapse to the first one
            // in list order. Only these survivors feed the three joined strings below.
            List<Institutionalsumm> lcUniqueClient = lcIcUpdateClients.GroupBy(x => new
                    { x.icClientcode, x.icSaudaType, x.inVallan, x.icBooktypecode })
                .Select(group => group.First()).ToList();
            foreach (var item in lcUniqueClient)
            {
                // Values are joined with ",~,". For example, exchanges "NSE" then "BSE" give
                // "NSE,~,BSE". When the text built so far is empty or whitespace, the next value
                // replaces it instead of being appended.
                lcExchcode = string.IsNullOrWhiteSpace(lcExchcode) ? item.icExchCode : lcExchcode + ",~," + item.icExchCode;
                lcBooktype = string.IsNullOrWhiteSpace(lcBooktype) ? item.icBooktypecode : lcBooktype + ",~," + item.icBooktypecode;
                lcValLan = string.IsNullOrWhiteSpace(lcValLan) ? item.inVallan.ToString() : lcValLan + ",~," + item.inVallan.ToString();
            }

            // The DataTable is built from the full list, not the deduplicated one. ListToDataTable
            // must yield columns named after these properties, because a missing column makes the
            // rename below throw NullReferenceException.
            DataTable lcDatatable = XmlFileWriter.ListToDataTable(lcIcUpdateClients);


            lcDatatable.Columns["icClientcode"].ColumnName = "UD_ACSHORTNAME";
            lcDatatable.Columns["inVallan"].ColumnName = "UD_SETTNO";
            lcDatatable.Columns["icExchCode"].ColumnName = "UD_SEGMENTFILTER";
            lcDatatable.Columns["icBooktypecode"].ColumnName = "UD_BOOKTYPE";
            lcDatatable.Columns["icScripcode"].ColumnName = "UD_SCRIPNAMEFILTER";
            lcDatatable.Columns["icSaudaType"].ColumnName = "UD_SHOWRECPAYINS";
            lcDatatable.Columns["icPSType"].ColumnName = "UD_SHOWPANDS";
            lcDatatable.Columns["icScripGroup"].ColumnName = "UD_ASSETTYPE";

     
            // A unique name per call stops concurrent updates from overwriting each other's XML.
            // The name has no extension, and the file stays in the download folder for the DAL to
            // read.
            string lcXMLFileName = bllBase.getDownloadPath("", false) + "XMLFile_" + Guid.NewGuid();
            lcDatatable.TableName = "institutionalsumm";
            // WriteSchema embeds the column definitions, so the renamed UD_ columns and their
            // types travel with the data.
            lcDatatable.WriteXml(lcXMLFileName, XmlWriteMode.WriteSchema);


            string lcTeamname = string.Empty;
            string lcTeamname_prev = string.Empty;
            string lcAssettype_prev = string.Empty;

            // Only consecutive repeats are skipped, and each value is followed by ",~,". For
            // example, clients A, A, B, A give "A,~,B,~,A,~,". Scrip codes go into lcAssettype the
            // same way.
            foreach (Institutionalsumm item in lcIcUpdateClients)
            {
                if (!lcTeamname_prev.Equals(item.icClientcode))
                {
                    lcAcshortableteams = lcAcshortableteams + item.icClientcode + ",~,";
                }
                if (!lcAssettype_prev.Equals(item.icScripcode))
                {
                    lcAssettype = lcAssettype + item.icScripcode + ",~,";
                }

                lcTeamname_prev = item.icClientcode;
                lcAssettype_prev = item.icScripcode;
            }

            lcResult = new DAL.dalInstitutionalsummary(CurrUserObj).UpdtCustMrkupsum(lcExchcode, lcBooktype, lcValLan,
                TdTrandate, tcSaudaType, lcXMLFileName, lcAcshortableteams, lcAssettype, tnClearingexchange);

            string lcerror = string.Empty;

            // A result that ErrorHelper.HasError flags becomes an exception carrying its message.
            // Otherwise the method returns whatever text HasError placed in lcerror.
            if (ErrorHelper.HasError(lcResult, out lcerror))
            {
                throw new Exception(lcerror);
            }


            return lcerror;
        }

        /// <summary>
        /// Returns the plain concatenation of base path and file name, but only after checking that
        /// the fully resolved form sits under a root folder. With a trailing separator, the base
        /// itself is the root. Without one, the base's parent is the root, since the file name is
        /// glued onto the last segment.
        /// </summary>
        private static string GetDownloadFilePath(string tcBasePath, string tcFilename)
        {
            string lcPath = tcBasePath + tcFilename;
            string lcRoot = string.IsNullOrEmpty(tcBasePath)
                ? Directory.GetCurrentDirectory()
                : Path.GetFullPath(tcBasePath);
            if (!string.IsNullOrEmpty(tcBasePath) &&
                !tcBasePath.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
                !tcBasePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                // For example, a base of "C:\dl\out" gives root "C:\dl\", and "x.zip" becomes
                // "C:\dl\outx.zip", which passes the check.
                lcRoot = Path.GetDirectoryName(lcRoot) ?? lcRoot;
            }

            lcRoot = lcRoot.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) +
                     Path.DirectorySeparatorChar;
            string lcFullPath = Path.GetFullPath(lcPath);
            // Path.GetFullPath resolves "..". So with base "C:\dl\" and file "..\a.zip", the full
            // path is "C:\a.zip", which does not start with "C:\dl\" and makes the method throw.
            // The comparison ignores case.
            if (!lcFullPath.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The file name must refer to a file inside the download folder.",
                    "tcFilename");
            }

            return lcPath;
        }

        public clsZipFile GetOmgeoBreak(string tcExchangecode, string tcBookType, string tcBooktypecode, int tnSettlement, DateTime TdTrandate, string tcFilename, int tnClearingExchange)
        {
            DataTable lcResult = null;

            // The file directory comes from bllCommon.filedirectory for the current user.
            // tcBookType, not tcBooktypecode, is the value stamped on each result row below.
            lcResult = new dalInstitutionalsummary(CurrUserObj).GetOmgeoBreakup(tcExchangecode, tcBookType,
                tcBooktypecode, tnSettlement, TdTrandate, tcFilename, bllCommon.filedirectory(CurrUserObj), tnClearingExchange);

            List<Institutionalsumm> vList = GetOmgeoBrk(lcResult, tcExchangecode, tcBookType, tnSettlement);
            return Compressor.Execute(vList);
        }

        public static List<Institutionalsumm> GetOmgeoBrk(DataTable vDatatable, string lcExch, string lcBooktype, int lnVallan)
        {
            List<Institutionalsumm> vModelListObj = null;
            try
            {
                // Only RM_SCRIPCODE comes from the row. The exchange, book type and vallan are the
                // caller's values, copied onto every item.
                vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                 select new Institutionalsumm
                                 {
                                     icExchCode = lcExch,
                                     icBooktype = lcBooktype,
                                     inVallan = lnVallan,
                                     icScripcode = Convert.ToString(vDataRow["RM_SCRIPCODE"])
                                 }).ToList();
            }
            finally
            {
            }

            return vModelListObj;
        }



        public static List<OrderTradeDet> Getnetrate(DataTable vDatatable,string lcOption)
        {
            List<OrderTradeDet> vModelListObj = null;
            try
            {
                // The option is compared by exact, case-sensitive string equality.
                if (lcOption == "GetBatchno")
                {
                    vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                     select new OrderTradeDet
                                     {
                                         icBatchno = Convert.ToString(vDataRow["CM_BATCHNO"])
                                     }).ToList();
                }
                else
                {
                    vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                     select new OrderTradeDet
                                     {
                                         icNetrate = Convert.ToString(vDataRow["CM_NETRATE"])
                                     }).ToList();
                }
            }
            finally
            {
            }

            return vModelListObj;
        }

        public clsZipFile getClientlist()
        {
            // The DAL receives these fixed arguments: client type 70, institution client code 0,
            // and the two short-name column names. Empty strings go for buy/sell, settlement type,
            // section filter and the final argument.
            int lnClienttype = 70;
            int lninstClientcode = 0;
            DataTable lcResult = null;
            List<getClientlisttable> vList = null;
            string lcshortnamefield = "cm_acshortname";
            string tcInstShortnamefield = "cm_clientcode";
            string tcBuySell = string.Empty;
            string tcSettlementtype = string.Empty;
            string tcSectionFilter = string.Empty;

            lcResult = new dalLDClassLibrary(CurrUserObj).getClientlisttable(lnClienttype, lninstClientcode, tcBuySell,
                lcshortnamefield, tcSettlementtype, tcSectionFilter, tcInstShortnamefield, "");

            vList = bllCommon.FillgetClientListTableSC(lcResult);


            return Compressor.Execute(vList);
        }

        public clsZipFile Checkinstclient(string tcclientcode, string tcExch, string tcFamilyfilter,
            int lninstshortcodefield)
        {
            DataTable lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).CheckClientforInst(tcclientcode, tcExch, tcFamilyfilter, lninstshortcodefield);

            List<getClientlisttable> vList = CheckedinstClient(lcResult, tcclientcode);

            return Compressor.Execute(vList);
        }



        public static List<getClientlisttable> CheckedinstClient(DataTable vdatatable,string tcClientcode)
        {
            List<getClientlisttable> vModelListObj = null;
            try
            {
                // Codes containing "POOL" (case-sensitive) or equal to "ALL" in any case yield
                // only short names; all other codes also get CM_LONGNAME. "pool1" therefore takes
                // the full branch. A null tcClientcode throws NullReferenceException here.
                if(!tcClientcode.Contains("POOL")  && !tcClientcode.ToUpperInvariant().Equals("ALL"))
                {
                    vModelListObj = (from DataRow vDataRow in vdatatable.Rows
                                     select new getClientlisttable
                                     {
                                         icClientValuecode = Convert.ToString(vDataRow["CM_ACSHORTNAME"]),
                                         icClientValuename = Convert.ToString(vDataRow["CM_LONGNAME"])
                                     }).ToList();
                }
                else
                {
                    vModelListObj = (from DataRow vDataRow in vdatatable.Rows
                                     select new getClientlisttable
                                     {
                                         icClientValuecode = Convert.ToString(vDataRow["CM_ACSHORTNAME"]),
                                        
                                     }).ToList();
                }
            }
            finally
            {
            }

            return vModelListObj;
        }

        
        public clsZipFile getorderandtrade(string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstMark, string tcBuySell,
            double tnStrikeprice,
            string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode,
            string tcTerminal, string tcEltalioTerminalid, string tcStarttime, string tcEndtime,
            int tnClearingmethod)
        {
            DataSet lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).getOrderandtrade(tcExchangecode, tcBooktypecode,
                tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark, tcBuySell, tnStrikeprice,
                tcOptiontype, tbCashSegment, tcMenuOptiontype, tnProductcode,
                tcTerminal, tcEltalioTerminalid, tcStarttime, tcEndtime, tnClearingmethod);

            // Only the first table of the returned DataSet is mapped.
            List<OrderTradeDet> vList = getOrdertrddet(lcResult.Tables[0]);

            return Compressor.Execute(vList);
        }


        public static List<OrderTradeDet> getOrdertrddet(DataTable vDatatable)
        {
            List<OrderTradeDet> vModelListObj = null;
            try
            {
                // A null table leaves the result null rather than an empty list, and
                // Compressor.Execute receives that null.
                if(vDatatable !=null)
                {
                    vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                     select new OrderTradeDet
                                     {
                                         // Convert.ToInt32 throws on a DBNull CM_CONTRACTNO, while
                                         // the string columns turn DBNull into an empty string.
                                         icCliorderid = Convert.ToString(vDataRow["CM_CLIORDERID"]),
                                         icExchange = Convert.ToString(vDataRow["CM_BROKERCODE"]),
                                         inContractno = Convert.ToInt32(vDataRow["CM_CONTRACTNO"]),
                                         icInstclientname = Convert.ToString(vDataRow["CM_INSTCLIENTNAME"])
                                     }).ToList();
                }
            }
            finally
            {
            }

            return vModelListObj;
        }

        public clsZipFile getorderwisedet(string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstitutionallot, string tcBuySell,
            double tnStrikeprice,
            string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, out string tcXMLFileName, int tnProductcode,
            string tcTerminal, string tcEltalioTerminalid, string tcStarttime, string tcEndtime,
            int tnClearingmethod)
        {
            DataSet lcResult = null;

            lcResult = new dalInstitutionalsummary(CurrUserObj).getOrderwisedet(tcExchangecode, tcBooktypecode,
                tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstitutionallot, tcBuySell, tnStrikeprice,
                tcOptiontype, tbCashSegment, tcMenuOptiontype, tnProductcode,
                tcTerminal, tcEltalioTerminalid, tcStarttime, tcEndtime, tnClearingmethod);

            // The out file name stays empty unless the round-off menu option is chosen.
            tcXMLFileName = "";

            if (tcMenuOptiontype == "RoundOffClientTrade")
            {
                // The round-off branch also writes the first result table as XML, with its schema,
                // to a uniquely named .xml file in the download folder, and hands that path back
                // through tcXMLFileName.
                tcXMLFileName = bllBase.getDownloadPath("", false) + "XMLFile_" + Guid.NewGuid() + ".xml";
                DataTable lcRoundOff = lcResult.Tables[0];
                // Renaming the table changes the element name in the XML and also the DataSet's
                // own Tables[0], which is then mapped below.
                lcRoundOff.TableName = "RoundOff";
                lcRoundOff.WriteXml(tcXMLFileName, XmlWriteMode.WriteSchema);
                List<RoundOffClientTrade> roundoff = listRoundOffClientTrade(lcResult.Tables[0]);
                return Compressor.Execute(roundoff);
            }
            else
            {
                // In this branch tbCashSegment chooses whether the expiry-date column is read.
                List<OrderTradeDet> ordertrade = getOrderwise(lcResult.Tables[0], tbCashSegment);

                return Compressor.Execute(ordertrade);
            }

            
        }


        public static List<OrderTradeDet> getOrderwise(DataTable vDatatable, bool tbCashSegment)
        {
            List<OrderTradeDet> vModelListObj = null;
            try
            {
                if (vDatatable != null)
                {
                    // Cash-segment rows carry no CM_EXPIRYDATE, so inExpirydate is left unset. The
                    // other branch needs that column present. In both branches CM_NET_QTY must
                    // convert to an Int32.
                    if(tbCashSegment)
                    {
                        vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                         select new OrderTradeDet
                                         {
                                             icScripname = Convert.ToString(vDataRow["CM_SCRIPNAME"]),
                                             icSaudadate = Convert.ToString(vDataRow["CM_SAUDADATE"]),
                                             inNetQty = Convert.ToInt32(vDataRow["CM_NET_QTY"]),
                                             icContractno = Convert.ToString(vDataRow["CM_CONTRACTNO"])
                                         }).ToList();
                    }
                    else
                    {
                        vModelListObj = (from DataRow vDataRow in vDatatable.Rows
                                         select new OrderTradeDet
                                         {
                                             icScripname = Convert.ToString(vDataRow["CM_SCRIPNAME"]),
                                             icSaudadate = Convert.ToString(vDataRow["CM_SAUDADATE"]),
                                             inExpirydate = Convert.ToString(vDataRow["CM_EXPIRYDATE"]),
                                             inNetQty = Convert.ToInt32(vDataRow["CM_NET_QTY"]),
                                             icContractno = Convert.ToString(vDataRow["CM_CONTRACTNO"])
                                         }).ToList();
                    }
                }
            }
            finally
            {
            }

            return vModelListObj;
        }

    }


}
