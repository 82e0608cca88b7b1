/*
 * Runs the normal and delivery brokerage screens for the business layer: uploads, browse grids and
 * DOS-style prints or XML exports. Every browse or print first logs an option-history entry
 * through dalLDClassLibrary under a call-site name and screen id. It then fetches a DataTable or
 * DataSet from dalNormalBrokerage, maps the rows to Model lists, serializes each list with
 * Compressor.ExeByte and packs the byte arrays into one clsZipFile. Uploads go the other way: a
 * client file in the download folder is resolved through GetDownloadFilePath, decompressed,
 * deserialized and handed to the DAL. The DAL's result string is checked with ErrorHelper.HasError
 * and turned into an exception.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DAL;
using Model;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
#endregion
namespace BLL
{
    public partial class bllNormalBrokerage : BllDisposable
    {
        /// <summary>
        /// Saves an uploaded client-specific template or client-interest file and returns the DAL's
        /// status string. The option type chooses the file format. lcFile names a file in the
        /// download folder and is checked by GetDownloadFilePath before it is read.
        /// </summary>
        public string GetClientSpecTempMast(Model.ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            string p_Err = string.Empty;

            // Client-interest branch. The upload is a compressed, serialized
            // List<ClientInterestMstSc> that is rewritten as XML for the DAL.
            if (tcOptionType == "CLIENTBROKTOCOM" || tcOptionType == "BROKTOCOM")
            {
                List<ClientInterestMstSc> lstClientInterestFinal = new List<ClientInterestMstSc>();

                // A name that climbs out of the download folder throws ArgumentException here,
                // before any bytes are read.
                byte[] zip = Compressor.ConvertFileToByteArr(GetDownloadFilePath(lcFile));

                byte[] StmBytes = Compressor.getUncompressByteArray(zip, "");

                // The "as" cast gives null, not an exception, when the payload is some other type.
                lstClientInterestFinal = Serialization.Server.Deserialize(StmBytes) as List<ClientInterestMstSc>;

                // A fresh GUID gives each call its own file name, so two uploads never write to
                // the same XML file.
                string lcClientInterestFile = System.Guid.NewGuid().ToString();
                string lstFileClientIntrest = string.Empty;
                lstFileClientIntrest = "ClientInterestFile" + lcClientInterestFile;
                XmlFileWriter.ListToXml(lstClientInterestFinal, lstFileClientIntrest);
                string downpath = bllBase.getDownloadPath("", false);
                // The DAL receives the download folder, then the generated name, then ".zip",
                // together with the user action and option type.
                p_Err = new DAL.dalNormalBrokerage(CurrUserObj).Updateclientinterestmster(downpath + lstFileClientIntrest + ".zip", UserAction, tcOptionType);
            }
            else
            {
                // The template branch reads the ".tmp" twin of the uploaded name. For example,
                // "T1.zip" becomes "T1.tmp". Replace changes every ".zip" in the string, not only
                // the extension.
                byte[] StmStreamByte =
                    Compressor.ConvertFileToByteArr(GetDownloadFilePath(lcFile.Replace(".zip", ".tmp")));

                // Scratch path in the download folder that receives the unzipped payload.
                string lcfilename = bllBase.getDownloadPath(bllBase.getFileName());

                using (MemoryStream input = new MemoryStream(StmStreamByte))
                {
                    ZipInputStream zipInputStream = new ZipInputStream(input);

                    // ZipFile reads the archive's entries from the in-memory copy of the .tmp
                    // file.
                    ZipFile zipFile = new ZipFile(input);


                    foreach (ZipEntry theEntry in zipFile)
                    {
                        // Directory entries carry no data and are skipped.
                        if (!theEntry.IsFile)
                        {
                            continue;
                        }
                        string filename = theEntry.Name;
                        byte[] data = new byte[4096]; ;
                        Stream zipStream = zipFile.GetInputStream(theEntry);

                        string fullPathname = Path.Combine(lcfilename);

                        using (FileStream outputFile = File.Create(fullPathname))
                        {
                            // Copies the entry to the scratch file through the 4096-byte buffer.
                            StreamUtils.Copy(zipStream, outputFile, data);
                        }
                    }
                }

                byte[] downloadStream = Compressor.ConvertFileToByteArr(lcfilename);

                // The payload must be a List<StringArr> of at least eleven entries, or the
                // indexing below throws.
                List<StringArr> sr2 = (List<StringArr>)Serialization.Server.Deserialize(downloadStream);

                // Fixed positional layout: entries 0–2 supply string arrays; 3, 4, 6 and 8 supply
                // double arrays; 5, 7, 9 and 10 supply Int32 arrays. The order must match the DAL
                // method's parameter order.
                p_Err = new DAL.dalNormalBrokerage(CurrUserObj).GetClientSpecTempMast(sr2[0].strArr.ToArray(), sr2[1].strArr.ToArray(), sr2[2].strArr.ToArray(), sr2[3].doublearr.ToArray(),
                    sr2[4].doublearr.ToArray(), sr2[5].IntArr32.ToArray(), sr2[6].doublearr.ToArray(), sr2[7].IntArr32.ToArray(), sr2[8].doublearr.ToArray(), sr2[9].IntArr32.ToArray(), sr2[10].IntArr32.ToArray(), UserAction);
            }

            string lcMsg = string.Empty;



            // Both branches end here. A status that HasError flags is raised as an Exception
            // carrying the extracted message; any other status is returned unchanged.
            if (DAL.ErrorHelper.HasError(p_Err, out lcMsg))
            {
                throw (new Exception(lcMsg));
            }

            return p_Err;
        }

        /// <summary>
        /// Builds the full path of a file in the download folder and rejects names that resolve
        /// outside it. The check compares normalized absolute paths, but the method returns the
        /// plain concatenation lcBase + tcFileName.
        /// </summary>
        private string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath("", false);
            // An empty download path is treated as the current directory, so relative names are
            // checked against it.
            string lcBaseFull = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." : lcBase);
            // The trailing separator keeps sibling folders out. Without it, base "D:\dl" would
            // accept "D:\dl2\x.zip" because the string starts with "D:\dl".
            if (!lcBaseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcBaseFull += Path.DirectorySeparatorChar;
            // GetFullPath collapses "..". With base "D:\dl\" and name "..\x.zip", the result is
            // "D:\x.zip", which fails the prefix test below.
            string lcFull = Path.GetFullPath(lcBase + tcFileName);
            // The comparison ignores case, so "D:\DL\a.zip" still counts as inside "D:\dl\".
            if (!lcFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", nameof(tcFileName));
            return lcBase + tcFileName;
        }

        /// <summary>
        /// Passes six normal and three delivery parameter sets straight to the DAL in one call, and
        /// returns the DAL's status string.
        /// </summary>
        public string GetNormalDeliveryBrokerageUpdate(Model.NormalBrokerageParam vNormalBrokerageParam1,
            Model.DeliveryBrokerageParam vDeliveryBrokerageParam1,
            Model.NormalBrokerageParam vNormalBrokerageParam2,
            Model.DeliveryBrokerageParam vDeliveryBrokerageParam2,
            Model.NormalBrokerageParam vNormalBrokerageParam3,
            Model.DeliveryBrokerageParam vDeliveryBrokerageParam3,
            Model.NormalBrokerageParam vNormalBrokerageParam4,
            Model.NormalBrokerageParam vNormalBrokerageParam5,
            Model.NormalBrokerageParam vNormalBrokerageParam6,
            string UserAction, string tcOptionType)
        {

            string p_Err = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalDeliveryBrokerageUpdate(
            vNormalBrokerageParam1, vDeliveryBrokerageParam1,
            vNormalBrokerageParam2, vDeliveryBrokerageParam2,
            vNormalBrokerageParam3, vDeliveryBrokerageParam3,
            vNormalBrokerageParam4, vNormalBrokerageParam5,
            vNormalBrokerageParam6, UserAction, tcOptionType);

            string lcMsg = string.Empty;



            // The exact success text skips the HasError check, so it is never turned into an
            // exception even if HasError would flag it.
            if (p_Err != "Data Updated Successfully.." && DAL.ErrorHelper.HasError(p_Err, out lcMsg))
            {
                throw (new Exception(lcMsg));
            }

            return p_Err;
        }


        /// <summary>
        /// Returns the browse grid for one option type as a clsZipFile holding a single serialized
        /// list. DAL errors arrive through p_Error, which this method passes on without inspecting.
        /// </summary>
        public clsZipFile GetNormalBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            string lcBrowseCalledFrom = "BROWSE";
            string lccallfrommethod = "GetNormalBrokerageBrowse" + tcCalledFor + "()";
            int lnScreenId = 15;

            // Square-off brokerage is logged under its own call-site name and screen 2412. Every
            // other option type is logged as screen 15.
            if (tcOptionType == "SQOFFBROK")
            {
                lccallfrommethod = "GetNormalDeviczalriFenageBrowse" + tcCalledFor + "()";
                lnScreenId = 2412;
            }

            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcBrowseCalledFrom, lccallfrommethod, lnScreenId);

            DataTable dt = null;
            // Only NORMALBROKAGE uses the plain browse query. Every other type, including the
            // square-off and client-interest ones, goes through GetNormalDeviczalriFenageBrowse
            // with the option type passed along.
            if (tcOptionType == "NORMALBROKAGE")
                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageBrowse(tnAngelSelection, tcMainstring, tcSubstring, ref p_Error);
            else
                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalDeviczalriFenageBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, ref p_Error);



            List<ListContainer> _records = new List<ListContainer>();

            // The option type also picks the row mapper and the serialized list type. The else
            // branch covers NORMALBROKAGE and any type not named here.
            if (tcOptionType == "CLNTCMNTFORQSOFF")
            {
                var list = ParseTemplateMasters(dt);
                _records = Compressor.AddCollection(new byte[][]
                    {
                            Compressor.ExeByte<List<ClientSpecificTemplateMasterSC>>(list, "")
                    });
            }
            else if (tcOptionType == "CLIENTBROKTOCOM")
            {
                var list = ParseClientInterestsParallel(dt);
                // Client-interest lists are handed to Compressor in chunks of 50000 items, and the
                // resulting clsZipFile list is itself serialized as the one payload.
                var listChunks = Compressor.SplitIntoChunks(list, 50000);
                var lcollist = Compressor.SerializeLargeData(ref listChunks, "CLIENTBROKTOCOM");
                _records = Compressor.AddCollection(new byte[][]
                    {
                            Compressor.ExeByte<List<clsZipFile>>(lcollist,"") 
                    });
            }
            else if (tcOptionType == "BROKTOCOM")
            {
                // BROKTOCOM parses a different part of the result but uses the same chunk size and
                // the same "CLIENTBROKTOCOM" tag as the branch above.
                var list = ParseClientInterestsFromSecondTable(dt);
                var listChunks = Compressor.SplitIntoChunks(list, 50000);
                var lcollist = Compressor.SerializeLargeData(ref listChunks, "CLIENTBROKTOCOM");
                _records = Compressor.AddCollection(new byte[][]
                    {
                            Compressor.ExeByte<List<clsZipFile>>(lcollist,"") 
                    });
            }
            else if (tcOptionType == "SQUAREOFFADD")
            {
                var list = MapSqOffAddBrokerageRows(dt);
                _records = Compressor.AddCollection(new byte[][]
                    {
                            Compressor.ExeByte<List<GetSqOffAddBrokerageBrowse>>(list,"")
                    });
            }
            else
            {
                var list = MapNormalBrokerageRows(dt);
                _records = Compressor.AddCollection(new byte[][]
                    {
                            Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(list,"")
                    });
            }

            // Compresses the collection of serialized lists into the returned clsZipFile.
            return Compressor.Execute<List<ListContainer>>(_records);
        }

        /// <summary>
        /// Returns the combined normal/delivery grid as nine serialized lists, one per result
        /// table, logged as screen 3018. p_Error comes back by reference unchecked.
        /// </summary>
        public clsZipFile GetNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            string lcBrowseCalledFrom = "BROWSE";
            string lccallfrommethod = "GetNormalDeliveryBrokerageBrowse" + tcCalledFor + "()";
            int lnScreenId = 3018;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcBrowseCalledFrom, lccallfrommethod, lnScreenId);

            DataSet ds = null;
            ds = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalDeliveryDeviczalriFenageBrowse(tnAngelSelection, tcMainstring, tcSubstring, ref p_Error);

            List<ListContainer> _records = new List<ListContainer>();
            List<GetNormalBrokerageBrowse> lst1 = null;
            List<GetDeliveryBrokerageBrowse> lst2 = null;
            List<GetNormalBrokerageBrowse> lst3 = null;
            List<GetDeliveryBrokerageBrowse> lst4 = null;
            List<GetNormalBrokerageBrowse> lst5 = null;
            List<GetDeliveryBrokerageBrowse> lst6 = null;
            List<GetNormalBrokerageBrowse> lst7 = null;
            List<GetNormalBrokerageBrowse> lst8 = null;
            List<GetNormalBrokerageBrowse> lst9 = null;
            // The table index fixes both the mapper and the payload slot. Tables 0, 2 and 4 map as
            // normal rows, 1, 3 and 5 as delivery rows, and 6–8 as normal rows. A DataSet with
            // fewer than nine tables fails on the missing index.
            lst1 = MapNormalBrokerageRows(ds.Tables[0]);
            lst2 = MapDeliveryBrokerageRows(ds.Tables[1]);
            lst3 = MapNormalBrokerageRows(ds.Tables[2]);
            lst4 = MapDeliveryBrokerageRows(ds.Tables[3]);
            lst5 = MapNormalBrokerageRows(ds.Tables[4]);
            lst6 = MapDeliveryBrokerageRows(ds.Tables[5]);
            lst7 = MapNormalBrokerageRows(ds.Tables[6]);
            lst8 = MapNormalBrokerageRows(ds.Tables[7]);
            lst9 = MapNormalBrokerageRows(ds.Tables[8]);
            // The payload order repeats lst1 to lst9, so entry n of the collection always holds
            // table n.
            _records = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst1,""),
                    Compressor.ExeByte<List<GetDeliveryBrokerageBrowse>>(lst2,""),
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst3,""),
                    Compressor.ExeByte<List<GetDeliveryBrokerageBrowse>>(lst4,""),
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst5,""),
                    Compressor.ExeByte<List<GetDeliveryBrokerageBrowse>>(lst6,""),
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst7,""),
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst8,""),
                    Compressor.ExeByte<List<GetNormalBrokerageBrowse>>(lst9,"")
                });

            return Compressor.Execute<List<ListContainer>>(_records);
        }
        /// <summary>
        /// Maps delivery-rate rows, whose columns carry the IGDL prefix, to
        /// GetDeliveryBrokerageBrowse. Segment and variation are trimmed; the value types come back
        /// as Int32 and the amounts as double.
        /// </summary>
        private List<GetDeliveryBrokerageBrowse> MapDeliveryBrokerageRows(DataTable dt)
        {
            List<GetDeliveryBrokerageBrowse> lst = null;
            lst = (from c in dt.Rows.Cast<DataRow>()
                   select new GetDeliveryBrokerageBrowse
                   {
                       DLSEGMENT = BLLConverter.GetString(c, "IGDLSEGMENT").Trim(),
                       DLVARIATION = BLLConverter.GetString(c, "IGDLVARIATION").Trim(),
                       DLBUYRATEUPTO = BLLConverter.GetDouble(c, "IGDLBUYRATEUPTO"),
                       DLBUYVALUETYPE = BLLConverter.GetInt32(c, "IGDLBUYVALUETYPE"),
                       DLBUYVALUE = BLLConverter.GetDouble(c, "IGDLBUYVALUE"),
                       DLSELLVALUE = BLLConverter.GetDouble(c, "IGDLSELLVALUE"),
                       DLSELLVALUETYPE = BLLConverter.GetInt32(c, "IGDLSELLVALUETYPE"),
                       DLBUYVALUECENTAGE = BLLConverter.GetDouble(c, "IGDLBUYVALUECENTAGE"),
                       DLSELLVALUECENTAGE = BLLConverter.GetDouble(c, "IGDLSELLVALUECENTAGE"),
                       nrownum = BLLConverter.GetInt32(c, "nrownum")
                   }).ToList();
            return lst;
        }
        /// <summary>
        /// Maps normal-rate rows, whose columns carry the IC prefix, to GetNormalBrokerageBrowse.
        /// It is also used for five of the nine tables in the combined delivery browse.
        /// </summary>
        private List<GetNormalBrokerageBrowse> MapNormalBrokerageRows(DataTable dt)
        {
            List<GetNormalBrokerageBrowse> lst = null;
            lst = (from c in dt.Rows.Cast<DataRow>()
                   select new Model.GetNormalBrokerageBrowse
                   {
                       // Only the two string reads pass the extra true argument to
                       // BLLConverter.GetString.
                       SEGMENT = BLLConverter.GetString(c, "ICSEGMENT", true).Trim(),
                       VARIATION = BLLConverter.GetString(c, "ICVARIATION", true).Trim(),
                       BUYRATEUPTO = BLLConverter.GetDouble(c, "ICBUYRATEUPTO"),
                       BUYVALUETYPE = BLLConverter.GetInt32(c, "ICBUYVALUETYPE"),
                       BUYVALUE = BLLConverter.GetDouble(c, "ICBUYVALUE"),
                       SELLVALUE = BLLConverter.GetDouble(c, "ICSELLVALUE"),
                       SELLVALUETYPE = BLLConverter.GetInt32(c, "ICSELLVALUETYPE"),
                       BUYVALUECENTAGE = BLLConverter.GetDouble(c, "ICBUYVALUECENTAGE"),
                       SELLVALUECENTAGE = BLLConverter.GetDouble(c, "ICSELLVALUECENTAGE"),
                       nrownum = BLLConverter.GetInt32(c, "nrownum")
                   }).ToList();
            return lst;
        }
        /// <summary>
        /// Maps square-off additional brokerage rows. Unlike the other mappers, segment and
        /// variation are kept untrimmed.
        /// </summary>
        private List<GetSqOffAddBrokerageBrowse> MapSqOffAddBrokerageRows(DataTable dt)
        {
            List<GetSqOffAddBrokerageBrowse> lst = null;
            lst = (from c in dt.Rows.Cast<DataRow>()
                   select new GetSqOffAddBrokerageBrowse
                   {
                       Csegment = BLLConverter.GetString(c, "Csegment"),
                       Cvariation = BLLConverter.GetString(c, "Cvariation"),
                       Nfrom = BLLConverter.GetDouble(c, "Nfrom"),
                       Nto = BLLConverter.GetDouble(c, "Nto"),
                       Sqoffnorm = BLLConverter.GetInt32(c, "Sqoffnorm"),
                       Sqoffdlv = BLLConverter.GetInt32(c, "Sqoffdlv"),
                       COPTION = BLLConverter.GetInt32(c, "COPTION")
                   }).ToList();
            return lst;


        }



        /// <summary>
        /// Prints or exports the brokerage list for tcMainstring and returns the zipped output.
        /// p_OutputType gets the generated XML name only on the XML path and stays empty otherwise.
        /// </summary>
        public clsZipFile GetDosNormalBrokerage(string tcMainstring,
            string tcfilename,
            int tncopies,
            int tnFileType,
            string tcStartCode,
            string tcEndCode,
            string tcOptionType,
            out string p_OutputType)
        {
            string lccallfrommethod = string.Empty;
            string lcBrowseCalledFrom = "BROWSE";
            int lnScreenId = 15;

            // The default branch covers NORMALBROKAGE and any unknown type, with screen 15.
            // POSTFDIN logs screen 2412 and SQOFFBROK logs screen 2413.
            switch (tcOptionType)
            {
                default:
                    lccallfrommethod = "GetDosNormalBrokerage()";
                    break;
                case "POSTFDIN":
                    lccallfrommethod = "GetDosDeliveryBrokerageBrowse()";
                    lnScreenId = 2412;
                    break;
                case "SQOFFBROK":
                    lccallfrommethod = "GetDosDeviczalriFenageBrowse()";
                    lnScreenId = 2413;
                    break;
            }

            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcBrowseCalledFrom, lccallfrommethod, lnScreenId);

            // Browse type 6 is passed to the DAL here; the printing helper below passes 0.
            int lnbrowseType = 6;
            string error = "";
            p_OutputType = "";
            DataTable dt = new DataTable();
            if (tcOptionType == "NORMALBROKAGE")

                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageBrowse(lnbrowseType, tcMainstring, "", ref error);
            else
                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalDeviczalriFenageBrowse(lnbrowseType, tcMainstring, "", tcOptionType, ref error);

            // File type 2 exports the rows as XML under a GUID name and zips that file. An empty
            // or null table returns null, leaving p_OutputType empty.
            if (tnFileType == 2)
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    string lcFilename = "";
                    lcFilename = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), lcFilename);

                    p_OutputType = lcFilename;
                    return ServerZip.fnZipData(lcFilename);
                }
                return null;

            }
            else
            {
                // Any other file type prints a report through DosNormalBrokerageMaster.Ledger
                // using the current user's financial year and company name.
                DosNormalBrokerageMaster.Ledger ledger = new DosNormalBrokerageMaster.Ledger(CurrUserObj);

                // File type 0 selects "Rpgennrmlfinc"; every other non-XML value selects
                // "Rpgennrmlfincc".
                ledger.tcReportselect = tnFileType == 0 ? "Rpgennrmlfinc" : "Rpgennrmlfincc";

                // Only the file-name part of tcfilename is kept before ".frx" is added, so
                // "C:\tmp\brok" becomes "brok.frx". A blank name gets a generated one.
                ledger.tcOutputfile = string.IsNullOrWhiteSpace(tcfilename) ? bllBase.getFileName() + ".frx" : Path.GetFileName(tcfilename) + ".frx";

                ledger.tnTotcopies = tncopies;
                ledger.tnEntireexchange = 0;
                ledger.gcFinancialyear = CurrUserObj.FinancialYear;
                ledger.gcFirmname = CurrUserObj.CompanyName;
                ledger.PrintBody(dt, "");
                return ServerZip.fnZipData(ledger.tcOutputfile);
            }
        }

        /// <summary>
        /// Returns the raw browse table (browse type 0) for printing. Any DAL error text is
        /// dropped, so callers see only the table.
        /// </summary>
        public DataTable getNormalBrokerageForPrinting(string tcFilterString, string tcOptionType)
        {
            string error = string.Empty;
            DataTable dt = new DataTable();
            if (tcOptionType == "NORMALBROKAGE")
                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageBrowse(0, tcFilterString, "", ref error);
            else
                dt = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalDeviczalriFenageBrowse(0, tcFilterString, "", tcOptionType, ref error);
            return dt;
        }
    }
}
