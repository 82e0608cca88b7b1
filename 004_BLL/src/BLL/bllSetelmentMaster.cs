/*
 * Serves settlement-master data: it builds and runs settlement queries through the data layer,
 * maps rows into getSettlementMaster lists, and returns them compressed as clsZipFile.
 * getSettelmentMasterDetails bundles settlements, exchanges, book types and a second settlement
 * list together with the user's role buttons. getClearingExchdet returns clearing rows for one
 * exchange and book type. ExProcSettleMast rejects opening dates that fall on a firm holiday
 * before calling the data layer, and getDosReportSettelmentMaster writes either an XML file or a
 * text report and zips it. Each data-layer object is built with the user passed to the
 * constructor.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;

namespace BLL
{
    public class bllSetelmentMaster: BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllSetelmentMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getSettelmentMasterDetails(out string[] RoleButton)
        {
            DataTable vDataTable = new DataTable();
            dalSettelmentMaster vGetSettlement = new dalSettelmentMaster(CurrUserObj);

            // Both filters are empty here; getDosReportSettelmentMaster calls the same query
            // builder with the caller's exchange and book type.
            var tcQuery = vGetSettlement.SettleQuiry(string.Empty, string.Empty);

            vDataTable = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(tcQuery);

            List<getSettlementMaster> vGetsettmas = FillSettlement(vDataTable);
            // Exchange details are fetched with fixed values, firm id 2 and segment 0, not with
            // the user's firm number.
            var tnFirmId = 2;
            var tnExchSegId = 0;

            DataSet vDSExchange = new DataSet();
            vDSExchange = new dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(tnExchSegId, tnFirmId);
            // The exchange dataset must hold at least two tables: table 0 maps to exchanges and
            // table 1 to book types.
            List<getExchangemaster> vGetexchmas = BLL.bllCommon.FillgetExchangemasterSC(vDSExchange.Tables[0]);
            List<Booktype> vBooktype = BLL.bllCommon.FillBooktypeSC(vDSExchange.Tables[1]);
            RoleButton = null;
            // RoleButton receives the result of the role check for the view, save and execute
            // rights named in WebConfiguration.dsRoles.
            RoleButton = new dalLDClassLibrary(this.CurrUserObj).RolesCheck(Convert.ToString(WebConfiguration.dsRoles.DVIEW), Convert.ToString(WebConfiguration.dsRoles.DSAVE), Convert.ToString(WebConfiguration.dsRoles.DEXECUTE));


            // vDataTable is reused for this sysparameter lookup; the settlement rows were already
            // mapped into vGetsettmas, so overwriting the table loses nothing.
            string vecglbyear = "SELECT isnull(terminal,'') terminal FROM sysparameter where type='ECGLB' and Firm_Number=" + CurrUserObj.FirmNumber;
            vDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(vecglbyear);



            List<ListContainer> vList_Container = new List<ListContainer>();
            // The order of the four byte arrays fixes their positions in the container:
            // settlements, exchanges, book types, then the list built from the last query.
            vList_Container = Compressor.AddCollection(new[] { Compressor.ExeByte(vGetsettmas), Compressor.ExeByte(vGetexchmas), Compressor.ExeByte(vBooktype), Compressor.ExeByte(FillSettlementOpenSettSc(vDataTable)) });
            return Compressor.Execute(vList_Container);
        }

        public clsZipFile getClearingExchdet(string tcExch, string tcBooktypecode)
        {
            DataTable vDataTable = new DataTable();
            dalSettelmentMaster vGetSettlement = new dalSettelmentMaster(CurrUserObj);

            var tcQuery = vGetSettlement.getClearincgExchdet(tcExch, tcBooktypecode);

            vDataTable = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(tcQuery);
            List<getSettlementMaster> vSclst = FillSettlementclrExch(vDataTable);
            return Compressor.Execute(vSclst);

        }

        /// <summary>
        /// Maps only the three clearing columns, so the other getSettlementMaster fields keep their
        /// defaults. There is no catch, so an exception from reading the table propagates to the
        /// caller.
        /// </summary>
        private List<getSettlementMaster> FillSettlementclrExch(DataTable vDataTable)
        {
            List<getSettlementMaster> vList = null;
            try
            {
                vList = vDataTable.Rows.Cast<DataRow>().Select(d => new getSettlementMaster
                {
                    ClearingExchange = bllBase.String(d["ClearingExchange"], true),
                    ClearingBooktype = bllBase.String(d["ClearingBooktype"], true),
                    ClearingBooktypecode = bllBase.String(d["ClearingBooktypecode"], true),
                }).ToList();
            }
            finally
            {
            }
            return vList;
        }

        /// <summary>
        /// Reads OP_DATE and NSEGMENT without the true flag that most other string columns in this
        /// file pass to bllBase.String.
        /// </summary>
        private List<getSettlementMaster> FillSettlementOpenSettSc(DataTable vDataTable)
        {
            List<getSettlementMaster> vList = null;
            try
            {
                vList = vDataTable.Rows.Cast<DataRow>().Select(d => new getSettlementMaster
                {
                    OP_DATE = bllBase.String(d["OP_DATE"]),
                    NSEGMENT = bllBase.String(d["NSEGMENT"]),
                }).ToList();
            }
            finally
            {
            }
            return vList;
        }

        /// <summary>
        /// Public and static, so a settlement query result can be mapped without an instance. It
        /// reads eighteen columns, and ToList runs the mapping at once, so a table missing any of
        /// them throws here. DataTable column lookup ignores case, so CLEARINGEXCHANGE and
        /// ClearingExchange resolve to the same column.
        /// </summary>
        public static List<getSettlementMaster> FillSettlement(DataTable vDataTable)
        {
            List<getSettlementMaster> vList = null;
            try
            {
                vList = vDataTable.Rows.Cast<DataRow>().Select(d => new getSettlementMaster
                {
                    EXCHCODE = bllBase.String(d["EXCHCODE"], true),
                    GROUPNAME = bllBase.String(d["GROUPNAME"], true),
                    GROUPCODE = bllBase.String(d["GROUPCODE"], true),
                    VALLAN = bllBase.String(d["VALLAN"]),
                    SETTLEVALLAN = bllBase.String(d["SETTLEVALLAN"]),
                    OPERATION = bllBase.String(d["OPERATION"], true),
                    OP_DATE = bllBase.String(d["OP_DATE"]),
                    CL_DATE = bllBase.String(d["CL_DATE"]),
                    PAYIN_DATE_S = bllBase.String(d["PAYIN_DATE_S"]),
                    PAYOUT_DATE_S = bllBase.String(d["PAYOUT_DATE_S"]),
                    PAYIN_DATE_F = bllBase.String(d["PAYIN_DATE_F"]),
                    PAYOUT_DATE_F = bllBase.String(d["PAYOUT_DATE_F"]),
                    BILLPROCESSED = bllBase.String(d["BILLPROCESSED"], true),
                    SETASDEFAULT = bllBase.String(d["SETASDEFAULT"], true),
                    ClearingExchange = bllBase.String(d["CLEARINGEXCHANGE"], true),
                    ClearingBooktype = bllBase.String(d["ClearingBooktype"], true),
                    ClearingBooktypecode = bllBase.String(d["CLEARINGBOOKTYPECODE"], true),
                    Clearvallan = bllBase.String(d["Clearvallan"])
                }).ToList();
            }
            finally
            {
            }
            return vList;

        }

        public string ExProcSettleMast(SettelmentParam vGetProcSettleParam, string UserAction)
        {


            // Convert.ToDateTime parses idopdate with the current culture, and the result is
            // formatted as yyyy-MM-dd for the SQL comparison. A holiday stops processing before
            // the data layer is called.
            var IsHoliday = checkForHoliday(Convert.ToDateTime(vGetProcSettleParam.idopdate).ToString("yyyy-MM-dd"));
            if (IsHoliday)
                throw new Exception("Please select any working Opening Date.");
            var vExProcSettleMast = new dalSettelmentMaster(CurrUserObj).ExProcSettleMast(vGetProcSettleParam, UserAction);
            var vErrorMessage = string.Empty;
            // Any error found in the procedure result is rethrown as an exception, so a normal
            // return gives back whatever message HasError produced when it found no error.
            if (ErrorHelper.HasError(vExProcSettleMast, out vErrorMessage))
            {
                throw new Exception(vErrorMessage);
            }

            return vErrorMessage;


        }

        public bool checkForHoliday(string date)
        {

            // A holiday row must have the user's firm number as PARENTCODE and a CODE that
            // converts to the given date. Single quotes in the date are doubled before it is
            // placed inside the SQL string literal.
            string tcQuery = string.Format(@"SELECT * from GENERAL where TYPE='HOLIDAY' AND TYPENAME='GE' AND PARENTCODE = {0} and CONVERT(Date,CODE) ='{1}' order by NAME", CurrUserObj.FirmNumber, (date ?? string.Empty).Replace("'", "''"));
            var vda = new dalLDClassLibrary(CurrUserObj);
            var vdt = vda.LD_DataTable(tcQuery);
            // Any matching row counts as a holiday; the row contents are not read.
            if (vdt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        public clsZipFile getDosReportSettelmentMaster(string tcExchange, string tcBooktype, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            try
            {
                DataTable vDataTable = new DataTable();
                dalSettelmentMaster vgetSettlement = new dalSettelmentMaster(CurrUserObj);
                var tcQuery = vgetSettlement.SettleQuiry(tcExchange, tcBooktype);
                vDataTable = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(tcQuery);

                // File type 2 produces an XML export; every other value produces a text report
                // whose heading depends on the type.
                if (tnFileType == 2)
                {
                    switch (tnFileType)
                    {
                        case 2:
                            if (vDataTable != null)
                            {
                                if (vDataTable.Rows.Count > 0)
                                {
                                    string xmlFileName = string.Empty;
                                    // A new GUID names the XML file, and that name is returned
                                    // through p_OutputType so the caller can refer to the file.
                                    xmlFileName = Guid.NewGuid().ToString();
                                    XmlFileWriter.DataTableToXml(vDataTable.DefaultView.ToTable(), xmlFileName, true);
                                    p_OutputType = xmlFileName;
                                    return ServerZip.fnZipData(xmlFileName);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Rejects names that carry directory parts, because Path.GetFileName keeps
                    // only the last segment; for example, "sub\rep" becomes "rep" and fails the
                    // comparison.
                    if (tcfilename != Path.GetFileName(tcfilename))
                        throw new ArgumentException("Invalid file name.", "tcfilename");
                    if (vDataTable != null)
                    {
                        if (vDataTable.Rows.Count > 0)
                        {
                            dosSettlementmaster.Ledger vDosSettelmentMaster_REP = new dosSettlementmaster.Ledger(this.CurrUserObj);
                            {
                                // Type 0 and any unlisted type get an empty selection label, while
                                // types 1 and 3 get fixed labels.
                                vDosSettelmentMaster_REP.tcReportselect = tnFileType == 0 ? string.Empty : tnFileType == 1 ? "Settlement" : tnFileType == 3 ? "O日S. S." : string.Empty;
                                vDosSettelmentMaster_REP.gcFinancialyear = CurrUserObj.FinancialYear;
                                // An empty name falls back to a fixed default without the .txt
                                // suffix; otherwise .txt is appended. The same name is zipped
                                // after PrintBody has written the report.
                                vDosSettelmentMaster_REP.tcOutputfile = tcfilename == string.Empty ? "SettlementMaster" : tcfilename + ".txt";
                                vDosSettelmentMaster_REP.tnTotcopies = tncopies;
                                // An empty exchange or book type filter is shown as ALL on the
                                // report.
                                vDosSettelmentMaster_REP.tcExchangecode = tcExchange == string.Empty ? "ALL" : tcExchange;
                                vDosSettelmentMaster_REP.tcBooktypecode = tcBooktype == string.Empty ? "ALL" : tcBooktype;
                                vDosSettelmentMaster_REP.gcFirmname = CurrUserObj.CompanyName;
                                vDosSettelmentMaster_REP.PrintBody(vDataTable.DefaultView.ToTable());
                                p_OutputType = string.Empty;
                                return ServerZip.fnZipData(vDosSettelmentMaster_REP.tcOutputfile);
                            }
                        }
                    }
                }

                // Reached when the table is null or empty in either branch, in which case the
                // method returns null with an empty output type.
                p_OutputType = string.Empty;

                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
