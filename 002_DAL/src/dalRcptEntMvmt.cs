/*
 * Fetches and saves a client's receipt entry movements through dalderia, sharing one
 * ldclasslibrary object. The constructor passes that object to DBConnection.Initconnection, and
 * each method passes it to DBConnection.Kill when finished. Before each dalderia call, an
 * option-history row is written with frmClients, mode 2707 and the client-specific text, and
 * errors left in gcErrormessage are raised as exceptions.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Ldcommon;
using schilcustomization;

namespace DAL
{
    public class dalRcptEntMvmt : DalDispose
    {
        #region "Private Variables"
        private Database gobjDatabase;
        private Model.modUser _CurrUserObj;
        private string gcErrormessage;
        ldclasslibrary gobjLdCommon = null;
        DataTable dt = null;
        #endregion
        #region "Constructors"
        public dalRcptEntMvmt(Model.modUser vCurrUserObj)
        {
            // Created before Initconnection because that call receives it, and the same object
            // later carries error text back from dalderia.
            gobjLdCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            gobjDatabase =  DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, gobjLdCommon, "");
        }

        #endregion
        #region "Private Properties"
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion
        public DataTable getReceiptEntryMovement(string vClientCode)
        {
            DataTable dt1 = new DataTable();
            // For client code 123 this gives Receipt Entry Movement of CL123.
            string lcOption = "Receipt Entry Movement of CL" + vClientCode;
            int omode = 2707;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("frmClients", lcOption, omode, "DIR", "", "", 0, true, 1);
                dalderia ss = new dalderia();
                dt1 = ss.getBankentries(vClientCode, this.gobjLdCommon);
                gcErrormessage = gobjLdCommon.gcErrormessage;

                // dalderia leaves failures as text in gcErrormessage rather than throwing, so the
                // text is copied to the field and raised here.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(gobjLdCommon);
            }
            return dt1;
            
        }

        public bool setReceiptEntryMovement(string vReceiptSpanXmlFile, string vClientCode)
        {
            bool rslt = true;
            string lcOption = "Receipt Entry Movement of CL" + vClientCode;
            int omode = 2707;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("frmClients", lcOption, omode, "DIR", "", "", 0, true, 1);
                dalderia ss = new dalderia();
                // The result is returned only if no error text was set; otherwise the exception
                // takes its place.
                rslt = ss.SaveReceiptentries(this.gobjLdCommon, vReceiptSpanXmlFile);
                gcErrormessage = gobjLdCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
            }
            finally
            {
                // Kill runs on both success and failure, and nothing in the class calls
                // Initconnection again afterwards.
                DBConnection.Kill(gobjLdCommon);
            }
            return rslt;
        }
    }
}
