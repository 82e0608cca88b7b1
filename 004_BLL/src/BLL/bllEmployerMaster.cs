/*
 * Serves employer master data to the caller and submits employer actions. getEmployer reads rows
 * through a query chosen by the form option name and maps them with one of two row mappers,
 * packing the result into a compressed container. The approval mapper masks salaries through
 * ShowAmountWithStars. ExProcEmpMast passes an action to the data layer and turns a reported
 * failure into an exception. The user given to the constructor is passed to every data-layer
 * object the class creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
#region bllEmployerMaster
namespace BLL
{
    /// <summary>
    /// Methods for Employer creation  Approval etc.,
    /// </summary>
    public class bllEmployerMaster : BllDisposable
    {
        #region Models
        /// <summary>
        /// User context handed to each DAL object, so queries and role checks run for this user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllEmployerMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        /// <summary>
        /// The container always holds two serialized lists in order, creation grid then approval
        /// grid; only one is filled per call and the other is serialized empty. RoleButton stays
        /// null for the approval option.
        /// </summary>
        public Model.clsZipFile getEmployer(out string[] RoleButton, string tcoptname)
        {
            DataTable dt = new DataTable();
            DAL.dalEmployerMaster di = new DAL.dalEmployerMaster(CurrUserObj);
            // The query text depends on tcoptname, so the columns in dt differ between the two
            // branches below.
            string sql = di.EmpQuiry(tcoptname);
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
            List<EmployerMasterSC> grid = new List<EmployerMasterSC>();
            List<EmployerMasterSC> excelgrid = new List<EmployerMasterSC>();
            RoleButton = null;
            // "FRMEMPADD" selects the approval mapping, which tolerates missing columns; any other
            // value selects the creation mapping and loads Edit, Delete and ADD role rights.
            if (tcoptname == "FRMEMPADD")
            {
                excelgrid = getEmployerApproval(dt);
            }
            else
            {
                grid = getEmployerCreation(dt);

                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Edit", "Delete", "ADD");
            }

            List<ListContainer> Containers = new List<ListContainer>();
            // Byte arrays are added in this fixed order, so the reader must unpack the creation
            // grid first and the approval grid second.
            Containers = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(grid), Compressor.ExeByte(excelgrid) });

            return Compressor.Execute(Containers, true, false);
        }

        /// <summary>
        /// Maps every row without column checks, so each named column must exist in dt; rows come
        /// back sorted by employer code.
        /// </summary>
        private List<EmployerMasterSC> getEmployerCreation(DataTable dt)
        {
            var results = (from DataRow eb in dt.Rows
                           select new EmployerMasterSC
                           {
                               CEMPLOYERCODE = bllBase.String(eb["CEMPCODE"], true),
                               CEMPLOYERNAME = bllBase.String(eb["CEMPNAME"], true),
                               CEMPLOYERADDRESS1 = bllBase.String(eb["CEMPADD1"], true),
                               CEMPLOYERADDRESS2 = bllBase.String(eb["CEMPADD2"], true),
                               CEMPLOYERADDRESS3 = bllBase.String(eb["CEMPADD3"], true),
                               CEMPLOYERCITY = bllBase.String(eb["CEMPCITY"], true),
                               NEMPLOYERPINCODE = bllBase.Double(eb["CEMPPINCODE"]),
                               CEMPLOYERSTATE = bllBase.String(eb["CEMPSTATE"], true),
                               CEMPLOYERCOUNTRY = bllBase.String(eb["CEMPCOUNTRY"], true),
                               CMOBILENO = bllBase.String(eb["CMOBILE"], true),
                               CTELEPHONE1 = bllBase.String(eb["CTEL"], true),
                               CEMAILADD = BLLConverter.GetString(eb, "CEMAIL"),
                               CPANNUMBER = BLLConverter.GetString(eb, "CPANNO"),
                               CTRADEAPPROVAL = BLLConverter.GetString(eb, "CTRADEAPPROCODE"),
                           }).OrderBy(a => a.CEMPLOYERCODE).ToList();
            return results;
        }

        private string ShowAmountWithStars(double NSALARY)
        {
            // A zero salary yields an empty string instead of a masked value.
            if (NSALARY == 0 || string.IsNullOrWhiteSpace(Convert.ToString(NSALARY)))
            { return ""; }
            else
            {
                // Invariant culture guarantees '.' as the separator, which the Split below depends
                // on.
                string amount = NSALARY.ToString("#0.00", CultureInfo.InvariantCulture);
                var amountParts = Convert.ToString(amount).Split('.');
                // Substring at the full length is empty, so PadLeft replaces every integer
                // character with '*'. Example: 1234.5 gives "1234.50", parts "1234" and "50",
                // giving "****"; a leading minus sign is masked too.
                var integer = amountParts[0].Substring(amountParts[0].Length).PadLeft(amountParts[0].Length, '*');
                var fraction = amountParts[1];
                // With two fraction digits from the format, "50" becomes "**", so 1234.5 ends as
                // "****.**".
                string maskedAmount = integer + "." + ((fraction.Count() > 1) ?
                    fraction.Substring(fraction.Length).PadRight(fraction.Length, '*') : "00");
                return maskedAmount;
            }
        }
        /// <summary>
        /// Columns checked with Contains fall back to "" or 0 when absent; NSALARY, the two date
        /// columns, CPANNO and CTRADEAPPROCODE are read unchecked.
        /// </summary>
        private List<EmployerMasterSC> getEmployerApproval(DataTable dt)
        {
            List<EmployerMasterSC> results = null;
            try
            {
                results = (from DataRow eb in dt.Rows
                           select new EmployerMasterSC
                           {
                               CEMPLOYERCODE = dt.Columns.Contains("CEMPCODE") ? BLLConverter.GetString(eb, "CEMPCODE") : "",
                               CEMPLOYERNAME = dt.Columns.Contains("CEMPNAME") ? BLLConverter.GetString(eb, "CEMPNAME") : "",
                               CEMPLOYERADDRESS1 = dt.Columns.Contains("CEMPADD1") ? BLLConverter.GetString(eb, "CEMPADD1") : "",
                               CEMPLOYERADDRESS2 = dt.Columns.Contains("CEMPADD2") ? BLLConverter.GetString(eb, "CEMPADD2") : "",
                               CEMPLOYERADDRESS3 = dt.Columns.Contains("CEMPADD3") ? BLLConverter.GetString(eb, "CEMPADD3") : "",
                               CMOBILENO = dt.Columns.Contains("CMOBILE") ? BLLConverter.GetString(eb, "CMOBILE") : "",
                               CEMAILADD = dt.Columns.Contains("CEMAIL") ? BLLConverter.GetString(eb, "CEMAIL") : "",
                               CEMAILADDCC = dt.Columns.Contains("CEMAILCC") ? BLLConverter.GetString(eb, "CEMAILCC") : "",
                               CEMPLOYERSTATE = dt.Columns.Contains("CSTATE") ? BLLConverter.GetString(eb, "CSTATE") : "",
                               NSALARY = ShowAmountWithStars(BLLConverter.GetDouble(eb, "NSALARY")),
                               NOLDSALARY = BLLConverter.GetDouble(eb, "NSALARY"),
                               NSTATUS = dt.Columns.Contains("NSTATUS") ? BLLConverter.GetInt32(eb, "NSTATUS") : 0,
                               DDATEOFJOINING = BLLConverter.GetNullableDateTime(eb, "DDATEOFJOINING"),
                               DDATEOFRESIGNATION = BLLConverter.GetNullableDateTime(eb, "DDATEOFRESIGNATION"),
                               CREMARK = dt.Columns.Contains("CREMARK") ? BLLConverter.GetString(eb, "CREMARK") : "",
                               CPANNUMBER = BLLConverter.GetString(eb, "CPANNO"),
                               CTRADEAPPROVAL = BLLConverter.GetString(eb, "CTRADEAPPROCODE"),
                           }).OrderBy(a => a.CEMPLOYERCODE).ToList();

            }
            finally
            {

            }
            return results;
        }


        /// <summary>
        /// Returns an empty string on "SUCCESS" because HasError is then skipped; otherwise it
        /// returns whatever message HasError puts out when it reports no error.
        /// </summary>
        public string ExProcEmpMast(Model.EmployerParam vGetProcEmpParam, string UserAction)
        {
            string status = new DAL.dalEmployerMaster(CurrUserObj).ExProcEmpMast(vGetProcEmpParam, UserAction);

            string EMessage = string.Empty;
            // When HasError reports an error, its message becomes the exception text and nothing
            // is returned.
            if (status != "SUCCESS" && DAL.ErrorHelper.HasError(status, out EMessage))
            {
                throw new Exception(EMessage);
            }
            return EMessage;
        }


    }
}
#endregion
