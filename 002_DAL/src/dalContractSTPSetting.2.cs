using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// Data access for per-client contract note and STP settings. Every query is limited to the
    /// current user's firm number and the operator filter from Loginoperatorfilter.
    /// </summary>
    public partial class dalContractSTPSetting : DalDispose
    {
        Database _dbENTLib;
        modUser CurrUserObj { get; set; }
        string _firmnumber;
        private ldclasslibrary _ldcommon = null;
        /// <summary>
        /// The database is chosen from the user through DBHelper.GetDatabase, so an instance works
        /// only against that user's database.
        /// </summary>
        public dalContractSTPSetting(Model.modUser vCurrUserObj)
            : base()
        {
            _ldcommon = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            this._dbENTLib = DBHelper.GetDatabase(this.CurrUserObj);
        }
        /// <summary>
        /// With AllRecords true, this returns one count row (column Reccount) and ignores
        /// ccliencode. Otherwise it lists settings joined with client details. A query failure
        /// propagates to the caller, and no history entry is written in that case.
        /// </summary>
        public DataSet GetContractSTPSetting(int? vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {
            DataSet lDataSetObj = new DataSet();
            DbCommand lDbCommandObj = null;
            string lcSQLQuery = string.Empty;
            ldclasslibrary objld = new ldclasslibrary();
            String lcFilterString = DBConnection.Initconnection(this.CurrUserObj, objld, "");
            try
            {
                // An out parameter must be assigned on every path that returns, so it is set
                // before any query work.
                Count = 0;
                if (AllRecords)
                {
                    lcSQLQuery = @"Select Count(*) As Reccount ";
                    lcSQLQuery += "  From CLIENTCONTRACTSTP where ICFIRMNUMBER='" + this.CurrUserObj.FirmNumber + "' ";
                    lcSQLQuery += objld.Loginoperatorfilter("Organizationlevel", "OperationQuerygroup", 1, true);
                    lcSQLQuery = DBHelper.QueryCreator(lcSQLQuery);
                }
                else
                {
                
               lcSQLQuery = @"Select ICOWNCODE, CLPAN, CLACCOUNTTYPE, CLSTATUS, CLACCOPENDATE, ";
                lcSQLQuery += "ICFIBSACCT,ICTERMCODE,TRADEOWNAC,ICINSTCLIENT,ICFII_CLIENT,ICWAREHOUSECLIENT, ";
                lcSQLQuery += "ICSERVICETAX,ICTURNOVERTAX,ICSTAMPCHARGES,ICOTHERCHARGES,ICLIEN1,ICLIEN2,ICLIEN3,ICLIEN4,ICLIEN5, ";
                lcSQLQuery += "ICPRINTCONTRACT,ICPRINTBILL,ICBSECUSTODIAN,ICNSECUSTODIAN,ICBSEFOCUSTODIAN,ICNSEFOCUSTODIAN, ";
                lcSQLQuery += "ICSTTAXES,ICINSTPAGEBREAK,ICBANKCODE,ICTAXINCL,ICSEBREGINO,ICSTPPROVIDER,ICExchCode, ";
                lcSQLQuery += "ICFUNDMGRCODE,ICCUSTODIANSEBI,ICCONTRACTDEL,ICMCXCashCustodian,ICMCXFOCustodian,ICContractGrid,ICNSECURRCUSTODIAN,ICBSECURRCUSTODIAN";
                lcSQLQuery += "  From CLIENTCONTRACTSTP,CLIENTS1 where CLCLIENT1.ICFIRMNUMBER=CLIENTCONTRACTSTP.ICFIRMNUMBER and CLCLIENT1.ICOWNCODE=CLIENTCONTRACTSTP.ICCLIENTCODE and CLIENTCONTRACTSTP.ICFIRMNUMBER='" + this.CurrUserObj.FirmNumber + "' ";
                lcSQLQuery += objld.Loginoperatorfilter("Organizationlevel", "OperationQuerygroup", 1, true);
                // A null or empty code lists every client of the firm. Single quotes are doubled
                // so the code stays one SQL literal, e.g. O'NEIL becomes 'O''NEIL'.
                if (!string.IsNullOrEmpty(ccliencode))
                {
                    lcSQLQuery += "  and ICOWNCODE='" + ccliencode.Replace("'", "''") + "' ";
                }
                }
                lDbCommandObj = this._dbENTLib.GetSqlStringCommand(lcSQLQuery);
                DBHelper.AddCursor(ref lDbCommandObj, ":CRECORDSET");
                DBHelper.AddCursor(ref lDbCommandObj, ":CRECORDSETTR");
                lDataSetObj = this._dbENTLib.ExecuteDataSet(lDbCommandObj);

                // "All" is logged as is. A null code logs "Client Code :" with nothing after it.
                string lstrParam = "Client Code :"+ (ccliencode=="All" ?"All":ccliencode);
                short vnMenuID = 1386;
                // This runs only after the query has succeeded, so failed queries leave no history
                // entry.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("QUERY INFO",lstrParam ,vnMenuID , "" , "","",0 ,true , Convert.ToDecimal(1));

            }
            finally
            {
               
                // The command is disposed even when the query throws, and the exception still
                // reaches the caller.
                if (lDbCommandObj != null) lDbCommandObj.Dispose();
            }
           
            return lDataSetObj;
        }
        /// <summary>
        /// Loads the settings row for one client. Unlike the other two methods, it writes no
        /// history entry.
        /// </summary>
        public DataSet GetContactSTPGrid(string lcClientCode)
        {
            DataSet lDataSetObj = new DataSet();
            DbCommand lDbCommandObj = null;
            string lcSQLQuery = string.Empty;
            ldclasslibrary objld = new ldclasslibrary();
            String lcFilterString = DBConnection.Initconnection(this.CurrUserObj,objld,"");
            try
            {
                lcSQLQuery = @"Select ICOWNCODE, CLPAN, CLACCOUNTTYPE, CLSTATUS, CLACCOPENDATE, ";
                lcSQLQuery += "ICFIBSACCT,ICTERMCODE,TRADEOWNAC,ICINSTCLIENT,ICFII_CLIENT,ICWAREHOUSECLIENT, ";
                lcSQLQuery += "ICSERVICETAX,ICTURNOVERTAX,ICSTAMPCHARGES,ICOTHERCHARGES,ICLIEN1,ICLIEN2,ICLIEN3,ICLIEN4,ICLIEN5, ";
                lcSQLQuery += "ICPRINTCONTRACT,ICPRINTBILL,ICBSECUSTODIAN,ICNSECUSTODIAN,ICBSEFOCUSTODIAN,ICNSEFOCUSTODIAN, ";
                lcSQLQuery += "ICSTTAXES,ICINSTPAGEBREAK,ICBANKCODE,ICTAXINCL,ICSEBREGINO,ICSTPPROVIDER,ICExchCode, ";
                lcSQLQuery += "ICFUNDMGRCODE,ICCUSTODIANSEBI,ICCONTRACTDEL,ICMCXCashCustodian,ICMCXFOCustodian,ICContractGrid,ICNSECURRCUSTODIAN,ICBSECURRCUSTODIAN ";
                lcSQLQuery += "  From CLIENTCONTRACTSTP,CLIENTS1 where CLCLIENT1.ICFIRMNUMBER=CLIENTCONTRACTSTP.ICFIRMNUMBER and CLCLIENT1.ICOWNCODE=CLIENTCONTRACTSTP.ICClientCode ";
                lcSQLQuery += " and CLIENTCONTRACTSTP.ICFIRMNUMBER ='" + this.CurrUserObj.FirmNumber + "'";
                // A null code becomes an empty literal. Oracle treats '' as NULL, so the
                // comparison matches no row and the result comes back empty.
                lcSQLQuery += " and CLIENTCONTRACTSTP.ICClientCode ='" + (lcClientCode ?? string.Empty).Replace("'", "''") + "'";
                lcSQLQuery += objld.Loginoperatorfilter("Organizationlevel", "OperationQuerygroup", 1, true);
                lDbCommandObj = this._dbENTLib.GetSqlStringCommand(lcSQLQuery);
                DBHelper.AddCursor(ref lDbCommandObj, ":CRECORDSET");
                lDataSetObj = this._dbENTLib.ExecuteDataSet(lDbCommandObj);
            }
            finally
            {
                if (lDbCommandObj != null)
                {
                    lDbCommandObj.Dispose();
                }
            }
           
            return lDataSetObj;
        }
        /// <summary>
        /// Saves one client's settings through SP_Clientcontractstp_update. It returns "" on
        /// success and the exception message on any failure, so callers must test the string rather
        /// than catch.
        /// </summary>
        public string GetContractSTPDetail(Model.ClientContractSTPParam vContractStp)
        {
            string nReturn = null;
            DbCommand lDbCommandObj = null;
            try
            {
                string msg = "Client Code :"+vContractStp.icowncode;
                short vnnMenu = 1386;
                // The history entry is written before the procedure runs. It is therefore recorded
                // even when the update fails. If logging itself throws, the update is never sent.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("QUERY INFO", msg , vnnMenu , "" , "","",0 ,true , 1);
                lDbCommandObj = this._dbENTLib.GetStoredProcCommand("SP_Clientcontractstp_update");
                this._dbENTLib.AddInParameter(lDbCommandObj, "pICOWNCODE", DbType.String, vContractStp.icfirmnumber);
                // The financial year comes from the current user, not from the parameter object.
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_finyear", DbType.String, this.CurrUserObj.FinancialYear);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_fibsacct", DbType.String, vContractStp.icfibsacct);
                this._dbENTLib.AddInParameter(lDbCommandObj, "PIICOWNCODE", DbType.String, vContractStp.icowncode);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_termcode", DbType.String, vContractStp.ictermcode);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_tradeownac", DbType.String, vContractStp.ictradeownac);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_insclient", DbType.String, vContractStp.icinstclient);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_fiiclient", DbType.String, vContractStp.icfiiclient);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_warehouseclient", DbType.String, vContractStp.icwarehouseclient);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_servtax", DbType.String, vContractStp.icservicetax);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_turntax", DbType.String, vContractStp.icturnovertax);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_stampcharges", DbType.String, vContractStp.icstampcharges);
                this._dbENTLib.AddInParameter(lDbCommandObj, "pi_othercharges", DbType.String, vContractStp.icothercharges);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_Clien1", DbType.String, vContractStp.iclien1);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_Clien2", DbType.String, vContractStp.iclien2);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_Clien3", DbType.String, vContractStp.iclien3);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_Clien4", DbType.String, vContractStp.iclien4);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_Clien5", DbType.String, vContractStp.iclien5);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_PrintContract", DbType.String, vContractStp.icprintcontract);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_PrintBill", DbType.String, vContractStp.icprintbill);
                // Blank or whitespace-only values are replaced before sending. The BSE, NSE and
                // BSE F&O custodians, the SEBI registration number, the custodian SEBI field and
                // contract delivery get "NA". The NSE F&O, MCX and currency custodians, bank code,
                // STP provider, exchange code and fund manager code get "Choice". All other fields
                // are passed as given, including null.
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_BSECustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbsecustodian) ? "NA" : vContractStp.icbsecustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_NSECustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icnsecustodian) ? "NA" : vContractStp.icnsecustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_BSEFOCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbsefocustodian) ? "NA" : vContractStp.icbsefocustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_NSEFOCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icnsefocustodian) ? "Choice" : vContractStp.icnsefocustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_STTaxes", DbType.String, vContractStp.icsttaxes);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_InstPageBreak", DbType.String, vContractStp.icinstpagebreak);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_BankCode", DbType.String,string.IsNullOrWhiteSpace(vContractStp.icbankcode) ? "Choice" : vContractStp.icbankcode);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_TaxIncl", DbType.String, vContractStp.ictaxincl);                
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_SEBRegiNo", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icsebregino) ? "NA" : vContractStp.icsebregino);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_STPProvider", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icstpprovider) ? "Choice" : vContractStp.icstpprovider);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_ExchCode", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icexchcode) ? "Choice" : vContractStp.icexchcode);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_FundMgrCode", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icfundmgrcode) ? "Choice" : vContractStp.icfundmgrcode);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_CustodianSebi", DbType.String, string.IsNullOrWhiteSpace(vContractStp.iccustodiansebi) ? "NA" : vContractStp.iccustodiansebi);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_ContractDel", DbType.String, string.IsNullOrWhiteSpace(vContractStp.iccontractdel) ? "NA" : vContractStp.iccontractdel);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_MCXCashCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icmcxcashcustodian) ? "Choice" : vContractStp.icmcxcashcustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_MCXFOCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icmcxfocustodian) ? "Choice" : vContractStp.icmcxfocustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_ContractGrid", DbType.String, vContractStp.iccontractgrid);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_NSECurrCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icnsecurrcustodian) ? "Choice" : vContractStp.icnsecurrcustodian);
                this._dbENTLib.AddInParameter(lDbCommandObj, "Pi_BSECurrCustodian", DbType.String, string.IsNullOrWhiteSpace(vContractStp.icbsecurrcustodian) ? "Choice" : vContractStp.icbsecurrcustodian);

                // The affected-row count is not checked. Reaching the next line counts as success
                // even if no row changed.
                int lnReturn = this._dbENTLib.ExecuteNonQuery(lDbCommandObj);
                nReturn = "";

            }
            catch (Exception lx)
            {
                // Only the message is kept. The exception type and stack trace do not reach the
                // caller.
                nReturn = lx.Message;
            }
            finally
            {

                if (lDbCommandObj != null)
                {
                    lDbCommandObj.Dispose();
                }
            }
            return nReturn;
        }
    }
}
