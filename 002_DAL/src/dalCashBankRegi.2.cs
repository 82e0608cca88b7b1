using System;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalCashBankRegi: DalDispose
    {
        private Database mdatabase;
        private Model.modUser oCurrUserLocal;
        private String lcErrmsg;
        private ldclasslibrary oEmpLibObj = null;

        public dalCashBankRegi(Model.modUser vCurrUserObj)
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

        public DataSet getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection
            , int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, string tcStartchequeno,
            string tcEndchequeno, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone
            , string tcZonefilter, int tnEntireregion, string tcRegionfilter, string p_XmlFileName, string lcDosFileName, int tnCopies, string ctxtFileName, string PreFinancialYear)
        {
            DataSet ds = null;
            AldeRia.ldclasslibrary oAldeRia = new AldeRia.ldclasslibrary();
            cashandjournal.cashjournal oReceipt = new cashandjournal.cashjournal();
            try
            {
                string Preyear = CurrUserObj.FinancialYear;
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string currentjv = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string st = DBConnection.Initconnection(CurrUserObj, oEmpLibObj,"");
                }
                ds = oReceipt.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                   tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tcStartchequeno, tcEndchequeno, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                   tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, oEmpLibObj, 1, "", "");

                this.oEmpLibObj.gcFinancialyear = Preyear; CurrUserObj.FinancialYear = Preyear;
                this.lcErrmsg = this.oEmpLibObj.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrmsg)) throw new Exception(this.lcErrmsg);
                return ds;
            }
            finally
            {
                DBConnection.Kill(this.oEmpLibObj);
                oReceipt.Dispose();
                oReceipt = null;
                oAldeRia.Dispose();
                oAldeRia = null;
            } 
        }

        public string UpdateCashrpmainLedger(string lnBankreco, string Jvnumchk)
        {
            string ltLedgerUpdate = string.Empty;
            ltLedgerUpdate = ltLedgerUpdate + "Update ";
            ltLedgerUpdate += "rpmain";
            ltLedgerUpdate = ltLedgerUpdate + " set bankreconamount=ISNULL(bankreconamount,0)+" + lnBankreco + ",setupby='C'";
            ltLedgerUpdate = ltLedgerUpdate + " where invdpcode='" + CurrUserObj.FirmNumber + "' and (cashdate+cashtime)<=" + Jvnumchk + " and finyear='" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
            return ltLedgerUpdate;
        }



        public string UpdateLager(string lnBankreco, string Jvnumchk)
        {
            string ltLedgerUpdate = string.Empty;
            ltLedgerUpdate += "Update ";
            ltLedgerUpdate = ltLedgerUpdate + "ldbfledger set bankreconamount=ISNULL(bankreconamount,0)+" + lnBankreco + ",up_flag='C'";
            ltLedgerUpdate = ltLedgerUpdate + " where invdpcode='" + CurrUserObj.FirmNumber + "' and (voudate+voutime)<=" + Jvnumchk + " and finyear='" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
            return ltLedgerUpdate;
        }

        public string UpdateCashpmainElsePart(string Jvnumchk)
        {
            string ltLedgerUpdate = string.Empty;
            ltLedgerUpdate +="Update ";
            ltLedgerUpdate = ltLedgerUpdate + "rpmain";
            ltLedgerUpdate = ltLedgerUpdate + " set rpmain.vouchernumber=Setcheckno.setvouno ,rpmain.chequenumber=Setcheckno.setchequeno,";
            ltLedgerUpdate = ltLedgerUpdate + "stnbnklog=isnull(Setcheckno.stnbnklog,''),";
            ltLedgerUpdate = ltLedgerUpdate + " format=isnull(Setcheckno.format,' ') ";
            ltLedgerUpdate = ltLedgerUpdate + " where invdpcode='" + CurrUserObj.FirmNumber + "' and (cashdate+cashtime)=" + Jvnumchk + " and finyear='" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";

            return ltLedgerUpdate;
        }
        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, oEmpLibObj);
                string ltErrorMessage = oEmpLibObj.gcErrormessage;
                if(ErrorHelper.HasError(ltErrorMessage)) throw new Exception(ltErrorMessage);
            }
            catch (Exception E)
            {
                throw new Exception(E.Message);
            }
        }

        public DataTable RefreshCBankSmary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnAngleSelection, int tnDataSessId, string tcBackend,
          int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            DataTable dt = null;
            System.Collections.Generic.List<Model.GetCashBankDetail> CnslDetails = new System.Collections.Generic.List<Model.GetCashBankDetail>();
            cashbankdetails.cashbank ocashbank = new cashbankdetails.cashbank();

            try
            {
                string Preyear = CurrUserObj.FinancialYear;
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string currentjv = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string st = DBConnection.Initconnection(CurrUserObj, oEmpLibObj,"");
                }
                dt = ocashbank.getCashbanksummary(tcCashbankcode, tdStartdate, tdEnddate, tnAngleSelection, tnDataSessId, tcBackend,
             tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, oEmpLibObj);

                this.lcErrmsg = this.oEmpLibObj.gcErrormessage;
                oEmpLibObj.gcFinancialyear = Preyear; CurrUserObj.FinancialYear = Preyear;
                if(ErrorHelper.HasError(this.lcErrmsg)) throw new Exception(this.lcErrmsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(this.oEmpLibObj);
                ocashbank.Dispose();
                ocashbank = null;
            }
        }
    }
}
