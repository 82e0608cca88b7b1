using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using cashandjournal;
using Ldcommon;
using jalletro;
namespace DAL
{
    public partial class dalDebitCreditNote
    {
        Database _DataBase;
        Ldcommon.ldclasslibrary _ClassLib = null;
        AldeRia.ldclasslibrary _ClassAddLib = null;
        Model.modUser _ModUser = null;

        public dalDebitCreditNote( Model.modUser vCurrUserObj)
        {
            _ClassLib = new Ldcommon.ldclasslibrary();
            _ClassAddLib = new AldeRia.ldclasslibrary();
            _ModUser = vCurrUserObj;
            _DataBase = DBHelper.GetDatabase( _ModUser );
            string String = DBConnection.Initconnection(_ModUser, _ClassLib, "");              //DAL Common
        }

        public DataTable getJournalVoucher(int tnAngleSelection,string tcMainString,string tcSubString,DateTime tdStartdate,DateTime tdEnddate)
        {
            DataTable loResult = null;
            try
            {
                string lcOPtionHistory, lcHistoryType;
                int lnOptionsel;
                lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "";
                lcHistoryType = "Debit / Credit Note";
                lnOptionsel = 495;

                new DAL.dalLDClassLibrary(_ModUser).OptionHistory(lcHistoryType, lcOPtionHistory, lnOptionsel, "Opened", "", "", 0);


                string lcMasterSlave = "M";
                int lnSubString = 0;
                String lcClientfilter = String.Empty;
                string lcMainString = String.Empty;
                int lnSubanglesel = 1;
                int lnNegetive = 0;
                int lnShowSchemeInterest = 0;
                int lnAnothermarket = 1;
                string lcAnotherMarketString = String.Empty;
                int lnAnothersubstringsel = 1;
                string lcAnothersubstring = String.Empty;
                int lnSubReceive=0, lnSubPay=0;


                string lcFirmnumber = _ModUser.FirmNumber;


                

                loResult = new DataTable();
                cashjournal loBusiness = new cashjournal();


                loResult = loBusiness.getJournalvoucher(tnAngleSelection, tcMainString, tcSubString, lcMasterSlave, lnSubString, lnSubanglesel, tdStartdate, tdEnddate, lnNegetive, lcClientfilter, lnShowSchemeInterest, lcMainString, lnSubReceive, lnSubPay, lnAnothermarket, lcAnotherMarketString, lnAnothersubstringsel, lcAnothersubstring, lcFirmnumber, _ClassLib);

                string lcErrormessage = _ClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loResult;
            }

            finally
            {
                DBConnection.Kill(_ClassLib);
            }
        }

        public DataTable getVoucherdetails(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, int tnEntirevoucher, string tcStartvoucherno, string tcEndvoucherno, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndClientName, string PreFinancialYear)
        {
            DataTable loResult = null;
            try
            {
                string lcOPtionHistory = string.Empty, lcHistoryType=string.Empty;
                int lnOptionsel = 0;
                if (tnAngleselection == 1)
                {
                    lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "All Debit Note";
                    lcHistoryType = "Debit / Credit Note";
                    lnOptionsel = 490;
                }

                else if (tnAngleselection == 2)
                {
                    lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "All Credit Note";
                    lcHistoryType = "Debit / Credit Note";
                    lnOptionsel = 492;
                }


                else if (tnAngleselection == 3)
                {
                    lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "All Date-Wise";
                    lcHistoryType = "Debit / Credit Note";
                    lnOptionsel = 494;
                }

                new DAL.dalLDClassLibrary(_ModUser).OptionHistory(lcHistoryType, lcOPtionHistory, lnOptionsel, "Opened", "", "", 0);

                string lcSOrting = "M";
                int lnAnohersort = 0;

                string lcFinancialYear = _ModUser.FinancialYear;
                string COmpDataStr;
           
                if (PreFinancialYear != "" && PreFinancialYear != _ModUser.FinancialYear && !String.IsNullOrWhiteSpace(PreFinancialYear))
                {
                        COmpDataStr = _ModUser.DataString;
                        _ModUser.FinancialYear = PreFinancialYear;
                        string SQLClassWork = DBConnection.Initconnection(_ModUser, _ClassLib, "");     //Common
                }

                loResult = new DataTable();
                cashjournal loBusiness = new cashjournal();



                loResult = loBusiness.getVoucherdetails(tnAngleselection, tcMainstring, tcSubstring, lcSOrting, tdStartdate, tdEnddate, lnAnohersort, _ClassLib, tnEntirevoucher, tcStartvoucherno, tcEndvoucherno, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndClientName);
                _ClassLib.gcFinancialyear = lcFinancialYear;
                _ModUser.FinancialYear = lcFinancialYear;

                string lcErrormessage = _ClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                if (loResult.Rows.Count <= 0)
                {
                    throw new Exception("Client Selections Not Validated !\n" + "Change Selections...!");
                }
                return loResult;
            }

            finally
            {
                DBConnection.Kill(_ClassLib);
            }

        }

