/*
 * Gives a service layer three operations on domicile country data: a country lookup, a domicile
 * details read, and an insert through the SP_SBBHDOMICILECOUNTRYLOOKUP stored procedure. The
 * constructor binds one Ldcommon.ldclasslibrary to the user's connection and keeps the user, so it
 * must run before any method. The two reads pass that shared library object to outside lookup code
 * and take their error text from its gcErrormessage. The insert instead gets a Database for the
 * stored user and binds every field of the model as a named parameter. Each method rethrows any
 * exception as a FaultException that carries only the message text.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.ServiceModel;
using System.Text;
using customized;
using Ldcommon;
namespace DAL
{
    public class DomicileCountryLookupdl
    {

        /// <summary>
        /// Holds the error text copied from LdAccess by GetCountry; it belongs to the instance and
        /// is not shared.
        /// </summary>
        string strErrMsg;
        /// <summary>
        /// This property will hold the database instance 
        /// </summary>
        private static Database _currentDatabase;

        /// <summary>
        /// This is static and shared across all instances in the app domain.
        /// InsertDomicileCountryLookup resolves its database into a local variable and does not
        /// assign it.
        /// </summary>
        public static Database currentDatabase
        {
            get { return DomicileCountryLookupdl._currentDatabase; }
            set { DomicileCountryLookupdl._currentDatabase = value; }
        }
        /// <summary>
        /// This property will hold the oracle specific database instance if database is oracle 
        /// </summary>
        private static OracleDatabase _currentOracleDatabase;

        /// <summary>
        /// Static like currentDatabase, so a value set here is seen by every instance; none of the
        /// methods below read it.
        /// </summary>
        public static OracleDatabase currentOracleDatabase
        {
            get { return DomicileCountryLookupdl._currentOracleDatabase; }
            set { DomicileCountryLookupdl._currentOracleDatabase = value; }
        }

        /// <summary>
        /// Created once in the constructor and reused by GetCountry and GetDomicileCountry, which
        /// both depend on its connection and read its gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary LdAccess = null;
        Model.modUser gUsrObj = null;


        /// <summary>
        /// DBConnection.Initconnection ties LdAccess to currUser's connection; the string it
        /// returns is kept in a local and not inspected.
        /// </summary>
        public DomicileCountryLookupdl(Model.modUser currUser)
        {
            LdAccess = new Ldcommon.ldclasslibrary();
            gUsrObj = currUser;
            string output = DBConnection.Initconnection(currUser, LdAccess, "");
        }

        public DataTable GetCountry(string datastring, string uid, string pass)
        {
            DataTable ldCountry = null;
            try
            {
                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary Ldmastersobj = new Ldcommon.ldclasslibrary();
                // The lookup runs on a separate library object, but the connection and error state
                // come from LdAccess, passed as the last argument.
                ldCountry = Ldmastersobj.getCountrylookup(1, 1, 525879.ToString(), "", "", LdAccess);

             // Success is judged by the error text, not by the table, so a returned table is still
             // dropped by the throw whenever ErrorHelper.HasError reports an error.
             strErrMsg=   LdAccess.gcErrormessage;
              if (ErrorHelper.HasError(strErrMsg))
                     throw new Exception(strErrMsg);

            }
            catch (Exception ex)
            {

                // Every failure, including the one thrown just above, reaches the caller as a
                // FaultException holding only the message; the original type and stack trace are
                // lost.
                throw new FaultException(ex.Message.ToString());
            }

            return ldCountry;

        }


        /// <summary>
        ///     To Insert Data into DomicileCountryLookup table in DB
        /// </summary>
        public string InsertDomicileCountryLookup(DomicileCountryLookup mDomicileCountryLookup, string FirmNumber, string FinYear)
        {
            ASCIIEncoding ae = new ASCIIEncoding();
            DbCommand cmd = null;
            string res = null;

            try
            {
                // The database is resolved afresh for this user on each insert and held in a
                // local variable for this call only.
                Database currentDatabase = DBConnection.GetDatabase(gUsrObj);
                // Parameters are bound by name, so each name here must match a parameter of
                // SP_SBBHDOMICILECOUNTRYLOOKUP.
                cmd = currentDatabase.GetStoredProcCommand("SP_SBBHDOMICILECOUNTRYLOOKUP");
                currentDatabase.AddInParameter(cmd, "VC_FIRMNO", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(cmd, "VC_FINYEAR", DbType.String, FinYear);

                // CountryName, EmailID, Address1 and city fall back to a single space when null,
                // empty or whitespace, e.g. a CountryName of "   " is sent as " "; every other
                // string field is passed as given, null included.
                currentDatabase.AddInParameter(cmd, "VC_CAPTION",
                    DbType.String, !String.IsNullOrWhiteSpace(mDomicileCountryLookup.CountryName) ? mDomicileCountryLookup.CountryName : " ");
                currentDatabase.AddInParameter(cmd, "VC_EMAILID", DbType.String, String.IsNullOrWhiteSpace(mDomicileCountryLookup.EmailID) ? " " : mDomicileCountryLookup.EmailID);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS1", DbType.String, String.IsNullOrWhiteSpace(mDomicileCountryLookup.Address1) ? " " : mDomicileCountryLookup.Address1);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS2", DbType.String, mDomicileCountryLookup.Address2);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS3", DbType.String, mDomicileCountryLookup.Address3);
                currentDatabase.AddInParameter(cmd, "VC_CITY", DbType.String, String.IsNullOrWhiteSpace(mDomicileCountryLookup.city) ? " " : mDomicileCountryLookup.city);
                // pinCode is bound as Int32, while PincodeScsi further down is bound as a string.
                currentDatabase.AddInParameter(cmd, "NU_PINCODE", DbType.Int32, mDomicileCountryLookup.pinCode);
                currentDatabase.AddInParameter(cmd, "VC_STATE", DbType.String, mDomicileCountryLookup.state);
                currentDatabase.AddInParameter(cmd, "VC_TELEPHONE1", DbType.String, mDomicileCountryLookup.Telephone1);
                currentDatabase.AddInParameter(cmd, "VC_TELEPHONE2", DbType.String, mDomicileCountryLookup.Telephone2);
                currentDatabase.AddInParameter(cmd, "VC_TELEPHONE3", DbType.String, mDomicileCountryLookup.Telephone3);
                currentDatabase.AddInParameter(cmd, "VC_FAX", DbType.String, mDomicileCountryLookup.Fax);
                currentDatabase.AddInParameter(cmd, "VC_MOBILE", DbType.String, mDomicileCountryLookup.Mobile);
                // Both description fields are passed as DbType.Binary values rather than strings.
                currentDatabase.AddInParameter(cmd, "BO_DESCRIPTIONFORPDF", DbType.Binary, mDomicileCountryLookup.Descriptionforpdf);
                currentDatabase.AddInParameter(cmd, "BO_DESCRIPTIONFORXLS", DbType.Binary, mDomicileCountryLookup.Descriptionforxls);
                currentDatabase.AddInParameter(cmd, "VCFSAADDRESS", DbType.String, mDomicileCountryLookup.FSAaddress);
                currentDatabase.AddInParameter(cmd, "VC_MAILSUBJECT", DbType.String, mDomicileCountryLookup.MailSubject);
                currentDatabase.AddInParameter(cmd, "VC_MAILBODY", DbType.String, mDomicileCountryLookup.MailBody);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS4", DbType.String, mDomicileCountryLookup.Address4);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS5", DbType.String, mDomicileCountryLookup.Address5);
                currentDatabase.AddInParameter(cmd, "VC_ADDRESS6", DbType.String, mDomicileCountryLookup.Address6);
                currentDatabase.AddInParameter(cmd, "VC_CITY_SCSI", DbType.String, mDomicileCountryLookup.CityScsi);
                currentDatabase.AddInParameter(cmd, "NU_PINCODE_SCSI", DbType.String, mDomicileCountryLookup.PincodeScsi);
                currentDatabase.AddInParameter(cmd, "VC_COUNTRY_SCSI", DbType.String, mDomicileCountryLookup.CountryScsi);
                currentDatabase.AddInParameter(cmd, "VC_TELEPHONE_SCSI1", DbType.String, mDomicileCountryLookup.TelephoneScsi1);
                currentDatabase.AddInParameter(cmd, "VC_TELEPHONE_SCSI2", DbType.String, mDomicileCountryLookup.TelephoneScsi2);
                currentDatabase.AddInParameter(cmd, "VC_FAX_SCSI1", DbType.String, mDomicileCountryLookup.FaxScsi1);
                currentDatabase.AddInParameter(cmd, "VC_FAX_SCSI2", DbType.String, mDomicileCountryLookup.FaxScsi2);
                currentDatabase.AddInParameter(cmd, "VC_EMAILID_SCSI1", DbType.String, mDomicileCountryLookup.EmailIDScsi1);
                currentDatabase.AddInParameter(cmd, "VC_EMAILID_SCSI2", DbType.String, mDomicileCountryLookup.EmailIDScsi2);
                currentDatabase.AddInParameter(cmd, "VC_STATUS", DbType.String, mDomicileCountryLookup.Status); 
                // Only OUT1 (up to 500 characters) is returned to the caller; the row count in ret
                // plays no part. A DBNull in OUT1 becomes an empty string through
                // Convert.ToString.
                currentDatabase.AddOutParameter(cmd, "OUT1", DbType.AnsiString, 500);
                int ret = currentDatabase.ExecuteNonQuery(cmd);
                res = Convert.ToString(currentDatabase.GetParameterValue(cmd, "OUT1")); 
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());

            }
            finally
            {
                // cmd is still null if GetDatabase or GetStoredProcCommand threw, hence the check;
                // otherwise the command is disposed on success and on failure.
                if (cmd != null)
                    cmd.Dispose();
            }

            return res;
        }

        /// <summary>
        /// Reads domicile details through Sydalia.utinew using the constructor's LdAccess; unlike
        /// GetCountry, failure is detected only by a null table, whose error text then comes from
        /// LdAccess.gcErrormessage.
        /// </summary>
        public DataTable GetDomicileCountry(string datastring, string uid, string pass, string Firmnumber)
        {
            DataTable ldCountry = null;
            try
            {

                Sydalia.utinew ldCountryObj = new Sydalia.utinew();
                ldCountry = ldCountryObj.getScbdomiciledetails(1, LdAccess);
                if (ldCountry == null)
                {
                    // This FaultException is caught by the handler below and rethrown as a new
                    // FaultException with the same message.
                    throw new FaultException(LdAccess.gcErrormessage);
                }

            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());
            }

            return ldCountry;

        }
    }

}
