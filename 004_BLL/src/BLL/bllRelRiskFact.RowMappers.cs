/*
 * Turns rows of report DataTables into model objects for stock holdings, F&O positions, collateral
 * and interest, and hands two processing stages to background-worker event handlers. Each mapper
 * reads named columns from a DataRow through the bllBase conversion helpers. Where a column may be
 * absent, it checks the source table's schema and falls back to DefaultDate or zero. The mappers
 * and holders receive that table and date through fields, so these must be assigned before any row
 * is mapped. WorkerState bundles what a stage needs and forwards DoWork events to the owning
 * bllRelRiskFact.
 */
using System;
using System.Data;
using System.ComponentModel;
using Model;

namespace BLL
{
    public partial class bllRelRiskFact : BllDisposable
    {

        #region Mapper
        private sealed partial class NetstockMapper
        {
            /// <summary>
            /// Each flag column becomes "1" only when its text is exactly "1"; anything else,
            /// including DBNull (which Convert.ToString turns into an empty string), gives "0". Net
            /// stock below zero is clamped, so -25 becomes 0 while 40 stays 40. NOSSALES has commas
            /// stripped before conversion, so "1,250.5" is read as 1250.5. NBENBSTOCKS is read only
            /// when SourceTable has that column and is 0 otherwise. Every other column is indexed
            /// directly, so a missing one makes the DataRow indexer throw.
            /// </summary>
            internal Model.tblNetstock ToNetstock(DataRow dr)
            {
                return new Model.tblNetstock
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    NMUTUALSCRIP = Convert.ToString(dr["NMUTUALSCRIP"]) == "1" ? "1" : "0",
                    CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                    NAPPROVED = Convert.ToString(dr["NAPPROVED"]) == "1" ? "1" : "0",
                    NILLIQUID = Convert.ToString(dr["NILLIQUID"]) == "1" ? "1" : "0",
                    NNETSTOCKS = bllBase.Double(dr["NNETSTOCKS"]) < 0 ? 0 : bllBase.Double(dr["NNETSTOCKS"]),
                    NNETRELSTOCKS = bllBase.Double(dr["NNETRELSTOCKS"]),
                    NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                    NBENBSTOCKS = SourceTable.Columns.Contains("NBENBSTOCKS") ? bllBase.Double(dr["NBENBSTOCKS"]) : 0,
                    NBENBRELSTOCKS = bllBase.Double(dr["NBENBRELSTOCKS"]),
                    NBENBVALUE = bllBase.Double(dr["NBENBVALUE"]),
                    NBENBRELVALUE = bllBase.Double(dr["NBENBRELVALUE"]),
                    NBENVALUE = bllBase.Double(dr["NBENVALUE"]),
                    NBENRELVALUE = bllBase.Double(dr["NBENRELVALUE"]),
                    NMAXPOSBHCUTLIMIT = bllBase.Double(dr["NMAXPOSBHCUTLIMIT"]),
                    NMAXPOSSTOCKLIMIT = bllBase.Double(dr["NMAXPOSSTOCKLIMIT"]),
                    NPOABVALUE = bllBase.Double(dr["NPOABVALUE"]),
                    NPOABRELVALUE = bllBase.Double(dr["NPOABRELVALUE"]),
                    NPOAVALUE = bllBase.Double(dr["NPOAVALUE"]),
                    NPOARELVALUE = bllBase.Double(dr["NPOARELVALUE"]),
                    NCOLLBVALUE = bllBase.Double(dr["NCOLLBVALUE"]),
                    NCOLLBRELVALUE = bllBase.Double(dr["NCOLLBRELVALUE"]),
                    NCOLLVALUE = bllBase.Double(dr["NCOLLVALUE"]),
                    NCOLLRELVALUE = bllBase.Double(dr["NCOLLRELVALUE"]),
                    NOSSETTLEMENT = bllBase.Double(dr["NOSSETTLEMENT"]),
                    NOSSALES = bllBase.Double(Convert.ToString(dr["NOSSALES"]).Replace(",", "")),
                    NPOAQTY = bllBase.Double(dr["NPOAQTY"]),
                    NPOARELQTY = bllBase.Double(dr["NPOARELQTY"]),
                    NMARGINQTY = bllBase.Double(dr["NMARGINQTY"]),
                    NMARGINRELQTY = bllBase.Double(dr["NMARGINRELQTY"]),
                    NFREEPOAQTY = bllBase.Double(dr["NFREEPOAQTY"]),
                    NFREEPOABVALUE = bllBase.Double(dr["NFREEPOABVALUE"]),
                    NFREEPOAVALUE = bllBase.Double(dr["NFREEPOAVALUE"]),
                    NFREEPOABRELVALUE = bllBase.Double(dr["NFREEPOABRELVALUE"]),
                    NFREEPOARELVALUE = bllBase.Double(dr["NFREEPOARELVALUE"]),
                    NVALFACTOR = bllBase.Double(dr["NVALFACTOR"])

                };
            }
        }

        /// <summary>
        /// Lets FopositionMapper reach its table through a shared reference rather than holding the
        /// table itself.
        /// </summary>
        private sealed class TableHolder
        {
            public DataTable SourceTable;
        }

        private sealed class FopositionMapper
        {
            public DateTime DefaultDate;
            /// <summary>
            /// Must be assigned, with its SourceTable set, before ToFoposition runs, because the
            /// DDTOFTRAN check reads scope.SourceTable on every row.
            /// </summary>
            public TableHolder scope;