        public DataSet getHighLowChequeDtls(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcMainString, string tcSubString, int tnEntireVouchernos, string tcStartVouchernumber, string tcEndvouchernumber)
        {

            DataSet loResult = null;
            try
            {

                string lcOPtionHistory=string.Empty, lcHistoryType=string.Empty;
                int lnOptionsel=0; string lcSortingorder = "M";
               if (tnAngleselection == 5)
                {
                    lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "High Amount Cheque Receive Voucher";
                    lcHistoryType = "Debit / Credit Note";
                    lnOptionsel = 533;
                }
               else if (tnAngleselection == 4)
                {
                    lcOPtionHistory = "From :" + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + "High Amount Cheque Payment Voucher";
                    lcHistoryType = "Debit / Credit Note";
                    lnOptionsel = 535;
                }

                new DAL.dalLDClassLibrary(_ModUser).OptionHistory(lcHistoryType, lcOPtionHistory, lnOptionsel, "Opened", "", "", 0);


              

                cashandjournal.cashjournal loBusiness = new cashandjournal.cashjournal();


               


                loResult = loBusiness.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, 0, tnAngleselection, 0, lcSortingorder, "", tcMainString, tcSubString, 0, String.Empty, "", 1, "", 1, "", -1, 1, "", 1, "", _ClassLib, tnEntireVouchernos, tcStartVouchernumber, tcEndvouchernumber);
                



                string lcErrormessage = _ClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                if (loResult.Tables[0].Rows.Count <= 0)
                {
                    throw new Exception("Client Selections Not Validated !\n" + "Change Selections...!");
                }
                return loResult;
            }

            finally
            {
                DBConnection.Kill(_ClassLib);
            }

        }

        public DataSet getCashBankClient(string tcMainString)
        {
            DataSet loResult = new DataSet();
            DbCommand loCommand = null;
            string lcWhereCondition = string.Empty;

            string[] SplitStr = tcMainString.Split(new string[] { "LEFT JOIN" }, StringSplitOptions.None);

            try
            {

                string[] lcQueryCreator = new string[1];

                lcQueryCreator[0] = "WHERE " +
                                    "M.FIRM_NUMBER = " + _ModUser.FirmNumber + " " + SplitStr[0];

                if (SplitStr.Length == 2)
                {
                    if (SplitStr[1] != "  P ON P.PARTY_CODE=M.PARTY_CODE")
                    {
                        lcQueryCreator[0] += "AND M.PRODUCT_ALLOW LIKE '%DEBITNOTE%'";
                    }
                }

                lcQueryCreator[0] += "AND M.PRODUCT_ALLOW LIKE '%DEBITNOTE%'";

                lcWhereCondition += DBHelper.QueryCreator(lcQueryCreator);

                loCommand = _DataBase.GetSqlStringCommand(lcWhereCondition);
                DBHelper.AddCursor(ref loCommand, "LS_CURSOR");
                loResult = _DataBase.ExecuteDataSet(loCommand);
            }
            finally
            {
                if (loCommand != null) loCommand.Dispose();
            }
            return loResult;

        }

        public DataTable getClientprintinformation(int tnAngleSelection, string tcClientFilter, int tnSortingOrder)
        {
            System.Data.DataTable loResult = null;
            try
            {
                

                loResult = new System.Data.DataTable();

                Stt loBusiness = new Stt();

                loResult = loBusiness.getClientprintinformation(_ClassLib, tcClientFilter, tnAngleSelection, tnSortingOrder, 0);

                string lcErrormessage = _ClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loResult;

            }
            finally
            {
                DBConnection.Kill(_ClassLib);
            }
           
        }

