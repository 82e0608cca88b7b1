/*
 * Reads exchange and book type lookups and runs a mutual trades upload through the data layer,
 * turning each returned DataTable into a list of model objects. Both public methods end the same
 * way: each list is serialized with Compressor.ExeByte, the pieces are gathered by
 * Compressor.AddCollection into a List<ListContainer>, and that list is compressed into the
 * clsZipFile handed back. Every data-layer object and the file directory lookup use the user
 * object given to the constructor.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Web.Mail;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using Model;
using System.Runtime.Serialization.Formatters.Binary;
using DAL;
using BLL;

namespace BLL
{
    public class bllMutualTradesUpload : BLL.BllDisposable
    {
        #region "Constructor"
        /// <summary>
        /// The user object is kept and passed to dalLDClassLibrary, dalMutualTradesUpload and
        /// bllCommon.filedirectory, so it must be set before any method runs.
        /// </summary>
        public bllMutualTradesUpload(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj
        { get; set; }


        public clsZipFile getExchangeBooktypeDetails()
        {
            try
            {
                DataTable dtExch = null;
                DataSet ds = null;
                bllCommon objbllCommon = new bllCommon();
                int lncallid = 2;
                int Status = 0;
                dalLDClassLibrary _objdalLDClassLibrary = new dalLDClassLibrary(this.CurrUserObj);
                // Table 0 of the result is read as exchanges and table 1 as book types. The two
                // ExeByte pieces keep that order, so the caller finds exchanges in the first
                // container and book types in the second.
                ds = _objdalLDClassLibrary.GetExchangeDetails(Status, lncallid);
                List<getExchangemaster> lolist = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
                List<Booktype> Booktypelist = bllCommon.FillBooktypeSC(ds.Tables[1]);

                List<ListContainer> objList = new List<ListContainer>();
                objList = Compressor.AddCollection(Compressor.ExeByte<List<getExchangemaster>>(lolist, ""),
                                      Compressor.ExeByte<List<Booktype>>(Booktypelist, ""));

                return Compressor.Execute<List<ListContainer>>(objList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        public clsZipFile getMutualTrades(string tcFirmnumber, List<getSettlementMaster> _objSelectionCriteria, DateTime ldTransactiondate, string tcImportFile, string tcRedmptionFile, int lnProvisiontrade, int lnallotmenttrade)
        {
            try
            {
                System.Data.DataSet ds = new DataSet();
                string tcExportResult = string.Empty;
                // The temporary directory from bllBase.getDownloadPath and the user's file
                // directory are passed to the data layer along with both file names and the
                // provisional and allotment flags.
                string tcTempDir = bllBase.getDownloadPath("");
                List<getMutualTradesUpload> lolist = null;
                List<getMutualTradesUpload> lolistprovisional = null;
                List<getMutualTradesUpload> lolistallotment = null;
                List<getMutualTradesUpload> lolistdistribution = null;
                ds = new dalMutualTradesUpload(this.CurrUserObj).getMutualTrades(tcFirmnumber, _objSelectionCriteria, ldTransactiondate, tcImportFile, tcRedmptionFile, tcTempDir, lnProvisiontrade, bllCommon.filedirectory(CurrUserObj), lnallotmenttrade);
                // The table count decides which lists are filled. A count of 1 fills only the main
                // list, 2 adds provisional, 3 adds allotment, and 4 adds distribution. Any list
                // not reached stays null, and a count of 0 or above 4 leaves all four null.
                if (ds.Tables.Count == 1)
                {
                    lolist = FillMutualTradesUploadLumpsum(ds.Tables[0]);
                }
                else if (ds.Tables.Count == 2)
                {
                    lolist = FillMutualTradesUploadLumpsum(ds.Tables[0]);

                    lolistprovisional = FillMutualTradesUploadLumpsum(ds.Tables[1]);
                }
                else if (ds.Tables.Count == 3)
                {


                    lolist = FillMutualTradesUploadLumpsum(ds.Tables[0]);

                    lolistprovisional = FillMutualTradesUploadLumpsum(ds.Tables[1]);

                    lolistallotment = FillMutualTradesUploadLumpsum(ds.Tables[2]);



                }
                else if (ds.Tables.Count == 4)
                {


                    lolist = FillMutualTradesUploadLumpsum(ds.Tables[0]);

                    lolistprovisional = FillMutualTradesUploadLumpsum(ds.Tables[1]);

                    lolistallotment = FillMutualTradesUploadLumpsum(ds.Tables[2]);


                    lolistdistribution = FillMutualTradesUploadLumpsum(ds.Tables[3]);


                }

                // All four lists are packed in the same order whether null or not, so provisional
                // trades always sit in the second position even when only two tables came back.
                List<ListContainer> objList = new List<ListContainer>();
                objList = Compressor.AddCollection(Compressor.ExeByte<List<getMutualTradesUpload>>(lolist, ""),
                                      Compressor.ExeByte<List<getMutualTradesUpload>>(lolistprovisional, ""),
                                      Compressor.ExeByte<List<getMutualTradesUpload>>(lolistallotment, ""),
                                      Compressor.ExeByte<List<getMutualTradesUpload>>(lolistdistribution, ""));

                return Compressor.Execute<List<ListContainer>>(objList, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// Used for every table of the upload result, so each table must carry orderno, TradeNo,
        /// ScripCode, TradeStatus and CReason, because the DataRow indexer throws on a missing
        /// column. An empty table yields an empty list, not null.
        /// </summary>
        private List<getMutualTradesUpload> FillMutualTradesUploadLumpsum(DataTable dtMutualTradesUploadlumpsum)
        {
            List<getMutualTradesUpload> lolist = null;

            try
            {
                lolist = (from DataRow dr in dtMutualTradesUploadlumpsum.Rows
                          select new getMutualTradesUpload
                          {
                              OrderNo = BLL.bllBase.String(dr["orderno"], true),
                              TradeNo = BLL.bllBase.String(dr["TradeNo"], true),
                              ScripCode = BLL.bllBase.String(dr["ScripCode"], true),
                              TradeStatus = BLL.bllBase.String(dr["TradeStatus"], true),
                              CReason = BLL.bllBase.String(dr["CReason"], true),
                          }).ToList();




            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lolist;

        }





    }

}
