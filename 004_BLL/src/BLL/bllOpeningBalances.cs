/*
 * Builds, for the current user, the data behind the opening-balance screen, its upload and its
 * report. Lookup lists of branches, exchanges and products, and the existing balances, are read
 * through the DAL, mapped to model lists and returned as compressed zip payloads. Saving reads a
 * zipped, serialized balance list from the download folder, writes it out as flat text files,
 * uploads them, and runs the master procedure, which must answer "Y". The report path fetches
 * balances filtered by branch and exchange flags and returns zipped XML or ledger output. The only
 * shared state is the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    public class bllOpeningBalances : BllDisposable
    {
        /// <summary>
        /// Supplies the broker number, firm number and financial year that every query, file line
        /// and procedure call below uses.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllOpeningBalances(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Packs three lookup lists into one zip payload, in branch, exchange, product order.
        /// </summary>
        public Model.clsZipFile getOpeningBalDetails()
        {
            var Option = 1;
            string name = string.Empty, hierarchy = string.Empty, firmnum = string.Empty, broker = CurrUserObj.BrkNumber;
            var Hdt = new DataTable();
            var bllBranchMasterSCForFillGetBranchMasters = bllCommon.FillGetBranchMasterSC(new dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(Option, 0, name, hierarchy, firmnum, broker));
            // Option stays 2 after this line, so the product lookup below is also called with 2,
            // not the 1 used for branches.
            Option = 2;
            var ds = new dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(0, Option);
            // Only the first table of the returned set is mapped.
            var bllExchangemasterSCForFillgetExchangemasters = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

            var bllListContainer = new List<Model.ListContainer>();
            var bllGetProductMasterSCForFillGetProductMasters = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(this.CurrUserObj).GetProductMaster(Option, 0, name, hierarchy, firmnum));


            bllListContainer = Compressor.AddCollection(
         Compressor.ExeByte(bllBranchMasterSCForFillGetBranchMasters),
         Compressor.ExeByte(bllExchangemasterSCForFillgetExchangemasters),
         Compressor.ExeByte(bllGetProductMasterSCForFillGetProductMasters));
            return Compressor.Execute(bllListContainer);

        }
        public Model.clsZipFile getOpeningBalances(string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            var Edt = new DataTable();
            var Option2 = 1;
            var Option3 = 0;
            string name = string.Empty, hierarchy = string.Empty, firmnum = string.Empty, broker = CurrUserObj.BrkNumber;

            Edt = new dalOpeningBalances(this.CurrUserObj).getOpeningBalances(Option2, Option3, name, hierarchy, firmnum, broker, tcBranchcode, tcExchangecode, tcProductCode);
            // ToTable copies the default view, which has no sort or filter set here, so the rows
            // keep the query's order.
            var bllOpeningBalancesSCForgetOpeningBalances  = getOpeningBalances(Edt.DefaultView.ToTable());
            // The list is serialized in chunks of at most 20000 items rather than as one block.
            var bllList = Compressor.SplitIntoChunks(bllOpeningBalancesSCForgetOpeningBalances, 20000);
            var buffer = Compressor.SerializeLargeData(ref bllList, name, true);


            return Compressor.Execute(buffer);
        }
        /// <summary>
        /// Returns fixed expression text, not a resolved path; the number in it is passed through
        /// unchanged.
        /// </summary>
        public string DirPath()
        {
            return "GetDirectory(221) as Filedirectory";
        }
        private Model.GetDirPath FillDirPath(DataTable dt)
        {

            // Reads only the first cell of the first row; an empty table throws
            // IndexOutOfRangeException.
            var bllFill = new Model.GetDirPath()
            {
                DirPath = dt.Rows[0][0].ToString()
            };
            return bllFill;
        }

        /// <summary>
        /// Turns an uploaded balance list into server files and runs the master procedure; returns
        /// an empty string on success and throws on any reported failure.
        /// </summary>
        public string OpningBalSave(string loOpBal, bool DrCREqual, string ccboBranch, string ccboExch, string CSEGMENTPERMITTED, string FinStartdate,int tnProductcode)
        {


            try
            {

                string lcmess = "Opning Bal File Uploaded";
                int lnOption = 61;
                // The history entry is written before any file work, so it is recorded even when
                // the upload later fails.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("Action Hisotry", lcmess, lnOption, "", "", "", 0, true, 1);
                // lcFibsCode, lcExeSp and lcExeParam each serve both as local file names in the
                // download folder and as the names handed to the server upload; lcFiers is written
                // as the closing line of each file.
                string lcFaildesc = string.Empty, lcDrCrequalFileName = string.Empty, lcUploadedLedgFilename =string.Empty, lcUploadedFaildescFilename = string.Empty,
                lcOpCode = string.Empty, lcFibsCode = "OpBalFile.txt", lcExeSp = "TBL_uxx_PROC_upload_opBalmast"
, lcExeParam = "@tcfirmnum,@tcOwncode,@tcexchcode,@tcbranchcode,@tcopening,@tcDebricred,@tcMgrcode,@tcuserid,@tcmesssage,@tcdataclean"
, lcFiers ="\r\n";
                string lcOpenBalFileName = string.Empty;
                var dirfile = bllCommon.filedirectory(CurrUserObj);

                // ".zip" is removed from the given name before it is resolved, e.g. "bal.zip"
                // becomes "bal"; GetDownloadFilePath rejects any name that resolves outside the
                // download folder.
                byte[] read = Compressor.ConvertFileToByteArr(GetDownloadFilePath(loOpBal.Replace(".zip", "")));
                byte[] data = Compressor.getUncompressByteArray(read);
                // The as-cast yields null when the payload is not this list type, and the loop
                // below then throws.
                var Openingbals = Serialization.Server.Deserialize(data) as List<Model.OpeningBalancesSC>;
                lcOpenBalFileName = bllBase.getDownloadPath() + lcFibsCode;
                // StreamWriter replaces any file of the same name left from an earlier upload.
                System.IO.StreamWriter file1 = new System.IO.StreamWriter(lcOpenBalFileName);

                foreach (var Openingbal in Openingbals)
                {
                    // Fields are joined in a fixed order; the amount is written with three
                    // decimals in invariant culture (1234.5 gives "1234.500"), and the year is the
                    // first four characters of FinancialYear.
                    file1.WriteLine(CurrUserObj.FirmNumber + "" + Openingbal.OOWNCODE + "" + ccboExch + "" + ccboBranch + "" + Openingbal.OPENING.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture) + "" + Openingbal.DEBITCREDIT +
                        "" + Openingbal.PRODUCTCODE.ToString() + "" + CurrUserObj.FinancialYear.Substring(0, 4) + "" + Openingbal.SUBPRODUCTCODE.ToString() + "");

                }
                file1.WriteLine(lcFiers);
                file1.Close();



                // Only when DrCREqual is set are the two offsetting-entry files built; otherwise
                // their names stay empty and the checks below skip their upload.
                if (DrCREqual)
                {
                    // Zero balances are dropped here, so the nonzero check inside the loop always
                    // holds.
                    var bllOpeningBalancesSC = Openingbals.Where(item => item.OPENING != 0).ToList();
                    lcDrCrequalFileName = bllBase.getDownloadPath() + lcExeSp;
                    System.IO.StreamWriter filedrcr = new System.IO.StreamWriter(lcDrCrequalFileName);
                    lcUploadedFaildescFilename = bllBase.getDownloadPath() + lcExeParam;
                    System.IO.StreamWriter drcrfile = new System.IO.StreamWriter(lcUploadedFaildescFilename);

                    foreach (var BOB in bllOpeningBalancesSC)
                    {
                        string DCOmmetion = string.Empty, OppDcFlag= string.Empty, Openingstr= string.Empty, Creditstr= string.Empty;
                        // Reset for every row, so each line carries serial 1.
                        int lnsrno = 1;
                        // Joined with a "001" prefix below, e.g. branch "B1", exchange "E1",
                        // product 5 gives "001B1E15".
                        string Key = ccboBranch + ccboExch + BOB.PRODUCTCODE.ToString();

                        if (BOB.OPENING != 0)
                        {
                            // Exact, case-sensitive compare: any other value, including empty,
                            // takes the credit branch. A DEBIT of 250 writes "250.000" as opening,
                            // "0.000" as credit, and CREDIT as the opposite flag.
                            if (BOB.DEBITCREDIT == "DEBIT")
                            {
                                DCOmmetion = "Credit Against Opening Balance";
                                Openingstr = BOB.OPENING.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture);
                                Creditstr = "0.000";
                                OppDcFlag = "CREDIT";
                            }
                            else
                            {
                                DCOmmetion = "Debit Against Opening Balance";
                                Openingstr = "0.000";
                                Creditstr = BOB.OPENING.ToString("#0.000", System.Globalization.CultureInfo.InvariantCulture);
                                OppDcFlag = "DEBIT";
                            }
                        }
                        // Subproduct code is incremented and narrowed to Int16, e.g. 2 becomes
                        // "3"; a value of 32767 or more throws OverflowException.
                        filedrcr.WriteLine(CurrUserObj.FirmNumber.ToString() + "" + BOB.OOWNCODE.ToString() + "" + FinStartdate.ToString() + "" + ("001" + Key).ToString() + "" + Convert.ToInt16(1 + BOB.SUBPRODUCTCODE).ToString() + ""
                            + DCOmmetion + "" + Openingstr + "" + Creditstr + "" + lnsrno.ToString() + "" +
                            ccboBranch + "" + BOB.FAMILY + "" +
                            ccboExch + "" + BOB.SUBCODE.ToString() + "" + BOB.GROUPCODE.ToString() + "" + (CSEGMENTPERMITTED == "Y" ? "1" : "0").ToString() + ""
                            + BOB.PRODUCTCODE.ToString() + "" + BOB.SUBPRODUCTCODE.ToString() + "");
                        // The second file carries only the opposite flag, not the amounts, and
                        // joins product and subproduct with "-".
                        drcrfile.WriteLine(CurrUserObj.FirmNumber.ToString() + "" + BOB.OOWNCODE.ToString() + "" + FinStartdate.ToString() + "" + ("001" + Key).ToString() +
                                    "" + Convert.ToInt16(1 + BOB.SUBPRODUCTCODE).ToString() + "" + OppDcFlag + "" + "" + lnsrno.ToString() + "" +
                                    ccboExch + "" + (CSEGMENTPERMITTED == "Y" ? "1" : "0").ToString() + "" + ccboBranch + "" +
                                    BOB.PRODUCTCODE.ToString() + "-" + BOB.SUBPRODUCTCODE.ToString() + "");
                    }

                    filedrcr.WriteLine(lcFiers);
                    filedrcr.Close();
                    drcrfile.WriteLine(lcFiers);
                    drcrfile.Close();
                }
                // Each file is uploaded only when its name was set, so the two offsetting files go
                // up only after the DrCREqual branch ran.
                if (!string.IsNullOrWhiteSpace(lcDrCrequalFileName))
                {
                    new dalOpeningBalances(this.CurrUserObj).UploadDataServer("", lcDrCrequalFileName, lcExeSp);
                }
                if (!string.IsNullOrWhiteSpace(lcUploadedFaildescFilename))
                {
                    new dalOpeningBalances(this.CurrUserObj).UploadDataServer("", lcUploadedFaildescFilename, lcExeParam);
                }
                if (!string.IsNullOrWhiteSpace(lcOpenBalFileName))
                {
                    new dalOpeningBalances(this.CurrUserObj).UploadDataServer("", lcOpenBalFileName, lcFibsCode);
                }
                // The procedure receives bare file names, not full paths, plus the directory read
                // earlier; the ledger and description names are empty when their files were not
                // built.
                if (!string.IsNullOrWhiteSpace(lcOpenBalFileName))
                {
                    var OpBalparam = new Model.OpeningBalParam();
                    OpBalparam.icFirmnum = CurrUserObj.FirmNumber;
                    OpBalparam.icOpBalFile = lcFibsCode;
                    OpBalparam.icLedgerFile = lcDrCrequalFileName == "" ? "" : lcExeSp;
                    OpBalparam.icFaleddescrFile = lcUploadedFaildescFilename == "" ? "" : lcExeParam;
                    OpBalparam.icExchange = ccboExch;
                    OpBalparam.icBranch = ccboBranch;
                    OpBalparam.icFiledirectory = dirfile.DirPath;
                    OpBalparam.inProductcode = tnProductcode;
                    string _Mess = new dalOpeningBalances(this.CurrUserObj).ExProcOpBalMast(OpBalparam);
                    // "Y" means success; any other reply is passed to ErrorHelper.HasError, and
                    // when it reports an error its text is thrown.
                    if (_Mess != "Y" && ErrorHelper.HasError(_Mess, out lcFaildesc))
                        throw new Exception(lcFaildesc);
                }
                else
                { throw new Exception("Invalid Excel Template"); }
                return lcFaildesc;
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Resolves a file name inside the download folder. The base directory comes from appending
        /// "x" and taking its folder, so a base of "C:\dl\" gives prefix "C:\dl\"; "bal" resolves
        /// to "C:\dl\bal" and passes, while "..\other" resolves to "C:\other" and throws. A null
        /// base path is treated as empty.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string basePath = bllBase.getDownloadPath() ?? string.Empty;
            string baseDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(basePath + "x"));
            string fullPath = System.IO.Path.GetFullPath(basePath + fileName);
            string prefix = baseDir.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name");
            return fullPath;
        }
        /// <summary>
        /// Every listed column must exist in the table, or the column lookup throws
        /// ArgumentException.
        /// </summary>
        private List<Model.OpeningBalancesSC> getOpeningBalances(DataTable dt)
        {
            List<Model.OpeningBalancesSC> bllItems = null;
            try
            {
                bllItems = dt.AsEnumerable().Select(dr => new Model.OpeningBalancesSC()
                {
                    BRANCHCODE = bllBase.String(dr["BRANCHCODE"], true),
                    OOWNCODE = bllBase.String(dr["OOWNCODE"], true),
                    DEBITCREDIT = bllBase.String(dr["DEBITCREDIT"], true),
                    EXCHCODE = bllBase.String(dr["EXCHCODE"], true),
                    FIBSACCT = bllBase.String(dr["FIBSACCT"], true),
                    OPENING = bllBase.Double(dr["OPENING"]),
                    PRODUCTCODE = bllBase.Int32(dr["PRODUCTCODE"]),
                    PRODUCTDESC = bllBase.String(dr["PRODUCTDESC"], true),
                    FIBSCODE = bllBase.String(dr["FIBSCODE"], true),
                    FAMILY = bllBase.String(dr["FAMILY"], true),
                    SUBCODE = bllBase.String(dr["SUBCODE"], true),
                    GROUPCODE = bllBase.String(dr["GROUPCODE"], true),
                    SUBPRODUCTCODE = bllBase.Int32(dr["SUBPRODUCTCODE"])


                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bllItems;
        }
        /// <summary>
        /// A flag value of 1 drops that filter (branch or exchange) and 0 applies the given code.
        /// Any other flag value runs no query, leaving the table empty and the result null.
        /// </summary>
        public Model.clsZipFile GetDosOpbalMaster(string ccboExch, string ccboBranch, string tcfilename, int tncopies, int tnFileType,int nchkentExch, int nchkentBranch,string tcFirmname, out string p_OutputType)
        {
            try
            {
                var Option = 1;
                string name = string.Empty, hierarchy = "019999", firmnum = string.Empty, broker = CurrUserObj.BrkNumber;
                DataTable dt = new DataTable();
                if (nchkentExch == 0 && nchkentBranch == 1)
                {
                     dt = new dalOpeningBalances(this.CurrUserObj).getOpeningBalances(Option, 0, name, hierarchy, firmnum, broker, "", ccboExch, "");
                }
                if (nchkentBranch == 0 && nchkentExch == 1)
                {
                     dt = new dalOpeningBalances(this.CurrUserObj).getOpeningBalances(Option, 0, name, hierarchy, firmnum, broker, ccboBranch, "", "");
                }
                if (nchkentExch == 0 && nchkentBranch == 0)
                {
                    dt = new dalOpeningBalances(this.CurrUserObj).getOpeningBalances(Option, 0, name, hierarchy, firmnum, broker, ccboBranch, ccboExch, "");
                }
                if (nchkentExch == 1 && nchkentBranch == 1)
                {
                    dt = new dalOpeningBalances(this.CurrUserObj).getOpeningBalances(Option, 0, name, hierarchy, firmnum, broker, "", "", "");
                }
                // Type 2 writes XML under a new GUID name, returned through p_OutputType; every
                // other type goes to the ledger report.
                if (tnFileType == 2)
                {
                    if (dt.Rows.Count > 0)
                    {
                        string guidDatasetName = "";
                        guidDatasetName = Guid.NewGuid().ToString();
                        // Both outputs are sorted by branch, exchange and product before writing.
                        dt.DefaultView.Sort = "BRANCHCODE,EXCHCODE,PRODUCTCODE";

                        XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), guidDatasetName, true);
                        p_OutputType = guidDatasetName;
                        return ServerZip.fnZipData(guidDatasetName);
                    }
                }
                else
                {
                    if (dt.Rows.Count > 0)
                    {
                        var coLedger = new OpeningBalDosReport.Ledger(CurrUserObj);
                        coLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                        // An empty name gives "Opening Balance" with no extension; any other name
                        // gets ".pdf" appended.
                        coLedger.tcOutputfile = tcfilename == "" ? "Opening Balance" : tcfilename + ".pdf";
                        // Maps 1 to "XL", 3 to "CRY" and 0 to "PRINTER"; any other value gives an
                        // empty selection.
                        coLedger.tcReportselect = (tnFileType == 1 ? "XL" : tnFileType == 3 ? "CRY" : tnFileType == 0 ? "PRINTER" : "");
                        coLedger.tnTotcopies = tncopies;
                        coLedger.gcFirmname = tcFirmname;
                        dt.DefaultView.Sort = "BRANCHCODE,EXCHCODE,PRODUCTCODE";

                        coLedger.PrintBody(dt.DefaultView.ToTable());
                        p_OutputType = "";
                        return ServerZip.fnZipData(coLedger.tcOutputfile);
                    }
                }
                // Reached when no rows were found: the result is null and the output type empty.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
