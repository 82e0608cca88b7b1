/*
 * Builds two Oracle SQL statements as text, runs each through an OracleDataAdapter on the
 * connection held by loLdcommon, and returns their rows in one DataSet: a table named "browse"
 * followed by a table named "query". The absolute value of tnAngleselection picks the source
 * tables, joins and column expressions for both statements. Value 3 also rescales the quantities
 * and charges of selected rows after the first fill. Predicate fragments for exchange, book type,
 * settlement, firm and trade date are built once and spliced into both statements, so they must be
 * ready before either text is assembled. On any failure the method returns null and leaves the
 * reason in loLdcommon.gcErrormessage; the exception path also closes the connection and logs the
 * last SQL text.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace jalletro
{
  public partial class Sebienreport
  {
    #region Global Net outstanding position starts
    /// <summary>
    /// Returns null instead of a DataSet whenever a check fails or an exception is thrown, so the
    /// result must be tested for null before use, with the reason read from
    /// loLdcommon.gcErrormessage. tchavingfilter, tcMainstring, tcSubstring and tcMainfilter are
    /// spliced into the SQL exactly as given. Each must therefore already be SQL text of the form
    /// its clause expects. tcMainstring and tcMainfilter follow a bare " and ", so an empty value
    /// leaves that keyword with nothing after it. Only angle values whose absolute value is 1, 2 or
    /// 3 select a statement shape.
    /// </summary>
    public DataSet globalnetoutstandingposition(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, Ldcommon.ldclasslibrary loLdcommon, string tcProductfilter, string tcScripfilter, Ldcommon.ldclasslibrary loAldeRia, int tnNonemailclientonly, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcMainfilter)
    {
      // Holds the SQL text most recently handed to an adapter, so the catch block can write it to
      // the error log. It is cleared again before the second statement is assembled.
      string lcCommand = string.Empty;
      DataSet loDataset = new DataSet();

      // lcFieldname1 and lcFieldname2 name the two tables of the first statement and are set by
      // the angle switch below. lcFieldvalue1 to lcFieldvalue7 receive predicate fragments whose
      // columns are qualified with those names.
      string lcFieldname1 = null; string lcFieldname2 = null; string lcFieldvalue1; string lcFieldvalue2; string lcFieldvalue3; string lcFieldvalue4; string lcFieldvalue5; string lcFieldvalue6; string lcFieldvalue7;

      // Receives one of two source names from AldeRia.sdclasslibrary, chosen by the angle. Only
      // the angle 2 and 3 statements splice it into their joins and subqueries.
      string lcSynonym = null;

      try
      {
        // A connection that is not open is reported through gcErrormessage with a null return.
        // Unlike the later failure paths, nothing is closed here.
        if (loLdcommon.gcConn.State != ConnectionState.Open)
        {
          loLdcommon.gcErrormessage = "Connection exception";
          loDataset = null;
          return loDataset;
        }

        // Refuses to run when a 32-bit process is hosted on a 64-bit operating system. It sets the
        // message, closes an open connection and returns null before any SQL is built.
        if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
        {
          loLdcommon.gcErrormessage = "Invalid Server application types error";
          if (loLdcommon.gcConn.State == ConnectionState.Open)
          {
            loLdcommon.gcConn.Close();
          }
          loDataset = null;
          return loDataset;
        }

        // These segment strings start null, and C# concatenation treats null as empty, so
        // appending them adds nothing. Several of them are assigned only in the angle 2 and 3
        // branch of the first statement, after that statement's WHERE text is already built, so
        // their values reach only the second statement.
        string lcMainsegement = null;
        string lcMainsegement1 = null;
        string lcMainsegement2 = null;

        string lcSubsegment = null;
        string lcSubsegment1 = null;

        string lcClientsegment = null;

        string lcFirmsegment = null;
        string lcFirmsegment1 = null;
        string lcFirmsegment2 = null;

        string lcDatasegment = null;
        string lcDatasegment1 = null;
        string lcDatasegment2 = null;

        // projection accumulates the full statement. projection1 to projection5 hold pieces that
        // are appended to it in a fixed order: the negated branch, its FROM and WHERE tail, and
        // the firm and client scoping clauses.
        string projection = null;
        string projection1 = null;
        string projection2 = null;
        string projection3 = null;
        string projection4 = null;
        string projection5 = null;

        // Controls whether the statements join Tfirmmaster as firm and continue with " and" rather
        // than " where" after the FROM. It is set false here and this method does not change it.
        bool lnlogindetailsforfilter = false;

        // The sign of the selection is dropped once here. Later direct comparisons such as
        // tnAngleselection == 1 or == 3 therefore see the same value as the Math.Abs switches, so
        // -3 behaves exactly like 3.
        tnAngleselection = Math.Abs(tnAngleselection);

        lcCommand = string.Empty;

        string lcbranchsegment; string lccompsubbranchsegment; string lccompsubbranchsegment1;
        lcbranchsegment = "";

        lccompsubbranchsegment = "";
        lccompsubbranchsegment1 = "";

        // Branch restriction applies only when gcBranchid begins with a single quote. An empty
        // gcBranchid makes Substring(0, 1) throw, and the catch block turns that into a null
        // result.
        if (loLdcommon.gcBranchid.Substring(0, 1) == "'")
        {
          if (loLdcommon.gcBranchid != "CORPORATE")
          {
            // With gnSubho set, the comp clause (lccompsubbranchsegment) and the firm clause
            // (lccompsubbranchsegment1) are built from gaSubbranchho. Otherwise both come from an
            // EXISTS subquery keyed on gcBranchcode.
            if (loLdcommon.gnSubho == 1)
            {
              int I = 0;
              // Up to 75 sub-branch entries are listed literally in IN clauses, and so is any
              // number when gnIndividuallogin is 1. Longer lists switch to EXISTS subqueries that
              // match on the employee code gcUserid instead.
              if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
              {
                lccompsubbranchsegment = " and comp.branchcode in (";
                lccompsubbranchsegment1 = " and firm.branchcode in (";
                I = 0;
                // Each code is quoted and followed by a comma while the next entry is non-blank,
                // and the first blank entry closes the list early. For {"A","B",""}: I=0 adds 'A'
                // and a comma; I=1 adds 'B', sees the blank next entry, closes the list and
                // breaks. That gives " and comp.branchcode in ('A','B')". The comp list grows only
                // for angles 1 to 3, while the firm list always grows.
                for (I = 0; I <= loLdcommon.gaSubbranchho.Length - 1; I++)
                {
                  switch (tnAngleselection)
                  {
                    case 1: { lccompsubbranchsegment = lccompsubbranchsegment + "'" + loLdcommon.gaSubbranchho[I] + "'"; break; }
                    case 2: case 3: { lccompsubbranchsegment = lccompsubbranchsegment + "'" + loLdcommon.gaSubbranchho[I] + "'"; break; }
                  }
                  lccompsubbranchsegment1 = lccompsubbranchsegment1 + "'" + loLdcommon.gaSubbranchho[I] + "'";

                  // When the current entry is the last one, the else branch closes the list
                  // instead, so a single-entry array {"A"} yields " and firm.branchcode in ('A')".
                  if (I + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                  {
                    if (loLdcommon.gaSubbranchho[I + 1].Trim() != string.Empty)
                    {
                      lccompsubbranchsegment = lccompsubbranchsegment + ",";
                      lccompsubbranchsegment1 = lccompsubbranchsegment1 + ",";
                    }
                    else
                    {
                      lccompsubbranchsegment = lccompsubbranchsegment + ")";
                      lccompsubbranchsegment1 = lccompsubbranchsegment1 + ")";
                      break;
                    }
                  }
                  else
                  {
                    lccompsubbranchsegment = lccompsubbranchsegment + ")";
                    lccompsubbranchsegment1 = lccompsubbranchsegment1 + ")";
                  }
                }
              }
              else
              {
                // Angle 1 and angles 2 and 3 produce the same EXISTS text, correlated on the comp
                // alias. The firm version built just after it differs only in correlating on firm.
                switch (tnAngleselection)
                {
                  case 1:
                    {
                      lccompsubbranchsegment = "exists (select '"; lccompsubbranchsegment = lccompsubbranchsegment + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where comp.firm_number = b.FIRM_NUMBER and comp.branchcode = b.BRANCHCODE and b.EMPLOYEECODE ='" + loLdcommon.gcUserid + "'"; lccompsubbranchsegment = lccompsubbranchsegment + ")";
                      break;
                    }
                  case 2: case 3: { lccompsubbranchsegment = "exists (select '" + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where comp.firm_number = b.FIRM_NUMBER and comp.branchcode = b.BRANCHCODE and b.EMPLOYEECODE ='" + loLdcommon.gcUserid + "'"; lccompsubbranchsegment = lccompsubbranchsegment + ")"; break; }
                }

                lccompsubbranchsegment1 = "exists (select '" + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where firm.firm_number = b.FIRM_NUMBER and firm.branchcode = b.BRANCHCODE and b.EMPLOYEECODE ='" + loLdcommon.gcUserid + "'";
                lccompsubbranchsegment1 = lccompsubbranchsegment1 + ")";
              }

              // Setting any one of the client grouping flags turns gaSubbranchcode into a run of
              // client1 column comparisons. The flags are tested in a fixed order inside the loop,
              // so when several are set, the first in that order picks the column for every entry.
              if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
              {
                I = 0;
                lcbranchsegment = lcbranchsegment + " and ";
                I = 0;
                // Entries are joined with commas. The first blank entry appends ")" and stops the
                // loop. When the last entry is non-blank, nothing is appended after it.
                for (I = 0; I <= loLdcommon.gaSubbranchcode.Length - 1; I++)
                {
                  // Precedence is family, sub_family, SUB_BROKER, TRADER_ID, then SUB_BROKER
                  // paired with a client2 trader_id inequality, then team_leader, then region.
                  // AREA_OF_JURISDICTION is used when none of those flags is set, for instance
                  // when only gnRelationshipfilter is 1.
                  if (loLdcommon.gnFamilyfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.family ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnSubFamilyfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.sub_family ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnDealerfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.SUB_BROKER ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnCurDealerfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.TRADER_ID ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnCrossdealerfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.SUB_BROKER ='" + loLdcommon.gaSubbranchcode[I] + "' and client2.trader_id != '" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnTeamleaderfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.team_leader ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else if (loLdcommon.gnIntroducerfilter == 1)
                  {
                    lcbranchsegment = lcbranchsegment + " client1.region ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  else
                  {
                    lcbranchsegment = lcbranchsegment + " client1.AREA_OF_JURISDICTION ='" + loLdcommon.gaSubbranchcode[I] + "'";
                  }
                  if (I + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                  {
                    if (loLdcommon.gaSubbranchcode[I + 1].Trim() != string.Empty)
                    {

                      lcbranchsegment = lcbranchsegment + ",";
                    }
                    else
                    {

                      lcbranchsegment = lcbranchsegment + ")";
                      break;
                    }
                  }
                }
              }
            }
            else
            {
              // Without gnSubho, both EXISTS clauses compare b.BRANCHCODE with gcBranchcode, which
              // is spliced in with no quotes added. gcBranchcode must therefore already be written
              // as an SQL value.
              switch (tnAngleselection)
              {
                case 1:
                  lccompsubbranchsegment = "exists (select '" + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where comp.firm_number = b.FIRM_NUMBER and comp.branchcode = b.BRANCHCODE and b.BRANCHCODE =" + loLdcommon.gcBranchcode + ")";
                  break;
                case 2: case 3:
                  lccompsubbranchsegment = "exists (select '" + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where comp.firm_number = b.FIRM_NUMBER and comp.branchcode = b.BRANCHCODE and b.BRANCHCODE =" + loLdcommon.gcBranchcode + ")";
                  break;
              }
              lccompsubbranchsegment1 = "exists (select '" + loLdcommon.gcFirmnumber + "',a.BRANCHCODE from ledgermaster lm inner join accountsmaster am on (lm.mprefix = am.prefix And lm.ldgrcode = am.ldgrcode) inner join accountssettings a on (am.prefix = a.prefix And am.acctcode = a.acctcode) inner join Masters.sebi_bd_details b on a.FIRM_NUMBER = b.FIRMNUMBER where firm.firm_number = b.FIRM_NUMBER and firm.branchcode = b.BRANCHCODE and b.BRANCHCODE =" + loLdcommon.gcBranchcode + ")";
            }
          }
        }


        DataTable loDatatable1 = new DataTable();

        lcCommand = "";

        // Angle 1 reads cash1 and cash2; angles 2 and 3 read termbilldet and cash2. Any other
        // value leaves both names null, so the fragments below qualify their columns with an empty
        // prefix.
        switch (System.Math.Abs(tnAngleselection))
        {
          case 1:
            {
              lcFieldname1 = "cash1";
              lcFieldname2 = "cash2";
              break;
            }
          case 2: case 3:
            {
              lcFieldname1 = "termbilldet";
              lcFieldname2 = "cash2";
              break;
            }
        }

        string lcfilterstn; string lcfiltercp; string lcfilterinst;
        lcfilterstn = string.Empty; lcfiltercp = string.Empty; lcfilterinst = string.Empty;
        // Three pieces are cut from tcClientfilter by loLdcommon.Inputstringsplitter at positions
        // 1, 2 and 8. Angle 1 appends piece 1 to its WHERE text, angles 2 and 3 append piece 2,
        // and piece 8 goes into the firm scoping clause. A null or empty filter leaves all three
        // pieces empty.
        if (!string.IsNullOrEmpty(tcClientfilter))
        {
          lcfilterstn = loLdcommon.Inputstringsplitter(tcClientfilter, 1);
          lcfiltercp = loLdcommon.Inputstringsplitter(tcClientfilter, 2);
          lcfilterinst = loLdcommon.Inputstringsplitter(tcClientfilter, 8);
        }

        // Exchange and book-type predicates are dropped when tnEntireexchange is non-zero, and
        // book type is also dropped when tnEntirebooktype is non-zero. Single quotes in the codes
        // are doubled so each value stays inside its SQL string literal: O'X becomes 'O''X'.
        lcFieldvalue1 = (tnEntireexchange != 0) ? "" : "and " + lcFieldname1 + ".EXCHANGE" + "='" + tcExchangecode.Replace("'", "''") + "'";
        lcFieldvalue2 = (tnEntireexchange != 0) ? "" : "and " + lcFieldname2 + ".EXCHANGE" + "='" + tcExchangecode.Replace("'", "''") + "'";
        lcFieldvalue3 = (tnEntireexchange != 0 || tnEntirebooktype != 0) ? "" : "and " + lcFieldname1 + ".booktype" + "='" + tcBooktypecode.Replace("'", "''") + "'";
        lcFieldvalue4 = (tnEntireexchange != 0 || tnEntirebooktype != 0) ? "" : "and " + lcFieldname2 + ".booktype" + "='" + tcBooktypecode.Replace("'", "''") + "'";

        lcFieldvalue5 = "";
        lcFieldvalue6 = "";
        // Settlement limits apply only when a single exchange is chosen and both bounds are
        // non-zero. Equal bounds give an equality test; otherwise the range is inclusive, so 5 and
        // 9 give SETT_NO >='5' and SETT_NO <='9', with both written as quoted values.
        if (tnEntireexchange == 0 && tnStartsettlement != 0 && tnEndSettlement != 0)
        {
          if (tnStartsettlement == tnEndSettlement)
          {
            lcFieldvalue5 = "and " + lcFieldname1 + ".SETT_NO" + "='" + tnStartsettlement + "'";
            lcFieldvalue6 = "and " + lcFieldname2 + ".SETT_NO" + "='" + tnStartsettlement + "'";

          }
          else
          {
            lcFieldvalue5 = "and " + lcFieldname1 + ".SETT_NO" + ">='" + tnStartsettlement + "' and " + lcFieldname1 + ".SETT_NO" + "<='" + tnEndSettlement + "'";
            lcFieldvalue6 = "and " + lcFieldname2 + ".SETT_NO" + ">='" + tnStartsettlement + "' and " + lcFieldname2 + ".SETT_NO" + "<='" + tnEndSettlement + "'";
          }

        }
        // A non-zero tnIgnorefirmnumber replaces the logged-in gcFirmnumber with the caller's
        // tcFirmfilter, quotes doubled. Odd-numbered fragments qualify columns with lcFieldname1
        // and even-numbered ones with lcFieldname2.
        lcFieldvalue7 = (tnIgnorefirmnumber != 0) ? "and " + lcFieldname1 + ".firm_number" + "='" + tcFirmfilter.Replace("'", "''") + "'" : "and " + lcFieldname1 + ".firm_number" + "='" + loLdcommon.gcFirmnumber + "'";

        string lcFieldvalue8; string lcFieldvalue9; string lcFieldvalue10;
        lcFieldvalue8 = (tnIgnorefirmnumber != 0) ? "and " + lcFieldname2 + ".firm_number" + "='" + tcFirmfilter.Replace("'", "''") + "'" : "and " + lcFieldname2 + ".firm_number" + "='" + loLdcommon.gcFirmnumber + "'";
        lcFieldvalue9 = "";
        lcFieldvalue10 = "";
        // Trade dates are written as dd/MMM/yyyy text, with the month abbreviation taken from the
        // current culture. Equal start and end dates give an equality test on sauda_date;
        // otherwise the start is inclusive and the end exclusive.
        if (tdStartdate == tdEnddate)
        {
          lcFieldvalue9 = "and " + lcFieldname1 + ".sauda_date " + "='" + System.Convert.ToDateTime(tdStartdate).ToString("dd/MMM/yyyy") + "'";
          lcFieldvalue10 = "and " + lcFieldname2 + ".sauda_date " + "='" + System.Convert.ToDateTime(tdStartdate).ToString("dd/MMM/yyyy") + "'";
        }
        else
        {
          lcFieldvalue9 = "and " + lcFieldname1 + ".sauda_date " + ">='" + System.Convert.ToDateTime(tdStartdate).ToString("dd/MMM/yyyy") + "' and " + lcFieldname1 + ".sauda_date " + "<'" + System.Convert.ToDateTime(tdEnddate).ToString("dd/MMM/yyyy") + "'";
          lcFieldvalue10 = "and " + lcFieldname2 + ".sauda_date " + ">='" + System.Convert.ToDateTime(tdStartdate).ToString("dd/MMM/yyyy") + "' and " + lcFieldname2 + ".sauda_date " + "<'" + System.Convert.ToDateTime(tdEnddate).ToString("dd/MMM/yyyy") + "'";
        }

        switch (System.Math.Abs(tnAngleselection))
        {
          case 1:
            {
              lcSynonym = AldeRia.sdclasslibrary.gcNetposlatest;
              break;
            }
          case 2: case 3:
            {
              lcSynonym = AldeRia.sdclasslibrary.gcTnetposupdated;
              break;
            }
        }

        // First branch of the first statement: rows of the first table with series EQ,
        // server_status not 2 and autocontrolflag not X, carrying trade_no twice as trdno and
        // trd2tr. Distinct removes duplicate rows within this branch.
        projection = "SELECT Distinct cash1.scrip_cd,cash1.series,cash1.party_code,cash1.trade_no AS trdno,cash1.trade_no AS trd2tr,cash1.tradingvalue,cash1.vardate vtype,cash1.termareference exchangesettno,cash1.sell_buy,cash1.SETT_NO,cash1.qty,cash1.reflect_counter,cash1.charges,cash1.firmnature,cash1.ShareCode,cash1.ShareCategory";
        if (lnlogindetailsforfilter == true)
        {
          projection = projection + ", firm.branchcode,firm.subcode,comp.branchcode,comp.subcode";
        }
        projection = projection + " FROM " + lcFieldname1 + " cash1";
        if (lnlogindetailsforfilter == true)
        {
          projection = projection + " INNER JOIN Tfirmmaster firm ON cash1.firm_number=firm.firm_number";
        }
        // The base filter opens the WHERE clause, so every fragment appended after it starts with
        // "and".
        projection = projection + (lnlogindetailsforfilter == true ? " and" : " where") + " cash1.series ='EQ' and cash1.server_status<>'2' AND cash1.autocontrolflag<>'X' ";
        if (lnlogindetailsforfilter == true)
        {
          projection = projection + " left outer join Tfirmmaster comp on cash1.firm_number=comp.firm_number ";
          projection = projection + tchavingfilter;
        }
        projection = projection + lcFieldvalue1;
        projection = projection + lcFieldvalue3;
        projection = projection + lcFieldvalue5;
        projection = projection + lcFieldvalue7;
        projection = projection + lcFieldvalue9;
        // Compares the already-absolute angle, so angles 2 and 3 take the second client-filter
        // piece.
        projection = projection + (tnAngleselection == 1 ? lcfilterstn : lcfiltercp);
        // The comp branch clause is appended only when the branch block above produced one. It
        // refers to the comp alias.
        if (lccompsubbranchsegment.Length > 0)
        {
          projection = projection + " " + lccompsubbranchsegment + " ";
        }
        if (lnlogindetailsforfilter == true && lcbranchsegment.Length > 0)
        {
          projection = projection + " " + lcbranchsegment + " ";
        }
        // These segments are still null here for every angle, so they add nothing to the first
        // branch.
        projection = projection + lcMainsegement;
        projection = projection + lcSubsegment;
        projection = projection + lcClientsegment;

        // Mirror branch: the same columns from the second table, with tradingvalue, qty and
        // charges multiplied by -1 and trd2tr blank. A sum over both branches therefore subtracts
        // the second table's amounts from the first's.
        projection1 = "union all SELECT distinct cash1.scrip_cd,cash1.series,cash1.party_code,cash1.trade_no AS trdno,'' AS trd2tr,(-1*cash1.tradingvalue),cash1.vardate vtype ,cash1.termareference exchangesettno,cash1.sell_buy,cash1.SETT_NO,(-1*cash1.qty),cash1.reflect_counter,(-1*cash1.charges)charges,cash1.firmnature,cash1.ShareCode ,cash1.ShareCategory";
        projection2 = "";
        projection3 = "";
        projection4 = "";
        if (lnlogindetailsforfilter == true)
        {
          projection2 = projection2 + ", firm.branchcode,firm.subcode,comp.branchcode,comp.subcode";
        }
        // projection2 is the FROM and WHERE tail for projection1. It is joined to projection1 only
        // when the branches are combined further down.
        projection2 = projection2 + " FROM " + lcFieldname2 + " cash1";
        if (lnlogindetailsforfilter == true)
        {
          projection2 = projection2 + " INNER JOIN Tfirmmaster firm ON cash1.firm_number=firm.firm_number";
        }
        projection2 = projection2 + (lnlogindetailsforfilter == true ? " and" : " where") + " cash1.series ='EQ' and cash1.server_status<>'2' AND cash1.autocontrolflag<>'X'";
        if (lnlogindetailsforfilter == true)
        {
          projection2 = projection2 + " left outer join Tfirmmaster comp on cash1.firm_number=comp.firm_number ";
          projection2 = projection2 + tchavingfilter;
        }
        projection2 = projection2 + lcFieldvalue2;
        projection2 = projection2 + lcFieldvalue4;
        projection2 = projection2 + lcFieldvalue6;
        projection2 = projection2 + lcFieldvalue8;
        projection2 = projection2 + lcFieldvalue10;
        if (lnlogindetailsforfilter == true && lccompsubbranchsegment.Length > 0)
        {
          projection2 = projection2 + " " + lccompsubbranchsegment + " ";
        }
        if (lnlogindetailsforfilter == true && lcbranchsegment.Length > 0)
        {
          projection2 = projection2 + " " + lcbranchsegment + " ";
        }
        projection2 = projection2 + lcMainsegement1;
        projection2 = projection2 + lcSubsegment1;
        projection2 = projection2 + lcClientsegment;

        // projection3 restricts rows to firms whose short_name matches an accounts-master name.
        // With tnIgnoreExtra at 0 it also adds the logged-in firm and financial year, tcMainstring
        // and tcSubstring, the firm branch clause and the eighth client-filter piece.
        projection3 = projection3 + (lnlogindetailsforfilter == true ? " and" : " where") + " cash1.series ='EQ' and cash1.server_status<>'2' AND cash1.autocontrolflag<>'X' ";
        projection3 = projection3 + " and firm.branchcode in (select a.branchcode from ledgermaster lm inner join accountsmaster am";
        projection3 = projection3 + " on lm.ldgrcode = am.ldgrcode inner join accountssettings a on am.prefix = a.prefix and am.acctcode = a.acctcode";
        projection3 = projection3 + " inner join masters.sebi_bd_details b on a.firm_number = b.firmnumber";
        projection3 = projection3 + " inner join Tcatmaster tcat1 on tcat1.code = firm.firmnature";
        projection3 = projection3 + " left join Tcatmaster tcat on tcat.code = firm.convgroup";
        projection3 = projection3 + " where firm.short_name = am.acname)";
        projection3 = projection3 + lcFirmsegment;
        projection3 = projection3 + lcFirmsegment1;
        projection3 = projection3 + lcFirmsegment2;
        if (tnIgnoreExtra == 0)
        {
          projection3 = projection3 + " and comp.firm_number in";
          projection3 = projection3 + " (select a.firm_number";
          projection3 = projection3 + " from ledgermaster lm";
          projection3 = projection3 + " join accountsmaster am";
          projection3 = projection3 + " on lm.prefix = am.prefix";
          projection3 = projection3 + " and lm.ldgrcode = am.ldgrcode";
          projection3 = projection3 + " join accountssettings a";
          projection3 = projection3 + " on am.prefix = a.prefix";
          projection3 = projection3 + " and am.acctcode = a.acctcode where lm.Edited ='NO')";
          projection3 = projection3 + " and comp.firm_number ='" + loLdcommon.gcFirmnumber + "'";
          projection3 = projection3 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
          projection3 = projection3 + " and firm.firm_number=trunc(firm.firm_number)";
          projection3 = projection3 + " and comp.firm_number=trunc(comp.firm_number)";
          projection3 = projection3 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
          projection3 = projection3 + " and " + tcMainstring + tcSubstring;
          projection3 = projection3 + lccompsubbranchsegment1;
          projection3 = projection3 + lcfilterinst;
        }

        // projection4 repeats the whole-number firm check and the logged-in firm and year checks
        // whatever tnIgnoreExtra is. trunc(x)=x holds only when x has no fractional part. It then
        // adds the optional client limits.
        projection4 = projection4 + " and firm.firm_number=trunc(firm.firm_number)";
        projection4 = projection4 + " and comp.firm_number=trunc(comp.firm_number)";

        projection4 = projection4 + " and comp.firm_number in (select a.firm_number";
        projection4 = projection4 + " from ledgermaster lm";
        projection4 = projection4 + " join accountsmaster am";
        projection4 = projection4 + " on lm.prefix = am.prefix";
        projection4 = projection4 + " and lm.ldgrcode = am.ldgrcode";
        projection4 = projection4 + " join accountssettings a";
        projection4 = projection4 + " on am.prefix = a.prefix";
        projection4 = projection4 + " and am.acctcode = a.acctcode where lm.Edited ='NO')";
        projection4 = projection4 + " and comp.firm_number ='" + loLdcommon.gcFirmnumber + "'";
        projection4 = projection4 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
        projection4 = projection4 + " and firm.firm_number=trunc(firm.firm_number)";
        projection4 = projection4 + " and comp.firm_number=trunc(comp.firm_number)";
        // With tnNonemailclientonly at 1, only rows whose comp and firm branch codes are equal are
        // kept.
        if (tnNonemailclientonly == 1)
        {
          projection4 = projection4 + " and comp.branchcode=firm.branchcode";
        }
        // A client name range is applied only when both ends are given; with just one end, no name
        // limit is added.
        if (!string.IsNullOrEmpty(tcStartclientname))
        {
          if (!string.IsNullOrEmpty(tcEndclientname))
          {
            projection4 = projection4 + " and firm.short_name >='" + tcStartclientname.Replace("'", "''") + "'";
            projection4 = projection4 + " and firm.short_name <='" + tcEndclientname.Replace("'", "''") + "'";
          }
        }
        // A start code that contains a quote adds only the lower bound; otherwise both bounds
        // apply. A100 and A199 keep firm.branchcode between them inclusive, compared as text.
        if (!string.IsNullOrEmpty(tcStartclientcode) && !string.IsNullOrEmpty(tcEndclientcode))
        {
          if (tcStartclientcode.Contains("'"))
          {
            projection4 = projection4 + " and firm.branchcode >='" + tcStartclientcode.Replace("'", "''") + "'";
          }
          else
          {
            projection4 = projection4 + " and firm.branchcode >='" + tcStartclientcode.Replace("'", "''") + "'";
            projection4 = projection4 + " and firm.branchcode <='" + tcEndclientcode.Replace("'", "''") + "'";
          }
        }

        projection4 = projection4 + " and " + tcMainfilter;

        // projection5 repeats the short_name match against accounts-master names. It is appended
        // after projection4 for every angle.
        projection5 = projection5 + " and firm.branchcode in (select a.branchcode from ledgermaster lm inner join accountsmaster am";
        projection5 = projection5 + " on lm.ldgrcode = am.ldgrcode inner join accountssettings a on am.prefix = a.prefix and am.acctcode = a.acctcode";
        projection5 = projection5 + " inner join masters.sebi_bd_details b on a.firm_number = b.firmnumber";
        projection5 = projection5 + " inner join Tcatmaster tcat1 on tcat1.code = firm.firmnature";
        projection5 = projection5 + " left join Tcatmaster tcat on tcat.code = firm.convgroup";
        projection5 = projection5 + " where firm.short_name = am.acname)";

        // Completes the first statement: the text so far, then UNION, the mirror branch and its
        // tail, then a third branch whose shape depends on the angle.
        switch (System.Math.Abs(tnAngleselection))
        {
          case 1:
            {
              // The angle 1 third branch reads the first table again under alias cash2, puts
              // VALUE_DATE in the first column and sets trdno, trd2tr and sell_buy to 0.
              projection = projection + " UNION " + projection1 + projection2 + " UNION SELECT cash2.VALUE_DATE vtype ,cash2.scrip_cd,cash2.series,cash2.party_code,0 trdno,0 trd2tr,(cash2.tradingvalue)tradingvalue,0 sell_buy,cash2.SETT_NO exchangesettno,cash2.SETT_NO,(cash2.qty)qty,cash2.reflect_counter,(cash2.charges)charges,cash2.firmnature,cash2.ShareCode ,cash2.ShareCategory";
              if (lnlogindetailsforfilter == true)
              {
                projection = projection + ",5 branchcode,5 subcode,78 branchcode,6 subcode";
              }
              projection = projection + " FROM " + lcFieldname1 + " cash2";
              if (lnlogindetailsforfilter == true)
              {
                projection = projection + " INNER JOIN Tfirmmaster firm ON cash2.firm_number=firm.firm_number";
              }

              break;
            }
          case 2: case 3:
            {
              // Angles 2 and 3 build the third branch from the second table. The segment
              // assignments that follow do not change text already appended; they feed the second
              // statement.
              projection = projection + " UNION " + projection1 + projection2 + " UNION ";

              lcMainsegement = " trim(cash2.bl_sett_no_type)='N'";
              lcMainsegement1 = " trim(cash2.bl_sett_no_type)='N'";
              lcMainsegement2 = " trim(cash2.bl_sett_no_type)='N'";

              lcSubsegment = " trim(cash2.bl_sett_type)!='N'";
              lcSubsegment1 = " trim(cash2.bl_sett_type)!='N'";

              // lcDatasegment2 feeds the angle 2 and 3 tail of the second statement.
              lcDatasegment1 = "cash2.table_no=tradequote.table_no and tradequote.source_code in('G','OSG','GBOND')";
              lcDatasegment2 = "cash2.trade_no=tradequote.trade_no";

              // Quantity comes from trd_inter_qty and tradingvalue from trd_inter_qty times
              // trd_int_rate, so 10 at 2.5 gives 25. The decode maps bl_sell_buy 1 to S, 2 to B
              // and anything else to S.
              projection = projection + "SELECT BL_DATE vtype,bl_settno as exchangesettno,bl_settno as SETT_NO,bl_termno as reflect_counter, cash2.scrip_cd,cash2.series,cash2.party_code,0 trdno,0 trd2tr,(cash2.trd_inter_qty*cash2.trd_int_rate)tradingvalue,decode(cash2.bl_sell_buy,'1','S','2','B','S') sell_buy,(cash2.trd_inter_qty)qty,cash2.charges,";

              // Each scalar subquery takes at most one row (rownum<=1), so when several rows
              // match, an arbitrary one of them supplies the value. firmnature is replaced by
              // SOURCE_CODE when that equals OSG.
              projection = projection + " (select case when SOURCE_CODE='OSG' then source_code else firmnature end  from " + lcFieldname2 + " c where cash2.trade_no=c.trade_no AND cash2.order_no=c.order_no AND rownum<=1)firmnature,";
              // ShareCode is looked up in the lcSynonym source by exchange, scrip, series, party,
              // order, trade and table number. The lookup is limited to exchange IP and to
              // versions valid on bl_date (vdt on or before it, cdt after it). An OSG exchange
              // source yields a fixed literal instead.
              projection = projection + " (select case when bl_exchange_source='OSG' then decode(bl_exchange_source,'OSG','!GOSGBN',shareCode) else shareCode end  from " + lcSynonym + " b ,cash2  where cash2.exchange=b.exchange and cash2.scrip_cd=b.scrip_cd and cash2.series=b.series AND cash2.party_code=b.party_code and vdt<=cash2.bl_date AND cdt>cash2.bl_date AND cash2.exchange='IP' AND cash2.order_no=b.order_no AND cash2.trade_no=b.trade_no AND cash2.table_no=b.table_no and rownum<=1)ShareCode,";

              // ShareCategory passes through for BDT and NGBONDBDT sources. Otherwise it becomes
              // the settlor wrapped in # signs, or ## when settlor is null, so settlor X gives
              // #X#.
              projection = projection + " (select case when bl_exchange_source in('BDT','NGBONDBDT') then ShareCategory else (case when settlor is not null then '#'||settlor||'#' else '##' end) end ";
              projection = projection + " from " + lcSynonym + " b where cash2.exchange=b.exchange and cash2.scrip_cd=b.scrip_cd and cash2.series=b.series AND cash2.party_code=b.party_code and vdt<=cash2.bl_date AND cdt>cash2.bl_date AND cash2.exchange='IP' AND cash2.order_no=b.order_no AND cash2.trade_no=b.trade_no AND cash2.table_no=b.table_no and rownum<=1)ShareCategory from " + lcFieldname2;

              projection1 = "";
              projection2 = "";

              // For angles 2 and 3 the scoping clause is extended, not rebuilt, so these
              // conditions follow the projection3 text built earlier. The flag test keeps any row
              // whose autocontrolflag is not X. A row flagged X is kept only when a matching
              // tradequote exists in one of the listed statuses.
              projection3 = projection3 + " and cash2.exchange='IP' and cash2.series ='EQ' and cash2.server_status<>'2' ";
              projection3 = projection3 + " AND ((Cash2.autocontrolflag<>'X')or (case when('IP' in('MX','NL') and src='AUTKL') then '' else Cash2.autocontrolflag end<>'X') or (case when('IP' in('MX','NL') and src='AUTKL') then '' else Cash2.autocontrolflag end='X')and exists(select table_no from tradequote where trade_no=cash2.trade_no and order_no=cash2.order_no and status in('W','R','O','C','RW','K','P') ))";
              projection3 = projection3 + " and firm.branchcode in (select a.branchcode from ledgermaster lm inner join accountsmaster am";
              projection3 = projection3 + " on lm.ldgrcode = am.ldgrcode inner join accountssettings a on am.prefix = a.prefix and am.acctcode = a.acctcode";
              projection3 = projection3 + " inner join masters.sebi_bd_details b on a.firm_number = b.firmnumber";
              projection3 = projection3 + " where firm.short_name = am.acname)";
              projection3 = projection3 + lcFirmsegment;
              projection3 = projection3 + lcFirmsegment1;
              projection3 = projection3 + lcFirmsegment2;
              projection3 = projection3 + " and comp.firm_number in (select a.firm_number";
              projection3 = projection3 + " from ledgermaster lm";
              projection3 = projection3 + " join accountsmaster am";
              projection3 = projection3 + " on lm.prefix = am.prefix";
              projection3 = projection3 + " and lm.ldgrcode = am.ldgrcode";
              projection3 = projection3 + " join accountssettings a";
              projection3 = projection3 + " on am.prefix = a.prefix";
              projection3 = projection3 + " and am.acctcode = a.acctcode where lm.Edited ='NO')";
              projection3 = projection3 + " and comp.firm_number ='" + loLdcommon.gcFirmnumber + "'";
              projection3 = projection3 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
              projection3 = projection3 + " and firm.firm_number=trunc(firm.firm_number)";
              projection3 = projection3 + " and comp.firm_number=trunc(comp.firm_number)";
              projection3 = projection3 + " and " + tcMainstring + tcSubstring;
              break;
            }
        }
        // The scoping pieces are appended after the last branch, and the ordering uses the output
        // column names.
        projection = projection + projection3;
        projection = projection + projection4;
        projection = projection + projection5;
        projection = projection + " order by scrip_cd,series,party_code,trdno,sell_buy";

        // The text is recorded before Fill so that a failing query is the one written to the error
        // log.
        lcCommand = projection;
        // The adapter is stored on the shared loLdcommon object and is replaced by the second
        // statement's adapter later.
        loLdcommon.moDataadapter = new OracleDataAdapter(projection, loLdcommon.gcConn);

        // Fill uses the connection, which was already open at the first check, and leaves it open;
        // it creates the table's columns from the result shape.
        loLdcommon.moDataadapter.Fill(loDatatable1);

        loDatatable1.TableName = "browse";

        // Only angle 3 rescales rows, choosing a formula from the trimmed ShareCode. Codes outside
        // the three lists are left unchanged.
        if (tnAngleselection == 3)
        {
          int lnx;
          double lnConverted;

          for (lnx = 0; lnx <= loDatatable1.Rows.Count - 1; lnx++)
          {
            switch (Convert.ToString(loDatatable1.Rows[lnx]["ShareCode"]).Trim())
            {
              // First group: qty and charges are each passed through
              // loLdcommon.Qtytounitconversion with the row's sharecode, sharecategory and
              // firmnature, and the result overwrites the stored value. DataRow column lookup
              // ignores case, so sharecode and ShareCode name the same column.
              case "001HW": case "001TG": case "001GN": case "001M5": case "RNBD8Y": case "2X35G9": case "GV6GJ7":
                {
                  lnConverted = loLdcommon.Qtytounitconversion(Convert.ToDouble(loDatatable1.Rows[lnx]["qty"]), Convert.ToString(loDatatable1.Rows[lnx]["sharecode"]).Trim(), Convert.ToString(loDatatable1.Rows[lnx]["sharecategory"]).Trim(), Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]), Convert.ToString(loDatatable1.Rows[lnx]["ShareCode"]));
                  loDatatable1.Rows[lnx]["qty"] = lnConverted;

                  lnConverted = loLdcommon.Qtytounitconversion(Convert.ToDouble(loDatatable1.Rows[lnx]["charges"]), Convert.ToString(loDatatable1.Rows[lnx]["sharecode"]).Trim(), Convert.ToString(loDatatable1.Rows[lnx]["sharecategory"]).Trim(), Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]), Convert.ToString(loDatatable1.Rows[lnx]["ShareCode"]));
                  loDatatable1.Rows[lnx]["charges"] = lnConverted;
                  break;
                }
              case "6UYVTK": case "HXSH82": case "BQTWPG": case "SWSQHJ":
                {
                  lnConverted = Convert.ToDouble(loDatatable1.Rows[lnx]["qty"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]) / (Convert.ToDouble(loDatatable1.Rows[lnx]["conversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newconversionfactor"]));
                  loDatatable1.Rows[lnx]["qty"] = lnConverted;

                  lnConverted = Convert.ToDouble(loDatatable1.Rows[lnx]["charges"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]) / (Convert.ToDouble(loDatatable1.Rows[lnx]["conversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newconversionfactor"]));
                  loDatatable1.Rows[lnx]["charges"] = lnConverted;
                  break;
                }
              case "6M4E6C": case "1NH6F7":
                {
                  // Third group also multiplies by unitofmeasure and divides by newunitofmeasure.
                  // Qty 100, firmnature 2, unitofmeasure 3, factors 4 and 5 and newunitofmeasure 6
                  // give 600/120 = 5. Charges use the same formula.
                  lnConverted = Convert.ToDouble(loDatatable1.Rows[lnx]["qty"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["unitofmeasure"]) / (Convert.ToDouble(loDatatable1.Rows[lnx]["conversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newconversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newunitofmeasure"]));
                  loDatatable1.Rows[lnx]["qty"] = lnConverted;

                  lnConverted = Convert.ToDouble(loDatatable1.Rows[lnx]["charges"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["firmnature"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["unitofmeasure"]) / (Convert.ToDouble(loDatatable1.Rows[lnx]["conversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newconversionfactor"]) * Convert.ToDouble(loDatatable1.Rows[lnx]["newunitofmeasure"]));
                  loDatatable1.Rows[lnx]["charges"] = lnConverted;
                  break;
                }
            }
          }
        }

        // The second statement starts here. Clearing lcCommand means an exception while this text
        // is assembled logs an empty command.
        lcCommand = "";
        DataTable loDatatable2 = new DataTable();
        // Angles 2 and 3 report BL_DATE as vtype and fall back to vardate when BL_DATE is null.
        switch (System.Math.Abs(tnAngleselection))
        {
          case 1:
            {
              projection = "SELECT cash1.scrip_cd,cash1.series,cash1.party_code,cash1.trade_no AS trdno,cash1.trade_no AS trd2tr,cash1.tradingvalue,cash1.vardate AS vtype,cash1.termareference exchangesettno,cash1.sell_buy,cash1.SETT_NO,cash1.qty,cash1.reflect_counter,cash1.charges,cash1.firmnature,cash1.ShareCode,cash1.ShareCategory";
              break;
            }
          case 2: case 3:
            {
              projection = "SELECT cash1.scrip_cd,cash1.series,cash1.party_code,cash1.trade_no AS trdno,cash1.trade_no AS trd2tr,cash1.tradingvalue,CASE WHEN cash1.BL_DATE IS NULL THEN cash1.vardate ELSE cash1.BL_DATE END AS vtype,cash1.termareference exchangesettno,cash1.sell_buy,cash1.SETT_NO,cash1.qty,cash1.reflect_counter,cash1.charges,cash1.firmnature,cash1.ShareCode,cash1.ShareCategory";
              break;
            }
        }

        projection = projection + " FROM " + lcFieldname1 + " cash1";

        switch (System.Math.Abs(tnAngleselection))
        {
          case 1: { break; }
          // Angles 2 and 3 inner-join the lcSynonym source on scrip, series, party, side,
          // exchange, table, trade, cross-trade, order and firm. Only cash2 versions whose vdt and
          // cdt both equal cash1.vdt, and whose bl_date equals vardate, are kept.
          case 2: case 3:
            {
              projection = projection + " INNER JOIN " + lcSynonym + " cash2";
              projection = projection + " ON cash1.scrip_cd=cash2.scrip_cd AND ";
              projection = projection + " cash1.series=cash2.series AND ";
              projection = projection + " cash1.party_code=cash2.party_code AND ";
              projection = projection + " cash1.sell_buy=cash2.sell_buy AND ";
              projection = projection + " cash1.exchange = cash2.exchange";
              projection = projection + " AND cash2.table_no = cash1.table_no";
              projection = projection + " AND cash2.trade_no = cash1.trade_no";
              projection = projection + " AND CASH1.TRADE_CROSS_NO  = CASH2.TRADE_CROSS_NO";
              projection = projection + " AND CASH1.ORDER_NO = CASH2.ORDER_NO";
              projection = projection + " and cash1.firm_number = cash2.firm_number";
              projection = projection + " and cash1.vdt = cash2.vdt";
              projection = projection + " and cash1.vdt = cash2.cdt";
              projection = projection + " and cash2.bl_date = cash2.vardate";
              // Bill settlements are left-joined, so trades with no settlement row are kept, with
              // null TNA columns.
              projection = projection + " LEFT OUTER JOIN tns_billsettlements TNA";
              projection = projection + " ON TNA.EFF_SETT_NO = CASH2.BL_SETT_NO";
              projection = projection + " AND TNA.EFF_SERIES  = CASH2.BL_SERIES";
              projection = projection + " AND TNA.BL_NO=CASH2.BLn_NO";
              projection = projection + " AND TNA.TERM_NO=CASH2.BL_TERM_NO";
              projection = projection + " AND TNA.BL_SELL_BUY=CASH2.BL_SELL_BUY";
              projection = projection + " AND TNA.PARTY_CODE=CASH2.PARTY_CODE";
              projection = projection + " AND TNA.FIRM_NUMBER=CASH2.FIRM_NUMBER";
              projection = projection + " AND TNA.EXCHANGE = CASH2.BL_EXCHANGE";
              // The brokerage master is read under the schema prefix in gcFinancialmasterpath. It
              // matches only when sauda_date falls inside its effective range and BL_CHARGE lies
              // within both rate slabs.
              projection = projection + " LEFT JOIN " + loLdcommon.gcFinancialmasterpath + "INTERBRANCH_BROKERAGE_MASTER";
              projection = projection + " E";
              projection = projection + " ON E.exchange = CASH2.exchange";
              projection = projection + " AND E.source_branchcode = CASH2.BUSINESSSRCBRANCHCODE";
              projection = projection + " AND E.target_branchcode = CASH2.bL_Branch_CODE";
              projection = projection + " AND E.effectivefrom <= CASH2.sauda_date";
              projection = projection + " AND E.effectiveto >= CASH2.sauda_date";
              projection = projection + " AND CASH2.BL_CHARGE  >= E.FIRST_RATE_FROM";
              projection = projection + " AND CASH2.BL_CHARGE  <= E.FIRST_RATE_TO";
              projection = projection + " AND CASH2.BL_CHARGE  >= E.SECOND_RATE_FROM";
              projection = projection + " AND CASH2.BL_CHARGE  <= E.SECOND_RATE_TO";
              projection = projection + " AND E.SLAB_STATUS    = CASH2.SLAB_STATUS";
              projection = projection + " AND E.paycategory    = CASH2.PAYCATEGORY";
              break;
            }
        }

        // tchavingfilter follows the joins directly, so it must open the WHERE clause that the
        // following "and" fragments extend.
        projection = projection + tchavingfilter;
        // For angles 2 and 3 these now carry the bl_sett_no_type and bl_sett_type tests assigned
        // while the first statement was built. For angle 1 they are still null.
        projection = projection + lcMainsegement;
        projection = projection + lcSubsegment;
        projection = projection + lcClientsegment;
        projection = projection + lcDatasegment;
        projection = projection + " ";
        projection = projection + lcFieldvalue1;
        projection = projection + lcFieldvalue3;
        projection = projection + lcFieldvalue5;
        projection = projection + lcFieldvalue7;
        projection = projection + lcFieldvalue9;
        projection = projection + (tnAngleselection == 1 ? lcfilterstn : lcfiltercp);
        if (lccompsubbranchsegment.Length > 0)
        {
          projection = projection + " " + lccompsubbranchsegment + " ";
        }
        // Angles 2 and 3 also keep only exchanges whose code begins with I.
        switch (System.Math.Abs(tnAngleselection))
        {
          case 1: { break; }
          case 2: case 3: { projection = projection + " AND CASH1.EXCHANGE LIKE 'I%'"; break; }
        }

        projection1 = "";

        // Second-statement mirror branch. Angle 1 negates tradingvalue, qty and charges from
        // cash2. Angles 2 and 3 negate qty, take tradingvalue as minus TNA.BL_VALUE, leave charges
        // unsigned and list vtype first.
        switch (Math.Abs(tnAngleselection))
        {
          case 1:
            { projection1 = "union all select cash2.scrip_cd,cash2.series,cash2.party_code,cash2.trade_no AS trdno,'' AS trd2tr,(-1*cash2.tradingvalue),cash2.vardate vtype,cash2.termareference exchangesettno,cash2.sell_buy,cash2.SETT_NO,(-1*cash2.qty),cash2.reflect_counter ,(-1*cash2.charges)charges,cash2.firmnature,cash2.ShareCode,cash2.ShareCategory"; break; }
          case 2: case 3:
            {
              projection1 = "union all select CASE WHEN cash2.BL_DATE IS NULL THEN cash2.vardate ELSE cash2.BL_DATE END AS vtype,cash2.termareference exchangesettno,cash2.sell_buy,cash2.SETT_NO,cash2.reflect_counter,cash2.scrip_cd,cash2.series,cash2.party_code,cash2.trade_no AS trdno,'' AS trd2tr,-1*(tna.BL_VALUE) tradingvalue,(-1*cash2.qty),cash2.charges,cash2.firmnature,cash2.ShareCode,cash2.ShareCategory";
              break;
            }
        }

        // All four tails are cleared, so none of the first statement's scoping carries over.
        projection2 = "";
        projection3 = "";
        projection4 = "";
        projection5 = "";

        switch (Math.Abs(tnAngleselection))
        {
          case 1:
            {
              projection2 = projection2 + " FROM " + lcFieldname2 + " cash2";
              if (lnlogindetailsforfilter == true)
              {
                projection2 = projection2 + " INNER JOIN Tfirmmaster firm ON cash2.firm_number=firm.firm_number";
              }
              // When tcTransactiontype is W or brought-forward rows are ignored, only rows with
              // reflect_counter 10000 are kept.
              if (tcTransactiontype == "W" || tlIgnorebroughtforward == true)
              {
                projection2 = projection2 + " AND cash2.reflect_counter=10000";
              }
              break;
            }
          // Angles 2 and 3 read bill settlements and left-join the lcSynonym source. trade_no is
          // matched to trd_cp_trade_no when bl_no equals the order number and to trd_do_trade_no
          // otherwise. The join also requires bl_no to equal order_no and vdt to equal sauda_date.
          case 2: case 3:
            {
              projection2 = projection2 + " FROM tns_billsettlements cash2";
              projection2 = projection2 + " LEFT JOIN " + lcSynonym + " cash1";
              projection2 = projection2 + " ON cash1.exchange = cash2.exchange";
              projection2 = projection2 + " AND cash1.firm_number = cash2.firm_number";
              projection2 = projection2 + " AND cash1.table_no = cash2.table_no";
              projection2 = projection2 + " AND ((cash1.trade_no = (case when cash2.bl_no = CASH1.order_no then CASH2.trd_cp_trade_no else CASH2.trd_do_trade_no end)) and (cash2.bl_no = CASH1.order_no))";
              projection2 = projection2 + " and cash1.vdt = cash2.sauda_date";
              if (lnlogindetailsforfilter == true)
              {
                projection2 = projection2 + " INNER JOIN Tfirmmaster firm ON cash2.firm_number=firm.firm_number";
              }
              projection2 = projection2 + " AND cash2.EFF_SERIES='EQ'";
              if (tcTransactiontype == "W" || tlIgnorebroughtforward == true)
              {
                // For W or ignored brought-forward rows, the value compared with 10000 is
                // termareference when bl_sett_no_type is L and SETT_NO otherwise.
                projection2 = projection2 + " AND (case when cash2.bl_sett_no_type = 'L' THEN termareference ELSE SETT_NO END)='10000'";
              }
              break;
            }
        }
        switch (Math.Abs(tnAngleselection))
        {
          case 1:
            {
              projection2 = projection2 + tchavingfilter;
              projection2 = projection2 + lcMainsegement1;
              projection2 = projection2 + lcSubsegment1;
              projection2 = projection2 + lcClientsegment;
              projection2 = projection2 + lcDatasegment1;
              projection2 = projection2 + " and cash1.scrip_cd is null";

              projection2 = projection2 + lcFieldvalue2;
              projection2 = projection2 + lcFieldvalue4;
              projection2 = projection2 + lcFieldvalue6;
              projection2 = projection2 + lcFieldvalue8;
              projection2 = projection2 + lcFieldvalue10;
              projection2 = projection2 + " and cash2.booktype like 'I%'";
              break;
            }
          case 2: case 3:
            {
              if (tcTransactiontype == "W" || tlIgnorebroughtforward == true)
              {
                projection2 = projection2 + " AND (case when cash2.bl_sett_no_type = 'L' THEN termareference ELSE SETT_NO END)='10000'";
              }

              projection2 = projection2 + tchavingfilter;
              projection2 = projection2 + lcMainsegement1;
              projection2 = projection2 + lcSubsegment1;
              projection2 = projection2 + lcClientsegment;
              projection2 = projection2 + lcDatasegment2;
              // Because cash1 is left-joined, requiring cash1.sell_buy to be null keeps only
              // settlement rows with no matching trade in the lcSynonym source.
              projection2 = projection2 + " and cash1.sell_buy is null";

              projection2 = projection2 + lcFieldvalue2;
              projection2 = projection2 + lcFieldvalue4;
              projection2 = projection2 + lcFieldvalue6;
              projection2 = projection2 + lcFieldvalue8;
              projection2 = projection2 + lcFieldvalue10;
              break;
            }
        }

        // Builds the same firm scoping as the first statement, without the leading series, status
        // and flag filter.
        projection3 = projection3 + " and firm.branchcode in (select a.branchcode from ledgermaster lm inner join accountsmaster am";
        projection3 = projection3 + " on lm.ldgrcode = am.ldgrcode inner join accountssettings a on am.prefix = a.prefix and am.acctcode = a.acctcode";
        projection3 = projection3 + " inner join masters.sebi_bd_details b on a.firm_number = b.firmnumber";
        projection3 = projection3 + " inner join Tcatmaster tcat1 on tcat1.code = firm.firmnature";
        projection3 = projection3 + " left join Tcatmaster tcat on tcat.code = firm.convgroup";
        projection3 = projection3 + " where firm.short_name = am.acname)";
        projection3 = projection3 + lcFirmsegment;
        projection3 = projection3 + lcFirmsegment1;
        projection3 = projection3 + lcFirmsegment2;
        if (tnIgnoreExtra == 0)
        {
          projection3 = projection3 + " and comp.firm_number in";
          projection3 = projection3 + " (select a.firm_number";
          projection3 = projection3 + " from ledgermaster lm";
          projection3 = projection3 + " join accountsmaster am";
          projection3 = projection3 + " on lm.prefix = am.prefix";
          projection3 = projection3 + " and lm.ldgrcode = am.ldgrcode";
          projection3 = projection3 + " join accountssettings a";
          projection3 = projection3 + " on am.prefix = a.prefix";
          projection3 = projection3 + " and am.acctcode = a.acctcode where lm.Edited ='NO')";
          projection3 = projection3 + " and comp.firm_number ='" + loLdcommon.gcFirmnumber + "'";
          projection3 = projection3 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
          projection3 = projection3 + " and firm.firm_number=trunc(firm.firm_number)";
          projection3 = projection3 + " and comp.firm_number=trunc(comp.firm_number)";
          projection3 = projection3 + " and " + tcMainstring + tcSubstring;
          projection3 = projection3 + lccompsubbranchsegment1;
          projection3 = projection3 + lcfilterinst;
        }

        // Builds the same client limits as the first statement's projection4 again, from the same
        // arguments.
        projection4 = projection4 + " and firm.firm_number=trunc(firm.firm_number)";
        projection4 = projection4 + " and comp.firm_number=trunc(comp.firm_number)";
        projection4 = projection4 + " and comp.firm_number in (select a.firm_number";
        projection4 = projection4 + " from ledgermaster lm";
        projection4 = projection4 + " join accountsmaster am";
        projection4 = projection4 + " on lm.prefix = am.prefix";
        projection4 = projection4 + " and lm.ldgrcode = am.ldgrcode";
        projection4 = projection4 + " join accountssettings a";
        projection4 = projection4 + " on am.prefix = a.prefix";
        projection4 = projection4 + " and am.acctcode = a.acctcode where lm.Edited ='NO')";
        projection4 = projection4 + " and comp.firm_number ='" + loLdcommon.gcFirmnumber + "'";
        projection4 = projection4 + " and comp.finyear = '" + loLdcommon.gcFinancialyear + "'";
        projection4 = projection4 + " and firm.firm_number=trunc(firm.firm_number)";
        projection4 = projection4 + " and comp.firm_number=trunc(comp.firm_number)";
        if (tnNonemailclientonly == 1)
        {
          projection4 = projection4 + " and comp.branchcode=firm.branchcode";
        }
        if (!string.IsNullOrEmpty(tcStartclientname))
        {
          if (!string.IsNullOrEmpty(tcEndclientname))
          {
            projection4 = projection4 + " and firm.short_name >='" + tcStartclientname.Replace("'", "''") + "'";
            projection4 = projection4 + " and firm.short_name <='" + tcEndclientname.Replace("'", "''") + "'";
          }
        }
        if (!string.IsNullOrEmpty(tcStartclientcode) && !string.IsNullOrEmpty(tcEndclientcode))
        {
          if (tcStartclientcode.Contains("'"))
          {
            projection4 = projection4 + " and firm.branchcode >='" + tcStartclientcode.Replace("'", "''") + "'";
          }
          else
          {
            projection4 = projection4 + " and firm.branchcode >='" + tcStartclientcode.Replace("'", "''") + "'";
            projection4 = projection4 + " and firm.branchcode <='" + tcEndclientcode.Replace("'", "''") + "'";
          }
        }
        projection4 = projection4 + " and " + tcMainfilter;

        projection5 = projection5 + " and firm.branchcode in (select a.branchcode from ledgermaster lm inner join accountsmaster am";
        projection5 = projection5 + " on lm.ldgrcode = am.ldgrcode inner join accountssettings a on am.prefix = a.prefix and am.acctcode = a.acctcode";
        projection5 = projection5 + " inner join masters.sebi_bd_details b on a.firm_number = b.firmnumber";
        projection5 = projection5 + " inner join Tcatmaster tcat1 on tcat1.code = firm.firmnature";
        projection5 = projection5 + " left join Tcatmaster tcat on tcat.code = firm.convgroup";
        projection5 = projection5 + " where firm.short_name = am.acname)";

        // Completes the second statement: the text so far, then UNION, the mirror branch and its
        // tail, then an angle-specific third branch, the scoping tails and ORDER BY.
        switch (System.Math.Abs(tnAngleselection))
        {
          case 1:
            {
              // The angle 1 third branch reports VALUE_DATE as vtype and sets trdno, trd2tr and
              // sell_buy to 0. It then takes the scoping tails and is ordered by trdno.
              projection = projection + " UNION " + projection1 + projection2 + " UNION SELECT cash2.VALUE_DATE vtype,cash2.termareference exchangesettno,cash2.SETT_NO,cash2.reflect_counter ,cash2.scrip_cd,cash2.series,cash2.party_code,0 trdno,0 trd2tr,(cash2.tradingvalue)tradingvalue,0 sell_buy,(cash2.qty)qty,cash2.charges,cash2.firmnature,cash2.ShareCode,cash2.ShareCategory";
              if (lnlogindetailsforfilter == true)
              {
                projection = projection + ",5 branchcode,5 subcode,78 branchcode,6 subcode";
              }
              projection = projection + projection3;
              projection = projection + projection4;
              projection = projection + projection5;
              projection = projection + " ORDER BY scrip_cd,series,party_code,trdno";
              break;
            }
          case 2: case 3:
            {
              // The angle 2 and 3 third branch selects from an inline view of bill settlements,
              // aliased cash2 outside it. It computes bill-amount, quantity, trading-value and
              // signed-quantity columns.
              projection = projection + " UNION " + projection1 + projection2 + " UNION SELECT CASE WHEN TNA.BL_DATE IS NULL THEN cash2.BL_DATE ELSE TNA.BL_DATE END AS vtype,cash2.termareference exchangesettno,cash2.SETT_NO,cash2.reflect_counter,cash2.scrip_cd,cash2.series,cash2.party_code,'0' trdno,'0' trd2tr,";

              // bl_BILLAMOUNT_DATA sums trade_Del_rate times TNA.BL_MARKET_VALUE, or, when that is
              // null, times a quantity: the CP-trade delivery quantity for OSG sources, else
              // T.TRD_INTER_QTY. The sum is rounded to 2 places and read from the TRADEQUOTE_PARTI
              // table suffixed with gcFinanceType. Source codes outside G, OSG, GBOND and S yield
              // 0.
              projection = projection + " (SELECT case when source_code in ('G','OSG','GBOND','S') then round(sum(trade_Del_rate * case WHEN TNA.BL_MARKET_VALUE IS NULL THEN decode(t.SOURCE_CODE,'OSG',cash2.TRD_CPTRADE_DEL_QTY,T.TRD_INTER_QTY) ELSE BL_MARKET_VALUE END),2) else 0 end";
              projection = projection + " FROM " + loLdcommon.gcFinancialmasterpath + "TRADEQUOTE_PARTI_" + loLdcommon.gcFinanceType + " T";
              // The quote's EXCHANGE_SOURCE must equal cash2.src for ELC rows, OSG for OSG bill
              // sources, or GRPCODE when that is OSG; (+) is Oracle's outer-join marker. The trade
              // may match either the CP or the DO trade number, and the quote must be valid on
              // bl_date or vardate.
              projection = projection + " WHERE cash2.table_no=T.table_no and (";
              projection = projection + " case";
              projection = projection + " when cash2.src='ELC' THEN ";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN cash2.src";
              projection = projection + " ELSE cash2.src";
              projection = projection + " end";
              projection = projection + " else";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN decode(cash2.bl_exchange_source,'OSG','OSG','G')";
              projection = projection + " WHEN cash2.GRPCODE='OSG' THEN CASH2.GRPCODE";
              projection = projection + " ELSE ''";
              projection = projection + " end";
              projection = projection + " end = T.EXCHANGE_SOURCE(+))";
              projection = projection + " AND";
              projection = projection + " (T.TRADE_NO =cash2.TRD_CPTRADE_NO or T.TRADE_NO=CASH2.TRD_DOTRADE_NO)";
              projection = projection + " AND";
              projection = projection + " T.ORDER_NO=cash2.bl_no and cash2.exchange='IP' AND";
              projection = projection + " (VDT<=cash2.bl_date OR VDT<=VARDATE)";
              projection = projection + " AND (CDT>cash2.bl_date OR CDT>VARDATE))bl_BILLAMOUNT_DATA,";

              // BL_QTY_DATA repeats the amount above, using rate and QTY (or the CP-trade quantity
              // for OSG) in place of the delivery rate and quantity.
              projection = projection + " (SELECT case when source_code in ('G','OSG','GBOND','S') then round(sum(rate * case WHEN TNA.BL_MARKET_VALUE IS NULL THEN decode(t.SOURCE_CODE,'OSG',cash2.TRD_CPTRADE_QTY,T.QTY) ELSE BL_MARKET_VALUE END),2) else 0 end";
              projection = projection + " FROM " + loLdcommon.gcFinancialmasterpath + "TRADEQUOTE_PARTI_" + loLdcommon.gcFinanceType + " T";
              projection = projection + " WHERE cash2.table_no=T.table_no and (";
              projection = projection + " case";
              projection = projection + " when cash2.src='ELC' THEN ";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN cash2.src";
              projection = projection + " ELSE cash2.src";
              projection = projection + " end";
              projection = projection + " else";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN decode(cash2.bl_exchange_source,'OSG','OSG','G')";
              projection = projection + " WHEN cash2.GRPCODE='OSG' THEN CASH2.GRPCODE";
              projection = projection + " ELSE ''";
              projection = projection + " end";
              projection = projection + " end = T.EXCHANGE_SOURCE(+))";
              projection = projection + " AND";
              projection = projection + " (T.TRADE_NO =cash2.TRD_CPTRADE_NO or T.TRADE_NO=CASH2.TRD_DOTRADE_NO)";
              projection = projection + " AND";
              projection = projection + " T.ORDER_NO=cash2.bl_no and cash2.exchange='IP' AND";
              projection = projection + " (VDT<=cash2.bl_date OR VDT<=VARDATE)";
              projection = projection + " AND (CDT>cash2.bl_date OR CDT>VARDATE))BL_QTY_DATA,";

              // For bl_sett_type N, a buy (bl_sell_buy 1) gives convert_sebi_exrate's rate minus
              // position_close_rate, times qty, times |conversionfactor|, times the sign of
              // charge_percent*conversionfactor. A sell reverses the difference. Rate 105, close
              // 100, qty 10, factor 2 and a positive charge give 5*10*2*1 = 100. Other types give
              // plus or minus BL_MARKET_VALUE, signed the same way, or qty*|factor|*rate when it
              // is 0. A null result becomes 0.
              projection = projection + " (case when (case when cash2.bl_sett_type ='N' THEN (case when cash2.bl_sell_buy=1 THEN round(((convert_sebi_exrate(cash2.rate,cash2.PAYCURRENCY,TNA.BL_DATE)-cash2.position_close_rate)*cash2.qty*abs(cash2.conversionfactor)*SIGN(TNA.charge_percent*cash2.conversionfactor)),2) else round(((cash2.position_close_rate-convert_sebi_exrate(cash2.rate,cash2.PAYCURRENCY,TNA.BL_DATE))*cash2.qty*abs(cash2.conversionfactor)*SIGN(TNA.charge_percent*cash2.conversionfactor)),2) END) ELSE";
              projection = projection + " (case when TNA.bl_sell_buy=1 then 1 else -1 end)*decode(TNA.BL_MARKET_VALUE,0,round(cash2.qty*abs(cash2.conversionfactor)*cash2.rate*SIGN(TNA.charge_percent*cash2.conversionfactor),2),round(TNA.BL_MARKET_VALUE*SIGN(TNA.charge_percent*cash2.CONVERSIONFACTOR),2)) END) IS NULL THEN 0 ELSE (case when (case when cash2.bl_sett_type ='N' THEN (case when cash2.bl_sell_buy=1 THEN round(((convert_sebi_exrate(cash2.rate,cash2.PAYCURRENCY,TNA.BL_DATE)-cash2.position_close_rate)*cash2.qty*abs(cash2.conversionfactor)*SIGN(TNA.charge_percent*cash2.conversionfactor)),2) else round(((cash2.position_close_rate-convert_sebi_exrate(cash2.rate,cash2.PAYCURRENCY,TNA.BL_DATE))*cash2.qty*abs(cash2.conversionfactor)*SIGN(TNA.charge_percent*cash2.conversionfactor)),2) END) ELSE (case when TNA.bl_sell_buy=1 then 1 else -1 end)*decode(TNA.BL_MARKET_VALUE,0,round(cash2.qty*abs(cash2.conversionfactor)*cash2.rate*SIGN(TNA.charge_percent*cash2.conversionfactor),2),round(TNA.BL_MARKET_VALUE*SIGN(TNA.charge_percent*cash2.CONVERSIONFACTOR),2)) END) END";
              projection = projection + " tradingvalue,";

              // Qty is 0 when the summed quote quantity (for IP rows with the listed sources) or
              // the signed market value (for other rows) is 0. Otherwise it is cash2.QTY, negated
              // when TNA.bl_sell_buy is '2'. A null figure does not equal 0, so it yields the
              // signed quantity.
              projection = projection + "CASE WHEN (CASE WHEN cash2.exchange='IP'  AND source_code in ('G','OSG','S','GBOND','A') THEN (select sum(CASE WHEN TNA.BL_MARKET_VALUE IS NULL THEN decode(t.SOURCE_CODE,'OSG',cash2.TRD_CPTRADE_QTY,T.QTY) ELSE BL_MARKET_VALUE END) FROM " + loLdcommon.gcFinancialmasterpath + "TRADEQUOTE_PARTI_" + loLdcommon.gcFinanceType + " T WHERE cash2.table_no=T.table_no and (";
              projection = projection + " case";
              projection = projection + " when cash2.src='ELC' THEN ";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN cash2.src";
              projection = projection + " ELSE cash2.src";
              projection = projection + " end";
              projection = projection + " else";
              projection = projection + " case";
              projection = projection + " when cash2.bl_exchange_source='OSG' THEN decode(cash2.bl_exchange_source,'OSG','OSG','G')";
              projection = projection + " WHEN cash2.GRPCODE='OSG' THEN CASH2.GRPCODE";
              projection = projection + " ELSE ''";
              projection = projection + " end";
              projection = projection + " end = T.EXCHANGE_SOURCE(+))";
              projection = projection + " AND";
              projection = projection + " (T.TRADE_NO =cash2.TRD_CPTRADE_NO or T.TRADE_NO=CASH2.TRD_DOTRADE_NO)";
              projection = projection + " AND";
              projection = projection + " T.ORDER_NO=cash2.bl_no and cash2.exchange='IP' AND";
              projection = projection + " (VDT<=cash2.bl_date OR VDT<=VARDATE)";
              projection = projection + " AND (CDT>cash2.bl_date OR CDT>VARDATE)) else (decode(TNA.BL_MARKET_VALUE,0,round(cash2.qty*abs(cash2.conversionfactor)*cash2.rate*SIGN(TNA.charge_percent*cash2.conversionfactor),2),round(TNA.BL_MARKET_VALUE*SIGN(TNA.charge_percent*cash2.CONVERSIONFACTOR),2))) END) = 0 THEN 0 ELSE (case when TNA.bl_sell_buy = '2' THEN -CASH2.QTY ELSE CASH2.QTY END) END Qty, vtype1,cash2.termareference exchangesettno,decode(TNA.BL_MARKET_VALUE,0,0,TNA.BL_MARKET_VALUE),cash2.sell_buy,cash2.SETT_NO,cash2.reflect_counter,TNA.CHARGE_PERCENT charges,cash2.firmnature,cash2.ShareCode,cash2.ShareCategory";
              if (lnlogindetailsforfilter == true)
              {
                projection = projection + ",5 branchcode,5 subcode,78 branchcode,6 subcode";
              }
              // The inline view joins each bill settlement row to the table named cash1 on
              // exchange, series, settlement, bill, term, side, scrip, party, firm and book type.
              // It keeps versions whose vdt equals both TNA.vdt and TNA.cdt. Its sell_buy is B for
              // TNA.bl_sell_buy 1 and S otherwise.
              projection = projection + " FROM (select CASE WHEN TNA.BL_DATE IS NULL THEN cash2.BL_DATE ELSE TNA.BL_DATE END AS vtype1,cash2.termareference,cash2.SETT_NO,cash2.reflect_counter,";
              projection = projection + " case ";
              projection = projection + " when TNA.bl_sell_buy=1 THEN 'B'";
              projection = projection + " ELSE 'S'";
              projection = projection + " end sell_buy,";
              projection = projection + " cash2.TRD_INTER_QTY QTY ,round(decode(TNA.BL_MARKET_VALUE,0,round(cash2.qty*abs(cash2.conversionfactor)*cash2.rate*SIGN(TNA.charge_percent*cash2.conversionfactor),2),round(TNA.BL_MARKET_VALUE*SIGN(TNA.charge_percent*cash2.CONVERSIONFACTOR),2)),2) BL_MARKET_VALUE,BL_VALUE,cash2.firmnature,cash2.ShareCode,cash2.ShareCategory,";
              // For OSG exchange sources, every carry-forward and brought-forward figure is
              // replaced by one fixed literal. Other sources pass TNA's own columns through.
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.broughtcf)";
              projection = projection + " else TNA.broughtcf";
              projection = projection + " end broughtcf,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.broughtcfptno)";
              projection = projection + " else TNA.broughtcfptno";
              projection = projection + " end brohgtcfptno,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.carryforward)";
              projection = projection + " else TNA.carryforward";
              projection = projection + " end carryforward,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_SVSURCHARGE_TAX)";
              projection = projection + " else TNA.CARRYFORWARD_SVSURCHARGE_TAX";
              projection = projection + " end CARRYFORWARD_SVSURCHARGE_TAX,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_EDUCESS_TAX)";
              projection = projection + " else TNA.CARRYFORWARD_EDUCESS_TAX";
              projection = projection + " end CARRYFORWARD_EDUCESS_TAX,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_STAX)";
              projection = projection + " else TNA.CARRYFORWARD_STAX";
              projection = projection + " end CARRYFORWARD_STAX,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_STT)";
              projection = projection + " else TNA.CARRYFORWARD_STT";
              projection = projection + " end CARRYFORWARD_STT,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_EDUCESS_tax_PC)";
              projection = projection + " else TNA.CARRYFORWARD_EDUCESS_tax_PC";
              projection = projection + " end CARRYFORWARD_EDUCESS_tax_PC,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_STAX_pc)";
              projection = projection + " else TNA.CARRYFORWARD_STAX_pc";
              projection = projection + " end CARRYFORWARD_STAX_pc,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.CARRYFORWARD_STT_PC)";
              projection = projection + " else TNA.CARRYFORWARD_STT_PC";
              projection = projection + " end CARRYFORWARD_STT_PC,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.broughtcey)";
              projection = projection + " else TNA.broughtcey";
              projection = projection + " end broughtcey,";
              projection = projection + " case";
              projection = projection + " when TNA.bl_exchange_source='OSG' THEN decode(TNA.bl_exchange_source,'OSG','!GOSGBDT',TNA.broughtcey_rate)";
              projection = projection + " else TNA.broughtcey_rate";
              projection = projection + " end broughtcey_rate,";
              projection = projection + " TNA.CHARGE_PERCENT charges from tns_billsettlements TNA";
              projection = projection + " INNER JOIN cash1 cash2";
              projection = projection + " on cash2.EXCHANGE     = TNA.BL_EXCHANGE  ";
              projection = projection + " AND cash2.SERIES       = TNA.EFF_SERIES ";
              projection = projection + " AND cash2.SETT_NO      = TNA.EFF_SETT_NO ";
              projection = projection + " AND cash2.SETT_TYPE    = TNA.EFF_SETT_TYPE  ";
              projection = projection + " AND cash2.BL_NO        = TNA.BL_NO ";
              projection = projection + " AND cash2.BL_SETT_NO   = TNA.BL_SETT_NO ";
              projection = projection + " AND cash2.BL_SERIES    = TNA.BL_SERIES ";
              projection = projection + " AND cash2.BL_TERM_NO   = TNA.TERM_NO ";
              projection = projection + " AND cash2.BL_SETT_TYPE = TNA.BL_SETT_TYPE  ";
              projection = projection + " AND cash2.BL_SELL_BUY  = TNA.BL_SELL_BUY ";
              projection = projection + " AND cash2.SCRIP_CD     = TNA.SCRIP_CD ";
              projection = projection + " AND cash2.PARTY_CODE   = TNA.PARTY_CODE ";
              projection = projection + " AND cash2.FIRM_NUMBER  = TNA.FIRM_NUMBER ";
              projection = projection + " AND cash2.BOOKTYPE     = TNA.BOOKTYPE ";
              projection = projection + " AND cash2.vdt = TNA.vdt";
              projection = projection + " AND cash2.vdt = TNA.cdt";
              projection = projection + " and cash2.bl_date = cash2.vardate";
              projection = projection + " LEFT JOIN " + loLdcommon.gcFinancialmasterpath + "INTERBRANCH_BROKERAGE_MASTER";
              projection = projection + " E";
              projection = projection + " ON E.exchange = cash2.exchange";
              projection = projection + " AND E.source_branchcode = cash2.BUSINESSSRCBRANCHCODE";
              projection = projection + " AND E.target_branchcode = cash2.bL_Branch_CODE";
              projection = projection + " AND E.effectivefrom <= cash2.sauda_date";
              projection = projection + " AND E.effectiveto >= cash2.sauda_date";
              projection = projection + " AND cash2.charge  >= E.FIRST_RATE_FROM";
              projection = projection + " AND cash2.BL_CHARGE  <= E.FIRST_RATE_TO";
              projection = projection + " AND cash2.BL_CHARGE  >= E.SECOND_RATE_FROM";
              projection = projection + " AND cash2.charge  <= E.SECOND_RATE_TO";
              projection = projection + " AND E.SLAB_STATUS    = cash2.SLAB_STATUS";
              projection = projection + " AND E.paycategory    = cash2.PAYCATEGORY";
              // The view keeps IP exchange, EQ series bill rows, then applies lcMainsegement2, the
              // client segment and scrip_cd OTHER. The parenthesis after OTHER closes the view, so
              // the fragments after it apply to the outer select.
              projection = projection + " WHERE tna.exchange='IP' AND tna.series = 'EQ' ";

              projection = projection + lcMainsegement2;
              projection = projection + lcClientsegment;
              projection = projection + " and cash2.scrip_cd='OTHER')";
              projection = projection + lcFieldvalue2;
              projection = projection + lcFieldvalue4;
              projection = projection + lcFieldvalue6;
              projection = projection + lcFieldvalue8;
              projection = projection + lcFieldvalue10;
              projection = projection + projection3;
              projection = projection + projection4;
              projection = projection + projection5;
              // Rows are ordered by scrip, series and party, then by vtype1, the view's date
              // column.
              projection = projection + " ORDER BY scrip_cd,series,party_code,vtype1";
              break;
            }
        }

        // As with the first statement, the SQL is recorded before Fill, and the new adapter
        // replaces the first one on loLdcommon.
        lcCommand = projection;
        loLdcommon.moDataadapter = new OracleDataAdapter(projection, loLdcommon.gcConn);

        loLdcommon.moDataadapter.Fill(loDatatable2);

        loDatatable2.TableName = "query";

        // Tables[0] is browse and Tables[1] is query, by insertion order.
        loDataset.Tables.Add(loDatatable1);
        loDataset.Tables.Add(loDatatable2);

        // gcErrormessage is overwritten even on success, here with the first table's row count,
        // for example "Net Outstanding Position Data..42".
        loLdcommon.gcErrormessage = "Net Outstanding Position Data.." + loDatatable1.Rows.Count;

        return loDataset;
      }
      catch (Exception Ex)
      {
        int lnStacklinenumber;

        lnStacklinenumber = 0;
        // When the stack trace mentions AldeRia after its first character, the text from six
        // characters past the first "(lno : " marker is converted to an integer. Otherwise the
        // reported number stays 0.
        if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, "AldeRia"))
        {
          if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, "AldeRia").Index > 0)
          {
            lnStacklinenumber = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("(lno : ", 0) + 6));
          }
        }


        // The message replaces whatever gcErrormessage held. It names this method through
        // reflection and adds the parsed lno value.
        loLdcommon.gcErrormessage = "Global net position.." + Ex.Message + Environment.NewLine + "Function : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "; (lno : " + lnStacklinenumber + ")";

        // Logs the stack trace, the message, the firm number and lcCommand. lcCommand holds the
        // SQL last handed to an adapter, or is empty if the failure came before the first Fill or
        // while the second statement was being assembled.
        loLdcommon.WriteToErrorLog(AldeRia.messagelibrary.gcNotespad, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, ";", lcCommand);
        // Unlike the connection check at the top, this path closes the shared connection. A later
        // call to this method then fails that check until the connection is reopened.
        if (loLdcommon.gcConn.State == ConnectionState.Open)
        {
          loLdcommon.gcConn.Close();
        }
        loDataset = null;
        return loDataset;
      }
    }
    #endregion
  }
}
