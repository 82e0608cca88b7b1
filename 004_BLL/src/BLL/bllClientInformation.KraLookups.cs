/*
 * Turns lookup result tables into typed lists of code and description pairs, one method per lookup
 * kind, all in this partial class. Each method walks the table's rows in order and builds one
 * model object per row. A field is read only when its column exists in the table, and is left null
 * otherwise, so a table missing a column still gives one object per row. The methods keep no
 * shared state and need no call order. getCityStateLookupSC also carries a 25-length truncated
 * country and a country code read through BLLConverter.
 */
#region NameSpaces
using System;
using System.Data;
using System.Collections.Generic;
using Model;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration.Provider;
#endregion

namespace BLL
{
    #region Class
    public partial class bllClientInformation : BllDisposable
    {
        #region Business Logic
        #endregion
        #region Select functions
        #region NPS
        /// <summary>
        /// dt must not be null, because dt.Rows is read directly. An empty table gives an empty
        /// list rather than null.
        /// </summary>
        public List<Model.getKraPanExemptSC> getKraPanExemptSC(DataTable dt)
        {
            // Declaring the range variable as DataRow makes the query cast each item of the
            // non-generic Rows collection. ToList runs the query at once, so the list does not
            // depend on the table after it returns.
            return (from DataRow dr in dt.Rows
                    select new Model.getKraPanExemptSC()
                    {
                        // The Contains check runs again for every row. For example, a two-row
                        // table with only a Cpanexemptcode column yields two objects whose
                        // Cpanexemptdesc is null.
                        Cpanexemptcode = dt.Columns.Contains("Cpanexemptcode") ? bllBase.String(dr["Cpanexemptcode"], true) : null,
                        Cpanexemptdesc = dt.Columns.Contains("Cpanexemptdesc") ? bllBase.String(dr["Cpanexemptdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Same row-to-object mapping as getKraPanExemptSC, for the residence status code and
        /// description columns.
        /// </summary>
        public List<Model.getResidenceStatusSC> getResidenceStatusSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getResidenceStatusSC()
                    {
                        Cresdstatuscode = dt.Columns.Contains("Cresdstatuscode") ? bllBase.String(dr["Cresdstatuscode"], true) : null,
                        Cresdstatusdesc = dt.Columns.Contains("Cresdstatusdesc") ? bllBase.String(dr["Cresdstatusdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the NRI proof code and description columns. Each column that is absent leaves its
        /// property null.
        /// </summary>
        public List<Model.getKraNriProofSC> getKraNriProofSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraNriProofSC()
                    {
                        Cnriproofcode = dt.Columns.Contains("Cnriproofcode") ? bllBase.String(dr["Cnriproofcode"], true) : null,
                        Cnriproofdesc = dt.Columns.Contains("Cnriproofdesc") ? bllBase.String(dr["Cnriproofdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the nationality code and description columns. The method name is used as it stands.
        /// </summary>
        public List<Model.getNationilitylookupSC> getNationilitylookupSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getNationilitylookupSC()
                    {
                        Cnationalitycode = dt.Columns.Contains("Cnationalitycode") ? bllBase.String(dr["Cnationalitycode"], true) : null,
                        Cnationalitydesc = dt.Columns.Contains("Cnationalitydesc") ? bllBase.String(dr["Cnationalitydesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the ID proof code and description columns. Row order in the result follows the
        /// table.
        /// </summary>
        public List<Model.getKraIDProofSC> getKraIDProofSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraIDProofSC()
                    {
                        Cidproofcode = dt.Columns.Contains("Cidproofcode") ? bllBase.String(dr["Cidproofcode"], true) : null,
                        Cidproofdesc = dt.Columns.Contains("Cidproofdesc") ? bllBase.String(dr["Cidproofdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the occupation code and description columns. The missing-column rule is the same as
        /// in the other lookups.
        /// </summary>
        public List<Model.getKraOccupationSC> getKraOccupationSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraOccupationSC()
                    {
                        Coccupationcode = dt.Columns.Contains("Coccupationcode") ? bllBase.String(dr["Coccupationcode"], true) : null,
                        Coccupationdesc = dt.Columns.Contains("Coccupationdesc") ? bllBase.String(dr["Coccupationdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the PEP status code and description columns, one object per row.
        /// </summary>
        public List<Model.getKraPepStatusSC> getKraPepStatusSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraPepStatusSC()
                    {
                        Cpepstatuscode = dt.Columns.Contains("Cpepstatuscode") ? bllBase.String(dr["Cpepstatuscode"], true) : null,
                        Cpepstatusdesc = dt.Columns.Contains("Cpepstatusdesc") ? bllBase.String(dr["Cpepstatusdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the document submission code and description columns.
        /// </summary>
        public List<Model.getKraDocSubmissionSC> getKraDocSubmissionSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraDocSubmissionSC()
                    {
                        Cdocsubmissioncode = dt.Columns.Contains("Cdocsubmissioncode") ? bllBase.String(dr["Cdocsubmissioncode"], true) : null,
                        Cdocsubmissiondesc = dt.Columns.Contains("Cdocsubmissiondesc") ? bllBase.String(dr["Cdocsubmissiondesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the Ccompanycode and Ccompanydesc columns into the company status model.
        /// </summary>
        public List<Model.getKraCompanyStatusSC> getKraCompanyStatusSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraCompanyStatusSC()
                    {
                        Ccompanycode = dt.Columns.Contains("Ccompanycode") ? bllBase.String(dr["Ccompanycode"], true) : null,
                        Ccompanydesc = dt.Columns.Contains("Ccompanydesc") ? bllBase.String(dr["Ccompanydesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the relationship lookup. The code column is converted with the same bllBase.String
        /// call as the description.
        /// </summary>
        public List<Model.getKraPanRelationSC> getKraPanRelationSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraPanRelationSC()
                    {
                        // Nrelationshipcode is filled as a string value from the column of the
                        // same name.
                        Nrelationshipcode = dt.Columns.Contains("Nrelationshipcode") ? bllBase.String(dr["Nrelationshipcode"], true) : null,
                        Crelationshipdesc = dt.Columns.Contains("Crelationshipdesc") ? bllBase.String(dr["Crelationshipdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Builds the correspondence address proof list from the same column names that
        /// getKraAddressProofSC uses.
        /// </summary>
        public List<Model.getKraCorAddressProofSC> getKraCorAddressProofSC(DataTable dt)
        {
            return (from DataRow dr in dt.Rows
                    select new Model.getKraCorAddressProofSC()
                    {
                        // The source columns are Caddressproofcode and Caddressproofdesc, not
                        // columns named after the CCor properties. One address proof table can
                        // therefore feed either model.
                        CCoraddressproofcode = dt.Columns.Contains("Caddressproofcode") ? bllBase.String(dr["Caddressproofcode"], true) : null,
                        CCoraddressproofdesc = dt.Columns.Contains("Caddressproofdesc") ? bllBase.String(dr["Caddressproofdesc"], true) : null
                    }).ToList();
        }
        /// <summary>
        /// Maps the address proof code and description columns directly onto properties with
        /// matching names.
        /// </summary>
        public List<Model.getKraAddressProofSC> getKraAddressProofSC(DataTable dt)
        {

            return (from DataRow dr in dt.Rows
                    select new Model.getKraAddressProofSC()
                    {
                        Caddressproofcode = dt.Columns.Contains("Caddressproofcode") ? bllBase.String(dr["Caddressproofcode"], true) : null,
                        Caddressproofdesc = dt.Columns.Contains("Caddressproofdesc") ? bllBase.String(dr["Caddressproofdesc"], true) : null
                    }).ToList();
        }

        /// <summary>
        /// dtResult must not be null. Each row becomes one city and state entry, and an empty table
        /// gives an empty list.
        /// </summary>
        public List<Model.getCityStateLookupSC> getCityStateLookupSC(DataTable dtResult)
        {

            return (from DataRow dr in dtResult.Rows
                    select new Model.getCityStateLookupSC()
                    {
                        // Ccountry and Ccountry25 both depend on the Ccountry column. The second
                        // passes the converted value through TruncateToLength with 25. If the
                        // column is absent, both stay null. ccountrycode is read through
                        // BLLConverter.GetString by column name, with no Contains check here,
                        // unlike the other fields.
                        Ccountry = dtResult.Columns.Contains("Ccountry") ? bllBase.String(dr["Ccountry"], true) : null,
                        Ccountry25 = dtResult.Columns.Contains("Ccountry") ? TruncateToLength(bllBase.String(dr["Ccountry"], true), 25) : null,
                        Cstate = dtResult.Columns.Contains("Cstate") ? bllBase.String(dr["Cstate"], true) : null,
                        Ccity = dtResult.Columns.Contains("Ccity") ? bllBase.String(dr["Ccity"], true) : null,
                        CstateCode = dtResult.Columns.Contains("CstateCode") ? bllBase.String(dr["CstateCode"], true) : null,
                        ccountrycode = BLLConverter.GetString(dr, "ccountrycode")
                    }).ToList();


        }
        #endregion
        #endregion
    }
    #endregion
}
