using System;
using System.Data;
using System.Linq;
using Model;
using Ldcommon;
using System.Diagnostics;
using crossmonth;

namespace DAL
{
    public partial class DALCrossMonth:DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;

        private Microsoft.Practices.EnterpriseLibrary.Data.Database _resDB;
        private string _resErrorMsg = "";
        Ldcommon.ldclasslibrary clsDBConnection;

        public DALCrossMonth(Model.modUser vCurrUserObj)
        {
            clsDBConnection = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;

            // The returned status is not checked; a failed initialisation surfaces later through
            // gcErrormessage or the query call itself.
            string lcConnectionStatus = DBConnection.Initconnection(CurrUserObj, clsDBConnection, "");
           
            // _resDB is only assigned here and is not used by the report methods, which all work
            // through clsDBConnection.
            _resDB = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }

        public DataTable Instrumentturn(int tnEntireDate, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice, string OptType)
        {

            DataTable rsBillData = null;
            Turnover clsBillGeneration = new Turnover();
            try
            {
                // Product filtering is all-or-one: an empty tcProductFilter keeps tnEntireProduct
                // at 1, and any non-empty value switches it to 0 and is passed through as the
                // product code. A null filter also counts as non-empty here.
                Int32 tnEntireProduct = 1;

                string tcproductcode1 = string.Empty;
                if (tcProductFilter != "")
                {
                    tnEntireProduct = 0;
                    tcproductcode1 = tcProductFilter;
                }


                // OptType is compared case-sensitively; only INST goes to Instrumentturn, and FAM,
                // BRN and DAE share Turndailpluscumcompare with an empty main string and the
                // firm-number and stock-price flags.
                if (OptType.Equals("INST"))
                    rsBillData = clsBillGeneration.Instrumentturn(tnEntireDate, tdStartdate, tdEnddate, tnEntireexchange,
                        tcExchangecode, tnEntirebooktype,
                        tcBooktypecode, tnStartsettlement, tnEndsettlement,
                        tcMainstring, tnEntireProduct, tcproductcode1, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter,
                        tnAngleselection, this.clsDBConnection, tcFirmFilter);
                else if (OptType.Equals("FAM") || OptType.Equals("BRN") || OptType.Equals("DAE"))
                    rsBillData = clsBillGeneration.Turndailpluscumcompare(tnEntireDate, tdStartdate, tdEnddate, tnEntireexchange,
                        tcExchangecode, tnEntirebooktype,
                        tcBooktypecode, tnStartsettlement, tnEndsettlement,
                        "", tnEntireProduct, tcproductcode1, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter,
                        tnAngleselection, this.clsDBConnection, tnIgnorefirmnumber, tcFirmFilter, tnInclstkprice);

                // Errors from the turnover query are reported through gcErrormessage on the shared
                // connection object rather than by exception, so this must be read right after the
                // query call and before anything else uses clsDBConnection.
                _resErrorMsg = this.clsDBConnection.gcErrormessage;

                if (ErrorHelper.HasError(_resErrorMsg))
                    throw new Exception(_resErrorMsg);

                string scrname = string.Empty, scrdesc = string.Empty;
                Int32 nscrnumb = 0;

                // Each report type maps to a fixed screen number and a title that embeds the
                // period, e.g. "Family Ranking' From '01-Apr-2023' To '30-Apr-2023'". The quote
                // marks are part of the stored text.
                if (OptType.Equals("INST"))
                {
                    scrname = "Instrument Ranking";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1706;

                }
                else if (OptType.Equals("FAM"))
                {

                    scrname = "Family Ranking";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1004;

                }
                else if (OptType.Equals("BRN"))
                {

                    scrname = "Exchange Ranking";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1324;


                }
                else if (OptType.Equals("DAE"))
                {

                    scrname = "Dates Ranking";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1344;


                }

                // Only the first code of a comma-separated list is kept for the history log, e.g.
                // "NSE,BSE" gives "NSE"; a null code leaves it empty.
                string tcTempExch = string.Empty;

                if (tcExchangecode != null)
                {
                    var tcExchangeCodearr = tcExchangecode.Split(',');
                    tcTempExch = tcExchangeCodearr[0];
                }

                string tcTempBook = string.Empty;

                if (tcBooktypecode != null)
                {
                    var tcBooktypecodearr = tcBooktypecode.Split(',');
                    tcTempBook = tcBooktypecodearr[0];
                }

                var resulthistory = new dalLDClassLibrary(this.CurrUserObj).OptionHistory(scrdesc, scrname, nscrnumb,
                    string.Empty, tcTempExch, tcTempBook,
                    tnStartsettlement, true, 1);

                // _resErrorMsg is not refreshed after OptionHistory, so this repeats the earlier
                // check on the same value; a failure recorded by the history call is not caught
                // here.
                if (ErrorHelper.HasError(_resErrorMsg))
                    throw new Exception(_resErrorMsg);

                // If OptType matches none of INST, FAM, BRN or DAE, rsBillData stays null and this
                // line throws NullReferenceException instead of the "No Data to Display" message.
                // Note that the history row is already written before this check runs.
                if (rsBillData.Rows.Count <= 0)
                    throw new Exception("No Data to Display");

                return rsBillData;

            }
            finally
            {
                // The finally block runs on every exit, including the "No Data to Display" throw,
                // so the connection is always released and the helper disposed; this also means a
                // DALCrossMonth instance is good for one report call, since later calls reuse a
                // killed connection.
                DBConnection.Kill(this.clsDBConnection);

                clsBillGeneration.Dispose();
                clsBillGeneration = null;
            }
        }

