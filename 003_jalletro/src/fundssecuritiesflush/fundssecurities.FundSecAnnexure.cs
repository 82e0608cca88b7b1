/*
 * Builds a six-table DataSet for a funds-and-securities annexure from Oracle queries run over the
 * connection held by the shared Ldcommon object. fundsecannexure first checks the connection, the
 * process bitness and the data criteria. It then walks forward from the given day, past dates
 * listed in two holiday tables and past weekends, to find two later working dates. Those dates,
 * the firm number, the batch number and the switch parameters are spliced into SQL text that Sql
 * assembles from pooled fragments, with string values escaped by SqlLiteral. Every failure returns
 * null and leaves its reason in gcErrormessage.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;

namespace fundssecuritiesflush
{
 public partial class fundssecurities
 {
  /// <summary>
  /// Returns the assembled DataSet, or null when a check fails or any step throws. The connection
  /// in loLdcommon.gcConn must already be open on entry. Whatever the outcome, the method closes it
  /// if it is still open, so each call needs a freshly opened connection. Many parameters only
  /// decide which fragments are appended to the queries. Others, such as tdTodaydate, tdPayindate,
  /// tdVoucherdate, tdMarketdate, tdIlliquiddate and the interest window dates, are formatted into
  /// the SQL text.
  /// </summary>
  public DataSet fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdVoucherdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, Ldcommon.ldclasslibrary loLdcommon, double tnChargeabove, int tnIgnoreHaircut, short tnConsideralldone, DateTime tdPayindate, int tnApplyhaircuttorelstock, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIgnoreAdhoc)
  {
   string lcCommand = String.Empty;
   string lcCmSql;
   string lcTsub, lcCsub, lcDsub;
   DataSet loDatasetmain;
   DataTable ldt, ldtallscripssettlements, ldtallscrips, ldtqtymargin;
   DateTime ldtoday, ldttoday;
   int lnCtr;
   DataRow[] ldr;
   int lnCtr1;
   DataRow[] ldr1;
   double lnAddmargin;
   DataTable ldtclientbills, ldtpleddebit, ldtnoncashmargin, ldtinterest;
   int lnperiod;
   try
   {
    // A connection in any state other than Open ends the call at once, with the preset message
    // text in gcErrormessage. Nothing is closed on this path, since the connection is not open.
    if (loLdcommon.gcConn.State != ConnectionState.Open)
    {
     {
      var withBlock = loLdcommon;
      withBlock.gcErrormessage = "中声明顺";
     }
     return null;
    }
    else
    {
     // On a 64-bit OS a 32-bit process is refused: the message names the bitness mismatch, the
     // open connection is closed, and null is returned. On a 32-bit OS this check is skipped
     // entirely.
     if (Environment.Is64BitOperatingSystem)
     {
      if (!Environment.Is64BitProcess)
      {
       {
        var withBlock1 = loLdcommon;
        withBlock1.gcErrormessage = "ERROR: 32 BIT APPLICATION>>>UNABLE TO ACCESS 64 BIT DRIVE<<<ERROR";
       }
       if (loLdcommon.gcConn.State == ConnectionState.Open)
       {
        loLdcommon.gcConn.Close();
       }
       return null;
      }
     }
    }
    // Only the exact, case-sensitive words Back, Current and Both pass. Anything else, including
    // null, closes the connection and returns null. Current is handled by the final else of the
    // branch below.
    if ((tcDatacriteria != "Back") && (tcDatacriteria != "Current") && (tcDatacriteria != "Both"))
    {
     {
      var withBlock2 = loLdcommon;
      withBlock2.gcErrormessage = "中声明顺";
     }
     if (loLdcommon.gcConn.State == ConnectionState.Open)
     {
      loLdcommon.gcConn.Close();
     }
     return null;
    }
    lcTsub = string.Empty;
    lcCsub = string.Empty;
    lcCmSql = string.Empty;
    lcDsub = string.Empty;
    loDatasetmain = new DataSet();
    ldt = new DataTable();
    ldtallscripssettlements = new DataTable();
    ldtallscrips = new DataTable();
    ldtqtymargin = new DataTable();
    // The criteria decides how the statement-date condition for the all-scrips fill is written. In
    // every branch the date comes from tdTodaydate, rendered as dd MMM yyyy to pair with Oracle's
    // DD MON YYYY mask. Back uses that same day for both ends of the BETWEEN range. The rows go to
    // ldtallscrips, which is not added to the returned set.
    if (tcDatacriteria == "Back")
    {
     lcCommand = "CMMASTER.STATEMENT_FROM BETWEEN TO_DATE('" + tdTodaydate.ToString("dd MMM yyyy") + "','DD MON YYYY')";
     lcCommand += " AND TO_DATE('" + tdTodaydate.ToString("dd MMM yyyy") + Sql(8931425);
     lcCommand += Sql(8931486);
    }
    else if (tcDatacriteria == "Both")
    {
     lcCommand = "CMMASTER.STATEMENT_FROM BETWEEN TO_DATE('" + tdTodaydate.ToString("dd MMM yyyy") + Sql(8636402);
     lcCommand += " AND TO_DATE('" + tdTodaydate.ToString("dd MMM yyyy") + Sql(8636323);
    }
    else
    {
     lcCommand = Sql(8636481) + tdTodaydate.ToString("dd MMM yyyy") + Sql(8636526);
     lcCommand += Sql(8636601) + tdTodaydate.ToString("dd MMM yyyy") + Sql(8931507);
     lcCommand += Sql(8931486);
    }
    // Each query in this method replaces loLdcommon.moDataadapter with a new adapter on the shared
    // connection. Fill returns the number of rows loaded, which is kept in locals such as lnCtr.
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    lnCtr = loLdcommon.moDataadapter.Fill(ldtallscrips);
    lcCommand = string.Empty;
    // Loads settlement master rows for the firm, excluding those whose BACK_FLAG is B. The firm
    // number has its quotes doubled by SqlLiteral before it is placed inside the literal. The
    // first row's HOLDPOSITEPLEDGE later decides which form of the main query is built.
    lcCommand += "SELECT * FROM DEMAT.SETT_MST WHERE BACK_FLAG <> 'B'";
    lcCommand += Sql(1758615, 4210536);
    lcCommand = lcCommand + " AND FIRM_ID='" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnettle = loLdcommon.moDataadapter.Fill(ldtallscripssettlements);
    // Both dates start at the report day and are advanced separately. The loop below moves
    // ldttoday to the second qualifying working day, and the loop after it moves ldtoday to the
    // first.
    ldtoday = tdTodaydate;
    ldttoday = tdTodaydate;
    lnCtr = 0;
    // Counts a day only when it is absent from FINANCE.VOUCHER_NOHOLIDAYS, absent from
    // TEMP_BSE_VOUCHER_NOHOLIDAYS and not a Saturday or Sunday. A day that fails any test is
    // passed over, but ldttoday still moves forward. For example, from a Friday with neither table
    // listing the next Monday or Tuesday, Saturday and Sunday are skipped, Monday makes the count
    // 1 and Tuesday makes it 2, leaving ldttoday on Tuesday.
    while (lnCtr < 2)
    {
     // The holiday table is fetched again on every pass of the loop. The Select filter compares
     // VOUCHER_DATE with the default string form of the DateTime.
     var ldtvoucherdate = new DataTable();
     lcCommand = string.Empty;
     lcCommand = "SELECT * FROM FINANCE.VOUCHER_NOHOLIDAYS";
     lcCommand = lcCommand + " WHERE FIRM_ID='" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
     loLdcommon.moDataadapter.Fill(ldtvoucherdate);
     ldttoday = ldttoday.AddDays(1);
     ldr = ldtvoucherdate.Select("VOUCHER_DATE='" + ldttoday + "'");
     if (ldr.Length == 0)
     {
      if (((ldttoday.DayOfWeek).ToString().ToUpper() != "SUNDAY") && ((ldttoday.DayOfWeek).ToString().ToUpper() != "SATURDAY"))
      {
       // The same DataTable is cleared and reused for the second table. After this fill, ldr
       // reflects only the TEMP_BSE_VOUCHER_NOHOLIDAYS rows.
       ldtvoucherdate.Clear();
       lcCommand = string.Empty;
       lcCommand = "select * from  TEMP_BSE_VOUCHER_NOHOLIDAYS";
       lcCommand = lcCommand + " WHERE FIRM_ID='" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
       loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
       lnCtr1 = loLdcommon.moDataadapter.Fill(ldtvoucherdate);
       ldr = ldtvoucherdate.Select("VOUCHER_DATE='" + ldttoday + "'");
       if (ldr.Length == 0)
       {
        if (((ldttoday.DayOfWeek).ToString().ToUpper() != "SUNDAY") && ((ldttoday.DayOfWeek).ToString().ToUpper() != "SATURDAY"))
        {
         lnCtr = lnCtr + 1;
        }
       }
      }
     }
    }
    lnCtr = 0;
    // Performs the same walk as above but stops at the first qualifying day, so ldtoday ends one
    // working day after the report date. From a Friday with Monday free, ldtoday becomes Monday.
    while (lnCtr < 1)
    {
     var ldtvoucherdate1 = new DataTable();
     lcCommand = string.Empty;
     lcCommand = "SELECT * FROM FINANCE.VOUCHER_NOHOLIDAYS";
     lcCommand = lcCommand + " WHERE FIRM_ID='" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
     loLdcommon.moDataadapter.Fill(ldtvoucherdate1);
     ldtoday = ldtoday.AddDays(1);

     ldr1 = ldtvoucherdate1.Select("VOUCHER_DATE='" + ldtoday + "'");
     if (ldr1.Length == 0)
     {
      if (((ldtoday.DayOfWeek).ToString().ToUpper() != "SUNDAY") && ((ldtoday.DayOfWeek).ToString().ToUpper() != "SATURDAY"))
      {
       ldtvoucherdate1.Clear();
       lcCommand = string.Empty;
       lcCommand = "select * from  TEMP_BSE_VOUCHER_NOHOLIDAYS";
       lcCommand = lcCommand + " WHERE FIRM_ID='" + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
       loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
       lnCtr1 = loLdcommon.moDataadapter.Fill(ldtvoucherdate1);
       ldr1 = ldtvoucherdate1.Select("VOUCHER_DATE='" + ldtoday + "'");
       if (ldr1.Length == 0)
       {
        if (((ldtoday.DayOfWeek).ToString().ToUpper() != "SUNDAY") && ((ldtoday.DayOfWeek).ToString().ToUpper() != "SATURDAY"))
        {
         lnCtr = lnCtr + 1;
        }
       }
      }
     }
    }
    lcTsub = string.Empty;
    // Parses the first four characters of the financial-year text as a number. Text shorter than
    // four characters, or not numeric, throws, and the catch turns that into a null result.
    lnperiod = Convert.ToInt32(tcFinancialyear.Substring(0, 4));
    // Turns the additional-margin percentage into a multiplier: 25 gives 1 + 25/100 = 1.25, and 0
    // gives 1. The value is later appended to the SQL text in its default string form.
    lnAddmargin = 1 + tnAdditionalmargin / 100;
    if (Convert.ToDouble(ldtallscripssettlements.Rows[0]["HOLDPOSITEPLEDGE"]) != 0)
    {
     lcCommand = string.Empty;
     lcCommand = lcCommand + Sql(8931954, 8931993, 8932123, 2045733, 8932210, 484991);
     // Sql(1989) yields the format string used for every date spliced into the pooled query text
     // from here on, so all those dates share one rendering.
     lcCommand = lcCommand + Sql(8932335) + tdTodaydate.ToString(Sql(1989)) + Sql(248299);
     lcCommand = lcCommand + Sql(8932440, 8291561, 8932720, 8932864);
     lcCommand = lcCommand + Sql(8933018) + ldtoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8291561, 8932720, 8933123);
     lcCommand = lcCommand + Sql(8933018) + ldttoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8291561, 132685, 335857, 8933279, 484991);
     lcCommand = lcCommand + Sql(8932335) + tdTodaydate.ToString(Sql(1989)) + Sql(248299);
     lcCommand = lcCommand + Sql(8933358, 8933123);
     lcCommand = lcCommand + Sql(8933018) + ldtoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8291561, 132685, 335857, 8933502, 361030, 6727502, 8933583, 8933684, 8866094, 8933769, 8933882, 1699689, 8933991, 8934108);
     // When tnIgnoreSebimtfproduct is 1, extra fragments are appended at several fixed points in
     // this query. Each insertion depends on the text around it, so the positions of these checks
     // matter.
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8866409, 8934221, 8934320);
     }
     lcCommand = lcCommand + Sql(7790432) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(617036);
     lcCommand = lcCommand + Sql(8934425) + tdPayindate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8220821) + loLdcommon.gnFinancialyear + Sql(5262);
     lcCommand = lcCommand + Sql(8934512);
     lcCommand = lcCommand + Sql(3863323) + lcDsub + Sql(5262);
     lcCommand = lcCommand + Sql(8934696) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     // A tnConsideralldone of 0 adds one more condition; any other value leaves it out.
     if (tnConsideralldone == 0)
     {
      lcCommand = lcCommand + Sql(8934807);
     }
     // The batch number and gnFinancialyear go in as their default string forms, between pooled
     // fragments. They are not passed through SqlLiteral the way the firm number is.
     lcCommand = lcCommand + Sql(8934969) + tnBatchnumber + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8638726);
     }
     lcCommand = lcCommand + Sql(909424, 8935054, 8935105, 8935156, 8935213, 8935288, 8935329, 8935479, 2240096, 8935582, 8935705, 8935963, 7317042, 8936048, 8936180);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8671612, 8936295, 8936425);
     }
     lcCommand = lcCommand + Sql(8835712) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(7784720) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8638726);
     }
     lcCommand = lcCommand + Sql(1616361, 8936559, 8936644, 2048455, 8936725, 36354, 8676094, 1548438, 8676139, 8833700, 2240096, 8935582, 8676260, 8676377, 8676482, 8676620, 7317042, 8936808, 8936950);
     lcCommand = lcCommand + Sql(8676725) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8676832) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     lcCommand = lcCommand + Sql(414808, 8676953, 8677052, 8833924, 8937084, 8937157, 8677149, 2065736, 8677238, 8677359, 8677380, 8937246, 8937359, 8937464, 8937573, 8677581, 8677694, 1281409, 8937711, 8937806, 8937897, 8937990, 8677359, 1721169, 1548438, 8676139, 8833700, 2240096, 8935582, 8677872, 8676620, 7317042, 8936808, 8936950);
     lcCommand = lcCommand + Sql(8676725) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8676832) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     lcCommand = lcCommand + Sql(414808, 8676953, 8833924, 8937084, 8938093, 1756179, 8938180, 8938217, 8938461, 8938689, 8938925, 8939217, 8939489, 8678801, 8939556, 8939714, 8679097, 8939864, 8940094, 2568992, 8940312, 8940536, 8940748, 8941008, 251429, 8941222, 8941259, 6125463, 2240096, 8935582, 8941384, 2811946, 7317042, 8941511, 8941622);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8671612, 8941717, 8941826);
     }
     lcCommand = lcCommand + Sql(7325681) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8941941) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(43834, 8942012);
     lcCommand = lcCommand + lcTsub + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8729070);
     }
     lcCommand = lcCommand + Sql(7032373, 8942142, 6296409, 566320, 8942195, 42071, 8942270, 8942359, 8942444, 8942535, 8942656, 8942790, 4506110, 4506191, 4420445);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(1249672, 8942845, 8942956);
     }
     lcCommand = lcCommand + Sql(8943073) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(617036);
     lcCommand = lcCommand + Sql(8943138) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8943217, 5742862, 8943284, 8943365);
     lcCommand = lcCommand + lcCsub + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8729070);
     }
     lcCommand = lcCommand + Sql(7032373, 91161, 2938069, 566320, 8943396, 8943473, 8943603,
      2928635, 8943825, 8943993, 1530454, 259685, 8944090,
      2928635, 8944147, 8943993, 1530454, 259685, 8944317,
      2928635, 8944376, 8943993, 1530454, 259685, 8944544,
      2928635, 8944607, 8943993, 1530454, 259685, 8944825,
      2928635, 8943825, 335469, 8944886, 8945018, 197955, 228555, 8223684, 1530454, 332157, 8945135,
      322430, 8945192, 358558, 8945360, 8945494, 132685, 194834, 335918, 322692, 259685, 8945609,
      322430, 8945666, 358558, 8945832, 8945494, 132685, 194834, 335918, 322692, 8945964,
      322430, 8946047, 358558, 8946263, 8946399, 132685, 194834, 335918, 322692, 259685, 8946516,
      322430, 8946575, 358558, 8946745);
     // The margin multiplier is inserted at four places in this tail of the query, each time after
     // the same pooled fragment.
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8946973, 322430, 8947026, 358558, 8947198);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947317, 322430, 8947372, 358558, 8947542);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947665, 322430, 8947724, 358558, 8947542);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947946, 322430, 8948003, 358558, 8948177, 8948313,
      132685, 194834, 335918, 322692, 2044112, 8948432, 322430, 8948485, 358558, 8948177, 8948313,
      132685, 194834, 335918, 322692, 259685, 8948661, 322430, 8948716, 358558, 8948890, 8948313,
      132685, 194834, 335918, 322692, 259685, 8949024, 322430, 8949081, 358558, 8949309, 8949449,
      132685, 194834, 335918, 322692, 259685, 8949570, 8949625, 8949676, 8949763, 8949874, 8949977, 8950068, 8950181, 17496, 8950286, 8950432);
    }
    else
    {
     // This is the second form of the main query, used when HOLDPOSITEPLEDGE is zero. It follows
     // the same order of date, firm, batch and switch insertions as the first form, but with
     // different pooled fragments.
     lcCommand = string.Empty;
     lcCommand = lcCommand + Sql(8931954, 8950495, 8950588, 6954824, 8950677, 1173962);
     lcCommand = lcCommand + Sql(8950804) + tdTodaydate.ToString(Sql(1989)) + Sql(248299);
     lcCommand = lcCommand + Sql(8950911, 8951193, 8951310, 8951456);
     lcCommand = lcCommand + Sql(8951612) + ldtoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8951193, 8951310, 8951719);
     lcCommand = lcCommand + Sql(8951612) + ldttoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8951193, 197955, 240136, 8951877, 1173962);
     lcCommand = lcCommand + Sql(8932335) + tdTodaydate.ToString(Sql(1989)) + Sql(248299);
     lcCommand = lcCommand + Sql(8933358, 8933123);
     lcCommand = lcCommand + Sql(8933018) + ldtoday.ToString(Sql(1989)) + Sql(219225);
     lcCommand = lcCommand + Sql(8291561, 132685, 335857, 8933502, 3286504, 8951958, 8952045, 8952162, 8952263, 8952370, 8952500, 401738, 8952625, 8952759);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(4757135, 8952889, 8953002);
     }
     lcCommand = lcCommand + Sql(7790432) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(617036);
     lcCommand = lcCommand + Sql(8934425) + tdPayindate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8220821) + loLdcommon.gnFinancialyear + Sql(5262);
     lcCommand = lcCommand + Sql(8934512);
     lcCommand = lcCommand + Sql(3863323) + lcDsub + Sql(5262);
     lcCommand = lcCommand + Sql(8934696) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     if (tnConsideralldone == 0)
     {
      lcCommand = lcCommand + Sql(8934807);
     }
     lcCommand = lcCommand + Sql(8934969) + tnBatchnumber + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8638726);
     }
     lcCommand = lcCommand + Sql(909424, 8935054, 8935105, 8935156, 8935213, 8935288, 8953121, 8953234, 2045733, 8932210, 8953339, 8953599, 8953686, 8953771, 8953905);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(4757135, 8954022, 8954154);
     }
     lcCommand = lcCommand + Sql(8954290) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8954377) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8672299);
     }
     lcCommand = lcCommand + Sql(1616361, 8936559, 8936644, 2048455, 8954484, 8676094, 1548438, 8676139, 8833700, 2240096, 8935582, 8676260, 8676377, 8676482, 8676620, 7317042, 8936808, 8936950);
     lcCommand = lcCommand + Sql(8676725) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8676832) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     lcCommand = lcCommand + Sql(414808, 8676953, 8677052, 8833924, 8954571, 8937157, 8677149, 2065736, 8677238, 8677359, 8677380, 8937246, 8937359, 8937464, 8937573, 8677581, 8677694, 1281409, 8937711, 8937806, 8937897, 8937990, 8677359, 1721169, 1548438, 8676139, 8833700, 2240096, 8935582, 8677872, 8676620, 7317042, 8936808, 8936950);
     lcCommand = lcCommand + Sql(8676725) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8676832) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
     lcCommand = lcCommand + Sql(414808, 8676953, 8833924, 8937084, 8938093, 1756179, 8938180, 8938217, 8938461, 8938689, 8938925, 8939217, 8939489, 8678801, 8939556, 8939714, 8679097, 8939864, 8940094, 2568992, 8940312, 8940536, 8940748, 8941008, 251429, 8681127, 1772541, 186682, 2045733, 8932210, 8954646, 2811946, 7317042, 8941511, 8941622);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8671612, 8941717, 8941826);
     }
     lcCommand = lcCommand + Sql(7444759) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8954776) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(579244, 8954855);
     lcCommand = lcCommand + lcTsub + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8638726);
     }
     lcCommand = lcCommand + Sql(365268, 8954993, 8955052, 2246616, 8955111, 1455163, 8955192, 8955287, 6954824, 8950677, 8955378, 8955518, 8951958, 8955579, 8955698);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8955801, 8955888, 3732164);
     }
     lcCommand = lcCommand + Sql(3705329) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(617036);
     lcCommand = lcCommand + Sql(8956005) + tdTodaydate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8956096, 8956175, 8956258, 8956351);
     lcCommand = lcCommand + lcCsub + Sql(5262);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8672299);
     }
     lcCommand = lcCommand + Sql(8869, 6968316, 13591, 6968442, 8956394, 8943473, 8943603,
      2928635, 8956475, 8943993, 1530454, 259685, 8944090,
      2928635, 8956643, 8943993, 1530454, 259685, 8944317,
      2928635, 8956813, 8943993, 1530454, 259685, 8944544,
      2928635, 8956983, 8943993, 1530454, 259685, 8944825,
      2928635, 8956475, 335469, 8944886, 8945018, 197955, 228555, 8223684, 1530454, 332157, 8945135,
      322430, 8957143, 358558, 8945360, 8945494, 132685, 194834, 335918, 322692, 259685, 8945609,
      322430, 8957311, 358558, 8945832, 8945494, 132685, 194834, 335918, 322692, 8945964,
      322430, 8957479, 358558, 8946263, 8946399, 132685, 194834, 335918, 322692, 259685, 8946516,
      322430, 8957637, 358558, 8946745);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8946973, 322430, 8957807, 358558, 8947198);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947317, 322430, 8957979, 358558, 8947542);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947665, 322430, 8958151, 358558, 8947542);
     lcCommand = lcCommand + Sql(8946864) + lnAddmargin;
     lcCommand = lcCommand + Sql(132685, 194834, 335918, 322692, 259685, 8947946, 322430, 8958313, 358558, 8948177, 8948313,
      132685, 194834, 335918, 322692, 2044112, 8948432, 322430, 8958487, 358558, 8948177, 8948313,
      132685, 194834, 335918, 322692, 259685, 8948661, 322430, 8958663, 358558, 8948890, 8948313,
      132685, 194834, 335918, 322692, 259685, 8949024, 322430, 8958839, 358558, 8949309, 8949449,
      132685, 194834, 335918, 322692, 259685, 8949570, 8959005, 8959036, 8949763, 8949874, 8959101, 8950068, 8950181, 17496, 8950286, 8950432);
    }
    // Whichever form was built, its rows fill ldt. That table becomes the first in the result, and
    // its row count is reported on success.
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnBuy = loLdcommon.moDataadapter.Fill(ldt);
    // Builds the quantity-margin query, choosing the haircut part three ways. A
    // tnApplyhaircuttorelstock of 0 takes one fragment pair regardless of tnScripvarmargin.
    // Otherwise tnScripvarmargin being 0 or non-zero picks between two other pairs.
    lcCommand = Sql(8959168);
    lcCommand = lcCommand + Sql(538474, 8959263, 8959332, 8959419);
    if (tnApplyhaircuttorelstock == 0)
    {
     lcCommand = lcCommand + Sql(8959510, 8959563);
    }
    else if (tnScripvarmargin == 0)
    {
     lcCommand = lcCommand + Sql(8959717, 8959871);
    }
    else
    {
     lcCommand = lcCommand + Sql(8960135, 8960224);
    }
    lcCommand = lcCommand + Sql(8960424, 8960489, 8960606, 8960723, 4216101);
    lcCommand = lcCommand + Sql(8914003) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(15506);
    // Brings in tdIlliquiddate, the report day, the batch number, tdMarketdate and tdVoucherdate,
    // each rendered with the pooled date format.
    lcCommand = lcCommand + Sql(8960834) + tdIlliquiddate.ToString(Sql(1989)) + Sql(8819880);
    lcCommand = lcCommand + Sql(8960955, 8961036, 2562905);
    lcCommand = lcCommand + Sql(8961125) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(8961198, 8961303, 8961408, 33794, 8961493, 1771626, 8899700, 8899807, 8899910, 8900003);
    lcCommand = lcCommand + Sql(8900080) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(8900167) + tdTodaydate.ToString(Sql(1989)) + Sql(8961649);
    lcCommand = lcCommand + Sql(8961718, 8961823, 8961922, 8962039, 8962142, 8962276);
    // tnScripvarmargin is tested again here, independently of the haircut choice above.
    if (tnScripvarmargin == 0)
    {
     lcCommand = lcCommand + Sql(8962406);
    }
    else
    {
     lcCommand = lcCommand + Sql(8962523);
    }
    lcCommand = lcCommand + Sql(8962634) + tnBatchnumber + Sql(5262);
    lcCommand = lcCommand + Sql(8962699) + tdMarketdate.ToString(Sql(1989)) + Sql(27717);
    lcCommand = lcCommand + Sql(8962778);
    lcCommand = lcCommand + Sql(8962871) + tdVoucherdate.ToString(Sql(1989)) + Sql(377889);
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    loLdcommon.moDataadapter.Fill(ldtqtymargin);
    // Loads non-cash margin rows for the firm up to the report day. tnIgnoreAdhoc goes in as a
    // plain number.
    ldtnoncashmargin = new DataTable();
    lcCommand = string.Empty;
    lcCommand = lcCommand + Sql(8962966, 8963065, 2817825, 8963180, 8963289, 8963414);
    lcCommand = lcCommand + Sql(8963489) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(8963582) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
    lcCommand = lcCommand + Sql(8963701) + tnIgnoreAdhoc + Sql(5262);
    lcCommand = lcCommand + Sql(242738, 8963748, 1455163, 8963825, 8963938, 8964065);
    lcCommand = lcCommand + Sql(8964146) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(17074, 8964241, 365716, 8964350);
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnNoncash = loLdcommon.moDataadapter.Fill(ldtnoncashmargin);
    // Loads pledge-debit rows filtered by firm and by the financial-year text held on loLdcommon,
    // both escaped with SqlLiteral.
    ldtpleddebit = new DataTable();
    lcCommand = string.Empty;
    lcCommand = lcCommand + Sql(4821854, 8964417, 4822493, 8964579);
    lcCommand = lcCommand + Sql(8964602) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(5807028) + SqlLiteral(loLdcommon.gcFinancialyear) + "'";
    lcCommand = lcCommand + Sql(8964691, 649880, 5807202);
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnPleddebit = loLdcommon.moDataadapter.Fill(ldtpleddebit);
    ldtinterest = new DataTable();
    // With tnChargeInterest of 1, a full query over the window from tdIntstartdate to tdIntenddate
    // is built.
    if (tnChargeInterest == 1)
    {
     lcCommand = string.Empty;
     lcCommand = lcCommand + Sql(8797552, 8798184, 8726114, 8964843, 2578363, 8965031, 8965177, 358797, 1215473, 8798519, 577417);
     // tnCreditInterest chooses the column part here. The same flag also picks the closing
     // condition at the end, where tnChargeabove is appended, so both places follow one setting.
     if (tnCreditInterest == 1)
     {
      lcCommand = lcCommand + Sql(8965304, 461299, 8965484, 8965622, 197754, 393169, 8803433, 8799057);
     }
     else
     {
      lcCommand = lcCommand + Sql(10308, 8965741);
     }
     lcCommand = lcCommand + Sql(2656669, 2656861, 2656970, 2657321, 8965830, 8966020, 8966164, 8966302, 8966454, 8966547, 8966737, 8966834, 2659434, 2659543, 2659644, 2659767);
     lcCommand = lcCommand + Sql(2659894) + tdIntenddate.ToString(Sql(1989)) + Sql(2659999);
     lcCommand = lcCommand + Sql(2660036, 2660101, 2660210, 2660267, 2660378, 2660512, 1229770);
     lcCommand = lcCommand + Sql(2660603) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
     lcCommand = lcCommand + Sql(2660700) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(62279, 2660927, 2661002, 484991);
     lcCommand = lcCommand + Sql(2661065) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
     lcCommand = lcCommand + Sql(461299, 2661170, 2661312, 80486, 393169, 1263483, 359180, 2661439, 2661520, 484991);
     lcCommand = lcCommand + Sql(2661065) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
     lcCommand = lcCommand + Sql(461299, 2661599, 2661741, 80486, 393169, 1263483, 359180, 2661868, 2661949, 336106);
     if (tnIgnoreSebimtfproduct == 1)
     {
      lcCommand = lcCommand + Sql(8651260, 8651349, 8651466);
     }
     // tdIntenddate bounds this part, while the firm number and gnFinancialyear narrow it.
     lcCommand = lcCommand + Sql(2662103) + tdIntenddate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8729005) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(288723) + loLdcommon.gnFinancialyear + Sql(5262);
     // A tnExcludefo of 1 adds a filter, and a tnSetoff of 0 restricts rows to tcExchangecode
     // after its quotes are doubled. The same pair of checks is repeated in each sub-part below,
     // so every repeated part is filtered alike.
     if (tnExcludefo == 1)
     {
      lcCommand = lcCommand + Sql(2662557);
     }
     if (tnSetoff == 0)
     {
      lcCommand = lcCommand + Sql(2662668) + SqlLiteral(tcExchangecode) + "'";
     }
     lcCommand = lcCommand + Sql(1573382, 8966931, 232021);
     lcCommand = lcCommand + Sql(8966984) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
     lcCommand = lcCommand + Sql(1891942) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(232198, 8967073, 2452717);
     // A tnIncludemargin of 1 appends two more date-windowed parts with the same firm, year,
     // tnExcludefo and tnSetoff filters. Both branches end with the same pooled fragment, so the
     // text that follows fits either way.
     if (tnIncludemargin == 1)
     {
      lcCommand = lcCommand + Sql(58235, 8729151, 8729246, 58595);
      lcCommand = lcCommand + Sql(2664493) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
      lcCommand = lcCommand + Sql(2664578) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(475264, 2664769, 2664832, 1395687);
      lcCommand = lcCommand + Sql(2664883) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
      lcCommand = lcCommand + Sql(94937, 2664976, 2665106, 6291, 6346, 95581, 331561, 2665221, 2665290, 1395687);
      lcCommand = lcCommand + Sql(2664883) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
      lcCommand = lcCommand + Sql(94937, 2665357, 2665487, 6291, 6346, 95581, 331561, 2665602, 2665671, 336106, 6894651, 8967140, 2666351);
      if (tnIgnoreSebimtfproduct == 1)
      {
       lcCommand = lcCommand + Sql(8651260, 8651349, 8651466);
      }
      lcCommand = lcCommand + Sql(2665870) + tdIntenddate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(8729005) + SqlLiteral(loLdcommon.gcFirmnumber) + Sql(617036);
      lcCommand = lcCommand + Sql(288723) + loLdcommon.gnFinancialyear + Sql(5262);
      if (tnExcludefo == 1)
      {
       lcCommand = lcCommand + Sql(2662557);
      }
      if (tnSetoff == 0)
      {
       lcCommand = lcCommand + Sql(2662668) + SqlLiteral(tcExchangecode) + "'";
      }
      lcCommand = lcCommand + Sql(372966, 2666460, 452024);
      lcCommand = lcCommand + Sql(2662717) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
      lcCommand = lcCommand + Sql(2662800) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(452221, 2662985, 2663046, 58235, 8729151, 8729246, 58595);
      lcCommand = lcCommand + Sql(2664493) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
      lcCommand = lcCommand + Sql(2664578) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(475264, 2664769, 2664832, 1395687);
      lcCommand = lcCommand + Sql(2664883) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
      lcCommand = lcCommand + Sql(94937, 2664976, 2665106, 6291, 6346, 95581, 331561, 2665221, 2665290, 1395687);
      lcCommand = lcCommand + Sql(2664883) + tdIntstartdate.ToString(Sql(1989)) + Sql(389987);
      lcCommand = lcCommand + Sql(94937, 2665357, 2665487, 6291, 6346, 95581, 331561, 2665602, 2665671, 336106, 6894651, 8967253, 2667431);
      lcCommand = lcCommand + Sql(2665870) + tdIntenddate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(8729005) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
      lcCommand = lcCommand + Sql(288723) + loLdcommon.gnFinancialyear + Sql(5262);
      if (tnExcludefo == 1)
      {
       lcCommand = lcCommand + Sql(2662557);
      }
      if (tnSetoff == 0)
      {
       lcCommand = lcCommand + Sql(2662668) + SqlLiteral(tcExchangecode) + "'";
      }
      lcCommand = lcCommand + Sql(8967364, 232021);
      lcCommand = lcCommand + Sql(8966984) + tdIntstartdate.ToString(Sql(1989)) + Sql(383606);
      lcCommand = lcCommand + Sql(1891942) + tdIntstartdate.ToString(Sql(1989)) + Sql(377889);
      lcCommand = lcCommand + Sql(232198, 8967073, 2452717, 2667536);
     }
     else
     {
      lcCommand = lcCommand + Sql(2667536);
     }
     // After the optional margin parts, the interest window is applied once more, using
     // tdIntstartdate and tdIntenddate together.
     lcCommand = lcCommand + Sql(8967431) + tdIntstartdate.ToString(Sql(1989)) + Sql(383880);
     lcCommand = lcCommand + Sql(8967518) + tdIntenddate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(909424, 8967605, 8967674, 531939, 8967605, 8967737, 8729531);
     lcCommand = lcCommand + Sql(8967848) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8967911, 8967986);
     lcCommand = lcCommand + Sql(8968111) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
     lcCommand = lcCommand + Sql(8968184, 909424, 8968320, 8968407, 8968490, 8968557, 531939, 8968320, 8968624);
     lcCommand = lcCommand + Sql(8968739) + tdIntstartdate.ToString(Sql(1989)) + Sql(383880);
     lcCommand = lcCommand + Sql(8968832) + tdIntenddate.ToString(Sql(1989)) + Sql(377889);
     lcCommand = lcCommand + Sql(8968925, 8968948, 8969021, 8969070, 8969200, 199799, 8798792, 8798934, 200088, 1186778, 8969384, 195574);
     if (tnCreditInterest == 1)
     {
      lcCommand = lcCommand + Sql(8969463, 71131, 8969639, 8969773, 73579, 333738, 8969888);
      // tnChargeabove is appended as a double in its default string form, right after the closing
      // fragment chosen by tnCreditInterest.
      lcCommand = lcCommand + Sql(8969959) + tnChargeabove;
     }
     else
     {
      lcCommand = lcCommand + Sql(8970012);
      lcCommand = lcCommand + Sql(8970021) + tnChargeabove;
     }
     lcCommand = lcCommand + Sql(2710340);
    }
    else
    {
     // Even when interest is not charged, this short pooled text still goes through Fill. That
     // means ldtinterest is always present in the result, although no interest query over the
     // window runs.
     lcCommand = string.Empty;
     lcCommand = lcCommand + Sql(5999542, 8970050, 8970095);
    }
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnInterest = loLdcommon.moDataadapter.Fill(ldtinterest);
    // Loads client bills for the firm. The report day goes in twice and tdVoucherdate once. A
    // tnConsideralldone of 0 and a tnIgnoreSebimtfproduct of 1 each add a condition, and the batch
    // number closes the filter.
    ldtclientbills = new DataTable();
    lcCommand = string.Empty;
    lcCommand = lcCommand + Sql(8824525, 1395687, 8970144, 8970280, 100315, 54842, 8970359, 1395687, 8970430, 8970280, 100315, 54842, 8970568, 8825287, 8851160, 8970627, 8970746);
    if (tnIgnoreSebimtfproduct == 1)
    {
     lcCommand = lcCommand + Sql(8866409, 8970861, 8970968);
    }
    lcCommand = lcCommand + Sql(8825558) + SqlLiteral(loLdcommon.gcFirmnumber) + "'";
    lcCommand = lcCommand + Sql(8825631);
    lcCommand = lcCommand + Sql(8825704) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
    lcCommand = lcCommand + Sql(8825795) + tdTodaydate.ToString(Sql(1989)) + Sql(27717);
    lcCommand = lcCommand + Sql(8971081) + tdVoucherdate.ToString(Sql(1989)) + Sql(377889);
    if (tnConsideralldone == 0)
    {
     lcCommand = lcCommand + Sql(8971184);
    }
    if (tnIgnoreSebimtfproduct == 1)
    {
     lcCommand = lcCommand + Sql(8729070);
    }
    lcCommand = lcCommand + Sql(8971338) + tnBatchnumber + Sql(5262);
    lcCommand = lcCommand + Sql(17496, 8971415);
    loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand, loLdcommon.gcConn);
    int lnClientbills = loLdcommon.moDataadapter.Fill(ldtclientbills);
    // Each table gets a pooled name before it is added. The dataset's table order is fixed here as
    // ldt, ldtqtymargin, ldtinterest, ldtnoncashmargin, ldtclientbills and ldtpleddebit, so any
    // reader that goes by index depends on it.
    ldt.TableName = Sql(8971468);
    ldtqtymargin.TableName = Sql(8971501);
    ldtinterest.TableName = Sql(2669756);
    ldtnoncashmargin.TableName = Sql(8971530);
    ldtclientbills.TableName = Sql(8905900);
    ldtpleddebit.TableName = Sql(8971547);
    loDatasetmain.Tables.Add(ldt);
    loDatasetmain.Tables.Add(ldtqtymargin);
    loDatasetmain.Tables.Add(ldtinterest);
    loDatasetmain.Tables.Add(ldtnoncashmargin);
    loDatasetmain.Tables.Add(ldtclientbills);
    loDatasetmain.Tables.Add(ldtpleddebit);
    // The connection is closed after all six fills, so a later call must open it again. The
    // success message carries the row count of ldt, for example "Data Successfully Generated : 42"
    // for 42 rows.
    if (loLdcommon.gcConn.State == ConnectionState.Open)
    {
     loLdcommon.gcConn.Close();
    }
    {
     var withBlock3 = loLdcommon;
     withBlock3.gcErrormessage = "Data Successfully Generated : " + ldt.Rows.Count.ToString();
    }
    return loDatasetmain;
   }
   catch (Exception loException)
   {
    // lnStack stays 0 unless the stack-trace text contains tnBatchnumber past its first character
    // and the text starting six characters after that match parses as an integer. The result is
    // reported as the line number in the message.
    int lnStack;
    lnStack = 0;
    if (System.Text.RegularExpressions.Regex.IsMatch(loException.StackTrace, "tnBatchnumber"))
    {
     if (Conversion.Val(System.Text.RegularExpressions.Regex.Match(loException.StackTrace, "tnBatchnumber").Index) > 0)
     {
      int.TryParse(loException.StackTrace.Substring(loException.StackTrace.IndexOf("tnBatchnumber", 0) + 6), out lnStack);
     }
    }
    {
     // The error message records the exception text and the method name, which is obtained through
     // reflection.
     var withBlock4 = loLdcommon;
     withBlock4.gcErrormessage = "ERROR: " + loException.Message + System.Environment.NewLine + "Method: " + System.Reflection.MethodInfo.GetCurrentMethod().Name + "(Line No.: " + lnStack;
    }
    // The connection is also closed on failure, before the error is logged.
    if (loLdcommon.gcConn.State == ConnectionState.Open)
    {
     loLdcommon.gcConn.Close();
    }
    // The log entry receives lcCommand, which holds the last SQL text built before the failure. It
    // also receives the stack trace, the message, the firm number, and the user id joined directly
    // to the login IP address.
    loLdcommon.WriteToErrorLog("Fund And Securities Report", loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcCommand);
    return null;
   }
  }

  /// <summary>
  /// Concatenates pooled text pieces in argument order, calling StringPool.Get once per id, so a
  /// repeated id repeats its text and no arguments give an empty string. The same ids are shared
  /// across many queries above, so changing a pooled entry changes every query that uses it.
  /// </summary>
  private static string Sql(params int[] tnParts)
  {
   string lcText = string.Empty;
   foreach (int lnPart in tnParts)
   {
    lcText += StringPool.Get(lnPart);
   }
   return lcText;
  }

  /// <summary>
  /// Doubles each single quote so the value stays within the single-quoted Oracle literal placed
  /// around it. A null value comes back as null, which string concatenation then treats as empty.
  /// </summary>
  private static string SqlLiteral(string tcValue)
  {
   return tcValue == null ? tcValue : tcValue.Replace("'", "''");
  }

 }
}
