/*
 * Saves a firm's rules for delivering documents through the MasEntity.PR_UPDATE_RULESDELIVER
 * procedure and reads domicile details. The constructor initialises the user's connection on a
 * private ldclasslibrary, which GetRules later passes to utinew and then hands to
 * DBConnection.Kill. The Database used for inserts lives in a static property, so it is shared by
 * all instances. Errors from either method reach the caller as a FaultException holding just the
 * message.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using Model;

namespace DAL
{
    public class RulesToDeliverdl : DalDispose
    {

        #region Class Attributes/Properities

        /// <summary>
        /// Static auto-properties: each InsertRulesToDeliver call overwrites currentDatabase for
        /// every instance of the class.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database currentDatabase { get; set; }
        public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase { get; set; }
        /// <summary>
        /// Library object set up by Initconnection; GetRules reads its gcErrormessage and releases
        /// it through DBConnection.Kill.
        /// </summary>
        private ldclasslibrary lu = null;
        Model.modUser CurrUser = null;
        public RulesToDeliverdl(Model.modUser currUser)
        {
            lu = new ldclasslibrary();
            CurrUser = currUser;
            DBConnection.Initconnection(currUser, lu, "");
        }
        #endregion


        /// <summary>
        /// Maps the contract onto the procedure's parameters: FamilyDomicileCountry goes to
        /// CLD_DM_CTRY_CODE, SubGroupDomicileCountry to CSD_DM_CTRY_CODE, the Family flags to the
        /// CSD_ parameters and the SCB and LORVIRA flags to the LORVIRA_ parameters. Each flag is
        /// sent as 1 when the property equals true, otherwise 0.
        /// </summary>
        public string InsertRulesToDeliver(Model.DeliveryContract mDeliveryContract, string FirmNumber)
        {
            DbCommand dbcmd = null;
            string Value = null;
            try
            {
                // Fetched on every call for the current user, replacing the shared static value
                // before the command is built.
                currentDatabase = DBConnection.GetDatabase(CurrUser);
                dbcmd = currentDatabase.GetStoredProcCommand("MasEntity.PR_UPDATE_RULESDELIVER");
                currentDatabase.AddInParameter(dbcmd, "@FIRMNO", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(dbcmd, "@CLD_DM_CTRY_CODE", DbType.String, mDeliveryContract.FamilyDomicileCountry);
                currentDatabase.AddInParameter(dbcmd, "@CSD_DM_CTRY_CODE", DbType.String, mDeliveryContract.SubGroupDomicileCountry);
                currentDatabase.AddInParameter(dbcmd, "@INV_ADDRESS", DbType.String, mDeliveryContract.Address);
                currentDatabase.AddInParameter(dbcmd, "@CL_PDF", DbType.Int16, mDeliveryContract.ClientPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CL_XLS", DbType.Int16, mDeliveryContract.ClientXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CL_FCN", DbType.Int16, mDeliveryContract.ClientFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CL_PETRA", DbType.Int16, mDeliveryContract.ClientPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@LORVIRA_PDF", DbType.Int16, mDeliveryContract.SCBPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@LORVIRA_XLS", DbType.Int16, mDeliveryContract.SCBXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@LORVIRA_FCN", DbType.Int16, mDeliveryContract.LORVIRAFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@LORVIRA_PETRA", DbType.Int16, mDeliveryContract.LORVIRAPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CSD_PDF", DbType.Int16, mDeliveryContract.FamilyPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CSD_XLS", DbType.Int16, mDeliveryContract.FamilyXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CSD_FCN", DbType.Int16, mDeliveryContract.FamilyFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "@CSD_PETRA", DbType.Int16, mDeliveryContract.FamilyPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(dbcmd, "STATUS", DbType.String, mDeliveryContract.Status);
                // RESULTID is read back by the same name after execution, so the two strings must
                // match; 500 is the size reserved for the returned text.
                currentDatabase.AddOutParameter(dbcmd, "RESULTID", DbType.AnsiString, 500);
                int retval = currentDatabase.ExecuteNonQuery(dbcmd);
                // A DBNull output becomes an empty string through Convert.ToString.
                Value = Convert.ToString(currentDatabase.GetParameterValue(dbcmd, "RESULTID"));
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());
            }
            finally
            {
                if (dbcmd != null)
                    dbcmd.Dispose();
            }

            return Value;
        }

        /// <summary>
        /// Reads the domicile details through utinew.getScbdomiciledetails with the argument 2 and
        /// this instance's library object. A null table becomes a fault with the library's error
        /// message, which the catch re-wraps with the same text.
        /// </summary>
        public DataTable GetRules(string datastring, string uid, string pass, string Firmnumber)
        {
            DataTable dt = null;

            Sydalia.utinew utnew = new Sydalia.utinew();
            try
            {
                dt = utnew.getScbdomiciledetails(2, lu);
                if (dt == null)
                    throw new FaultException(lu.gcErrormessage);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so DBConnection.Kill always receives lu and
                // utnew is disposed before the table or the fault leaves the method.
                DBConnection.Kill(lu);
                utnew.Dispose();
                utnew = null;
            }

            return dt;
        }

    }
}
