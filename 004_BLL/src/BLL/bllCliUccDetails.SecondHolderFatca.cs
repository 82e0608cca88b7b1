/*
 * Maps one DataRow into a SecondHolderFatcaDetailsSC whose fields are all strings, inside a nested
 * context object that carries the source table, the owning bllCliUccDetails instance and a
 * fallback date. The caller fills Table, Owner and SelectedDate before calling
 * MapSecondHolderFatca, which reads all three. Table decides which columns are read.
 * Owner.IsColumnFlagSet supplies three flag fields. SelectedDate stands in for the declaration
 * date. The flags and the date are turned into text with Convert.ToString, so no output field
 * carries a typed value.
 */
using System;
using System.Data;
using System.Linq;
using Model;


namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        private sealed partial class DetailsContext
        {
            /// <summary>
            /// MapSecondHolderFatca checks column presence here but reads the values from dr. So dr
            /// must belong to this table or to one with the same columns; otherwise the check
            /// passes and the read still throws ArgumentException. Table is also passed with dr to
            /// Owner.IsColumnFlagSet for InSHUSResident, InSHPerResident and InSHUSCitizen. It must
            /// be set before mapping, because a null Table throws NullReferenceException at the
            /// first field.
            /// </summary>
            public DataTable Table;
            /// <summary>
            /// This is the bllCliUccDetails instance whose IsColumnFlagSet supplies InSHUSResident,
            /// InSHPerResident and InSHUSCitizen. Its result is turned into text by
            /// Convert.ToString, and this method gives those three fields no "-" fallback of its
            /// own. If Owner is left null, the mapping throws NullReferenceException when it
            /// reaches those fields, and no result object is returned.
            /// </summary>
            public bllCliUccDetails Owner;
            /// <summary>
            /// This is the fallback for dtcrsdeclarationSH. It is used when the column is missing
            /// and also when bllBase.DateTime yields DateTime.MinValue for the row's value, so a
            /// present but unusable date is replaced too. The chosen date is passed to
            /// Convert.ToString, which formats it with the current thread culture, so the same date
            /// can produce different text under different cultures. If the field is never assigned,
            /// it holds default(DateTime), which equals DateTime.MinValue, and that value is what
            /// gets formatted.
            /// </summary>
            public DateTime SelectedDate;

            /// <summary>
            /// Builds the second holder's foreign tax residency and compliance details from one
            /// row. A column absent from Table never throws; it yields "-" (or SelectedDate for the
            /// declaration date), so the same mapper serves result sets that carry only some of
            /// these columns.
            /// </summary>
            internal SecondHolderFatcaDetailsSC MapSecondHolderFatca(DataRow dr)
            {
                // Each text field checks Table.Columns.Contains before indexing dr, because
                // indexing a DataRow by a missing column name throws ArgumentException. The "-"
                // after ?? covers a present column whose value bllBase.String returns as null, so
                // callers never see null in these fields.
                return new SecondHolderFatcaDetailsSC()
                {
                    cSHDatasource = Table.Columns.Contains("DataSource") ? bllBase.String(dr["DataSource"], true) ?? "-" : "-",
                    SHAddressTypeCode = Table.Columns.Contains("AddressTypeCode") ? bllBase.String(dr["AddressTypeCode"], true) ?? "-" : "-",
                    cSHPlaceofbirth = Table.Columns.Contains("PlaceofBirth") ? bllBase.String(dr["PlaceofBirth"], true) ?? "-" : "-",
                    cSHTaxresidence1 = Table.Columns.Contains("TaxResidence1") ? bllBase.String(dr["TaxResidence1"], true) ?? "-" : "-",
                    cSHTaxpayidnumber1 = Table.Columns.Contains("TaxPayIDNumber1") ? bllBase.String(dr["TaxPayIDNumber1"], true) ?? "-" : "-",
                    SHIDtype1Code = Table.Columns.Contains("IDtype1Code") ? bllBase.String(dr["IDtype1Code"], true) ?? "-" : "-",
                    cSHIDtype1 = Table.Columns.Contains("IDtype1") ? bllBase.String(dr["IDtype1"], true) ?? "-" : "-",
                    cSHTaxresidence2 = Table.Columns.Contains("TaxResidence2") ? bllBase.String(dr["TaxResidence2"], true) ?? "-" : "-",
                    cSHTaxpayidnumber2 = Table.Columns.Contains("TaxPayIDNumber2") ? bllBase.String(dr["TaxPayIDNumber2"], true) ?? "-" : "-",
                    SHIDtype2Code = Table.Columns.Contains("IDtype2Code") ? bllBase.String(dr["IDtype2Code"], true) ?? "-" : "-",
                    cSHIDtype2 = Table.Columns.Contains("IDtype2") ? bllBase.String(dr["IDtype2"], true) ?? "-" : "-",
                    cSHTaxresidence3 = Table.Columns.Contains("TaxResidence3") ? bllBase.String(dr["TaxResidence3"], true) ?? "-" : "-",
                    cSHTaxpayidnumber3 = Table.Columns.Contains("TaxPayIDNumber3") ? bllBase.String(dr["TaxPayIDNumber3"], true) ?? "-" : "-",
                    SHIDtype3Code = Table.Columns.Contains("IDtype3Code") ? bllBase.String(dr["IDtype3Code"], true) ?? "-" : "-",
                    cSHIDtype3 = Table.Columns.Contains("IDtype3") ? bllBase.String(dr["IDtype3"], true) ?? "-" : "-",
                    cSHTaxresidence4 = Table.Columns.Contains("TaxResidence4") ? bllBase.String(dr["TaxResidence4"], true) ?? "-" : "-",
                    cSHTaxpayidnumber4 = Table.Columns.Contains("TaxPayIDNumber4") ? bllBase.String(dr["TaxPayIDNumber4"], true) ?? "-" : "-",
                    SHIDtype4Code = Table.Columns.Contains("IDtype4Code") ? bllBase.String(dr["IDtype4Code"], true) ?? "-" : "-",
                    cSHIDtype4 = Table.Columns.Contains("IDtype4") ? bllBase.String(dr["IDtype4"], true) ?? "-" : "-",
                    cSHSourceofwealth = Table.Columns.Contains("Sourceofwealth") ? bllBase.String(dr["Sourceofwealth"], true) ?? "-" : "-",
                    SHSourceofwealthCode = Table.Columns.Contains("SourceofwealthCode") ? bllBase.String(dr["SourceofwealthCode"], true) ?? "-" : "-",
                    SHCorpServicesCode = Table.Columns.Contains("CorpServicesCode") ? bllBase.String(dr["CorpServicesCode"], true) ?? "-" : "-",
                    cSHTaxexemptcode = Table.Columns.Contains("TaxexemptCode") ? bllBase.String(dr["TaxexemptCode"], true) ?? "-" : "-",
                    CSHTaxDesc = Table.Columns.Contains("TaxDesc") ? bllBase.String(dr["TaxDesc"], true) ?? "-" : "-",
                    cSHFFIFEflag = Table.Columns.Contains("FFIFEflag") ? bllBase.String(dr["FFIFEflag"], true) ?? "-" : "-",
                    cSHGIINno = Table.Columns.Contains("GIINno") ? bllBase.String(dr["GIINno"], true) ?? "-" : "-",
                    cSHSponsoringentity = Table.Columns.Contains("Sponsoringentity") ? bllBase.String(dr["Sponsoringentity"], true) ?? "-" : "-",
                    cSHGIINcode = Table.Columns.Contains("GIINcode") ? bllBase.String(dr["GIINcode"], true) ?? "-" : "-",
                    cSHGIINExemcode = Table.Columns.Contains("GIINExemcode") ? bllBase.String(dr["GIINExemcode"], true) ?? "-" : "-",
                    cSHNFFECategory = Table.Columns.Contains("NFFECategory") ? bllBase.String(dr["NFFECategory"], true) ?? "-" : "-",
                    cSHNFFEActSubCategory = Table.Columns.Contains("NFFEActSubCategory") ? bllBase.String(dr["NFFEActSubCategory"], true) ?? "-" : "-",
                    cSHNatureofbusiness = Table.Columns.Contains("Natureofbusiness") ? bllBase.String(dr["Natureofbusiness"], true) ?? "-" : "-",
                    cSHListedcompanyname = Table.Columns.Contains("Listedcompanyname") ? bllBase.String(dr["Listedcompanyname"], true) ?? "-" : "-",
                    cSHListedExchCode = Table.Columns.Contains("ListedExchCode") ? bllBase.String(dr["ListedExchCode"], true) ?? "-" : "-",
                    cSHFatcaCatCode = Table.Columns.Contains("FatcaCatCode") ? bllBase.String(dr["FatcaCatCode"], true) ?? "-" : "-",
                    cSHFatcaCategory = Table.Columns.Contains("FatcaCategory") ? bllBase.String(dr["FatcaCategory"], true) ?? "-" : "-",
                    InSHUSResident = Convert.ToString(Owner.IsColumnFlagSet("InSHUSResident", Table, dr)),
                    InSHPerResident = Convert.ToString(Owner.IsColumnFlagSet("InSHPerResident", Table, dr)),
                    InSHUSCitizen = Convert.ToString(Owner.IsColumnFlagSet("InSHUSCitizen", Table, dr)),
                    TaxPayReasonSH1 = Table.Columns.Contains("TaxPayReasonSH1") ? bllBase.String(dr["TaxPayReasonSH1"], true) ?? "-" : "-",
                    TaxPayReasonSH2 = Table.Columns.Contains("TaxPayReasonSH2") ? bllBase.String(dr["TaxPayReasonSH2"], true) ?? "-" : "-",
                    TaxPayReasonSH3 = Table.Columns.Contains("TaxPayReasonSH3") ? bllBase.String(dr["TaxPayReasonSH3"], true) ?? "-" : "-",
                    TaxPayReasonSH4 = Table.Columns.Contains("TaxPayReasonSH4") ? bllBase.String(dr["TaxPayReasonSH4"], true) ?? "-" : "-",
                    TaxPayReasonSH1Desc = Table.Columns.Contains("TaxPayReasonSH1Desc") ? bllBase.String(dr["TaxPayReasonSH1Desc"], true) ?? "-" : "-",
                    TaxPayReasonSH2Desc = Table.Columns.Contains("TaxPayReasonSH2Desc") ? bllBase.String(dr["TaxPayReasonSH2Desc"], true) ?? "-" : "-",
                    TaxPayReasonSH3Desc = Table.Columns.Contains("TaxPayReasonSH3Desc") ? bllBase.String(dr["TaxPayReasonSH3Desc"], true) ?? "-" : "-",
                    TaxPayReasonSH4Desc = Table.Columns.Contains("TaxPayReasonSH4Desc") ? bllBase.String(dr["TaxPayReasonSH4Desc"], true) ?? "-" : "-",
                    dtcrsdeclarationSH = Convert.ToString(Table.Columns.Contains("dtcrsdeclarationSH") ? bllBase.DateTime(dr["dtcrsdeclarationSH"]) != DateTime.MinValue ? bllBase.DateTime(dr["dtcrsdeclarationSH"]) : SelectedDate : SelectedDate),
                };
            }
        }
    }
}
