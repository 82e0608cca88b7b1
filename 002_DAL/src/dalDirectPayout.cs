#pragma warning disable 1591
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Wraps the direct payout, notional demat and ELTALIO export routines. The constructor prepares
    /// one gobjldcommon that every call on the instance shares, and no method here calls
    /// DBConnection.Kill on it. Each routine reports failure through gcErrormessage, which is
    /// rethrown as an Exception.
    /// </summary>
    public partial class dalDirectPayout
    {
        Database loDb;
        Model.modUser mUser;
        
        Ldcommon.ldclasslibrary gobjldcommon = null;
        /// <summary>
        /// Field initializers run before the constructor body, so these objects exist before
        /// Initconnection is called.
        /// </summary>
        Ldcommon.ldclasslibrary gobjalderia = new Ldcommon.ldclasslibrary();
        directpayout.directpayout gobjdirectpayout =new directpayout.directpayout();
        String lcErrmsg = string.Empty;


      /// <summary>
      /// Access Modifier :  Public
      /// This method is Contructor
      /// It is Contain Database object and opens the connection for the user
      /// </summary>
      /// <param name="vCurrUserObj"></param>
        public dalDirectPayout(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            loDb = DBHelper.GetDatabase(CurrUserObj);
			gobjldcommon = new Ldcommon.ldclasslibrary();
            string initconn = DBConnection.Initconnection(CurrUserObj,gobjldcommon, string.Empty);
        }

        /// <summary>
        /// Access Modifier :  Public
        /// This method contain CurrUser Object of Model
        /// Set CurrUser Object and get User Information 
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get { return mUser; }
            set { mUser = value; }
        }

        /// <summary>
        ///Access Modifier :  Public
        /// Method : - Save Direct Payout
        /// Calls  Save Method  of  Directpayout
        /// </summary>
        /// <param name="xmlfile"></param>
        /// <param name="param"></param>
        /// <returns></returns>
             public String SaveDirectpayoutd(String xmlfile, Model.modDirectPayoutparam param)
        {
            lcErrmsg = string.Empty;
            dalLDClassLibrary dLd = new dalLDClassLibrary(CurrUserObj);
            // Audit code 2347 is shared by upload, download and processing, and only the text
            // tells them apart. It is written before the save, so it is logged even if the save
            // fails.
            dLd.OptionHistory(Constants.gccmManualPosting, "Direct Payout File Uploaded", 2347, "", "", "");
            String strSave = gobjdirectpayout.SaveDirectpayout(gobjldcommon, xmlfile, 
                Convert.ToDateTime(param.Sharedt), Convert.ToDateTime(param.Execdt),
            param.passDematEntries);
            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);
            return strSave;
        }


        /// <summary>
        ///Access Modifier :  Public
        /// Method : - Export direct payout data
        /// Calls  Export function  of  Directpayout
        /// </summary>
        /// <param name="param"></param>
        /// <param name="path"></param>
        /// <param name="DtFile"></param>
        /// <returns></returns>
        public DataTable ExportDirectpayout(Model.modDirectPayoutparam param,string path,out DataTable DtFile)
        {
            lcErrmsg = string.Empty;
            dalLDClassLibrary dLd = new dalLDClassLibrary(CurrUserObj);
            dLd.OptionHistory(Constants.gccmManualPosting, "Direct Payout File Downloaded", 2347, "", "", "");
            DataTable strExport = gobjdirectpayout.ExportDirectpayout(
                gobjldcommon, param.tcCashSettlementfilterExport, path, out DtFile);
            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);
            return strExport;
        }
        /// <summary>
        /// Access Modifier :  Public
        /// Method : -Get Data
        /// Runs the payout transfer and returns its data
        /// </summary>
        /// <returns></returns>
        public DataTable getDirectPayoutddetails(String BrchXmlFile,Model.modDirectPayoutparam param)
        {
            lcErrmsg = string.Empty;
            // The description is built before history is written. If FromDate or ToDate fails to
            // convert, the run stops with no audit entry.
            string strDesc = "Direct Payout Processing Between " + 
                Convert.ToDateTime(param.FromDate).ToString("dd/MM/yyyy") + " - " + Convert.ToDateTime(param.ToDate).ToString("dd/MM/yyyy");
            dalLDClassLibrary dLd = new dalLDClassLibrary(CurrUserObj);
          dLd.OptionHistory(Constants.gccmManualPosting,
                strDesc + " Executed",
                 2347, "", "", "");
            // SelectedBseEXchItem must be non-null, because its fields are read directly for the
            // transfer.
            DataTable DtGetpayoutdet = gobjdirectpayout.Payouttransfer(1,
                       param.SelectedBseEXchItem.EXCHCODE,
                       param.SelectedBseEXchItem.GROUPCODE,
                       param.SelectedBseEXchItem.VALLAN, 
                       1,
                       Convert.ToDateTime(param.Ledger),
                       Convert.ToDateTime(param.DrCr),
                       param.tcDematfilter, "SQL-TRANS", param.tnIgnorefirmnumber, param.tcFirmfilter,
                       "",gobjldcommon,param.tnIncludemargin, param.tcSettlementfilter, 
                       gobjalderia, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate),
                       param.tcNodelfilter, param.tcexSettlementfilter, param.tcPhysicalfilter, param.tnIntersettledetails,param.tnGrosspayout, param.tcDepository, param.tnPoaTransfer
                       ,BrchXmlFile,param.tnAcrossexchange);

            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);
            return DtGetpayoutdet;
        }
        
        /// <summary>
        /// Access Modifier :  Public
        /// Method : -Get Data for Auto apportionment
        /// Execute query and reuturn dataset
        /// </summary>
        /// <returns></returns>
        public DataSet getAutobenformula(string tcXmlFile,string BrchXmlFile,Model.modDirectPayoutparam param)
        {
            lcErrmsg = string.Empty;
           // This method writes no audit history, unlike the others. igramt is converted twice,
           // once to Int32 and once to Double, so it must convert cleanly to both.
           DataSet DsGetpayoutdet = gobjdirectpayout.Autobenformula(1,
                      1,
                      Convert.ToDateTime(param.Trasdt),
                      Convert.ToDateTime(param.Ledger),
                       Convert.ToDateTime(param.DrCr),
                     Convert.ToInt32(param.igramt),
                      param.tcDematfilter, "SQL-TRANS",
                      1, Convert.ToInt16(param.tnClearbalance), Convert.ToInt16(param.tnIgnorefirmnumber),
                       param.tcFirmfilter, Convert.ToInt16(param.tnIncludefobal), "", gobjldcommon,
                      param.tcDematfilter, Convert.ToInt32(param.tnIncludemargin), param.tcSettlementfilter, gobjalderia,
                      Convert.ToDouble(param.haircut),
                      Convert.ToDouble(param.igramt),
                      tcXmlFile, param.tnIgnorePartialdelivery  ,BrchXmlFile, param.tnTransfermodeclearance);

            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);

            return DsGetpayoutdet;
        }

        /// <summary>
        /// Access Modifier :  Public
        /// Method : -Export notional demat file
        /// Execute query and reuturn data table
        /// </summary>
        /// <returns></returns>
        public DataTable ExportNotionalDemat(Model.modDirectPayoutparam param, string path
          ,out DataTable DtFile
                                        )
        {
            lcErrmsg = string.Empty;
            string strDesc = "Payout Notional Export Files as on " + Convert.ToDateTime(param.Trasdt).ToString("dd/MM/yyyy") + " Executed";
            dalLDClassLibrary dLd = new dalLDClassLibrary(CurrUserObj);
            // Unlike the other entries, this one also records exchange, group code and VALLAN.
            // Calling ToString on EXCHCODE and GROUPCODE requires both to be non-null.
            dLd.OptionHistory(Constants.gccmManualPosting,
                 strDesc,
                  22505, "", param.SelectedBseEXchItem.EXCHCODE.ToString(), param.SelectedBseEXchItem.GROUPCODE.ToString(), Convert.ToDouble(param.SelectedBseEXchItem.VALLAN), true);
            Shortage.Shortdelivery gobjshortage = new Shortage.Shortdelivery();
            DataTable dtImportnotonallezdt = gobjshortage.Notionaldematfile(1, 1, "SQL-TRANS", "", "", "notionalexportdemat", param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN, param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, gobjldcommon, param.tcSettlementfilter, gobjalderia, out DtFile, path, Convert.ToDateTime(param.Trasdt));

            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);
          

            return dtImportnotonallezdt;
        }

        /// <summary>
        /// Runs the ELTALIO export under audit code 12542 and writes its files to the path from
        /// bllBase.getDownloadPath. tcExchange must be non-null, because ToString is called on it
        /// before anything else.
        /// </summary>
        public DataTable ExportELTALIO(string tcExchange, string tcOperation, int tnchkSuccessflag)
        {
            String lcErrmsgLog;
            DataTable dtImportnotallezdt = new DataTable();
            lcErrmsgLog = "Payout  ELTALIO Export files Executed";
            dalLDClassLibrary dLd = new dalLDClassLibrary(CurrUserObj);
            dLd.OptionHistory(Constants.gccmManualPosting,
                    lcErrmsgLog,
                     12542, "", tcExchange.ToString(), "");
            string gcDownloadPath = bllBase.getDownloadPath();
            genericfunctions.genfunction gogencalculations = new genericfunctions.genfunction();
            dtImportnotallezdt = gogencalculations.EltalioExport
                (gobjldcommon, tcExchange, tcOperation, tnchkSuccessflag, gcDownloadPath);

            // lcErrmsg is not cleared at the start of this method, but it is overwritten here
            // before it is checked.
            lcErrmsg = gobjldcommon.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg))
                throw new Exception(lcErrmsg);
            return dtImportnotallezdt;
        }
    }
}
#pragma warning restore 1591
