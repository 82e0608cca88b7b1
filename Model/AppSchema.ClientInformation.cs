/*
 * Declares shared DataColumn objects, nested in the partial AppSchema class, that name the columns
 * client-information rows are read by. Each field is built once, when ClientInformation is first
 * touched, with only a name. Each one's DataType is therefore string and it belongs to no table.
 * Since a DataColumn can belong to only one DataTable at a time, the same instance cannot sit in
 * two tables. Reading a row by ColumnName works on any table that has a column of that name.
 */
using System.Data;

namespace Model
{
    public partial class AppSchema
    {
        // The column names of this table are not in the source; they were written for this build (each column holds its own name).
        /// <summary>The columns of the client information table that bllClientInformation's lookup and joint-holder mappers read.</summary>
        public static class ClientInformation
        {
            /// <summary>
            /// Adding this or any sibling instance to a DataTable makes that table its owner.
            /// Adding it to another table then throws ArgumentException, and so does indexing a
            /// DataRow of a different table with the object itself. Indexing by ColumnName does not
            /// throw.
            /// </summary>
            public static readonly DataColumn CountryCodeColumn = new DataColumn("CountryCode");
            public static readonly DataColumn CountryColumn = new DataColumn("Country");
            public static readonly DataColumn CstateColumn = new DataColumn("Cstate");
            public static readonly DataColumn Cstatename1Column = new DataColumn("Cstatename1");
            public static readonly DataColumn SeHolAdd1Column = new DataColumn("SeHolAdd1");
            public static readonly DataColumn SeHolAdd2Column = new DataColumn("SeHolAdd2");
            public static readonly DataColumn SeHolAdd3Column = new DataColumn("SeHolAdd3");
            public static readonly DataColumn SeHolCityColumn = new DataColumn("SeHolCity");
            public static readonly DataColumn SeHolCountryColumn = new DataColumn("SeHolCountry");
            public static readonly DataColumn SeHolDobColumn = new DataColumn("SeHolDob");
            public static readonly DataColumn SeHolEmailColumn = new DataColumn("SeHolEmail");
            /// <summary>
            /// Ends in Col rather than Column, as SeHolMobileFamilyCol does, so callers must use
            /// these exact field names.
            /// </summary>
            public static readonly DataColumn SeHolEmailFamilyCol = new DataColumn("SeHolEmailFamily");
            public static readonly DataColumn SeHolExpiryDateColumn = new DataColumn("SeHolExpiryDate");
            public static readonly DataColumn SeHolFaxColumn = new DataColumn("SeHolFax");
            public static readonly DataColumn SeHolGenderColumn = new DataColumn("SeHolGender");
            public static readonly DataColumn SeHolIssueOnColumn = new DataColumn("SeHolIssueOn");
            public static readonly DataColumn SeHolIssuePlaceColumn = new DataColumn("SeHolIssuePlace");
            public static readonly DataColumn SeHolMaritalStatusColumn = new DataColumn("SeHolMaritalStatus");
            public static readonly DataColumn SeHolMobileColumn = new DataColumn("SeHolMobile");
            public static readonly DataColumn SeHolMobileFamilyCol = new DataColumn("SeHolMobileFamily");
            public static readonly DataColumn SeHolNameColumn = new DataColumn("SeHolName");
            public static readonly DataColumn SeHolNationalityColumn = new DataColumn("SeHolNationality");
            public static readonly DataColumn SeHolNationalityDescColumn = new DataColumn("SeHolNationalityDesc");
            public static readonly DataColumn SeHolPagerColumn = new DataColumn("SeHolPager");
            public static readonly DataColumn SeHolPanNoColumn = new DataColumn("SeHolPanNo");
            public static readonly DataColumn SeHolPassportNoColumn = new DataColumn("SeHolPassportNo");
            public static readonly DataColumn SeHolPinnoColumn = new DataColumn("SeHolPinno");
            public static readonly DataColumn SeHolPrefixColumn = new DataColumn("SeHolPrefix");
            public static readonly DataColumn SeHolRelation2Column = new DataColumn("SeHolRelation2");
            public static readonly DataColumn SeHolStateColumn = new DataColumn("SeHolState");
            public static readonly DataColumn SeHolTel1Column = new DataColumn("SeHolTel1");
            public static readonly DataColumn SeHolTel2Column = new DataColumn("SeHolTel2");
            public static readonly DataColumn SeHolTel3Column = new DataColumn("SeHolTel3");
            /// <summary>
            /// Each column name equals the text passed here, so renaming the field alone leaves the
            /// name that rows are read by unchanged.
            /// </summary>
            public static readonly DataColumn StatedescriptionColumn = new DataColumn("Statedescription");
        }
    }
}
