/*
 * Builds the lookup data that an exchange-import screen needs for one transaction date, chosen by
 * an option code. The main getImportExchangeTransdate method splits an optional "~" suffix off the
 * code. For "BP" it returns sample-file definitions alone. Otherwise it loads settlement rows
 * through getSettlement and fills in per-exchange file names, reason rows, setup parameters,
 * parent brokers or sample fields, depending on the code. Each list is turned into bytes with
 * Compressor.ExeByte and wrapped by Compressor.AddCollection in a fixed slot order that callers
 * rely on. The clsZipFile overload and getCloseOutTranDate also pass that bundle through
 * Compressor.Execute, and the Fill/To helpers map DataTable rows to model lists by column
 * position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Reflection;
using System.Data;
using Model;
using System.Data.SqlClient;
using System.Data.Common;
using DAL;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;
using System.Security.AccessControl;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Option codes are matched by exact, case-sensitive string equality. A code that no branch
        /// names still produces the six-slot bundle, holding the settlement rows and otherwise
        /// empty lists. nProv only changes the filter name chosen for "V" and "K".
        /// </summary>
        public List<ListContainer> getImportExchangeTransdate(string OptionName, DateTime tdTransactiondate, int nProv = 0)
        {
            string vExchanges = "";
            // Only the first two parts are used: "BP~NSE" gives OptionName "BP" and vExchanges
            // "NSE", and a third part would be ignored. Without a "~" the array has one element,
            // so OptionName is unchanged and vExchanges stays empty.
            string[] CommaSeparateExchange = OptionName.Split(new string[] { "~" }, StringSplitOptions.None);

            if (CommaSeparateExchange != null && CommaSeparateExchange.Length > 1)
            {
                OptionName = CommaSeparateExchange[0];
                vExchanges = CommaSeparateExchange[1];
            }

            // The "BP" path returns a one-slot bundle of sample file types filtered by vExchanges.
            // The result is copied into a new list before the working list is passed to
            // DisposeGenericList, so the caller never receives the disposed list.
            if (OptionName == "BP")
            {
                List<SampleFiles> _SampleFiles = new List<Model.SampleFiles>();
                List<ListContainer> _ListContainer = new List<Model.ListContainer>();
                DataTable dtSample = new dalLDClassLibrary(CurrUserObj).getSampleFileType(vExchanges);
                _SampleFiles = bllCommon.FillSampleFiles(dtSample);
                _ListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.SampleFiles>>(_SampleFiles, "") });
                DisposeDataTable(ref dtSample);
                DisposeGenericList<SampleFiles>(ref _SampleFiles);
                List<ListContainer> _Result = new List<Model.ListContainer>(_ListContainer);
                DisposeGenericList<ListContainer>(ref _ListContainer);
                return _Result;
            }
            else
            {
                // Only "W", "Y", "T", "E" and "Z" write an option-history "Start" entry. "W" and
                // "E" log it under "Entrance" and the other three under "Mapping".
                int OptionID = 0;
                string OptionValue = "";
                if (OptionName == "W")
                {
                    OptionID = 2342;
                    OptionValue = "Import Summary of Exchange";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Entrance", OptionValue, OptionID, "Start", "", "", 0, true, 1);
                }

                if (OptionName == "Y")
                {
                    OptionID = 3037;
                    OptionValue = "Import MKT Balance";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Mapping", OptionValue, OptionID, "Start", "", "", 0, true, 1);
                }

                if (OptionName == "T")
                {
                    OptionID = 1786;
                    OptionValue = "Import Settlement";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Mapping", OptionValue, OptionID, "Start", "", "", 0, true, 1);
                }

                if (OptionName == "E")
                {
                    OptionID = 9999;
                    OptionValue = "Import Buy Back Balance";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Entrance", OptionValue, OptionID, "Start", "", "", 0, true, 1);
                }

                if (OptionName == "Z")
                {
                    OptionID = 3089;
                    OptionValue = "Import Risk Profile Balance";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Mapping", OptionValue, OptionID, "Start", "", "", 0, true, 1);
                }

                List<ModdpreasonSC> _ImportExchangeSC = new List<Model.ModdpreasonSC>();
                List<ModSettleExchMast> _clientList = new List<Model.ModSettleExchMast>();
                List<GetSetupParameters> _GetSetupParameters = new List<Model.GetSetupParameters>();
                // Every non-"BP" code loads the settlement rows. The branches below change these
                // same objects in place, and the list always goes into slot 0 of the bundle.
                List<ExchSpanMarginSC> _lstExchLocation = getSettlement(OptionName, tdTransactiondate);
                List<SampleFiles> _SampleFiles = new List<Model.SampleFiles>();

                // For "E", the parent broker list is fetched only when at least one settlement row
                // exists, so an empty settlement list leaves slot 3 empty.
                if (OptionName == "E")
                {
                    if (_lstExchLocation.Count() > 0)
                        _clientList = new bllAutoTransUpload(CurrUserObj).getParentBrok();
                }

                if (OptionName == "Q" || OptionName == "4K")
                {
                    // Assigns the shared importExchangeDal field. ReleaseDataAccess is called
                    // right after the read and before the rows are mapped, so nothing later in
                    // this block goes through that field.
                    importExchangeDal = new dalImportExchange(CurrUserObj);

                    DataTable dpreason = importExchangeDal.getdpreason();
                    ReleaseDataAccess();
                    _ImportExchangeSC = FilldPPERSON(dpreason);

                    // The dpreason variable is reused for the setup-parameter table. The first
                    // table has already been mapped into _ImportExchangeSC, so only the reference
                    // is replaced.
                    dpreason = new dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                    _GetSetupParameters = ToSetupParameters(dpreason);
                }

                // Each code listed here picks one filterName, and every settlement row then gets
                // its TCEXCHMARGINFILE looked up under that name. Codes not listed, such as "Y",
                // "T", "Z", "Q", "4K" and "S", skip this lookup.
                if (OptionName == "V" || OptionName == "K" || OptionName == "R" || OptionName == "H" || OptionName == "W"
                   || OptionName == "G" || OptionName == "BK" || OptionName == "E" || OptionName == "X" || OptionName == "F"
                    || OptionName == "WQ")
                {
                    string filterName = "";

                    if (OptionName == "X")
                        filterName = "OutstandingTradesFile";

                    if (OptionName == "V")
                    {
                        if (nProv == 1)
                            filterName = "Module Result - CSV";
                        else
                            filterName = "Default-CM-Exchange File";
                    }

                    // Sample fields for "K" are always loaded from "Settlement Summary", even when
                    // nProv is 1 and the file filter becomes "Settlement - CSV".
                    if (OptionName == "K")
                    {
                        DataTable dtSamFile = new dalLDClassLibrary(CurrUserObj).getSampleFileFields("Settlement Summary");
                        _SampleFiles = bllCommon.FillSampleFiles(dtSamFile);

                        if (nProv == 1)
                            filterName = "Settlement - CSV";
                        else
                            filterName = "Settlement Summary";
                    }

                    if (OptionName == "R")
                        filterName = "Settlement Summary - NSE-Currency";

                    if (OptionName == "F")
                        filterName = "Default-Exchange File";

                    if (OptionName == "H")
                        filterName = "CAN Dividend Statement";

                    if (OptionName == "W" || OptionName == "G" || OptionName == "WQ")
                    {
                        // "W" keeps "Summaryexchangefile", while "G" and "WQ" overwrite it before
                        // the sample fields are fetched. The sample-field lookup therefore always
                        // uses the same name as the file filter.
                        filterName = "Summaryexchangefile";

                        if (OptionName == "G")
                            filterName = "MTF Balance Statement";
                        else if (OptionName == "WQ")
                            filterName = "MTF Interest and Charges";

                        DataTable dtSamFile = new dalLDClassLibrary(CurrUserObj).getSampleFileFields(filterName);
                        _SampleFiles = bllCommon.FillSampleFiles(dtSamFile);
                    }

                    if (OptionName == "BK")
                    {
                        filterName = "Bank Balance Statement";

                        DataTable dtSamFBK = new dalLDClassLibrary(CurrUserObj).getSampleFileFields(filterName);
                        _SampleFiles = bllCommon.FillSampleFiles(dtSamFBK);
                    }

                    if (OptionName == "E")
                        filterName = "BuyBack Balance";

                    // One data-access call is made per settlement row, keyed by its exchange code,
                    // group code and VALLAN. Cproddesc is replaced only when the returned
                    // description is not blank, otherwise the value from the settlement load is
                    // kept.
                    foreach (var t in _lstExchLocation)
                    {
                        string CProdDesc = string.Empty;
                        t.TCEXCHMARGINFILE = new dalMarginMoney(CurrUserObj).getExchfilename(t.EXCHCODE, tdTransactiondate, filterName, t.GROUPCODE, "", "", out CProdDesc, t.VALLAN);

                        if (!string.IsNullOrWhiteSpace(CProdDesc))
                            t.Cproddesc = CProdDesc.Trim();
                    }
                }

                if (OptionName == "S")
                {
                    // For "S", five file-name tables are fetched once, with an empty exchange
                    // code, and then matched to each settlement row inside the loop. This avoids
                    // one call per row.
                    DataTable dtCCERTIFICATESUB = new dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, "NSE Software", "", "", "", 0);
                    DataTable dtCORDERBY = new dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, "NSE Order Book", "", "", "", 0);
                    DataTable dtCNINERESON = new dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, "NSE DAILY REPORT CM", "", "", "", 0);
                    DataTable dtDEPOSITORY = new dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, "DEPOSITORY_COLLATERAL_PARSE", "", "", "", 0);
                    DataTable dtCvalue = new dalMarginMoney(CurrUserObj).getExchfilename("", tdTransactiondate, "NSEBSECashNetturnover", "", "", "", 0);


                    foreach (var t in _lstExchLocation)
                    {
                        if (dtCCERTIFICATESUB != null)
                        {
                            if (dtCCERTIFICATESUB.Rows.Count > 0)
                            {
                                // The first row whose FEXCHCD equals the settlement row's EXCHCODE
                                // wins. When a table is null, empty or has no match, the field
                                // keeps the value it already had.
                                DataRow dtRow1 = dtCCERTIFICATESUB.AsEnumerable().Where(c => c.Field<string>("FEXCHCD") == t.EXCHCODE).FirstOrDefault();
                                if (dtRow1 != null) t.CCERTIFICATESUB = dtRow1.Field<string>("file_name");
                            }
                        }


                        if (dtCORDERBY != null)
                        {
                            if (dtCORDERBY.Rows.Count > 0)
                            {
                                DataRow dtRow = dtCORDERBY.AsEnumerable().Where(c => c.Field<string>("FEXCHCD") == t.EXCHCODE).FirstOrDefault();
                                if (dtRow != null) t.CORDERBY = dtRow.Field<string>("file_name");
                            }
                        }

                        if (dtCNINERESON != null)
                        {
                            if (dtCNINERESON.Rows.Count > 0)
                            {
                                DataRow dtRow2 = dtCNINERESON.AsEnumerable().Where(c => c.Field<string>("FEXCHCD") == t.EXCHCODE).FirstOrDefault();
                                if (dtRow2 != null) t.CNINERESON = dtRow2.Field<string>("file_name");
                            }
                        }

                        if (dtDEPOSITORY != null)
                        {
                            if (dtDEPOSITORY.Rows.Count > 0)
                            {
                                DataRow dtRow3 = dtDEPOSITORY.AsEnumerable().Where(c => c.Field<string>("FEXCHCD") == t.EXCHCODE).FirstOrDefault();
                                if (dtRow3 != null) t.CDEPOSITORY = dtRow3.Field<string>("file_name");
                            }
                        }

                        if (dtCvalue != null)
                        {
                            if (dtCvalue.Rows.Count > 0)
                            {
                                DataRow dtRowValue = dtCvalue.AsEnumerable().Where(c => c.Field<string>("FEXCHCD") == t.EXCHCODE).FirstOrDefault();
                                // The net-turnover file name goes into TCEXCHMARGINFILE, the same
                                // field that the filter-name lookup above fills for other codes.
                                if (dtRowValue != null) t.TCEXCHMARGINFILE = dtRowValue.Field<string>("file_name");
                            }
                        }

                    }

                    // "S" loads the "CloseOut Report" sample fields, the same name that
                    // getCloseOutTranDate uses. All six tables are disposed after the loop has
                    // copied out the strings it needs.
                    DataTable dtS = new dalLDClassLibrary(CurrUserObj).getSampleFileFields("CloseOut Report");
                    _SampleFiles = bllCommon.FillSampleFiles(dtS);

                    DisposeDataTable(ref dtCCERTIFICATESUB);
                    DisposeDataTable(ref dtCORDERBY);
                    DisposeDataTable(ref dtCNINERESON);
                    DisposeDataTable(ref dtDEPOSITORY);
                    DisposeDataTable(ref dtCvalue);
                    DisposeDataTable(ref dtS);
                }

                // Stays null for every code except "Q", so slot 4 of the bundle holds a null entry
                // in those cases.
                byte[] vExchSetting = null;
                if (OptionName == "Q")
                {
                    // Uses today's date, not tdTransactiondate, together with the exchanges taken
                    // from the "~" suffix.
                    vExchSetting = new bllBenToClient(CurrUserObj).getDefaultSetting(vExchanges, DateTime.Today);
                }


                List<ListContainer> _BundleFiles = new List<Model.ListContainer>();
                // Slot order is fixed: 0 settlement rows, 1 reason rows, 2 setup parameters, 3
                // parent brokers, 4 default setting bytes, 5 sample files. Lists that a code never
                // filled are still written, as empty lists.
                _BundleFiles = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<ExchSpanMarginSC>>(_lstExchLocation, ""),
                Compressor.ExeByte<List<ModdpreasonSC>>(_ImportExchangeSC, ""),
                Compressor.ExeByte<List<GetSetupParameters>>(_GetSetupParameters, ""),
                Compressor.ExeByte<List<ModSettleExchMast>>(_clientList, ""),
                vExchSetting,
                Compressor.ExeByte<List<SampleFiles>>(_SampleFiles, "") });

                // The lists are disposed only after their bytes have been built, so the returned
                // bundle does not depend on them.
                DisposeGenericList<ModdpreasonSC>(ref _ImportExchangeSC);
                DisposeGenericList<ModSettleExchMast>(ref _clientList);
                DisposeGenericList<GetSetupParameters>(ref _GetSetupParameters);
                DisposeGenericList<ExchSpanMarginSC>(ref _lstExchLocation);
                DisposeGenericList<SampleFiles>(ref _SampleFiles);
                return _BundleFiles;
            }


        }
        /// <summary>
        /// Takes its arguments in the reverse order of the list-returning method and fixes nProv at
        /// 0. Through this overload, "V" and "K" always use their non-CSV filter names.
        /// </summary>
        public clsZipFile getImportExchangeTransdate(DateTime tdTransactiondate, string OptionName)
        {
            List<ListContainer> _BundleFiles = null;
            _BundleFiles = getImportExchangeTransdate(OptionName, tdTransactiondate, 0);
            return Compressor.Execute<List<Model.ListContainer>>(_BundleFiles, true, false, "");
        }
        /// <summary>
        /// Maps the first four columns by position into one GetSetupParameters per row. The catch
        /// rethrows with the original stack intact, so any error reaches the caller unchanged.
        /// </summary>
        private List<GetSetupParameters> ToSetupParameters(DataTable dtGetSetupParameters)
        {
            List<GetSetupParameters> Commits = null;
            try
            {
                Commits = dtGetSetupParameters.Rows.Cast<DataRow>().Select(row => new GetSetupParameters
                {
                    CBRANCH_NAME = Convert.ToString(row[0]),
                    CCLIENT_NAME = Convert.ToString(row[1]),
                    FILTERNAME = Convert.ToString(row[2]),
                    PATHFORMAT = Convert.ToString(row[3])
                }).ToList();




            }
            catch (Exception)
            {
                throw;
            }
            return Commits;
        }
        /// <summary>
        /// Logs a start entry whose text includes the date formatted as dd-MMM-yyyy, then loads the
        /// settlement master with fixed arguments. The parent broker list goes back to the caller
        /// through the out parameter and is not in the bundle. For codes other than "S", slots 1 to
        /// 3 are empty lists.
        /// </summary>
        public clsZipFile getCloseOutTranDate(DateTime tdTransactiondate, string OptionName, out List<ModSettleExchMast> _clientList)
        {
            int ClientID = 0;

            // The out list is set before any call, so a caller with no CM or EQ rows still
            // receives an empty list rather than null.
            _clientList = new List<Model.ModSettleExchMast>();

            int ProcessId = 98;
            string TransType = string.Empty;
            string Prodcode = string.Empty;
            int Advisor_Id = 0;
            DataTable dtObjSetupLocation = null;

            List<SampleFiles> _SampleFiles = new List<Model.SampleFiles>();

            new dalLDClassLibrary(CurrUserObj).OptionHistory("Entrance", "Closing out Report  - " + tdTransactiondate.ToString("dd-MMM-yyyy") + " start", 2367, "Start", "", "", 0, true, 1);

            dtObjSetupLocation = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(ClientID, ProcessId, TransType, Prodcode, Advisor_Id, tdTransactiondate, true);

            // Rows whose EXCHCODE is "CD" are dropped before the CM/EQ check and before bundling.
            List<ExchSpanMarginSC> _lstExchLocation = FillSpanExch(dtObjSetupLocation, tdTransactiondate).Where(a => a.EXCHCODE != "CD").ToList();

            if (_lstExchLocation.Where(u => u.EXCHCODE == "CM" || u.EXCHCODE == "EQ").ToList().Count() > 0)
                _clientList = new bllAutoTransUpload(CurrUserObj).getParentBrok();

            List<getExchangemaster> _Commits = new List<Model.getExchangemaster>();
            List<Booktype> _CommitBooktype = new List<Model.Booktype>();
            if (OptionName == "S")
            {
                DataSet dsgetExchangemaster = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(ClientID, 2);
                DataTable dtgetExchangemaster = new DataTable();
                // Setting RowFilter on the DefaultView keeps only rows whose PRESENT is nonzero.
                // ToTable then copies just those visible rows into a new table.
                dsgetExchangemaster.Tables[0].DefaultView.RowFilter = "PRESENT<>0";
                dtgetExchangemaster = dsgetExchangemaster.Tables[0].DefaultView.ToTable();
                _Commits = bllCommon.FillgetExchangemasterSC(dtgetExchangemaster);


                DataTable dtBooktype = new DataTable();
                // The book types are sorted by FBOOKTYPE ascending on the view before copying, so
                // the mapped list comes out in that order.
                dsgetExchangemaster.Tables[1].DefaultView.Sort = "FBOOKTYPE ASC";
                dtBooktype = dsgetExchangemaster.Tables[1].DefaultView.ToTable();
                _CommitBooktype = bllCommon.FillBooktypeSC(dtBooktype);

                string strNew = "CloseOut Report";
                DataTable dtSample3 = new dalLDClassLibrary(CurrUserObj).getSampleFileFields(strNew);
                _SampleFiles = bllCommon.FillSampleFiles(dtSample3);
         
            }

            List<ListContainer> _BundleFiles = new List<Model.ListContainer>();
            // Slot order is fixed: 0 exchange rows, 1 exchange master, 2 book types, 3 sample
            // files.
            _BundleFiles = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<ExchSpanMarginSC>>(_lstExchLocation, ""),
                Compressor.ExeByte<List<getExchangemaster>>(_Commits, ""),
                Compressor.ExeByte<List<Booktype>>(_CommitBooktype, ""),
                Compressor.ExeByte<List<SampleFiles>>(_SampleFiles, "")
            });
            return Compressor.Execute<List<Model.ListContainer>>(_BundleFiles, true, false, "");
        }
        /// <summary>
        /// Produces one ModdpreasonSC per row from column 0 as text. An empty table yields an empty
        /// list.
        /// </summary>
        public List<ModdpreasonSC> FilldPPERSON(DataTable vDataTable)
        {
            List<ModdpreasonSC> _Commits = null;
            {
                _Commits = vDataTable.Rows.Cast<DataRow>().Select(row => new ModdpreasonSC { cqry = Convert.ToString(row[0]) }).ToList();
            };
            return _Commits;
        }
        /// <summary>
        /// Columns are read by position: indices 1, 11, 13, 14, 20 to 22 and 24 are skipped, and
        /// DTRANSACTIONDATE comes from the parameter, not the table. Reordering the query's columns
        /// would silently shift these fields.
        /// </summary>
        public List<ExchSpanMarginSC> FillSpanExch(DataTable vDataTable, DateTime tdtransaction)
        {
            List<ExchSpanMarginSC> getdate = null;
            {
                Func<DataRow, DateTime?> getdtNullable = delegate (DataRow c1)
                {
                    DateTime dt;
                    // Column 10 is read leniently. A DBNull becomes "" through Convert.ToString,
                    // TryParse fails, and DDPROCESSDATE is set to null instead of an exception
                    // being thrown.
                    if (DateTime.TryParse(Convert.ToString(c1[10]), out dt))
                        return dt;
                    else
                        return null;
                };

                Func<DataRow, int> getIntEg = delegate (DataRow c1)
                {
                    int dt;
                    // Column 19 falls back to 0 when its text is not an integer, so a null or
                    // non-numeric ENABLE value reads as 0.
                    if (int.TryParse(Convert.ToString(c1[19]), out dt))
                        return dt;
                    else
                        return 0;
                };

                getdate = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchSpanMarginSC
                {
                    FEXCHCD = Convert.ToString(row[0]),
                    DTRANSACTIONDATE = tdtransaction,
                    GROUPCODE = Convert.ToString(row[2]),
                    UPLOADTYPECODE = Convert.ToString(row[3]),
                    FDESC = Convert.ToString(row[4]),
                    cStatusDumpPath = Convert.ToString(row[5]),
                    FILE_STATUS = Convert.ToString(row[6]),
                    AUTOIMPORT = Convert.ToString(row[7]),
                    NOPERATION = Convert.ToString(row[8]),
                    VALLAN = bllBase.Int32(row[9]),
                    DDPROCESSDATE = getdtNullable(row),
                    Cproddesc = Convert.ToString(row[12]),
                    CCERTIFICATESUB = Convert.ToString(row[15]),
                    CORDERBY = Convert.ToString(row[16]),
                    CNINERESON = Convert.ToString(row[17]),
                    CDEPOSITORY = Convert.ToString(row[18]),
                    ENABLE = getIntEg(row),
                    TCEXCHMARGINFILE = Convert.ToString(row[23]),
                    CBROWSE = Convert.ToString(row[25])
                }).ToList();
            };
            return getdate;
        }
        public string DirPath()
        {
            // Returns a fixed local directory path, whatever the user or date.
            return @"C:\SYRINOR\EWorld Sample Upload Files";
        }
        private GetDirPath ToDirPath(DataTable vDataTable)
        {
            // Reads the first column of the first row. An empty table throws an
            // IndexOutOfRangeException, because Rows[0] does not exist.
            GetDirPath dirPath = new GetDirPath()
            {
                DirPath = vDataTable.Rows[0][0].ToString()
            };

            return dirPath;
        }
    }
}
