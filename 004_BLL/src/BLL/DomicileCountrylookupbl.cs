using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.Data;
using System.ServiceModel;

namespace BLL
{
    /// <summary>
    /// Maps data-layer tables into model lists and returns them compressed for service callers.
    /// </summary>
    public class DomicileCountrylookupbl : BllDisposable
    {
		#region Private Properties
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

            // The data-layer call sits outside the try, so its exceptions reach the caller
            // unchanged instead of as a FaultException.
            DataTable dtbl = new DomicileCountryLookupdl(CurrUserObj).GetCountry(datastring, uid, pass);
        
            try
            {
                mCountryList = dtbl.Rows.Cast<DataRow>().Select(row => new Countries()
                {
                    CountryName = (Convert.ToString(row["ccntry"])).Trim(),
                    Description = (Convert.ToString(row["nname"])).Trim()

                }).ToList();
            }
            catch (Exception ex)
            {
                // Only the message crosses the service boundary; the exception type and stack
                // trace are dropped.
                throw new FaultException(ex.Message.ToString());
            }
            // An empty table still gives an empty list, which is compressed and returned rather
            // than null.
            objClsZipFile = Compressor.Execute<List<Countries>>(mCountryList, true, false, "");
            return objClsZipFile;
        }

        public string InsertDomicileCountryLookup(Model.DomicileCountryLookup mDomicileCountryLookup, string FirmNumber, string FinYear)
        {
            string retunvalue = string.Empty;
            DomicileCountryLookupdl objDomicileCountrydl = new DomicileCountryLookupdl(CurrUserObj);
            // Returns the data layer's result string without checking or changing it.
            retunvalue = objDomicileCountrydl.InsertDomicileCountryLookup(mDomicileCountryLookup, FirmNumber, FinYear);
            return retunvalue;
        }

        public clsZipFile GetDomicileCountry(string datastring, string uid, string pass, string Firmnumber)
        {
            List<Model.DomicileCountryLookup> mDomicileCountryLookup = null;
            clsZipFile objClsZipFile = null;
            DomicileCountryLookupdl objDomicileCountrydl = new DomicileCountryLookupdl(CurrUserObj);
            // Runs outside the try, so data-layer errors are not turned into faults.
            DataTable dtbl = objDomicileCountrydl.GetDomicileCountry(datastring, uid, pass, Firmnumber);
            try
            {
                // Convert.ToString turns DBNull into an empty string, so Trim never meets null
                // here, but a missing column still throws and is reported as a fault. pinCode is
                // parsed with int.Parse, so an empty, non-numeric or out-of-range npincode fails
                // the whole list, not just that row. MailBody and MailSubject are left untrimmed,
                // so their leading and trailing whitespace is kept.
                mDomicileCountryLookup = dtbl.Rows.Cast<DataRow>().Select(row0 => new Model.DomicileCountryLookup()
                {
                    Address1 = (Convert.ToString(row0["address1"])).Trim(),
                    Address2 = (Convert.ToString(row0["address2"])).Trim(),
                    Address3 = (Convert.ToString(row0["address3"])).Trim(),
                    city = (Convert.ToString(row0["city"])).Trim(),
                    CountryName = (Convert.ToString(row0["ccntry"])).Trim(),
                    Descriptionforpdf = row0["DescriptionforPDF"] != DBNull.Value ? (Byte[])row0["DescriptionforPDF"] : null,
                    Descriptionforxls = row0["DescriptionforXLS"] == DBNull.Value ? null : (Byte[])row0["DescriptionforXLS"],
                    EmailID = (Convert.ToString(row0["nemiladdr"])).Trim(),
                    Fax = (Convert.ToString(row0["nfax"])).Trim(),
                    FSAaddress = (Convert.ToString(row0["FSAaddress"])).Trim(),
                    Mobile = (Convert.ToString(row0["netextaddr"])).Trim(),
                    pinCode = int.Parse((Convert.ToString(row0["npincode"])).Trim()),
                    state = (Convert.ToString(row0["nstate"])).Trim(),
                    Telephone1 = (Convert.ToString(row0["ntel1"])).Trim(),
                    Telephone2 = (Convert.ToString(row0["ntel2"])).Trim(),
                    Telephone3 = (Convert.ToString(row0["ntel3"])).Trim(),
                    MailBody = (Convert.ToString(row0["MailBody"])),
                    MailSubject = (Convert.ToString(row0["MailSubject"])),
                    Address4 = (Convert.ToString(row0["address4"])).Trim(),
                    Address5 = (Convert.ToString(row0["address5"])).Trim(),
                    Address6 = (Convert.ToString(row0["address6"])).Trim(),
                    CityScsi = (Convert.ToString(row0["CityScsi"])).Trim(),
                    CountryScsi = (Convert.ToString(row0["CountryScsi"])).Trim(),
                    EmailIDScsi1 = (Convert.ToString(row0["EmailIDScsi1"])).Trim(),
                    EmailIDScsi2 = (Convert.ToString(row0["EmailIDScsi2"])).Trim(),
                    FaxScsi1 = (Convert.ToString(row0["FaxScsi1"])).Trim(),
                    FaxScsi2 = (Convert.ToString(row0["FaxScsi2"])).Trim(),
                    PincodeScsi = (Convert.ToString(row0["PincodeScsi"])).Trim(),
                    TelephoneScsi1 = (Convert.ToString(row0["TelephoneScsi1"])).Trim(),
                    TelephoneScsi2 = (Convert.ToString(row0["TelephoneScsi2"])).Trim()

                }).ToList();
            }
            catch (Exception ex)
            {
                // Only the message is sent to the caller; the inner exception is not kept.
                throw new FaultException(ex.Message.ToString());
            }
            // Compression runs outside the try, so its errors are not wrapped as faults.
            objClsZipFile = Compressor.Execute(mDomicileCountryLookup, true, false, "");
            return objClsZipFile;
        }
    }
}
