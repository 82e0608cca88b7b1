/*
 * Writes a firm's delivery-rule settings through a stored procedure and reads domicile details for
 * the rules screen. The constructor prepares the user's connection on an ldclasslibrary through
 * DBConnection.Initconnection. Each insert fetches a Database for that user and stores it in a
 * static property, so every instance and thread sees whichever Database was assigned last. Both
 * methods turn any failure into a FaultException that carries only the original message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using Model;
using Ldcommon;
using Sydalia;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;



namespace DAL
{
    public class RulesToDeliverdl
    {
        /// <summary>
        /// Backing field for currentDatabase; being static, it is shared by all instances rather
        /// than owned by one.
        /// </summary>
        private static Database oledpRLInstance;
       
  
        private static OracleDatabase currentOracleDatabase1;
      
        /// <summary>
        /// Receives the connection state from Initconnection in the constructor; GetRules passes it
        /// to utinew and reads its gcErrormessage, so the constructor must have run first.
        /// </summary>
        ldclasslibrary objClient = null;
        Model.modUser objuser = null;
        /// <summary>
        /// Initconnection is given the user and the fresh library object, so each instance carries
        /// its own library state even though the Database properties are shared.
        /// </summary>
        public RulesToDeliverdl(Model.modUser currUser)
        {   
            objClient = new ldclasslibrary();
            objuser = currUser;
            DBConnection.Initconnection(currUser, objClient, "");
          }
        public static Database currentDatabase
        { get { return oledpRLInstance; } set { oledpRLInstance = value; } }

        public static OracleDatabase currentOracleDatabase
        {
            get { return currentOracleDatabase1; }
            set { currentOracleDatabase1 = value; }
        }

        /// <summary>
        /// Sends the two domicile countries, the address, twelve delivery flags and the status to
        /// the stored procedure, and returns the company number the procedure writes to its output
        /// parameter. Each flag is an Int16 that is 1 when the property equals true and 0
        /// otherwise, so a ClientPDF of true goes out as 1 and a false (or null, if the property is
        /// nullable) goes out as 0.
        /// </summary>
        public string InsertRulesToDeliver(DeliveryContract mDeliveryContract,string FirmNumber)
        {
            DbCommand ocmd = null;
            string cCompanyNum = null;
            try
            {
                // Refreshed on every call from the current user, so the static property points at
                // this user's database while the command is built and run.
                currentDatabase = DBConnection.GetDatabase(objuser);
                ocmd = currentDatabase.GetStoredProcCommand(ConstProcedureName.cCURSOR_SP_SPONSORDOMICILEDETAILS.ToString());
                currentDatabase.AddInParameter(ocmd,ConstProcedureName.cP_FIRMNUMBER.ToString(), DbType.String, FirmNumber);
               currentDatabase.AddInParameter(ocmd, "@FAMILYDOMICILLECOUTRY", DbType.String, mDeliveryContract.FamilyDomicileCountry);
               currentDatabase.AddInParameter(ocmd, "@SUBGROUPDOMICILLECOUNTRY", DbType.String, mDeliveryContract.SubGroupDomicileCountry);
               currentDatabase.AddInParameter(ocmd, "@ADDRESS", DbType.String, mDeliveryContract.Address);
               currentDatabase.AddInParameter(ocmd, "@CLIENTPDF", DbType.Int16, mDeliveryContract.ClientPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd,"@CLIENTXLS", DbType.Int16, mDeliveryContract.ClientXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@CLIENTFIICONFIRM", DbType.Int16, mDeliveryContract.ClientFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@CLIENTPETRA", DbType.Int16, mDeliveryContract.ClientPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@SCBPDF", DbType.Int16, mDeliveryContract.SCBPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@SCBXLS", DbType.Int16, mDeliveryContract.SCBXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@SCBFIICONFIRM", DbType.Int16, mDeliveryContract.LORVIRAFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@SCBPETRA", DbType.Int16, mDeliveryContract.LORVIRAPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@FAMILYPDF", DbType.Int16, mDeliveryContract.FamilyPDF == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@FAMILYXLS", DbType.Int16, mDeliveryContract.FamilyXLS == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@FAMILYFIICONFIRM", DbType.Int16, mDeliveryContract.FamilyFiiConfirm == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@FAMILYPETRA", DbType.Int16, mDeliveryContract.FamilyPetra == true ? 1 : 0);
                currentDatabase.AddInParameter(ocmd, "@STATUS", DbType.String, mDeliveryContract.Status);
                // 500 is the size reserved for the returned value; it is read back under the same
                // parameter name after ExecuteNonQuery, so both lookups must use the same
                // constant.
                currentDatabase.AddOutParameter(ocmd, ConstProcedureName.cP_COMPANYNUMBER.ToString(), DbType.AnsiString, 500);
                currentDatabase.ExecuteNonQuery(ocmd);
                // Convert.ToString turns a DBNull output into an empty string rather than null.
                cCompanyNum = Convert.ToString(currentDatabase.GetParameterValue(ocmd, ConstProcedureName.cP_COMPANYNUMBER.ToString()));

            }
            catch (Exception ex)
            { throw new FaultException(ex.Message.ToString()); }
            finally { if (ocmd != null) ocmd.Dispose(); }
            return cCompanyNum;
        }

        /// <summary>
        /// Returns the domicile details that utinew.getScbdomiciledetails reads with the argument 2
        /// through this instance's library object. A null table becomes a FaultException carrying
        /// the library's gcErrormessage; the catch below then re-wraps that fault with the same
        /// message text.
        /// </summary>
        public DataTable GetRules(string datastring, string uid, string pass, string Firmnumber)
        {
            DataTable dt = null;
            try
            {              
                utinew insert = new utinew();                              
                dt = insert.getScbdomiciledetails(2, objClient);
                if (dt == null)
                    throw new FaultException(objClient.gcErrormessage);
            }
            catch (Exception ex)
            { throw new FaultException(ex.Message.ToString()); }            
            return dt;
        }
        

    }
}
