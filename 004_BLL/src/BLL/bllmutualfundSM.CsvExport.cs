/*
 * Turns data tables from the mutual fund data layer into files in the download folder and into
 * model objects. Two CSV writers each build a timestamped name, remove any file already at that
 * name and pass the table to the shared CSV writer. One of them first appends a grand-total row.
 * The dealer ranking report fetches its table from dalmutualfundSM and saves it as XML under a
 * name the caller chooses. Each writer calls EnsureInsideFolder on a path under the download
 * folder before it writes, and the remaining private methods copy DataTable rows into model
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Model;
using DAL;
using Reports;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        /// <summary>
        /// Writes dt to a CSV in the download folder after appending one summary row, and returns
        /// only the file name, not the full path. The caller's table keeps the added row
        /// afterwards.
        /// </summary>
        private string ExportCsvWithTotals(DataTable dt, string pcsvName, string pImportPath = null)
        {

            string lcpath = bllBase.getDownloadPath("");
            string laFileHeading = string.Empty;
            string lccolumnName = string.Empty;
            string lcdelimiter = string.Empty;
            string lcfilename = string.Empty;

            // Heading, column list and delimiter come from the string table and differ from the
            // ones ExportCsv uses.
            laFileHeading = StringTable.cast(545238);
            lccolumnName = StringTable.cast(545750);
            lcdelimiter = StringTable.cast(68048);
            // Throws ArgumentException if pcsvName, appended to the download path, resolves
            // outside that folder, so nothing is written then.
            EnsureInsideFolder(lcpath, lcpath + pcsvName);

            double BseSum = dt.AsEnumerable().Where(row => row.Field<string>(StringTable.cast(12300)) != StringTable.cast(1)).Sum(row => Convert.ToDouble(row.Field<string>(StringTable.cast(12295))));
            double NSESum = dt.AsEnumerable().Where(row => row.Field<string>(StringTable.cast(12300)) == StringTable.cast(1)).Sum(row => Convert.ToDouble(row.Field<string>(StringTable.cast(12295))));
            // The two filters together cover every row, so NetTotal is the sum of all amounts: 175
            // in the example. An empty table gives 0.
            double NetTotal = BseSum + NSESum;

            
            string lcFileText = StringTable.cast(546156);

            // The sums are taken before this row is added, so the total row is not counted in
            // itself. The row gets the total in one column and a label in another, and its other
            // columns stay at their defaults.
            DataRow dr = dt.NewRow();
            dr[StringTable.cast(546177)] = NetTotal;
            dr[StringTable.cast(546190)] = lcFileText;
            dt.Rows.Add(dr);


            // The name is pcsvName, a separator, the current time in a fixed format and an
            // extension, so repeated exports only differ when their timestamps differ.
            lcfilename = pcsvName + StringTable.cast(31326) + System.DateTime.Now.ToString(StringTable.cast(231191)) + StringTable.cast(35049);

            // File.Delete does nothing when the file is absent, so this only clears a file already
            // written under the same timestamped name.
            System.IO.File.Delete(lcpath + lcfilename);

            bllCommon.CreateCSVFile(dt, "", lcpath + lcfilename, laFileHeading,
                                        lccolumnName, lcdelimiter
                                        , StringTable.cast(153234),
                                        StringTable.cast(102802),
                                        true, "", "", "", true, false, "", false);

            return lcfilename;
        }

        /// <summary>
        /// Follows the same flow as ExportCsvWithTotals without the summary row, so dt is left
        /// unchanged, and uses its own heading, column list and delimiter.
        /// </summary>
        private string ExportCsv(DataTable dt, string pcsvName, string pImportPath = null)
        {

            string lcpath = bllBase.getDownloadPath("");
            string laFileHeading = string.Empty;
            string lccolumnName = string.Empty;
            string lcdelimiter = string.Empty;
            string lcfilename = string.Empty;


            laFileHeading = StringTable.cast(546203);
            lccolumnName = StringTable.cast(546475);
            lcdelimiter = StringTable.cast(178236);
            EnsureInsideFolder(lcpath, lcpath + pcsvName);


            lcfilename = pcsvName + StringTable.cast(31326) + System.DateTime.Now.ToString(StringTable.cast(231191)) + StringTable.cast(35049);

            System.IO.File.Delete(lcpath + lcfilename);

            bllCommon.CreateCSVFile(dt, "", lcpath + lcfilename, laFileHeading,
                                        lccolumnName, lcdelimiter
                                        , StringTable.cast(153234),
                                        StringTable.cast(102802),
                                        true, "", "", "", true, false, "", false);

            return lcfilename;
        }

        /// <summary>
        /// Fetches dealer ranking rows for param and saves them as XML under the download folder.
        /// It returns the full path, unlike the CSV exports, which return only the name.
        /// </summary>
        public string getdealerrankRpt(Model.dealerranking param)
        {
            string cfilename = string.Empty;
            string lcpath = string.Empty;
            string site = string.Format(StringTable.cast(202083), bllBase.getDownloadPath(""));
            DataTable dt = new dalmutualfundSM(currUserobj).getdealerranking(param);
            // The check runs before the table is used, so an empty or missing result writes no file.
            if (dt == null || dt.Rows.Count == 0) throw new Exception(StringTable.cast(10623));
            // DataTable.WriteXml needs a non-empty table name, since it names the XML elements.
            dt.TableName = StringTable.cast(546701);
            cfilename = bllBase.getDownloadPath("") + param.tcFileName;
            // param.tcFileName comes from the caller, so this check rejects names such as
            // "..\x.xml" that would resolve outside the folder.
            EnsureInsideFolder(bllBase.getDownloadPath(""), cfilename);
            // WriteSchema stores the table schema inline, so the file can be read back with its
            // column types.
            dt.WriteXml(cfilename, XmlWriteMode.WriteSchema);
            return cfilename;
        }

        /// <summary>
        /// Throws ArgumentException unless filePath resolves to a location under basePath.
        /// </summary>
        private static void EnsureInsideFolder(string basePath, string filePath)
        {
            // GetFullPath resolves segments such as "..", so the comparison works on real
            // locations. An empty or null basePath means the current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The trailing separator stops a sibling folder such as "C:\dl2\a.csv" from matching
            // the root "C:\dl".
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            string target = System.IO.Path.GetFullPath(filePath);
            // The comparison ignores case. Example: with root "C:\dl\", the path "C:\dl\..\x.csv"
            // resolves to "C:\x.csv" and is rejected.
            if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
        }

        /// <summary>
        /// Maps each row to a physicalflag with only cppflag set. Convert.ToString turns DBNull
        /// into an empty string, and an empty table gives an empty list.
        /// </summary>
        private List<Model.physicalflag> ToPhysicalFlags(DataTable dt)
        {
            return (from m in dt.Rows.Cast<DataRow>()
                    select new Model.physicalflag()
                    {
                        cppflag = Convert.ToString(m[StringTable.cast(1409459)]),

                    }).ToList();
        }
        /// <summary>
        /// Fills three fields per row. Convert.ToInt32 throws on DBNull or a non-numeric value in
        /// the third column, so one bad row fails the whole list.
        /// </summary>
        private List<Model.physicalflag> ToPhysicalFlagList(DataTable dt)
        {
            return (from m in dt.Rows.Cast<DataRow>()
                    select new Model.physicalflag()
                    {
                        ctcode = Convert.ToString(m[StringTable.cast(1398877)]),
                        cppflag = Convert.ToString(m[StringTable.cast(1398894)]),
                        alotdttoincur = Convert.ToInt32(m[StringTable.cast(1398911)])

                    }).ToList();
        }
        /// <summary>
        /// nrowno goes through Convert.ToInt64, which throws on DBNull, while a DBNull nclientid
        /// becomes an empty string.
        /// </summary>
        private List<Model.nripinbalance> ToNripInBalances(DataTable dt)
        {
            return (from m in dt.Rows.Cast<DataRow>()
                    select new Model.nripinbalance()
                    {
                        nrowno = Convert.ToInt64(m[StringTable.cast(1425016)]),
                        nclientid = Convert.ToString(m[StringTable.cast(1425027)])

                    }).ToList();
        }
        /// <summary>
        /// Same projection as ToPhysicalFlags, but cppflag is read from a different column key.
        /// </summary>
        private List<Model.physicalflag> ToPhysicalFlagsByRow(DataTable dt)
        {
            return (from m in dt.Rows.Cast<DataRow>()
                    select new Model.physicalflag()
                    {
                        cppflag = Convert.ToString(m[StringTable.cast(1415268)]),

                    }).ToList();
        }

        /// <summary>
        /// Builds one modmutualfundSM from a row, reading each field by column key through the
        /// bllBase converters, with true passed for every string field. The row must contain every
        /// one of these columns, because indexing a missing column throws.
        /// </summary>
        private Model.modmutualfundSM MapToMutualFund(DataRow m)
        {
            return new Model.modmutualfundSM()
            {
                cfirmnumber = bllBase.String(m[StringTable.cast(1065332)], true),
                cexchangecode = bllBase.String(m[StringTable.cast(1217413)], true),
                cuniquecode = bllBase.String(m[StringTable.cast(1217440)], true),
                cschemecode = bllBase.String(m[StringTable.cast(1217463)], true),
                crtaschemecode = bllBase.String(m[StringTable.cast(1217486)], true),
                camcschemecode = bllBase.String(m[StringTable.cast(1217515)], true),
                cisincode = bllBase.String(m[StringTable.cast(1203132)], true),
                camccode = bllBase.String(m[StringTable.cast(1217544)], true),
                cschemetype = bllBase.String(m[StringTable.cast(1217561)], true),
                cschemeplan = bllBase.String(m[StringTable.cast(1217584)], true),
                cschemename = bllBase.String(m[StringTable.cast(1217607)], true),
                cpurchaseallowed = bllBase.String(m[StringTable.cast(1217630)], true),
                cpurtransactionmode = bllBase.String(m[StringTable.cast(1217663)], true),
                nminpurchaseamt = bllBase.Int64(m[StringTable.cast(1217702)]),
                naddtionpuramtmultiple = bllBase.Int64(m[StringTable.cast(1217733)]),
                nmaxpurchaseamt = bllBase.Int64(m[StringTable.cast(1217778)]),
                npuramtmultiplier = bllBase.Int64(m[StringTable.cast(1217809)]),
                cpurcutofftime = bllBase.String(m[StringTable.cast(1217844)], true),
                credemptionallowed = bllBase.String(m[StringTable.cast(1217873)], true),
                credemtransactionmode = bllBase.String(m[StringTable.cast(1217910)], true),
                nminredemptionqty = bllBase.Int64(m[StringTable.cast(1217953)]),
                nredemqtymultiplier = bllBase.Int64(m[StringTable.cast(1217988)]),
                nmaxredemptionqty = bllBase.Int64(m[StringTable.cast(1218027)]),
                nminredemptionamt = bllBase.Int64(m[StringTable.cast(1218062)]),
                nmaxredemptionamt = bllBase.Int64(m[StringTable.cast(1218097)]),
                nredemptionmultiple = bllBase.Int64(m[StringTable.cast(1218132)]),
                credemptioncutofftime = bllBase.String(m[StringTable.cast(1218171)], true),
                crtaagentcode = bllBase.String(m[StringTable.cast(1218214)], true),
                namcactiveflag = bllBase.Int32(m[StringTable.cast(1218241)]),
                cdivireinvestflag = bllBase.String(m[StringTable.cast(1218270)], true),
                csipflag = bllBase.String(m[StringTable.cast(1218305)], true),
                cstpflag = bllBase.String(m[StringTable.cast(1218322)], true),
                cswpflag = bllBase.String(m[StringTable.cast(1218339)], true),
                cswitchflag = bllBase.String(m[StringTable.cast(1218356)], true),
                csettlementtype = bllBase.String(m[StringTable.cast(1218379)], true),
                camcind = bllBase.String(m[StringTable.cast(1218410)], true),
                nfacevalue = bllBase.Int64(m[StringTable.cast(1218425)]),
                dstartdate = bllBase.DateTime(m[StringTable.cast(996916)]),
                denddate = bllBase.DateTime(m[StringTable.cast(1218446)]),
                cexitloadflag = bllBase.String(m[StringTable.cast(1218463)], true),
                cexitload = bllBase.String(m[StringTable.cast(1218490)], true),
                clockinperflag = bllBase.String(m[StringTable.cast(1218509)], true),
                nlockinperiod = bllBase.Int64(m[StringTable.cast(1218538)]),
                cchannelpartner = bllBase.String(m[StringTable.cast(1218565)], true)
            };
        }

    }
}
