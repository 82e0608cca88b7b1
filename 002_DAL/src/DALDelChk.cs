/*
 * Runs the delivery brokerage check report through delbrokcheck.delbkchk using the ldclasslibrary
 * connection state. The connection is set up again at the start of each call and passed to
 * DBConnection.Kill at the end. Errors reported through gcErrormessage become exceptions, and the
 * option-history entry is written only when the report succeeds.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using OracleParameter = Oracle.ManagedDataAccess.Client.OracleParameter;
using Ldcommon; using Model;

namespace DAL
{
    public class DALDelChk : DalDispose
    {
        #region " Private Class Level Variables across this class part "
        private Ldcommon.ldclasslibrary ldLibrary = null;
        private Model.modUser currentUser = null;
        #endregion

        #region " Constructor"
        public DALDelChk(Model.modUser currUser)
        {
            ldLibrary = new Ldcommon.ldclasslibrary();

            //Set the current user as it is a pass through here
            currentUser = currUser;

            #region " IMPRTANT DATABASE CONNECTION FOR NEW DLL - DONT DELETE THIS CODE - AND DO NOT INVOKE DefaultCotor() - That will overwrite the Connection string and debug code will not work"
            string error = DBConnection.Initconnection(currUser, ldLibrary, "");
            #endregion
        }
        #endregion

        #region "getDeliverybrokeragecheck"
        public System.Data.DataTable getDeliverybrokeragecheck(string tcSettlementfilter, int tnAngleselection)
        {
            System.Data.DataTable ldtbl = new System.Data.DataTable();
            delbrokcheck.delbkchk delbkchk = new delbrokcheck.delbkchk();
            try
            {
                // Because the finally block passes ldLibrary to DBConnection.Kill after every
                // call, each call sets the connection up again before using it.
                string error = DBConnection.Initconnection(currentUser, ldLibrary, "");
                ldtbl = delbkchk.deliverybrokeragecheck(tcSettlementfilter, ldLibrary, tnAngleselection);

                error = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(error))
                {
                    throw new Exception(error);
                }
                // Reached only when no error text was reported, so a failed check is not written
                // to the option history.
                string lcstr = A.StringTable.Get(3892767);
                new dalLDClassLibrary(currentUser).OptionHistory(A.StringTable.Get(2269049), lcstr, 2072, A.StringTable.Get(13356), "", "", 0, true, 1);
            }
            catch (Exception e)
            {
                // Only the message text is carried into the rethrown exception.
                throw new Exception(e.Message);
            }
            finally
            {
                // Clean-up runs on both success and failure: the connection is killed, and the
                // report object is disposed through IDisposable and released.
                DBConnection.Kill(ldLibrary);
                ((IDisposable)delbkchk).Dispose();
                delbkchk = null;
            }
            return ldtbl;
        }
        #endregion
    }
}
