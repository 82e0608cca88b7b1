/*
 * Fetches client lists, delivery and demat share details and settlement dates through a per-call
 * dalGlobalDeliveryShares, and maps the returned DataTables into typed lists. The mapped lists are
 * then either packed into a clsZipFile by Compressor or, for the print path, handed to
 * GlobalDeliveryDosPrint.Ledger, whose output file is zipped by ServerZip. The only state the
 * methods share is the user captured by the constructor; every data-fetching method builds its DAL
 * object from that user and disposes it in a finally block. FillDelSharesDemat is the common
 * mapper for both the compressed demat result and the printed file.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;
using BLL.DosReports.QweryData.ClientWiseDetails.GlobalReports;


namespace BLL
{
    /// <summary>
    /// Business layer over dalGlobalDeliveryShares; each method opens and releases its own DAL
    /// instance, so instances of this class hold no connection between calls.
    /// </summary>
    public class bllGlobalDeliveryShares : BllDisposable
    {
        /// <summary>
        /// The user passed here is handed to every dalGlobalDeliveryShares and to the Ledger
        /// printer, and supplies the financial year and company name printed on files.
        /// </summary>
        public bllGlobalDeliveryShares(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Passes the filter arguments unchanged to the DAL, maps the rows with FillAccounts and
        /// compresses the list. The result is fully built before the finally block releases the
        /// table.
        /// </summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            dalGlobalDeliveryShares dalobj = new dalGlobalDeliveryShares(CurrUserObj);
            try
            {
                dt = dalobj.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
                return Compressor.Execute(FillAccounts(dt), true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike. Because the return expression has already
                // produced the clsZipFile, disposing the DAL object and the source table here
                // cannot affect the result.
                dalobj.Dispose();
                dalobj = null;
                DisposeDataTable(ref dt);
            }
        }

        /// <summary>
        /// Turns each row into a getClientlisttable and returns null when the table is null. Every
        /// field is guarded by Columns.Contains, so a query that omits a column yields an empty
        /// string or 0 instead of throwing. This lets one mapper serve result sets with different
        /// column layouts.
        /// </summary>
        public List<getClientlisttable> FillAccounts(System.Data.DataTable vDataTable)
        {
            List<getClientlisttable> lstTable = null;

            try
            {
                // OOWNCODE takes CCLIENTCODE if present, otherwise CSUBCODE, otherwise empty.
                // FIBSACCT falls back to CSUBCODE the same way. CODE repeats the BRCODE value.
                // RECORDNUMBER is the row's zero-based position plus one, so the third row gets 3.
                if (vDataTable != null) lstTable = vDataTable.Rows.Cast<System.Data.DataRow>().Select(x =>
                                             new getClientlisttable()
                                             {
                                                 OOWNCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? StringWithoutTrim(x["CCLIENTCODE"]) : vDataTable.Columns.Contains("CSUBCODE") ? StringWithoutTrim(x["CSUBCODE"]) : string.Empty,
                                                 FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? StringWithoutTrim(x["FIBSACCT"]) : vDataTable.Columns.Contains("CSUBCODE") ? StringWithoutTrim(x["CSUBCODE"]) : string.Empty,
                                                 BRCODE = vDataTable.Columns.Contains("BRCODE") ? String(x["BRCODE"]) : "",
                                                 CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? String(x["CTERMCODE"]) : "",
                                                 FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? String(x["FIBSTYPE"]) : "",
                                                 CODE = vDataTable.Columns.Contains("BRCODE") ? String(x["BRCODE"]) : "",
                                                 FAMILY = vDataTable.Columns.Contains("FAMILY") ? String(x["FAMILY"]) : "",
                                                 SUBCODE = vDataTable.Columns.Contains("SUBCODE") ? String(x["SUBCODE"]) : "",
                                                 GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? String(x["GROUPCODE"]) : "",
                                                 SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? String(x["SUBFAMILY"]) : "",
                                                 CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? String(x["CINTRODUCERCODE"]) : "",
                                                 CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? String(x["CRELATIONSHIPCODE"]) : "",
                                                 DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? String(x["DEALERCODE"]) : "",
                                                 TOTALRECORDS = vDataTable.Columns.Contains("TOTALRECORDS") ? Int64(x["TOTALRECORDS"]) : 0,
                                                 TOMailAddress = vDataTable.Columns.Contains("TOMAILADDRESS") ? String(x["TOMAILADDRESS"]) : "",
                                                 CCMailAddress = vDataTable.Columns.Contains("CCMAILADDRESS") ? String(x["CCMAILADDRESS"]) : "",
                                                 BCCMailAddress = vDataTable.Columns.Contains("BCCMAILADDRESS") ? String(x["BCCMAILADDRESS"]) : "",
                                                 RECORDNUMBER = vDataTable.Rows.IndexOf(x) + 1
                                             }).ToList();
            }
            finally
            {
            }
            // Null only when the input table was null; an empty table gives an empty list.
            return lstTable;
        }

        /// <summary>
        /// Runs the same DAL query as getDelSharesDemat but returns the raw DataTable. For that
        /// reason the table is not disposed here, and the caller owns it.
        /// </summary>
        public System.Data.DataTable getDelSharesDematdt(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmfilter, string tcProductFilter, DateTime tdMarketdate)
        {
            List<ListContainer> listobj = new List<ListContainer>();
            System.Data.DataTable dt = new System.Data.DataTable();

            dalGlobalDeliveryShares dalobj = new dalGlobalDeliveryShares(CurrUserObj);
            try
            {
                dt = dalobj.getDelShareDematDtls(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcClientfilter, tcScripfilter, tcFirmfilter, tcProductFilter, tdMarketdate);

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only the DAL object is released; the returned table must stay usable by the
                // caller.
                dalobj.Dispose();
                dalobj = null;
            }
        }

        /// <summary>
        /// Same query as getDelSharesDematdt, but the rows are mapped to
        /// NotionalProfitLossDerEntity, serialized to bytes, wrapped in a container list and then
        /// compressed into a clsZipFile.
        /// </summary>
        public clsZipFile getDelSharesDemat(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmfilter, string tcProductFilter, DateTime tdMarketdate)
        {
            List<ListContainer> listobj = new List<ListContainer>();
            System.Data.DataTable dt = new System.Data.DataTable();

            dalGlobalDeliveryShares dalobj = new dalGlobalDeliveryShares(CurrUserObj);
            try
            {
                dt = dalobj.getDelShareDematDtls(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcClientfilter, tcScripfilter, tcFirmfilter, tcProductFilter, tdMarketdate);

                List<NotionalProfitLossDerEntity> list = FillDelSharesDemat(dt);

                // ExeByte turns the entity list into a byte form and AddCollection wraps it in the
                // ListContainer list that Compressor.Execute takes.
                listobj = Compressor.AddCollection(Compressor.ExeByte(list));
                return Compressor.Execute(listobj, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
                // The table and container list are released only after Execute has produced the
                // return value.
                DisposeDataTable(ref dt);
                DisposeGenericList(ref listobj);
            }
        }

        /// <summary>
        /// Maps demat and delivery rows to NotionalProfitLossDerEntity and returns null for a null
        /// table. It is shared by getDelSharesDemat and getGlobalSharesDosFile. As in FillAccounts,
        /// each column is optional and defaults to an empty string or 0 when absent.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillDelSharesDemat(System.Data.DataTable dt)
        {
            List<NotionalProfitLossDerEntity> vList = null;

            if (dt != null)
            {
                // Default DateTime used whenever DTRANSACTIONDATE is missing or holds the value
                // that Constants.DATEZERO converts to. Both cases therefore give the same
                // TransactionDate, which callers can test against default(DateTime).
                DateTime vData = new DateTime();
                vList = dt.Rows.Cast<System.Data.DataRow>().Select(x =>
                    new NotionalProfitLossDerEntity
                    {
                        ClientCode = dt.Columns.Contains("CCLIENTCODE") ? StringWithoutTrim(x["CCLIENTCODE"]) : "",
                        ScripCode = dt.Columns.Contains("CSCRIPCODE") ? StringWithoutTrim(x["CSCRIPCODE"]) : "",
                        ExchangeName = dt.Columns.Contains("CEXCHANGECODE") ? String(x["CEXCHANGECODE"]) : "",
                        BookType = dt.Columns.Contains("CBOOKTYPECODE") ? String(x["CBOOKTYPECODE"]) : "",
                        Settlement = dt.Columns.Contains("NSETTLEMENT") ? Int32(x["NSETTLEMENT"]) : 0,
                        ScripName = dt.Columns.Contains("CSCRIPNAME") ? String(x["CSCRIPNAME"]) : "",
                        TransactionDate = dt.Columns.Contains("DTRANSACTIONDATE") ? (DateTime(x["DTRANSACTIONDATE"]) == Convert.ToDateTime(Constants.DATEZERO) ? vData : DateTime(x["DTRANSACTIONDATE"])) : vData,
                        ISINCode = dt.Columns.Contains("CISINCODE") ? String(x["CISINCODE"]) : "",
                        ClientName = dt.Columns.Contains("CNAME1") ? String(x["CNAME1"]) : "",
                        Family = dt.Columns.Contains("CFAMILY") ? String(x["CFAMILY"]) : "",
                        BrCode = dt.Columns.Contains("CBRANCHCODE") ? String(x["CBRANCHCODE"]) : "",
                        SubFamily = dt.Columns.Contains("CSUBFAMILY") ? String(x["CSUBFAMILY"]) : "",
                        DealerCode = dt.Columns.Contains("CDEALERCODE") ? String(x["CDEALERCODE"]) : "",
                        TeamLeader = dt.Columns.Contains("CTRADERCODE") ? String(x["CTRADERCODE"]) : "",
                        IntroCode = dt.Columns.Contains("CINTRODUCERCODE") ? String(x["CINTRODUCERCODE"]) : "",
                        RelationCode = dt.Columns.Contains("CRELATIONSHIPCODE") ? String(x["CRELATIONSHIPCODE"]) : "",
                        LASClient = dt.Columns.Contains("CLASCLIENTCODE") ? String(x["CLASCLIENTCODE"]) : "",
                        Mobile = dt.Columns.Contains("CMOBILE") ? String(x["CMOBILE"]) : "",
                        SendSMS = dt.Columns.Contains("CSENDSMS") ? String(x["CSENDSMS"]) : "",
                        Indicator = dt.Columns.Contains("CINDICATOR") ? String(x["CINDICATOR"]) : "",
                        Value = dt.Columns.Contains("NVALUE") ? Double(x["NVALUE"]) : 0,
                        STDNo = dt.Columns.Contains("CSTDCODE") ? String(x["CSTDCODE"]) : "",
                        Tel1 = dt.Columns.Contains("CTELEPHONE1") ? String(x["CTELEPHONE1"]) : "",
                        Tel2 = dt.Columns.Contains("CTELEPHONE2") ? String(x["CTELEPHONE2"]) : "",
                        City = dt.Columns.Contains("CRESIDENTIALCITY") ? String(x["CRESIDENTIALCITY"]) : "",
                        State = dt.Columns.Contains("CRESIDENTIALSTATE") ? String(x["CRESIDENTIALSTATE"]) : "",
                        DelQty = dt.Columns.Contains("NDELIVERYQTY") ? Double(x["NDELIVERYQTY"]) : 0,
                        DelValue = dt.Columns.Contains("NDELIVERYVALUE") ? Double(x["NDELIVERYVALUE"]) : 0,
                        BuySell = dt.Columns.Contains("CBUYSELL") ? String(x["CBUYSELL"]) : "",
                        ProductCode = dt.Columns.Contains("NPRODUCTCODE") ? Int32(x["NPRODUCTCODE"]) : 0,
                        PInward = dt.Columns.Contains("PINWARD") ? Double(x["PINWARD"]) : 0,
                        DInward = dt.Columns.Contains("DINWARD") ? Double(x["DINWARD"]) : 0,
                        TotalInward = dt.Columns.Contains("TOTALINWARD") ? Double(x["TOTALINWARD"]) : 0,
                        ActInward = dt.Columns.Contains("ACTINWARD") ? Double(x["ACTINWARD"]) : 0,
                        POutward = dt.Columns.Contains("POUTWARD") ? Double(x["POUTWARD"]) : 0,
                        DOutward = dt.Columns.Contains("DOUTWARD") ? Double(x["DOUTWARD"]) : 0,
                        TotalOutward = dt.Columns.Contains("TOTALOUTWARD") ? Double(x["TOTALOUTWARD"]) : 0,
                        ActOutward = dt.Columns.Contains("ACTOUTWARD") ? Double(x["ACTOUTWARD"]) : 0,
                        Mismatch = dt.Columns.Contains("NMISMATCHQTY") ? Double(x["NMISMATCHQTY"]) : 0,
                        PowerofAttorny = dt.Columns.Contains("NPOA") ? String(x["NPOA"]) : "",
                        SMSMessage = dt.Columns.Contains("CMESSAGE") ? String(x["CMESSAGE"]) : "",
                        cNsesymbol = dt.Columns.Contains("CNSESYMBOL") ? String(x["CNSESYMBOL"]) : "",
                        cNseseries = dt.Columns.Contains("CNSESERIES") ? String(x["CNSESERIES"]) : "",
                        cBsecode = dt.Columns.Contains("CBSECODE") ? String(x["CBSECODE"]) : ""
                    }).ToList();
            }
            // Null when dt was null, otherwise one entity per row, in row order.
            return vList;
        }

        /// <summary>
        /// Builds a printable CSV for one client, family or scrip and returns it zipped. ClientCode
        /// carries a client code or a scrip code depending on FormType, and is forwarded to the
        /// matching Ledger print method.
        /// </summary>
        public clsZipFile getGlobalSharesDosFile(string ClientCode, int tnAngleSelection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmfilter, Model.UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria, string tcProductFilter)
        {
            List<NotionalProfitLossDerEntity> list = new List<NotionalProfitLossDerEntity>();
            System.Data.DataTable dt = new System.Data.DataTable();

            string pcClientcode = string.Empty;
            string pcScripcode = string.Empty;
            int pnBegpos = 0;

            dalGlobalDeliveryShares dalobj = new dalGlobalDeliveryShares(CurrUserObj);

            try
            {
                if(objUltimateStatusDeliveryCriteria.FormType == FormTypeName.C) pcClientcode = ClientCode;
                else if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.S) pcScripcode = ClientCode;
                // The market date is taken from the server clock at call time, not from the caller
                // as in getDelSharesDemat. Repeated calls can therefore query different dates.
                dt = dalobj.getDelShareDematDtls(tnAngleSelection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcClientfilter, tcScripfilter, tcFirmfilter, tcProductFilter, System.DateTime.Now);

                list = FillDelSharesDemat(dt);

                GlobalDeliveryDosPrint.Ledger objLedger = new GlobalDeliveryDosPrint.Ledger(CurrUserObj);
                // The suffix is appended with no separator. A FileName of "OUT." gives "OUT.CSV",
                // while "OUT" gives "OUTCSV". This path is both where the Ledger writes and what
                // is zipped below.
                objLedger.tcOutputfile = objUltimateStatusDeliveryCriteria.FileName + "CSV";
                objLedger.tnTotcopies = objUltimateStatusDeliveryCriteria.NoOfCopies;
                objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                objLedger.gcFirmname = CurrUserObj.CompanyName;
                objLedger.tdStartdate = objUltimateStatusDeliveryCriteria.POADate;
                // The operation criterion reaches the Ledger as its string form.
                objLedger.tcTransactioncode = objUltimateStatusDeliveryCriteria.OpCriteria.ToString();

                // Only the exact string "FULL" selects the full report. Any other value, including
                // "full" or null, prints "SUMMARY".
                if (objUltimateStatusDeliveryCriteria.ReportType == "FULL") objLedger.tcReportselect = objUltimateStatusDeliveryCriteria.ReportType;
                else objLedger.tcReportselect = "SUMMARY";

                // Form types C and F both print grouped by client, and S prints grouped by scrip.
                // Any other form type prints nothing, yet the method still goes on to zip the
                // output path.
                if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.C || objUltimateStatusDeliveryCriteria.FormType== FormTypeName.F) objLedger.PrintBodyByClient(list, objUltimateStatusDeliveryCriteria, ClientCode);

                else if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.S) objLedger.PrintBodyByScrip(list, objUltimateStatusDeliveryCriteria, ClientCode);
                // Must run after the print call, since it zips whatever the Ledger has written to
                // tcOutputfile.
                return ServerZip.fnZipData(objLedger.tcOutputfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
            }
        }

        /// <summary>
        /// Fetches settlement start and end dates for one exchange, book type and settlement
        /// number. Only the first table of the DataSet is mapped, then compressed. A DataSet with
        /// no tables makes Tables[0] throw, and the exception propagates after the DAL object is
        /// disposed.
        /// </summary>
        public clsZipFile getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
        {
            dalGlobalDeliveryShares dalobj = new dalGlobalDeliveryShares(CurrUserObj);
            try
            {
                DataSet ds = dalobj.getSettleDate(tcExchange, tcBooktype, tnSettlement);
                List<SettleDateSc> vlist = getsettledate(ds.Tables[0]);

                return Compressor.Execute(vlist, true, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
            }
        }

        /// <summary>
        /// Unlike the other mappers, it does not check Columns.Contains. A table lacking
        /// DSTARTDATE, DENDDATE or CBOOKTYPECODE makes the row indexer throw, and a null table
        /// throws rather than returning null.
        /// </summary>
        List<SettleDateSc> getsettledate(System.Data.DataTable vDataTable)
        {
            List<SettleDateSc> lstDataTable = null;
            try
            {
                lstDataTable = vDataTable.Rows.Cast<System.Data.DataRow>().Select(x =>
                                             new SettleDateSc()
                                             {
                                                 DSTARTDATE = DateTime(x["DSTARTDATE"]),
                                                 DENDDATE = DateTime(x["DENDDATE"]),
                                                 CBOOKTYPECODE = String(x["CBOOKTYPECODE"])
                                             }).ToList();
            }
            finally { }
            // One SettleDateSc per row, so an empty result table gives an empty list.
            return lstDataTable;
        }
    }
}
