/*
 * Loads per-client brokerage report rows from Oracle into DataTables through four methods that run
 * the same guarded sequence on a shared ldclasslibrary object. Each method needs
 * loldclasslibrary.gcConn to be open already and refuses to run in a 32-bit process on a 64-bit
 * OS. It then binds the firm number held on that object and the given client code into a fixed
 * join of trx_pos, documents and the communications tables. getBackOfficeIII applies no document
 * filter, while the other three keep only documents whose doccharacter9 matches given codes.
 * Outcomes travel back through the shared object: gcErrormessage carries the result text,
 * moDataadapter is replaced on every call, and gcConn is closed on the empty-result and 32-bit
 * paths but left as it is otherwise.
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using Ldcommon;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class ldbackofficeclass
    {
        /// <summary>
        /// Returns each document row of the client's positions under the current firm, with names
        /// joined on from four communications lookups. It returns null rather than an empty table
        /// and puts the reason in gcErrormessage.
        /// </summary>
        public DataTable getBackOfficeIII(String tcClientCode, ldclasslibrary loldclasslibrary)
        {
            // The method never opens the connection itself, so the caller must open gcConn first.
            // If it is not open, nothing is queried and null comes back with only the message set.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Conenction  is already in progress ";
                return null;
            }

            // Only a 32-bit process on a 64-bit OS is refused. A 64-bit process passes, and so
            // does a 32-bit process on a 32-bit OS, because Is64BitOperatingSystem is then false.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "BSE file does not process in 32 bit . Please go impersonate 64 bit";

                // Unlike the not-open check above, this path closes the caller's open connection,
                // so a caller that retries must reopen gcConn.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                return null;
            }

            String loSql = String.Empty;
            // Filled by the adapter below. Its column names are the quoted aliases in the select
            // list, so callers must match their exact spelling and spacing, for example the two
            // spaces in "Order  Type".
            DataTable loDatatablefilter = new DataTable();

            try
            {
                // Three name columns from each communications alias (c, c2, c3, c4) come first,
                // then document fields from coc. Quoting the aliases keeps the case and spaces
                // that Oracle would otherwise fold to upper case.
                loSql = "select c.firstname as \"Client Surname\",";
                loSql += "c.middlename as \"Client Name\",";
                loSql += "c.lastname as \"Client Surname2\",";
                loSql += "c2.firstname as \"Client1 Surname\",";
                loSql += "c2.middlename as \"Client1 Name\",";
                loSql += "c2.lastname as \"Client1 Surname2\",";
                loSql += "c3.firstname as \"Client2 Surname\",";
                loSql += "c3.middlename as \"Client2 Name\",";
                loSql += "c3.lastname as \"Client2 Surname2\",";
                // The Broker columns come from c4, which the joins reach through the seller table
                // rather than through the position's clients.
                loSql += "c4.firstname as \"Broker Name1 \",";
                loSql += "c4.middlename as \"Broker Code\",";
                loSql += "c4.lastname as \"Broker Type\",";
                loSql += "coc.doctypecode as \"Order  Type\",";
                loSql += "coc.doccommonnumber1 AS \"Doc Domain\",";
                loSql += "coc.doccommonnumber2 as \"Doc Section\",";
                loSql += "coc.doccommonnumber5 as \"Doc Leg Status\",";
                loSql += "coc.docdate1 as \"Order Date\",";
                loSql += "coc.docnumber1 AS \"Order Instrument\",";
                loSql += "coc.doccharacter1 as \"Order Instrument Name\",";
                loSql += "coc.doccommonnumber3 as \"Order Capacity\",";
                loSql += "coc.docnumber5 as \"Order Price Type\",";
                loSql += "coc.docnumber6 as \"Order Price\",";
                loSql += "coc.docnumber3 as \"Order Volume\",";
                loSql += "coc.docuniversity9 as \"Amount\",";
                loSql += "coc.docsource as \"Order Sender\",";
                // The last select item has no trailing comma, and the FROM text that follows
                // starts with a space, so the concatenated string stays valid SQL.
                loSql += "coc.docadditional1 as \"Orgianl Order No.\"";
                loSql += " from trx_pos tp  ";

                // Inner join, so a position with no matching document is dropped. A position with
                // several documents yields one output row per document.
                loSql += "  join  dbo.documents coc ";
                loSql += " ON  tp.mkrecordid = coc.basepositionpointer";

                // This is an inner join with the addresstype1 test in its ON clause. A position
                // whose CLIENT1 has no type '1' communications row disappears from the result, and
                // several type '1' rows for that client multiply its output rows.
                loSql += " join   BROK_COMMUNICATIONS  c";
                loSql += " on  c.bckmrid = tp.CLIENT1";
                loSql += " and ( c.addresstype1=  '1' )";
                // Also an inner join, so both CLIENT1 and CLIENT2 must each have a matching
                // communications row for the position to appear.
                loSql += " join brok_communications  c2 ";
                loSql += " on  c2.bckmrid = tp.CLIENT2";
                loSql += " and ( c2.addresstype1=  '10' )";
                // This left join is keyed on the position record rather than a client. When no
                // type '16' row exists, the row is kept and the Client2 columns come back as
                // DBNull.
                loSql += " left join   brok_communications  c3 ";
                loSql += " on c3.basepositionpointer = tp.mkrecordid";
                loSql += " and ( c3.addresstype1=  '16' )";
                // brok_sellermkupdown serves only as a bridge from tp.SELLER to its clientaccount,
                // which the next join resolves to a type '6' communications row. A missing seller
                // or a missing type '6' row leaves the Broker columns DBNull without dropping the
                // row.
                loSql += " left join  brok_sellermkupdown tbl";
                loSql += " on tbl.mkrecordid =  tp.SELLER";
                loSql += " left join brok_communications c4 ";
                loSql += " on c4.bckmrid  = tbl.clientaccount";
                loSql += " and ( c4.addresstype1=  '6' )";

                // Both values are bind variables rather than concatenated text. The client code is
                // matched against CLIENT1 only, so positions where the client appears only as
                // CLIENT2 are not returned.
                loSql += " where tp.firmnumber =  :firmnumber";
                loSql += " and  tp.CLIENT1 =  :clientcode";

                OracleCommand loCommand = new OracleCommand(loSql, loldclasslibrary.gcConn);
                // With BindByName, ODP.NET matches parameters to :firmnumber and :clientcode by
                // name. Otherwise they would bind by position, in the order they are added.
                loCommand.BindByName = true;
                // A null firm number or client code is sent as DBNull. In SQL a comparison with
                // NULL is never true, so the query then returns no rows and the method takes the
                // empty-result path.
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                // The adapter is stored on the shared object, replacing whatever the previous call
                // left there.
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(loDatatablefilter);

                // An empty result is reported as null, not as an empty table. Callers must test
                // for null and read gcErrormessage to tell this case apart from a refusal or a
                // failure.
                if (loDatatablefilter.Rows.Count == 0)
                {
                    // Closing here means a later call on the same object fails the open-connection
                    // check until the caller reopens gcConn.
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "There is no records for report generation";
                    return null;
                }
                else
                {
                    // On success gcErrormessage holds a count, not an error: for example, 3 rows
                    // give "Records Found = 3". The connection stays open for further calls.
                    loldclasslibrary.gcErrormessage = "Records Found = " + loDatatablefilter.Rows.Count.ToString();
                    return loDatatablefilter;
                }
            }
            catch (Exception ex)
            {
                // Any failure from building the command, binding or Fill lands here. The exception
                // text goes into gcErrormessage, the connection keeps whatever state it had, and
                // null is returned, the same value used for the empty and refused cases.
                loldclasslibrary.gcErrormessage = ex.Message;
                int iErrLine = 0;

                if (Regex.IsMatch(ex.StackTrace, "Line"))
                {
                    if (Regex.Match(ex.StackTrace, "Line").Index > 0)
                        iErrLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line", 0) + 6));
                }

                return null;
            }
        }


        /// <summary>
        /// Same query as getBackOfficeIII, limited to documents whose doccharacter9 is 'AL'.
        /// </summary>
        public DataTable getJobbingBrokerage(String tcClientCode, ldclasslibrary loldclasslibrary)
        {
            // The guards behave exactly as in getBackOfficeIII: an unopened connection returns
            // null untouched, and a 32-bit process on a 64-bit OS closes an open connection and
            // returns null.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Conenction  is already in progress ";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "BSE file does not process in 32 bit . Please go impersonate 64 bit";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                return null;
            }

            String loSql = String.Empty;
            DataTable loDatatablefilter = new DataTable();

            try
            {
                // This select list yields the same column names as getBackOfficeIII, so tables
                // from either method have identical columns. Editing one list without the others
                // makes them differ.
                loSql = "select c.firstname as \"Client Surname\",";
                loSql += "c.middlename as \"Client Name\",";
                loSql += "c.lastname as \"Client Surname2\",";
                loSql += "c2.firstname as \"Client1 Surname\",";
                loSql += "c2.middlename as \"Client1 Name\",";
                loSql += "c2.lastname as \"Client1 Surname2\",";
                loSql += "c3.firstname as \"Client2 Surname\",";
                loSql += "c3.middlename as \"Client2 Name\",";
                loSql += "c3.lastname as \"Client2 Surname2\",";
                loSql += "c4.firstname as \"Broker Name1 \",";
                loSql += "c4.middlename as \"Broker Code\",";
                loSql += "c4.lastname as \"Broker Type\",";
                loSql += "coc.doctypecode as \"Order  Type\",";
                loSql += "coc.DOCCOMMONNUMBER1 as \"Doc Domain\",";
                loSql += "coc.DOCCOMMONNUMBER2 as \"Doc Section\",";
                loSql += "coc.doccommonnumber5 as \"Doc Leg Status\",";
                loSql += "coc.DOCDATE1 as \"Order Date\",";
                loSql += "coc.DOCNUMBER1 as \"Order Instrument\",";
                loSql += "coc.DOCCHARACTER1 as \"Order Instrument Name\",";
                loSql += "coc.DOCCOMMONNUMBER3 as \"Order Capacity\",";
                loSql += "coc.DOCNUMBER5 as \"Order Price Type\",";
                loSql += "coc.DOCNUMBER6 as \"Order Price\",";
                loSql += "coc.DOCNUMBER3 as \"Order Volume\",";
                loSql += "coc.DOCUNIVERSITY9 as \"Amount\",";
                loSql += "coc.DOCSOURCE as \"Order Sender\",";
                loSql += "COC.DOCADDITIONAL1 as \"Orgianl Order No.\"";
                loSql += " from trx_pos tp  ";
                loSql += "  join  dbo.documents coc ";
                loSql += " ON  tp.mkrecordid = coc.basepositionpointer";

                loSql += " join   BROK_COMMUNICATIONS  c";
                loSql += " on  c.bckmrid = tp.CLIENT1";
                // The 'AL' test sits inside the ON clause of an inner join, so it acts as a row
                // filter. Any document whose doccharacter9 is not 'AL', including NULL, finds no
                // match here and is dropped.
                loSql += " and ( coc.doccharacter9='AL'  and  c.addresstype1=  '1' )";
                loSql += " join brok_communications  c2 ";
                loSql += " on  c2.bckmrid = tp.CLIENT2";
                loSql += " and ( coc.doccharacter9='AL' and c2.addresstype1=  '10' )";
                loSql += " left join   brok_communications  c3 ";
                loSql += " on c3.basepositionpointer = tp.mkrecordid";
                // Every row reaching this left join already carries 'AL' from the inner joins
                // above. Repeating the test here and in the c4 join therefore removes no further
                // rows; only the addresstype1 test decides whether the Client2 and Broker columns
                // are filled.
                loSql += " and ( coc.doccharacter9='AL' and c3.addresstype1=  '16' )";
                loSql += " left join  brok_sellermkupdown tbl";
                loSql += " on tbl.mkrecordid =  tp.SELLER";
                loSql += " left join brok_communications c4 ";
                loSql += " on c4.bckmrid  = tbl.clientaccount";
                loSql += " and ( coc.doccharacter9='AL' and c4.addresstype1=  '6' )";

                loSql += " where tp.firmnumber =  :firmnumber";
                loSql += " and  tp.CLIENT1 =  :clientcode";

                // Binding matches the other methods, so a null client code or firm number still
                // ends on the empty-result path.
                OracleCommand loCommand = new OracleCommand(loSql, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                int iio = loldclasslibrary.moDataadapter.Fill(loDatatablefilter);

                if (loDatatablefilter.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "There is no records for report generation";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "Records Found = " + loDatatablefilter.Rows.Count.ToString();
                    return loDatatablefilter;
                }
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int iErrLine = 0;

                if (Regex.IsMatch(ex.StackTrace, "Line"))
                {
                    if (Regex.Match(ex.StackTrace, "Line").Index > 0)
                        iErrLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line", 0) + 6));
                }

                return null;
            }
        }
        /// <summary>
        /// Delivery variant: same select list, joins and binding as getBackOfficeIII, but only
        /// documents whose doccharacter9 is 'DL' survive. The guards, message texts and connection
        /// handling match the other methods.
        /// </summary>
        public DataTable getDeliveryBrokerage(String tcClientCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Conenction  is already in progress ";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "BSE file does not process in 32 bit . Please go impersonate 64 bit";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                return null;
            }

            String loSql = String.Empty;
            DataTable loDatatablefilter = new DataTable();

            try
            {
                loSql = "select c.firstname as \"Client Surname\",";
                loSql += "c.middlename as \"Client Name\",";
                loSql += "c.lastname as \"Client Surname2\",";
                loSql += "c2.firstname as \"Client1 Surname\",";
                loSql += "c2.middlename as \"Client1 Name\",";
                loSql += "c2.lastname as \"Client1 Surname2\",";
                loSql += "c3.firstname as \"Client2 Surname\",";
                loSql += "c3.middlename as \"Client2 Name\",";
                loSql += "c3.lastname as \"Client2 Surname2\",";
                loSql += "c4.firstname as \"Broker Name1 \",";
                loSql += "c4.middlename as \"Broker Code\",";
                loSql += "c4.lastname as \"Broker Type\",";
                loSql += "coc.doctypecode as \"Order  Type\",";
                loSql += "coc.DOCCOMMONNUMBER1 as \"Doc Domain\",";
                loSql += "coc.DOCCOMMONNUMBER2 as \"Doc Section\",";
                loSql += "coc.doccommonnumber5 as \"Doc Leg Status\",";
                loSql += "coc.DOCDATE1 as \"Order Date\",";
                loSql += "coc.DOCNUMBER1 as \"Order Instrument\",";
                loSql += "coc.DOCCHARACTER1 as \"Order Instrument Name\",";
                loSql += "coc.DOCCOMMONNUMBER3 as \"Order Capacity\",";
                loSql += "coc.DOCNUMBER5 as \"Order Price Type\",";
                loSql += "coc.DOCNUMBER6 as \"Order Price\",";
                loSql += "coc.DOCNUMBER3 as \"Order Volume\",";
                loSql += "coc.DOCUNIVERSITY9 as \"Amount\",";
                loSql += "coc.DOCSOURCE as \"Order Sender\",";
                loSql += "COC.DOCADDITIONAL1 as \"Orgianl Order No.\"";
                loSql += " from trx_pos tp  ";

                loSql += "  join  dbo.documents coc ";
                loSql += " ON  tp.mkrecordid = coc.basepositionpointer";

                loSql += " join   BROK_COMMUNICATIONS  c";
                loSql += " on  c.bckmrid = tp.CLIENT1";
                // As in getJobbingBrokerage, the code test in this inner join's ON clause removes
                // every document not coded 'DL'. Once it has passed, the repeated tests in the
                // later joins change nothing.
                loSql += " and ( coc.doccharacter9='DL'  and  c.addresstype1=  '1' )";
                loSql += " join brok_communications  c2 ";
                loSql += " on  c2.bckmrid = tp.CLIENT2";
                loSql += " and ( coc.doccharacter9='DL'  and c2.addresstype1=  '10' )";
                loSql += " left join   brok_communications  c3 ";
                loSql += " on c3.basepositionpointer = tp.mkrecordid";
                loSql += " and ( coc.doccharacter9='DL' and c3.addresstype1=  '16' )";
                loSql += " left join  brok_sellermkupdown tbl";
                loSql += " on tbl.mkrecordid =  tp.SELLER";
                loSql += " left join brok_communications c4 ";
                loSql += " on c4.bckmrid  = tbl.clientaccount";
                loSql += " and ( coc.doccharacter9='DL' and c4.addresstype1=  '6' )";

                loSql += " where tp.firmnumber =  :firmnumber";
                loSql += " and  tp.CLIENT1 =  :clientcode";

                OracleCommand loCommand = new OracleCommand(loSql, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(loDatatablefilter);

                if (loDatatablefilter.Rows.Count == 0)
                {
                    // The connection is closed only when no rows come back. A caller looping over
                    // several clients must reopen gcConn after any client with no 'DL' documents.
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "There is no records for report generation";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "Records Found = " + loDatatablefilter.Rows.Count.ToString();
                    return loDatatablefilter;
                }
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int iErrLine = 0;

                if (Regex.IsMatch(ex.StackTrace, "Line"))
                {
                    if (Regex.Match(ex.StackTrace, "Line").Index > 0)
                        iErrLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line", 0) + 6));
                }

                return null;
            }
        }
        /// <summary>
        /// Returns the same columns as the other brokerage queries for documents coded ST, CT or
        /// SD. doccharacter9 itself is not selected, so callers cannot tell the three codes apart
        /// from this table.
        /// </summary>
        public DataTable getExtraLeviesBrokerage(String tcClientCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Conenction  is already in progress ";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "BSE file does not process in 32 bit . Please go impersonate 64 bit";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                return null;
            }

            String loSql = String.Empty;
            DataTable loDatatablefilter = new DataTable();

            try
            {
                loSql = "select c.firstname as \"Client Surname\",";
                loSql += "c.middlename as \"Client Name\",";
                loSql += "c.lastname as \"Client Surname2\",";
                loSql += "c2.firstname as \"Client1 Surname\",";
                loSql += "c2.middlename as \"Client1 Name\",";
                loSql += "c2.lastname as \"Client1 Surname2\",";
                loSql += "c3.firstname as \"Client2 Surname\",";
                loSql += "c3.middlename as \"Client2 Name\",";
                loSql += "c3.lastname as \"Client2 Surname2\",";
                loSql += "c4.firstname as \"Broker Name1 \",";
                loSql += "c4.middlename as \"Broker Code\",";
                loSql += "c4.lastname as \"Broker Type\",";
                loSql += "coc.doctypecode as \"Order  Type\",";
                loSql += "coc.DOCCOMMONNUMBER1 as \"Doc Domain\",";
                loSql += "coc.DOCCOMMONNUMBER2 as \"Doc Section\",";
                loSql += "coc.doccommonnumber5 as \"Doc Leg Status\",";
                loSql += "coc.DOCDATE1 as \"Order Date\",";
                loSql += "coc.DOCNUMBER1 as \"Order Instrument\",";
                loSql += "coc.DOCCHARACTER1 as \"Order Instrument Name\",";
                loSql += "coc.DOCCOMMONNUMBER3 as \"Order Capacity\",";
                loSql += "coc.DOCNUMBER5 as \"Order Price Type\",";
                loSql += "coc.DOCNUMBER6 as \"Order Price\",";
                loSql += "coc.DOCNUMBER3 as \"Order Volume\",";
                loSql += "coc.DOCUNIVERSITY9 as \"Amount\",";
                loSql += "coc.DOCSOURCE as \"Order Sender\",";
                loSql += "COC.DOCADDITIONAL1 as \"Orgianl Order No.\"";
                loSql += " from trx_pos tp  ";

                loSql += "  join  dbo.documents coc ";
                loSql += " ON  tp.mkrecordid = coc.basepositionpointer";

                loSql += " join   BROK_COMMUNICATIONS  c";
                loSql += " on  c.bckmrid = tp.CLIENT1";
                // The parentheses around the three OR tests matter, because AND binds tighter than
                // OR. Without them, 'ST' or 'CT' documents would skip the addresstype1 = '1' check
                // and join to every communications row of CLIENT1.
                loSql += " and ( (coc.doccharacter9='ST' or coc.doccharacter9='CT' or coc.doccharacter9='SD') and  c.addresstype1=  '1' )";
                loSql += " join brok_communications  c2 ";
                loSql += " on  c2.bckmrid = tp.CLIENT2";
                loSql += " and ( (coc.doccharacter9='ST' or coc.doccharacter9='CT' or coc.doccharacter9='SD') and c2.addresstype1=  '10' )";
                loSql += " left join   brok_communications  c3 ";
                loSql += " on c3.basepositionpointer = tp.mkrecordid";
                loSql += " and ( (coc.doccharacter9='ST' or coc.doccharacter9='CT' or coc.doccharacter9='SD') and c3.addresstype1=  '16' )";
                loSql += " left join  brok_sellermkupdown tbl";
                loSql += " on tbl.mkrecordid =  tp.SELLER";
                loSql += " left join brok_communications c4 ";
                loSql += " on c4.bckmrid  = tbl.clientaccount";
                // With the same grouping here, a document of any of the three codes whose seller
                // has no type '6' row still appears, with DBNull in the Broker columns.
                loSql += " and ( (coc.doccharacter9='ST' or coc.doccharacter9='CT' or coc.doccharacter9='SD') and c4.addresstype1=  '6' )";

                loSql += " where tp.firmnumber =  :firmnumber";
                loSql += " and  tp.CLIENT1 =  :clientcode";

                OracleCommand loCommand = new OracleCommand(loSql, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("clientcode", (object)tcClientCode ?? DBNull.Value));

                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(loDatatablefilter);

                // As in the other methods, having no ST, CT or SD documents is reported as null
                // with the connection closed, not as an empty table.
                if (loDatatablefilter.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "There is no records for report generation";
                    return null;
                }
                else
                {
                    // The count covers all three codes together; for example, two 'ST' rows and
                    // one 'SD' row give "Records Found = 3".
                    loldclasslibrary.gcErrormessage = "Records Found = " + loDatatablefilter.Rows.Count.ToString();
                    return loDatatablefilter;
                }
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int iErrLine = 0;

                if (Regex.IsMatch(ex.StackTrace, "Line"))
                {
                    if (Regex.Match(ex.StackTrace, "Line").Index > 0)
                        iErrLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line", 0) + 6));
                }

                return null;
            }
        }
    }
}
