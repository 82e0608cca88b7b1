/*
 * Turns the rows returned by daCrossMonth.getData for a caller-supplied query into a list of
 * Model.getFamilyCrossMonth objects for a cross-month report. The single method runs the query
 * against the named database (CITRUS_USR unless another is given) and then picks one of four
 * column mappings by checkType. The mappings are a wide per-month summary of brokerage, turnover
 * and refund figures, a family balance view, a client balance view with scrip and party
 * identifiers, and a default view that adds client codes and exchange. Each branch fills only the
 * properties its result set carries. The summary mapping tolerates absent columns, while the other
 * three read fixed columns with exact types.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Security.Policy;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Returns one model object per row of the query result, in DataTable order. queryCondition
        /// goes straight to getData together with dbName. checkType is compared case-sensitively
        /// against FAMILYSUMMARY, FAMILY and CLIENT, and any other value, including null, takes the
        /// default mapping. A result table with no rows yields an empty list in every branch,
        /// because each branch ends in ToList.
        /// </summary>
        public List<Model.getFamilyCrossMonth> getCrossRiskReportiewFamilyWise(string queryCondition, string checkType, string dbName = "CITRUS_USR", string tableName = "")
        {
            // Starts empty, but every case of the switch, default included, assigns a fresh list,
            // so what is returned is always the output of exactly one mapping.
            List<Model.getFamilyCrossMonth> list = new List<Model.getFamilyCrossMonth>();
            // Replaced by getData's result inside each case, so the query runs exactly once per
            // call whichever branch is taken.
            DataTable dataTable = new DataTable();
            // Supplies the Double conversion used only by the FAMILYSUMMARY mapping; the other
            // branches convert with DataRow.Field instead.
            BLLBase bllBase = new BLLBase();
            // The case labels are exact string matches. A value such as familysummary in lower
            // case, or FAMILY with a trailing space, therefore falls through to default. The call
            // then fails if the default columns, such as CLIENT_CODE, are absent from the result.
            switch (checkType)
            {
                // Summary mode: each row holds monthly figures side by side plus overall totals.
                case "FAMILYSUMMARY":
                    {
                        // The shape of the result depends entirely on the query text the caller
                        // supplies, which is why this mapping checks for each column before
                        // reading it.
                        dataTable = daCrossMonth.getData(queryCondition, dbName);
                        // Counter captured by the Select lambda below, and the post-increment
                        // gives the first row 0. Because ToList enumerates in order, rows get
                        // consecutive ids, e.g. a three-row table yields RowId 0, 1 and 2. The
                        // counter is local, so numbering restarts at 0 on every call.
                        int num = 0;
                        // Every property is read the same way: if the column exists, its value
                        // goes through bllBase.Double, otherwise the property gets 0.0. A query
                        // that returns only some months or some measures therefore still maps
                        // without an exception, and the absent figures read as zero. Columns
                        // follow one pattern: an NJAN, NFEB or NMAR prefix on the same set of
                        // measures, then unprefixed totals. Adding a month means adding its
                        // prefixed block here and matching properties on the model.
                        list = dataTable.AsEnumerable().Select((DataRow dr) => new Model.getFamilyCrossMonth
                        {
                            RowId = num++,
                            NJANNORMALBROK = (dr.Table.Columns.Contains("NJANNORMALBROK") ? bllBase.Double(dr["NJANNORMALBROK"]) : 0.0),

                            NJANNORMALTURNOVER = (dr.Table.Columns.Contains("NJANNORMALTURNOVER") ? bllBase.Double(dr["NJANNORMALTURNOVER"]) : 0.0) ,
                            NJANNORMALREFUND = (dr.Table.Columns.Contains("NJANNORMALREFUND") ? bllBase.Double(dr["NJANNORMALREFUND"]) : 0.0) ,
                            NJANCLIENTTRADES = (dr.Table.Columns.Contains("NJANCLIENTTRADES") ? bllBase.Double(dr["NJANCLIENTTRADES"]) : 0.0) ,
                            NJANDELIVERYBROK = (dr.Table.Columns.Contains("NJANDELIVERYBROK") ? bllBase.Double(dr["NJANDELIVERYBROK"]) : 0.0) ,
                            NJANDELIVERYTURNOVER = (dr.Table.Columns.Contains("NJANDELIVERYTURNOVER") ? bllBase.Double(dr["NJANDELIVERYTURNOVER"]) : 0.0) ,
                            NJANDELREFUND = (dr.Table.Columns.Contains("NJANDELREFUND") ? bllBase.Double(dr["NJANDELREFUND"]) : 0.0) ,
                            NJANFUTBROK = (dr.Table.Columns.Contains("NJANFUTBROK") ? bllBase.Double(dr["NJANFUTBROK"]) : 0.0) ,
                            NJANFUTTURNOVER = (dr.Table.Columns.Contains("NJANFUTTURNOVER") ? bllBase.Double(dr["NJANFUTTURNOVER"]) : 0.0) ,
                            NJANFUTREFUND = (dr.Table.Columns.Contains("NJANFUTREFUND") ? bllBase.Double(dr["NJANFUTREFUND"]) : 0.0) ,
                            NJANOPTBROK = (dr.Table.Columns.Contains("NJANOPTBROK") ? bllBase.Double(dr["NJANOPTBROK"]) : 0.0) ,
                            NJANOPTTURNOVER = (dr.Table.Columns.Contains("NJANOPTTURNOVER") ? bllBase.Double(dr["NJANOPTTURNOVER"]) : 0.0) ,
                            NJANOPTREFUND = (dr.Table.Columns.Contains("NJANOPTREFUND") ? bllBase.Double(dr["NJANOPTREFUND"]) : 0.0) ,
                            NJANCURRFUTBROK = (dr.Table.Columns.Contains("NJANCURRFUTBROK") ? bllBase.Double(dr["NJANCURRFUTBROK"]) : 0.0) ,
                            NJANCURRFUTTURNOVER = (dr.Table.Columns.Contains("NJANCURRFUTTURNOVER") ? bllBase.Double(dr["NJANCURRFUTTURNOVER"]) : 0.0) ,
                            NJANCURRFUTREFUND = (dr.Table.Columns.Contains("NJANCURRFUTREFUND") ? bllBase.Double(dr["NJANCURRFUTREFUND"]) : 0.0) ,
                            NJANCURROPTBROK = (dr.Table.Columns.Contains("NJANCURROPTBROK") ? bllBase.Double(dr["NJANCURROPTBROK"]) : 0.0) ,
                            NJANCURROPTTURNOVER = (dr.Table.Columns.Contains("NJANCURROPTTURNOVER") ? bllBase.Double(dr["NJANCURROPTTURNOVER"]) : 0.0) ,
                            NJANCURROPTREFUND = (dr.Table.Columns.Contains("NJANCURROPTREFUND") ? bllBase.Double(dr["NJANCURROPTREFUND"]) : 0.0) ,
                            NJANGROSSBROK = (dr.Table.Columns.Contains("NJANGROSSBROK") ? bllBase.Double(dr["NJANGROSSBROK"]) : 0.0) ,
                            NJANGROSSTURNOVER = (dr.Table.Columns.Contains("NJANGROSSTURNOVER") ? bllBase.Double(dr["NJANGROSSTURNOVER"]) : 0.0) ,
                            NJANSUBBROKERAGE = (dr.Table.Columns.Contains("NJANSUBBROKERAGE") ? bllBase.Double(dr["NJANSUBBROKERAGE"]) : 0.0) ,
                            NJANINCLAMOUNT = (dr.Table.Columns.Contains("NJANINCLAMOUNT") ? bllBase.Double(dr["NJANINCLAMOUNT"]) : 0.0) ,
                            NJANNETBROKERAGE = (dr.Table.Columns.Contains("NJANNETBROKERAGE") ? bllBase.Double(dr["NJANNETBROKERAGE"]) : 0.0) ,
                            NJANPERCENTAGE = (dr.Table.Columns.Contains("NJANPERCENTAGE") ? bllBase.Double(dr["NJANPERCENTAGE"]) : 0.0) ,
                            NJANNETPERCENTAGE = (dr.Table.Columns.Contains("NJANNETPERCENTAGE") ? bllBase.Double(dr["NJANNETPERCENTAGE"]) : 0.0) ,
                            NFEBNORMALBROK = (dr.Table.Columns.Contains("NFEBNORMALBROK") ? bllBase.Double(dr["NFEBNORMALBROK"]) : 0.0) ,
                            NFEBNORMALTURNOVER = (dr.Table.Columns.Contains("NFEBNORMALTURNOVER") ? bllBase.Double(dr["NFEBNORMALTURNOVER"]) : 0.0) ,
                            NFEBNORMALREFUND = (dr.Table.Columns.Contains("NFEBNORMALREFUND") ? bllBase.Double(dr["NFEBNORMALREFUND"]) : 0.0) ,
                            NFEBCLIENTTRADES = (dr.Table.Columns.Contains("NFEBCLIENTTRADES") ? bllBase.Double(dr["NFEBCLIENTTRADES"]) : 0.0) ,
                            NFEBDELIVERYBROK = (dr.Table.Columns.Contains("NFEBDELIVERYBROK") ? bllBase.Double(dr["NFEBDELIVERYBROK"]) : 0.0) ,
                            NFEBDELIVERYTURNOVER = (dr.Table.Columns.Contains("NFEBDELIVERYTURNOVER") ? bllBase.Double(dr["NFEBDELIVERYTURNOVER"]) : 0.0) ,
                            NFEBDELREFUND = (dr.Table.Columns.Contains("NFEBDELREFUND") ? bllBase.Double(dr["NFEBDELREFUND"]) : 0.0) ,
                            NFEBFUTBROK = (dr.Table.Columns.Contains("NFEBFUTBROK") ? bllBase.Double(dr["NFEBFUTBROK"]) : 0.0) ,
                            NFEBFUTTURNOVER = (dr.Table.Columns.Contains("NFEBFUTTURNOVER") ? bllBase.Double(dr["NFEBFUTTURNOVER"]) : 0.0) ,
                            NFEBFUTREFUND = (dr.Table.Columns.Contains("NFEBFUTREFUND") ? bllBase.Double(dr["NFEBFUTREFUND"]) : 0.0) ,
                            NFEBOPTBROK = (dr.Table.Columns.Contains("NFEBOPTBROK") ? bllBase.Double(dr["NFEBOPTBROK"]) : 0.0) ,
                            NFEBOPTTURNOVER = (dr.Table.Columns.Contains("NFEBOPTTURNOVER") ? bllBase.Double(dr["NFEBOPTTURNOVER"]) : 0.0) ,
                            NFEBOPTREFUND = (dr.Table.Columns.Contains("NFEBOPTREFUND") ? bllBase.Double(dr["NFEBOPTREFUND"]) : 0.0) ,
                            NFEBCURRFUTBROK = (dr.Table.Columns.Contains("NFEBCURRFUTBROK") ? bllBase.Double(dr["NFEBCURRFUTBROK"]) : 0.0) ,
                            NFEBCURRFUTTURNOVER = (dr.Table.Columns.Contains("NFEBCURRFUTTURNOVER") ? bllBase.Double(dr["NFEBCURRFUTTURNOVER"]) : 0.0) ,
                            NFEBCURRFUTREFUND = (dr.Table.Columns.Contains("NFEBCURRFUTREFUND") ? bllBase.Double(dr["NFEBCURRFUTREFUND"]) : 0.0),
                            NFEBCURROPTBROK = (dr.Table.Columns.Contains("NFEBCURROPTBROK") ? bllBase.Double(dr["NFEBCURROPTBROK"]) : 0.0) ,
                            NFEBCURROPTTURNOVER = (dr.Table.Columns.Contains("NFEBCURROPTTURNOVER") ? bllBase.Double(dr["NFEBCURROPTTURNOVER"]) : 0.0) ,
                            NFEBCURROPTREFUND = (dr.Table.Columns.Contains("NFEBCURROPTREFUND") ? bllBase.Double(dr["NFEBCURROPTREFUND"]) : 0.0) ,
                            NFEBGROSSBROK = (dr.Table.Columns.Contains("NFEBGROSSBROK") ? bllBase.Double(dr["NFEBGROSSBROK"]) : 0.0) ,
                            NFEBGROSSTURNOVER = (dr.Table.Columns.Contains("NFEBGROSSTURNOVER") ? bllBase.Double(dr["NFEBGROSSTURNOVER"]) : 0.0) ,
                            NFEBSUBBROKERAGE = (dr.Table.Columns.Contains("NFEBSUBBROKERAGE") ? bllBase.Double(dr["NFEBSUBBROKERAGE"]) : 0.0) ,
                            NFEBINCLAMOUNT = (dr.Table.Columns.Contains("NFEBINCLAMOUNT") ? bllBase.Double(dr["NFEBINCLAMOUNT"]) : 0.0) ,
                            NFEBNETBROKERAGE = (dr.Table.Columns.Contains("NFEBNETBROKERAGE") ? bllBase.Double(dr["NFEBNETBROKERAGE"]) : 0.0) ,
                            NFEBPERCENTAGE = (dr.Table.Columns.Contains("NFEBPERCENTAGE") ? bllBase.Double(dr["NFEBPERCENTAGE"]) : 0.0) ,
                            NFEBNETPERCENTAGE = (dr.Table.Columns.Contains("NFEBNETPERCENTAGE") ? bllBase.Double(dr["NFEBNETPERCENTAGE"]) : 0.0) ,
                            NMARNORMALBROK = (dr.Table.Columns.Contains("NMARNORMALBROK") ? bllBase.Double(dr["NMARNORMALBROK"]) : 0.0) ,
                            NMARNORMALTURNOVER = (dr.Table.Columns.Contains("NMARNORMALTURNOVER") ? bllBase.Double(dr["NMARNORMALTURNOVER"]) : 0.0) ,
                            NMARNORMALREFUND = (dr.Table.Columns.Contains("NMARNORMALREFUND") ? bllBase.Double(dr["NMARNORMALREFUND"]) : 0.0) ,
                            NMARCLIENTTRADES = (dr.Table.Columns.Contains("NMARCLIENTTRADES") ? bllBase.Double(dr["NMARCLIENTTRADES"]) : 0.0) ,
                            NMARDELIVERYBROK = (dr.Table.Columns.Contains("NMARDELIVERYBROK") ? bllBase.Double(dr["NMARDELIVERYBROK"]) : 0.0) ,
                            NMARDELIVERYTURNOVER = (dr.Table.Columns.Contains("NMARDELIVERYTURNOVER") ? bllBase.Double(dr["NMARDELIVERYTURNOVER"]) : 0.0) ,
                            NMARDELREFUND = (dr.Table.Columns.Contains("NMARDELREFUND") ? bllBase.Double(dr["NMARDELREFUND"]) : 0.0) ,
                            NMARFUTBROK = (dr.Table.Columns.Contains("NMARFUTBROK") ? bllBase.Double(dr["NMARFUTBROK"]) : 0.0) ,
                            NMARFUTTURNOVER = (dr.Table.Columns.Contains("NMARFUTTURNOVER") ? bllBase.Double(dr["NMARFUTTURNOVER"]) : 0.0) ,
                            NMARFUTREFUND = (dr.Table.Columns.Contains("NMARFUTREFUND") ? bllBase.Double(dr["NMARFUTREFUND"]) : 0.0) ,
                            NMAROPTBROK = (dr.Table.Columns.Contains("NMAROPTBROK") ? bllBase.Double(dr["NMAROPTBROK"]) : 0.0) ,
                            NMAROPTTURNOVER = (dr.Table.Columns.Contains("NMAROPTTURNOVER") ? bllBase.Double(dr["NMAROPTTURNOVER"]) : 0.0) ,
                            NMAROPTREFUND = (dr.Table.Columns.Contains("NMAROPTREFUND") ? bllBase.Double(dr["NMAROPTREFUND"]) : 0.0) ,
                            NMARCURRFUTBROK = (dr.Table.Columns.Contains("NMARCURRFUTBROK") ? bllBase.Double(dr["NMARCURRFUTBROK"]) : 0.0) ,
                            NMARCURRFUTTURNOVER = (dr.Table.Columns.Contains("NMARCURRFUTTURNOVER") ? bllBase.Double(dr["NMARCURRFUTTURNOVER"]) : 0.0) ,
                            NMARCURRFUTREFUND = (dr.Table.Columns.Contains("NMARCURRFUTREFUND") ? bllBase.Double(dr["NMARCURRFUTREFUND"]) : 0.0) ,
                            NMARCURROPTBROK = (dr.Table.Columns.Contains("NMARCURROPTBROK") ? bllBase.Double(dr["NMARCURROPTBROK"]) : 0.0) ,
                            NMARCURROPTTURNOVER = (dr.Table.Columns.Contains("NMARCURROPTTURNOVER") ? bllBase.Double(dr["NMARCURROPTTURNOVER"]) : 0.0) ,
                            NMARCURROPTREFUND = (dr.Table.Columns.Contains("NMARCURROPTREFUND") ? bllBase.Double(dr["NMARCURROPTREFUND"]) : 0.0) ,
                            NMARGROSSBROK = (dr.Table.Columns.Contains("NMARGROSSBROK") ? bllBase.Double(dr["NMARGROSSBROK"]) : 0.0) ,
                            NMARGROSSTURNOVER = (dr.Table.Columns.Contains("NMARGROSSTURNOVER") ? bllBase.Double(dr["NMARGROSSTURNOVER"]) : 0.0) ,
                            NMARSUBBROKERAGE = (dr.Table.Columns.Contains("NMARSUBBROKERAGE") ? bllBase.Double(dr["NMARSUBBROKERAGE"]) : 0.0) ,
                            NMARINCLAMOUNT = (dr.Table.Columns.Contains("NMARINCLAMOUNT") ? bllBase.Double(dr["NMARINCLAMOUNT"]) : 0.0) ,
                            NMARNETBROKERAGE = (dr.Table.Columns.Contains("NMARNETBROKERAGE") ? bllBase.Double(dr["NMARNETBROKERAGE"]) : 0.0) ,
                            NMARPERCENTAGE = (dr.Table.Columns.Contains("NMARPERCENTAGE") ? bllBase.Double(dr["NMARPERCENTAGE"]) : 0.0) ,
                            NMARNETPERCENTAGE = (dr.Table.Columns.Contains("NMARNETPERCENTAGE") ? bllBase.Double(dr["NMARNETPERCENTAGE"]) : 0.0) ,
                            NGROSSTURNOVER = (dr.Table.Columns.Contains("NGROSSTURNOVER") ? bllBase.Double(dr["NGROSSTURNOVER"]) : 0.0) ,
                            NGROSSBROK = (dr.Table.Columns.Contains("NGROSSBROK") ? bllBase.Double(dr["NGROSSBROK"]) : 0.0) ,
                            NSUBBROKERAGE = (dr.Table.Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(dr["NSUBBROKERAGE"]) : 0.0) ,
                            NINCLAMOUNT = (dr.Table.Columns.Contains("NINCLAMOUNT") ? bllBase.Double(dr["NINCLAMOUNT"]) : 0.0) ,
                            NNETBROKERAGE = (dr.Table.Columns.Contains("NNETBROKERAGE") ? bllBase.Double(dr["NNETBROKERAGE"]) : 0.0) ,
                            NPERCENTAGE = (dr.Table.Columns.Contains("NPERCENTAGE") ? bllBase.Double(dr["NPERCENTAGE"]) : 0.0) ,
                            NNETPERCENTAGE = (dr.Table.Columns.Contains("NNETPERCENTAGE") ? bllBase.Double(dr["NNETPERCENTAGE"]) : 0.0)
                        }).ToList();
                        // Only RowId and the monthly and total figures are assigned for summary
                        // rows; rowClass, names and balance fields are not set here.
                        break;
                    }
                // Family mode: rows carry a client name and balance figures, with no scrip or
                // party identifiers.
                case "FAMILY":
                    // Records the full query text through UtilityMod.writeError before the query
                    // runs. This happens only in this branch, and the logged text is exactly what
                    // getData receives.
                    UtilityMod.writeError("Cred dal : strQuery : " + queryCondition,"c");
                    // The result must contain every column named in the mapping below, with
                    // matching types.
                    dataTable = daCrossMonth.getData(queryCondition, dbName);
                    // Unlike the summary mapping, DataRow.Field is used directly. A missing column
                    // throws ArgumentException, and a column whose stored type differs from the
                    // requested one throws InvalidCastException, because Field unboxes rather than
                    // converts. DBNull becomes null, which the ?? operators turn into 0.0 for the
                    // numeric fields, e.g. a NULL NOPENBAL reads as 0.0.
                    list = (from dr in dataTable.AsEnumerable()
                            select new Model.getFamilyCrossMonth
                            {
                                // rowClass and NL_CLNAME stay null when the database value is
                                // NULL, since no default is substituted for strings.
                                rowClass = dr.Field<string>("rowClass"),
                                NL_CLNAME = dr.Field<string>("NL_CLNAME"),

                                NBALCHG = dr.Field<double?>("NBALCHG") ?? 0.0,

                                NCRDAMT = dr.Field<double?>("NCRDAMT") ?? 0.0,

                                NCRDVATAMT= dr.Field<double?>("NCRDVATAMT") ?? 0.0,

                                NDEBAMT= dr.Field<double?>("NDEBAMT") ?? 0.0,

                                NDEBVATAMT= dr.Field<double?>("NDEBVATAMT") ?? 0.0,

                                NOPENBAL= dr.Field<double?>("NOPENBAL") ?? 0.0
                            }).ToList();
                    // Family rows end up with rowClass, the client name and the six balance
                    // figures only.
                    break;
                // Client mode: the family balance set plus scrip, party and sub-status columns.
                case "CLIENT":
                    // Same query call with dbName as the other branches, but without the logging
                    // done in family mode.
                    dataTable = daCrossMonth.getData(queryCondition, dbName);
                    // The same strict Field reads apply: every listed column must be present and
                    // of the exact type requested.
                    list = (from dr in dataTable.AsEnumerable()
                            select new Model.getFamilyCrossMonth
                            {
                                // NCRSUBSTA must come back as a 16-bit integer column, since a
                                // wider integer column fails the unboxing to Int16?. NPARTY_CODE
                                // is read here as a numeric double, while the default mapping
                                // reads the textual PARTY_CODE into a different property.
                                rowClass = dr.Field<string>("rowClass"),
                                SCRIPCODE = dr.Field<string>("SCRIPCODE"),
                                NCRSUBSTA = dr.Field<Int16?>("NCRSUBSTA") ?? 0,
                                NL_CLNAME = dr.Field<string>("NL_CLNAME"),
                                NODCLCD = dr.Field<string>("NODCLCD"),
                                NPARTY_CODE = dr.Field<double?>("NPARTY_CODE") ?? 0.0,
                                NBALCHG = dr.Field<double?>("NBALCHG") ?? 0.0,
                                NCRDAMT = dr.Field<double?>("NCRDAMT") ?? 0.0,
                                NCRDVATAMT = dr.Field<double?>("NCRDVATAMT") ?? 0.0,
                                NDEBAMT = dr.Field<double?>("NDEBAMT") ?? 0.0,
                                NDEBVATAMT = dr.Field<double?>("NDEBVATAMT") ?? 0.0, 
                                NOPENBAL = dr.Field<double?>("NOPENBAL") ?? 0.0 
                            }).ToList();
                    // Client rows carry scrip, party and sub-status identifiers in addition to the
                    // balances.
                    break;
                // Any checkType not matched above, including an empty or null string, lands here.
                default:
                    // The default query is expected to return the widest strict column set of the
                    // three non-summary mappings.
                    dataTable = daCrossMonth.getData(queryCondition, dbName);
                    // Writes the row count to standard output with no separator, e.g.
                    // defaultCase12 for a twelve-row table.
                    Console.WriteLine("defaultCase"+ dataTable.Rows.Count);
                    // Expects every column the client mapping reads except NPARTY_CODE, plus
                    // ROWID, CLIENT_CODE, PARTY_CODE and COMPEXCH. Any of them missing or typed
                    // differently throws, as in the other strict branches.
                    list = (from dr in dataTable.AsEnumerable()
                            select new Model.getFamilyCrossMonth
                            {
                                // ROWID is read from the result set as a double and defaults to
                                // 0.0 on NULL. This is separate from RowId, which only the summary
                                // mapping fills with a local counter.
                                rowClass = dr.Field<string>("rowClass"),
                                ROWID = dr.Field<double?>("ROWID") ?? 0.0,
                                CLIENT_CODE = dr.Field<string>("CLIENT_CODE"),
                                PARTY_CODE = dr.Field<string>("PARTY_CODE"),
                                NODCLCD = dr.Field<string>("NODCLCD"),
                                COMPEXCH = dr.Field<string>("COMPEXCH"),
                                NBALCHG = dr.Field<double?>("NBALCHG") ?? 0.0,
                                NCRDAMT = dr.Field<double?>("NCRDAMT") ?? 0.0,
                                NCRDVATAMT = dr.Field<double?>("NCRDVATAMT") ?? 0.0,
                                NDEBAMT = dr.Field<double?>("NDEBAMT") ?? 0.0,
                                NDEBVATAMT = dr.Field<double?>("NDEBVATAMT") ?? 0.0,
                                NL_CLNAME = dr.Field<string>("NL_CLNAME"),
                                NOPENBAL = dr.Field<double?>("NOPENBAL") ?? 0.0,
                                SCRIPCODE = dr.Field<string>("SCRIPCODE"),
                                NCRSUBSTA = dr.Field<Int16?>("NCRSUBSTA") ?? 0
                            }).ToList();
                    // Default rows get identifiers, exchange, scrip, sub-status and balances, but
                    // none of the monthly summary figures.
                    break;
            }
            // One entry per row in table order; when the query returns no rows, callers receive an
            // empty list rather than null.
            return list;
        }
    }
}
