/*
 * Business layer for a cash/bank statement screen. It reads data through data access objects,
 * turns the returned tables into model lists, and sends them back as compressed packages.
 * getCashBankStatDetail loads the client list and the financial year list for the screen's
 * filters. getCashBankStatRefresh runs the statement query and maps its rows through
 * FillGetListCashBankStatement. getDosCBankStatement runs the same query and then either writes an
 * XML file or prints a ledger report, and zips that file. Each data access object is created, used
 * for one read and disposed within the calling method, and each one receives the user given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    public class bllCashBankStatement : BllDisposable
    {
        #region Constructor
        /// <summary>
        /// Assigns Current User Details
        /// </summary>
        public bllCashBankStatement(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region Private Property
        /// <summary>
        /// Set only by the constructor and passed to every data access object and to the ledger
        /// report. getCashBankStatDetail also reads its FirmNumber, so a null user fails there.
        /// </summary>
        modUser CurrUserObj { get; set; }
        #endregion

        #region  Cash/Bank Statement Detail Method
        /// <summary>
        /// Returns the client list and the financial years, compressed
        /// </summary>
        public clsZipFile getCashBankStatDetail(string PreFinancialYear)
        {
            // Fixed arguments for the client list query: type 89, branch type 0, and empty client
            // code, company and name. The search string and screen name come from CommonWords, so
            // only PreFinancialYear depends on the caller.
            int Linqtype = 89; int LinqBranKType = 0; string tcClientcode = string.Empty;
            string CompanyCode = string.Empty; string tcClientName = string.Empty;
            string tcSearchstring = CommonWords.EmptyString; string Screenname = CommonWords.ClientLan;

            DataTable tsClientTable = null;
            dalLDClassLibrary objdalLD = null;
            objdalLD = new dalLDClassLibrary(CurrUserObj);
            List<getClientlisttable> tsSearchDetl = new List<getClientlisttable>();
            // The reader is disposed right after this call, before the table is converted by
            // bllCommon.FillgetClientListTableSC.
            tsClientTable = objdalLD.getClientlisttable(Linqtype, LinqBranKType, tcClientcode, CompanyCode, Screenname, tcClientName, tcSearchstring, PreFinancialYear);
            objdalLD.Dispose();
            objdalLD = null;

            List<ListContainer> listOfObj = new List<ListContainer>();
            tsSearchDetl = bllCommon.FillgetClientListTableSC(tsClientTable);

            //for Year Dropdown binding
            List<GetSetupParameters> ObjgetFinancialyear = new List<GetSetupParameters>();
            // A second data access object reads the financial years and is disposed after the read.
            objdalLD = new dalLDClassLibrary(CurrUserObj);
            // Financial years are read for the current user's firm number only.
            DataTable tsGetFinancialyear = objdalLD.getFinancialyearlist(CurrUserObj.FirmNumber);
            objdalLD.Dispose();
            objdalLD = null;
            ObjgetFinancialyear = bllCommon.FillGetFinancialyear(tsGetFinancialyear);

            // The client list is packed first and the financial years second, so this array order
            // sets the order of the collections inside the package the caller unpacks.
            listOfObj = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(tsSearchDetl, ""), Compressor.ExeByte(ObjgetFinancialyear, "") });
            return Compressor.Execute(listOfObj, true, false, "");
        }
        #endregion

        #region Cash/Bank Statement Refresh Method
        /// <summary>
        /// Calls Cash/Bank
        /// </summary>
        public clsZipFile getCashBankStatRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string OptionTyp, string PreFinancialYear)
        {
            // The statement query takes the bank code, date range, opening balance, option type
            // and financial year unchanged from the caller.
            dalCashBankStatement objdalCashBankStatement = new dalCashBankStatement(CurrUserObj);
            DataTable objDTget = null;
            objDTget = objdalCashBankStatement.Bankstmt(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance, OptionTyp, PreFinancialYear);
            objdalCashBankStatement.Dispose();
            objdalCashBankStatement = null;

            // Rows are mapped with the same column rules used for every statement row in this
            // class. An empty table gives an empty list.
            List<CashBankStatementSC> BankTrans = FillGetListCashBankStatement(objDTget);
            List<ListContainer> listOfObj = new List<ListContainer>();

            listOfObj = Compressor.AddCollection(new Byte[][] {
            Compressor.ExeByte(BankTrans,"")});
            return Compressor.Execute(listOfObj, true, false, "");
        }
        #endregion

        /// <summary>
        /// Builds one CashBankStatementSC per row. Each field is filled only when its column exists
        /// in the table. Otherwise text fields get string.Empty and numeric fields get 0, so a
        /// result set that lacks some columns still maps without error. A null table is not handled
        /// and throws.
        /// </summary>
        private List<CashBankStatementSC> FillGetListCashBankStatement(DataTable tsSearchDetl)
        {
            List<CashBankStatementSC> s_Banktrans = null;
            try
            {
                // Date columns are first read as text. If that text is non-empty, the value is
                // converted and formatted as two-digit day, two-digit month and four-digit year
                // joined by hyphens. A blank date becomes CommonWords.EmptyString, and a missing
                // column becomes string.Empty.
                s_Banktrans = tsSearchDetl.Rows.Cast<DataRow>().Select(x =>
                    new CashBankStatementSC
                    {
                        DTRANDATE = tsSearchDetl.Columns.Contains(CommonWords.DateTra) ? (bllBase.String(x[CommonWords.DateTra], true) != string.Empty ? bllBase.DateTime(x[CommonWords.DateTra]).ToString("dd-MM-yyyy") : CommonWords.EmptyString) : string.Empty,
                        CBANKCODE = tsSearchDetl.Columns.Contains(CommonWords.VouchrTra) ? bllBase.String(x[CommonWords.VouchrTra], true) : string.Empty,
                        CCHEQUENO = tsSearchDetl.Columns.Contains(CommonWords.NumberBec) ? bllBase.String(x[CommonWords.NumberBec], true) : string.Empty,
                        CPARTICULARS = tsSearchDetl.Columns.Contains(CommonWords.ParticularsS) ? bllBase.String(x[CommonWords.ParticularsS], true) : string.Empty,
                        NDEBITAMOUNT = tsSearchDetl.Columns.Contains(CommonWords.DebitAmt) ? bllBase.Double(x[CommonWords.DebitAmt]) : 0,
                        NCREDITAMOUNT = tsSearchDetl.Columns.Contains(CommonWords.CreditAmt) ? bllBase.Double(x[CommonWords.CreditAmt]) : 0,
                        CDEPOSITBRANCH = tsSearchDetl.Columns.Contains(CommonWords.DepostBnk) ? bllBase.String(x[CommonWords.DepostBnk], true) : string.Empty,
                        NRUNNINGBALANCE = tsSearchDetl.Columns.Contains(CommonWords.RuningBnk) ? bllBase.Double(x[CommonWords.RuningBnk]) : 0,
                        CVOUCHERNUMBER = tsSearchDetl.Columns.Contains(CommonWords.VouchNoBnk) ? bllBase.String(x[CommonWords.VouchNoBnk], true) : string.Empty,
                        DVALUEDATE = tsSearchDetl.Columns.Contains(CommonWords.ValueDateBnk) ? (bllBase.String(x[CommonWords.ValueDateBnk], true) != string.Empty ? bllBase.DateTime(x[CommonWords.ValueDateBnk]).ToString("dd-MM-yyyy") : CommonWords.EmptyString) : string.Empty,
                        DVOUCHERDATE = tsSearchDetl.Columns.Contains(CommonWords.VoucherDateBnk) ? (bllBase.String(x[CommonWords.VoucherDateBnk], true) != string.Empty ? bllBase.DateTime(x[CommonWords.VoucherDateBnk]).ToString("dd-MM-yyyy") : CommonWords.EmptyString) : string.Empty,
                        DRECODATE = tsSearchDetl.Columns.Contains(CommonWords.RecoDateBnk) ? (bllBase.String(x[CommonWords.RecoDateBnk], true) != string.Empty ? bllBase.DateTime(x[CommonWords.RecoDateBnk]).ToString("dd-MM-yyyy") : CommonWords.EmptyString) : string.Empty,
                        CBRANCHCODE = tsSearchDetl.Columns.Contains(CommonWords.BanCode) ? bllBase.String(x[CommonWords.BanCode], true) : string.Empty,
                        CCHEQUE = tsSearchDetl.Columns.Contains(CommonWords.ContainchequeBnk) ? bllBase.String(x[CommonWords.ContainchequeBnk], true) : string.Empty,
                        CLASTMODIFIEDBY = tsSearchDetl.Columns.Contains(CommonWords.Lastmodified) ? bllBase.String(x[CommonWords.Lastmodified], true) : string.Empty,
                        NVOUCHERAMOUNT = tsSearchDetl.Columns.Contains(CommonWords.VouchAmountBnk) ? bllBase.Double(x[CommonWords.VouchAmountBnk]) : 0,
                        NENTRYNUMBER = tsSearchDetl.Columns.Contains(CommonWords.EntryNoBnk) ? bllBase.Double(x[CommonWords.EntryNoBnk]) : 0,
                        CBANKNAME = tsSearchDetl.Columns.Contains(CommonWords.BnkNameBlc) ? bllBase.String(x[CommonWords.BnkNameBlc], true) : string.Empty,
                        CCLIENTCODE = tsSearchDetl.Columns.Contains(CommonWords.AccCdBal) ? bllBase.String(x[CommonWords.AccCdBal], true) : string.Empty,
                        CLOCATION = tsSearchDetl.Columns.Contains(CommonWords.BnkloctionBnk) ? bllBase.String(x[CommonWords.BnkloctionBnk], true) : string.Empty,
                        CPIFNO = tsSearchDetl.Columns.Contains(CommonWords.PrefinYrBnk) ? bllBase.String(x[CommonWords.PrefinYrBnk], true) : string.Empty,
                        CREMARK = tsSearchDetl.Columns.Contains(CommonWords.RemarksBnk) ? bllBase.String(x[CommonWords.RemarksBnk], true) : string.Empty,
                        CREMARK1 = tsSearchDetl.Columns.Contains(CommonWords.CheqNoBnk) ? bllBase.String(x[CommonWords.CheqNoBnk], true) : string.Empty,
                        NBANKRECO = tsSearchDetl.Columns.Contains(CommonWords.BnkRecBnk) ? bllBase.Double(x[CommonWords.BnkRecBnk]) : 0,
                        CUTRNUMBER = tsSearchDetl.Columns.Contains(CommonWords.UTRNoBnk) ? bllBase.String(x[CommonWords.UTRNoBnk], true) : string.Empty,
                        CCLIENTNAME = tsSearchDetl.Columns.Contains(CommonWords.ClnNameBlc) ? bllBase.String(x[CommonWords.ClnNameBlc], true) : string.Empty,
                        cbankname1 = tsSearchDetl.Columns.Contains(CommonWords.BnkNameFtCbl) ? bllBase.String(x[CommonWords.BnkNameFtCbl], true) : string.Empty,
                        COURUTRNUMBER = tsSearchDetl.Columns.Contains(CommonWords.OurUTRNoBnk) ? bllBase.String(x[CommonWords.OurUTRNoBnk], true) : string.Empty
                    }).ToList();
            }
            finally { }
            // Holds the list built above, and is never null when the table was valid.
            return s_Banktrans;
        }

        #region Cash/Bank Statement DOS/XLS
        /// <summary>
        /// Cash/Bank Statement Dos/Excel
        /// </summary>
        public clsZipFile getDosCBankStatement(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string tcBankName, string OptionTyp, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            // Same query as the refresh method, so the exported file holds the rows the screen
            // shows.
            dalCashBankStatement objdalCashBankStatement = new dalCashBankStatement(CurrUserObj);
            DataTable objDTget = null;
            objDTget = objdalCashBankStatement.Bankstmt(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance, OptionTyp, PreFinancialYear);
            objdalCashBankStatement.Dispose();
            objdalCashBankStatement = null;
            // File type 2 produces an XML file. Every other value goes through the ledger report,
            // where 0, 1 and 3 choose a report kind and any other value leaves the kind empty.
            if (tnFileType == 2)
            {
                // A result with zero rows skips the export and falls through to the null return
                // below.
                if (objDTget.Rows.Count > 0)
                {
                    DataRow[] dr_listFile = (objDTget.Select(CommonWords.condition));
                    string tcOutputtyp = string.Empty;
                    // A new GUID names the XML file. The same name is returned through
                    // p_OutputType and used to zip the file, so the caller can identify the
                    // output.
                    tcOutputtyp = Guid.NewGuid().ToString();
                    // DefaultView.ToTable passes a table built from the rows of the default view
                    // rather than the query table itself.
                    XmlFileWriter.DataTableToXml(objDTget.DefaultView.ToTable(), tcOutputtyp, true);
                    p_OutputType = tcOutputtyp;
                    return ServerZip.fnZipData(tcOutputtyp);
                }
            }
            else
            {
                if (objDTget.Rows.Count > 0)
                {
                    DataRow[] dr_listCash = (objDTget.Select(CommonWords.condition));

                    CBankStatementDos.Ledger objLedger = new CBankStatementDos.Ledger(CurrUserObj);
                    // Maps file type 0 to CommonWords.CashbankWor, 1 to REPORTXLS and 3 to
                    // REPORTWORD. Type 2 never reaches here.
                    objLedger.tcReportselect = tnFileType == 0 ? CommonWords.CashbankWor : tnFileType == 1 ? CommonWords.REPORTXLS : tnFileType == 3 ? CommonWords.REPORTWORD : string.Empty;
                    objLedger.gcFinancialyear = PreFinancialYear;
                    // With no file name the default CommonWords.CashBankStatement is used.
                    // Otherwise the directory is dropped and ".prn" is appended, so "reports\stmt"
                    // becomes "stmt.prn". This same name is zipped below.
                    objLedger.tcOutputfile = tcfilename == string.Empty ? CommonWords.CashBankStatement : System.IO.Path.GetFileName(tcfilename) + ".prn";
                    objLedger.tnTotcopies = tncopies;
                    objLedger.tdStartdate = tdStartdate;
                    objLedger.tdEnddate = tdEnddate;
                    objLedger.gcFirmname = tcFirmname;
                    objLedger.tcClientcode = tcCashbankcode;
                    objLedger.tcClientName = tcBankName;
                    // All report properties are assigned before PrintBody is called with a table
                    // built from the default view.
                    objLedger.PrintBody(objDTget.DefaultView.ToTable());
                    p_OutputType = string.Empty;
                    // The report path returns an empty p_OutputType, unlike the XML path, which
                    // returns the generated file name.
                    return ServerZip.fnZipData(objLedger.tcOutputfile);
                }
            }
            // Reached when the query returns no rows. The out parameter is still assigned because
            // C# requires it on every return path, and null tells the caller that no file was
            // made.
            p_OutputType = string.Empty;
            return null;
        }
        #endregion
    }
}
