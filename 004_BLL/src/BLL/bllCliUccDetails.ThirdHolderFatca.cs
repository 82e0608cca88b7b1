/*
 * Turns one third-holder details row into a ThirdHolderFatcaDetailsSC, reading FATCA and CRS
 * tax-residence, taxpayer-id, wealth-source, GIIN, NFFE and listing fields column by column. A
 * caller sets DetailsTable, Owner and EffectiveDate first, then calls ToThirdHolderFatcaDetails
 * once per row. The loader keeps no other state and changes none of its inputs. Each text column
 * is optional: it is read only when DetailsTable reports it, and the result is always a non-null
 * string. The three yes/no flags are decided by Owner.IsColumnFlagSet, and the CRS declaration
 * date falls back to EffectiveDate.
 */
using System;
using System.Data;
using Model;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        private sealed partial class ThirdHolderFatcaLoader
        {
            /// <summary>
            /// Schema used for every column-presence test in the mapping. It must be assigned
            /// before the first call, because a null value makes the first Columns.Contains access
            /// throw NullReferenceException. DataTable column lookups ignore case, so a column
            /// named taxcountry1 also satisfies the TaxCountry1 test.
            /// </summary>
            public DataTable DetailsTable;
            /// <summary>
            /// Instance whose IsColumnFlagSet decides InTHUSResident, InTHPerResident and
            /// InTHUSCitizen from a column name, DetailsTable and the row. It must be non-null,
            /// since those three calls are made on it for every row.
            /// </summary>
            public bllCliUccDetails Owner;
            /// <summary>
            /// Fallback for dtcrsdeclarationTH, used when DetailsTable has no CRSDeclarationDateTH
            /// column or the row's date there converts to DateTime.MinValue. If it is left null,
            /// such rows get a null declaration date.
            /// </summary>
            public DateTime? EffectiveDate;

            /// <summary>
            /// Maps one details row to a ThirdHolderFatcaDetailsSC. Column checks use DetailsTable
            /// rather than the row's own table, so j is expected to come from a table with the same
            /// columns as DetailsTable. Otherwise a column that DetailsTable reports as present
            /// could be missing from j and make the indexer throw.
            /// </summary>
            internal Model.ThirdHolderFatcaDetailsSC ToThirdHolderFatcaDetails(DataRow j)
            {
                // Every text field uses the same guard. If the column exists, String(value, true)
                // is read and a null result becomes "". If it does not, "" is used directly, so a
                // row without TaxCountry3 gives cTHTaxresidence3 == "" rather than null. Code and
                // description are kept apart: TaxPayerId1Type fills THIDtype1Code and
                // TaxPayerId1Desc fills cTHIDtype1. cTHFatcaCatCode reads FATCAGrpCode, while
                // cTHFatcaCategory reads CRSCategory. For the declaration date, a real stored date
                // is kept, and a MinValue result or a missing column yields EffectiveDate. The
                // date is converted twice, once to test it and once to assign it.
                return new Model.ThirdHolderFatcaDetailsSC
                {  cTHDatasource = DetailsTable.Columns.Contains("DataSource") ? String(j["DataSource"], true) ?? "" : "",
                  THAddressTypeCode = DetailsTable.Columns.Contains("AddressType") ? String(j["AddressType"], true) ?? "" : "",
                     cTHPlaceofbirth = DetailsTable.Columns.Contains("CityOrTownOfBirth") ? String(j["CityOrTownOfBirth"], true) ?? "" : "",
                     InTHUSResident = Owner.IsColumnFlagSet("TaxableInUS", DetailsTable, j),
                     cTHTaxresidence1 = DetailsTable.Columns.Contains("TaxCountry1") ? String(j["TaxCountry1"], true) ?? "" : "",
                     cTHTaxpayidnumber1 = DetailsTable.Columns.Contains("TaxPayerId1") ? String(j["TaxPayerId1"], true) ?? "" : "",
                     THIDtype1Code = DetailsTable.Columns.Contains("TaxPayerId1Type") ? String(j["TaxPayerId1Type"], true) ?? "" : "",
                     cTHIDtype1 = DetailsTable.Columns.Contains("TaxPayerId1Desc") ? String(j["TaxPayerId1Desc"], true) ?? "" : "",
                     cTHTaxresidence2 = DetailsTable.Columns.Contains("TaxCountry2") ? String(j["TaxCountry2"], true) ?? "" : "",
                     cTHTaxpayidnumber2 = DetailsTable.Columns.Contains("TaxPayerId2") ? String(j["TaxPayerId2"], true) ?? "" : "",
                     THIDtype2Code = DetailsTable.Columns.Contains("TaxPayerId2Type") ? String(j["TaxPayerId2Type"], true) ?? "" : "",
                     cTHIDtype2 = DetailsTable.Columns.Contains("TaxPayerId2Desc") ? String(j["TaxPayerId2Desc"], true) ?? "" : "",
                     cTHTaxresidence3 = DetailsTable.Columns.Contains("TaxCountry3") ? String(j["TaxCountry3"], true) ?? "" : "",
                     cTHTaxpayidnumber3 = DetailsTable.Columns.Contains("TaxPayerId3") ? String(j["TaxPayerId3"], true) ?? "" : "",
                     THIDtype3Code = DetailsTable.Columns.Contains("TaxPayerId3Type") ? String(j["TaxPayerId3Type"], true) ?? "" : "",
                     cTHIDtype3 = DetailsTable.Columns.Contains("TaxPayerId3Desc") ? String(j["TaxPayerId3Desc"], true) ?? "" : "",
                     cTHTaxresidence4 = DetailsTable.Columns.Contains("TaxCountry4") ? String(j["TaxCountry4"], true) ?? "" : "",
                     cTHTaxpayidnumber4 = DetailsTable.Columns.Contains("TaxPayerId4") ? String(j["TaxPayerId4"], true) ?? "" : "",
                     THIDtype4Code = DetailsTable.Columns.Contains("TaxPayerId4Type") ? String(j["TaxPayerId4Type"], true) ?? "" : "",
                     cTHIDtype4 = DetailsTable.Columns.Contains("TaxPayerId4Desc") ? String(j["TaxPayerId4Desc"], true) ?? "" : "",
                     THSourceofwealthCode = DetailsTable.Columns.Contains("SourceOfWealth") ? String(j["SourceOfWealth"], true) ?? "" : "",
                     cTHSourceofwealth = DetailsTable.Columns.Contains("SourceOfWealthDesc") ? String(j["SourceOfWealthDesc"], true) ?? "" : "",
                     THCorpServicesCode = DetailsTable.Columns.Contains("CorpoServices") ? String(j["CorpoServices"], true) ?? "" : "",
                     cTHTaxexemptcode = DetailsTable.Columns.Contains("TaxExempt") ? String(j["TaxExempt"], true) ?? "" : "",
                     CTHTaxDesc = DetailsTable.Columns.Contains("TaxExemptDesc") ? String(j["TaxExemptDesc"], true) ?? "" : "",
                     cTHFFIFEflag = DetailsTable.Columns.Contains("FFIFE") ? String(j["FFIFE"], true) ?? "" : "",
                     cTHGIINno = DetailsTable.Columns.Contains("GIINNO") ? String(j["GIINNO"], true) ?? "" : "",
                     cTHSponsoringentity = DetailsTable.Columns.Contains("SponsoringEntity") ? String(j["SponsoringEntity"], true) ?? "" : "",
                     cTHGIINcode = DetailsTable.Columns.Contains("GIINCode") ? String(j["GIINCode"], true) ?? "" : "",
                     cTHGIINExemcode = DetailsTable.Columns.Contains("GIINExceptionCode") ? String(j["GIINExceptionCode"], true) ?? "" : "",
                     cTHNFFECategory = DetailsTable.Columns.Contains("NFFECategory") ? String(j["NFFECategory"], true) ?? "" : "",
                     cTHNFFEActSubCategory = DetailsTable.Columns.Contains("NFFEActiveSubCategory") ? String(j["NFFEActiveSubCategory"], true) ?? "" : "",
                     cTHNatureofbusiness = DetailsTable.Columns.Contains("NatureOfBusiness") ? String(j["NatureOfBusiness"], true) ?? "" : "",
                     cTHListedcompanyname = DetailsTable.Columns.Contains("ListedCompanyName") ? String(j["ListedCompanyName"], true) ?? "" : "",
                     cTHListedExchCode = DetailsTable.Columns.Contains("ListedExchangeCode") ? String(j["ListedExchangeCode"], true) ?? "" : "",
                    cTHFatcaCatCode = DetailsTable.Columns.Contains("FATCAGrpCode") ? String(j["FATCAGrpCode"], true) ?? "" : "",
                     InTHPerResident = Owner.IsColumnFlagSet("TaxableinNonUS", DetailsTable, j),
                     InTHUSCitizen = Owner.IsColumnFlagSet("USCitizen", DetailsTable, j),
                     cTHFatcaCategory = DetailsTable.Columns.Contains("CRSCategory") ? String(j["CRSCategory"], true) ?? "" : "",

                     TaxPayReasonTH1 = DetailsTable.Columns.Contains("TaxPayereasonTH1") ? String(j["TaxPayereasonTH1"], true) ?? "" : "",
                     TaxPayReasonTH2 = DetailsTable.Columns.Contains("TaxPayereasonTH2") ? String(j["TaxPayereasonTH2"], true) ?? "" : "",
                     TaxPayReasonTH3 = DetailsTable.Columns.Contains("TaxPayereasonTH3") ? String(j["TaxPayereasonTH3"], true) ?? "" : "",
                     TaxPayReasonTH4 = DetailsTable.Columns.Contains("TaxPayereasonTH4") ? String(j["TaxPayereasonTH4"], true) ?? "" : "",
                       TaxPayReasonTH1Desc = DetailsTable.Columns.Contains("TaxreasonTH1Desc") ? String(j["TaxreasonTH1Desc"], true) ?? "" : "",
                     TaxPayReasonTH2Desc = DetailsTable.Columns.Contains("TaxreasonTH2Desc") ? String(j["TaxreasonTH2Desc"], true) ?? "" : "",
                     TaxPayReasonTH3Desc = DetailsTable.Columns.Contains("TaxreasonTH3Desc") ? String(j["TaxreasonTH3Desc"], true) ?? "" : "",
                     TaxPayReasonTH4Desc = DetailsTable.Columns.Contains("TaxreasonTH4Desc") ? String(j["TaxreasonTH4Desc"], true) ?? "" : "",
                        dtcrsdeclarationTH = DetailsTable.Columns.Contains("CRSDeclarationDateTH") && DateTime(j["CRSDeclarationDateTH"]) != System.DateTime.MinValue ? DateTime(j["CRSDeclarationDateTH"]) : EffectiveDate,
                };
            }
        }
    }
}
