/*
 * Builds a FatcaDetailsSC from one DataRow by reading each field from a column whose name is
 * looked up in Reports.StringTable by an integer key. Every text field goes through ReadString,
 * which checks that the column exists in Table and substitutes the table's key-8730 string when it
 * is missing or reads as null. The foreign pincode is the only numeric field and follows its own
 * rule. Table must be assigned before mapping, because column checks use it rather than the row's
 * own table.
 */
using System.Data;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Model;
using DAL;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class FatcaDetailsBinder
        {
            /// <summary>
            /// Schema used for every column-existence check, so it should describe the rows passed
            /// to MapFatcaDetails; mapping with it unset fails on the first field.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Fills a fresh FatcaDetailsSC each call, so a row lacking some columns still yields a
            /// complete object with fallback values instead of throwing.
            /// </summary>
            internal FatcaDetailsSC MapFatcaDetails(DataRow row)
            {
                FatcaDetailsSC details = new FatcaDetailsSC();
                details.cDatasource = ReadString(row, 1059605);
                details.AddressTypeCode = ReadString(row, 1059628);
                details.cPlaceofbirth = ReadString(row, 1059659);
                details.cCountryofbirth = ReadString(row, 1059686);
                details.cTaxresidence1 = ReadString(row, 1059717);
                details.cTaxpayidnumber1 = ReadString(row, 1059746);
                details.IDtype1Code = ReadString(row, 1059779);
                details.cIDtype1 = ReadString(row, 1059802);
                details.cTaxresidence2 = ReadString(row, 1059819);
                details.cTaxpayidnumber2 = ReadString(row, 1059848);
                details.IDtype2Code = ReadString(row, 1059881);
                details.cIDtype2 = ReadString(row, 1059904);
                details.cTaxresidence3 = ReadString(row, 1059921);
                details.cTaxpayidnumber3 = ReadString(row, 1059950);
                details.IDtype3Code = ReadString(row, 1059983);
                details.cIDtype3 = ReadString(row, 1060006);
                details.cTaxresidence4 = ReadString(row, 1060023);
                details.cTaxpayidnumber4 = ReadString(row, 1060052);
                details.IDtype4Code = ReadString(row, 1060085);
                details.cIDtype4 = ReadString(row, 1060108);
                details.cSourceofwealth = ReadString(row, 1060125);
                details.SourceofwealthCode = ReadString(row, 1060156);
                details.CorpServicesCode = ReadString(row, 1060193);
                details.cTaxexemptcode = ReadString(row, 1060226);
                details.cFFIFEflag = ReadString(row, 1060255);
                details.cGIINno = ReadString(row, 1060276);
                details.cSponsoringentity = ReadString(row, 1060291);
                details.cGIINcode = ReadString(row, 1060326);
                details.cGIINExemcode = ReadString(row, 1060345);
                details.cNFFECategory = ReadString(row, 1060372);
                details.cNFFEActSubCategory = ReadString(row, 1060399);
                details.cNatureofbusiness = ReadString(row, 1060438);
                details.cListedcompanyname = ReadString(row, 1060473);
                details.cListedExchCode = ReadString(row, 1060510);
                details.CTaxDesc = ReadString(row, 1059574);
                details.cFatcaCategory = ReadString(row, 1060541);
                details.cFatcaCatCode = ReadString(row, 1060578);
                details.ForeignAdd1 = ReadString(row, 1060615);
                details.ForeignAdd2 = ReadString(row, 1060638);
                details.ForeignAdd3 = ReadString(row, 1060661);
                details.ForeignCity = ReadString(row, 1060684);
                // The pincode column name is resolved here directly because it is converted with
                // bllBase.Int32 rather than read as text.
                string pincodeColumn = Reports.StringTable.Get(1060707);
                // An absent pincode column gives 0, not the text fallback used by the other
                // fields.
                details.ForeignPincode = Table.Columns.Contains(pincodeColumn) ? bllBase.Int32(row[pincodeColumn]) : 0;
                details.ForeignState = ReadString(row, 1060736);
                details.ForeignCountry = ReadString(row, 1060761);
                details.ForeignTelphone = ReadString(row, 1060790);
                details.ForeignFaxno = ReadString(row, 1060821);
                details.ForeignMobileno = ReadString(row, 1060846);
                return details;
            }

            /// <summary>
            /// Resolves the column name from columnKey, then returns the key-8730 string both when
            /// the column is absent and when the converted cell value is null.
            /// </summary>
            private string ReadString(DataRow row, int columnKey)
            {
                string column = Reports.StringTable.Get(columnKey);
                if (!Table.Columns.Contains(column))
                    return Reports.StringTable.Get(8730);
                // The null-coalescing fallback means callers receive a non-null string whenever
                // the key-8730 lookup itself is non-null.
                return bllBase.String(row[column], true) ?? Reports.StringTable.Get(8730);
            }
        }
    }
}
