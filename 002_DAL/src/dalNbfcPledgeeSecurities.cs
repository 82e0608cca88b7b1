/*
 * Builds the NBFC pledgee report through Nbfccontrolsheet.Nbfc.Rbireport for the current user. It
 * uses a Ldcommon.ldclasslibrary object that the constructor registers with
 * DBConnection.Initconnection. NBFCPledgee logs an option-history entry and runs the report. It
 * throws when ErrorHelper.HasError flags the object's gcErrormessage, and a finally block hands
 * the object to DBConnection.Kill.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;
using System.Data;
using System.Diagnostics;
using Model;

namespace DAL
{
   public class dalNbfcPledgeeSecurities :  DalDispose
    {
        #region Declaration
        private Database dbLD;

        string strMessage;
        Ldcommon.ldclasslibrary ObjLdctlib = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUser;
        #endregion Declaration
        public dalNbfcPledgeeSecurities(Model.modUser currUserobj)
        {
            // Created before the user is assigned; the user must be set before GetDatabase and
            // Initconnection read it.
            ObjLdctlib = new Ldcommon.ldclasslibrary();
            currUser = currUserobj;
            dbLD = DBHelper.GetDatabase(currUser);
            DBConnection.Initconnection(currUser, ObjLdctlib, "");
        }
        public Model.modUser currUser
        {
            get
            {
                return _currUser;
            }
            set
            {
                _currUser = value;
            }
        }
        public DataTable NBFCPledgee(DateTime dtTodayDate, string tcNbfcFirmnumber, int tnUserdefined)
        {
            int typeOfOption = 2379;
            string strActionType = "Online data Upload to exchanges";
            // This call is outside the try, so if logging throws, the finally block with
            // DBConnection.Kill is not reached.
            new dalLDClassLibrary(currUser).OptionHistory("Upload", strActionType, typeOfOption, "Search", "", "", 0, true, 1);
            DataTable NbfcOnlinereport = new DataTable();
            try
            {
                Nbfccontrolsheet.Nbfc nlfc = new Nbfccontrolsheet.Nbfc();
                // Any failure text lands in ObjLdctlib's gcErrormessage rather than in the
                // returned table, so it is read right after.
                NbfcOnlinereport = nlfc.Rbireport(dtTodayDate, tcNbfcFirmnumber, ObjLdctlib, tnUserdefined);
                strMessage = ObjLdctlib.gcErrormessage;
                if (ErrorHelper.HasError(strMessage))
                    throw new Exception(strMessage);
            }
            finally
            {
                // Runs whether Rbireport succeeded or an exception was thrown.
                DBConnection.Kill(ObjLdctlib);
            }
            return NbfcOnlinereport;
        }
    }
}
