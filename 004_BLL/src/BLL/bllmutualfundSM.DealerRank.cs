/*
 * Builds downloadable report results for a dealer or mutual fund screen, choosing the data source
 * and output by the option name and the output selection in a dealerranking request.
 * getdealerranking asks the data layer for a DataTable or a file, converts the rows into typed
 * lists, and packs each list as a byte block into one collection returned through
 * Compressor.Execute. Some branches also zip files on disk and hand them back through the out
 * parameters tcdealerfile and lcFilename. WriteCsvExports writes fixed-format C21 text files from
 * contract and brokerage tables and zips them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Model;
using System.ComponentModel;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        /// <summary>
        /// Dispatches on vparam.tcoptname, and on tcoutputselc for some options. Every branch
        /// returns Compressor.Execute over tcResults. Callers get any created file through
        /// lcFilename and any zip through tcdealerfile. These stay empty or null in branches that
        /// do not set them.
        /// </summary>
        public clsZipFile getdealerrank(dealerranking vparam, out string lcFilename, out clsZipFile tcdealerfile)
        {
            string lcCSVFilename = string.Empty;
            List<physicalflag> vphysflag = new List<physicalflag>();
            List<physicalflag> vphysflag2 = new List<physicalflag>();
            List<physicalflag> vphysflag3 = new List<physicalflag>();
            List<physicalflag> vphysflag4 = new List<physicalflag>();
            List<regofsec> vregofsec = new List<regofsec>();
            // Out parameters must be assigned on every return path, so they get defaults first and
            // each branch overwrites only what it produces.
            tcdealerfile = null;
            lcFilename = string.Empty;
            List<nripinbalance> vnripinbalance = new List<nripinbalance>();
            DataTable tcdealerdatatable = new DataTable();
            List<Model.ListContainer> tcResults = new List<Model.ListContainer>();

            Model.clsZipFile vzipfileobj = new Model.clsZipFile();
           
            // "interest" comes here only for Overview or Excel. With any other output selection it
            // falls through to the final else and is read through getregofsec.
            if (vparam.tcoptname == "interest" && (vparam.tcoutputselc == "Overview" || vparam.tcoutputselc == "Excel"))
            {

                // The data layer both returns the export table and reports the file it wrote
                // through lcFilename.
                tcdealerdatatable = new DAL.dalmutualfundSM(currUserobj).getexportupfront(vparam,out lcFilename);

                if (vparam.tcoutputselc == "Excel")
                {
                    // For Excel, tcResults is still the empty list created above. Only lcFilename
                    // carries the exported file back to the caller.
                    return Compressor.Execute(tcResults, true, false);
                }
                else
                {

                    // Zips the single file the data layer reported, under the Overview download
                    // path with a generated name.
                    tcdealerfile = Compressor.createZip(bllBase.getDownloadPath("Overview") + bllBase.getFileName(), new string[] { lcFilename });

                    XmlFileWriter.DataTableToXml(tcdealerdatatable, "tcdealerdatatable", true);

                    vregofsec = ToRegOfSecDirect(tcdealerdatatable);

                    List<ScJvImport> scJvImports = new List<ScJvImport>();
                    // The JV import list is read only when the reported file exists. Otherwise an
                    // empty list goes into the second payload slot.
                    if (!string.IsNullOrWhiteSpace(lcFilename) && System.IO.File.Exists(lcFilename))
                        scJvImports = new BLLInterestCalc(currUserobj).getJVGalvetroFiletoList(lcFilename);

                    // Payload order is register rows first, then JV import rows.
                    tcResults = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(vregofsec, ""),
                        Compressor.ExeByte(scJvImports, "")}
                           );
                    return Compressor.Execute(tcResults, true, false);
                }

            }
            else if (vparam.tcoptname == "outward")
            {
                List<string> tcdealeroutwardfilelist = new List<string>();
                List<string> tcdealeroutwardfileBranchlist = new List<string>();
                if (vparam.tcoutputselc == "Overview")
                {
                    // Overview for outward zips names taken from the table but returns an empty
                    // result collection.
                    tcdealerdatatable = new DAL.dalmutualfundSM(currUserobj).getdealerranking(vparam);
                    if (tcdealerdatatable != null && tcdealerdatatable.Rows.Count > 0)
                    {
                        // Each row contributes two entries, its SCNAME and its SCBRCODE. All names
                        // come first, then all branch codes, and the combined list is passed to
                        // createZip.
                        tcdealeroutwardfilelist = tcdealerdatatable.AsEnumerable().Select(row => row.Field<string>("SCNAME")).ToList();
                        tcdealeroutwardfileBranchlist = tcdealerdatatable.AsEnumerable().Select(row => row.Field<string>("SCBRCODE")).ToList();
                        tcdealeroutwardfilelist.AddRange(tcdealeroutwardfileBranchlist);
                        // The zip is built only when the table has rows. With a null or empty
                        // table, tcdealerfile stays null.
                        tcdealerfile = Compressor.createZip(bllBase.getFileName(), tcdealeroutwardfilelist.ToArray());
                    }
                    return Compressor.Execute(tcResults, true, false);
                }
                else
                {
                    tcdealerdatatable = new DAL.dalmutualfundSM(currUserobj).getdealerranking(vparam);
                    // With a null table, the balance list stays empty and lcFilename stays empty,
                    // but a one-slot result is still returned.
                    if (tcdealerdatatable != null)
                    {
                        vnripinbalance = ToNripInBalances(tcdealerdatatable);
                        lcFilename = "tcdealerdatatable";
                        XmlFileWriter.DataTableToXml(tcdealerdatatable, lcFilename, true);
                    }

                    tcResults = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(vnripinbalance, "")}
                              );
                    return Compressor.Execute(tcResults, true, false);
                }
            }
            else if (vparam.tcoptname == "MWPL Risk Management")
            {
                string lcMWPLfile = string.Empty;
                DataTable lcMWPLfinalfile = new DataTable();
                List<string> lclistoffiles = new List<string>();
                // The returned string is pipe-delimited. Fields 1 and 3 name extra files under the
                // download path. lcFilename and lcMWPLfinalfile are filled through out.
                lcMWPLfile = new DAL.dalmutualfundSM(currUserobj).setMWPLRisk(Convert.ToDateTime(vparam.tdStartdt), vparam.passCSVFile, vparam.tcFileName, dirPath, out lcFilename, out lcMWPLfinalfile);
                // The zip wraps the file name returned through lcFilename. lcMWPLfinalfile
                // supplies the rows converted to register records.
                tcdealerfile = Compressor.createZip(bllBase.getDownloadPath("MWPL Risk Management") + bllBase.getFileName(), new string[] { lcFilename });
                vregofsec = ToRegOfSecFromRowsV2(lcMWPLfinalfile);
                // Fields 1 and 3 are added together, but only field 1 is checked for blankness.
                if (!string.IsNullOrWhiteSpace(lcMWPLfile.Split('|')[1]))
                {
                    lclistoffiles.Add(bllBase.getDownloadPath() + lcMWPLfile.Split('|')[1]);
                    lclistoffiles.Add(bllBase.getDownloadPath() + lcMWPLfile.Split('|')[3]);
                }
                byte[] tczipstream = null;
                // A second zip is made only when extra files were collected. Otherwise tczipstream
                // stays null and is passed as the second payload slot as is.
                if (lclistoffiles != null && lclistoffiles.Count > 0)
                {
                    clsZipFile tczipfile1 = Compressor.createZip(bllBase.getFileName(), lclistoffiles.ToArray());
                    tczipstream = tczipfile1.ZipStream;
                }
                tcResults = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(vregofsec, ""),
                        tczipstream}
                                  );
                return Compressor.Execute(tcResults, true, false);
            }
            else
            {
                if (vparam.tcoptname == "interest" || vparam.tcoptname == "Dealer Setup")
                {
                    // Dealer Setup leaves lcFilename empty. "interest" reaching this branch names
                    // the XML after the CSV name, for example passCSVFile "A1" gives
                    // "tcdealerdatatableA1".
                    if (vparam.tcoptname != "Dealer Setup")
                        lcFilename = "tcdealerdatatable" + vparam.passCSVFile;

                    // Only the date range and the option name are passed. The other filters are
                    // blank strings or zero.
                    tcdealerdatatable = new DAL.dalmutualfundSM(currUserobj).getregofsec(Convert.ToDateTime(vparam.tdStartdt), Convert.ToDateTime(vparam.tdEnddt), "", "", "", vparam.tcoptname, 0, "");
                    XmlFileWriter.DataTableToXml(tcdealerdatatable, lcFilename, false);
                    // Dealer Setup rows go through the row-based converter, while "interest" uses
                    // the direct converter.
                    if (vparam.tcoptname == "Dealer Setup")
                        vregofsec = ToRegOfSecFromRows(tcdealerdatatable);
                    else
                        vregofsec = ToRegOfSecDirect(tcdealerdatatable);
                }
                else if (vparam.tcoptname == "midfile Upload" || vparam.tcoptname == "C Format")
                {
                    if (vparam.tcoptname == "midfile Upload")
                    {
                        // The export target is the download path plus passCSVFile with ".txt"
                        // appended. The intraday flag is converted to an int for the data layer.
                        lcFilename = new DAL.dalmutualfundSM(currUserobj).exportfile(bllBase.getDownloadPath() + vparam.passCSVFile + ".txt", Convert.ToInt32(vparam.tnIntraDayReporting));
                        tcdealerfile = Compressor.createZip(bllBase.getDownloadPath("MidfileUpload") + bllBase.getFileName(), new string[] { lcFilename });
                    }
                    else
                    {
                        lcFilename = new DAL.dalmutualfundSM(currUserobj).setfile(vparam.passCSVFile, vparam.tcExchangeOperation  , vparam.tcExchangecode);
                        tcdealerfile = Compressor.createZip(bllBase.getDownloadPath("C Format") + bllBase.getFileName(), new string[] { lcFilename });
                    }
                }
                else
                {
                    if (vparam.tcoptname != "Dealer Setup")
                        tcdealerdatatable = new DAL.dalmutualfundSM(currUserobj).getdealerranking(vparam);

                    // Each option fills a different list: registry fills vphysflag, Intraday
                    // Reporting fills vphysflag2, and any other option fills vphysflag3. This
                    // keeps each result in its own payload slot.
                    if (vparam.tcoptname == "registry")
                        vphysflag = ToPhysicalFlags(tcdealerdatatable);
                    else if (vparam.tcoptname == "Intraday Reporting")
                    {
                        vphysflag2 = ToPhysicalFlagsByRow(tcdealerdatatable);


                        vphysflag4 = vphysflag2.Where(x => true).ToList();
                        // This guard keeps the [0] reads below from failing, since vphysflag4
                        // holds the same rows as vphysflag2.
                        if (vphysflag4 != null && vphysflag4.Count > 0)
                        {
                            // Date, settlement account and owner code are taken from the first row
                            // only and are used for the whole summary.
                            DateTime tcdate = vphysflag2[0].DTOFTRAN;
                            // The ddMMyyyy format gives an eight-digit, zero-padded day, month and
                            // year string.
                            string tcddt = tcdate.ToString("ddMMyyyy");
                            string tcsettacct = vphysflag2[0].FIBSACCT;
                            string tcoowncode = vphysflag2[0].OOWNCODE;
                            string tcsegment = vparam.tcExchangefilter;
                            Double tcbrokeragef = 0;
                            Double tcstampchargesf = 0;
                            Double tcigstf = 0;
                            Double tcsebifeesf = 0;
                            Double tcsttchargesf = 0;
                            Double tcturnovertaxf = 0;
                            Double tcothercharges = 0;
                            List<Double> tcdoublelist = new List<Double>();
                            // All BRKAMT values are summed before the absolute value is taken, so
                            // opposite signs net out. For example, 100 and -30 give 70, not 130.
                            tcbrokeragef = Math.Abs(vphysflag2.Sum(x => x.BRKAMT));
                            // For each charge name, only the first matching row's TAXAMTSGN is
                            // used, as an absolute value. Later matches are ignored, and a missing
                            // name leaves the charge at 0. For example, INTIGST rows of -18 and -4
                            // give 18.
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTTRNFEE").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcstampchargesf = Math.Abs(tcdoublelist[0]);
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTIGST").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcigstf = Math.Abs(tcdoublelist[0]);
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTSF").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcsebifeesf = Math.Abs(tcdoublelist[0]);
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTOTHCHRG").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcothercharges = Math.Abs(tcdoublelist[0]);
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTSTAMPREGD").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcsttchargesf = Math.Abs(tcdoublelist[0]);
                            tcdoublelist = vphysflag4.Where(x => x.myname == "INTSTT").Select(y => y.TAXAMTSGN).ToList();
                            if (tcdoublelist != null && tcdoublelist.Count > 0)
                                tcturnovertaxf = Math.Abs(tcdoublelist[0]);
                            
                            List<FIIBrokSummary> tcbrokfiles = new List<FIIBrokSummary>();

                            // Fields are filled from differently named locals. IGST is the IGST
                            // amount alone, and the INTTRNFEE amount is reported in
                            // OTHERCHARGES. BROKPLUSCHARGES adds every collected value exactly
                            // once. For example, brokerage 100 with 5, 18 and 2 for INTTRNFEE,
                            // INTIGST and INTSF gives 125.
                            tcbrokfiles.Add(new FIIBrokSummary
                            {
                                DTOFTRAN = tcddt,
                                FIBSACCT = tcsettacct,
                                OOWNCODE = tcoowncode,
                                EXCHANGE = tcsegment,
                                BROKERAGE = tcbrokeragef,
                                IGST = tcigstf,
                                TURNOVERTAX = tcturnovertaxf,
                                STTCHARGES = tcsttchargesf,
                                OTHERCHARGES = tcstampchargesf,
                                STAMPCHARGES = tcsebifeesf,
                                BROKPLUSCHARGES = tcbrokeragef + tcigstf + tcturnovertaxf + tcsttchargesf + tcstampchargesf + tcsebifeesf + tcothercharges,
                                SEBIFEES = tcothercharges
                            });
                            // The one-row summary becomes a table named BrokFileDet, which
                            // ExportCsv writes to a file whose name starts with the trimmed owner
                            // code. The returned name is kept for the zip built below.
                            DataTable tcintradata = XmlFileWriter.ListToDataTable(tcbrokfiles);
                            tcintradata.TableName = "BrokFileDet";
                            BackgroundWorker tcWorker = new BackgroundWorker();
                            lcCSVFilename = ExportCsv(tcintradata, tcoowncode.Trim() + "_intradaysummary_BROKERAGE", "BrokerageFile");

                            tcWorker.RunWorkerAsync();
                        }
                        if (tcdealerdatatable != null)
                        {
                            tcdealerdatatable.TableName = "Intradayreporting";
                            BackgroundWorker tcWorker = new BackgroundWorker();
                            // The full intraday table is written with totals, filtered by branch.
                            // The returned file name replaces lcFilename.
                            lcFilename = ExportCsvWithTotals(tcdealerdatatable, vparam.tcBranchfilter, "Intradayreporting");
                            
                            tcWorker.RunWorkerAsync();
                            if (vparam.tcoptname == "Intraday Reporting")
                            {
                                string tczippath = bllBase.getDownloadPath("", false);
                                // Builds a pipe-joined list of full paths: the main export, plus
                                // the brokerage CSV when one was written. For example, "X.BZZ" and
                                // "Y.csv" give "<dir>X.BZZ|<dir>Y.csv", which splits into two
                                // entries. Without a CSV there is one entry.
                                string tczipfilefoldername = bllBase.getDownloadPath("", false) + lcFilename + ((string.IsNullOrWhiteSpace(lcCSVFilename)) ? "" : "|" + bllBase.getDownloadPath("", false) + lcCSVFilename);
                                string[] tczipfilearraypath = tczipfilefoldername.Split(new string[] { "|" }, StringSplitOptions.None);
                                // The zip is named after the export file with ".BZZ" removed, and
                                // lcFilename is then replaced by the zip's name for the caller.
                                clsZipFile tczipobj = Compressor.createZip(lcFilename.Replace(".BZZ", ""), tczipfilearraypath);
                                lcFilename = tczipobj.ZipName;
                            }
                        }
                    }
                    else if (vparam.tcoptname != "Dealer Setup")
                        vphysflag3 = ToPhysicalFlagList(tcdealerdatatable);
                }
                
                // All four lists are always packed in this fixed order. Lists the chosen branch
                // did not fill remain the empty lists created at the top.
                tcResults = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(vphysflag3, ""),
                        Compressor.ExeByte(vphysflag, ""),
                        Compressor.ExeByte(vphysflag2, ""),
                        Compressor.ExeByte(vregofsec, "")
                     }
                     );
                return Compressor.Execute(tcResults, true, false);
            }
        }

        /// <summary>
        /// Writes contract data, and brokerage data when applicable, as C21 files in the download
        /// path, then zips them under zipFile. With "C Format", only the contract file is written.
        /// Otherwise each file is written only if its table has rows.
        /// </summary>
        private void WriteCsvExports(DataTable contractData, DataTable brkdata, string zipFile, string tcformat, string tczipfilenameextension)
        {
            string path = bllBase.getDownloadPath();
            string headers = "";
            string lineNames = "";
            string value = "";
            string brkcsvfilename = "";
            string tccsvfilename = "";
            if (tcformat == "C Format")
            {
                headers = DtlFormatCValue;
                lineNames = "CCCCCLNS";
                value = DtlFormatTCMidFileValue;
                // The file name is built from zipFile, for example "Z1" gives
                // "\Table_CCCCC21_Z1.C21" under the download path.
                string tcformatcfilename = @"\Table_CCCCC21_" + zipFile + ".C21";
                bllCommon.CreateCSVFile(contractData, "", path + tcformatcfilename, headers, lineNames, value, @"\^", " ", true, "", "", "", true, false, "", false);
                Compressor.createZip(zipFile, new string[] { path + tcformatcfilename });
            }
            else
            {
                // The brokerage file uses its own header and line-name settings and a fixed value
                // template. It is written only when brkdata has rows.
                if (brkdata.Rows.Count > 0)
                {
                    headers = DtlFormatbValue;
                    lineNames = "BBBBBLNS";
                    value = @"^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^";
                    brkcsvfilename = @"\Table_BBBBB21_" + zipFile + ".C21";
                    String customerbrokrId = bllCommon.CreateCSVFile(brkdata, "", path + brkcsvfilename, headers, lineNames, value, @"\^", " ", true, "", "", "", true, false, "", false);
                }
                if (contractData.Rows.Count > 0)
                {
                    headers = DtlFormatCValue;
                    lineNames = "CCCCCLNS";
                    value = DtlFormatTCMidFileValue;
                    // This uses the same naming pattern as the C Format branch, so both branches
                    // produce the same contract file name for a given zipFile.
                    tccsvfilename = @"\Table_CCCCC21_" + zipFile + ".C21";
                    bllCommon.CreateCSVFile(contractData, "", path + tccsvfilename, headers, lineNames, value, @"\^", " ", true, "", "", "", true, false, "", false);
                }
                // Both C21 paths are passed to one zip named zipFile, with the brokerage file
                // listed first.
                clsZipFile zipcontext = Compressor.createZip(zipFile, new string[] { path + brkcsvfilename, path + tccsvfilename });
            }
        }
    }
}
