/*
 * Loads and formats the results of a pledge, lien or NSE upload and returns them as a compressed
 * payload, choosing each step by the option name. The Citi bank digital lien option returns early
 * with parsed rows from the data layer. Every other option first runs one processing step: reading
 * an interest master file, a 16-task parallel warehouse file run, a district master update, or the
 * shared data-layer call. It then turns the resulting tables into one or more model lists. Some
 * options return a container that pairs a serialized list with a zip of files named in a
 * pipe-delimited status message; the rest return a single list. The private helpers map DataTable
 * rows to model objects by column position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        /// <summary>
        /// Every path ends in Compressor.Execute, so the caller always gets a clsZipFile. What it
        /// holds depends only on OptionName: a plain list, or a list of ListContainer byte entries
        /// whose order the caller must read by position.
        /// </summary>
        public Model.clsZipFile GetCitiBankLienDetails(string lcfilename, string OptionName, DateTime dtTrans, string tcpledgeedpid, string tcpledgeedpcode, int lnclearingtype, int tnCommRepledge, Model.modSelectioncmmon mselection)
        {
            #region Citi bank
            // This branch returns before any of the NSE locals below are created.
            if (OptionName == Constants.CITIBANKDIGITALLIEN)
            {
                List<Model.modCitiBankSC> lsUploads = new List<Model.modCitiBankSC>();
                var lcMessage = string.Empty;
                DataTable dtResponseFiles = new DataTable(), dtUploadMessageId = new DataTable();
                // The data layer also gets the directory list from bllCommon.filedirectory, and
                // fills the message and message-id table through out parameters.
                dtResponseFiles = new DAL.dalNSEBooktypetransfer(CurrUserObj).GetCitiBankLienDetails(lcfilename,
                             OptionName, bllCommon.filedirectory(CurrUserObj), dtTrans, tcpledgeedpid, tcpledgeedpcode, lnclearingtype, tnCommRepledge, out lcMessage, out dtUploadMessageId, mselection);
                lsUploads = ParseCitiBankRows(dtResponseFiles);
                return Compressor.Execute<List<Model.modCitiBankSC>>(lsUploads, true, false, "");
            }
            #endregion Citi bank
            #region Nse
            // Each list stays empty unless its option matches below. An option whose list is never
            // filled serializes as an empty list.
            List<Model.modCitiBankSC> lsPledgeOpenAccess = new List<Model.modCitiBankSC>();
            List<Model.NSDLFields> lsNSDLFields = new List<Model.NSDLFields>();
            List<Model.CDSLFields> lscdslFieldsdatafile = new List<Model.CDSLFields>();
            List<Model.modLTCG> lsLTCGFieldsdatafile = new List<Model.modLTCG>();
            List<Model.NSDLFields> lsReceivingNsdlFields = new List<Model.NSDLFields>();
            List<Model.modSLBMAuction> lsAuctionDetail = new List<Model.modSLBMAuction>();
            List<Model.modSLBMAuction> lsSettlementDetail = new List<Model.modSLBMAuction>();
            List<Model.ClientInterestMstSc> lsclientInterestMaster = new List<Model.ClientInterestMstSc>();
            List<Task> ltask = new List<Task>();
            var lsCompositeResponse = new List<Model.ListContainer>();
            var lspermittedfilesdetaillist = new List<string>();
            var lcMessageOut = string.Empty;
            // dtError holds the primary result table for most options. dtOut receives the data
            // layer's second table and is read only for NSEPLMTF, NSEWERF and the receiving NSDL
            // options.
            DataTable dtError = new DataTable();
            DataTable dtOut = new DataTable();
            #region NSE API Call Upload

            if (OptionName == Constants.NSEINTERESTMASTER)
            {
                // Only the file-name part of lcfilename is kept and joined to the download path,
                // so any directory the caller passed is dropped. The file is read whole into
                // lines.
                dtError = new DAL.dalPaymentRequest(CurrUserObj).getInteresetMaster(File.ReadAllLines(bllBase.getDownloadPath("", false) + Path.GetFileName(lcfilename)));
            }
            else if (OptionName == Constants.NSEWAREHOUSE)
            {

                #region Naked call and parallel call
                string lcActionName = "GetInventoryList";
                // The option history is recorded under the fixed action name before any file is
                // unzipped or processed.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionName, lcActionName);
                if (!string.IsNullOrWhiteSpace(lcfilename))
                {
                    // Unzipping is skipped when no file name was supplied. The tasks then work
                    // with whatever is already on disk.
                    Compressor.UnZip((bllBase.getDownloadPath("", false) + Path.GetFileName(lcfilename)));
                }
                // The list holds 16 display names in a fixed order, one for each task index 0 to
                // 15 started below.
                var setDisplayName = new List<string>();
                setDisplayName.Add(mselection.lcNSEResponse);
                setDisplayName.Add(mselection.lcNSEResponseC);
                setDisplayName.Add(mselection.lcNSEResponseF);
                setDisplayName.Add(mselection.lcNSEResponseS);
                setDisplayName.Add(mselection.lcNSEResponseX);
                setDisplayName.Add(mselection.lcNSEPermittedC);
                setDisplayName.Add(mselection.lcNSEPermittedF);
                setDisplayName.Add(mselection.lcNSEPermittedS);
                setDisplayName.Add(mselection.lcNSEPermittedX);
                setDisplayName.Add(mselection.lcNSEResponseO);
                setDisplayName.Add(mselection.lcNSEPermittedO);
                setDisplayName.Add(mselection.lcBSEResponse);
                setDisplayName.Add(mselection.lcBSEPermitted);
                setDisplayName.Add(mselection.lcBSENonPermitted);
                setDisplayName.Add(mselection.lcFileMCX);
                setDisplayName.Add(mselection.lcFileNCDX);
                var lstDirectory = bllCommon.filedirectory(CurrUserObj);
                // The tasks share the container list, the permitted-file path list and dtError
                // through this context. StatusMessage only receives the current string value, so
                // assigning it inside the context does not change lcMessageOut here.
                var fileProcessing = new FileProcessingClosure
                {
                    Context = new FileProcessingState
                    {
                        Owner = this,
                        Selection = mselection,
                        Containers = lsCompositeResponse,
                        DownloadPaths = lspermittedfilesdetaillist,
                        StatusMessage = lcMessageOut,
                        Table = dtError
                    },
                    FilePaths = setDisplayName,
                    DirPath = lstDirectory
                };
                // The bounds 0 to 15 inclusive give 16 iterations, which matches the 16 entries in
                // setDisplayName.
                const Int32 pstartrec = 0;
                for (var i = pstartrec; i <= 15; i++)
                {
                    // Each placeholder is appended before its task starts, so slot i exists by the
                    // time task i runs.
                    lsCompositeResponse.Add(new Model.ListContainer { ListItem = null });
                    // The index is passed as the task's state object, so each task gets its own
                    // fixed value and not a shared loop variable.
                    var id = i;
                    ltask.Add(Task.Factory.StartNew(fileProcessing.ProcessFile, id));
                }

                #region handling all Aggregate exception
                try
                {
                    // WaitAll returns only after every task finishes. If any task faults, the
                    // faults are gathered into one AggregateException.
                    Task.WaitAll(ltask.ToArray());
                }
                catch (AggregateException e)
                {
                    var lcErrors = string.Empty;
                    foreach (var ex in e.InnerExceptions)
                    {
                        // The literal "\\t" adds a backslash and the letter t, not a tab. The
                        // messages and stack traces of all inner exceptions are joined into one
                        // string.
                        lcErrors += ex.Message + "\\t" + ex.StackTrace;
                    }
                    // The rethrow is a plain Exception carrying only that text, so callers cannot
                    // catch the original exception types.
                    throw new Exception(lcErrors);
                }
                #endregion handling all Aggregate exception
                #endregion Naked call and parallel call
            }
            else if (OptionName == Constants.NSESCHBNPRPL)
            {
                // This option yields only a message string. dtError stays an empty table, and the
                // formatting chain below skips this option in its final else-if.
                lcMessageOut = new DAL.dalNSEBooktypetransfer(CurrUserObj).updateDistrictMaster(lcfilename);
            }
            else dtError = new DAL.dalNSEBooktypetransfer(CurrUserObj).GetCitiBankLienDetails(lcfilename, OptionName, bllCommon.filedirectory(CurrUserObj), dtTrans, tcpledgeedpid, tcpledgeedpcode, lnclearingtype, tnCommRepledge, out lcMessageOut, out dtOut, mselection);

            #endregion NSE API Call Upload

            #region Formating Csv Output
            // The chain maps each option to a row parser. Any option not named here, except
            // NSESCHBNPRPL, falls through to ParseCitiBankRows on dtError, and that includes
            // NSEWAREHOUSE.
            if (OptionName == Constants.CITIBANK)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEINTERESTMASTER)
            {
                // This parser throws on the first malformed date or decimal, so one bad row fails
                // the whole interest master upload.
                lsclientInterestMaster = ToClientInterestList(dtError);
            }
            else if (OptionName == Constants.NSEINVL)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEPLIA)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEPLRA)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEMARA)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEMIAA)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEPLACI)
            {
                // NSEPLACI and NSEPLAC fill lsAuctionDetail. NSEPLACS fills the separate
                // lsSettlementDetail, and the packaging step below serializes those two lists
                // under different options.
                lsAuctionDetail = ParseSlbmAuctionRows(dtError);
            }
            else if (OptionName == Constants.NSEPLACS)
            {
                lsSettlementDetail = ParseSlbmAuctionRows(dtError);
            }
            else if (OptionName == Constants.NSEPLAC)
            {
                lsAuctionDetail = ParseSlbmAuctionRows(dtError);
            }
            else if (OptionName == Constants.NSEPLMTF)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
                // The second table is parsed only when it exists and has rows. Which parser runs
                // depends on the literal pledgee DP id. Any other id leaves both depository lists
                // empty.
                if (dtOut != null && dtOut.Rows.Count > 0)
                {
                    if (tcpledgeedpid == "IN008") lsNSDLFields = ParseNsdlRows(dtOut);
                    else if (tcpledgeedpid == "12067") lscdslFieldsdatafile = ParseCdslRows(dtOut);
                }
            }
            else if (OptionName == Constants.NSEWAC
                || OptionName == Constants.NSEWICF
                || OptionName == Constants.NSERAC
                )
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }
            else if (OptionName == Constants.NSEWERF
                )
            {
                // The LTCG rows come from dtOut, not dtError. dtOut must be non-null and carry at
                // least 43 columns.
                lsLTCGFieldsdatafile = ToLtcgList(dtOut);
            }
            else if (OptionName == Constants.NSERADEF || OptionName == Constants.NSERACF || OptionName == Constants.NSEWACF)
            {
                // These three options share one NSDL list that is built from dtOut.
                lsReceivingNsdlFields = ToNsdlFieldsList(dtOut);
            }
            else if (OptionName != Constants.NSESCHBNPRPL)
            {
                lsPledgeOpenAccess = ParseCitiBankRows(dtError);
            }

            // Each option listed here returns a container of byte entries. Most also carry a zip
            // of the output files named in lcMessageOut.
            if (OptionName == Constants.NSEPLMTF
                || OptionName == Constants.NSEWIR
                || OptionName == Constants.NSERADEF
                || OptionName == Constants.NSEINVL
                || OptionName == Constants.NSEREACF
                || OptionName == Constants.NSERACF
                || OptionName == Constants.NSEPLACI
                || OptionName == Constants.NSEPLACS
                || OptionName == Constants.NSEMIRRSWS
                || OptionName == Constants.NSEWACF
                || OptionName == Constants.NSEPLAC
                || OptionName == Constants.NSEMIRSWS
                || OptionName == Constants.NSEINTERESTMASTER
                || OptionName == Constants.NSEBIR
                )
            {
                List<string> lcfilenames = new List<string>();
                byte[] zippedbytes = null;
                // When the message contains "~", it is read as pipe-delimited: field 1 and field 3
                // are file names and field 2 is a record count. For example,
                // "x~|out1.txt|25|out2.txt" zips out1.txt and out2.txt and sets TotalRec to "25".
                // A "~" message with fewer than four fields throws IndexOutOfRangeException.
                if (!string.IsNullOrWhiteSpace(lcMessageOut) && lcMessageOut.Contains("~"))
                {
                    // The null-conditional Count comparison is false for a null or empty list, so
                    // TotalRec is written only when at least one row exists.
                    if (OptionName == Constants.NSERADEF && lsReceivingNsdlFields?.Count > 0)
                    {
                        // Only the first record carries the total count.
                        lsReceivingNsdlFields[0].TotalRec = lcMessageOut.Split('|')[2];
                    }
                    // Both files are added only when field 1 is non-blank. Field 3 is not checked
                    // on its own.
                    if (!string.IsNullOrWhiteSpace(lcMessageOut.Split('|')[1])) {
                        lcfilenames.Add(bllBase.getDownloadPath("", false) + lcMessageOut.Split('|')[1]);
                        lcfilenames.Add(bllBase.getDownloadPath("", false) + lcMessageOut.Split('|')[3]);
                    }
                }
                // When no file names were collected, zippedbytes stays null and is still passed on
                // as a null entry in the container.
                if (lcfilenames != null && lcfilenames.Count > 0)
                {
                    // The archive gets a name generated by bllBase.getFileName and contains the
                    // files at their full download paths.
                    Model.clsZipFile lsZipFiles = Compressor.createZip(bllBase.getFileName(), lcfilenames.ToArray());
                    zippedbytes = lsZipFiles.ZipStream;
                }
                // Entry order is the contract with the caller. The serialized list comes first and
                // the zip second, except for the three zip-only options.
                List<Model.ListContainer> arrayOfBytes = new List<Model.ListContainer>();
                if (OptionName == Constants.NSERADEF
                    || OptionName == Constants.NSERACF
                    || OptionName == Constants.NSEWACF
                    )
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.NSDLFields>>(lsReceivingNsdlFields), zippedbytes });
                else if (OptionName == Constants.NSEREACF
                    || OptionName == Constants.NSEMIRRSWS
                    || OptionName == Constants.NSEBIR
                    )
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { zippedbytes });
                else if (OptionName == Constants.NSEWIR || OptionName == Constants.NSEMIRSWS)
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.modDirPaySC>>(ParseDirPayRows(dtError)), zippedbytes });
                else if (OptionName == Constants.NSEPLACI
                    || OptionName == Constants.NSEPLAC
                    )
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.modSLBMAuction>>(lsAuctionDetail), zippedbytes });
                else if (OptionName == Constants.NSEPLACS)
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.modSLBMAuction>>(lsSettlementDetail), zippedbytes });
                else if (OptionName == Constants.NSEINTERESTMASTER)
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.ClientInterestMstSc>>(lsclientInterestMaster), zippedbytes });
                else
                    arrayOfBytes = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.modCitiBankSC>>(lsPledgeOpenAccess), zippedbytes });
                // The container list is compressed as a whole, so the nested byte arrays end up
                // inside a second layer of serialization.
                return Compressor.Execute<List<Model.ListContainer>>(arrayOfBytes, true, false, "");
            }
            else if (OptionName == Constants.NSEWERF)
            {
                // If the pledgee DP id is not "IN008", the list stays empty and an empty container
                // is returned.
                List<Model.ListContainer> arrayOfByte = new List<Model.ListContainer>();
                // For the matching pledgee code, the zip comes first and the LTCG list second,
                // which is the reverse of the order used in the branch above.
                if (tcpledgeedpid == "IN008" && tcpledgeedpcode == Constants.NSEWERFPLEDGEECODE)
                {
                    List<string> lcfilenames = new List<string>();
                    if (!string.IsNullOrWhiteSpace(lcMessageOut) && lcMessageOut.Contains("~"))
                    {
                        if (!string.IsNullOrWhiteSpace(lcMessageOut.Split('|')[1]))
                        {
                            lcfilenames.Add(bllBase.getDownloadPath("", false) + lcMessageOut.Split('|')[1]);
                            lcfilenames.Add(bllBase.getDownloadPath("", false) + lcMessageOut.Split('|')[3]);
                        }
                    }
                    byte[] zippedbytes = null;
                    if (lcfilenames != null && lcfilenames.Count > 0)
                    {
                        Model.clsZipFile lsZipFiles = Compressor.createZip(bllBase.getFileName(), lcfilenames.ToArray());
                        zippedbytes = lsZipFiles.ZipStream;
                    }
                    arrayOfByte = Compressor.AddCollection(new byte[][] { zippedbytes, Compressor.ExeByte<List<Model.modLTCG>>(lsLTCGFieldsdatafile) });
                }
                else if (tcpledgeedpid == "IN008")
                {
                    // Any other code with the same DP id zips only the file from field 1 and
                    // returns the zip with no LTCG list.
                    List<string> lcfilenames = new List<string>();
                    if (!string.IsNullOrWhiteSpace(lcMessageOut) && lcMessageOut.Contains("~"))
                    {
                        if (!string.IsNullOrWhiteSpace(lcMessageOut.Split('|')[1]))
                        {
                            lcfilenames.Add(bllBase.getDownloadPath("", false) + lcMessageOut.Split('|')[1]);
                        }
                    }
                    byte[] zippedbytes = null;
                    if (lcfilenames != null && lcfilenames.Count > 0)
                    {
                        Model.clsZipFile lsZipFiles = Compressor.createZip(bllBase.getFileName(), lcfilenames.ToArray());
                        zippedbytes = lsZipFiles.ZipStream;
                    }
                    arrayOfByte = Compressor.AddCollection(new byte[][] { zippedbytes });
                }
                return Compressor.Execute<List<Model.ListContainer>>(arrayOfByte, true, false, "");
            }
            else if (OptionName == Constants.NSEWAREHOUSE)
            {
                // The paths in lspermittedfilesdetaillist come from the warehouse tasks. They are
                // zipped only when at least one path was collected.
                byte[] zippedbytes = null;
                if (lspermittedfilesdetaillist != null && lspermittedfilesdetaillist.Count() > 0) zippedbytes = Compressor.createZip(bllBase.getFileName(), lspermittedfilesdetaillist.ToArray()).ZipStream;
                // The zip is appended after the 16 placeholders added in the task loop, so the
                // caller finds it after all the per-task slots.
                lsCompositeResponse.Add(new Model.ListContainer { ListItem = zippedbytes });
                return Compressor.Execute<List<Model.ListContainer>>(lsCompositeResponse, true, false, "");
            }
            else
            {
                // The default response is the single modCitiBankSC list. For NSESCHBNPRPL it is
                // empty, because no parser ran for it.
                return Compressor.Execute<List<Model.modCitiBankSC>>(lsPledgeOpenAccess, true, false, "");
            }
            #endregion Formating Csv Output
            #endregion Nse

        }
        /// <summary>
        /// Expects at least four columns in order: client type, from date, to date, interest. Both
        /// dates must be exact yyyyMMdd strings parsed with the invariant culture. The interest is
        /// parsed with the current culture, so its decimal separator follows the server's locale.
        /// </summary>
        private List<Model.ClientInterestMstSc> ToClientInterestList(DataTable lcdtResponse)
        {
            var lsclientInterestMaster = new List<Model.ClientInterestMstSc>();
            lsclientInterestMaster = lcdtResponse.Rows.Cast<DataRow>().Select(a =>
            {
                return new Model.ClientInterestMstSc
                {
                    clienttype = a.ItemArray[0].ToString(),
                    allowedfrom = DateTime.ParseExact(a.ItemArray[1].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture),
                    allowedto = DateTime.ParseExact(a.ItemArray[2].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture),
                    interest = decimal.Parse(a.ItemArray[3].ToString())
                };


            }).ToList();
            return lsclientInterestMaster;
        }
        /// <summary>
        /// Produces one NSDLFields per row with no properties set. Only the row count matters, and
        /// the NSERADEF path later writes TotalRec into the first element.
        /// </summary>
        private List<Model.NSDLFields> ToNsdlFieldsList(DataTable lcdtResponse)
        {
            var lsReceivingNsdlFields = new List<Model.NSDLFields>();
            lsReceivingNsdlFields = lcdtResponse.Rows.Cast<DataRow>().Select(a =>
            {
                return new Model.NSDLFields
                {

                };


            }).ToList();
            return lsReceivingNsdlFields;
        }
        /// <summary>
        /// Reads 43 columns by fixed position, 0 through 42, so any column added or reordered in
        /// the source table shifts every later field. A missing column throws
        /// IndexOutOfRangeException.
        /// </summary>
        private List<Model.modLTCG> ToLtcgList(DataTable lcdtResponse)
        {
            List<Model.modLTCG> lscdslFieldsdatafile = new List<Model.modLTCG>();
            // Columns 3 and 7 must hold "id~name": "B12~Some Name" gives the id "B12" and the name
            // "Some Name". A value without "~" makes Split return one element, and index 1 then
            // throws. Columns 9 and 35 are required yyyyMMdd dates. Column 21, when empty, falls
            // back to today's date. Column 36, when empty, becomes null. Quantity uses
            // Convert.ToDecimal on the raw cell, so a DBNull there throws. TriggerReferenceNumber
            // joins columns 23, 24 and 25 with '|', so "A", "B", "C" gives "A|B|C".
            lscdslFieldsdatafile = lcdtResponse.Rows.Cast<DataRow>().Select(a => new Model.modLTCG()
            {
                OurRMSCode = a.ItemArray[0].ToString(),
                ClientReferenceNumber = a.ItemArray[1].ToString(),
                CustodianParticipantSecurityReferenceNumber = a.ItemArray[2].ToString(),
                CPBPID = a.ItemArray[3].ToString().Split('~')[0],
                CPBPName = a.ItemArray[3].ToString().Split('~')[1],
                DepositoryParticipantBeneficiaryReferenceNumber = a.ItemArray[4].ToString(),
                ISIN = a.ItemArray[5].ToString(),
                SecurityName = a.ItemArray[6].ToString(),
                BeneficiaryBPID = a.ItemArray[7].ToString().Split('~')[0],
                BeneficiaryBPName = a.ItemArray[7].ToString().Split('~')[1],
                BeneficiaryAccountNumber = a.ItemArray[8].ToString(),
                BeneficiaryAccountDate = DateTime.ParseExact(a.ItemArray[9].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture),
                BeneficiaryAccountName = a.ItemArray[10].ToString(),
                BeneficiaryAccountSignatory1 = a.ItemArray[11].ToString(),
                BeneficiaryAccountSignatory1PAN = a.ItemArray[12].ToString(),
                BeneficiaryAccountSignatory2 = a.ItemArray[13].ToString(),
                BeneficiaryAccountSignatory2PAN = a.ItemArray[14].ToString(),
                BeneficiaryAccountSignatory3 = a.ItemArray[15].ToString(),
                BeneficiaryAccountSignatory3PAN = a.ItemArray[16].ToString(),
                Quantity = Convert.ToDecimal(a.ItemArray[17]),
                UnitType = a.ItemArray[18].ToString(),
                PledgeType = a.ItemArray[19].ToString(),
                OriginatorReferenceNumber = a.ItemArray[20].ToString(),
                OriginatorReferenceDate = a.ItemArray[21].ToString() != null && a.ItemArray[21].ToString() != string.Empty ? DateTime.ParseExact(a.ItemArray[21].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture) : System.DateTime.Now.Date,
                ClientGroupCode = a.ItemArray[22].ToString(),
                TriggerReferenceNumber = a.ItemArray[23].ToString() + '|' + a.ItemArray[24].ToString() + '|' + a.ItemArray[25].ToString(),
                InstitutionCode = a.ItemArray[26].ToString(),
                BranchCode = a.ItemArray[27].ToString(),
                CollectionRepledgor = a.ItemArray[28].ToString(),
                TransactionType = a.ItemArray[29].ToString(),
                SubPledgeType = a.ItemArray[30].ToString(),
                SubPledgeChargeCode = a.ItemArray[31].ToString(),
                HairCutFlag = a.ItemArray[32].ToString(),
                ContinuationInd = a.ItemArray[33].ToString(),
                ValuationFlag = a.ItemArray[34].ToString(),
                AgreementSigningDate = DateTime.ParseExact(a.ItemArray[35].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture),
                ScheduledModificationDate = a.ItemArray[36].ToString() != string.Empty ? DateTime.ParseExact(a.ItemArray[36].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture) : (DateTime?)null,
                ScheduledModificationTime = a.ItemArray[37].ToString(),
                SpecialInstructions = a.ItemArray[38].ToString(),
                Filler1 = a.ItemArray[39].ToString(),
                Filler2 = a.ItemArray[40].ToString(),
                Filler3 = a.ItemArray[41].ToString(),
                Filler4 = a.ItemArray[42].ToString()
            }).ToList();
            return lscdslFieldsdatafile;
        }
    }
}
