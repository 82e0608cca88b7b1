/*
 * Builds the data behind a stock limit violation report for the current user. GetFirm returns the
 * user's role buttons plus two packed firm lists for the selection screen. getNBFCScripExpo loads
 * violation rows, sorts them and returns them compressed as a list of getStocklLimitViolation,
 * with GetStocklimitData mapping each row. getStocklimitViolationDosFile loads and sorts the same
 * rows, can filter them by a percentage, then prints a text file inside the working folder and
 * returns it zipped. Every data access call is built with the stored user object.
 */
using System;
using BLL;
using System.Data;
using System.IO;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using Model;
namespace BLL
{
    public class bllstocklimitviolation : BllDisposable
    {
        /// <summary>
        /// User context given to every DAL object here; its financial year and company name also go
        /// into the printed report header.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllstocklimitviolation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        public Model.clsZipFile GetFirm(out string[] RoleButton)
        {
            RoleButton = null;
            DataTable dt = null;
            DataTable dtNisp = null;
            bllCommon objbllCommon = new bllCommon();
            List<Model.ListContainer> m_list = new List<Model.ListContainer>();
           
            // Role buttons come from a role check on the Clsreports entry and are handed back
            // through the out parameter.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(CommonVariables.Clsreports, "", "");
            dt = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<GetFirmMaster> fillIRF = bllCommon.FillGetFirmMasterSC(dt);
            // Keeps firms flagged NNBFCFIRM == 1 but drops the user's own firm, compared as the
            // string form of FirmNumber.
            List<GetFirmMaster> SelectedbyIfNBFC = fillIRF.Where(x => x.NNBFCFIRM == 1 && !(x.CUSERFIRMCODE.Equals(Convert.ToString(CurrUserObj.FirmNumber)))).ToList();

            dtNisp = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<GetFirmMaster> fillIRfNisp = bllCommon.FillGetFirmMasterSC(dtNisp);

          
            // Packs the two lists in a fixed order: first the filtered NBFC firms, then the
            // unfiltered firm list.
            m_list = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(SelectedbyIfNBFC, ""), Compressor.ExeByte(fillIRfNisp, "") });
            return Compressor.Execute(m_list, true, false, "");
        }

        public Model.clsZipFile getNBFCScripExpo(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string ctxtNBFCfirmnumber, int tnAscendingorder, string tcOrderwise)
        {
            DataTable dt = new DataTable();
            dt = new DAL.dalstocklimitviolation(CurrUserObj).stocklimitviolation(tcfirmnumber, tdPOAdate, tnIgnorefirm, ctxtNBFCfirmnumber);
           
            // A blank or whitespace order option falls back to an ascending sort by ScripName.
            // Otherwise tnAscendingorder 0 means ascending and any other value means descending.
            // Any order option other than "SCRIPWISE" sorts by ScripName.
            if (!string.IsNullOrWhiteSpace(tcOrderwise))
            {
                if (tnAscendingorder == 0)
                {
                    if (tcOrderwise == "SCRIPWISE")
                    {
                        dt.DefaultView.Sort = "ScripCode" + " ASC";
                    }
                    else
                    {
                        dt.DefaultView.Sort = "ScripName" + " ASC";

                    }
                }
                else
                {
                    if (tcOrderwise == "SCRIPWISE")
                    {
                        dt.DefaultView.Sort = "ScripCode" + " DESC";
                    }
                    else
                    {
                        dt.DefaultView.Sort = "ScripName" + " DESC";

                    }

                }

            }
            else
            {
                dt.DefaultView.Sort = "ScripName";
            }



            // Setting DefaultView.Sort alone leaves Rows in their loaded order, so the view is
            // copied into a new table to make the list follow the sort.
            dt = dt.DefaultView.ToTable();

            List<getStocklLimitViolation> lstNbfcData = GetStocklimitData(dt);
            return Compressor.Execute<List<getStocklLimitViolation>>(lstNbfcData, true, false, "");
        }
        /// <summary>
        /// Maps each row by column name. Every column except nFreePoabvalue must exist, or the
        /// DataRow indexer throws. nFreePoabvalue becomes 0 when that column is absent.
        /// </summary>
        public static List<getStocklLimitViolation> GetStocklimitData(DataTable vDatatable)
        {
            List<getStocklLimitViolation> _lstdo = null;
            _lstdo = vDatatable.Rows.Cast<DataRow>().Select(s => new getStocklLimitViolation
            {
                ScripCode = bllBase.String(s["SCRIP_CD"], true),
                Scripname = bllBase.String(s["ScripName"], true),
                Marginbenefit = bllBase.Double(s["MarginBenefit"]),
                Paidupcapital = bllBase.Double(s["Paidupcapital"]),
                ScripQty = bllBase.Double(s["ScripQty"]),
                PercofholdPUCC = bllBase.Double(s["PercofholdPUCC"]),
                SharesinBen = bllBase.Double(s["SharesinBen"]),
                PercofSharesinBen = bllBase.Double(s["PercofSharesinBen"]),
                SharesinNBFCBen = bllBase.Double(s["SharesinNBFCBen"]),
                PercofSharesinNBFCBen = bllBase.Double(s["PercofSharesinNBFCBen"]),
                POAStock = bllBase.Double(s["POAStock"]),
                nFreePoabvalue = vDatatable.Columns.Contains("nFreePoabvalue") ? bllBase.Double(s["nFreePoabvalue"]) : 0,
                PercPOAStock = bllBase.Double(s["PercPOAStock"]),
                SharesinCollateral = bllBase.Double(s["SharesinCollateral"]),
                PercofCollat = bllBase.Double(s["PercofCollat"]),
                NBFCCollatqty = bllBase.Double(s["NBFCCollatqty"]),
                PerofNBFCCollatqty = bllBase.Double(s["PerofNBFCCollatqty"]),
                TotalStock = bllBase.Double(s["TotalStock"]),
                PercofTotalStock = bllBase.Double(s["PercofTotalStock"]),
            }).ToList();
            return _lstdo;
        }


        public Model.clsZipFile getStocklimitViolationDosFile(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string ctxtNBFCfirmnumber, string ctxtFileName, int tnCopies, string companyname, int tnAscendingorder, string tcOrderwise, double tnTurnoverper, string p_OutputType, string tcPOADate)
        {
            DataTable dt = new DataTable();
            dt = new DAL.dalstocklimitviolation(CurrUserObj).stocklimitviolation(tcfirmnumber, tdPOAdate, tnIgnorefirm, ctxtNBFCfirmnumber);
            // Same sort as getNBFCScripExpo, but with no fallback for a blank order option, which
            // sorts by ScripName.
            if (tnAscendingorder == 0)
            {
                if (tcOrderwise == "SCRIPWISE")
                {
                    dt.DefaultView.Sort = "ScripCode" + " ASC";
                }
                else
                {
                    dt.DefaultView.Sort = "ScripName" + " ASC";

                }
            }
            else
            {
                if (tcOrderwise == "SCRIPWISE")
                {
                    dt.DefaultView.Sort = "ScripCode" + " DESC";
                }
                else
                {
                    dt.DefaultView.Sort = "ScripName" + " DESC";

                }

            }
            dt = dt.DefaultView.ToTable();
            // A positive percentage keeps only rows whose PercOfTotalStock is below it. For
            // example, 25 keeps rows under 25. If no row passes, dt becomes null and the method
            // returns null without printing.
            if (tnTurnoverper > 0)
            {
                DataRow[] rowsToCopy = dt.Select("PercOfTotalStock <" + Convert.ToDouble(tnTurnoverper).ToString() + "");
                if (rowsToCopy.Length != 0)
                {
                    dt = rowsToCopy.CopyToDataTable();
                }
                else
                {
                    dt = null;
                }
            }
            if (dt != null)
            {
                StockLimitViolationDosPrint.Ledger objprint = new StockLimitViolationDosPrint.Ledger();
                objprint.tcReportselect = p_OutputType;
                // ".txt" is appended before the folder check, so the check runs on the final name.
                objprint.tcOutputfile = EnsureWithinWorkingFolder(ctxtFileName + ".txt");
                objprint.tnTotcopies = tnCopies;
                objprint.gcFinancialyear = CurrUserObj.FinancialYear;
                objprint.gcFirmname = CurrUserObj.CompanyName;

                // tnIgnorefirm 1 prints "ALL FIRM" as the header message. Any other value prints
                // the firm number passed in.
                if (tnIgnorefirm == 1)
                {
                    objprint.tcSpecialmessage = "ALL FIRM";
                }
                else
                {
                    objprint.tcSpecialmessage = tcfirmnumber;
                }
                // The body must be printed before zipping, since the zip reads the output file
                // that PrintBody writes.
                objprint.PrintBody(dt, tcPOADate);
                return ServerZip.fnZipData(objprint.tcOutputfile);
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Resolves the name against the current directory and requires the result to start with
        /// that directory plus a trailing separator. The separator stops a sibling such as "work2"
        /// from matching "work". The check ignores case. For example, "..\out.txt" resolves outside
        /// and throws. The name is returned as given, not as the full path.
        /// </summary>
        private static string EnsureWithinWorkingFolder(string fileName)
        {
            string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(fileName);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The output file must lie within the working folder.", "ctxtFileName");
            }
            return fileName;
        }
    }
}
