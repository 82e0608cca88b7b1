/*
 * Backs a cheque-layout and branch-operator-profile screen on the business layer. Each read method
 * asks a new DAL object for a DataTable or DataSet and turns its rows into model lists with the
 * static or instance Fill helpers. It then packs those lists through Compressor into a clsZipFile;
 * one method returns the raw table instead. Save and update calls go straight to the DAL, and only
 * the profile update turns an error reply into an exception. The only shared state is CurrUserObj,
 * which every call hands to the DAL objects it creates, so no call order is required.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllPrePrintedChqSetupWin : BLL.BllDisposable
    {

        /// <summary>
        /// Stores the user only; no database work happens until a method is called, and each method
        /// builds its own DAL objects from CurrUserObj at that time.
        /// </summary>
        public bllPrePrintedChqSetupWin(Model.modUser currUser)
        {
            CurrUserObj = currUser;
        }

        /// <summary>
        /// Public setter, so replacing the user between calls changes the user and operator code
        /// used by every later DAL request made through this instance.
        /// </summary>
        public modUser CurrUserObj { get; set; }

        /// <summary>
        /// Fetches banks and branches for the operator in CurrUserObj.COPERATOR and packs both
        /// lists into one clsZipFile.
        /// </summary>
        public clsZipFile getCBCodeWin()
        {
            DataTable dtbank = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(21, 0, "", "", "", "", CurrUserObj.COPERATOR, "");
            // A null or row-less bank table still yields an empty list here, so the container
            // always gets a bank entry.
            List<PrePrintedChqWinSC> lstBank = FillGetAllBankDetails(dtbank);

            DataTable dt = new DataTable();
            dt = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", CurrUserObj.COPERATOR);
            // Unlike the bank path, this mapper does not guard against a null table, so a null
            // result from GetBranchMaster throws a NullReferenceException out of this method.
            List<PrePrintedChqWinSC> lstBranchName = FillGetBranchMasterSC(dt);

            List<ListContainer> vListContainer = new List<ListContainer>();

            // The lists are handed to AddCollection in bank-then-branch order; keep that order in
            // step with whatever unpacks the returned container.
            vListContainer = Compressor.AddCollection(new[]
                {
                    Compressor.ExeByte(lstBank, ""),
                    Compressor.ExeByte(lstBranchName, "")
            });
            return Compressor.Execute(vListContainer);
        }

        /// <summary>
        /// Maps bank rows into PrePrintedChqWinSC objects using only cBankCode and cBankName. It
        /// returns an empty list, never null, when the table is null or has no rows.
        /// </summary>
        private List<PrePrintedChqWinSC> FillGetAllBankDetails(DataTable dtBank)
        {
            List<PrePrintedChqWinSC> lstBank = new List<PrePrintedChqWinSC>();

            if (dtBank != null)
            {
                if (dtBank.Rows.Count > 0)
                {
                    lstBank = (from DataRow Mrow
                               in dtBank.Rows

                               select new PrePrintedChqWinSC()
                               {
                                   // The code column goes through StringWithoutTrim while the name
                                   // goes through String, so the two fields use different bllBase
                                   // converters. A table lacking CD gives every row cBankCode = ""
                                   // rather than throwing.
                                   cBankCode = dtBank.Columns.Contains("CD") ? bllBase.StringWithoutTrim(Mrow["CD"], true) : "",
                                   cBankName = dtBank.Columns.Contains("CBANKNAME") ? bllBase.String(Mrow["CBANKNAME"], true) : "",
                               }).ToList();
                }
            }
            return lstBank;
        }
        /// <summary>
        /// Passes the edited setup, the chosen banks and branches, and the global flag to the DAL
        /// unchanged. It returns the DAL's message as is, so unlike BranchOptProfileUpdate an error
        /// reply comes back as a normal string that callers must inspect.
        /// </summary>
        public string SaveChequeSetupWin(PrePrintedChqWinSC lst, List<PrePrintedChqWinSC> lstBank, List<PrePrintedChqWinSC> lstBranch, bool ChkGlobalCheck)
        {
            var vMessage = new DAL.DalPrePrintedChqSetupWin(CurrUserObj).SaveChequeSetup(lst, lstBank, lstBranch, ChkGlobalCheck);

            return vMessage;
        }

        /// <summary>
        /// Static mapper for branch rows carrying branch, CRO and CZO code/name pairs. Each column
        /// is optional and becomes "" when absent. The table itself must not be null, because the
        /// query enumerates vDataTable.Rows directly and the exception propagates through the empty
        /// finally.
        /// </summary>
        public static List<PrePrintedChqWinSC> FillGetBranchMasterSC(DataTable vDataTable)
        {
            List<PrePrintedChqWinSC> lstData = null;
            try
            {
                lstData = (from DataRow Mrow
                           in vDataTable.Rows

                           select new PrePrintedChqWinSC()
                           {
                               BRANCHCODE = vDataTable.Columns.Contains("COBCODE") ? bllBase.String(Mrow["COBCODE"], true) : "",
                               BRANCHNAME = vDataTable.Columns.Contains("COBNAME") ? bllBase.String(Mrow["COBNAME"], true) : "",
                               CROCODE = vDataTable.Columns.Contains("CROCODE") ? bllBase.String(Mrow["CROCODE"], true) : "",
                               CRONAME = vDataTable.Columns.Contains("CRONAME") ? bllBase.String(Mrow["CRONAME"], true) : "",
                               CZOCODE = vDataTable.Columns.Contains("CZOCODE") ? bllBase.String(Mrow["CZOCODE"], true) : "",
                               CZONAME = vDataTable.Columns.Contains("CZONAME") ? bllBase.String(Mrow["CZONAME"], true) : "",
                           }).ToList();
            }
            finally
            {

            }

            // On success this is a list, possibly empty; the null it starts with is only left if
            // the query throws, and then the method never returns.
            return lstData;
        }

        /// <summary>
        /// Loads the layout stored for one bank and branch and also returns, through RoleButton,
        /// the result of the page role check.
        /// </summary>
        public clsZipFile getChequeSetupWin(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            RoleButton = null;
            // The same RolesCheck call with identical arguments appears in getBranchOptProfile, so
            // both methods report the same role buttons.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("SP_PrePrintChequeWindow2.aspx", null, null);

            DataTable vDatatable = new DataTable();
            vDatatable = new DAL.DalPrePrintedChqSetupWin(CurrUserObj).getChequeSetup(tcBankCode, tcBranchCode);

            // The table must be non-null, since FillGetChequeSetup reads dt.Rows without a check.
            return Compressor.Execute(FillGetChequeSetup(vDatatable));
        }
        /// <summary>
        /// Runs the same DAL query as getChequeSetupWin but skips both the role check and the
        /// mapping, so callers get the untouched DataTable with its original column names.
        /// </summary>
        public DataTable getChequeSetupWindow(string tcBankCode, string tcBranchCode)
        {

            DataTable vDatatable = new DataTable();
            vDatatable = new DAL.DalPrePrintedChqSetupWin(CurrUserObj).getChequeSetup(tcBankCode, tcBranchCode);

            return vDatatable;
        }
        /// <summary>
        /// Maps layout rows one-to-one into PrePrintedChqWinSC. Every size and position is kept as
        /// a string, so no numeric parsing or range checking happens here.
        /// </summary>
        public List<PrePrintedChqWinSC> FillGetChequeSetup(DataTable dt)
        {
            List<PrePrintedChqWinSC> lstChequeSetup = new List<PrePrintedChqWinSC>();

            try
            {
                lstChequeSetup = (from DataRow Mrow
                                  in dt.Rows

                                  select new PrePrintedChqWinSC()
                                  {
                                      // Each field is optional per column. For example, a one-row
                                      // table without CCHEQUEBEARERPRINT yields one object whose
                                      // cChequeBearerPrint is "" while the other fields carry row
                                      // values.
                                      cBankCode = dt.Columns.Contains("cBankCode") ? bllBase.String(Mrow["cBankCode"], true) : "",
                                      BRANCHCODE = dt.Columns.Contains("BRANCHCODE") ? bllBase.String(Mrow["BRANCHCODE"], true) : "",
                                      cChequeHeight = dt.Columns.Contains("CCHEQUEHEIGHT") ? bllBase.String(Mrow["CCHEQUEHEIGHT"], true) : "",
                                      cChequeWidth = dt.Columns.Contains("CCHEQUEWIDTH") ? bllBase.String(Mrow["CCHEQUEWIDTH"], true) : "",
                                      cChequeDtXPosition = dt.Columns.Contains("CCHEQUEDTXPOSITION") ? bllBase.String(Mrow["CCHEQUEDTXPOSITION"], true) : "",
                                      cChequeDtYPosition = dt.Columns.Contains("CCHEQUEDTYPOSITION") ? bllBase.String(Mrow["CCHEQUEDTYPOSITION"], true) : "",
                                      cChequePayeeXPosition = dt.Columns.Contains("CCHEQUEPAYEEXPOSITION") ? bllBase.String(Mrow["CCHEQUEPAYEEXPOSITION"], true) : "",
                                      cChequePayeeYPosition = dt.Columns.Contains("CCHEQUEPAYEEYPOSITION") ? bllBase.String(Mrow["CCHEQUEPAYEEYPOSITION"], true) : "",
                                      cChequeAmtXPosition = dt.Columns.Contains("CCHEQUEAMTXPOSITION") ? bllBase.String(Mrow["CCHEQUEAMTXPOSITION"], true) : "",
                                      cChequeAmtYPosition = dt.Columns.Contains("CCHEQUEAMTYPOSITION") ? bllBase.String(Mrow["CCHEQUEAMTYPOSITION"], true) : "",
                                      cChequeAmtinWordXPosition = dt.Columns.Contains("CCHEQUEAMTINWORDXPOSITION") ? bllBase.String(Mrow["CCHEQUEAMTINWORDXPOSITION"], true) : "",
                                      cChequeAmtinWordYPosition = dt.Columns.Contains("CCHEQUEAMTINWORDYPOSITION") ? bllBase.String(Mrow["CCHEQUEAMTINWORDYPOSITION"], true) : "",
                                      cChequeAmtinWordXPosition1 = dt.Columns.Contains("CCHEQUEAMTINWORDXPOSITION1") ? bllBase.String(Mrow["CCHEQUEAMTINWORDXPOSITION1"], true) : "",
                                      cChequeAmtinWordYPosition1 = dt.Columns.Contains("CCHEQUEAMTINWORDYPOSITION1") ? bllBase.String(Mrow["CCHEQUEAMTINWORDYPOSITION1"], true) : "",
                                      cChequeBearerXPosition = dt.Columns.Contains("CCHEQUEBEARERXPOSITION") ? bllBase.String(Mrow["CCHEQUEBEARERXPOSITION"], true) : "",
                                      cChequeBearerYPosition = dt.Columns.Contains("CCHEQUEBEARERYPOSITION") ? bllBase.String(Mrow["CCHEQUEBEARERYPOSITION"], true) : "",
                                      cAccountPayableXPosition = dt.Columns.Contains("CACCOUNTPAYABLEXPOSITION") ? bllBase.String(Mrow["CACCOUNTPAYABLEXPOSITION"], true) : "",
                                      cAccountPayableYPosition = dt.Columns.Contains("CACCOUNTPAYABLEYPOSITION") ? bllBase.String(Mrow["CACCOUNTPAYABLEYPOSITION"], true) : "",
                                      cAccountPayablePrint = dt.Columns.Contains("CACCOUNTPAYABLEPRINT") ? bllBase.String(Mrow["CACCOUNTPAYABLEPRINT"], true) : "",
                                      cChequeBearerPrint = dt.Columns.Contains("CCHEQUEBEARERPRINT") ? bllBase.String(Mrow["CCHEQUEBEARERPRINT"], true) : ""

                                  }).ToList();
            }
            finally
            {

            }

            return lstChequeSetup;

        }

        /// <summary>
        /// Gathers three lookup lists for the branch operator profile screen: operators from the
        /// first table of the audit master set, exchanges from the first table of the terminal set,
        /// and the beneficiary master.
        /// </summary>
        public Model.clsZipFile getBrOprProfileBasicDtls()
        {

            try
            {
                int lnStatusCode = 0;
                int lnButtonNumber = 2;
                List<ListContainer> vListContainer = new List<ListContainer>();
                List<tblOperatorSC> OperationList = new List<tblOperatorSC>();
                List<ExchangeMaster> lstExchange = new List<ExchangeMaster>();
                List<GetBenMaster> lstBenMaster = new List<GetBenMaster>();

                DataSet dtCharges = new DAL.dalAuditAcGeneralDtls(CurrUserObj).getAuditMasterDtls();
                // Only Tables[0] is read, so the DataSet must contain at least one table or this
                // indexer throws.
                OperationList = new bllAuditAcGeneralDtls(CurrUserObj).getOperCode(dtCharges.Tables[0]);

                // The status code and button number are fixed locals passed through to
                // GetExchangeBookTypeDetails unchanged.
                DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).GetExchangeBookTypeDetails(lnStatusCode, lnButtonNumber);
                lstExchange = bllEltalioTerminalMaster.FillgetExchangemasterSC(ds.Tables[0]);

                DataTable dtTable = new DataTable();
                dtTable = new DAL.dalLDClassLibrary(CurrUserObj).getBenMaster(1);
                lstBenMaster = GetBenMaster(dtTable);

                // Container order is operators, exchanges, beneficiaries; a reader of the
                // clsZipFile must expect that sequence.
                vListContainer = Compressor.AddCollection(new[]
                {
                    Compressor.ExeByte(OperationList, ""),
                    Compressor.ExeByte(lstExchange, ""),
                    Compressor.ExeByte(lstBenMaster, "")
                    });
                return Compressor.Execute(vListContainer);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Static mapper for beneficiary rows. CBENDPCODE and CBENDPID are read without a Contains
        /// check, so a table missing either column makes the DataRow indexer throw
        /// ArgumentException. The other text columns fall back to "" and the numeric ones to 0.
        /// </summary>
        public static List<GetBenMaster> GetBenMaster(DataTable vDatatable)
        {

            List<GetBenMaster> lstData = null;
            try
            {
                lstData = (from DataRow Mrow
                           in vDatatable.Rows

                           select new GetBenMaster()
                           {

                               // Example: a table holding CBENDPCODE, CBENDPID and NMAXLINE only
                               // gives objects with those three filled, CDESCRIPTION and CPREFIX
                               // as "", and NSTARTNO, NORIGSTART and NPRODUCTCODE as 0.
                               CBENDPCODE = bllBase.String(Mrow["CBENDPCODE"], true),
                               CBENDPID = bllBase.String(Mrow["CBENDPID"], true),
                               CDESCRIPTION = vDatatable.Columns.Contains("CDESCRIPTION") ? bllBase.String(Mrow["CDESCRIPTION"], true) : "",
                               CPREFIX = vDatatable.Columns.Contains("CPREFIX") ? bllBase.String(Mrow["CPREFIX"], true) : "",
                               NMAXLINE = vDatatable.Columns.Contains("NMAXLINE") ? bllBase.Int32(Mrow["NMAXLINE"]) : 0,
                               NSTARTNO = vDatatable.Columns.Contains("NSTARTNO") ? bllBase.Int32(Mrow["NSTARTNO"]) : 0,
                               NORIGSTART = vDatatable.Columns.Contains("NORIGSTART") ? bllBase.Int32(Mrow["NORIGSTART"]) : 0,
                               NPRODUCTCODE = vDatatable.Columns.Contains("NPRODUCTCODE") ? bllBase.Int32(Mrow["NPRODUCTCODE"]) : 0,
                           }).ToList();
            }
            finally
            {

            }

            // Null is returned only if the query never assigned a list, which cannot happen
            // without an exception escaping first.
            return lstData;
        }
        /// <summary>
        /// Loads one operator's profile by tcOperator, runs the same page role check as
        /// getChequeSetupWin, and packs the mapped rows straight into a clsZipFile.
        /// </summary>
        public Model.clsZipFile getBranchOptProfile(string tcOperator, out string[] RoleButton)
        {
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("SP_PrePrintChequeWindow2.aspx", null, null);

            DataTable vDatatable = new DataTable();
            vDatatable = new DAL.DalPrePrintedChqSetupWin(CurrUserObj).getBranchOptProfile(tcOperator);

            return Compressor.Execute(FillBranchOptProfile(vDatatable));
        }
        /// <summary>
        /// Maps every profile column with no Contains checks, so the DAL table must carry all of
        /// these columns or the DataRow indexer throws ArgumentException on the first missing one.
        /// </summary>
        public List<modBranchOperatorProfile> FillBranchOptProfile(DataTable dt)
        {
            List<modBranchOperatorProfile> lstBrOpratorProfile = new List<modBranchOperatorProfile>();

            try
            {
                lstBrOpratorProfile = (from DataRow Mrow
                                       in dt.Rows

                                       select new modBranchOperatorProfile
                                       {
                                           // Flags and texts go through bllBase.String, while the
                                           // N-prefixed counts and day limits go through
                                           // bllBase.Int32; changing a column's type in the query
                                           // means switching the converter here too.
                                           COPERATOR = bllBase.String(Mrow["COPERATOR"], true),
                                           CMARKCLIENTACTIVE = bllBase.String(Mrow["CMARKCLIENTACTIVE"], true),
                                           CALLOWCLIENTBROKEDIT = bllBase.String(Mrow["CALLOWCLIENTBROKEDIT"], true),
                                           CALLOWNAMECHANGE = bllBase.String(Mrow["CALLOWNAMECHANGE"], true),
                                           CALLOWSUBBROKDETAILSCHANGE = bllBase.String(Mrow["CALLOWSUBBROKDETAILSCHANGE"], true),
                                           CALLOWDPCODEIDADD = bllBase.String(Mrow["CALLOWDPCODEIDADD"], true),
                                           NSUBBROKERAGELEVEL = bllBase.Int32(Mrow["NSUBBROKERAGELEVEL"]),
                                           CALLOWCHEQUEPRINTNAME = bllBase.String(Mrow["CALLOWCHEQUEPRINTNAME"], true),
                                           CRESTRICTDERIVATIVESOPTION = bllBase.String(Mrow["CRESTRICTDERIVATIVESOPTION"], true),
                                           CALLOWBANKDETAILS = bllBase.String(Mrow["CALLOWBANKDETAILS"], true),
                                           CUCCCOMPULSORY = bllBase.String(Mrow["CUCCCOMPULSORY"], true),
                                           CEMAILTO = bllBase.String(Mrow["CEMAILTO"], true),
                                           CEMAILCC = bllBase.String(Mrow["CEMAILCC"], true),
                                           CEMAILBC = bllBase.String(Mrow["CEMAILBC"], true),
                                           CNEWCLIENTADDED = bllBase.String(Mrow["CNEWCLIENTADDED"], true),
                                           CCLIENTSLABCHANGE = bllBase.String(Mrow["CCLIENTSLABCHANGE"], true),
                                           CSAUDARATECHANGE = bllBase.String(Mrow["CSAUDARATECHANGE"], true),
                                           CCLIENTCODECHANGE = bllBase.String(Mrow["CCLIENTCODECHANGE"], true),
                                           CDEMATTRANSFERFLAG = bllBase.String(Mrow["CDEMATTRANSFERFLAG"], true),
                                           CBENTOCLIENTID = bllBase.String(Mrow["CBENTOCLIENTID"], true),
                                           CCASHBANKRECEIPTEDIT = bllBase.String(Mrow["CCASHBANKRECEIPTEDIT"], true),
                                           CCASHBANKRECEIPTDELETE = bllBase.String(Mrow["CCASHBANKRECEIPTDELETE"], true),
                                           CCASHBANKPAYMENTEDIT = bllBase.String(Mrow["CCASHBANKPAYMENTEDIT"], true),
                                           CCASHBANKPAYMENTDELETE = bllBase.String(Mrow["CCASHBANKPAYMENTDELETE"], true),
                                           CJOURNALEDIT = bllBase.String(Mrow["CJOURNALEDIT"], true),
                                           CJOURNALDELETE = bllBase.String(Mrow["CJOURNALDELETE"], true),
                                           NBILLDATEPRINT = bllBase.Int32(Mrow["NBILLDATEPRINT"]),
                                           CALLOWONLYUPTOCRBALANCE = bllBase.String(Mrow["CALLOWONLYUPTOCRBALANCE"], true),
                                           NRECEIPTDAYSADD = bllBase.Int32(Mrow["NRECEIPTDAYSADD"]),
                                           NRECEIPTDAYSEDIT = bllBase.Int32(Mrow["NRECEIPTDAYSEDIT"]),
                                           NRECEIPTDAYSDELETE = bllBase.Int32(Mrow["NRECEIPTDAYSDELETE"]),
                                           NPAYMENTDAYSADD = bllBase.Int32(Mrow["NPAYMENTDAYSADD"]),
                                           NPAYMENTDAYSEDIT = bllBase.Int32(Mrow["NPAYMENTDAYSEDIT"]),
                                           NPAYMENTDAYSDELETE = bllBase.Int32(Mrow["NPAYMENTDAYSDELETE"]),
                                           NJOURNALDAYSADD = bllBase.Int32(Mrow["NJOURNALDAYSADD"]),
                                           NJOURNALDAYSEDIT = bllBase.Int32(Mrow["NJOURNALDAYSEDIT"]),
                                           NJOURNALDAYSDELETE = bllBase.Int32(Mrow["NJOURNALDAYSDELETE"]),
                                           NCONTRACTDAYPRINT = bllBase.Int32(Mrow["NCONTRACTDAYPRINT"]),
                                           CDISALLOWTHIRDPARTYCHEQUE = bllBase.String(Mrow["CDISALLOWTHIRDPARTYCHEQUE"], true),
                                           CCASHBANKRECEIPTCHECKERMAKER = bllBase.String(Mrow["CCASHBANKRECEIPTCHECKERMAKER"], true),
                                           CCASHBANKPAYMENTCHECKERMAKER = bllBase.String(Mrow["CCASHBANKPAYMENTCHECKERMAKER"], true),
                                           CALLOWCLIENTMASTEREXCEL = bllBase.String(Mrow["CALLOWCLIENTMASTEREXCEL"], true),
                                           CDEMATPAYOUTSTATUSQUO = bllBase.String(Mrow["CDEMATPAYOUTSTATUSQUO"], true),
                                           CALLOWTRAVERSEINCLIENTMASTER = bllBase.String(Mrow["CALLOWTRAVERSEINCLIENTMASTER"], true),
                                           CDEMATDPIDALLOWTOEDIT = bllBase.String(Mrow["CDEMATDPIDALLOWTOEDIT"], true),
                                           CALLOWSERIESACROSSBRANCH = bllBase.String(Mrow["CALLOWSERIESACROSSBRANCH"], true),
                                           CCONTRACTPRINTOUT = bllBase.String(Mrow["CCONTRACTPRINTOUT"], true),
                                           NUSEFIRSTBENACCOUNT = bllBase.Int32(Mrow["NUSEFIRSTBENACCOUNT"]),
                                           CBENFIRSTEXCHANGE = bllBase.String(Mrow["CBENFIRSTEXCHANGE"], true),
                                           CBENDPCODE = bllBase.String(Mrow["CBENDPCODE"], true),
                                           CBENDPID = bllBase.String(Mrow["CBENDPID"], true),
                                           NUSESECBENACCOUNT = bllBase.Int32(Mrow["NUSESECBENACCOUNT"]),
                                           CBENSECEXCHANGE = bllBase.String(Mrow["CBENSECEXCHANGE"], true),
                                           CSECBENDPCODE = bllBase.String(Mrow["CSECBENDPCODE"], true),
                                           CSECBENDPID = bllBase.String(Mrow["CSECBENDPID"], true),
                                       }).ToList();
            }
            finally
            {

            }

            // The list is empty, not null, when the table has no rows.
            return lstBrOpratorProfile;
        }

        /// <summary>
        /// Applies a branch operator profile update and returns an empty or extracted message on
        /// success, or throws on an error reply.
        /// </summary>
        public string BranchOptProfileUpdate(Model.BranchOperatorProfileParam vSpecialTermsConditionBrokParam)
        {
            // Calls OptionHistory with fixed arguments and the ApplicationLog type before the
            // update runs, so this call happens even when the update later fails.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("rShKwUtIxo7+36Ymwvt/4Q==", "vAOVXybxG0ZV4ck0a33lhQ==", 916, "uQofViOsnErJjGbpkJ/qdA==", "", "", 0, true, (int)Logtype.ApplicationLog);

            string vMsg = new DAL.DalPrePrintedChqSetupWin(CurrUserObj).BranchOptProfileUpdate(vSpecialTermsConditionBrokParam);
            string Message = string.Empty;
            // The DAL reports success as "Saved Successfully"; any other reply goes to HasError,
            // whose extracted message becomes the exception text, so callers never get an error
            // string back as a normal return value.
            if (!vMsg.EndsWith(" Successfully") && DAL.ErrorHelper.HasError(vMsg, out Message))
            {
                throw new Exception(Message);
            }

            // On a reply ending in " Successfully" the && short-circuits, HasError is never
            // called, and Message is still string.Empty. The success text itself is therefore not
            // returned; only a reply that HasError does not treat as an error returns its out
            // value.
            return Message;
        }
    }
}
