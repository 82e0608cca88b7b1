/*
 * Turns DataRow rows from report queries into model objects, one new object per row, and supplies
 * a handler that starts the CSV/zip export. No column name is written literally: each is fetched
 * at runtime from Reports.StringTable by a numeric key. Two read paths are used. FinQRCode and
 * Cancelinvoice go through typed BLLConverter getters that take the row and the column name.
 * InTaxCrBreakup, B2cDetails and getExchangemaster read the row's string indexer and pass the raw
 * value to bllBase converters. ExchangeMasterMapper and WorkerState hold no logic of their own, so
 * their public fields must be assigned before their methods are called.
 */
using System;
using System.ComponentModel;
using System.Data;
using AldeRia.Branch;
using Model;

namespace BLL
{
    public partial class BLLExciseTaxPayable : DosPrinting
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Builds a fresh FinQRCode from one row on every call, so callers never share an
            /// instance. Its signature, DataRow in and model out, fits a per-row conversion
            /// delegate. Each property is filled by a getter matched to its type, so changing a
            /// property's type also means switching its getter.
            /// </summary>
            internal FinQRCode MapFinQRCode(DataRow row)
            {
                var qrCode = new FinQRCode();
                // The numeric key selects the column name. Two properties that pass the same key
                // read the same column.
                qrCode.cBranchcode = BLLConverter.GetString(row, Reports.StringTable.Get(131593));
                qrCode.CTAXCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1059557));
                qrCode.CCANCELREASON = BLLConverter.GetString(row, Reports.StringTable.Get(1389713));
                qrCode.CCANCELREMARKS = BLLConverter.GetString(row, Reports.StringTable.Get(1389740));
                qrCode.CSUPPLYTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(1389769));
                qrCode.CDOCCATEGORY = BLLConverter.GetString(row, Reports.StringTable.Get(1389792));
                qrCode.CDOCTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(1389817));
                qrCode.CINVOICENUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(525255));
                // The three date fields all use GetDateTime. The other fields use the string,
                // double or Int32 getters.
                qrCode.DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026));
                qrCode.CREVCHGFLAG = BLLConverter.GetString(row, Reports.StringTable.Get(1389834));
                qrCode.CSUPPLIERGSTNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(1389857));
                qrCode.CSUPPLIERTRDNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1389894));
                qrCode.TBLFIRMCREATIONNAME = BLLConverter.GetString(row, Reports.StringTable.Get(1389927));
                qrCode.BRANCH_ADDRESS1 = BLLConverter.GetString(row, Reports.StringTable.Get(1389962));
                qrCode.BRANCH_ADDRESS2 = BLLConverter.GetString(row, Reports.StringTable.Get(1389993));
                qrCode.BRANCH_ADDRESS3 = BLLConverter.GetString(row, Reports.StringTable.Get(1390024));
                // The branch pincode is read as a double here, while the client PINCODE below is
                // read with GetInt32. The two pincode fields therefore have different types.
                qrCode.NBRANCH_PINCODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390055));
                qrCode.CSUPPLIERSTATECODE = BLLConverter.GetString(row, Reports.StringTable.Get(1390086));
                qrCode.CSUPPLIERPHONE = BLLConverter.GetString(row, Reports.StringTable.Get(1390123));
                qrCode.CSUPPLIEREMAIL = BLLConverter.GetString(row, Reports.StringTable.Get(1390152));
                qrCode.CCLIENTGSTNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(1215649));
                qrCode.CCUSTOMERTRADENAME = BLLConverter.GetString(row, Reports.StringTable.Get(1390181));
                // Key 31255 is also used for CCLIENTNAME in MapCancelInvoice, so both models take
                // the client name from a column of the same name.
                qrCode.CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255));
                qrCode.ADDRESS1 = BLLConverter.GetString(row, Reports.StringTable.Get(303471));
                qrCode.ADDRESS2 = BLLConverter.GetString(row, Reports.StringTable.Get(303540));
                qrCode.CCLIENTSTATE = BLLConverter.GetString(row, Reports.StringTable.Get(1041170));
                qrCode.PINCODE = BLLConverter.GetInt32(row, Reports.StringTable.Get(303497));
                qrCode.CCUSTOMERSTATECODE = BLLConverter.GetString(row, Reports.StringTable.Get(1390218));
                qrCode.CGSTPAYABLESTATE = BLLConverter.GetString(row, Reports.StringTable.Get(1390255));
                qrCode.NITEMSERIAL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390288));
                qrCode.ISSERVICE = BLLConverter.GetString(row, Reports.StringTable.Get(1390311));
                qrCode.CHSNCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1390330));
                qrCode.NTAXABLEAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1140712));
                qrCode.NTAXABLEAMOUNT1 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1140741));
                qrCode.NTAXABLEAMOUNT3 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390347));
                // The IGST, CGST and SGST percent keys are the same ones MapB2cDetails uses for
                // its percent fields. A change to one of these keys affects both models.
                qrCode.NIGSTPERCENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(829220));
                qrCode.NIGSTAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1140890));
                qrCode.NCGSTPERCENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(829170));
                qrCode.NCGSTAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1140844));
                qrCode.NSGSTPERCENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(829195));
                qrCode.NSGSTAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1140867));
                qrCode.NTOTALAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(217122));
                qrCode.NTAXABLEAMOUNT2 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390378));
                qrCode.NIGSTAMOUNT1 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390409));
                qrCode.NCGSTAMOUNT2 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390434));
                qrCode.NSGSTAMOUNT3 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390459));
                qrCode.NTOTALAMOUNT2 = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390484));
                qrCode.DTRANSACTIONDATE1 = BLLConverter.GetDateTime(row, Reports.StringTable.Get(1390511));
                qrCode.DTRANSACTIONDATE2 = BLLConverter.GetDateTime(row, Reports.StringTable.Get(1390546));
                qrCode.NRETURNPERIOD = BLLConverter.GetDouble(row, Reports.StringTable.Get(1390581));
                qrCode.cNameasPerpan = BLLConverter.GetString(row, Reports.StringTable.Get(1390608));
                return qrCode;
            }

            /// <summary>
            /// Builds one Cancelinvoice per row. The settlement, contract, invoice and
            /// institutional-marker values are read as 64-bit integers and the rest as strings.
            /// </summary>
            internal Cancelinvoice MapCancelInvoice(DataRow row)
            {
                var invoice = new Cancelinvoice();
                invoice.CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232));
                invoice.CCLIENTNAME = BLLConverter.GetString(row, Reports.StringTable.Get(31255));
                invoice.CEXCHCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204031));
                invoice.CBOOKTYPECODE = BLLConverter.GetString(row, Reports.StringTable.Get(204090));
                invoice.CBOOKTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(204071));
                // GetInt64 is used for the numeric identifiers, so these properties must stay
                // long-compatible.
                invoice.NSETTLEMENT = BLLConverter.GetInt64(row, Reports.StringTable.Get(286157));
                invoice.NCONTRACTNO = BLLConverter.GetInt64(row, Reports.StringTable.Get(1232583));
                invoice.NINVOICENUMBER = BLLConverter.GetInt64(row, Reports.StringTable.Get(539602));
                invoice.CSCRIPCODE = BLLConverter.GetString(row, Reports.StringTable.Get(204161));
                invoice.CSCRIPNAME = BLLConverter.GetString(row, Reports.StringTable.Get(204140));
                invoice.NINSTITUTIONALMARKER = BLLConverter.GetInt64(row, Reports.StringTable.Get(204551));
                invoice.CORDERNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(206114));
                return invoice;
            }

            /// <summary>
            /// Unlike the BLLConverter-based mappers, this reads each value through the DataRow
            /// string indexer. The indexer throws ArgumentException when the table has no column of
            /// that name, so every key looked up here must name an existing column. The raw cell
            /// value then goes to bllBase.DateTime, String or Double.
            /// </summary>
            internal InTaxCrBreakup MapInTaxCrBreakup(DataRow row)
            {
                var breakup = new InTaxCrBreakup();
                breakup.Jvdate = bllBase.DateTime(row[Reports.StringTable.Get(1390635)]);
                breakup.Jvnumber = bllBase.String(row[Reports.StringTable.Get(1390648)], true);
                breakup.AccountCode = bllBase.String(row[Reports.StringTable.Get(1390665)], true);
                breakup.AccountName = bllBase.String(row[Reports.StringTable.Get(719148)], true);
                breakup.cClientGstno = bllBase.String(row[Reports.StringTable.Get(1390688)], true);
                breakup.cClientState = bllBase.String(row[Reports.StringTable.Get(1390713)], true);
                breakup.cFirmGstno = bllBase.String(row[Reports.StringTable.Get(1390738)], true);
                breakup.cfirmstate = bllBase.String(row[Reports.StringTable.Get(1390759)], true);
                breakup.cDebitcode = bllBase.String(row[Reports.StringTable.Get(1390780)], true);
                breakup.cDebitname = bllBase.String(row[Reports.StringTable.Get(1390801)], true);
                breakup.nVOucheramt = bllBase.Double(row[Reports.StringTable.Get(1390822)]);
                breakup.nCgstamt = bllBase.Double(row[Reports.StringTable.Get(1390845)]);
                breakup.nSgstamt = bllBase.Double(row[Reports.StringTable.Get(1390862)]);
                breakup.nIgstamt = bllBase.Double(row[Reports.StringTable.Get(1390879)]);
                breakup.nUgstamt = bllBase.Double(row[Reports.StringTable.Get(1390896)]);
                breakup.cBrCode = bllBase.String(row[Reports.StringTable.Get(277374)], true);
                breakup.cBrName = bllBase.String(row[Reports.StringTable.Get(278900)], true);
                breakup.Cinvoicenumber = bllBase.String(row[Reports.StringTable.Get(1390913)], true);
                breakup.Dinvoicedate = bllBase.DateTime(row[Reports.StringTable.Get(1390942)]);
                return breakup;
            }

            /// <summary>
            /// Maps one row of brokerage, charge and GST figures into a new B2cDetails. The indexer
            /// is used as in MapInTaxCrBreakup, so every referenced column must exist. All values
            /// except the place of supply are converted with bllBase.Double.
            /// </summary>
            internal B2cDetails MapB2cDetails(DataRow row)
            {
                var details = new B2cDetails();
                details.CPLACEOFSUPPLY = bllBase.String(row[Reports.StringTable.Get(1390967)], true);
                details.NBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(10319)]);
                details.NEXCLBROKERAGE = bllBase.Double(row[Reports.StringTable.Get(1389684)]);
                details.NINCLCGST = bllBase.Double(row[Reports.StringTable.Get(1367588)]);
                details.NINCLSGST = bllBase.Double(row[Reports.StringTable.Get(1367607)]);
                details.NINCLIGST = bllBase.Double(row[Reports.StringTable.Get(1367626)]);
                details.NINCLUGST = bllBase.Double(row[Reports.StringTable.Get(1367645)]);
                details.NINCLSTAMP = bllBase.Double(row[Reports.StringTable.Get(1367339)]);
                details.NINCLOTHER = bllBase.Double(row[Reports.StringTable.Get(1203111)]);
                details.NINCLSTT = bllBase.Double(row[Reports.StringTable.Get(1367360)]);
                details.NNETBROK = bllBase.Double(row[Reports.StringTable.Get(525209)]);
                details.NPROFEE = bllBase.Double(row[Reports.StringTable.Get(1367527)]);
                details.NOTHERCHARGES = bllBase.Double(row[Reports.StringTable.Get(286371)]);
                details.NSTAXONOTHERS = bllBase.Double(row[Reports.StringTable.Get(1389529)]);
                details.NGSTAPPLICABLE = bllBase.Double(row[Reports.StringTable.Get(1390996)]);
                details.NCGSTPERCENT = bllBase.Double(row[Reports.StringTable.Get(829170)]);
                details.NSGSTPERCENT = bllBase.Double(row[Reports.StringTable.Get(829195)]);
                details.NIGSTPERCENT = bllBase.Double(row[Reports.StringTable.Get(829220)]);
                details.NUGSTPERCENT = bllBase.Double(row[Reports.StringTable.Get(829245)]);
                details.NCGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391025)]);
                details.NSGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391050)]);
                details.NIGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391075)]);
                details.NUGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391100)]);
                details.NCHGCGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391125)]);
                details.NCHGSGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391156)]);
                details.NCHGIGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391187)]);
                details.NCHGUGSTPAYABLE = bllBase.Double(row[Reports.StringTable.Get(1391218)]);
                return details;
            }
        }

        /// <summary>
        /// Maps exchange-master rows while tolerating tables that lack the code or operation
        /// column. It checks its own Table for the column before touching the row.
        /// </summary>
        private sealed class ExchangeMasterMapper
        {
            /// <summary>
            /// This must be set to the table the mapped rows belong to, and before
            /// MapExchangeMaster runs. A null Table throws on the Columns check. A different table
            /// could pass the Contains check while the row's indexer still throws.
            /// </summary>
            public DataTable Table;

            internal getExchangemaster MapExchangeMaster(DataRow row)
            {
                var exchange = new getExchangemaster();

                string codeColumn = Reports.StringTable.Get(198022);
                // Here ?? binds tighter than ?:, so the StringTable fallback (key 8730) applies
                // only when the column exists. If the column is missing, CODE becomes an empty
                // string. If the column exists but bllBase.String returns null, CODE gets the
                // fallback text. Otherwise CODE gets the converted cell value.
                exchange.CODE = Table.Columns.Contains(codeColumn)
                    ? bllBase.String(row[codeColumn], true) ?? Reports.StringTable.Get(8730)
                    : "";

                string operationColumn = Reports.StringTable.Get(132565);
                // Same three-way choice as CODE. A missing column gives an empty string, a null
                // conversion gives the key-8730 fallback, and anything else gives the cell value.
                exchange.OPERATION = Table.Columns.Contains(operationColumn)
                    ? bllBase.String(row[operationColumn], true) ?? Reports.StringTable.Get(8730)
                    : "";

                return exchange;
            }
        }

        /// <summary>
        /// Carries the owner, table and text that the export needs into an event handler. These
        /// must be set before the handler is raised, since OnDoWork reads them without checks.
        /// </summary>
        private sealed class WorkerState
        {
            public BLLExciseTaxPayable Owner;
            public DataTable Table;
            public string Text;

            /// <summary>
            /// The signature matches DoWorkEventHandler, so this can be attached to a
            /// BackgroundWorker's DoWork event. Whatever raises it decides which thread the export
            /// runs on.
            /// </summary>
            internal void OnDoWork(object sender, DoWorkEventArgs e)
            {
                // Delegates all work to the owning instance's ExportCsvZip with the stored table
                // and text. A null Owner would throw here.
                Owner.ExportCsvZip(Table, Text);
            }
        }

        private sealed partial class JvIncomeContext
        {
            /// <summary>
            /// Has no initializer, so it stays null until assigned. Code that reads it must set it
            /// first.
            /// </summary>
            public DataTable IncomeTable;
        }
    }
}
