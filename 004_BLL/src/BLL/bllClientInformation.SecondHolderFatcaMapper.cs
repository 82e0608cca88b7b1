/*
 * Builds the second holder's compliance record from one data row, with one property per column
 * named in CDSProperties.secondHolderCompliance. MapSecondHolderFatca is an instance member of the
 * nested FatcaRowContext, so it relies on that context's Table, Owner and DefaultDate, and those
 * must be set before it is called. Nearly every property goes through the same guard: the column
 * must exist in Table, and its value is read with bllBase.String. Both a missing column and a null
 * result give AppConstants.DEFAULT_INDIVIDUAL. Three residence and citizenship flags are delegated
 * to Owner.HasAcceptableColumnValue, and the declaration date falls back to DefaultDate.
 */
using Model;
using DAL;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class FatcaRowContext
        {
            /// <summary>
            /// None of the string properties are left null, because both the missing-column path
            /// and the null path end in DEFAULT_INDIVIDUAL. The column check is made against Table,
            /// but the value is read from row, so row must come from Table or from a table with the
            /// same columns. DataRow's indexer throws ArgumentException for a name its own table
            /// lacks. For example, with TaxPayReasonSH4Desc absent from Table, that property
            /// becomes DEFAULT_INDIVIDUAL and row is never indexed for it.
            /// </summary>
            internal Model.SecondHolderFatcaDetailsSC MapSecondHolderFatca(DataRow row)
            {
                // Each ?? sits inside the true branch of its ?:, so it only replaces a null
                // returned by bllBase.String. InSHUSResident, InSHPerResident and InSHUSCitizen
                // take whatever Owner.HasAcceptableColumnValue returns, turned into text by
                // Convert.ToString, and that helper is given Table and row to make its own column
                // check. For dtcrsdeclarationSH, System.DateTime.MinValue from bllBase.DateTime
                // counts as no date, and DefaultDate is used instead. DefaultDate is also used
                // when the column is missing. bllBase.DateTime is called twice on the same cell,
                // once to test the value and once to store it.
                return new Model.SecondHolderFatcaDetailsSC
                {
                    cSHDatasource = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHDatasource)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHDatasource], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHAddressTypeCode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHAddressTypeCode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHAddressTypeCode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHPlaceofbirth = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHPlaceofbirth)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHPlaceofbirth], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxresidence1 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxresidence1)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxresidence1], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxpayidnumber1 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxpayidnumber1)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxpayidnumber1], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHIDtype1Code = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHIDtype1Code)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHIDtype1Code], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHIDtype1 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHIDtype1)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHIDtype1], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxresidence2 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxresidence2)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxresidence2], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxpayidnumber2 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxpayidnumber2)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxpayidnumber2], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHIDtype2Code = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHIDtype2Code)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHIDtype2Code], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHIDtype2 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHIDtype2)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHIDtype2], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxresidence3 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxresidence3)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxresidence3], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxpayidnumber3 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxpayidnumber3)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxpayidnumber3], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHIDtype3Code = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHIDtype3Code)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHIDtype3Code], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHIDtype3 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHIDtype3)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHIDtype3], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxresidence4 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxresidence4)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxresidence4], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxpayidnumber4 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxpayidnumber4)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxpayidnumber4], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHIDtype4Code = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHIDtype4Code)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHIDtype4Code], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHIDtype4 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHIDtype4)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHIDtype4], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHSourceofwealth = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHSourceofwealth)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHSourceofwealth], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHSourceofwealthCode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHSourceofwealthCode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHSourceofwealthCode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    SHCorpServicesCode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.SHCorpServicesCode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.SHCorpServicesCode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHTaxexemptcode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHTaxexemptcode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHTaxexemptcode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    CSHTaxDesc = Table.Columns.Contains(CDSProperties.secondHolderCompliance.CSHTaxDesc)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.CSHTaxDesc], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHFFIFEflag = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHFFIFEflag)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHFFIFEflag], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHGIINno = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHGIINno)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHGIINno], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHSponsoringentity = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHSponsoringentity)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHSponsoringentity], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHGIINcode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHGIINcode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHGIINcode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHGIINExemcode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHGIINExemcode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHGIINExemcode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHNFFECategory = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHNFFECategory)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHNFFECategory], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHNFFEActSubCategory = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHNFFEActSubCategory)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHNFFEActSubCategory], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHNatureofbusiness = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHNatureofbusiness)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHNatureofbusiness], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHListedcompanyname = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHListedcompanyname)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHListedcompanyname], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHListedExchCode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHListedExchCode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHListedExchCode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHFatcaCatCode = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHFatcaCatCode)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHFatcaCatCode], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    cSHFatcaCategory = Table.Columns.Contains(CDSProperties.secondHolderCompliance.cSHFatcaCategory)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.cSHFatcaCategory], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    InSHUSResident = Convert.ToString(Owner.HasAcceptableColumnValue(CDSProperties.secondHolderCompliance.InSHUSResident, Table, row)),
                    InSHPerResident = Convert.ToString(Owner.HasAcceptableColumnValue(CDSProperties.secondHolderCompliance.InSHPerResident, Table, row)),
                    InSHUSCitizen = Convert.ToString(Owner.HasAcceptableColumnValue(CDSProperties.secondHolderCompliance.InSHUSCitizen, Table, row)),

                    TaxPayReasonSH1 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH1)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH1], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH2 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH2)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH2], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH3 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH3)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH3], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH4 = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH4)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH4], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH1Desc = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH1Desc)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH1Desc], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH2Desc = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH2Desc)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH2Desc], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH3Desc = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH3Desc)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH3Desc], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    TaxPayReasonSH4Desc = Table.Columns.Contains(CDSProperties.secondHolderCompliance.TaxPayReasonSH4Desc)
                        ? bllBase.String(row[CDSProperties.secondHolderCompliance.TaxPayReasonSH4Desc], true)
                        ?? AppConstants.DEFAULT_INDIVIDUAL
                : AppConstants.DEFAULT_INDIVIDUAL,

                    dtcrsdeclarationSH = Convert.ToString(Table.Columns.Contains(CDSProperties.secondHolderCompliance.dtcrsdeclarationSH)
                        ? (bllBase.DateTime(row[CDSProperties.secondHolderCompliance.dtcrsdeclarationSH]) != System.DateTime.MinValue
                            ? bllBase.DateTime(row[CDSProperties.secondHolderCompliance.dtcrsdeclarationSH])
                            : DefaultDate)
                        : DefaultDate)
                };
            }
        }
    }
}
