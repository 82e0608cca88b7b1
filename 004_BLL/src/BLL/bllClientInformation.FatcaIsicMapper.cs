/*
 * Maps one DataRow into a Model.FatcaDetailsISC without failing on absent columns. The caller sets
 * the binder's table, owning bllClientInformation and fallback date, then calls BuildFatcaDetails
 * once per row. Each string column is guarded by a schema check and a null guard, the three flag
 * properties are delegated to the owner's HasAcceptableColumnValue, and the declaration date falls
 * back to DefaultDate. FatcaRowContext carries the same three pieces of state.
 */
using BLL;
using DAL;
using Model;
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Keeps per-table state so one table, owner and fallback date serve every row; set Table
        /// and Owner before BuildFatcaDetails, which dereferences both without null checks.
        /// </summary>
        private sealed class FatcaDetailsIsicBinder
        {
            /// <summary>
            /// Source of the Columns.Contains checks, so it should be the table the rows belong to:
            /// a column listed here but absent from the row's own table makes dr[...] throw, and a
            /// column missing here is read as "" even if the row has it.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Used only for HasAcceptableColumnValue on the IsUSResident, IsPermanentRes and
            /// IsUsCitizen columns.
            /// </summary>
            public bllClientInformation Owner;

            /// <summary>
            /// Returned as dtcrsdeclaration when the date column is absent or its value converts to
            /// DateTime.MinValue; if it is null, the property stays null as well.
            /// </summary>
            public DateTime? DefaultDate;

            /// <summary>
            /// Every string property follows one pattern: an absent column gives "", otherwise
            /// bllBase.String(value, true), and a null result also becomes "", so none of the
            /// string properties is null. For example, a table without TaxPayReason3Desc yields
            /// TaxPayReason3Desc == "".
            /// </summary>
            internal Model.FatcaDetailsISC BuildFatcaDetails(DataRow dr)
            {
                // In the date expression, && short-circuits so dr["dtCrsDeclaration"] is read only
                // when the column exists; the value is then converted twice, once to compare with
                // DateTime.MinValue and once to wrap in a nullable.
                return new Model.FatcaDetailsISC
                {
                    cCountryCodefh = ((!this.Table.Columns.Contains("CountryCodefh")) ? "" : (bllBase.String(dr["CountryCodefh"], true) ?? "")),
                    cCityofbirthfh = ((!this.Table.Columns.Contains("CityOfBirthfh")) ? "" : (bllBase.String(dr["CityOfBirthfh"], true) ?? "")),
                    Cnationalitydescse = ((!this.Table.Columns.Contains("NationalityDescse")) ? "" : (bllBase.String(dr["NationalityDescse"], true) ?? "")),
                    Cnationalitycodese = ((!this.Table.Columns.Contains("NationalityCodese")) ? "" : (bllBase.String(dr["NationalityCodese"], true) ?? "")),
                    cCountryofbirthse = ((!this.Table.Columns.Contains("CountryOfBirthse")) ? "" : (bllBase.String(dr["CountryOfBirthse"], true) ?? "")),
                    cCountryCodese = ((!this.Table.Columns.Contains("CountryCodese")) ? "" : (bllBase.String(dr["CountryCodese"], true) ?? "")),
                    cCityofbirthse = ((!this.Table.Columns.Contains("CityOfBirthse")) ? "" : (bllBase.String(dr["CityOfBirthse"], true) ?? "")),
                    Cnationalitydescth = ((!this.Table.Columns.Contains("NationalityDescth")) ? "" : (bllBase.String(dr["NationalityDescth"], true) ?? "")),
                    Cnationalitycodeth = ((!this.Table.Columns.Contains("NationalityCodeth")) ? "" : (bllBase.String(dr["NationalityCodeth"], true) ?? "")),
                    cCountryofbirthth = ((!this.Table.Columns.Contains("CountryOfBirthth")) ? "" : (bllBase.String(dr["CountryOfBirthth"], true) ?? "")),
                    cCountryCodeth = ((!this.Table.Columns.Contains("CountryCodeth")) ? "" : (bllBase.String(dr["CountryCodeth"], true) ?? "")),
                    cCityofbirthth = ((!this.Table.Columns.Contains("CityOfBirthth")) ? "" : (bllBase.String(dr["CityOfBirthth"], true) ?? "")),
                    Cnationalitydescgur = ((!this.Table.Columns.Contains("NationalityDescgur")) ? "" : (bllBase.String(dr["NationalityDescgur"], true) ?? "")),
                    Cnationalitycodegur = ((!this.Table.Columns.Contains("NationalityCodegur")) ? "" : (bllBase.String(dr["NationalityCodegur"], true) ?? "")),
                    cCountryofbirthgur = ((!this.Table.Columns.Contains("CountryOfBirthgur")) ? "" : (bllBase.String(dr["CountryOfBirthgur"], true) ?? "")),
                    cCountryCodegur = ((!this.Table.Columns.Contains("CountryCodegur")) ? "" : (bllBase.String(dr["CountryCodegur"], true) ?? "")),
                    cCityofbirthgur = ((!this.Table.Columns.Contains("CityOfBirthgur")) ? "" : (bllBase.String(dr["CityOfBirthgur"], true) ?? "")),
                    InUSResident = this.Owner.HasAcceptableColumnValue("IsUSResident", this.Table, dr),
                    InPerResident = this.Owner.HasAcceptableColumnValue("IsPermanentRes", this.Table, dr),
                    InUSCitizen = this.Owner.HasAcceptableColumnValue("IsUsCitizen", this.Table, dr),
                    TaxPayReason1 = ((!this.Table.Columns.Contains("TaxPayReason1")) ? "" : (bllBase.String(dr["TaxPayReason1"], true) ?? "")),
                    TaxPayReason2 = ((!this.Table.Columns.Contains("TaxPayReason2")) ? "" : (bllBase.String(dr["TaxPayReason2"], true) ?? "")),
                    TaxPayReason3 = ((!this.Table.Columns.Contains("TaxPayReason3")) ? "" : (bllBase.String(dr["TaxPayReason3"], true) ?? "")),
                    TaxPayReason4 = ((!this.Table.Columns.Contains("TaxPayReason4")) ? "" : (bllBase.String(dr["TaxPayReason4"], true) ?? "")),
                    TaxPayReason1Desc = ((!this.Table.Columns.Contains("TaxPayReason1Desc")) ? "" : (bllBase.String(dr["TaxPayReason1Desc"], true) ?? "")),
                    TaxPayReason2Desc = ((!this.Table.Columns.Contains("TaxPayReason2Desc")) ? "" : (bllBase.String(dr["TaxPayReason2Desc"], true) ?? "")),
                    TaxPayReason3Desc = ((!this.Table.Columns.Contains("TaxPayReason3Desc")) ? "" : (bllBase.String(dr["TaxPayReason3Desc"], true) ?? "")),
                    TaxPayReason4Desc = ((!this.Table.Columns.Contains("TaxPayReason4Desc")) ? "" : (bllBase.String(dr["TaxPayReason4Desc"], true) ?? "")),
                    dtcrsdeclaration = (this.Table.Columns.Contains("dtCrsDeclaration") && (bllBase.DateTime(dr["dtCrsDeclaration"]) != DateTime.MinValue) ? new DateTime?(bllBase.DateTime(dr["dtCrsDeclaration"])) : this.DefaultDate)
                };
            }
        }

        private sealed partial class FatcaRowContext
        {
            /// <summary>
            /// Holds the same table, owner and fallback-date fields as FatcaDetailsIsicBinder.
            /// </summary>
            public DataTable Table;

            public bllClientInformation Owner;

            public DateTime? DefaultDate;
        }
    }
}
