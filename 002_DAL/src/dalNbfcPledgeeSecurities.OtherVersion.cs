/*
 * Produces an NBFC pledgee report by logging an option-history entry and then calling
 * Nbfccontrolsheet.Nbfc.Rbireport. The call uses a Ldcommon.ldclasslibrary object that the
 * constructor prepares with DBConnection.Initconnection. After the report call, that object's
 * gcErrormessage is checked and thrown as an exception when ErrorHelper.HasError flags it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    public class dalNbfcPledgeeSecurities
    {
        private Database pDatabase;
        private string lcErrMsg;
        private modUser currUserobj;
        Ldcommon.ldclasslibrary lobjComp = null;
        #region Constructors
       
      
        
        public dalNbfcPledgeeSecurities(modUser currUserobj)
        {
            // Created before Initconnection receives it; the user property is set next because
            // GetDatabase and Initconnection read it.
            lobjComp = new Ldcommon.ldclasslibrary();
            currUser = currUserobj;
            pDatabase = DBHelper.GetDatabase(currUser);
            string retmsg = DBConnection.Initconnection(currUser, lobjComp, "");
        }
        #endregion
        #region Public Properties 
        public modUser currUser { get { return currUserobj; } set { currUserobj = value; } }
        #endregion
        #region Public Method
        public DataTable NBFCPledgee(DateTime dtTodayDate, string tcNbfcFirmnumber, int tnUserdefined)
        {
            int tcOptionId = 2379;
            string vOption = "DAL:NBFCPledgee is successfully Called from Front End ";
            dalLDClassLibrary OptHist = new dalLDClassLibrary(currUser);
            OptHist.OptionHistory("DAL", vOption, tcOptionId, "UI", "", "", 0, true);

            DataTable loDt = new DataTable();
            Nbfccontrolsheet.Nbfc objRbi = new Nbfccontrolsheet.Nbfc();
            // The report receives the shared lobjComp, which is where any failure text ends up,
            // separate from the returned table.
            loDt = objRbi.Rbireport(dtTodayDate, tcNbfcFirmnumber, lobjComp, tnUserdefined);
            lcErrMsg = lobjComp.gcErrormessage;
            if (ErrorHelper.HasError(lcErrMsg)) throw new Exception(lcErrMsg);
            return loDt;
        }
        #endregion 
    }
}
