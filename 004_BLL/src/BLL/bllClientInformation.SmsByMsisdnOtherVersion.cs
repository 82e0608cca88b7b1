/*
 * Looks up SMS detail fields for a number through the data layer and maps the first returned row
 * into one SmsDetailsSC.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation:BllDisposable
        {
        public SmsDetailsSC GETBymsisdn(string Msisdn, string sDBCon) {
            dalClientInformation cdal = new dalClientInformation(sDBCon);
            DataTable dt = cdal.GETBymsisdn(Msisdn, sDBCon);
            // Only the first row is mapped. A column missing from the result, or a null from
            // bllBase.String, becomes an empty string. An empty table returns a new SmsDetailsSC
            // instead of null.
            return dt.AsEnumerable()
            .Select(row => new SmsDetailsSC
            {
                Nvalue = dt.Columns.Contains("nvalue") ? bllBase.String(row["nvalue"], true) ?? "" : "",
                Cindicator = dt.Columns.Contains("indicator") ? bllBase.String(row["indicator"], true) ?? "" : "",
                Nreportcode = dt.Columns.Contains("nreportcode") ? bllBase.String(row["nreportcode"], true) ?? "" : "",
                Csendsms = dt.Columns.Contains("sendsms") ? bllBase.String(row["sendsms"], true) ?? "" : "",
                Creportname = dt.Columns.Contains("creportname") ? bllBase.String(row["creportname"], true) ?? "" : ""

            }).FirstOrDefault() ?? new SmsDetailsSC();
        }
    }        
}
