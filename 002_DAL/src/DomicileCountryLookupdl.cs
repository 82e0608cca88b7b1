/*
 * Gives a service layer a country lookup, a domicile details read, and an insert through
 * DOMICILEDESCRIPTION.SP_INSERTDOMICILE. The constructor ties an Ldcommon.ldclasslibrary to the
 * user's connection and keeps the user. GetCountry and GetDomicileCountry pass that shared object
 * to outside library calls and, in their finally blocks, hand it to DBConnection.Kill whether the
 * call succeeded or failed. The insert does not use that object: it gets a Database for the stored
 * user and returns the procedure's SP_ERRMSG output. Every failure reaches the caller as a
 * FaultException with only the message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class DomicileCountryLookupdl : DalDispose
    {
        /// <summary>
        /// Last error text copied from _Ldclasslibrary by GetCountry.
        /// </summary>
        string _strErrorMessage;
        /// <summary>
        /// DebuggerBrowsable Never hides this backing field from debugger windows; the value stays
        /// reachable through the currentDatabase property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static Database _currentDatabase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase _currentOracleDatabase;

        /// <summary>
        /// Set only in the constructor and shared by both read methods, each of which passes it to
        /// DBConnection.Kill when it finishes.
        /// </summary>
        Ldcommon.ldclasslibrary _Ldclasslibrary = null;
        Model.modUser _modUser = null;



        /// <summary>
        /// Initconnection binds _Ldclasslibrary to currUser's connection; the string it returns is
        /// stored in a local and not examined.
        /// </summary>
        public DomicileCountryLookupdl(Model.modUser currUser)
        {



            _Ldclasslibrary = new Ldcommon.ldclasslibrary();
            _modUser = currUser;
            string errmesg = DBConnection.Initconnection(currUser, _Ldclasslibrary, "");
        }
        /// <summary>
        /// Static, so every instance shares one database.
        /// </summary>
        public static Database currentDatabase
        {
            get { return _currentDatabase; }
            set { _currentDatabase = value; }
        }
        /// <summary>
        /// Static and shared across instances like currentDatabase; no method in this class reads
        /// it.
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase currentOracleDatabase
        {
            get { return _currentOracleDatabase; }
            set { _currentOracleDatabase = value; }
        }
        /// <summary>
        /// Runs getCountrylookup with "1021" as its third argument against _Ldclasslibrary and
        /// judges success by ErrorHelper.HasError on its gcErrormessage, not by the returned table.
        /// </summary>
        public DataTable GetCountry(string datastring, string uid, string pass)
        {
            DataTable dtcntry = null;
            try
            {
                Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary _LDTable = new Ldcommon.ldclasslibrary();
                dtcntry = _LDTable.getCountrylookup(1, 1, "1021", "", "", _Ldclasslibrary);
                // The text is stored in the instance field before the check, so it is still there
                // after the throw.
                _strErrorMessage = _Ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMessage))
                    throw new Exception(_strErrorMessage);
            }
            catch (Exception ex)
            {

                // Both library exceptions and the throw just above are rewrapped, leaving only the
                // message text.
                throw new System.ServiceModel.FaultException(ex.Message.ToString());

            }

            finally
            {
                // Runs after a normal return value is set and after a fault alike, so the shared
                // library object is handed to Kill on every path.
                DBConnection.Kill(_Ldclasslibrary);
            }
            return dtcntry;
        }
        /// <summary>
        /// Uses _modUser and DBConnection.GetDatabase rather than _Ldclasslibrary, so no connection
        /// object from the constructor is involved here.
        /// </summary>
        public String InsertDomicileCountryLookup(DomicileCountryLookup mDomicileCountryLookup, String FirmNumber, String FinYear)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            System.Data.Common.DbCommand command = null;
            string strMsg = null;
            try
            {
                Database currentDatabase = DBConnection.GetDatabase(_modUser);
                command = currentDatabase.GetStoredProcCommand("DOMICILEDESCRIPTION.SP_INSERTDOMICILE");
                currentDatabase.AddInParameter(command, "FIRMNUMBER", DbType.String, FirmNumber);
                currentDatabase.AddInParameter(command, "FINYEAR", DbType.String, FinYear);
                // CountryName, EmailID, Address1 and city become "(NA)" when null, empty or
                // whitespace, e.g. an EmailID of "  " is sent as "(NA)"; other strings such as
                // Address2 and state are sent exactly as given, null included.
                currentDatabase.AddInParameter(command, "COUNTRYNAME", DbType.String, string.IsNullOrWhiteSpace(mDomicileCountryLookup.CountryName) ? "(NA)" : mDomicileCountryLookup.CountryName);
                currentDatabase.AddInParameter(command, "EMAILID", DbType.String, string.IsNullOrWhiteSpace(mDomicileCountryLookup.EmailID) ? "(NA)" : mDomicileCountryLookup.EmailID);
                currentDatabase.AddInParameter(command, "ADDRESS1", DbType.String, string.IsNullOrWhiteSpace(mDomicileCountryLookup.Address1) ? "(NA)" : mDomicileCountryLookup.Address1);
                currentDatabase.AddInParameter(command, "ADDRESS2", DbType.String, mDomicileCountryLookup.Address2);
                currentDatabase.AddInParameter(command, "ADDRESS3", DbType.String, mDomicileCountryLookup.Address3);
                currentDatabase.AddInParameter(command, "CITY", DbType.String, string.IsNullOrWhiteSpace(mDomicileCountryLookup.city) ? "(NA)" : mDomicileCountryLookup.city);
                // pinCode is bound as Int32, while PINCODESCSI below is bound as a string.
                currentDatabase.AddInParameter(command, "PINCODE", DbType.Int32, mDomicileCountryLookup.pinCode);
                currentDatabase.AddInParameter(command, "STATE", DbType.String, mDomicileCountryLookup.state);
                currentDatabase.AddInParameter(command, "TELEPHONE1", DbType.String, mDomicileCountryLookup.Telephone1);
                currentDatabase.AddInParameter(command, "TELEPHONE2", DbType.String, mDomicileCountryLookup.Telephone2);
                currentDatabase.AddInParameter(command, "TELEPHONE3", DbType.String, mDomicileCountryLookup.Telephone3);
                currentDatabase.AddInParameter(command, "FAX", DbType.String, mDomicileCountryLookup.Fax);
                currentDatabase.AddInParameter(command, "MOBILE", DbType.String, mDomicileCountryLookup.Mobile);


                // The two description fields go to the procedure as DbType.Binary values.
                currentDatabase.AddInParameter(command, "DESCRIPTIONFORPDF", DbType.Binary, mDomicileCountryLookup.Descriptionforpdf);
                currentDatabase.AddInParameter(command, "DESCRIPTIONFORXLS", DbType.Binary, mDomicileCountryLookup.Descriptionforxls);
                currentDatabase.AddInParameter(command, "FSAADDRESS", DbType.String, mDomicileCountryLookup.FSAaddress);
                currentDatabase.AddInParameter(command, "MAILSUBJECT", DbType.String, mDomicileCountryLookup.MailSubject);
                currentDatabase.AddInParameter(command, "MAILBODY", DbType.String, mDomicileCountryLookup.MailBody);

                currentDatabase.AddInParameter(command, "ADDRESS4", DbType.String, mDomicileCountryLookup.Address4);
                currentDatabase.AddInParameter(command, "ADDRESS5", DbType.String, mDomicileCountryLookup.Address5);
                currentDatabase.AddInParameter(command, "ADDRESS6", DbType.String, mDomicileCountryLookup.Address6);
                currentDatabase.AddInParameter(command, "CITYSCSI", DbType.String, mDomicileCountryLookup.CityScsi);
                currentDatabase.AddInParameter(command, "PINCODESCSI", DbType.String, mDomicileCountryLookup.PincodeScsi);
                currentDatabase.AddInParameter(command, "COUNTRYSCSI", DbType.String, mDomicileCountryLookup.CountryScsi);
                currentDatabase.AddInParameter(command, "TELEPHONESCSI1", DbType.String, mDomicileCountryLookup.TelephoneScsi1);
                currentDatabase.AddInParameter(command, "TELEPHONESCSI2", DbType.String, mDomicileCountryLookup.TelephoneScsi2);
                currentDatabase.AddInParameter(command, "FAXSCSI1", DbType.String, mDomicileCountryLookup.FaxScsi1);
                currentDatabase.AddInParameter(command, "FAXSCSI2", DbType.String, mDomicileCountryLookup.FaxScsi2);
                currentDatabase.AddInParameter(command, "EMAILSCSI1", DbType.String, mDomicileCountryLookup.EmailIDScsi1);
                currentDatabase.AddInParameter(command, "EMAILSCSI2", DbType.String, mDomicileCountryLookup.EmailIDScsi2);

                currentDatabase.AddInParameter(command, "STATUS", DbType.String, mDomicileCountryLookup.Status);
                
                // SP_ERRMSG is the only value the method returns. It holds up to 500 ANSI
                // characters, and a DBNull turns into an empty string through Convert.ToString.
                currentDatabase.AddOutParameter(command, "SP_ERRMSG", DbType.AnsiString, 500);
                int retval = currentDatabase.ExecuteNonQuery(command);

                strMsg = Convert.ToString(currentDatabase.GetParameterValue(command, "SP_ERRMSG"));
            }
            catch (Exception ex)
            {

                throw new System.ServiceModel.FaultException(ex.Message.ToString());

            }
            finally
            {
                // Disposes the command on success and failure alike.
                if (command != null) command.Dispose();
            }
            return strMsg;
        }

        /// <summary>
        /// utinew is built before the try, so an exception from its constructor escapes as its own
        /// type rather than a FaultException, and Kill is not reached.
        /// </summary>
        public DataTable GetDomicileCountry(string datastring, string uid, string pass,string Firmnumber)
        {
            DataTable dtdomicil = null;
            Sydalia.utinew umural = new Sydalia.utinew();
            try
            {
                dtdomicil = umural.getScbdomiciledetails(1, _Ldclasslibrary);
                // A null table is the only failure signal checked; the fault thrown here is caught
                // below and rewrapped with the same message.
                if (dtdomicil == null)
                    throw new System.ServiceModel.FaultException(_Ldclasslibrary.gcErrormessage);

            }
            catch (Exception ex)
            {

                throw new System.ServiceModel.FaultException(ex.Message.ToString());

            }

            finally
            {
                // Kill receives the shared library object whether the lookup succeeded or failed.
                DBConnection.Kill(_Ldclasslibrary);
            }
            return dtdomicil;
            }
    }

}
