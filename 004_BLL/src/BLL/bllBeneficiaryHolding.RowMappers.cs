/*
 * Turns rows of report DataTables into model objects: one mapper builds a beneficiary holding from
 * a row, another builds a company search entry, and a third only carries a source table. The first
 * two resolve every column name at run time through Reports.StringTable by numeric key, rather
 * than from literal names. The caller assigns a mapper's public table field first and then calls
 * its mapping method once per row. The table is used only to check which columns exist, while
 * every value is read from the row passed in.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        private sealed partial class BeneficiaryHoldingRowMapper
        {
            /// <summary>
            /// Must be assigned before ToBeneficiaryHolding runs, because every Columns.Contains
            /// guard dereferences it, and a null table throws NullReferenceException. It should
            /// share the row's schema, since presence is checked here but values are read from the
            /// row.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Looks the name up again on every call, with no caching, so a guarded read resolves
            /// the same key twice.
            /// </summary>
            private static string Column(int key)
            {
                return Reports.StringTable.Get(key);
            }

            /// <summary>
            /// Builds one holding from a row in three styles: unguarded row indexer reads,
            /// BLLConverter getters given the row and a name, and Columns.Contains guards that fall
            /// back to 0, 0d or "" when the schema lacks the column. An unguarded read of a column
            /// the table does not have throws ArgumentException from the DataRow indexer.
            /// </summary>
            internal Model.BeneficiaryholdingSC ToBeneficiaryHolding(DataRow row)
            {
                Model.BeneficiaryholdingSC holding = new Model.BeneficiaryholdingSC() { CCLIENTCODE = bllBase.String(row[Column(103447)], true) };
                holding.CCLIENTNAME = bllBase.String(row[Column(203136)], true);
                holding.cPoaflag = BLLConverter.GetString(row, Column(1407920));
                holding.CBENDPCODE = BLLConverter.GetString(row, Column(1121380));
                holding.CBENDPID = BLLConverter.GetString(row, Column(1121401));
                holding.CSCRIPCODE = bllBase.String(row[Column(202699)], true);
                holding.CSCRIPNAME = bllBase.String(row[Column(796489)], true);
                holding.CISINCODE = bllBase.String(row[Column(256556)], true);
                holding.NCLIENTQTY = BLLConverter.GetDouble(row, Column(1407937));
                holding.NQUANTITY = BLLConverter.GetDouble(row, Column(1407952));
                holding.NSCRIPQTY = BLLConverter.GetDouble(row, Column(1407967));
                holding.dBookclosuredate = BLLConverter.GetDateTime(row, Column(1407986));
                // The only field here read as Int32 through bllBase. A table without this column
                // yields 0.
                holding.NVALLAN = Table.Columns.Contains(Column(369801)) ? bllBase.Int32(row[Column(369801)]) : 0;
                holding.NFREEQTY = Table.Columns.Contains(Column(1214341)) ? bllBase.Double(row[Column(1214341)]) : 0d;
                holding.NPLEDGEQTY = Table.Columns.Contains(Column(1203433)) ? bllBase.Double(row[Column(1203433)]) : 0d;
                holding.CBRANCHCODE = bllBase.String(row[Column(131593)], true);
                // The choice depends on the schema, not the value. If the first column exists, its
                // value is used even when it is blank, and the second column is tried only when
                // the first is absent from the table. Neither present gives "".
                holding.CDEALER = Table.Columns.Contains(Column(1408019))
                    ? bllBase.String(row[Column(1408019)], true)
                    : Table.Columns.Contains(Column(193145)) ? bllBase.String(row[Column(193145)], true) : "";
                holding.CFAMILY = bllBase.String(row[Column(1079035)], true);
                holding.CINTRODUCER = bllBase.String(row[Column(796566)], true);
                holding.CRELATIONSHIP = bllBase.String(row[Column(796531)], true);
                holding.CSUBFAMILY = bllBase.String(row[Column(1080603)], true);
                holding.CTEAMLEADER = bllBase.String(row[Column(796597)], true);
                // The identifier is built only when this column is in the schema. The code column
                // read inside the branch has no guard of its own.
                if (Table.Columns.Contains(Column(1121401)))
                {
                    string dpId = bllBase.String(row[Column(1121401)], true);
                    string dpCode = bllBase.String(row[Column(1121380)], true);
                    // The Length >= 2 test keeps Substring from throwing
                    // ArgumentOutOfRangeException on ids shorter than two characters. In both
                    // outcomes the result is id, then the separator entry from the string table,
                    // then code.
                    holding.CCLIENTBOID = dpId.Length >= 2 && dpId.Substring(0, 2).Equals(Column(202139))
                        ? dpId + Column(12989) + dpCode
                        : dpId + Column(12989) + dpCode;
                }
                else
                {
                    // With no id column, the identifier is empty rather than null.
                    holding.CCLIENTBOID = "";
                }
                holding.NRUNBAL = Table.Columns.Contains(Column(1408034)) ? bllBase.Double(row[Column(1408034)]) : 0d;
                holding.NMARKETRATE = BLLConverter.GetDouble(row, Column(211013));
                holding.NCLIENTVALUE = BLLConverter.GetDouble(row, Column(1408049));
                holding.NSCRIPVALUE = Table.Columns.Contains(Column(1408068)) ? bllBase.Double(row[Column(1408068)]) : 0d;
                holding.Cfamilyname = bllBase.String(row[Column(719050)], true);
                holding.Csubfamilyname = bllBase.String(row[Column(718982)], true);
                holding.Cdealername = bllBase.String(row[Column(608399)], true);
                holding.Cteamleadername = bllBase.String(row[Column(716674)], true);
                holding.Cintroducername = bllBase.String(row[Column(716705)], true);
                holding.Crelationshipname = bllBase.String(row[Column(1034386)], true);
                holding.Cnationalheadcode = bllBase.String(row[Column(1034421)], true);
                holding.Cnationalheadname = bllBase.String(row[Column(1034456)], true);
                holding.Cregionalheadcode = bllBase.String(row[Column(1034491)], true);
                holding.Cregionalheadname = bllBase.String(row[Column(1034526)], true);
                holding.Cregionalmanagercode = bllBase.String(row[Column(1034561)], true);
                holding.Cregionalmanagername = bllBase.String(row[Column(1034602)], true);
                holding.Careamanagercode = bllBase.String(row[Column(1034643)], true);
                holding.Careamanagername = bllBase.String(row[Column(1034676)], true);
                holding.Cbranchmanagercode = bllBase.String(row[Column(1034709)], true);
                holding.Cbranchmanagername = bllBase.String(row[Column(1034746)], true);
                holding.Cclusterheadcode = bllBase.String(row[Column(1034783)], true);
                holding.Cclusterheadname = bllBase.String(row[Column(1034816)], true);
                holding.Cteammanagercode = bllBase.String(row[Column(1034849)], true);
                holding.Cteammanagername = bllBase.String(row[Column(1034882)], true);
                holding.Cbranchname = bllBase.String(row[Column(306172)], true);
                // Region code, region name, zonal code and zonal name each use the same two-column
                // fallback as the dealer field, again chosen by schema presence.
                holding.Cregioncode = Table.Columns.Contains(Column(333257))
                    ? bllBase.String(row[Column(333257)], true)
                    : Table.Columns.Contains(Column(716597)) ? bllBase.String(row[Column(716597)], true) : "";
                holding.Cregionname = Table.Columns.Contains(Column(333225))
                    ? bllBase.String(row[Column(333225)], true)
                    : Table.Columns.Contains(Column(716620)) ? bllBase.String(row[Column(716620)], true) : "";
                holding.Czonalcode = Table.Columns.Contains(Column(683835))
                    ? bllBase.String(row[Column(683835)], true)
                    : Table.Columns.Contains(Column(717161)) ? bllBase.String(row[Column(717161)], true) : "";
                holding.Czonalname = Table.Columns.Contains(Column(683850))
                    ? bllBase.String(row[Column(683850)], true)
                    : Table.Columns.Contains(Column(717213)) ? bllBase.String(row[Column(717213)], true) : "";
                // Unguarded, unlike the neighbouring valuation fields, so this column must exist
                // in every table this mapper is used with.
                holding.NCLIVALVALUE = bllBase.Double(row[Column(1408091)]);
                holding.NSCRIPVALVALUE = Table.Columns.Contains(Column(1408116)) ? bllBase.Double(row[Column(1408116)]) : 0d;
                holding.NCLIILLVALVALUE = Table.Columns.Contains(Column(1408145)) ? bllBase.Double(row[Column(1408145)]) : 0d;
                holding.NSCRIPILLVALVALUE = Table.Columns.Contains(Column(1408176)) ? bllBase.Double(row[Column(1408176)]) : 0d;
                holding.NSCRIPVALBENFACTOR = Table.Columns.Contains(Column(1408211)) ? bllBase.Double(row[Column(1408211)]) : 0d;
                holding.NSCRIPVALFACTOR = Table.Columns.Contains(Column(1408248)) ? bllBase.Double(row[Column(1408248)]) : 0d;
                holding.CBOOKTYPECODE = Table.Columns.Contains(Column(204090)) ? bllBase.String(row[Column(204090)], true) : "";
                holding.CBOOKTYPE = Table.Columns.Contains(Column(204071)) ? bllBase.String(row[Column(204071)], true) : "";
                holding.CPLEDGEEDPCODE = BLLConverter.GetString(row, Column(288881));
                holding.CPLEDGEEDPID = BLLConverter.GetString(row, Column(288856));
                holding.NMAINDPTRANSACTIONNO = BLLConverter.GetInt64(row, Column(804709));
                holding.DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Column(287338));
                holding.NNOOFDAYS = BLLConverter.GetDouble(row, Column(1015366));
                holding.NACCEPTEDQTY = BLLConverter.GetDouble(row, Column(291583));
                holding.NRETURNEDQTY = BLLConverter.GetDouble(row, Column(292054));
                holding.NCUSPASTOCK = BLLConverter.GetDouble(row, Column(1033373));
                holding.NTOTALVALUE = BLLConverter.GetDouble(row, Column(484151));
                holding.NVALFACTOR = BLLConverter.GetDouble(row, Column(290209));
                // When the column is absent, the default is another string table entry rather than
                // "".
                holding.CTERMCODE = Table.Columns.Contains(Column(193189)) ? bllBase.String(row[Column(193189)], true) : Column(8730);
                // Rate and amount both go through the Int32 getter.
                holding.nFundedrate = BLLConverter.GetInt32(row, Column(1408279));
                holding.nFundedamount = BLLConverter.GetInt32(row, Column(1408302));
                return holding;
            }
        }

        /// <summary>
        /// Maps rows from a company search result, using the same name lookup and schema guards as
        /// the holding mapper.
        /// </summary>
        private sealed class SearchCompanyRowMapper
        {
            /// <summary>
            /// Checked for column presence only, so it must be assigned before ToSearchCompany is
            /// called.
            /// </summary>
            public DataTable Table;

            private static string Column(int key)
            {
                return Reports.StringTable.Get(key);
            }

            /// <summary>
            /// Both fields are guarded, so a table missing either column still maps, giving "" for
            /// that field.
            /// </summary>
            internal Model.SearchCompany ToSearchCompany(DataRow row)
            {
                // Each new entry starts unselected.
                Model.SearchCompany company = new Model.SearchCompany() { NSelect = false };
                // Uses a different bllBase conversion from the one used for the account field just
                // below.
                company.OOWNCODE = Table.Columns.Contains(Column(132611)) ? bllBase.StringWithoutTrim(row[Column(132611)], true) : "";
                company.FIBSACCT = Table.Columns.Contains(Column(107743)) ? bllBase.String(row[Column(107743)], true) : "";
                return company;
            }
        }

        private sealed partial class BeneficiaryRowMapper
        {
            /// <summary>
            /// Public, with no initializer, so it stays null until a caller assigns it.
            /// </summary>
            public DataTable SourceTable;
        }
    }
}
