/*
 * Fetches turnover, client-list and SEBI MTF report data through dalTurnoverdetails, turns the
 * returned DataTables into typed model lists, and packs those lists with Compressor into
 * clsZipFile results. Most public methods build a fresh DAL for each call and pass its output
 * straight to a mapper or to bllCashSegmentCumulative.FillAccounts. Only getTurnovrClient keeps
 * its DAL in the turnoverDal field, and it releases that DAL in a finally block.
 * getClientTurnplusbrok is the main dispatcher: OptionTyp and cFiletyp choose between a .dat
 * export, a bill-plus-finance query and a turnover-plus-brokerage query, and the grid results are
 * split into chunks before compression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DocumentFormat.OpenXml;

using BLL;
using DAL;


namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {
        /// <summary>
        /// User context handed to every DAL and BLL object constructed in this class.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Only getTurnovrClient assigns this field. ReleaseDal disposes it and resets it to null,
        /// so a later call starts with an empty field.
        /// </summary>
        private dalTurnoverdetails turnoverDal = null;
        private List<clsZipFile> zipFiles = new List<clsZipFile>();
        public bllTurnoverdetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj; 
        }
          
        #region  Dispose
        /// <summary>
        /// Disposes the held DAL only when one exists and always clears the field, so calling it
        /// with no DAL held does nothing beyond the reset.
        /// </summary>
        private void ReleaseDal()
        {
            if (turnoverDal != null)
                turnoverDal.Dispose();
            turnoverDal = null;
        }
        #endregion
        /// <summary>
        /// Wraps the string returned by Sebimtfdigitalclifilter in the ZipName of a new clsZipFile.
        /// No compression happens here.
        /// </summary>
        public clsZipFile SebiMTFDatFiles(ModTurnoverSC _Param)
        {
            clsZipFile lzip = new clsZipFile();

            lzip.ZipName = new dalTurnoverdetails(CurrUserObj).Sebimtfdigitalclifilter(_Param, null);
            return lzip;
        }

        /// <summary>
        /// Makes the same DAL call as SebiMTFDatFiles but returns the raw string.
        /// getClientTurnplusbrok treats that string as the path of the .dat file to zip.
        /// </summary>
        public string SebiMTFDatFilesSTR(ModTurnoverSC _Param)
        {
            string lzip;

            lzip = new dalTurnoverdetails(CurrUserObj).Sebimtfdigitalclifilter(_Param, null);
            return lzip;
        }

        /// <summary>
        /// Loads a multi-table DataSet and maps its tables by name. When tnAngleselection is 2,
        /// only Primarytable is read, as ModSebiMtfBrow rows. Otherwise the four named tables
        /// become the other four lists. Lists that are not filled stay empty, so the result always
        /// holds five collections.
        /// </summary>
        public clsZipFile Sebimtfclientreport(ModTurnoverSC _Param)
        {
            DataSet ldataset = null;
            List<ModSebimtf> lSebitmt = new List<ModSebimtf>();
            List<ModCollateral> lCollateral = new List<ModCollateral>();
            List<ModFundMTM> lFundmtm = new List<ModFundMTM>();
            List<ModtblTdaysell> lTdaysell = new List<ModtblTdaysell>();
            List<ModSebiMtfBrow> lSebiMtfBrow = new List<ModSebiMtfBrow>();

            ldataset = new dalTurnoverdetails(CurrUserObj).Sebimtfclientreport(_Param);
            if (_Param.tnAngleselection == 2)
                lSebiMtfBrow = ToSebiMtfBrowList(ldataset.Tables["Primarytable"]);
            else
            {
                lSebitmt = ToSebimtfList(ldataset.Tables["Primarytable"]);
                lCollateral = ToCollateralList(ldataset.Tables["secondarytable"]);
                lFundmtm = ToFundMtmList(ldataset.Tables["ternarytable"]);
                lTdaysell = ToTdaysellList(ldataset.Tables["quaternarytable"]);
            }


            List<ListContainer> listOfCollections = new List<ListContainer>();
            // Each list is serialized to bytes in this array order, so a consumer reading the
            // containers by index finds ModSebimtf first and ModSebiMtfBrow last. Reordering the
            // entries changes what each index holds.
            listOfCollections = Compressor.AddCollection(new Byte[][]{
        Compressor.ExeByte<List<ModSebimtf>>(lSebitmt),
        Compressor.ExeByte<List<ModCollateral>>(lCollateral),
        Compressor.ExeByte<List<ModFundMTM>>(lFundmtm),
        Compressor.ExeByte<List<ModtblTdaysell>>(lTdaysell),
        Compressor.ExeByte<List<ModSebiMtfBrow>>(lSebiMtfBrow),

});
            return Compressor.Execute<List<ListContainer>>(listOfCollections, true);
        }

        /// <summary>
        /// Projects each row into a ModSebiMtfBrow. Every column, including the quantity and value
        /// columns, is read with a string third argument.
        /// </summary>
        private List<ModSebiMtfBrow> ToSebiMtfBrowList(DataTable pdataTable)
        {
            List<ModSebiMtfBrow> lResult = null;
            lResult = pdataTable.Rows.Cast<DataRow>().Select(row => new ModSebiMtfBrow()
            {

                PARTY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PARTY_CODE", string.Empty),
                DATE = DataRowHelper.DataRowHelper.GetColumnValue(row, "DATE", ""),
                SECURITY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "SECURITY_CODE", string.Empty),
                ISIN = DataRowHelper.DataRowHelper.GetColumnValue(row, "ISIN", string.Empty),
                DESCRIPTION = DataRowHelper.DataRowHelper.GetColumnValue(row, "DESCRIPTION", string.Empty),

                EXCHANGE = DataRowHelper.DataRowHelper.GetColumnValue(row, "EXCHANGE", string.Empty),
                SEGMENT = DataRowHelper.DataRowHelper.GetColumnValue(row, "SEGMENT", string.Empty),
                RateType = DataRowHelper.DataRowHelper.GetColumnValue(row, "RateType", ""),
                PARTY_NAME = DataRowHelper.DataRowHelper.GetColumnValue(row, "PARTY_NAME", ""),
                FINANCED_QTY = DataRowHelper.DataRowHelper.GetColumnValue(row, "FINANCED_QTY", ""),

                PLEDGED_QTY = DataRowHelper.DataRowHelper.GetColumnValue(row, "PLEDGED_QTY", ""),
                PURPOSE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PURPOSE", ""),
                PURPOSE_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PURPOSE_CODE", ""),
                CLOSING_QTY = DataRowHelper.DataRowHelper.GetColumnValue(row, "CLOSING_QTY", ""),
                CLOSING_VALUE = DataRowHelper.DataRowHelper.GetColumnValue(row, "CLOSING_VALUE", ""),

            })
            .ToList();

            return lResult;
        }

        /// <summary>
        /// Maps only the five identifying columns. An empty table yields an empty list, not null,
        /// because ToList always returns a list.
        /// </summary>
        private List<ModSebimtf> ToSebimtfList(DataTable pdataTable)
        {
            List<ModSebimtf> lResult = null;
            lResult = pdataTable.Rows.Cast<DataRow>().Select(row => new ModSebimtf()
            {

                PARTY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PARTY_CODE", string.Empty),
                DATE = DataRowHelper.DataRowHelper.GetColumnValue(row, "DATE", ""),
                SECURITY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "SECURITY_CODE", string.Empty),
                ISIN = DataRowHelper.DataRowHelper.GetColumnValue(row, "ISIN", string.Empty),
                DESCRIPTION = DataRowHelper.DataRowHelper.GetColumnValue(row, "DESCRIPTION", string.Empty),


            })
            .ToList();

            return lResult;
        }


        /// <summary>
        /// Same shape as ToSebimtfList, but reads secondarytable rows into ModCollateral with an
        /// empty string as the third argument throughout.
        /// </summary>
        private List<ModCollateral> ToCollateralList(DataTable pdataTable)
        {
            List<ModCollateral> lResult = null;
            lResult = pdataTable.Rows.Cast<DataRow>().Select(row => new ModCollateral()
            {

                PARTY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PARTY_CODE", ""),
                DATE = DataRowHelper.DataRowHelper.GetColumnValue(row, "DATE", ""),
                SECURITY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "SECURITY_CODE", ""),
                ISIN = DataRowHelper.DataRowHelper.GetColumnValue(row, "ISIN", ""),
                DESCRIPTION = DataRowHelper.DataRowHelper.GetColumnValue(row, "DESCRIPTION", ""),



            })
            .ToList();

            return lResult;
        }
        /// <summary>
        /// The three numeric columns mtm, tdaycred and tdaydeb are read with a 0.0 third argument,
        /// unlike the string columns in the other mappers.
        /// </summary>
        private List<ModFundMTM> ToFundMtmList(DataTable pdataTable)
        {
            List<ModFundMTM> lResult = null;
            lResult = pdataTable.Rows.Cast<DataRow>().Select(row => new ModFundMTM()
            {

                PARTY_CODE = DataRowHelper.DataRowHelper.GetColumnValue(row, "PARTY_CODE", ""),
                mtm = DataRowHelper.DataRowHelper.GetColumnValue(row, "mtm", 0.0),
                tdaycred = DataRowHelper.DataRowHelper.GetColumnValue(row, "tdaycred", 0.0),
                tdaydeb = DataRowHelper.DataRowHelper.GetColumnValue(row, "tdaydeb", 0.0),



            })
            .ToList();

            return lResult;
        }
        /// <summary>
        /// Creates one default ModtblTdaysell per row without reading any column, so the list
        /// length equals the row count of quaternarytable.
        /// </summary>
        private List<ModtblTdaysell> ToTdaysellList(DataTable pdataTable)
        {
            List<ModtblTdaysell> lResult = null;
            lResult = pdataTable.Rows.Cast<DataRow>().Select(row => new ModtblTdaysell()
            {


            })
            .ToList();

            return lResult;
        }

        /// <summary>
        /// Passes every filter field of _Client to the DAL, converts the resulting table through
        /// FillAccounts, and compresses the account list.
        /// </summary>
        public clsZipFile getSEBIMTFClientlist(ModClientlist _Client)
        {
            DataTable ldaClientlist = null;
            List<Model.getClientlisttable> _glstClient = null;


            ldaClientlist = new dalTurnoverdetails(CurrUserObj).getClientlisttable(_Client.tnAngleselection, _Client.tcOrdercriteria, _Client.tcMainstring, _Client.tcSubstring, _Client.tcFirmFilter, _Client.tnEconfirmflag, _Client.tnPrintonlybounced, _Client.tnPrintonlyFailures, _Client.tcClientfilter, _Client.tcClientnamefilter, _Client.tdTransactiondate);
            _glstClient = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(ldaClientlist);


            return Compressor.Execute<List<Model.getClientlisttable>>(_glstClient, true);
        }

        /// <summary>
        /// Fetches the client range through the held DAL and then filters by client code. A
        /// non-empty lcFilter keeps accounts whose clientcode contains it, ignoring case: filter
        /// "ab" keeps "XAB12". An empty string keeps every account, because every string contains
        /// the empty string. A null filter skips filtering altogether.
        /// </summary>
        public clsZipFile getTurnovrClient(int tnAngleselection, string tcOrdercriteria, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, string lcFilter)
        {
            string filter = lcFilter;

            DataTable _TurnovrTable = null;
            List<Model.getClientlisttable> _GlstClient = new List<Model.getClientlisttable>();
            turnoverDal = new dalTurnoverdetails(CurrUserObj);
            try
            {
                _TurnovrTable = turnoverDal.getTurnovrClient(tnAngleselection, tcOrdercriteria, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter);


                if (filter != null)
                {

                    if (!filter.Equals(""))
                        _GlstClient = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(_TurnovrTable).Where(x => x.clientcode.ToUpper().Contains(filter.ToUpper())).ToList();
                    else
                        _GlstClient = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(_TurnovrTable).Where(x => x.clientcode.Contains(filter)).ToList();



                }
                else
                    _GlstClient = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(_TurnovrTable);


                // Execute runs before the finally block, so the table and list are disposed only
                // after the compressed result has been built.
                return Compressor.Execute<List<Model.getClientlisttable>>(_GlstClient, true);



            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the DAL, the source table and the account
                // list are released whichever way control leaves the try.
                ReleaseDal();
                DisposeDataTable(ref _TurnovrTable);
                DisposeGenericList(ref _GlstClient);
            }
        }


        /// <summary>
        /// Picks one of three paths: the SEBITurnover .dat export, the NewTurnOverZip
        /// bill-plus-finance query, or the brokerage query, for which an option-history text and ID
        /// are chosen first.
        /// </summary>
        public clsZipFile getClientTurnplusbrok(ModTurnoverSC _Turnover)
        {
            DataTable _ClientTurn = null;
            List<List<ModTurnoverGridDeSC>> chunks;
            List<clsZipFile> collections;




            // Both tests must match to take the .dat path. OptionTyp must not be null, because
            // Equals is called on it.
            if (_Turnover.OptionTyp.Equals("SEBITurnover") && _Turnover.cFiletyp == "SEBITurnover_dat")
            {
                if (!string.IsNullOrWhiteSpace(_Turnover.tcStartclientcode))
                    _Turnover.tcMainstring = @" and EC.Party_Code >='" + _Turnover.tcStartclientcode + @"' and EC.Party_Code <='" + _Turnover.tcEndclientcode + @"' ";

                if (!string.IsNullOrWhiteSpace(_Turnover.tcStartclientname))
                    _Turnover.tcMainstring = @" and EC.long_Name >='" + _Turnover.tcStartclientname + @"' and EC.long_name <='" + _Turnover.tcEndclientname + @"' ";

                // Replace turns a comma-separated list into a quoted IN list: "A1,B2" becomes
                // ('A1','B2').
                if (!string.IsNullOrWhiteSpace(_Turnover.tcClientCode))
                    _Turnover.tcMainstring = @" and CM.party_code in ('" + _Turnover.tcClientCode.Replace(",", "','") + @"') ";

                // Records the run in option history, with the start date formatted as dd/MM/yyyy
                // and ID 2680, before the file is built.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Internal Turnover", "STRUGMTF: Business to client reports for " + _Turnover.tdStartdate.ToString("dd/MM/yyyy"), 2680, "");

                // cFiletyp is overwritten with this location further down, after the dispatch test
                // has already used its original value.
                string lName = new evviLorClassLibrary(CurrUserObj).DownloadLocation();

                ModTurnoverSC objTurn = new ModTurnoverSC();
                // Forces tnAngleselection to 1 for the DAL call, whatever value the caller sent.
                _Turnover.tnAngleselection = 1;

                _Turnover.cFiletyp = lName;
                _Turnover.tcMainstring = "";
                string lzip = new bllTurnoverdetails(CurrUserObj).SebiMTFDatFilesSTR(_Turnover);
                // Names the zip after the .dat file with the extension removed: a path ending in
                // abc.dat yields a zip named abc that holds that one file.
                return Compressor.createZip(System.IO.Path.GetFileName(lzip).Replace(@".dat", @""), new string[] { lzip });

            }
            else
            {
                if (_Turnover.OptionTyp.Equals("NewTurnOverZip"))
                {
                    // The bill-plus-finance query converts the payin and payout dates with
                    // Convert.ToDateTime and, unlike the brokerage path, writes no option-history
                    // entry.
                    _ClientTurn = new dalTurnoverdetails(CurrUserObj).getBillplusfinance(_Turnover.tdStartdate, _Turnover.tdEnddate, Convert.ToDateTime(_Turnover.tdFoPayindate), Convert.ToDateTime(_Turnover.tdFopayoutdate), _Turnover.tnEntireexchange, _Turnover.tcExchangecode, _Turnover.tnAngleselection, _Turnover.tcMainstring, _Turnover.tcSubstring, _Turnover.tcClientFilter, _Turnover.tcStartclientcode, _Turnover.tcEndclientcode, _Turnover.tcStartclientname, _Turnover.tcEndclientname, 1);
                }
                else
                {
                    // gcOption and gnOptionID start as empty and zero. An unrecognised OptionTyp
                    // therefore still records history, with empty text and ID 0, and still runs
                    // the brokerage query.
                    string gcOption = string.Empty;
                    int gnOptionID = 0;
                    if (_Turnover.OptionTyp.Equals("BillPlusBrokPlusSTT"))
                    {
                        gcOption = "STRUGNEWTURN: Download - Internal Turnover, Brokerage and STT";
                        gnOptionID = 208;
                    }
                    else if (_Turnover.OptionTyp.Equals("BillPlusBrok"))
                    {
                        gcOption = "STRUGNEWTURN: Download - Internal Turnover and Brokerage";
                        gnOptionID = 175;
                    }
                    else if (_Turnover.OptionTyp.Equals("TurnHisttrend"))
                    {
                        gcOption = "STRUGNEWTURN: Download - Internal Turnover with split branch and sub-broker";
                        gnOptionID = 265;
                    }
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Internal Turnover", gcOption, gnOptionID, "");
                    // The brokerage query receives almost every filter on _Turnover.
                    // tnEntirebranch and tnEntireproduct are converted to int on the way.
                    _ClientTurn = new dalTurnoverdetails(CurrUserObj).getClientTurnplusbrok(_Turnover.tnEntireexchange, _Turnover.tcExchangecode, _Turnover.tnEntirebooktype, _Turnover.tcBooktypecode, _Turnover.tnStartsettlement, _Turnover.tnEndSettlement, _Turnover.tdStartdate, _Turnover.tdEnddate, _Turnover.tnIgnorefirmnumber, _Turnover.tnAngleselection, _Turnover.tnDatasessionid, _Turnover.tcMainstring, _Turnover.tcSubstring, _Turnover.tnIgnoreexchange, _Turnover.tnSebiturnover, _Turnover.tnAdjustrefund, _Turnover.tcFirmFilter, _Turnover.tnEntireZone, _Turnover.tcZonefilter, _Turnover.tnEntireregion, _Turnover.tcRegionfilter, Convert.ToInt32(_Turnover.tnEntirebranch), _Turnover.tcBranchfilter, Convert.ToInt32(_Turnover.tnEntireproduct), _Turnover.tcProductfilter, _Turnover.tcClientFilter, _Turnover.tcStartclientcode, _Turnover.tcEndclientcode, _Turnover.tcStartclientname, _Turnover.tcEndclientname, _Turnover.tnTurnonStrike);
                }


                List<ModTurnoverGridDeSC> _Turnovergrid = null;
                // Both non-dat paths converge here, so either query's table is turned into grid
                // rows and packed the same way.
                _Turnovergrid = FillTurnSc(_ClientTurn);

                // Splits the rows into lists of at most 50,000. For 120,000 rows that gives lists
                // of 50,000, 50,000 and 20,000.
                chunks = Compressor.SplitIntoChunks(_Turnovergrid, 50000);

                // chunks is passed by ref, so SerializeLargeData can change the caller's variable.
                // Each chunk becomes its own clsZipFile, and the outer list is then compressed
                // once more.
                collections = Compressor.SerializeLargeData(ref chunks, "", true);

                return Compressor.Execute<List<clsZipFile>>(collections, true);


            }







        }

    }
}
