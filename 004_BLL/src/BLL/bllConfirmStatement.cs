/*
 * Produces confirmation-statement output for clients. getClientAccFilter fetches a client list and
 * returns it packaged by Execute. getConfirmStatementDosFile maps the client-list angle selection
 * onto backend, angle and data-session ids, then loads transactions, the client account list and,
 * optionally, notional profit and loss. It passes all of these to ConfirmStateDOSPrint.Ledger and
 * zips the file named by the ledger's output setting. getformattedClientCode turns a
 * comma-separated code list into the IN clause used only by the client-list query.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using BLL.DosReports.MainReports;

namespace BLL
{
    public class bllConfirmStatement : BllDisposable
    {
        #region private Property

        private Model.modUser CurrUserObj { get; set; }
        #endregion

        public bllConfirmStatement(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region Fetch Data
        /// <summary>
        /// Returns the client list from dalNotionalProfitLossDer.getClientList, mapped by
        /// bllCommon.FillgetClientListTableSC. lcFilter must not be null, because Trim is called on
        /// it.
        /// </summary>
        public clsZipFile getClientAccFilter(int _Angleselection, string _Ordercriteria, string _Cashstring,
           string _Fostring, string lcFilter, string tcStartclientcode, string tcEndclientcode,
           string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract,
           int tnOnlyFailures, string tcDigitalFilter)
        {

            try
            {
                DataTable dt = new DataTable();
                bllCommon vbllCommon = new bllCommon();
                string filter = string.Empty;
                if (lcFilter.Trim() != string.Empty)
                {
                    // The comparison uses the untrimmed value, so " O" falls into the else branch
                    // and is quoted as " O" rather than matching an empty CL_CONSOLED.
                    if (lcFilter == "O")
                    {
                        filter = " CL_CONSOLED = ''";
                    }
                    else
                    {
                        // Single quotes are doubled so the value stays inside the SQL literal: O'K
                        // becomes CL_CONSOLED = 'O''K'.
                        filter = " CL_CONSOLED = '" + lcFilter.Replace("'", "''") + "'";
                    }

                }

                dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(_Angleselection, 0, " ", " ", filter, " ", "N", "");
                // Angle selection 2 is passed to the second query as 1; all other values pass
                // through unchanged.
                _Angleselection = _Angleselection == 2 ? 1 : _Angleselection;
                dt = new dalNotionalProfitLossDer(CurrUserObj).getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailures, 0, DateTime.MinValue);

                List<getClientlisttable> lst = bllCommon.FillgetClientListTableSC(dt);

                return lst.Execute();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Wraps each comma-separated code in quotes, doubling any single quotes, and joins them
        /// into an IN clause: "A1,B2" becomes "IN ('A1', 'B2')". Codes are not trimmed, so "A1, B2"
        /// yields ' B2' with its leading space.
        /// </summary>
        private string getformattedClientCode(string clientCodes)
        {
            string newClientCode = string.Empty;
            string[] codes = clientCodes.Split(',');
            foreach (string code in codes)
            {
                newClientCode += $"'{code.Replace("'", "''")}', ";
            }

            if (newClientCode.Length > 0)
            {
                // Drops the trailing ", " left by the last loop pass before wrapping the list in
                // IN ( ).
                newClientCode = newClientCode.Substring(0, newClientCode.Length - 2);
                newClientCode = $"IN ({newClientCode})";
            }
            return newClientCode;
        }

        /// <summary>
        /// Builds a confirmation-statement PDF for the given client codes and returns it zipped.
        /// SendOptionTo "P" uses the requested report type; any other value forces "B".
        /// </summary>
        public clsZipFile getConfirmStatementDosFile(string ClientCode,
            NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria,
            ConfirmStateFilterCriteria objConfirmStateFilterCriteria
            )
        {
            // These defaults hold whenever ClientListAngleSelection is none of 1, 2, 4, 7, 8 or 9.
            // Selection 2 sets the same values explicitly.
            int tnBackendId = 4;
            int tnAngleSelection = 1;
            int tcDatasessionid = 6;
            List<TransactionEntity> lstTrans = new List<TransactionEntity>();
            List<NotionalProfitLossDerEntity> lstNotionalPrfloss = new List<NotionalProfitLossDerEntity>();
            List<getClientlisttable> lstClientlist = new List<getClientlisttable>();

            DataTable dt = new DataTable();

            // The selection maps to (backend, angle, session) as follows: 4 to (5,4,10), 8 to
            // (6,8,11), 9 to (7,9,12), 7 to (5,7,10), 1 to (5,1,10) and 2 to (4,1,6).
            if (objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 4)
            {
                tnBackendId = 5;
                tnAngleSelection = 4;
                tcDatasessionid = 10;
            }
            else if (objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 8)
            {
                tnBackendId = 6;
                tnAngleSelection = 8;
                tcDatasessionid = 11;
            }
            else if(objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 9)
            {
                tnBackendId = 7;
                tnAngleSelection = 9;
                tcDatasessionid = 12;
            }
            else if (objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 7)
            {
                tnBackendId = 5;
                tnAngleSelection = 7;
                tcDatasessionid = 10;
            }
            else if (objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 1)
            {
                tnBackendId = 5;
                tnAngleSelection = 1;
                tcDatasessionid = 10;
            }
            else if (objNotionalPrfLossFilterCriteria.ClientListAngleSelection == 2)
            {
                tnBackendId = 4;
                tnAngleSelection = 1;
                tcDatasessionid = 6;
            }

            string clientCodes = "" ;
            // A null or blank ClientCode leaves clientCodes empty, so the client-list query
            // receives no IN clause.
            if (string.IsNullOrWhiteSpace(ClientCode) )
            {
                clientCodes="";
            }
            else
            {
                clientCodes = getformattedClientCode(ClientCode);
            }

            

            // The transaction and notional queries receive the raw comma-separated ClientCode;
            // only getClientList gets the formatted IN clause.
            dt = new dalNotionalProfitLossDer(CurrUserObj).getTransactions(tnBackendId, ClientCode, "", "", "", "", "",
                objNotionalPrfLossFilterCriteria.CashString,
                objNotionalPrfLossFilterCriteria.FoString,
                objNotionalPrfLossFilterCriteria.StockExchangeCode,
                objNotionalPrfLossFilterCriteria.tcStartclientcode, objNotionalPrfLossFilterCriteria.tcEndclientcode,
                objNotionalPrfLossFilterCriteria.tcStartclientname, objNotionalPrfLossFilterCriteria.tcEndclientname);
            lstTrans = new bllTransactions(CurrUserObj).FillTransactions(dt, false);

            dt = new bllNotionalProfitLossDer(CurrUserObj).getClientList(tnAngleSelection,
                objNotionalPrfLossFilterCriteria.SortingBy,
                objNotionalPrfLossFilterCriteria.CashString,
                objNotionalPrfLossFilterCriteria.FoString,
                clientCodes,
                objNotionalPrfLossFilterCriteria.tcStartclientcode,
                objNotionalPrfLossFilterCriteria.tcEndclientcode,
                objNotionalPrfLossFilterCriteria.tcStartclientname,
                objNotionalPrfLossFilterCriteria.tcEndclientname,
                objNotionalPrfLossFilterCriteria.tcClientfilter,
                objNotionalPrfLossFilterCriteria.tnPrintbouncedContract,
                objNotionalPrfLossFilterCriteria.tnOnlyFailure,
                objNotionalPrfLossFilterCriteria.MergedContract,
                objNotionalPrfLossFilterCriteria.TransactionDate);
            lstClientlist = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(dt);
            // Notional profit and loss is loaded only when OSDetails is 1. Otherwise an empty list
            // is passed, so the print call still receives a non-null list.
            if (objConfirmStateFilterCriteria.OSDetails == 1)
            {
                dt = new dalNotionalProfitLossDer(CurrUserObj)
                       .getNotionalProfitLoss(tcDatasessionid, ClientCode, "", "", "", "", "",
                       objNotionalPrfLossFilterCriteria.CashString, objNotionalPrfLossFilterCriteria.FoString,
                       true, objNotionalPrfLossFilterCriteria.tlOptionsatprevclose);
                lstNotionalPrfloss = new bllNotionalProfitLossDer(CurrUserObj).FillNotionalPrtLoss(dt);
            }
            else
                lstNotionalPrfloss = new List<NotionalProfitLossDerEntity>(); 

            ConfirmStateDOSPrint.Ledger loPdfPrint = new ConfirmStateDOSPrint.Ledger(CurrUserObj);
            // The directory part of FileName is dropped before ".pdf" is appended: "C:\out\stmt"
            // gives "stmt.pdf". The zip step later uses the same name.
            loPdfPrint.tcOutputfile = $"{Path.GetFileName(objConfirmStateFilterCriteria.FileName)}.pdf";
            loPdfPrint.tnTotcopies = objConfirmStateFilterCriteria.NoOfCopies;
            loPdfPrint.gcFinancialyear = CurrUserObj.FinancialYear;
            loPdfPrint.gcFirmname = CurrUserObj.CompanyName;
            // ScripWiseBreakUp is passed to the ledger as its trimmed string form.
            loPdfPrint.tcSpecialmessage = objNotionalPrfLossFilterCriteria.ScripWiseBreakUp.ToString().Trim();

            if (objConfirmStateFilterCriteria.SendOptionTo == "P")
                loPdfPrint.tcReportselect = objNotionalPrfLossFilterCriteria.ReportType;
            else
                loPdfPrint.tcReportselect = "B";
            // This runs before fnZipData, which is given the same tcOutputfile name set above.
            loPdfPrint.PrintConfirmStateByClient(lstTrans, lstNotionalPrfloss, lstClientlist, objNotionalPrfLossFilterCriteria, objConfirmStateFilterCriteria, ClientCode);

            return ServerZip.fnZipData(loPdfPrint.tcOutputfile);     

            #endregion

        }


    }
}
