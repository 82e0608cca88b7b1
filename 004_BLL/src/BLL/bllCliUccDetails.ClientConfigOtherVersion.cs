/*
 * Builds a client UCC details object from a broking client configuration, and turns a data table
 * of document submission codes into a list of model objects. The constructor only copies values,
 * and the mapping method uses only its argument, so neither one depends on the other or on call
 * order.
 */
using System;
using Model;
using System.Collections.Generic;
using System.Data;

using static System.Windows.Forms.VisualStyles.VisualStyleElement;

using System;
using System.Collections.Generic;
using System.Data;
using AldeRia.Branch;

using System.Linq;
using System.Data.SqlClient;

using System.Windows.Forms;


using System.Net.Http;
using System.Net.Security;

using System.IO.Compression;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.ServiceModel;
using Newtonsoft.Json.Linq;


using static BLL.GenericExtensions;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Net.Security;
using System.ServiceModel;
using System.Windows.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Web;

using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


using System.Net.Mime;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        /// <summary>
        /// Copies the organisation, exchange registration, PAN and API version values from the
        /// model. A null model throws on the first read.
        /// </summary>
        public bllCliUccDetails(Model.Broking.ClientConfig model)
        {
            CliOrgId = model.CliOrgId;
            CliOrgDesc = model.CliOrgDesc;
            NseRegLno = model.Nserglno;
            BseRegLno = model.Bserglno;

            ExPanName = model.Expanname;
            ExPanCode = model.Expancode;
            UsersPanCode = model.UPanCode;

            ApiVersion = model.ApiVersion;
        }


        /// <summary>
        /// Returns one item per row in table order. An empty table gives an empty list, and a null
        /// table throws.
        /// </summary>
        public List<Model.getKraDocSubmissionSC> GetKraDocSubmSCMaster(System.Data.DataTable dt)
        {
            // Column presence is checked again for every row. If the code or description column is
            // missing, or its converted value is null, that field gets the vALUE0 enum member's
            // name instead, so neither field is ever left null.
            return dt.AsEnumerable()
            .Select(x => new Model.getKraDocSubmissionSC()
            {
                Cdocsubmissioncode = (!dt.Columns.Contains(Model.Broking.enum_CliUccDetails.msG_UCC_CODE.ToString()))
                 ? Model.Broking.enum_CliUccDetails.vALUE0.ToString()
                 : bllBase.String(x[Model.Broking.enum_CliUccDetails.msG_UCC_CODE.ToString()], true) ?? Model.Broking.enum_CliUccDetails.vALUE0.ToString(),

                Cdocsubmissiondesc = (!dt.Columns.Contains(Model.Broking.enum_CliUccDetails.msG_UCC_DESC.ToString()))
                 ? Model.Broking.enum_CliUccDetails.vALUE0.ToString()
                 : bllBase.String(x[Model.Broking.enum_CliUccDetails.msG_UCC_DESC.ToString()], true) ?? Model.Broking.enum_CliUccDetails.vALUE0.ToString(),

            }).ToList();
        }

    }
}
