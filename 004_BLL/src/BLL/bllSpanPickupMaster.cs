/*
 * Business layer for span and pickup sequence records: lists for one charge code, charge-code
 * search, paged main lists with a total count, Excel rows, an exchange lookup and saving changes.
 * Reads call dalSpanPickupMaster or dalLDClassLibrary for a DataTable or DataSet. Private fill
 * methods map rows to SpanPickup; they differ in the source column names they expect and the
 * fields they set. Results are serialized and packed by Compressor into a clsZipFile. Writes go
 * through AddUpdateDelOperation, and a result other than "Success" is checked with HasError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;


using System.Web;
using BLL;
using System.Net.Http;
using Model;
using static DAL.ErrorHelper;


namespace BLL
{
    public class bllSpanPickupMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        

        public bllSpanPickupMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Maps the same first table twice, once in full and once as code and row number only. The
        /// container holds the code-only list first and the full list second, so the receiving side
        /// must unpack in that order. RoleButton comes from RolesCheck for the btnModify button of
        /// frmSpanPickupMsnMaster.
        /// </summary>
        public clsZipFile getSpanPickup(string CChargeCode, out string[] RoleButton)
        {
            DataSet DS = new dalSpanPickupMaster(CurrUserObj).getSpanPickupData(CChargeCode);
            
            List<SpanPickup> listSpanchargesmst = FillSpanPickupMaster(DS.Tables[0]);
            List<SpanPickup> listSpanchargesmst1 = FillSpanPickupMasters(DS.Tables[0]);
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("frmSpanPickupMsnMaster", "btnModify", "Span And Pickup Sequence Master");

            List<ListContainer> Clist = new List<ListContainer>();
            Clist = Compressor.AddCollection(Compressor.ExeByte(listSpanchargesmst1), Compressor.ExeByte(listSpanchargesmst));


            return Compressor.Execute(Clist);
        }

        public clsZipFile ChargeCodeSearch(string tcmainstring)
        {

            DataTable TbG = new DataTable();
            dalSpanPickupMaster objAc = new dalSpanPickupMaster(CurrUserObj);
            string StrQ = objAc.SerachChargeCode(tcmainstring);
            TbG = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQ, true);

            List<SpanPickup> listSpanPck = FillSpanPickupMasters(TbG);

            List<ListContainer> Clist = new List<ListContainer>();
            Clist = Compressor.AddCollection(Compressor.ExeByte(listSpanPck));

            return Compressor.Execute(Clist);


        }

        /// <summary>
        /// Count is first set by the DAL out parameter. When the DataSet carries a second table,
        /// its first cell replaces Count; a second table holding 120 gives Count 120. A second
        /// table with no rows would throw.
        /// </summary>
        public clsZipFile SpanPickupData(int? vRecord, bool Record, out int Count)
        {
            DataSet ds = new dalSpanPickupMaster(CurrUserObj).getSpanPickupMain(vRecord, Record, out Count);

            if (ds.Tables.Count > 1)
            { Count = Convert.ToInt32(ds.Tables[1].Rows[0][0]); }

            List<SpanPickup> listSpSeqMas = FillPickUpMasters(ds.Tables[0]);

            List<ListContainer> Clist = new List<ListContainer>();
            Clist = Compressor.AddCollection(Compressor.ExeByte(listSpSeqMas));

            return Compressor.Execute(Clist);

        }

        /// <summary>
        /// History is logged with code 2290 before the data is read. The query is the same as
        /// SpanPickupData, but the rows are mapped with exchange and margin labels for Excel.
        /// </summary>
        public clsZipFile SpanPickupExcel(int? vRecord, bool Record, out int Count)
        {


            string MsgC = "SPAN Pickup Excel Generation";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Save", MsgC, 2290, "");

            DataSet ds = new dalSpanPickupMaster(CurrUserObj).getSpanPickupMain(vRecord, Record, out Count);

            if (ds.Tables.Count > 1)
            { Count = Convert.ToInt32(ds.Tables[1].Rows[0][0]); }

            List<SpanPickup> listSpSeqMas = FillSpanPickupMasterExcel(ds.Tables[0]);

            List<ListContainer> Clist = new List<ListContainer>();
            Clist = Compressor.AddCollection(Compressor.ExeByte(listSpSeqMas));

            return Compressor.Execute(Clist);

        }

        #region FillSpanPickup MasterExcel
        /// <summary>
        /// Reads the raw columns nInitialMargin and nMTMMargin: 0 becomes "SPAN" and any other
        /// value becomes "STNDLONE", so nMTMMargin 1 yields "STNDLONE". The row number comes from
        /// RNO. Every column is required.
        /// </summary>
        private List<SpanPickup> FillSpanPickupMasterExcel(DataTable sTable)
        {
            List<SpanPickup> listSPSM = null;

            try
            {
                listSPSM = (from DataRow row in sTable.Rows
                            select new SpanPickup
                            {
                                cChargeCode = bllBase.String(row["cChargeCode"], true),
                                EXCHCODE = bllBase.String(row["cExchid"], true),
                                cInitialMargin = (bllBase.Int32(row["nInitialMargin"]) == 0 ? "SPAN" : "STNDLONE"),
                                cMTMMargin = (bllBase.Int32(row["nMTMMargin"]) == 0 ? "SPAN" : "STNDLONE"),                                   
                                NROWNUMBER = bllBase.Int64(row["RNO"])

                            }).ToList();
            }
            catch
            {
                throw;
            }


            return listSPSM;
        }

        #endregion






        #region FillSpanPickuMastery
        /// <summary>
        /// Sets only the charge code and the RNO row number, so the paged list carries no margin
        /// data.
        /// </summary>
        private List<SpanPickup> FillPickUpMasters(DataTable sTable)
        { List<SpanPickup> listDVT = null;

            try
            {
                listDVT = (from DataRow row in sTable.Rows
                           select new SpanPickup
                           {
                               cChargeCode = bllBase.String(row["cChargeCode"], true),
                               NROWNUMBER = bllBase.Int64(row["RNO"])
                           }).ToList();

            }
            catch
            {
                throw;
            }
            return listDVT;
        }
        #endregion

        #region FillSpanPickuMastery
        /// <summary>
        /// Expects the column names from getSpanPickupData, where cInitialMargin and cMTMMargin
        /// hold integers; any nonzero value becomes true. The row number comes from NROWNUMBER, not
        /// RNO.
        /// </summary>
        private List<SpanPickup> FillSpanPickupMaster(DataTable sTable)
        {
            List<SpanPickup> listDVT = null;

            try
            {
              

                listDVT = (from DataRow row in sTable.Rows
                           select new SpanPickup
                           {
                               cChargeCode = bllBase.String(row["cChargeCode"], true),
                               EXCHCODE = bllBase.String(row["EXCHCODE"], true),
                               nInitialMargin = (bllBase.Int32(row["cInitialMargin"]) == 0 ? false : true),
                               nMTMMargin = (bllBase.Int32(row["cMTMMargin"]) == 0 ? false : true),                   
                               NROWNUMBER = bllBase.Int64(row["NROWNUMBER"])
                           }).ToList();

            }
            catch
            {
                throw;
            }



            return listDVT;
        }

        #endregion

        #region FillSpanPickuMastery
        /// <summary>
        /// Used for both the detail table and the search results, so both sources must expose
        /// cChargeCode and NROWNUMBER.
        /// </summary>
        private List<SpanPickup> FillSpanPickupMasters(DataTable sTable)
        { List<SpanPickup> listDVT = null;

            try
            {
              

                listDVT = (from DataRow row in sTable.Rows
                           select new SpanPickup
                           {
                               cChargeCode = bllBase.String(row["cChargeCode"], true),                                                                                  
                               NROWNUMBER = bllBase.Int64(row["NROWNUMBER"])
                           }).ToList();

            }
            catch
            {
                throw;
            }



            return listDVT;
        }

        #endregion

        #region FillSpanPickupMasterSort
        /// <summary>
        /// Fills cChargeCode from the EXCHCODE column, so the list carries exchange codes in the
        /// charge-code field.
        /// </summary>
        private List<SpanPickup> FillSpanPickupMasterSort(DataTable sTable)
        { List<SpanPickup> listDVT = null;

            try
            {
                listDVT = (from DataRow row in sTable.Rows
                           select new SpanPickup
                           {
                               cChargeCode = bllBase.String(row["EXCHCODE"], true),
                               NROWNUMBER = bllBase.Int64(row["NROWNUMBER"])
                           }).ToList();

            }
            catch
            {
                throw;
            }

            return listDVT;
        }

        #endregion




        /// <summary>
        /// Setting Sort on DefaultView does not reorder the table itself. ToTable produces the copy
        /// ordered by EXCHCODE. The list goes straight to Execute instead of through AddCollection.
        /// </summary>
        public clsZipFile getSpanPickUpDetails()
        {
            DataSet ds = null;
            ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            DataTable dt = new DataTable();
            ds.Tables[0].DefaultView.Sort = "EXCHCODE";
            dt = ds.Tables[0].DefaultView.ToTable();
            List<getExchangemaster> FilledExchangelookup = bllCommon.FillgetExchangemasterSC(dt);
            return Compressor.Execute(FilledExchangelookup);
        }

        /// <summary>
        /// The string compare is case-sensitive, so "Success" in any other casing goes through
        /// HasError. The method returns the message HasError set, or an empty string.
        /// </summary>
        public string ModifySpanData(List<SpanPickup> _SpanData, string UserOperation, string strOldCCode)
        {           
            string StrBuildSave = string.Empty;
            string vMsg = string.Empty;
            
            StrBuildSave = new dalSpanPickupMaster(CurrUserObj).AddUpdateDelOperation(_SpanData, UserOperation, strOldCCode);
            if (StrBuildSave != "Success" && HasError(StrBuildSave, out vMsg))
            {
                throw new Exception(vMsg);
            }

            return vMsg;
        }
    }
}
