/*
 * Loads a comma-separated scrip master file into a DataTable, marks the rows that match database
 * records for the session's firm, exchange code and book type code, and writes the
 * corporate-action figures of the matched rows back in one array-bound update. The method first
 * checks process bitness, the open connection and the file path. It then fills dtPrimary, keyed on
 * two columns, and runs a second query whose result gives loBookactivation its columns. Each file
 * line becomes one row, and the matched rows feed parallel lists that become the update's
 * parameter arrays inside a transaction. Every handled exit closes loLdcommon.gcConn if it is open
 * and reports through loLdcommon.gcErrormessage, returning null on failure.
 */
#define C_INIT_APP
#define TEXTTYPE
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Cryptography;

namespace scripbookactivation
{
    public partial class scripbookactive
    {
        /// <summary>
        /// The caller must supply an already open loLdcommon.gcConn, and the method closes it
        /// before returning, so a session reused afterwards must reopen it. On success the returned
        /// table holds every file line plus any rows the second query filled, with the flag column
        /// set to 1 on the rows that matched dtPrimary.
        /// </summary>
        public DataTable Indiainxscripmaster(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcScripmasterfile, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters)
        {
            // On a 64-bit OS a 32-bit process is refused: the method sets an error message, closes
            // the connection and returns null. On a 32-bit OS this check does not apply.
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }

            // Nothing below opens the connection, so a closed connection is an immediate failure
            // and null is returned.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(1); return null;
            }

            #region Book Activation Decalration
            DataTable loBookactivation = new DataTable();
            // Declared before the try block so the catch block can close the reader and roll back
            // the transaction if either one was started.
            StreamReader sr = null;
            // The command is created now, but it receives its SQL, parameters and transaction only
            // when at least one file row matched.
            OracleCommand myCommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction myTrans = null;
            string lcSqlstring = string.Empty;

