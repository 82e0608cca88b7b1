/*
 * Turns a data table of nominee columns into a single ThirdNomineeDetailsSC object, as one part of
 * the partial bllClientInformation class. GetThirdNomineeDetail projects every row through the
 * bllBase conversion helpers and keeps only the first result. Before reading each column it checks
 * that the column exists, so a missing column gives a default value instead of a lookup error.
 * Text falls back to "NA", numbers fall back to 0 and the date of birth falls back to null. PAN
 * and mobile also get masked copies unless the caller asks for full values.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.CodeDom;
using System.Data.SqlClient;
using System.Security.Cryptography;
using BLL;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Returns null when dt is null or has no rows. showFull only affects Masked3rdNomineepan
        /// and Masked3rdnomineemobile. When true, they copy the plain converted value. When false,
        /// that value is passed to MaskPANNumber with 2 and 3, or to MaskMobileNumber with 1 and 2.
        /// The unmasked C3rdnomineepanno and C3rdnomineemobile1 are filled either way, so code that
        /// displays this data has to pick the masked properties itself.
        /// </summary>
        public ThirdNomineeDetailsSC GetThirdNomineeDetail(DataTable dt, bool showFull)
        {
            // The null-conditional chain stops at a null dt and returns null without reaching
            // ToList. Every row is converted before FirstOrDefault takes the first, so a three-row
            // table builds three objects and returns only the first. Example: a table with no
            // pager column gives C3rdnomineepager "NA", and a dob cell that bllBase.DateTime turns
            // into DateTime.MinValue becomes a null Dt3rdnomineedob. c3rdNomineevid is the one
            // text field that becomes an empty string, not "NA", when its column is absent. State
            // and city each fill two properties with the same value. The last four properties skip
            // the Contains check and leave a missing column to BLLConverter.GetString.
            var objSecondNomineeDetails =
             dt?.AsEnumerable()?.Select(dr => new ThirdNomineeDetailsSC
             {
                 c3rdNomineeprefix = dt.Columns.Contains(AppMsg.ColNomineePrefix) ? bllBase.StringPropCase(dr[AppMsg.ColNomineePrefix]) ?? "NA" : "NA",
                 C3rdnomineename = dt.Columns.Contains(AppMsg.ColNomineeName) ? bllBase.String(dr[AppMsg.ColNomineeName], true) ?? "NA" : "NA",
                 Cnomineerelationship = dt.Columns.Contains(AppMsg.ColNomineeRelationship) ? bllBase.String(dr[AppMsg.ColNomineeRelationship], true) ?? "NA" : "NA",


                 C3rdnomineepanno = dt.Columns.Contains(AppMsg.ColNomineePANNo) ? bllBase.String(dr[AppMsg.ColNomineePANNo], true) ?? "NA" : "NA",
                 Masked3rdNomineepan = dt.Columns.Contains(AppMsg.ColNomineePANNo) ? 
                         showFull ? bllBase.String(dr[AppMsg.ColNomineePANNo], true) :
                         bllBase.MaskPANNumber(bllBase.String(dr[AppMsg.ColNomineePANNo], true), 2, 3) ?? "NA" 
                         : "NA",
                 
                 Dt3rdnomineedob = dt.Columns.Contains(AppMsg.ColNomineeDob) ? 
                                     bllBase.DateTime(dr[AppMsg.ColNomineeDob]) != DateTime.MinValue ? 
                                     (DateTime?)bllBase.DateTime(dr[AppMsg.ColNomineeDob]) : null 
                                     : null,
                 n3rdNnmonineeminorflag = dt.Columns.Contains(AppMsg.ColNomineeMinorFlag) ? 
                             bllBase.Int32(dr[AppMsg.ColNomineeMinorFlag]) : 0,


                 C3rdnomineeaddress1 = dt.Columns.Contains(AppMsg.ColNomineeAddress1) ? bllBase.String(dr[AppMsg.ColNomineeAddress1], true) ?? "NA" : "NA",
                 C3rdnomineeaddress2 = dt.Columns.Contains(AppMsg.ColNomineeAddress2) ? bllBase.String(dr[AppMsg.ColNomineeAddress2], true) ?? "NA" : "NA",
                 C3rdnomineeaddress3 = dt.Columns.Contains(AppMsg.ColNomineeAddress3) ? bllBase.String(dr[AppMsg.ColNomineeAddress3], true) ?? "NA" : "NA",
                 n3rdNnomineepincode = dt.Columns.Contains(AppMsg.ColNomineePin) ? bllBase.Int32(dr[AppMsg.ColNomineePin]) : 0,
                 C3rdnomineecity = dt.Columns.Contains(AppMsg.ColNomineeCity) ? bllBase.String(dr[AppMsg.ColNomineeCity], true) ?? "NA" : "NA",
                 C3rdnomineestate = dt.Columns.Contains(AppMsg.ColNomineeState) ? bllBase.String(dr[AppMsg.ColNomineeState], true) ?? "NA" : "NA",
                 nomineeState23txt = dt.Columns.Contains(AppMsg.ColNomineeState) ? bllBase.String(dr[AppMsg.ColNomineeState], true) ?? "NA" : "NA",
                 nomineecity23txt = dt.Columns.Contains(AppMsg.ColNomineeCity) ? bllBase.String(dr[AppMsg.ColNomineeCity], true) ?? "NA" : "NA",
                 C3rdnomineecountry = dt.Columns.Contains(AppMsg.ColNomineeCountryID) ? bllBase.String(dr[AppMsg.ColNomineeCountryID], true) ?? "NA" : "NA",
                 C3rdnomineepager = dt.Columns.Contains(AppMsg.ColNomineePager) ? bllBase.String(dr[AppMsg.ColNomineePager], true) ?? "NA" : "NA",


                 C3rdnomineemobile1 = dt.Columns.Contains(AppMsg.ColNomineeMobile) ? bllBase.String(dr[AppMsg.ColNomineeMobile], true) ?? "NA" : "NA",
                 Masked3rdnomineemobile = dt.Columns.Contains(AppMsg.ColNomineeMobile) ? 
                                          showFull ? bllBase.String(dr[AppMsg.ColNomineeMobile], true):
                                          bllBase.MaskMobileNumber(bllBase.String(dr[AppMsg.ColNomineeMobile], true), 1, 2) ?? "NA" 
                                         : "NA",
                 C3rdnomineetel1 = dt.Columns.Contains(AppMsg.ColNomineeTel) ? 
                                     bllBase.String(dr[AppMsg.ColNomineeTel], true) ?? "NA" : "NA",
                 C3rdnomineetel2 = dt.Columns.Contains(AppMsg.ColNomineeTel2) ?
                                     bllBase.String(dr[AppMsg.ColNomineeTel2], true) ?? "NA" : "NA",
                 C3rdnomineetel3 = dt.Columns.Contains(AppMsg.ColNomineeTel3) ?
                                     bllBase.String(dr[AppMsg.ColNomineeTel3], true) ?? "NA" : "NA",

                 C3rdnomineefaxno = dt.Columns.Contains(AppMsg.ColNomineeFaxNo) ?
                                     bllBase.String(dr[AppMsg.ColNomineeFaxNo], true) ?? "NA" : "NA",
                 n3rdNomineesharepper = dt.Columns.Contains(AppMsg.ColNomineesharepercentage) ?
                             bllBase.Double(dr[AppMsg.ColNomineesharepercentage]) : 0,
                 c3rdNomineeEmailid = dt.Columns.Contains(AppMsg.ColNomineeEmailid) ?
                                     bllBase.String(dr[AppMsg.ColNomineeEmailid], true) ?? "NA" : "NA",
                 c3rdNomineevid = dt.Columns.Contains(AppMsg.ColNomineeVID) ?
                                     bllBase.String(dr[AppMsg.ColNomineeVID], true) ?? "NA" : "",
                 c3rdNomineeProofID = dt.Columns.Contains(AppMsg.ColNomineeIDProof) ?
                                     bllBase.String(dr[AppMsg.ColNomineeIDProof], true) ?? "NA" : "NA",
                 cnomineecode = BLLConverter.GetString(dr, AppMsg.ColNomineeIDProof),
                 cnomineedesc = BLLConverter.GetString(dr, AppMsg.ColNomineeIDProofDesc),
                 c3rdNomineeProofNo = BLLConverter.GetString(dr, AppMsg.ColNomineeIDProofNo),
                 Crelationcode = BLLConverter.GetString(dr, AppMsg.ColNomineeRelationShipCode),
             }).ToList().FirstOrDefault();
            // The result is null for a null or empty table, so callers must check it before
            // reading any property.
            return objSecondNomineeDetails;
        }
    }
}
