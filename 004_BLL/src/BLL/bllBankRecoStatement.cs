/*
 * Builds bank reconciliation output for one bank code as of one date, starting from a five-table
 * DataSet returned by the data layer's Bankreco call. getDosBankreco turns that DataSet into a
 * file: when the file type is 2 it writes the DataSet as XML under a fresh GUID name; otherwise it
 * prints the tables through a ledger object. Either way it returns the zipped result. getBankreco
 * maps each of the five tables into a typed list through the Fill methods and packs the lists, in
 * table order, into one compressed container. getBankRecoClient packs the client code list and the
 * firm's financial-year list the same way. Each data-layer call is made with the user object given
 * to the constructor, and the tables are read by position, so index 0 to 4 must keep their
 * meaning.
 */
using System;
using System.Data;
using DAL;
using Model;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for the bank reconciliation screen and report; it holds no state
    /// beyond the current user.
    /// </summary>
    public class bllBankRecoStatement : BllDisposable
    {
        #region "Constructors"

        /// <summary>
        /// The user object is kept for every later data-layer call and for the company address
        /// lines used on the printed report.
        /// </summary>
        public bllBankRecoStatement(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #endregion "Constructors"

        #region Properties

        /// <summary>
        /// Set only by the constructor; each method passes it to a new data-layer object it creates
        /// and disposes within that method.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        #endregion Properties
        #region All Report/s

        /// <summary>
        /// Returns a zip of either an XML dump (tnFileType 2, with p_OutputType set to the GUID
        /// base name) or a printed ledger file (other types, with p_OutputType empty). It returns
        /// null when the DataSet is null or the first row of table 2 has no FinClose value.
        /// </summary>
        public clsZipFile getDosBankreco(string tcBankcode, string tcBankName, DateTime tdOpendate, int tnRecomade, string tcfilename, int tncopies, int tnFileType, string tcFirmname, bool gcSetupDate, bool gcSetupTime, string PreFinancialYear, out string p_OutputType)
        {
            DataSet dsBankReconciliation = null;
            // Operation 1 and work number 0 are the fixed selectors this report sends to Bankreco;
            // getBankreco sends the same pair.
            int lnOp = 1;
            int lnworkNumber = 0;
            string lcRet_workdate = string.Empty;
            string lcEntryType = "10962"; /* Bankreconciliation inclusive of outstanding adjustments. */
            // Both range bounds are the same opening date formatted as yyyy-MM-dd and wrapped in
            // DATE '...', so the query receives a one-day range as SQL date literals.
            string FromDateNew = "DATE '" + tdOpendate.ToString("yyyy-MM-dd") + "'";
            string ToDateNew = "DATE '" + tdOpendate.ToString("yyyy-MM-dd") + "'";

            using (DAL.dalBankRecoStatement dalBankRecoStatement = new DAL.dalBankRecoStatement(CurrUserObj))
            {
                // The last argument is the use-value-date flag, fixed at 0 here, whereas
                // getBankreco passes its caller's value through.
                dsBankReconciliation = dalBankRecoStatement.Bankreco(lnworkNumber, lnOp, lcRet_workdate, lcEntryType, tcBankcode, tdOpendate, tnRecomade, FromDateNew, ToDateNew, PreFinancialYear, 0);
            }
            if (tnFileType == 2)
            {
                if (dsBankReconciliation != null)
                {
                    // Table 2 carries the company-level row with FinClose. With no rows there,
                    // nothing can be reported, so this branch fails loudly instead of returning
                    // null.
                    if (dsBankReconciliation != null && dsBankReconciliation.Tables[2].Rows.Count == 0)
                    {
                        throw new Exception("Company details not found.....");
                    }

                    // A DBNull FinClose skips the export entirely and falls through to the null
                    // return at the end.
                    if (dsBankReconciliation.Tables[2].Rows[0]["FinClose"] != DBNull.Value)
                    {
                        string zipGuidFileName = "";
                        // A new GUID gives each request its own XML file name, so concurrent
                        // exports do not overwrite each other.
                        zipGuidFileName = System.Guid.NewGuid().ToString();

                        XmlFileWriter.DataSetToXml(dsBankReconciliation, zipGuidFileName);
                        // The caller gets the GUID base name so it can locate the XML content
                        // inside the zip.
                        p_OutputType = zipGuidFileName;

                        // The DataSet is released before zipping because the zip step works from
                        // the file name, not the in-memory tables.
                        DisposeDataSet(ref dsBankReconciliation);
                        return ServerZip.fnZipData(zipGuidFileName);
                    }
                }
            }
            else
            {
                if (dsBankReconciliation != null)
                {
                    if (dsBankReconciliation.Tables[2].Rows[0]["FinClose"] != DBNull.Value)
                    {
                        // Report format follows tnFileType: 0 gives PDF, 1 gives HTM, 3 gives EXC,
                        // and any other value except 2 gives an empty selector. The output name is
                        // "Bankreconciliation" when no file name is given; otherwise ".pdf" is
                        // appended, so "Jan" becomes "Jan.pdf" whatever the format.
                        DosBankreco.Ledger objLedger = new DosBankreco.Ledger(CurrUserObj)
                        {
                            gcFinancialyear = PreFinancialYear,
                            tdMarketdate = tdOpendate,
                            tcOutputfile = (tcfilename == "" ? "Bankreconciliation" : tcfilename + ".pdf"),
                            tcReportselect = (tnFileType == 0 ? "PDF" : (tnFileType == 1 ? "HTM" : (tnFileType == 3 ? "EXC" : ""))),
                            tnTotcopies = tncopies,
                            tcClientcode = tcBankcode,
                            tcClientName = tcBankName,
                            gcFirmname = tcFirmname,
                            gcCompanyAdd1 = (string.IsNullOrWhiteSpace(CurrUserObj.CompanyAddress1.Trim()) ? " " : CurrUserObj.CompanyAddress1.Trim()),
                            gcCompanyAdd2 = (string.IsNullOrWhiteSpace(CurrUserObj.CompanyAddress2.Trim()) ? " " : CurrUserObj.CompanyAddress2.Trim())
                        };


                        // DefaultView.ToTable hands the printer a fresh table per slot in view
                        // order, keeping the same five-table order that getBankreco maps.
                        objLedger.PrintBody(dsBankReconciliation.Tables[0].DefaultView.ToTable(),
                                            dsBankReconciliation.Tables[1].DefaultView.ToTable(),
                                            dsBankReconciliation.Tables[2].DefaultView.ToTable(),
                                            dsBankReconciliation.Tables[3].DefaultView.ToTable(),
                                            dsBankReconciliation.Tables[4].DefaultView.ToTable());

                        p_OutputType = string.Empty;
                        // The zip is built from the name the ledger object holds, which is the
                        // name set in the initializer above.
                        return ServerZip.fnZipData(objLedger.tcOutputfile);
                    }
                }
            }
            // Reached when the DataSet is null, when FinClose is DBNull, or when the type-2 branch
            // is skipped; both out value and result are empty.
            p_OutputType = string.Empty;
            return null;
        }

        #endregion All Report/s

        /// <summary>
        /// Returns a compressed container holding two lists: the client codes available to bank
        /// reconciliation first, then the firm's financial years. Any reader has to unpack them in
        /// that order.
        /// </summary>
        public clsZipFile getBankRecoClient(string PreFinancialYear)/* Client*/
        {
            // Operation 90 with the bank reco entry type and the codes-list entry type selects the
            // client codes for this screen; the other filters are passed empty.
            int Op = 90;
            int workNumber = 0;
            string name = string.Empty;
            string retworkdate = string.Empty;
            string TerminalCode = string.Empty;
            string BankRecoEntryType = "10962";
            string EntryType = "123708"; /* For Codes List in Bank Reco. */
            DataTable dtClientList = null;
            // This empty list is replaced by the mapper's result below; it only gives the variable
            // a non-null start.
            List<getClientlisttable> filldtClientlisttable = new List<getClientlisttable>();

            using (dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(CurrUserObj))
            {
                dtClientList = dalLDClassLibrary.getClientlisttable(Op, workNumber, name, retworkdate, EntryType, TerminalCode, BankRecoEntryType, PreFinancialYear);
            }

            List<ListContainer> filllistContainer = new List<ListContainer>();
            filldtClientlisttable = bllCommon.FillgetClientListTableSC(dtClientList);

            DataTable dtFinyearlist = null;
            using (dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(CurrUserObj))
            {
                // Financial years are fetched by the current user's firm number, independent of
                // the PreFinancialYear filter used for clients.
                dtFinyearlist = dalLDClassLibrary.getFinancialyearlist(CurrUserObj.FirmNumber);
            }
            List<GetSetupParameters> filldtFinyearlist = bllCommon.FillGetFinancialyear(dtFinyearlist);


            // Each list is serialised to bytes first, and the byte arrays are then gathered in
            // array order into the container list.
            filllistContainer = Compressor.AddCollection
            (
                                        new byte[][]
                                        {
                                         Compressor.ExeByte<List<getClientlisttable>>(filldtClientlisttable, ""),
                                         Compressor.ExeByte<List<GetSetupParameters>>(filldtFinyearlist, "")
                                     }
            );

            // The source lists are released only after ExeByte has turned them into bytes, so the
            // container no longer depends on them.
            DisposeGenericList(ref filldtClientlisttable);
            DisposeGenericList(ref filldtFinyearlist);
            return Compressor.Execute(filllistContainer);
        }
        #region Get BankReconsilation

        /// <summary>
        /// Returns the reconciliation tables as five typed lists packed in a compressed container,
        /// in the same order as the DataSet tables. tnUsevaluedate is forwarded unchanged to the
        /// data layer.
        /// </summary>
        public clsZipFile getBankreco(string tcBankcode, DateTime tdOpendate, int tnRecomade, string PreFinancialYear, int tnUsevaluedate)
        {
            DataSet dsBankReconciliation = null;
            int lnOp = 1;
            int lnworkNumber = 0;
            string lcRet_workdate = string.Empty;
            string lcEntryType = "10962"; /* Bankreconciliation inclusive of outstanding adjustments. */
            string FromDateNew = "DATE '" + tdOpendate.ToString("yyyy-MM-dd") + "'";
            string ToDateNew = "DATE '" + tdOpendate.ToString("yyyy-MM-dd") + "'";

            using (DAL.dalBankRecoStatement dalBankRecoStatement = new DAL.dalBankRecoStatement(CurrUserObj))
            {
                // Same call and same one-day DATE range as the report path, except that the
                // value-date flag comes from the caller.
                dsBankReconciliation = dalBankRecoStatement.Bankreco(lnworkNumber, lnOp, lcRet_workdate, lcEntryType, tcBankcode, tdOpendate, tnRecomade, FromDateNew, ToDateNew, PreFinancialYear, tnUsevaluedate);
            }


            List<getBankrecostatementSC1> fillGetBankrecostatementSC1 = new List<getBankrecostatementSC1>();
            // Tables 0 and 1 share one column layout of cash-book entries, table 2 holds FinClose,
            // and tables 3 and 4 share a statement-line layout.
            fillGetBankrecostatementSC1 = FillgetBankrecostatementSC1(dsBankReconciliation.Tables[0]);

            List<getBankrecostatementSC2> fillGetBankrecostatementSC2 = new List<getBankrecostatementSC2>();
            fillGetBankrecostatementSC2 = FillgetBankrecostatementSC2(dsBankReconciliation.Tables[1]);

            List<getBankrecostatementSC3> fillGetBankrecostatementSC3 = new List<getBankrecostatementSC3>();
            fillGetBankrecostatementSC3 = FillgetBankrecostatementSC3(dsBankReconciliation.Tables[2]);

            List<getBankrecostatementSC4> fillGetBankrecostatementSC4 = new List<getBankrecostatementSC4>();
            fillGetBankrecostatementSC4 = FillgetBankrecostatementSC4(dsBankReconciliation.Tables[3]);

            List<getBankrecostatementSC5> fillGetBankrecostatementSC5 = new List<getBankrecostatementSC5>();
            fillGetBankrecostatementSC5 = FillgetBankrecostatementSC5(dsBankReconciliation.Tables[4]);

            List<ListContainer> filllistContainer = new List<ListContainer>();
            // The byte array order SC1 to SC5 is the order the consumer reads back, so inserting
            // or reordering a list shifts every later slot.
            filllistContainer = Compressor.AddCollection
            (
                                    new byte[][]
                                   {
                                             Compressor.ExeByte<List<getBankrecostatementSC1>>(fillGetBankrecostatementSC1, ""),
                                             Compressor.ExeByte<List<getBankrecostatementSC2>>(fillGetBankrecostatementSC2, ""),
                                             Compressor.ExeByte<List<getBankrecostatementSC3>>(fillGetBankrecostatementSC3, ""),
                                             Compressor.ExeByte<List<getBankrecostatementSC4>>(fillGetBankrecostatementSC4, ""),
                                             Compressor.ExeByte<List<getBankrecostatementSC5>>(fillGetBankrecostatementSC5, "")
                                     }
            );

            // The lists are disposed after serialisation; the returned container relies only on
            // the serialised bytes.
            DisposeGenericList(ref fillGetBankrecostatementSC1);
            DisposeGenericList(ref fillGetBankrecostatementSC2);
            DisposeGenericList(ref fillGetBankrecostatementSC3);
            DisposeGenericList(ref fillGetBankrecostatementSC4);
            DisposeGenericList(ref fillGetBankrecostatementSC5);

            return Compressor.Execute(filllistContainer);
        }

        #region Fill Classes

        #region FillgetBankrecostatementSC1

        /// <summary>
        /// Maps table 0 one object per row, so an empty table gives an empty list. Any conversion
        /// error propagates to the caller, since the finally block does nothing.
        /// </summary>
        private List<getBankrecostatementSC1> FillgetBankrecostatementSC1(DataTable dtable)
        {
            List<getBankrecostatementSC1> modelgetBankrecostatementSC1 = null;


            try {
            
            modelgetBankrecostatementSC1 =
                    (from DataRow row in dtable.Rows
                     select new getBankrecostatementSC1
                     {
                         // DBDATE keeps the raw nullable date for sorting or comparison, while
                         // CBDATE is display text in dd/MM/yyyy, or empty when the string form of
                         // the column is empty.
                         DBDATE = BLLConverter.GetNullableDateTime(row, "Cbdate"),
                         CBDATE = (BLLConverter.String(row["Cbdate"], true) == "" ? "" : Convert.ToDateTime(row["Cbdate"]).ToString("dd/MM/yyyy")),
                         CBNUMBER = BLLConverter.String(row["CBNumber"], true),
                         CLIENTOCODE = BLLConverter.String(row["ClientoCode"], true),
                         CLIENTNAME = BLLConverter.String(row["ClientName"], true),
                         BRCODE = BLLConverter.String(row["brcode"], true),
                         FAMILY = BLLConverter.String(row["family"], true),
                         SUBFAMILY = BLLConverter.String(row["SubFamily"], true),
                         SUBCODE = BLLConverter.String(row["subcode"], true),
                         CTERMCODE = BLLConverter.String(row["cTermCode"], true),
                         DEALERCODE = BLLConverter.String(row["DealerCode"], true),
                         CINTRODUCERCODE = BLLConverter.String(row["cIntroducerCode"], true),
                         CTEAMLEADER = BLLConverter.String(row["cTeamleader"], true),
                         CRELATIONSHIPCODE = BLLConverter.String(row["cRelationshipCode"], true),
                         CHEQUE = BLLConverter.String(row["Cheque"], true),
                         VOUAMT = BLLConverter.Double(row["VouAmt"]),
                         RECPAY = BLLConverter.String(row["RECPAY"], true),
                         CBPOS = BLLConverter.String(row["CBPOS"], true),
                         DESC1 = BLLConverter.String(row["Desc1"], true),
                         CBDESC1 = BLLConverter.String(row["Desc2"], true),
                         CBDESC2 = BLLConverter.String(row["Desc3"], true),
                         CBDESC3 = BLLConverter.String(row["Desc4"], true),
                         CBDESC4 = BLLConverter.String(row["Desc5"], true),
                         CUTRNUMBER = BLLConverter.String(row["cutrnumber"], true),
                         NCASHBANKTYPE = dtable.Columns.Contains("ncashbanktype") ? BLLConverter.Double(row["ncashbanktype"]) : 0
                     }
                     ).ToList();

            }
            finally
            {

            }

            return modelgetBankrecostatementSC1;
        }

        #endregion FillgetBankrecostatementSC1

        #region FillgetBankrecostatementSC2

        /// <summary>
        /// Maps table 1 with the same field rules as table 0, including the shifted description
        /// columns and the optional ncashbanktype column.
        /// </summary>
        private List<getBankrecostatementSC2> FillgetBankrecostatementSC2(DataTable dtable)
        {
            List<getBankrecostatementSC2> modelgetBankrecostatementSC2 = null;


            try
            {

                modelgetBankrecostatementSC2 =
                        (from DataRow row in dtable.Rows
                         select new getBankrecostatementSC2
                         {
                             // The date column is looked up here as CBDATE rather than Cbdate;
                             // DataTable column lookup falls back to a case-insensitive match, so
                             // either spelling finds the same column.
                             DBDATE = BLLConverter.GetNullableDateTime(row, "CBDATE"),
                             CBDATE = (BLLConverter.String(row["CBDATE"], true) == "" ? "" : Convert.ToDateTime(row["CBDATE"]).ToString("dd/MM/yyyy")),
                             CBNUMBER = BLLConverter.String(row["CBNumber"], true),
                             CLIENTOCODE = BLLConverter.String(row["ClientoCode"], true),
                             CLIENTNAME = BLLConverter.String(row["ClientName"], true),
                             BRCODE = BLLConverter.String(row["brcode"], true),
                             FAMILY = BLLConverter.String(row["family"], true),
                             SUBFAMILY = BLLConverter.String(row["SubFamily"], true),
                             SUBCODE = BLLConverter.String(row["subcode"], true),
                             CTERMCODE = BLLConverter.String(row["cTermCode"], true),
                             DEALERCODE = BLLConverter.String(row["DealerCode"], true),
                             CINTRODUCERCODE = BLLConverter.String(row["cIntroducerCode"], true),
                             CTEAMLEADER = BLLConverter.String(row["cTeamleader"], true),
                             CRELATIONSHIPCODE = BLLConverter.String(row["cRelationshipCode"], true),
                             CHEQUE = BLLConverter.String(row["Cheque"], true),
                             VOUAMT = BLLConverter.Double(row["VouAmt"]),
                             RECPAY = BLLConverter.String(row["RECPAY"], true),
                             CBPOS = BLLConverter.String(row["CBPOS"], true),
                             DESC1 = BLLConverter.String(row["Desc1"], true),
                             CBDESC1 = BLLConverter.String(row["Desc2"], true),
                             CBDESC2 = BLLConverter.String(row["Desc3"], true),
                             CBDESC3 = BLLConverter.String(row["Desc4"], true),
                             CBDESC4 = BLLConverter.String(row["Desc5"], true),
                             CUTRNUMBER = BLLConverter.String(row["cutrnumber"], true),
                             NCASHBANKTYPE = dtable.Columns.Contains("ncashbanktype") ? BLLConverter.Double(row["ncashbanktype"]) : 0,
                         }
                     ).ToList();

            }
            finally
            {

            }

            return modelgetBankrecostatementSC2;
        }

        #endregion FillgetBankrecostatementSC2

        #region FillgetBankrecostatementSC3

        /// <summary>
        /// Produces one object per row of table 2, each holding only FinClose converted to double;
        /// the report path treats a DBNull FinClose in the first row as nothing to show.
        /// </summary>
        private List<getBankrecostatementSC3> FillgetBankrecostatementSC3(DataTable dtable)
        {
            List<getBankrecostatementSC3> modelgetBankrecostatementSC3 = null;


            try
            {

                modelgetBankrecostatementSC3 =
                        (from DataRow row in dtable.Rows
                         select new getBankrecostatementSC3
                         {
                             FINCLOSE = BLLConverter.Double(row["FinClose"])
                         }
                     ).ToList();

            }
            finally
            {

            }

            return modelgetBankrecostatementSC3;
        }

        #endregion FillgetBankrecostatementSC3

        #region FillgetBankrecostatementSC4

        /// <summary>
        /// Maps table 3 statement lines. Both trandate and cbvaluedate get a dd/MM/yyyy text form,
        /// or empty when the raw value reads as empty.
        /// </summary>
        private List<getBankrecostatementSC4> FillgetBankrecostatementSC4(DataTable dtable)
        {
            List<getBankrecostatementSC4> modelgetBankrecostatementSC4 = null;


            try
            {

                modelgetBankrecostatementSC4 =
                        (from DataRow row in dtable.Rows
                         select new getBankrecostatementSC4
                         {
                             TRANDATE = BLLConverter.GetNullableDateTime(row, "trandate"),
                             DTRANDATE = (BLLConverter.String(row["trandate"], true) == "" ? "" : Convert.ToDateTime(row["trandate"]).ToString("dd/MM/yyyy")),
                             CPARTICULARS = BLLConverter.String(row["Particulars"], true),
                             CCHEQUENO = BLLConverter.String(row["ChequeNo"], true),
                             NENTRYNUMBER = BLLConverter.Int64(row["entrynumber"]),
                             NDEBITAMOUNT = BLLConverter.Double(row["DebitAmount"]),
                             CDEPOSITBRANCH = BLLConverter.String(row["DepositBranch"], true),
                             DVALUEDATE = (BLLConverter.String(row["cbvaluedate"], true) == "" ? "" : Convert.ToDateTime(row["cbvaluedate"]).ToString("dd/MM/yyyy")),
                             NCREDITAMOUNT = BLLConverter.Double(row["CreditAmount"]),
                             VALUEDATE = BLLConverter.DateTime(row["cbvaluedate"]),
                             CUTRNUMBER = BLLConverter.String(row["cutrnumber"], true),
                         }
                     ).ToList();

            }
            finally
            {

            }

            return modelgetBankrecostatementSC4;
        }

        #endregion FillgetBankrecostatementSC4

        #region FillgetBankrecostatementSC5

        /// <summary>
        /// Maps table 4 with the same columns as table 3, so both statement-line sections share one
        /// display format.
        /// </summary>
        private List<getBankrecostatementSC5> FillgetBankrecostatementSC5(DataTable dtable)
        {
            List<getBankrecostatementSC5> modelgetBankrecostatementSC5 = null;


            try
            {

                modelgetBankrecostatementSC5 =
                        (from DataRow row in dtable.Rows
                         select new getBankrecostatementSC5
                         {
                             TRANDATE = BLLConverter.GetNullableDateTime(row, "trandate"),
                             DTRANDATE = (BLLConverter.String(row["trandate"], true) == "" ? "" : Convert.ToDateTime(row["trandate"]).ToString("dd/MM/yyyy")),
                             CPARTICULARS = BLLConverter.String(row["Particulars"], true),
                             CCHEQUENO = BLLConverter.String(row["ChequeNo"], true),
                             NENTRYNUMBER = BLLConverter.Int64(row["entrynumber"]),
                             NDEBITAMOUNT = BLLConverter.Double(row["DebitAmount"]),
                             CDEPOSITBRANCH = BLLConverter.String(row["DepositBranch"], true),
                             DVALUEDATE = (BLLConverter.String(row["cbvaluedate"], true) == "" ? "" : Convert.ToDateTime(row["cbvaluedate"]).ToString("dd/MM/yyyy")),
                             NCREDITAMOUNT = BLLConverter.Double(row["CreditAmount"]),
                             CUTRNUMBER = BLLConverter.String(row["cutrnumber"], true),
                             VALUEDATE = BLLConverter.GetNullableDateTime(row, "cbvaluedate")
                         }
                     ).ToList();

            }
            finally
            {

            }

            return modelgetBankrecostatementSC5;
        }

        #endregion FillgetBankrecostatementSC5

        #endregion Fill Classes

        #endregion Get BankReconsilation

    }
}
