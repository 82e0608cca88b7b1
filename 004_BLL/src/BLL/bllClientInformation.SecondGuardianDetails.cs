/*
 * Maps second-guardian rows from a DataTable onto SecondGuardiandetail objects, one per row, and
 * decides whether the PAN and mobile fields meant for display are masked.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Private helper for code in this class that already holds the guardian table. With
        /// showFull left at false, Masked2ndnmguarpan and Masked2ndnmguarmobile carry masked
        /// values; passing true copies the raw PAN and mobile into them instead. The plain
        /// c2ndgudianpanno and c2ndgudianmobile1 fields always hold the raw values.
        /// </summary>
        private List<Model.SecondGuardiandetail> Get2ndGuardiandetailFromDataRow(DataTable dtSource, bool showFull = false)
        {
            // Each row maps to one detail object; an empty table gives an empty list. Any column
            // missing from the table leaves its field at its default instead of throwing.
            return (from DataRow dr in dtSource.Rows
                    select new Model.SecondGuardiandetail()
                    {
                        // When a string column exists, its value goes through ToNotNull; when it
                        // is missing, the field is left at default, which for a string is null
                        // rather than "". The prefix passes through StringPropCase instead of
                        // String. A date that bllBase.DateTime reads as DateTime.MinValue is
                        // stored as null. The pincode is read as Int32 and becomes 0 when its
                        // column is absent. guardianstate2txt and guardiancity2txt repeat the
                        // state and city columns. In the showFull branch the masked fields take
                        // bllBase.String directly, without ToNotNull.
                        C2ndguardianprefix = dtSource.Columns.Contains("C2ndguardianprefix") ? bllBase.StringPropCase(dr["C2ndguardianprefix"]).ToNotNull() : default,
                        c2ndgudianname = dtSource.Columns.Contains("c2ndgudianname") ? bllBase.String(dr["c2ndgudianname"]).ToNotNull() : default,
                        c2ndgudianpanno = dtSource.Columns.Contains("c2ndgudianpanno") ? bllBase.String(dr["c2ndgudianpanno"]).ToNotNull() : default,
                        Masked2ndnmguarpan = dtSource.Columns.Contains("c2ndgudianpanno") ? !showFull ? bllBase.MaskPANNumber(bllBase.String(dr["c2ndgudianpanno"]), 2, 3).ToNotNull() : bllBase.String(dr["c2ndgudianpanno"]) : default,
                        Dt2ndguardiandob = dtSource.Columns.Contains("Dt2ndguardiandob") && bllBase.DateTime(dr["Dt2ndguardiandob"]) != DateTime.MinValue ? bllBase.DateTime(dr["Dt2ndguardiandob"]) : (DateTime?)null,
                        c2ndgudianaddress1 = dtSource.Columns.Contains("c2ndgudianaddress1") ? bllBase.String(dr["c2ndgudianaddress1"]).ToNotNull() : default,
                        c2ndgudianaddress2 = dtSource.Columns.Contains("c2ndgudianaddress2") ? bllBase.String(dr["c2ndgudianaddress2"]).ToNotNull() : default,
                        c2ndgudianaddress3 = dtSource.Columns.Contains("c2ndgudianaddress3") ? bllBase.String(dr["c2ndgudianaddress3"]).ToNotNull() : default,
                        C2ndguardianpincode = dtSource.Columns.Contains("C2ndguardianpincode") ? bllBase.Int32(dr["C2ndguardianpincode"]) : 0,
                        c2ndgudiancity = dtSource.Columns.Contains("c2ndgudiancity") ? bllBase.String(dr["c2ndgudiancity"]).ToNotNull() : default,
                        c2ndgudianstate = dtSource.Columns.Contains("c2ndgudianstate") ? bllBase.String(dr["c2ndgudianstate"]).ToNotNull() : default,
                        guardianstate2txt = dtSource.Columns.Contains("c2ndgudianstate") ? bllBase.String(dr["c2ndgudianstate"]).ToNotNull() : default,
                        guardiancity2txt = dtSource.Columns.Contains("c2ndgudiancity") ? bllBase.String(dr["c2ndgudiancity"]).ToNotNull() : default,
                        c2ndgudiancountry = dtSource.Columns.Contains("c2ndgudiancountry") ? bllBase.String(dr["c2ndgudiancountry"]).ToNotNull() : default,
                        c2ndgudianmobile1 = dtSource.Columns.Contains("c2ndgudianmobile1") ? bllBase.String(dr["c2ndgudianmobile1"]).ToNotNull() : default,
                        Masked2ndnmguarmobile = dtSource.Columns.Contains("c2ndgudianmobile1") ? !showFull ? bllBase.MaskMobileNumber(bllBase.String(dr["c2ndgudianmobile1"]), 1, 2).ToNotNull() : bllBase.String(dr["c2ndgudianmobile1"]) : default,
                        c2ndgudianpager = dtSource.Columns.Contains("c2ndgudianpager") ? bllBase.String(dr["c2ndgudianpager"]).ToNotNull() : default,
                        c2ndgudiantel1 = dtSource.Columns.Contains("c2ndgudiantel1") ? bllBase.String(dr["c2ndgudiantel1"]).ToNotNull() : default,
                        c2ndgudiantel2 = dtSource.Columns.Contains("c2ndgudiantel2") ? bllBase.String(dr["c2ndgudiantel2"]).ToNotNull() : default,
                        c2ndgudiantel3 = dtSource.Columns.Contains("c2ndgudiantel3") ? bllBase.String(dr["c2ndgudiantel3"]).ToNotNull() : default,
                        c2ndgudianfaxno = dtSource.Columns.Contains("c2ndgudianfaxno") ? bllBase.String(dr["c2ndgudianfaxno"]).ToNotNull() : default,
                        c2ndgudianEmailid = dtSource.Columns.Contains("c2ndgudianEmailid") ? bllBase.String(dr["c2ndgudianEmailid"]).ToNotNull() : default,
                        c2ndgudianvid = dtSource.Columns.Contains("c2ndgudianvid") ? bllBase.String(dr["c2ndgudianvid"]).ToNotNull() : default
                    }).ToList();
        }
    }
}
