/*
 * Builds the second nominee's details object from one data row, field by field. For most fields
 * the mapper first checks whether DetailsTable has the source column. If the column is absent, it
 * stores an empty string, zero or FallbackDob instead of reading the row, so a result set lacking
 * some columns still maps. The MaskSensitive flag chooses between masked and raw copies of the tax
 * and mobile numbers. A second nested class holds a table, a masking flag and an optional fallback
 * birth date as public fields that its creator sets.
 */
using System;
using System.Data;
using Model;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        #region friend commands
        #region Get ClientInformation
        private sealed partial class NomineeDetailsMapper
        {
            /// <summary>
            /// Maps a data row to the second nominee details.
            /// </summary>
            /// <param name="rw"> input row </param>
            /// <returns></returns>
            internal SecondndNomineeDetailsSC MapNominee(DataRow rw)
            {
                // The object is filled in place and returned, and each assignment below is
                // independent, so their order does not matter. Column presence is tested against
                // DetailsTable, not rw.Table, so rw must carry every column that DetailsTable
                // reports, or the rw indexer throws.
                SecondndNomineeDetailsSC Nomineemapping = new SecondndNomineeDetailsSC();
                // The prefix alone is converted with StringPropCase rather than String with true;
                // a missing column or a null result both yield an empty string.
                if (DetailsTable.Columns.Contains(Constants.NomineeprefixColumn))
                {
                    Nomineemapping.c2ndNomineeprefix = bllBase.StringPropCase(rw[Constants.NomineeprefixColumn]) ?? Constants.EmptyString;
                }
                else
                {
                    Nomineemapping.c2ndNomineeprefix = Constants.EmptyString;
                }
                // Here and below, ?? binds tighter than ?:, so a present column whose value
                // converts to null becomes an empty string, while an absent column gives an empty
                // string without touching the row.
                Nomineemapping.C2ndnomineename = DetailsTable.Columns.Contains(Constants.NomineenameColumn) ? bllBase.String(rw[Constants.NomineenameColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.Cnomineerelationship = DetailsTable.Columns.Contains(Constants.NomineerelationshipColumn) ? bllBase.String(rw[Constants.NomineerelationshipColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineepanno = DetailsTable.Columns.Contains(Constants.NomineepannoColumn) ? bllBase.String(rw[Constants.NomineepannoColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // The masked tax number is masked only when MaskSensitive is true; when it is
                // false this field carries the raw value, the same as C2ndnomineepanno. The mask
                // call takes the arguments 2 and 3, and a null result becomes an empty string.
                Nomineemapping.Masked2ndNomineepan = DetailsTable.Columns.Contains(Constants.NomineepannoColumn) ?
                        MaskSensitive == true ? bllBase.MaskPANNumber(bllBase.String(rw[Constants.NomineepannoColumn], true), 2, 3) ?? Constants.EmptyString
                        : bllBase.String(rw[Constants.NomineepannoColumn], true) : Constants.EmptyString;
                // If the column is present and its value converts to something other than
                // DateTime.MinValue, that date is used. If it converts to MinValue, or the column
                // is absent, FallbackDob is used. The cell is converted twice, once to test and
                // once to store.
                Nomineemapping.Dt2ndnomineedob = DetailsTable.Columns.Contains(Constants.NomineedobColumn) ? bllBase.DateTime(rw[Constants.NomineedobColumn]) != System.DateTime.MinValue ? bllBase.DateTime(rw[Constants.NomineedobColumn]) : FallbackDob : FallbackDob;
                // The minor flag goes through bllBase.Int32 and becomes 0 when the column is
                // absent.
                Nomineemapping.n2ndNnmonineeminorflag = DetailsTable.Columns.Contains(Constants.NomineeminorflagColumn) ? bllBase.Int32(rw[Constants.NomineeminorflagColumn]) : 0;
                Nomineemapping.C2ndnomineeaddress1 = DetailsTable.Columns.Contains(Constants.NomineeaddressColumn) ? bllBase.String(rw[Constants.NomineeaddressColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // Adding 1 to the string constant concatenates, so this reads the address column
                // name with "1" appended; the next line appends the text of UnitidColumn instead.
                Nomineemapping.C2ndnomineeaddress2 = DetailsTable.Columns.Contains(Constants.NomineeaddressColumn + 1) ? bllBase.String(rw[Constants.NomineeaddressColumn + 1], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineeaddress3 = DetailsTable.Columns.Contains(Constants.NomineeaddressColumn + Constants.UnitidColumn) ? bllBase.String(rw[Constants.NomineeaddressColumn + Constants.UnitidColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // The pincode falls back to 0 when absent, like the minor flag.
                Nomineemapping.n2ndNnomineepincode = DetailsTable.Columns.Contains(Constants.NomineepincodeColumn) ? bllBase.Int32(rw[Constants.NomineepincodeColumn]) : 0;
                Nomineemapping.C2ndnomineecity = DetailsTable.Columns.Contains(Constants.NomineecityColumn) ? bllBase.String(rw[Constants.NomineecityColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineestate = DetailsTable.Columns.Contains(Constants.NomineestateColumn) ? bllBase.String(rw[Constants.NomineestateColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // These two text fields are filled from the same state and city columns as the two
                // fields above, so each pair has one source.
                Nomineemapping.nomineeState2txt = DetailsTable.Columns.Contains(Constants.NomineestateColumn) ? bllBase.String(rw[Constants.NomineestateColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.nomineecity2txt = DetailsTable.Columns.Contains(Constants.NomineecityColumn) ? bllBase.String(rw[Constants.NomineecityColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineecountry = DetailsTable.Columns.Contains(Constants.NomineecountryColumn) ? bllBase.String(rw[Constants.NomineecountryColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineepager = DetailsTable.Columns.Contains(Constants.NomineepagerColumn) ? bllBase.String(rw[Constants.NomineepagerColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineemobile1 = DetailsTable.Columns.Contains(Constants.NomineemobileColumn) ? bllBase.String(rw[Constants.NomineemobileColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // Mobile masking follows the tax-number pattern with arguments 1 and 2; the raw
                // branch has no empty-string fallback, so a null conversion passes through
                // unchanged there.
                Nomineemapping.Masked2ndnomineemobile = DetailsTable.Columns.Contains(Constants.NomineemobileColumn) ?
                        MaskSensitive == true ? bllBase.MaskMobileNumber(bllBase.String(rw[Constants.NomineemobileColumn], true), 1, 2) ?? Constants.EmptyString
                        : bllBase.String(rw[Constants.NomineemobileColumn], true) : Constants.EmptyString;
                Nomineemapping.C2ndnomineetel1 = DetailsTable.Columns.Contains(Constants.NomineetelColumn) ? bllBase.String(rw[Constants.NomineetelColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // The second and third telephone columns use the same "1" and UnitidColumn
                // suffixes as the address lines.
                Nomineemapping.C2ndnomineetel2 = DetailsTable.Columns.Contains(Constants.NomineetelColumn + 1) ? bllBase.String(rw[Constants.NomineetelColumn + 1], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineetel3 = DetailsTable.Columns.Contains(Constants.NomineetelColumn + Constants.UnitidColumn) ? bllBase.String(rw[Constants.NomineetelColumn + Constants.UnitidColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.C2ndnomineefaxno = DetailsTable.Columns.Contains(Constants.NomineefaxnoColumn) ? bllBase.String(rw[Constants.NomineefaxnoColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // The email column name is EmailidColumn with "1" appended, not a separate nominee
                // constant.
                Nomineemapping.c2ndNomineeEmailid = DetailsTable.Columns.Contains(Constants.EmailidColumn + 1) ? bllBase.String(rw[Constants.EmailidColumn + 1], true) ?? Constants.EmptyString : Constants.EmptyString;
                Nomineemapping.c2ndNomineevid = DetailsTable.Columns.Contains(Constants.NomineevidColumn) ? bllBase.String(rw[Constants.NomineevidColumn], true) ?? Constants.EmptyString : "";
                // The share percentage is read from NomineepperColumn with "1" appended, through
                // bllBase.Double, and is 0 when the column is absent.
                Nomineemapping.n2ndNomineesharepper = DetailsTable.Columns.Contains(Constants.NomineepperColumn + 1) ? bllBase.Double(rw[Constants.NomineepperColumn + 1]) : 0;
                Nomineemapping.c2ndNomineeProofID = DetailsTable.Columns.Contains(Constants.NomineeProofIDColumn) ? bllBase.String(rw[Constants.NomineeProofIDColumn], true) ?? Constants.EmptyString : Constants.EmptyString;
                // These four fields skip the DetailsTable check and read rw by column name through
                // BLLConverter.GetString; cnomineecode draws from the same proof-ID column as
                // c2ndNomineeProofID.
                Nomineemapping.cnomineecode = BLLConverter.GetString(rw, Constants.NomineeProofIDColumn);
                Nomineemapping.cnomineedesc = BLLConverter.GetString(rw, Constants.NomineedescColumn);
                Nomineemapping.c2ndNomineeProofNo = BLLConverter.GetString(rw, Constants.NomineeProofNoColumn);
                Nomineemapping.Crelationcode = BLLConverter.GetString(rw, Constants.NomineeRelationColumn);
                return Nomineemapping;
            }
        }

        private sealed partial class NomineeMapperState
        {
            /// <summary>
            /// The fields are public, so any code inside bllClientInformation can set them, because
            /// the class is private and nested there.
            /// </summary>
            public DataTable NomineeTable;
            public bool MaskSensitive;
            /// <summary>
            /// DobFallback is nullable, so "no fallback date" is a state distinct from any actual
            /// date, including DateTime.MinValue.
            /// </summary>
            public DateTime? DobFallback;

            /// <summary>
            /// The empty constructor leaves NomineeTable null, MaskSensitive false and DobFallback
            /// null until the caller assigns them.
            /// </summary>
            public NomineeMapperState()
            {
            }
        }

        #endregion Get ClientInformation
        #endregion friend commands
    }
    
}
