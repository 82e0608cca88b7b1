/*
 * Reads offset-account and HRT entry data through dalGlobaloffset and dalLDClassLibrary, maps the
 * rows of each DataTable to model lists, and returns those lists packed by Compressor.Execute.
 * Each read method builds a new data-access object from the stored user object, takes the result
 * tables it needs and runs each one through a matching Fill method. Where several lists go back
 * together, each is turned into bytes with Compressor.ExeByte and grouped by
 * Compressor.AddCollection in a fixed order. The two update methods pass their parameters to the
 * data layer and raise an exception when ErrorHelper reports an error in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DAL;
using Model;
using System.Diagnostics;

namespace BLL
{
    /// <summary>
    /// The user object given to the constructor is the only state; every DAL object in the class is
    /// created with it.
    /// </summary>
    public class BLLGlobaloffset : BllDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }


        /// <summary>
        /// Nothing is checked here, so a null user is passed as it is to each data-access object.
        /// </summary>
        public BLLGlobaloffset(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Both strings go to the data layer unchanged, and only the first result table is mapped.
        /// </summary>
        public clsZipFile getOffSetAccDetails(string lcOffsetac, string lcSubString)
        {

            DataSet dsGetOffsetac = new dalGlobaloffset(CurrUserObj).getOffSetAccDetails(lcOffsetac, lcSubString);

            return Compressor.Execute(FillGetGlobalOffsetAclstSC(dsGetOffsetac.Tables[0]), true, false);

        }

        /// <summary>
        /// An empty table gives an empty list rather than null, because ToList always returns a
        /// list; a row without one of the four named columns makes the DataRow indexer throw.
        /// </summary>
        List<GetGlobalOffsetAc> FillGetGlobalOffsetAclstSC(DataTable dt)
        {
            List<GetGlobalOffsetAc> lstGetGlobalOffsetAc = null;
            try
            {
                lstGetGlobalOffsetAc =
                (from DataRow row in dt.Rows
                 select new GetGlobalOffsetAc
                 {
                     CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                     CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                     CCLIENTTYPE = bllBase.String(row["CCLIENTTYPE"], true),
                     CBRANCHCODE = bllBase.String(row["CBRANCHCODE"], true),
                   
                 }).ToList();
            }
            finally { }

            return lstGetGlobalOffsetAc;

        }


        public clsZipFile GetGlobaloffset(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            // RoleButton is an out parameter, so it must be assigned on every path; it stays null
            // when a record number is supplied.
            RoleButton = null;
            
            // Role buttons are loaded only when no record number is given, so a call with record 5
            // skips the role lookup.
            if (!vRecordnumber.HasValue)
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("GlobalOffsetAcMaster", "GLBOFFSETAC", "OPTGLBOFFSETAC");
          

            DataSet ds = new dalGlobaloffset(CurrUserObj).getGlobalOffsetMaster(vRecordnumber, AllRecords, out vCount);

            // A second result table holds the row count in its first cell and replaces the count
            // set by the data layer. If the data layer reports 10 and Tables[1].Rows[0][0] holds
            // 120, the caller gets 120; that table must then have at least one row.
            if (ds.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }

            return Compressor.Execute(FillGlobaloffsetMasterSC(ds.Tables[0]), true, false);
        }

       
        /// <summary>
        /// Public, and also used by GetGlobalOffsetAccCriteria, so both result sets must carry all
        /// seventeen columns. Only NORDERPREFERENCE, NPRODUCTCODE and NROWNUMBER are read as
        /// integers; the other N-prefixed columns are read as strings.
        /// </summary>
        public List<GlobaloffsetMaster> FillGlobaloffsetMasterSC(DataTable vDataTable)
        {
            List<GlobaloffsetMaster> vEntityList = null;
            try
            {
                vEntityList =
                (from DataRow row in vDataTable.Rows
                 select new GlobaloffsetMaster
                 {
                     CFIRMNUMBER = bllBase.String(row["CFIRMNUMBER"], true),
                     CFIRSTEXCHANGE = bllBase.String(row["CFIRSTEXCHANGE"], true),
                     CSECONDEXCHANGE = bllBase.String(row["CSECONDEXCHANGE"], true),
                     NORDERPREFERENCE = bllBase.Int32(row["NORDERPREFERENCE"]),
                     CSERIES = bllBase.String(row["CSERIES"], true),
                     NONESIDECREDIT = bllBase.String(row["NONESIDECREDIT"], true),
                     NIGNOREBILLTOBILL = bllBase.String(row["NIGNOREBILLTOBILL"], true),
                     NINCLUDEMARGIN = bllBase.String(row["NINCLUDEMARGIN"], true),
                     COFFSETACCOUNT = bllBase.String(row["COFFSETACCOUNT"], true),
                     CNARRATIONLINE1 = bllBase.String(row["CNARRATIONLINE1"], true),
                     CNARRATIONLINE2 = bllBase.String(row["CNARRATIONLINE2"], true),
                     CNARRATIONLINE3 = bllBase.String(row["CNARRATIONLINE3"], true),
                     CNARRATIONLINE4 = bllBase.String(row["CNARRATIONLINE4"], true),
                     NPRODUCTSELECTION = bllBase.String(row["NPRODUCTSELECTION"], true),
                     NPRODUCTCODE = bllBase.Int32(row["NPRODUCTCODE"]),
                     CPRODUCTDESCRIPTION = bllBase.String(row["CPRODUCTDESCRIPTION"], true),
                  
                     
                     NROWNUMBER = bllBase.Int32(row["NROWNUMBER"]),

                 }).ToList();
            }
            finally { }
            return vEntityList;
        }

        /// <summary>
        /// A result of exactly "OK" skips ErrorHelper and returns an empty string. Any other result
        /// is passed to ErrorHelper.HasError, and the message it sets is returned when it finds no
        /// error.
        /// </summary>
        public string UpdateGlobaloffsetMaster(GlobalOffsetMasterParam vGlobalOffsetMasterParam, string UserAction)
        {
            string vResult = new dalGlobaloffset(CurrUserObj).UpdateGlobaloffsetMaster(vGlobalOffsetMasterParam, UserAction);
            string message = string.Empty;
            if (vResult != "OK" && ErrorHelper.HasError(vResult, out message))
            {
                // The message from ErrorHelper becomes the text of a plain Exception.
                throw new Exception(message);
            }

            return message;
        }

        /// <summary>
        /// The criteria string is forwarded as it is, and the rows are mapped with the same mapper
        /// as the master grid.
        /// </summary>
        public clsZipFile GetGlobalOffsetAccCriteria(string strSearchCriteria)
        {
          

            DataSet dsGlobaloffsetMaster = new dalGlobaloffset(CurrUserObj).getOffsetAccCriteria(strSearchCriteria);

            return Compressor.Execute(FillGlobaloffsetMasterSC(dsGlobaloffsetMaster.Tables[0]), true, false);

        }

        /// <summary>
        /// Gathers four lookup lists into one packed result, in this order: series, exchange,
        /// product, narration. Code that reads the collection by position must keep that order.
        /// </summary>
        public clsZipFile getOffsetDrCr()
        {
            DataTable dt = null;
            int RecordNumber = 0;
            string Flag = "03";
            int nFlag = 1;
            
            // The series lookup is the only call made with nFlag 1; the narration lookup later
            // reuses Flag "03" and RecordNumber 0.
            dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(nFlag, RecordNumber, "", "", "", Flag);
            List<SeriesmasterSC> lstSeriesmaster = FillSeriesMasterSC(dt);
            // From here on, the exchange, product and narration calls all use nFlag 2.
            nFlag = 2;
            DataSet dsexchange = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, nFlag);
            List<getExchangemaster> lstExchange = bllCommon.FillgetExchangemasterSC(dsexchange.Tables[0]);
         
            List<GetProductMaster> lstGetProductmast;
            lstGetProductmast = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(CurrUserObj).GetProductMaster(nFlag, 0, "", "", ""));

            List<getNarrationmaster> lstNarration = bllCommon.FillgetNarrationmasterSC(new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(nFlag,RecordNumber, "", "", "", Flag));
            // This empty list is replaced at once by the result of AddCollection.
            List<ListContainer> lstRecord = new List<ListContainer>();
            lstRecord = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstSeriesmaster),
                                                                  Compressor.ExeByte(lstExchange),
                                                                  Compressor.ExeByte(lstGetProductmast),
                                                                  Compressor.ExeByte(lstNarration)});

            return Compressor.Execute(lstRecord, true, false);
        }
        /// <summary>
        /// Uses BLLConverter by column name instead of bllBase. NCORRELATE 1 becomes "*" and any
        /// other value becomes an empty string. LASTSERIESNO "0" becomes an empty string, while
        /// "17" stays "17". SERIESDATE may be null.
        /// </summary>
        List<SeriesmasterSC> FillSeriesMasterSC(DataTable dt)
        {
            List<SeriesmasterSC> lstseriesmaster = null;
            try
            {
                lstseriesmaster =
                (from DataRow rows in dt.Rows
                 select new SeriesmasterSC
                 {
                     SERIESCODE = BLLConverter.GetString(rows, "SERIESCODE"),
                     SERIESDESC = BLLConverter.GetString(rows, "SERIESDESC"),
                     SERIESTAG = BLLConverter.GetString(rows, "SERIESTAG"),
                     NCORRELATE = BLLConverter.GetInt32(rows, "NCORRELATE") == 1 ? "*" : "",
                     SERIESTYPE = BLLConverter.GetString(rows, "SERIESTYPE"),
                     SERIESMONTH = BLLConverter.GetString(rows, "SERIESMONTH"),
                     LASTSERIESNO = BLLConverter.GetString(rows, "LASTSERIESNO") == "0" ? "" : BLLConverter.GetString(rows, "LASTSERIESNO"),
                     EXCHCODE = BLLConverter.GetString(rows, "EXCHCODE"),
                     BRCODE = BLLConverter.GetString(rows, "BRCODE"),
                     SERIESDATE = BLLConverter.GetNullableDateTime(rows, "SERIESDATE"),
                     EXCOCDE = BLLConverter.GetString(rows, "EXCOCDE"),
                     BANKCODE = BLLConverter.GetString(rows, "BANKCODE"),
                 }).ToList();
            }
            finally { }
            return lstseriesmaster;
        }

        /// <summary>
        /// Expects three result tables: order-preference, exchange and offset checks. Each becomes
        /// a list of GetValidData that carries only NCOUNT, and the three lists are packed in that
        /// order.
        /// </summary>
        public clsZipFile GetDataValidtion(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)
        {
            try
            {
             
                DataSet ds = new dalGlobaloffset(this.CurrUserObj).GetDataValidtion(lnOrderPreference, lcFirstExchange, lcSecondExchange, lcOffsetAc);
                List<ListContainer> lstRecord = new List<ListContainer>();

               
                // If the data layer returns fewer than three tables, indexing the table collection
                // throws before any packing takes place.
                List<GetValidData> lstGetValidDataOrderPref = Fill1stTableGetValidDataSC(ds.Tables[0]);
                List<GetValidData> lstGetValidDataSelExch = Fill2ndTableGetValidDataSC(ds.Tables[1]);
                List<GetValidData> lstGetValidDataSelOffset = Fill3rdTableGetValidDataSC(ds.Tables[2]);
                lstRecord = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstGetValidDataOrderPref),
                                                                    Compressor.ExeByte(lstGetValidDataSelExch),
                                                                    Compressor.ExeByte(lstGetValidDataSelOffset)});

                return Compressor.Execute(lstRecord, true, false);
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Follows the same steps as GetGlobaloffset, with the role check keyed on "HrtEntry" for
        /// all three arguments and a separate query and mapper.
        /// </summary>
        public clsZipFile getHRTEntryDetails(int? vRecordnumber, bool AllRecords, out int vCount,out string[] RoleButton)
        {
            RoleButton = null;

            if (!vRecordnumber.HasValue)
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("HrtEntry", "HrtEntry", "HrtEntry");
           
            // The data layer sets vCount here; a second result table, when present, overrides it
            // below.
            DataSet vDataSet = new dalGlobaloffset(CurrUserObj).getHRTEntryMaster(vRecordnumber, AllRecords, out vCount);

            if (vDataSet.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(vDataSet.Tables[1].Rows[0][0]);
            }

            return Compressor.Execute(Fill1stTableGlobaloffsetMasterSC(vDataSet.Tables[0]), true, false);
        }

        /// <summary>
        /// Fills only part of GlobaloffsetMaster, and other properties keep their defaults.
        /// CCLIENTCODE and CCLIENTNAME go into ClientCode and ClientName, DTRANSACTIONDATE is read
        /// as a DateTime and NBLOCKAMOUNT as a double.
        /// </summary>
        List<GlobaloffsetMaster> Fill1stTableGlobaloffsetMasterSC(DataTable vDataTable)
        {
            List<GlobaloffsetMaster> vEntityList = null;
            try
            {
                vEntityList =
                (from DataRow row in vDataTable.Rows
                 select new GlobaloffsetMaster
                 {
                     CFIRMNUMBER = bllBase.String(row["CFIRMNUMBER"], true),
                     ClientCode = bllBase.String(row["CCLIENTCODE"], true),
                     ClientName = bllBase.String(row["CCLIENTNAME"], true),
                     DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                     CRECORDIDENTIFIED = bllBase.String(row["CRECORDIDENTIFIED"], true),
                     CNARRATIONLINE1 = bllBase.String(row["CNARRATIONLINE1"], true),
                     NPRODUCTCODE = bllBase.Int32(row["NPRODUCTCODE"]),
                     CPRODUCTDESCRIPTION = bllBase.String(row["CPRODUCTDESCRIPTION"], true),
                     NBLOCKAMOUNT = bllBase.Double(row["NBLOCKAMOUNT"]),

                     NROWNUMBER = bllBase.Int32(row["NROWNUMBER"]),


                 }).ToList();
            }
            finally { }
            return vEntityList;
        }

        /// <summary>
        /// Same result handling as UpdateGlobaloffsetMaster: "OK" returns an empty string, and an
        /// error found by ErrorHelper becomes an exception.
        /// </summary>
        public string UpdateHRTEntryDetails(GlobalOffsetMasterParam vGlobalOffsetMasterParam, string UserAction)
        {
            string vResult = new dalGlobaloffset(CurrUserObj).UpdateHRTEntryDetails(vGlobalOffsetMasterParam, UserAction);
            string message = string.Empty;
            if (vResult != "OK" && ErrorHelper.HasError(vResult, out message))
            {
                throw new Exception(message);
            }

            return message;
        }

        /// <summary>
        /// The first validation table has no NCOUNT column, so its NORDERPREFERENCE value is stored
        /// in NCOUNT instead.
        /// </summary>
        List<GetValidData> Fill1stTableGetValidDataSC(DataTable dt)
        {
            List<GetValidData> lstGetValidData = null;
            try
            {
                lstGetValidData =
                (from DataRow row in dt.Rows
                 select new GetValidData
                 {
                     NCOUNT= bllBase.Int32(row["NORDERPREFERENCE"]),
                 }).ToList();
            }
            finally { }

            return lstGetValidData;

        }

        /// <summary>
        /// Reads the NCOUNT column of the second validation table.
        /// </summary>
        List<GetValidData> Fill2ndTableGetValidDataSC(DataTable dt)
        {
            List<GetValidData> lstGetValidData = null;
            try
            {
                lstGetValidData =
                (from DataRow row in dt.Rows
                 select new GetValidData
                 {
                     NCOUNT= bllBase.Int32(row["NCOUNT"]),
                 }).ToList();
            }
            finally { }

            return lstGetValidData;

        }

        /// <summary>
        /// Same body as the second-table mapper but applied to the third table; if either table's
        /// columns change, only its own mapper needs to change.
        /// </summary>
        List<GetValidData> Fill3rdTableGetValidDataSC(DataTable dt)
        {
            List<GetValidData> lstGetValidData = null;
            try
            {
                lstGetValidData =
                (from DataRow row in dt.Rows
                 select new GetValidData
                 {
                     NCOUNT= bllBase.Int32(row["NCOUNT"]),
                 }).ToList();
            }
            finally { }

            return lstGetValidData;

        }
    }
}
