using System;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCashBankStatement : DalDispose
    {
        private Database mdatabase;
        private Model.modUser oCurrUserLocal;
        private String lcErrmsg;
        private ldclasslibrary oEmpLibObj = null;
       
        public dalCashBankStatement(Model.modUser vCurrUserObj)
        {
            this.oEmpLibObj = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string st = DBConnection.Initconnection(CurrUserObj, oEmpLibObj,"");
        }

        private Model.modUser CurrUserObj
        {
            get { return oCurrUserLocal; }
            set { oCurrUserLocal = value; }
        }

        public DataTable Bankstmt(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string OptionTyp, string PreFinancialYear)
        {
            DataTable dt = null;
            string reporthed= string.Empty;
            Bankreco.bkreco bkreco = new Bankreco.bkreco();
            try
            {
                string Preyear = CurrUserObj.FinancialYear;
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string currentjv = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string st = DBConnection.Initconnection(CurrUserObj, oEmpLibObj,"");
                }

                    if (OptionTyp == "BANK_STAT")
                {
                    dt = bkreco.Bankstmt(tcCashbankcode, tdStartdate, tdEnddate, oEmpLibObj, tnOpeningbalance);
                    reporthed = "LD.BankStatement";
                } else if(OptionTyp == "CMS_BANK_STAT") {
                    dt = bkreco.CmsBankstmt(tcCashbankcode, tdStartdate, tdEnddate, oEmpLibObj, tnOpeningbalance);
                    reporthed = "LD.CMSBankStatement";
                }

                oEmpLibObj.gcFinancialyear = Preyear; CurrUserObj.FinancialYear = Preyear;
                this.lcErrmsg = this.oEmpLibObj.gcErrormessage;
                if(ErrorHelper.HasError(this.lcErrmsg)) throw new Exception(this.lcErrmsg);

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Menu Option", reporthed, 1193, "Report History", "", "", 0, true, 1);

                return dt;
            }
            finally
            {
                DBConnection.Kill(this.oEmpLibObj);
                bkreco.Dispose();
                bkreco = null;
            }
        }

    }
}
