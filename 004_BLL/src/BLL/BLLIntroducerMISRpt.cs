/*
 * Produces four introducer MIS reports as compressed payloads. Each public report method creates a
 * DAL object bound to the stored user and runs one query with the caller's firm, date-range,
 * branch and product filters plus report-specific values. It then maps the returned DataTable into
 * Model objects by column name through the matching public Fill method. The mapped result goes to
 * Compressor.Execute, which returns a clsZipFile. The cross-month report differs: its Fill method
 * also serializes the mapped list and wraps it in ListContainer objects before compression. The
 * only shared state is the user object set in the constructor, so no call order is needed beyond
 * construction.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;


namespace BLL
{
    /// <summary>
    /// Holds no data of its own besides the user object, so one instance can serve several report
    /// calls in turn. Each call creates its own DAL object, table and result, and nothing carries
    /// over from one call to the next.
    /// </summary>
    public class BLLIntroducerMISRpt : BllDisposable
    {
        /// <summary>
        /// Private property assigned once in the constructor and only read afterwards. Every DAL
        /// object the report methods create receives this same user instance.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Stores the given user without checking it. A null user is kept as is and reaches the DAL
        /// constructors only when a report method runs, so whatever the DAL does with it happens
        /// then, not at construction.
        /// </summary>
        public BLLIntroducerMISRpt(modUser vCurrUserObj)
        {
            CurrUserObj = (vCurrUserObj);
         }

        /// <summary>
        /// Rows from this report are keyed by CZOCODE and CZONAME and carry counts, turnover and
        /// brokerage as doubles. The filters, dates and tnInclstkprice go to the DAL unchanged.
        /// This layer does no validation, so empty filter strings or a start date after the end
        /// date are passed straight to the query.
        /// </summary>
        public clsZipFile Introbrokmth(string tcFirmfilter, System.DateTime tdStartdate, System.DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            try
            {
                // A new DALIntroducerMISRpt is created for this call with the stored user. Its
                // table is the only input to the mapping step, so its column names must match the
                // nine names FillIntrobrokmth reads, or the mapping throws.
                DataTable ldt = (new DAL.DALIntroducerMISRpt(CurrUserObj).getIntrobrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice));
                // A table with no rows gives an empty list rather than null, so Compressor.Execute
                // always receives a list object when this line completes.
                List<Introbrokmth> lobjList = FillIntrobrokmth(ldt);
                // The list is compressed with the same true, false and empty-string arguments that
                // every report in this class uses. The returned clsZipFile is the method's result,
                // with no further processing.
                return Compressor.Execute(lobjList, true, false, "");
            }
            catch (System.Exception ex)
            {
                // Exceptions from the query, the mapping or the compression all end up here and
                // are passed on to the caller. Nothing is logged, replaced or converted into a
                // return value.
                throw ex;
            }
        }

        /// <summary>
        /// Monthly comparison report keyed by CMONTH. The six double values go to the DAL in order,
        /// first through sixth, so their position in the argument list carries meaning. Each mapped
        /// row has seven NFO total fields, one more than the number of values passed in.
        /// </summary>
        public clsZipFile Introbrokcompmth(string tcFirmfilter, System.DateTime tdStartdate, System.DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            try
            {
                // Argument order must stay aligned with getIntrobrokcompmth. All six values are
                // doubles, so swapping two of them still compiles but silently changes the query
                // input, for example passing tnSecondbrok where tnFirstbrok is expected.
                DataTable ldt = (new DAL.DALIntroducerMISRpt(CurrUserObj).getIntrobrokcompmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok));
                // Each table row becomes one Introbrokcompmth holding the CMONTH string and the
                // seven NFO totals, in the order the query returned the rows.
                List<Introbrokcompmth> lobjList = FillIntrobrokcompmth(ldt);
                // Uses the same compression call and arguments as the other reports, so callers
                // handle all four results the same way.
                return Compressor.Execute(lobjList, true, false, "");
            }
            catch (System.Exception ex)
            {
                // Any failure in the query, mapping or compression propagates to the caller
                // unchanged in kind. No partial result is returned.
                throw ex;
            }
        }

        /// <summary>
        /// Takes the same filter set as Introbrokmth, including tnInclstkprice, but the flow
        /// differs after mapping. FillIntrocrossmonth returns already-serialized containers, so a
        /// List&lt;ListContainer&gt; is compressed here instead of the model list.
        /// </summary>
        public clsZipFile Introcrossmonth(string tcFirmfilter, System.DateTime tdStartdate, System.DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            try
            {
                // getIntrocrossmonth must return every per-month column that FillIntrocrossmonth
                // reads, 300 columns in all. A single missing or renamed column makes the whole
                // report fail during mapping.
                DataTable ldt = (new DAL.DALIntroducerMISRpt(CurrUserObj).getIntrocrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice));
                // The container list is built from one byte array that holds the serialized form
                // of all the mapped rows, not from the individual Introcrossmonth objects.
                List<ListContainer> lobjContainer = FillIntrocrossmonth(ldt);
                // The rows pass through Compressor twice: once through ExeByte and AddCollection
                // inside the Fill method, and again through Execute here with the arguments shared
                // by the other reports.
                return Compressor.Execute(lobjContainer, true, false, "");
            }
            catch (System.Exception ex)
            {
                // Exceptions from the DAL, the mapping, the ExeByte/AddCollection packaging or the
                // final compression all reach the caller through this rethrow.
                throw ex;
            }
        }

        /// <summary>
        /// Per-introducer breakup of the comparison report. It takes the same parameters, in the
        /// same order, as Introbrokcompmth. Its rows also carry introducer, branch, CROCODE/CRONAME
        /// and zone fields next to CMONTH and the seven NFO totals.
        /// </summary>
        public clsZipFile Introbreakupbrokmth(string tcFirmfilter, System.DateTime tdStartdate, System.DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            try
            {
                // As in Introbrokcompmth, the six doubles must match the DAL's argument order. The
                // compiler cannot detect two of them being swapped, because they share one type.
                DataTable ldt = (new DAL.DALIntroducerMISRpt(CurrUserObj).getIntrobreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok));
                // The mapping reads the same seven NFO total column names as FillIntrobrokcompmth.
                // A change to those names in one query therefore usually needs the same change in
                // the other.
                List<Introbreakupbrokmth> lobjList = FillIntrobreakupbrokmth(ldt);
                // Same compression call and arguments as the rest of the class. The caller
                // receives only the clsZipFile.
                return Compressor.Execute(lobjList, true, false, "");
            }
            catch (System.Exception ex)
            {
                // Failures propagate to the caller. Because the whole pipeline sits inside this
                // try, this includes failures from the mapping step.
                throw ex;
            }
        }


        /// <summary>
        /// Maps each row to an Introbrokmth, keeping table row order. Columns are looked up by
        /// name, so a table missing any of the nine names read here makes the DataRow indexer throw
        /// ArgumentException, which is rethrown. A null table fails at the Rows access.
        /// </summary>
        public List<Introbrokmth> FillIntrobrokmth(System.Data.DataTable vDataTable)
        {
            // This null is never returned. Either the query below assigns a list, or the catch
            // rethrows and the method exits without a value.
            List<Model.Introbrokmth> lobjIntrobrokmthList = null;
            try
            {
                // DataRowCollection is non-generic, so naming DataRow in the from clause makes the
                // query cast each item. ToList runs the whole query at once inside the try, so
                // every conversion error surfaces here rather than later during compression.
                lobjIntrobrokmthList = (from DataRow ldatrow in vDataTable.Rows
                                        select new Model.Introbrokmth()
                                        {

                                            // Text columns are read through bllBase.String with
                                            // the flag set to true, and numeric columns through
                                            // bllBase.Double. Every count, including the
                                            // introducer and client counts, is therefore held as a
                                            // double, not an integer.
                                            CZOCODE = bllBase.String(ldatrow["CZOCODE"], true),
                                            CZONAME = bllBase.String(ldatrow["CZONAME"], true),
                                            NTOTALINTRODUCER = bllBase.Double(ldatrow["NTOTALINTRODUCER"]),
                                            NTOTALCLIENTS = bllBase.Double(ldatrow["NTOTALCLIENTS"]),
                                            NTOTALTRADEDCLIENTS = bllBase.Double(ldatrow["NTOTALTRADEDCLIENTS"]),
                                            NGROSSTURNOVER = bllBase.Double(ldatrow["NGROSSTURNOVER"]),
                                            NGROSSBROK = bllBase.Double(ldatrow["NGROSSBROK"]),
                                            NSUBBROKERAGE = bllBase.Double(ldatrow["NSUBBROKERAGE"]),
                                            NNETBROKERAGE = bllBase.Double(ldatrow["NNETBROKERAGE"]),

                                        }).ToList();
            }
            catch
            {
                // A bare throw rethrows the original exception object without wrapping it. This
                // try/catch adds no handling of its own.
                throw;
            }
            // Returns one element per table row; a table with zero rows gives an empty list.
            return lobjIntrobrokmthList;
        }

        /// <summary>
        /// Same mapping pattern as FillIntrobrokmth: one object per row, with fields read by fixed
        /// column names. Any missing name aborts the whole list.
        /// </summary>
        public List<Introbrokcompmth> FillIntrobrokcompmth(System.Data.DataTable vDataTable)
        {
            // Starts as null but is always replaced by the query result or abandoned by the
            // rethrow, so callers never receive null from this method.
            List<Model.Introbrokcompmth> lobjIntrobrokcompmthList = null;
            try
            {
                // The query is deferred until ToList runs. Forcing it here keeps every column
                // lookup and conversion failure inside the try and inside this method call.
                lobjIntrobrokcompmthList = (from DataRow ldatrow in vDataTable.Rows
                                            select new Model.Introbrokcompmth()
                                            {

                                                // CMONTH is the only text field; the seven NFO
                                                // totals are doubles. CMONTH is kept exactly as the
                                                // table gives it, so the month order in the result
                                                // is the row order the query returns. This method
                                                // does no sorting.
                                                CMONTH = bllBase.String(ldatrow["CMONTH"], true),
                                                NFOFIRTOTAL = bllBase.Double(ldatrow["NFOFIRTOTAL"]),
                                                NFOSECTOTAL = bllBase.Double(ldatrow["NFOSECTOTAL"]),
                                                NFOTHIRTOTAL = bllBase.Double(ldatrow["NFOTHIRTOTAL"]),
                                                NFOFOURTOTAL = bllBase.Double(ldatrow["NFOFOURTOTAL"]),
                                                NFOFIFTHTOTAL = bllBase.Double(ldatrow["NFOFIFTHTOTAL"]),
                                                NFOSIXTHTOTAL = bllBase.Double(ldatrow["NFOSIXTHTOTAL"]),
                                                NFOOTHERTOTAL = bllBase.Double(ldatrow["NFOOTHERTOTAL"]),

                                            }).ToList();
            }
            catch
            {
                // Rethrows the original exception unchanged.
                throw;
            }
            // One Introbrokcompmth per row; no rows gives an empty list.
            return lobjIntrobrokcompmthList;
        }

        /// <summary>
        /// Maps the wide cross-month result and then serializes it into containers, so callers get
        /// packaged bytes rather than typed rows. Each row has seven text identifiers and
        /// NINTROCLIENTS. It also has 23 figures for each of twelve months, listed April through
        /// March, four overall totals and one INCLAMOUNT per month.
        /// </summary>
        public List<ListContainer> FillIntrocrossmonth(System.Data.DataTable vDataTable)
        {
            // Typed as the model list, unlike the method's return type. It exists only to be
            // serialized once mapping finishes.
            List<Model.Introcrossmonth> lobjIntrocrossmonthList = null;
            try
            {
                // ToList forces all rows to be mapped inside the try. A lookup failure on any of
                // the 300 column names, or a conversion failure, stops the method before anything
                // is serialized.
                lobjIntrocrossmonthList = (from DataRow ldatrow in vDataTable.Rows
                                           select new Model.Introcrossmonth()
                                           {

                                               // The column count works out as follows: 7 strings,
                                               // then 1 client count, then 12 months × 23 figures =
                                               // 276, then 4 totals and 12 INCLAMOUNT values. That
                                               // gives 7 + 1 + 276 + 4 + 12 = 300 columns per row,
                                               // all of which the query must supply under these
                                               // exact names.
                                               CINTRODUCERCODE = bllBase.String(ldatrow["CINTRODUCERCODE"], true),
                                               CINTRODUCERNAME = bllBase.String(ldatrow["CINTRODUCERNAME"], true),
                                               CBRANCHCODE = bllBase.String(ldatrow["CBRANCHCODE"], true),
                                               CROCODE = bllBase.String(ldatrow["CROCODE"], true),
                                               CRONAME = bllBase.String(ldatrow["CRONAME"], true),
                                               CZOCODE = bllBase.String(ldatrow["CZOCODE"], true),
                                               CZONAME = bllBase.String(ldatrow["CZONAME"], true),
                                               NINTROCLIENTS = bllBase.Double(ldatrow["NINTROCLIENTS"]),
                                               NAPRNORMALBROK = bllBase.Double(ldatrow["NAPRNORMALBROK"]),
                                               NAPRNORMALTURNOVER = bllBase.Double(ldatrow["NAPRNORMALTURNOVER"]),
                                               NAPRNORMALREFUND = bllBase.Double(ldatrow["NAPRNORMALREFUND"]),
                                               NAPRCLIENTTRADES = bllBase.Double(ldatrow["NAPRCLIENTTRADES"]),
                                               NAPRDELIVERYBROK = bllBase.Double(ldatrow["NAPRDELIVERYBROK"]),
                                               NAPRDELIVERYTURNOVER = bllBase.Double(ldatrow["NAPRDELIVERYTURNOVER"]),
                                               NAPRDELREFUND = bllBase.Double(ldatrow["NAPRDELREFUND"]),
                                               NAPRFUTBROK = bllBase.Double(ldatrow["NAPRFUTBROK"]),
                                               NAPRFUTTURNOVER = bllBase.Double(ldatrow["NAPRFUTTURNOVER"]),
                                               NAPRFUTREFUND = bllBase.Double(ldatrow["NAPRFUTREFUND"]),
                                               NAPROPTBROK = bllBase.Double(ldatrow["NAPROPTBROK"]),
                                               NAPROPTTURNOVER = bllBase.Double(ldatrow["NAPROPTTURNOVER"]),
                                               NAPROPTREFUND = bllBase.Double(ldatrow["NAPROPTREFUND"]),
                                               NAPRCURRFUTBROK = bllBase.Double(ldatrow["NAPRCURRFUTBROK"]),
                                               NAPRCURRFUTTURNOVER = bllBase.Double(ldatrow["NAPRCURRFUTTURNOVER"]),
                                               NAPRCURRFUTREFUND = bllBase.Double(ldatrow["NAPRCURRFUTREFUND"]),
                                               NAPRCURROPTBROK = bllBase.Double(ldatrow["NAPRCURROPTBROK"]),
                                               NAPRCURROPTTURNOVER = bllBase.Double(ldatrow["NAPRCURROPTTURNOVER"]),
                                               NAPRCURROPTREFUND = bllBase.Double(ldatrow["NAPRCURROPTREFUND"]),
                                               NAPRGROSSBROK = bllBase.Double(ldatrow["NAPRGROSSBROK"]),
                                               NAPRGROSSTURNOVER = bllBase.Double(ldatrow["NAPRGROSSTURNOVER"]),
                                               NAPRSUBBROKERAGE = bllBase.Double(ldatrow["NAPRSUBBROKERAGE"]),
                                               NAPRNETBROKERAGE = bllBase.Double(ldatrow["NAPRNETBROKERAGE"]),
                                               NMAYNORMALBROK = bllBase.Double(ldatrow["NMAYNORMALBROK"]),
                                               NMAYNORMALTURNOVER = bllBase.Double(ldatrow["NMAYNORMALTURNOVER"]),
                                               NMAYNORMALREFUND = bllBase.Double(ldatrow["NMAYNORMALREFUND"]),
                                               NMAYCLIENTTRADES = bllBase.Double(ldatrow["NMAYCLIENTTRADES"]),
                                               NMAYDELIVERYBROK = bllBase.Double(ldatrow["NMAYDELIVERYBROK"]),
                                               NMAYDELIVERYTURNOVER = bllBase.Double(ldatrow["NMAYDELIVERYTURNOVER"]),
                                               NMAYDELREFUND = bllBase.Double(ldatrow["NMAYDELREFUND"]),
                                               NMAYFUTBROK = bllBase.Double(ldatrow["NMAYFUTBROK"]),
                                               NMAYFUTTURNOVER = bllBase.Double(ldatrow["NMAYFUTTURNOVER"]),
                                               NMAYFUTREFUND = bllBase.Double(ldatrow["NMAYFUTREFUND"]),
                                               NMAYOPTBROK = bllBase.Double(ldatrow["NMAYOPTBROK"]),
                                               NMAYOPTTURNOVER = bllBase.Double(ldatrow["NMAYOPTTURNOVER"]),
                                               NMAYOPTREFUND = bllBase.Double(ldatrow["NMAYOPTREFUND"]),
                                               NMAYCURRFUTBROK = bllBase.Double(ldatrow["NMAYCURRFUTBROK"]),
                                               NMAYCURRFUTTURNOVER = bllBase.Double(ldatrow["NMAYCURRFUTTURNOVER"]),
                                               NMAYCURRFUTREFUND = bllBase.Double(ldatrow["NMAYCURRFUTREFUND"]),
                                               NMAYCURROPTBROK = bllBase.Double(ldatrow["NMAYCURROPTBROK"]),
                                               NMAYCURROPTTURNOVER = bllBase.Double(ldatrow["NMAYCURROPTTURNOVER"]),
                                               NMAYCURROPTREFUND = bllBase.Double(ldatrow["NMAYCURROPTREFUND"]),
                                               NMAYGROSSBROK = bllBase.Double(ldatrow["NMAYGROSSBROK"]),
                                               NMAYGROSSTURNOVER = bllBase.Double(ldatrow["NMAYGROSSTURNOVER"]),
                                               NMAYSUBBROKERAGE = bllBase.Double(ldatrow["NMAYSUBBROKERAGE"]),
                                               NMAYNETBROKERAGE = bllBase.Double(ldatrow["NMAYNETBROKERAGE"]),
                                               NJUNNORMALBROK = bllBase.Double(ldatrow["NJUNNORMALBROK"]),
                                               NJUNNORMALTURNOVER = bllBase.Double(ldatrow["NJUNNORMALTURNOVER"]),
                                               NJUNNORMALREFUND = bllBase.Double(ldatrow["NJUNNORMALREFUND"]),
                                               NJUNCLIENTTRADES = bllBase.Double(ldatrow["NJUNCLIENTTRADES"]),
                                               NJUNDELIVERYBROK = bllBase.Double(ldatrow["NJUNDELIVERYBROK"]),
                                               NJUNDELIVERYTURNOVER = bllBase.Double(ldatrow["NJUNDELIVERYTURNOVER"]),
                                               NJUNDELREFUND = bllBase.Double(ldatrow["NJUNDELREFUND"]),
                                               NJUNFUTBROK = bllBase.Double(ldatrow["NJUNFUTBROK"]),
                                               NJUNFUTTURNOVER = bllBase.Double(ldatrow["NJUNFUTTURNOVER"]),
                                               NJUNFUTREFUND = bllBase.Double(ldatrow["NJUNFUTREFUND"]),
                                               NJUNOPTBROK = bllBase.Double(ldatrow["NJUNOPTBROK"]),
                                               NJUNOPTTURNOVER = bllBase.Double(ldatrow["NJUNOPTTURNOVER"]),
                                               NJUNOPTREFUND = bllBase.Double(ldatrow["NJUNOPTREFUND"]),
                                               NJUNCURRFUTBROK = bllBase.Double(ldatrow["NJUNCURRFUTBROK"]),
                                               NJUNCURRFUTTURNOVER = bllBase.Double(ldatrow["NJUNCURRFUTTURNOVER"]),
                                               NJUNCURRFUTREFUND = bllBase.Double(ldatrow["NJUNCURRFUTREFUND"]),
                                               NJUNCURROPTBROK = bllBase.Double(ldatrow["NJUNCURROPTBROK"]),
                                               NJUNCURROPTTURNOVER = bllBase.Double(ldatrow["NJUNCURROPTTURNOVER"]),
                                               NJUNCURROPTREFUND = bllBase.Double(ldatrow["NJUNCURROPTREFUND"]),
                                               NJUNGROSSBROK = bllBase.Double(ldatrow["NJUNGROSSBROK"]),
                                               NJUNGROSSTURNOVER = bllBase.Double(ldatrow["NJUNGROSSTURNOVER"]),
                                               NJUNSUBBROKERAGE = bllBase.Double(ldatrow["NJUNSUBBROKERAGE"]),
                                               NJUNNETBROKERAGE = bllBase.Double(ldatrow["NJUNNETBROKERAGE"]),
                                               NJULNORMALBROK = bllBase.Double(ldatrow["NJULNORMALBROK"]),
                                               NJULNORMALTURNOVER = bllBase.Double(ldatrow["NJULNORMALTURNOVER"]),
                                               NJULNORMALREFUND = bllBase.Double(ldatrow["NJULNORMALREFUND"]),
                                               NJULCLIENTTRADES = bllBase.Double(ldatrow["NJULCLIENTTRADES"]),
                                               NJULDELIVERYBROK = bllBase.Double(ldatrow["NJULDELIVERYBROK"]),
                                               NJULDELIVERYTURNOVER = bllBase.Double(ldatrow["NJULDELIVERYTURNOVER"]),
                                               NJULDELREFUND = bllBase.Double(ldatrow["NJULDELREFUND"]),
                                               NJULFUTBROK = bllBase.Double(ldatrow["NJULFUTBROK"]),
                                               NJULFUTTURNOVER = bllBase.Double(ldatrow["NJULFUTTURNOVER"]),
                                               NJULFUTREFUND = bllBase.Double(ldatrow["NJULFUTREFUND"]),
                                               NJULOPTBROK = bllBase.Double(ldatrow["NJULOPTBROK"]),
                                               NJULOPTTURNOVER = bllBase.Double(ldatrow["NJULOPTTURNOVER"]),
                                               NJULOPTREFUND = bllBase.Double(ldatrow["NJULOPTREFUND"]),
                                               NJULCURRFUTBROK = bllBase.Double(ldatrow["NJULCURRFUTBROK"]),
                                               NJULCURRFUTTURNOVER = bllBase.Double(ldatrow["NJULCURRFUTTURNOVER"]),
                                               NJULCURRFUTREFUND = bllBase.Double(ldatrow["NJULCURRFUTREFUND"]),
                                               NJULCURROPTBROK = bllBase.Double(ldatrow["NJULCURROPTBROK"]),
                                               NJULCURROPTTURNOVER = bllBase.Double(ldatrow["NJULCURROPTTURNOVER"]),
                                               NJULCURROPTREFUND = bllBase.Double(ldatrow["NJULCURROPTREFUND"]),
                                               NJULGROSSBROK = bllBase.Double(ldatrow["NJULGROSSBROK"]),
                                               NJULGROSSTURNOVER = bllBase.Double(ldatrow["NJULGROSSTURNOVER"]),
                                               NJULSUBBROKERAGE = bllBase.Double(ldatrow["NJULSUBBROKERAGE"]),
                                               NJULNETBROKERAGE = bllBase.Double(ldatrow["NJULNETBROKERAGE"]),
                                               NAUGNORMALBROK = bllBase.Double(ldatrow["NAUGNORMALBROK"]),
                                               NAUGNORMALTURNOVER = bllBase.Double(ldatrow["NAUGNORMALTURNOVER"]),
                                               NAUGNORMALREFUND = bllBase.Double(ldatrow["NAUGNORMALREFUND"]),
                                               NAUGCLIENTTRADES = bllBase.Double(ldatrow["NAUGCLIENTTRADES"]),
                                               NAUGDELIVERYBROK = bllBase.Double(ldatrow["NAUGDELIVERYBROK"]),
                                               NAUGDELIVERYTURNOVER = bllBase.Double(ldatrow["NAUGDELIVERYTURNOVER"]),
                                               NAUGDELREFUND = bllBase.Double(ldatrow["NAUGDELREFUND"]),
                                               NAUGFUTBROK = bllBase.Double(ldatrow["NAUGFUTBROK"]),
                                               NAUGFUTTURNOVER = bllBase.Double(ldatrow["NAUGFUTTURNOVER"]),
                                               NAUGFUTREFUND = bllBase.Double(ldatrow["NAUGFUTREFUND"]),
                                               NAUGOPTBROK = bllBase.Double(ldatrow["NAUGOPTBROK"]),
                                               NAUGOPTTURNOVER = bllBase.Double(ldatrow["NAUGOPTTURNOVER"]),
                                               NAUGOPTREFUND = bllBase.Double(ldatrow["NAUGOPTREFUND"]),
                                               NAUGCURRFUTBROK = bllBase.Double(ldatrow["NAUGCURRFUTBROK"]),
                                               NAUGCURRFUTTURNOVER = bllBase.Double(ldatrow["NAUGCURRFUTTURNOVER"]),
                                               NAUGCURRFUTREFUND = bllBase.Double(ldatrow["NAUGCURRFUTREFUND"]),
                                               NAUGCURROPTBROK = bllBase.Double(ldatrow["NAUGCURROPTBROK"]),
                                               NAUGCURROPTTURNOVER = bllBase.Double(ldatrow["NAUGCURROPTTURNOVER"]),
                                               NAUGCURROPTREFUND = bllBase.Double(ldatrow["NAUGCURROPTREFUND"]),
                                               NAUGGROSSBROK = bllBase.Double(ldatrow["NAUGGROSSBROK"]),
                                               NAUGGROSSTURNOVER = bllBase.Double(ldatrow["NAUGGROSSTURNOVER"]),
                                               NAUGSUBBROKERAGE = bllBase.Double(ldatrow["NAUGSUBBROKERAGE"]),
                                               NAUGNETBROKERAGE = bllBase.Double(ldatrow["NAUGNETBROKERAGE"]),
                                               NSEPNORMALBROK = bllBase.Double(ldatrow["NSEPNORMALBROK"]),
                                               NSEPNORMALTURNOVER = bllBase.Double(ldatrow["NSEPNORMALTURNOVER"]),
                                               NSEPNORMALREFUND = bllBase.Double(ldatrow["NSEPNORMALREFUND"]),
                                               NSEPCLIENTTRADES = bllBase.Double(ldatrow["NSEPCLIENTTRADES"]),
                                               NSEPDELIVERYBROK = bllBase.Double(ldatrow["NSEPDELIVERYBROK"]),
                                               NSEPDELIVERYTURNOVER = bllBase.Double(ldatrow["NSEPDELIVERYTURNOVER"]),
                                               NSEPDELREFUND = bllBase.Double(ldatrow["NSEPDELREFUND"]),
                                               NSEPFUTBROK = bllBase.Double(ldatrow["NSEPFUTBROK"]),
                                               NSEPFUTTURNOVER = bllBase.Double(ldatrow["NSEPFUTTURNOVER"]),
                                               NSEPFUTREFUND = bllBase.Double(ldatrow["NSEPFUTREFUND"]),
                                               NSEPOPTBROK = bllBase.Double(ldatrow["NSEPOPTBROK"]),
                                               NSEPOPTTURNOVER = bllBase.Double(ldatrow["NSEPOPTTURNOVER"]),
                                               NSEPOPTREFUND = bllBase.Double(ldatrow["NSEPOPTREFUND"]),
                                               NSEPCURRFUTBROK = bllBase.Double(ldatrow["NSEPCURRFUTBROK"]),
                                               NSEPCURRFUTTURNOVER = bllBase.Double(ldatrow["NSEPCURRFUTTURNOVER"]),
                                               NSEPCURRFUTREFUND = bllBase.Double(ldatrow["NSEPCURRFUTREFUND"]),
                                               NSEPCURROPTBROK = bllBase.Double(ldatrow["NSEPCURROPTBROK"]),
                                               NSEPCURROPTTURNOVER = bllBase.Double(ldatrow["NSEPCURROPTTURNOVER"]),
                                               NSEPCURROPTREFUND = bllBase.Double(ldatrow["NSEPCURROPTREFUND"]),
                                               NSEPGROSSBROK = bllBase.Double(ldatrow["NSEPGROSSBROK"]),
                                               NSEPGROSSTURNOVER = bllBase.Double(ldatrow["NSEPGROSSTURNOVER"]),
                                               NSEPSUBBROKERAGE = bllBase.Double(ldatrow["NSEPSUBBROKERAGE"]),
                                               NSEPNETBROKERAGE = bllBase.Double(ldatrow["NSEPNETBROKERAGE"]),
                                               NOCTNORMALBROK = bllBase.Double(ldatrow["NOCTNORMALBROK"]),
                                               NOCTNORMALTURNOVER = bllBase.Double(ldatrow["NOCTNORMALTURNOVER"]),
                                               NOCTNORMALREFUND = bllBase.Double(ldatrow["NOCTNORMALREFUND"]),
                                               NOCTCLIENTTRADES = bllBase.Double(ldatrow["NOCTCLIENTTRADES"]),
                                               NOCTDELIVERYBROK = bllBase.Double(ldatrow["NOCTDELIVERYBROK"]),
                                               NOCTDELIVERYTURNOVER = bllBase.Double(ldatrow["NOCTDELIVERYTURNOVER"]),
                                               NOCTDELREFUND = bllBase.Double(ldatrow["NOCTDELREFUND"]),
                                               NOCTFUTBROK = bllBase.Double(ldatrow["NOCTFUTBROK"]),
                                               NOCTFUTTURNOVER = bllBase.Double(ldatrow["NOCTFUTTURNOVER"]),
                                               NOCTFUTREFUND = bllBase.Double(ldatrow["NOCTFUTREFUND"]),
                                               NOCTOPTBROK = bllBase.Double(ldatrow["NOCTOPTBROK"]),
                                               NOCTOPTTURNOVER = bllBase.Double(ldatrow["NOCTOPTTURNOVER"]),
                                               NOCTOPTREFUND = bllBase.Double(ldatrow["NOCTOPTREFUND"]),
                                               NOCTCURRFUTBROK = bllBase.Double(ldatrow["NOCTCURRFUTBROK"]),
                                               NOCTCURRFUTTURNOVER = bllBase.Double(ldatrow["NOCTCURRFUTTURNOVER"]),
                                               NOCTCURRFUTREFUND = bllBase.Double(ldatrow["NOCTCURRFUTREFUND"]),
                                               NOCTCURROPTBROK = bllBase.Double(ldatrow["NOCTCURROPTBROK"]),
                                               NOCTCURROPTTURNOVER = bllBase.Double(ldatrow["NOCTCURROPTTURNOVER"]),
                                               NOCTCURROPTREFUND = bllBase.Double(ldatrow["NOCTCURROPTREFUND"]),
                                               NOCTGROSSBROK = bllBase.Double(ldatrow["NOCTGROSSBROK"]),
                                               NOCTGROSSTURNOVER = bllBase.Double(ldatrow["NOCTGROSSTURNOVER"]),
                                               NOCTSUBBROKERAGE = bllBase.Double(ldatrow["NOCTSUBBROKERAGE"]),
                                               NOCTNETBROKERAGE = bllBase.Double(ldatrow["NOCTNETBROKERAGE"]),
                                               NNOVNORMALBROK = bllBase.Double(ldatrow["NNOVNORMALBROK"]),
                                               NNOVNORMALTURNOVER = bllBase.Double(ldatrow["NNOVNORMALTURNOVER"]),
                                               NNOVNORMALREFUND = bllBase.Double(ldatrow["NNOVNORMALREFUND"]),
                                               NNOVCLIENTTRADES = bllBase.Double(ldatrow["NNOVCLIENTTRADES"]),
                                               NNOVDELIVERYBROK = bllBase.Double(ldatrow["NNOVDELIVERYBROK"]),
                                               NNOVDELIVERYTURNOVER = bllBase.Double(ldatrow["NNOVDELIVERYTURNOVER"]),
                                               NNOVDELREFUND = bllBase.Double(ldatrow["NNOVDELREFUND"]),
                                               NNOVFUTBROK = bllBase.Double(ldatrow["NNOVFUTBROK"]),
                                               NNOVFUTTURNOVER = bllBase.Double(ldatrow["NNOVFUTTURNOVER"]),
                                               NNOVFUTREFUND = bllBase.Double(ldatrow["NNOVFUTREFUND"]),
                                               NNOVOPTBROK = bllBase.Double(ldatrow["NNOVOPTBROK"]),
                                               NNOVOPTTURNOVER = bllBase.Double(ldatrow["NNOVOPTTURNOVER"]),
                                               NNOVOPTREFUND = bllBase.Double(ldatrow["NNOVOPTREFUND"]),
                                               NNOVCURRFUTBROK = bllBase.Double(ldatrow["NNOVCURRFUTBROK"]),
                                               NNOVCURRFUTTURNOVER = bllBase.Double(ldatrow["NNOVCURRFUTTURNOVER"]),
                                               NNOVCURRFUTREFUND = bllBase.Double(ldatrow["NNOVCURRFUTREFUND"]),
                                               NNOVCURROPTBROK = bllBase.Double(ldatrow["NNOVCURROPTBROK"]),
                                               NNOVCURROPTTURNOVER = bllBase.Double(ldatrow["NNOVCURROPTTURNOVER"]),
                                               NNOVCURROPTREFUND = bllBase.Double(ldatrow["NNOVCURROPTREFUND"]),
                                               NNOVGROSSBROK = bllBase.Double(ldatrow["NNOVGROSSBROK"]),
                                               NNOVGROSSTURNOVER = bllBase.Double(ldatrow["NNOVGROSSTURNOVER"]),
                                               NNOVSUBBROKERAGE = bllBase.Double(ldatrow["NNOVSUBBROKERAGE"]),
                                               NNOVNETBROKERAGE = bllBase.Double(ldatrow["NNOVNETBROKERAGE"]),
                                               NDECNORMALBROK = bllBase.Double(ldatrow["NDECNORMALBROK"]),
                                               NDECNORMALTURNOVER = bllBase.Double(ldatrow["NDECNORMALTURNOVER"]),
                                               NDECNORMALREFUND = bllBase.Double(ldatrow["NDECNORMALREFUND"]),
                                               NDECCLIENTTRADES = bllBase.Double(ldatrow["NDECCLIENTTRADES"]),
                                               NDECDELIVERYBROK = bllBase.Double(ldatrow["NDECDELIVERYBROK"]),
                                               NDECDELIVERYTURNOVER = bllBase.Double(ldatrow["NDECDELIVERYTURNOVER"]),
                                               NDECDELREFUND = bllBase.Double(ldatrow["NDECDELREFUND"]),
                                               NDECFUTBROK = bllBase.Double(ldatrow["NDECFUTBROK"]),
                                               NDECFUTTURNOVER = bllBase.Double(ldatrow["NDECFUTTURNOVER"]),
                                               NDECFUTREFUND = bllBase.Double(ldatrow["NDECFUTREFUND"]),
                                               NDECOPTBROK = bllBase.Double(ldatrow["NDECOPTBROK"]),
                                               NDECOPTTURNOVER = bllBase.Double(ldatrow["NDECOPTTURNOVER"]),
                                               NDECOPTREFUND = bllBase.Double(ldatrow["NDECOPTREFUND"]),
                                               NDECCURRFUTBROK = bllBase.Double(ldatrow["NDECCURRFUTBROK"]),
                                               NDECCURRFUTTURNOVER = bllBase.Double(ldatrow["NDECCURRFUTTURNOVER"]),
                                               NDECCURRFUTREFUND = bllBase.Double(ldatrow["NDECCURRFUTREFUND"]),
                                               NDECCURROPTBROK = bllBase.Double(ldatrow["NDECCURROPTBROK"]),
                                               NDECCURROPTTURNOVER = bllBase.Double(ldatrow["NDECCURROPTTURNOVER"]),
                                               NDECCURROPTREFUND = bllBase.Double(ldatrow["NDECCURROPTREFUND"]),
                                               NDECGROSSBROK = bllBase.Double(ldatrow["NDECGROSSBROK"]),
                                               NDECGROSSTURNOVER = bllBase.Double(ldatrow["NDECGROSSTURNOVER"]),
                                               NDECSUBBROKERAGE = bllBase.Double(ldatrow["NDECSUBBROKERAGE"]),
                                               NDECNETBROKERAGE = bllBase.Double(ldatrow["NDECNETBROKERAGE"]),
                                               NJANNORMALBROK = bllBase.Double(ldatrow["NJANNORMALBROK"]),
                                               NJANNORMALTURNOVER = bllBase.Double(ldatrow["NJANNORMALTURNOVER"]),
                                               NJANNORMALREFUND = bllBase.Double(ldatrow["NJANNORMALREFUND"]),
                                               NJANCLIENTTRADES = bllBase.Double(ldatrow["NJANCLIENTTRADES"]),
                                               NJANDELIVERYBROK = bllBase.Double(ldatrow["NJANDELIVERYBROK"]),
                                               NJANDELIVERYTURNOVER = bllBase.Double(ldatrow["NJANDELIVERYTURNOVER"]),
                                               NJANDELREFUND = bllBase.Double(ldatrow["NJANDELREFUND"]),
                                               NJANFUTBROK = bllBase.Double(ldatrow["NJANFUTBROK"]),
                                               NJANFUTTURNOVER = bllBase.Double(ldatrow["NJANFUTTURNOVER"]),
                                               NJANFUTREFUND = bllBase.Double(ldatrow["NJANFUTREFUND"]),
                                               NJANOPTBROK = bllBase.Double(ldatrow["NJANOPTBROK"]),
                                               NJANOPTTURNOVER = bllBase.Double(ldatrow["NJANOPTTURNOVER"]),
                                               NJANOPTREFUND = bllBase.Double(ldatrow["NJANOPTREFUND"]),
                                               NJANCURRFUTBROK = bllBase.Double(ldatrow["NJANCURRFUTBROK"]),
                                               NJANCURRFUTTURNOVER = bllBase.Double(ldatrow["NJANCURRFUTTURNOVER"]),
                                               NJANCURRFUTREFUND = bllBase.Double(ldatrow["NJANCURRFUTREFUND"]),
                                               NJANCURROPTBROK = bllBase.Double(ldatrow["NJANCURROPTBROK"]),
                                               NJANCURROPTTURNOVER = bllBase.Double(ldatrow["NJANCURROPTTURNOVER"]),
                                               NJANCURROPTREFUND = bllBase.Double(ldatrow["NJANCURROPTREFUND"]),
                                               NJANGROSSBROK = bllBase.Double(ldatrow["NJANGROSSBROK"]),
                                               NJANGROSSTURNOVER = bllBase.Double(ldatrow["NJANGROSSTURNOVER"]),
                                               NJANSUBBROKERAGE = bllBase.Double(ldatrow["NJANSUBBROKERAGE"]),
                                               NJANNETBROKERAGE = bllBase.Double(ldatrow["NJANNETBROKERAGE"]),
                                               NFEBNORMALBROK = bllBase.Double(ldatrow["NFEBNORMALBROK"]),
                                               NFEBNORMALTURNOVER = bllBase.Double(ldatrow["NFEBNORMALTURNOVER"]),
                                               NFEBNORMALREFUND = bllBase.Double(ldatrow["NFEBNORMALREFUND"]),
                                               NFEBCLIENTTRADES = bllBase.Double(ldatrow["NFEBCLIENTTRADES"]),
                                               NFEBDELIVERYBROK = bllBase.Double(ldatrow["NFEBDELIVERYBROK"]),
                                               NFEBDELIVERYTURNOVER = bllBase.Double(ldatrow["NFEBDELIVERYTURNOVER"]),
                                               NFEBDELREFUND = bllBase.Double(ldatrow["NFEBDELREFUND"]),
                                               NFEBFUTBROK = bllBase.Double(ldatrow["NFEBFUTBROK"]),
                                               NFEBFUTTURNOVER = bllBase.Double(ldatrow["NFEBFUTTURNOVER"]),
                                               NFEBFUTREFUND = bllBase.Double(ldatrow["NFEBFUTREFUND"]),
                                               NFEBOPTBROK = bllBase.Double(ldatrow["NFEBOPTBROK"]),
                                               NFEBOPTTURNOVER = bllBase.Double(ldatrow["NFEBOPTTURNOVER"]),
                                               NFEBOPTREFUND = bllBase.Double(ldatrow["NFEBOPTREFUND"]),
                                               NFEBCURRFUTBROK = bllBase.Double(ldatrow["NFEBCURRFUTBROK"]),
                                               NFEBCURRFUTTURNOVER = bllBase.Double(ldatrow["NFEBCURRFUTTURNOVER"]),
                                               NFEBCURRFUTREFUND = bllBase.Double(ldatrow["NFEBCURRFUTREFUND"]),
                                               NFEBCURROPTBROK = bllBase.Double(ldatrow["NFEBCURROPTBROK"]),
                                               NFEBCURROPTTURNOVER = bllBase.Double(ldatrow["NFEBCURROPTTURNOVER"]),
                                               NFEBCURROPTREFUND = bllBase.Double(ldatrow["NFEBCURROPTREFUND"]),
                                               NFEBGROSSBROK = bllBase.Double(ldatrow["NFEBGROSSBROK"]),
                                               NFEBGROSSTURNOVER = bllBase.Double(ldatrow["NFEBGROSSTURNOVER"]),
                                               NFEBSUBBROKERAGE = bllBase.Double(ldatrow["NFEBSUBBROKERAGE"]),
                                               NFEBNETBROKERAGE = bllBase.Double(ldatrow["NFEBNETBROKERAGE"]),
                                               NMARNORMALBROK = bllBase.Double(ldatrow["NMARNORMALBROK"]),
                                               NMARNORMALTURNOVER = bllBase.Double(ldatrow["NMARNORMALTURNOVER"]),
                                               NMARNORMALREFUND = bllBase.Double(ldatrow["NMARNORMALREFUND"]),
                                               NMARCLIENTTRADES = bllBase.Double(ldatrow["NMARCLIENTTRADES"]),
                                               NMARDELIVERYBROK = bllBase.Double(ldatrow["NMARDELIVERYBROK"]),
                                               NMARDELIVERYTURNOVER = bllBase.Double(ldatrow["NMARDELIVERYTURNOVER"]),
                                               NMARDELREFUND = bllBase.Double(ldatrow["NMARDELREFUND"]),
                                               NMARFUTBROK = bllBase.Double(ldatrow["NMARFUTBROK"]),
                                               NMARFUTTURNOVER = bllBase.Double(ldatrow["NMARFUTTURNOVER"]),
                                               NMARFUTREFUND = bllBase.Double(ldatrow["NMARFUTREFUND"]),
                                               NMAROPTBROK = bllBase.Double(ldatrow["NMAROPTBROK"]),
                                               NMAROPTTURNOVER = bllBase.Double(ldatrow["NMAROPTTURNOVER"]),
                                               NMAROPTREFUND = bllBase.Double(ldatrow["NMAROPTREFUND"]),
                                               NMARCURRFUTBROK = bllBase.Double(ldatrow["NMARCURRFUTBROK"]),
                                               NMARCURRFUTTURNOVER = bllBase.Double(ldatrow["NMARCURRFUTTURNOVER"]),
                                               NMARCURRFUTREFUND = bllBase.Double(ldatrow["NMARCURRFUTREFUND"]),
                                               NMARCURROPTBROK = bllBase.Double(ldatrow["NMARCURROPTBROK"]),
                                               NMARCURROPTTURNOVER = bllBase.Double(ldatrow["NMARCURROPTTURNOVER"]),
                                               NMARCURROPTREFUND = bllBase.Double(ldatrow["NMARCURROPTREFUND"]),
                                               NMARGROSSBROK = bllBase.Double(ldatrow["NMARGROSSBROK"]),
                                               NMARGROSSTURNOVER = bllBase.Double(ldatrow["NMARGROSSTURNOVER"]),
                                               NMARSUBBROKERAGE = bllBase.Double(ldatrow["NMARSUBBROKERAGE"]),
                                               NMARNETBROKERAGE = bllBase.Double(ldatrow["NMARNETBROKERAGE"]),
                                               NGROSSTURNOVER = bllBase.Double(ldatrow["NGROSSTURNOVER"]),
                                               NGROSSBROK = bllBase.Double(ldatrow["NGROSSBROK"]),
                                               NSUBBROKERAGE = bllBase.Double(ldatrow["NSUBBROKERAGE"]),
                                               NNETBROKERAGE = bllBase.Double(ldatrow["NNETBROKERAGE"]),
                                               NAPRINCLAMOUNT = bllBase.Double(ldatrow["NAPRINCLAMOUNT"]),
                                               NMAYINCLAMOUNT = bllBase.Double(ldatrow["NMAYINCLAMOUNT"]),
                                               NJUNINCLAMOUNT = bllBase.Double(ldatrow["NJUNINCLAMOUNT"]),
                                               NJULINCLAMOUNT = bllBase.Double(ldatrow["NJULINCLAMOUNT"]),
                                               NAUGINCLAMOUNT = bllBase.Double(ldatrow["NAUGINCLAMOUNT"]),
                                               NSEPINCLAMOUNT = bllBase.Double(ldatrow["NSEPINCLAMOUNT"]),
                                               NOCTINCLAMOUNT = bllBase.Double(ldatrow["NOCTINCLAMOUNT"]),
                                               NNOVINCLAMOUNT = bllBase.Double(ldatrow["NNOVINCLAMOUNT"]),
                                               NDECINCLAMOUNT = bllBase.Double(ldatrow["NDECINCLAMOUNT"]),
                                               NJANINCLAMOUNT = bllBase.Double(ldatrow["NJANINCLAMOUNT"]),
                                               NFEBINCLAMOUNT = bllBase.Double(ldatrow["NFEBINCLAMOUNT"]),
                                               NMARINCLAMOUNT = bllBase.Double(ldatrow["NMARINCLAMOUNT"]),

                                           }).ToList();
            }
            catch
            {
                // Rethrows mapping failures unchanged. The packaging steps below are outside this
                // try, so their exceptions reach the caller without passing through it.
                throw;
            }
            List<ListContainer> lobjContainer = new List<ListContainer>();
            // ExeByte turns the whole mapped list into one byte array. That array becomes the
            // single element of a jagged array passed to AddCollection, and the containers it
            // returns become the method's result. An empty row list is still serialized and
            // wrapped.
            lobjContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lobjIntrocrossmonthList, "") });
            // The return value holds containers, not Introcrossmonth objects. Code that needs the
            // typed rows cannot take them directly from this result.
            return lobjContainer;
        }

        /// <summary>
        /// Maps the breakup rows. Each Introbreakupbrokmth combines CMONTH, introducer, branch,
        /// CROCODE/CRONAME and zone strings with the seven NFO totals that FillIntrobrokcompmth
        /// also reads. Both reports therefore expect identical total column names.
        /// </summary>
        public List<Introbreakupbrokmth> FillIntrobreakupbrokmth(System.Data.DataTable vDataTable)
        {
            // Never returned as null: the query below either assigns a list or the catch rethrows.
            List<Model.Introbreakupbrokmth> lobjIntrobreakupbrokmthList = null;
            try
            {
                // Casting through the from clause and forcing with ToList keeps every row's
                // lookups and conversions inside the try. A bad value in the last row still
                // discards all earlier rows.
                lobjIntrobreakupbrokmthList = (from DataRow ldatrow in vDataTable.Rows
                                               select new Model.Introbreakupbrokmth()
                                               {

                                                   // Eight text columns, with CMONTH first, then seven
                                                   // doubles. Any of these fifteen names missing from
                                                   // the table makes the indexer throw
                                                   // ArgumentException for the whole call.
                                                   CMONTH = bllBase.String(ldatrow["CMONTH"], true),
                                                   CINTRODUCERCODE = bllBase.String(ldatrow["CINTRODUCERCODE"], true),
                                                   CINTRODUCERNAME = bllBase.String(ldatrow["CINTRODUCERNAME"], true),
                                                   CBRANCHCODE = bllBase.String(ldatrow["CBRANCHCODE"], true),
                                                   CROCODE = bllBase.String(ldatrow["CROCODE"], true),
                                                   CRONAME = bllBase.String(ldatrow["CRONAME"], true),
                                                   CZOCODE = bllBase.String(ldatrow["CZOCODE"], true),
                                                   CZONAME = bllBase.String(ldatrow["CZONAME"], true),
                                                   NFOFIRTOTAL = bllBase.Double(ldatrow["NFOFIRTOTAL"]),
                                                   NFOSECTOTAL = bllBase.Double(ldatrow["NFOSECTOTAL"]),
                                                   NFOTHIRTOTAL = bllBase.Double(ldatrow["NFOTHIRTOTAL"]),
                                                   NFOFOURTOTAL = bllBase.Double(ldatrow["NFOFOURTOTAL"]),
                                                   NFOFIFTHTOTAL = bllBase.Double(ldatrow["NFOFIFTHTOTAL"]),
                                                   NFOSIXTHTOTAL = bllBase.Double(ldatrow["NFOSIXTHTOTAL"]),
                                                   NFOOTHERTOTAL = bllBase.Double(ldatrow["NFOOTHERTOTAL"]),

                                               }).ToList();
            }
            catch
            {
                // Rethrows the original exception unchanged to the report method, which passes it
                // on to its caller.
                throw;
            }
            // One Introbreakupbrokmth per row, in table order; zero rows gives an empty list,
            // which is still compressed by the caller.
            return lobjIntrobreakupbrokmthList;
        }


    }
}