            #endregion Book Activation Declaration
            try
            {
                string lcScripTxtFile = string.Empty;

                // A null or empty path and a missing file each fail with their own message; both
                // paths close the connection and return null before any query runs.
                if (string.IsNullOrEmpty(tcScripmasterfile)) { loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(14157416); if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }

                if (!File.Exists(tcScripmasterfile)) { loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(14157519) + tcScripmasterfile + SearchNValidate.GetResourceValue(443029); if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); } return null; }

                DataTable dtPrimary = new DataTable();
                lcSqlstring = string.Empty;
                lcSqlstring = SearchNValidate.GetResourceValue(2272593);
                lcSqlstring += SearchNValidate.GetResourceValue(14230440);
                lcSqlstring += SearchNValidate.GetResourceValue(2682534);
                lcSqlstring += SearchNValidate.GetResourceValue(14230539);
                lcSqlstring += SearchNValidate.GetResourceValue(14157720);
                lcSqlstring += SearchNValidate.GetResourceValue(14157805) + loLdcommon.gcFirmnumber + SearchNValidate.GetResourceValue(8864);
                lcSqlstring += SearchNValidate.GetResourceValue(14157872);
                lcSqlstring += SearchNValidate.GetResourceValue(14157977);
                // Null exchange and book type codes become empty strings, and their single quotes
                // are doubled before they are placed in the query text.
                lcSqlstring += SearchNValidate.GetResourceValue(14158072) + (tcExchangecode ?? string.Empty).Replace("'", "''") + SearchNValidate.GetResourceValue(8864);
                lcSqlstring += SearchNValidate.GetResourceValue(14158135) + (tcBooktypecode ?? string.Empty).Replace("'", "''") + SearchNValidate.GetResourceValue(8864);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtPrimary);
                // With no rows there is nothing to match the file lines against, so the method
                // stops here without reading the file.
                if (dtPrimary.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(12078468);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // The two-column primary key lets dtPrimary.Rows.Find look up a row by a pair of
                // values. The first key column is the one that each file row fills from field 5.
                dtPrimary.PrimaryKey = new DataColumn[] { dtPrimary.Columns[SearchNValidate.GetResourceValue(443551)], dtPrimary.Columns[SearchNValidate.GetResourceValue(2270697)] };

                lcSqlstring = string.Empty;
                // This second query is filled before the file is read, so loBookactivation already
                // has the columns that the row assignments below name; assigning to a column this
                // result lacks would throw and send the load to the catch block.
                lcSqlstring = SearchNValidate.GetResourceValue(14158312);
                lcSqlstring += SearchNValidate.GetResourceValue(14230614);
                lcSqlstring += SearchNValidate.GetResourceValue(14158418);
                lcSqlstring += SearchNValidate.GetResourceValue(14158377);
                lcSqlstring += SearchNValidate.GetResourceValue(14158528);
                lcSqlstring += SearchNValidate.GetResourceValue(537321);
                lcSqlstring += SearchNValidate.GetResourceValue(14158595);
                lcSqlstring += SearchNValidate.GetResourceValue(537441);
                lcSqlstring += SearchNValidate.GetResourceValue(2690820);
                lcSqlstring += SearchNValidate.GetResourceValue(14158662);
                lcSqlstring += SearchNValidate.GetResourceValue(14158713);
                lcSqlstring += SearchNValidate.GetResourceValue(14158760);
                lcSqlstring += SearchNValidate.GetResourceValue(14230683);
                lcSqlstring += SearchNValidate.GetResourceValue(14158827);
                lcSqlstring += SearchNValidate.GetResourceValue(14230726);
                lcSqlstring += SearchNValidate.GetResourceValue(14230775);
                lcSqlstring += SearchNValidate.GetResourceValue(14230828);
                lcSqlstring += SearchNValidate.GetResourceValue(14230875);
                lcSqlstring += SearchNValidate.GetResourceValue(14159082);
                lcSqlstring += SearchNValidate.GetResourceValue(14159127);
                lcSqlstring += SearchNValidate.GetResourceValue(14159174);
                lcSqlstring += SearchNValidate.GetResourceValue(14159243);
                lcSqlstring += SearchNValidate.GetResourceValue(14159310);
                lcSqlstring += SearchNValidate.GetResourceValue(14159379);
                lcSqlstring += SearchNValidate.GetResourceValue(14159444);
                lcSqlstring += SearchNValidate.GetResourceValue(14159513);
                lcSqlstring += SearchNValidate.GetResourceValue(14159578);
                lcSqlstring += SearchNValidate.GetResourceValue(14159645);
                lcSqlstring += SearchNValidate.GetResourceValue(14159708);
                lcSqlstring += SearchNValidate.GetResourceValue(14159775);
                lcSqlstring += SearchNValidate.GetResourceValue(14159836);
                lcSqlstring += SearchNValidate.GetResourceValue(14159883);
                lcSqlstring += SearchNValidate.GetResourceValue(14159930);
                lcSqlstring += SearchNValidate.GetResourceValue(14159975);
                lcSqlstring += SearchNValidate.GetResourceValue(14160022);
                lcSqlstring += SearchNValidate.GetResourceValue(14160069);
                lcSqlstring += SearchNValidate.GetResourceValue(14160118);
                lcSqlstring += SearchNValidate.GetResourceValue(14160165);
                lcSqlstring += SearchNValidate.GetResourceValue(14160214);
                lcSqlstring += SearchNValidate.GetResourceValue(14160259);
                lcSqlstring += SearchNValidate.GetResourceValue(14160310);
                lcSqlstring += SearchNValidate.GetResourceValue(14160361);
                lcSqlstring += SearchNValidate.GetResourceValue(14160408);
                lcSqlstring += SearchNValidate.GetResourceValue(14160455);
                lcSqlstring += SearchNValidate.GetResourceValue(14160522);
                lcSqlstring += SearchNValidate.GetResourceValue(14160589);
                lcSqlstring += SearchNValidate.GetResourceValue(9704349);
                lcSqlstring += SearchNValidate.GetResourceValue(9704406);
                lcSqlstring += SearchNValidate.GetResourceValue(9704467);
                lcSqlstring += SearchNValidate.GetResourceValue(9704528);
                lcSqlstring += SearchNValidate.GetResourceValue(14160654);
                lcSqlstring += SearchNValidate.GetResourceValue(14160695);
                lcSqlstring += SearchNValidate.GetResourceValue(14160740);
                lcSqlstring += SearchNValidate.GetResourceValue(14160781);
                lcSqlstring += SearchNValidate.GetResourceValue(14160828);
                lcSqlstring += SearchNValidate.GetResourceValue(14160891);
                lcSqlstring += SearchNValidate.GetResourceValue(14160956);
                lcSqlstring += SearchNValidate.GetResourceValue(14160997);
                lcSqlstring += SearchNValidate.GetResourceValue(14161060);
                lcSqlstring += SearchNValidate.GetResourceValue(14161121);
                lcSqlstring += SearchNValidate.GetResourceValue(14161160);
                lcSqlstring += SearchNValidate.GetResourceValue(14161199);
                lcSqlstring += SearchNValidate.GetResourceValue(14161236);
                lcSqlstring += SearchNValidate.GetResourceValue(14161580);
                lcSqlstring += SearchNValidate.GetResourceValue(537808);
                lcSqlstring += SearchNValidate.GetResourceValue(537829);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int Result = loLdcommon.moDataadapter.Fill(loBookactivation);

                // The reader is opened only after both queries succeed, and it is closed after the
                // loop or in the catch block.
                sr = File.OpenText(tcScripmasterfile);

                // Peek returns -1 only at the end of the stream, so every line, including the
                // first one and any blank line, goes through the loop.
                while (sr.Peek() != -1)
                {
                   
                    double lnParsed=0;
                    string Readline = sr.ReadLine();
                    // Fields are split on every comma. A line needs at least 63 fields (indexes 0
                    // to 62); a shorter line, such as a blank one, throws
                    // IndexOutOfRangeException, which abandons the whole load and returns null
                    // from the catch block.
                    string[] Scripmasterline = Readline.Split(',');

                    var row = loBookactivation.NewRow();
                    // Text fields are copied as they stand, without trimming or validation.
                    row[SearchNValidate.GetResourceValue(6361312)] = Scripmasterline[0];
                    row[SearchNValidate.GetResourceValue(14230926)] = Scripmasterline[1];
                    // Every numeric field follows this pattern, using the current culture: if the
                    // text parses as a double, the original text is stored and the column converts
                    // it; otherwise 0 is stored. For example, "12.50" is kept as "12.50", while ""
                    // or "NA" becomes 0. lnParsed only serves as the out target.
                    if (double.TryParse(Scripmasterline[2], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161771)] = Scripmasterline[2]; }
                    else { row[SearchNValidate.GetResourceValue(14161771)] = 0; }
                    if (double.TryParse(Scripmasterline[3], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161756)] = Scripmasterline[3]; }
                    else { row[SearchNValidate.GetResourceValue(14161756)] = 0; }
                    row[SearchNValidate.GetResourceValue(14161807)] = Scripmasterline[4];
                    // Field 5 fills the first key column of dtPrimary, so it is half of the lookup
                    // pair used in the matching pass.
                    row[SearchNValidate.GetResourceValue(443551)] = Scripmasterline[5];
                    row[SearchNValidate.GetResourceValue(14161826)] = Scripmasterline[6];
                    row[SearchNValidate.GetResourceValue(569068)] = Scripmasterline[7];
                    if (double.TryParse(Scripmasterline[8], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(569043)] = Scripmasterline[8]; }
                    else { row[SearchNValidate.GetResourceValue(569043)] = 0; }
                    // Field 9 fills the column that the matching pass uses as the second half of
                    // the lookup pair.
                    row[SearchNValidate.GetResourceValue(14161845)] = Scripmasterline[9];
                    if (double.TryParse(Scripmasterline[10], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161862)] = Scripmasterline[10]; }
                    else { row[SearchNValidate.GetResourceValue(14161862)] = 0; }
                    row[SearchNValidate.GetResourceValue(14161883)] = Scripmasterline[11];
                    if (double.TryParse(Scripmasterline[12], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14230949)] = Scripmasterline[12]; }
                    else { row[SearchNValidate.GetResourceValue(14230949)] = 0; }
                    if (double.TryParse(Scripmasterline[13], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161902)] = Scripmasterline[13]; }
                    else { row[SearchNValidate.GetResourceValue(14161902)] = 0; }
                    if (double.TryParse(Scripmasterline[14], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14230966)] = Scripmasterline[14]; }
                    else { row[SearchNValidate.GetResourceValue(14230966)] = 0; }
                    if (double.TryParse(Scripmasterline[15], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14230989)] = Scripmasterline[15]; }
                    else { row[SearchNValidate.GetResourceValue(14230989)] = 0; }
                    if (double.TryParse(Scripmasterline[16], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14231016)] = Scripmasterline[16]; }
                    else { row[SearchNValidate.GetResourceValue(14231016)] = 0; }
                    if (double.TryParse(Scripmasterline[17], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14231037)] = Scripmasterline[17]; }
                    else { row[SearchNValidate.GetResourceValue(14231037)] = 0; }
                    if (double.TryParse(Scripmasterline[18], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161970)] = Scripmasterline[18]; }
                    else { row[SearchNValidate.GetResourceValue(14161970)] = 0; }
                    if (double.TryParse(Scripmasterline[19], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14161989)] = Scripmasterline[19]; }
                    else { row[SearchNValidate.GetResourceValue(14161989)] = 0; }
                    row[SearchNValidate.GetResourceValue(14162010)] = Scripmasterline[20];
                    row[SearchNValidate.GetResourceValue(14162031)] = Scripmasterline[21];
                    row[SearchNValidate.GetResourceValue(14162050)] = Scripmasterline[22];
                    row[SearchNValidate.GetResourceValue(14162071)] = Scripmasterline[23];
                    row[SearchNValidate.GetResourceValue(14162088)] = Scripmasterline[24];
                    row[SearchNValidate.GetResourceValue(14162109)] = Scripmasterline[25];
                    row[SearchNValidate.GetResourceValue(14162126)] = Scripmasterline[26];
                    row[SearchNValidate.GetResourceValue(14162145)] = Scripmasterline[27];
                    row[SearchNValidate.GetResourceValue(14162160)] = Scripmasterline[28];
                    row[SearchNValidate.GetResourceValue(14162179)] = Scripmasterline[29];
                    if (double.TryParse(Scripmasterline[30], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162194)] = Scripmasterline[30]; }
                    else { row[SearchNValidate.GetResourceValue(14162194)] = 0; }
                    if (double.TryParse(Scripmasterline[31], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162215)] = Scripmasterline[31]; }
                    else { row[SearchNValidate.GetResourceValue(14162215)] = 0; }
                    if (double.TryParse(Scripmasterline[32], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162236)] = Scripmasterline[32]; }
                    else { row[SearchNValidate.GetResourceValue(14162236)] = 0; }
                    if (double.TryParse(Scripmasterline[33], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162255)] = Scripmasterline[33]; }
                    else { row[SearchNValidate.GetResourceValue(14162255)] = 0; }
                    if (double.TryParse(Scripmasterline[34], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162276)] = Scripmasterline[34]; }
                    else { row[SearchNValidate.GetResourceValue(14162276)] = 0; }
                    if (double.TryParse(Scripmasterline[35], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162297)] = Scripmasterline[35]; }
                    else { row[SearchNValidate.GetResourceValue(14162297)] = 0; }
                    if (double.TryParse(Scripmasterline[36], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162320)] = Scripmasterline[36]; }
                    else { row[SearchNValidate.GetResourceValue(14162320)] = 0; }
                    if (double.TryParse(Scripmasterline[37], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162341)] = Scripmasterline[37]; }
                    else { row[SearchNValidate.GetResourceValue(14162341)] = 0; }
                    if (double.TryParse(Scripmasterline[38], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162364)] = Scripmasterline[38]; }
                    else { row[SearchNValidate.GetResourceValue(14162364)] = 0; }
                    if (double.TryParse(Scripmasterline[39], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162383)] = Scripmasterline[39]; }
                    else { row[SearchNValidate.GetResourceValue(14162383)] = 0; }
                    if (double.TryParse(Scripmasterline[40], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162408)] = Scripmasterline[40]; }
                    else { row[SearchNValidate.GetResourceValue(14162408)] = 0; }
                    if (double.TryParse(Scripmasterline[41], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162433)] = Scripmasterline[41]; }
                    else { row[SearchNValidate.GetResourceValue(14162433)] = 0; }
                    if (double.TryParse(Scripmasterline[42], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162454)] = Scripmasterline[42]; }
                    else { row[SearchNValidate.GetResourceValue(14162454)] = 0; }
                    row[SearchNValidate.GetResourceValue(14162475)] = Scripmasterline[43];
                    row[SearchNValidate.GetResourceValue(14162496)] = Scripmasterline[44];
                    row[SearchNValidate.GetResourceValue(569950)] = Scripmasterline[45];
                    if (double.TryParse(Scripmasterline[46], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(569574)] = Scripmasterline[46]; }
                    else { row[SearchNValidate.GetResourceValue(569574)] = 0; }
                    if (double.TryParse(Scripmasterline[47], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(569539)] = Scripmasterline[47]; }
                    else { row[SearchNValidate.GetResourceValue(569539)] = 0; }
                    if (double.TryParse(Scripmasterline[48], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(569504)] = Scripmasterline[48]; }
                    else { row[SearchNValidate.GetResourceValue(569504)] = 0; }
                    if (double.TryParse(Scripmasterline[49], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(569438)] = Scripmasterline[49]; }
                    else { row[SearchNValidate.GetResourceValue(569438)] = 0; }


                    if (double.TryParse(Scripmasterline[50], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162517)] = Scripmasterline[50]; }
                    else { row[SearchNValidate.GetResourceValue(14162517)] = 0; }
                    if (double.TryParse(Scripmasterline[51], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162532)] = Scripmasterline[51]; }
                    else { row[SearchNValidate.GetResourceValue(14162532)] = 0; }
                    if (double.TryParse(Scripmasterline[52], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162551)] = Scripmasterline[52]; }
                    else { row[SearchNValidate.GetResourceValue(14162551)] = 0; }
                    if (double.TryParse(Scripmasterline[53], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(5641285)] = Scripmasterline[53]; }
                    else { row[SearchNValidate.GetResourceValue(5641285)] = 0; }
                    row[SearchNValidate.GetResourceValue(14162566)] = Scripmasterline[54];
                    row[SearchNValidate.GetResourceValue(8453295)] = Scripmasterline[55];
                    if (double.TryParse(Scripmasterline[56], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162583)] = Scripmasterline[56]; }
                    else { row[SearchNValidate.GetResourceValue(14162583)] = 0; }
                    row[SearchNValidate.GetResourceValue(14162598)] = Scripmasterline[57];
                    row[SearchNValidate.GetResourceValue(14162615)] = Scripmasterline[58];
                    if (double.TryParse(Scripmasterline[59], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162630)] = Scripmasterline[59]; }
                    else { row[SearchNValidate.GetResourceValue(14162630)] = 0; }
                    if (double.TryParse(Scripmasterline[60], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162643)] = Scripmasterline[60]; }
                    else { row[SearchNValidate.GetResourceValue(14162643)] = 0; }
                    if (double.TryParse(Scripmasterline[61], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162656)] = Scripmasterline[61]; }
                    else { row[SearchNValidate.GetResourceValue(14162656)] = 0; }
                    if (double.TryParse(Scripmasterline[62], out lnParsed))
                    { row[SearchNValidate.GetResourceValue(14162667)] = Scripmasterline[62]; }
                    else { row[SearchNValidate.GetResourceValue(14162667)] = 0; }
                    // Every new row starts with the flag column at 0, and the matching pass below
                    // raises it to 1 for matched rows.
                    row[SearchNValidate.GetResourceValue(14162835)] = 0;
                    loBookactivation.Rows.Add(row);
                }

                // Closed as soon as reading ends so the file is not held open during the database
                // update.
                if (sr != null) { sr.Close(); }

                // code for Corporate Action data
                List<string> dispnames = new List<string>();
                // The six lists are kept parallel: index k of each one holds values from the same
                // matched row, and the array binding below relies on that alignment.
                List<double> Cash = new List<double>();
                List<double> Bonus = new List<double>();
                List<double> Split = new List<double>();
                List<double> Rights = new List<double>();
                List<double> Dividend = new List<double>();


                // Walks every row of loBookactivation, both file rows and any rows from the second
                // query, and looks each one up in dtPrimary by the pair built from fields 5 and 9.
                for (int i = 0; i <= loBookactivation.Rows.Count - 1; i++)
                {
                    // An empty value is turned into null before the lookup, so Find receives null
                    // rather than an empty string in the second key position.
                    string lcDispname = Convert.ToString(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(14161845)]) == "" ? null : Convert.ToString(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(14161845)]);
                    DataRow drow = dtPrimary.Rows.Find(new object[] { loBookactivation.Rows[i][SearchNValidate.GetResourceValue(443551)], lcDispname });
                    if (drow != null)
                    {
                        // The key used by the update comes from the matched dtPrimary row, while
                        // the five figures come from the file row, where any text that did not
                        // parse was already stored as 0.
                        dispnames.Add(Convert.ToString(drow[SearchNValidate.GetResourceValue(533213)]));
                        Cash.Add(Convert.ToDouble(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(569574)]));
                        Bonus.Add(Convert.ToDouble(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(569539)]));
                        Split.Add(Convert.ToDouble(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(569504)]));
                        Rights.Add(Convert.ToDouble(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(569438)]));
                        Dividend.Add(Convert.ToDouble(loBookactivation.Rows[i][SearchNValidate.GetResourceValue(14161970)]));
                        loBookactivation.Rows[i][SearchNValidate.GetResourceValue(14162835)] = 1; // book flag 
                    }
                }

                // With no matches, no transaction is opened and nothing is written, but the table
                // is still returned with every flag at 0.
                if (dispnames.Count > 0)
                {
                    myTrans = loLdcommon.gcConn.BeginTransaction();
                    myCommand.Transaction = myTrans;
                    // BindByName carries the update keys as a Varchar2 input of size 10, with its
                    // array filled from dispnames.
                    OracleParameter BindByName = new OracleParameter(SearchNValidate.GetResourceValue(533482), OracleDbType.Varchar2, 10, ParameterDirection.Input);
                    OracleParameter Cash_par = new OracleParameter(SearchNValidate.GetResourceValue(14162860), OracleDbType.Double);
                    OracleParameter Bonus_par = new OracleParameter(SearchNValidate.GetResourceValue(14162895), OracleDbType.Double);
                    OracleParameter Split_par = new OracleParameter(SearchNValidate.GetResourceValue(14162934), OracleDbType.Double);
                    OracleParameter Rights_par = new OracleParameter(SearchNValidate.GetResourceValue(14162973), OracleDbType.Double);
                    OracleParameter dividend_par = new OracleParameter(SearchNValidate.GetResourceValue(14163016), OracleDbType.Double);

                    lcSqlstring = string.Empty;
                    lcSqlstring += SearchNValidate.GetResourceValue(14163047);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163078);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163171);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163272);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163373);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163482);
                    // The firm number is the only value built into the statement text; the per-row
                    // values arrive through the bound arrays.
                    lcSqlstring += SearchNValidate.GetResourceValue(14163565) + loLdcommon.gcFirmnumber + SearchNValidate.GetResourceValue(8864);
                    lcSqlstring += SearchNValidate.GetResourceValue(14163620);
                    myCommand.CommandText = lcSqlstring;
                    myCommand.CommandType = CommandType.Text;
                    myCommand.BindByName = true; // This is mandatory because of update value order should match the dbtype.. if ayn column reorder it shows conversion error
                    // ArrayBindCount tells the provider that each parameter value is an array of
                    // this length, so a single ExecuteNonQuery runs the statement once per matched
                    // row. With 3 matches, every array must hold exactly 3 elements in the same
                    // row order.
                    myCommand.ArrayBindCount = Convert.ToInt32(dispnames.Count());

                    BindByName.Value = dispnames.ToArray();
                    dividend_par.Value = Dividend.ToArray();
                    Cash_par.Value = Cash.ToArray();
                    Bonus_par.Value = Bonus.ToArray();
                    Split_par.Value = Split.ToArray();
                    Rights_par.Value = Rights.ToArray();

                    // Clearing the parameter collection first means only these six are bound. The
                    // add order (cash, bonus, split, rights, dividend, key) is free to differ from
                    // the statement because binding is by name.
                    myCommand.Parameters.Clear();
                    OracleParameter parCash = myCommand.Parameters.Add(Cash_par);
                    myCommand.Parameters.Add(Bonus_par);
                    OracleParameter parSplit = myCommand.Parameters.Add(Split_par);
                    OracleParameter parRights = myCommand.Parameters.Add(Rights_par);
                    OracleParameter parDividend = myCommand.Parameters.Add(dividend_par);
                    OracleParameter parBind = myCommand.Parameters.Add(BindByName);
                    // Commit ends the write, and an exception raised before it is caught below,
                    // where the open transaction is rolled back.
                    int insertedRowCount = myCommand.ExecuteNonQuery();
                    myTrans.Commit();
                }
                // The success message ends with the total row count of the returned table; for
                // example, 250 file lines give 250 when the second query returned no rows.
                loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(23245) + loBookactivation.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return loBookactivation;
            }
            catch (Exception Ex)
            {
                // The line number stays 0 unless the stack trace matches the resource pattern at a
                // position after its start. In that case, the text 6 characters past the located
                // marker is parsed as an integer.
                int lnError_Line_Num = 0;
                if (Regex.IsMatch(Ex.StackTrace, SearchNValidate.GetResourceValue(23252)))
                {
                    if (Regex.Match(Ex.StackTrace, SearchNValidate.GetResourceValue(23252)).Index > 0)
                    {
                        lnError_Line_Num = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(SearchNValidate.GetResourceValue(23263), 0) + 6));
                    }
                }

                // The message combines the exception text, the method name and that line number.
                // The log entry also records lcSqlstring, which holds the last SQL built before
                // the failure.
                loLdcommon.gcErrormessage = SearchNValidate.GetResourceValue(23276) + Ex.Message + System.Environment.NewLine + SearchNValidate.GetResourceValue(23323) + MethodBase.GetCurrentMethod().Name + SearchNValidate.GetResourceValue(218294) + lnError_Line_Num;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstring);
                // Cleanup runs in this order: reader, transaction, connection. myTrans is non-null
                // only if the update branch was entered.
                if (sr != null) { sr.Close(); }
                if (myTrans != null) { myTrans.Rollback(); }
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        

        }
    }
}
