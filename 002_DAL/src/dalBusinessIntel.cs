/*
 * Each public method maps its arguments to one stored procedure through dalProcedure. Query
 * returns the RESULT1 and RESULT2 cursors as a DataSet, Table returns one DataTable, and Execute
 * runs a save and returns its string result. Parameters are passed as alternating name and value
 * arguments, always starting with the firm number of the user given to the constructor. The save
 * procedures also end with that user's name. Methods that take a list of pledge stock rows first
 * turn it into XML with ToXml, so the pledgee code preview and the two saves send the same row
 * format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Model;

namespace DAL
{
    /// <summary>
    /// Business intelligence: the business summary of a period, the pledge / unpledge proposal
    /// of the clients' stock against their funds requirement and its save, the pledgee codes,
    /// the pledge details, and the unmarking or re-coding of pledged stock. Lists of stock go to
    /// the database as one XML text, one element a row.
    /// </summary>
    public class dalBusinessIntel : DalDispose
    {
        /// <summary>
        /// Resolved once per user in the constructor and used by every call, so all calls on one
        /// instance go to the same database.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public dalBusinessIntel(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Summary (first table) and detail (second table) of the period's business.</summary>
        public DataSet GetBusinessDetails(DateTime tdStartdate, DateTime tdEnddate, double tnOrderamount)
        {
            // The dates and the order amount are passed to the procedure as given, with no checks
            // here.
            return dalProcedure.Query(moDatabase, "USP_GET_BUSINESSDETAILS", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDSTARTDATE", tdStartdate, "IDENDDATE", tdEnddate, "INORDERAMOUNT", tnOrderamount);
        }

        /// <summary>Stock proposed for pledge (first table) and for unpledge (second table).</summary>
        public DataSet GetPldgeUnPledgeDetails(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal, int tnExcludeShort, DateTime tcTplus2Date, double tnUptoLedBal, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor, double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess, DateTime tdPoadate)
        {
            // The int flags such as tnIncludemargin, tnClearbal and tnExcludeShort go through
            // unchanged as INxxx parameters, and tcTplus2Date is sent as a DateTime to
            // IDTPLUS2DATE.
            return dalProcedure.Query(moDatabase, "USP_GET_PLEDGEUNPLEDGEDETAILS", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDTRANSDATE", tdTransdate, "IDMARKETDATE", tdMarketdate, "IDSPANDATE", tdSpandate,
                "INFUNDSREQUIRE", tnfundsrequire, "ININCLUDEMARGIN", tnIncludemargin, "INCLEARBAL", tnClearbal, "INEXCLUDESHORT", tnExcludeShort,
                "IDTPLUS2DATE", tcTplus2Date, "INUPTOLEDBAL", tnUptoLedBal, "INFUTUREFLAG", tnfutureflag, "IDFUTUREDATE", tdFuturedate,
                "ICPLEDGECODE", tcPledgeCode, "ININCLUDECREDITOR", tnIncludeCreditor, "INUPTOSCRIPVAL", tnUptoScripVal,
                "ININCLUDECASHMARGIN", tnIncludeCashmargin, "ININCLUDEEXPPAYOUT", tnIncludeExpPayout, "ICDPCODE", tcDPCode, "ICDPID", tcDpID,
                "ICOPTIONNAME", OptionName, "ICNONSEBIMTF", tcNonSebiMTF, "INPOAPROCESS", tnPoaProcess, "IDPOADATE", tdPoadate);
        }

        /// <summary>Saves the proposal worked out with the same criteria, with the branch fund and stock value.</summary>
        public string SaveData(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal, int tnExcludeShort, DateTime tcTplus2Date, double tnUptoLedBal, double tnBrFund, double tnStockValue, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor, double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess, DateTime tdPoadate)
        {
            // Uses the same parameters as the proposal query, with INBRFUND and INSTOCKVALUE added
            // after INUPTOLEDBAL and ICUSER at the end, so both calls carry the same criteria.
            return dalProcedure.Execute(moDatabase, "USP_SAVE_PLEDGEUNPLEDGEDETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDTRANSDATE", tdTransdate, "IDMARKETDATE", tdMarketdate, "IDSPANDATE", tdSpandate,
                "INFUNDSREQUIRE", tnfundsrequire, "ININCLUDEMARGIN", tnIncludemargin, "INCLEARBAL", tnClearbal, "INEXCLUDESHORT", tnExcludeShort,
                "IDTPLUS2DATE", tcTplus2Date, "INUPTOLEDBAL", tnUptoLedBal, "INBRFUND", tnBrFund, "INSTOCKVALUE", tnStockValue,
                "INFUTUREFLAG", tnfutureflag, "IDFUTUREDATE", tdFuturedate, "ICPLEDGECODE", tcPledgeCode, "ININCLUDECREDITOR", tnIncludeCreditor,
                "INUPTOSCRIPVAL", tnUptoScripVal, "ININCLUDECASHMARGIN", tnIncludeCashmargin, "ININCLUDEEXPPAYOUT", tnIncludeExpPayout,
                "ICDPCODE", tcDPCode, "ICDPID", tcDpID, "ICOPTIONNAME", OptionName, "ICNONSEBIMTF", tcNonSebiMTF, "INPOAPROCESS", tnPoaProcess,
                "IDPOADATE", tdPoadate, "ICUSER", CurrUserObj.UserName);
        }

        public DataTable getPledgeCode()
        {
            // Takes only the firm number, so every pledgee code of the firm comes back in one
            // table.
            return dalProcedure.Table(moDatabase, "USP_GET_PLEDGECODE", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public DataTable GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            // Each filter string travels next to its int flag (tnEntirebranch, tnEntireregion,
            // tnEntirezone), and the procedure receives both side by side.
            return dalProcedure.Table(moDatabase, "USP_GET_PLEDGEDETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDHOLDINGUPTO", tdHoldingupto, "IDMARKETDATE", tdMarketdate, "ICPLEDGEFILTER", tcPledgefilter,
                "INENTIREBRANCH", tnEntirebranch, "ICBRANCHFILTER", tcBranchfilter, "INENTIREREGION", tnEntireregion, "ICREGIONFILTER", tcRegionfilter,
                "INENTIREZONE", tnEntirezone, "ICZONEFILTER", tcZonefilter);
        }

        /// <summary>Pledged stock (first table) and the stock that may be marked (second table).</summary>
        public DataSet getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            // The margin account and clear balance options are passed as strings here, unlike the
            // int flags of the proposal query.
            return dalProcedure.Query(moDatabase, "USP_GET_UNMARKPLEDGESTOCK", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICPLEDGECODE", tcPledgeCode, "ICSCRIPCODE", tcScripCode,
                "ICINCLUDEMARGINACC", tcincludemarginacc, "ICCLEARBALANCE", tcclearbalance);
        }

        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            // The whole list travels as one XML text parameter together with the user name.
            return dalProcedure.Execute(moDatabase, "USP_SAVE_UNMARKPLEDGESTOCK",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLDATA", ToXml(lstUnMkPledgeStk), "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>The stock of the given rows under a changed pledgee code, before it is saved.</summary>
        public DataTable submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            // Sends the rows in the same XML format as the saves, but without an ICUSER parameter.
            return dalProcedure.Table(moDatabase, "USP_GET_MODIFYPLEDGEECODE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLDATA", ToXml(lstsubmodifypledge));
        }

        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            return dalProcedure.Execute(moDatabase, "USP_SAVE_MODIFYPLEDGEECODE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLDATA", ToXml(lstUnMkPledgeStk), "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>
        /// Serializes through a StringWriter, so the XML declaration names UTF-16 encoding, and an
        /// empty list yields only the root element. Element names follow the serializer's defaults
        /// for the model type unless the model's attributes change them. A new serializer is
        /// created on every call.
        /// </summary>
        private static string ToXml(List<modUnMkPledgeStk> vRows)
        {
            using (StringWriter loWriter = new StringWriter())
            {
                new XmlSerializer(typeof(List<modUnMkPledgeStk>)).Serialize(loWriter, vRows);
                return loWriter.ToString();
            }
        }
    }
}
