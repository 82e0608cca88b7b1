/*
 * Serves courier-register, upfront-margin and courier-master-search reports. Each public method
 * creates a dalCourierRegister for the current user, runs one or two queries and returns the
 * result as a clsZipFile. A result leaves by one of three routes: a compressed list of typed model
 * rows through Compressor, a zipped XML export when a filter argument carries an "##Excel" suffix,
 * or a zipped text file built by CourierRegisterDosPrint.Ledger for the DOS variants. The private
 * static mappers turn DataTable rows into model objects; any column the query did not return gets
 * an empty string, zero or DateTime.MinValue. The DAL object sits in one field shared by all
 * methods; each public method assigns it before querying, and its finally block calls Dispose to
 * release and clear it, whether the call returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Configuration;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business layer over dalCourierRegister. It relies on the unqualified helpers
    /// DisposeDataTable, DisposeDataSet and DisposeGenericList. These drop large tables and lists
    /// as soon as their data has been handed on for compression or writing, before the method
    /// returns.
    /// </summary>
    public class BLLCourierRegister : BllDisposable
     {
        /// <summary>
        /// User context captured at construction. It is passed to every dalCourierRegister, to
        /// dalLDClassLibrary and to the DOS printer, and its FinancialYear and CompanyName are
        /// copied into the printer's gcFinancialyear and gcFirmname. The attribute only hides the
        /// property from debugger windows and has no effect at run time.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Data-access object for the call in progress. It is null between calls: each public
        /// method stores a new one here and its finally block disposes and clears it through
        /// Dispose.
        /// </summary>
        dalCourierRegister objDALCRegister = null;


        /// <summary>
        /// BLL constructor 
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public BLLCourierRegister(Model.modUser vCurrUserObj)
        {
            // Only stores the user. No database object is created until a report method runs, so
            // construction does no data-layer work.
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// BLL Dispose method
        /// </summary>
        private void Dispose()
        {
            // Disposes the DAL object if there is one, then sets the field to null. Calling it
            // twice does nothing the second time. A call that failed before the DAL object was
            // created also leaves nothing to release here.
            if (this.objDALCRegister != null) { this.objDALCRegister.Dispose(); this.objDALCRegister = null; }
        }

        /// <summary>
        /// Get Courier Register
        /// </summary>
        /// <param name="tnAngleSelection"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnEntireClient"></param>
        /// <param name="tcClientFilter"></param>
        /// <param name="tnEntireBranch"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tnEntireRegion"></param>
        /// <param name="tcRegionFilter"></param>
        /// <param name="tnEntireZone"></param>
        /// <param name="tcZoneFilter"></param>
        /// <param name="tcXMLFileName"></param>
        /// <returns></returns>
        public Model.clsZipFile getCourierRegister(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnEntireClient, string tcClientFilter, int tnEntireBranch, string tcBranchFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireZone, string tcZoneFilter,out string tcXMLFileName)
        {
            // Returns the courier register for the date range and the client, branch, region and
            // zone filters. The zone filter also carries the output option. "Z01##Excel" yields a
            // zipped XML export, while a value without "##" yields a compressed list of
            // getCourierRegisterDtl rows. On the list route, tcXMLFileName names the XML copy,
            // with schema, that was written to the download folder.
            try
            {
                string tcOptionType = "";
                // Splitting on "##" with StringSplitOptions.None works like this. "Z01##Excel"
                // gives ["Z01","Excel"], so the zone filter becomes "Z01" and the option "Excel".
                // "Z01" gives one element, which leaves the filter unchanged and the option empty.
                // "Z01##Excel##x" keeps only the first two parts. A null zone filter throws here,
                // before any database work.
                string[] loOption = tcZoneFilter.Split(new string[] { "##" }, StringSplitOptions.None);
                if (loOption != null && loOption.Length > 1)
                {
                    tcZoneFilter = loOption[0];
                    tcOptionType = loOption[1];
                }
                DataTable dtResult = null;
                tcXMLFileName = string.Empty;
                // A fresh DAL object for this call; the finally block releases it.
                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);

                // The zone filter passed here has already lost any "##option" suffix, so the DAL
                // only ever sees the bare zone value.
                dtResult = this.objDALCRegister.getCourierRegister(tnAngleSelection, tdStartdate, tdEnddate, tnEntireClient, tcClientFilter, tnEntireBranch, tcBranchFilter, tnEntireRegion, tcRegionFilter, tnEntireZone, tcZoneFilter);
                // WriteXml uses TableName as the element name of each row and cannot write a table
                // whose name is not set, so the name is assigned before either write below.
                dtResult.TableName = "CourierRegister";

                // A new GUID in its default hyphenated form makes the name unique per call.
                // Reports run at the same time therefore do not write over each other's XML file
                // in the download folder.
                tcXMLFileName = "CourierRegister" + Guid.NewGuid().ToString() + ".XML";

                // Checked after the query has run and the name is set. A zero-row result throws
                // before anything is written, so neither route produces an empty report. The
                // exception passes through the catch, and the finally still disposes the DAL
                // object.
                if (dtResult != null && dtResult.Rows.Count == 0) throw (new Exception("No records found. Cannot print."));

                // Exact, case-sensitive comparison: only the suffix "Excel" selects this route.
                // "excel", an empty option or any other text falls through to the list route.
                if (tcOptionType == "Excel")
                {
                    string fileName = "";
                    // A second GUID names the Excel export. On this route no file is written under
                    // the tcXMLFileName name, although that name is still returned through the out
                    // parameter.
                    fileName = Guid.NewGuid().ToString();
                    // DefaultView.ToTable() hands the writer a copy of the view's rows. No filter
                    // or sort is set on the view here, so the copy holds every current row in
                    // table order. The same GUID string is then passed to ServerZip.fnZipData.
                    XmlFileWriter.DataTableToXml(dtResult.DefaultView.ToTable(), fileName, true);
                    // Released before zipping, since only the written file is used from here on.
                    DisposeDataTable(ref dtResult);
                    return ServerZip.fnZipData(fileName);
                }
               
                // List route: the table is first saved with its schema under tcXMLFileName, so
                // that copy keeps column types. It is then converted to typed rows for the
                // response.
                dtResult.WriteXml(bllBase.getDownloadPath("") + tcXMLFileName, System.Data.XmlWriteMode.WriteSchema);



                // Each row becomes one getCourierRegisterDtl, and columns absent from the query
                // get defaults. ToList has already copied every value, so the table can be
                // disposed right after.
                List<Model.getCourierRegisterDtl> loData = getCourierRegisterDtl(dtResult);
                List<Model.ListContainer> loColl = new List<Model.ListContainer>();
                // ExeByte serialises the list, and AddCollection wraps the bytes as the single
                // entry of the ListContainer collection handed to Execute.
                loColl = Compressor.AddCollection(new[] { Compressor.ExeByte(loData) });
                // Both the table and the list are released once their bytes exist, so they are not
                // held while Execute builds the zip.
                DisposeDataTable(ref dtResult);
                DisposeGenericList(ref loData);

                // Execute turns the collection into the clsZipFile returned to the caller. Each
                // list route in this class passes the same flags, true and false.
                return Compressor.Execute(loColl, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success, on the no-records exception and on any DAL failure, so the
                // data-access object never outlives the call.
                Dispose();
            }
        }

        /// <summary>
        /// Get UpFront Margin
        /// </summary>
        /// <param name="tnAngleSelection"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnStockTimes"></param>
        /// <param name="tcExchangeFilter"></param>
        /// <param name="tcClientFilter"></param>
        /// <param name="tcStartClientCode"></param>
        /// <param name="tcEndClientCode"></param>
        /// <param name="tcStartClientName"></param>
        /// <param name="tcEndClientName"></param>
        /// <param name="tcXMLFileName"></param>
        /// <param name="_loclsZipFile"></param>
        /// <returns></returns>
        public Model.clsZipFile getUpFrontMargin(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnStockTimes, string tcExchangeFilter, string tcClientFilter, string tcStartClientCode, string tcEndClientCode, string tcStartClientName, string tcEndClientName, out string tcXMLFileName,out clsZipFile _loclsZipFile)
        {
            // Returns the upfront margin report. With an "##Excel" suffix on the end client code,
            // it returns a zipped XML export and sets _loclsZipFile to null. Otherwise it returns
            // the compressed stock breakup as the result and the compressed margin detail through
            // _loclsZipFile, so callers of the list route must read both. Unlike the courier
            // register, an empty margin result is not rejected here.
            try
            {
                string tcOptionType = "";
                // Same "##" convention as the courier register, but carried on the end client
                // code: "C999##Excel" becomes end code "C999" and option "Excel". A null end
                // client code throws here, before the history entry is written.
                string[] loOption = tcEndClientCode.Split(new string[] { "##" }, StringSplitOptions.None);
                if (loOption != null && loOption.Length > 1)
                {
                    tcEndClientCode = loOption[0];
                    tcOptionType = loOption[1];
                }


                // History text built from both dates and the stock-times value. Convert.ToString
                // formats each date with the current culture, so the wording depends on the
                // server's culture settings.
                string llcString = "From Date:" + Convert.ToString(tdStartdate) + " To Date: " + Convert.ToString(tdEnddate) + " Stock Check :" + tnStockTimes.ToString() ;
                string tcsource = "BLLCourierRegister";
                int nErrorNo = 588;
                // When all five client arguments are non-blank, the text starts with "Client :"
                // instead of "From Date:", still followed by the start date, end date and stock
                // value. If any of the five is null, empty or whitespace, the date wording from
                // the line above is kept.
                if ((!string.IsNullOrWhiteSpace(tcClientFilter)) && (!string.IsNullOrWhiteSpace(tcStartClientCode)) && (!string.IsNullOrWhiteSpace(tcEndClientCode)) && (!string.IsNullOrWhiteSpace( tcStartClientName)) && (!string.IsNullOrWhiteSpace(tcEndClientName)))
                  llcString = "Client :" + Convert.ToString(tdStartdate) + " To Date: " + Convert.ToString(tdEnddate) + " Stock Check :" + tnStockTimes.ToString();

                // The request is written to option history through dalLDClassLibrary before any
                // report data is fetched, so it is recorded even if the query later fails. The
                // source name, the text above and the number 588 are passed along with the fixed
                // "Excel" argument, whatever output option was chosen.
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(tcsource, llcString, nErrorNo, "Excel", "", "", 0, true, 1);


               

                DataTable dtResult = null;
                DataTable cfjndtResult = null;
                tcXMLFileName = string.Empty;
                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);

                // The main margin query uses every filter, with the end client code already
                // stripped of its option suffix.
                dtResult = this.objDALCRegister.getUpFrontMargin(tnAngleSelection, tdStartdate, tdEnddate, tnStockTimes, tcExchangeFilter, tcClientFilter, tcStartClientCode, tcEndClientCode, tcStartClientName, tcEndClientName);
                // Sets the row element name for the XML written on either route below.
                dtResult.TableName = "GetUpFrontMargin";


                // The XML name uses the same "CourierRegister" prefix as the courier register
                // method, followed by a new GUID.
                tcXMLFileName = "CourierRegister" + Guid.NewGuid().ToString() + ".XML";
                // Excel route: the margin table is written twice, once with schema under
                // tcXMLFileName and once through XmlFileWriter under a second GUID. Only the
                // second file is zipped and returned. The breakup query below never runs on this
                // route.
                if (tcOptionType == "Excel")
                {
                    // The out parameter must be set before the early return. Null here tells the
                    // caller that there is no separate detail zip.
                    _loclsZipFile= null;
                    dtResult.WriteXml(bllBase.getDownloadPath("") + tcXMLFileName, System.Data.XmlWriteMode.WriteSchema);
                    string fileName = "";
                    fileName = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(dtResult.DefaultView.ToTable(), fileName, true);
                    DisposeDataTable(ref dtResult);
                    return ServerZip.fnZipData(fileName);

                }
                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);

                // The breakup query takes only the angle, the dates and the stock times. The
                // exchange and client filters narrow the main margin rows but are not passed to
                // this call.
                cfjndtResult = this.objDALCRegister.getUpFrontBreakUp(tnAngleSelection, tdStartdate, tdEnddate, tnStockTimes);
                // This table is only mapped to a list and released; it is not written to XML.
                cfjndtResult.TableName = "GetUpFrontMarginBreakUp";

                // Only the main margin table is saved under tcXMLFileName; the breakup rows stay
                // out of the XML copy.
                dtResult.WriteXml(bllBase.getDownloadPath("") + tcXMLFileName, System.Data.XmlWriteMode.WriteSchema);


                // Both tables are mapped before either is disposed. ToList inside each mapper
                // copies the values, so disposing the tables afterwards does not affect the lists.
                List<Model.getUpFrontMarginDtl> loData = getUpFrontMarginDtl(dtResult);
                List<Model.getUpFrontMarginBreakUp> loData1 = getUpFrontMarginBreakUp(cfjndtResult);
                DisposeDataTable(ref dtResult);
                DisposeDataTable(ref cfjndtResult);



                // Breakup rows take the chunked path, SplitIntoChunks with a size of 50000 and
                // then SerializeLargeData. The detail rows use the single ExeByte call further
                // down.
                var loData1Chunks = Compressor.SplitIntoChunks(loData1, 50000);
                // Passed by ref, so SerializeLargeData may replace or clear the chunk list it is
                // given; the local is not used again afterwards.
                var lozip1 = Compressor.SerializeLargeData(ref loData1Chunks);


                List<Model.ListContainer> loColl = new List<Model.ListContainer>();
                loColl = Compressor.AddCollection(new[] { Compressor.ExeByte(loData) });
                // The detail zip leaves through the out parameter. The breakup zip built on the
                // next line is the return value, so the two halves of the report travel
                // separately.
                _loclsZipFile = Compressor.Execute(loColl, true, false);
                clsZipFile lozip = Compressor.Execute(lozip1, true, false);


                return lozip;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the DAL object on every exit, including the early Excel return.
                Dispose();
            }
        }

        /// <summary>
        /// object to List Convert (UpFrontMarginDtl)
        /// </summary>
        /// <param name="tnDataTable"></param>
        /// <returns></returns>
        private static List<Model.getUpFrontMarginDtl> getUpFrontMarginDtl(DataTable tnDataTable)
        {

            // Projects every row to one getUpFrontMarginDtl. Each field first checks that its
            // column exists, so a query that omits a column yields "" for text, 0 for numbers and
            // DateTime.MinValue for the transaction date rather than an exception. Converting the
            // values that are present is left to bllBase.String, bllBase.Double and
            // bllBase.DateTime.
            List<Model.getUpFrontMarginDtl> loRetunData = null;

                // ToList runs the whole query at once, so the list no longer reads from the table.
                // An empty table gives an empty list, not null.
                loRetunData = (from DataRow loDataRow in tnDataTable.Rows
                               select new Model.getUpFrontMarginDtl()
                   {
                       // Columns.Contains runs for every field of every row. With 43 fields and
                       // 10,000 rows, that is 430,000 lookups. Because lookups go by name, a
                       // column renamed in the query shows up here as a default value rather than
                       // an error.
                       CCLIENTCODE = tnDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(loDataRow["CCLIENTCODE"]) : "",
                       DTRANSACTIONDATE = tnDataTable.Columns.Contains("DTRANSACTIONDATE") ? bllBase.DateTime(loDataRow["DTRANSACTIONDATE"]) : DateTime.MinValue,
                       CCLIENTNAME = tnDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(loDataRow["CCLIENTNAME"]) : "",
                       CFAMILY = tnDataTable.Columns.Contains("CFAMILY") ? bllBase.String(loDataRow["CFAMILY"]) : "",
                       CBRANCHCODE = tnDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(loDataRow["CBRANCHCODE"]) : "",
                       CSUBFAMILY = tnDataTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(loDataRow["CSUBFAMILY"]) : "",
                       CDEALERCODE = tnDataTable.Columns.Contains("CDEALERCODE") ? bllBase.String(loDataRow["CDEALERCODE"]) : "",
                       CTEAMLEADER = tnDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(loDataRow["CTEAMLEADER"]) : "",
                       CINTRODUCERCODE = tnDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(loDataRow["CINTRODUCERCODE"]) : "",
                       CRELATIONSHIPCODE = tnDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(loDataRow["CRELATIONSHIPCODE"]) : "",
                       NFINBALANCE = tnDataTable.Columns.Contains("NFINBALANCE") ? bllBase.Double(loDataRow["NFINBALANCE"]) : 0,
                       NMARBALANCE = tnDataTable.Columns.Contains("NMARBALANCE") ? bllBase.Double(loDataRow["NMARBALANCE"]) : 0,
                       NCOLLATERAL = tnDataTable.Columns.Contains("NCOLLATERAL") ? bllBase.Double(loDataRow["NCOLLATERAL"]) : 0,
                       NBSEVAR = tnDataTable.Columns.Contains("NBSEVAR") ? bllBase.Double(loDataRow["NBSEVAR"]) : 0,
                       NNSEVAR = tnDataTable.Columns.Contains("NNSEVAR") ? bllBase.Double(loDataRow["NNSEVAR"]) : 0,
                       NSPANMARGIN = tnDataTable.Columns.Contains("NSPANMARGIN") ? bllBase.Double(loDataRow["NSPANMARGIN"]) : 0,
                       NEXCESS = tnDataTable.Columns.Contains("NEXCESS") ? bllBase.Double(loDataRow["NEXCESS"]) : 0,
                       NDEFICIT = tnDataTable.Columns.Contains("NDEFICIT") ? bllBase.Double(loDataRow["NDEFICIT"]) : 0,
                       Cfamilyname = tnDataTable.Columns.Contains("Cfamilyname") ? bllBase.String(loDataRow["Cfamilyname"]) : "",
                       Csubfamilyname = tnDataTable.Columns.Contains("Csubfamilyname") ? bllBase.String(loDataRow["Csubfamilyname"]) : "",
                       Cdealername = tnDataTable.Columns.Contains("Cdealername") ? bllBase.String(loDataRow["Cdealername"]) : "",
                       Cteamleadername = tnDataTable.Columns.Contains("Cteamleadername") ? bllBase.String(loDataRow["Cteamleadername"]) : "",
                       Cintroducername = tnDataTable.Columns.Contains("Cintroducername") ? bllBase.String(loDataRow["Cintroducername"]) : "",
                       Crelationshipname = tnDataTable.Columns.Contains("Crelationshipname") ? bllBase.String(loDataRow["Crelationshipname"]) : "",
                       Cnationalheadcode = tnDataTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(loDataRow["Cnationalheadcode"]) : "",
                       Cnationalheadname = tnDataTable.Columns.Contains("Cnationalheadname") ? bllBase.String(loDataRow["Cnationalheadname"]) : "",
                       Cregionalheadcode = tnDataTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(loDataRow["Cregionalheadcode"]) : "",
                       Cregionalheadname = tnDataTable.Columns.Contains("Cregionalheadname") ? bllBase.String(loDataRow["Cregionalheadname"]) : "",
                       Cregionalmanagercode = tnDataTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(loDataRow["Cregionalmanagercode"]) : "",
                       Cregionalmanagername = tnDataTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(loDataRow["Cregionalmanagername"]) : "",
                       Careamanagercode = tnDataTable.Columns.Contains("Careamanagercode") ? bllBase.String(loDataRow["Careamanagercode"]) : "",
                       Careamanagername = tnDataTable.Columns.Contains("Careamanagername") ? bllBase.String(loDataRow["Careamanagername"]) : "",
                       Cbranchmanagercode = tnDataTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(loDataRow["Cbranchmanagercode"]) : "",
                       Cbranchmanagername = tnDataTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(loDataRow["Cbranchmanagername"]) : "",
                       Cclusterheadcode = tnDataTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(loDataRow["Cclusterheadcode"]) : "",
                       Cclusterheadname = tnDataTable.Columns.Contains("Cclusterheadname") ? bllBase.String(loDataRow["Cclusterheadname"]) : "",
                       Cteammanagercode = tnDataTable.Columns.Contains("Cteammanagercode") ? bllBase.String(loDataRow["Cteammanagercode"]) : "",
                       Cteammanagername = tnDataTable.Columns.Contains("Cteammanagername") ? bllBase.String(loDataRow["Cteammanagername"]) : "",
                       Crocode = tnDataTable.Columns.Contains("Crocode") ? bllBase.String(loDataRow["Crocode"]) : "",
                       Croname = tnDataTable.Columns.Contains("Croname") ? bllBase.String(loDataRow["Croname"]) : "",
                       Czocode = tnDataTable.Columns.Contains("Czocode") ? bllBase.String(loDataRow["Czocode"]) : "",
                       Czoname = tnDataTable.Columns.Contains("Czoname") ? bllBase.String(loDataRow["Czoname"]) : "",
                       Cbranchname = tnDataTable.Columns.Contains("Cbranchname") ? bllBase.String(loDataRow["Cbranchname"]) : ""
                   }).ToList();

            return loRetunData;
        }
        /// <summary>
        /// object to List Convert (UpFrontMarginBreakUp)
        /// </summary>
        /// <param name="tnDataTable"></param>
        /// <returns></returns>
        private static List<Model.getUpFrontMarginBreakUp> getUpFrontMarginBreakUp(DataTable tnDataTable)
        {
            // Same projection for breakup rows: scrip, ISIN and beneficiary fields, quantities,
            // the running and final totals and the least value, plus the hierarchy codes and
            // names. Each field defaults to "" or 0 when its column is missing. No date column is
            // read, so no DateTime.MinValue default arises here.
            List<Model.getUpFrontMarginBreakUp> loRetunData = null;

            // ToList copies every value, which lets getUpFrontMargin dispose the breakup table
            // right after this call. An empty table still yields an empty list for the chunked
            // serialiser.
            loRetunData = (from DataRow loDataRow in tnDataTable.Rows
                           select new Model.getUpFrontMarginBreakUp()
                           {
                               CCLIENTCODE = tnDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(loDataRow["CCLIENTCODE"]) : "",
                               CCLIENTNAME = tnDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(loDataRow["CCLIENTNAME"]) : "",
                               CBRANCHCODE = tnDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(loDataRow["CBRANCHCODE"]) : "",
                               CSCRIPCODE = tnDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(loDataRow["CSCRIPCODE"]) : "",
                               CSCRIPNAME = tnDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(loDataRow["CSCRIPNAME"]) : "",
                               CISINCODE = tnDataTable.Columns.Contains("CISINCODE") ? bllBase.String(loDataRow["CISINCODE"]) : "",
                               CBENDPID = tnDataTable.Columns.Contains("CBENDPID") ? bllBase.String(loDataRow["CBENDPID"]) : "",
                               CBENDPCODE = tnDataTable.Columns.Contains("CBENDPCODE") ? bllBase.String(loDataRow["CBENDPCODE"]) : "",
                               NSTOCKQTY = tnDataTable.Columns.Contains("NSTOCKQTY") ? bllBase.Double(loDataRow["NSTOCKQTY"]) : 0,
                               NMARKETRATE = tnDataTable.Columns.Contains("NMARKETRATE") ? bllBase.Double(loDataRow["NMARKETRATE"]) : 0,
                               NVALUE = tnDataTable.Columns.Contains("NVALUE") ? bllBase.Double(loDataRow["NVALUE"]) : 0,
                               CFAMILY = tnDataTable.Columns.Contains("CFAMILY") ? bllBase.String(loDataRow["CFAMILY"]) : "",
                               CSUBFAMILY = tnDataTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(loDataRow["CSUBFAMILY"]) : "",
                               CDEALERCODE = tnDataTable.Columns.Contains("CDEALERCODE") ? bllBase.String(loDataRow["CDEALERCODE"]) : "",
                               CTEAMLEADER = tnDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(loDataRow["CTEAMLEADER"]) : "",
                               CINTRODUCERCODE = tnDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(loDataRow["CINTRODUCERCODE"]) : "",
                               CRELATIONSHIPCODE = tnDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(loDataRow["CRELATIONSHIPCODE"]) : "",
                               NOLDQTY = tnDataTable.Columns.Contains("NOLDQTY") ? bllBase.Double(loDataRow["NOLDQTY"]) : 0,
                               NRUNNINGTOTAL = tnDataTable.Columns.Contains("NRUNNINGTOTAL") ? bllBase.Double(loDataRow["NRUNNINGTOTAL"]) : 0,
                               NFINALTOTAL = tnDataTable.Columns.Contains("NFINALTOTAL") ? bllBase.Double(loDataRow["NFINALTOTAL"]) : 0,
                               NLEASTVALUE = tnDataTable.Columns.Contains("NLEASTVALUE") ? bllBase.Double(loDataRow["NLEASTVALUE"]) : 0,
                               Cfamilyname = tnDataTable.Columns.Contains("Cfamilyname") ? bllBase.String(loDataRow["Cfamilyname"]) : "",
                               Csubfamilyname = tnDataTable.Columns.Contains("Csubfamilyname") ? bllBase.String(loDataRow["Csubfamilyname"]) : "",
                               Cdealername = tnDataTable.Columns.Contains("Cdealername") ? bllBase.String(loDataRow["Cdealername"]) : "",
                               Cteamleadername = tnDataTable.Columns.Contains("Cteamleadername") ? bllBase.String(loDataRow["Cteamleadername"]) : "",
                               Cintroducername = tnDataTable.Columns.Contains("Cintroducername") ? bllBase.String(loDataRow["Cintroducername"]) : "",
                               Crelationshipname = tnDataTable.Columns.Contains("Crelationshipname") ? bllBase.String(loDataRow["Crelationshipname"]) : "",
                               Cnationalheadcode = tnDataTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(loDataRow["Cnationalheadcode"]) : "",
                               Cnationalheadname = tnDataTable.Columns.Contains("Cnationalheadname") ? bllBase.String(loDataRow["Cnationalheadname"]) : "",
                               Cregionalheadcode = tnDataTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(loDataRow["Cregionalheadcode"]) : "",
                               Cregionalheadname = tnDataTable.Columns.Contains("Cregionalheadname") ? bllBase.String(loDataRow["Cregionalheadname"]) : "",
                               Cregionalmanagercode = tnDataTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(loDataRow["Cregionalmanagercode"]) : "",
                               Cregionalmanagername = tnDataTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(loDataRow["Cregionalmanagername"]) : "",
                               Careamanagercode = tnDataTable.Columns.Contains("Careamanagercode") ? bllBase.String(loDataRow["Careamanagercode"]) : "",
                               Careamanagername = tnDataTable.Columns.Contains("Careamanagername") ? bllBase.String(loDataRow["Careamanagername"]) : "",
                               Cbranchmanagercode = tnDataTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(loDataRow["Cbranchmanagercode"]) : "",
                               Cbranchmanagername = tnDataTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(loDataRow["Cbranchmanagername"]) : "",
                               Cclusterheadcode = tnDataTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(loDataRow["Cclusterheadcode"]) : "",
                               Cclusterheadname = tnDataTable.Columns.Contains("Cclusterheadname") ? bllBase.String(loDataRow["Cclusterheadname"]) : "",
                               Cteammanagercode = tnDataTable.Columns.Contains("Cteammanagercode") ? bllBase.String(loDataRow["Cteammanagercode"]) : "",
                               Cteammanagername = tnDataTable.Columns.Contains("Cteammanagername") ? bllBase.String(loDataRow["Cteammanagername"]) : "",
                               Crocode = tnDataTable.Columns.Contains("Crocode") ? bllBase.String(loDataRow["Crocode"]) : "",
                               Croname = tnDataTable.Columns.Contains("Croname") ? bllBase.String(loDataRow["Croname"]) : "",
                               Czocode = tnDataTable.Columns.Contains("Czocode") ? bllBase.String(loDataRow["Czocode"]) : "",
                               Czoname = tnDataTable.Columns.Contains("Czoname") ? bllBase.String(loDataRow["Czoname"]) : "",
                               Cbranchname = tnDataTable.Columns.Contains("Cbranchname") ? bllBase.String(loDataRow["Cbranchname"]) : ""
                           }).ToList();

            return loRetunData;
        }
        /// <summary>
        /// object to List Convert (getCourierRegisterDtl)
        /// </summary>
        /// <param name="tnDataTable"></param>
        /// <returns></returns>
        private static List<Model.getCourierRegisterDtl> getCourierRegisterDtl(DataTable tnDataTable)
        {

            // Projects courier rows. The two date fields, DCOURIERDATE and DDELIVER_RETURNEDDATE,
            // fall back to DateTime.MinValue when their column is missing, so that value there can
            // stand for an absent column.
            List<Model.getCourierRegisterDtl> loRetunData = null;

            loRetunData = (from DataRow loDataRow in tnDataTable.Rows
                           select new Model.getCourierRegisterDtl()
                           {
                               DCOURIERDATE = tnDataTable.Columns.Contains("DCOURIERDATE") ? bllBase.DateTime(loDataRow["DCOURIERDATE"]) : DateTime.MinValue,
                               CCOURIERCODE = tnDataTable.Columns.Contains("CCOURIERCODE") ? bllBase.String(loDataRow["CCOURIERCODE"]) : "",
                               CCOURIERNAME = tnDataTable.Columns.Contains("CCOURIERNAME") ? bllBase.String(loDataRow["CCOURIERNAME"]) : "",
                               NDOCUMENTNUMBER = tnDataTable.Columns.Contains("NDOCUMENTNUMBER") ? bllBase.Double(loDataRow["NDOCUMENTNUMBER"]) : 0,
                               CCLIENTCODE = tnDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(loDataRow["CCLIENTCODE"]) : "",
                               CCLIENTNAME = tnDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(loDataRow["CCLIENTNAME"]) : "",
                               CTERMCODE = tnDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(loDataRow["CTERMCODE"]) : "",
                               CBRCODE = tnDataTable.Columns.Contains("CBRCODE") ? bllBase.String(loDataRow["CBRCODE"]) : "",
                               CFAMILY = tnDataTable.Columns.Contains("CFAMILY") ? bllBase.String(loDataRow["CFAMILY"]) : "",
                               CSUBCODE = tnDataTable.Columns.Contains("CSUBCODE") ? bllBase.String(loDataRow["CSUBCODE"]) : "",
                               CSUBFAMILY = tnDataTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(loDataRow["CSUBFAMILY"]) : "",
                               CDEALERCODE = tnDataTable.Columns.Contains("CDEALERCODE") ? bllBase.String(loDataRow["CDEALERCODE"]) : "",
                               CTEAMLEADER = tnDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(loDataRow["CTEAMLEADER"]) : "",
                               CINTRODUCERCODE = tnDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(loDataRow["CINTRODUCERCODE"]) : "",
                               CRELATIONSHIPCODE = tnDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(loDataRow["CRELATIONSHIPCODE"]) : "",
                               CDOCUMENTCONTENTS = tnDataTable.Columns.Contains("CDOCUMENTCONTENTS") ? bllBase.String(loDataRow["CDOCUMENTCONTENTS"]) : "",
                               CCOURIERSTATUS = tnDataTable.Columns.Contains("CCOURIERSTATUS") ? bllBase.String(loDataRow["CCOURIERSTATUS"]) : "",
                               CSMSMESSAGE = tnDataTable.Columns.Contains("CSMSMESSAGE") ? bllBase.String(loDataRow["CSMSMESSAGE"]) : "",
                               CDELIVERSTATUS = tnDataTable.Columns.Contains("CDELIVERSTATUS") ? bllBase.String(loDataRow["CDELIVERSTATUS"]) : "",
                               DDELIVER_RETURNEDDATE = tnDataTable.Columns.Contains("DDELIVER_RETURNEDDATE") ? bllBase.DateTime(loDataRow["DDELIVER_RETURNEDDATE"]) : DateTime.MinValue,
                               CPICKUPPERSON = tnDataTable.Columns.Contains("CPICKUPPERSON") ? bllBase.String(loDataRow["CPICKUPPERSON"]) : "",
                               CPICKUPMOBILENUMBER = tnDataTable.Columns.Contains("CPICKUPMOBILENUMBER") ? bllBase.String(loDataRow["CPICKUPMOBILENUMBER"]) : "",
                               CSENDSMS = tnDataTable.Columns.Contains("CSENDSMS") ? bllBase.String(loDataRow["CSENDSMS"]) : "",
                               CINDICATOR = tnDataTable.Columns.Contains("CINDICATOR") ? bllBase.String(loDataRow["CINDICATOR"]) : "",
                               NVALUE = tnDataTable.Columns.Contains("NVALUE") ? bllBase.Double(loDataRow["NVALUE"]) : 0,
                               CMOBILE = tnDataTable.Columns.Contains("CMOBILE") ? bllBase.String(loDataRow["CMOBILE"]) : "",
                               Cfamilyname = tnDataTable.Columns.Contains("Cfamilyname") ? bllBase.String(loDataRow["Cfamilyname"]) : "",
                               Csubfamilyname = tnDataTable.Columns.Contains("Csubfamilyname") ? bllBase.String(loDataRow["Csubfamilyname"]) : "",
                               Cdealername = tnDataTable.Columns.Contains("Cdealername") ? bllBase.String(loDataRow["Cdealername"]) : "",
                               Cteamleadername = tnDataTable.Columns.Contains("Cteamleadername") ? bllBase.String(loDataRow["Cteamleadername"]) : "",
                               Cintroducername = tnDataTable.Columns.Contains("Cintroducername") ? bllBase.String(loDataRow["Cintroducername"]) : "",
                               Crelationshipname = tnDataTable.Columns.Contains("Crelationshipname") ? bllBase.String(loDataRow["Crelationshipname"]) : "",
                               Cnationalheadcode = tnDataTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(loDataRow["Cnationalheadcode"]) : "",
                               Cnationalheadname = tnDataTable.Columns.Contains("Cnationalheadname") ? bllBase.String(loDataRow["Cnationalheadname"]) : "",
                               Cregionalheadcode = tnDataTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(loDataRow["Cregionalheadcode"]) : "",
                               Cregionalheadname = tnDataTable.Columns.Contains("Cregionalheadname") ? bllBase.String(loDataRow["Cregionalheadname"]) : "",
                               Cregionalmanagercode = tnDataTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(loDataRow["Cregionalmanagercode"]) : "",
                               Cregionalmanagername = tnDataTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(loDataRow["Cregionalmanagername"]) : "",
                               Careamanagercode = tnDataTable.Columns.Contains("Careamanagercode") ? bllBase.String(loDataRow["Careamanagercode"]) : "",
                               Careamanagername = tnDataTable.Columns.Contains("Careamanagername") ? bllBase.String(loDataRow["Careamanagername"]) : "",
                               Cbranchmanagercode = tnDataTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(loDataRow["Cbranchmanagercode"]) : "",
                               Cbranchmanagername = tnDataTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(loDataRow["Cbranchmanagername"]) : "",
                               Cclusterheadcode = tnDataTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(loDataRow["Cclusterheadcode"]) : "",
                               Cclusterheadname = tnDataTable.Columns.Contains("Cclusterheadname") ? bllBase.String(loDataRow["Cclusterheadname"]) : "",
                               Cteammanagercode = tnDataTable.Columns.Contains("Cteammanagercode") ? bllBase.String(loDataRow["Cteammanagercode"]) : "",
                               Cteammanagername = tnDataTable.Columns.Contains("Cteammanagername") ? bllBase.String(loDataRow["Cteammanagername"]) : "",
                               Crocode = tnDataTable.Columns.Contains("Crocode") ? bllBase.String(loDataRow["Crocode"]) : "",
                               Croname = tnDataTable.Columns.Contains("Croname") ? bllBase.String(loDataRow["Croname"]) : "",
                               Czocode = tnDataTable.Columns.Contains("Czocode") ? bllBase.String(loDataRow["Czocode"]) : "",
                               Czoname = tnDataTable.Columns.Contains("Czoname") ? bllBase.String(loDataRow["Czoname"]) : "",
                               Cbranchname = tnDataTable.Columns.Contains("Cbranchname") ? bllBase.String(loDataRow["Cbranchname"]) : ""
                           }).ToList();

            return loRetunData;
        }

        /// <summary>
        ///  Get Courier Register in DOS
        /// </summary>
        /// <param name="tnAngleSelection"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnEntireClient"></param>
        /// <param name="tcClientFilter"></param>
        /// <param name="tnEntireBranch"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tnEntireRegion"></param>
        /// <param name="tcRegionFilter"></param>
        /// <param name="tnEntireZone"></param>
        /// <param name="tcZoneFilter"></param>
        /// <param name="tcfilename"></param>
        /// <param name="tncopies"></param>
        /// <param name="tnFileType"></param>
        /// <param name="tcOptionType"></param>
        /// <param name="p_OutputType"></param>
        /// <returns></returns>
        public Model.clsZipFile getDosCourierRegister(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnEntireClient, string tcClientFilter, int tnEntireBranch, string tcBranchFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireZone, string tcZoneFilter, string tcfilename, int tncopies, int tnFileType, string tcOptionType, out string p_OutputType)
        {
            // Produces the courier register as a text file for printing instead of a compressed
            // list. The option type arrives as its own argument, so no "##" parsing is done, and
            // the zone filter goes to the DAL as given. There is no zero-row check: the table goes
            // straight to the printer. p_OutputType is set to an empty string and not changed
            // afterwards.
            try
            {
                p_OutputType = "";
                DataTable dtResult = null;

                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);

                dtResult = this.objDALCRegister.getCourierRegister(tnAngleSelection, tdStartdate, tdEnddate, tnEntireClient, tcClientFilter, tnEntireBranch, tcBranchFilter, tnEntireRegion, tcRegionFilter, tnEntireZone, tcZoneFilter);

                // The printer is configured through an object initializer: report kind, output
                // file, copy count and the user's year and company. tnFileType maps 0 to
                // "UpFrontMargin", 1 to "CandleSticksPrint", and every other value, 2 or -1 alike,
                // to "CandleSticksExcel". The output name is the bare file name from
                // getOutputFileName with ".txt" added.
                CourierRegisterDosPrint.Ledger objPrint = new CourierRegisterDosPrint.Ledger(this.CurrUserObj)
                {
                    tdStartdate = tdStartdate,
                    tdEnddate = tdEnddate,
                    tcReportselect = tnFileType == 0 ? "UpFrontMargin" : tnFileType == 1 ? "CandleSticksPrint" : "CandleSticksExcel",
                    tcOutputfile = getOutputFileName(tcfilename) + ".txt",
                     tnTotcopies = tncopies,
                     gcFinancialyear = this.CurrUserObj.FinancialYear,
                     gcFirmname = this.CurrUserObj.CompanyName
                };

                // PrintBody receives the raw table and the option type. The zip step reads the
                // file name back from the printer object, so any change PrintBody makes to
                // tcOutputfile is what gets zipped.
                objPrint.PrintBody(dtResult, tcOptionType);

                // The name given to ServerZip has no folder part, since getOutputFileName strips
                // it before ".txt" is added.
                return ServerZip.fnZipData(objPrint.tcOutputfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the DAL object whether printing succeeded or threw.
                Dispose();
            }
        }
        /// <summary>
        ///  Get Upfront Margin in DOS
        /// </summary>
        /// <param name="tnAngleSelection"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnStockTimes"></param>
        /// <param name="tcExchangeFilter"></param>
        /// <param name="tcClientFilter"></param>
        /// <param name="tcStartClientCode"></param>
        /// <param name="tcEndClientCode"></param>
        /// <param name="tcStartClientName"></param>
        /// <param name="tcEndClientName"></param>
        /// <param name="tcfilename"></param>
        /// <param name="tncopies"></param>
        /// <param name="tnFileType"></param>
        /// <param name="tcOptionType"></param>
        /// <param name="p_OutputType"></param>
        /// <returns></returns>
        public Model.clsZipFile getDosUpFrontMargin(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate, int tnStockTimes, string tcExchangeFilter, string tcClientFilter, string tcStartClientCode, string tcEndClientCode, string tcStartClientName, string tcEndClientName, string tcfilename, int tncopies, int tnFileType, string tcOptionType, out string p_OutputType)
        {
            // Text-file counterpart of getUpFrontMargin. Only the main margin query runs, so no
            // breakup is fetched and nothing is written to option history. The printer set-up,
            // including the tnFileType mapping and the ".txt" name, matches getDosCourierRegister.
            try
            {
                p_OutputType = "";
                DataTable dtResult = null;

                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);

                // All filters go to the DAL as given; an "##" suffix on the end client code is not
                // stripped on this path.
                dtResult = this.objDALCRegister.getUpFrontMargin(tnAngleSelection, tdStartdate, tdEnddate, tnStockTimes, tcExchangeFilter, tcClientFilter, tcStartClientCode, tcEndClientCode, tcStartClientName, tcEndClientName);



                CourierRegisterDosPrint.Ledger objPrint = new CourierRegisterDosPrint.Ledger(this.CurrUserObj)
                {
                    tdStartdate = tdStartdate,
                    tdEnddate = tdEnddate,
                    tcReportselect = tnFileType == 0 ? "UpFrontMargin" : tnFileType == 1 ? "CandleSticksPrint" : "CandleSticksExcel",
                    tcOutputfile = getOutputFileName(tcfilename) + ".txt",
                    tnTotcopies = tncopies,
                    gcFinancialyear = this.CurrUserObj.FinancialYear,
                    gcFirmname = this.CurrUserObj.CompanyName
                };

                // The printer gets the margin table and the option type; as in the courier
                // variant, the file to zip is read back from objPrint afterwards.
                objPrint.PrintBody(dtResult, tcOptionType);

                return ServerZip.fnZipData(objPrint.tcOutputfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the DAL object on every exit.
                Dispose();
            }
        }


        /// <summary>
        /// Output file name without any folder part
        /// </summary>
        /// <param name="tcfilename"></param>
        /// <returns></returns>
        private static string getOutputFileName(string tcfilename)
        {
            // Path.GetFileName drops any folder part. "C:\reports\margin" gives "margin", while a
            // value ending in a separator, such as "reports\", gives an empty string.
            string lcName = string.IsNullOrWhiteSpace(tcfilename) ? string.Empty : System.IO.Path.GetFileName(tcfilename);
            // Null, blank, or a path with no file part falls back to the name from
            // bllBase.getFileName(). Otherwise the stripped name is kept as it is, and the callers
            // add ".txt".
            return string.IsNullOrWhiteSpace(lcName) ? bllBase.getFileName() : lcName;
        }

        /// <summary>
        /// Master Search
        /// </summary>
        /// <param name="tcFilterString"></param>
        /// <param name="tcOptionType"></param>
        /// <returns></returns>
        public clsZipFile getCourierMasterSearch(string tcFilterString, string tcOptionType)
        {
            // Runs a master search, passing the filter text and option type straight to the DAL,
            // and returns the matching rows as a compressed list. Only the first table of the
            // returned DataSet is read, so the DAL call must return at least one table; any
            // further tables are ignored.
            try
            {
                this.objDALCRegister = new dalCourierRegister(this.CurrUserObj);
                DataSet dtResult = this.objDALCRegister.getCourierMasterSearch(tcFilterString, tcOptionType);


                List<Model.getCourierMasterSearch> loData = getCourierMasterSearch(dtResult.Tables[0]);
                List<Model.ListContainer> loColl = new List<Model.ListContainer>();
                loColl = Compressor.AddCollection(new[] { Compressor.ExeByte(loData) });
                // The whole DataSet is released, not only the table that was mapped.
                DisposeDataSet(ref dtResult);
                DisposeGenericList(ref loData);

                // Same Execute flags as the other list routes, true and false.
                return Compressor.Execute(loColl, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the DAL object whether the search succeeded or threw.
                Dispose();
            }
        }
        /// <summary>
        /// Object To List convert (CourierMasterSearch)
        /// </summary>
        /// <param name="tnDataTable"></param>
        /// <returns></returns>
        private static List<Model.getCourierMasterSearch> getCourierMasterSearch(DataTable tnDataTable)
        {
            // Each row becomes a getCourierMasterSearch with six text fields, each defaulting to
            // "" when its column is missing. NSelect starts false on every row, so the result
            // arrives with nothing selected.
            List<Model.getCourierMasterSearch> loRetunData = null;

            loRetunData = (from DataRow loDataRow in tnDataTable.Rows select new Model.getCourierMasterSearch()
            {
                OOWNCODE = tnDataTable.Columns.Contains("OOWNCODE") ? bllBase.String(loDataRow["OOWNCODE"]) : "",
                FIBSACCT = tnDataTable.Columns.Contains("FIBSACCT") ? bllBase.String(loDataRow["FIBSACCT"]) : "",
                TERMINAL = tnDataTable.Columns.Contains("TERMINAL") ? bllBase.String(loDataRow["TERMINAL"]) : "",
                BRCODE = tnDataTable.Columns.Contains("BRCODE") ? bllBase.String(loDataRow["BRCODE"]) : "",
                STATE = tnDataTable.Columns.Contains("STATE") ? bllBase.String(loDataRow["STATE"]) : "",
                COUNTRY = tnDataTable.Columns.Contains("COUNTRY") ? bllBase.String(loDataRow["COUNTRY"]) : "",
                NSelect=false
            }).ToList();

            return loRetunData;
        }
     }
}
