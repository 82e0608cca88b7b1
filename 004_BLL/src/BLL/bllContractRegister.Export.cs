/*
 * Turns the contract register read through the data layer into downloadable export files and
 * returns them zipped. The option string picks the export: it can hold "Vehicle Data", "Excel",
 * "Depot Data" and "CSV". Each export takes the register rows and may filter them by MvNo prefix
 * and the Fixed flag. It then adds and fills derived columns, moves the wanted columns to a fixed
 * order, and drops the columns it does not export. The finished table goes to the Excel generator,
 * or is written by hand as a semicolon-separated CSV. Every written file path is collected in one
 * list and zipped when the export returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolvoRa.bll.Helper;
using DAL;
using Model;
using System.Data;
using System.IO;

namespace BLL
{
    public partial class bllContractRegister : BllDisposable
    {
        /// <summary>
        /// Returns a list with at most one zip, or an empty list when no branch matches. Branches
        /// are tested in order: vehicle Excel, then vehicle plus depot Excel, then vehicle CSV.
        /// Vehicle Excel without "Depot Data" returns at once. With "Depot Data" it falls through,
        /// so the depot file joins the same zip. The CSV branch is reached only when the option
        /// holds "Vehicle Data" and "CSV" but neither "Excel" nor "Depot Data". Matching is
        /// case-sensitive String.Contains.
        /// </summary>
        public List<Model.clsZipFile> ContractregisterExport(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            // Collects the paths of every file written during this call, so a vehicle-then-depot
            // run zips both workbooks together.
            List<string> lcFile = new List<string>();
            // Holds the result; it stays empty when no branch runs.
            List<clsZipFile> llZip = new List<clsZipFile>();

            DataTable ldtData = new DataTable();
            dalContractRegister ldalData = new dalContractRegister(CurrUserObj);
            // Loads the whole register for the date range; the option text and both flags are
            // passed through unchanged, so the branches below work on whatever rows and columns
            // the data layer returns.
            ldtData = new DAL.dalContractRegister(CurrUserObj).Contractregister(tdStartdate, tdEnddate, tcOptiontyp, tlOntheflycalculation, tlInteroperability);
            ldalData.Dispose(); ldalData = null;

            // Vehicle Excel export: rows whose MvNo starts with "LD" (case-insensitive) and whose
            // Fixed value is "N".
            if (tcOptiontyp.Contains("Vehicle Data") && tcOptiontyp.Contains("Excel"))
            {
                // Substring(0, 2) throws for an MvNo shorter than two characters, and
                // CopyToDataTable throws InvalidOperationException when no row matches, so an
                // empty selection raises instead of producing an empty workbook.
                DataTable ldtDataVeh = ldtData.AsEnumerable().Where(r => ((r["MvNo"].ToString().Substring(0, 2).ToUpper().Trim() == "LD") && ((r["Fixed"].ToString().Trim() == "N")))).CopyToDataTable();

                // Resolves the vehicle download folder; removing "~/" turns an
                // application-root-relative path into a plain relative one before it is handed to
                // the generator.
                string lcOutputPath = bllBase.getDownloadPath("/MelriDor/ContractRegister/Portal/Vehicle/");
                lcOutputPath = lcOutputPath.Replace("~/", "");
                // Name passed to the generator: "FII-" followed by the current four-digit year,
                // taken from the server clock at export time.
                string lcConName = "FII-" + System.DateTime.Now.Year.ToString();
                //Kilometre Rate
                ldtDataVeh.Columns.Add("KilometreRate", typeof(int));
                //Kilometre Height Surplus %
                DataColumn licKilometreSurplus = ldtDataVeh.Columns.Add("KilometreSurplus", typeof(int));
                //Kilometre Cyclus Compensation
                DataColumn licKilometrePerCyclusCompensation = ldtDataVeh.Columns.Add("KilometrePerCyclusCompensation", typeof(int));
                //KM Compensation Rate
                DataColumn licKilometreCompensationRate = ldtDataVeh.Columns.Add("KilometreCompensationRate", typeof(int));
                //Pallet Switchover
                DataColumn licPalletSwitchover = ldtDataVeh.Columns.Add("PalletSwitchover", typeof(int));
                //Minimum Charge per day
                ldtDataVeh.Columns.Add("MinimumChargePerDay", typeof(int));
                //Swiftness
                DataColumn licSwiftness = ldtDataVeh.Columns.Add("Swiftness", typeof(int));
                //Open Air
                DataColumn licOpenAir = ldtDataVeh.Columns.Add("OpenAir", typeof(int));
                //Kilometres / Cyclus
                ldtDataVeh.Columns.Add("KilometrePerCyclus", typeof(int));
                //Relative Humidity
                DataColumn licRelativeHumidity = ldtDataVeh.Columns.Add("RelativeHumidity", typeof(char));
                //Hand Loading
                ldtDataVeh.Columns.Add("HandLoading", typeof(char));
                //Restuff. Pallets release / deliv.
                DataColumn licRestuffReleaseDeliveryPallet = ldtDataVeh.Columns.Add("RestuffReleaseDelivery", typeof(char));
                //ContractID
                DataColumn licContractID = new DataColumn("ContractID", typeof(string));
                // A value longer than 70 characters makes DataColumn reject the assignment with an
                // ArgumentException, so MvNo values copied below must fit.
                licContractID.MaxLength = 70;
                ldtDataVeh.Columns.Add(licContractID);
                //Flu_ExternalCode
                DataColumn licFlu_ExternalCode = new DataColumn("ExtV_Code", typeof(string));
                // CarID values copied below must fit in 10 characters for the same reason.
                licFlu_ExternalCode.MaxLength = 10;
                ldtDataVeh.Columns.Add(licFlu_ExternalCode);

                int liRowCount = 0;
                foreach (DataRow dr in ldtDataVeh.Rows)
                {
                    //ContractID
                    ldtDataVeh.Rows[liRowCount]["ContractID"] = Convert.ToString(ldtDataVeh.Rows[liRowCount]["MvNo"]);
                    //Kilometres / Cyclus
                    ldtDataVeh.Rows[liRowCount]["KilometrePerCyclus"] = (Convert.ToDouble(ldtDataVeh.Rows[liRowCount]["EURKMEmpty"]) + Convert.ToDouble(ldtDataVeh.Rows[liRowCount]["EURSAHEmpty"]) + Convert.ToDouble(ldtDataVeh.Rows[liRowCount]["EURKMLoaded"]) + Convert.ToDouble(ldtDataVeh.Rows[liRowCount]["EURSAHLoaded"]));
                    //Flu_ExternalCode
                    ldtDataVeh.Rows[liRowCount]["ExtV_Code"] = Convert.ToString(ldtDataVeh.Rows[liRowCount]["CarID"]);
                    // Advancing the index last keeps it aligned with the enumerated row for the
                    // next pass.
                    liRowCount = liRowCount + 1;
                }


                // Commits the filled values so every row is in the Unchanged state before the
                // column layout is reshaped and the table copied.
                ldtDataVeh.AcceptChanges();
                // Fixes the workbook's column order. Each SetOrdinal moves one column and shifts
                // the others, so the calls run from position 0 upward and the final order matches
                // the list. Columns not named here end up after position 36. A name missing from
                // the table yields a null column and throws. EXV_Code and ExtV_Code are distinct
                // columns.
                ldtDataVeh.Columns["ExtD_Code"].SetOrdinal(0);
                ldtDataVeh.Columns["EXV_Code"].SetOrdinal(1);
                ldtDataVeh.Columns["Fixed"].SetOrdinal(2);
                ldtDataVeh.Columns["Description"].SetOrdinal(3);
                ldtDataVeh.Columns["MvNo"].SetOrdinal(4);
                ldtDataVeh.Columns["Speed"].SetOrdinal(5);
                ldtDataVeh.Columns["Day_Value"].SetOrdinal(6);
                ldtDataVeh.Columns["Start_Date"].SetOrdinal(7);
                ldtDataVeh.Columns["Stop_Date"].SetOrdinal(8);
                ldtDataVeh.Columns["TachoReg"].SetOrdinal(9);
                ldtDataVeh.Columns["KilometreRate"].SetOrdinal(10);
                ldtDataVeh.Columns["KilometreSurplus"].SetOrdinal(11);
                ldtDataVeh.Columns["KilometrePerCyclusCompensation"].SetOrdinal(12);
                ldtDataVeh.Columns["KilometreCompensationRate"].SetOrdinal(13);
                ldtDataVeh.Columns["PalletSwitchover"].SetOrdinal(14);
                ldtDataVeh.Columns["MinimumChargePerDay"].SetOrdinal(15);
                ldtDataVeh.Columns["Swiftness"].SetOrdinal(16);
                ldtDataVeh.Columns["OpenAir"].SetOrdinal(17);
                ldtDataVeh.Columns["CarID"].SetOrdinal(18);
                ldtDataVeh.Columns["TarifDepot"].SetOrdinal(19);
                ldtDataVeh.Columns["controlled"].SetOrdinal(20);
                ldtDataVeh.Columns["AccumBase"].SetOrdinal(21);
                // The derived cycle total sits at position 22, between AccumBase and DayInv.
                ldtDataVeh.Columns["KilometrePerCyclus"].SetOrdinal(22);
                ldtDataVeh.Columns["DayInv"].SetOrdinal(23);
                ldtDataVeh.Columns["ToerAmount"].SetOrdinal(24);
                ldtDataVeh.Columns["ContractID"].SetOrdinal(25);
                ldtDataVeh.Columns["RelativeHumidity"].SetOrdinal(26);
                ldtDataVeh.Columns["ZCode"].SetOrdinal(27);
                ldtDataVeh.Columns["IDIC"].SetOrdinal(28);
                ldtDataVeh.Columns["HandLoading"].SetOrdinal(29);
                ldtDataVeh.Columns["RestuffReleaseDelivery"].SetOrdinal(30);
                ldtDataVeh.Columns["Comment"].SetOrdinal(31);
                ldtDataVeh.Columns["ExtV_Code"].SetOrdinal(32);
                ldtDataVeh.Columns["EUFR_Code"].SetOrdinal(33);
                ldtDataVeh.Columns["TransComb"].SetOrdinal(34);
                ldtDataVeh.Columns["CostPlace"].SetOrdinal(35);
                ldtDataVeh.Columns["SpecCostCent"].SetOrdinal(36);

                // Drops the columns that stay out of the vehicle workbook. The four EUR*Empty and
                // EUR*Loaded inputs are removed only here, after the loop above has read them.
                // Moving these removals above the loop would make the sum fail. Removing a name
                // that does not exist throws ArgumentException.
                ldtDataVeh.Columns.Remove("DayRate");
                ldtDataVeh.Columns.Remove("EURKMDepr");
                ldtDataVeh.Columns.Remove("KMDepr");
                ldtDataVeh.Columns.Remove("NoServ");
                ldtDataVeh.Columns.Remove("EURKMServ");
                ldtDataVeh.Columns.Remove("KMServ");
                ldtDataVeh.Columns.Remove("KMLoaded");
                ldtDataVeh.Columns.Remove("KMEmpty");
                ldtDataVeh.Columns.Remove("EURKMEmpty");
                ldtDataVeh.Columns.Remove("EURSAHEmpty");
                ldtDataVeh.Columns.Remove("EURKMLoaded");
                ldtDataVeh.Columns.Remove("EURSAHLoaded");
                ldtDataVeh.Columns.Remove("SAHEmpty");
                ldtDataVeh.Columns.Remove("SAHLoaded");
                ldtDataVeh.Columns.Remove("EURDayRate");
                ldtDataVeh.Columns.Remove("BaseKMComp");
                ldtDataVeh.Columns.Remove("SurchgSAH");
                ldtDataVeh.Columns.Remove("AmoGravFork");
                ldtDataVeh.Columns.Remove("AmoGravAccum");
                ldtDataVeh.Columns.Remove("ForEurlainSmall");
                ldtDataVeh.Columns.Remove("ForEurlainBig");
                ldtDataVeh.Columns.Remove("KmCompRate");
                ldtDataVeh.Columns.Remove("EURLAbour");
                ldtDataVeh.Columns.Remove("Abour");
                ldtDataVeh.Columns.Remove("MinDayRate");
                ldtDataVeh.Columns.Remove("SubZone");
                ldtDataVeh.Columns.Remove("PallCons");
                ldtDataVeh.Columns.Remove("PallRet");
                ldtDataVeh.Columns.Remove("AmoGravForkHigh");
                ldtDataVeh.Columns.Remove("MinVehicle");
                ldtDataVeh.Columns.Remove("KMDeprServ");
                ldtDataVeh.Columns.Remove("ConfirmRemark");
                ldtDataVeh.Columns.Remove("Flu_ExtAddress");
                ldtDataVeh.Columns.Remove("NewGarage");
                ldtDataVeh.Columns.Remove("OnlyMon");
                ldtDataVeh.Columns.Remove("AmoGravEffGF");
                ldtDataVeh.Columns.Remove("AmoGravEffGA");
                ldtDataVeh.Columns.Remove("FuelFix");
                ldtDataVeh.Columns.Remove("FuelSMass");
                ldtDataVeh.Columns.Remove("ModifiedOn");
                ldtDataVeh.Columns.Remove("HandLoadingPerc");
                ldtDataVeh.Columns.Remove("HandLoadingExplanation");
                ldtDataVeh.Columns.Remove("AmoBat");
                ldtDataVeh.Columns.Remove("LevelOfStackingGF");
                ldtDataVeh.Columns.Remove("AmoGF");
                ldtDataVeh.Columns.Remove("AmoGA");
                ldtDataVeh.Columns.Remove("LevelOfStackingCF");
                ldtDataVeh.Columns.Remove("UpTo120CmForKlark");
                ldtDataVeh.Columns.Remove("From121to150CmForDIV");
                ldtDataVeh.Columns.Remove("FuelSurcharge");
                ldtDataVeh.Columns.Remove("FuelTankAlsoUsableInSpain");
                ldtDataVeh.Columns.Remove("PickUpEmptyPallets");
                ldtDataVeh.Columns.Remove("EL_Admin");
                ldtDataVeh.Columns.Remove("EL_PalletType");
                ldtDataVeh.Columns.Remove("EL_PalletFormat");
                ldtDataVeh.Columns.Remove("EL_PalletPriceCus");

                // The generator takes a DataSet, so a copy of the shaped table is wrapped in a new
                // one.
                DataSet llData = new DataSet();
                llData.Tables.Add(ldtDataVeh.Copy());

                List<string> llpubExcelCols = new List<string>();

                // Writes the workbook to lcOutputPath; the other arguments are passed as fixed
                // values and the column list is empty.
                bool llpubexcel = new SolvoRa.bll.Helper.ExcelGenerator().CreateFII(lcOutputPath, llData, false, lcConName, llpubExcelCols, null, true, 0, false);
                // The path is recorded so it is included in whichever zip this call returns.
                lcFile.Add(lcOutputPath);

                // Without "Depot Data" the export ends here with a zip holding only the vehicle
                // workbook.
                if (!tcOptiontyp.Contains("Depot Data"))
                {
                    // Packs every collected path into one zip under the name bllBase.getFileName
                    // supplies.
                    llZip.Add(Compressor.createZip(bllBase.getFileName(), lcFile.ToArray()));
                    return llZip;
                }
            }
            // Depot Excel export. It runs after the vehicle branch when both were requested, and
            // runs alone when "Vehicle Data" and "Depot Data" appear without "Excel".
            if (tcOptiontyp.Contains("Vehicle Data") && tcOptiontyp.Contains("Depot Data"))
            {
                // Same MvNo "LD" filter as the vehicle export, but with Fixed equal to "Y", so the
                // two workbooks split the LD rows. Short MvNo values and an empty match throw here
                // as well.
                DataTable ldtDataDep = ldtData.AsEnumerable().Where(r => ((r["MvNo"].ToString().Substring(0, 2).ToUpper().Trim() == "LD") && (r["Fixed"].ToString().Trim() == "Y"))).CopyToDataTable();

                // Writes to the depot folder under the "DEP-" name plus the current year, so it
                // does not overwrite the vehicle workbook.
                string lcOutputPath = bllBase.getDownloadPath("/MelriDor/ContractRegister/Portal/Depot/");
                lcOutputPath = lcOutputPath.Replace("~/", "");
                string lcConName = "DEP-" + System.DateTime.Now.Year.ToString();
                //Kilometre Rate
                DataColumn licKilometreRate = ldtDataDep.Columns.Add("KilometreRate", typeof(int));
                //Kilometre Height Surplus %
                ldtDataDep.Columns.Add("KilometreSurplus", typeof(int));
                //Kilometre Cyclus Compensation
                DataColumn licKilometrePerCyclusCompensation = ldtDataDep.Columns.Add("KilometrePerCyclusCompensation", typeof(int));
                //KM Compensation Rate
                DataColumn licKilometreCompensationRate = ldtDataDep.Columns.Add("KilometreCompensationRate", typeof(int));
                //Maximum Km per day
                DataColumn licMaximumKmDay = ldtDataDep.Columns.Add("MaximumKmDay", typeof(int));
                //Open Air
                DataColumn licOpenAir = ldtDataDep.Columns.Add("OpenAir", typeof(int));
                //Maximum Km per week
                DataColumn licMaximumKmWeek = ldtDataDep.Columns.Add("MaximumKmWeek", typeof(int));
                //Maximum Km per month
                ldtDataDep.Columns.Add("MaximumKmMonth", typeof(int));
                //FR_RBA
                DataColumn licFR_RBA = ldtDataDep.Columns.Add("FR_RBA", typeof(char));
                //Pallet Numbering in Transfer
                DataColumn licPalletExchange = ldtDataDep.Columns.Add("PalletExchange", typeof(char));
                //Tachograph Registration
                ldtDataDep.Columns.Add("TachographRegistration", typeof(char));
                //Forklift 120 cm
                ldtDataDep.Columns.Add("Forklift120Cm", typeof(char));
                //Forklift different
                ldtDataDep.Columns.Add("ForkliftDifferent", typeof(char));
                //PallDefTot
                DataColumn licPallDefTot = ldtDataDep.Columns.Add("PallDefTot", typeof(int));
                //ContractID
                DataColumn licContractID = new DataColumn("ContractID", typeof(string));
                // Same 70-character limit as the vehicle export; a longer MvNo makes the
                // assignment throw.
                licContractID.MaxLength = 70;
                ldtDataDep.Columns.Add(licContractID);
                //Flu_ExternalCode
                DataColumn licFlu_ExternalCode = new DataColumn("ExtV_Code", typeof(string));
                // CarID values longer than 10 characters are rejected on assignment.
                licFlu_ExternalCode.MaxLength = 10;
                ldtDataDep.Columns.Add(licFlu_ExternalCode);

                // Fills only ContractID from MvNo and ExtV_Code from CarID. The other added depot
                // columns (the maximum-km, pallet, forklift, tachograph and FR_RBA fields) are
                // left DBNull in every row.
                int liRowCount = 0;
                foreach (DataRow dr in ldtDataDep.Rows)
                {
                    //ContractID
                    ldtDataDep.Rows[liRowCount]["ContractID"] = Convert.ToString(ldtDataDep.Rows[liRowCount]["MvNo"]);
                    //ExtV_Code
                    ldtDataDep.Rows[liRowCount]["ExtV_Code"] = Convert.ToString(ldtDataDep.Rows[liRowCount]["CarID"]);

                    // Keeps the index aligned with the row the foreach is on.
                    liRowCount = liRowCount + 1;
                }
                // Commits the filled values before the depot columns are reordered.
                ldtDataDep.AcceptChanges();
                // Depot column order, built from position 0 upward like the vehicle layout. Unlike
                // the vehicle export it keeps PallRet, MinDayRate and SubZone, and places the new
                // depot-only columns among them.
                ldtDataDep.Columns["ExtD_Code"].SetOrdinal(0);
                ldtDataDep.Columns["EXV_Code"].SetOrdinal(1);
                ldtDataDep.Columns["Fixed"].SetOrdinal(2);
                ldtDataDep.Columns["Description"].SetOrdinal(3);
                ldtDataDep.Columns["MvNo"].SetOrdinal(4);
                ldtDataDep.Columns["Speed"].SetOrdinal(5);
                ldtDataDep.Columns["Day_Value"].SetOrdinal(6);
                ldtDataDep.Columns["Start_Date"].SetOrdinal(7);
                ldtDataDep.Columns["Stop_Date"].SetOrdinal(8);
                ldtDataDep.Columns["TachoReg"].SetOrdinal(9);
                ldtDataDep.Columns["KilometreRate"].SetOrdinal(10);
                ldtDataDep.Columns["KilometreSurplus"].SetOrdinal(11);
                ldtDataDep.Columns["KilometrePerCyclusCompensation"].SetOrdinal(12);
                ldtDataDep.Columns["KilometreCompensationRate"].SetOrdinal(13);
                ldtDataDep.Columns["MaximumKmDay"].SetOrdinal(14);
                ldtDataDep.Columns["OpenAir"].SetOrdinal(15);
                ldtDataDep.Columns["CarID"].SetOrdinal(16);
                ldtDataDep.Columns["MaximumKmWeek"].SetOrdinal(17);
                ldtDataDep.Columns["MaximumKmMonth"].SetOrdinal(18);
                ldtDataDep.Columns["TarifDepot"].SetOrdinal(19);
                ldtDataDep.Columns["FR_RBA"].SetOrdinal(20);
                ldtDataDep.Columns["PalletExchange"].SetOrdinal(21);
                ldtDataDep.Columns["PallRet"].SetOrdinal(22);
                ldtDataDep.Columns["TachographRegistration"].SetOrdinal(23);
                ldtDataDep.Columns["MinDayRate"].SetOrdinal(24);
                ldtDataDep.Columns["controlled"].SetOrdinal(25);
                ldtDataDep.Columns["AccumBase"].SetOrdinal(26);
                ldtDataDep.Columns["ToerAmount"].SetOrdinal(27);
                ldtDataDep.Columns["ContractID"].SetOrdinal(28);
                ldtDataDep.Columns["ZCode"].SetOrdinal(29);
                ldtDataDep.Columns["Forklift120Cm"].SetOrdinal(30);
                ldtDataDep.Columns["ForkliftDifferent"].SetOrdinal(31);
                ldtDataDep.Columns["SubZone"].SetOrdinal(32);
                ldtDataDep.Columns["PallDefTot"].SetOrdinal(33);
                ldtDataDep.Columns["Comment"].SetOrdinal(34);
                ldtDataDep.Columns["ExtV_Code"].SetOrdinal(35);
                ldtDataDep.Columns["DayInv"].SetOrdinal(36);
                ldtDataDep.Columns["EUFR_Code"].SetOrdinal(37);
                ldtDataDep.Columns["SpecCostCent"].SetOrdinal(38);
                ldtDataDep.Columns["TransComb"].SetOrdinal(39);
                ldtDataDep.Columns["CostPlace"].SetOrdinal(40);
                ldtDataDep.Columns["KMServ"].SetOrdinal(41);
                // Drops the depot exclusions. IDIC is removed here although the vehicle workbook
                // keeps it, and PallRet, MinDayRate and SubZone stay because the depot layout
                // above uses them.
                ldtDataDep.Columns.Remove("DayRate");
                ldtDataDep.Columns.Remove("EURKMDepr");
                ldtDataDep.Columns.Remove("IDIC");
                ldtDataDep.Columns.Remove("KMDepr");
                ldtDataDep.Columns.Remove("EURKMServ");
                ldtDataDep.Columns.Remove("NoServ");
                ldtDataDep.Columns.Remove("KMServ");
                ldtDataDep.Columns.Remove("KMLoaded");
                ldtDataDep.Columns.Remove("KMEmpty");
                ldtDataDep.Columns.Remove("EURKMEmpty");
                ldtDataDep.Columns.Remove("EURSAHEmpty");
                ldtDataDep.Columns.Remove("EURKMLoaded");
                ldtDataDep.Columns.Remove("EURSAHLoaded");
                ldtDataDep.Columns.Remove("SAHLoaded");
                ldtDataDep.Columns.Remove("EURDayRate");
                ldtDataDep.Columns.Remove("BaseKMComp");
                ldtDataDep.Columns.Remove("SurchgSAH");
                ldtDataDep.Columns.Remove("AmoGravFork");
                ldtDataDep.Columns.Remove("AmoGravAccum");
                ldtDataDep.Columns.Remove("ForEurlainSmall");
                ldtDataDep.Columns.Remove("ForEurlainBig");
                ldtDataDep.Columns.Remove("KmCompRate");
                ldtDataDep.Columns.Remove("EURLAbour");
                ldtDataDep.Columns.Remove("Abour");
                ldtDataDep.Columns.Remove("PallCons");
                ldtDataDep.Columns.Remove("AmoGravForkHigh");
                ldtDataDep.Columns.Remove("MinVehicle");
                ldtDataDep.Columns.Remove("KMDeprServ");
                ldtDataDep.Columns.Remove("ConfirmRemark");
                ldtDataDep.Columns.Remove("Flu_ExtAddress");
                ldtDataDep.Columns.Remove("FuelTankAlsoUsableInSpain");
                ldtDataDep.Columns.Remove("NewGarage");
                ldtDataDep.Columns.Remove("OnlyMon");
                ldtDataDep.Columns.Remove("AmoGravEffGF");
                ldtDataDep.Columns.Remove("AmoGravEffGA");
                ldtDataDep.Columns.Remove("FuelFix");
                ldtDataDep.Columns.Remove("FuelSMass");
                ldtDataDep.Columns.Remove("ModifiedOn");
                ldtDataDep.Columns.Remove("HandLoadingPerc");
                ldtDataDep.Columns.Remove("HandLoadingExplanation");
                ldtDataDep.Columns.Remove("AmoBat");
                ldtDataDep.Columns.Remove("LevelOfStackingGF");
                ldtDataDep.Columns.Remove("AmoGF");
                ldtDataDep.Columns.Remove("AmoGA");
                ldtDataDep.Columns.Remove("LevelOfStackingCF");
                ldtDataDep.Columns.Remove("UpTo120CmForKlark");
                ldtDataDep.Columns.Remove("From121to150CmForDIV");
                ldtDataDep.Columns.Remove("FuelSurcharge");
                ldtDataDep.Columns.Remove("SAHEmpty");
                ldtDataDep.Columns.Remove("PickUpEmptyPallets");
                ldtDataDep.Columns.Remove("EL_Admin");
                ldtDataDep.Columns.Remove("EL_PalletType");
                ldtDataDep.Columns.Remove("EL_PalletFormat");
                ldtDataDep.Columns.Remove("EL_PalletPriceCus");

                // The generator receives a DataSet that wraps a copy of the finished depot table.
                DataSet llData = new DataSet();
                llData.Tables.Add(ldtDataDep.Copy());

                List<string> llpubExcelCols = new List<string>();
                // Writes the depot workbook with the same fixed generator arguments as the vehicle
                // export.
                bool llpubexcel = new SolvoRa.bll.Helper.ExcelGenerator().CreateFII(lcOutputPath, llData, false, lcConName, llpubExcelCols, null, true, 0, false);
                lcFile.Add(lcOutputPath);

                // Zips whatever paths were collected: both workbooks after a vehicle Excel run,
                // otherwise only the depot one.
                llZip.Add(Compressor.createZip(bllBase.getFileName(), lcFile.ToArray()));
                return llZip;
            }
            // Vehicle CSV export over all register rows, with no MvNo or Fixed filter.
            if (tcOptiontyp.Contains("Vehicle Data") && tcOptiontyp.Contains("CSV"))
            {
                // Builds an eight-character stamp from characters 6–9, 3–4 and 0–1 of the start
                // date's string form. This gives year, month and day only when the current culture
                // writes dates as two-digit day, two-digit month and four-digit year. The stamp
                // appears twice in the file name and is the CSV's first line.
                string lcMonth = Convert.ToString(tdStartdate).Substring(6, 4) + Convert.ToString(tdStartdate).Substring(3, 2) + Convert.ToString(tdStartdate).Substring(0, 2);
                // ldtDataComb refers to the same table as ldtData, so the columns added and
                // removed below change the loaded register itself.
                DataTable ldtDataComb = ldtData;

                //date formate yyymmdd
                string lcOutputPathCSV = bllBase.getDownloadPath("/MelriDor/ContractRegister/Portal/SFL_FII_LDHN_VOL_" + lcMonth + "_" + lcMonth + ".csv");
                // Strips "~/" so the path can be passed straight to File.WriteAllText.
                lcOutputPathCSV = lcOutputPathCSV.Replace("~/", "");

                //Surcharge
                DataColumn licSurcharge = new DataColumn("VALUE_01", typeof(string));
                // VALUE_01 and VALUE_02 carry fixed marker strings set for every row below; the
                // 15-character limit fits "C" and "SFL_FII_LDHN".
                licSurcharge.MaxLength = 15;
                ldtDataComb.Columns.Add(licSurcharge);
                //Base
                DataColumn licBase = new DataColumn("VALUE_02", typeof(string));
                licBase.MaxLength = 15;
                ldtDataComb.Columns.Add(licBase);
                //VEH_CAPA_AMT
                DataColumn licVEH_CAPA_AMT = new DataColumn("VEH_CAPA_AMT", typeof(decimal));
                licBase.MaxLength = 30;
                ldtDataComb.Columns.Add(licVEH_CAPA_AMT);
                //Flu_ExtD_Code
                DataColumn licFlu_ExtD_Code = new DataColumn("LOCATION_ID", typeof(string));
                // The 10-character limit matches the loop below, which cuts SubZone to at most 10
                // characters before storing it here.
                licFlu_ExtD_Code.MaxLength = 10;
                ldtDataComb.Columns.Add(licFlu_ExtD_Code);
                int liRowCount = 0;
                // Per row it sets the two fixed markers and computes VEH_CAPA_AMT. Speed "Normal"
                // becomes "0" and "Slow" becomes "1". For MinVehicle "Truck", a blank MinDayRate
                // becomes "1000". A controlled value of "F" in any case becomes "0". A non-blank
                // SubZone goes to LOCATION_ID, and AmoGravForkHigh is recoded. Values that match
                // none of these tests stay as loaded.
                foreach (DataRow dr in ldtDataComb.Rows)
                {
                    //Surcharge
                    ldtDataComb.Rows[liRowCount]["VALUE_01"] = "C";
                    //Base
                    ldtDataComb.Rows[liRowCount]["VALUE_02"] = "SFL_FII_LDHN";
                    Double ldOdoMeter = Convert.ToDouble(ldtDataComb.Rows[liRowCount]["KMDeprServ"]);
                    // Day_Value divided by KMDeprServ, rounded to four decimals, or 0 when the
                    // divisor is 0 so there is no division by zero. Example: 150 / 400 = 0.375.
                    // 100 / 3 = 33.3333.
                    double loDivRes = ldOdoMeter == 0 ? 0 : Math.Round(Convert.ToDouble(ldtDataComb.Rows[liRowCount]["Day_Value"]) / Convert.ToDouble(ldOdoMeter),4);
                    ldtDataComb.Rows[liRowCount]["VEH_CAPA_AMT"] = loDivRes;
                    
                    //Swiftness
                    if (Convert.ToString(ldtDataComb.Rows[liRowCount]["Speed"]).Trim() == "Normal") ldtDataComb.Rows[liRowCount]["Speed"] = "0";
                    // The two speed mappings are written as separate ifs and compare the trimmed
                    // text exactly, so only "Normal" and "Slow" are rewritten.
                    if (Convert.ToString(ldtDataComb.Rows[liRowCount]["Speed"]).Trim() == "Slow") ldtDataComb.Rows[liRowCount]["Speed"] = "1";
                    //Minimum Charge per day
                    if (Convert.ToString(ldtDataComb.Rows[liRowCount]["MinVehicle"]).Trim() == "Truck") if (string.IsNullOrWhiteSpace(Convert.ToString(ldtDataComb.Rows[liRowCount]["MinDayRate"])))
                            ldtDataComb.Rows[liRowCount]["MinDayRate"] = "1000";
                    //Flu_Controlled
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(ldtDataComb.Rows[liRowCount]["controlled"])) && Convert.ToString(ldtDataComb.Rows[liRowCount]["controlled"]).ToUpper().Trim() == "F")
                        ldtDataComb.Rows[liRowCount]["controlled"] = "0";
                    //Flu_ExtD_Code
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(ldtDataComb.Rows[liRowCount]["SubZone"])))
                        ldtDataComb.Rows[liRowCount]["LOCATION_ID"] = Convert.ToString(ldtDataComb.Rows[liRowCount]["SubZone"]).Substring(0, Math.Min(10, Convert.ToString(ldtDataComb.Rows[liRowCount]["SubZone"]).Length));
                    //AmoGravForkHigh
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"])) && Convert.ToString(ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"]).ToUpper().Trim() == "EXCEPT KLARK")
                        ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"] = "1";
                    // Compared after trimming and upper-casing: "Except Klark" in any case becomes
                    // "1", "Also Klark" becomes "2", anything else is kept.
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"])) && Convert.ToString(ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"]).ToUpper().Trim() == "ALSO KLARK")
                        ldtDataComb.Rows[liRowCount]["AmoGravForkHigh"] = "2";
                    // Moves the index on in step with the foreach.
                    liRowCount = liRowCount + 1;
                }

                // Commits the row edits before the CSV layout is built.
                ldtDataComb.AcceptChanges();
                // Fixes the first sixteen CSV fields in this order; every remaining column follows
                // them. PROP_PACK_ID and EL_PalletType must be present in the loaded data, since a
                // missing name throws here.
                ldtDataComb.Columns["EL_PalletType"].SetOrdinal(0);
                ldtDataComb.Columns["VALUE_01"].SetOrdinal(1);
                ldtDataComb.Columns["VALUE_02"].SetOrdinal(2);
                ldtDataComb.Columns["Speed"].SetOrdinal(3);
                ldtDataComb.Columns["MinDayRate"].SetOrdinal(4);
                ldtDataComb.Columns["PROP_PACK_ID"].SetOrdinal(5);
                ldtDataComb.Columns["controlled"].SetOrdinal(6);
                ldtDataComb.Columns["LOCATION_ID"].SetOrdinal(7);
                ldtDataComb.Columns["PallRet"].SetOrdinal(8);
                ldtDataComb.Columns["AmoGravForkHigh"].SetOrdinal(9);
                ldtDataComb.Columns["Day_Value"].SetOrdinal(10);
                ldtDataComb.Columns["Start_Date"].SetOrdinal(11);
                ldtDataComb.Columns["Comment"].SetOrdinal(12);
                ldtDataComb.Columns["MinVehicle"].SetOrdinal(13);
                ldtDataComb.Columns["MvNo"].SetOrdinal(14);
                ldtDataComb.Columns["VEH_CAPA_AMT"].SetOrdinal(15);

                // Removes every column that is not a CSV field. What remains after this list, in
                // ordinal order, is exactly the field sequence of each data line.
                ldtDataComb.Columns.Remove("Description");
                ldtDataComb.Columns.Remove("DayRate");
                ldtDataComb.Columns.Remove("Fixed");
                ldtDataComb.Columns.Remove("EURKMDepr");
                ldtDataComb.Columns.Remove("IDIC");
                ldtDataComb.Columns.Remove("CarID");
                ldtDataComb.Columns.Remove("KMDepr");
                ldtDataComb.Columns.Remove("Stop_Date");
                ldtDataComb.Columns.Remove("EURKMServ");
                ldtDataComb.Columns.Remove("AccumBase");
                ldtDataComb.Columns.Remove("DayInv");
                ldtDataComb.Columns.Remove("TachoReg");
                ldtDataComb.Columns.Remove("NoServ");
                ldtDataComb.Columns.Remove("TarifDepot");
                ldtDataComb.Columns.Remove("KMServ");
                ldtDataComb.Columns.Remove("KMLoaded");
                ldtDataComb.Columns.Remove("KMEmpty");
                ldtDataComb.Columns.Remove("EURKMEmpty");
                ldtDataComb.Columns.Remove("EURSAHEmpty");
                ldtDataComb.Columns.Remove("EURKMLoaded");
                ldtDataComb.Columns.Remove("EURSAHLoaded");
                ldtDataComb.Columns.Remove("SAHEmpty");
                ldtDataComb.Columns.Remove("EUFR_Code");
                ldtDataComb.Columns.Remove("TransComb");
                ldtDataComb.Columns.Remove("ToerAmount");
                ldtDataComb.Columns.Remove("SAHLoaded");
                ldtDataComb.Columns.Remove("EURDayRate");
                ldtDataComb.Columns.Remove("BaseKMComp");
                ldtDataComb.Columns.Remove("SurchgSAH");
                ldtDataComb.Columns.Remove("AmoGravFork");
                ldtDataComb.Columns.Remove("AmoGravAccum");
                ldtDataComb.Columns.Remove("ForEurlainSmall");
                ldtDataComb.Columns.Remove("ForEurlainBig");
                ldtDataComb.Columns.Remove("KmCompRate");
                ldtDataComb.Columns.Remove("EURLAbour");
                ldtDataComb.Columns.Remove("Abour");
                ldtDataComb.Columns.Remove("PallCons");
                ldtDataComb.Columns.Remove("ExtD_Code");
                ldtDataComb.Columns.Remove("KMDeprServ");
                ldtDataComb.Columns.Remove("ConfirmRemark");
                ldtDataComb.Columns.Remove("Flu_ExtAddress");
                ldtDataComb.Columns.Remove("FuelTankAlsoUsableInSpain");
                ldtDataComb.Columns.Remove("NewGarage");
                ldtDataComb.Columns.Remove("OnlyMon");
                ldtDataComb.Columns.Remove("CostPlace");
                ldtDataComb.Columns.Remove("AmoGravEffGF");
                ldtDataComb.Columns.Remove("AmoGravEffGA");
                ldtDataComb.Columns.Remove("FuelFix");
                ldtDataComb.Columns.Remove("FuelSMass");
                ldtDataComb.Columns.Remove("ModifiedOn");
                ldtDataComb.Columns.Remove("HandLoadingPerc");
                ldtDataComb.Columns.Remove("HandLoadingExplanation");
                ldtDataComb.Columns.Remove("AmoBat");
                ldtDataComb.Columns.Remove("LevelOfStackingGF");
                ldtDataComb.Columns.Remove("AmoGF");
                ldtDataComb.Columns.Remove("AmoGA");
                ldtDataComb.Columns.Remove("LevelOfStackingCF");
                ldtDataComb.Columns.Remove("UpTo120CmForKlark");
                ldtDataComb.Columns.Remove("From121to150CmForDIV");
                ldtDataComb.Columns.Remove("FuelSurcharge");
                ldtDataComb.Columns.Remove("SpecCostCent");
                ldtDataComb.Columns.Remove("PickUpEmptyPallets");
                ldtDataComb.Columns.Remove("EL_Admin");
                ldtDataComb.Columns.Remove("EL_PalletFormat");
                ldtDataComb.Columns.Remove("ZCode");
                ldtDataComb.Columns.Remove("EL_PalletPriceCus");
                ldtDataComb.Columns.Remove("SubZone");
                ldtDataComb.Columns.Remove("EXV_Code");

                // The header is just the date stamp built earlier.
                string lcConName = lcMonth;

                // Splitting on newlines lets a multi-line name become one semicolon-joined header.
                // The stamp contains no newline, so there is a single part.
                string[] TestingHeader = lcConName.Split(new string[] { "\n" }, StringSplitOptions.None);
                string CSVHeader = string.Empty;
                StringBuilder sbHeader = new StringBuilder();

                // Empty parts are skipped and each kept part is followed by a semicolon.
                for (short i = 0; i <= TestingHeader.Length - 1; i++)
                {
                    if (!string.IsNullOrEmpty(TestingHeader[i])) CSVHeader += TestingHeader[i] + ";";
                }
                // Drops the final semicolon. The stamp is never empty, so the Substring length is
                // at least zero.
                sbHeader.AppendLine(CSVHeader.Substring(0, CSVHeader.Length - 1));

                // Each data line joins the row's values in column order with ";". DBNull becomes
                // an empty field, and numbers and dates use the current culture's ToString format.
                foreach (DataRow dr in ldtDataComb.Rows)
                {
                    IEnumerable<string> fields = dr.ItemArray.Select(field => field.ToString());
                    sbHeader.AppendLine(string.Join(";", fields));

                }

                // Ends the file with a single trailer line "C".
                sbHeader.AppendLine("C");

                // Writes the whole text at once, replacing any earlier file with the same dated
                // name.
                System.IO.File.WriteAllText(lcOutputPathCSV, sbHeader.ToString());
                // Records the CSV path so it is the only file in this call's zip.
                lcFile.Add(lcOutputPathCSV);

                // Returns a zip with just the CSV.
                llZip.Add(Compressor.createZip(bllBase.getFileName(), lcFile.ToArray()));
                return llZip;
            }
            // Reached when the option string selects no export, for example without "Vehicle
            // Data"; the list is empty.
            return llZip;
        }
    }
}
