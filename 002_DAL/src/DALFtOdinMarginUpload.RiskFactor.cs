/*
 * Runs one Oracle query that returns a risk-factor table, using the caller's open connection held
 * in the shared ldclasslibrary object. Riskfactor first checks the connection and the process
 * bitness. It then builds branch IN-lists from the login's branch settings and reads setup
 * parameters to decide whether a back-date value is added. An optional firm filter goes through
 * FirmFilterList and becomes one condition per table alias, and all fragments, dates and
 * percentages are joined into a single SQL string. Results and errors come back through
 * loLdcommon.gcErrormessage, and null always means failure.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Returns the filled table, or null when the connection is not open, when the process is
        /// 32-bit on a 64-bit OS, when setup parameters fail to load, or when any exception is
        /// thrown. On success gcErrormessage becomes "Count:" plus the row count and the connection
        /// stays open. Every failure path except the first closes the connection.
        /// </summary>
        public System.Data.DataTable Riskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, System.DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnAngleselection, System.DateTime tdCashpayindate, System.DateTime tdFopayindate, string tcMainstring, string tcSubstring, int tnClearbalance, string tcFirmFilter, int tnProductgroup, Ldcommon.ldclasslibrary loLdcommon, int tnLoginfirm, int tnSortorder, System.DateTime tdSpandate, int tnTransfermodeclearance)
        {
            // Declared outside the try so the catch block can log whatever SQL text was built
            // before the failure.
            string lcSql = string.Empty;

            System.Data.DataTable loDatatableodinRisk = new System.Data.DataTable();

            try
            {
                // Precondition: the caller must open gcConn first. This path returns null and
                // leaves the connection as it found it.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Please open connection before proceeding";

                    return null;
                }

                // A 32-bit process running on a 64-bit OS is rejected. The connection is closed
                // before returning null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Please Set Project Target CPU as x64 in Application Properties and Rebuild the Application";

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                double loHaircutpercentage = 0d;

                // Each lcFamilyfilterN holds the same firm condition written against a different
                // table alias, such as Firm, Ph, Fb, Pae, Fm, Pos, Ba, Bj or Fp. They all stay
                // empty when no firm filter is given.
                string lcFamilyfilter = string.Empty;

                string lcFamilyfilter1 = string.Empty;

                string lcFamilyfilter2 = string.Empty;

                string lcFamilyfilter3 = string.Empty;

                string lcFamilyfilter4 = string.Empty;

                string lcFamilyfilter5 = string.Empty;

                string lcFamilyfilter6 = string.Empty;

                string lcFamilyfilter7 = string.Empty;

                string lcFamilyfilter8 = string.Empty;

                string lcFamilyfilter9 = string.Empty;

                string lcFamilyfilter10 = string.Empty;

                string lcFamilyfilter11 = string.Empty;

                string lcFamilyfilter12 = string.Empty;

                string lcFamilyfilter13 = string.Empty;

                string lcFamilyfilter14 = string.Empty;

                string lcFamilyfilter15 = string.Empty;

                string lcFamilyfilter16 = string.Empty;

                // Turns the haircut percentage into a multiplier: a tnHaircut of 20 gives (100 -
                // 20) / 100 = 0.8. Zero means no haircut and gives a multiplier of 1.
                if (tnHaircut != 0)
                {
                    loHaircutpercentage = (100 - tnHaircut) / 100;
                }
                else
                {
                    loHaircutpercentage = 1;
                }

                string lcBranchstring = string.Empty, lcSubbranchStr = string.Empty, lcBranchlogin = string.Empty,
                    lcSupersubstr = string.Empty, lcSuperbranch = string.Empty, lcFamilybranch = string.Empty;

                // Only branch IDs that start with "H", other than H0000001, get branch lists. For
                // any other ID every branch string stays empty. An empty gcBranchid makes
                // Substring throw, and the catch block handles it.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "H0000001")
                {
                    // With gnSubho set, the five branch lists are built from gaSubbranchho.
                    // Otherwise only the login's own branch code is used.
                    if (loLdcommon.gnSubho == 1)
                    {
                        int i = 1;

                        // Each list starts as "(''" so the first code follows ",'". For codes A
                        // and B the list builds as "('','A'" then "('','A','B'", and the closing
                        // bracket is added after the loop.
                        lcSubbranchStr = "(''";

                        lcBranchlogin = "(''";

                        lcBranchstring = "(''";

                        lcSupersubstr = "(''";

                        lcSuperbranch = "(''";

                        for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                        {
                            lcSubbranchStr = lcSubbranchStr + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchho[i] + "'";

                            lcBranchlogin = lcBranchlogin + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchho[i] + "'";

                            lcBranchstring = lcBranchstring + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchho[i] + "'";

                            lcSupersubstr = lcSupersubstr + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchho[i] + "'";

                            lcSuperbranch = lcSuperbranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchho[i] + "'";

                            // A blank element after the current one closes the list and stops the
                            // loop, so codes after the first blank entry are never included.
                            if (((i + 1) <= (loLdcommon.gaSubbranchho.Length - 1)))
                            {
                                if ((loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty))
                                {
                                    lcSubbranchStr += ",";

                                    lcBranchlogin += ",";

                                    lcBranchstring += ",";

                                    lcSuperbranch += ",";

                                    lcSupersubstr += ",";
                                }
                                else
                                {
                                    lcSubbranchStr += ")";

                                    lcBranchlogin += ")";

                                    lcBranchstring += ")";

                                    lcSupersubstr += ")";

                                    lcSuperbranch += ")";

                                    break;
                                }
                            }
                        }

                        // Closes the lists when the loop reached the last element without meeting
                        // a blank entry. It also covers an empty array, which yields "('')".
                        if (!lcSubbranchStr.EndsWith(")"))
                        {
                            lcSubbranchStr += ")";

                            lcBranchlogin += ")";

                            lcBranchstring += ")";

                            lcSupersubstr += ")";

                            lcSuperbranch += ")";
                        }

                        // lcFamilybranch is built only when at least one of these filter flags
                        // equals 1. Otherwise it stays empty and adds nothing where it is
                        // appended.
                        if ((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1
                            || loLdcommon.gnCurDealerfilter == 1))
                        {
                            i = 0;

                            lcFamilybranch += "(''";

                            for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                            {
                                // Every branch of this chain appends identical text, so the list
                                // depends only on gaSubbranchcode and not on which flag is set.
                                if (loLdcommon.gnFamilyfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else if (loLdcommon.gnSubFamilyfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else if (loLdcommon.gnDealerfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else if (loLdcommon.gnCurDealerfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else if (loLdcommon.gnTeamleaderfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else if (loLdcommon.gnIntroducerfilter == 1)

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                else

                                    lcFamilybranch = lcFamilybranch + (i == 0 ? ",'" : "'") + loLdcommon.gaSubbranchcode[i] + "'";

                                // Same blank-entry stop rule as the sub-branch lists: the list
                                // closes at the first blank code after the current one.
                                if (((i + 1) <= (loLdcommon.gaSubbranchcode.Length - 1)))
                                {
                                    if ((loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty))
                                    {
                                        lcFamilybranch += ",";
                                    }
                                    else
                                    {
                                        lcFamilybranch += ")";

                                        break;
                                    }
                                }
                            }

                            if (!lcFamilybranch.EndsWith(")"))
                            {
                                lcFamilybranch += ")";
                            }
                        }
                    }
                    else
                    {
                        // Here lcSubbranchStr is a complete AND condition on Addr.cuserdef3, while
                        // the other four are bare IN lists. In the sub-HO path lcSubbranchStr is
                        // also a bare list.
                        lcSubbranchStr = " and Addr.cuserdef3 in ('" + loLdcommon.gcBranchcode + "')";
                        lcBranchlogin = "('" + loLdcommon.gcBranchcode + "')";
                        lcBranchstring = "('" + loLdcommon.gcBranchcode + "')";
                        lcSupersubstr = "('" + loLdcommon.gcBranchcode + "')";
                        lcSuperbranch = "('" + loLdcommon.gcBranchcode + "')";
                    }
                }

                bool lbCheckbackdatenew = false;

                // Loads setup parameter group 5. Success is signalled by gcErrormessage starting
                // with "OK". A message shorter than two characters makes Substring throw, which
                // ends in the catch block.
                DataTable loDtbsetup = loLdcommon.getsetupparameters(tnDatasessionid, 5);
    
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // A ccheckmsg of "1" sets lbCheckbackdatenew, and that flag decides whether an
                // extra fragment is appended later.
                lbCheckbackdatenew = Convert.ToString(loDtbsetup.Rows[0]["ccheckmsg"]) == "1";

                string lcBackdatestrnew = string.Empty;

                DataTable loDatatablenew = new DataTable();

                // Reads the database server's current date, cut to the day, so the close-window
                // check below uses the server clock rather than the client's.
                lcSql = @"select to_date(to_char(sysdate,'dd-Mon-yyyy') ,'dd-Mon-yyyy')ddate from Dual";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);

                int i57 = loLdcommon.moDataadapter.Fill(loDatatablenew);

                // The back-date value is set only when both nclosemm and ncloseyy are non-blank,
                // cnextdate is on or before the server date, and ncloseyy plus 12 hours is on or
                // after it. The value is the server date quoted in dd-MMM-yy form.
                if (( !string.IsNullOrEmpty(Convert.ToString(loDtbsetup.Rows[0]["nclosemm"]).Trim()) ) && ( !string.IsNullOrEmpty(Convert.ToString(loDtbsetup.Rows[0]["ncloseyy"]).Trim()) ))
                {
                    if (Convert.ToDateTime(loDtbsetup.Rows[0]["cnextdate"]) <= Convert.ToDateTime(loDatatablenew.Rows[0]["ddate"]) && Convert.ToDateTime(loDtbsetup.Rows[0]["ncloseyy"]).AddHours(12) >= Convert.ToDateTime(loDatatablenew.Rows[0]["ddate"]))
                    {
                        lcBackdatestrnew = "'" + Convert.ToDateTime(loDatatablenew.Rows[0]["ddate"]).ToString("dd-MMM-yy") + "'";
                    }
                }

                // A non-blank firm filter is validated once and then reused for every alias. A
                // blank filter leaves all the lcFamilyfilter strings empty.
                if ( !(tcFirmFilter.Trim() == string.Empty) )
                {
                    // FirmFilterList throws ArgumentException for any entry that is not a number.
                    // The catch block turns that into a null result.
                    string lcFirmlist = FirmFilterList(tcFirmFilter);

                    lcFamilyfilter += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter1 += "   And Ph.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter2 += "   And Fb.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter10 += "   And Pae.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter4 += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter3 += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter5 += "   And Fm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter6 += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter7 += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter8 += "   And Firm.Cfirm in (" + lcFirmlist + ")";

                    // When tnLoginfirm is 1, the Pos alias is limited to the login's gcFirmnumber
                    // instead of the filter list. This happens only when a firm filter was
                    // supplied.
                    if (tnLoginfirm == 1)
                    {
                        lcFamilyfilter9 += "   And Pos.Cfirm in (" + loLdcommon.gcFirmnumber + ")";
                    }
                    else
                    {
                        lcFamilyfilter9 += "   And Pos.Cfirm in (" + lcFirmlist + ")";
                    }

                    lcFamilyfilter11 += "   And Ba.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter12 += "   And Ba.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter13 += "   And Bj.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter14 += "   And Pos.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter15 += "   And Fp.Cfirm in (" + lcFirmlist + ")";

                    lcFamilyfilter16 += "   And Firm.Cfirm in (" + lcFirmlist + ")";
                }

                string lcScheme = string.Empty;

                string lcTablesold = string.Empty;

                lcTablesold = "";

                lcTablesold += "";

                lcTablesold += "";

                string lcTables = string.Empty;

                string lcType = string.Empty;
                string lcAs = string.Empty;
                // Each amount column picks one rate: instm.Nrate if it is non-zero, else
                // Fopri.Nrate if that is non-zero, else Inst.Nclosingrate. The rate is then
                // multiplied by a holding quantity. For example, with both rates 0, a closing rate
                // of 50 and nOholding of 10, ObalAmt is 500. Clearbal is nchgamt times ndr.
                lcType = @" ,((pos.nchgamt*pos.ndr)) as clearbal, 0 oclearbal,(Decode(Nvl(instm.Nrate,0),0,Decode(Nvl(Fopri.Nrate,0),0,Inst.Nclosingrate,Fopri.Nrate)," +
                         "Decode(Nvl(instm.Nrate,0),0,Inst.Nclosingrate,instm.Nrate))*Pos.nOholding) ObalAmt,(Decode(Nvl(instm.Nrate,0),0,Decode(Nvl(Fopri.Nrate,0),0,Inst.Nclosingrate,Fopri.Nrate)," +
                         "Decode(Nvl(instm.Nrate,0),0,Inst.Nclosingrate,instm.Nrate))*Pos.Npodown) PodownAmt,(Decode(Nvl(instm.Nrate,0),0,Decode(Nvl(Fopri.Nrate,0),0,Inst.Nclosingrate,Fopri.Nrate)," +
                         "Decode(Nvl(instm.Nrate,0),0,Inst.Nclosingrate,instm.Nrate))*Pos.nSpendown) Spendamt,(Decode(Nvl(instm.Nrate,0),0,Decode(Nvl(Fopri.Nrate,0),0,Inst.Nclosingrate,Fopri.Nrate)," +
                         "Decode(Nvl(instm.Nrate,0),0,Inst.Nclosingrate,instm.Nrate))*Pos.nCshdown) Cshdown, 0 Revpren ,0 nlength ,0 nwidth ,0 nheight , inst.nlotsize ";

                lcAs = "as Spandate";

                // The statement is appended strictly in sequence. Every fragment, filter and date
                // sits at a fixed slot, so moving, adding or dropping a line shifts every later
                // part of the SQL.
                lcSql = string.Empty;
                lcSql = lcSql + "" + lcFamilyfilter14 + "  ";
                lcSql = lcSql + (!string.IsNullOrEmpty(lcScheme) ? lcScheme : "  ") + "  ";
                lcSql = lcSql + lcBranchstring + "  " + lcFamilybranch;
                // The percentages are written with ToString() under the current culture, so the
                // decimal separator follows the machine's culture settings.
                lcSql = lcSql + "" + tnProfitpercentage.ToString() + "";
                lcSql = lcSql + "" + tnlosspercentage.ToString() + "";
                // Dates use the dd-MMM-yy pattern under the current culture, so the month
                // abbreviation follows the machine's language settings.
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                // lcType and lcAs are appended in a fixed repeating sequence. Each occurrence
                // fills its own slot in the statement.
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcType + "";
                lcSql = lcSql + "" + lcAs + "";
                lcSql = lcSql + "" + lcFamilyfilter;
                // tdFopayindate is used only here, followed by a closing quote.
                lcSql = lcSql + "" + tdFopayindate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + "" + lcSuperbranch;
                lcSql += "";

                // A tnClearbalance of zero and any other value each take their own branch.
                if (tnClearbalance == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql += "";
                }

                lcSql += "";

                // A tnTransfermodeclearance of 1 selects a branch here and also appends the extra
                // fragment at the next check.
                if (tnTransfermodeclearance == 1)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql += "";
                }

                lcSql += "";

                if (tnTransfermodeclearance == 1)
                {
                    lcSql += "";
                }

                lcSql = lcSql + "  " + lcFamilyfilter2 + "  " + lcSupersubstr;
                // The financial year from gnFinancialyear is written as a plain integer.
                lcSql = lcSql + "" + loLdcommon.gnFinancialyear.ToString() + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'" + lcFamilyfilter3;
                lcSql = lcSql + "" + lcFamilyfilter4 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "";
                // lcBackdatestrnew is empty unless the close-window check passed, so the quoted
                // server date appears only in that case.
                lcSql = lcSql + "  " + lcFamilyfilter1 + lcBackdatestrnew;
                lcSql = lcSql + "" + lcSubbranchStr;

                // This fragment is added only when the ccheckmsg setting is not "1".
                if (!lbCheckbackdatenew)
                {
                    lcSql += "";
                }

                // When tnLoginfirm is 1, gcFirmnumber is inserted followed by a closing quote.
                // When it is 0, no firm number is written. The same choice repeats at several
                // later points.
                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                    lcSql += "";
                }

                // lcTables is declared empty above and is not changed before this point.
                lcSql = lcSql + "" + lcTables;
                lcSql = lcSql + "" + lcFamilyfilter4 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "  ";
                lcSql += "";
                lcSql = lcSql + "  " + lcFamilyfilter5 + "";
                lcSql = lcSql + "" + lcBranchlogin;

                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                    lcSql += "";
                }

                lcSql = lcSql + "" + lcFamilyfilter4 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";

                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                    lcSql += "";
                }

                lcSql = lcSql + "  " + lcFamilyfilter6 + "";
                lcSql = lcSql + "" + lcFamilybranch + lcBranchstring;
                lcSql = lcSql + "" + lcFamilyfilter4 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "  ";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";

                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                    lcSql += "";
                }

                lcSql = lcSql + "  " + lcFamilyfilter7 + "";
                lcSql = lcSql + "" + lcFamilybranch + lcBranchstring;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "  ";
                lcSql = lcSql + "" + lcFamilyfilter8;

                // Unlike the other login-firm checks, this branch appends its fragment before the
                // firm number.
                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql += "";
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                }

                lcSql += "";

                // The Pae alias firm filter, lcFamilyfilter10, is added only when tnLoginfirm is
                // 0. With 1 the login firm number is used instead.
                if (tnLoginfirm == 0)
                {
                    lcSql += "";
                    lcSql = lcSql + lcFamilyfilter10 + "";
                }
                else
                {
                    lcSql = lcSql + "" + loLdcommon.gcFirmnumber + "'";
                    lcSql += "";
                }

                lcSql = lcSql + "" + lcFamilyfilter9 + "  ";
                // tdSpandate is used only here, closed with a quote and followed by the Ba alias
                // firm filter.
                lcSql = lcSql + "" + tdSpandate.ToString("dd-MMM-yy") + "'" + lcFamilyfilter11;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + lcFamilyfilter12;
                lcSql = lcSql + "" + loLdcommon.gnFinancialyear.ToString() + "  ";
                lcSql = lcSql + "" + lcSupersubstr;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                lcSql = lcSql + "" + lcFamilyfilter12;
                lcSql = lcSql + "" + loLdcommon.gnFinancialyear.ToString() + "  ";
                lcSql = lcSql + "" + lcSupersubstr;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "" + lcFamilyfilter13;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + lcFamilyfilter16 + "  ";
                lcSql = lcSql + "" + lcFamilyfilter13;
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "'";
                lcSql = lcSql + "" + tdStartdate.ToString("dd-MMM-yy") + "";
                // The haircut multiplier is inserted twice. A tnHaircut of 0 writes 1, and the
                // culture-dependent decimal form applies here too.
                lcSql = lcSql + "" + loHaircutpercentage.ToString() + "";
                lcSql = lcSql + "" + loHaircutpercentage.ToString() + "";
                lcSql = lcSql + "" + lcTablesold + "  ";
                lcSql += "";

                // A tnSortorder of 4 or 5 each picks its own trailing fragment. Any other value
                // uses the third.
                if (tnSortorder == 4)
                {
                    lcSql += "";
                }
                else if (tnSortorder == 5)
                {
                    lcSql += "";
                }
                else
                {
                    lcSql += "";
                }

                // Replaces the adapter stored in loLdcommon.moDataadapter. The earlier server-date
                // adapter is overwritten.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);

                int drc = loLdcommon.moDataadapter.Fill(loDatatableodinRisk);

                // The success message starts with "Count:", not "OK", so it differs from the
                // message left by getsetupparameters.
                loLdcommon.gcErrormessage = "Count:" + loDatatableodinRisk.Rows.Count.ToString();

                return loDatatableodinRisk;
            }
            catch (Exception ex)
            {
                string lcReturn = string.Empty;

                // The stack trace carries file and line details only when " in " followed by a
                // word character appears. The text after the first ":line " is then taken, so the
                // line number comes with the rest of the trace. If ":line" is missing, IndexOf
                // gives -1 and Substring starts at index 5.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @" in \w"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @" in \w").Index > 0)
                    {
                        lcReturn = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }

                // GetCurrentMethod().Name resolves to Riskfactor here, so the message names this
                // method.
                loLdcommon.gcErrormessage = System.Environment.NewLine + "Message: " + ex.Message + System.Environment.NewLine +
                "Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error on Line : " +
                lcReturn;

                // Logs the error together with the partly or fully built lcSql, so the statement
                // that failed can be inspected afterwards.
                loLdcommon.WriteToErrorLog("DALFtOdinMarginUpload :: Riskfactor", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "001", lcSql);

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
        }

        /// <summary>
        /// Splits the filter on commas, trims each entry and checks it parses as a decimal with the
        /// invariant culture, then rejoins the trimmed entries. For example " 1, 2 ,3" returns
        /// "1,2,3". Input such as "1,,2" or "1,x" throws ArgumentException because an empty or
        /// non-numeric entry fails TryParse.
        /// </summary>
        private static string FirmFilterList(string tcFirmFilter)
        {
            string[] laFirms = tcFirmFilter.Split(',');

            for (int i = 0; i < laFirms.Length; i++)
            {
                decimal lnFirm;

                laFirms[i] = laFirms[i].Trim();

                if (!decimal.TryParse(laFirms[i], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out lnFirm))
                {
                    throw new ArgumentException("Invalid firm filter", "tcFirmFilter");
                }
            }

            return string.Join(",", laFirms);
        }
    }
}
