/*
 * Prints a fixed-width terminal brokerage report from a DataTable, grouped by broker and repeated
 * once per copy. Before every row, PrintBody checks the inherited lnPlineno against lnPgbreak and
 * breaks the page when the limit is reached. It prints a broker header whenever loBrokerId changes
 * from the previous row, so the rows must arrive ordered by broker. Each header shows the folio
 * rate, B.AmtRate, S.AmtRate and Max, and each detail row shows three 12-character numbers and a
 * 3-character market lot.
 */
using System;
using Microsoft.VisualBasic;
using AldeRia.bll;
using AldeRia.Branch;
using System.ServiceModel;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraRichEdit;
using System.Globalization;



public class DosTerminalBrokerageMaster
{
  /// <summary>
  /// Takes its counters, SW and print fields from DosPrinting; the user object is used only for the
  /// run date.
  /// </summary>
  public class Ledger : DosPrinting
  {
    Model.modUser CurrUserObj  { get; set; }

    public Ledger(Model.modUser vCurrUserObj)
    { 
      CurrUserObj = vCurrUserObj; 
    }

public void PrintBody(DataTable loDataTable)
{

  string lpBrokerId, lpBrokerCode, lpBrokerUserCode, lpLine;

  lnPageno = 0;
  GetOptionSelect(false, "");
  GetRundate(CurrUserObj);

  // Every copy restarts the line count and heading, so the table is printed in full tnTotcopies
  // times.
  for (int i = 0; i <= tnTotcopies - 1; i++)
  {
    lnPlineno = 0;
    tnPageskip = 0;
    SetPrintHeading();
    if (tnPageskip == 1)
    {
      lnPlineno = 0;
      lnPageno =  1;
    }

    lpBrokerId = "";
    lpBrokerCode = "";
    lpBrokerUserCode = "";
    

    // The first row is read only when the table has rows.
    if (loDataTable.Rows.Count > 0)
    {
    lpBrokerId = loDataTable.Rows[0]["loBrokerId"].ToString().Trim();
    lpBrokerCode = loDataTable.Rows[0]["BrokerCode"].ToString().Trim();
    lpBrokerUserCode = loDataTable.Rows[0]["BrokerUserCode"].ToString().Trim();
    // The folio rate and InputAmt are each rounded and fitted to 8 characters. For example, 7.6
    // becomes "       8" and a zero becomes 8 spaces.
    lpLine = "Broker Id : " + lpBrokerCode + "  (" + lpBrokerUserCode + " ) Folio Rate :(" + ((Convert.ToDouble(loDataTable.Rows[0]["FolioRatzalriFen"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") " + loDataTable.Rows[0]["Name"].ToString().Trim() + "  B.AmtRate : (" + ((Convert.ToDouble(loDataTable.Rows[0]["InputAmt"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") ";

    // flValue04 is printed as its trimmed text, unrounded and unpadded, so its width varies.
    // flValue05 is fitted to 8 characters here but appears as a 12-character column in the detail
    // rows.
    lpLine = lpLine + "  S.AmtRate : (" + loDataTable.Rows[0]["flValue04"].ToString().Trim() + ") Max : (" + ((Convert.ToDouble(loDataTable.Rows[0]["flValue05"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "";
    WritetoFile(lnSameLine, lpLine);
    lnPlineno = lnPlineno + 4;
    }

    foreach (DataRow dr in loDataTable.Rows)
    {
      llBottomconfirmation = false;
      // Before any row is printed, a full page triggers a break, a page number increment, a new
      // heading and a counter reset.
      if (!(lnPlineno < lnPgbreak))
      {
        PagebreakForSyveRa();
		lnPageno = lnPageno + 1;
        SetPrintHeading();
        lnPlineno = 0;
      }

      if (!(dr["loBrokerId"].ToString().Trim() == lpBrokerId))
      {
        if (!(lnPlineno < lnPgbreak))
        {
          PagebreakForSyveRa();
          lnPageno = lnPageno + 1;
                  SetPrintHeading();
          lnPlineno = 0;
        }
        lpBrokerId = dr["loBrokerId"].ToString().Trim();
        lpBrokerCode = Convert.ToString(dr["BrokerCode"]).Trim();
        lpBrokerUserCode = Convert.ToString(dr["BrokerUserCode"]).Trim();
        lpLine = new string('*', 64).Replace("*", "-") + "-Broker Id : " + lpBrokerCode + "  (" + lpBrokerUserCode + " ) Folio Rate :(" + ((Convert.ToDouble(dr["FolioRatzalriFen"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") " + dr["Name"].ToString().Trim() + "  B.AmtRate : (" + ((Convert.ToDouble(dr["InputAmt"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") ";
        lpLine = lpLine + "  S.AmtRate : (" + dr["flValue04"].ToString().Trim() + ") Max : (" + ((Convert.ToDouble(dr["flValue05"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + "";
        WritetoFile(lnSameLine, lpLine);
        // A header for a changed broker adds 6 to the line count, while the first broker's header
        // adds 4.
        lnPlineno = lnPlineno + 6;
      }

      // The detail line is "|" followed by three right-aligned 12-character numbers and the market
      // lot padded or cut to 3 characters, 40 characters in all.
      lpLine = "|" + ((Convert.ToDouble(dr["flEntryCount32"]))).ToString("############", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + ((Convert.ToDouble(dr["flValue02"]))).ToString("############", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + ((Convert.ToDouble(dr["flValue05"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + Convert.ToString(dr["flMarketLot"]).Trim().PadRight(3).Substring(0, 3) + "";
      WritetoFile(lnSameLine, lpLine);
      lnPlineno = lnPlineno + 1;
    }

    // A rule of 131 dashes plus "!!!" closes each copy.
    WritetoFile(1, (new string('-', 131)) + "!!!");
  }
  // The stream is flushed and closed only after the last copy.
  SW.Flush();
  SW.Close();

}

  void SetPrintHeading()
  {
    if (lcNormalmode == "COND")
    {
      lcReportnumber = "DTYBS002 ";
      lcReportHeading = "Terminal Brokerage (Maserized) ";
    }
    else
    {
      lcReportnumber = "DTYBS002 ";
      lcReportHeading = "Terminal Brokerage (Maserized) ";
    }
    lcDataHeading = "Exchange Name:                                                                        Date:   to  ";
    lcDateFrom = null;
    // The run date and run time flags are set to true before the heading is built.
    gcSetUpRunDate = true;
    gcSetUpRunTime = true;
    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128, true, true ,false, false);
  
  }
  
  void PagebreakForSyveRa()
  {
    // The break line joins the 12-cpi and condensed-mode codes with "!!!" and uses width 131, the
    // same width as the closing rule.
    lcPrintLine = lcCpi12 + lcCondensemode + "!!!";
    GetPageBreak(lcPrintLine, 131, true);
  }
}
}
