using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Returns every tax code not flagged as deleted, each as a code and description pair.
        /// </summary>
        public List<Model.getTaxExemptionSC> ListTaxCodeForSC()
        {
            // A new bllClientInformation instance runs the query, not this one; the nolock hint
            // reads without waiting on locks, so uncommitted rows can appear.
            DataTable dataTable = new bllClientInformation().GetRecords("select * from CSTaxCode (nolock) where isDeleted =0");
            // If a column is missing or bllBase.String returns null, that field becomes an empty
            // string instead of throwing.
            return dataTable.AsEnumerable().Select((DataRow csc) => new Model.getTaxExemptionSC
            {
                CTaxCode = (dataTable.Columns.Contains("TaxCode") ? (bllBase.String(csc["TaxCode"], true) ?? "") : ""),
                CTaxDescription = (dataTable.Columns.Contains("TaxDescription") ? (bllBase.String(csc["TaxDescription"], true) ?? "") : "")
            }).ToList();
        }
    }
}
