/*
 * Serves accrued-brokerage reporting. getMasterDetails loads the exchange, branch, product and
 * firm master lists through dalLDClassLibrary and serializes each one with Compressor.ExeByte. It
 * bundles the four byte arrays into a ListContainer list and compresses that. getAccruedrealized
 * takes its rows either from a BillReport.xml file in the download path, when one exists, or from
 * the dalAccuredBrok query. It maps them with FillGetBilingAccrued and compresses the resulting
 * list. The tnDifference flag decides whether rows with a zero net difference are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class bllAccuredBrok : BllDisposable
    {
        #region Constructor
        public bllAccuredBrok(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser m_CurrUserObj;

        public modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        #endregion

        /// <summary>
        /// tnMasterDataSetCount is reused with a different value for each call: 2 for exchanges, 5
        /// for branches and 1 for products. Criteria, code, SQL and start date are passed as zero
        /// or empty. objDT is reassigned by each DAL call, so each list is filled from it before
        /// the next call replaces it.
        /// </summary>
        public clsZipFile  getMasterDetails()
        {
            int tnDataCriteria = 0;
            int tnMasterDataSetCount = 2;
            string tcUserId = @".username";

            string tcMasterCode = string.Empty;
            string tcMstSql = string.Empty;
            string startdate = string.Empty;
            DataTable objDT = new DataTable();

            DataSet mMasterDataSet = new DataSet();
            mMasterDataSet = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(tnDataCriteria, tnMasterDataSetCount);

            // Only the first table of the returned DataSet is mapped to exchanges.
            List<Model.getExchangemaster> exchangearr = bllCommon.FillgetExchangemasterSC(mMasterDataSet.Tables[0]);

            tnMasterDataSetCount = 5;
            objDT = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnMasterDataSetCount, tnDataCriteria, tcMasterCode, tcMstSql, startdate, tcUserId);
            List<Model.GetBranchMaster> branchmasterarr = bllCommon.FillGetBranchMasterSC(objDT);
            tnMasterDataSetCount = 1;
            objDT = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(tnMasterDataSetCount, tnDataCriteria, tcMasterCode, tcMstSql, startdate);
            List<Model.GetProductMaster> productmasterarr = bllCommon.FillGetProductMasterSC(objDT);

            objDT = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            List<Model.GetFirmMaster> firmmasterarr = bllCommon.FillGetFirmMasterSC(objDT);


            List<ListContainer> lstobj = new List<ListContainer>();

            // The array hands the serialized lists to AddCollection in a fixed sequence:
            // exchanges, branches, products, firms.
            lstobj = Compressor.AddCollection(
                new byte[][] {
                
                                Compressor.ExeByte<List<getExchangemaster>>(exchangearr, ""),
                                Compressor.ExeByte<List<GetBranchMaster>>(branchmasterarr, ""),
                                Compressor.ExeByte<List<GetProductMaster>>(productmasterarr, ""),
                                Compressor.ExeByte<List<GetFirmMaster>>(firmmasterarr, "")
                });
            return Compressor.Execute<List<ListContainer>>(lstobj, true, false, "");
        }

        /// <summary>
        /// All filter parameters except tnDifference go unchanged to the DAL query. p_Error is
        /// passed by ref so the query can report error text back. When the XML file is used
        /// instead, the filters play no part and p_Error is left as it was.
        /// </summary>
        public Model.clsZipFile getAccruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation, int tnDifference, ref string p_Error)
        {
            DataTable objdata = new DataTable();
            DAL.dalAccuredBrok objdalAccuredBrok = new DAL.dalAccuredBrok(CurrUserObj);

            try
            {               
                // The file check comes first. If BillReport.xml is present in the download folder,
                // the table is loaded from it with DataTable.ReadXml and the database query is not
                // run.
                if (File.Exists(bllBase.getDownloadPath("", false) + "BillReport.xml"))
                {
                    objdata.ReadXml(bllBase.getDownloadPath("", false) + "BillReport.xml");
                }
                else
                {
                    // The database query runs only when no BillReport.xml file is found.
                    objdata = new DAL.dalAccuredBrok(CurrUserObj).getAccruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation, tnDifference, ref p_Error);
                }
                // Mapping and compression happen inside try. The finally block therefore disposes
                // the table only after FillGetBilingAccrued has copied its values into
                // tblAccuredBrok objects.
                return Compressor.Execute<List<tblAccuredBrok>>(bllAccuredBrok.FillGetBilingAccrued(objdata, tnDifference), true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether the method returned or threw, releasing the DAL object and the data
                // table.
                objdalAccuredBrok.Dispose();
                objdalAccuredBrok = null;
                DisposeDataTable(ref objdata);
            }
        }


        /// <summary>
        /// Converts the rows of pData into tblAccuredBrok items, and an empty table yields an empty
        /// list. When tnDifference is 1, rows whose NNETDIFF converts to 0 are skipped; any other
        /// value keeps every row. For example, rows with net differences 0, 12.5 and -3 give two
        /// items when the flag is 1 and three otherwise.
        /// </summary>
        private static List<tblAccuredBrok> FillGetBilingAccrued(DataTable pData, int tnDifference)
        {
            List<tblAccuredBrok> arrAccruedBrock = null;
            try
            {
                DateTime start_hstamp = DateTime.ParseExact("2999-12-31", "yyyy-MM-dd", new System.Globalization.CultureInfo("en-US"));
                if (tnDifference == 1)
                {
                    arrAccruedBrock = (from DataRow dr in pData.Rows
                                       where !(Convert.ToDouble(bllBase.Double(dr["NNETDIFF"])) == 0)
                                       select new Model.tblAccuredBrok()
                                       {
                                           // Text columns are read with bllBase.String(..., true)
                                           // and amounts with bllBase.Double. The sauda date is
                                           // read through BLLConverter.GetDateTime and stored as a
                                           // yyyy-MM-dd string, not a DateTime.
                                           CEXCHANGE = bllBase.String(dr["CEXCHANGE"], true),
                                           CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                                           NVALLAN = bllBase.Double(dr["NVALLAN"]),
                                           DSAUDADATE = BLLConverter.GetDateTime(dr, DalConstants.m_ca_f_dsaudate).ToString("yyyy-MM-dd"),
                                           NBFBROK = bllBase.Double(dr["NBFBROK"]),
                                           NNORMBROK = bllBase.Double(dr["NNORMBROK"]),
                                           NCFBROK = bllBase.Double(dr["NCFBROK"]),
                                           NINSTBROK = bllBase.Double(dr["NINSTBROK"]),
                                           NINCLBROK = bllBase.Double(dr["NINCLBROK"]),
                                           NINSTMARKDIFF = bllBase.Double(dr["NINSTMARKDIFF"]),
                                           NLEDBROK = bllBase.Double(dr["NLEDBROK"]),
                                           NNETDIFF = bllBase.Double(dr["NNETDIFF"])
                                       }).ToList();
                }
                else
                {

                    // Same projection as the filtered branch, but every row is kept, including
                    // those with a zero NNETDIFF.
                    arrAccruedBrock = (from DataRow dr in pData.Rows                                      
                                       select new Model.tblAccuredBrok()
                                       {
                                           CEXCHANGE = bllBase.String(dr["CEXCHANGE"], true),
                                           CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                                           NVALLAN = bllBase.Double(dr["NVALLAN"]),
                                           DSAUDADATE = BLLConverter.GetDateTime(dr, DalConstants.m_ca_f_dsaudate).ToString("yyyy-MM-dd"),
                                           NBFBROK = bllBase.Double(dr["NBFBROK"]),
                                           NNORMBROK = bllBase.Double(dr["NNORMBROK"]),
                                           NCFBROK = bllBase.Double(dr["NCFBROK"]),
                                           NINSTBROK = bllBase.Double(dr["NINSTBROK"]),
                                           NINCLBROK = bllBase.Double(dr["NINCLBROK"]),
                                           NINSTMARKDIFF = bllBase.Double(dr["NINSTMARKDIFF"]),
                                           NLEDBROK = bllBase.Double(dr["NLEDBROK"]),
                                           NNETDIFF = bllBase.Double(dr["NNETDIFF"])
                                       }).ToList();
                }
              
                return arrAccruedBrock;
            }
            finally
            {
            }
        }




    }
}