        public DataSet NBFCLedgerStock(ModBankSumParamSC _Param)
        {
            DataSet loResult = null;
            try
            {
                Velvoro.Ashikadetails Businessobj = new Velvoro.Ashikadetails();

                 loResult = Businessobj.NbfcLedgerstock(_Param.tdTransaction, _Param.tdFinancialupto, _Param.tcSecurityFirmnumber, _Param.tcNbfcFirmnumber, _ClassLib, _Param.tcIncludeMarginaccount, _Param.tcClearbalance);
                 string lcErrormessage = _ClassLib.gcErrormessage;

                 if (ErrorHelper.HasError(lcErrormessage))
                 {
                     throw new Exception(lcErrormessage);
                 }

                 if (loResult.Tables[0].Rows.Count <= 0)
                 {
                     throw new Exception("Records Not Found!");
                 }

                 return loResult;

            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally 
            {
                DBConnection.Kill(_ClassLib);
            }
        }

        public DataSet getClientAGTSReport(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleSelection, string tcMainString, string tcSubString, int tnIgnoreexchange, string tcHavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, string tcScripfilter, int tnNonemailclientonly, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcMainfilter,string tcLdOutputPath = "")
        {
            DataSet loResult = null;
            try
            {
                string lcOPtionHistory, lcHistoryType;
                int lnOptionsel;

                string[] InputConvertQry = new string[5];

                InputConvertQry[0] = (tnAngleSelection == 1 ? " Digital " : " Physical ");
                InputConvertQry[1] = " From ";
                InputConvertQry[2] = tdStartdate.ToString("dd/MM/yyyy");
                InputConvertQry[3] = " To ";
                InputConvertQry[4] = tdEnddate.ToString("dd/MM/yyyy");


                string lcAsOnDate = string.Concat(InputConvertQry);

                lcOPtionHistory = "[Agts]" + lcAsOnDate;
                lcHistoryType = "Agts Report";
                lnOptionsel = 2675;

                string lcMasterSlave = "M";
                int lnAngleSelsection = 0;
                string lcFirmNumber = _ModUser.FirmNumber;

                loResult = new DataSet();

               
                jalletro.Sebienreport bllObj = new jalletro.Sebienreport();

                bllBase.FileWrite("d:\\logs\\Sofware-Logs.txt", "tcMainString" + System.DateTime.Now.ToString());

                if (tcMainString == "")
                {

                    tcMainString = string.Empty;

                    DataTable loResultDtlTble = new DataTable();


                    loResultDtlTble = bllObj.Agtsdigitalclifilter(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleSelection, lnAngleSelsection, lcMasterSlave, tcMainString, tcSubString, tnIgnoreexchange, tcHavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, lcFirmNumber, _ClassLib, tcProductfilter, tcScripfilter, _ClassAddLib, tnNonemailclientonly, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcMainfilter, "GEN", tcLdOutputPath);

                    string lcErrormesg = _ClassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormesg))
                    {
                        throw new Exception(lcErrormesg);
                    }

                    loResult.Tables.Add(loResultDtlTble);

                    return loResult;
                }
                else
                {
                    loResult = bllObj.globalnetoutstandingposition(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleSelection, lnAngleSelsection, lcMasterSlave, tcMainString, tcSubString, tnIgnoreexchange, tcHavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, lcFirmNumber, _ClassLib, tcProductfilter, tcScripfilter, _ClassAddLib, tnNonemailclientonly, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcMainfilter);
                }

                double cout = 0;

                if (loResult != null && loResult.Tables[1].Rows.Count > 0)
                {
                    cout = loResult.Tables[1].Rows.Count;
                }

                bllBase.FileWrite("d:\\logs\\Sofware-Logs.txt", "tcMainString - End " + System.DateTime.Now.ToString() + " " + _ClassLib.gcErrormessage);

                string lcErrormesg1 = _ClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormesg1))
                {
                    throw new Exception(lcErrormesg1);
                }


                new DAL.dalLDClassLibrary(_ModUser).OptionHistory(lcHistoryType, lcOPtionHistory + " TotalRowCount " + Convert.ToString(cout) + " ", lnOptionsel, "Opened", "", "", 0);

                return loResult;
            }
            finally
            {
                DBConnection.Kill(_ClassLib);
            }
        }
    }
}
