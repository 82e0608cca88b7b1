/*
 * Builds a long Oracle query out of numbered Resource texts, runs it on the connection held by
 * loLdcommon, and writes the returned rows to delimited text files while listing the file names in
 * an out table. Intellect_Stockfile first checks the connection, the process bitness and both hold
 * file names. It then turns tcFirmfilter into several SQL fragments and splices them into three
 * queries: a settings query into a local table, a name query into tblFilename, and the main query
 * into tblStockdetails. Each row of tblStockdetails becomes one line in a per-group file and one
 * line in a per-group cost file, and combined copies are written when tnIpaddress is 1. Results
 * reach the caller only through loLdcommon.gcErrormessage and the out tables.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;

namespace Intellect
{
    public partial class Intellectfilexport
    {
		/* Procedure:	Intellect_Stockfile
			Remark:		This program will generate a text file with Intellect format.
		*/

        public void Intellect_Stockfile(string tcFirmfilter, System.DateTime tdPoadate, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out System.Data.DataTable tblFilename, out System.Data.DataTable tblErrorlog, int tnDeducttodayqty, int tnIpaddress, out System.Data.DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, Ldcommon.ldclasslibrary loLdcommon, string tcFirstoperation, int tnProductcontrol, out System.Data.DataTable tblFinance, string tcIsinHoldfile, int tnEntireStockbenefit, int tnCostaverageprice, string tcCostHoldfile)
        {
            // The out tables are created before any check because C# requires every out parameter
            // to be assigned on every return path. On the checked early exits below, only
            // tblErrorlog and tblFilename are reset to null, so tblStockdetails and tblFinance
            // come back as these empty tables.
            tblErrorlog = new System.Data.DataTable();
            tblFilename = new System.Data.DataTable();
            tblStockdetails = new System.Data.DataTable();
            tblFinance = new System.Data.DataTable();
            // The caller must open loLdcommon.gcConn before calling, because this method never
            // opens it and every query below reaches it through loLdcommon.moDataadapter. If the
            // connection is closed, the message from key 1 goes into gcErrormessage and the method
            // returns before the try block, so nothing is queried or written.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = Resource.getMessage(1);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblErrorlog = null;
                tblFilename = null;
                return;
            }
            // On a 64-bit operating system the process must also be 64-bit, or the method stops
            // with the message from key 205. On a 32-bit operating system both checks are skipped
            // and the method carries on.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = Resource.getMessage(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblErrorlog = null;
                    tblFilename = null;
                    return;
                }
            }
            // tbl receives the first small query, and the value in its first row decides whether
            // lcgroupwise is built. The four writers start as null so the closing code after the
            // loop and in the catch block can tell which of them were actually opened.
            DataTable tbl = new DataTable();
            StreamWriter srOpenwritefile = null;
            StreamWriter srOpenwritefilecsw = null;
            StreamWriter srOpenwritefilefff = null;
            StreamWriter srOpenwritefilekkk = null;
            string lsSql = string.Empty;
            // Each fragment starts empty and is filled only when a firm filter is given. Appending
            // an empty fragment leaves the SQL text as it was, so the same query builder serves
            // both the filtered and the unfiltered case.
            string lcSharestring, lcsharestring, lcfirmstring, lcfirmstr, lcFirstfirmname, lcFirstfirmcode, lcFirstperattsrting, lcashareattsrt, lcsharestrg, lcgstsql, lcFirstFirmo, lcFirstFirm, lcFirstFirmoo, lcFinasql, lcgroupwise, strfilename;
            try
            {
                // Both hold file names are required because they form the tail of every output
                // file name. Each missing name has its own message key, so the caller can tell
                // which one was absent. These checks run inside the try block and close the
                // connection before returning.
                if (string.IsNullOrEmpty(tcIsinHoldfile))
                {
                    loLdcommon.gcErrormessage = Resource.getMessage(2555435);
                    tblErrorlog = null;
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }
                if (string.IsNullOrEmpty(tcCostHoldfile))
                {
                    loLdcommon.gcErrormessage = Resource.getMessage(11177661);
                    tblErrorlog = null;
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }
                // lcSharestring is filled whether or not a filter is given. It reaches the main
                // query only through the clause added when tnDeducttodayqty is 0.
                lcSharestring = Resource.getMessage(2555540);
                lcsharestring = string.Empty;
                lcfirmstring = string.Empty;
                lcfirmstr = string.Empty;
                lcFirstfirmname = string.Empty;
                lcFirstfirmcode = string.Empty;
                lcFirstperattsrting = Resource.getMessage(2555559) + lcSharestring + Resource.getMessage(8864);
                lcashareattsrt = string.Empty;
                lcsharestrg = string.Empty;
                lcgstsql = string.Empty;
                lcFirstFirmo = string.Empty;
                lcFirstFirm = string.Empty;
                lcFirstFirmoo = string.Empty;
                lcFinasql = string.Empty;
                // A blank or whitespace-only filter skips this block, so every filter fragment
                // stays empty except lcFirstFirm, which gets its closing text below. A null filter
                // throws a NullReferenceException on Trim here, and the catch block handles it.
                if (tcFirmfilter.Trim() != string.Empty)
                {
                    // Each single quote is doubled, as SQL string literals require, before the
                    // filter is spliced into the SQL text. This runs once, so every fragment built
                    // below gets the escaped form, and the catch block later logs the escaped
                    // filter too.
                    tcFirmfilter = tcFirmfilter.Replace("'", "''");
                    // Every fragment follows one pattern: a prefix of its own, then the filter
                    // with each separator (key 371 text) replaced by a joining text of its own,
                    // then the closing text from key 417. For a filter holding two codes joined by
                    // the separator, the result is prefix + code1 + joining text + code2 + closing
                    // text. Fragments differ only in prefix and joining text because each one is
                    // spliced into a different place in the queries.
                    lcsharestring = lcsharestring + Resource.getMessage(2555616) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2555665)) + Resource.getMessage(417);
                    lcFirstfirmcode = lcFirstfirmcode + Resource.getMessage(2555712) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2555771)) + Resource.getMessage(417);
                    lcfirmstring = lcfirmstring + Resource.getMessage(27149) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2555824)) + Resource.getMessage(417);
                    lcfirmstr = lcfirmstr + Resource.getMessage(242844) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(242893)) + Resource.getMessage(417);
                    lcFirstfirmname = lcFirstfirmname + Resource.getMessage(2555875) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2555930)) + Resource.getMessage(417);
                    lcFirstperattsrting = lcFirstperattsrting + Resource.getMessage(2555983) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556048)) + Resource.getMessage(417);
                    lcashareattsrt = lcashareattsrt + Resource.getMessage(244955) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(245012)) + Resource.getMessage(417);
                    // When tnLoginFirm is 1, these five fragments are built from
                    // loLdcommon.gcFirmnumber with the closing text from key 8864, not from the
                    // filter. The other fragments keep using the filter. Because this test sits
                    // inside the non-blank filter branch, gcFirmnumber is never used here when no
                    // filter is given.
                    if (tnLoginFirm == 1)
                    {
                        lcsharestrg = lcsharestrg + Resource.getMessage(2556111) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                        lcFirstFirm = lcFirstFirm + Resource.getMessage(2556164) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                        lcFirstFirmo = lcFirstFirmo + Resource.getMessage(2556213) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                        lcgstsql = lcgstsql + Resource.getMessage(2556264) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                        lcFinasql = lcFinasql + Resource.getMessage(2556317) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                    }
                    else
                    {
                        lcsharestrg = lcsharestrg + Resource.getMessage(2556374) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556429)) + Resource.getMessage(417);
                        lcFirstFirm = lcFirstFirm + Resource.getMessage(2556478) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556529)) + Resource.getMessage(417);
                        lcFirstFirmo = lcFirstFirmo + Resource.getMessage(2556574) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556627)) + Resource.getMessage(417);
                        lcgstsql = lcgstsql + Resource.getMessage(2556678) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556733)) + Resource.getMessage(417);
                        // The finance fragment searches the filter for the text from key 620739,
                        // not from key 371, so its codes are split on that text when the joining
                        // text is put in.
                        lcFinasql = lcFinasql + Resource.getMessage(2556782) + tcFirmfilter.Replace(Resource.getMessage(620739), Resource.getMessage(2556839)) + Resource.getMessage(417);
                    };
                    // lcFirstFirmoo is built from the filter whatever tnLoginFirm is. It is the
                    // only fragment appended to the first query.
                    lcFirstFirmoo = lcFirstFirmoo + Resource.getMessage(2556894) + tcFirmfilter.Replace(Resource.getMessage(371), Resource.getMessage(2556969)) + Resource.getMessage(417);
                };
                // lcFirstFirm always gets one of two closing texts appended: the key 2557042 text
                // after a built fragment, or the key 2557236 text on its own when no fragment was
                // built. For a blank filter, the main query therefore receives just the key
                // 2557236 text in this place.
                if (lcFirstFirm != string.Empty)
                {
                    lcFirstFirm = lcFirstFirm + Resource.getMessage(2557042);
                }
                else
                {
                    lcFirstFirm = lcFirstFirm + Resource.getMessage(2557236);
                };

                lsSql = string.Empty;
                lcgroupwise = string.Empty;
                // The first query is four fixed parts plus lcFirstFirmoo. loLdcommon.moDataadapter
                // is replaced for each query, so the adapter left on the shared object after the
                // method ends is the last one created. The row count that Fill returns is not used
                // for any decision.
                lsSql = lsSql + Resource.getMessage(319054);
                lsSql = lsSql + Resource.getMessage(2557434);
                lsSql = lsSql + Resource.getMessage(2557497);
                lsSql = lsSql + Resource.getMessage(2557572) + lcFirstFirmoo;
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lsSql, loLdcommon.gcConn);
                int lnResultreport2 = loLdcommon.moDataadapter.Fill(tbl);

                // The second query fills tblFilename. Its result must include the columns named by
                // keys 443436 and 445118, because rows are added by those names later; a missing
                // column makes the DataRow indexer throw, and the catch block handles it. Rows
                // returned here stay in the table ahead of the rows added for the output files.
                lsSql = Resource.getMessage(444944);
                lsSql = lsSql + Resource.getMessage(445015);
                lsSql = lsSql + Resource.getMessage(445058);
                lsSql = lsSql + Resource.getMessage(445079);
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lsSql, loLdcommon.gcConn);
                int lnResultrepo = loLdcommon.moDataadapter.Fill(tblFilename);

                if (Convert.ToDouble(tbl.Rows[0][Resource.getMessage(2131902)]) != 0)
                {
                    lcgroupwise = lcgroupwise + Resource.getMessage(136337);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2557653);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113068);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113311);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113487);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2557847);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113153);
                    lcgroupwise = lcgroupwise + Resource.getMessage(326928);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113580);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113675);
                    lcgroupwise = lcgroupwise + Resource.getMessage(113786);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2557950);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558075);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558213);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558347);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558428);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558507);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558598);
                    lcgroupwise = lcgroupwise + Resource.getMessage(1395687);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558649);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558835);
                    lcgroupwise = lcgroupwise + Resource.getMessage(331561);
                    lcgroupwise = lcgroupwise + Resource.getMessage(54842);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559005);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559066);
                    lcgroupwise = lcgroupwise + Resource.getMessage(1395687);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559115);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2558835);
                    lcgroupwise = lcgroupwise + Resource.getMessage(331561);
                    lcgroupwise = lcgroupwise + Resource.getMessage(54842);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559301);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559360);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559407);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11177797);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559456);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2559499);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2816306);
                    lcgroupwise = lcgroupwise + Resource.getMessage(336145);
                    lcgroupwise = lcgroupwise + Resource.getMessage(10024651);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11177854);
                    lcgroupwise = lcgroupwise + Resource.getMessage(6894651);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11177947);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178058);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2098326);
                    lcgroupwise = lcgroupwise + Resource.getMessage(4213104);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2688072);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178161);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178264);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178396);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178540);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178603);
                    lcgroupwise = lcgroupwise + Resource.getMessage(10734342);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178664);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178727);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178790);
                    // This is the only filter-dependent part of lcgroupwise: lcfirmstring placed
                    // between the key 11178915 text and the key 5262 text. With a blank filter,
                    // the two fixed texts are joined with nothing between them.
                    lcgroupwise = lcgroupwise + Resource.getMessage(11178915) + lcfirmstring + Resource.getMessage(5262);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11179095);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11179210);
                    lcgroupwise = lcgroupwise + Resource.getMessage(11179277);
                    lcgroupwise = lcgroupwise + Resource.getMessage(17496);
                    lcgroupwise = lcgroupwise + Resource.getMessage(466885);
                    lcgroupwise = lcgroupwise + Resource.getMessage(466934);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2561720);
                    lcgroupwise = lcgroupwise + Resource.getMessage(17496);
                    lcgroupwise = lcgroupwise + Resource.getMessage(466885);
                    lcgroupwise = lcgroupwise + Resource.getMessage(466934);
                    lcgroupwise = lcgroupwise + Resource.getMessage(2561720);
                };

                // The main statement is plain string concatenation, so the order of the appended
                // parts is the order of the SQL text; moving or dropping a line changes the
                // statement that runs. lsSql is also what the catch block logs, so after a failure
                // the log holds whichever statement was being built or run at that moment.
                lsSql = string.Empty;
                lsSql = lsSql + Resource.getMessage(2561775);
                lsSql = lsSql + Resource.getMessage(243083);
                lsSql = lsSql + Resource.getMessage(2561820);
                lsSql = lsSql + Resource.getMessage(2561881);
                // lcsharestrg is empty unless a filter was given. Its source depends on
                // tnLoginFirm: gcFirmnumber when it is 1, otherwise the filter.
                lsSql = lsSql + Resource.getMessage(2561958) + lcsharestrg;
                lsSql = lsSql + Resource.getMessage(2360476);
                lsSql = lsSql + Resource.getMessage(2562005);
                lsSql = lsSql + Resource.getMessage(2562058);
                lsSql = lsSql + Resource.getMessage(2562097);
                lsSql = lsSql + Resource.getMessage(2505784);
                lsSql = lsSql + Resource.getMessage(2562122);
                lsSql = lsSql + Resource.getMessage(2562237);
                lsSql = lsSql + Resource.getMessage(2562352);
                // lcgstsql is appended the same way as lcsharestrg. It comes from the same
                // tnLoginFirm choice, with its own prefix and joining text.
                lsSql = lsSql + Resource.getMessage(2562463) + lcgstsql;
                lsSql = lsSql + Resource.getMessage(2562512);
                lsSql = lsSql + Resource.getMessage(2562551);
                lsSql = lsSql + Resource.getMessage(1193329);
                lsSql = lsSql + Resource.getMessage(2562624);
                lsSql = lsSql + Resource.getMessage(2562709);
                lsSql = lsSql + Resource.getMessage(2562802);
                // lcFirstFirm always has its closing text, so this part of the main query is never
                // left with only the key 2562905 and key 5262 texts.
                lsSql = lsSql + Resource.getMessage(2562905) + lcFirstFirm + Resource.getMessage(5262);
                lsSql = lsSql + Resource.getMessage(2562948);
                lsSql = lsSql + Resource.getMessage(2562989);
                lsSql = lsSql + Resource.getMessage(131092);
                lsSql = lsSql + Resource.getMessage(2563052);
                lsSql = lsSql + Resource.getMessage(2563109);
                lsSql = lsSql + Resource.getMessage(1771626);
                lsSql = lsSql + Resource.getMessage(2563150);
                lsSql = lsSql + Resource.getMessage(2563237);
                lsSql = lsSql + Resource.getMessage(2563348);
                lsSql = lsSql + Resource.getMessage(2563455);
                lsSql = lsSql + Resource.getMessage(2563570);
                lsSql = lsSql + Resource.getMessage(2563667);
                lsSql = lsSql + Resource.getMessage(2563794);
                // lcFirstFirmo is placed between the key 2563849 text and the key 5262 text. With
                // a blank filter, only those two texts remain here.
                lsSql = lsSql + Resource.getMessage(2563849) + lcFirstFirmo + Resource.getMessage(5262);
                lsSql = lsSql + Resource.getMessage(8869);
                lsSql = lsSql + Resource.getMessage(2563942);
                // The same tnCostaverageprice flag is read in three places: this long block, a
                // choice between two text pairs further down, and three extra texts near the end.
                // With 1, all three additions are made. With any other value, the block and the
                // three texts are left out, and the other pair of the choice is used.
                if (tnCostaverageprice == 1)
                {
                    lsSql = lsSql + Resource.getMessage(11179370);
                    lsSql = lsSql + Resource.getMessage(11179413);
                    lsSql = lsSql + Resource.getMessage(11179522);
                    lsSql = lsSql + Resource.getMessage(11179631);
                    lsSql = lsSql + Resource.getMessage(11179732);
                    lsSql = lsSql + Resource.getMessage(11179841);
                    lsSql = lsSql + Resource.getMessage(11179950);
                    lsSql = lsSql + Resource.getMessage(11180059);
                    lsSql = lsSql + Resource.getMessage(11180156);
                    lsSql = lsSql + Resource.getMessage(11180281);
                    lsSql = lsSql + Resource.getMessage(11180406);
                    lsSql = lsSql + Resource.getMessage(11180511);
                    lsSql = lsSql + Resource.getMessage(11180616);
                    lsSql = lsSql + Resource.getMessage(11180717);
                    lsSql = lsSql + Resource.getMessage(5884042);
                    lsSql = lsSql + Resource.getMessage(11180826);
                    lsSql = lsSql + Resource.getMessage(11180943);
                    lsSql = lsSql + Resource.getMessage(195574);
                    lsSql = lsSql + Resource.getMessage(6346);
                    lsSql = lsSql + Resource.getMessage(11181095);
                    lsSql = lsSql + Resource.getMessage(11181176);
                    lsSql = lsSql + Resource.getMessage(11181277);
                    lsSql = lsSql + Resource.getMessage(5884042);
                    lsSql = lsSql + Resource.getMessage(11181386);
                    lsSql = lsSql + Resource.getMessage(11181503);
                    lsSql = lsSql + Resource.getMessage(195574);
                    lsSql = lsSql + Resource.getMessage(6346);
                    lsSql = lsSql + Resource.getMessage(11181655);
                    lsSql = lsSql + Resource.getMessage(11181736);
                    lsSql = lsSql + Resource.getMessage(11181833);
                    lsSql = lsSql + Resource.getMessage(11181960);
                    lsSql = lsSql + Resource.getMessage(11182077);
                    lsSql = lsSql + Resource.getMessage(11182186);
                    lsSql = lsSql + Resource.getMessage(11182299);
                    lsSql = lsSql + Resource.getMessage(11182561);
                    lsSql = lsSql + Resource.getMessage(11182670);
                    lsSql = lsSql + Resource.getMessage(11182783);
                    lsSql = lsSql + Resource.getMessage(11182904);
                    lsSql = lsSql + Resource.getMessage(11183009);
                    lsSql = lsSql + Resource.getMessage(11183110);
                    lsSql = lsSql + Resource.getMessage(11183248);
                    lsSql = lsSql + Resource.getMessage(11183353);
                    lsSql = lsSql + Resource.getMessage(11183491);
                    lsSql = lsSql + Resource.getMessage(11183600);
                    lsSql = lsSql + Resource.getMessage(11183725);
                    lsSql = lsSql + Resource.getMessage(11183838);
                    lsSql = lsSql + Resource.getMessage(11183963);
                    lsSql = lsSql + Resource.getMessage(11184068);
                    lsSql = lsSql + Resource.getMessage(1489353);
                    lsSql = lsSql + Resource.getMessage(11184175);
                    lsSql = lsSql + Resource.getMessage(11184298);
                    lsSql = lsSql + Resource.getMessage(11184432);
                    lsSql = lsSql + Resource.getMessage(11184557);
                    lsSql = lsSql + Resource.getMessage(11184691);
                    lsSql = lsSql + Resource.getMessage(11184825);
                    lsSql = lsSql + Resource.getMessage(11184959);
                    lsSql = lsSql + Resource.getMessage(11185080);
                    lsSql = lsSql + Resource.getMessage(11185230);
                    lsSql = lsSql + Resource.getMessage(11185380);
                    lsSql = lsSql + Resource.getMessage(11185499);
                    lsSql = lsSql + Resource.getMessage(11185629);
                    lsSql = lsSql + Resource.getMessage(10210598);
                    lsSql = lsSql + Resource.getMessage(11185724);
                    lsSql = lsSql + Resource.getMessage(11185868);
                    lsSql = lsSql + Resource.getMessage(44944);
                    lsSql = lsSql + Resource.getMessage(45005);
                    lsSql = lsSql + Resource.getMessage(11185993);
                    lsSql = lsSql + Resource.getMessage(11186076);
                    lsSql = lsSql + Resource.getMessage(332921);
                    lsSql = lsSql + Resource.getMessage(11186173);
                    lsSql = lsSql + Resource.getMessage(11186315);
                    lsSql = lsSql + Resource.getMessage(73579);
                    lsSql = lsSql + Resource.getMessage(333738);
                    lsSql = lsSql + Resource.getMessage(11186491);
                    lsSql = lsSql + Resource.getMessage(11186580);
                    lsSql = lsSql + Resource.getMessage(4417330);
                    lsSql = lsSql + Resource.getMessage(11186677);
                    lsSql = lsSql + Resource.getMessage(11186821);
                    lsSql = lsSql + Resource.getMessage(12311);
                    lsSql = lsSql + Resource.getMessage(460702);
                    lsSql = lsSql + Resource.getMessage(11186961);
                    lsSql = lsSql + Resource.getMessage(11187048);
                    lsSql = lsSql + Resource.getMessage(2958442);
                    lsSql = lsSql + Resource.getMessage(11187151);
                    lsSql = lsSql + Resource.getMessage(11187301);
                    lsSql = lsSql + Resource.getMessage(197754);
                    lsSql = lsSql + Resource.getMessage(393169);
                    lsSql = lsSql + Resource.getMessage(11187491);
                    lsSql = lsSql + Resource.getMessage(11187584);
                    lsSql = lsSql + Resource.getMessage(461299);
                    lsSql = lsSql + Resource.getMessage(11187726);
                    lsSql = lsSql + Resource.getMessage(11187874);
                    lsSql = lsSql + Resource.getMessage(197754);
                    lsSql = lsSql + Resource.getMessage(362290);
                    lsSql = lsSql + Resource.getMessage(11188136);
                    lsSql = lsSql + Resource.getMessage(11188227);
                    lsSql = lsSql + Resource.getMessage(11188427);
                    lsSql = lsSql + Resource.getMessage(11188548);
                    lsSql = lsSql + Resource.getMessage(11188736);
                    lsSql = lsSql + Resource.getMessage(11188843);
                    lsSql = lsSql + Resource.getMessage(11189007);
                    lsSql = lsSql + Resource.getMessage(11189145);
                    lsSql = lsSql + Resource.getMessage(11188843);
                    lsSql = lsSql + Resource.getMessage(11189254);
                    lsSql = lsSql + Resource.getMessage(11189363);
                    lsSql = lsSql + Resource.getMessage(11189537);
                    lsSql = lsSql + Resource.getMessage(11189737);
                    lsSql = lsSql + Resource.getMessage(11189832);
                    lsSql = lsSql + Resource.getMessage(11189976);
                    lsSql = lsSql + Resource.getMessage(11190103);
                    lsSql = lsSql + Resource.getMessage(11190226);
                    lsSql = lsSql + Resource.getMessage(11190386);
                    lsSql = lsSql + Resource.getMessage(11190513);
                    lsSql = lsSql + Resource.getMessage(11190673);
                    lsSql = lsSql + Resource.getMessage(11190805);
                    lsSql = lsSql + Resource.getMessage(11190953);
                    lsSql = lsSql + Resource.getMessage(11191089);
                    lsSql = lsSql + Resource.getMessage(11191237);
                    lsSql = lsSql + Resource.getMessage(11191364);
                    lsSql = lsSql + Resource.getMessage(11191494);
                    lsSql = lsSql + Resource.getMessage(11191634);
                    lsSql = lsSql + Resource.getMessage(11191774);
                    lsSql = lsSql + Resource.getMessage(11191906);
                    lsSql = lsSql + Resource.getMessage(11192046);
                    lsSql = lsSql + Resource.getMessage(11192186);
                    lsSql = lsSql + Resource.getMessage(11192326);
                    lsSql = lsSql + Resource.getMessage(11192453);
                    lsSql = lsSql + Resource.getMessage(11192609);
                    lsSql = lsSql + Resource.getMessage(11192765);
                    lsSql = lsSql + Resource.getMessage(11192899);
                    lsSql = lsSql + Resource.getMessage(11193033);
                    lsSql = lsSql + Resource.getMessage(11193160);
                    lsSql = lsSql + Resource.getMessage(461299);
                    lsSql = lsSql + Resource.getMessage(11193298);
                    lsSql = lsSql + Resource.getMessage(393169);
                    lsSql = lsSql + Resource.getMessage(11193438);
                    lsSql = lsSql + Resource.getMessage(83055);
                    lsSql = lsSql + Resource.getMessage(11193582);
                    lsSql = lsSql + Resource.getMessage(11193800);
                    lsSql = lsSql + Resource.getMessage(11194002);
                    lsSql = lsSql + Resource.getMessage(4920353);
                    lsSql = lsSql + Resource.getMessage(11194160);
                    lsSql = lsSql + Resource.getMessage(84610);
                    lsSql = lsSql + Resource.getMessage(11194302);
                    lsSql = lsSql + Resource.getMessage(83055);
                    lsSql = lsSql + Resource.getMessage(11194446);
                    lsSql = lsSql + Resource.getMessage(11194686);
                    lsSql = lsSql + Resource.getMessage(11194888);
                    lsSql = lsSql + Resource.getMessage(4920353);
                    lsSql = lsSql + Resource.getMessage(11195046);
                    lsSql = lsSql + Resource.getMessage(84610);
                    lsSql = lsSql + Resource.getMessage(11195194);
                    lsSql = lsSql + Resource.getMessage(11195291);
                    lsSql = lsSql + Resource.getMessage(11195431);
                    lsSql = lsSql + Resource.getMessage(11195579);
                    lsSql = lsSql + Resource.getMessage(11195723);
                    lsSql = lsSql + Resource.getMessage(11195873);
                    lsSql = lsSql + Resource.getMessage(11195920);
                    lsSql = lsSql + Resource.getMessage(11196080);
                    lsSql = lsSql + Resource.getMessage(11196199);
                    lsSql = lsSql + Resource.getMessage(11196333);
                    lsSql = lsSql + Resource.getMessage(11196465);
                    lsSql = lsSql + Resource.getMessage(11196607);
                    lsSql = lsSql + Resource.getMessage(11196775);
                    lsSql = lsSql + Resource.getMessage(11196935);
                    lsSql = lsSql + Resource.getMessage(11197091);
                    lsSql = lsSql + Resource.getMessage(11197269);
                    lsSql = lsSql + Resource.getMessage(11197455);
                    lsSql = lsSql + Resource.getMessage(11197589);
                    lsSql = lsSql + Resource.getMessage(11197704);
                    lsSql = lsSql + Resource.getMessage(11197817);
                    lsSql = lsSql + Resource.getMessage(11064765);
                    lsSql = lsSql + Resource.getMessage(11197951);
                    lsSql = lsSql + Resource.getMessage(11198099);
                    lsSql = lsSql + Resource.getMessage(1215398);
                    lsSql = lsSql + Resource.getMessage(2581467);
                    lsSql = lsSql + Resource.getMessage(11198218);
                    lsSql = lsSql + Resource.getMessage(11198360);
                    lsSql = lsSql + Resource.getMessage(11198562);
                    lsSql = lsSql + Resource.getMessage(11198734);
                    lsSql = lsSql + Resource.getMessage(2628565);
                    lsSql = lsSql + Resource.getMessage(11198904);
                    lsSql = lsSql + Resource.getMessage(11198562);
                    lsSql = lsSql + Resource.getMessage(11198734);
                    lsSql = lsSql + Resource.getMessage(2582033);
                    lsSql = lsSql + Resource.getMessage(11199106);
                    lsSql = lsSql + Resource.getMessage(11199205);
                    lsSql = lsSql + Resource.getMessage(11199403);
                    lsSql = lsSql + Resource.getMessage(11199559);
                    lsSql = lsSql + Resource.getMessage(11199715);
                    lsSql = lsSql + Resource.getMessage(11199865);
                    lsSql = lsSql + Resource.getMessage(11200017);
                    lsSql = lsSql + Resource.getMessage(11200221);
                    lsSql = lsSql + Resource.getMessage(11199403);
                    lsSql = lsSql + Resource.getMessage(11199559);
                    lsSql = lsSql + Resource.getMessage(11199715);
                    lsSql = lsSql + Resource.getMessage(11199865);
                    lsSql = lsSql + Resource.getMessage(11200387);
                    lsSql = lsSql + Resource.getMessage(11200601);
                    lsSql = lsSql + Resource.getMessage(11200769);
                    lsSql = lsSql + Resource.getMessage(11199559);
                    lsSql = lsSql + Resource.getMessage(11199715);
                    lsSql = lsSql + Resource.getMessage(11199865);
                    lsSql = lsSql + Resource.getMessage(11200927);
                    lsSql = lsSql + Resource.getMessage(11200221);
                    lsSql = lsSql + Resource.getMessage(11200769);
                    lsSql = lsSql + Resource.getMessage(11201143);
                    lsSql = lsSql + Resource.getMessage(11201333);
                    lsSql = lsSql + Resource.getMessage(11200769);
                    lsSql = lsSql + Resource.getMessage(11201511);
                    lsSql = lsSql + Resource.getMessage(11201701);
                    lsSql = lsSql + Resource.getMessage(11201871);
                    lsSql = lsSql + Resource.getMessage(11201956);
                    lsSql = lsSql + Resource.getMessage(11202118);
                    lsSql = lsSql + Resource.getMessage(5880440);
                    lsSql = lsSql + Resource.getMessage(5340615);
                    lsSql = lsSql + Resource.getMessage(11202252);
                    lsSql = lsSql + Resource.getMessage(11202408);
                    lsSql = lsSql + Resource.getMessage(11202624);
                    lsSql = lsSql + Resource.getMessage(11202802);
                    lsSql = lsSql + Resource.getMessage(5671909);
                    lsSql = lsSql + Resource.getMessage(5684898);
                    lsSql = lsSql + Resource.getMessage(11202980);
                    lsSql = lsSql + Resource.getMessage(11203077);
                    lsSql = lsSql + Resource.getMessage(5949185);
                    lsSql = lsSql + Resource.getMessage(11203160);
                    lsSql = lsSql + Resource.getMessage(11203344);
                    lsSql = lsSql + Resource.getMessage(11201871);
                    lsSql = lsSql + Resource.getMessage(11201956);
                    lsSql = lsSql + Resource.getMessage(11202118);
                    lsSql = lsSql + Resource.getMessage(5880440);
                    lsSql = lsSql + Resource.getMessage(5340615);
                    lsSql = lsSql + Resource.getMessage(11202252);
                    lsSql = lsSql + Resource.getMessage(5684898);
                    lsSql = lsSql + Resource.getMessage(5671909);
                    lsSql = lsSql + Resource.getMessage(11203514);
                    lsSql = lsSql + Resource.getMessage(11203730);
                    lsSql = lsSql + Resource.getMessage(11203910);
                    lsSql = lsSql + Resource.getMessage(11202980);
                    lsSql = lsSql + Resource.getMessage(11204096);
                    lsSql = lsSql + Resource.getMessage(5946607);
                    lsSql = lsSql + Resource.getMessage(11204177);
                    lsSql = lsSql + Resource.getMessage(11204359);
                    lsSql = lsSql + Resource.getMessage(5955838);
                    lsSql = lsSql + Resource.getMessage(11204561);
                    lsSql = lsSql + Resource.getMessage(11204737);
                    lsSql = lsSql + Resource.getMessage(11204877);
                    // lcsharestring appears here inside the cost-average block and again twice in
                    // the common part. The filter therefore reaches the main query in more places
                    // when tnCostaverageprice is 1.
                    lsSql = lsSql + Resource.getMessage(11204988) + lcsharestring;
                    lsSql = lsSql + Resource.getMessage(10106930);
                    lsSql = lsSql + Resource.getMessage(10107057);
                    lsSql = lsSql + Resource.getMessage(11205083);
                    lsSql = lsSql + Resource.getMessage(137839);
                    lsSql = lsSql + Resource.getMessage(11205192);
                    lsSql = lsSql + Resource.getMessage(45601);
                    lsSql = lsSql + Resource.getMessage(138616);
                    lsSql = lsSql + Resource.getMessage(187040);
                    lsSql = lsSql + Resource.getMessage(11205285);
                    lsSql = lsSql + Resource.getMessage(11205346);
                    lsSql = lsSql + Resource.getMessage(11205401);
                    lsSql = lsSql + Resource.getMessage(11205490);
                    lsSql = lsSql + Resource.getMessage(11205583);
                    lsSql = lsSql + Resource.getMessage(11205672);
                    lsSql = lsSql + Resource.getMessage(11205878);
                    lsSql = lsSql + Resource.getMessage(11206052);
                    lsSql = lsSql + Resource.getMessage(11206280);
                    lsSql = lsSql + Resource.getMessage(11206514);
                    lsSql = lsSql + Resource.getMessage(11206692);
                    // loLdcommon.gcFirmnumber is spliced here between the key 10080070 and key
                    // 8864 texts. This happens whatever the filter or tnLoginFirm, but only inside
                    // the cost-average block.
                    lsSql = lsSql + Resource.getMessage(10080070) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                    lsSql = lsSql + Resource.getMessage(10080137);
                    lsSql = lsSql + Resource.getMessage(11206741);
                    lsSql = lsSql + Resource.getMessage(11206810);
                    lsSql = lsSql + Resource.getMessage(11206877);
                    lsSql = lsSql + Resource.getMessage(11206946);
                    lsSql = lsSql + Resource.getMessage(11207019);
                    lsSql = lsSql + Resource.getMessage(11207090);
                    lsSql = lsSql + Resource.getMessage(17796);
                    lsSql = lsSql + Resource.getMessage(10189806);
                    lsSql = lsSql + Resource.getMessage(11207191);
                };
                // From here on, the text is added on every call. Only the tnDeducttodayqty,
                // tnIpaddress, tnCostaverageprice and tnVarmargin tests and the spliced fragments
                // change it.
                lsSql = lsSql + Resource.getMessage(2564005);
                lsSql = lsSql + Resource.getMessage(2564040);
                lsSql = lsSql + Resource.getMessage(214125);
                lsSql = lsSql + Resource.getMessage(2564137);
                lsSql = lsSql + Resource.getMessage(1435654);
                lsSql = lsSql + Resource.getMessage(197955);
                lsSql = lsSql + Resource.getMessage(6346);
                lsSql = lsSql + Resource.getMessage(2564471);
                lsSql = lsSql + Resource.getMessage(2564550);
                lsSql = lsSql + Resource.getMessage(2564651);
                lsSql = lsSql + Resource.getMessage(2564754);
                lsSql = lsSql + Resource.getMessage(586012);
                lsSql = lsSql + Resource.getMessage(4506110);
                lsSql = lsSql + Resource.getMessage(11207256);
                lsSql = lsSql + Resource.getMessage(2566155);
                // lcFinasql, built with the tnLoginFirm choice, is appended after the key 2564954
                // text. It is empty when no filter was given.
                lsSql = lsSql + Resource.getMessage(2564954) + lcFinasql;
                lsSql = lsSql + Resource.getMessage(2565035);
                lsSql = lsSql + Resource.getMessage(2565126);
                lsSql = lsSql + Resource.getMessage(2565217);
                lsSql = lsSql + Resource.getMessage(2565308);
                lsSql = lsSql + Resource.getMessage(2565399);
                lsSql = lsSql + Resource.getMessage(2565490);
                lsSql = lsSql + Resource.getMessage(2565581);
                lsSql = lsSql + Resource.getMessage(2565672);
                lsSql = lsSql + Resource.getMessage(2565763);
                lsSql = lsSql + Resource.getMessage(2565854);
                lsSql = lsSql + Resource.getMessage(2565945);
                lsSql = lsSql + Resource.getMessage(2566256);
                lsSql = lsSql + Resource.getMessage(45601);
                lsSql = lsSql + Resource.getMessage(2566355);
                lsSql = lsSql + Resource.getMessage(2566422);
                lsSql = lsSql + Resource.getMessage(2566455);
                lsSql = lsSql + Resource.getMessage(2566548);
                lsSql = lsSql + Resource.getMessage(2566639);
                lsSql = lsSql + Resource.getMessage(2566742);
                lsSql = lsSql + Resource.getMessage(2566924);
                lsSql = lsSql + Resource.getMessage(2566981);
                lsSql = lsSql + Resource.getMessage(2567119);
                // lcsharestring appears a second time, after the key 2567269 text.
                lsSql = lsSql + Resource.getMessage(2567269) + lcsharestring;
                lsSql = lsSql + Resource.getMessage(2567354);
                lsSql = lsSql + Resource.getMessage(2567492);
                // tdPoadate is turned into text using the format string from key 1989 and followed
                // by the key 2010 text. The date reaches the SQL as literal text, not as a bound
                // parameter. The same rendering is repeated later with lcashareattsrt after it.
                lsSql = lsSql + Resource.getMessage(2567642) + tdPoadate.ToString(Resource.getMessage(1989)) + Resource.getMessage(2010);
                // When tnDeducttodayqty is 0, a clause built from lcSharestring and the key 8864
                // text is added. Any other value leaves the clause out.
                if (tnDeducttodayqty == 0)
                {
                    lsSql = lsSql + Resource.getMessage(2567739) + lcSharestring + Resource.getMessage(8864);
                }
                lsSql = lsSql + Resource.getMessage(242738);
                lsSql = lsSql + Resource.getMessage(522582);
                lsSql = lsSql + Resource.getMessage(1774515);
                lsSql = lsSql + Resource.getMessage(1774799);
                lsSql = lsSql + Resource.getMessage(2048652);
                lsSql = lsSql + Resource.getMessage(2567812);
                lsSql = lsSql + Resource.getMessage(2567976);
                lsSql = lsSql + Resource.getMessage(2568035);
                lsSql = lsSql + Resource.getMessage(2568144);
                // Here lcFirstfirmcode has the key 2568354 text replaced by the key 2568371 text.
                // A few parts later it is appended unchanged. A blank filter leaves it empty, and
                // Replace on an empty string returns an empty string.
                lsSql = lsSql + Resource.getMessage(2568257) + lcFirstfirmcode.Replace(Resource.getMessage(2568354), Resource.getMessage(2568371)) + Resource.getMessage(5262);
                lsSql = lsSql + Resource.getMessage(1498292);
                lsSql = lsSql + Resource.getMessage(2568402);
                lsSql = lsSql + Resource.getMessage(2568501);
                lsSql = lsSql + Resource.getMessage(2568548);
                lsSql = lsSql + Resource.getMessage(2568579);
                lsSql = lsSql + Resource.getMessage(2568668);
                lsSql = lsSql + Resource.getMessage(2568824);
                lsSql = lsSql + Resource.getMessage(2568929) + lcFirstfirmcode + Resource.getMessage(5262);
                lsSql = lsSql + Resource.getMessage(2568992);
                lsSql = lsSql + Resource.getMessage(2569037);
                lsSql = lsSql + Resource.getMessage(2569116);
                lsSql = lsSql + Resource.getMessage(11207373);
                lsSql = lsSql + Resource.getMessage(2569323);
                lsSql = lsSql + Resource.getMessage(2569424);
                lsSql = lsSql + Resource.getMessage(2569527);
                lsSql = lsSql + Resource.getMessage(2569646);
                lsSql = lsSql + Resource.getMessage(2569739);
                lsSql = lsSql + Resource.getMessage(2569844);
                lsSql = lsSql + Resource.getMessage(2569953);
                lsSql = lsSql + Resource.getMessage(2570064);
                lsSql = lsSql + Resource.getMessage(2570191);
                lsSql = lsSql + Resource.getMessage(2570327);
                lsSql = lsSql + Resource.getMessage(2570469);
                lsSql = lsSql + Resource.getMessage(2570609);
                lsSql = lsSql + Resource.getMessage(2570759);
                lsSql = lsSql + Resource.getMessage(2566548);
                lsSql = lsSql + Resource.getMessage(2566639);
                lsSql = lsSql + Resource.getMessage(2570852);
                lsSql = lsSql + Resource.getMessage(1194852);
                lsSql = lsSql + Resource.getMessage(2570919);
                lsSql = lsSql + Resource.getMessage(2571095);
                lsSql = lsSql + Resource.getMessage(6291);
                lsSql = lsSql + Resource.getMessage(199799);
                lsSql = lsSql + Resource.getMessage(2571180);
                lsSql = lsSql + Resource.getMessage(2571386);
                lsSql = lsSql + Resource.getMessage(1186707);
                lsSql = lsSql + Resource.getMessage(1186778);
                lsSql = lsSql + Resource.getMessage(2571576);
                lsSql = lsSql + Resource.getMessage(2571639);
                lsSql = lsSql + Resource.getMessage(2571716);
                lsSql = lsSql + Resource.getMessage(1194852);
                lsSql = lsSql + Resource.getMessage(2571781);
                lsSql = lsSql + Resource.getMessage(2571957);
                lsSql = lsSql + Resource.getMessage(2572048);
                lsSql = lsSql + Resource.getMessage(195842);
                lsSql = lsSql + Resource.getMessage(2572105);
                lsSql = lsSql + Resource.getMessage(2049142);
                lsSql = lsSql + Resource.getMessage(87915);
                lsSql = lsSql + Resource.getMessage(197821);
                lsSql = lsSql + Resource.getMessage(437935);
                lsSql = lsSql + Resource.getMessage(2572309);
                lsSql = lsSql + Resource.getMessage(2572384);
                lsSql = lsSql + Resource.getMessage(2572447);
                lsSql = lsSql + Resource.getMessage(11207456);
                lsSql = lsSql + Resource.getMessage(2572512);
                lsSql = lsSql + Resource.getMessage(2572571);
                lsSql = lsSql + Resource.getMessage(4328954);
                lsSql = lsSql + Resource.getMessage(401738);
                lsSql = lsSql + Resource.getMessage(11207529);
                lsSql = lsSql + Resource.getMessage(11207644);
                lsSql = lsSql + Resource.getMessage(11207751);
                lsSql = lsSql + Resource.getMessage(11207858);
                lsSql = lsSql + Resource.getMessage(11207988);
                lsSql = lsSql + Resource.getMessage(11208109);
                lsSql = lsSql + Resource.getMessage(11208230);
                lsSql = lsSql + Resource.getMessage(11208380);
                lsSql = lsSql + Resource.getMessage(11208542);
                lsSql = lsSql + Resource.getMessage(4561648);
                lsSql = lsSql + Resource.getMessage(4561814);
                lsSql = lsSql + Resource.getMessage(4561731);
                // lcsharestring is spliced a third time, between the key 5656840 and key 5262
                // texts.
                lsSql = lsSql + Resource.getMessage(5656840) + lcsharestring + Resource.getMessage(5262);
                lsSql = lsSql + Resource.getMessage(11208625);
                lsSql = lsSql + Resource.getMessage(4561310);
                lsSql = lsSql + Resource.getMessage(11208759);
                lsSql = lsSql + Resource.getMessage(11208848);
                lsSql = lsSql + Resource.getMessage(414808);
                lsSql = lsSql + Resource.getMessage(579772);
                lsSql = lsSql + Resource.getMessage(2574582);
                lsSql = lsSql + Resource.getMessage(2574647);
                // lcgroupwise is added at this point only when the first query's value was
                // nonzero. Otherwise an empty string is appended and the surrounding text joins
                // directly.
                lsSql = lsSql + lcgroupwise;
                lsSql = lsSql + Resource.getMessage(603993);
                lsSql = lsSql + Resource.getMessage(11208963);
                lsSql = lsSql + Resource.getMessage(2574928);
                lsSql = lsSql + Resource.getMessage(2575031);
                lsSql = lsSql + Resource.getMessage(2575136);
                lsSql = lsSql + Resource.getMessage(2575247);
                lsSql = lsSql + Resource.getMessage(2575368);
                lsSql = lsSql + Resource.getMessage(2575463);
                lsSql = lsSql + Resource.getMessage(2575570);
                lsSql = lsSql + Resource.getMessage(2575683);
                lsSql = lsSql + Resource.getMessage(2575813);
                lsSql = lsSql + Resource.getMessage(2575951);
                lsSql = lsSql + Resource.getMessage(2576095);
                lsSql = lsSql + Resource.getMessage(2576237);
                lsSql = lsSql + Resource.getMessage(2576389);
                lsSql = lsSql + Resource.getMessage(2576490);
                lsSql = lsSql + Resource.getMessage(606179);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2576583);
                lsSql = lsSql + Resource.getMessage(2576696);
                lsSql = lsSql + Resource.getMessage(2576852);
                lsSql = lsSql + Resource.getMessage(2576992);
                lsSql = lsSql + Resource.getMessage(2577232);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(358408);
                lsSql = lsSql + Resource.getMessage(2577430);
                lsSql = lsSql + Resource.getMessage(2577511);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2577576);
                lsSql = lsSql + Resource.getMessage(2577728);
                lsSql = lsSql + Resource.getMessage(2577870);
                lsSql = lsSql + Resource.getMessage(2578004);
                lsSql = lsSql + Resource.getMessage(2578125);
                lsSql = lsSql + Resource.getMessage(2578242);
                lsSql = lsSql + Resource.getMessage(2578363);
                lsSql = lsSql + Resource.getMessage(2578432);
                lsSql = lsSql + Resource.getMessage(2578584);
                lsSql = lsSql + Resource.getMessage(2578756);
                lsSql = lsSql + Resource.getMessage(1215398);
                lsSql = lsSql + Resource.getMessage(1215473);
                lsSql = lsSql + Resource.getMessage(1215552);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(195842);
                lsSql = lsSql + Resource.getMessage(2578857);
                lsSql = lsSql + Resource.getMessage(197821);
                lsSql = lsSql + Resource.getMessage(87915);
                lsSql = lsSql + Resource.getMessage(2579095);
                lsSql = lsSql + Resource.getMessage(437935);
                lsSql = lsSql + Resource.getMessage(2579190);
                lsSql = lsSql + Resource.getMessage(2579271);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2579334);
                lsSql = lsSql + Resource.getMessage(2579490);
                lsSql = lsSql + Resource.getMessage(2579714);
                lsSql = lsSql + Resource.getMessage(2579894);
                lsSql = lsSql + Resource.getMessage(2578363);
                lsSql = lsSql + Resource.getMessage(2580060);
                lsSql = lsSql + Resource.getMessage(2580270);
                lsSql = lsSql + Resource.getMessage(2580385);
                lsSql = lsSql + Resource.getMessage(1215398);
                lsSql = lsSql + Resource.getMessage(1215473);
                lsSql = lsSql + Resource.getMessage(1215552);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(2578363);
                lsSql = lsSql + Resource.getMessage(2580492);
                lsSql = lsSql + Resource.getMessage(2580666);
                lsSql = lsSql + Resource.getMessage(2580828);
                lsSql = lsSql + Resource.getMessage(2580984);
                lsSql = lsSql + Resource.getMessage(2581158);
                lsSql = lsSql + Resource.getMessage(2581352);
                lsSql = lsSql + Resource.getMessage(1215398);
                lsSql = lsSql + Resource.getMessage(2581467);
                lsSql = lsSql + Resource.getMessage(2581552);
                lsSql = lsSql + Resource.getMessage(2581768);
                lsSql = lsSql + Resource.getMessage(1211892);
                lsSql = lsSql + Resource.getMessage(1503906);
                lsSql = lsSql + Resource.getMessage(2581908);
                lsSql = lsSql + Resource.getMessage(2582033);
                lsSql = lsSql + Resource.getMessage(1215552);
                lsSql = lsSql + Resource.getMessage(2582116);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2582195);
                lsSql = lsSql + Resource.getMessage(2582349);
                lsSql = lsSql + Resource.getMessage(2582493);
                lsSql = lsSql + Resource.getMessage(2582629);
                lsSql = lsSql + Resource.getMessage(2582744);
                lsSql = lsSql + Resource.getMessage(2582880);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(358408);
                lsSql = lsSql + Resource.getMessage(2582993);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2582195);
                lsSql = lsSql + Resource.getMessage(2582349);
                lsSql = lsSql + Resource.getMessage(2582493);
                lsSql = lsSql + Resource.getMessage(2582629);
                lsSql = lsSql + Resource.getMessage(11209044);
                lsSql = lsSql + Resource.getMessage(2582744);
                lsSql = lsSql + Resource.getMessage(2582880);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(358408);
                lsSql = lsSql + Resource.getMessage(11209161);
                lsSql = lsSql + Resource.getMessage(2583074);
                lsSql = lsSql + Resource.getMessage(1283407);
                lsSql = lsSql + Resource.getMessage(2582195);
                lsSql = lsSql + Resource.getMessage(2582349);
                lsSql = lsSql + Resource.getMessage(2582493);
                lsSql = lsSql + Resource.getMessage(2583135);
                lsSql = lsSql + Resource.getMessage(2582880);
                lsSql = lsSql + Resource.getMessage(334606);
                lsSql = lsSql + Resource.getMessage(358408);
                lsSql = lsSql + Resource.getMessage(2583271);
                lsSql = lsSql + Resource.getMessage(8100615);
                lsSql = lsSql + Resource.getMessage(7590786);
                lsSql = lsSql + Resource.getMessage(11209250);
                lsSql = lsSql + Resource.getMessage(11209380);
                lsSql = lsSql + Resource.getMessage(11209499);
                lsSql = lsSql + Resource.getMessage(7763459);
                lsSql = lsSql + Resource.getMessage(11209610);
                lsSql = lsSql + Resource.getMessage(11209725);
                lsSql = lsSql + Resource.getMessage(11209838);
                lsSql = lsSql + Resource.getMessage(11209947);
                lsSql = lsSql + Resource.getMessage(11210077);
                lsSql = lsSql + Resource.getMessage(11210204);
                lsSql = lsSql + Resource.getMessage(11208230);
                lsSql = lsSql + Resource.getMessage(11208380);
                lsSql = lsSql + Resource.getMessage(2583602);
                // lcfirmstr comes straight after the key 2583738 text, with nothing added after it
                // on this line.
                lsSql = lsSql + Resource.getMessage(2583738) + lcfirmstr;
                lsSql = lsSql + Resource.getMessage(2583823);
                lsSql = lsSql + Resource.getMessage(2583985);
                lsSql = lsSql + Resource.getMessage(2584956);
                lsSql = lsSql + Resource.getMessage(11210327);
                lsSql = lsSql + Resource.getMessage(414808);
                lsSql = lsSql + Resource.getMessage(1469709);
                lsSql = lsSql + Resource.getMessage(1469644);
                lsSql = lsSql + Resource.getMessage(2585593);
                lsSql = lsSql + Resource.getMessage(1287383);
                lsSql = lsSql + Resource.getMessage(2585664);
                lsSql = lsSql + Resource.getMessage(2569323);
                lsSql = lsSql + Resource.getMessage(2569424);
                lsSql = lsSql + Resource.getMessage(2569844);
                lsSql = lsSql + Resource.getMessage(2569527);
                lsSql = lsSql + Resource.getMessage(2569646);
                lsSql = lsSql + Resource.getMessage(2569739);
                lsSql = lsSql + Resource.getMessage(2569953);
                lsSql = lsSql + Resource.getMessage(2570064);
                lsSql = lsSql + Resource.getMessage(2570191);
                lsSql = lsSql + Resource.getMessage(2570327);
                lsSql = lsSql + Resource.getMessage(2570469);
                lsSql = lsSql + Resource.getMessage(2570609);
                lsSql = lsSql + Resource.getMessage(2585769);
                lsSql = lsSql + Resource.getMessage(2585870);
                lsSql = lsSql + Resource.getMessage(2585969);
                lsSql = lsSql + Resource.getMessage(2570852);
                lsSql = lsSql + Resource.getMessage(2586080);
                lsSql = lsSql + Resource.getMessage(2571716);
                lsSql = lsSql + Resource.getMessage(2586143);
                lsSql = lsSql + Resource.getMessage(2572384);
                lsSql = lsSql + Resource.getMessage(2572447);
                lsSql = lsSql + Resource.getMessage(11207456);
                lsSql = lsSql + Resource.getMessage(2586204);
                lsSql = lsSql + Resource.getMessage(2572571);
                lsSql = lsSql + Resource.getMessage(11210444);
                lsSql = lsSql + Resource.getMessage(7763459);
                lsSql = lsSql + Resource.getMessage(11210515);
                lsSql = lsSql + Resource.getMessage(11210640);
                lsSql = lsSql + Resource.getMessage(11209838);
                lsSql = lsSql + Resource.getMessage(11210757);
                lsSql = lsSql + Resource.getMessage(11210897);
                lsSql = lsSql + Resource.getMessage(11210204);
                lsSql = lsSql + Resource.getMessage(11211029);
                lsSql = lsSql + Resource.getMessage(11211181);
                // tdPoadate is rendered again, with the same format and closing texts, and
                // lcashareattsrt follows it. With a blank filter, only the date part is added
                // here.
                lsSql = lsSql + Resource.getMessage(2586523) + tdPoadate.ToString(Resource.getMessage(1989)) + Resource.getMessage(2010) + lcashareattsrt;
                lsSql = lsSql + Resource.getMessage(2587122);
                lsSql = lsSql + Resource.getMessage(11208848);
                lsSql = lsSql + Resource.getMessage(414808);
                lsSql = lsSql + Resource.getMessage(2587662);
                lsSql = lsSql + Resource.getMessage(2587735);
                lsSql = lsSql + Resource.getMessage(2587808);
                lsSql = lsSql + Resource.getMessage(1287383);
                lsSql = lsSql + Resource.getMessage(2587887);
                lsSql = lsSql + Resource.getMessage(2569323);
                lsSql = lsSql + Resource.getMessage(2569424);
                lsSql = lsSql + Resource.getMessage(2569844);
                lsSql = lsSql + Resource.getMessage(2569527);
                lsSql = lsSql + Resource.getMessage(2569646);
                lsSql = lsSql + Resource.getMessage(2569739);
                lsSql = lsSql + Resource.getMessage(2569953);
                lsSql = lsSql + Resource.getMessage(2570064);
                lsSql = lsSql + Resource.getMessage(2570191);
                lsSql = lsSql + Resource.getMessage(2570327);
                lsSql = lsSql + Resource.getMessage(2570469);
                lsSql = lsSql + Resource.getMessage(2570609);
                lsSql = lsSql + Resource.getMessage(552818);
                lsSql = lsSql + Resource.getMessage(2587920);
                lsSql = lsSql + Resource.getMessage(2588056);
                lsSql = lsSql + Resource.getMessage(363703);
                lsSql = lsSql + Resource.getMessage(2588139);
                lsSql = lsSql + Resource.getMessage(2588220);
                lsSql = lsSql + Resource.getMessage(1775121);
                lsSql = lsSql + Resource.getMessage(1775507);
                lsSql = lsSql + Resource.getMessage(2570852);
                lsSql = lsSql + Resource.getMessage(2588291);
                lsSql = lsSql + Resource.getMessage(552818);
                lsSql = lsSql + Resource.getMessage(2588354);
                lsSql = lsSql + Resource.getMessage(2588421);
                lsSql = lsSql + Resource.getMessage(227127);
                lsSql = lsSql + Resource.getMessage(2588581);
                lsSql = lsSql + Resource.getMessage(2588654);
                lsSql = lsSql + Resource.getMessage(2588763);
                lsSql = lsSql + Resource.getMessage(227281);
                lsSql = lsSql + Resource.getMessage(2588421);
                lsSql = lsSql + Resource.getMessage(227127);
                lsSql = lsSql + Resource.getMessage(2588581);
                lsSql = lsSql + Resource.getMessage(2588654);
                lsSql = lsSql + Resource.getMessage(2588844);
                lsSql = lsSql + Resource.getMessage(10259);
                lsSql = lsSql + Resource.getMessage(356852);
                lsSql = lsSql + Resource.getMessage(2588911);
                lsSql = lsSql + Resource.getMessage(2586143);
                lsSql = lsSql + Resource.getMessage(552818);
                lsSql = lsSql + Resource.getMessage(2588980);
                lsSql = lsSql + Resource.getMessage(2589045);
                lsSql = lsSql + Resource.getMessage(1186778);
                lsSql = lsSql + Resource.getMessage(1186707);
                lsSql = lsSql + Resource.getMessage(2589205);
                lsSql = lsSql + Resource.getMessage(2589322);
                lsSql = lsSql + Resource.getMessage(1185866);
                lsSql = lsSql + Resource.getMessage(2589045);
                lsSql = lsSql + Resource.getMessage(1186778);
                lsSql = lsSql + Resource.getMessage(1186707);
                lsSql = lsSql + Resource.getMessage(2589205);
                lsSql = lsSql + Resource.getMessage(2589401);
                lsSql = lsSql + Resource.getMessage(363703);
                lsSql = lsSql + Resource.getMessage(10308);
                lsSql = lsSql + Resource.getMessage(2589466);
                lsSql = lsSql + Resource.getMessage(2572447);
                lsSql = lsSql + Resource.getMessage(11207456);
                lsSql = lsSql + Resource.getMessage(2572512);
                lsSql = lsSql + Resource.getMessage(2572571);
                lsSql = lsSql + Resource.getMessage(1775825);
                lsSql = lsSql + Resource.getMessage(7763459);
                lsSql = lsSql + Resource.getMessage(11211345);
                lsSql = lsSql + Resource.getMessage(2589868);
                lsSql = lsSql + Resource.getMessage(2589921);
                lsSql = lsSql + Resource.getMessage(2590069);
                lsSql = lsSql + Resource.getMessage(358349);
                lsSql = lsSql + Resource.getMessage(2590164);
                lsSql = lsSql + Resource.getMessage(2590257);
                lsSql = lsSql + Resource.getMessage(11209838);
                lsSql = lsSql + Resource.getMessage(11211468);
                lsSql = lsSql + Resource.getMessage(2589868);
                lsSql = lsSql + Resource.getMessage(2589921);
                lsSql = lsSql + Resource.getMessage(2590069);
                lsSql = lsSql + Resource.getMessage(358349);
                lsSql = lsSql + Resource.getMessage(2590164);
                lsSql = lsSql + Resource.getMessage(2590482);
                lsSql = lsSql + Resource.getMessage(11210204);
                lsSql = lsSql + Resource.getMessage(11208230);
                lsSql = lsSql + Resource.getMessage(11208380);
                // lcFirstfirmname is appended after the key 2589745 text.
                lsSql = lsSql + Resource.getMessage(2589745) + lcFirstfirmname;
                lsSql = lsSql + Resource.getMessage(11210327);
                lsSql = lsSql + Resource.getMessage(414808);
                lsSql = lsSql + Resource.getMessage(226674);
                lsSql = lsSql + Resource.getMessage(2590587);
                lsSql = lsSql + Resource.getMessage(2590725);
                lsSql = lsSql + Resource.getMessage(10259);
                lsSql = lsSql + Resource.getMessage(2590810);
                lsSql = lsSql + Resource.getMessage(2085495);
                lsSql = lsSql + Resource.getMessage(2590893);
                lsSql = lsSql + Resource.getMessage(2590966);
                lsSql = lsSql + Resource.getMessage(2591067);
                lsSql = lsSql + Resource.getMessage(2591287);
                // tnIpaddress is 1 chooses the key 2591449 text, and any other value chooses the
                // key 2591583 text. The same flag later adds one more text near the end, and it
                // controls whether the file-writing loop splits files per group and writes the
                // combined files.
                if (tnIpaddress == 1)
                {
                    lsSql = lsSql + Resource.getMessage(2591449);
                }
                else
                {
                    lsSql = lsSql + Resource.getMessage(2591583);
                };
                lsSql = lsSql + Resource.getMessage(2591654);
                lsSql = lsSql + Resource.getMessage(2591747);
                lsSql = lsSql + Resource.getMessage(2591848);
                lsSql = lsSql + Resource.getMessage(2592014);
                lsSql = lsSql + Resource.getMessage(2592131);
                lsSql = lsSql + Resource.getMessage(2592271);
                lsSql = lsSql + Resource.getMessage(2592413);
                lsSql = lsSql + Resource.getMessage(2592540);
                lsSql = lsSql + Resource.getMessage(2592641);
                lsSql = lsSql + Resource.getMessage(2592744);
                lsSql = lsSql + Resource.getMessage(2592829);
                lsSql = lsSql + Resource.getMessage(2592926);
                lsSql = lsSql + Resource.getMessage(2593027);
                lsSql = lsSql + Resource.getMessage(2593144);
                lsSql = lsSql + Resource.getMessage(2593269);
                lsSql = lsSql + Resource.getMessage(2593324);
                lsSql = lsSql + Resource.getMessage(2593415);
                lsSql = lsSql + Resource.getMessage(2593502);
                lsSql = lsSql + Resource.getMessage(2593597);
                lsSql = lsSql + Resource.getMessage(2593733);
                lsSql = lsSql + Resource.getMessage(2593848);
                lsSql = lsSql + Resource.getMessage(2593984);
                lsSql = lsSql + Resource.getMessage(2594091);
                lsSql = lsSql + Resource.getMessage(2594208);
                lsSql = lsSql + Resource.getMessage(2594305);
                lsSql = lsSql + Resource.getMessage(2594406);
                lsSql = lsSql + Resource.getMessage(2594515);
                lsSql = lsSql + Resource.getMessage(2594624);
                lsSql = lsSql + Resource.getMessage(2594743);
                lsSql = lsSql + Resource.getMessage(2594838);
                lsSql = lsSql + Resource.getMessage(2594931);
                lsSql = lsSql + Resource.getMessage(2595028);
                lsSql = lsSql + Resource.getMessage(2595117);
                lsSql = lsSql + Resource.getMessage(58595);
                lsSql = lsSql + Resource.getMessage(2595210);
                lsSql = lsSql + Resource.getMessage(2595380);
                lsSql = lsSql + Resource.getMessage(2595560);
                lsSql = lsSql + Resource.getMessage(2595730);
                lsSql = lsSql + Resource.getMessage(58805);
                lsSql = lsSql + Resource.getMessage(59080);
                lsSql = lsSql + Resource.getMessage(2595896);
                lsSql = lsSql + Resource.getMessage(11211606);
                lsSql = lsSql + Resource.getMessage(58595);
                lsSql = lsSql + Resource.getMessage(2595210);
                lsSql = lsSql + Resource.getMessage(2595949);
                lsSql = lsSql + Resource.getMessage(2595560);
                lsSql = lsSql + Resource.getMessage(2596079);
                lsSql = lsSql + Resource.getMessage(58805);
                lsSql = lsSql + Resource.getMessage(59080);
                lsSql = lsSql + Resource.getMessage(2596194);
                lsSql = lsSql + Resource.getMessage(58595);
                lsSql = lsSql + Resource.getMessage(2595210);
                lsSql = lsSql + Resource.getMessage(2596247);
                lsSql = lsSql + Resource.getMessage(2595560);
                lsSql = lsSql + Resource.getMessage(2595730);
                lsSql = lsSql + Resource.getMessage(58805);
                lsSql = lsSql + Resource.getMessage(59080);
                lsSql = lsSql + Resource.getMessage(2596427);
                lsSql = lsSql + Resource.getMessage(58595);
                lsSql = lsSql + Resource.getMessage(2596548);
                lsSql = lsSql + Resource.getMessage(2596720);
                lsSql = lsSql + Resource.getMessage(2595560);
                lsSql = lsSql + Resource.getMessage(2596079);
                lsSql = lsSql + Resource.getMessage(58805);
                lsSql = lsSql + Resource.getMessage(59080);
                lsSql = lsSql + Resource.getMessage(2596850);
                // The second tnCostaverageprice choice: 1 adds the key 11211663 and 11211772
                // texts, and any other value adds the key 11211893 and 11211930 texts. This keeps
                // the statement in line with whether the large block above was included.
                if (tnCostaverageprice == 1)
                {
                    lsSql = lsSql + Resource.getMessage(11211663);
                    lsSql = lsSql + Resource.getMessage(11211772);
                }
                else
                {
                    lsSql = lsSql + Resource.getMessage(11211893);
                    lsSql = lsSql + Resource.getMessage(11211930);
                };
                lsSql = lsSql + Resource.getMessage(2596971);
                lsSql = lsSql + Resource.getMessage(11211973);
                lsSql = lsSql + Resource.getMessage(2597068);
                lsSql = lsSql + Resource.getMessage(2597157);
                lsSql = lsSql + Resource.getMessage(2597210);
                lsSql = lsSql + Resource.getMessage(2597366);
                lsSql = lsSql + Resource.getMessage(58595);
                lsSql = lsSql + Resource.getMessage(2595210);
                lsSql = lsSql + Resource.getMessage(2597540);
                lsSql = lsSql + Resource.getMessage(2597728);
                lsSql = lsSql + Resource.getMessage(2597898);
                lsSql = lsSql + Resource.getMessage(2597728);
                lsSql = lsSql + Resource.getMessage(2598070);
                lsSql = lsSql + Resource.getMessage(58805);
                lsSql = lsSql + Resource.getMessage(2598228);
                lsSql = lsSql + Resource.getMessage(2598303);
                lsSql = lsSql + Resource.getMessage(2598356);
                // Both tnVarmargin branches start with the key 2598465 text. Only the second part
                // differs: the key 2598631 text for 1, and the key 2598865 text for any other
                // value.
                if (tnVarmargin == 1)
                {
                    lsSql = lsSql + Resource.getMessage(2598465);
                    lsSql = lsSql + Resource.getMessage(2598631);
                }
                else
                {
                    lsSql = lsSql + Resource.getMessage(2598465);
                    lsSql = lsSql + Resource.getMessage(2598865);
                };
                lsSql = lsSql + Resource.getMessage(2599161);
                lsSql = lsSql + Resource.getMessage(2599256);
                lsSql = lsSql + Resource.getMessage(2599315);
                lsSql = lsSql + Resource.getMessage(2599368);
                lsSql = lsSql + Resource.getMessage(11212086);
                lsSql = lsSql + Resource.getMessage(11212141);
                lsSql = lsSql + Resource.getMessage(2599427);
                lsSql = lsSql + Resource.getMessage(2599512);
                lsSql = lsSql + Resource.getMessage(11212202);
                lsSql = lsSql + Resource.getMessage(11212265);
                lsSql = lsSql + Resource.getMessage(11212376);
                lsSql = lsSql + Resource.getMessage(11212493);
                lsSql = lsSql + Resource.getMessage(11212594);
                lsSql = lsSql + Resource.getMessage(11212730);
                lsSql = lsSql + Resource.getMessage(11212835);
                lsSql = lsSql + Resource.getMessage(11212969);
                lsSql = lsSql + Resource.getMessage(11213078);
                lsSql = lsSql + Resource.getMessage(11213212);
                lsSql = lsSql + Resource.getMessage(11213307);
                lsSql = lsSql + Resource.getMessage(11213434);
                lsSql = lsSql + Resource.getMessage(11213557);
                lsSql = lsSql + Resource.getMessage(11213684);
                lsSql = lsSql + Resource.getMessage(11213771);
                lsSql = lsSql + Resource.getMessage(11213890);
                lsSql = lsSql + Resource.getMessage(11213993);
                lsSql = lsSql + Resource.getMessage(11214120);
                lsSql = lsSql + Resource.getMessage(11214268);
                lsSql = lsSql + Resource.getMessage(8651260);
                // gcFirmnumber is spliced again. This one is added on every call, whatever the
                // filter or tnLoginFirm.
                lsSql = lsSql + Resource.getMessage(11214416) + loLdcommon.gcFirmnumber + Resource.getMessage(8864);
                lsSql = lsSql + Resource.getMessage(11214497);
                // The third tnCostaverageprice addition: three texts that appear only when the
                // large cost-average block is also present.
                if (tnCostaverageprice == 1)
                {
                    lsSql = lsSql + Resource.getMessage(11214629);
                    lsSql = lsSql + Resource.getMessage(11214732);
                    lsSql = lsSql + Resource.getMessage(11214857);
                };
                lsSql = lsSql + Resource.getMessage(11214978);
                lsSql = lsSql + Resource.getMessage(11215075);
                lsSql = lsSql + Resource.getMessage(17496);
                lsSql = lsSql + Resource.getMessage(2601681);
                lsSql = lsSql + Resource.getMessage(2601740);
                lsSql = lsSql + Resource.getMessage(2601797);
                lsSql = lsSql + Resource.getMessage(2601858);
                lsSql = lsSql + Resource.getMessage(2601933);
                lsSql = lsSql + Resource.getMessage(2602018);
                lsSql = lsSql + Resource.getMessage(2602087);
                lsSql = lsSql + Resource.getMessage(2602164);
                lsSql = lsSql + Resource.getMessage(2602245);
                lsSql = lsSql + Resource.getMessage(2602326);
                lsSql = lsSql + Resource.getMessage(2602407);
                lsSql = lsSql + Resource.getMessage(2602518);
                lsSql = lsSql + Resource.getMessage(2602605);
                lsSql = lsSql + Resource.getMessage(2601797);
                lsSql = lsSql + Resource.getMessage(2602670);
                lsSql = lsSql + Resource.getMessage(456885);
                lsSql = lsSql + Resource.getMessage(2602745);
                lsSql = lsSql + Resource.getMessage(2602895);
                lsSql = lsSql + Resource.getMessage(2603041);
                lsSql = lsSql + Resource.getMessage(17796);
                // tnIpaddress 1 adds the key 2603114 text before the closing parts. Other values
                // skip it.
                if (tnIpaddress == 1)
                {
                    lsSql = lsSql + Resource.getMessage(2603114);
                };
                lsSql = lsSql + Resource.getMessage(2601797);
                lsSql = lsSql + Resource.getMessage(2601681);
                lsSql = lsSql + Resource.getMessage(2603213);
                // The main statement runs once. Fill adds its columns and rows to the still empty
                // tblStockdetails. The row order from the query matters below, because the loop
                // switches files only when the group column differs from the previous group value.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lsSql, loLdcommon.gcConn);
                int lnResultstock = loLdcommon.moDataadapter.Fill(tblStockdetails);

                // When the main query returns no rows, no file is created. The message from key
                // 2603268 is set, tblErrorlog and tblFilename become null (discarding the names
                // filled earlier), and the connection is closed.
                if (tblStockdetails.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = Resource.getMessage(2603268);
                    tblErrorlog = null;
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                };

                // A blank or whitespace-only tcFilepath sends output to Path.GetTempPath().
                // Otherwise the trimmed path is used. A null tcFilepath throws on Trim, and the
                // catch block handles it.
                if (tcFilepath.Trim() == "")
                {
                    strfilename = Path.GetTempPath();
                }
                else
                {
                    strfilename = tcFilepath.Trim();
                };
                // A missing folder is created through loLdcommon.Createdirectory. If that returns
                // false, the method returns straight away: no message is set here, the connection
                // is not closed, and tblFilename keeps the rows filled by the second query.
                if (!Directory.Exists(strfilename))
                {
                    bool lnResult = loLdcommon.Createdirectory(strfilename);
                    if (!lnResult)
                    {
                        return;
                    };
                };
                // lcpast holds the first row's group value (the key 2555287 column) as read,
                // without trimming. The loop compares against this untrimmed form, while file
                // names use the trimmed form.
                string lcpast = Convert.ToString(tblStockdetails.Rows[0][Resource.getMessage(2555287)]);
                // Both per-group names follow one pattern: folder + key 613423 text + trimmed
                // group value + key 588692 text + hold file name. For folder F, group G and hold
                // names H1 and H2, the two files differ only in the final H1 or H2.
                string strfilename1 = strfilename + Resource.getMessage(613423) + Convert.ToString(tblStockdetails.Rows[0][Resource.getMessage(2555287)]).Trim() + Resource.getMessage(588692) + tcIsinHoldfile;
                string strfilename1cost = strfilename + Resource.getMessage(613423) + Convert.ToString(tblStockdetails.Rows[0][Resource.getMessage(2555287)]).Trim() + Resource.getMessage(588692) + tcCostHoldfile;
                DataRow tblNewRow;
                tblNewRow = null;
                // The first pair of names is listed with the key 445118 column set to 1 for both.
                // Pairs added later inside the loop set it to 0 for the tcIsinHoldfile file and 1
                // for the tcCostHoldfile file.
                tblNewRow = tblFilename.NewRow();
                tblNewRow[Resource.getMessage(443436)] = strfilename1;
                tblNewRow[Resource.getMessage(445118)] = 1;
                tblFilename.Rows.Add(tblNewRow);

                tblNewRow = tblFilename.NewRow();
                tblNewRow[Resource.getMessage(443436)] = strfilename1cost;
                tblNewRow[Resource.getMessage(445118)] = 1;
                tblFilename.Rows.Add(tblNewRow);

                string strfilenamephysical = string.Empty;
                string strfilenamephysicalcsw = string.Empty;
                // When tnIpaddress is 1, two combined files named folder + key 613423 text + hold
                // file name (no group part) are opened. They receive every row. StreamWriter(path)
                // creates or overwrites the file. Each combined file starts with the same header
                // as its per-group counterpart, and neither combined name is added to tblFilename.
                if (tnIpaddress == 1)
                {
                    strfilenamephysical = strfilename + Resource.getMessage(613423) + tcIsinHoldfile;
                    srOpenwritefilecsw = new StreamWriter(strfilenamephysical);
                    srOpenwritefilecsw.WriteLine(Resource.getMessage(11215154));
                    strfilenamephysicalcsw = strfilename + Resource.getMessage(613423) + tcCostHoldfile;
                    srOpenwritefilefff = new StreamWriter(strfilenamephysicalcsw);
                    srOpenwritefilefff.WriteLine(Resource.getMessage(11215247));
                };

                // The per-group pair for the first row's group is opened here. The tcIsinHoldfile
                // writer gets the key 11215154 header, and the tcCostHoldfile writer gets the key
                // 11215247 header.
                srOpenwritefile = new StreamWriter(strfilename1);
                srOpenwritefile.WriteLine(Resource.getMessage(11215154));
                srOpenwritefilekkk = new StreamWriter(strfilename1cost);
                srOpenwritefilekkk.WriteLine(Resource.getMessage(11215247));

                string schemename = string.Empty;
                double navtoday = 0.00;
                // The loop walks tblStockdetails by index, in the order the query returned. Each
                // row produces exactly one line in srOpenwritefile and one in srOpenwritefilekkk.
                int i = 0;
                while (i <= tblStockdetails.Rows.Count - 1)
                {
                    // Files switch only when tnIpaddress is 1 and the row's group value differs
                    // from lcpast. With any other tnIpaddress value, every row lands in the first
                    // group's pair. For groups A, A, B with tnIpaddress 1: rows one and two go to
                    // A's files; row three closes them, opens B's pair and adds two names to
                    // tblFilename; the combined files get all three rows.
                    if (lcpast != Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2555287)]) && tnIpaddress == 1)
                    {
                        if (srOpenwritefile != null)
                        {
                            srOpenwritefile.Close();
                        };
                        if (srOpenwritefilekkk != null)
                        {
                            srOpenwritefilekkk.Close();
                        };
                        lcpast = Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2555287)]);
                        strfilename1 = strfilename + Resource.getMessage(613423) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2555287)]).Trim() + Resource.getMessage(588692) + tcIsinHoldfile;
                        srOpenwritefile = new StreamWriter(strfilename1);
                        srOpenwritefile.WriteLine(Resource.getMessage(11215154));
                        tblNewRow = tblFilename.NewRow();
                        tblNewRow[Resource.getMessage(443436)] = strfilename1;
                        // The new tcIsinHoldfile name gets 0 in the key 445118 column, while the
                        // new tcCostHoldfile name below gets 1.
                        tblNewRow[Resource.getMessage(445118)] = 0;
                        tblFilename.Rows.Add(tblNewRow);
                        strfilename1cost = strfilename + Resource.getMessage(613423) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2555287)]).Trim() + Resource.getMessage(588692) + tcCostHoldfile;
                        srOpenwritefilekkk = new StreamWriter(strfilename1cost);
                        srOpenwritefilekkk.WriteLine(Resource.getMessage(11215247));
                        tblNewRow = tblFilename.NewRow();
                        tblNewRow[Resource.getMessage(443436)] = strfilename1cost;
                        tblNewRow[Resource.getMessage(445118)] = 1;
                        tblFilename.Rows.Add(tblNewRow);
                    };

                    if (schemename != Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318174)]))
                    {
                        schemename = Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318174)]);
                        navtoday = Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(2603327)]);
                    };
                    if (!string.IsNullOrEmpty(Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2603356)])))
                    {
                        if (Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(2603327)]) != 0)
                        {
                            if (Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(2603391)]) * Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(619670)]) <= navtoday)
                            {
                                navtoday = navtoday - (Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(2603391)]) * Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(619670)]));
                            }
                            else
                            {
                                navtoday = 0;
                            };
                        };
                    };

                    double stuunt1 = 0.00;
                    if (Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(11215308)]) != 0)
                    {
                        stuunt1 = Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(11215308)]) - Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(9643824)]);
                    }
                    else
                    {
                        stuunt1 = Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(11215329)]) + Convert.ToDouble(tblStockdetails.Rows[i][Resource.getMessage(9643824)]);
                    };

                    // The tcIsinHoldfile line has six fields joined by the key 371 text: the
                    // columns named by keys 318814, 576044, 9643824 and 2603391, then stuunt1,
                    // then the key 2603475 column. Convert.ToString turns DBNull into an empty
                    // field. stuunt1.ToString() uses the current culture's number format.
                    srOpenwritefile.WriteLine(Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318814)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(576044)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(9643824)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2603391)]).Trim() + Resource.getMessage(371) + stuunt1.ToString() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2603475)]).Trim());

                    // When tnIpaddress is 1, the combined tcIsinHoldfile file gets the same line,
                    // so it holds every row's line in query order.
                    if (tnIpaddress == 1)
                    {
                        srOpenwritefilecsw.WriteLine(Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318814)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(576044)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(9643824)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2603391)]).Trim() + Resource.getMessage(371) + stuunt1.ToString() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(2603475)]).Trim());
                    };
                    // The tcCostHoldfile line has four fields joined by the same separator: the
                    // key 318814 and 576044 columns, followed by the key 10257819 and 11215350
                    // columns.
                    srOpenwritefilekkk.WriteLine(Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318814)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(576044)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(10257819)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(11215350)]).Trim());

                    // When tnIpaddress is 1, the combined tcCostHoldfile file gets the same
                    // four-field line.
                    if (tnIpaddress == 1)
                    {
                        srOpenwritefilefff.WriteLine(Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(318814)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(576044)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(10257819)]).Trim() + Resource.getMessage(371) + Convert.ToString(tblStockdetails.Rows[i][Resource.getMessage(11215350)]).Trim());
                    };
                    i = i + 1;
                }
                // Close flushes each writer's buffer, so the files are complete only after these
                // calls. The null checks cover the combined writers, which stay null unless
                // tnIpaddress was 1.
                if (srOpenwritefile != null)
                {
                    srOpenwritefile.Close();
                };
                if (srOpenwritefilecsw != null)
                {
                    srOpenwritefilecsw.Close();
                };
                if (srOpenwritefilekkk != null)
                {
                    srOpenwritefilekkk.Close();
                };
                if (srOpenwritefilefff != null)
                {
                    srOpenwritefilefff.Close();
                };

                // On success, gcErrormessage gets the key 23245 text and the connection is closed.
                // The caller reads gcErrormessage to learn the outcome on both success and
                // failure.
                loLdcommon.gcErrormessage = Resource.getMessage(23245);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
            catch (Exception ex)
            {
                // lnLineno stays 0 unless the stack trace matches the key 23252 pattern at a
                // position greater than zero. In that case it is read from the text starting six
                // characters past the first occurrence of the key 23263 text, converted with
                // Convert.ToInt32.
                int lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, Resource.getMessage(23252)))
                {
                    if (Regex.Match(ex.StackTrace, Resource.getMessage(23252)).Index > 0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(Resource.getMessage(23263), 0) + 6));
                    }
                }
                // The catch block closes srOpenwritefile and srOpenwritefilecsw if they were
                // opened. Lines already written before the failure stay in whatever each file
                // flushed. tblErrorlog and tblFilename keep their current values instead of being
                // set to null.
                if (srOpenwritefile != null)
                {
                    srOpenwritefile.Close();
                };
                if (srOpenwritefilecsw != null)
                {
                    srOpenwritefilecsw.Close();
                };
                // The message puts together the key 23276 text, the exception message, a new line,
                // the key 23323 text, the method name from reflection (Intellect_Stockfile), the
                // key 218294 text and lnLineno.
                loLdcommon.gcErrormessage = Resource.getMessage(23276) + ex.Message + Environment.NewLine + Resource.getMessage(23323) + MethodBase.GetCurrentMethod().Name + Resource.getMessage(218294) + lnLineno;
                // The log entry carries the stack trace, the message, the filter (already
                // quote-doubled if escaping ran before the failure) and lsSql. lsSql holds the
                // first, second or main statement, depending on how far the method had got.
                loLdcommon.WriteToErrorLog(Resource.getMessage(11215373), ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, Resource.getMessage(5262), lsSql);
                // The connection is also closed after an exception, so on this path the caller
                // gets a closed connection along with the error text in gcErrormessage.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
