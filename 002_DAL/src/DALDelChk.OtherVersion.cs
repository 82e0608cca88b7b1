/*
 * Runs the delivery brokerage check report through delbrokcheck.delbkchk on an ldclasslibrary
 * connection. It turns any gcErrormessage text into an exception and writes an option-history
 * entry only after the report succeeds.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Ldcommon;
using Model;
using System.Data.OleDb;
using Sydalia;



namespace DAL
{
    public class DALDelChk
    {
        Ldcommon.ldclasslibrary ldcomm = null;
        Model.modUser currUser = null;


        public DALDelChk(Model.modUser currUser)
        {
            ldcomm = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            string cnstr = DBConnection.Initconnection(currUser, ldcomm);
        }

        public DataTable getDeliverybrokeragecheck(string tcSettlementfilter, int tnAngleselection)
        {
            DataTable ad = new DataTable();
            try
            {
                // The finally block passes ldcomm to DBConnection.Kill after every run, so the
                // connection is initialised again here at the start of each call.
                string cur = DBConnection.Initconnection(this.currUser, ldcomm);
                 
                    delbrokcheck.delbkchk delbk = new delbrokcheck.delbkchk();
                    ad = delbk.deliverybrokeragecheck(tcSettlementfilter, ldcomm, tnAngleselection);
                 

                cur = ldcomm.gcErrormessage;
                if (ErrorHelper.HasError(cur))
                {
                    throw new System.Exception(cur);
                }

                // History is written after the error check, so a failed report leaves no entry.
                string strquery = "Stjer";
                new dalLDClassLibrary(currUser).OptionHistory("Resalexp", strquery, 2072, "", "", "", 0, true);

            }

            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcomm);
            }
            return ad;
        }
    }
}
