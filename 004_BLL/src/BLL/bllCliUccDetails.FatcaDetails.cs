/*
 * Turns one DataRow of client tax-residence, classification and foreign-address data into a
 * Model.FatcaDetailsSC, inside the nested FatcaDetailsLoader of bllCliUccDetails. The caller first
 * assigns Table, then calls MapFatcaDetails for each row. The column checks use Table, while the
 * values come from the row. A string property is filled only when Table has its column; otherwise
 * it becomes an empty string, and the one numeric property falls back to 0 the same way, so one
 * mapper can handle result sets that carry only some of the columns.
 */
using System;
using System.Data;
using BLL;
using Model;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        private sealed partial class FatcaDetailsLoader
        {
            /// <summary>
            /// Supplies the column checks in MapFatcaDetails and must be set before that method
            /// runs, since a null Table makes Table.Columns throw a NullReferenceException. It
            /// should be the row's own table or share its columns, because a column found in Table
            /// but missing from the row's table makes the indexer arow[name] throw.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Every string property uses the same three steps: check the column in Table, convert
            /// the cell with bllBase.String(value, true), then turn a null result into an empty
            /// string. Column names are literals, so a renamed query column gives "" with no error
            /// instead of failing.
            /// </summary>
            internal Model.FatcaDetailsSC MapFatcaDetails(DataRow arow)
            {
                Model.FatcaDetailsSC argsProductSCCharges = new Model.FatcaDetailsSC();
                Model.FatcaDetailsSC outFatca = argsProductSCCharges;
                // Example: if Table has a datasource column and the conversion returns null,
                // cDatasource becomes ""; if Table has no datasource column, the row is never
                // indexed and cDatasource is also "", so callers cannot tell a missing column from
                // an empty value.
                outFatca.cDatasource = Table.Columns.Contains("datasource") ? bllBase.String(arow["datasource"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca1 = outFatca;
                outFatca1.AddressTypeCode = Table.Columns.Contains("addresstypecode") ? bllBase.String(arow["addresstypecode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca2 = outFatca1;
                outFatca2.cPlaceofbirth = Table.Columns.Contains("placeofbirth") ? bllBase.String(arow["placeofbirth"], true) ?? "" : "";

                Model.FatcaDetailsSC outFatca3 = outFatca2;
                outFatca3.cCountryofbirth = Table.Columns.Contains("countryofbirth") ? bllBase.String(arow["countryofbirth"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca4 = outFatca3;
                outFatca4.cTaxresidence1 = Table.Columns.Contains("taxresidence1") ? bllBase.String(arow["taxresidence1"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca5 = outFatca4;
                outFatca5.cTaxpayidnumber1 = Table.Columns.Contains("taxpayidnumber1") ? bllBase.String(arow["taxpayidnumber1"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca6 = outFatca5;
                // Each tax-residence slot reads a code column such as IDtype1Code and a separate
                // IDtype1 column into two properties; the slots are independent, so slot 2 can be
                // filled while slot 1 is "".
                outFatca6.IDtype1Code = Table.Columns.Contains("IDtype1Code") ? bllBase.String(arow["IDtype1Code"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca7 = outFatca6;
                outFatca7.cIDtype1 = Table.Columns.Contains("IDtype1") ? bllBase.String(arow["IDtype1"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca8 = outFatca7;
                outFatca8.cTaxresidence2 = Table.Columns.Contains("taxresidence2") ? bllBase.String(arow["taxresidence2"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca9 = outFatca8;
                outFatca9.cTaxpayidnumber2 = Table.Columns.Contains("taxpayidnumber2") ? bllBase.String(arow["taxpayidnumber2"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca10 = outFatca9;
                outFatca10.IDtype2Code = Table.Columns.Contains("IDtype2Code") ? bllBase.String(arow["IDtype2Code"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca11 = outFatca10;
                outFatca11.cIDtype2 = Table.Columns.Contains("IDtype2") ? bllBase.String(arow["IDtype2"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca12 = outFatca11;
                // Slots 3 and 4 repeat the residence, taxpayer id, id-type code and id-type reads
                // of slot 1; a further slot would need the same four reads in this form.
                outFatca12.cTaxresidence3 = Table.Columns.Contains("taxresidence3") ? bllBase.String(arow["taxresidence3"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca13 = outFatca12;
                outFatca13.cTaxpayidnumber3 = Table.Columns.Contains("taxpayidnumber3") ? bllBase.String(arow["taxpayidnumber3"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca14 = outFatca13;
                outFatca14.IDtype3Code = Table.Columns.Contains("IDtype3Code") ? bllBase.String(arow["IDtype3Code"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca15 = outFatca14;
                outFatca15.cIDtype3 = Table.Columns.Contains("IDtype3") ? bllBase.String(arow["IDtype3"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca16 = outFatca15;
                outFatca16.cTaxresidence4 = Table.Columns.Contains("taxresidence4") ? bllBase.String(arow["taxresidence4"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca17 = outFatca16;
                outFatca17.cTaxpayidnumber4 = Table.Columns.Contains("taxpayidnumber4") ? bllBase.String(arow["taxpayidnumber4"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca18 = outFatca17;
                outFatca18.IDtype4Code = Table.Columns.Contains("IDtype4Code") ? bllBase.String(arow["IDtype4Code"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca19 = outFatca18;
                outFatca19.cIDtype4 = Table.Columns.Contains("IDtype4") ? bllBase.String(arow["IDtype4"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca20 = outFatca19;
                outFatca20.cSourceofwealth = Table.Columns.Contains("sourceofwealth") ? bllBase.String(arow["sourceofwealth"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca21 = outFatca20;
                // cSourceofwealth and SourceofwealthCode come from two separate columns and are
                // not cross-checked, so a row may supply one without the other.
                outFatca21.SourceofwealthCode = Table.Columns.Contains("SourceofwealthCode") ? bllBase.String(arow["SourceofwealthCode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca22 = outFatca21;
                outFatca22.CorpServicesCode = Table.Columns.Contains("CorpServicesCode") ? bllBase.String(arow["CorpServicesCode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca23 = outFatca22;
                outFatca23.cTaxexemptcode = Table.Columns.Contains("Taxexemptcode") ? bllBase.String(arow["Taxexemptcode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca24 = outFatca23;
                outFatca24.cFFIFEflag = Table.Columns.Contains("FFIFEflag") ? bllBase.String(arow["FFIFEflag"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca25 = outFatca24;
                outFatca25.cGIINno = Table.Columns.Contains("GIINno") ? bllBase.String(arow["GIINno"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca26 = outFatca25;
                // From here several property names differ from their column names:
                // cSponsoringentity reads SponsoringEntityName, cGIINcode reads fGIINcode and
                // cGIINExemcode reads fGIINExemCode, so renaming either side means updating the
                // literal here.
                outFatca26.cSponsoringentity = Table.Columns.Contains("SponsoringEntityName") ? bllBase.String(arow["SponsoringEntityName"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca27 = outFatca26;
                outFatca27.cGIINcode = Table.Columns.Contains("fGIINcode") ? bllBase.String(arow["fGIINcode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca28 = outFatca27;
                outFatca28.cGIINExemcode = Table.Columns.Contains("fGIINExemCode") ? bllBase.String(arow["fGIINExemCode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca29 = outFatca28;
                outFatca29.cNFFECategory = Table.Columns.Contains("cNFFECategory") ? bllBase.String(arow["cNFFECategory"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca30 = outFatca29;
                // cNFFEActSubCategory is read from the column cNFFEactivesubcategory.
                outFatca30.cNFFEActSubCategory = Table.Columns.Contains("cNFFEactivesubcategory") ? bllBase.String(arow["cNFFEactivesubcategory"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca31 = outFatca30;
                outFatca31.cNatureofbusiness = Table.Columns.Contains("Natureofbusiness") ? bllBase.String(arow["Natureofbusiness"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca32 = outFatca31;
                outFatca32.cListedcompanyname = Table.Columns.Contains("Listedcompanyname") ? bllBase.String(arow["Listedcompanyname"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca33 = outFatca32;
                outFatca33.cListedExchCode = Table.Columns.Contains("ListedExchCode") ? bllBase.String(arow["ListedExchCode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca34 = outFatca33;
                // The property CTaxDesc starts with a capital C, while the column literal used for
                // the lookup is cTaxDesc.
                outFatca34.CTaxDesc = Table.Columns.Contains("cTaxDesc") ? bllBase.String(arow["cTaxDesc"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca35 = outFatca34;
                outFatca35.cFatcaCategory = Table.Columns.Contains("cFatcaCategory") ? bllBase.String(arow["cFatcaCategory"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca36 = outFatca35;
                outFatca36.cFatcaCatCode = Table.Columns.Contains("cFatcaCatCode") ? bllBase.String(arow["cFatcaCatCode"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca37 = outFatca36;
                // The foreign-address block reads columns prefixed with f, from fForeignaddress1
                // to fForeignmobileno, into properties without that prefix.
                outFatca37.ForeignAdd1 = Table.Columns.Contains("fForeignaddress1") ? bllBase.String(arow["fForeignaddress1"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca38 = outFatca37;
                outFatca38.ForeignAdd2 = Table.Columns.Contains("fForeignaddress2") ? bllBase.String(arow["fForeignaddress2"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca39 = outFatca38;
                outFatca39.ForeignAdd3 = Table.Columns.Contains("fForeignaddress3") ? bllBase.String(arow["fForeignaddress3"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca40 = outFatca39;
                outFatca40.ForeignCity = Table.Columns.Contains("fForeigncity") ? bllBase.String(arow["fForeigncity"], true) ?? "" : "";
                // ForeignPincode is the only non-string property: it goes through bllBase.Int32
                // without a null fallback, so 0 is guaranteed only when the column is absent; when
                // it is present, the result is whatever bllBase.Int32 returns for that cell.
                outFatca40.ForeignPincode = Table.Columns.Contains("fForeignpincode") ? bllBase.Int32(arow["fForeignpincode"]) : 0;
                Model.FatcaDetailsSC outFatca41 = outFatca40;
                outFatca41.ForeignState = Table.Columns.Contains("fForeignstate") ? bllBase.String(arow["fForeignstate"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca42 = outFatca41;
                outFatca42.ForeignCountry = Table.Columns.Contains("fForeigncountry") ? bllBase.String(arow["fForeigncountry"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca43 = outFatca42;
                outFatca43.ForeignTelphone = Table.Columns.Contains("fForeigntelphone") ? bllBase.String(arow["fForeigntelphone"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca44 = outFatca43;
                outFatca44.ForeignFaxno = Table.Columns.Contains("fForeignfaxno") ? bllBase.String(arow["fForeignfaxno"], true) ?? "" : "";
                Model.FatcaDetailsSC outFatca45 = outFatca44;
                outFatca45.ForeignMobileno = Table.Columns.Contains("fForeignmobileno") ? bllBase.String(arow["fForeignmobileno"], true) ?? "" : "";
                // No step catches exceptions, so if any conversion call throws, the caller gets
                // that exception instead of a partly filled result.
                return argsProductSCCharges;
            }
        }
    }
}
