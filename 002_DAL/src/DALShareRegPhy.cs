/*
 * Produces the physical register for a date range through a business register object, using the
 * database helper whose connection the constructor opens. The query method logs the option in
 * history, reads the table and turns an error in the helper's message into an exception. Whatever
 * the outcome, finally kills the connection and disposes the business object.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class DALShareRegPhy : DalDispose
    {
        private Model.modUser _modobj;
        Ldcommon.ldclasslibrary ldobj = null;
        string dsErrormessage = string.Empty;
        public DALShareRegPhy(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            ldobj = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, ldobj, "");
        }

        // Initialize Current User Object
        public Model.modUser CurrUserObj
        {
            get
            {
                return _modobj;
            }
            set
            {
                _modobj = value;
            }
        }

        public DataTable getPhysicalregister(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable ldreq = new DataTable();

            commonregister.Register obj = new commonregister.Register();

            try
            {
                int optcode = 523;
                string lcOption = "Physical Register";

                dalLDClassLibrary loDalCommon = new dalLDClassLibrary(CurrUserObj);
                loDalCommon.OptionHistory("ListOfPhysicalRegister", lcOption, optcode, "Start", "", "", 0, true, 1);

                // The helper is passed in, so the business call runs on the connection opened in
                // the constructor, and whatever it leaves in gcErrormessage is tested below.
                ldreq = obj.getPhysicalregister(1, tdStartDate, tdEndDate, ldobj);

                dsErrormessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(dsErrormessage)) throw new Exception(dsErrormessage);
            }
            finally
            {
                // Kill runs before Dispose, so the connection is ended even if disposing the
                // business object fails.
                DBConnection.Kill(ldobj);
                obj.Dispose();
                obj = null;
            }
            return ldreq;
        }
    }
}
