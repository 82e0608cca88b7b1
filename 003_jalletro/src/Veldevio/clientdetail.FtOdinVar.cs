/*
 * Reads an input file of FCSZ0 rows, compares each row's minimum value with the row stored for the
 * current firm, and writes a new .DAT file with the recalculated minimum. The method first checks
 * the connection, process bitness, operation code, input path and percentage. It then takes one of
 * two branches: CHG reads comma-separated lines with a header, and SEL reads fixed-width lines
 * without one. Both branches load the firm's FCSZ0 rows into the returned table, build an empty
 * table from a zero-row query to hold the parsed file, key the database table for lookups and
 * write the output. Every return after the first check closes the connection held by loLdcommon;
 * the output path comes back through tcVarfile, and gcErrormessage carries either the error or a
 * row count.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace Veldevio
{  
   public partial class clientdetail
   {
      /// <summary>
      /// tcFilepath is both the folder of the input file and the output folder, and tcOperation
      /// chooses the parser. tnAddVartocurrent chooses how the new minimum is found: 1 adds the
      /// percentage to the file value, 0 takes the value worked out against the stored row, and any
      /// other number keeps the file value. Returns the firm's stored rows, or null on any failure
      /// with the reason in gcErrormessage.
      /// </summary>
      public DataTable Ftodinvar(string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, string tcOperation, out string tcVarfile, double tnAddpercentage,int tnAddVartocurrent) 
      {
         DataTable dt = new DataTable();
         // With no open connection there is nothing to close, so this exit only sets the message
         // and the out value.
         if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
         {
            loLdcommon.gcErrormessage = "Could not connect to the database.";
            tcVarfile = null;
            return null;
         }
         // On a 64-bit system a 32-bit process is refused before any file work; on a 32-bit system
         // this check is skipped.
         if (Environment.Is64BitOperatingSystem == true)
         {
            if (Environment.Is64BitProcess != true)
            {
               loLdcommon.gcErrormessage = "Use the 32-bit application with 32-bit Data Access Components.";
               if (loLdcommon.gcConn.State == ConnectionState.Open)
               {
                  loLdcommon.gcConn.Close();
               }
               tcVarfile = null;
               return null;
            }
         }
         StreamWriter sr = null;
         string lcSql = String.Empty;
         try
         {  
            // The operation is compared after trimming, so " CHG " is accepted, but the comparison
            // is case-sensitive, so "chg" is rejected.
            if (tcOperation.Trim() != "SEL" && tcOperation.Trim() != "CHG")
            {
               loLdcommon.gcErrormessage = "Invalid operation used please do not use file.";
               if (loLdcommon.gcConn.State == ConnectionState.Open)
               {
                  loLdcommon.gcConn.Close();
               }
               tcVarfile = null;
               return null;
            }
            string lcFilepath = string.Empty;
            // The input file is looked up in tcFilepath as given; the blank-path fallback below
            // changes only the output folder.
            string lcFilename= tcFilepath + "\\" + tcFilename;
            if (!File.Exists(lcFilename))
            {
               loLdcommon.gcErrormessage = "Filename: '" + lcFilename + "' not found, please use a valid path.";
               if (loLdcommon.gcConn.State == ConnectionState.Open)
               {
                  loLdcommon.gcConn.Close();
               }
               tcVarfile = null;
               return null;
            }

            // Zero is allowed; only a negative percentage stops the run.
            if (tnAddpercentage < 0)
            {
               loLdcommon.gcErrormessage = "Invalid Add Percentage use, proceeding not possible.";
               if (loLdcommon.gcConn.State == ConnectionState.Open)
               {
                  loLdcommon.gcConn.Close();
               }
               tcVarfile = null;
               return null;
            }
            var lcOutFile = string.Empty;

            // filepath clean up!
            if (tcFilepath.Trim() == "")
            {
               // A blank path sends the output to the temporary folder of the current user.
               lcFilepath = Path.GetTempPath();
            }
            else
            {
               lcFilepath = tcFilepath.Trim();
            }

            // A missing output folder is created; if creation fails, the run ends with a folder
            // error and an error-log entry.
            if (!Directory.Exists(lcFilepath))
            {
               try
               {
                  DirectoryInfo di = Directory.CreateDirectory(lcFilepath);
               }
               catch (Exception ex)
               {
                  var lcLine = string.Empty;
                  // lcLine takes the stack-trace text after the first " line " marker, but only
                  // when a number followed by a line break appears after the start of the trace.
                  if (Regex.IsMatch(ex.StackTrace, @" \d+\r\n"))
                  {
                     if (Regex.Match(ex.StackTrace, @" \d+\r\n").Index > 0)
                     {
                        lcLine = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(" line ", 0) + 6));
                     }
                  }
                  loLdcommon.gcErrormessage = "The output folder '" + lcFilepath + "' not found, please use a valid path.";
                  loLdcommon.WriteToErrorLog("veldevio.cs: 109", ex.StackTrace, loLdcommon.gcErrormessage, "", "admin", lcSql);
                  if (loLdcommon.gcConn.State == ConnectionState.Open)
                  {
                     loLdcommon.gcConn.Close();
                  }
                  tcVarfile = null;
                  return null;
               }
            }

            // CHG branch: comma-separated input whose first line is a header, copied unchanged to
            // the output.
            if (tcOperation.Trim() == "CHG")
            {
               // Loads the firm's stored rows; this table is both the lookup source and the
               // method's return value.
               lcSql = "SELECT ";
               lcSql += "     FCSZ0.SIZEKEY,";
               lcSql += "     FCSZ0.W_CODE,";
               lcSql += "     FCSZ0.P4_LOCATION,";
               lcSql += "     FCSZ0.MIN_QTY,";
               lcSql += "     FCSZ0.MAX_QTY,";
               lcSql += "     FCSZ0.MIN_DAY,";
               lcSql += "     FCSZ0.MAX_DAY,";
               lcSql += "     FCSZ0.P3_MC";
               lcSql += " FROM FCSZ0 ";
               lcSql += " WHERE FCSZ0.FIRM = :FIRM";
               lcSql += "     ORDER BY FCSZ0.SIZEKEY";

               loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
               loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRM", loLdcommon.gcFirmnumber));
               int liRownumber = loLdcommon.moDataadapter.Fill(dt);
               // A firm with no stored rows ends the run before any output file is created.
               if (dt.Rows.Count == 0)
               {
                  if (loLdcommon.gcConn.State == ConnectionState.Open)
                  {
                     loLdcommon.gcConn.Close();
                  }
                  loLdcommon.gcErrormessage = "No export data found check sql.";
                  tcVarfile = null;
                  return null;
               }

               // totrows counts stored rows and totexport counts written rows; both are passed to
               // the statistics call at the end.
               var totrows = Convert.ToInt32(dt.Rows.Count);
               var totexport = 0;
               //create new
               var mdt = new DataTable();
               // WHERE 1 = 0 returns no rows, so Fill only builds the columns with their database
               // types; each parsed file value is converted to that type when assigned.
               lcSql = "SELECT ";
               lcSql += "     FCSZ0.SIZEKEY,";
               lcSql += "     FCSZ0.W_CODE,";
               lcSql += "     FCSZ0.P4_LOCATION,";
               lcSql += "     FCSZ0.P3_MC,";
               lcSql += "     FCSZ0.MAX_QTY,";
               lcSql += "     FCSZ0.MIN_DAY,";
               lcSql += "     FCSZ0.MAX_DAY,";
               lcSql += "     FCSZ0.SAFETY_MC,";
               lcSql += "     FCSZ0.ADDED_MC,";
               lcSql += "     FCSZ0.MIN_QTY";
               lcSql += " FROM FCSZ0 ";
               lcSql += " WHERE 1 = 0";
               loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
               liRownumber = loLdcommon.moDataadapter.Fill(mdt);

               //open up file for CHG input

               StreamReader fl = null;
               fl=File.OpenText(lcFilename);
               // The first line is kept as the header and is not validated.
               var lcHeader = fl.ReadLine();
               double lnValue = 0;
               // The two arrays are parallel: the nth column name goes with the nth message and
               // with file field n+4, so fields 4 to 9 hold MAX_QTY, MIN_DAY, MAX_DAY, SAFETY_MC,
               // ADDED_MC and MIN_QTY in that order.
               string[] laNumcols = new string[] { "MAX_QTY", "MIN_DAY", "MAX_DAY", "SAFETY_MC", "ADDED_MC", "MIN_QTY" };
               string[] laNummsg = new string[] { "' has an invalid maximum quantity.", "' has an invalid minimum days value.", "' has an invalid maximum days value.", "' has an invalid safety value.", "' has an invalid added value.", "' has an invalid minimum percentage." };
               // Peek returns -1 at end of file; an empty line before that splits into one field
               // and fails the column count.
               while (fl.Peek() != -1)
               {
                  var line = fl.ReadLine();
                  var laFields = line.Split(new char[] { ',' });
                  // Exactly 10 fields are required; commas are split without regard to quotes, so
                  // a value containing a comma changes the count.
                  if (laFields.Length != 10)
                  {
                     fl.Close();
                     loLdcommon.gcErrormessage = "Invalid number of columns in the input file, 10 columns expected.";
                     if (loLdcommon.gcConn.State == ConnectionState.Open)
                     {
                        loLdcommon.gcConn.Close();
                     }
                     tcVarfile = null;
                     return null;
                  }

                  var xxrow = mdt.NewRow();
                  // The size key must parse as a number, but the raw text, not the parsed value,
                  // is assigned to the column.
                  if (double.TryParse(Convert.ToString(laFields[0]), out lnValue))
                  {
                     xxrow["SIZEKEY"] = laFields[0];
                  }
                  else
                  {
                     loLdcommon.gcErrormessage = "Invalid size key '" + Convert.ToString(laFields[0]) + "' for item '" + Convert.ToString(laFields[1]) + "', please correct the file.";
                     if (loLdcommon.gcConn.State == ConnectionState.Open)
                     {
                        loLdcommon.gcConn.Close();
                     }
                     tcVarfile = null;
                     return null;
                  }
                  xxrow["W_CODE"] = laFields[1];
                  xxrow["P4_LOCATION"] = laFields[2];
                  xxrow["P3_MC"] = laFields[3];
                  for (int liCol = 0; liCol < laNumcols.Length; liCol++)
                  {
                     if (double.TryParse(Convert.ToString(laFields[liCol + 4]), out lnValue))
                     {
                        xxrow[laNumcols[liCol]] = Convert.ToDouble(laFields[liCol + 4]);
                     }
                     else
                     {
                        loLdcommon.gcErrormessage = "Item '" + Convert.ToString(laFields[1]) + laNummsg[liCol];
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                           loLdcommon.gcConn.Close();
                        }
                        tcVarfile = null;
                        return null;
                     }
                  }
                  mdt.Rows.Add(xxrow);
               }

               fl.Close();


               //gather data for mapping
               try
               {
                  // Keying on W_CODE and P4_LOCATION enables Rows.Find below; the assignment
                  // throws when the stored rows hold a duplicate or null pair, and that is
                  // reported as bad source data.
                  dt.PrimaryKey = new DataColumn[] { dt.Columns["W_CODE"], dt.Columns["P4_LOCATION"] };
               }
               catch (Exception exx)
               {
                  var lcLine = 0;
                  if (Regex.IsMatch(exx.StackTrace, @" \d+\r\n"))
                  {
                     if (Regex.Match(exx.StackTrace, @" \d+\r\n").Index > 0)
                     {
                        int.TryParse(Regex.Match(exx.StackTrace, @" line (\d+)").Groups[1].Value, out lcLine);
                     }
                  }
                  loLdcommon.gcErrormessage = "create primary key failed, the source data to be merged is incorrect";
                  loLdcommon.WriteToErrorLog("veldevio.cs: 213", exx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                  if (loLdcommon.gcConn.State == ConnectionState.Open)
                  {
                     loLdcommon.gcConn.Close();
                  }
                  if (sr!=null)
                  {
                    sr.Close();
                  }
                  tcVarfile = null;
                  return null;
               }
               // lcFilepath is reused and now holds the full output file name, FTGEN1_ plus a
               // random name, so each run writes a new file.
               lcFilepath = lcFilepath + "\\FTGEN1_" + System.IO.Path.GetRandomFileName() + ".DAT";
               sr = new StreamWriter(lcFilepath);
               sr.WriteLine(lcHeader);

               for (int i = 0; i <= mdt.Rows.Count - 1; i++)
               {
                  // Rows are matched on both key columns; an unmatched row uses 100 as its
                  // fallback.
                  var foundrow = dt.Rows.Find(new object[] { mdt.Rows[i]["W_CODE"], mdt.Rows[i]["P4_LOCATION"] });
                  double itemprocperc = 0;
                  if (foundrow != null)
                  {
                     // For a matched row, itemprocperc is the larger of the stored and file
                     // MIN_QTY, so stored 55 and file 40 give 55.
                     itemprocperc = Convert.ToDouble(foundrow["MIN_QTY"]) > Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]) ? Convert.ToDouble(foundrow["MIN_QTY"]) : Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]);
                  }
                  else
                  {
                     itemprocperc = 100;
                  }
                  // Example with file MIN_QTY 40, stored 55 and percentage 10: mode 1 gives 40 +
                  // 10 = 50, mode 0 gives 55, and any other mode keeps 40. The cap then applies,
                  // so file 95 plus 10 in mode 1 writes 100.
                  double xx = Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]) + (tnAddVartocurrent == 1 ? tnAddpercentage : 0);
                  if (tnAddVartocurrent == 0)
                  {
                     xx = itemprocperc;
                  }
                  xx = (xx > 100 ? 100 : xx);

                  // Columns are written in the file's own order with the recalculated minimum
                  // last; numbers pass through Convert.ToString of a double, so they use
                  // current-culture formatting and 5.0 is written as 5.
                  sr.WriteLine(Convert.ToString(mdt.Rows[i]["SIZEKEY"]) + "," + Convert.ToString(mdt.Rows[i]["W_CODE"]) + "," + Convert.ToString(mdt.Rows[i]["P4_LOCATION"]) + "," + Convert.ToString(mdt.Rows[i]["P3_MC"]) + "," + Convert.ToString(Convert.ToDouble(mdt.Rows[i]["MAX_QTY"])).Trim() + "," + Convert.ToString(Convert.ToDouble(mdt.Rows[i]["MIN_DAY"])).Trim() + "," + Convert.ToString(Convert.ToDouble(mdt.Rows[i]["MAX_DAY"])).Trim() + "," + Convert.ToString(Convert.ToDouble(mdt.Rows[i]["SAFETY_MC"])).Trim() + "," + Convert.ToString(Convert.ToDouble(mdt.Rows[i]["ADDED_MC"])).Trim() + "," + Convert.ToString(xx).Trim());
                  totexport++;
               }
               if (sr != null)
               {
                  sr.Close();
               }
               // The statistics call gets the output path and operation joined by a semicolon,
               // both row counts, and the size and write time of the file, so it must come after
               // the writer is closed.
               var IoSql = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "FCSZ0", lcFilepath + ";" + tcOperation, "admin", "admin", 0, totrows, totexport, new FileInfo(lcFilepath).Length, System.IO.File.GetLastWriteTime(lcFilepath));
               tcVarfile = lcFilepath;
            }
            else
            {
               // SEL branch: fixed-width input with no header; every line, including the first, is
               // parsed as data.
               lcSql = "SELECT ";
               lcSql += "     FCSZ0.SIZEKEY,";
               lcSql += "     FCSZ0.W_CODE,";
               lcSql += "     FCSZ0.P4_LOCATION,";
               lcSql += "     FCSZ0.MIN_QTY,";
               lcSql += "     FCSZ0.MAX_QTY,";
               lcSql += "     FCSZ0.MIN_DAY,";
               lcSql += "     FCSZ0.MAX_DAY,";
               lcSql += "     FCSZ0.P3_MC";
               lcSql += " FROM FCSZ0 ";
               lcSql += " WHERE FCSZ0.FIRM = :FIRM";

               lcSql += "     ORDER BY FCSZ0.SIZEKEY";
               loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
               loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRM", loLdcommon.gcFirmnumber));
               int liRownumber = loLdcommon.moDataadapter.Fill(dt);
               if (dt.Rows.Count == 0)
               {
                  if (loLdcommon.gcConn.State == ConnectionState.Open)
                  {
                     loLdcommon.gcConn.Close();
                  }
                  loLdcommon.gcErrormessage = "No export data found check sql.";
                  tcVarfile = null;
                  return null;
               }

               //open source to fix
                 var mdt = new DataTable();
               // Only the columns and types of this query are used; the 100* aliases keep the
               // names MIN_QTY and MAX_QTY so parsed fields can be assigned by name.
               lcSql = "SELECT ";
               lcSql += "     FCSZ0.SIZEKEY,";
               lcSql += "     FCSZ0.W_CODE,";
               lcSql += "     FCSZ0.P4_LOCATION,";
               lcSql += "     100*FCSZ0.MIN_QTY AS MIN_QTY,";
               lcSql += "     100*FCSZ0.MAX_QTY AS MAX_QTY,";
               lcSql += "     FCSZ0.MIN_DAY,";
               lcSql += "     FCSZ0.MAX_DAY,";
               lcSql += "     FCSZ0.SAFETY_MC,";
               lcSql += "     FCSZ0.ADDED_MC,";
               lcSql += "     FCSZ0.AVG_OUTGO,";
               lcSql += "     FCSZ0.AVG_CYCLE,";
               lcSql += "     FCSZ0.P3_MC";
               lcSql += " FROM FCSZ0 ";
               lcSql += " WHERE 1 = 0";

               loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
               liRownumber = loLdcommon.moDataadapter.Fill(mdt);

               var totrows = Convert.ToInt32(dt.Rows.Count);
               var totexport = 0;

               //open input

               StreamReader fl = null;
               fl = File.OpenText(lcFilename);
               while (fl.Peek() != -1)
               {
                  var line = fl.ReadLine();

                  var xxrow = mdt.NewRow();
                  // Size key is at positions 0–4, W_CODE at 5–10, location at 11–22 and P3_MC at
                  // 23–34, followed by 7- or 8-character numeric fields ending at 92. A line
                  // shorter than 93 characters makes Substring throw, and the outer catch ends the
                  // run. The five-character key is already full width, so PadLeft leaves it as
                  // read.
                  xxrow["SIZEKEY"] = line.Substring(0, 5).PadLeft(5,'0');
                  xxrow["W_CODE"] = line.Substring(5, 6).PadRight(6,' ');
                  xxrow["P4_LOCATION"] = line.Substring(11, 12);
                  xxrow["P3_MC"] = line.Substring(23, 12);
                 

                  // Numeric fields are assigned as text and converted to the column type; text
                  // that does not convert throws into the outer catch.
                  xxrow["MIN_QTY"] = line.Substring(35, 7);
                  xxrow["MAX_QTY"] = line.Substring(42, 7);
                  xxrow["MIN_DAY"] = line.Substring(49, 8);
                  xxrow["MAX_DAY"] = line.Substring(57, 8);
                  xxrow["SAFETY_MC"] = line.Substring(65, 7);
                  xxrow["ADDED_MC"] = line.Substring(72, 7);
                  xxrow["AVG_OUTGO"] = line.Substring(79, 7);
                  xxrow["AVG_CYCLE"] = line.Substring(86, 7);
                  mdt.Rows.Add(xxrow);
               }

               fl.Close();


               //gather data for mapping
               try
               {
                  // Here the key is W_CODE alone, so the stored rows must have one row per W_CODE
                  // or this assignment throws.
                  dt.PrimaryKey = new DataColumn[] { dt.Columns["W_CODE"]};
               }
               catch (Exception exx)
               {
                  var lcLine = 0;
                  if (Regex.IsMatch(exx.StackTrace, @" \d+\r\n"))
                  {
                     if (Regex.Match(exx.StackTrace, @" \d+\r\n").Index > 0)
                     {
                        int.TryParse(Regex.Match(exx.StackTrace, @" line (\d+)").Groups[1].Value, out lcLine);
                     }
                  }
                  loLdcommon.gcErrormessage = "create primary key failed, the source data to be merged is incorrect";
                  loLdcommon.WriteToErrorLog("veldevio.cs: 213", exx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                  if (loLdcommon.gcConn.State == ConnectionState.Open)
                  {
                     loLdcommon.gcConn.Close();
                  }
                  if (sr != null)
                  {
                    sr.Close();
                  }
                  tcVarfile = null;
                  return null;
               }
               // The output name is FCSZ0_ plus a random name in the output folder, kept in
               // lcOutFile so that lcFilepath still names the folder.
               lcOutFile = lcFilepath + "\\FCSZ0_" + System.IO.Path.GetRandomFileName() + ".DAT";
               sr = new StreamWriter(lcOutFile);

               for (int i = 0; i <= mdt.Rows.Count - 1; i++)
               {
                  // Lookup is by W_CODE only; an unmatched row falls back to 10000, which is the
                  // cap used below.
                  var foundrow = dt.Rows.Find(mdt.Rows[i]["W_CODE"]);
                  double itemprocperc = 0;
                  if (foundrow != null)
                  {
                     // File MIN_QTY plus ADDED_MC is divided by 100 before it is compared with the
                     // stored MIN_QTY, and the larger value is kept on the file's scale. Example:
                     // file 4000 and 500 against stored 42 gives 45 > 42, so 4500; against stored
                     // 50 it gives 50 * 100 = 5000.
                     itemprocperc = (Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]) + Convert.ToDouble(mdt.Rows[i]["ADDED_MC"]))/100 > Convert.ToDouble(foundrow["MIN_QTY"]) ? Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]) + Convert.ToDouble(mdt.Rows[i]["ADDED_MC"]) : Convert.ToDouble(foundrow["MIN_QTY"])*100;
                  }
                  else
                  {
                     itemprocperc = 10000;
                  }
                  // Mode 1 multiplies the percentage by 100, so 10 with file MIN_QTY 4000 gives
                  // 5000; mode 0 takes itemprocperc, and other modes keep the file value. The cap
                  // then turns 9500 + 1000 into 10000.
                  var xx = Convert.ToDouble(mdt.Rows[i]["MIN_QTY"]) + (tnAddVartocurrent == 1 ? tnAddpercentage*100 : 0);

                  if (tnAddVartocurrent == 0)
                     {
                        xx = itemprocperc;
                     }
                  xx = (xx > 10000 ? 10000 : xx);

                  // Only the minimum is rewritten, left-padded to seven digits, and it is placed
                  // directly after P3_MC. Any fractional result makes the field longer than seven
                  // characters. In mode 1 the added column is carried over; in every other mode it
                  // is written as seven zeros. All other columns are copied as read, with numeric
                  // columns left-padded with zeros back to their input width.
                  sr.WriteLine(Convert.ToString(mdt.Rows[i]["SIZEKEY"]).Trim().PadLeft(5, '0') + Convert.ToString(mdt.Rows[i]["W_CODE"]).Trim().PadRight(6, ' ') + Convert.ToString(mdt.Rows[i]["P4_LOCATION"])+ Convert.ToString(mdt.Rows[i]["P3_MC"]) + Convert.ToString(xx).Trim().PadLeft(7, '0') + Convert.ToString(mdt.Rows[i]["MAX_QTY"]).PadLeft(7, '0') + Convert.ToString(mdt.Rows[i]["MIN_DAY"]).PadLeft(8, '0') + Convert.ToString(mdt.Rows[i]["MAX_DAY"]).PadLeft(8, '0') + Convert.ToString(mdt.Rows[i]["SAFETY_MC"]).PadLeft(7, '0') + (tnAddVartocurrent == 1 ? Convert.ToString(mdt.Rows[i]["ADDED_MC"]).Trim().PadLeft(7, '0') : "".PadLeft(7,'0')) + Convert.ToString(mdt.Rows[i]["AVG_OUTGO"]).PadLeft(7, '0') + Convert.ToString(mdt.Rows[i]["AVG_CYCLE"]).PadLeft(7, '0'));
                  totexport++;
               }
               if (sr != null)
               {
                  sr.Close();
               }


               // The path is set before the statistics call, which reads the size and write time
               // of the closed file.
               tcVarfile = lcOutFile;
               var IoSql = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "FCSZ0", lcOutFile + ";" + tcOperation, "admin", "admin", 0, totrows, totexport, new FileInfo(lcOutFile).Length, System.IO.File.GetLastWriteTime(lcOutFile));

            }

            // The success message counts stored database rows, not rows written to the output.
            loLdcommon.gcErrormessage = "Rows Processed:" + dt.Rows.Count.ToString();
            if (loLdcommon.gcConn.State == ConnectionState.Open)
            {
               loLdcommon.gcConn.Close();
            }
            // The returned table holds the firm's stored rows with the primary key set by the
            // branch, not the contents of the file.
            return dt;
         }
         catch (Exception ex)
         {
            // Unexpected exceptions from either branch end up here, including the SEL Substring
            // and column-conversion failures. The message joins ex.Message, the method name and
            // the number found in the stack trace, which is 0 when none is found.
            var lcLine = 0;
            if (Regex.IsMatch(ex.StackTrace, @" \d+\r\n"))
            {
               if (Regex.Match(ex.StackTrace, @" \d+\r\n").Index > 0)
               {
                  // This reads the digits after the first " line " in the stack trace. They are
                  // there only when debug symbols put that text at the end of a stack frame.
                  int.TryParse(Regex.Match(ex.StackTrace, @" line (\d+)").Groups[1].Value, out lcLine);
               }
            }
            loLdcommon.gcErrormessage = "Merge2.aspx Error: " + ex.Message + Environment.NewLine + "Procedure: "+ System.Reflection.MethodBase.GetCurrentMethod().Name +  ".Line number : " + lcLine;
            loLdcommon.WriteToErrorLog("veldevio.cs: 213", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
            if (loLdcommon.gcConn.State == ConnectionState.Open)
            {
               loLdcommon.gcConn.Close();
            }
            // The writer is closed so the partly written output file is not left open; the file
            // stays on disk while tcVarfile is returned as null.
            if (sr!=null)
            {
               sr.Close();
            }
            tcVarfile = null;
            return null;
         }
      }

   }
}
