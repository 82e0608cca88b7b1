/*
 * Builds client-master download files and returns their contents in compressed form. Most public
 * export methods follow the same order. First they record an option-history row whose id and name
 * depend on a flag. Then DALClientMasterExport writes the file into the download folder and
 * returns its rows. Those rows are mapped into model objects, the DAL's output file path is cut
 * down to a bare file name, and the list goes to Compressor.Execute. Each call builds fresh DAL
 * objects from the user given to the constructor, which is the only state the class keeps.
 * getClientMasterExportGridData reads an already written file back by name, after checking that it
 * lies inside the download folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class BLLClientMasterExport : BllDisposable
    {
        /// <summary>
        /// Keeps the caller's user so that every DAL object created later in this class runs for
        /// that same user.
        /// </summary>
        public BLLClientMasterExport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// This is the only state in the class. Every DAL call builds a new dalLDClassLibrary or
        /// DALClientMasterExport from it rather than holding one open.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Passes the client code and the ad hoc limit straight to the DAL and returns whatever
        /// string the DAL produces. Nothing is checked or logged here, so a negative or zero limit
        /// reaches the DAL unchanged.
        /// </summary>
        public string setDirectLimit(string ClientCode, double AdHocLimit)
        {
            return new DAL.DALClientMasterExport(CurrUserObj).setDirectLimit(ClientCode, AdHocLimit);
        }
        /// <summary>
        /// Packs the firm master and the ELTALIO branch master for the current user into one
        /// compressed package, firm master first.
        /// </summary>
        public Model.clsZipFile getFirmMaster()
        {
            // An empty string is passed as the only filter argument to GetFirmMaster.
            DataTable rTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            // The firm rows are converted to a list here, before rTable is reassigned for the
            // branch query.
            List<Model.GetFirmMaster> rGetFirmMasterSC = bllCommon.FillGetFirmMasterSC(rTable);
            rTable = new DataTable();
            // The branch query is selected by the CLS_CLMASTER_EXPORT segment value and the
            // current user name. Zero and empty strings are passed for the remaining filters.
            rTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster((int)modGlobal.enmELTALIOBranchMasterSeg.CLS_CLMASTER_EXPORT, 0, "", "", "", CurrUserObj.UserName);
            List<Model.GetELTALIOBranchMaster> rGetELTALIOBranchMaster = bllCommon.FillGetELTALIOBranchSC(rTable);
            List<Model.ListContainer> createZip = new List<ListContainer>();
            // Each list is turned into bytes by Compressor.ExeByte before AddCollection joins the
            // two. The argument order sets the order of the parts in the package.
            createZip = Compressor.AddCollection(Compressor.ExeByte(rGetFirmMasterSC, ""), Compressor.ExeByte(rGetELTALIOBranchMaster, ""));
            return Compressor.Execute(createZip, true, false);
        }
        /// <summary>
        /// Returns a file that an earlier export left in the download folder. It does not create
        /// anything.
        /// </summary>
        public Model.clsZipFile getClientMasterExportGridData(string fileName)
        {
            string downloadPath = bllBase.getDownloadPath("");
            // The caller's name is joined to the download folder with a backslash. For example,
            // "x.rar" becomes "<download>\x.rar".
            string filepath = String.Format(@"{0}\{1}", downloadPath, fileName);
            // The folder is resolved to a full path so it can be compared with the resolved file
            // path below.
            string baseFullPath = Path.GetFullPath(String.Format(@"{0}\", downloadPath));
            // The trailing separator is needed for the prefix test. Without it, a sibling folder
            // whose name starts with the download folder's name would pass the check.
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFullPath += Path.DirectorySeparatorChar;
            }
            // Resolving the full path collapses ".." segments. For example, a fileName of
            // "..\other.txt" resolves outside the folder, fails this test and throws. The
            // comparison ignores case.
            if (!Path.GetFullPath(filepath).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("File name is not within the download folder.", "fileName");
            }
            Model.clsZipFile rx = new Model.clsZipFile();
            // Only the name reported to the caller changes; the bytes are still read from the
            // original path. Replace acts on every occurrence, so "a.rar.rar" becomes "a.bd.bd",
            // and a name without ".rar" is returned unchanged.
            rx.ZipName = fileName.Replace(".rar", ".bd");
            // The file's bytes are read from the validated path and become the zip stream.
            rx.ZipStream = Compressor.ConvertFileToByteArr(filepath);
            return rx;
        }

        /// <summary>
        /// Each field is filled only when its source column exists in the table. A missing column
        /// gives "" (or 0 for the numeric fields) instead of an exception, so tables with different
        /// column sets can all be mapped.
        /// </summary>
        private List<Model.FTClientMasterExp> getClientMasterExportData(DataTable rTable)
        {
            List<Model.FTClientMasterExp> rClientMasterExpData = null;
            try
            {
                // Several model fields take source columns with different names: BRCODE from
                // CBRANCHCODE, PANGIR from CPAN, CFAX from CFAXNO, DPCODE from CBENEFICIARYID,
                // NTOTALCOUNTER from NTRDCOUNTER, PARTICIPANT from CPARTICIPANTY. Response and
                // CCLIENTCODE both copy CCLIENTCODE, and BRCODE and CBRCODE both copy CBRANCHCODE.
                rClientMasterExpData = rTable.Rows.Cast<DataRow>().
                                    Select(x => new Model.FTClientMasterExp
                                    {
                                        CACTIVE = rTable.Columns.Contains("CACTIVE") ? bllBase.String(x["CACTIVE"], true) : "",
                                        CCLIENTNAME = !rTable.Columns.Contains("CCLIENTNAME") ? "" : bllBase.String(x["CCLIENTNAME"], true),
                                        BRCODE = rTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(x["CBRANCHCODE"], true) : "",
                                        CTERMCODE = rTable.Columns.Contains("CTERMCODE") ? bllBase.String(x["CTERMCODE"], true) : "",
                                        CCTCLBRANCHCODE = rTable.Columns.Contains("CCLBRANCH") ? bllBase.String(x["CCLBRANCH"], true) : "",
                                        BRANCHNAME = rTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(x["CBRANCHNAME"], true) : "",
                                        PANGIR = rTable.Columns.Contains("CPAN") ? bllBase.String(x["CPAN"], true) : "",
                                        ADDRESS1 = rTable.Columns.Contains("CADDRESS1") ? bllBase.String(x["CADDRESS1"], true) : "",
                                        ADDRESS2 = rTable.Columns.Contains("CADDRESS2") ? bllBase.String(x["CADDRESS2"], true) : "",
                                        CITY = rTable.Columns.Contains("CCITY") ? bllBase.String(x["CCITY"], true) : "",
                                        PINCODE = rTable.Columns.Contains("NPINCODE") ? bllBase.Int32(x["NPINCODE"]) : 0,
                                        COUNTRY = rTable.Columns.Contains("CCOUNTRY") ? bllBase.String(x["CCOUNTRY"], true) : string.Empty,
                                        CTEL1 = rTable.Columns.Contains("CTEL1") ? bllBase.String(x["CTEL1"], true) : string.Empty,
                                        CFAX = rTable.Columns.Contains("CFAXNO") ? bllBase.String(x["CFAXNO"], true) : string.Empty,
                                        MOBILE = rTable.Columns.Contains("CMOBILENO") ? bllBase.String(x["CMOBILENO"], true) : string.Empty,
                                        CSTDNO = rTable.Columns.Contains("CSTDNO") ? bllBase.String(x["CSTDNO"], true) : string.Empty,
                                        EMAIL = rTable.Columns.Contains("CEMAIL") ? bllBase.String(x["CEMAIL"], true) : string.Empty,
                                        DPID = rTable.Columns.Contains("CDPID") ? bllBase.String(x["CDPID"], true) : string.Empty,
                                        DPCODE = rTable.Columns.Contains("CBENEFICIARYID") ? bllBase.String(x["CBENEFICIARYID"], true) : string.Empty,
                                        NTOTALCOUNTER = rTable.Columns.Contains("NTRDCOUNTER") ? bllBase.Double(x["NTRDCOUNTER"]) : 0,
                                        CINTERNETTRADINGCLIENT = rTable.Columns.Contains("CINTERNETTRADINGCLIENT") ? bllBase.String(x["CINTERNETTRADINGCLIENT"], true) : string.Empty,
                                        PARTICIPANT = rTable.Columns.Contains("CPARTICIPANTY") ? bllBase.String(x["CPARTICIPANTY"], true) : string.Empty,
                                        CNSEFOPARTICIPANT = rTable.Columns.Contains("CNSEFOPARTICIPANT") ? bllBase.String(x["CNSEFOPARTICIPANT"], true) : string.Empty,
                                        FII = rTable.Columns.Contains("CFII") ? bllBase.String(x["CFII"], true) : string.Empty,
                                        INSTITUTE = rTable.Columns.Contains("CINSTITUTE") ? bllBase.String(x["CINSTITUTE"], true) : string.Empty,
                                        WAREHOUSING = rTable.Columns.Contains("CWAREHOUSING") ? bllBase.String(x["CWAREHOUSING"], true) : string.Empty,
                                        Response = rTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(x["CCLIENTCODE"], true) : "",
                                        CCLIENTCODE = rTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(x["CCLIENTCODE"], true) : "",
                                        CTERMINALCODE = rTable.Columns.Contains("CTERMINALCODE") ? bllBase.String(x["CTERMINALCODE"], true) : "",
                                        CBRCODE = rTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(x["CBRANCHCODE"], true) : "",
                                        CFAMILY = rTable.Columns.Contains("CFAMILY") ? bllBase.String(x["CFAMILY"], true) : "",
                                        CSUBCODE = rTable.Columns.Contains("CSUBCODE") ? bllBase.String(x["CSUBCODE"], true) : "",
                                        CSUBFAMILY = rTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(x["CSUBFAMILY"], true) : "",
                                        CDEALERCODE = rTable.Columns.Contains("CDEALERCODE") ? bllBase.String(x["CDEALERCODE"], true) : "",
                                        CTEAMLEADER = rTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(x["CTEAMLEADER"], true) : "",
                                        CINTRODUCERCODE = rTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(x["CINTRODUCERCODE"], true) : "",
                                        CRELATIONSHIPCODE = rTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(x["CRELATIONSHIPCODE"], true) : "",
                                        CEXCHANGE = rTable.Columns.Contains("CEXCHANGE") ? bllBase.String(x["CEXCHANGE"], true) : "",
                                        CSEGMENT = rTable.Columns.Contains("CSEGMENT") ? bllBase.String(x["CSEGMENT"], true) : "",
                                        COPERATION = rTable.Columns.Contains("COPERATION") ? bllBase.String(x["COPERATION"], true) : "",
                                    }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The result is null only if the mapping threw; an empty table gives an empty list.
            return rClientMasterExpData;
        }

        public Model.clsZipFile InvclientParticipantcode(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            // tcFuncID and tcFunName are set only in the branches below and are used just for the
            // history row.
            int tcFuncID = 0;
            string tcFunName = "";

            // The option id and name depend only on the Prideren flag: 1998 when it is set, 2472
            // otherwise. They identify which menu option the history row records.
            if (tlPriderenfile == true) {
                tcFuncID = 1998;
                tcFunName = "Actvie&InActive Client Master_Download File For Prideren";
            }
            else {
                tcFuncID = 2472;
                tcFunName = "Actvie&InActive Client Master_Download File For Spacx";
            }

            // The option use is recorded before the DAL writes the file. The history row therefore
            // exists even if the export fails afterwards.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // The DAL is given the download folder from bllBase.getDownloadPath and sets
            // tcProductfile to the path of the file it wrote.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).InvclientParticipantcode(Convert.ToString(bllBase.getDownloadPath("")), tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter
                                , out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);

            // Every column read in this mapping must be present. The DataRow indexer throws
            // ArgumentException for a column name the table lacks.
            List<Model.modParticipantDetails> rParticipant = getClientParticipantCodeData(rTable);
            // Only the file name goes back through the out parameter. For example,
            // "dir\clients.txt" becomes "clients.txt".
            tcProductfile = System.IO.Path.GetFileName(tcProductfile);
            // The caller gets the mapped rows in compressed form, while the written file stays in
            // the download folder.
            return Compressor.Execute(rParticipant, true, false);
        }

        /// <summary>
        /// Fills only the term, client, family, dealer, team, introducer, relationship, category
        /// and participant fields of modParticipantDetails. All other fields keep their defaults.
        /// </summary>
        private List<Model.modParticipantDetails> getClientParticipantCodeData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CTERMCODE = bllBase.String(x["CTERMCODE"], true),
                                CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                                CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                                CFAMILY = bllBase.String(x["CFAMILY"], true),
                                CSUBFAMILY = bllBase.String(x["CSUBFAMILY"], true),
                                CDEALERCODE = bllBase.String(x["CDEALERCODE"], true),
                                CTEAMLEADER = bllBase.String(x["CTEAMLEADER"], true),
                                CINTRODUCERCODE = bllBase.String(x["CINTRODUCERCODE"], true),
                                CRELATIONSHIPCODE = bllBase.String(x["CRELATIONSHIPCODE"], true),
                                CUCCCLIENTCATEGORY = bllBase.String(x["CUCCCLIENTCATEGORY"], true),
                                CBSEPARTICIPANT = bllBase.String(x["CBSEPARTICIPANT"], true),
                                CNSEPARTICIPANT = bllBase.String(x["CNSEPARTICIPANT"], true),
                                CNSEFOPARTICIPANT = bllBase.String(x["CNSEFOPARTICIPANT"], true),
                                CBSEFOPARTICIPANT = bllBase.String(x["CBSEFOPARTICIPANT"], true),

                            }).ToList();
            return ListRetDetails;
        }
        /// <summary>
        /// Same flow as the participant-code export for the auto square-off file, recorded as
        /// option 1596 for Prideren and 2446 otherwise.
        /// </summary>
        public Model.clsZipFile InvautoSqroffenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            int tcFuncID = 0;
            string tcFunName = "";

            // A true flag selects option 1596; anything else selects 2446.
            if (tlPriderenfile == true) {
                tcFuncID = 1596;
                tcFunName = "Auto Square off Active Client_Download File For Prideren";
            }
            else {
                tcFuncID = 2446;
                tcFunName = "Auto Square off Active Client_Download File For Spacx";
            }

            // As in the other exports, the history row is written before the DAL call.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // The argument list matches InvclientParticipantcode, so both exports share the same
            // client filter and date-range inputs.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).InvautoSqroffenabled(Convert.ToString(bllBase.getDownloadPath("")), tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter
                                , out tcProductfile, tcVersionnumber, tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);

            List<Model.modParticipantDetails> rAutoSqroffenabled = getautoSqroffenabledData(rTable);
            
            // This trims the DAL's full output path to a bare file name before the caller sees it.
            tcProductfile = System.IO.Path.GetFileName(tcProductfile); 
            return Compressor.Execute(rAutoSqroffenabled, true, false);
        }

        /// <summary>
        /// NAUTOSQUAREOFFMODE is the only field in this mapping read as an integer. All other
        /// fields are trimmed strings.
        /// </summary>
        private List<Model.modParticipantDetails> getautoSqroffenabledData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CACCOUNTID = bllBase.String(x["CACCOUNTID"], true),
                                CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                                CFAMILY = bllBase.String(x["CFAMILY"], true),
                                CDEALERCODE = bllBase.String(x["CDEALERCODE"], true),
                                CBRANCHCODE = bllBase.String(x["CBRANCHCODE"], true),
                                CACTIVE = bllBase.String(x["CACTIVE"], true),
                                NAUTOSQUAREOFFMODE = bllBase.Int32(x["NAUTOSQUAREOFFMODE"]),                               
                                
                            }).ToList();
            return ListRetDetails;
        }

        public Model.clsZipFile Invclientsegmentenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnIncludeIPO)
        {
            int tcFuncID = 0;
            string tcFunName = "";
            // "FPSW" is tested before the Prideren flag, so it logs 3122 whatever that flag is,
            // under the same option name as 1895.
            if (tcFilepath == "FPSW") {
                tcFuncID = 3122;
                tcFunName = "Client Segment Enabled_Download File For Prideren";
            } else if (tlPriderenfile == true) {
                tcFuncID = 1895;
                tcFunName = "Client Segment Enabled_Download File For Prideren";
            } else {
                tcFuncID = 2471;
                tcFunName = "Client Segment Enabled_Download File For Spacx";
            }

            // The history row records whichever of the three ids the branches chose.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // Unlike the other exports, tcFilepath is passed through unchanged instead of the
            // download folder. Here it also acts as the code tested against "FPSW" above and the
            // "DEM" codes below.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).Invclientsegmentenabled(tcFilepath, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter
                                , out tcProductfile,tcVersionnumber , tlPriderenfile, tnTimeselection, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnIncludeIPO);

            List<Model.modParticipantDetails> rclientsegmentenabled = getclientsegmentenabledData(rTable);
            // Only these three exact codes package the written file. For example, a product file
            // "seg.txt" is zipped under the name "seg", and the out name becomes "seg.rar".
            if (tcFilepath.Equals("DEM1") || tcFilepath.Equals("DEMA") || tcFilepath.Equals("DEM2")) {
                clsZipFile r = Compressor.createZip(Path.GetFileNameWithoutExtension(tcProductfile), new string[] { tcProductfile });
                tcProductfile = Path.GetFileNameWithoutExtension(tcProductfile) + ".rar";
            }
            // This applies to every code. For the "DEM" codes it only strips any folder part from
            // the already renamed file.
            tcProductfile = System.IO.Path.GetFileName(tcProductfile); 
            // The returned package holds the mapped rows, not the file named in tcProductfile.
            return Compressor.Execute(rclientsegmentenabled, true, false);
        }

        /// <summary>
        /// Reads columns through BLLConverter by name rather than bllBase. The three brokerage
        /// amounts and the block amount are read as doubles.
        /// </summary>
        private List<Model.modParticipantDetails> getclientsegmentenabledData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CCLIENTCODE = BLLConverter.GetString(x, "CCLIENTCODE"),
                                CCLIENTNAME = BLLConverter.GetString(x, "CCLIENTNAME"),
                                CEXCHCODE = BLLConverter.GetString(x, "CEXCHCODE"),
                                CEXCHANGEUSERINFO = BLLConverter.GetString(x, "CEXCHANGEUSERINFO"),
                                CEXCHANGEUSERID = BLLConverter.GetString(x, "CEXCHANGEUSERID"),
                                CACTIVATION = BLLConverter.GetString(x, "CACTIVATION"),
                                CFAMILY = BLLConverter.GetString(x, "CFAMILY"),
                                CSUBFAMILY = BLLConverter.GetString(x, "CSUBFAMILY"),
                                CTERMCODE = BLLConverter.GetString(x, "CTERMCODE"),
                                CDEALERCODE = BLLConverter.GetString(x, "CDEALERCODE"),
                                CTEAMLEADER = BLLConverter.GetString(x, "CTEAMLEADER"),
                                CINTRODUCERCODE = BLLConverter.GetString(x, "CINTRODUCERCODE"),
                                CRELATIONSHIPCODE = BLLConverter.GetString(x, "CRELATIONSHIPCODE"),
                                CTERMINALCODE = BLLConverter.GetString(x, "CTERMINALCODE"),
                                NBLOCKAMOUNT = BLLConverter.GetDouble(x, "NBLOCKAMOUNT"),
                                CSTATUS = BLLConverter.GetString(x, "CSTATUS"),
                                NFOBRK = BLLConverter.GetDouble(x, "NFOBRK"),
                                NCURBRK = BLLConverter.GetDouble(x, "NCURBRK"),
                                NCOBRK = BLLConverter.GetDouble(x, "NCOBRK"),
                            }).ToList();
            return ListRetDetails;
        }

        /// <summary>
        /// Writes the BSE STAR information file, logged as 1606 for Prideren and 2450 otherwise.
        /// Unlike its neighbours, its parameters put tnIgnorefirm and the Prideren flag after the
        /// date range.
        /// </summary>
        public Model.clsZipFile btstinfo(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcbtstfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirm, bool tlPriderenfile, int tnIgnoreProvider)
        {
            int tcFuncID = 0;
            string tcFunName = "";

            // A true flag selects option 1606; anything else selects 2450.
            if (tlPriderenfile == true) {
                tcFuncID = 1606;
                tcFunName = "BSE STAR Info_Download File For Prideren";
            }
            else {
                tcFuncID = 2450;
                tcFunName = "BSE STAR Info_Download File For Spacx";
            }

            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // Arguments are forwarded in this method's own order, with tnIgnorefirm and the flag
            // after the dates, matching the DAL's btstinfo signature.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).btstinfo(Convert.ToString(bllBase.getDownloadPath("")), tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter
                                , out tcbtstfile, tcVersionnumber, tnTimeselection, tdStartdate, tdEnddate, tnIgnorefirm, tlPriderenfile, tnIgnoreProvider);

            List<Model.modParticipantDetails> rbtstinfo = getbtstinfoData(rTable);

            // tcbtstfile comes back from the DAL as a path and is reduced to its file name.
            tcbtstfile = System.IO.Path.GetFileName(tcbtstfile); 
            return Compressor.Execute(rbtstinfo, true, false);
        }

        /// <summary>
        /// Each row becomes an account, scrip code, symbol, series and quantity. The quantity is
        /// read as a double.
        /// </summary>
        private List<Model.modParticipantDetails> getbtstinfoData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CACCOUNTID = bllBase.String(x["CACCOUNTID"], true),
                                CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                                CSYMBOL = bllBase.String(x["CSYMBOL"], true),
                                CSERIES = bllBase.String(x["CSERIES"], true),
                                NQUANTITY = bllBase.Double(x["NQUANTITY"]),
                            }).ToList();
            return ListRetDetails;
        }

        /// <summary>
        /// Writes the active/inactive client files. The DAL returns two file names through out
        /// parameters, and both tcActivefile and tcInactiveclient are cut down to bare names.
        /// </summary>
        public Model.clsZipFile Nowinactiveclient(string tcFilepath, int tnIgnorefirm, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, bool tlPriderenfile, out string tcActivefile, out string tcInactiveclient)
        {
            int tcFuncID = 0;
            string tcFunName = "";

            // A true flag selects option 1894; anything else selects 2457.
            if (tlPriderenfile == true) {
                tcFuncID = 1894;
                tcFunName = "Active_InActive_Download File For Prideren";
            }
            else {
                tcFuncID = 2457;
                tcFunName = "Active_InActive_Download File For Spacx";
            }

            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // This export takes no client filter. Only the firm flag, the entire-date flag and the
            // date range are passed, and the DAL fills both out file paths.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).Nowinactiveclient(Convert.ToString(bllBase.getDownloadPath("")), tnIgnorefirm, tnEntiredate
                                , tdStartdate, tdEnddate, tlPriderenfile, out tcActivefile, out tcInactiveclient);

            // The mapped rows come from the single returned table, whichever of the two files they
            // belong to.
            List<Model.modParticipantDetails> rinactiveclient = getinactiveclientData(rTable);

            tcActivefile = System.IO.Path.GetFileName(tcActivefile); 
            tcInactiveclient = System.IO.Path.GetFileName(tcInactiveclient);
            return Compressor.Execute(rinactiveclient, true, false);
        }

        /// <summary>
        /// Keeps just the client code, term code and CINVCLIENTS, with each value trimmed as a
        /// string.
        /// </summary>
        private List<Model.modParticipantDetails> getinactiveclientData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                                CTERMCODE = bllBase.String(x["CTERMCODE"], true),
                                CINVCLIENTS = bllBase.String(x["CINVCLIENTS"], true),
                            }).ToList();
            return ListRetDetails;
        }

        /// <summary>
        /// Writes the dealer reassignment file, logged as 1890 for Prideren and 2456 otherwise; each
        /// row carries the old and new dealer and branch for a client.
        /// </summary>
        public Model.clsZipFile Nowclearassign(string tcFilepath, int tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnAcrossdealer, bool tlPriderenfile, out string tcNowclexchange)
        {
            int tcFuncID = 0;
            string tcFunName = "";

            // A true flag selects option 1890; anything else selects 2456.
            if (tlPriderenfile == true) {
                tcFuncID = 1890;
                tcFunName = "Assign Cliq Exchange_Download File For Prideren";
            }
            else {
                tcFuncID = 2456;
                tcFunName = "Assign Cliq Exchange_Download File For Spacx";
            }

            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION USE", tcFunName, tcFuncID, "I", "", "", 0, true, (int)modGlobal.enmApp.FT);

            DataTable rTable = new DataTable();
            // tnAcrossdealer is passed together with the client and date filters, and the DAL
            // returns the written file through tcNowclexchange.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).Nowclearassign(Convert.ToString(bllBase.getDownloadPath("")), tnIgnorefirm, tnEntireclient, tcClientlike
                    , tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnAcrossdealer, tlPriderenfile, out tcNowclexchange);

            List<Model.modParticipantDetails> rassignclexchange = getassignclexchangeData(rTable);
            // The caller receives only the file name of the written exchange file, not its folder.
            tcNowclexchange = System.IO.Path.GetFileName(tcNowclexchange); 
            return Compressor.Execute(rassignclexchange, true, false);
        }

        /// <summary>
        /// Each row keeps the client and term codes together with the old and new dealer and branch
        /// codes for that client.
        /// </summary>
        private List<Model.modParticipantDetails> getassignclexchangeData(DataTable rTable)
        {
            List<Model.modParticipantDetails> ListRetDetails = new List<Model.modParticipantDetails>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.modParticipantDetails
                            {
                                CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                                CTERMCODE = bllBase.String(x["CTERMCODE"], true),
                                COLDDEALERCODE = bllBase.String(x["COLDDEALERCODE"], true),
                                COLDBRCODE = bllBase.String(x["COLDBRCODE"], true),
                                CNEWDEALERCODE = bllBase.String(x["CNEWDEALERCODE"], true),
                                CNEWBRCODE = bllBase.String(x["CNEWBRCODE"], true),
                            }).ToList();
            return ListRetDetails;
        }
        /// <summary>
        /// Unlike the other exports, this one records no option-history row. It returns the written
        /// file through the out parameter and the mapped rows as the result.
        /// </summary>
        public Model.clsZipFile dealer2fapsw(DateTime tdStartdate, DateTime tdEnddate, int tnOnlyactiveclient, out Model.clsZipFile tcdealerfile, string tcVersionnumber, bool tlPriderenfile, string tcfilename)
        {
            DataTable rTable = new DataTable();
            string Filepath = bllBase.getDownloadPath("");
            // The out parameter must be assigned on every path. It stays null when the DAL returns
            // no rows.
            tcdealerfile = null;
            // The DAL sets tcfilename to the path of the written file, so any value passed into
            // tcfilename is replaced here.
            rTable = new DAL.DALClientMasterExport(CurrUserObj).dealer2fapsw(Filepath, tdStartdate, tdEnddate, tnOnlyactiveclient, out tcfilename, tcVersionnumber, tlPriderenfile);
            // A file is packaged only when rows came back, and an empty table leaves tcdealerfile
            // null.
            if (rTable.Rows.Count > 0) {
                // The folder and the ".bd" extension are removed to get the bare name. For
                // example, with Filepath "C:\dl\" and tcfilename "C:\dl\dealer.bd", the result is
                // "dealer".
                var rexefilename = tcfilename.ToString().Replace(Filepath, "").Replace(".bd", "");
                // bllCommon.getZipData receives the bare name, the folder and the ".bd" extension
                // separately.
                tcdealerfile = bllCommon.getZipData(rexefilename, Filepath, ".bd");
            }

            // The rows are mapped even when the table is empty, so an empty list is still
            // compressed and returned.
            var rfilevalidation = getdealer2fapswData(rTable);

            return Compressor.Execute(rfilevalidation, true, false);
        }

        /// <summary>
        /// Maps three columns into dealerpsw. CPANNO fills cPannumber, and DDATEOFBIRTH is
        /// converted with bllBase.DateTime.
        /// </summary>
        private List<Model.dealerpsw> getdealer2fapswData(DataTable rTable)
        {
            List<Model.dealerpsw> ListRetDetails = new List<Model.dealerpsw>();
            ListRetDetails = rTable.Rows.Cast<DataRow>().
                            Select(x => new Model.dealerpsw
                            {
                                cAccountid = bllBase.String(x["CACCOUNTID"], true),
                                cPannumber = bllBase.String(x["CPANNO"], true),
                                dDateofbirth = bllBase.DateTime(x["DDATEOFBIRTH"]),

                            }).ToList();
            return ListRetDetails;
        }

    }
}