            /// <summary>
            /// Only DDTOFTRAN is optional and falls back to DefaultDate when the table lacks it.
            /// All other columns must exist in the row.
            /// </summary>
            internal Model.tblFoposition ToFoposition(DataRow dr)
            {
                return new Model.tblFoposition
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    CEXCHCODE = bllBase.String(dr["CEXCHCODE"], true),
                    NVALLAN = bllBase.Int32(dr["NVALLAN"]),
                    DDTOFTRAN = scope.SourceTable.Columns.Contains("DDTOFTRAN") ? bllBase.DateTime(dr["DDTOFTRAN"]) : DefaultDate,
                    CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                    NSTRIKEPRICE = bllBase.Double(dr["NSTRIKEPRICE"]),
                    COPTIONTYPE = bllBase.String(dr["COPTIONTYPE"], true),
                    CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                    NGROSSQTY = bllBase.Double(dr["NGROSSQTY"]),
                    NNETQTY = bllBase.Double(dr["NNETQTY"]),
                    NNETVALUE = bllBase.Double(dr["NNETVALUE"]),
                    NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                    NGRSEXPOSURE = bllBase.Double(dr["NGRSEXPOSURE"]),
                    NPROLOSS = bllBase.Double(dr["NPROLOSS"])
                };
            }
        }

        /// <summary>
        /// Unlike the Foposition and Interest mappers, this mapper holds its table directly instead
        /// of through a holder.
        /// </summary>
        private sealed class CollateralMapper
        {
            public DataTable SourceTable;
            public DateTime DefaultDate;

            /// <summary>
            /// Row column names differ from the model properties: DTRANDATE fills RECDATE, IINSTYPE
            /// fills INSTRUMENTTYPE, IINSNO fills INSTNUMBER, and NAMOUNT fills NCOLLATERAL. Both
            /// RECDATE and EXPIRYDATE fall back to DefaultDate when their column is absent.
            /// </summary>
            internal Model.tblCollateral ToCollateral(DataRow dr)
            {
                return new Model.tblCollateral
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    RECDATE = SourceTable.Columns.Contains("DTRANDATE") == false ? DefaultDate : bllBase.DateTime(dr["DTRANDATE"]),
                    INSTRUMENTTYPE = bllBase.String(dr["IINSTYPE"], true),
                    INSTNUMBER = bllBase.String(dr["IINSNO"], true),
                    NCOLLATERALBEFORE = bllBase.Double(dr["NCOLLATERALBEFORE"]),
                    COLLATERALREMARKS = bllBase.String(dr["COLLATERALREMARKS"], true),
                    NCOLLATERAL = bllBase.Double(dr["NAMOUNT"]),
                    EXPIRYDATE = SourceTable.Columns.Contains("DEXPIRYDATE") ? bllBase.DateTime(dr["DEXPIRYDATE"]) : DefaultDate
                };
            }
        }

        private sealed class InterestTableHolder
        {
            public DataTable SourceTable;
        }

        private sealed class InterestMapper
        {
            public DateTime DefaultDate;
            /// <summary>
            /// Must be assigned before ToInterest, which reads scope.SourceTable to decide whether
            /// DTRANDATE exists.
            /// </summary>
            public InterestTableHolder scope;

            /// <summary>
            /// DTRANDATE is the only optional column and becomes DefaultDate when missing. The
            /// balance, day count and interest figures are all read directly.
            /// </summary>
            internal Model.loInterest ToInterest(DataRow dr)
            {
                return new Model.loInterest
                {
                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                    DTRANDATE = scope.SourceTable.Columns.Contains("DTRANDATE") ? bllBase.DateTime(dr["DTRANDATE"]) : DefaultDate,
                    NLEDBALANCE = bllBase.Double(dr["NLEDBALANCE"]),
                    NNOOFDAYS = bllBase.Double(dr["NNOOFDAYS"]),
                    NDEBITINTEREST = bllBase.Double(dr["NDEBITINTEREST"]),
                    NCREDITINTEREST = bllBase.Double(dr["NCREDITINTEREST"]),
                    NINTEREST = bllBase.Double(dr["NINTEREST"])
                };
            }
        }

        private sealed partial class DateTableHolder
        {
            /// <summary>
            /// The table whose schema is checked for optional columns, paired below with the date
            /// used when one is absent.
            /// </summary>
            public DataTable SourceTable;
            public DateTime DefaultDate;
        }

        #endregion

        /// <summary>
        /// Captures the tables, names and indexes a stage needs, so the DoWork handlers use nothing
        /// from their sender or event arguments. All fields must be set before the worker starts.
        /// </summary>
        private sealed class WorkerState
        {
            public bllRelRiskFact owner;
            public DataTable FirstTable;
            public DataTable SecondTable;
            public string FirstName;
            public string SecondName;
            public int FirstIndex;
            public int SecondIndex;

            internal void OnFirstStageDoWork(object sender, DoWorkEventArgs e)
            {
                // The first stage receives both tables and FirstName. SecondName and the two
                // indexes play no part here.
                owner.ProcessFirstStage(FirstTable, SecondTable, FirstName);
            }

            internal void OnSecondStageDoWork(object sender, DoWorkEventArgs e)
            {
                // The second stage is passed FirstTable, not SecondTable, together with SecondName
                // and both indexes.
                owner.ProcessSecondStage(FirstTable, SecondName, FirstIndex, SecondIndex);
            }
        }
    }
}
