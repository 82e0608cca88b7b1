/*
 * Every public method here runs one audit export: it logs the request to history, fetches rows for
 * a date range and an optional account code, maps each row to a model object, and returns the
 * lists as one compressed package. The getAudit* methods all follow the same steps. First they
 * build a parameter text and set OptionCode, OptionDetail and OptionId, then call OptionHistory.
 * Next they create a new data access object in auditDataAccess and run the query, then map rows
 * with the matching _Fill* method. Finally they pass the ExeByte output of each list to
 * Compressor.AddCollection and Compressor.Execute. The option fields and auditDataAccess are
 * shared instance state that each call overwrites, so calls on one instance run one after another.
 * A finally block always calls ReleaseResources and disposes the table or data set and the lists,
 * whether the export succeeds or fails.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Builds one compressed package of terminal broker rows for the date range. The audit
        /// request is logged before any data is read, so a failing query still leaves a history
        /// entry.
        /// </summary>
        public Model.clsZipFile getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            // Declared outside the try block and set to null so the finally block can reach it. If
            // OptionHistory or the query throws, the dispose helper gets this variable still
            // holding null.
            System.Data.DataTable dtTerminalBrok = null;
            // Stays null until _FillAuditTerminalDtls returns. Because that method builds the list
            // with ToList in one step, a row that fails to map leaves this variable null, not
            // half-filled.
            List<Model.AuditJobbingSC> lstTerminalBrok = null;
            // The try block covers history logging, the query, mapping and compression. A failure
            // at any of these four steps goes through the catch block to the caller, and the
            // finally block runs in every case.
            try
            {
                // This is the container shape that Compressor.Execute takes. It is declared inside
                // try, so the finally block never sees it and does not dispose it, unlike the
                // table and the list declared above.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();

                // Text stored with the history entry. Convert.ToString on a DateTime follows the
                // current thread culture, so the same dates can read differently on another
                // server. A null, empty or whitespace-only account code is written as ALL.
                // Example: DateFrom=<start> DateTo=<end> AccountCode=ALL.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // OptionCode, OptionDetail and OptionId are instance state that OptionHistory
                // reads on the next line. They must be set before that call, and each method
                // overwrites them.
                this.OptionCode = "Audit";
                // The history text is a fixed label followed by the parameter text. With a blank
                // account code it ends in "AccountCode=ALL". Together with OptionId, the label
                // tells this export apart from the others in the history.
                this.OptionDetail = "Audit Terminal Broker Details Calling. " + cParameters;
                // Each audit method logs under its own fixed option id: 2598 here, then 2600,
                // 2601, 2602, 2603, 2605 and 2606 in the methods below.
                this.OptionId = 2598;
                // This call runs before the data access object is created. If it throws, no data
                // is fetched and the finally block still runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // A new data access object is created on every call and kept in the instance
                // field. ReleaseResources in the finally block runs after it has been used.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // The account/operator flag and the account code are passed through unchanged, so
                // the data layer decides how a blank account code is treated.
                dtTerminalBrok = auditDataAccess.getAuditTerminalBrok(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
                // Mapping happens before compression. A column that is missing, or a type that
                // does not match, throws here and nothing is compressed.
                lstTerminalBrok = this._FillAuditTerminalDtls(dtTerminalBrok);

                // Adds the serialized list as the only collection in the package. The order of
                // collections passed to AddCollection is the order a reader has to expect.
                lstcontainer = Compressor.AddCollection(lstTerminalBrok.ExeByte(""));
                // The package is built and returned before the finally block disposes the table
                // and the list.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Rethrows to the caller. Cleanup is left to the finally block.
                throw ex;
            }
            finally
            {
                // Always runs, whether the method succeeds or throws. The three cleanup steps each
                // take a ref to a local that may still be null if an earlier step failed.
                ReleaseResources();
                // Passed by ref so the helper can act on the local variable itself.
                DisposeDataTable(ref dtTerminalBrok);
                // Runs last in the finally block. The table and the list were both built by this
                // call and are not returned. Only the compressed package leaves the method, so
                // releasing them here does not affect what the caller receives.
                DisposeGenericList(ref lstTerminalBrok);
            }
        }

        /// <summary>
        /// Maps each row of the terminal broker table to one object, keeping row order. An empty
        /// table gives an empty list, not null. A null table throws.
        /// </summary>
        public List<Model.AuditJobbingSC> _FillAuditTerminalDtls(DataTable vDataTable)
        {
            // The query runs at once because of ToList. Any error in any row stops the whole
            // mapping, and no partial list is returned.
            List<Model.AuditJobbingSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                       select new Model.AuditJobbingSC()
                                                       {
                                                           // Field<T> throws when the column name is not in the
                                                           // table. For value types such as int, decimal and
                                                           // DateTime it also throws when the cell holds
                                                           // DBNull, so those columns must never be null in the
                                                           // source. For string columns a null cell becomes
                                                           // null.
                                                           Tname = row.Field<string>("TName"),
                                                           Tcpfname = row.Field<string>("TCPFName"),
                                                           Tbrokname = row.Field<string>("TBrokName"),
                                                           Tbrokaddress = row.Field<string>("TBrokAddress"),
                                                           Tbrokstate = row.Field<string>("TBrokState"),
                                                           Tbrokpinno = row.Field<string>("TBrokPinNo"),
                                                           Tbrokpanno = row.Field<string>("TBrokPANNo"),
                                                           Tbrokoffphone = row.Field<string>("TBrokOffPhone"),
                                                           Tbrokresphone = row.Field<string>("TBrokResPhone"),
                                                           Tbrokfaxno = row.Field<string>("TBrokFaxNo"),
                                                           Tbrokmail = row.Field<string>("TBrokMail"),
                                                           Tot = row.Field<int>("TOT"),
                                                           Ngst = row.Field<int>("NGst"),
                                                           Ldamtflag = row.Field<int>("LDAmtFlag"),
                                                           Himpch = row.Field<decimal>("HIMPCh"),
                                                           Hgstpercent = row.Field<decimal>("HGSTPercent"),
                                                           Hservtax = row.Field<decimal>("HServTax")
                                                       }).ToList();
            // Returns a new list on every call. The caller owns it and disposes it in its finally
            // block.
            return lstSTerminal;
        }

        /// <summary>
        /// Builds one package from two result sets: the state lookup and the stamp duty slabs. Both
        /// are fetched in a single data call.
        /// </summary>
        public Model.clsZipFile getAuditStateDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            // A data set is used here because the data layer returns two tables.
            DataSet dsStateDtls = null;
            // Filled from table 0 of the data set. It stays null if the query throws, or if the
            // data set has no tables.
            List<Model.AuditStateLookupSC> lstAuditState = null;
            // Filled only after the state lookup list has been mapped. If table 0 fails to map,
            // this list is never built and the finally block disposes a null reference.
            List<Model.AuditStateStampDutySC> lastAuditStateStamp = null;
            // As in the other exports, the try block spans the history call, the single query,
            // both mappings and compression. A failure in either mapping stops the whole export.
            try
            {
                // Builds the same parameter text as every other method here. An account code of
                // null, "" or "   " gives AccountCode=ALL. Any other value, even one with spaces
                // around it, is written exactly as passed.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // Every method here sets the same option code. Entries are told apart by OptionId
                // and by the label at the start of OptionDetail.
                this.OptionCode = "Audit";
                // The detail text is the state label plus the parameter text built above, so the
                // history shows which dates and which account were asked for.
                this.OptionDetail = "Audit State Details Calling. " + cParameters;
                // Fixed id for the state export. The terminal broker export uses 2598 and the
                // beneficiary export uses 2601, so each history entry can be traced to one method.
                this.OptionId = 2600;
                // Logs the request before any state data is read. The six arguments after the
                // option fields are the same constants in every method here, so only the code,
                // detail and id change from call to call.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // The result of AddCollection replaces this empty container before use. Only the
                // container that holds the two collections reaches Compressor.Execute.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();
                // Replaces whatever data access object an earlier call left in the shared field.
                // The object is built with CurrUserObj, so the query runs for the current user.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // The data set must hold at least two tables. Table 0 is read as the state lookup
                // and table 1 as the stamp duty slabs, so their order is fixed by the data layer.
                dsStateDtls = auditDataAccess.getAuditStateDtls(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                // Reading table 0 by index throws if the data set is empty.
                lstAuditState = this._FillAuditStateDtls(dsStateDtls.Tables[0]);
                // Reading table 1 by index throws if only one table comes back.
                lastAuditStateStamp = this._FillAuditStateStamp(dsStateDtls.Tables[1]);
                // The states go first and the stamp duty slabs second. A reader of the package
                // depends on this order to tell the two collections apart.
                lstcontainer = Compressor.AddCollection(lstAuditState.ExeByte(""), lastAuditStateStamp.ExeByte(""));
                // Returns the two-collection package. The finally block runs after this expression
                // is evaluated, so the data set and both lists are disposed only once the package
                // exists.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the exception up to the caller, so no package is returned. The finally
                // block still cleans up the data set and both lists.
                throw ex;
            }
            finally
            {
                // Runs whether the method succeeds or throws. The data set and both lists are
                // released even if only some of them were filled.
                ReleaseResources();
                // Disposes the data set that holds both tables handed to the mappers. By this
                // point the mapped lists no longer depend on it, because Field<T> copied every
                // value out when the lists were built.
                DisposeDataSet(ref dsStateDtls);
                // Disposes the state list. It may be null if the export failed before table 0 was
                // mapped.
                DisposeGenericList(ref lstAuditState);
                // Disposes the stamp duty list last. It is null whenever the export stopped before
                // table 1 was mapped.
                DisposeGenericList(ref lastAuditStateStamp);
            }
        }

        /// <summary>
        /// Maps state lookup rows to objects. NStateNo is read as int, so a null in that column
        /// throws.
        /// </summary>
        public List<Model.AuditStateLookupSC> _FillAuditStateDtls(DataTable vDataTable)
        {
            // Builds one AuditStateLookupSC per row, in row order. An empty table 0 gives an empty
            // list, so the package still holds a first collection, just with no items.
            List<Model.AuditStateLookupSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                           select new Model.AuditStateLookupSC()
                                                           {
                                                               // These column names differ only in case from other
                                                               // tables, such as CstateCode here and cStatecode in
                                                               // the stamp table. DataRow lookups ignore case when
                                                               // no column matches the case exactly.
                                                               Nstateno = row.Field<int>("NStateNo"),
                                                               Cstatecode = row.Field<string>("CstateCode"),
                                                               Cstatename = row.Field<string>("CStateName"),
                                                           }).ToList();
            // A new list on each call. getAuditStateDtls owns it and disposes it in its finally
            // block.
            return lstSTerminal;
        }

        /// <summary>
        /// Maps stamp duty slab rows. Every amount column is read as decimal, so a null in any of
        /// them throws.
        /// </summary>
        public List<Model.AuditStateStampDutySC> _FillAuditStateStamp(DataTable vDataTable)
        {
            // Builds one AuditStateStampDutySC per row of table 1, in row order. Any number of
            // slabs may share a state code. The mapping keeps every row and does not group or
            // merge them.
            List<Model.AuditStateStampDutySC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                              select new Model.AuditStateStampDutySC()
                                                              {
                                                                  // The state code links a slab to a state row in the
                                                                  // first collection of the same package.
                                                                  Cstatecode = row.Field<string>("cStatecode"),
                                                                  Nminamt = row.Field<decimal>("NMinAmt"),
                                                                  Nmaxamt = row.Field<decimal>("NMaxAmt"),
                                                                  Nstampamt = row.Field<decimal>("NStampAmt"),
                                                                  Nstampamtper = row.Field<decimal>("NStampAmtPer"),
                                                                  Nstampminamt = row.Field<decimal>("NStampMinAmt"),
                                                                  Nstampmaxamt = row.Field<decimal>("NStampMaxAmt"),
                                                              }).ToList();
            // getAuditStateDtls disposes this list after the package is built.
            return lstSTerminal;
        }

        /// <summary>
        /// Builds one package of beneficiary master rows for the range and the optional account.
        /// </summary>
        public Model.clsZipFile getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            // Declared before try so the finally block can dispose it. It holds null until the
            // beneficiary query returns.
            System.Data.DataTable dtBenMaster = null;
            // Filled only if every row maps. Otherwise it stays null and the dispose helper
            // receives null.
            List<Model.AuditBenMasterSC> lstBenMaster = null;
            // A failure in logging, the query, mapping or compression goes to the caller through
            // the catch block. The finally block runs either way.
            try
            {
                // Same parameter text as the other exports. For example, with no account code the
                // history line ends in AccountCode=ALL, while the data layer still receives the
                // account code exactly as it was passed.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // The shared option code that every method here writes before logging.
                this.OptionCode = "Audit";
                // The beneficiary label followed by the dates and the account, as the history
                // entry records them.
                this.OptionDetail = "Audit Ben Master Calling. " + cParameters;
                // Fixed id for the beneficiary export, next to 2600 for states and 2602 for the
                // lock table.
                this.OptionId = 2601;
                // The history entry is written before the query, so a request that later fails
                // still appears in the history.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // Overwritten by the AddCollection result before Execute is called.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();
                // A new data access object for this call, stored in the shared field that
                // ReleaseResources runs against in the finally block.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // This call takes no account/operator flag, unlike the terminal broker and opening
                // balance calls.
                dtBenMaster = auditDataAccess.getAuditBenMaster(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                // Throws if NRecNo or dEntryDate is null in any row, or if any column named in
                // _FillBenMaster is missing. In either case nothing is compressed.
                lstBenMaster = this._FillBenMaster(dtBenMaster);
                // The beneficiary package holds this one collection.
                lstcontainer = Compressor.AddCollection(lstBenMaster.ExeByte(""));
                // Returned before the finally block disposes the table and the list.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the failure up to the caller. The caller gets no partial package.
                throw ex;
            }
            finally
            {
                // Runs first in the finally block, before the table and the list are disposed,
                // whatever the outcome.
                ReleaseResources();
                // Disposes the beneficiary table. It is null if the query never returned.
                DisposeDataTable(ref dtBenMaster);
                // Disposes the mapped list. It is null if mapping threw.
                DisposeGenericList(ref lstBenMaster);
            }
        }

        /// <summary>
        /// Maps beneficiary rows. NRecNo (int) and dEntryDate (DateTime) must not be null in any
        /// row. Every other column is a string and may be null.
        /// </summary>
        public List<Model.AuditBenMasterSC> _FillBenMaster(DataTable vDataTable)
        {
            // Builds one AuditBenMasterSC per row, in row order. The string columns, such as the
            // IFSC code, PAN, phone and email, are passed through as they are. A null cell becomes
            // null and is not changed to an empty string.
            List<Model.AuditBenMasterSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                         select new Model.AuditBenMasterSC()
                                                         {
                                                             // The order of the property assignments does not
                                                             // matter. Each one reads its own column by name.
                                                             Cbenifsctname = row.Field<string>("CbenifSctName"),
                                                             Cbenifofficer = row.Field<string>("CBenifOfficer"),
                                                             Cbenifaddress1 = row.Field<string>("CBenifAddress1"),
                                                             Cbenifaddress2 = row.Field<string>("CBenifAddress2"),
                                                             Cbenifaddress3 = row.Field<string>("CBenifAddress3"),
                                                             Cbenifatvatno = row.Field<string>("CBenifATVatNo"),
                                                             Cbenifplace = row.Field<string>("CBenifPlace"),
                                                             Cbenifbank = row.Field<string>("CBenifBank"),
                                                             Cbenifbranch = row.Field<string>("CBenifBranch"),
                                                             Cbenifacno = row.Field<string>("CBenifAcNo"),
                                                             Cbenififsccode = row.Field<string>("CBenifIFSCCode"),
                                                             Nrecno = row.Field<int>("NRecNo"),
                                                             Dentrydate = row.Field<DateTime>("dEntryDate"),
                                                             Cunqbenifsctcode = row.Field<string>("CunqBenifSctCode"),
                                                             Cpanno = row.Field<string>("CPanNo"),
                                                             Ctel = row.Field<string>("CTel"),
                                                             Cmobile = row.Field<string>("CMobile"),
                                                             Cemail = row.Field<string>("CEmail"),
                                                             Ccreditorcode = row.Field<string>("CCreditorCode"),
                                                             Code = row.Field<string>("CODE"),
                                                             Cbenifacname = row.Field<string>("CbenifAcName"),
                                                         }).ToList();
            // A new list that the caller owns and disposes.
            return lstSTerminal;
        }

        /// <summary>
        /// Builds one package of lock table rows for the range and the optional account.
        /// </summary>
        public Model.clsZipFile getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            // Stays null until the lock query returns, so the finally block may dispose a null
            // reference.
            System.Data.DataTable dtLockTable = null;
            // Filled only when every lock row maps.
            List<Model.AuditLockTableSC> lstLockTable = null;
            // The try block covers the same four steps as the other exports: logging, query,
            // mapping and compression.
            try
            {
                // Builds the DateFrom/DateTo/AccountCode text that is added to the lock table
                // label.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // Same option code as every other export.
                this.OptionCode = "Audit";
                // The lock table label plus the parameter text.
                this.OptionDetail = "Audit Lock Table Calling. " + cParameters;
                // Fixed id for the lock table export.
                this.OptionId = 2602;
                // Logs the lock table request before any lock data is fetched.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // Replaced by the AddCollection result before use.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();
                // A new data access object, replacing the one in the shared field.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // Takes the dates and the account code with no account/operator flag, like the
                // beneficiary and transfer calls.
                dtLockTable = auditDataAccess.getAuditLockTable(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                // The two status properties of each row are filled from a static value, not from
                // the table. The same table can therefore map differently if that static value
                // changes between exports.
                lstLockTable = this._FillLockTable(dtLockTable);
                // The lock package holds this one collection.
                lstcontainer = Compressor.AddCollection(lstLockTable.ExeByte(""));
                // Returned before cleanup runs.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the failure up. The finally block still releases the lock table and the
                // list.
                throw ex;
            }
            finally
            {
                // Runs whether the lock export succeeded or threw.
                ReleaseResources();
                // Disposes the lock table. It is null if the query failed.
                DisposeDataTable(ref dtLockTable);
                // Disposes the lock list. It is null if mapping failed.
                DisposeGenericList(ref lstLockTable);
            }
        }

        /// <summary>
        /// Maps lock rows. The two status properties are not read from the row. Both take the
        /// current value of the shared HelpClass.GlobalVariable.nLockMenu at the time of mapping.
        /// </summary>
        public List<Model.AuditLockTableSC> _FillLockTable(DataTable vDataTable)
        {
            // Builds one AuditLockTableSC per row. dDate must be non-null because it is read as
            // DateTime, while auttime and the two name columns may be null. The static status
            // value is read again for each row while ToList runs, so every row takes whatever
            // value it holds at that moment.
            List<Model.AuditLockTableSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                         select new Model.AuditLockTableSC()
                                                         {
                                                             // Read as a raw byte array, so the column is copied
                                                             // byte for byte without any conversion. A null cell
                                                             // becomes null.
                                                             Auttime = row.Field<byte[]>("auttime"),
                                                             Ddate = row.Field<DateTime>("dDate"),
                                                             Cacode = row.Field<string>("cAcode"),
                                                             Cacname = row.Field<string>("CAcName"),
                                                             BootStatus = HelpClass.GlobalVariable.nLockMenu,
                                                             Cleankstatus = HelpClass.GlobalVariable.nLockMenu
                                                         }).ToList();
            // A new list that getAuditLockTable disposes.
            return lstSTerminal;
        }

        /// <summary>
        /// Builds one package of opening balance rows. tnIgnoreacctopname is passed to the data
        /// layer unchanged.
        /// </summary>
        public Model.clsZipFile getAuditOpeningBal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            // Declared outside try so the finally block can reach it. It is null until the opening
            // balance query returns.
            System.Data.DataTable dtOpenBal = null;
            // Stays null if any of the many typed columns fails to map.
            List<Model.AuditOpenBalSC> lstOpenBal = null;
            // The try block covers logging, the five-argument query, mapping and compression.
            try
            {
                // A container declared inside try, so the finally block does not handle it.
                // AddCollection replaces it further down.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();

                // The same parameter text as the other exports. The account/operator flag and the
                // ignore flag are not added to it, so the history shows only the dates and the
                // account.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // Same option code as every export here.
                this.OptionCode = "Audit";
                // The opening balance label followed by the dates and the account.
                this.OptionDetail = "Audit Open Balance Details Calling. " + cParameters;
                // Fixed id for the opening balance export.
                this.OptionId = 2603;
                // Writes the history entry before the opening balance query runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // A new data access object for this call, stored in the shared field.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // This is the only opening balance call. All five arguments go straight through to
                // it.
                dtOpenBal = auditDataAccess.getAuditOpeningBal(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                // This is the widest mapping in the file. A DBNull in any value-type column, or
                // one column whose type differs from the Field<T> type, stops the export before
                // compression.
                lstOpenBal = this._FillOpenBal(dtOpenBal);

                // The opening balance package holds this one collection.
                lstcontainer = Compressor.AddCollection(lstOpenBal.ExeByte(""));
                // Returned before the finally block disposes the table and the list.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the exception up. The caller receives no package.
                throw ex;
            }
            finally
            {
                // Runs in every case, before the two dispose calls.
                ReleaseResources();
                // Disposes the opening balance table. It is null if the query did not return.
                DisposeDataTable(ref dtOpenBal);
                // Disposes the opening balance list. It is null if mapping threw.
                DisposeGenericList(ref lstOpenBal);
            }
        }

        /// <summary>
        /// Maps the wide opening balance row. Every int, decimal and DateTime column, including the
        /// entry, opening, issue and validity dates, must hold a value in every row, or the whole
        /// mapping throws.
        /// </summary>
        public List<Model.AuditOpenBalSC> _FillOpenBal(DataTable vDataTable)
        {
            // Builds one AuditOpenBalSC per row, in row order. Prefixes do not show the type.
            // Cbroupart, Ctype and Chequeno are read as int, while Cusertype and the N and H
            // columns are read as decimal. Nisnri is read as string, so its column must hold text,
            // not a number.
            List<Model.AuditOpenBalSC> lstJole = (from DataRow row in vDataTable.Rows
                                                  select new Model.AuditOpenBalSC()
                                                  {
                                                      // Column types here must match the database exactly.
                                                      // For example, CBrouPart is read as int and NoFlag
                                                      // as decimal, and Field<T> does not convert between
                                                      // the two.
                                                      Cgrpofcompany = row.Field<string>("CGrpOfCompany"),
                                                      Cdbname = row.Field<string>("CDbName"),
                                                      Cacode = row.Field<string>("CAcode"),
                                                      Cacname = row.Field<string>("CAcName"),
                                                      Cacgroup = row.Field<string>("CACGroup"),
                                                      Cmorm = row.Field<string>("CMorM"),
                                                      Cbroupart = row.Field<int>("CBrouPart"),
                                                      Cgstin = row.Field<string>("CGstIn"),
                                                      Ctype = row.Field<int>("cType"),
                                                      Caddress1 = row.Field<string>("CAddress1"),
                                                      Caddress2 = row.Field<string>("CAddress2"),
                                                      Caddress3 = row.Field<string>("CAddress3"),
                                                      Cstatecode = row.Field<string>("CstateCode"),
                                                      Cpinno = row.Field<string>("CPinNo"),
                                                      Cpanno = row.Field<string>("CPanNo"),
                                                      Cpancategory = row.Field<string>("cPanCategory"),
                                                      Cfaxno = row.Field<string>("CFaxNo"),
                                                      Cemail = row.Field<string>("CEMail"),
                                                      Cresphone = row.Field<string>("CResPhone"),
                                                      Coffphone = row.Field<string>("COffPhone"),
                                                      Cmobile = row.Field<string>("CMobile"),
                                                      Crbidircode = row.Field<string>("CrbiDirCode"),
                                                      Ifsccode = row.Field<string>("IFSCCode"),
                                                      Cbankname = row.Field<string>("CBankName"),
                                                      Cbankbranch = row.Field<string>("CBankBranch"),
                                                      Chequeno = row.Field<int>("chequeno"),
                                                      Cbankifsccode = row.Field<string>("CBankIFSCCode"),
                                                      Cbankacno = row.Field<string>("CBankAcNo"),
                                                      Cbankaccountname = row.Field<string>("CBankAccountName"),
                                                      Cacnature = row.Field<string>("cacnature"),
                                                      Comail = row.Field<string>("COMail"),
                                                      Caadhaarno = row.Field<string>("CAadhaarNo"),
                                                      Aadhaarholdername = row.Field<string>("AadhaarHolderName"),
                                                      Dentrydate = row.Field<DateTime>("dEntryDate"),
                                                      Cacccode = row.Field<string>("cACCode"),
                                                      Ccountrylocation = row.Field<string>("CCountryLocation"),
                                                      Ccreditcode = row.Field<string>("CcreditCode"),
                                                      Ccreditofficer = row.Field<string>("CCreditOfficer"),
                                                      Cdevice = row.Field<string>("CDevice"),
                                                      Cdsttradename = row.Field<string>("CdstTradeName"),
                                                      Crelativebankno = row.Field<string>("CRelativeBankNo"),
                                                      Tomail = row.Field<string>("TOMail"),
                                                      Cmailsubject = row.Field<string>("CMailSubject"),
                                                      Cmailbody = row.Field<string>("CMailBody"),
                                                      Cdocuploadsesno = row.Field<string>("CDocUploadSesNo"),
                                                      Calias = row.Field<string>("CAlias"),
                                                      Cwhatsapp = row.Field<string>("CWhatsapp"),
                                                      Bopassword = row.Field<string>("BOPassword"),
                                                      Crishtainaccname = row.Field<string>("CRishTainAccName"),
                                                      Crishtainacbankname = row.Field<string>("CRishTainAcBankName"),
                                                      Crishtainacno = row.Field<string>("CRishTainAcNo"),
                                                      Crishtainifsccode = row.Field<string>("CRishTainIfscCode"),
                                                      Crishtainupiid = row.Field<string>("CRishTainUPIID"),
                                                      Cprodcode = row.Field<string>("CProdCode"),
                                                      Caccode = row.Field<string>("CaCCode"),
                                                      Cpartycode = row.Field<string>("CPartyCode"),
                                                      Dopeningdate = row.Field<DateTime>("dOpeningDate"),
                                                      Cfwderivcode = row.Field<string>("CFWDerivCode"),
                                                      Nrefundetdstype = row.Field<decimal>("nRefundETDSType"),
                                                      Hspeculativetax = row.Field<decimal>("HSpeculativeTax"),
                                                      Hnonspeculativetax = row.Field<decimal>("HNonSpeculativeTax"),
                                                      Hmembasedrefund = row.Field<decimal>("HMemBasedRefund"),
                                                      Hfwdsplrefund = row.Field<decimal>("HFwdSplRefund"),
                                                      Hfwdgrlrefund = row.Field<decimal>("HFwdGrlRefund"),
                                                      Hcoptaxflag = row.Field<decimal>("HCOPTaxFlag"),
                                                      Crelacccode = row.Field<string>("CRelAccCode"),
                                                      Cslabcode = row.Field<string>("CSlabCode"),
                                                      Cbdepreciation = row.Field<string>("CBDepreciation"),
                                                      Cmdepreciation = row.Field<string>("CMDepreciation"),
                                                      Hbasamt = row.Field<decimal>("HBasAmt"),
                                                      Hnetbaseamt = row.Field<decimal>("HNetBaseAmt"),
                                                      Hnetsurcharge = row.Field<decimal>("HNetSurcharge"),
                                                      Hnetecess = row.Field<decimal>("HNetEcess"),
                                                      Hnetshecess = row.Field<decimal>("HNetSHEcess"),
                                                      Hnettaxamt = row.Field<decimal>("HNetTaxAmt"),
                                                      Hnetsthamt = row.Field<decimal>("HNetSTHAmt"),
                                                      Hnetcharge = row.Field<decimal>("HNetCharge"),
                                                      Hservicetax = row.Field<decimal>("HServiceTax"),
                                                      Heducess = row.Field<decimal>("HEduCess"),
                                                      Hshequcess = row.Field<decimal>("HSHEduCess"),
                                                      Hkrishicess = row.Field<decimal>("HKrishiCess"),
                                                      Hswatch = row.Field<decimal>("HsWatch"),
                                                      Hsbcess = row.Field<decimal>("HSBCess"),
                                                      Hkkcess = row.Field<decimal>("HKKCess"),
                                                      Habhatax = row.Field<decimal>("HAbhaTax"),
                                                      Hgtamt = row.Field<decimal>("HGtAmt"),
                                                      Hbalamt = row.Field<decimal>("HBalAmt"),
                                                      Trackname = row.Field<string>("TrackName"),
                                                      Noflag = row.Field<decimal>("NoFlag"),
                                                      Yesflag = row.Field<decimal>("YesFlag"),
                                                      Nisincome = row.Field<decimal>("NIsIncome"),
                                                      Nigst = row.Field<decimal>("NIGst"),
                                                      Npartytype = row.Field<decimal>("NPartyType"),
                                                      Ntdsreceivable = row.Field<decimal>("NTdsReceivable"),
                                                      Nclientwiseanalysis = row.Field<decimal>("NClientWiseAnalysis"),
                                                      Nreffertype = row.Field<decimal>("NReffertype"),
                                                      Ntdeductiontype = row.Field<decimal>("NTDeductionType"),
                                                      Nexchbalok = row.Field<decimal>("NExchbalok"),
                                                      Nrge = row.Field<decimal>("NRge"),
                                                      Ngstpart = row.Field<decimal>("NGstPart"),
                                                      Nmsmeregno = row.Field<decimal>("NMsmeRegNo"),
                                                      Nisptrapp = row.Field<decimal>("NisPtrApp"),
                                                      Hbenifamt = row.Field<decimal>("HBenifAmt"),
                                                      Trefarphone = row.Field<decimal>("TREfarPhone"),
                                                      Hregisterrate = row.Field<decimal>("HRegisterrate"),
                                                      Hcapitalgoodsamt = row.Field<decimal>("HCapitalGoodsAmt"),
                                                      Hmaximumamt = row.Field<decimal>("HMaximumAmt"),
                                                      Hmedicalamt = row.Field<decimal>("HMedicalAmt"),
                                                      Hdefencebaseamt = row.Field<decimal>("HDefenceBaseAmt"),
                                                      Hfcgst = row.Field<decimal>("HFCGST"),
                                                      Hfsgst = row.Field<decimal>("HFSGST"),
                                                      Hfigst = row.Field<decimal>("HFIGST"),
                                                      Hfcess = row.Field<decimal>("HFCess"),
                                                      Hfpenalty = row.Field<decimal>("HFPenalty"),
                                                      Dfbilldate = row.Field<DateTime>("DFBillDate"),
                                                      Hfpfix = row.Field<decimal>("HFPFix"),
                                                      Hfpsqm = row.Field<decimal>("HFPSQM"),
                                                      Nresidentauslandqm = row.Field<decimal>("NResiDentAuslandQM"),
                                                      Hhnw50 = row.Field<decimal>("HHNW50"),
                                                      Hhnw25 = row.Field<decimal>("HHNW25"),
                                                      Hhnw10 = row.Field<decimal>("HHNW10"),
                                                      Hhnw1 = row.Field<decimal>("HHNW1"),
                                                      Hhnw2 = row.Field<decimal>("HHNW2"),
                                                      Hhnw5 = row.Field<decimal>("HHNW5"),
                                                      Hhnw20 = row.Field<decimal>("HHNW20"),
                                                      Hhnw50001 = row.Field<decimal>("HHNW50001"),
                                                      Hhnw500 = row.Field<decimal>("HHNW500"),
                                                      Hhnw10001 = row.Field<decimal>("HHNW10001"),
                                                      Hhnw1000 = row.Field<decimal>("HHNW1000"),
                                                      Hhnw2000 = row.Field<decimal>("HHNW2000"),
                                                      Hhnw10000 = row.Field<decimal>("HHNW10000"),
                                                      Hhnw100000 = row.Field<decimal>("HHNW100000"),
                                                      Hbr10 = row.Field<decimal>("HBR10"),
                                                      Hbr20 = row.Field<decimal>("HBR20"),
                                                      Hbr50 = row.Field<decimal>("HBR50"),
                                                      Hbr2000 = row.Field<decimal>("HBR2000"),
                                                      Hbr5 = row.Field<decimal>("HBR5"),
                                                      Hcr50 = row.Field<decimal>("HCR50"),
                                                      Hcr20 = row.Field<decimal>("HCR20"),
                                                      Hcr10 = row.Field<decimal>("HCR10"),
                                                      Hcr5 = row.Field<decimal>("HCR5"),
                                                      Hcr2 = row.Field<decimal>("HCR2"),
                                                      Hcrupto5 = row.Field<decimal>("HCRUpTo5"),
                                                      Hcrupto2 = row.Field<decimal>("HCRUpTo2"),
                                                      Hbreuro = row.Field<decimal>("HBREuro"),
                                                      Hcreuro = row.Field<decimal>("HCREuro"),
                                                      Cevent = row.Field<string>("cEvent"),
                                                      Crecordlevel = row.Field<int>("cRecordLevel"),
                                                      Cer2podfname = row.Field<string>("CEr2PodFName"),
                                                      Dcondate = row.Field<DateTime>("dConDate"),
                                                      Nodasecservtaxflag = row.Field<decimal>("NoDaSecServTaxFlag"),
                                                      Nclntpartyflag = row.Field<decimal>("NClntPartyFlag"),
                                                      Cfatheranme = row.Field<string>("CFatherAnme"),
                                                      Cmothername = row.Field<string>("CMotherName"),
                                                      Cdob = row.Field<string>("CDob"),
                                                      Cidtype = row.Field<string>("CIDType"),
                                                      Cidno = row.Field<string>("CIDNo"),
                                                      Cidplaceofissue = row.Field<string>("CIDPlaceofIssue"),
                                                      Cissuingauth = row.Field<string>("CIssuingAuth"),
                                                      Dissuedate = row.Field<DateTime>("dIssueDate"),
                                                      Dlastvaliddate = row.Field<DateTime>("dLastValidDate"),
                                                      Cparentbroker = row.Field<string>("CParentBroker"),
                                                      Cusertype = row.Field<decimal>("CUserType"),
                                                      Cchannelregno = row.Field<string>("CChannelRegNo"),
                                                      Cclientacstatus = row.Field<string>("CClientAcStatus"),
                                                      Nopttype = row.Field<int>("NOptType"),
                                                      Cnriflag = row.Field<string>("cnriflag"),
                                                      Cpoaflag = row.Field<string>("CPoaFlag"),
                                                      Crestrictedlogin = row.Field<string>("CRestrictedLogin"),
                                                      Crequestipaddress = row.Field<string>("CRequestIpAddress"),
                                                      Dipaddressrequestdate = row.Field<DateTime>("DIpAddressRequestdate"),
                                                      Cemailcc = row.Field<string>("cEmailCc"),
                                                      Cpoatype = row.Field<int>("CPOAType"),
                                                      Nemailsmsflag = row.Field<int>("NEmailSmsFlag"),
                                                      Caccarduid = row.Field<string>("CAccardUID"),
                                                      Hthreshold35aflag = row.Field<decimal>("HThreshold35AFlag"),
                                                      Hpublicbseapmple = row.Field<decimal>("HPublicBseApMple"),
                                                      Cbseifsccode = row.Field<string>("CBseIfscCode"),
                                                      Cbseadjustment = row.Field<string>("CBseAdjustment"),
                                                      Cnsetime = row.Field<string>("CNseTime"),
                                                      Cbsetime = row.Field<string>("CBseTime"),
                                                      Nisoldclient = row.Field<decimal>("nIsoldClient"),
                                                      Nipvsr = row.Field<decimal>("NIPVSR"),
                                                      Nisnri = row.Field<string>("NisNRI"),
                                                      Nisff = row.Field<decimal>("NisFF"),
                                                      Nisptrappperc = row.Field<decimal>("NisptrappPerc"),
                                                      Nisapplicationsgd = row.Field<int>("NisapplicationSGD"),
                                                      Ncontractverification = row.Field<decimal>("NContractVerification"),
                                                      Cebptrappid = row.Field<string>("CEBPtrAppId"),
                                                      Caccardid = row.Field<string>("CAccardId"),
                                                      Cbsnaddress1 = row.Field<string>("CBSNAddress1"),
                                                      Cbsnaddress2 = row.Field<string>("CBSNAddress2"),
                                                      Cbsnaddress3 = row.Field<string>("CBSNAddress3"),
                                                      Cbsnplace = row.Field<string>("CBSNPlace"),
                                                      Cbsnbank = row.Field<string>("CBSNBank"),
                                                      Cbsnbranch = row.Field<string>("CBSNBranch"),
                                                      Cbsnaccode = row.Field<string>("cBSNAccode"),
                                                      Cbnsbankacno = row.Field<string>("cBNSBankAcno"),
                                                      Cbsnifsccode = row.Field<string>("CBSNifsCcode"),
                                                      Cfddpapplicable = row.Field<decimal>("CFDDPApplicable"),
                                                      Nprotected = row.Field<decimal>("NProtected"),
                                                      Npassbook = row.Field<decimal>("NPassBook"),
                                                      Croutscno = row.Field<string>("CRoutScNo"),
                                                      Ctpftrnapflag = row.Field<decimal>("CTpfTrnApFlag"),
                                                      Calgotestflag = row.Field<decimal>("CAlgoTestFlag"),
                                                      Cnritype = row.Field<int>("CNRIType"),
                                                      Cnricitizen = row.Field<decimal>("CNRICitizen"),
                                                      Cnridebitblocked = row.Field<decimal>("CNRIDebitBlocked"),
                                                      Cnrinominee = row.Field<int>("CNRINominee"),
                                                      Cnrinomineename = row.Field<string>("CNRINomineeName"),
                                                      Cnrinomineerelation = row.Field<string>("CNRINomineeRelation"),
                                                      nPassbookintbearing = row.Field<decimal>("nPassbookIntBearing"),
                                                      Cbankcode = row.Field<string>("CBankCode"),
                                                      Ctcbankcode = row.Field<string>("CTCBankCode"),
                                                      Cexchbranchid = row.Field<string>("CExchBranchId"),
                                                      ccdslid = row.Field<string>("ccdsl_id"),
                                                      nunverifiedacc = row.Field<decimal>("nunverifiedacc"),
                                                      lbsedebitblocked = row.Field<decimal>("lbsedebitblocked")
                                                  }).ToList();
            // A new list that getAuditOpeningBal disposes after compression.
            return lstJole;
        }

        /// <summary>
        /// Builds one package of transfer rows for the range and the optional account.
        /// </summary>
        public Model.clsZipFile getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            // Declared before try so the finally block can dispose it. It is null until the
            // transfer query returns.
            System.Data.DataTable dtHavala = null;
            // Filled only when every transfer row maps.
            List<Model.AuditHavalaSC> lstHavala = null;
            // A failure at any step goes to the caller, and the finally block still runs.
            try
            {
                // Builds the same DateFrom/DateTo/AccountCode text as the other exports, from the
                // two dates and the account code.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // Same option code as every other export.
                this.OptionCode = "Audit";
                this.OptionDetail = "Audit Lock Table Calling. ";
                // Fixed id for the transfer export, between 2603 for opening balances and 2606 for
                // bill summaries.
                this.OptionId = 2605;
                // Writes the history entry before the transfer query runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // Replaced by the AddCollection result before Execute is called.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();
                // Creates a new data access object and stores it in the shared field for
                // ReleaseResources.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // The table fetched here is disposed in the finally block.
                dtHavala = auditDataAccess.getAuditHavala(tdAuditstartdate, tdAuditenddate, tcAccountcode);
                // Throws on the first row with a null in a date or decimal column, such as
                // DAmount, Staffno or TTAX. No list is kept.
                lstHavala = this._FillHavala(dtHavala);
                // The transfer package holds this one collection.
                lstcontainer = Compressor.AddCollection(lstHavala.ExeByte(""));
                // Returned before the table and the list are disposed.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the failure up. The finally block still runs.
                throw ex;
            }
            finally
            {
                // Runs whether the transfer export succeeded or not.
                ReleaseResources();
                // Disposes the transfer table. It is null if the query did not return.
                DisposeDataTable(ref dtHavala);
                // Disposes the transfer list. It is null if mapping threw.
                DisposeGenericList(ref lstHavala);
            }
        }

        /// <summary>
        /// Maps transfer rows. MAmount is read as a string while DAmount is a decimal. Each must
        /// keep the type its column really has.
        /// </summary>
        public List<Model.AuditHavalaSC> _FillHavala(DataTable vDataTable)
        {
            // Builds one AuditHavalaSC per row, in row order. Dautoreceipt is read as a string
            // even though it starts with D, and Staffno is a decimal. Each Field<T> type has to
            // match the column's stored type, because Field<T> casts and does not convert.
            List<Model.AuditHavalaSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                      select new Model.AuditHavalaSC()
                                                      {
                                                          // All the date columns, including the transfer date,
                                                          // expiry, deposit and used dates, must be non-null
                                                          // for every row.
                                                          Dhavaladate = row.Field<DateTime>("dHavalaDate"),
                                                          Expirydate = row.Field<DateTime>("ExpiryDate"),
                                                          Chavalano = row.Field<string>("CHavalaNo"),
                                                          Cshortname = row.Field<string>("CShortName"),
                                                          Tdrawee = row.Field<string>("TDrawee"),
                                                          Cdraweeselfother = row.Field<string>("CDraweeSelfOther"),
                                                          Cdraweebank = row.Field<string>("CDraweeBank"),
                                                          Cbankbranchname = row.Field<string>("CBankBranchName"),
                                                          Cpaymentmethodhavala = row.Field<string>("CPaymentMethodHavala"),
                                                          Damount = row.Field<decimal>("DAmount"),
                                                          Cacname = row.Field<string>("CAcName"),
                                                          Cadddealer = row.Field<string>("CAddDealer"),
                                                          Ampccbcab = row.Field<string>("AMPCCBCAB"),
                                                          Dotherhavala = row.Field<decimal>("DOtherHavala"),
                                                          Comment = row.Field<string>("Comment"),
                                                          Comment1 = row.Field<string>("Comment1"),
                                                          Mamount = row.Field<string>("MAmount"),
                                                          Cuserid = row.Field<string>("CUserID"),
                                                          Username = row.Field<string>("UserName"),
                                                          Ddeposit = row.Field<DateTime>("DDeposit"),
                                                          Hbillamount = row.Field<decimal>("HBillAmount"),
                                                          Staffno = row.Field<decimal>("STAFFNO"),
                                                          Cquarterly = row.Field<string>("CQUARTERLY"),
                                                          Dautoreceipt = row.Field<string>("DAUTORECEIPT"),
                                                          Stype = row.Field<string>("STYPE"),
                                                          Stypedetails = row.Field<string>("STYPEDETAILS"),
                                                          Cpurpose = row.Field<string>("CPURPOSE"),
                                                          Cpurposedetail = row.Field<string>("CPURPOSEDETAIL"),
                                                          Cauthpersonal = row.Field<string>("CAUTHPERSONAL"),
                                                          Cpermanent = row.Field<string>("CPERMANENT"),
                                                          Cscripname = row.Field<string>("CSCRIPNAME"),
                                                          Cbeneficiaryname = row.Field<string>("CBENEFICIARYNAME"),
                                                          Cpfremarks = row.Field<string>("CPFREMARKS"),
                                                          Ttax = row.Field<decimal>("TTAX"),
                                                          Tinterest = row.Field<decimal>("TINTEREST"),
                                                          Tpenalty = row.Field<decimal>("TPENALTY"),
                                                          Cbenifaccountno = row.Field<string>("CBENIFACCOUNTNO"),
                                                          Cclrtype = row.Field<string>("CCLRTYPE"),
                                                          Dused = row.Field<DateTime>("DUSED"),
                                                          Musedby = row.Field<string>("mUSEDBY"),
                                                          Hpasshalf = row.Field<decimal>("HPASSHALF"),
                                                          Noscqpfrom = row.Field<decimal>("NOSCQPFROM"),
                                                          Noscqpto = row.Field<decimal>("NOSCQPTO")
                                                      }).ToList();
            // A new list that getAuditHavala disposes.
            return lstSTerminal;
        }

        /// <summary>
        /// Builds one package of bill summary rows. The arguments are the same as for the opening
        /// balance call.
        /// </summary>
        public Model.clsZipFile getAuditBillSum(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            // Declared outside try so the finally block can reach it. It is null until the bill
            // summary query returns.
            System.Data.DataTable dtBillSum = null;
            // Stays null if any bill summary row fails to map.
            List<Model.AuditBillSumSC> lstBillSum = null;
            // The try block covers logging, the query, mapping and compression for the bill
            // summary.
            try
            {
                // A container declared inside try. AddCollection replaces it before Execute.
                List<Model.ListContainer> lstcontainer = new List<Model.ListContainer>();

                // The same parameter text as in the opening balance export, which takes the same
                // five arguments. Only the dates and the account appear in the history.
                string cParameters = "DateFrom=" + Convert.ToString(tdAuditstartdate) + " DateTo=" + Convert.ToString(tdAuditenddate) + " AccountCode=" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "ALL" : tcAccountcode);
                // Same option code as every export.
                this.OptionCode = "Audit";
                // The bill summary label followed by the dates and the account.
                this.OptionDetail = "Audit Bill Sum Details Calling. " + cParameters;
                // Fixed id for the bill summary export, the highest of the seven ids used here.
                this.OptionId = 2606;
                // Writes the history entry before the bill summary query runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                // A new data access object for this call, stored in the shared field.
                auditDataAccess = new DAL.dalAuditAcGeneralDtls(CurrUserObj);
                // The account/operator flag and the ignore flag are passed through unchanged.
                dtBillSum = auditDataAccess.getAuditBillSum(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
                // Maps the widest set of typed columns in this file. One null DateTime, such as
                // Cordtime or Nexeorder, or one type mismatch in any row, aborts the export.
                lstBillSum = this._FillBillSum(dtBillSum);

                // The bill summary package holds this one collection.
                lstcontainer = Compressor.AddCollection(lstBillSum.ExeByte(""));
                // Returned before the finally block disposes the table and the list.
                return Compressor.Execute(lstcontainer);
            }
            catch (Exception ex)
            {
                // Passes the exception up. The caller gets no package.
                throw ex;
            }
            finally
            {
                // Runs whether the bill summary export succeeded or threw.
                ReleaseResources();
                // Disposes the bill summary table. It is null if the query did not return.
                DisposeDataTable(ref dtBillSum);
                // Disposes the bill summary list. It is null if mapping failed.
                DisposeGenericList(ref lstBillSum);
            }
        }

        /// <summary>
        /// Maps the bill summary rows. Several property names differ from their column names, such
        /// as SharebrokrMANUAllySet from KSTamt and SentToFile from Sent_To_Fo. Change the string,
        /// not the property, when a column is renamed.
        /// </summary>
        public List<Model.AuditBillSumSC> _FillBillSum(DataTable vDataTable)
        {
            // Builds one AuditBillSumSC per row, in row order. Names do not show types: Cuserid is
            // read as int here but as a string in the transfer mapping, and Cordtime and Nexeorder
            // are read as DateTime. The lookup for Mbooktype includes square brackets in the name,
            // so the table must have a column with exactly that name.
            List<Model.AuditBillSumSC> lstSTerminal = (from DataRow row in vDataTable.Rows
                                                       select new Model.AuditBillSumSC()
                                                       {
                                                           // Every int, decimal and DateTime column here must
                                                           // be non-null in every row, or the entire export
                                                           // fails at the first such row.
                                                           NbillNumber = row.Field<int>("NbillNumber"),
                                                           Dbilldate = row.Field<DateTime>("dbilldate"),
                                                           Cuserid = row.Field<int>("cuserid"),
                                                           DbSuserid = row.Field<int>("dbSuserid"),
                                                           Cbilltype = row.Field<int>("cbilltype"),
                                                           Cbrokcode = row.Field<string>("cbrokcode"),
                                                           CompanyAcCode = row.Field<string>("companyaccode"),
                                                           SettlementNo = row.Field<string>("settlementNo"),
                                                           Caccode = row.Field<string>("cacCode"),
                                                           Cmode = row.Field<int>("cMode"),
                                                           Cnarration = row.Field<string>("cnarration"),
                                                           SamtDr = row.Field<decimal>("samtDr"),
                                                           Dmaturitydate = row.Field<DateTime>("dMaturityDate"),
                                                           Botflag = row.Field<int>("botflag"),
                                                           Crflag = row.Field<int>("crflag"),
                                                           Chequeno = row.Field<string>("chequeno"),
                                                           Avgrate = row.Field<decimal>("avgrate"),
                                                           Sharebrook = row.Field<decimal>("sharebrook"),
                                                           Bankbrok = row.Field<decimal>("bankbrok"),
                                                           Serbrok = row.Field<decimal>("serbrok"),
                                                           Rot = row.Field<decimal>("rot"),
                                                           ServTax = row.Field<decimal>("ServTax"),
                                                           Noteserialfrom = row.Field<string>("noteserialfrom"),
                                                           NoteSerialTo = row.Field<string>("noteSerialTo"),
                                                           Auctionflag = row.Field<int>("auctionflag"),
                                                           CartType = row.Field<string>("cartType"),
                                                           CDsType = row.Field<string>("cdsType"),
                                                           DAmount = row.Field<decimal>("dAmount"),
                                                           ConvCharge = row.Field<decimal>("convCharge"),
                                                           Brokeroffice = row.Field<int>("brokeroffice"),
                                                           Comenttype = row.Field<string>("comenttype"),
                                                           SharebrokrMANUAllySet = row.Field<decimal>("KSTamt"),
                                                           CType = row.Field<string>("ctype"),
                                                           QntyTot = row.Field<decimal>("qntyTot"),
                                                           CshtNo = row.Field<int>("cshtNo"),
                                                           DmkStPt = row.Field<DateTime>("dmkStPt"),
                                                           DaucDay = row.Field<DateTime>("daucDay"),
                                                           Nprintcrdr = row.Field<int>("nPrintcrdr"),
                                                           CclrgType = row.Field<string>("cclrgType"),
                                                           SentToFile = row.Field<int>("Sent_To_Fo"),
                                                           Cscript = row.Field<string>("cScript"),
                                                           Cseries = row.Field<string>("cSeries"),
                                                           SalesTaxPrchPer = row.Field<decimal>("SalesTaxPrchPer"),
                                                           SalesTaxPrsPer = row.Field<decimal>("SalesTaxPrsPer"),
                                                           SalesTaxPrchAmt = row.Field<decimal>("SalesTaxPrchAmt"),
                                                           SalesTaxPrsAmt = row.Field<decimal>("SalesTaxPrsAmt"),
                                                           PrintInst = row.Field<int>("PRINTINST"),
                                                           NetCal = row.Field<int>("NetCal"),
                                                           Dspeculation = row.Field<decimal>("dspeculation"),
                                                           Dbuybrok = row.Field<decimal>("dbuybrok"),
                                                           DbuyBankBrok = row.Field<decimal>("dbuyBankBrok"),
                                                           DbuyServBrok = row.Field<decimal>("dbuyServBrok"),
                                                           Ndayicn = row.Field<decimal>("ndayICN"),
                                                           TransChrg = row.Field<decimal>("TransChrg"),
                                                           CToken = row.Field<string>("cToken"),
                                                           Nsplitin = row.Field<decimal>("NSplitIn"),
                                                           Nsplitout = row.Field<decimal>("NSplitOut"),
                                                           Csplitsegment = row.Field<string>("CSplitSegment"),
                                                           Csplitterminal = row.Field<string>("CSplitTerminal"),
                                                           Csysusername = row.Field<string>("Csysusername"),
                                                           Cprintpath = row.Field<string>("CPrintPath"),
                                                           Nscaccno = row.Field<decimal>("nSCAccNo"),
                                                           Npettyusedflag = row.Field<decimal>("nPettyUsedFlag"),
                                                           Nsettlmentfrom = row.Field<decimal>("NSettlmentFrom"),
                                                           Dmaturityroundoff = row.Field<decimal>("dMaturityRoundOff"),
                                                           Ccharges = row.Field<string>("CCharges"),
                                                           CExchId = row.Field<string>("CExchId"),
                                                           NAccNo = row.Field<decimal>("NAccNo"),
                                                           DbpSuserid = row.Field<decimal>("dbpSuserid"),
                                                           NuseUniName = row.Field<decimal>("NuseUNIName"),
                                                           Croundtype = row.Field<string>("CRoundType"),
                                                           DrBrokroundoff = row.Field<decimal>("drbrokroundoff"),
                                                           CserSuccLimit = row.Field<decimal>("cserSuccLimit"),
                                                           DddRate = row.Field<decimal>("DdRate"),
                                                           HAbhaTax = row.Field<decimal>("HAbhaTax"),
                                                           NmsTransChrg = row.Field<decimal>("NmsTransChrg"),
                                                           HSTT = row.Field<decimal>("HSTT"),
                                                           NName = row.Field<decimal>("NName"),
                                                           NAgrmNo = row.Field<decimal>("NAgrmNo"),
                                                           NSeriesFrm = row.Field<decimal>("NSeriesFrm"),
                                                           NSeriesTo = row.Field<decimal>("NSeriesTo"),
                                                           DTypeType = row.Field<decimal>("DTypeType"),
                                                           DAcNature = row.Field<decimal>("DAcNature"),
                                                           NMortgageFaceValue = row.Field<decimal>("NMortgageFaceValue"),
                                                           NMortgageFZeroFive = row.Field<decimal>("NMortgageFZeroFive"),
                                                           NDPCin = row.Field<decimal>("NDPCin"),
                                                           NisCurrentIssue = row.Field<decimal>("NisCurrentIssue"),
                                                           NReorgSchemeType = row.Field<decimal>("NReorgSchemeType"),
                                                           DBrokerage = row.Field<decimal>("DBrokerage"),
                                                           NBrokCharge = row.Field<decimal>("NBrokCharge"),
                                                           NAvgChgRate = row.Field<decimal>("NAvgChgRate"),
                                                           CordNo = row.Field<string>("cordNo"),
                                                           CnequeDate = row.Field<DateTime>("cnequeDate"),
                                                           Cbnkaccode = row.Field<string>("cbnkaccode"),
                                                           Dactualpayindate = row.Field<DateTime>("dactualpayindate"),
                                                           GbasedPo = row.Field<decimal>("gbasedPo"),
                                                           Cpaytype = row.Field<string>("cpaytype"),
                                                           CntgrpCode = row.Field<string>("cntgrpCode"),
                                                           Ddemattime = row.Field<DateTime>("ddematTime"),
                                                           Cpaymentmode = row.Field<string>("cpaymentMode"),
                                                           Cbenificname = row.Field<string>("cbenificname"),
                                                           Cbenifbranch = row.Field<string>("cbenifbranch"),
                                                           Cbenifbank = row.Field<string>("cbenifbank"),
                                                           Dactualexpiry = row.Field<DateTime>("dactualExpiry"),
                                                           Cbenifaccnt = row.Field<string>("cbenifAcCnt"),
                                                           Cbenifnarration = row.Field<string>("cbenifNarration"),
                                                           Cnseflag = row.Field<decimal>("cnseFlag"),
                                                           Mbooktype = row.Field<string>("[mbook-type]"),
                                                           Copnbal = row.Field<decimal>("copnbal"),
                                                           Cpenbal = row.Field<decimal>("cpenbal"),
                                                           Cacctype = row.Field<string>("cacctype"),
                                                           RbiBillNumber = row.Field<decimal>("RbiBillNumber"),
                                                           SessionNo = row.Field<decimal>("sessionNo"),
                                                           DrdocCns = row.Field<decimal>("DRDOCCNS"),
                                                           CrdocCns = row.Field<decimal>("CRDOCCNS"),
                                                           Nisapp = row.Field<decimal>("nisapp"),
                                                           Cacgroup = row.Field<string>("cacgroup"),
                                                           CapprovedBillNo = row.Field<string>("capprovedbillno"),
                                                           CsbeStatus = row.Field<int>("CSBEStatus"),
                                                           Hledgercharge = row.Field<decimal>("HLedgerCharge"),
                                                           MailAcstUpdationflag = row.Field<decimal>("MAIL_AC_ST_UPDATIONFLAG"),
                                                           Cintervalno = row.Field<decimal>("cintervalNo"),
                                                           Cwdcustodianrefno = row.Field<string>("CWDCustodianRefNo"),
                                                           Cwdothercustodianrefno = row.Field<string>("CwdOtherCustodianRefNo"),
                                                           Cchequebankacno = row.Field<string>("CChequebankaccno"),
                                                           Cchqdrawbankname = row.Field<string>("cchqdrawbankname"),
                                                           Cchqdrawbankbrnch = row.Field<string>("CChqDrawBankbrnch"),
                                                           CorderType = row.Field<decimal>("CorderType"),
                                                           Cextbillnumber = row.Field<int>("cextBillNumber"),
                                                           Csentext = row.Field<decimal>("cSentExt"),
                                                           RbiipoCode = row.Field<string>("RbiipoCode"),
                                                           RbiipoCodeNSE = row.Field<string>("RbiipoCodeNSE"),
                                                           CCorIntTrf = row.Field<decimal>("cCorIntTrf"),
                                                           CForNetting = row.Field<decimal>("CForNetting"),
                                                           RbiipoCodeNSDL = row.Field<string>("RbiipoCodeNSDL"),
                                                           RbiipoCodeCDSL = row.Field<string>("RbiipoCodeCDSL"),
                                                           NIipoType = row.Field<decimal>("nIipoType"),
                                                           CBillSource = row.Field<int>("CBillSource"),
                                                           Cdelrtype = row.Field<string>("cDelrType"),
                                                           CptrApp = row.Field<decimal>("CPtrApp"),
                                                           Cetrackno = row.Field<string>("CETrackNo"),
                                                           KldataFE = row.Field<decimal>("KLDataFE"),
                                                           Cisinno = row.Field<string>("CISINNo"),
                                                           Cregisteredby = row.Field<string>("CRegisteredBy"),
                                                           Msurcharge = row.Field<decimal>("MSurcharge"),
                                                           KldataNSEFO = row.Field<decimal>("KLDataNSEFO"),
                                                           KldataMCDSE = row.Field<decimal>("KLDataMCDSE"),
                                                           NIgstSttAmt = row.Field<decimal>("NIGstSttAmt"),
                                                           NTaxSttAmt = row.Field<decimal>("NTaxSttAmt"),
                                                           KldataBSEFO = row.Field<decimal>("KLDataBSEFO"),
                                                           LTaxlesstds = row.Field<decimal>("LTaxlesstds"),
                                                           IStatetype = row.Field<decimal>("IStatetype"),
                                                           Clargeexecernoorg = row.Field<string>("Clargeexecernoorg"),
                                                           HEduCessNSEFO = row.Field<decimal>("HEduCessNSEFO"),
                                                           HSHEduCessNSEFO = row.Field<decimal>("HSHEduCessNSEFO"),
                                                           HKrishiCessNSEFO = row.Field<decimal>("HKrishiCessNSEFO"),
                                                           Cprocessingchg = row.Field<decimal>("Cprocessingchg"),
                                                           ChqDrawBankName = row.Field<string>("ChqDrawBankName"),
                                                           ChqDrawBankBranch = row.Field<string>("ChqDrawBankBranch"),
                                                           CNSEInvestmentType = row.Field<decimal>("CNSEInvestmentType".ToString()),
                                                           NgrossTaxableAmt = row.Field<decimal>("NgrossTaxableAmt"),
                                                           Cttnum = row.Field<decimal>("CTTNum"),
                                                           Ccounterbillno = row.Field<int>("CCounterBillno"),
                                                           Ciscounterbill = row.Field<decimal>("Ciscounterbill"),
                                                           Nbooking = row.Field<decimal>("Nbooking"),
                                                           Ffaprate = row.Field<string>("FFaprate"),
                                                           Cuscflag = row.Field<decimal>("Cuscflag"),
                                                           Nqntybyexch = row.Field<decimal>("Nqntybyexch"),
                                                           Npercentage = row.Field<string>("Npercentage"),
                                                           Hdiscountamt = row.Field<decimal>("Hdiscountamt"),
                                                           Nflagetf = row.Field<decimal>("Nflagetf"),
                                                           Nseflag = row.Field<decimal>("NSEflag"),
                                                           CptrCategory = row.Field<string>("CPtrCategory"),
                                                           CBillRefNo = row.Field<string>("CBillRefNo"),
                                                           Mtaggingcharges = row.Field<decimal>("MTaggingCharges"),
                                                           NoftrType = row.Field<decimal>("NoftrType"),
                                                           Csource = row.Field<decimal>("Csource"),
                                                           Hpercenthair = row.Field<decimal>("Hpercenthair"),
                                                           MDebtFaceValue = row.Field<decimal>("MDebtFaceValue"),
                                                           MDebtFZeroFive = row.Field<decimal>("MDebtFZeroFive"),
                                                           Dauctiondate = row.Field<DateTime>("Dauctiondate"),
                                                           CCashHedge = row.Field<string>("CCashHedge"),
                                                           Chedgeseq = row.Field<decimal>("Chedgeseq"),
                                                           NBuyBkrionCal = row.Field<decimal>("NBuyBkrionCal"),
                                                           NBuyBankBroCal = row.Field<decimal>("NBuyBankBroCal"),
                                                           NBuyBankBroFlag = row.Field<decimal>("NBuyBankBroFlag"),
                                                           NBuyServBroCal = row.Field<decimal>("NBuyServBroCal"),
                                                           NBuyServBroFlag = row.Field<decimal>("NBuyServBroFlag"),
                                                           Mmaxstt = row.Field<decimal>("Mmaxstt"),
                                                           CBhavCopyFileFlag = row.Field<decimal>("CBhavCopyFileFlag"),
                                                           Cbccbflag = row.Field<string>("Cbccbflag"),
                                                           Nonexercisediamt = row.Field<decimal>("Nonexercisediamt"),
                                                           NtotalQty = row.Field<decimal>("NtotalQty"),
                                                           Nstatutoryisin = row.Field<int>("NStatutoryISIN"),
                                                           Ctaggingtype = row.Field<decimal>("CTaggingType"),
                                                           Ntmarkishare = row.Field<decimal>("NTmarkisHare"),
                                                           Nfnobillno = row.Field<decimal>("NFnoBillno"),
                                                           SComSchemeCategory = row.Field<string>("sComSchemeCategory"),
                                                           Nisntt = row.Field<decimal>("Nisntt"),
                                                           NntCode = row.Field<string>("NntCode"),
                                                           CnsecordNotType = row.Field<string>("cnsecordNotType"),
                                                           Chsbflag = row.Field<decimal>("Chsbflag"),
                                                           Hpercentindexisin = row.Field<decimal>("Hpercentindexisin"),
                                                           NCashDay = row.Field<decimal>("NCashDay"),
                                                           Noldstockvalue = row.Field<decimal>("Noldstockvalue"),
                                                           Namtcr = row.Field<decimal>("Namtcr"),
                                                           Dclearingcostconverg = row.Field<decimal>("Dclearingcostconverg"),
                                                           Cmatchrefno = row.Field<string>("Cmatchrefno"),
                                                           Chequeissuer = row.Field<string>("Chequeissuer"),
                                                           Nsttearning = row.Field<decimal>("Nsttearning"),
                                                           Hintervaltotal = row.Field<decimal>("Hintervaltotal"),
                                                           Hintervaltotalame = row.Field<decimal>("HINTERVALTOTALAME"),
                                                           NIntervalSTTTotal = row.Field<decimal>("NIntervalSTTTotal"),
                                                           NIntervalSTTTotalame = row.Field<decimal>("NIntervalSTTTotalame"),
                                                           NGstCode = row.Field<decimal>("NGstCode"),
                                                           NoptionType = row.Field<string>("NoptionType"),
                                                           Namt = row.Field<decimal>("Namt"),
                                                           HOTCA = row.Field<decimal>("HOTCA"),
                                                           Npaymentdate = row.Field<DateTime>("Npaymentdate"),
                                                           Cacnameachcredit = row.Field<string>("Cacnameachcredit"),
                                                           HThirdPartyGateway = row.Field<decimal>("HThirdPartyGateway"),
                                                           HEduCessFrEach = row.Field<decimal>("HEduCessFrEach"),
                                                           HShEuCessFrEach = row.Field<decimal>("HShEuCessFrEach"),
                                                           HKrishiCessFrEach = row.Field<decimal>("HKrishiCessFrEach"),
                                                           NnewAmtChgForReg70 = row.Field<decimal>("NnewAmtChgForReg70"),
                                                           Nislferflag = row.Field<decimal>("Nislferflag"),
                                                           BCommissionOravgrountoff = row.Field<decimal>("BCommissionOravgrountoff"),
                                                           Cmduserid = row.Field<string>("CMDuserid"),
                                                           Cemailc = row.Field<string>("CEmailc"),
                                                           Nnincome = row.Field<decimal>("Nnincome"),
                                                           NsttType = row.Field<decimal>("NsttType"),
                                                           NdefDpBill = row.Field<decimal>("NdefDpBill"),
                                                           Cholgec = row.Field<decimal>("Cholgec"),
                                                           Mcomouttdsdivrefund = row.Field<decimal>("Mcomouttdsdivrefund"),
                                                           NimpactCostCharge = row.Field<decimal>("NimpactCostCharge"),
                                                           NequityConvFee = row.Field<decimal>("NequityConvFee"),
                                                           NcdslCMRpostingFlag = row.Field<decimal>("NcdslCMRpostingFlag"),
                                                           Cuserip = row.Field<string>("Cuserip"),
                                                           Cgstdutytype = row.Field<string>("Cgstdutytype"),
                                                           Cperrolebased = row.Field<string>("Cperrolebased".ToString()),
                                                           NdpType = row.Field<int>("NdpType"),
                                                           Cqtybreakupbuy = row.Field<string>("cqtybreakupbuy"),
                                                           Cqtybreakupsale = row.Field<string>("cqtybreakupsale"),
                                                           CqtybreakupbuyFinal = row.Field<string>("cqtybreakupbuyfinal"),
                                                           CqtybreakupsaleFinal = row.Field<string>("cqtybreakupsalefinal"),
                                                           Nallownumberofwithdrawlstatusupdation = row.Field<decimal>("NallownumberofwithdrawlstatusupdationflagLDTRV"),
                                                           BLdMentionRemarks = row.Field<decimal>("BLdMentionRemarks"),
                                                           CLdRemarks = row.Field<string>("CLdRemarks"),
                                                           CclBSEgrossTnovr = row.Field<decimal>("CclBSEgrossTnovr"),
                                                           Cimsflag = row.Field<string>("Cimsflag"),
                                                           Cimsfile = row.Field<string>("Cimsfile"),
                                                           Cpisstatus = row.Field<string>("Cpisstatus"),
                                                           OptLockFlag = row.Field<int>("OptLockFlag"),
                                                           OptLockFortaxesFlag = row.Field<decimal>("OptLockFortaxesFlag"),
                                                           OptLockForndpchgFlag = row.Field<decimal>("OptLockForndpchgFlag"),
                                                           nfreezeStatus = row.Field<decimal>("NGstFreezeStatus"),
                                                           nfreezeTimeLimitMail = row.Field<decimal>("NGstFreezeTimeLimitMail"),
                                                           nfreezeTimeLimitBill = row.Field<decimal>("NGstFreezeTimeLimitBill"),
                                                           haircutCharge = row.Field<decimal>("Nhaircutcharge"),
                                                           CDebtFChargeType = row.Field<int>("CDebtFChargeType"),
                                                           Npostedbhardataupload = row.Field<decimal>("NPostedBhardataUploadflag"),
                                                           mConTractNote = row.Field<string>("mConTractNote"),
                                                           Dnetsalesdiv = row.Field<decimal>("dnetsalesdiv"),
                                                           PmiIndexFlag = row.Field<decimal>("PmiIndexFlag"),
                                                           MfImduniqueid = row.Field<string>("MfImduniqueid"),
                                                           AddbrokName = row.Field<string>("AddbrokName"),
                                                           Ktrno = row.Field<string>("Ktrno"),
                                                           Hmaxconvcharge = row.Field<decimal>("Hmaxconvcharge"),
                                                           Hmaxsebicharge = row.Field<decimal>("Hmaxsebicharge"),
                                                           Hmaxhincurrcharge = row.Field<decimal>("Hmaxhincurrcharge"),
                                                           Hmaxdischarge = row.Field<decimal>("Hmaxdischarge"),
                                                           Hmaxexcgmrkttranschrge = row.Field<decimal>("Hmaxexcgmrkttranschrge"),
                                                           Hmaxmktrtype = row.Field<decimal>("Hmaxmktrtype"),
                                                           Hmaxscripamt = row.Field<decimal>("Hmaxscripamt"),
                                                           Cordtime = row.Field<DateTime>("Cordtime"),
                                                           Nexeorder = row.Field<DateTime>("Nexeorder"),
                                                           Chedgeref = row.Field<decimal>("Chedgeref"),
                                                           NestbTranchgperc = row.Field<decimal>("NestbTranchgperc"),
                                                           Nestbtranchg = row.Field<decimal>("Nestbtranchg"),
                                                           CstbCharges = row.Field<string>("CstbCharges"),
                                                           MvcoTcma = row.Field<decimal>("MvcoTcma"),
                                                           NvcomeBcma = row.Field<decimal>("NvcomeBcma"),
                                                           NvcocTcmaNd = row.Field<decimal>("NvcocTcmaNd"),
                                                           NvcocBcmaNd = row.Field<decimal>("NvcocBcmaNd"),
                                                           NbillCount = row.Field<decimal>("NbillCount"),
                                                           DobligationDate = row.Field<DateTime>("DobligationDate"),
                                                           HmultiBrokCharge = row.Field<decimal>("HmultiBrokCharge"),
                                                           HmultiBrokCha = row.Field<decimal>("HMultiBrokCha"),
                                                           DgstBrok = row.Field<decimal>("DgstBrok"),
                                                           CsrnNo = row.Field<string>("CsrnNo"),
                                                           CsrcLocGstin = row.Field<string>("CsrcLocGstin"),
                                                           CsrcGstin = row.Field<string>("CsrcGstin"),
                                                           NnoOfBill = row.Field<decimal>("NnoOfBill"),
                                                           NnoOfClient = row.Field<decimal>("NnoOfClient"),
                                                           NpmsType = row.Field<decimal>("NpmsType"),
                                                           NfnaIfsc = row.Field<decimal>("NfnaIfsc"),
                                                           NbillBreak = row.Field<decimal>("NbillBreak"),
                                                           BAuditFlag = row.Field<int>("bAuditFlag"),
                                                           Cpforderno = row.Field<string>("cpforderno"),
                                                           CmasterTransactionId = row.Field<string>("cmasterTransactionId"),
                                                           Cchargesdescripclient = row.Field<string>("Cchargesdescripclient"),
                                                           Cmemcomdescripbuy = row.Field<string>("Cmemcomdescripbuy"),
                                                           Cmemcomdescripsale = row.Field<string>("Cmemcomdescripsale"),
                                                           Hvcoigstpartyon = row.Field<decimal>("Hvcoigstpartyon"),
                                                           Nisdpclosed = row.Field<decimal>("NisdpClosed")
                                                       }).ToList();
            // Returns the full list. The caller disposes it once compression is finished.
            return lstSTerminal;
        }
    }

}
