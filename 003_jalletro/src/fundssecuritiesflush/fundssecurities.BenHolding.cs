/*
 * Builds one large Oracle query from numbered text fragments returned by Sqltext.Get. The firm
 * number, several formatted dates, the exchange code, the data criteria and the pledge flag are
 * spliced between those fragments, and integer switches decide which optional fragments are
 * included. The finished text is run through an OracleDataAdapter on the shared loLdcommon.gcConn
 * connection. The rows are re-sorted by LTP_PRICE in the direction tnLowestratefirst picks and
 * stored in tblBenhold for other members of the partial class. Results and failures are reported
 * only through loLdcommon.gcErrormessage; nothing is returned or rethrown, and the caller must
 * open gcConn before calling.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml.Serialization;
using System.Timers;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using Ldcommon;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {

        /// <summary>
        /// On success this replaces tblBenhold and sets gcErrormessage to a row count; callers read
        /// gcErrormessage afterwards to tell the outcomes apart. Most switches add a fragment only
        /// when they equal 1, so 0, 2 or any other value counts as off. tnCollateraladd works the
        /// other way round: only 0 adds its fragment. tnScripvarmargin picks between two fragments
        /// at two points in the query. tntransfertodefault and tnIgnoreSebimtfproduct each act at
        /// two separate points.
        /// </summary>
        public void benholding(DateTime tdStartdate, ldclasslibrary loLdcommon, DateTime tdPoadate, DateTime tdMarketdate, DateTime tdTodaydate, string tcDatacriteria, DateTime tdUptodate, string tcExchangecode, int tnCollateraladd, int tnLowestratefirst, int tnScripvarmargin, int tnIgnoreinactive, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tntransfertodefault, List<String> tcListclientcode, int tnIgnorecusastocks)
        {
            // The query starts empty and grows only by appending, so fragment order is query
            // order. It is declared outside the try so the catch block can log however much text
            // had been built when the failure happened.
            string lcSql = String.Empty;
            DataTable loDatatable;
            int i;
            // step stays 0 unless the catch block manages to read a number back out of the
            // exception's stack trace.
            int step = 0;

            try
            {

                // The method never opens the connection itself. If gcConn is not open it sets the
                // message and returns before any query is built, leaving tblBenhold unchanged.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection failed...";
                    return;
                }

                //--following is to check whether process runs in 32 pc or 64 pc 
                if (System.Environment.Is64BitOperatingSystem == true)//-- 32-bit or 64-bit application
                {
                    // On a 64-bit operating system only a 64-bit process may continue. A 32-bit
                    // process gets the message and returns without querying. On a 32-bit operating
                    // system this check is skipped entirely.
                    if (System.Environment.Is64BitProcess == false)
                    {
                        //-- Process is Not 64-Bit
                        loLdcommon.gcErrormessage = "This setup need to run in 64 Bit.";

                        // If the connection is not open at this point, the connection message
                        // overwrites the 64-bit message. Both branches return, so no query runs
                        // from a 32-bit process.
                        if (loLdcommon.gcConn.State != ConnectionState.Open)
                        {
                            loLdcommon.gcErrormessage = "Connection failed...";
                            return;
                        }
                        return;

                    }
                }

                // A new table for each call keeps rows from an earlier run out of this result.
                loDatatable = new DataTable();

                lcSql += Sqltext.Get(8913609);
                lcSql += Sqltext.Get(8913652);
                lcSql += Sqltext.Get(8913771);
                lcSql += Sqltext.Get(8913890);
                lcSql += Sqltext.Get(4216101);
                // The firm number is inserted between an opening fragment and fragment 8864. The
                // same pairing appears again at 104, 116, 134, 190, 224, 308 and 432. At 197 and
                // 231 the closing fragment is 1293449 instead.
                lcSql += Sqltext.Get(8914003) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                // Dates are written with the dd-MMM-yyyy pattern: a two-digit day, the month
                // abbreviation from the current culture, and a four-digit year. The text therefore
                // depends on the culture of the running thread. The same format is used for
                // tdMarketdate, tdPledgedate and tdUptodate further down.
                lcSql += Sqltext.Get(8914106) + tdIlliquiddate.ToString("dd-MMM-yyyy") + Sqltext.Get(429450);
                lcSql += Sqltext.Get(8914227);
                lcSql += Sqltext.Get(8914268);
                lcSql += Sqltext.Get(8914355);
                lcSql += Sqltext.Get(8914448);
                lcSql += Sqltext.Get(8914535) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                lcSql += Sqltext.Get(8914634);
                lcSql += Sqltext.Get(8669059) + tdMarketdate.ToString("dd-MMM-yyyy") + Sqltext.Get(429450);
                lcSql += Sqltext.Get(8914737);
                lcSql += Sqltext.Get(1453061);
                lcSql += Sqltext.Get(1453195);
                lcSql += Sqltext.Get(1453325);
                lcSql += Sqltext.Get(1453450);
                lcSql += Sqltext.Get(1453571);
                lcSql += Sqltext.Get(1453701);
                lcSql += Sqltext.Get(1453818);
                lcSql += Sqltext.Get(1453986);
                lcSql += Sqltext.Get(1454111) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                // tnPledgeignore is appended as its decimal text, so 1 becomes "1", followed by
                // fragment 5262. The same value is spliced in again at 136 with a different
                // leading fragment.
                lcSql += Sqltext.Get(7199428) + tnPledgeignore + Sqltext.Get(5262);
                lcSql += Sqltext.Get(1281409);
                lcSql += Sqltext.Get(1454343);
                lcSql += Sqltext.Get(1454458);
                lcSql += Sqltext.Get(1454571);
                lcSql += Sqltext.Get(1454682);
                lcSql += Sqltext.Get(1454791);
                lcSql += Sqltext.Get(1454902);
                lcSql += Sqltext.Get(1454945);
                lcSql += Sqltext.Get(1455163);
                lcSql += Sqltext.Get(1455198);
                lcSql += Sqltext.Get(1455325);
                lcSql += Sqltext.Get(1455448);
                lcSql += Sqltext.Get(8914790);
                lcSql += Sqltext.Get(1455688);
                lcSql += Sqltext.Get(1455824);
                lcSql += Sqltext.Get(1455947);
                lcSql += Sqltext.Get(1456058) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                // This is the only place where tdPledgedate enters the query. It is closed by
                // fragment 27717 rather than 429450.
                lcSql += Sqltext.Get(1456284) + tdPledgedate.ToString("dd-MMM-yyyy") + Sqltext.Get(27717);
                lcSql += Sqltext.Get(8914917) + tnPledgeignore + Sqltext.Get(5262);
                lcSql += Sqltext.Get(1281409);
                lcSql += Sqltext.Get(1456422);
                lcSql += Sqltext.Get(1456531);
                lcSql += Sqltext.Get(1456638);
                lcSql += Sqltext.Get(1456743);
                lcSql += Sqltext.Get(1456852);
                lcSql += Sqltext.Get(1454902);
                lcSql += Sqltext.Get(1456963);
                lcSql += Sqltext.Get(251429);
                lcSql += Sqltext.Get(8914970);
                lcSql += Sqltext.Get(1457109);
                lcSql += Sqltext.Get(1457234);
                lcSql += Sqltext.Get(1457355);
                lcSql += Sqltext.Get(1457472);
                lcSql += Sqltext.Get(1457585);
                lcSql += Sqltext.Get(1457706);
                lcSql += Sqltext.Get(1457831);
                lcSql += Sqltext.Get(1281409);
                lcSql += Sqltext.Get(1457940);
                lcSql += Sqltext.Get(1458047);
                lcSql += Sqltext.Get(1458152);
                lcSql += Sqltext.Get(1458255);
                lcSql += Sqltext.Get(1458356);
                lcSql += Sqltext.Get(251429);
                lcSql += Sqltext.Get(8915009);
                lcSql += Sqltext.Get(8915042);
                lcSql += Sqltext.Get(8915131);
                lcSql += Sqltext.Get(8915240);
                lcSql += Sqltext.Get(8915345);
                lcSql += Sqltext.Get(8915466);
                lcSql += Sqltext.Get(8915618);
                lcSql += Sqltext.Get(8915774);
                lcSql += Sqltext.Get(8915807);
                lcSql += Sqltext.Get(1203887);
                lcSql += Sqltext.Get(8915904);
                lcSql += Sqltext.Get(1509558);
                // Single quotes in the exchange code are doubled, so A'B becomes A''B and the
                // quote stays inside a quoted literal. A null tcExchangecode throws here and ends
                // in the catch block. The value is inserted the same way again at 208.
                lcSql += Sqltext.Get(8916034) + tcExchangecode.Replace("'", "''") + Sqltext.Get(542781);
                lcSql += Sqltext.Get(8916125);
                lcSql += Sqltext.Get(577417);
                lcSql += Sqltext.Get(8916125);
                lcSql += Sqltext.Get(8916240);
                lcSql += Sqltext.Get(8916311);
                lcSql += Sqltext.Get(8916436);
                lcSql += Sqltext.Get(8916568);
                if (tntransfertodefault == 1)
                {
                    lcSql += Sqltext.Get(8916685);
                }
                lcSql += Sqltext.Get(8916861);
                lcSql += Sqltext.Get(8916993);
                lcSql += Sqltext.Get(8917102);
                lcSql += Sqltext.Get(8917215);
                lcSql += Sqltext.Get(8917363);
                lcSql += Sqltext.Get(7935392) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                lcSql += Sqltext.Get(8917422);
                lcSql += Sqltext.Get(8917535);
                lcSql += Sqltext.Get(1731602);
                lcSql += Sqltext.Get(8917650);
                lcSql += Sqltext.Get(8917786);
                lcSql += Sqltext.Get(8917851);
                lcSql += Sqltext.Get(8918023) + loLdcommon.gcFirmnumber + Sqltext.Get(1293449);
                lcSql += Sqltext.Get(8918102);
                lcSql += Sqltext.Get(8918139);
                lcSql += Sqltext.Get(8918226);
                lcSql += Sqltext.Get(8918333);
                lcSql += Sqltext.Get(8918452);
                lcSql += Sqltext.Get(8918602);
                lcSql += Sqltext.Get(8918756);
                lcSql += Sqltext.Get(8918787);
                lcSql += Sqltext.Get(8915904);
                lcSql += Sqltext.Get(1509558);
                lcSql += Sqltext.Get(8916034) + tcExchangecode.Replace("'", "''") + Sqltext.Get(542781);
                lcSql += Sqltext.Get(8916125);
                lcSql += Sqltext.Get(577417);
                lcSql += Sqltext.Get(8916125);
                lcSql += Sqltext.Get(8916240);
                lcSql += Sqltext.Get(8918882);
                lcSql += Sqltext.Get(8918977);
                if (tntransfertodefault == 1)
                {
                    lcSql += Sqltext.Get(8919066);
                }
                lcSql += Sqltext.Get(8919214);
                lcSql += Sqltext.Get(8919317);
                lcSql += Sqltext.Get(7122932);
                lcSql += Sqltext.Get(8919398);
                lcSql += Sqltext.Get(8919517);
                lcSql += Sqltext.Get(8919562) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                lcSql += Sqltext.Get(8919633);
                lcSql += Sqltext.Get(8919724);
                lcSql += Sqltext.Get(931431);
                lcSql += Sqltext.Get(8919817);
                lcSql += Sqltext.Get(8919938);
                lcSql += Sqltext.Get(8920001);
                lcSql += Sqltext.Get(8920171) + loLdcommon.gcFirmnumber + Sqltext.Get(1293449);
                lcSql += Sqltext.Get(8920248);
                lcSql += Sqltext.Get(1771626);
                lcSql += Sqltext.Get(4353264);
                lcSql += Sqltext.Get(4353335);
                lcSql += Sqltext.Get(8920285);
                lcSql += Sqltext.Get(4352873);
                lcSql += Sqltext.Get(8920380);
                lcSql += Sqltext.Get(8920461);
                lcSql += Sqltext.Get(1915043);
                lcSql += Sqltext.Get(4352952);
                lcSql += Sqltext.Get(8521484);
                lcSql += Sqltext.Get(894748);
                lcSql += Sqltext.Get(1303595);
                lcSql += Sqltext.Get(8521571);
                lcSql += Sqltext.Get(3306521);
                lcSql += Sqltext.Get(8920578);
                lcSql += Sqltext.Get(1303779);
                lcSql += Sqltext.Get(8920679);
                lcSql += Sqltext.Get(8389505);
                lcSql += Sqltext.Get(8920772);
                lcSql += Sqltext.Get(8920881);
                lcSql += Sqltext.Get(8920996);
                lcSql += Sqltext.Get(8921109);
                lcSql += Sqltext.Get(100484);
                lcSql += Sqltext.Get(8921222);
                lcSql += Sqltext.Get(8921343);
                lcSql += Sqltext.Get(57372);
                // tnScripvarmargin equal to 1 selects the first fragment and any other value
                // selects the second. The same flag makes a parallel choice at 338, so both places
                // switch together.
                if (tnScripvarmargin == 1)
                {
                    lcSql += Sqltext.Get(8921430);
                }
                else
                {
                    lcSql += Sqltext.Get(8921509);
                }
                lcSql += Sqltext.Get(8921580);
                lcSql += Sqltext.Get(8921645);
                lcSql += Sqltext.Get(7718992);
                lcSql += Sqltext.Get(423116);
                lcSql += Sqltext.Get(8921706);
                lcSql += Sqltext.Get(4525228);
                lcSql += Sqltext.Get(1451986);
                lcSql += Sqltext.Get(8049856);
                lcSql += Sqltext.Get(2053296);
                lcSql += Sqltext.Get(1609529);
                lcSql += Sqltext.Get(1612792);
                lcSql += Sqltext.Get(1612903);
                lcSql += Sqltext.Get(1669895);
                lcSql += Sqltext.Get(8081631);
                lcSql += Sqltext.Get(8081756);
                lcSql += Sqltext.Get(8081863);
                lcSql += Sqltext.Get(8921817);
                lcSql += Sqltext.Get(8921936);
                lcSql += Sqltext.Get(8922070);
                lcSql += Sqltext.Get(8922181);
                lcSql += Sqltext.Get(8922306);
                lcSql += Sqltext.Get(8922429);
                lcSql += Sqltext.Get(8922534);
                lcSql += Sqltext.Get(8922651);
                lcSql += Sqltext.Get(8922764);
                lcSql += Sqltext.Get(8671103);
                lcSql += Sqltext.Get(7079961);
                lcSql += Sqltext.Get(7080088);
                lcSql += Sqltext.Get(8922873);
                lcSql += Sqltext.Get(8922994);
                lcSql += Sqltext.Get(8923103);
                lcSql += Sqltext.Get(8923230);
                lcSql += Sqltext.Get(8923349);
                lcSql += Sqltext.Get(8923466);
                lcSql += Sqltext.Get(8923573);
                // When tnIgnoreSebimtfproduct is 1, three fragments are added here and one more is
                // added at 321, after the firm number. The two checks use the same flag and are
                // meant to be present or absent together.
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql += Sqltext.Get(8671612);
                    lcSql += Sqltext.Get(8923688);
                    lcSql += Sqltext.Get(8923797);
                }
                lcSql += Sqltext.Get(8923912) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);
                // Here the fragment is added only when tnCollateraladd is 0, the opposite of the
                // other switches. A caller passing 1 gets no extra text.
                if (tnCollateraladd == 0)
                {
                    lcSql += Sqltext.Get(8923965);
                }
                // tnIgnorecusastocks and tnIgnoreinactive, checked just below, each add a single
                // fragment only when set to 1. They are independent of each other, so any
                // combination of the two is possible.
                if (tnIgnorecusastocks == 1)
                {
                    lcSql += Sqltext.Get(8924044);
                }
                if (tnIgnoreinactive == 1)
                {
                    lcSql += Sqltext.Get(8924111);
                }
                if (tnIgnoreSebimtfproduct == 1)
                {
                    lcSql += Sqltext.Get(8729070);
                }
                // tcDatacriteria gets the same quote doubling as the exchange code. For example,
                // X'Y becomes X''Y. A null value throws and ends in the catch block.
                lcSql += Sqltext.Get(8902128) + tcDatacriteria.Replace("'", "''") + Sqltext.Get(8864);
                // tdUptodate is formatted like the other dates and closed by fragment 27717.
                lcSql += Sqltext.Get(1763608) + tdUptodate.ToString("dd-MMM-yyyy") + Sqltext.Get(27717);
                lcSql += Sqltext.Get(8924168);
                lcSql += Sqltext.Get(6407612);
                lcSql += Sqltext.Get(8036748);
                lcSql += Sqltext.Get(6407655);
                lcSql += Sqltext.Get(1535717);
                lcSql += Sqltext.Get(1535660);
                lcSql += Sqltext.Get(8924215);
                lcSql += Sqltext.Get(8924296);
                lcSql += Sqltext.Get(8924313);
                lcSql += Sqltext.Get(8924416);
                lcSql += Sqltext.Get(1309288);
                if (tnScripvarmargin == 1)
                {
                    lcSql += Sqltext.Get(8924485);
                }
                else
                {
                    lcSql += Sqltext.Get(8924546);
                }
                lcSql += Sqltext.Get(8924599);
                lcSql += Sqltext.Get(8924618);
                lcSql += Sqltext.Get(8924697);
                lcSql += Sqltext.Get(4222400);
                lcSql += Sqltext.Get(2701868);
                lcSql += Sqltext.Get(8924776);
                lcSql += Sqltext.Get(8924825);
                lcSql += Sqltext.Get(8924902);
                lcSql += Sqltext.Get(8924959);
                lcSql += Sqltext.Get(8925008);
                lcSql += Sqltext.Get(6407995);
                lcSql += Sqltext.Get(8925059);
                lcSql += Sqltext.Get(8925126);
                lcSql += Sqltext.Get(8925187);
                lcSql += Sqltext.Get(8925270);
                lcSql += Sqltext.Get(8925361);
                lcSql += Sqltext.Get(8925426);
                lcSql += Sqltext.Get(8925523);
                lcSql += Sqltext.Get(8925608);
                lcSql += Sqltext.Get(8925683);
                lcSql += Sqltext.Get(8925750);
                lcSql += Sqltext.Get(8925863);
                lcSql += Sqltext.Get(8925962);
                lcSql += Sqltext.Get(8926045);
                lcSql += Sqltext.Get(8926132);
                lcSql += Sqltext.Get(8926223);
                lcSql += Sqltext.Get(8926318);
                lcSql += Sqltext.Get(8926413);
                lcSql += Sqltext.Get(8926508);
                lcSql += Sqltext.Get(8926603);
                lcSql += Sqltext.Get(8926698);
                lcSql += Sqltext.Get(8926781);
                lcSql += Sqltext.Get(8926888);
                lcSql += Sqltext.Get(8926999);
                lcSql += Sqltext.Get(8927110);
                lcSql += Sqltext.Get(8927201);
                lcSql += Sqltext.Get(8927341);
                lcSql += Sqltext.Get(8927442);
                lcSql += Sqltext.Get(8927525);
                lcSql += Sqltext.Get(8927616);
                lcSql += Sqltext.Get(8927711);
                lcSql += Sqltext.Get(8927929);
                lcSql += Sqltext.Get(8928034);
                lcSql += Sqltext.Get(8928288);
                lcSql += Sqltext.Get(8928369);
                lcSql += Sqltext.Get(8928468);
                lcSql += Sqltext.Get(4240545);
                lcSql += Sqltext.Get(8928509);
                lcSql += Sqltext.Get(8928590);
                lcSql += Sqltext.Get(1515335);
                lcSql += Sqltext.Get(1515454);
                lcSql += Sqltext.Get(8928673);
                // Four groups follow, each opened by fragment 58595 and closed by fragment 475264,
                // with different fragments in between. Their order is kept as written.
                lcSql += Sqltext.Get(58595);
                lcSql += Sqltext.Get(8928800);
                lcSql += Sqltext.Get(8928901);
                lcSql += Sqltext.Get(475264);
                lcSql += Sqltext.Get(8928984);
                lcSql += Sqltext.Get(8929073);
                lcSql += Sqltext.Get(58595);
                lcSql += Sqltext.Get(8929138);
                lcSql += Sqltext.Get(8929241);
                lcSql += Sqltext.Get(475264);
                lcSql += Sqltext.Get(8929302);
                lcSql += Sqltext.Get(8929369);
                lcSql += Sqltext.Get(58595);
                lcSql += Sqltext.Get(8929422);
                lcSql += Sqltext.Get(8929529);
                lcSql += Sqltext.Get(475264);
                lcSql += Sqltext.Get(8929594);
                lcSql += Sqltext.Get(8929665);
                lcSql += Sqltext.Get(58595);
                lcSql += Sqltext.Get(8928800);
                lcSql += Sqltext.Get(8929726);
                lcSql += Sqltext.Get(475264);
                lcSql += Sqltext.Get(8929799);
                lcSql += Sqltext.Get(8929878);
                lcSql += Sqltext.Get(8929947);
                lcSql += Sqltext.Get(8930209);
                lcSql += Sqltext.Get(8930389);
                lcSql += Sqltext.Get(8930448);
                lcSql += Sqltext.Get(8930509);
                lcSql += Sqltext.Get(8930614);
                lcSql += Sqltext.Get(8930729);
                lcSql += Sqltext.Get(8930796);
                lcSql += Sqltext.Get(8930907);
                lcSql += Sqltext.Get(8930994);
                lcSql += Sqltext.Get(8931097) + loLdcommon.gcFirmnumber + Sqltext.Get(8864);

                // The adapter is stored on loLdcommon.moDataadapter and replaces any adapter left
                // there by an earlier call. It uses the already open gcConn. Fill leaves an open
                // connection open and returns the number of rows added, which goes into i.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                i = loLdcommon.moDataadapter.Fill(loDatatable);
                // LTP_PRICE must be a column of the query result. Otherwise setting Sort throws
                // and control goes to the catch block. With prices 10, 5 and 20, a value of 1
                // gives 5, 10, 20, and any other value gives 20, 10, 5.
                if (tnLowestratefirst == 1)
                {
                    loDatatable.DefaultView.Sort = "LTP_PRICE asc";
                }
                else
                {
                    loDatatable.DefaultView.Sort = "LTP_PRICE desc";
                }
                // ToTable copies the rows in view order into a new table. The sort therefore lives
                // in the row order of tblBenhold itself, not only in a view that callers would
                // need to use.
                loDatatable = loDatatable.DefaultView.ToTable();

                // The count is taken after sorting. No row filter is set, so it matches the number
                // of rows the query returned.
                loLdcommon.gcErrormessage = "Pickup Records ... " + loDatatable.Rows.Count;

                // tblBenhold is assigned only on this success path. An early return or an
                // exception leaves whatever the previous call stored.
                tblBenhold = loDatatable;
                 
                
            }
            catch (Exception ex)
            {
                // step is reset so a failure logs 0 unless a number can be recovered from the
                // trace.
                step = 0;
                // The stack trace is tested with the pattern. Only when it matches and the first
                // match starts after position 0 does the code try to read a step number following
                // the "Step is <" marker. In every other case step stays 0.
                if (Regex.IsMatch(ex.StackTrace, @"<(?:(?:line[^\d>]+|:(?=:))(\d+)|[^<]+)>(?!.*\bat [^<>:]+:\d)"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, @"<(?:(?:line[^\d>]+|:(?=:))(\d+)|[^<]+)>(?!.*\bat [^<>:]+:\d)").Index) > 0)
                    {
                        step = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Step is <", 0) + 6));
                    }
                }
                //Save Error Log  
                loLdcommon.gcErrormessage = "LoadHoldingMaster Error" + ex.Message + Environment.NewLine + " Trace from : "
                                          + MethodBase.GetCurrentMethod().Name + " Step is <" + step;

                // The connection is closed after any failure. A later call to this or any other
                // method that checks gcConn.State will stop with "Connection failed..." until the
                // caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log entry records the stack trace, the composed message, the firm number,
                // the user id joined directly to the login IP address with no separator, and lcSql
                // as far as it was built. This lets the log show how much of the query existed
                // when the failure happened.
                loLdcommon.WriteToErrorLog("LoadHoldingMaster", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);


            }
        }
    }
}
