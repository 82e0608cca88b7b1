/*
 * Serves audit report screens: each get method writes an option history entry describing the
 * request, asks dalAuditAcGeneralDtls for the matching rows, maps them into a list of report
 * models and returns that list compressed as a clsZipFile. The underscore-prefixed public mappers
 * each turn one DataTable into one model list, one object per row, and keep no state of their own.
 * The get methods share the three option fields and the auditDataAccess field, and each call
 * overwrites them. Cleanup of the data access object, the data set or table and the model lists
 * runs in finally, whether the call returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DAL;
using System.Security.Principal;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// The user given to the constructor; every option history entry and every data access
        /// object in this class is created with it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Created fresh inside each get method and disposed and nulled by ReleaseResources in that
        /// method's finally block, so it holds a value only while a call is running.
        /// </summary>
        private dalAuditAcGeneralDtls auditDataAccess;

        /// <summary>
        /// Only stores the user; no database work happens until a get method is called.
        /// </summary>
        public bllAuditAcGeneralDtls(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Disposes the data access object of the last view and clears it, so a second call does
        /// nothing.
        /// </summary>
        private void ReleaseResources()
        {
            if (auditDataAccess != null) auditDataAccess.Dispose();
            auditDataAccess = null;
        }

        // The option history entry of the screen's last view: code, text and option number.
        private string OptionCode;
        private string OptionDetail;
        /// <summary>
        /// Every get method assigns all three before writing its history entry, so values from an
        /// earlier call never reach a later entry.
        /// </summary>
        private int OptionId;

        #region AuditJournal
        /// <summary>
        /// Returns the audit journal rows for one operation as a compressed package. tcOperation
        /// picks the history text, the option id and the mapper: "Delete" uses _AuditJourDelete,
        /// "Add" uses _AuditJourAdd and "Edit" uses _AuditJourEdt. The comparisons are exact and
        /// case-sensitive, so any other value, null included, is logged under the edited text and
        /// id 1668 but maps nothing, and an empty container list is compressed. The other filters
        /// go to the data access layer unchanged.
        /// </summary>
        public clsZipFile getAuditJournal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcOperatorCode, int tnVoucher
           , string tcVoucherFrom, string tcVoucherTo, int tnVoucherDate, int tnSortingFilter, string tcOperation)
        {

            // Declared outside try so finally can dispose whichever list the chosen branch filled;
            // the other two stay null.
            List<AuditJourDelSC> listAuditJourDel = null;
            List<AuditJourAddSC> listAuditJourAdd = null;
            List<AuditJourEdtSC> listAuditJourEdt = null;

            // Declared outside try for the same reason; it is disposed in finally, after the
            // result has been built.
            DataSet vDataSet = null;

            try
            {
                OptionCode = "<option-code>";
                // Builds the request part of the history text. The dates go through
                // Convert.ToString, so their format follows the current culture. A null, empty or
                // whitespace operator code is written as two single quotes, giving
                // 'OperatorCode':'' at the end, while any other code is inserted as is, without
                // quotes.
                string optionHistoryString = @"'startdate':" + System.Convert.ToString(tdAuditstartdate) + @", 'enddate':" + System.Convert.ToString(tdAuditenddate) + @",'OperatorCode':" + (string.IsNullOrWhiteSpace(tcOperatorCode) ? "''" : tcOperatorCode);

                if (tcOperation == "Delete")
                {
                    OptionDetail = @"View Deleted Entires from Audit Journal: ";
                    OptionId = 1659;
                }
                else if(tcOperation == "Add")
                {
                    OptionDetail = @"View Added Entires from Audit Journal: ";
                    OptionId = 1661;
                }
                else
                {
                    OptionDetail = @"View Edited Entires from Audit Journal: ";
                    OptionId = 1668;
                }

                // The history entry is written before the query runs, so the view is recorded even
                // if fetching or mapping throws later.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail + optionHistoryString, OptionId, "", "", "", 0, true, 1);
                // Starts empty so that an operation matching none of the branches below still
                // returns a container list.
                List<ListContainer> listListContainer = new List<ListContainer>();
                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                // Only Tables[0] of the returned set is read below, so the set must hold at least
                // one table.
                vDataSet = auditDataAccess.getAuditJournal(tdAuditstartdate, tdAuditenddate, tnOperator, tcOperatorCode, tnVoucher, tcVoucherFrom, tcVoucherTo, tnVoucherDate, tnSortingFilter, tcOperation);

                if (tcOperation == "Delete")
                {
                    listAuditJourDel = _AuditJourDelete(vDataSet.Tables[0]);
                    // The mapped list goes through Compressor.ExeByte and AddCollection, and the
                    // container list that comes back replaces the empty one.
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditJourDelSC>>(listAuditJourDel));
                }
                else if (tcOperation == "Add")
                {
                    listAuditJourAdd = _AuditJourAdd(vDataSet.Tables[0]);
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditJourAddSC>>(listAuditJourAdd));
                }
                else if (tcOperation == "Edit")
                {
                    listAuditJourEdt = _AuditJourEdt(vDataSet.Tables[0]);
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditJourEdtSC>>(listAuditJourEdt));
                }
                // The result is built here, before finally runs, so the lists and the data set are
                // disposed only after Execute has used them.
                return Compressor.Execute<List<ListContainer>>(listListContainer);
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller only after the finally block below has done its
                // cleanup.
                throw ex;
            }
            finally
            {
                // Cleanup runs on success and on failure; each helper takes its variable by ref,
                // and a list left unset by an unused branch or by an early throw is passed as
                // null.
                ReleaseResources();
                DisposeDataSet(ref vDataSet);
                DisposeGenericList<AuditJourDelSC>(ref listAuditJourDel);
                DisposeGenericList<AuditJourAddSC>(ref listAuditJourAdd);
                DisposeGenericList<AuditJourEdtSC>(ref listAuditJourEdt);

            }


        }
        /// <summary>
        /// Maps every row of the table to one AuditJourAddSC in row order; an empty table yields an
        /// empty list, not null. A column missing from the table makes the DataRow indexer throw
        /// ArgumentException.
        /// </summary>
        public List<AuditJourAddSC> _AuditJourAdd(DataTable vDataTable)
        {
            List<AuditJourAddSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditJourAddSC
                           {
                               // Entryno is unboxed directly, so the column must hold a non-null
                               // Int32; DBNull or another numeric type throws
                               // InvalidCastException. Every other column goes through a ToSafe
                               // conversion.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               VoucherDescription = rw["VoucherDescription"].ToSafeString()
                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        /// <summary>
        /// Same shape as _AuditJourAdd, plus the posted, deleted and unpost columns that only the
        /// delete view carries.
        /// </summary>
        public List<AuditJourDelSC> _AuditJourDelete(DataTable vDataTable)
        {
            List<AuditJourDelSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditJourDelSC
                           {
                               // Entryno needs a non-null Int32 here as well. IsUnPost is read
                               // under that spelling into IsUnpost through ToSafeInt; DataRow name
                               // lookup falls back to a case-insensitive match when no exact match
                               // exists.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               PostedOn = rw["PostedOn"].ToSafeDateTime(),
                               PostedBy = rw["PostedBy"].ToSafeString(),
                               DeletedOn = rw["DeletedOn"].ToSafeDateTime(),
                               DeletedBy = rw["DeletedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               VoucherDescription = rw["VoucherDescription"].ToSafeString(),
                               IsUnpost = rw["IsUnPost"].ToSafeInt()
                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        /// <summary>
        /// Edit view mapping: the posted columns but no deleted ones, plus Editedfrom and
        /// Editedinto, both read as text.
        /// </summary>
        public List<AuditJourEdtSC> _AuditJourEdt(DataTable vDataTable)
        {
            List<AuditJourEdtSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditJourEdtSC
                           {
                               // As in the other entry mappers, a DBNull or non-Int32 Entryno
                               // throws InvalidCastException while the list is built.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               PostedOn = rw["PostedOn"].ToSafeDateTime(),
                               PostedBy = rw["PostedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               VoucherDescription = rw["VoucherDescription"].ToSafeString(),
                               Editedfrom = rw["Editedfrom"].ToSafeString(),
                               Editedinto = rw["Editedinto"].ToSafeString()
                           }).ToList();

            }
            finally
            {

            }
            return listRet;
        }
        #endregion
        #region AuditClientDpAccounts
        /// <summary>
        /// Single-shape report: always logs option 1302 and maps Tables[0] with _AuditClDpAc. The
        /// history text uses the key 'Accountcode' with the same blank-to-quotes rule as the
        /// journal view. tnAcctorOperator and tnIgnoreacctopname only reach the data access layer.
        /// </summary>
        public clsZipFile getAuditClientDpAccounts(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            List<AuditClDpAccountSC> listAuditClDpAc = null;
            DataSet vDataSet = null;

            try
            {
                OptionCode = "<option-code>";
                OptionDetail = @"View Client/DP Account Dates in Trail Balance: ";
                OptionId = 1302;
                // The separator before 'Accountcode' has spaces around the comma, unlike the
                // strings of the other views, so the logged text differs slightly in layout.
                string optionHistoryString = @"'startdate':" + System.Convert.ToString(tdAuditstartdate) + @", 'enddate':" + System.Convert.ToString(tdAuditenddate) + @" , 'Accountcode':" + (string.IsNullOrWhiteSpace(tcAccountcode) ? "''" : tcAccountcode);

                // Logged before the query, so a failed fetch still leaves a history entry.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail + optionHistoryString, OptionId, "", "", "", 0, true, 1);

                List<ListContainer> listListContainer = new List<ListContainer>();
                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                vDataSet = auditDataAccess.getAuditClientDpAccounts(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);

                // Expects the returned set to hold at least one table; only the first is mapped.
                listAuditClDpAc = _AuditClDpAc(vDataSet.Tables[0]);
                listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditClDpAccountSC>>(listAuditClDpAc));
                // Built before finally disposes the list and the data set.
                return Compressor.Execute<List<ListContainer>>(listListContainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseResources();
                DisposeDataSet(ref vDataSet);
                DisposeGenericList<AuditClDpAccountSC>(ref listAuditClDpAc);

            }

        }

        /// <summary>
        /// Copies the Tb-prefixed and Acc-prefixed column groups, each with a date and added,
        /// modified, deleted and undeleted stamps, one object per row.
        /// </summary>
        public List<AuditClDpAccountSC> _AuditClDpAc(DataTable vDataTable)
        {

            List<AuditClDpAccountSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditClDpAccountSC
                           {
                               // There is no direct cast here; every column goes through a ToSafe
                               // conversion, so the unboxing failure of the entry mappers does not
                               // arise, though a missing column still throws ArgumentException.
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               TbDate = rw["TbDate"].ToSafeDateTime(),
                               TbAddedOn = rw["TbAddedOn"].ToSafeDateTime(),
                               TbAddedBy = rw["TbAddedBy"].ToSafeString(),
                               TbModifiedOn = rw["TbModifiedOn"].ToSafeDateTime(),
                               TbModifiedBy = rw["TbModifiedBy"].ToSafeString(),
                               TbDelOn = rw["TbDelOn"].ToSafeDateTime(),
                               TbDelBy = rw["TbDelBy"].ToSafeString(),
                               TbUnDelOn = rw["TbUnDelOn"].ToSafeDateTime(),
                               TbUnDelBy = rw["TbUnDelBy"].ToSafeString(),
                               AccDate = rw["AccDate"].ToSafeDateTime(),
                               AccAddedOn = rw["AccAddedOn"].ToSafeDateTime(),
                               AccAddedBy = rw["AccAddedBy"].ToSafeString(),
                               AccModifiedOn = rw["AccModifiedOn"].ToSafeDateTime(),
                               AccModifiedBy = rw["AccModifiedBy"].ToSafeString(),
                               AccDelOn = rw["AccDelOn"].ToSafeDateTime(),
                               AccDelBy = rw["AccDelBy"].ToSafeString(),
                               AccUnDelOn = rw["AccUnDelOn"].ToSafeDateTime(),
                               AccUnDelBy = rw["AccUnDelBy"].ToSafeString()

                           }).ToList();

            }
            finally
            {

            }

            return listRet;



        }
        #endregion
        #region AuditCashBankTransaction
        /// <summary>
        /// Cash/bank counterpart of getAuditJournal: tcOperation selects option id 1714, 1716 or
        /// 1729 and one of the _AuditCB mappers, with the same exact matching and the same empty
        /// result for any value other than "Delete", "Add" or "Edit". tcAccountFilter is logged
        /// under the key 'Acctcode'.
        /// </summary>
        public clsZipFile getAuditCashBank(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname
            , int tnAcctorOperator, int tnVoucher, string tcVoucherFrom, string tcVoucherTo, string tcOperation)
        {

            List<AuditCashBkDelSC> listAuditCBDel = null;
            List<AuditCashBkAddSC> listAuditCBAdd = null;
            List<AuditCashBkEditSC> listAuditCBEdt = null;

            DataSet vDataSet = null;
            try
            {
                // Starts empty, so an operation matching no branch below returns an empty
                // container list.
                List<ListContainer> listListContainer = new List<ListContainer>();
                OptionCode = "<option-code>";
                // A null, empty or whitespace account filter is logged as two single quotes; dates
                // follow the current culture.
                string optionHistoryString = @"'startdate':" + System.Convert.ToString(tdAuditstartdate) + @", 'enddate':" + System.Convert.ToString(tdAuditenddate) + @",'Acctcode':" + (string.IsNullOrWhiteSpace(tcAccountFilter) ? "''" : tcAccountFilter);

                if (tcOperation == "Delete")
                {
                    OptionDetail = @"View Deleted Entires from Cash/Bank Transactions : ";
                    OptionId = 1714;
                }
                else if (tcOperation == "Add")
                {
                    OptionDetail = @"View Added Entires from Cash/Bank Transactions : ";
                    OptionId = 1716;
                }
                else
                {
                    OptionDetail = @"View Edited Entires from Cash/Bank Transactions: ";
                    OptionId = 1729;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail + optionHistoryString, OptionId, "", "", "", 0, true, 1);
                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                // All filter arguments, tcOperation included, are forwarded unchanged; only
                // Tables[0] of the result is mapped.
                vDataSet = auditDataAccess.getAuditCashBank(tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter, tnIgnoreacctopname, tnAcctorOperator, tnVoucher, tcVoucherFrom, tcVoucherTo, tcOperation);

                if (tcOperation == "Delete")
                {
                    listAuditCBDel = _AuditCBDelete(vDataSet.Tables[0]);
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditCashBkDelSC>>(listAuditCBDel));

                }
                else if (tcOperation == "Add")
                {
                    listAuditCBAdd = _AuditCBAdd(vDataSet.Tables[0]);
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditCashBkAddSC>>(listAuditCBAdd));
                }
                else if (tcOperation == "Edit")
                {
                    listAuditCBEdt = _AuditCBEdt(vDataSet.Tables[0]);
                    listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditCashBkEditSC>>(listAuditCBEdt));
                }
                return Compressor.Execute<List<ListContainer>>(listListContainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes in the same order as getAuditJournal: data access first, then the data
                // set, then the three lists, two of which are always still null.
                ReleaseResources();
                DisposeDataSet(ref vDataSet);
                DisposeGenericList<AuditCashBkDelSC>(ref listAuditCBDel);
                DisposeGenericList<AuditCashBkAddSC>(ref listAuditCBAdd);
                DisposeGenericList<AuditCashBkEditSC>(ref listAuditCBEdt);
            }

        }

        /// <summary>
        /// One AuditCashBkAddSC per row. EntryDate and EntryDate2 are read as dates but EntryDate3
        /// as text, and UserName is copied alongside AddedBy and ModifiedBy.
        /// </summary>
        public List<AuditCashBkAddSC> _AuditCBAdd(DataTable vDataTable)
        {
            List<AuditCashBkAddSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditCashBkAddSC
                           {
                               // Entryno must hold a non-null Int32, or the unboxing cast throws
                               // InvalidCastException.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               EntryDate2 = rw["EntryDate2"].ToSafeDateTime(),
                               EntryDate3 = rw["EntryDate3"].ToSafeString(),
                               ReferenceNo = rw["ReferenceNo"].ToSafeString(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               UserName = rw["UserName"].ToSafeString()
                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        /// <summary>
        /// The delete view adds DeletedOn, DeletedBy, PostedOn and PostedBy to the columns of the
        /// add view.
        /// </summary>
        public List<AuditCashBkDelSC> _AuditCBDelete(DataTable vDataTable)
        {
            List<AuditCashBkDelSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditCashBkDelSC
                           {
                               // Same Entryno rule as the other entry mappers; a single bad row
                               // fails the whole list.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               EntryDate2 = rw["EntryDate2"].ToSafeDateTime(),
                               EntryDate3 = rw["EntryDate3"].ToSafeString(),
                               ReferenceNo = rw["ReferenceNo"].ToSafeString(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               DeletedOn = rw["DeletedOn"].ToSafeDateTime(),
                               DeletedBy = rw["DeletedBy"].ToSafeString(),
                               PostedOn = rw["PostedOn"].ToSafeDateTime(),
                               PostedBy = rw["PostedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               UserName = rw["UserName"].ToSafeString()
                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        /// <summary>
        /// Edit view: the posted columns plus Editedfrom and Editedinto, without the deleted
        /// columns.
        /// </summary>
        public List<AuditCashBkEditSC> _AuditCBEdt(DataTable vDataTable)
        {
            List<AuditCashBkEditSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditCashBkEditSC
                           {
                               // Entryno is unboxed directly here too, so DBNull in that column
                               // throws.
                               Entryno = (int)rw["Entryno"],
                               Voucher = rw["Voucher"].ToSafeString(),
                               AccountCode = rw["AccountCode"].ToSafeString(),
                               AccountTitle = rw["AccountTitle"].ToSafeString(),
                               EntryDate = rw["EntryDate"].ToSafeDateTime(),
                               EntryDate2 = rw["EntryDate2"].ToSafeDateTime(),
                               EntryDate3 = rw["EntryDate3"].ToSafeString(),
                               ReferenceNo = rw["ReferenceNo"].ToSafeString(),
                               Credit = rw["Credit"].ToSafeDecimal(),
                               Debit = rw["Debit"].ToSafeDecimal(),
                               AddedOn = rw["AddedOn"].ToSafeDateTime(),
                               AddedBy = rw["AddedBy"].ToSafeString(),
                               ModifiedOn = rw["ModifiedOn"].ToSafeDateTime(),
                               ModifiedBy = rw["ModifiedBy"].ToSafeString(),
                               PostedOn = rw["PostedOn"].ToSafeDateTime(),
                               PostedBy = rw["PostedBy"].ToSafeString(),
                               EntryDescription = rw["EntryDescription"].ToSafeString(),
                               UserName = rw["UserName"].ToSafeString(),
                               Editedfrom = rw["Editedfrom"].ToSafeString(),
                               Editedinto = rw["Editedinto"].ToSafeString()
                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        #endregion
        #region AuditUserModification
        /// <summary>
        /// Logs option 1773 with both dates written straight into OptionDetail, then maps a
        /// DataTable the data layer returns directly rather than a DataSet, so no Tables[0] lookup
        /// is needed.
        /// </summary>
        public clsZipFile getAuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate)
        {
            DataTable vDataTable = null;
            List<AuditUserModiSC> listAuditUserModi = null;
            try
            {
                OptionCode = "<option-code>";
                // There is no operator filter here, so the detail text carries only the two
                // culture-formatted dates and is passed without a separate request string.
                OptionDetail = @"View User Modification: 'startdate': " + System.Convert.ToString(tdAuditstartdate) + @", 'enddate':" + System.Convert.ToString(tdAuditenddate);
                OptionId = 1773;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail, OptionId, "", "", "", 0, true, 1);

                List<ListContainer> listListContainer = new List<ListContainer>();
                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                // The table comes back directly and is mapped as a whole.
                vDataTable = auditDataAccess.getAuditUserModification(tdAuditstartdate, tdAuditenddate);
                listAuditUserModi = _AuditUserModi(vDataTable);
                listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditUserModiSC>>(listAuditUserModi));
                return Compressor.Execute<List<ListContainer>>(listListContainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseResources();
                // DisposeDataTable rather than DisposeDataSet, matching the DataTable returned
                // above.
                DisposeDataTable(ref vDataTable);
                DisposeGenericList<AuditUserModiSC>(ref listAuditUserModi);

            }


        }
        /// <summary>
        /// Copies five columns, all as strings, BulaDate and BulaTime included, so no date
        /// conversion happens in this mapper.
        /// </summary>
        public List<AuditUserModiSC> _AuditUserModi(DataTable vDataTable)
        {
            List<AuditUserModiSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditUserModiSC
                           {
                               Bulaquisha = rw["Bulaquisha"].ToSafeString(),
                               Operator = rw["Operator"].ToSafeString(),
                               BulaDate = rw["BulaDate"].ToSafeString(),
                               BulaTime = rw["BulaTime"].ToSafeString(),
                               Balak = rw["Balak"].ToSafeString()

                           }).ToList();

            }
            finally
            {

            }

            return listRet;


        }

        #endregion
        #region AuditUserLogon
        /// <summary>
        /// Logs option 1791 with the operator filter, a blank one written as two single quotes,
        /// then maps the table returned for tcOperator and the date range.
        /// </summary>
        public clsZipFile getAuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcOperator)
        {
            DataTable vDataTable = null;
            List<AuditUserLogonSC> listAuditLogon = null;
            try
            {
                // Built before the option fields are set; the entry is written only once all three
                // are assigned.
                string optionHistoryString = @"'startdate':" + System.Convert.ToString(tdAuditstartdate) + @", 'enddate':" + System.Convert.ToString(tdAuditenddate)
                            + @",'Operator':" + (string.IsNullOrWhiteSpace(tcOperator) ? "''" : tcOperator);

                OptionCode = "<option-code>";
                OptionDetail = @"View User Logon/Logoff/Lock/Unlock: ";
                OptionId = 1791;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionCode, OptionDetail + optionHistoryString, OptionId, "", "", "", 0, true, 1);

                List<ListContainer> listListContainer = new List<ListContainer>();
                auditDataAccess = new dalAuditAcGeneralDtls(CurrUserObj);
                // Like getAuditUserModification, the data layer returns a DataTable, disposed with
                // DisposeDataTable in finally.
                vDataTable = auditDataAccess.getAuditUserLogon(tdAuditstartdate, tdAuditenddate, tcOperator);

                listAuditLogon = _AuditLogon(vDataTable);
                listListContainer = Compressor.AddCollection(Compressor.ExeByte<List<AuditUserLogonSC>>(listAuditLogon));
                return Compressor.Execute<List<ListContainer>>(listListContainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseResources();
                DisposeDataTable(ref vDataTable);
                DisposeGenericList<AuditUserLogonSC>(ref listAuditLogon);

            }

        }
        /// <summary>
        /// One AuditUserLogonSC per row; only Datetime is converted to a date and the other three
        /// columns are copied as text.
        /// </summary>
        public List<AuditUserLogonSC> _AuditLogon(DataTable vDataTable)
        {
            List<AuditUserLogonSC> listRet = null;
            try
            {
                listRet = (from rw in vDataTable.Rows.Cast<DataRow>()
                           select new AuditUserLogonSC
                           {
                               Username = rw["Username"].ToSafeString(),
                               Datetime = rw["Datetime"].ToSafeDateTime(),
                               Activity = rw["Activity"].ToSafeString(),
                               Ip = rw["Ip"].ToSafeString()

                           }).ToList();

            }
            finally
            {

            }

            return listRet;
        }
        #endregion

    }
}