        public DataTable getCrossmonth(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, int tnPreviousyear, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice,string OptType)
        {

            DataTable rsBillData = null;
            crossmonth.crmth clscrossmonth = new crossmonth.crmth();
            try
            {

                string scrname = string.Empty, scrdesc = string.Empty;
                Int32 nscrnumb = 0;

                // These checks are separate ifs, not else-if, so an unmatched OptType leaves the
                // name empty and screen number 0, and the history row is still written with those
                // values.
                if (OptType == "FCrossTurnover")
                {
                    scrname = "Family cross month Turno/ver";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1378;

                }


                if (OptType == "BrancCrossTurnover")
                {
                    scrname = "Branch Cross Month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1122;

                }

                if (OptType == "ClientCrossTurnover")
                {
                    scrname = "Client cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1120;

                }

                if (OptType == "IntroducerCrossTurnover")
                {
                    scrname = "Introducer cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1988;
                }

                if (OptType == "TeamleaderCrossTurnover")
                {
                    scrname = "Teamleader cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1992;
                }

                if (OptType == "DealerCrossTurnover")
                {
                    scrname = "Dealer cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1371;
                }

                if (OptType == "RegionCrossTurnover")
                {
                    scrname = "Region cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1326;
                }


                if (OptType == "ZonalCrossTurnover")
                {
                    scrname = "Zonal cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 1346;
                }

                // The delayed-charges option reuses the Zonal title text but logs under its own
                // screen number 2688.
                if (OptType == "DelayaedChargesCrossTurnover")
                {
                    scrname = "Zonal cross month Turnover";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" +
                              tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Click";
                    nscrnumb = 2688;
                }

                string tcTempExch = string.Empty;

                if (tcExchangecode != null)
                {
                    var tcExchangeCodearr = tcExchangecode.Split(',');
                    tcTempExch = tcExchangeCodearr[0];
                }

                string tcTempBook = string.Empty;

                if (tcBooktypecode != null)
                {
                    var tcBooktypecodearr = tcBooktypecode.Split(',');
                    tcTempBook = tcBooktypecodearr[0];
                }

                // Unlike Instrumentturn, this call passes the full comma-separated exchange and
                // book-type strings, so the first-code values computed above are not used here.
                // Note that the history row is written before the report query runs, so it is
                // logged even if the query fails or returns nothing.
                var resulthistory = new dalLDClassLibrary(this.CurrUserObj).OptionHistory(scrdesc, scrname, nscrnumb, string.Empty, tcExchangecode, tcBooktypecode,
                    tnStartsettlement, true, 1);

              
                if (OptType == "FCrossTurnover")
                    rsBillData = clscrossmonth.getFamilycrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear,tnEntireZone,tcZonefilter,tnEntireregion,tcRegionfilter,tnEntirebranch,tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "BrancCrossTurnover")
                    rsBillData = clscrossmonth.getBranchcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "ClientCrossTurnover")
                {
                    // The client report takes an extra stock-refund flag that is always passed as
                    // 0 from here.
                    int tnInclstkrefund = 0;
                    rsBillData = clscrossmonth.getClientcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice, tnInclstkrefund);
                }
                else if (OptType == "IntroducerCrossTurnover")
                    rsBillData = clscrossmonth.getIntroducercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "TeamleaderCrossTurnover")
                    rsBillData = clscrossmonth.getTeamleadercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "DealerCrossTurnover")
                    rsBillData = clscrossmonth.getDealercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "RegionCrossTurnover")
                    rsBillData = clscrossmonth.getRegioncrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter, tnInclstkprice);
                else if (OptType == "ZonalCrossTurnover")
                    rsBillData = clscrossmonth.getZonalcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection,tcProductFilter, tnInclstkprice);
                else if (OptType == "DelayaedChargesCrossTurnover")
                    rsBillData = clscrossmonth.getdelayaedchargescrossmonth(tnEntireexchange, tcExchangecode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection, tcProductFilter);


                _resErrorMsg = this.clsDBConnection.gcErrormessage;

                if (ErrorHelper.HasError(_resErrorMsg))
                    throw new Exception(_resErrorMsg);

                // An OptType matching no branch leaves rsBillData null, and this line then throws
                // NullReferenceException.
                if (rsBillData.Rows.Count <= 0)
                    throw new Exception("No Data to Display");

                return rsBillData;

            }
            finally
            {
                DBConnection.Kill(this.clsDBConnection);

                clscrossmonth.Dispose();
                clscrossmonth = null;
            }



        }

        public DataTable getExtraCharges(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
          int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, int tnEntireproduct, string tnProductcode)
        {

            DataTable rsBillData = null;
            Extraqry _objextra = new Extraqry();
            try
            {

                string scrname = "Extra Charges";
                scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                string scrdesc = "Click";
                Int32 nscrnumb = 1274;

                // Angle selection 7 replaces the Extra Charges title, description and screen
                // number with the AED ones; any other value keeps the defaults.
                if (tnAngleselection == 7)
                {
                    scrname = "Show AED";
                    scrname = scrname + "' From '" + tdStartdate.ToString("dd-MMM-yyyy") + "' To '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                    scrdesc = "Show AED";
                    nscrnumb = 2565;
                }

                // In this method the query runs before the history row is written, so a failed
                // query is not logged.
                rsBillData = _objextra.getExtralevies(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, this.clsDBConnection,tnEntireproduct,tnProductcode);



                _resErrorMsg = this.clsDBConnection.gcErrormessage;

                if (ErrorHelper.HasError(_resErrorMsg))
                {
                    throw new Exception(_resErrorMsg);
                }

                string tcTempExch = string.Empty;

                if (tcExchangecode != null)
                {
                    var tcExchangeCodearr = tcExchangecode.Split(',');
                    tcTempExch = tcExchangeCodearr[0];
                }

                string tcTempBook = string.Empty;

                if (tcBooktypecode != null)
                {
                    var tcBooktypecodearr = tcBooktypecode.Split(',');
                    tcTempBook = tcBooktypecodearr[0];
                }

                // As in getCrossmonth, the full code lists are logged and the first-code values
                // are left unused.
                var resulthistory = new dalLDClassLibrary(this.CurrUserObj).OptionHistory(scrdesc, scrname, nscrnumb, string.Empty, tcExchangecode, tcBooktypecode,
                    tnStartsettlement, true, 1);
                // _resErrorMsg still holds the value checked after the query, so this second check
                // cannot fail from the history call.
                if (ErrorHelper.HasError(_resErrorMsg))
                    throw new Exception(_resErrorMsg);

                if (rsBillData.Rows.Count <= 0)
                    throw new Exception("No Data to Display");

                return rsBillData;

            }
            finally
            {
                DBConnection.Kill(this.clsDBConnection);

                _objextra.Dispose();
                _objextra = null;
            }



        }

    }
}
