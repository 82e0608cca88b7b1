/*
 * Fetches and saves the audit branch price-mismatch data through one ldclasslibrary connection
 * that the constructor opens and both methods reuse. Each method writes an option-history entry
 * under area 2299 and hands the shared connection to the Audit report object. It then reads the
 * connection's gcErrormessage and throws it as an exception when ErrorHelper reports an error.
 * Neither method kills the connection, so it stays open for later calls on the same instance.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Auditreports;
using LD = DAL.dalLDClassLibrary;

namespace DAL
{
    public class DALAuditBrMismatch
    {
        Model.modUser modelUserObj;
        Ldcommon.ldclasslibrary lcConnectionObject = null;
        string lcErrmessage = string.Empty;
        public DALAuditBrMismatch(Model.modUser currUser)
        {
            modelUserObj = currUser;
            lcConnectionObject = new Ldcommon.ldclasslibrary();
            string cErrMsg = DBConnection.Initconnection(modelUserObj, lcConnectionObject);

        }
        public DataTable getAuditBranch()
        {
            DataTable totDt = new DataTable();
            try
            {
                int lnResult = 0;
                string lcSQL = "AudittDate - Price Mismatch Option";
                short lnArea = 2299;
                // The history entry is written before the fetch, so it stays even when the fetch
                // throws.
                lnResult = new LD(modelUserObj).OptionHistory("TRANSEC", lcSQL, lnArea, "H");

                Audit lobjAuditbranch = new Audit();

                totDt = lobjAuditbranch.AuditBranchmismatch(lcConnectionObject);
                lcErrmessage = lcConnectionObject.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmessage))
                    throw new System.Exception(lcErrmessage);

            }
            finally
            {
            }
            return totDt;
        }

        public bool SaveAuditBranch(string lcXmlFile)
        {
            bool Via = false;
            financialstatement.financestmt FinancialstatementnonencryptCommand = null;
            // Only a single space selects the Financialstatementnonencrypt call with 0. Any other
            // value is logged and then passed to AuditBranchmismatchsave as the XML to import.
            if (lcXmlFile == " ")
            {
                FinancialstatementnonencryptCommand = new financialstatement.financestmt();
                Via = FinancialstatementnonencryptCommand.Financialstatementnonencrypt(lcConnectionObject, 0);
                lcErrmessage = lcConnectionObject.gcErrormessage;
                if (ErrorHelper.HasError(lcErrmessage))
                    throw new System.Exception(lcErrmessage);
            }
            else
            {
                int lnResult = 0;
                string lcSQL = string.Empty;
                lcSQL = "AuditBranch Mismatch Save";
                short lnArea = 2299;
                lnResult = new LD(modelUserObj).OptionHistory("TRANSEC", lcSQL, lnArea, "H");

                Audit lobjAuditbranch = new Audit();
                Via = lobjAuditbranch.AuditBranchmismatchsave(lcXmlFile, lcConnectionObject);
                lcErrmessage = lcConnectionObject.gcErrormessage;
                // A message that starts with the import success text does not throw here, even
                // though it arrives through gcErrormessage.
                if (!lcErrmessage.StartsWith("Audit Result successfully imported") && ErrorHelper.HasError(lcErrmessage))
                    throw new System.Exception(lcErrmessage);

            }
            lcErrmessage = lcConnectionObject.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmessage))
                throw new System.Exception(lcErrmessage);
            return Via;
        }
    }
}
