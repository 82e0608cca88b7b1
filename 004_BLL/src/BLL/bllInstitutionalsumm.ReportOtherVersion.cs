/*
 * Loads institutional summary rows and product types through a report object obtained for the
 * given connection string, then turns each DataTable row into a model object. Every
 * Institutionalsumm method sends its table through GetInstitutionalsummList, so the
 * column-to-property mapping is kept in one place. Some overloads pass their filter to the report
 * query. Others fetch the full summary, map all of it and then drop rows in memory with LINQ, so
 * the whole table is converted before filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;

namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {
        /// <summary>
        /// Returns the full institutional summary with no filter applied.
        /// </summary>
        public List<Model.Institutionalsumm> GetInstitutionalsumm(string sConString)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetInstitutionalsumm();
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            return vInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsummFutOpti(string sConString, string Exchcode, string Booktypecode)
        {
            List<Model.Institutionalsumm> OInstitutionalsumm = new List<Model.Institutionalsumm>();
            DataTable ODataTable = DAL.BLLReportRefference.BllObject.GetBLLReportObject(sConString).GetInstitutionalsumm();
            OInstitutionalsumm = GetInstitutionalsummList(ODataTable);
            // Only the row's exchange code is trimmed, while the Exchcode argument and both
            // booktype codes are compared as they are. Equals is ordinal and case-sensitive, so a
            // row "NSE " matches "NSE", but an argument "nse" matches nothing.
            OInstitutionalsumm = OInstitutionalsumm.Where(x => x.icExchCode.Trim().Equals(Exchcode) && x.icBooktypecode.Equals(Booktypecode)).ToList();
            return OInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsumm(string sConString, string ctclientcode)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            // The client filter is passed to the report query here rather than applied in memory
            // as in the BOSL and BOSS variants.
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetInstitutionalsumm(ctclientcode);
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            return vInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsummWithoutCPID(string sConString, string ctclientcode, int iProductcode)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            // Passes the product code to the query along with the client code.
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetInstitutionalsummWithoutCPID(ctclientcode, iProductcode);
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            return vInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsummBOSL(string sConString, string ctclientcode)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetInstitutionalsumm();
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            // Keeps rows whose contract is exactly "EQ", side is exactly "Buy" and trimmed client
            // code equals ctclientcode, using ordinal case-sensitive comparisons. For example,
            // "buy" or a client argument with padding would not match.
            vInstitutionalsumm = vInstitutionalsumm.Where(x => x.icContract.Equals("EQ") && x.icBuysell.Equals("Buy") && x.icClientcode.Trim().Equals(ctclientcode)).ToList();
            return vInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsummBOSS(string sConString, string ctclientcode)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetInstitutionalsumm();
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            // Same in-memory filter as the BOSL variant, but it keeps the "Sell" side.
            vInstitutionalsumm = vInstitutionalsumm.Where(x => x.icContract.Equals("EQ") && x.icBuysell.Equals("Sell") && x.icClientcode.Trim().Equals(ctclientcode)).ToList();
            return vInstitutionalsumm;
        }
        public List<Model.Institutionalsumm> GetInstitutionalsumm(string sConString, DateTime FDATE, DateTime TDATE, int Productcode, string Clientcode,int TraderTerminal)
        {
            List<Model.Institutionalsumm> vInstitutionalsumm = new List<Model.Institutionalsumm>();
            // The date range, product, client and terminal all go to GetPdfInstitutional, and the
            // result shares the same row mapping as the other overloads.
            DataTable oDataTable = BllObject.GetBLLReportObject(sConString).GetPdfInstitutional(FDATE, TDATE, Productcode, Clientcode,TraderTerminal);
            vInstitutionalsumm = GetInstitutionalsummList(oDataTable);
            return vInstitutionalsumm;
        }
        /// <summary>
        /// Builds one Institutionalsumm per DataRow. Every named column must exist in the table
        /// except nLotquantity, because the DataRow indexer throws ArgumentException for an unknown
        /// column name.
        /// </summary>
        private List<Model.Institutionalsumm> GetInstitutionalsummList(DataTable oDataTable)
        {
            List<Model.Institutionalsumm> oDataList = new List<Institutionalsumm>();
            var result = from x in oDataTable.AsEnumerable()
                         select new Model.Institutionalsumm()
                         {
                           icClientcode   = bllBase.String(x["icClientcode"], true),
                           icClientname   = bllBase.String(x["icClientname"], true),
                           icExchCode     = bllBase.String(x["icExchCode"], true),
                           icBooktype     = bllBase.String(x["icBooktype"], true),
                           icBooktypecode = bllBase.String(x["icBooktypecode"], true),
                           inVallan       = bllBase.Double(x["inVallan"]),
                           icScripname    = bllBase.String(x["icScripname"], true),
                           icScripcode    = bllBase.String(x["icScripcode"], true),
                           icOptiontype   = !bllBase.StringWithoutTrim(x["icOptiontype"],true).Equals(string.Empty)
                                                 ? bllBase.StringWithoutTrim(x["icOptiontype"], true) 
                                                 : "EQ",
                           inMarketrat    = bllBase.Double(x["inMarketrat"]),
                           inStrikeprice  = bllBase.Double(x["inStrikeprice"]),
                           Ordernumber    = bllBase.String(x["Ordernumber"], true),
                           inQuantity     = bllBase.Double(x["inQuantity"]),
                           icNet4         = bllBase.String(x["icNet4"], true),
                           icMarket4      = bllBase.String(x["icMarket4"], true),
                           icMarketincrement = bllBase.String(x["icMarketincrement"], true),
                           icNetincrement    = bllBase.String(x["icNetincrement"], true),
                           icBuysell         = bllBase.String(x["icBuysell"], true),
                           icTerminalcode    = bllBase.String(x["icTerminalcode"], true),
                           inFinalrate       = bllBase.Double(x["inFinalrate"]),
                           inTotbrok         = bllBase.Double(x["inTotbrok"]),
                           _RowState         = "Insert",
                           nLotquantity      = oDataTable.Columns.Contains("nLotquantity") ? bllBase.Double(x["nLotquantity"]) : 0,
                           icBrok2dig        = bllBase.String(x["icBrok2dig"], true),

                           nRevisedNetrate   = bllBase.Double(x["nRevisedNetrate"]),
                           nBrokpshar        = bllBase.Double(x["nBrokpshar"]),
                           nRevisedtotbrok   = bllBase.Double(x["nRevisedtotbrok"])
                         };
            // The LINQ query is deferred, so rows are read and converted only when ToList runs
            // here.
            oDataList = result.ToList();
            return oDataList;
        }
        /// <summary>
        /// Fetches the product types for a client through BllReportObject and maps them with
        /// GetProductMasterList.
        /// </summary>
        public List<Model.ProductMasterDetailSC> GetProductType(string sConString,string ctclientcode)
        {
            List<Model.ProductMasterDetailSC> vProductMaster = new List<Model.ProductMasterDetailSC>();
            DataTable oDataTable = BllReportObject.GetBLLReportObject(sConString).GetProductType(ctclientcode);
            vProductMaster = GetProductMasterList(oDataTable);
            return vProductMaster;
        }
        private List<Model.ProductMasterDetailSC> GetProductMasterList(DataTable oDataTable)
        {
            List<Model.ProductMasterDetailSC> oDataList = new List<ProductMasterDetailSC>();
            var result = from x in oDataTable.AsEnumerable()
                         select new Model.ProductMasterDetailSC()
                         {
                             Productcode   = bllBase.Int32(x["Productcode"]),
                             Productname   = bllBase.String(x["Productname"], true),
                             Cprodflag     = oDataTable.Columns.Contains("Cprodflag") ? (bllBase.String(x["Cprodflag"],true) ?? "EQ") : "EQ"
                         };
            oDataList = result.ToList();
            return oDataList;
        }
    }
}
