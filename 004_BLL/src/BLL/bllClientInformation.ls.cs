/*
 * Maps one nominee row of a client-information DataTable into a MinorandNomineeDetailsSC. The
 * context's DetailsTable decides which columns are read, HasFilter decides whether the PAN and
 * mobile are masked, and FallbackDob fills a missing birth date. Each nominee row needs a separate
 * call to CreateNominee.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Model;
using BLL;
using System.Data.SqlClient;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class DateFilterContext
        {
            /// <summary>
            /// Builds the nominee object from dr. Column checks run against DetailsTable's columns,
            /// not dr's own table, so dr is expected to share DetailsTable's schema. A column that
            /// is absent yields "" for text and 0 or 0.0 for numbers. The trailing ?? "" keeps
            /// every guarded string property non-null.
            /// </summary>
            internal MinorandNomineeDetailsSC CreateNominee(DataRow dr)
            {
                // When HasFilter is false, MaskedNomineepan and Maskednomineemobile hold masked
                // forms. When it is true, they hold the same raw text as Cnomineepanno and
                // Cnomineemobile1. A birth date equal to DateTime.MinValue counts as no date, as
                // does a missing column, and both cases take FallbackDob. For example, a null DOB
                // cell read as MinValue becomes FallbackDob, not 01/01/0001. State and city are
                // copied into both the code fields and the *txt fields. The PIN code is read from
                // the "cnomineepincode" column as an Int32. cnomineecode and cNomineeProofID both
                // come from the "cNomineeProofID" column. nFreezeaccount is true only when nFreeze
                // reads as exactly 1. The BLLConverter reads carry no column check here.
                MinorandNomineeDetailsSC minorandNomineeDetailsSC = new MinorandNomineeDetailsSC
                {
                    Cnomineeprefix = (DetailsTable.Columns.Contains("cnomineeprefix") ? bllBase.StringPropCase(dr["cnomineeprefix"]) : "") ?? "",
                    Cnomineename = (DetailsTable.Columns.Contains("cnomineename") ? bllBase.String(dr["cnomineename"], true) : "") ?? "",
                    Cnomineerelationship = (DetailsTable.Columns.Contains("cnomineerelationship") ? bllBase.String(dr["cnomineerelationship"], true) : "") ?? "",
                    Cnomineepanno = (DetailsTable.Columns.Contains("cnomineepanno") ? bllBase.String(dr["cnomineepanno"], true) : "") ?? "",
                    MaskedNomineepan = (DetailsTable.Columns.Contains("cnomineepanno") ? (!HasFilter ? (bllBase.MaskPANNumber(bllBase.String(dr["cnomineepanno"], true), 2, 3) ?? "") : bllBase.String(dr["cnomineepanno"], true)) : ""),
                    Dtnomineedob = (DetailsTable.Columns.Contains("dtnomineedob") ? ((bllBase.DateTime(dr["dtnomineedob"]) != DateTime.MinValue) ? new DateTime?(bllBase.DateTime(dr["dtnomineedob"])) : FallbackDob) : FallbackDob),
                    Nnmonineeminorflag = (DetailsTable.Columns.Contains("nnomineeminorflag") ? bllBase.Int32(dr["nnomineeminorflag"]) : 0),
                    Cnomineeaddress1 = (DetailsTable.Columns.Contains("cnomineeaddress1") ? bllBase.String(dr["cnomineeaddress1"], true) : "") ?? "",
                    Cnomineeaddress2 = (DetailsTable.Columns.Contains("cnomineeaddress2") ? bllBase.String(dr["cnomineeaddress2"], true) : "") ?? "",
                    Cnomineeaddress3 = (DetailsTable.Columns.Contains("cnomineeaddress3") ? bllBase.String(dr["cnomineeaddress3"], true) : "") ?? "",
                    Nnomineepincode = (DetailsTable.Columns.Contains("cnomineepincode") ? bllBase.Int32(dr["cnomineepincode"]) : 0),
                    Cnomineecity = (DetailsTable.Columns.Contains("cnomineecity") ? bllBase.String(dr["cnomineecity"], true) : "") ?? "",
                    Cnomineestate = (DetailsTable.Columns.Contains("cnomineestate") ? bllBase.String(dr["cnomineestate"], true) : "") ?? "",
                    nomineeStatetxt = (DetailsTable.Columns.Contains("cnomineestate") ? bllBase.String(dr["cnomineestate"], true) : "") ?? "",
                    nomineeCitytxt = (DetailsTable.Columns.Contains("cnomineecity") ? bllBase.String(dr["cnomineecity"], true) : "") ?? "",
                    Cnomineecountry = (DetailsTable.Columns.Contains("cnomineecountry") ? bllBase.String(dr["cnomineecountry"], true) : "") ?? "",
                    Cnomineepager = (DetailsTable.Columns.Contains("cnomineepager") ? bllBase.String(dr["cnomineepager"], true) : "") ?? "",
                    Cnomineemobile1 = (DetailsTable.Columns.Contains("cnomineemobile1") ? bllBase.String(dr["cnomineemobile1"], true) : "") ?? "",
                    Maskednomineemobile = (DetailsTable.Columns.Contains("cnomineemobile1") ? (!HasFilter ? (bllBase.MaskMobileNumber(bllBase.String(dr["cnomineemobile1"], true), 1, 2) ?? "") : bllBase.String(dr["cnomineemobile1"], true)) : ""),
                    Cnomineetel1 = (DetailsTable.Columns.Contains("cnomineetel1") ? bllBase.String(dr["cnomineetel1"], true) : "") ?? "",
                    Cnomineetel2 = (DetailsTable.Columns.Contains("cnomineetel2") ? bllBase.String(dr["cnomineetel2"], true) : "") ?? "",
                    Cnomineetel3 = (DetailsTable.Columns.Contains("cnomineetel3") ? bllBase.String(dr["cnomineetel3"], true) : "") ?? "",
                    Cnomineefaxno = (DetailsTable.Columns.Contains("cnomineefaxno") ? bllBase.String(dr["cnomineefaxno"], true) : "") ?? "",
                    cNomineeEmailid = (DetailsTable.Columns.Contains("cnomineeemailid") ? bllBase.String(dr["cnomineeemailid"], true) : "") ?? "",
                    cNomineevid = (DetailsTable.Columns.Contains("cnomineevid") ? bllBase.String(dr["cnomineevid"], true) : "") ?? "",
                    nNomineesharepper = (DetailsTable.Columns.Contains("nnomineesharepper") ? bllBase.Double(dr["nnomineesharepper"]) : 0.0),
                    cNomineeProofID = (DetailsTable.Columns.Contains("cNomineeProofID") ? bllBase.String(dr["cNomineeProofID"], true) : "") ?? "",
                    cnomineecode = BLLConverter.GetString(dr, "cNomineeProofID"),
                    cnomineedesc = BLLConverter.GetString(dr, "cNomineeCodeDesc"),
                    NnmonineeOptedflag = (DetailsTable.Columns.Contains("nOpted") ? bllBase.Int32(dr["nOpted"]) : 0),
                    NnmonineeOptedOutflag = (DetailsTable.Columns.Contains("ndeopted") ? bllBase.Int32(dr["ndeopted"]) : 0),
                    cNomineeauthmode = BLLConverter.GetString(dr, "cNomineeauthmode"),
                    nFreezeaccount = BLLConverter.GetInt16(dr, "nFreeze") == 1,
                    cNomineeProofNumber = BLLConverter.GetString(dr, "cNomineeProofNumber"),
                    Crelationcode = BLLConverter.GetString(dr, "cNomineeRelationCode")
                };
                // The returned object is new on each call, so callers can add it to a list without
                // it being shared with other rows.
                return minorandNomineeDetailsSC;
            }
        }

        private sealed partial class NomineeDetailsMapper
        {
            /// <summary>
            /// DataTable held by the mapper. In DateFilterContext, a member of this name supplies
            /// the column set that CreateNominee tests before each read.
            /// </summary>
            public DataTable DetailsTable;
            /// <summary>
            /// Masking flag kept alongside the table. In CreateNominee, masking is driven by
            /// HasFilter being false.
            /// </summary>
            public bool MaskSensitive;
            /// <summary>
            /// Nullable date, so null stands for no birth date. In DateFilterContext, a member of
            /// this name is the value CreateNominee substitutes when the DOB column is absent or
            /// holds DateTime.MinValue.
            /// </summary>
            public DateTime? FallbackDob;
        }
    }
}
