/*
 * Builds one compressed result for a reporting request, choosing its data source by the option
 * name passed in. getregofsec loads rows through the DAL for that option, turns them into typed
 * lists with the mapping helpers below, and then packs eight lists in a fixed order into a
 * container that Compressor turns into the returned zip object. Lists the chosen branch does not
 * fill stay empty, so an unmatched option name still returns eight empty entries. The out
 * parameter carries a side file name: "DT.xml", a fresh GUID for the six-attribute CSV export, or
 * an empty string. IsInsideFolder checks the one branch that reads a file named by the caller.
 */
using Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Web;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        /// <summary>
        /// Each branch fills only its own lists, and the meaning of the string parameters depends
        /// on the branch: in FixedProductSixAttribute, tcStartclientcode is a file name under the
        /// download folder, and in GetSampleCSVFileFields it selects the sample file.
        /// </summary>
        public clsZipFile getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, int tnAngleselection, string tcFirmfilter, string tcoptname, int tnEntireProduct, string tcProductfilter, out string lcuccrecofile)
        {
            DataTable dtMaster = new DataTable();
            List<SampleFiles> sflist = new List<SampleFiles>();
            List<ListContainer> LCList = new List<ListContainer>();
            List<livestatic> lslist = new List<livestatic>();
            List<livestatic> lslidata = new List<livestatic>();
            List<physicalflag> pflist = new List<physicalflag>();
            List<dealerpsw> dplist = new List<dealerpsw>();
            List<dealerpsw> dplistsix = new List<dealerpsw>();
            List<earlypyainutility3> eplist = new List<earlypyainutility3>();
            // Callers get an empty string unless a branch below sets a file name.
            lcuccrecofile = string.Empty;
            DataSet dsRecords = new DataSet();
            List<regofsec> rglist = new List<regofsec>();
            if (tcoptname == "GetLiveStaticClientCounter")
            {
                bllBase.WriteLog("GetLiveStatic" + tnAngleselection.ToString(), Environment.NewLine + DateTime.Now, "addspace", true, true);
                // Live statistics load only when all three client filters are blank, so any client
                // filter leaves dtMaster as an empty table and lslist empty.
                if (string.IsNullOrWhiteSpace(tcStartclientcode) && string.IsNullOrWhiteSpace(tcEndclientcode) && string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    dtMaster = new DAL.dalmutualfundSM(this.currUserobj).reflivestatic(tdStartDate, tnAngleselection, tcFirmfilter);
                    lslist = ToLiveStaticList(dtMaster);
                }
                // Angle 5 writes dtMaster to DT.xml, which is an empty table when the filters
                // above skipped the load.
                if (tnAngleselection == 5)
                    XmlFileWriter.DataTableToXml(dtMaster, "DT.xml", true);
                // lslist is mapped one item per row of dtMaster, so a non-empty lslist guarantees
                // dtMaster.Rows[0] exists for the reads below.
                if (tnAngleselection == 1 && lslist != null && lslist.Count > 0)
                {
                    bllBase.WriteLog("GetLiveStatic" + tnAngleselection.ToString(), Environment.NewLine + "Start Get LastTradedTime: UTC-" + DateTime.Now, "addspace", true, true);
                    var tdata = new DAL.dalLDClassLibrary(this.currUserobj).LastTradedDate(tdStartDate, 1);
                    bllBase.WriteLog("GetLiveStatic" + tnAngleselection.ToString(), Environment.NewLine + "End Get LastTradedTime: UTC-" + DateTime.Now, "addspace", true, true);
                    // The DAL returns the last traded date as a yyyyMMdd string, for example
                    // "20240105" parses to 5 January 2024; a string in any other shape makes
                    // ParseExact throw.
                    var Traded = DateTime.ParseExact(tdata, "yyyyMMdd", new CultureInfo("en-IN"));
                    // The first row's trade counts are read as doubles here, while
                    // ToLiveStaticList reads the same columns as Int32.
                    var TTMCashTrade = Convert.ToDouble(dtMaster.Rows[0]["CashTrade"]);
                    var TTMFOTrade = Convert.ToDouble(dtMaster.Rows[0]["FOTrade"]);
                    var lastCashUpdateDateTime = lslist[0].CLASTCASHUPDATETIME;
                    var lastFOUpdateDateTime = lslist[0].CLASTFOUPDATETIME;

                    // These two constants are the side flags passed to Livesumstatistics, 0 for
                    // cash and 1 for F&O.
                    var CashSideUD = 0;
                    var FoSideUD = 1;

                    DataTable dt = new DAL.dalmutualfundSM(this.currUserobj).Livesumstatistics(Traded, tnAngleselection, FoSideUD, tcFirmfilter, CashSideUD, TTMCashTrade, TTMFOTrade, lastCashUpdateDateTime, lastFOUpdateDateTime);
                    // At most one limits item is added, and only when both limit columns came
                    // back; otherwise lslidata stays empty.
                    if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("CashLimit") && dt.Columns.Contains("FOLimit"))
                        lslidata.Add(new livestatic { NCASHINCDEC = bllBase.Double(dt.Rows[0]["CashLimit"]), NFOINCDEC = bllBase.Double(dt.Rows[0]["FOLimit"]) });

                    bllBase.WriteLog("GetLiveStatic" + tnAngleselection.ToString(), Environment.NewLine + "End Update Time: UTC-" + DateTime.Now, "addspace", true, true);
                }
            }
            else if (tcoptname == "GetRegOfSec")
            {
                // Client range and filter are passed blank here, so only dates and product options
                // narrow the register rows.
                dtMaster = new DAL.dalmutualfundSM(this.currUserobj).getregofsec(tdStartDate, tdEndDate, "", "", "", tcoptname, tnEntireProduct, tcProductfilter);
                // The XML file is written and its name returned only when rows exist, so an empty
                // result leaves lcuccrecofile empty.
                if (dtMaster.Rows.Count > 0)
                {
                    eplist = ToEarlyPayInUtility(dtMaster);
                    var fileName = "DT.xml";
                    XmlFileWriter.DataTableToXml(dtMaster, fileName, true);
                    lcuccrecofile = fileName;
                }
            }
            else if (tcoptname == "GetTFTURegOfEx" || tcoptname == "GetTFLURegOfEx")
            {
                // These two options ignore the product selection, passing 0 and an empty filter.
                dtMaster = new DAL.dalmutualfundSM(this.currUserobj).getregofsec(tdStartDate, tdEndDate, "", "", "", tcoptname, 0, "");
                if (dtMaster.Rows.Count > 0)
                    eplist = ToEarlyPayInUtilityV2(dtMaster);
            }
            else if (tcoptname == "FixedProductSixAttribute")
            {
                DataSet ds = new DataSet();
                // The GUID is both the returned name and the base path handed to WriteCsvExports,
                // so the caller can find the export by it.
                lcuccrecofile = Guid.NewGuid().ToString();
                string lccsvexportpath = lcuccrecofile;
                string lcdownloadpath = bllBase.getDownloadPath("", false);
                // The path is plain concatenation, so the check below decides whether a
                // caller-supplied name such as "..\x.csv" escapes the download folder.
                string tcoriginalfilepath = lcdownloadpath + tcStartclientcode;
                if (!IsInsideFolder(lcdownloadpath, tcoriginalfilepath))
                    throw new ArgumentException("The file must be located inside the download folder.", "tcStartclientcode");
                ds = new DAL.dalmutualfundSM(this.currUserobj).sixattributeimport(tcoriginalfilepath, tcEndclientcode, tcClientfilter);
                if (ds != null)
                {
                    // Both named tables are read without a null check, so a DataSet missing either
                    // table throws here.
                    if (ds.Tables["BranchAccount"].Rows.Count > 0)
                    {
                        dplistsix = ToDealerPswFromRows(ds.Tables["BranchAccount"]);
                    }
                    if (ds.Tables["DealerSBU"].Rows.Count > 0)
                    {
                        dplist = ToDealerPswFromRowsV2(ds.Tables["DealerSBU"]);
                    }
                }
                if (ds.Tables["BranchAccount"].Rows.Count > 0 || ds.Tables["DealerSBU"].Rows.Count > 0)
                {
                    // The "Yes"/"No" flag tells WriteCsvExports whether the branch and dealer
                    // tables have equal row counts; e.g. 10 and 10 rows gives "Yes", 10 and 9
                    // gives "No".
                    if (ds.Tables["BranchAccount"].Rows.Count == ds.Tables["DealerSBU"].Rows.Count)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        WriteCsvExports(ds.Tables["BranchAccount"], ds.Tables["DealerSBU"], lccsvexportpath, "Yes", tcoptname);
                        backgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        WriteCsvExports(ds.Tables["BranchAccount"], ds.Tables["DealerSBU"], lccsvexportpath, "No", tcoptname);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            else if (tcoptname == "GetTFURegOfExALL")
            {
                // Unlike the other register options, this one passes the client range and filters
                // through unchanged.
                dtMaster = new DAL.dalmutualfundSM(this.currUserobj).getregofsec(tdStartDate, tdEndDate, tcStartclientcode, tcEndclientcode, tcClientfilter, tcoptname, tnEntireProduct, tcProductfilter);
                rglist = ToRegOfSecFromRowsV3(dtMaster);
            }
            else if (tcoptname == "ReferralInformation")
            {
                dtMaster = new DAL.dalmutualfundSM(this.currUserobj).getreferral();
                pflist = ToPhysicalFlagList2(dtMaster);
            }
            else if (tcoptname == "GetSampleCSVFileFields")
            {
                // tcStartclientcode names the sample file whose field list is loaded.
                DataTable dtMasters = new DAL.dalLDClassLibrary(this.currUserobj).getSampleFileFields(tcStartclientcode);
                sflist = bllCommon.FillSampleFiles(dtMasters);
            }
            // The argument order fixes each list's slot in the result, so callers unpacking it
            // depend on this order, not on which branch ran.
            LCList = Compressor.AddCollection(Compressor.ExeByte(rglist, ""), Compressor.ExeByte(lslist, ""),
            Compressor.ExeByte(lslidata, ""), Compressor.ExeByte(pflist, ""),
            Compressor.ExeByte(dplist, ""), Compressor.ExeByte(dplistsix, ""),
            Compressor.ExeByte(eplist, ""), Compressor.ExeByte(sflist, ""));
            return Compressor.Execute(LCList, true, false, "");
        }
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // An empty base folder falls back to the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // Short-circuiting keeps IndexOfAny from receiving index -1 on an empty string; a base
            // ending in a separator is trimmed to exactly one trailing separator so the prefix
            // test matches whole folder names.
            if (string.IsNullOrEmpty(baseFolder) || baseFolder.IndexOfAny(separators, baseFolder.Length - 1) >= 0)
                root = root.TrimEnd(separators) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(filePath);
            // Both sides are full paths, so ".." segments are resolved first: with base "C:\dl\",
            // "C:\dl\..\x.csv" becomes "C:\x.csv" and fails; the length test rejects the folder
            // itself, and case is ignored.
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        private List<earlypyainutility3> ToEarlyPayInUtility(DataTable dtMaster)
        {
            List<earlypyainutility3> eplist = new List<earlypyainutility3>();
            // One RowMapper is created per row; an empty table yields an empty list, never null.
            eplist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapEarlyPayIn(row)).ToList<earlypyainutility3>();
            return eplist;
        }
        private List<earlypyainutility3> ToEarlyPayInUtilityV2(DataTable dtMaster)
        {
            List<earlypyainutility3> eplist = new List<earlypyainutility3>();
            eplist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapEarlyPayIn(row)).ToList<earlypyainutility3>();
            return eplist;
        }
        private List<dealerpsw> ToDealerPswFromRows(DataTable dtMaster)
        {
            List<dealerpsw> dplist = new List<dealerpsw>();
            dplist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapDealerPassword(row)).ToList<dealerpsw>();
            return dplist;
        }
        private List<dealerpsw> ToDealerPswFromRowsV2(DataTable dtMaster)
        {
            List<dealerpsw> dplist = new List<dealerpsw>();
            dplist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapDealerPassword(row)).ToList<dealerpsw>();
            return dplist;
        }
        private List<regofsec> ToRegOfSecFromRows(DataTable dtMaster)
        {
            List<regofsec> rglist = new List<regofsec>();
            rglist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapRegOfSec(row)).ToList<regofsec>();
            return rglist;
        }
        private List<regofsec> ToRegOfSecFromRowsV3(DataTable dtMaster)
        {
            List<regofsec> rglist = new List<regofsec>();
            rglist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapRegOfSec(row)).ToList<regofsec>();
            return rglist;
        }
        private List<regofsec> ToRegOfSecFromRowsV2(DataTable dtMaster)
        {
            List<regofsec> rglist = new List<regofsec>();
            rglist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapRegOfSec(row)).ToList<regofsec>();
            return rglist;
        }
        private List<regofsec> ToRegOfSecDirect(DataTable dtMaster)
        {
            List<regofsec> rglist = new List<regofsec>();
            rglist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapRegOfSec(row)).ToList<regofsec>();
            return rglist;
        }
        private List<physicalflag> ToPhysicalFlagList2(DataTable dtMaster)
        {
            List<physicalflag> pflist = new List<physicalflag>();
            pflist = (from DataRow row in dtMaster.Rows
                      select new RowMapper().MapPhysicalFlag2(row)).ToList<physicalflag>();
            return pflist;
        }
        /// <summary>
        /// Every cell goes through Convert.ToInt32, so a DBNull or non-numeric value in any of
        /// these six columns throws and aborts the whole request.
        /// </summary>
        private List<livestatic> ToLiveStaticList(DataTable dtMaster)
        {
            List<livestatic> lslist = new List<livestatic>();
            lslist = (from DataRow row in dtMaster.Rows
                      select new livestatic
                      {
                          dCashTrade = Convert.ToInt32(row["CashTrade"]),
                          dFOTrade = Convert.ToInt32(row["FOTrade"]),
                          dCashIncDec = Convert.ToInt32(row["CashPositions"]),
                          dFoIncDec = Convert.ToInt32(row["FoPositions"]),
                          dCashTurnover = Convert.ToInt32(row["CashTurnOver"]),
                          dFoTurnover = Convert.ToInt32(row["FoTurnOver"])
                      }).ToList<livestatic>();
            return lslist;
        }
    }
}
