/*
 * Turns country and domicile-country rows from the data layer into model lists, returns them
 * packed by Compressor, and passes domicile-country inserts through to the data layer. Each method
 * creates a DomicileCountryLookupdl with the user object given at construction, reads a DataTable,
 * maps each row by column name, and hands the list to Compressor.Execute. Mapping errors are
 * rethrown as FaultException carrying only the message text, so a service caller gets neither the
 * original exception type nor its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.Data;
using System.ServiceModel;

namespace BLL
{
    public class DomicileCountrylookupbl : BllDisposable
    {
		#region Private Properties
		/// <summary>
		/// Set once by the constructor and handed to every data-layer object created in this class.
		/// </summary>
		private Model.modUser CurrUserObj { get; set; }

        public DomicileCountrylookupbl(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion
        public clsZipFile GetCountry(string datastring, string uid, string pass)
        {
            List<Countries> mCountryList = null;
            clsZipFile objClsZipFile = null;

            // The data-layer call sits outside the try block, so its exceptions propagate
            // unchanged rather than being wrapped as FaultException.
            DataTable dtbl = new DomicileCountryLookupdl(CurrUserObj).GetCountry(datastring, uid, pass);
        
            try
            {
                // Each row becomes one Countries object, and an empty table yields an empty list
                // rather than null. Convert.ToString turns a DBNull column into an empty string,
                // so null names arrive as "".
                mCountryList = dtbl.Rows.Cast<DataRow>().Select(row => new Countries()
                {
                    CountryName = (Convert.ToString(row["ccntry"])).Trim(),
                    Description = (Convert.ToString(row["nname"])).Trim()

                }).ToList();
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());
            }
            // The list is compressed with the flags true and false and an empty string.
            objClsZipFile = Compressor.Execute<List<Countries>>(mCountryList, true, false, "");
            return objClsZipFile;
        }

        public string InsertDomicileCountryLookup(Model.DomicileCountryLookup mDomicileCountryLookup, string FirmNumber, string FinYear)
        {
            string retunvalue = string.Empty;
            DomicileCountryLookupdl objDomicileCountrydl = new DomicileCountryLookupdl(CurrUserObj);
            // The data layer's string result is returned as is, with no checks made here.
            retunvalue = objDomicileCountrydl.InsertDomicileCountryLookup(mDomicileCountryLookup, FirmNumber, FinYear);
            return retunvalue;
        }

        public clsZipFile GetDomicileCountry(string datastring, string uid, string pass, string Firmnumber)
        {
            List<Model.DomicileCountryLookup> mDomicileCountryLookup = null;
            clsZipFile objClsZipFile = null;
            DomicileCountryLookupdl objDomicileCountrydl = new DomicileCountryLookupdl(CurrUserObj);
            DataTable dtbl = objDomicileCountrydl.GetDomicileCountry(datastring, uid, pass, Firmnumber);
            try
            {
                // pinCode uses int.Parse, so a null, empty or non-numeric npincode such as "40-01"
                // throws, and the whole call fails with a FaultException rather than skipping that
                // row. The PDF and XLS columns become null when DBNull and are otherwise cast
                // straight to byte arrays. MailBody and MailSubject are not trimmed, so their
                // leading and trailing whitespace is kept.
                mDomicileCountryLookup = dtbl.Rows.Cast<DataRow>().Select(row => new Model.DomicileCountryLookup()
                {
                    Address1 = (Convert.ToString(row["address1"])).Trim(),
                    Address2 = (Convert.ToString(row["address2"])).Trim(),
                    Address3 = (Convert.ToString(row["address3"])).Trim(),
                    city = (Convert.ToString(row["city"])).Trim(),
                    CountryName = (Convert.ToString(row["ccntry"])).Trim(),
                    Descriptionforpdf = row["DescriptionforPDF"] != DBNull.Value ? (Byte[])row["DescriptionforPDF"] : null,
                    Descriptionforxls = row["DescriptionforXLS"] == DBNull.Value ? null : (Byte[])row["DescriptionforXLS"],
                    EmailID = (Convert.ToString(row["nemiladdr"])).Trim(),
                    Fax = (Convert.ToString(row["nfax"])).Trim(),
                    FSAaddress = (Convert.ToString(row["FSAaddress"])).Trim(),
                    Mobile = (Convert.ToString(row["netextaddr"])).Trim(),
                    pinCode = int.Parse((Convert.ToString(row["npincode"])).Trim()),
                    state = (Convert.ToString(row["nstate"])).Trim(),
                    Telephone1 = (Convert.ToString(row["ntel1"])).Trim(),
                    Telephone2 = (Convert.ToString(row["ntel2"])).Trim(),
                    Telephone3 = (Convert.ToString(row["ntel3"])).Trim(),
                    MailBody = (Convert.ToString(row["MailBody"])),
                    MailSubject = (Convert.ToString(row["MailSubject"])),
                    Address4 = (Convert.ToString(row["address4"])).Trim(),
                    Address5 = (Convert.ToString(row["address5"])).Trim(),
                    Address6 = (Convert.ToString(row["address6"])).Trim(),
                    CityScsi = (Convert.ToString(row["CityScsi"])).Trim(),
                    CountryScsi = (Convert.ToString(row["CountryScsi"])).Trim(),
                    EmailIDScsi1 = (Convert.ToString(row["EmailIDScsi1"])).Trim(),
                    EmailIDScsi2 = (Convert.ToString(row["EmailIDScsi2"])).Trim(),
                    FaxScsi1 = (Convert.ToString(row["FaxScsi1"])).Trim(),
                    FaxScsi2 = (Convert.ToString(row["FaxScsi2"])).Trim(),
                    PincodeScsi = (Convert.ToString(row["PincodeScsi"])).Trim(),
                    TelephoneScsi1 = (Convert.ToString(row["TelephoneScsi1"])).Trim(),
                    TelephoneScsi2 = (Convert.ToString(row["TelephoneScsi2"])).Trim()

                }).ToList();
            }
            catch (Exception ex)
            {
                // Any bad row, such as an unparsable pin code or a missing column, ends up here.
                throw new FaultException(ex.Message.ToString());
            }
            // The generic type is inferred from the list, unlike the explicit type argument used
            // in GetCountry.
            objClsZipFile = Compressor.Execute(mDomicileCountryLookup, true, false, "");
            return objClsZipFile;
        }
    }
}
