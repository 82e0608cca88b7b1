/*
 * Loads the minor guardian details for one application and returns them as a list of
 * MinorGuardianDetailsSC objects. A stored procedure is called with the application id, and each
 * returned row is mapped field by field into one object. Missing columns are tolerated, and the
 * PAN and first mobile number also feed separate masked fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;



namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {

        /// <summary>
        /// Returns one object per result row, so an empty result gives an empty list rather than
        /// null.
        /// </summary>
        public static List<MinorGuardianDetailsSC> GetMinorGuardianDetailsSC(Int32 nApplicationId, Boolean bIsMask = false)
        {
            DataTable dt = new DataTable();
            // new DateTime() is the default value, equal to DateTime.MinValue. Although the type
            // is nullable, the birth date falls back to this value and is never null.
            DateTime? dtdefault = new DateTime();

            // Builds the parameter list from the procedure's declared parameters together with the
            // application id, then runs the procedure through the data layer.
            dt = DataAccess.DAL.GetData(DataAccess.SP.S_GetMinorGuardianDetailsSC,
               Parameter(DataAccess.SP.GetParameters(DataAccess.SP.S_GetMinorGuardianDetailsSC), nApplicationId)
               );

            // Each property first checks dt.Columns.Contains, so a column the procedure does not
            // return yields an empty string, 0 or the default date instead of throwing.
            return (from DataRow dr in dt.Rows
                    select new MinorGuardianDetailsSC
                    {
                        // The ?? string.Empty turns a null from the conversion helper into an
                        // empty string. The pincode falls back to 0 instead. City and state are
                        // each read twice, once into the C-prefixed field and once into the
                        // matching txt field, so both hold the same text.
                        Cguardianprefix = dt.Columns.Contains("cguardianprefix") ? (StringPropCase(dr["cguardianprefix"])) ?? string.Empty : string.Empty,
                        Cguardianname = dt.Columns.Contains("cguardianname") ? (String(dr["cguardianname"], true)) ?? string.Empty : string.Empty,
                        Cguardianpanno = dt.Columns.Contains("cguardianpanno") ? (String(dr["cguardianpanno"], true)) ?? string.Empty : string.Empty,
                        Maskednmguarpan = dt.Columns.Contains("cguardianpanno") ? bIsMask ? (String(dr["cguardianpanno"], true)) : (MaskPANNumber(String(dr["cguardianpanno"], true), 2, 3)) ?? string.Empty : string.Empty,
                        Dtguardiandob = dt.Columns.Contains("dtguardiandob") ? (DateTime(dr["dtguardiandob"])) != System.DateTime.MinValue ? DateTime(dr["dtguardiandob"]) : dtdefault : dtdefault,


                        Cguardianaddress1 = dt.Columns.Contains("cguardianaddress1") ? (String(dr["cguardianaddress1"], true)) ?? string.Empty : string.Empty,
                        Cguardianaddress2 = dt.Columns.Contains("cguardianaddress2") ? (String(dr["cguardianaddress2"], true)) ?? string.Empty : string.Empty,
                        Cguardianaddress3 = dt.Columns.Contains("cguardianaddress3") ? (String(dr["cguardianaddress3"], true)) ?? string.Empty : string.Empty,
                        Cguardianpincode = dt.Columns.Contains("cguardianpincode") ? (Int32(dr["cguardianpincode"])) : 0,
                        Cguardiancity = dt.Columns.Contains("cguardiancity") ? (String(dr["cguardiancity"], true)) ?? string.Empty : string.Empty,
                        Cguardianstate = dt.Columns.Contains("cguardianstate") ? (String(dr["cguardianstate"], true)) ?? string.Empty : string.Empty,
                        guardiancitytxt = dt.Columns.Contains("cguardiancity") ? (String(dr["cguardiancity"], true)) ?? string.Empty : string.Empty,
                        guardianstatetxt = dt.Columns.Contains("cguardianstate") ? (String(dr["cguardianstate"], true)) ?? string.Empty : string.Empty,
                        Cguardiancountry = dt.Columns.Contains("cguardiancountry") ? (String(dr["cguardiancountry"], true)) ?? string.Empty : string.Empty,

                        Cguardianmobile1 = dt.Columns.Contains("cguardianmobile1") ? (String(dr["cguardianmobile1"], true)) ?? string.Empty : string.Empty,
                        Maskednmguarmobile = dt.Columns.Contains("cguardianmobile1") ? bIsMask ? (String(dr["cguardianmobile1"], true)) : (MaskMobileNumber(String(dr["cguardianmobile1"], true), 1, 2)) ?? string.Empty : string.Empty,
                        Cguardianpager = dt.Columns.Contains("cguardianpager") ? (String(dr["cguardianpager"], true)) ?? string.Empty : string.Empty,
                        Cguardiantel1 = dt.Columns.Contains("cguardiantel1") ? (String(dr["cguardiantel1"], true)) ?? string.Empty : string.Empty,
                        Cguardiantel2 = dt.Columns.Contains("cguardiantel2") ? (String(dr["cguardiantel2"], true)) ?? string.Empty : string.Empty,
                        Cguardiantel3 = dt.Columns.Contains("cguardiantel3") ? (String(dr["cguardiantel3"], true)) ?? string.Empty : string.Empty,
                        Cguardianfaxno = dt.Columns.Contains("cguardianfaxno") ? (String(dr["cguardianfaxno"], true)) ?? string.Empty : string.Empty,
                        cGuardianEmailid = dt.Columns.Contains("cguardianemailid") ? (String(dr["cguardianemailid"], true)) ?? string.Empty : string.Empty,
                        cGuardianvid = dt.Columns.Contains("cguardianvid") ? (String(dr["cguardianvid"], true)) ?? string.Empty : string.Empty,
                    }).ToList();
        }


    }
}
