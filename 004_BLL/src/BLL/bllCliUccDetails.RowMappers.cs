/*
 * Turns DataTable rows into the Model lookup and FATCA objects used by bllCliUccDetails. Each
 * nested mapper holds the source table, and its map method takes one row and builds a new model
 * object. Column names come from Reports.StringTable keys and are read through ReadColumnString,
 * which falls back to string-table text when a column is absent or its value converts to null. The
 * FATCA mapper also uses the owning instance for flag columns and a caller-supplied fallback date.
 * A mapper's Table must be set before its map method is called, because every read checks
 * Table.Columns.
 */
using DocumentFormat.OpenXml.EMMA;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Model;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Windows.Forms;
using System.Data.SqlClient;
using static System.Net.WebRequestMethods;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {

        #region "Flatern ..."

        /// <summary>
        /// The column name is looked up from columnKey, so the same key identifies a column across
        /// tables. When the table has no such column, the text for key 8730 is returned whatever
        /// nullFallbackKey is. When bllBase.String yields null, the text for nullFallbackKey is
        /// used instead. For example, cCountryCodefh below gets the key 8730 text if its column is
        /// absent, and the key 12989 text if the column exists but its value converts to null.
        /// </summary>
        private static string ReadColumnString(System.Data.DataTable table, System.Data.DataRow row, int columnKey, int nullFallbackKey)
        {
            string column = Reports.StringTable.GetString(columnKey);
            if (!table.Columns.Contains(column))
                return Reports.StringTable.GetString(8730);
            return bllBase.String(row[column], true) ?? Reports.StringTable.GetString(nullFallbackKey);
        }

        private sealed class HolderTypeMapper
        {
            /// <summary>
            /// Used only to test which columns exist, while values are read from the row passed in.
            /// The row is expected to belong to this table.
            /// </summary>
            public System.Data.DataTable Table;

            internal Model.getHolderTypeSC MapHolderType(System.Data.DataRow row)
            {
                Model.getHolderTypeSC result = new Model.getHolderTypeSC();
                result.Choldertypecode = ReadColumnString(Table, row, 1064763, 8730);
                result.Choldertypedesc = ReadColumnString(Table, row, 1064794, 8730);
                return result;
            }
        }

        private sealed class FatcaDetailsIscRowMapper
        {
            public System.Data.DataTable Table;
            /// <summary>
            /// Needed only for IsColumnFlagSet; the three residency and citizenship flags throw if
            /// this is left null.
            /// </summary>
            public bllCliUccDetails Owner;
            /// <summary>
            /// Used when the declaration column is absent or holds no date. If this is null,
            /// dtcrsdeclaration ends up null in those cases.
            /// </summary>
            public System.DateTime? DeclarationFallbackDate;

            internal Model.FatcaDetailsISC MapFatcaDetails(System.Data.DataRow row)
            {
                Model.FatcaDetailsISC result = new Model.FatcaDetailsISC();
                // Some fields pass 12989 as the null fallback and others pass 8730, so a null
                // value and an absent column can give different text.
                result.cCountryCodefh = ReadColumnString(Table, row, 1060877, 12989);
                result.cCityofbirthfh = ReadColumnString(Table, row, 1060906, 8730);
                result.Cnationalitydescse = ReadColumnString(Table, row, 1060935, 8730);
                result.Cnationalitycodese = ReadColumnString(Table, row, 1060972, 8730);
                result.cCountryofbirthse = ReadColumnString(Table, row, 1061009, 8730);
                result.cCountryCodese = ReadColumnString(Table, row, 1061044, 8730);
                result.cCityofbirthse = ReadColumnString(Table, row, 1061073, 8730);
                result.Cnationalitydescth = ReadColumnString(Table, row, 1061102, 12989);
                result.Cnationalitycodeth = ReadColumnString(Table, row, 1061139, 8730);
                result.cCountryofbirthth = ReadColumnString(Table, row, 1061176, 8730);
                result.cCountryCodeth = ReadColumnString(Table, row, 1061211, 12989);
                result.cCityofbirthth = ReadColumnString(Table, row, 1061240, 8730);
                result.Cnationalitydescgur = ReadColumnString(Table, row, 1061269, 12989);
                result.Cnationalitycodegur = ReadColumnString(Table, row, 1061308, 8730);
                result.cCountryofbirthgur = ReadColumnString(Table, row, 1061347, 8730);
                result.cCountryCodegur = ReadColumnString(Table, row, 1061384, 8730);
                result.cCityofbirthgur = ReadColumnString(Table, row, 1061415, 8730);
                // The three boolean flags are read through the owner rather than ReadColumnString,
                // so their handling of absent columns and null values follows IsColumnFlagSet.
                result.InUSResident = Owner.IsColumnFlagSet(Reports.StringTable.GetString(1061446), Table, row);
                result.InPerResident = Owner.IsColumnFlagSet(Reports.StringTable.GetString(1061471), Table, row);
                result.InUSCitizen = Owner.IsColumnFlagSet(Reports.StringTable.GetString(1061498), Table, row);
                result.TaxPayReason1 = ReadColumnString(Table, row, 1061521, 8730);
                result.TaxPayReason2 = ReadColumnString(Table, row, 1061548, 8730);
                result.TaxPayReason3 = ReadColumnString(Table, row, 1061575, 8730);
                result.TaxPayReason4 = ReadColumnString(Table, row, 1061602, 8730);
                result.TaxPayReason1Desc = ReadColumnString(Table, row, 1061629, 8730);
                result.TaxPayReason2Desc = ReadColumnString(Table, row, 1061664, 8730);
                result.TaxPayReason3Desc = ReadColumnString(Table, row, 1061699, 8730);
                result.TaxPayReason4Desc = ReadColumnString(Table, row, 1061734, 8730);

                string declarationColumn = Reports.StringTable.GetString(1061769);
                if (Table.Columns.Contains(declarationColumn))
                {
                    // bllBase.DateTime returns a non-nullable value, and DateTime.MinValue stands
                    // for "no date". It is swapped for DeclarationFallbackDate rather than being
                    // stored as a real date.
                    System.DateTime declarationDate = bllBase.DateTime(row[declarationColumn]);
                    result.dtcrsdeclaration = declarationDate != System.DateTime.MinValue ? new System.DateTime?(declarationDate) : DeclarationFallbackDate;
                }
                else
                {
                    result.dtcrsdeclaration = DeclarationFallbackDate;
                }
                return result;
            }
        }

        private sealed class NationalityLookupRowMapper
        {
            public System.Data.DataTable Table;

            /// <summary>
            /// Both fields use 8730 for the absent and null cases, so a lookup row always produces
            /// non-null strings as long as the key 8730 text is not null.
            /// </summary>
            internal Model.getNationilitylookupSC MapNationality(System.Data.DataRow row)
            {
                Model.getNationilitylookupSC result = new Model.getNationilitylookupSC();
                result.Cnationalitycode = ReadColumnString(Table, row, 1040755, 8730);
                result.Cnationalitydesc = ReadColumnString(Table, row, 1040788, 8730);
                return result;
            }
        }

        private sealed class CityStateLookupRowMapper
        {
            public System.Data.DataTable Table;

            internal Model.getCityStateLookupSC MapCityState(System.Data.DataRow row)
            {
                // The string-table keys here are lower than the other mappers' keys. They still go
                // through the same ReadColumnString path.
                Model.getCityStateLookupSC result = new Model.getCityStateLookupSC();
                result.Ccountry = ReadColumnString(Table, row, 278166, 8730);
                result.Cstate = ReadColumnString(Table, row, 303512, 8730);
                result.Ccity = ReadColumnString(Table, row, 278138, 8730);
                return result;
            }
        }

        private sealed partial class CityStateLookupSecondRowMapper
        {
            /// <summary>
            /// Holds the source table for this mapper. As with the other mappers, it must be
            /// assigned before any rows are mapped.
            /// </summary>
            public System.Data.DataTable Table;
        }

        #endregion
    }
}
