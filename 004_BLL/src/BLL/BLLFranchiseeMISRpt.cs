/*
 * Turns franchisee MIS report queries into compressed payloads for the caller. Each report method
 * creates a DAL.DALFranchiseeMISRpt for the stored user, gets a DataTable from it, maps each row
 * to a typed model through the matching Fill method, and passes the result to Compressor.Execute,
 * whose Model.clsZipFile is returned. getMasterDetails does the same for the branch and product
 * masters, but it first bundles two serialized lists into one container list and then compresses
 * that container. Between its creation and the finally block, the report DAL lives in one shared
 * field, and DalDispose releases it there. The table and list are disposed in the same finally,
 * after the return value has already been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using System.Data;
using DAL;

namespace BLL
{
    /// <summary>
    /// Holds the user given at construction and a DAL reference that exists only while a report
    /// call runs. Every public method returns a Model.clsZipFile built by Compressor.Execute. The
    /// Fill methods are also public and need only a DataTable, so they can map rows without a DAL
    /// call.
    /// </summary>
    public class BLLFranchiseeMISRpt : BllDisposable
    {
        #region "Destructor"

        /// <summary>
        /// This attribute hides the field from debugger variable windows. The value is set once by
        /// the constructor and then passed to every DAL object this class creates, so every query
        /// here runs for that same user.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mCurrUserObj;

        /// <summary>
        /// Holds the report DAL only during a report call. Each of the four report methods assigns
        /// a new instance here, and its finally block calls DalDispose, which disposes the instance
        /// and resets the field to null. Because this is a field and not a local, report calls on
        /// one instance have to run one after another. If two calls overlapped, they would share
        /// this reference, and the first finally would dispose the object the other call still
        /// uses.
        /// </summary>
        private DAL.DALFranchiseeMISRpt oDALFranchiseeMISRpt = null;

        /// <summary>
        /// There is no null check: a null user is stored as given and later passed to each DAL
        /// constructor.
        /// </summary>
        public BLLFranchiseeMISRpt(Model.modUser vCurrUserObj)
        {
            // Goes through the private setter, which only writes mCurrUserObj.
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private wrapper over mCurrUserObj with no extra logic. Every DAL constructor call in
        /// this class reads it, both for the report DAL and for the dalLDClassLibrary used by
        /// getMasterDetails.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set { this.mCurrUserObj = value; }
        }

        /// <summary>
        /// Releases the report DAL if one is held, and leaves the field null. A second call in a
        /// row does nothing, because the first call has already cleared the field. Each report
        /// method calls this from finally, so it also runs when the query, the mapping or the
        /// compression threw.
        /// </summary>
        private void DalDispose()
        {
            // The null test covers two cases: the DAL constructor threw before assignment, or no
            // report has run yet on this instance. In both cases there is nothing to dispose.
            if (!(oDALFranchiseeMISRpt == null))
            {
                // The field is set to null right after Dispose. This stops a later DalDispose from
                // disposing the same object again, and lets the next report call start from an
                // empty field.
                oDALFranchiseeMISRpt.Dispose(); oDALFranchiseeMISRpt = null;
            }
        }
        #endregion

       

        #region"Masters"


        /// <summary>
        /// Builds one compressed package holding both the branch master list and the product master
        /// list, so the caller gets both lookups in one call. It uses its own dalLDClassLibrary
        /// objects rather than the shared report field, so DalDispose plays no part here. Any
        /// failure in the two queries, the two fill helpers or the compression goes to the catch
        /// below.
        /// </summary>
        public Model.clsZipFile getMasterDetails()
        {
            // There is no finally block here. The try covers every step from the first query to
            // the final compression.
            try
            {
                // One DataTable variable is reused. It first holds the branch result and is then
                // overwritten by the product result, once the branch rows have been copied into a
                // list.
                System.Data.DataTable oDataTable = null;
                bllCommon obllCommon = new bllCommon();
                // The same status filter value of 0 goes to both master queries, so branch and
                // product lookups are filtered alike.
                int vStatusFilter = 0;


                // A new dalLDClassLibrary is created just for this query and bound to the current
                // user. The first argument is 1 here and 2 in the product query below. The three
                // empty strings and the string-table entry are passed as given.
                oDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, vStatusFilter, "", "", "", Reports.StringTable.Get(10962));
                // This static bllCommon helper copies the table rows into a typed list. That list,
                // not the table, is what gets serialized later, which is why the table variable
                // can be reused on the next query.
                System.Collections.Generic.List<Model.GetBranchMaster> vGetBranchMaster_List = bllCommon.FillGetBranchMasterSC(oDataTable);

                // Overwrites oDataTable with the product result. From here on, the branch data
                // exists only in vGetBranchMaster_List.
                oDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(2, vStatusFilter, "", "", "");
                // Product rows become a typed list through the matching bllCommon helper, in the
                // same way as the branch rows above.
                System.Collections.Generic.List<Model.GetProductMaster> vGetProductMaster_List = bllCommon.FillGetProductMasterSC(oDataTable);


                // This empty list is replaced by the result of AddCollection on the next
                // statement, so only that result reaches the compressor.
                System.Collections.Generic.List<Model.ListContainer> FinalList = new System.Collections.Generic.List<Model.ListContainer>();


                // Compressor.ExeByte serializes each list to a byte array using its own element
                // type, and AddCollection wraps the two arrays into one List of
                // Model.ListContainer. Branch bytes go first and product bytes second. Both enter
                // as plain byte arrays with no type attached here, so anything that reads this
                // package has to take them in that same order.
                FinalList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<System.Collections.Generic.List<Model.GetBranchMaster>>(vGetBranchMaster_List), Compressor.ExeByte<System.Collections.Generic.List<Model.GetProductMaster>>(vGetProductMaster_List) });



                // Compressor.Execute turns the container list, not the typed lists, into the
                // returned clsZipFile. The payload therefore holds two serialized lists nested
                // inside one compressed list, with true passed as in every other Execute call in
                // this class.
                return Compressor.Execute<System.Collections.Generic.List<Model.ListContainer>>(FinalList, true);

            }
            catch (Exception ex)
            {
                // Throws the caught exception object on to the caller; nothing is logged, wrapped
                // or replaced.
                throw ex;
            }
        }
        #endregion
        #region "Robrokmth"

        /// <summary>
        /// Report method. It passes the firm filter, the date range, the branch and product filters
        /// and the tnInclstkprice integer straight to the DAL, maps the rows with FillRobrokmth,
        /// and returns them compressed. A result table with no rows gives an empty list, which is
        /// still passed to Compressor.Execute. If any step throws, the finally block releases the
        /// DAL, the table and the list before the exception leaves the method.
        /// </summary>
        public Model.clsZipFile Robrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            // Declared outside the try so the finally block can reach it even when the query
            // fails. In that case it is still null when DisposeDataTable receives it.
            System.Data.DataTable oDataTable = null;


            // Declared outside the try for the same reason. It stays null in finally if
            // FillRobrokmth never returned.
            System.Collections.Generic.List<Model.Robrokmth> oList = null;

            // The query, the mapping and the compression all run inside this try. The cleanup
            // order in finally is: DAL first, then table, then list.
            try
            {

                // Assigns a new DAL bound to the current user. After any earlier call has
                // finished, the field is null here, so no live object is overwritten.
                oDALFranchiseeMISRpt = new DAL.DALFranchiseeMISRpt(CurrUserObj);

                // Arguments are passed in the order the DAL method declares them. There is no
                // check here that tdStartdate precedes tdEnddate, and the filter strings are not
                // checked or trimmed.
                oDataTable = oDALFranchiseeMISRpt.getRobrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);

                // Each row becomes one Model.Robrokmth. If any looked-up column is missing from
                // the table, the mapping throws before oList is assigned.
                oList = FillRobrokmth(oDataTable);

                // The return expression is evaluated before the finally block runs, so the list is
                // compressed first and only then disposed. If the disposal of oList were moved
                // ahead of this line, the list would be disposed before compression.
                return Compressor.Execute<System.Collections.Generic.List<Model.Robrokmth>>(oList, true);
            }
            catch (Exception ex)
            {
                // Throws the same exception object on, after the finally block below has run its
                // cleanup.
                throw ex;
            }
            finally
            {
                // Runs on every exit path. The DAL is released first so the field is null again
                // before the next report call.
                DalDispose();


                // The local is passed by ref so the helper works on the variable itself. This line
                // is reached even when oDataTable is still null because the query threw.
                DisposeDataTable(ref oDataTable);


                // By this point Compressor.Execute has already produced the return value from
                // oList. The list is handed over by ref, just as the table is.
                this.DisposeGenericList(ref oList);
            }

        }
        #endregion
        #region "Fambrokmth"

        /// <summary>
        /// Same pipeline as Robrokmth, but in place of tnInclstkprice it passes six doubles,
        /// tnFirstbrok through tnSixthbrok, to the DAL in that order. Each mapped row is one month,
        /// carrying a FO and a REM total for each of the six positions plus an OTHER pair: fourteen
        /// numbers per row. As in the other reports, the finally block releases the DAL, the table
        /// and the list on every exit.
        /// </summary>
        public Model.clsZipFile Fambrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            // Declared before the try so finally can hand it to DisposeDataTable whether or not
            // the query returned.
            System.Data.DataTable oDataTable = null;


            // Null until FillFambrokmth returns, and still null in finally if the query or the
            // mapping threw.
            System.Collections.Generic.List<Model.Fambrokmth> oList = null;

            try
            {

                // New DAL for this call, stored in the shared field that DalDispose clears in
                // finally.
                oDALFranchiseeMISRpt = new DAL.DALFranchiseeMISRpt(CurrUserObj);

                // The six doubles are positional and all share one type, so swapping two of them
                // would compile and silently send different values to the query.
                oDataTable = oDALFranchiseeMISRpt.getFambrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);

                // Each row becomes one Model.Fambrokmth, keyed by its CMONTH text.
                oList = FillFambrokmth(oDataTable);

                // Compression happens here, before the finally block disposes oList.
                return Compressor.Execute<System.Collections.Generic.List<Model.Fambrokmth>>(oList, true);
            }
            catch (Exception ex)
            {
                // Throws the caught exception on, after cleanup.
                throw ex;
            }
            finally
            {
                // DAL released first, so the field is empty for the next call.
                DalDispose();


                // Reached even when the table is still null.
                DisposeDataTable(ref oDataTable);


                // The list is disposed only after Compressor.Execute has already built the return
                // value.
                this.DisposeGenericList(ref oList);
            }
        }


        #endregion
        #region "Familycrossmonth"

        /// <summary>
        /// Takes the same inputs as Robrokmth, but returns a twelve-month cross-tab with one row
        /// per family. FillFamilycrossmonth already returns a container list with the serialized
        /// rows inside it, so this payload is nested one level deeper than in the other reports.
        /// Because no typed list is held in a local here, finally disposes only the DAL and the
        /// table.
        /// </summary>
        public Model.clsZipFile Familycrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            // Declared before the try so finally can dispose it; it is null there if the query
            // threw.
            System.Data.DataTable oDataTable = null;



            // The try covers the query, the mapping and both stages of serialization: once inside
            // FillFamilycrossmonth and once in Compressor.Execute.
            try
            {

                // New DAL bound to the current user, kept in the shared field until finally clears
                // it.
                oDALFranchiseeMISRpt = new DAL.DALFranchiseeMISRpt(CurrUserObj);

                // tnInclstkprice is forwarded as an integer, just as in Robrokmth.
                oDataTable = oDALFranchiseeMISRpt.getFamilycrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
                // The Fill call runs inside the return expression, so the table is still alive
                // while its rows are mapped and serialized. It is disposed only afterwards, in
                // finally. The intermediate List of Familycrossmonth is never stored in a variable
                // here.
                return Compressor.Execute<System.Collections.Generic.List<Model.ListContainer>>(FillFamilycrossmonth(oDataTable), true);

            }
            catch (Exception ex)
            {
                // Throws the caught exception on to the caller.
                throw ex;
            }
            finally
            {
                // Releases the DAL on success and on failure alike.
                DalDispose();


                // The last cleanup step. There is no list to dispose, because the mapped rows
                // exist here only as bytes inside the returned package.
                DisposeDataTable(ref oDataTable);

            }
        }


        #endregion
        #region "Fambreakupbrokmth"

        /// <summary>
        /// Takes the same inputs as Fambrokmth, but returns one row per family and month. Each row
        /// carries family, branch, RO and zone text fields alongside the same fourteen FO and REM
        /// totals. The totals are read with the same column keys that FillFambrokmth uses, so the
        /// two reports stay aligned field for field.
        /// </summary>
        public Model.clsZipFile Fambreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            // Declared outside the try so the finally block can reach it whether or not the query
            // succeeded.
            System.Data.DataTable oDataTable = null;


            // Null in finally if FillFambreakupbrokmth did not return.
            System.Collections.Generic.List<Model.Fambreakupbrokmth> oList = null;

            // Query, mapping and compression all run inside this try; cleanup follows in finally.
            try
            {

                // Replaces the empty shared field with a new DAL for this call.
                oDALFranchiseeMISRpt = new DAL.DALFranchiseeMISRpt(CurrUserObj);

                // The six doubles go in the same positional order as in Fambrokmth.
                oDataTable = oDALFranchiseeMISRpt.getFambreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);

                // Each row becomes one Model.Fambreakupbrokmth. A missing column throws here,
                // before oList is assigned.
                oList = FillFambreakupbrokmth(oDataTable);
                // The list is compressed while still intact; disposal waits for the finally block.
                return Compressor.Execute<System.Collections.Generic.List<Model.Fambreakupbrokmth>>(oList, true);
            }
            catch (Exception ex)
            {
                // Throws the caught exception on, after cleanup.
                throw ex;
            }
            finally
            {
                // DAL released first, matching the order in the other report methods.
                DalDispose();

                // The table is disposed after the DAL, whether it holds rows or is still null.
                DisposeDataTable(ref oDataTable);


                // Runs after the return value already exists, so it has no effect on what the
                // caller receives.
                this.DisposeGenericList(ref oList);
            }
        }


        #endregion


        #region "Fill Function"
        /// <summary>
        /// Maps each DataRow to a Model.Robrokmth, reading columns by names taken from
        /// Reports.StringTable. A table with no rows gives an empty list. A null table throws on
        /// the Rows access, and a row missing a looked-up column throws an ArgumentException from
        /// the DataRow indexer. Report methods pass in a DAL result, but any DataTable with these
        /// columns can be used.
        /// </summary>
        public System.Collections.Generic.List<Model.Robrokmth> FillRobrokmth(System.Data.DataTable vDataTable)
        {
            // Starts null, but ToList either assigns a list or throws, so a normal return never
            // gives null.
            List<Model.Robrokmth> oResult = null;
            // There is no catch and the finally block is empty, so exceptions pass through as they
            // are.
            try
            {
                // Cast<DataRow> is needed because DataRowCollection is not generic. ToList runs
                // the query immediately, so every row is converted before the method returns, and
                // the caller can dispose the table right after.
                oResult = (from r in vDataTable.Rows.Cast<DataRow>()
                           select new Model.Robrokmth
                           {
                               // Text columns go through bllBase.String with true as its second
                               // argument, and numeric columns through bllBase.Double. The zone
                               // code and name keys and the four total keys used here are read
                               // again in FillFamilycrossmonth with the same keys, so changing one
                               // of them affects both reports.
                               CZOCODE = bllBase.String(r[Reports.StringTable.Get(683835)], true),
                               CZONAME = bllBase.String(r[Reports.StringTable.Get(683850)], true),
                               NTOTALFRANCHISEE = bllBase.Double(r[Reports.StringTable.Get(1351104)]),
                               NTOTALCLIENTS = bllBase.Double(r[Reports.StringTable.Get(1224061)]),
                               NTOTALTRADEDCLIENTS = bllBase.Double(r[Reports.StringTable.Get(1351137)]),
                               NGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1350565)]),
                               NGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(1012305)]),
                               NSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1024485)]),
                               NNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(291271)])
                           }).ToList<Model.Robrokmth>();
            }
            finally
            {
            }
            // Returns the fully built list; it no longer depends on vDataTable.
            return oResult;
        }

        /// <summary>
        /// Maps rows to Model.Fambrokmth: one month text and fourteen doubles, namely a FO and a
        /// REM total for each of the first through sixth positions and for OTHER. As in
        /// FillRobrokmth, an empty table gives an empty list, while a null table or a missing
        /// column throws.
        /// </summary>
        public System.Collections.Generic.List<Model.Fambrokmth> FillFambrokmth(System.Data.DataTable vDataTable)
        {
            // Assigned by ToList below; null is never returned from a normal run.
            List<Model.Fambrokmth> oResult = null;
            // Empty finally and no catch, so failures reach the report method's catch unchanged.
            try
            {
                // ToList runs the query immediately, so each row is converted before the table is
                // disposed by the caller.
                oResult = (from r in vDataTable.Rows.Cast<DataRow>()
                           select new Model.Fambrokmth
                           {
                               // The fourteen numeric keys below are the same ones
                               // FillFambreakupbrokmth reads, in the same order. A change to one
                               // list of keys has to be mirrored in the other to keep the two
                               // models aligned.
                               CMONTH = bllBase.String(r[Reports.StringTable.Get(1181848)], true),
                               NFOFIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351176)]),
                               NREMFIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351199)]),
                               NFOSECTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351224)]),
                               NREMSECTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351247)]),
                               NFOTHIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351272)]),
                               NREMTHIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351297)]),
                               NFOFOURTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351324)]),
                               NREMFOURTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351349)]),
                               NFOFIFTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351376)]),
                               NREMFIFTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351403)]),
                               NFOSIXTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351432)]),
                               NREMSIXTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351459)]),
                               NFOOTHERTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351488)]),
                               NREMOTHERTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351515)])
                           }).ToList<Model.Fambrokmth>();
            }
            finally
            {
            }
            // Returns the materialized list of Model.Fambrokmth.
            return oResult;
        }

        /// <summary>
        /// Unlike the other Fill methods, this one returns a List of Model.ListContainer. It maps
        /// rows to Model.Familycrossmonth, serializes that list with Compressor.ExeByte, and wraps
        /// the single byte array with AddCollection. To get the rows back, the caller has to read
        /// that one entry as a serialized List of Model.Familycrossmonth. An empty table still
        /// yields one entry, holding an empty serialized list.
        /// </summary>
        public System.Collections.Generic.List<Model.ListContainer> FillFamilycrossmonth(System.Data.DataTable vDataTable)
        {
            // The typed list stays local; only its bytes leave the method.
            List<Model.Familycrossmonth> oResult = null;
            // Empty finally with no catch, so a mapping failure skips serialization and
            // propagates.
            try
            {
                // Each row yields one object with 300 column reads. First come seven text fields
                // for family, branch, RO and zone, and NFAMILYCLIENTS read with bllBase.Int32.
                // Then come twelve month blocks from APR through MAR, each with the same
                // twenty-three doubles, followed by four overall totals and twelve INCLAMOUNT
                // values. That is 23 × 12 + 4 + 12 = 292 doubles plus 8 others. A 50-row table
                // therefore makes 15,000 indexer lookups, and one missing key fails the whole
                // call.
                oResult = (from r in vDataTable.Rows.Cast<DataRow>()
                           select new Model.Familycrossmonth
                           {
                               // NFAMILYCLIENTS is the only field read through bllBase.Int32.
                               // Every other count and amount after it, CLIENTTRADES included, is
                               // read as a double. Each month block lists its fields in the same
                               // order, so a new per-month field needs adding at the same position
                               // in all twelve blocks.
                               CFAMILYCODE = bllBase.String(r[Reports.StringTable.Get(193469)], true),
                               CFAMILYNAME = bllBase.String(r[Reports.StringTable.Get(719050)], true),

                               CBRANCHCODE = bllBase.String(r[Reports.StringTable.Get(107871)], true),
                               CROCODE = bllBase.String(r[Reports.StringTable.Get(333257)], true),
                               CRONAME = bllBase.String(r[Reports.StringTable.Get(333225)], true),
                               CZOCODE = bllBase.String(r[Reports.StringTable.Get(683835)], true),
                               CZONAME = bllBase.String(r[Reports.StringTable.Get(683850)], true),

                               NFAMILYCLIENTS = bllBase.Int32(r[Reports.StringTable.Get(1351544)]),

                               NAPRNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1351573)]),
                               NAPRNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1351602)]),
                               NAPRNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1351639)]),

                               NAPRCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1351672)]),

                               //AMOUNT-Delivery
                               NAPRDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1351705)]),
                               NAPRDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1351738)]),
                               NAPRDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1351779)]),

                               //AMOUNT-Futures
                               NAPRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1351806)]),
                               NAPRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1351829)]),
                               NAPRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1351860)]),

                               //AMOUNT-Options
                               NAPROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1351887)]),
                               NAPROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1351910)]),
                               NAPROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1351941)]),

                               //AMOUNT-Currency Futures
                               NAPRCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1351968)]),
                               NAPRCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1351999)]),
                               NAPRCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352038)]),

                               //AMOUNT-Currency Options
                               NAPRCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1352073)]),
                               NAPRCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352104)]),
                               NAPRCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352143)]),

                               //AMOUNT-Gross
                               NAPRGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936584)]),
                               NAPRGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936665)]),

                               //AMOUNT-Sub Brokerage
                               NAPRSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1352178)]),

                               //AMOUNT-Net Brokerage
                               NAPRNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1352211)]),

                               //================================================================
                               //AMOUNT-N.BROK
                               NMAYNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1352244)]),
                               NMAYNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352273)]),
                               NMAYNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1352310)]),

                               NMAYCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1352343)]),

                               //AMOUNT-Delivery
                               NMAYDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1352376)]),
                               NMAYDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352409)]),
                               NMAYDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1352450)]),

                               //AMOUNT-Futures
                               NMAYFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1352477)]),
                               NMAYFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352500)]),
                               NMAYFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352531)]),

                               //AMOUNT-Options
                               NMAYOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1352558)]),
                               NMAYOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352581)]),
                               NMAYOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352612)]),

                               //AMOUNT-Currency Futures
                               NMAYCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1352639)]),
                               NMAYCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352670)]),
                               NMAYCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352709)]),

                               //AMOUNT-Currency Options
                               NMAYCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1352744)]),
                               NMAYCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352775)]),
                               NMAYCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1352814)]),

                               //AMOUNT-Gross
                               NMAYGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936611)]),
                               NMAYGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936700)]),

                               //AMOUNT-Sub Brokerage
                               NMAYSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1352849)]),

                               //AMOUNT-Net Brokerage
                               NMAYNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1352882)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NJUNNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1352915)]),
                               NJUNNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1352944)]),
                               NJUNNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1352981)]),

                               NJUNCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1353014)]),

                               //AMOUNT-Delivery
                               NJUNDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1353047)]),
                               NJUNDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353080)]),
                               NJUNDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1353121)]),

                               //AMOUNT-Futures
                               NJUNFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1353148)]),
                               NJUNFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353171)]),
                               NJUNFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353202)]),

                               //AMOUNT-Options
                               NJUNOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1353229)]),
                               NJUNOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353252)]),
                               NJUNOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353283)]),

                               //AMOUNT-Currency Futures
                               NJUNCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1353310)]),
                               NJUNCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353341)]),
                               NJUNCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353380)]),

                               //AMOUNT-Currency Options
                               NJUNCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1353415)]),
                               NJUNCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353446)]),
                               NJUNCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353485)]),

                               //AMOUNT-Gross
                               NJUNGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936638)]),
                               NJUNGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936735)]),

                               //AMOUNT-Sub Brokerage
                               NJUNSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1353520)]),

                               //AMOUNT-Net Brokerage
                               NJUNNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1353553)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NJULNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1353586)]),
                               NJULNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353615)]),
                               NJULNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1353652)]),

                               NJULCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1353685)]),

                               //AMOUNT-Delivery
                               NJULDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1353718)]),
                               NJULDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353751)]),
                               NJULDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1353792)]),

                               //AMOUNT-Futures
                               NJULFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1353819)]),
                               NJULFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353842)]),
                               NJULFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353873)]),

                               //AMOUNT-Options
                               NJULOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1353900)]),
                               NJULOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1353923)]),
                               NJULOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1353954)]),

                               //AMOUNT-Currency Futures
                               NJULCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1353981)]),
                               NJULCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354012)]),
                               NJULCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354051)]),

                               //AMOUNT-Currency Options
                               NJULCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1354086)]),
                               NJULCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354117)]),
                               NJULCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354156)]),

                               //AMOUNT-Gross
                               NJULGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(935594)]),
                               NJULGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935489)]),

                               //AMOUNT-Sub Brokerage
                               NJULSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1354191)]),

                               //AMOUNT-Net Brokerage
                               NJULNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1354224)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NAUGNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1354257)]),
                               NAUGNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354286)]),
                               NAUGNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1354323)]),

                               NAUGCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1354356)]),

                               //AMOUNT-Delivery
                               NAUGDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1354389)]),
                               NAUGDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354422)]),
                               NAUGDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1354463)]),

                               //AMOUNT-Futures
                               NAUGFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1354490)]),
                               NAUGFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354513)]),
                               NAUGFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354544)]),

                               //AMOUNT-Options
                               NAUGOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1354571)]),
                               NAUGOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354594)]),
                               NAUGOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354625)]),

                               //AMOUNT-Currency Futures
                               NAUGCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1354652)]),
                               NAUGCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354683)]),
                               NAUGCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354722)]),

                               //AMOUNT-Currency Options
                               NAUGCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1354757)]),
                               NAUGCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354788)]),
                               NAUGCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1354827)]),

                               //AMOUNT-Gross
                               NAUGGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(935621)]),
                               NAUGGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935524)]),

                               //AMOUNT-Sub Brokerage
                               NAUGSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1354862)]),

                               //AMOUNT-Net Brokerage
                               NAUGNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1354895)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NSEPNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1354928)]),
                               NSEPNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1354957)]),
                               NSEPNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1354994)]),

                               NSEPCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1355027)]),

                               //AMOUNT-Delivery
                               NSEPDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1355060)]),
                               NSEPDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355093)]),
                               NSEPDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1355134)]),

                               //AMOUNT-Futures
                               NSEPFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1355161)]),
                               NSEPFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355184)]),
                               NSEPFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355215)]),

                               //AMOUNT-Options
                               NSEPOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1355242)]),
                               NSEPOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355265)]),
                               NSEPOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355296)]),

                               //AMOUNT-Currency Futures
                               NSEPCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1355323)]),
                               NSEPCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355354)]),
                               NSEPCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355393)]),

                               //AMOUNT-Currency Options
                               NSEPCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1355428)]),
                               NSEPCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355459)]),
                               NSEPCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355498)]),

                               //AMOUNT-Gross
                               NSEPGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(935648)]),
                               NSEPGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935559)]),

                               //AMOUNT-Sub Brokerage
                               NSEPSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1355533)]),

                               //AMOUNT-Net Brokerage
                               NSEPNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1355566)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NOCTNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1355599)]),
                               NOCTNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355628)]),
                               NOCTNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1355665)]),

                               NOCTCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1355698)]),

                               //AMOUNT-Delivery
                               NOCTDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1355731)]),
                               NOCTDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355764)]),
                               NOCTDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1355805)]),

                               //AMOUNT-Futures
                               NOCTFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1355832)]),
                               NOCTFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355855)]),
                               NOCTFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355886)]),

                               //AMOUNT-Options
                               NOCTOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1355913)]),
                               NOCTOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1355936)]),
                               NOCTOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1355967)]),

                               //AMOUNT-Currency Futures
                               NOCTCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1355994)]),
                               NOCTCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356025)]),
                               NOCTCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356064)]),

                               //AMOUNT-Currency Options
                               NOCTCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1356099)]),
                               NOCTCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356130)]),
                               NOCTCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356169)]),

                               //AMOUNT-Gross
                               NOCTGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(935959)]),
                               NOCTGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935854)]),

                               //AMOUNT-Sub Brokerage
                               NOCTSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1356204)]),

                               //AMOUNT-Net Brokerage
                               NOCTNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1356237)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NNOVNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1356270)]),
                               NNOVNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356299)]),
                               NNOVNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1356336)]),

                               NNOVCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1356369)]),

                               //AMOUNT-Delivery
                               NNOVDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1356402)]),
                               NNOVDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356435)]),
                               NNOVDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1356476)]),

                               //AMOUNT-Futures
                               NNOVFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1356503)]),
                               NNOVFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356526)]),
                               NNOVFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356557)]),

                               //AMOUNT-Options
                               NNOVOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1356584)]),
                               NNOVOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356607)]),
                               NNOVOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356638)]),

                               //AMOUNT-Currency Futures
                               NNOVCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1356665)]),
                               NNOVCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356696)]),
                               NNOVCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356735)]),

                               //AMOUNT-Currency Options
                               NNOVCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1356770)]),
                               NNOVCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356801)]),
                               NNOVCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1356840)]),

                               //AMOUNT-Gross
                               NNOVGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(935986)]),
                               NNOVGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935889)]),

                               //AMOUNT-Sub Brokerage
                               NNOVSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1356875)]),

                               //AMOUNT-Net Brokerage
                               NNOVNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1356908)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NDECNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1356941)]),
                               NDECNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1356970)]),
                               NDECNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1357007)]),

                               NDECCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1357040)]),

                               //AMOUNT-Delivery
                               NDECDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1357073)]),
                               NDECDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357106)]),
                               NDECDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1357147)]),

                               //AMOUNT-Futures
                               NDECFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1357174)]),
                               NDECFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357197)]),
                               NDECFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357228)]),

                               //AMOUNT-Options
                               NDECOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1357255)]),
                               NDECOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357278)]),
                               NDECOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357309)]),

                               //AMOUNT-Currency Futures
                               NDECCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1357336)]),
                               NDECCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357367)]),
                               NDECCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357406)]),

                               //AMOUNT-Currency Options
                               NDECCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1357441)]),
                               NDECCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357472)]),
                               NDECCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357511)]),

                               //AMOUNT-Gross
                               NDECGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936013)]),
                               NDECGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(935924)]),

                               //AMOUNT-Sub Brokerage
                               NDECSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1357546)]),

                               //AMOUNT-Net Brokerage
                               NDECNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1357579)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NJANNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1357612)]),
                               NJANNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357641)]),
                               NJANNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1357678)]),

                               NJANCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1357711)]),

                               //AMOUNT-Delivery
                               NJANDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1357744)]),
                               NJANDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357777)]),
                               NJANDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1357818)]),

                               //AMOUNT-Futures
                               NJANFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1357845)]),
                               NJANFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357868)]),
                               NJANFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357899)]),

                               //AMOUNT-Options
                               NJANOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1357926)]),
                               NJANOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1357949)]),
                               NJANOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1357980)]),

                               //AMOUNT-Currency Futures
                               NJANCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1358007)]),
                               NJANCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358038)]),
                               NJANCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358077)]),

                               //AMOUNT-Currency Options
                               NJANCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1358112)]),
                               NJANCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358143)]),
                               NJANCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358182)]),

                               //AMOUNT-Gross
                               NJANGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936324)]),
                               NJANGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936219)]),

                               //AMOUNT-Sub Brokerage
                               NJANSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1358217)]),

                               //AMOUNT-Net Brokerage
                               NJANNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1358250)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NFEBNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1358283)]),
                               NFEBNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358312)]),
                               NFEBNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1358349)]),

                               NFEBCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1358382)]),

                               //AMOUNT-Delivery
                               NFEBDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1358415)]),
                               NFEBDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358448)]),
                               NFEBDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1358489)]),

                               //AMOUNT-Futures
                               NFEBFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1358516)]),
                               NFEBFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358539)]),
                               NFEBFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358570)]),

                               //AMOUNT-Options
                               NFEBOPTBROK = bllBase.Double(r[Reports.StringTable.Get(1358597)]),
                               NFEBOPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358620)]),
                               NFEBOPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358651)]),

                               //AMOUNT-Currency Futures
                               NFEBCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1358678)]),
                               NFEBCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358709)]),
                               NFEBCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358748)]),

                               //AMOUNT-Currency Options
                               NFEBCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1358783)]),
                               NFEBCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358814)]),
                               NFEBCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1358853)]),

                               //AMOUNT-Gross
                               NFEBGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936351)]),
                               NFEBGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936254)]),

                               //AMOUNT-Sub Brokerage
                               NFEBSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1358888)]),

                               //AMOUNT-Net Brokerage
                               NFEBNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1358921)]),
                               //================================================================
                               //AMOUNT-N.BROK
                               NMARNORMALBROK = bllBase.Double(r[Reports.StringTable.Get(1358954)]),
                               NMARNORMALTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1358983)]),
                               NMARNORMALREFUND = bllBase.Double(r[Reports.StringTable.Get(1359020)]),

                               NMARCLIENTTRADES = bllBase.Double(r[Reports.StringTable.Get(1359053)]),

                               //AMOUNT-Delivery
                               NMARDELIVERYBROK = bllBase.Double(r[Reports.StringTable.Get(1359086)]),
                               NMARDELIVERYTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1359119)]),
                               NMARDELREFUND = bllBase.Double(r[Reports.StringTable.Get(1359160)]),

                               //AMOUNT-Futures
                               NMARFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1359187)]),
                               NMARFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1359210)]),
                               NMARFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1359241)]),

                               //AMOUNT-Options
                               NMAROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1359268)]),
                               NMAROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1359291)]),
                               NMAROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1359322)]),

                               //AMOUNT-Currency Futures
                               NMARCURRFUTBROK = bllBase.Double(r[Reports.StringTable.Get(1359349)]),
                               NMARCURRFUTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1359380)]),
                               NMARCURRFUTREFUND = bllBase.Double(r[Reports.StringTable.Get(1359419)]),

                               //AMOUNT-Currency Options
                               NMARCURROPTBROK = bllBase.Double(r[Reports.StringTable.Get(1359454)]),
                               NMARCURROPTTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1359485)]),
                               NMARCURROPTREFUND = bllBase.Double(r[Reports.StringTable.Get(1359524)]),

                               //AMOUNT-Gross
                               NMARGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(936378)]),
                               NMARGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(936289)]),

                               //AMOUNT-Sub Brokerage
                               NMARSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1359559)]),

                               //AMOUNT-Net Brokerage
                               NMARNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1359592)]),

                               NGROSSTURNOVER = bllBase.Double(r[Reports.StringTable.Get(1350565)]),

                               NGROSSBROK = bllBase.Double(r[Reports.StringTable.Get(1012305)]),

                               NSUBBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(1024485)]),

                               NNETBROKERAGE = bllBase.Double(r[Reports.StringTable.Get(291271)]),

                               NAPRINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359625)]),

                               NMAYINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359654)]),

                               NJUNINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359683)]),

                               NJULINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359712)]),

                               NAUGINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359741)]),

                               NSEPINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359770)]),

                               NOCTINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359799)]),

                               NNOVINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359828)]),

                               NDECINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359857)]),

                               NJANINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359886)]),

                               NFEBINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359915)]),

                               NMARINCLAMOUNT = bllBase.Double(r[Reports.StringTable.Get(1359944)])


                           }).ToList<Model.Familycrossmonth>();
            }
            finally
            {
            }
            // This empty list is replaced by AddCollection's result on the next statement.
            List<Model.ListContainer> FinalList = new List<Model.ListContainer>();
            // One byte array in, one container list out. The typed list is serialized here, and
            // Familycrossmonth then compresses this container again with Compressor.Execute.
            FinalList = Compressor.AddCollection(new byte[][]{
                Compressor.ExeByte<System.Collections.Generic.List<Model.Familycrossmonth>>(oResult)
            });
            // The returned container holds exactly one entry, the serialized family cross-month
            // rows.
            return FinalList;
        }

        /// <summary>
        /// Maps rows to Model.Fambreakupbrokmth. Each row has CMONTH, then family, branch, RO and
        /// zone text fields, then the same fourteen FO and REM totals as FillFambrokmth, read with
        /// the same keys. The text keys for family, branch, RO and zone match those in
        /// FillFamilycrossmonth. A column rename in the result tables therefore has to be applied
        /// in every Fill method that reads that key.
        /// </summary>
        public System.Collections.Generic.List<Model.Fambreakupbrokmth> FillFambreakupbrokmth(System.Data.DataTable vDataTable)
        {
            // Assigned by ToList, so a normal return never gives null.
            List<Model.Fambreakupbrokmth> oResult = null;
            // No catch here; the report method's catch receives any failure unchanged.
            try
            {
                // Cast<DataRow> turns the non-generic row collection into a sequence that LINQ can
                // project. ToList converts every row before the method returns.
                oResult = (from r in vDataTable.Rows.Cast<DataRow>()
                           select new Model.Fambreakupbrokmth
                           {
                               // CMONTH uses the same key as in FillFambrokmth, so both models
                               // label their rows by month in the same way.
                               CMONTH = bllBase.String(r[Reports.StringTable.Get(1181848)], true),

                               CFAMILYCODE = bllBase.String(r[Reports.StringTable.Get(193469)], true),
                               CFAMILYNAME = bllBase.String(r[Reports.StringTable.Get(719050)], true),

                               CBRANCHCODE = bllBase.String(r[Reports.StringTable.Get(107871)], true),
                               CROCODE = bllBase.String(r[Reports.StringTable.Get(333257)], true),
                               CRONAME = bllBase.String(r[Reports.StringTable.Get(333225)], true),
                               CZOCODE = bllBase.String(r[Reports.StringTable.Get(683835)], true),
                               CZONAME = bllBase.String(r[Reports.StringTable.Get(683850)], true),

                               NFOFIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351176)]),
                               NREMFIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351199)]),
                               NFOSECTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351224)]),
                               NREMSECTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351247)]),
                               NFOTHIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351272)]),
                               NREMTHIRTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351297)]),
                               NFOFOURTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351324)]),
                               NREMFOURTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351349)]),
                               NFOFIFTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351376)]),
                               NREMFIFTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351403)]),
                               NFOSIXTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351432)]),
                               NREMSIXTHTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351459)]),
                               NFOOTHERTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351488)]),
                               NREMOTHERTOTAL = bllBase.Double(r[Reports.StringTable.Get(1351515)])

                           }).ToList<Model.Fambreakupbrokmth>();
            }
            finally
            {
            }
            // Returns the materialized list; the caller disposes it only after compression.
            return oResult;
        }
        #endregion

    }
}
