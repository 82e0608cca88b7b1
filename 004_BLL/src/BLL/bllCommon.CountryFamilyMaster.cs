/*
 * Converts a one-row DataTable into one of three model objects: dealer master, country master or
 * full family master. Each method projects every row through a lambda and then calls Single. Every
 * property is filled only if the table has the matching column; otherwise it gets a default. The
 * three methods share no state, need no call order and only read the table.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        #region Fill Latest DataTable

        /// <summary>
        /// Builds a dealer master from the table's only row. PINCODE is read as a number through
        /// bllBase.Double, while every other field is text read through bllBase.String. Any missing
        /// column becomes an empty string, or 0 for PINCODE, so a table holding just OOWNCODE still
        /// yields an object with the other fields blank. This method has no access modifier, so
        /// only code inside bllCommon can call it.
        /// </summary>
        Model.GetDealerMaster getDealerMaster(DataTable dt)
        {
            // The Select is lazy, so the rows are only projected when Single runs. Single throws
            // InvalidOperationException if the table has no rows or more than one row, so callers
            // must pass exactly one row.
            return dt.AsEnumerable().Select(G =>
            {
                return new Model.GetDealerMaster()
                {
                    OOWNCODE =  dt.Columns.Contains("OOWNCODE") ? bllBase.String(G["OOWNCODE"], true) : "",
                    FIBSACCT =  dt.Columns.Contains("FIBSACCT") ? bllBase.String(G["FIBSACCT"], true) : "",
                    ADDRESS1 =  dt.Columns.Contains("ADDRESS1") ? bllBase.String(G["ADDRESS1"], true) : "",
                    ADDRESS2 =  dt.Columns.Contains("ADDRESS2") ? bllBase.String(G["ADDRESS2"], true) : "",
                    ADDRESS3 =  dt.Columns.Contains("ADDRESS3") ? bllBase.String(G["ADDRESS3"], true) : "",
                    CITY =  dt.Columns.Contains("CITY") ? bllBase.String(G["CITY"], true) : "",
                    PINCODE =  dt.Columns.Contains("PINCODE") ? bllBase.Double(G["PINCODE"]) : 0,
                    BRCODE =  dt.Columns.Contains("BRCODE") ? bllBase.String(G["BRCODE"], true) : "",
                    COUNTRY =  dt.Columns.Contains("COUNTRY") ? bllBase.String(G["COUNTRY"], true) : "",
                    CSTATE =  dt.Columns.Contains("CSTATE") ? bllBase.String(G["CSTATE"], true) : "",
                    CFRONTCODE =  dt.Columns.Contains("CFRONTCODE") ? bllBase.String(G["CFRONTCODE"], true) : "",
                    CFOFRONTCODE =  dt.Columns.Contains("CFOFRONTCODE") ? bllBase.String(G["CFOFRONTCODE"], true) : "",
                    CCURFOFRONTCODE =  dt.Columns.Contains("CCURFOFRONTCODE") ? bllBase.String(G["CCURFOFRONTCODE"], true) : "",
                };
            }).Single();
        }

        /// <summary>
        /// Public mapper for the country master. It fills only CCOUNTRY and CDESCRIPTION, each
        /// defaulting to an empty string when its column is absent. Like the other mappers, it
        /// throws unless the table has exactly one row.
        /// </summary>
        public Model.getCountryMaster getCountryMaster(DataTable dt)
        {
            // The column checks use dt.Columns, not the row, so every row gets the same fields.
            // The checks are simply repeated per row.
            return dt.AsEnumerable().Select(G =>
            {
                return new Model.getCountryMaster()
                {
                    CCOUNTRY = dt.Columns.Contains("CCOUNTRY") ? bllBase.String(G["CCOUNTRY"], true) : "",
                    CDESCRIPTION = dt.Columns.Contains("CDESCRIPTION") ? bllBase.String(G["CDESCRIPTION"], true) : "",
                };
            }).Single();
        }

        /// <summary>
        /// Maps source columns to properties that carry an extra C or N prefix, for example
        /// OOWNCODE to COOWNCODE and OMGCTM to NOMGCTM. String fields add ?? "" so a null from
        /// bllBase.String becomes an empty string. Integer flags default to 0. DOPENINGDATE and
        /// DCLOSEDATE default to DateTime.Now, the time at which the row is projected, so a table
        /// lacking both columns gets two current timestamps instead of an empty date. Here PINCODE
        /// stays text, unlike the dealer mapper.
        /// </summary>
        public Model.FullFamilyMaster getFullFamilyMaster(DataTable dt)
        {
            return dt.AsEnumerable().Select(G =>
            {
                // One object is built per row, but only a single-row table gets past Single.
                return new Model.FullFamilyMaster()
                {
                    COOWNCODE = dt.Columns.Contains("OOWNCODE") ? bllBase.String(G["OOWNCODE"], true) ?? "" : "",
                    CBRCODE = dt.Columns.Contains("BRCODE") ? bllBase.String(G["BRCODE"], true) ?? "" : "",
                    CFIBSACCT = dt.Columns.Contains("FIBSACCT") ? bllBase.String(G["FIBSACCT"], true) ?? "" : "",
                    CADDRESS1 = dt.Columns.Contains("ADDRESS1") ? bllBase.String(G["ADDRESS1"], true) ?? "" : "",
                    CADDRESS2 = dt.Columns.Contains("ADDRESS2") ? bllBase.String(G["ADDRESS2"], true) ?? "" : "",
                    CADDRESS3 = dt.Columns.Contains("ADDRESS3") ? bllBase.String(G["ADDRESS3"], true) ?? "" : "",
                    CCITY = dt.Columns.Contains("CITY") ? bllBase.String(G["CITY"], true) ?? "" : "",
                    CPINCODE = dt.Columns.Contains("PINCODE") ? bllBase.String(G["PINCODE"], true) ?? "" : "",
                    CCOUNTRY = dt.Columns.Contains("COUNTRY") ? bllBase.String(G["COUNTRY"], true) ?? "" : "",
                    CSTATE = dt.Columns.Contains("CSTATE") ? bllBase.String(G["CSTATE"], true) ?? "" : "",
                    CINTAC = dt.Columns.Contains("INTAC") ? bllBase.String(G["INTAC"], true) ?? "" : "",
                    COMGACRY = dt.Columns.Contains("OMGACRY") ? bllBase.String(G["OMGACRY"], true) ?? "" : "",
                    NAPPLYCHANGES = dt.Columns.Contains("NAPPYLCHANGES") ? bllBase.Int32(G["NAPPYLCHANGES"]) : 0,
                    CMOBILE = dt.Columns.Contains("CMOBILE") ? bllBase.String(G["CMOBILE"], true) ?? "" : "",
                    NBLKFMLY = dt.Columns.Contains("NBLKFMLY") ? bllBase.Int32(G["NBLKFMLY"]) : 0,
                    NOMGCTM = dt.Columns.Contains("OMGCTM") ? bllBase.Int32(G["OMGCTM"]) : 0,
                    CATLASID = dt.Columns.Contains("ATLASID") ? bllBase.String(G["ATLASID"], true) ?? "" : "",
                    CDOMICILE = dt.Columns.Contains("DOMICILE") ? bllBase.String(G["DOMICILE"], true) ?? "" : "",
                    NOPTFLG = dt.Columns.Contains("OPTFLG") ? bllBase.Int32(G["OPTFLG"]) : 0,
                    CEMAILID = dt.Columns.Contains("EMAILID") ? bllBase.String(G["EMAILID"], true) ?? "" : "",
                    CFAX = dt.Columns.Contains("CFAX") ? bllBase.String(G["CFAX"], true) ?? "" : "",
                    NACTIVE = dt.Columns.Contains("NACTIVE") ? bllBase.Int32(G["NACTIVE"]) : 0,
                    CSTATUSTYPE = dt.Columns.Contains("CSTATUSTYPE") ? bllBase.String(G["CSTATUSTYPE"], true) ?? "" : "",
                    CBROKPAIDACCT = dt.Columns.Contains("CBROKPAIDACCT") ? bllBase.String(G["CBROKPAIDACCT"], true) ?? "" : "",
                    CFUNDEPOSITACCT = dt.Columns.Contains("CFUNDEPOSITACCT") ? bllBase.String(G["CFUNDEPOSITACCT"], true) ?? "" : "",
                    CSHAREDEPOSITACCT = dt.Columns.Contains("CSHAREDEPOSITACCT") ? bllBase.String(G["CSHAREDEPOSITACCT"], true) ?? "" : "",
                    CMASTERFRANCHISE = dt.Columns.Contains("CMASTERFRANCHISE") ? bllBase.String(G["CMASTERFRANCHISE"], true) ?? "" : "",
                    CGSTNO = dt.Columns.Contains("GSTNO") ? bllBase.String(G["GSTNO"], true) ?? "" : "",
                    CREMARKS = dt.Columns.Contains("REMARKS") ? bllBase.String(G["REMARKS"], true) ?? "" : "",
                    DOPENINGDATE = dt.Columns.Contains("DOPENINGDATE") ? bllBase.DateTime(G["DOPENINGDATE"]) : DateTime.Now,
                    DCLOSEDATE = dt.Columns.Contains("DCLOSEDATE") ? bllBase.DateTime(G["DCLOSEDATE"]) : DateTime.Now,
                    NROWNUMBER = dt.Columns.Contains("NROWNUMBER") ? bllBase.Int32(G["NROWNUMBER"]) : 0,
                };
            }).Single();
        }

        #endregion
    }
}
