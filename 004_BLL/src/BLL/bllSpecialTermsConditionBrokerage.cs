/*
 * Loads, saves and deletes a client's special brokerage terms, and packs the data the caller needs
 * into a compressed clsZipFile. Reads go through DAL objects that return DataTables or DataSets;
 * the Fill methods map each row into model objects, and the resulting lists are serialized with
 * Compressor.ExeByte, combined with Compressor.AddCollection and wrapped by Compressor.Execute.
 * The only state shared across calls is the user object given to the constructor, which every DAL
 * object and the file-directory lookup receive. The update method saves one or many parameter sets
 * and then returns the result rows of its last DAL call as a packed grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DAL;

namespace BLL
{ 
    /// <summary>
    /// Business-layer class built on BllDisposable. Each public method creates its own DAL objects,
    /// so no connection or cursor is kept between calls.
    /// </summary>
    public class bllSpecialTermsConditionBrokerage : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every DAL constructor and to
        /// bllCommon.filedirectory, so all reads and writes run as this user.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Stores the user as given; nothing here checks it for null, so a null user only fails
        /// later inside the DAL or bllCommon calls.
        /// </summary>
        public bllSpecialTermsConditionBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Gathers the lookup data for the screen: the role-based button list through the out
        /// parameter, plus product, exchange and book-type lists packed into one clsZipFile in that
        /// order.
        /// </summary>
        public Model.clsZipFile getSpecialBrokOtherDtls(out string[] RoleButton)
        {
            try
            {
                RoleButton = null;
                // RolesCheck receives a fixed screen key and two empty strings; its string array
                // is passed back unchanged as RoleButton.
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(560561.zzz(), string.Empty, string.Empty);
                DataTable ProductMst = null;
                bllCommon objcomm = new bllCommon();
                // The same prtype and AutoCol values go to the product, exchange and book-type
                // queries, so all three lists are filtered the same way.
                int prtype = 2; //Not Equal to Debit
                int AutoCol = 0;
                ProductMst = new dalLDClassLibrary(CurrUserObj).GetProductMaster(prtype, AutoCol, string.Empty, string.Empty, string.Empty);
                List<Model.GetProductMaster> vProductMstSC = bllCommon.FillGetProductMasterSC(ProductMst);
                // Only the first table of the exchange DataSet is mapped below.
                DataSet GetExchangeDetails = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(AutoCol, prtype);
                List<Model.ListContainer> exchange = new List<Model.ListContainer>();
                // This comes from the settlement DAL rather than the library DAL, and only its
                // second table (index 1) is mapped. A DataSet with fewer than two tables makes
                // Tables[1] throw.
                DataSet GetExchangeBooktypeDetails = new DAL.dalSettelmentClose(CurrUserObj).GetExchangeBookTypeDetails(AutoCol, prtype);
                List<Model.ExchangeMaster> vExchangemasterSC = FillgetExchangemasterSC(GetExchangeDetails.Tables[0]);
                List<Model.SettlementBooktype> vBooktypeSC = FillBooktypeSC(GetExchangeBooktypeDetails.Tables[1]);
                List<Model.ListContainer> vContainer = new List<Model.ListContainer>();
                // Each list is serialized on its own and then combined. The order product,
                // exchange, book type is the order in which the collections are added to the
                // container.
                vContainer = Compressor.AddCollection(
                                                            Compressor.ExeByte<List<Model.GetProductMaster>>(vProductMstSC, string.Empty),
                                                            Compressor.ExeByte<List<Model.ExchangeMaster>>(vExchangemasterSC, string.Empty),
                                                            Compressor.ExeByte<List<Model.SettlementBooktype>>(vBooktypeSC, string.Empty)
                                                           );
                // Uses the same Execute flags and empty final argument as every other packaging
                // call in this class.
                return Compressor.Execute(vContainer, true, false, string.Empty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches a client's special brokerage terms. The client code and the two filter strings
        /// go straight to the DAL, and p_Error is passed by reference so the DAL can write error
        /// text for the caller to inspect.
        /// </summary>
        public Model.clsZipFile GetSpecialTermsBrokDetails(string lcClientCode, string tcMainString, string tcSubString, ref string p_Error)
        {
            try
            {
                DataSet ds = null;
                bllCommon objcomm = new bllCommon();
                // The DataSet must hold at least two tables: table 0 feeds the detail rows and
                // table 1 feeds the sub-broker rows. Missing tables throw at the Tables indexer.
                ds = new DAL.dalSpecialTermsConditionBrokerage(CurrUserObj).GetSpecialTermsBrokDetails(lcClientCode, tcMainString, tcSubString, ref p_Error);
                List<Model.GetSpecialTermsBrokDetails> vGetSpecialTermsBrokDetails = FillGetspecialTermBroKDetailsSC(ds.Tables[0]);
                List<Model.GetSpecialTermsSubBrokers> vGetSpecialTermsSubBrokers = FillGetSpecialTermSubBrokers(ds.Tables[1]);
                List<Model.ListContainer> vContainer = new List<Model.ListContainer>();
                // The packed result holds the detail list first and the sub-broker list second.
                vContainer = Compressor.AddCollection(
                            Compressor.ExeByte<List<Model.GetSpecialTermsBrokDetails>>(vGetSpecialTermsBrokDetails, string.Empty),
                            Compressor.ExeByte<List<Model.GetSpecialTermsSubBrokers>>(vGetSpecialTermsSubBrokers, string.Empty));
                return Compressor.Execute(vContainer, true, false, string.Empty);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves special-term rows. UserAction selects the mode: one specific action code saves
        /// only the first list element, and any other value saves every element in list order. The
        /// method always returns an empty string. Failures surface as exceptions, and the result
        /// rows of the last save come back through loGrid.
        /// </summary>
        public string GetSpecialTermCondBrokerageUpdate(List<Model.SpecialTermsConditionBrokParam> vSpecialTermsConditionBrokParam, string UserAction, out Model.clsZipFile loGrid)
        {
            string cFileDir = UserAction;
            Model.GetDirPath vFiledir = null;
            // Starts as an empty table with no columns. If no DAL call replaces it (an empty list
            // in the per-element branch), FillResCursor sees zero rows and loGrid holds an empty
            // list.
            DataTable dt = new DataTable();
            // In this branch the list needs at least one element; an empty list makes the [0]
            // index throw ArgumentOutOfRangeException before anything is saved.
            if (cFileDir == 560594.zzz())
            {
                vFiledir = bllCommon.filedirectory(CurrUserObj);
                // The user's file directory path is stamped onto the parameter before the DAL
                // call, so the DAL receives it with the row data.
                vSpecialTermsConditionBrokParam[0].icFiledirectory = vFiledir.DirPath;
                string wError = new DAL.dalSpecialTermsConditionBrokerage(CurrUserObj).GetSpecialTermCondBrokerageUpdate(vSpecialTermsConditionBrokParam[0], cFileDir, out dt);
                string errordetup = string.Empty;
                // A return value of exactly "1" skips the error check. Any other value goes to
                // ErrorHelper.HasError, and the method throws only when that reports an error,
                // using the detail text it returns. Otherwise execution continues as if the save
                // succeeded.
                if (wError != "1" && DAL.ErrorHelper.HasError(wError, out errordetup))
                {
                    throw new System.Exception(errordetup);
                }
            }
            else
            {
                // Each element is saved in its own DAL call. An exception on one element stops the
                // loop, and this method does not undo the elements already saved.
                vSpecialTermsConditionBrokParam.ForEach(x =>
                {
                    // The directory is looked up again for every element, and each element gets
                    // the path returned by its own lookup.
                    vFiledir = bllCommon.filedirectory(CurrUserObj);
                    x.icFiledirectory = vFiledir.DirPath;
                    // dt is overwritten on each iteration, so after three elements the grid shows
                    // only the third save's result table.
                    string wError = new DAL.dalSpecialTermsConditionBrokerage(CurrUserObj).GetSpecialTermCondBrokerageUpdate(x, cFileDir, out dt);
                    string errordetup = string.Empty;
                    if (wError != "1" && DAL.ErrorHelper.HasError(wError, out errordetup))
                    {
                        throw new System.Exception(errordetup);
                    }
                });
            }
            // The result rows are mapped by FillResCursor and packed as a single collection.
            List<Model.ListContainer> vContainer = new List<Model.ListContainer>(); vContainer = Compressor.AddCollection(Compressor.ExeByte<List<Model.SpecialTermsCursor>>(FillResCursor(dt), string.Empty));
            loGrid = Compressor.Execute<List<Model.ListContainer>>(vContainer, true, false, string.Empty);
            return string.Empty;
        }
        /// <summary>
        /// Deletes the special-term entry identified by exchange, book type, settlement, client,
        /// scrip and product by passing all six values straight to the DAL. Nothing is returned to
        /// the caller.
        /// </summary>
        public void SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode)
        {
            string wError = new DAL.dalSpecialTermsConditionBrokerage(CurrUserObj).SpecialBrokDele(tcExchcode, tcBooktypecode, tnSettlement, tcClientcode, tcScripcode, tnProductcode);
        }

        #region Fill

        /// <summary>
        /// Maps each row to an ExchangeMaster with two text columns read through bllBase.String. An
        /// empty table gives an empty list. A table without either column makes the DataRow indexer
        /// throw ArgumentException.
        /// </summary>
        public static List<Model.ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<Model.ExchangeMaster> vExchangemasterSC = null;
            try
            {
                vExchangemasterSC = vDataTable.Rows.Cast<DataRow>().Select(currentRow => new Model.ExchangeMaster
                {
                    CODE = bllBase.String(currentRow[198022.zzz()], true),
                    CSEGMENTPERMITTED = bllBase.String(currentRow[193076.zzz()], true),

                }).ToList();
            }
            finally
            {
            }
            return vExchangemasterSC;
        }
        /// <summary>
        /// Maps each row to a SettlementBooktype with three text columns. The code and group
        /// columns use the same keys as the code column in FillgetExchangemasterSC and the group
        /// column in FillGetspecialTermBroKDetailsSC.
        /// </summary>
        public static List<Model.SettlementBooktype> FillBooktypeSC(DataTable vDataTable)
        {
            List<Model.SettlementBooktype> vBooktypeSC = null;
            try
            {
                vBooktypeSC = vDataTable.Rows.Cast<DataRow>().Select(currentRow => new Model.SettlementBooktype
                {
                    BookType = bllBase.String(currentRow[489271.zzz()], true),
                    Code = bllBase.String(currentRow[198022.zzz()], true),
                    GroupCode = bllBase.String(currentRow[477273.zzz()], true),

                }).ToList();
            }
            finally { }
            return vBooktypeSC;
        }
        /// <summary>
        /// Turns each row of the first detail table into one object holding client, exchange, book
        /// type, settlement, scrip and product fields, the brokerage rate and text pairs, and four
        /// sub-broker groups (unsuffixed, 1, 2, 3). Each group has a code, a name, and sub,
        /// delivery, futures and option rates with their types. Rates are read as Double, the
        /// product code as Int32 and all text through bllBase.String. A missing column throws
        /// ArgumentException for the whole call.
        /// </summary>
        private List<Model.GetSpecialTermsBrokDetails> FillGetspecialTermBroKDetailsSC(DataTable vDataTable)
        {
            List<Model.GetSpecialTermsBrokDetails> vGetSpecialTermsBrokDetails = null;
            try
            {
                vGetSpecialTermsBrokDetails = vDataTable.Rows.Cast<DataRow>().Select(currentRow => new Model.GetSpecialTermsBrokDetails
                {
                    CLIENTCODE = bllBase.String(currentRow[106643.zzz()], true),
                    CLIENTNAME = bllBase.String(currentRow[1151494.zzz()], true),
                    EXCHANGE = bllBase.String(currentRow[204031.zzz()], true),
                    BOOKTYPE = bllBase.String(currentRow[204071.zzz()], true),
                    GROUPCODE = bllBase.String(currentRow[477273.zzz()], true),
                    SETTLEMENT = bllBase.Double(currentRow[286157.zzz()]),
                    SCRIPCODE = bllBase.String(currentRow[1230540.zzz()], true),
                    SCRIPNAME = bllBase.String(currentRow[1109721.zzz()], true),
                    PRODUCTCODE = bllBase.Int32(currentRow[1230561.zzz()]),
                    PRODUCTDESCRIPTION = bllBase.String(currentRow[1230586.zzz()], true),
                    BROKRATE = bllBase.Double(currentRow[1230625.zzz()]),
                    BROKRS = bllBase.String(currentRow[1230644.zzz()], true),
                    DSQUARE = bllBase.Double(currentRow[1230659.zzz()]),
                    DSQRS = bllBase.String(currentRow[1230676.zzz()], true),
                    VSQUARE = bllBase.Double(currentRow[1230689.zzz()]),
                    VSQAURERS = bllBase.String(currentRow[1230706.zzz()], true),
                    OPENPOS = bllBase.Double(currentRow[1230727.zzz()]),
                    OPPOSRS = bllBase.String(currentRow[1230744.zzz()], true),
                    DBROKRATE = bllBase.Double(currentRow[1230761.zzz()]),
                    DBROKRS = bllBase.String(currentRow[1230782.zzz()], true),
                    SCODE = bllBase.String(currentRow[1230799.zzz()], true),
                    SNAME = bllBase.String(currentRow[1230812.zzz()], true),
                    SUBRATE = bllBase.Double(currentRow[1230825.zzz()]),
                    RATETYPE = bllBase.String(currentRow[1230842.zzz()], true),
                    DELRATE = bllBase.Double(currentRow[1230861.zzz()]),
                    DELTYPE = bllBase.String(currentRow[1230878.zzz()], true),
                    FUTURESRATE = bllBase.Double(currentRow[1230895.zzz()]),
                    FUTURESTYPE = bllBase.String(currentRow[1230920.zzz()], true),
                    OPTIONRATE = bllBase.Double(currentRow[1230945.zzz()]),
                    OPTIONTYPE = bllBase.String(currentRow[1230968.zzz()], true),
                    SCODE1 = bllBase.String(currentRow[1230991.zzz()], true),
                    SNAME1 = bllBase.String(currentRow[1231006.zzz()], true),
                    SUBRATE1 = bllBase.Double(currentRow[1231021.zzz()]),
                    RATETYPE1 = bllBase.String(currentRow[1231040.zzz()], true),
                    DELRATE1 = bllBase.Double(currentRow[1231061.zzz()]),
                    DELTYPE1 = bllBase.String(currentRow[1231080.zzz()], true),
                    FUTURESRATE1 = bllBase.Double(currentRow[1231099.zzz()]),
                    FUTURESTYPE1 = bllBase.String(currentRow[1231126.zzz()], true),
                    OPTIONRATE1 = bllBase.Double(currentRow[1231153.zzz()]),
                    OPTIONTYPE1 = bllBase.String(currentRow[1231178.zzz()], true),
                    SCODE2 = bllBase.String(currentRow[1231203.zzz()], true),
                    SNAME2 = bllBase.String(currentRow[1231218.zzz()], true),
                    SUBRATE2 = bllBase.Double(currentRow[1231233.zzz()]),
                    RATETYPE2 = bllBase.String(currentRow[1231252.zzz()], true),
                    DELRATE2 = bllBase.Double(currentRow[1231273.zzz()]),
                    DELTYPE2 = bllBase.String(currentRow[1231292.zzz()], true),
                    FUTURESRATE2 = bllBase.Double(currentRow[1231311.zzz()]),
                    FUTURESTYPE2 = bllBase.String(currentRow[1231338.zzz()], true),
                    OPTIONRATE2 = bllBase.Double(currentRow[1231365.zzz()]),
                    OPTIONTYPE2 = bllBase.String(currentRow[1231390.zzz()], true),
                    SCODE3 = bllBase.String(currentRow[1231415.zzz()], true),
                    SNAME3 = bllBase.String(currentRow[1231430.zzz()], true),
                    SUBRATE3 = bllBase.Double(currentRow[1231445.zzz()]),
                    RATETYPE3 = bllBase.String(currentRow[1231464.zzz()], true),
                    DELRATE3 = bllBase.Double(currentRow[1231485.zzz()]),
                    DELTYPE3 = bllBase.String(currentRow[1231504.zzz()], true),
                    FUTURESRATE3 = bllBase.Double(currentRow[1231523.zzz()]),
                    FUTURESTYPE3 = bllBase.String(currentRow[1231550.zzz()], true),
                    OPTIONRATE3 = bllBase.Double(currentRow[1231577.zzz()]),
                    OPTIONTYPE3 = bllBase.String(currentRow[1231602.zzz()], true),
                }).ToList();
            }
            finally
            {

            }
            return vGetSpecialTermsBrokDetails;
        }
        /// <summary>
        /// Maps the second detail table into one object per row with four sub-broker groups. Each
        /// group has a code, a name and four rate and flag pairs. Every rate is rounded to two
        /// decimals, so 12.3456 becomes 12.35. Each flag is false only when the cell's text equals
        /// one fixed string and true for any other text. A DBNull cell is converted to its ToString
        /// text and compared the same way.
        /// </summary>
        private List<Model.GetSpecialTermsSubBrokers> FillGetSpecialTermSubBrokers(DataTable vDataTable)
        {
            List<Model.GetSpecialTermsSubBrokers> vSubBrokerSC = null;
            try
            {
                vSubBrokerSC = vDataTable.Rows.Cast<DataRow>().Select(currentRow => new Model.GetSpecialTermsSubBrokers
                {
                    SCODE = bllBase.String(currentRow[988408.zzz()], true),
                    SNAME = bllBase.String(currentRow[1231627.zzz()], true),
                    SCODE1 = bllBase.String(currentRow[1231638.zzz()], true),
                    SNAME1 = bllBase.String(currentRow[1231651.zzz()], true),
                    SCODE2 = bllBase.String(currentRow[1231664.zzz()], true),
                    SNAME2 = bllBase.String(currentRow[1231677.zzz()], true),
                    SCODE3 = bllBase.String(currentRow[1231690.zzz()], true),
                    SNAME3 = bllBase.String(currentRow[1231703.zzz()], true),
                    SRATE = Math.Round(bllBase.Double(currentRow[1231716.zzz()]), 2),
                    RATETYPE = currentRow[1231727.zzz()].ToString() == 1231744.zzz() ? false : true,
                    DSRATE = Math.Round(bllBase.Double(currentRow[1231751.zzz()]), 2),
                    DSTYPE = currentRow[1231764.zzz()].ToString() == 1231744.zzz() ? false : true,
                    FURATE = Math.Round(bllBase.Double(currentRow[1231777.zzz()]), 2),
                    FUTYPE = currentRow[1231790.zzz()].ToString() == 1231744.zzz() ? false : true,
                    OPRATE = Math.Round(bllBase.Double(currentRow[1231803.zzz()]), 2),
                    OPTYPE = currentRow[1231816.zzz()].ToString() == 1231744.zzz() ? false : true,
                    SRATE1 = Math.Round(bllBase.Double(currentRow[1231829.zzz()]), 2),
                    RATETYPE1 = currentRow[1231842.zzz()].ToString() == 1231744.zzz() ? false : true,
                    DSRATE1 = Math.Round(bllBase.Double(currentRow[1231861.zzz()]), 2),
                    DSTYPE1 = currentRow[1231876.zzz()].ToString() == 1231744.zzz() ? false : true,
                    FURATE1 = Math.Round(bllBase.Double(currentRow[1231891.zzz()]), 2),
                    FUTYPE1 = currentRow[1231906.zzz()].ToString() == 1231744.zzz() ? false : true,
                    OPRATE1 = Math.Round(bllBase.Double(currentRow[1231921.zzz()]), 2),
                    OPTYPE1 = currentRow[1231936.zzz()].ToString() == 1231744.zzz() ? false : true,
                    SRATE2 = Math.Round(bllBase.Double(currentRow[1231951.zzz()]), 2),
                    RATETYPE2 = currentRow[1231964.zzz()].ToString() == 1231744.zzz() ? false : true,
                    DSRATE2 = Math.Round(bllBase.Double(currentRow[1231983.zzz()]), 2),
                    DSTYPE2 = currentRow[1231998.zzz()].ToString() == 1231744.zzz() ? false : true,
                    FURATE2 = Math.Round(bllBase.Double(currentRow[1232013.zzz()]), 2),
                    FUTYPE2 = currentRow[1232028.zzz()].ToString() == 1231744.zzz() ? false : true,
                    OPRATE2 = Math.Round(bllBase.Double(currentRow[1232043.zzz()]), 2),
                    OPTYPE2 = currentRow[1232058.zzz()].ToString() == 1231744.zzz() ? false : true,
                    SRATE3 = Math.Round(bllBase.Double(currentRow[1232073.zzz()]), 2),
                    RATETYPE3 = currentRow[1232086.zzz()].ToString() == 1231744.zzz() ? false : true,
                    DSRATE3 = Math.Round(bllBase.Double(currentRow[1232105.zzz()]), 2),
                    DSTYPE3 = currentRow[1232120.zzz()].ToString() == 1231744.zzz() ? false : true, FURATE3 = Math.Round(bllBase.Double(currentRow[1232135.zzz()]), 2),
                    FUTYPE3 = currentRow[1232150.zzz()].ToString() == 1231744.zzz() ? false : true,
                    OPRATE3 = Math.Round(bllBase.Double(currentRow[1232165.zzz()]), 2),
                    OPTYPE3 = currentRow[1232180.zzz()].ToString() == 1231744.zzz() ? false : true,
                }).ToList();
            }
            finally
            {

            }
            return vSubBrokerSC;
        }
        /// <summary>
        /// Maps the result table of an update into SpecialTermsCursor objects. It reads columns
        /// through BLLConverter by row and column key, unlike the other Fill methods, which use
        /// bllBase. The settlement and product code are read as Double here, while the detail
        /// mapping reads the product code as Int32.
        /// </summary>
        public List<Model.SpecialTermsCursor> FillResCursor(DataTable vDataTable)
        {
            List<Model.SpecialTermsCursor> vResCursorSC = null;
            try
            {
                // A table with no rows, such as the empty one created in the update method, yields
                // an empty list without any column being looked up.
                vResCursorSC = vDataTable.Rows.Cast<DataRow>().Select(currentRow => new Model.SpecialTermsCursor
                {
                    CEXCHCODE = BLLConverter.GetString(currentRow, 204031.zzz()),
                    CBOOKTYPECODE = BLLConverter.GetString(currentRow, 204090.zzz()),
                    NSETTLEMENT = BLLConverter.GetDouble(currentRow, 286157.zzz()),
                    CCLIENTCODE = BLLConverter.GetString(currentRow, 31232.zzz()),
                    CSCRIPCODE = BLLConverter.GetString(currentRow, 204161.zzz()),
                    NPRODUCTCODE = BLLConverter.GetDouble(currentRow, 483689.zzz()),
                    NBROKRATE = BLLConverter.GetDouble(currentRow, 987080.zzz()),
                    CBROKRS = BLLConverter.GetString(currentRow, 987099.zzz()),
                    NDSQUARE = BLLConverter.GetDouble(currentRow, 988569.zzz()),
                    CDSQRS = BLLConverter.GetString(currentRow, 988586.zzz()),
                    NVSQUARE = BLLConverter.GetDouble(currentRow, 988599.zzz()),
                    CVSQAURERS = BLLConverter.GetString(currentRow, 988616.zzz()),
                    NOPENPOS = BLLConverter.GetDouble(currentRow, 988637.zzz()),
                    COPPOSRS = BLLConverter.GetString(currentRow, 988654.zzz()),
                    NDBROKRATE = BLLConverter.GetDouble(currentRow, 987114.zzz()),
                    CDBROKRS = BLLConverter.GetString(currentRow, 987135.zzz()),
                    CVALID = BLLConverter.GetString(currentRow, 1138718.zzz()),
                    CREMARK= BLLConverter.GetString(currentRow, 1079559.zzz())
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return vResCursorSC;
        }
        #endregion
    }

}
