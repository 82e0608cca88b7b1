// Values not in the source, written for this build: the mappers read the columns named after their properties; varname's column names hold their own names and its ROWSTATE is UITables.g_DMSTenPayrowUnchanged.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        private sealed partial class DelegateCache
        {
            /// <summary>The one mapper instance the parallel queries share; it keeps no per-row state.</summary>
            internal static readonly DelegateCache Shared = new DelegateCache();

            /// <summary>
            /// All three mappers delegate to MapByName, so a result property is filled only where a
            /// column of its name exists and the cell is not DBNull.
            /// </summary>
            internal Model.POAToNBFCSC MapPoaToNbfc(DataRow row) { return MapByName<Model.POAToNBFCSC>(row); }

            internal Model.ModSebiFlushOut MapSebiFlushOut(DataRow row) { return MapByName<Model.ModSebiFlushOut>(row); }

            internal Model.ImportedPOAStk MapImportedPoa(DataRow row) { return MapByName<Model.ImportedPOAStk>(row); }

            /// <summary>The column names the mappers read, each holding its own name.</summary>
            private sealed class varname
            {
                public readonly string ROWSTATE = UITables.g_DMSTenPayrowUnchanged;
                public readonly string CBEPNCODE = "CBEPNCODE";
                public readonly string CBEPNID = "CBEPNID";
                public readonly string CBOOKTYPE = "CBOOKTYPE";
                public readonly string CBOOKTYPECODE = "CBOOKTYPECODE";
                public readonly string CBRANCHCODE = "CBRANCHCODE";
                public readonly string CBRANCHNAME = "CBRANCHNAME";
                public readonly string CCLIENTCODE = "CCLIENTCODE";
                public readonly string CCLIENTNAME = "CCLIENTNAME";
                public readonly string CDEALERCODE = "CDEALERCODE";
                public readonly string CEXCHCODE = "CEXCHCODE";
                public readonly string CFAMILYCODE = "CFAMILYCODE";
                public readonly string CGIVDEPOSITORY = "CGIVDEPOSITORY";
                public readonly string CINTRODUCERCODE = "CINTRODUCERCODE";
                public readonly string CROCODE = "CROCODE";
                public readonly string CRONAME = "CRONAME";
                public readonly string CSCRIPCODE = "CSCRIPCODE";
                public readonly string CSCRIPNAME = "CSCRIPNAME";
                public readonly string CSUBCODE = "CSUBCODE";
                public readonly string CZOCODE = "CZOCODE";
                public readonly string CZONAME = "CZONAME";
                public readonly string NActualRetain = "NActualRetain";
                public readonly string NPRODUCTCODE = "NPRODUCTCODE";
                public readonly string NPURDELQTY = "NPURDELQTY";
                public readonly string NRETAINQTY = "NRETAINQTY";
                public readonly string NSALEQTY1 = "NSALEQTY1";
                public readonly string NSALEQTY2 = "NSALEQTY2";
                public readonly string NSALEQTY3 = "NSALEQTY3";
                public readonly string NSETTLEMENTNO = "NSETTLEMENTNO";
                public readonly string NSHORTAGE = "NSHORTAGE";
                public readonly string TOTALSALE = "TOTALSALE";
                public readonly string cAreamanagercode = "cAreamanagercode";
                public readonly string cAreamanagername = "cAreamanagername";
                public readonly string cBranchmanagercode = "cBranchmanagercode";
                public readonly string cBranchmanagername = "cBranchmanagername";
                public readonly string cBrcode = "cBrcode";
                public readonly string cBsestkcode = "cBsestkcode";
                public readonly string cClientcode = "cClientcode";
                public readonly string cClientname = "cClientname";
                public readonly string cClusterheadcode = "cClusterheadcode";
                public readonly string cClusterheadname = "cClusterheadname";
                public readonly string cDealercode = "cDealercode";
                public readonly string cDealername = "cDealername";
                public readonly string cFamily = "cFamily";
                public readonly string cFamilyname = "cFamilyname";
                public readonly string cIntroducercode = "cIntroducercode";
                public readonly string cIntroducername = "cIntroducername";
                public readonly string cNSeseries = "cNSeseries";
                public readonly string cNSesymbol = "cNSesymbol";
                public readonly string cNationalheadcode = "cNationalheadcode";
                public readonly string cNationalheadname = "cNationalheadname";
                public readonly string cPowerofattorney = "cPowerofattorney";
                public readonly string cRegionalheadcode = "cRegionalheadcode";
                public readonly string cRegionalheadname = "cRegionalheadname";
                public readonly string cRegionalmanagercode = "cRegionalmanagercode";
                public readonly string cRegionalmanagername = "cRegionalmanagername";
                public readonly string cRelationshipcode = "cRelationshipcode";
                public readonly string cRelationshipname = "cRelationshipname";
                public readonly string cScripcode = "cScripcode";
                public readonly string cScripname = "cScripname";
                public readonly string cSubcode = "cSubcode";
                public readonly string cSubfamily = "cSubfamily";
                public readonly string cSubfamilyname = "cSubfamilyname";
                public readonly string cTeamManagarername = "cTeamManagarername";
                public readonly string cTeamManagercode = "cTeamManagercode";
                public readonly string cTeamleader = "cTeamleader";
                public readonly string cTeamleadercode = "cTeamleadercode";
                public readonly string cTeamleadername = "cTeamleadername";
                public readonly string cTerMinalCode = "cTerMinalCode";
                public readonly string ctermcode = "ctermcode";
                public readonly string nOpening = "nOpening";
                public readonly string nOtpnonconfqty = "nOtpnonconfqty";
                public readonly string nSQoffqty = "nSQoffqty";
                public readonly string nTdaypluspos = "nTdaypluspos";
                public readonly string nTdaypurch = "nTdaypurch";
                public readonly string nTdaypurchvalue = "nTdaypurchvalue";
            }

            /// <summary>Hands out the one column-name holder the mappers share.</summary>
            private static class var
            {
                /// <summary>
                /// Built once, the first time var is touched, and never replaced, so every mapper
                /// reads the same instance.
                /// </summary>
                internal static readonly varname getvar = new varname();
            }
        }

        private sealed partial class NbfcShareRowContext
        {
            /// <summary>
            /// Maps a row exactly as DelegateCache.MapPoaToNbfc does.
            /// </summary>
            internal Model.POAToNBFCSC MapRow(DataRow row) { return MapByName<Model.POAToNBFCSC>(row); }
        }

        /// <summary>The table whose rows MapRow maps into pledged shares.</summary>
        private sealed class PledgeShareContext
        {
            public DataTable Table;

            /// <summary>
            /// Columns are found through row.Table, so the row's own table decides which properties
            /// get values.
            /// </summary>
            internal Model.POAToNBFCSC MapRow(DataRow row) { return MapByName<Model.POAToNBFCSC>(row); }
        }

        /// <summary>
        /// The table whose rows MapRow maps into margin money records, its column names, and the value a
        /// nullable amount whose column the table lacks is given.
        /// </summary>
        private sealed class MarginMoneyRowMapper
        {
            public DataTable Table;
            public string[] NumberFormats;
            public double? DefaultDouble;

            internal Model.ModMarginMoneySC MapRow(DataRow row)
            {
                Model.ModMarginMoneySC item = MapByName<Model.ModMarginMoneySC>(row);
                // After the name-based pass, every writable double? property whose name is not in
                // NumberFormats is overwritten with DefaultDouble, even when the row had a value
                // for it. For example, with NumberFormats {"Amount"} and DefaultDouble 0, Amount
                // keeps the row's value and every other double? property becomes 0. NumberFormats
                // must be set, since Contains on null throws, and the name match is
                // case-sensitive.
                foreach (PropertyInfo prop in typeof(Model.ModMarginMoneySC).GetProperties())
                    if (prop.CanWrite && prop.PropertyType == typeof(double?) && !NumberFormats.Contains(prop.Name))
                        prop.SetValue(item, DefaultDouble);
                return item;
            }
        }

        /// <summary>The download folder (without its closing separator) the mappers' XML copies go to.</summary>
        private static class R
        {
            internal static string D
            {
                // Read afresh on each access, with trailing back or forward slashes removed. For
                // example, "C:\dl\" gives "C:\dl", so callers add their own separator.
                get { return bllBase.getDownloadPath("", false).TrimEnd('\\', '/'); }
            }
        }

        /// <summary>The transaction summary's rows, each into a modTransactionSummary by its columns' names.</summary>
        public List<Model.modTransactionSummary> Fillsummary(DataTable vDataTable)
        {
            return CommonMethods.ColToList<Model.modTransactionSummary>(vDataTable);
        }

        /// <summary>Releases the data layer a job made; it can be called more than once.</summary>
        private void ReleaseResources()
        {
            // Setting the field to null after Dispose makes any further call find nothing to
            // release.
            if (transactionBookDal != null) transactionBookDal.Dispose();
            transactionBookDal = null;
        }

        /// <summary>One record from the row: each writable property set from the column of its name.</summary>
        private static T MapByName<T>(DataRow row) where T : new()
        {
            // T needs a public parameterless constructor. Properties the loop skips keep whatever
            // values that constructor gives them.
            T item = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                // Read-only properties, properties with no column of the same name and DBNull
                // cells are all skipped, so a missing column never throws here. Columns.Contains
                // matches names case-insensitively.
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name) || row[prop.Name] == DBNull.Value)
                    continue;
                // For a nullable property such as int?, the conversion targets int, because
                // Convert.ChangeType cannot convert to a Nullable type.
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // ChangeType parses text with the current culture. It throws when the cell cannot
                // become the target type, for example text "abc" going into an int property.
                prop.SetValue(item, Convert.ChangeType(row[prop.Name], type));
            }
            return item;
        }
    }
}
