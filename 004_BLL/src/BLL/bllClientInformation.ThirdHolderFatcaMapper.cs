/*
 * Builds a third-holder details model from one result row. Most fields are copied as text through
 * ReadText, which yields an empty string when ResultTable lacks the column. Three flags are
 * derived by Owner.HasAcceptableColumnValue. The declaration date falls back to Timestamp when it
 * is missing or unusable. Column presence is always checked against ResultTable while values are
 * read from the row, so the row passed in is expected to have that table's columns.
 */
using System;
using System.Data;

using DAL;
using Model;


namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class ClientInformationState
        {
            #region API_TH ThirdHolderFatcaDetailsSC
            /// <summary>
            /// Each field is read on its own, so a column absent from ResultTable does not stop the
            /// mapping. Such a field is left as an empty string, the same result as a present but
            /// empty value.
            /// </summary>
            internal Model.ThirdHolderFatcaDetailsSC MapThirdHolderFatca(System.Data.DataRow row)
            {
                var details = new Model.ThirdHolderFatcaDetailsSC();
                details.cTHDatasource = ReadText(row, "THDatasource");
                details.THAddressTypeCode = ReadText(row, "THAddressTypeCode");
                details.cTHPlaceofbirth = ReadText(row, "THPlaceofbirth");
                details.cTHTaxresidence1 = ReadText(row, "THTaxresidence1");
                details.cTHTaxpayidnumber1 = ReadText(row, "THTaxpayidnumber1");
                details.THIDtype1Code = ReadText(row, "THIDtype1Code");
                details.cTHIDtype1 = ReadText(row, "THIDtype1");
                details.cTHTaxresidence2 = ReadText(row, "THTaxresidence2");
                details.cTHTaxpayidnumber2 = ReadText(row, "THTaxpayidnumber2");
                details.THIDtype2Code = ReadText(row, "THIDtype2Code");
                details.cTHIDtype2 = ReadText(row, "THIDtype2");
                details.cTHTaxresidence3 = ReadText(row, "THTaxresidence3");
                details.cTHTaxpayidnumber3 = ReadText(row, "THTaxpayidnumber3");
                details.THIDtype3Code = ReadText(row, "THIDtype3Code");
                details.cTHIDtype3 = ReadText(row, "THIDtype3");
                details.cTHTaxresidence4 = ReadText(row, "THTaxresidence4");
                details.cTHTaxpayidnumber4 = ReadText(row, "THTaxpayidnumber4");
                details.THIDtype4Code = ReadText(row, "THIDtype4Code");
                details.cTHIDtype4 = ReadText(row, "THIDtype4");
                details.THSourceofwealthCode = ReadText(row, "THSourceofwealthCode");
                details.cTHSourceofwealth = ReadText(row, "THSourceofwealth");
                details.THCorpServicesCode = ReadText(row, "THCorpServicesCode");
                details.cTHTaxexemptcode = ReadText(row, "THTaxexemptcode");
                details.CTHTaxDesc = ReadText(row, "THTaxDesc");
                details.cTHFFIFEflag = ReadText(row, "THFFIFEflag");
                details.cTHGIINno = ReadText(row, "THGIINno");
                details.cTHSponsoringentity = ReadText(row, "THSponsoringentity");
                details.cTHGIINcode = ReadText(row, "THGIINcode");
                details.cTHGIINExemcode = ReadText(row, "THGIINExemcode");
                details.cTHNFFECategory = ReadText(row, "THNFFECategory");
                details.cTHNFFEActSubCategory = ReadText(row, "THNFFEActSubCategory");
                details.cTHNatureofbusiness = ReadText(row, "THNatureofbusiness");
                details.cTHListedcompanyname = ReadText(row, "THListedcompanyname");
                details.cTHListedExchCode = ReadText(row, "THListedExchCode");
                details.cTHFatcaCatCode = ReadText(row, "THFatcaCatCode");
                details.cTHFatcaCategory = ReadText(row, "THFatcaCategory");
                // These three flags are not read as text. Owner.HasAcceptableColumnValue decides
                // each one from the column name, ResultTable and the row together.
                details.InTHUSResident = Owner.HasAcceptableColumnValue("THUSResident", ResultTable, row);
                details.InTHPerResident = Owner.HasAcceptableColumnValue("THPerResident", ResultTable, row);
                details.InTHUSCitizen = Owner.HasAcceptableColumnValue("THUSCitizen", ResultTable, row);
                details.TaxPayReasonTH1 = ReadText(row, "TaxPayReasonTH1");
                details.TaxPayReasonTH2 = ReadText(row, "TaxPayReasonTH2");
                details.TaxPayReasonTH3 = ReadText(row, "TaxPayReasonTH3");
                details.TaxPayReasonTH4 = ReadText(row, "TaxPayReasonTH4");
                details.TaxPayReasonTH1Desc = ReadText(row, "TaxPayReasonTH1Desc");
                details.TaxPayReasonTH2Desc = ReadText(row, "TaxPayReasonTH2Desc");
                details.TaxPayReasonTH3Desc = ReadText(row, "TaxPayReasonTH3Desc");
                details.TaxPayReasonTH4Desc = ReadText(row, "TaxPayReasonTH4Desc");
                // If ResultTable has no dtcrsdeclarationTH column, Timestamp is used. Otherwise
                // the value is converted with bllBase.DateTime, and a result equal to
                // DateTime.MinValue is also replaced by Timestamp. Any other converted date is
                // used as is. The row value is converted twice, once for the test and once for the
                // result.
                details.dtcrsdeclarationTH = !ResultTable.Columns.Contains("dtcrsdeclarationTH") ? Timestamp : bllBase.DateTime(row["dtcrsdeclarationTH"]) != System.DateTime.MinValue ? new System.DateTime?(bllBase.DateTime(row["dtcrsdeclarationTH"])) : Timestamp;
                return details;
            }

            /// <summary>
            /// The result is never null. A missing column gives "", and a null from bllBase.String
            /// is replaced by "".
            /// </summary>
            private string ReadText(System.Data.DataRow row, string column)
            {
                // The check uses ResultTable rather than row.Table. Without it, indexing the row
                // by an unknown column name would throw instead of returning "".
                if (!ResultTable.Columns.Contains(column))
                    return "";
                return bllBase.String(row[column], true) ?? "";
            }
            #endregion
        }
    }
}
