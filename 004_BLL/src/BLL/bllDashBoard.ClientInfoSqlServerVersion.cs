/*
 * Reads one client's dashboard details from SQL Server: margin allocation, segment activation,
 * several brokerage setups, DP and bank accounts, FATCA data and call records. Each method sends a
 * parameterised text query through SqlHelper.ExecuteDataset, stores the result in the shared
 * dsTrans field, and turns the rows of the first table into model objects with bllBase or
 * BLLConverter. The rows always match an owner code and a client code, and some queries also match
 * a user id. Most methods return a list, or null when no row matches. GetCliBrok first reads the
 * user's SBTYPE to choose where its rows come from.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// Builds every query parameter in this part. A null value becomes an empty string. ADO.NET
        /// does not send a SqlParameter whose Value is null, so the text command would fail with a
        /// parameter-not-supplied error. With the empty string the WHERE clause compares against ''
        /// instead, so a null clientCode matches only rows whose code is empty. The (string,
        /// object) constructor infers the SQL type from the .NET string, so the value is sent as
        /// NVarChar.
        /// </summary>
        private static SqlParameter TextParam(string name, string value)
        {
            return new SqlParameter(name, value ?? string.Empty);
        }

        /// <summary>
        /// Returns the margin allocation rows for one client as modDashCliExtra, matched on owner
        /// code and client code. Every column goes through bllBase.String, including the
        /// percentage, minimum and maximum. Callers get text and must parse it before doing
        /// arithmetic.
        /// </summary>
        public List<modDashCliExtra> GetCliMargin(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // Each alias is a '~'-separated label. The projection reads columns by the name in the
            // second field, as lstCliIvr shows where CSENDINGTIME is read back as CALLDATE. If no
            // column name matches exactly, DataTable column lookup falls back to a
            // case-insensitive match, so "CCLIENTCODE" finds CClientCode. Renaming the middle
            // field of an alias means changing the matching lookup. Every call overwrites dsTrans,
            // so afterwards it holds the last query run.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"SELECT CCLIENTCODE 'COLUMNA~CClientCode~string~40', 
                                                                        CEXCHANGE 'COLUMNA~CExchange~string~40', 
                                                                        CSEGMENT 'COLUMNA~CSegment~string~40', 
                                                                        CDESCRIPTION 'COLUMNA~CDescription~string~150', 
                                                                        NPERCENTAGE 'COLUMNA~NPercentage~string~25', 
                                                                        NMINIMUM 'COLUMNA~NMinimum~string~25', 
                                                                        NMAXIMUM 'COLUMNA~NMaximum~string~25' FROM MARGINALLOCATION 
                                                                        WHERE OOWNCODE=@OwnCode AND CCLIENTCODE=@ClientCode",
                                                                        TextParam("@OwnCode", logInBackOffice), TextParam("@ClientCode", clientCode));

            DataTable dt = new DataTable();
            // The query has a single SELECT, so the dataset has one table and only index 0 is
            // read.
            dt = dsTrans.Tables[0];
            // The LINQ query is deferred. Any() below builds only the first object, and ToList()
            // then runs the projection again from the start. This means the first row is converted
            // twice.
            var linqRes = (from DataRow d in dt.Rows
                           select new modDashCliExtra
                           {
                               // bllBase.String is called with the same true flag for every column
                               // in this part, so all fields get the same string conversion.
                               CCLIENTCODE = bllBase.String(d["CCLIENTCODE"], true),
                               CEXCHANGE = bllBase.String(d["CEXCHANGE"], true),
                               CSEGMENT = bllBase.String(d["CSEGMENT"], true),
                               CDESCRIPTION = bllBase.String(d["CDESCRIPTION"], true),
                               NPERCENTAGE = bllBase.String(d["NPERCENTAGE"], true),
                               NMINIMUM = bllBase.String(d["NMINIMUM"], true),
                               NMAXIMUM = bllBase.String(d["NMAXIMUM"], true)
                           });
            // No matching rows gives null rather than an empty list. A caller must test for null
            // before counting or looping.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the activation state of each exchange segment for the client, read from
        /// CWISE_CLIENTGROUPINFO. There the client code is compared with CPROFILECODE rather than a
        /// client-code column.
        /// </summary>
        public List<modDashCliSeg> GetCliActDect(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // The agreement and closure dates are typed DateTime in their aliases. The projection
            // still turns them into text through bllBase.String, so their format depends on that
            // helper.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"SELECT CEXCHANGE 'COLUMNA~CExchange~string~40', 
                                                                        CSEGMENT 'COLUMNA~CSegment~string~80', 
                                                                        CACTIVATION 'COLUMNA~CActivation~string~15',
                                                                        DAGREEMENTDATE 'COLUMNA~DAgreementDate~DateTime',
                                                                        DCLOSUREDATE 'COLUMNA~DClosureDate~DateTime',
                                                                        CREASONFORACTDEACT 'COLUMNA~CReasonForActDeact~string~250' FROM CWISE_CLIENTGROUPINFO 
                                                                        WHERE OOWNCODE=@OwnCode AND CPROFILECODE=@ClientCode",
                                                                        TextParam("@OwnCode", logInBackOffice), TextParam("@ClientCode", clientCode));

            DataTable dt = new DataTable();
            dt = dsTrans.Tables[0];
            // Each row becomes one modDashCliSeg, in the order the server returns. The query has
            // no ORDER BY, so that order is not guaranteed.
            var linqRes = (from DataRow d in dt.Rows
                           select new modDashCliSeg
                           {
                               CEXCHANGE = bllBase.String(d["CEXCHANGE"], true),
                               CSEGMENT = bllBase.String(d["CSEGMENT"], true),
                               CACTIVATION = bllBase.String(d["CACTIVATION"], true),
                               DAGREEMENTDATE = bllBase.String(d["DAGREEMENTDATE"], true),
                               DCLOSUREDATE = bllBase.String(d["DCLOSUREDATE"], true),
                               CREASONFORACTDEACT = bllBase.String(d["CREASONFORACTDEACT"], true)
                           });
            // An empty result returns null, as in GetCliMargin.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the client's brokerage settings as a DataTable from one of two sources, chosen
        /// by the user's SBTYPE. When SBTYPE is "1" it queries tbl_brokerage; any other value maps
        /// the rows currently held in dathout. The two paths handle an empty result differently.
        /// The tbl_brokerage path returns the table even with zero rows, while the other path
        /// returns null.
        /// </summary>
        public DataTable GetCliBrok(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // ExecuteScalar returns the first column of the first row, or null when no Cwiseusers
            // row matches the owner and user. Convert.ToString turns both null and DBNull into an
            // empty string, so the next check treats a missing user and a NULL SBTYPE the same
            // way.
            var dtb = SqlHelper.ExecuteScalar(connection, CommandType.Text, "select SBTYPE from Cwiseusers where OOWNCODE=@OwnCode AND CUSERID=@UserId",
                TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode));
            if (Convert.ToString(dtb) == string.Empty)
            {
                // Defaulting to "1" sends unknown users to the query path. For example, SBTYPE
                // NULL becomes "", then "1", so tbl_brokerage is queried.
                dtb = "1";
            }
            // The comparison is on text. A numeric SBTYPE of 1 converts to "1" and matches, but
            // any value whose string form differs, such as "1.0" or " 1", takes the mapping
            // branch.
            if (Convert.ToString(dtb) == "1")
            {
                // Rows are matched on owner, user and the client's CPARTYCODE. The numeric aliases
                // carry decimal settings that this method does not read, because it returns the
                // table without converting anything.
                dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select OOWNCODE 'COLUMNA~OOWNCODE~string~40~Warning~Warning', 
                                                                                CEXCHANGE 'COLUMNA~CEXCHANGE~string~400~Warning~Warning',
                                                                                NJOBBPERCENT 'COLUMNA~NJOBBPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                                NJOBBMIN 'COLUMNA~NJOBBMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NDELPERCENT 'COLUMNA~NDELPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                                NDELMIN 'COLUMNA~NDELMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NFUTPERCENT 'COLUMNA~NFUTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                                NFUTMIN 'COLUMNA~NFUTMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NOPTPERCENT 'COLUMNA~NOPTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                                NOPTMIN 'COLUMNA~NOPTMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NCURFUTPERCENT 'COLUMNA~NCURFUTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                                NCURFUTMIN 'COLUMNA~NCURFUTMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NCUROPTPERCENT 'COLUMNA~NCUROPTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                                NCUROPTMIN 'COLUMNA~NCUROPTMIN~decimal(13.4)~~DecLimitNeg',
                                                                                ONESIDE 'COLUMNA~ONESIDE~string~40~Warning~Warning', 
                                                                                DELIVERY 'COLUMNA~DELIVERY~string~40~Warning~Warning',
                                                                                NLOTBROK 'COLUMNA~NLOTBROK~decimal(13.4)~~DecLimitNeg', 
                                                                                NFARLOTBROK 'COLUMNA~NFARLOTBROK~decimal(13.4)~~DecLimitNeg' FROM tbl_brokerage
                                                                                WHERE OOWNCODE=@OwnCode AND CUSERID=@UserId
                                                                                AND CPARTYCODE=@ClientCode",
                                                                                TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode), TextParam("@ClientCode", clientCode));
                // The first table is returned as the dataset holds it, with columns named from the
                // aliases. This return is not null even when no row matches.
                return dsTrans.Tables[0];
            }
            else
            {
                // This branch runs no query of its own. It projects the rows dathout holds at the
                // moment of the call, so its result is whatever that field contains then.
                var linqRes = (from DataRow d in dathout.Rows
                               select new modDashClibrok
                               {
                                   // The rates and minimums go through bllBase.Double, which takes
                                   // the cell value. The two lot values go through
                                   // BLLConverter.GetDouble, which takes the row and the column
                                   // name.
                                   OOWNCODE = bllBase.String(d["OOWNCODE"], true),
                                   CEXCHANGE = bllBase.String(d["CEXCHANGE"], true),
                                   NJOBBPERCENT = bllBase.Double(d["NJOBBPERCENT"]),
                                   NJOBBMIN = bllBase.Double(d["NJOBBMIN"]),
                                   NDELPERCENT = bllBase.Double(d["NDELPERCENT"]),
                                   NDELMIN = bllBase.Double(d["NDELMIN"]),
                                   NFUTPERCENT = bllBase.Double(d["NFUTPERCENT"]),
                                   NFUTMIN = bllBase.Double(d["NFUTMIN"]),
                                   NOPTPERCENT = bllBase.Double(d["NOPTPERCENT"]),
                                   NOPTMIN = bllBase.Double(d["NOPTMIN"]),
                                   NCURFUTPERCENT = bllBase.Double(d["NCURFUTPERCENT"]),
                                   NCURFUTMIN = bllBase.Double(d["NCURFUTMIN"]),
                                   NCUROPTPERCENT = bllBase.Double(d["NCUROPTPERCENT"]),
                                   NCUROPTMIN = bllBase.Double(d["NCUROPTMIN"]),
                                   ONESIDE = bllBase.String(d["ONESIDE"], true),
                                   DELIVERY = bllBase.String(d["DELIVERY"], true),
                                   nlotbrok = BLLConverter.GetDouble(d, "NLOTBROK"),
                                   nfarlotbrok = BLLConverter.GetDouble(d, "NFARLOTBROK"),
                               });
                if (linqRes.Any() == true)
                {
                    // The mapped objects are turned back into a DataTable, so both branches return
                    // the same type.
                    return linqRes.ToDataTable();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns scrip-wise brokerage for the client from tbl_scripwisebrok, one lstCliConsBrok
        /// per row. Each row has the same percentage and minimum pairs as GetCliBrok, plus the NCOM
        /// pairs and the scrip code and name. Rows match on owner, user and CPARTYCODE.
        /// </summary>
        public List<lstCliConsBrok> lstCliConsBrok(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // The CSCRIPCODE and CSCRIPNAME columns each carry their own label in the alias text.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select OOWNCODE 'COLUMNA~OOWNCODE~string~40~Warning~Warning', 
                                                                            CEXCHANGE 'COLUMNA~CEXCHANGE~string~400~Warning~Warning', 
                                                                            CSCRIPCODE 'COLUMNA~CSCRIPCODE~string~200', 
                                                                            CSCRIPNAME 'COLUMNA~CSCRIPNAME~string~200', 
                                                                            NJOBBPERCENT 'COLUMNA~NJOBBPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NJOBBMIN 'COLUMNA~NJOBBMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NDELPERCENT 'COLUMNA~NDELPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NDELMIN 'COLUMNA~NDELMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NFUTPERCENT 'COLUMNA~NFUTPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NFUTMIN 'COLUMNA~NFUTMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NOPTPERCENT 'COLUMNA~NOPTPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NOPTMIN 'COLUMNA~NOPTMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NCURFUTPERCENT 'COLUMNA~NCURFUTPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NCURFUTMIN 'COLUMNA~NCURFUTMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NCUROPTPERCENT 'COLUMNA~NCUROPTPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                            NCUROPTMIN 'COLUMNA~NCUROPTMIN~decimal(13.4)~~DecLimitNeg',
                                                                            NCOMFUTPERCENT 'COLUMNA~NCOMFUTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                            NCOMFUTMIN 'COLUMNA~NCOMFUTMIN~decimal(13.4)~~DecLimitNeg',
                                                                            NCOMOPTPERCENT 'COLUMNA~NCOMOPTPERCENT~decimal(14.2)~~DecLimitNeg',
                                                                            NCOMOPTMIN 'COLUMNA~NCOMOPTMIN~decimal(13.4)~~DecLimitNeg',
                                                                            ONESIDE 'COLUMNA~ONESIDE~string~40~Warning~Warning', 
                                                                            DELIVERY 'COLUMNA~DELIVERY~string~40~Warning~Warning', 
                                                                            NLOTBROK 'COLUMNA~NLOTBROK~decimal(13.4)~~DecLimitNeg', 
                                                                            NFARLOTBROK 'COLUMNA~NFARLOTBROK~decimal(13.4)~~DecLimitNeg' FROM tbl_scripwisebrok
                                                                            WHERE OOWNCODE=@OwnCode AND CUSERID=@UserId AND CPARTYCODE=@ClientCode",
                                                                            TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode), TextParam("@ClientCode", clientCode));

            // The projection reads dsTrans.Tables[0] directly, without a DataTable copy. Every
            // field goes through BLLConverter by row and column name, with strings for the code,
            // text and flag columns and doubles for the numeric ones.
            var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                           select new lstCliConsBrok
                           {
                               OOWNCODE = BLLConverter.GetString(d, "OOWNCODE"),
                               CEXCHANGE = BLLConverter.GetString(d, "CEXCHANGE"),
                               CSCRIPCODE = BLLConverter.GetString(d, "CSCRIPCODE"),
                               CSCRIPNAME = BLLConverter.GetString(d, "CSCRIPNAME"),
                               NJOBBPERCENT = BLLConverter.GetDouble(d, "NJOBBPERCENT"),
                               NJOBBMIN = BLLConverter.GetDouble(d, "NJOBBMIN"),
                               NDELPERCENT = BLLConverter.GetDouble(d, "NDELPERCENT"),
                               NDELMIN = BLLConverter.GetDouble(d, "NDELMIN"),
                               NFUTPERCENT = BLLConverter.GetDouble(d, "NFUTPERCENT"),
                               NFUTMIN = BLLConverter.GetDouble(d, "NFUTMIN"),
                               NOPTPERCENT = BLLConverter.GetDouble(d, "NOPTPERCENT"),
                               NOPTMIN = BLLConverter.GetDouble(d, "NOPTMIN"),
                               NCURFUTPERCENT = BLLConverter.GetDouble(d, "NCURFUTPERCENT"),
                               NCURFUTMIN = BLLConverter.GetDouble(d, "NCURFUTMIN"),
                               NCUROPTPERCENT = BLLConverter.GetDouble(d, "NCUROPTPERCENT"),
                               NCUROPTMIN = BLLConverter.GetDouble(d, "NCUROPTMIN"), 
                               NCOMFUTPERCENT = BLLConverter.GetDouble(d, "NCOMFUTPERCENT"),
                               NCOMFUTMIN = BLLConverter.GetDouble(d, "NCOMFUTMIN"),
                               NCOMOPTPERCENT = BLLConverter.GetDouble(d, "NCOMOPTPERCENT"),
                               NCOMOPTMIN = BLLConverter.GetDouble(d, "NCOMOPTMIN"),
                               ONESIDE = BLLConverter.GetString(d, "ONESIDE"),
                               DELIVERY = BLLConverter.GetString(d, "DELIVERY"),
                               nlotbrok = BLLConverter.GetDouble(d, "NLOTBROK"),
                               nfarlotbrok = BLLConverter.GetDouble(d, "NFARLOTBROK"),
                           });
            // An empty result returns null. Because the query is deferred, Any() and ToList() each
            // start over from the first row.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns brokerage per book type from tbl_brokeragebook for the owner, user and client.
        /// Each row holds only the book type, the jobbing percentage and minimum, and the two lot
        /// values.
        /// </summary>
        public List<lstCliBrokBook> lstCliBrokBook(string logInBackOffice, string logInUserCode, string clientCode)
        {
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select OOWNCODE 'COLUMNA~OOWNCODE~string~40~Warning~Warning', 
                                                                                CEXCHANGE 'COLUMNA~CEXCHANGE~string~400~Warning~Warning', 
                                                                                CBOOKTYPE 'COLUMNA~CBOOKTYPE~string~400~Warning~Warning', 
                                                                                NJOBBPERCENT 'COLUMNA~NJOBBPERCENT~decimal(14.2)~~DecLimitNeg', 
                                                                                NJOBBMIN 'COLUMNA~NJOBBMIN~decimal(13.4)~~DecLimitNeg',
                                                                                NLOTBROK 'COLUMNA~NLOTBROK~decimal(13.4)~~DecLimitNeg', 
                                                                                NFARLOTBROK 'COLUMNA~NFARLOTBROK~decimal(13.4)~~DecLimitNeg' FROM tbl_brokeragebook 
                                                                                WHERE OOWNCODE=@OwnCode AND CUSERID=@UserId AND CPARTYCODE=@ClientCode",
                                                                                TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode), TextParam("@ClientCode", clientCode));

            // Each row becomes one lstCliBrokBook, built through BLLConverter from the alias-named
            // columns. Since there is no ORDER BY, the list order is whatever the server returns.
            var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                           select new lstCliBrokBook
                           {
                               OOWNCODE = BLLConverter.GetString(d, "OOWNCODE"),
                               CEXCHANGE = BLLConverter.GetString(d, "CEXCHANGE"),
                               CBOOKTYPE = BLLConverter.GetString(d, "CBOOKTYPE"),
                               NJOBBPERCENT = BLLConverter.GetDouble(d, "NJOBBPERCENT"),
                               NJOBBMIN = BLLConverter.GetDouble(d, "NJOBBMIN"),
                               nlotbrok = BLLConverter.GetDouble(d, "NLOTBROK"),
                               nfarlotbrok = BLLConverter.GetDouble(d, "NFARLOTBROK"),
                           });
            // No rows gives null, not an empty list.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the rows of tbl_scripwisebrokrange for the client, each with NSTARTRS and NENDRS
        /// bounds and several rates. The query has no ORDER BY, so a caller that needs the rows
        /// ordered by bound must sort them.
        /// </summary>
        public List<lstCliScripBrok> lstCliScripBrok(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // The alias of CSCRIPCODE carries its own label, as in lstCliConsBrok.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select CSCRIPCODE 'COLUMNA~CSCRIPCODE~string~200', 
                                                                            CSCRIPNAME 'COLUMNA~CSCRIPNAME~string~200', 
                                                                            NSTARTRS 'COLUMNA~NSTARTRS~decimal(13.4)~~DecLimitNeg', 
                                                                            NENDRS 'COLUMNA~NENDRS~decimal(13.4)~~DecLimitNeg', 
                                                                            NBROKRATE 'COLUMNA~NBROKRATE~decimal(13.4)~~DecLimitNeg', 
                                                                            CBROKRS 'COLUMNA~CBROKRS~string~3', 
                                                                            NDAYSQRATE 'COLUMNA~NDAYSQRATE~decimal(13.4)~~DecLimitNeg', 
                                                                            CDAYBROKRS 'COLUMNA~CDAYBROKRS~string~3', 
                                                                            NBROKMIN 'COLUMNA~NBROKMIN~decimal(13.4)~~DecLimitNeg', 
                                                                            NSQOFFRATE 'COLUMNA~NSQOFFRATE~decimal(13.4)~~DecLimitNeg', 
                                                                            CSQBROKRS 'COLUMNA~CSQBROKRS~string~3', 
                                                                            NOPENPOSRATE 'COLUMNA~NOPENPOSRATE~decimal(13.4)~~DecLimitNeg', 
                                                                            COPENBROKRS 'COLUMNA~COPENBROKRS~string~3' FROM tbl_scripwisebrokrange 
                                                                            WHERE OOWNCODE=@OwnCode AND CUSERID=@UserId AND CPARTYCODE=@ClientCode",
                                                                            TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode), TextParam("@ClientCode", clientCode));

            // The N columns are mapped as doubles and the three-character C columns as strings,
            // following the types written in the aliases.
            var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                           select new lstCliScripBrok
                           {
                               CSCRIPCODE = BLLConverter.GetString(d, "CSCRIPCODE"),
                               CSCRIPNAME = BLLConverter.GetString(d, "CSCRIPNAME"),
                               NSTARTRS = BLLConverter.GetDouble(d, "NSTARTRS"),
                               NENDRS = BLLConverter.GetDouble(d, "NENDRS"),
                               NBROKRATE = BLLConverter.GetDouble(d, "NBROKRATE"),
                               CBROKRS = BLLConverter.GetString(d, "CBROKRS"),
                               NDAYSQRATE = BLLConverter.GetDouble(d, "NDAYSQRATE"),
                               CDAYBROKRS = BLLConverter.GetString(d, "CDAYBROKRS"),
                               NBROKMIN = BLLConverter.GetDouble(d, "NBROKMIN"),
                               NSQOFFRATE = BLLConverter.GetDouble(d, "NSQOFFRATE"),
                               CSQBROKRS = BLLConverter.GetString(d, "CSQBROKRS"),
                               NOPENPOSRATE = BLLConverter.GetDouble(d, "NOPENPOSRATE"),
                               COPENBROKRS = BLLConverter.GetString(d, "COPENBROKRS"),
                           });
            // An empty result returns null.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the client's depository entries from tbl_ClientDPInfo, matched on owner, user
        /// and CPARTYCODE. The code and ID are kept as text, as are the short flag columns.
        /// </summary>
        public List<modDashclDp> lstCliDp(string logInBackOffice, string logInUserCode, string clientCode)
        {
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select CDPCODE 'COLUMNA~CDPCODE~string~100', 
                                                                                CDPID 'COLUMNA~CDPID~string~300', 
                                                                                CPOWEROFATTORNEY 'COLUMNA~CPOWEROFATTORNEY~string~3', 
                                                                                CLDDEFAULT 'COLUMNA~CLDDEFAULT~string~3', 
                                                                                CFIRMBENIFICIARY 'COLUMNA~CFIRMBENIFICIARY~string~3', 
                                                                                CRESTRICTOUTGOING 'COLUMNA~CRESTRICTOUTGOING~string~3' 
                                                                                FROM tbl_ClientDPInfo WHERE OOWNCODE=@OwnCode AND CUSERID=@UserId AND CPARTYCODE=@ClientCode",
                                                                                TextParam("@OwnCode", logInBackOffice), TextParam("@UserId", logInUserCode), TextParam("@ClientCode", clientCode));

            // Every field is read through bllBase.String with the cell value, rather than through
            // BLLConverter as in the brokerage methods.
            var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                           select new modDashclDp
                           {
                               CDPCODE = bllBase.String(d["CDPCODE"], true),
                               CDPID = bllBase.String(d["CDPID"], true),
                               CPOWEROFATTORNEY = bllBase.String(d["CPOWEROFATTORNEY"], true),
                               CLDDEFAULT = bllBase.String(d["CLDDEFAULT"], true),
                               CFIRMBENIFICIARY = bllBase.String(d["CFIRMBENIFICIARY"], true),
                               CRESTRICTOUTGOING = bllBase.String(d["CRESTRICTOUTGOING"], true),
                           });
            // No DP rows gives null.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the client's bank accounts from dbo.CWISE_CLIENTMASTSUB, matched on owner code
        /// and CPROFILECODE. Unlike the DP and brokerage queries, there is no user filter, so every
        /// bank row of that client under the owner code is returned.
        /// </summary>
        public List<modDashClBnk> lstClBank(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // Account number, IFSC, MICR and cheque-print fields are all returned as strings. Any
            // leading zeros in the stored values stay as they are.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select CBANKCODE 'COLUMNA~CBANKCODE~string~20', 
                                                                                CBANKNAME 'COLUMNA~CBANKNAME~string~200', 
                                                                                CACCOUNTNUMBER 'COLUMNA~CACCOUNTNUMBER~string~20', 
                                                                                CBANKACCOUNTTYPE 'COLUMNA~CBANKACCOUNTTYPE~string~3', 
                                                                                CIFSICODE 'COLUMNA~CIFSICODE~string~200', 
                                                                                CDEFAULT 'COLUMNA~CDEFAULT~string~3', 
                                                                                CPOWEROFATTORNEY 'COLUMNA~CPOWEROFATTORNEY~string~3', 
                                                                                CNACHNO 'COLUMNA~CNACHNO~string~200', 
                                                                                CMICRBANKCODE 'COLUMNA~CMICRBANKCODE~string~200', 
                                                                                CCHEQUEPRINTNAME 'COLUMNA~CCHEQUEPRINTNAME~string~200'
                                                                                FROM dbo.CWISE_CLIENTMASTSUB
                                                                                WHERE OOWNCODE=@OwnCode and CPROFILECODE=@ClientCode",
                                                                                TextParam("@OwnCode", logInBackOffice), TextParam("@ClientCode", clientCode));

            // One modDashClBnk per row, in server order, each field converted through
            // bllBase.String.
            var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                           select new modDashClBnk
                           {
                               CBANKCODE = bllBase.String(d["CBANKCODE"], true),
                               CBANKNAME = bllBase.String(d["CBANKNAME"], true),
                               CACCOUNTNUMBER = bllBase.String(d["CACCOUNTNUMBER"], true),
                               CBANKACCOUNTTYPE = bllBase.String(d["CBANKACCOUNTTYPE"], true),
                               CIFSICODE = bllBase.String(d["CIFSICODE"], true),
                               CDEFAULT = bllBase.String(d["CDEFAULT"], true),
                               CPOWEROFATTORNEY = bllBase.String(d["CPOWEROFATTORNEY"], true),
                               CNACHNO = bllBase.String(d["CNACHNO"], true),
                               CMICRBANKCODE = bllBase.String(d["CMICRBANKCODE"], true),
                               CCHEQUEPRINTNAME = bllBase.String(d["CCHEQUEPRINTNAME"], true),
                           });
            // No bank rows gives null.
            if (linqRes.Any() == true)
            {
                return linqRes.ToList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the client's FATCA records from dbo.CWISE_FATCA, one modDashfatca per row.
        /// </summary>
        public List<modDashfatca> lstCliFatca(string logInBackOffice, string logInUserCode, string clientCode)
        {
                // COALESCE(CISHOLD, '0') = '0' keeps rows whose CISHOLD is NULL or '0' and drops
                // every other value. Without COALESCE, a NULL would compare as unknown and the row
                // would be lost. CONVERT style 0 turns the date of birth into SQL Server's default
                // text form, month abbreviation, day, year and time with AM or PM. ORDER BY ODOCID
                // fixes the list order.
                dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"SELECT CCLIENTCODE 'COLUMNA~CCLIENTCODE~string~100', 
                                                            PAN 'COLUMNA~PAN~string~300', 
                                                            CONVERT(NVARCHAR, DDATEOFBIRTH, 0) 'COLUMNA~DDATEOFBIRTH~string~300', 
                                                            CTAXSTATUS 'COLUMNA~CTAXSTATUS~string~300', 
                                                            CCOUNTRYOFBIRTH 'COLUMNA~CCOUNTRYOFBIRTH~string~300', 
                                                            CIDTYPE1 'COLUMNA~CIDTYPE1~string~300', 
                                                            CIDTYPE2 'COLUMNA~CIDTYPE2~string~300',
                                                            CIDTYPE3 'COLUMNA~CIDTYPE3~string~300',
                                                            CIDTYPE4 'COLUMNA~CIDTYPE4~string~300',
                                                            CTAXPAYIDNUMBER1 'COLUMNA~CTAXPAYIDNUMBER1~string~300',
                                                            CTAXPAYIDNUMBER2 'COLUMNA~CTAXPAYIDNUMBER2~string~300',
                                                            CTAXPAYIDNUMBER3 'COLUMNA~CTAXPAYIDNUMBER3~string~300',
                                                            CTAXPAYIDNUMBER4 'COLUMNA~CTAXPAYIDNUMBER4~string~300',
                                                            CSOURCEOFWEALTH 'COLUMNA~CSOURCEOFWEALTH~string~300', 
                                                            CFHCKYCRESPONSEREFNO 'COLUMNA~CFHCKYCRESPONSEREFNO~string~300', 
                                                            CINVESTORNAME 'COLUMNA~CINVESTORNAME~string~300', 
                                                            CFATHERHUSBANDNAME 'COLUMNA~CFATHERHUSBANDNAME~string~300',
                                                            CADDRESSTYPE 'COLUMNA~CADDRESSTYPE~string~300',
                                                            CPLACEOFBIRTH 'COLUMNA~CPLACEOFBIRTH~string~300',
                                                            CTAXRESIDENCE1 'COLUMNA~CTAXRESIDENCE1~string~300',
                                                            CPEPFLAG 'COLUMNA~CPEPFLAG~string~300',
                                                            CANNUALINCOME 'COLUMNA~CANNUALINCOME~string~300',
                                                            COCCUPATION 'COLUMNA~COCCUPATION~string~300' FROM dbo.CWISE_FATCA WHERE COALESCE(CISHOLD, '0') = '0'
                                                            AND OOWNCODE = @OwnCode AND CCLIENTCODE = @ClientCode 
                                                            ORDER BY ODOCID",
                                                            TextParam("@OwnCode", logInBackOffice), TextParam("@ClientCode", clientCode));

                // The projection reads the first table of the dataset just filled, one object per
                // row.
                var linqRes = (from DataRow d in dsTrans.Tables[0].Rows
                               select new modDashfatca
                               {
                // DDATEOFBIRTH arrives as the text produced by CONVERT, not as a DateTime.
                // BLLConverter.GetDateString therefore works on that string, and the other fields
                // go through bllBase.String.
                CCLIENTCODE = bllBase.String(d["CCLIENTCODE"], true),
                PAN = bllBase.String(d["PAN"], true),
                DDATEOFBIRTH = BLLConverter.GetDateString(d, "DDATEOFBIRTH"),
                CTAXSTATUS = bllBase.String(d["CTAXSTATUS"], true),
                CCOUNTRYOFBIRTH = bllBase.String(d["CCOUNTRYOFBIRTH"], true),
                CIDTYPE1 = bllBase.String(d["CIDTYPE1"], true),
                CIDTYPE2 = bllBase.String(d["CIDTYPE2"], true),
                CIDTYPE3 = bllBase.String(d["CIDTYPE3"], true),
                CIDTYPE4 = bllBase.String(d["CIDTYPE4"], true),
                CTAXPAYIDNUMBER1 = bllBase.String(d["CTAXPAYIDNUMBER1"], true),
                CTAXPAYIDNUMBER2 = bllBase.String(d["CTAXPAYIDNUMBER2"], true),
                CTAXPAYIDNUMBER3 = bllBase.String(d["CTAXPAYIDNUMBER3"], true),
                CTAXPAYIDNUMBER4 = bllBase.String(d["CTAXPAYIDNUMBER4"], true),
                CSOURCEOFWEALTH = bllBase.String(d["CSOURCEOFWEALTH"], true),
			    CFHCKYCRESPONSEREFNO = bllBase.String(d["CFHCKYCRESPONSEREFNO"], true),
                CINVESTORNAME = bllBase.String(d["CINVESTORNAME"], true),
                CFATHERHUSBANDNAME = bllBase.String(d["CFATHERHUSBANDNAME"], true),
                CADDRESSTYPE = bllBase.String(d["CADDRESSTYPE"], true),
                CPLACEOFBIRTH = bllBase.String(d["CPLACEOFBIRTH"], true),
                CTAXRESIDENCE1 = bllBase.String(d["CTAXRESIDENCE1"], true),
                CPEPFLAG = bllBase.String(d["CPEPFLAG"], true),
                CANNUALINCOME = bllBase.String(d["CANNUALINCOME"], true),
                COCCUPATION = bllBase.String(d["COCCUPATION"], true)
			});
            // No FATCA rows gives null.
            if (linqRes.Any() == true)
                {
                    return linqRes.ToList();
                }
                else
                {
                    return null;
                }
        }

        /// <summary>
        /// Returns the client's call records from VW_CALLDETAILS as modDashIvr, newest first. The
        /// rows are first copied into a typed intermediate table and then projected.
        /// </summary>
        public List<modDashIvr> lstCliIvr(string logInBackOffice, string logInUserCode, string clientCode)
        {
            // ORDER BY CSENDINGTIME DESC puts the latest call first, and that order survives the
            // copy and projection below. The aliases rename the source columns, for example
            // CSENDINGTIME to CALLDATE and CPARTYCODE to ClientCode, and the reads below use those
            // alias names.
            dsTrans = SqlHelper.ExecuteDataset(connection, CommandType.Text, @"select  CSENDINGTIME 'COLUMNA~CALLDATE~DateTime', 
                                                            CPARTYCODE 'COLUMNA~ClientCode~string~300', 
                                                            CPARTYNAME 'COLUMNA~ClientName~string~300', 
                                                            CBACKOFFICE 'COLUMNA~Cbackoffice~string~300', 
                                                            CALLDESC 'COLUMNA~Description~string~300', 
                                                            CSTARTTIME 'COLUMNA~StartTime~string~300', 
                                                            CALLERID 'COLUMNA~CallingNumber~string~300' 
                                                            FROM VW_CALLDETAILS WHERE OOWNCODE = @OwnCode 
                                                            AND CPARTYCODE = @ClientCode ORDER BY CSENDINGTIME DESC",
                                                            TextParam("@OwnCode", logInBackOffice), TextParam("@ClientCode", clientCode));
            // A null dataset skips everything and falls through to the null return at the end.
            if (dsTrans != null)
            {
                // The copy and projection run only when at least one call row came back.
                if (dsTrans.Tables[0].Rows.Count > 0)
                {
                    // Only CALLDATE is typed DateTime. Columns.Add with just a name creates a
                    // string column, so the other six hold text.
                    DataTable dtcallIVr = new DataTable();
                    dtcallIVr.Columns.Add("CALLDATE", typeof(DateTime));
                    dtcallIVr.Columns.Add("ClientCode");
                    dtcallIVr.Columns.Add("ClientName");
                    dtcallIVr.Columns.Add("Cbackoffice");
                    dtcallIVr.Columns.Add("Description");
                    dtcallIVr.Columns.Add("StartTime");
                    dtcallIVr.Columns.Add("CallingNumber");

                    // Rows are copied one by one in the order of the source table, which keeps the
                    // newest-first sort.
                    foreach (DataRow dr in dsTrans.Tables[0].Rows)
                    {
                        DataRow drowInsert = dtcallIVr.NewRow();

                        // Convert.ToDateTime throws an InvalidCastException when CALLDATE is
                        // DBNull. Text values are parsed with the current culture, so each source
                        // row must carry a date it can read.
                        drowInsert["CALLDATE"] = Convert.ToDateTime(dr["CALLDATE"]);
                        // Convert.ToString gives an empty string for DBNull, so a missing client
                        // code, name, description, start time or caller number becomes "".
                        drowInsert["ClientCode"] = Convert.ToString(dr["ClientCode"]);
                        drowInsert["ClientName"] = Convert.ToString(dr["ClientName"]);
                        drowInsert["Cbackoffice"] = Convert.ToString(dr["Cbackoffice"]);
                        drowInsert["Description"] = Convert.ToString(dr["Description"]);
                        drowInsert["StartTime"] = Convert.ToString(dr["StartTime"]);
                        drowInsert["CallingNumber"] = Convert.ToString(dr["CallingNumber"]);

                        dtcallIVr.Rows.Add(drowInsert);
                        // AcceptChanges after each add marks every row added so far as Unchanged,
                        // so the table carries no pending changes.
                        dtcallIVr.AcceptChanges();
                    }
                    // The projection reads the typed copy through BLLConverter. GetDateTime
                    // receives a real DateTime column here, not the raw server value.
                    var linqRes = (from DataRow d in dtcallIVr.AsEnumerable()
                                   select new modDashIvr
                                   {
                                       CallDate =   BLLConverter.GetDateTime(d, "CALLDATE"),          
                                       ClientCode = BLLConverter.GetString(d, "ClientCode"),      
                                       ClientName = BLLConverter.GetString(d, "ClientName"),    
                                       Cbackoffice = BLLConverter.GetString(d, "Cbackoffice"),   
                                       Description = BLLConverter.GetString(d, "Description"),   
                                       StartTime = BLLConverter.GetString(d, "StartTime"),    
                                       CallingNumber = BLLConverter.GetString(d, "CallingNumber"),  
                                   });
                    // Since the copy has at least one row here, Any() finds an element and the
                    // list is returned.
                    if (linqRes.Any() == true)
                    {
                        return linqRes.ToList();
                    }
                    else
                    {
                        return null;
                    }
                }                
            }
            // Reached when dsTrans is null or holds no rows, so no calls and no data both return
            // null.
            return null;
        }
    }
}
