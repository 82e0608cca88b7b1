/*
 * Saves debit and credit data from an XML string for a transaction date through an ageing-details
 * helper on the shared connection, and turns any error message left on that connection into an
 * exception.
 */
using System;
using System.Data;
using System.Linq;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {





        public string UpdateLD_DebtCrdt(string tcXmlfile, DateTime tdTransdate)
        {
            string lcDataset = string.Empty;
            string lc_Errormsg = string.Empty;
            Ageing.Ageingdetails p_Attddauddataac = new Ageing.Ageingdetails();

            try
            {
                lcDataset = p_Attddauddataac.SaveMtfClientIgnore(m_DALInitconnection, tcXmlfile, tdTransdate);

                lc_Errormsg = m_DALInitconnection.gcErrormessage;
                // The error text left in gcErrormessage is rethrown here, so the caller gets an
                // exception instead of a returned result.
                if (ErrorHelper.HasError(lc_Errormsg, out lc_Errormsg)) throw new Exception(lc_Errormsg);
            }
            finally
            {
                // This runs in finally, so the connection is killed and the helper disposed
                // whether or not the save failed.
                DBConnection.Kill(m_DALInitconnection);
                p_Attddauddataac.Dispose(); p_Attddauddataac = null;
            }

            return lcDataset;
        }



        private static string SqlText(string tcValue)
        {
            // Null stays null; for example, it's becomes it''s.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
