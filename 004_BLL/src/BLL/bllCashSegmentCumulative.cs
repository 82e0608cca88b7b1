/*
 * Builds data for cash-segment reports. getCashSegmentFill packs exchange, book-type, product and
 * firm lookup lists into one compressed zip object. The four report methods fetch tables through a
 * dalCashSegmentCumulative created for the current user, and some of them also save results as XML
 * files in the download area. Each of those four methods stores a new data-access object in the
 * shared cashSegmentDal field, so on one instance the field holds whatever the latest call
 * created. Saved file names reach the caller through the zip name or an out parameter. Option-type
 * codes such as "JDQ", "MCT" or "MRQ" decide which query runs and how result columns are renamed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Backing store for CurrUserObj; every data-access object built in this class is
        /// constructed with this user.
        /// </summary>
        private Model.modUser currentUser;
        public string _OptionType = string.Empty;
        #region "Common declaration variables"
        /// <summary>
        /// Reassigned at the start of each report method rather than reused, so no method depends
        /// on a data-access object left by an earlier call.
        /// </summary>
        private DAL.dalCashSegmentCumulative cashSegmentDal = null;

        #endregion

        #region"Constructor"
        /// <summary>
        /// Only records the user; no data-access object is created until a method runs.
        /// </summary>
        public bllCashSegmentCumulative(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        Model.modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }


        private void ReleaseDal()
        {
        }

        /// <summary>
        /// Loads the lookup data for the report filter screens, trims the exchange rows according
        /// to the option type, converts each table to a typed list and compresses the four lists
        /// into one zip object. The row filter depends only on _OptType.
        /// </summary>
        public Model.clsZipFile getCashSegmentFill(string _OptType)
        {

            DataTable _emptyDataTable = null;
            DataTable dtExchangemain = new DataTable();
            DataSet dsFill = null;


            // Declared before the try block so the finally block can dispose it whether the body
            // returns or throws.
            DAL.dalLDClassLibrary _dalDalLDClassLibrary = new DAL.dalLDClassLibrary(CurrUserObj);

            try
            {
                bllCommon objbllCommon = new bllCommon();

                int _ExchangeCode2 = 2, _ExchangeCode0 = 0;

                List<Model.getExchangemaster> lstGetExchangemaster = null;
                dsFill = _dalDalLDClassLibrary.GetExchangeDetails(_ExchangeCode0, _ExchangeCode2);

                // "ETD" skips all row filtering, so every exchange row from the first table is
                // kept.
                if (_OptType.ToString() == "ETD")
                {
                    dtExchangemain = dsFill.Tables[0].DefaultView.ToTable();
                }
                else if (_OptType.ToString() != Reports.StringTable.Get(752099) && _OptType != Reports.StringTable.Get(752128)
                    && _OptType.ToString() != Reports.StringTable.Get(752155) && _OptType.ToString() != Reports.StringTable.Get(752176)
                    && _OptType.ToString() != Reports.StringTable.Get(752197) && _OptType.ToString() != Reports.StringTable.Get(478194)
                    && _OptType.ToString() != Reports.StringTable.Get(752224) && _OptType.ToString() != Reports.StringTable.Get(752247)
                    && _OptType != Reports.StringTable.Get(752276) && _OptType != Reports.StringTable.Get(752303)
                    && _OptType.ToString() != Reports.StringTable.Get(752330) && _OptType.ToString() != Reports.StringTable.Get(752357))
                {
                    // Reached only when _OptType is not in the exclusion list above; codes in that
                    // list keep every exchange row. Codes in this list, such as "MDD", "MOF" and
                    // "MUQ", drop only rows whose FlexExchangeID is 'CF'. Any other code, except
                    // the one tested next, drops both 'CF' and 'DF' rows. Example: "MOF" sets the
                    // filter FlexExchangeID <>'CF'.
                    if (_OptType == Reports.StringTable.Get(752384) || _OptType == Reports.StringTable.Get(752403)
                        || _OptType == Reports.StringTable.Get(752426) || _OptType == Reports.StringTable.Get(752451)
                        || _OptType == "MDD" || _OptType == Reports.StringTable.Get(325208) || _OptType == "MOF"
                        || _OptType == Reports.StringTable.Get(752476) || _OptType == Reports.StringTable.Get(752501)
                        || _OptType == Reports.StringTable.Get(752530) || _OptType == Reports.StringTable.Get(752567)
                        || _OptType == "MUQ")
                    {
                        // The filter is set on the table's DefaultView, and the ToTable call below
                        // copies only the rows that this view still shows.
                        dsFill.Tables[0].DefaultView.RowFilter = "FlexExchangeID <>'CF'";
                    }
                    else if (_OptType != Reports.StringTable.Get(752592))
                    {
                        dsFill.Tables[0].DefaultView.RowFilter = "FlexExchangeID <>'CF' and FlexExchangeID <>'DF'";
                    }
                }
                // Runs for every option type. For "ETD", or when no filter was set, it copies all
                // rows of the first table.
                dtExchangemain = dsFill.Tables[0].DefaultView.ToTable();

                lstGetExchangemaster = FillgetExchangemasterSC(dtExchangemain);

                DataTable dtBooktypemain = new DataTable();
                // Sorting the view by FlexBookTypeCode means the book-type list is built in code
                // order.
                dsFill.Tables[1].DefaultView.Sort = "FlexBookTypeCode";
                dtBooktypemain = dsFill.Tables[1].DefaultView.ToTable();
                List<Model.Booktype> lstBooktype = bllCommon.FillBooktypeSC(dtBooktypemain);

                _dalDalLDClassLibrary = new DAL.dalLDClassLibrary(CurrUserObj);
                // Empty strings are passed for the three text filters of the product query.
                _emptyDataTable = _dalDalLDClassLibrary.GetProductMaster(_ExchangeCode2, _ExchangeCode0, "", "", "");

                List<Model.GetProductMaster> lstGetProduct = bllCommon.FillGetProductMasterSC(_emptyDataTable);

                _dalDalLDClassLibrary = new DAL.dalLDClassLibrary(CurrUserObj);
                _emptyDataTable = _dalDalLDClassLibrary.GetFirmMaster("");

                List<Model.GetFirmMaster> lstGetFirmMaster = bllCommon.FillGetFirmMasterSC(_emptyDataTable);

                List<Model.ListContainer> lstbyte = new List<Model.ListContainer>();

                // Add the object to the Global conatiner
                lstbyte = Compressor.AddCollection(Compressor.ExeByte(lstGetExchangemaster), Compressor.ExeByte(lstBooktype), Compressor.ExeByte(lstGetProduct), Compressor.ExeByte(lstGetFirmMaster));
                // The four serialized lists go into the container in a fixed order: exchanges,
                // book types, products, firms. The side that unpacks it relies on that position of
                // each list.
                Model.clsZipFile objZip = Compressor.Execute(lstbyte);
                // The typed lists and tables are released before returning, because the caller
                // only needs the compressed objZip.
                DisposeGenericList<Model.getExchangemaster>(ref lstGetExchangemaster);
                DisposeGenericList<Model.Booktype>(ref lstBooktype);
                DisposeGenericList<Model.GetProductMaster>(ref lstGetProduct);
                DisposeGenericList<Model.GetFirmMaster>(ref lstGetFirmMaster);
                DisposeGenericList<Model.ListContainer>(ref lstbyte);

                //&& This code block added for DataSetDisposal
                DisposeDataTable(ref _emptyDataTable);
                DisposeDataTable(ref dtExchangemain);
                DisposeDataSet(ref dsFill);
                return objZip;

            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes whichever data-access instance the variable refers to when the method
                // leaves, on success or on exception.
                _dalDalLDClassLibrary.Dispose();
                _dalDalLDClassLibrary = null;
            }

        }

        /// <summary>
        /// Only the "JDQ" option type runs the query. For any other code an empty list is
        /// compressed and an empty table is written, so the caller still receives a zip object and
        /// a matching XML file.
        /// </summary>
        public Model.clsZipFile getJobbingDelivery(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement,
  int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmSelection, string tcFirmFilter, string OptType)
        {

            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

            // Create all local store data tables
            try
            {
                DataTable dtgetJobbingDeliverySC = new DataTable();
                DataTable EmptyDataTable = new DataTable();
                List<Model.getJobbingDeliverySC> getJobbingDeliverySC = new List<Model.getJobbingDeliverySC>();

                if (OptType == "JDQ")
                {
                    dtgetJobbingDeliverySC = cashSegmentDal.getJobbingDelivery(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
        tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmSelection, tcFirmFilter, OptType);
                    // Copies the query result through its DefaultView so the list is built from an
                    // independent table.
                    EmptyDataTable = dtgetJobbingDeliverySC.DefaultView.ToTable();
                    getJobbingDeliverySC = FillJobbingDeliveries(EmptyDataTable, OptType);
                }

                List<Model.ListContainer> lstbyte = new List<Model.ListContainer>();
                // Add the object to the Global conatiner
                lstbyte = Compressor.AddCollection(Compressor.ExeByte(getJobbingDeliverySC));
                Model.clsZipFile zipFileAddDateTime = new Model.clsZipFile();
                zipFileAddDateTime = Compressor.Execute(lstbyte);

                // The XML copy uses the zip name up to its first '.', plus ".xml", in the download
                // folder. For example, a zip named "abc.zip" gives "abc.xml". ZipName must contain
                // a '.', because IndexOf returns -1 otherwise and Remove(-1) throws.
                DataTable dtshow = dtgetJobbingDeliverySC.DefaultView.ToTable();
                dtshow.TableName = "JobbingDeliveryCollectionData";
                dtshow.WriteXml(bllBase.getDownloadPath("") + zipFileAddDateTime.ZipName.Remove(zipFileAddDateTime.ZipName.IndexOf('.')) + ".xml", XmlWriteMode.WriteSchema);

                return zipFileAddDateTime;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }

        }
        /// <summary>
        /// Fetches the client list and the cost-basis rows, puts them into one DataSet as tables 0
        /// and 1, writes that DataSet with its schema to a new XML file, and returns both the
        /// DataSet and the file name.
        /// </summary>
        public DataSet getShortLongTermCapitalGains(Model.ModTurnoverSC _ActualprofitlossParam, string OptType, bool PDFTF, string tcProductfilter, out string p_OutputType)
        {
            DataSet dataSetContainer = new DataSet();
            string _FileID = string.Empty;

            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
            try
            {
                // The client query always uses the selector "H", together with the client angle,
                // client filter and firm filter from the parameter object.
                DataTable _getClientList = cashSegmentDal.getClientList(_ActualprofitlossParam.tnClientAngleselection, "H", _ActualprofitlossParam.tcClientFilterString, _ActualprofitlossParam.tcFirmFilter);
                // A new data-access object is created before the second query instead of reusing
                // the one that ran the client query.
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

                // Passes 1 in the position where getWinActualprofitloss passes 0, and takes the
                // product filter from the tcProductfilter argument rather than from the parameter
                // object.
                DataTable getActualprofitloss = cashSegmentDal.getCashSegmentCostBasis(_ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode, _ActualprofitlossParam.tnEntirebooktype, _ActualprofitlossParam.tcBooktypecode,
                  _ActualprofitlossParam.tnStartsettlement, _ActualprofitlossParam.tnEndSettlement,
                  _ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tnAngleselection, _ActualprofitlossParam.tnDatasessionid, "N",
                  _ActualprofitlossParam.tcClientFilter, _ActualprofitlossParam.tcSubstring, string.Empty, _ActualprofitlossParam.tcFirmFilter, 1, DateTime.Today, tcProductfilter, 0, 1);

                // Copies are added because DataSet.Tables.Add rejects a table that already belongs
                // to another DataSet.
                dataSetContainer.Tables.Add(_getClientList.Copy());
                dataSetContainer.Tables.Add(getActualprofitloss.Copy());


                // To Generate File ID For Http Download
                _FileID = string.Format("{0}", Guid.NewGuid()) + ".xml";
                // The file name is a new GUID plus ".xml", so repeated calls never overwrite each
                // other. Only the bare name, without the folder, is returned in p_OutputType.
                string filenamechange = bllBase.getDownloadPath("") + _FileID;
                dataSetContainer.WriteXml(filenamechange, XmlWriteMode.WriteSchema);
                p_OutputType = _FileID;

                return dataSetContainer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }


        /// <summary>
        /// Passes all ten arguments straight to the data layer and returns its table unchanged.
        /// getWinActualprofitloss calls it on a separate instance for the "MRQ" report.
        /// </summary>
        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnAngleselection,
            string tcMainstring, string tcSubstring, string tcExchangecode, string tcStartclientname, string tcEndclientname)
        {
            DataTable dtgetFinancialsummary=new DataTable();
            try
            {
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

                dtgetFinancialsummary = cashSegmentDal.getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmfilter, tnAngleselection, 
                    tcMainstring, tcSubstring, tcExchangecode, tcStartclientname, tcEndclientname);

                return dtgetFinancialsummary;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }



        /// <summary>
        /// Picks a query by option type, renames the result columns into the layout the report
        /// expects, saves the sorted rows as XML, and returns the table with the saved file names
        /// in p_OutputType. An option type outside both groups returns an empty table with an empty
        /// file name.
        /// </summary>
        public DataTable getWinActualprofitloss(Model.ModTurnoverSC _ActualprofitlossParam, string OptType, bool PDFTF, out string p_OutputType)
        {
            DataTable dtgetshowUnreconciled = new DataTable();

            DataTable dtgetshowFinscript = new DataTable();
            string xmlfilenamegetCashSegmentCostBasis = string.Empty;
            string xmlfilenamegetshowFinscript = string.Empty;

            cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);

            try
            {
                
                    // The cost-basis codes "MCT", "MOF", "MDD" and "MUD" turn an empty or
                    // whitespace client filter into "". The XML name always starts with "MCT",
                    // whichever of the four codes was given.
                    if (OptType.Equals("MCT") || OptType.Equals("MOF") || OptType.Equals("MDD") || OptType.Equals("MUD"))
                    {
                       
                        dtgetshowUnreconciled = cashSegmentDal.getCashSegmentCostBasis(_ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode, _ActualprofitlossParam.tnEntirebooktype, _ActualprofitlossParam.tcBooktypecode,
                           _ActualprofitlossParam.tnStartsettlement, _ActualprofitlossParam.tnEndSettlement,
                           _ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tnAngleselection, _ActualprofitlossParam.tnDatasessionid, "N",
                          string.IsNullOrWhiteSpace(_ActualprofitlossParam.tcClientFilter)?"": _ActualprofitlossParam.tcClientFilter, _ActualprofitlossParam.tcSubstring, string.Empty, _ActualprofitlossParam.tcFirmFilter, 0, DateTime.Today, _ActualprofitlossParam.tcProductfilter, 0, 1);

                        XmlFileWriter.DataTableToXml(dtgetshowUnreconciled, "MCT"+ bllBase.getFileName());
                    }
                    else if (OptType.Equals("MDQ") || OptType.Equals("MUQ") || OptType.Equals("MFQ") || OptType.Equals("MRQ"))
                    {

                        cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                        // Branch Changes
                        int _tnAngleselection;
                        // "MDQ" and "MRQ" force angle 2, while "MFQ" and "MUQ" keep the caller's
                        // angle. Example: "MUQ" with tnAngleselection 5 queries with 5, and "MDQ"
                        // queries with 2.
                        if (!OptType.Equals("MFQ") && !OptType.Equals("MUQ")) { _tnAngleselection = 2; } else { _tnAngleselection = _ActualprofitlossParam.tnAngleselection; };
                        // Uses the overload that also takes client name and client code ranges,
                        // which the "JDQ" path in getJobbingDelivery does not pass.
                        dtgetshowUnreconciled = cashSegmentDal.getJobbingDelivery(_tnAngleselection, _ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode, _ActualprofitlossParam.tnEntirebooktype, _ActualprofitlossParam.tcBooktypecode, _ActualprofitlossParam.tnStartsettlement,
                       _ActualprofitlossParam.tnEndSettlement, _ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tcClientFilter, _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tcFirmFilter, OptType, _ActualprofitlossParam.tcStartclientname, _ActualprofitlossParam.tcEndclientname, _ActualprofitlossParam.tcStartclientcode, _ActualprofitlossParam.tcEndclientcode);

                        if (OptType.Equals("MRQ"))
                        {
                            string str = "";
                            // For "MRQ" a second table is built from the financial summary. It
                            // uses the financial-year angle, empty main and sub strings and an
                            // empty client name range, and goes through a separate instance so
                            // this object's cashSegmentDal is not replaced.
                            dtgetshowFinscript = new bllCashSegmentCumulative(CurrUserObj).getFinancialsummary(_ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tcFirmFilter, (int)bllBase.tenrSelectAngle.rFYEAR, "", "", _ActualprofitlossParam.tcExchangecode, str, str);
                        }
                    }
                    // With no rows, no renaming happens and no XML is written. The assignment
                    // further down still gives p_OutputType a value, for example "~" for "MRQ" and
                    // "" for other codes.
                    if (dtgetshowUnreconciled.Rows.Count != 0)
                    {
                        if (OptType.Equals("MRQ") || OptType.Equals("MUQ") || OptType.Equals("MDQ"))
                        {
                            if (OptType.Equals("MRQ"))
                            {
                                // For "MRQ" the view is sorted by branch name, descending, and the
                                // branch column then takes the generic name FlexName.
                                dtgetshowUnreconciled.DefaultView.Sort = "FlexBranchName Desc";

                                // An existing FlexName column is renamed to "Branch" first,
                                // because renaming FlexBranchName to "FlexName" would otherwise
                                // clash with a duplicate column name. This is done only for the
                                // branch angle, so with any other angle the result must not
                                // already contain FlexName.
                                if (_ActualprofitlossParam.tnAngleselection == (int)bllBase.tenrSelectAngle.rBranch && dtgetshowUnreconciled.Columns.Contains("FlexName"))
                                { dtgetshowUnreconciled.Columns["FlexName"].ColumnName = "Branch"; }
                                dtgetshowUnreconciled.Columns["FlexBranchName"].ColumnName = "FlexName";
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(31255)].ColumnName = Reports.StringTable.Get(306172);

                                // The tick columns get the Flex-prefixed names shared by the
                                // layouts that follow.
                                dtgetshowUnreconciled.Columns["CashInTicks"].ColumnName = "FlexCashInTicks";
                                dtgetshowUnreconciled.Columns["CashOutTicks"].ColumnName = "FlexCashOutTicks";
                            }
                            else if (OptType.Equals("MUQ"))
                            {
                                // "MUQ" follows the same pattern with the product column. Its
                                // cash-in source is RecCashInTicks, not CashInTicks.
                                dtgetshowUnreconciled.DefaultView.Sort = "FlexProductName Desc";
                                if (_ActualprofitlossParam.tnAngleselection == (int)bllBase.tenrSelectAngle.rProduct && dtgetshowUnreconciled.Columns.Contains("FlexName"))
                                { dtgetshowUnreconciled.Columns["FlexName"].ColumnName = "Branch"; }
                                dtgetshowUnreconciled.Columns["FlexProductName"].ColumnName = "FlexName";
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(31255)].ColumnName = Reports.StringTable.Get(306172);

                                dtgetshowUnreconciled.Columns["RecCashInTicks"].ColumnName = "FlexCashInTicks";
                                dtgetshowUnreconciled.Columns["CashOutTicks"].ColumnName = "FlexCashOutTicks";
                            }
                            else if (OptType.Equals("MDQ"))
                            {
                                // "MDQ" maps its columns crosswise: CashInTicks becomes FlexName,
                                // CashOutTicks takes the name that the other layouts give to the
                                // 31255 column, and FlexBranchName and the 31255 column become the
                                // two tick columns.
                                dtgetshowUnreconciled.DefaultView.Sort = "FlexFirmName Desc";
                                dtgetshowUnreconciled.Columns["CashInTicks"].ColumnName = "FlexName";
                                dtgetshowUnreconciled.Columns["CashOutTicks"].ColumnName = Reports.StringTable.Get(306172);

                                dtgetshowUnreconciled.Columns["FlexBranchName"].ColumnName = "FlexCashInTicks";
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(31255)].ColumnName = "FlexCashOutTicks";
                            }

                            // "MRQ" and "MDQ" also get the twelve further column renames below,
                            // and "MUQ" keeps those columns as they are. Each source column must
                            // exist, because the Columns indexer returns null for a missing name
                            // and the rename then fails.
                            if (!OptType.Equals("MUQ"))
                            {
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306575)].ColumnName = Reports.StringTable.Get(752811);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306598)].ColumnName = Reports.StringTable.Get(752832);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306501)].ColumnName = Reports.StringTable.Get(752857);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306535)].ColumnName = Reports.StringTable.Get(752874);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306623)].ColumnName = Reports.StringTable.Get(752895);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306648)].ColumnName = Reports.StringTable.Get(752912);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306667)].ColumnName = Reports.StringTable.Get(752933);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306730)].ColumnName = Reports.StringTable.Get(752950);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306751)].ColumnName = Reports.StringTable.Get(752973);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306684)].ColumnName = Reports.StringTable.Get(753000);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306705)].ColumnName = Reports.StringTable.Get(753025);
                                dtgetshowUnreconciled.Columns[Reports.StringTable.Get(306776)].ColumnName = Reports.StringTable.Get(306776);
                            }
                        }
                        else if (OptType.Equals("MDD")) { dtgetshowUnreconciled.DefaultView.Sort = "FlexBranchName"; }


                        // DefaultView.ToTable applies the sort set above, so the saved XML is in
                        // report order even though the returned table's own rows are not
                        // reordered.
                        xmlfilenamegetCashSegmentCostBasis = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtgetshowUnreconciled.DefaultView.ToTable(), xmlfilenamegetCashSegmentCostBasis);


                        // For "MRQ" the financial summary is saved under a second GUID. The two
                        // names are joined with "~", so the caller splits on that character, for
                        // example "a1b2~c3d4".
                        if (OptType.Equals("MRQ"))
                        {
                            xmlfilenamegetshowFinscript = Guid.NewGuid().ToString();
                            XmlFileWriter.DataTableToXml(dtgetshowFinscript.DefaultView.ToTable(), xmlfilenamegetshowFinscript);
                            p_OutputType = xmlfilenamegetCashSegmentCostBasis + "~" + xmlfilenamegetshowFinscript;
                        }
                        else
                        {
                            p_OutputType = xmlfilenamegetCashSegmentCostBasis;
                        }
                    }



                    // Runs on every path so the out parameter is always assigned, including when
                    // the result is empty and the block above was skipped.
                    if (OptType.Equals("MRQ")) { p_OutputType = xmlfilenamegetCashSegmentCostBasis + "~" + xmlfilenamegetshowFinscript; } else { p_OutputType = xmlfilenamegetCashSegmentCostBasis; }

                    // The returned table carries the renamed columns and the sort on its
                    // DefaultView. Only the XML copy has its rows physically sorted.
                    return dtgetshowUnreconciled;
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }
    }
}
