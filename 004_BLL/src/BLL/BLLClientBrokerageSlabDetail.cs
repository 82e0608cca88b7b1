/*
 * Loads client brokerage slab rows through the data layer, maps each row into a model object, and
 * returns them either as compressed serialized data or as a zipped printed report. The public
 * method throws when no rows come back, then reads the user's report type from Config and copies
 * it onto the incoming parameter object, then branches on OptOption. The Config query text and its
 * result table live in instance fields, so each call overwrites what the previous call left there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using Reports;

namespace BLL
{
    public class BLLClientBrokerageSlabDetail : BllDisposable
    {
        private Model.modUser currLDUserObj = null;
        private Model.modUser CurrUserObj
        {
            get { return currLDUserObj; }
            set { currLDUserObj = value; }
        }

        /// <summary>
        /// The stored user supplies the firm number, user name, financial year and company name
        /// read later in getclientbrokslabdtl.
        /// </summary>
        public BLLClientBrokerageSlabDetail(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        string mStrSQLQuery = string.Empty;
        DataTable dtHcltDefault = new DataTable();

        /// <summary>
        /// Returns a clsZipFile in every successful path. OptOption 2 or null gives serialized
        /// data, and any other value prints a report.
        /// </summary>
        public Model.clsZipFile getclientbrokslabdtl(Model.ClientBrokerageSlabDetailParamSC mClientBrokerageParam)
        {
            DataTable dt = new DAL.DALClientBrokerageSlabDetail(this.CurrUserObj).getclientbrokslabdtl(mClientBrokerageParam);
            // A null or empty result is an error here rather than an empty package, so
            // fnSetReportData's null return for zero rows is never reached from this method.
            if (dt == null || dt.Rows.Count == 0)
                throw new Exception("No Rows Found...");
            List<ListContainer> lstFile = new List<ListContainer>();
            ClientBrokerageSlabDetailParamSC objBrok = new ClientBrokerageSlabDetailParamSC();
            List<ClientBrokerageSlabDetailSC>lstFile1 = new  List<ClientBrokerageSlabDetailSC>();
            lstFile1 = fnSetReportData(dt);

            // Both values pass through SqlQuote, so an apostrophe in a firm number or user name is
            // doubled and stays inside its string literal.
            mStrSQLQuery = string.Format("Select cReportType from Config where cFirmNo ='{0}' And cUserID = '{1}'", SqlQuote(this.CurrUserObj.FirmNumber), SqlQuote(this.CurrUserObj.UserName));
            dtHcltDefault = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(mStrSQLQuery, true);

            if (dtHcltDefault != null && dtHcltDefault.Rows.Count > 0)
            {
                // Only the first Config row counts. When Config has no row, objBrok stays a fresh
                // default object and the parameter's CREPORTTYPE keeps its incoming value.
                objBrok = (from DataRow row in dtHcltDefault.Rows
                           select new ClientBrokerageSlabDetailParamSC
                           {
                               CREPORTTYPE = BLLConverter.GetString(row, "CREPORTTYPE"),
                           }).FirstOrDefault();
                mClientBrokerageParam.CREPORTTYPE = objBrok.CREPORTTYPE;
            }

            // Option 2 returns only the slab list. A null option also bundles the Config settings
            // object. Every other value falls through to the printed report.
            if (mClientBrokerageParam.OptOption == 2 || mClientBrokerageParam.OptOption == null)
            {
                if (mClientBrokerageParam.OptOption == 2)
                {
                    Model.clsZipFile obj = new Model.clsZipFile();
                    obj = Compressor.Execute(Compressor.ExeByte<List<ClientBrokerageSlabDetailSC>>(lstFile1));

                    return obj;
                }
                else
                {
                    // The list bytes come first and the settings bytes second, so whatever unpacks
                    // this collection must read them in that order.
                    lstFile = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<ClientBrokerageSlabDetailSC>>(lstFile1)
                    ,Compressor.ExeByte<ClientBrokerageSlabDetailParamSC>(objBrok)});

                    return Compressor.Execute(lstFile);
                }
            }
            else
            {
                var ldReport = new SlabDetailReport(this.CurrUserObj);
                // Options 0, 1 and 3 each pick a report name. Any other value, for example 5,
                // leaves tcReportselect as an empty string.
                ldReport.tcReportselect = mClientBrokerageParam.OptOption == 0 ? "LdReportlistclientbrokeragedetail" : mClientBrokerageParam.OptOption == 1 ? "LdReportlistserviczalrifenagedetail" : mClientBrokerageParam.OptOption == 3 ? "LdReportlistclientarrangmentbrokeragedetail": string.Empty;
                ldReport.gcFinancialyear = this.CurrUserObj.FinancialYear;
                // Convert.ToDateTime turns a null value into DateTime.MinValue instead of
                // throwing.
                ldReport.tdStartdate = Convert.ToDateTime(mClientBrokerageParam.DSTARTDATE);
                ldReport.tnTotcopies = 1;
                ldReport.tdEnddate = Convert.ToDateTime(mClientBrokerageParam.DENDDATE);
                ldReport.gcFirmname = this.CurrUserObj.CompanyName;
                // A cFileName of "abc" gives "abc_clientbrokeraagereport". An empty name gives
                // "_clientbrokeraagereport", and so does a null name, because concatenating null
                // adds nothing.
                ldReport.tcOutputfile = (mClientBrokerageParam.cFileName) == ""? "_clientbrokeraagereport": mClientBrokerageParam.cFileName + "_clientbrokeraagereport";
                ldReport.PrintSlabDetails(lstFile1, mClientBrokerageParam);
                // This runs after PrintSlabDetails, using the same output name that was set above.
                return ServerZip.fnZipData(ldReport.tcOutputfile);
            }
        }

        /// <summary>
        /// Doubles each single quote for use inside a SQL string literal. Convert.ToString turns a
        /// null value into an empty string.
        /// </summary>
        private static string SqlQuote(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Builds one ClientBrokerageSlabDetailSC per row, in table order, and returns null instead
        /// of an empty list when the table has no rows.
        /// </summary>
        private List<ClientBrokerageSlabDetailSC> fnSetReportData(DataTable dt)
        {
            List<ClientBrokerageSlabDetailSC> lstReportComp = null;
            if (dt.Rows.Count == 0) return null;
            lstReportComp = (from DataRow row in dt.Rows
                             select new Model.ClientBrokerageSlabDetailSC
                             {
                                 // CEXCHCODE is read with GetStringWithoutTrim, unlike the other
                                 // text columns. The numeric and date columns use nullable
                                 // getters, so a missing value can come through as null.
                                 CCLIENTCODE= BLLConverter.GetString(row, "ccLIENTCODE"),
                                 CEXCHCODE= BLLConverter.GetStringWithoutTrim(row, "CEXCHCODE"),
                                 CBOOKTYPECODE= BLLConverter.GetString(row, "CBOOKTYPECODE"),
                                 CBOOKTYPE = BLLConverter.GetString(row, "CBOOKTYPE"),
                                 CCLIENTNAME  = BLLConverter.GetString(row, "CCLIENTNAME"),
                                 CBRANCHCODE= BLLConverter.GetString(row, "CBRANCHCODE"),
                                 CFAMILYCODE= BLLConverter.GetString(row, "CFAMILYCODE"),
                                 CSUBGROUPCODE= BLLConverter.GetString(row, "CSUBGROUPCODE"),
                                 CTERMINALCODE= BLLConverter.GetString(row, "CTERMINALCODE"),
                                 CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                                 CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                                 CTEAMLEADERCODE = BLLConverter.GetString(row, "CTEAMLEADERCODE"),
                                 CINTRODUCERCODE  = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                                 CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                                 NJOBBTURN= BLLConverter.GetNullableDouble(row, "NJOBBTURN"),
                                 NJOBBBROK= BLLConverter.GetNullableDouble(row, "NJOBBBROK"),
                                 DVALIDUPTO =BLLConverter.GetNullableDateTime(row, "DVALIDUPTO"),
                                 CBROKCODE  = BLLConverter.GetString(row, "CBROKCODE"),
                                 DSTARTDATE = BLLConverter.GetNullableDateTime(row, "DSTARTDATE"),
                                 NNOOFDAYS= BLLConverter.GetNullableDouble(row, "NNOOFDAYS"),
                                 NAVGTO= BLLConverter.GetNullableDouble(row, "NAVGTO"),
                                 NAVGBRKG= BLLConverter.GetNullableDouble(row, "NAVGBRKG"),
                                 NINCDCRTO= BLLConverter.GetNullableDouble(row, "NINCDCRTO"),
                                 NINCDCRBRKG= BLLConverter.GetNullableDouble(row, "NINCDCRBRKG"),
                                 CBRANCHNAME= BLLConverter.GetString(row, "CBRANCHNAME"),
                                 CROCODE= BLLConverter.GetString(row, "CROCODE"),
                                 CRONAME= BLLConverter.GetString(row, "CRONAME"),
                                 CZOCODE = BLLConverter.GetString(row, "CZOCODE"),
                                 CZONAME = BLLConverter.GetString(row, "CZONAME"),
                             }).ToList();
            return lstReportComp;
        }
    }
}
