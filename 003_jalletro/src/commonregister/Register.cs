/*
 * Builds one Oracle query for debit-side ledger rows, runs it, and returns the rows as a
 * DataTable, or null on failure. It reads its scope (branch and sub-branch codes, firm number,
 * user id, filter flags) from the shared Ldcommon session object. getBrokzeroregister first checks
 * that the caller's connection is open and that the process is 64-bit. It then builds branch
 * filter text with bind parameters through BindText and joins it into one of two SQL shapes chosen
 * by the selection arguments. After the adapter fills the table, the method closes the shared
 * connection, recalculates Qty on qualifying rows, and reports the outcome through gcErrormessage.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace commonregister
{
    public partial class Register
    {
        /// <summary>
        /// Adds one Varchar2 parameter to the command and returns its placeholder text for pasting
        /// into SQL. The name comes from the current parameter count, so each call gets a fresh
        /// name: the first call on an empty command adds p0 and returns ":p0", and the next adds
        /// p1. The value is stored as text through Convert.ToString, which gives an empty string
        /// for a null object. The placeholder is matched by name, not by position, because the
        /// caller sets BindByName.
        /// </summary>
        private static string BindText(OracleCommand toCmd, object toValue)
        {
            // The count only grows as parameters are added, so a name is never reused within one
            // command.
            string lcName = "p" + toCmd.Parameters.Count.ToString();
            // Numbers such as a firm number are bound as strings too, so the database compares
            // them against text.
            toCmd.Parameters.Add(lcName, OracleDbType.Varchar2).Value = Convert.ToString(toValue);
            return ":" + lcName;
        }

        /// <summary>
        /// Returns the report rows, or null when the connection is closed, the process is 32-bit on
        /// a 64-bit OS, tnZeroBrokerage is outside 1 to 4, or any exception occurs.
        /// tnAngleselection equal to 1 selects the two-part UNION ALL shape. Any other value
        /// selects the wrapped, ordered shape. The two dates bound the voucher-date range of the
        /// first part of each shape. The caller must open loLdcommon.gcConn beforehand, and the
        /// method leaves it closed on every path that reaches the query.
        /// </summary>
        public DataTable getBrokzeroregister(Int32 tnAngleselection, DateTime tdStartTransactiondate, Ldcommon.ldclasslibrary loLdcommon, Int32 tnZeroBrokerage, DateTime tdEndTransactiondate)
        {
            // Filled by the adapter and returned on success. An empty table is still returned
            // rather than null when no rows match.
            DataTable loDs = new DataTable();
            // Declared outside the try so the catch block can log whatever SQL text had been built
            // before the failure. It can be empty if the failure came early.
            string lcSqlcmd = string.Empty;
            string lcBusisegment;

            try
            {
                // The method never opens the connection itself. A closed or broken connection ends
                // it at once, with code -001 in the message.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "-001-Connection could not be established.";
                    return null;
                }
                // On a 64-bit OS a 32-bit process is refused before any SQL is built, and the
                // connection is closed. On a 32-bit OS this check is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "LordebexFx.exe is running as a 32-bit process. To avoid performance issue, Contact helpdesk.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Only values 1 to 4 build and run a query. Any other value jumps past this block
                // to the "Report not Available" path.
                switch (tnZeroBrokerage)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // One counter is shared by the two filter-building loops and by the row
                        // loop that runs after the fill.
                        Int32 i;
                        // A single command gathers every bind parameter: those in the filter
                        // fragments and those in the main SQL. Because BindByName is set, one
                        // placeholder can appear in more than one fragment, and parameter order
                        // need not follow text order.
                        OracleCommand loCmd = new OracleCommand();
                        loCmd.BindByName = true;
                        // Filter fragments spliced into the Firm.Firmnumber IN list later. They
                        // stay empty unless the branch id starts with "0" and is not "000000".
                        string lcSubbranchcode = "";
                        string lcSubbranchho = "";
                        string lcStrtercloginsubbranchcode = "";
                        // Substring(0, 1) needs a non-empty gcBranchid. An empty id throws here,
                        // and the catch block turns that into a null return.
                        if (loLdcommon.gcBranchid.Substring(0, 1) == "0")
                        {
                            if (loLdcommon.gcBranchid != "000000")
                            {
                                // gnSubho equal to 1 builds list-based fragments from the
                                // sub-branch arrays. Any other value falls to the single
                                // branch-code equality near the end of this block.
                                if (loLdcommon.gnSubho == 1)
                                {
                                    // With more than 75 head-office entries, and not an individual
                                    // login, the per-entry subquery is skipped. It is replaced by
                                    // a fixed list: the hosubbranch2 column, the bound firm
                                    // number, the bound user id and two literal zeros. Both
                                    // fragments reuse the same two placeholders.
                                    if (loLdcommon.gaSubbranchho.Length > 75 && loLdcommon.gnIndividuallogin != 1)
                                    {
                                        string lcFirmBind = BindText(loCmd, loLdcommon.gcFirmnumber.ToString());
                                        string lcUserBind = BindText(loCmd, loLdcommon.gcUserid.ToString());
                                        lcSubbranchcode = " Firmname in (hosubbranch2," + lcFirmBind + "," + lcUserBind + "," + "0,0)";
                                        lcStrtercloginsubbranchcode = " Firmname in (hosubbranch2," + lcFirmBind + "," + lcUserBind + "," + "0,0)";
                                    }
                                    else
                                    {
                                        // Otherwise both fragments become a subquery over
                                        // hosublink with one OR term per entry. lcSubbranchcode
                                        // tests Code, and the other fragment tests Hosubbranch2,
                                        // against the same bound value.
                                        lcSubbranchcode = " Select hosubbranch2 from hosublink  Where ";
                                        lcStrtercloginsubbranchcode = " Select hosubbranch2 from hosublink  Where ";

                                        // Trace with gaSubbranchho = {"A","B",""}. At i=0 the code
                                        // appends " Code=:p0 or ". At i=1 it appends " Code=:p1",
                                        // sees the blank next entry, appends ")" and breaks. The
                                        // blank entry is never bound. If the array has no blank
                                        // entry, the loop ends after the last element with no ")"
                                        // appended.
                                        for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                                        {
                                            string lcHoBind = BindText(loCmd, loLdcommon.gaSubbranchho[i]);
                                            lcSubbranchcode = lcSubbranchcode + " Code=" + lcHoBind;
                                            lcStrtercloginsubbranchcode = lcStrtercloginsubbranchcode + " Hosubbranch2 =" + lcHoBind;

                                            // The last element has no next entry, so it gets
                                            // neither " or " nor ")". Only a blank following entry
                                            // ends the list early.
                                            if ((i + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                            {
                                                if (loLdcommon.gaSubbranchho[i + 1].Trim() != String.Empty)
                                                {
                                                    lcSubbranchcode = lcSubbranchcode + " or ";
                                                    lcStrtercloginsubbranchcode = lcStrtercloginsubbranchcode + " or ";
                                                }
                                                else
                                                {
                                                    lcSubbranchcode = lcSubbranchcode + ")";
                                                    lcStrtercloginsubbranchcode = lcStrtercloginsubbranchcode + ")";
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                    // Runs when any of the eight filter flags is 1, whatever
                                    // gnSubho path built the first fragment. It produces a second
                                    // hosublink subquery over gaSubbranchcode, which is appended
                                    // directly after lcSubbranchcode (or the other fragment)
                                    // inside the IN list.
                                    if ((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1))
                                    {
                                        lcSubbranchho = lcSubbranchho + " Select hosubbranch2 from hosublink  Where ";
                                        // The column tested is picked by the first flag set, in
                                        // this order: family, sub-family, dealer, current dealer,
                                        // cross dealer, team leader, introducer. The final else is
                                        // reached only when the relationship flag alone is set,
                                        // because the enclosing test needs at least one flag.
                                        for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                        {
                                            // Each array entry is bound once, even when the chosen
                                            // condition below uses it twice.
                                            string lcCodeBind = BindText(loCmd, loLdcommon.gaSubbranchcode[i]);
                                            if (loLdcommon.gnFamilyfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch1=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnSubFamilyfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch2=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnDealerfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Code=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnCurDealerfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch3=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnCrossdealerfilter == 1)
                                            {
                                                // The cross-dealer condition matches the entry
                                                // against either Code or ToSubBranch, using the same
                                                // placeholder both times.
                                                lcSubbranchho = lcSubbranchho + " Code=" + lcCodeBind + " Or ToSubBranch=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnTeamleaderfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch5=" + lcCodeBind;

                                            }
                                            else if (loLdcommon.gnIntroducerfilter == 1)
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch4=" + lcCodeBind;

                                            }
                                            else
                                            {
                                                lcSubbranchho = lcSubbranchho + " Hosubbranch6=" + lcCodeBind;

                                            }


                                            // Same stop rule as the head-office loop. The next
                                            // non-blank entry adds " or ", a blank one adds ")"
                                            // and stops, and the last element adds neither.
                                            if ((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                            {
                                                if (loLdcommon.gaSubbranchcode[i + 1].Trim() != String.Empty)
                                                {
                                                    lcSubbranchho = lcSubbranchho + " or ";
                                                }
                                                else
                                                {
                                                    lcSubbranchho = lcSubbranchho + ")";
                                                    break;
                                                }


                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // When gnSubho is not 1, both fragments test Firmname against
                                    // the bound gcBranchcode. This is the first bind on the
                                    // command, so it is named p0.
                                    string lcBranchBind = BindText(loCmd, loLdcommon.gcBranchcode);
                                    lcSubbranchcode = " Firmname = " + lcBranchBind;
                                    lcStrtercloginsubbranchcode = " Firmname = " + lcBranchBind;
                                }
                            }
                        }

                        // Starts the SQL from empty. The fragments above are kept in their own
                        // variables and only spliced in below.
                        lcSqlcmd = string.Empty;

                        // Angle selection 1 gives a first part tagged Calculationtype 1 and
                        // Anglegrpselection 1, plus a UNION ALL part tagged Calculationtype 3.
                        // Only rows tagged 1 are recalculated after the fill.
                        if (tnAngleselection == 1)
                        {
                            lcSqlcmd = lcSqlcmd + "Select ";
                            // Firm.Shortname is selected twice, as CusBranch and as SubFamilyName,
                            // so both columns carry the same value.
                            lcSqlcmd = lcSqlcmd + "Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                            lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship, ";
                            lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State, Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes  Isindescription, ";
                            // Balmarketvalue fills both Buysalemarketvalue and Holdingmarketvalue,
                            // so the two columns are equal in every row this query returns.
                            lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue, Clicont.Balmarketvalue Holdingmarketvalue, ";
                            // Qty, Tradeqty, Averageprice and Mrate leave the database as literal
                            // zeros in every part of both shapes. Any non-zero Qty comes only from
                            // the recalculation loop.
                            lcSqlcmd = lcSqlcmd + "0 Qty,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice, ";
                            lcSqlcmd = lcSqlcmd + "1 Calculationtype,1 Anglegrpselection,0 Mrate,0 Children,case When ";
                            // A zero Denominativeval is returned as 1 and any other value passes
                            // through, for example 0 becomes 1 and 5 stays 5. This keeps later
                            // divisions by it from dividing by zero on that factor.
                            lcSqlcmd = lcSqlcmd + "Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                            lcSqlcmd = lcSqlcmd + "From ";
                            // Old-style comma joins are mixed with ANSI joins here. The
                            // comma-listed tables are linked only through the WHERE conditions
                            // that follow.
                            lcSqlcmd = lcSqlcmd + "Drparamsetup drparamsetup,Clicont clicont,Curbask curbask ,Clidtl clidtl,Drparamsetupmain drparamsetupmain,((Sborser Sborser INNER JOIN Clibasic Clibasic";
                            lcSqlcmd = lcSqlcmd + " ON Sborser.Scripcd=Clibasic.Clibasiccd) LEFT JOIN Firmconadd Firmconadd ON Sborser.Scripcd = Firmconadd.Firmnumber) Left JOIN ";
                            lcSqlcmd = lcSqlcmd + "(Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON ";
                            lcSqlcmd = lcSqlcmd + "Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode) ON Clibasic.Bltcode = PLEFT.CA and Clibasic.Acno=Curbask.Cacode ";
                            lcSqlcmd = lcSqlcmd + "LEFT JOIN Firmnamid Firm On Sborser.Scripcd=Firm.Firmnumber LEFT JOIN Firmnamid Br ";
                            lcSqlcmd = lcSqlcmd + "ON Br.Firmnumber=Sborser.Sborcod LEFT JOIN Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repb,hosublink ";
                            // Keeps authorised, undeleted parameter rows with brparid 0, and only
                            // ledger rows whose drcr is 'Dr'.
                            lcSqlcmd = lcSqlcmd + "Where drparamsetup.authorise='1' and drparamsetup.deleted<> '*' and clicont.drcr='Dr'";
                            // Links client basics to client detail by account and bltcode, and
                            // detail to parameter setup by type and debit/credit indicator.
                            lcSqlcmd = lcSqlcmd + " and drparamsetup.brparid=0 and drparamsetup.Deleted='' " + " and (Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval)";
                            lcSqlcmd = lcSqlcmd + " and drparamsetup.brparid=Drparamsetupmain.Drparid and drparamsetupmain.type='CB'";
                            // Joins ledger rows to their client through Clicd.
                            lcSqlcmd = lcSqlcmd + " and Clibasic.Clibasiccd=Clicont.Clicd "; 
                            // For debit rows this condition is true only when Balcashareg is 0. A
                            // non-zero balance makes the first test 1 = 2 and the second test 'Dr'
                            // <> 'Dr'. Rows that are not debit rows pass through the else branch.
                            lcSqlcmd = lcSqlcmd + " and case when clicont.drcr='Dr'  Then 1 = case when clicont.Balcashareg=0 then 1 else 2 end And  'Dr'<> Case When clicont.drcr = 'Dr' and Clicont.Balcashareg <> 0 Then 'Dr' Else '' End ";  
                            // Closes the CASE. The else branch keeps the predicate true for any
                            // row whose drcr is not 'Dr'.
                            lcSqlcmd = lcSqlcmd + " else 1 = 1 end ";
                            // Matches the service row to the client by both branch code and
                            // division id.
                            lcSqlcmd = lcSqlcmd + "and Sborser.Branchcd = clibasic.Branchcd And Sborser.Div_Id = clibasic.Div_Id ";
                            // Keeps only the curbask row whose effectiveto holds the fixed
                            // literal, so older entries for the same account are left out.
                            lcSqlcmd = lcSqlcmd + " and (Curbask.Acno = Clidtl.Drclicd) and curbask.effectiveto='31/dec/2099' ";
                            // These conditions tie detail and parameter rows to the same BOID,
                            // company and product as the main parameter row.
                            lcSqlcmd = lcSqlcmd + "and Branchhoadd.BOID=drparamsetupmain.BOID and branchhoadd.company_slno = drparamsetupmain.company_slno ";
                            lcSqlcmd = lcSqlcmd + "and clidtl.company_slno = drparamsetupmain.company_slno ";
                            lcSqlcmd = lcSqlcmd + "and drparamsetup.boid = drparamsetupmain.boid and drparamsetup.company_slno = drparamsetupmain.company_slno ";
                            lcSqlcmd = lcSqlcmd + "and drparamsetup.product_code = drparamsetupmain.product_code ";
                            // With security enabled, only parameter rows entered under this firm
                            // and user are kept. Two new parameters are bound here, after any
                            // filter binds, so they get the next free names.
                            if (loLdcommon.glEnablesecurity)
                            {
                                lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id ";
                                lcSqlcmd = lcSqlcmd + "and drparamsetupmain.Firmname = " + BindText(loCmd, loLdcommon.gcFirmnumber);
                                lcSqlcmd = lcSqlcmd + " and drparamsetupmain.ent_by = " + BindText(loCmd, loLdcommon.gcUserid);
                                lcSqlcmd = lcSqlcmd + " ";
                            }
                            // The firm number is bound again under a new name even when the same
                            // value was bound above. Each BindText call adds a parameter.
                            lcSqlcmd = lcSqlcmd + "and clidtl.Firmname = " + BindText(loCmd, loLdcommon.gcFirmnumber);
                            // The IN list receives the branch fragment and the sub-branch fragment
                            // exactly as built, with no separator between them. When both are
                            // empty, nothing is placed between the parentheses.
                            lcSqlcmd = lcSqlcmd + " And Firm.Firmnumber in (" + lcSubbranchcode + lcSubbranchho;
                            // The dates go in as quoted text, not binds, in day/abbreviated
                            // month/four-digit year form. DateTime.ToString uses the current
                            // culture's month abbreviations, so the database must accept that
                            // spelling. Both ends are inclusive under BETWEEN.
                            lcSqlcmd = lcSqlcmd + ") And Clicont.Vchdate Between " + "'" + tdStartTransactiondate.ToString("dd/MMM/yyyy") + "'";
                            lcSqlcmd = lcSqlcmd + " and " + "'" + tdEndTransactiondate.ToString("dd/MMM/yyyy") + "'";
                            // Restricts the first part to ledger rows with ATOCD 'C'.
                            lcSqlcmd = lcSqlcmd + " and Clicont.ATOCD='C'";
                            // The business segment is a fixed literal written straight into the
                            // SQL.
                            lcBusisegment = "BSE";
                            lcSqlcmd = lcSqlcmd + " and Branchhoadd.BUSISEGMENT='" + lcBusisegment + "'";

                            // UNION ALL aligns columns by position, so this part must list the
                            // same columns in the same order as the first part. Duplicate rows
                            // across the two parts are kept. This part has no voucher-date range,
                            // no clidtl firm bind and no Firm.Firmnumber IN filter.
                            lcSqlcmd = lcSqlcmd + " Union All ";
                            lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                            lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                            lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";

                            // Chooses the FROM/WHERE text of the union part. Case 1 links curbask
                            // to the ledger through C_Ac_code. Cases 2, 3 and 4 instead link
                            // Clibasic.Acno to C_Ac_Code, and in this shape those three build the
                            // same text apart from spacing.
                            switch (tnZeroBrokerage)
                            {
                                case 1:
                                    // Same value columns as the first part, but the rows are
                                    // tagged Calculationtype 3 with Anglegrpselection taken from
                                    // Title1id, so the recalculation loop leaves them untouched.
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";

                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain drparamsetupmain,Sborser LEFT JOIN Firmconadd Firmconadd ON ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Scripcd = Firmconadd.Firmnumber,Curbask PLEFT left JOIN (Relamaster relamaster right JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    // Besides skipping rows marked '*' as deleted, this keeps only
                                    // clients whose own code equals their firm number.
                                    lcSqlcmd = lcSqlcmd + "Sborser.Deleted<>'*' and Clibasic.Deleted<>'*' and Clibasic.Clibasiccd=Clibasic.Firmnumber and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetup.Brparid=0 and drparamsetup.Deleted='' and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' and Curbask.Acno=Clicont.C_Ac_code ";
                                    // The same zero-balance debit test as the first part, wrapped
                                    // in parentheses so its CASE cannot bind to the surrounding
                                    // ANDs.
                                    lcSqlcmd = lcSqlcmd + "and curbask.effectiveto='31/dec/2099' and (case when clicont.drcr='Dr'  Then 1 = case when clicont.Balcashareg=0 then 1 else 2 end And  'Dr'<> Case When clicont.drcr = 'Dr' and Clicont.Balcashareg <> 0 Then 'Dr' Else '' End else 1 = 1 end) ";
                                    lcSqlcmd = lcSqlcmd + "and Clicont.Clicd = Clibasic.Clibasiccd and Clibasic.Clibasiccd = Firm.Firmnumber and Branchhoadd.BOID=drparamsetupmain.BOID and branchhoadd.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and clidtl.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.boid = drparamsetupmain.boid and drparamsetup.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.product_code = drparamsetupmain.product_code ";
                                    // Security in the union part only requires entry id and
                                    // entered-by to agree between the two parameter tables. No
                                    // session value is bound here.
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        // Unlike the first part, this does not restrict rows to
                                        // the current firm or user.
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 2:
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";

                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain drparamsetupmain,Sborser LEFT JOIN Firmconadd Firmconadd ON ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Scripcd = Firmconadd.Firmnumber,Curbask PLEFT left JOIN (Relamaster relamaster right JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    // Cases 2 to 4 link the client to the ledger's C_Ac_Code
                                    // account, where case 1 matches curbask against it instead.
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Deleted<>'*' and Clibasic.Deleted<>'*' and Clibasic.Clibasiccd=Clibasic.Firmnumber and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetup.Brparid=0 and drparamsetup.Deleted='' and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' ";
                                    lcSqlcmd = lcSqlcmd + "and curbask.effectiveto='31/dec/2099' and (case when clicont.drcr='Dr'  Then 1 = case when clicont.Balcashareg=0 then 1 else 2 end And  'Dr'<> Case When clicont.drcr = 'Dr' and Clicont.Balcashareg <> 0 Then 'Dr' Else '' End else 1 = 1 end) ";
                                    lcSqlcmd = lcSqlcmd + "and Clicont.Clicd = Clibasic.Clibasiccd and Clibasic.Clibasiccd = Firm.Firmnumber and Branchhoadd.BOID=drparamsetupmain.BOID and branchhoadd.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and clidtl.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.boid = drparamsetupmain.boid and drparamsetup.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.product_code = drparamsetupmain.product_code ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 3:
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";

                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain drparamsetupmain,Sborser LEFT JOIN Firmconadd Firmconadd ON ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Scripcd = Firmconadd.Firmnumber,Curbask PLEFT left JOIN (Relamaster relamaster right JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd  And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Deleted<>'*' and Clibasic.Deleted<>'*' and Clibasic.Clibasiccd=Clibasic.Firmnumber and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetup.Brparid=0 and drparamsetup.Deleted='' and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' ";
                                    lcSqlcmd = lcSqlcmd + "and curbask.effectiveto='31/dec/2099' and (case when clicont.drcr='Dr'  Then 1 = case when clicont.Balcashareg=0 then 1 else 2 end And  'Dr'<> Case When clicont.drcr = 'Dr' and Clicont.Balcashareg <> 0 Then 'Dr' Else '' End else 1 = 1 end) ";
                                    lcSqlcmd = lcSqlcmd + "and Clicont.Clicd = Clibasic.Clibasiccd and Clibasic.Clibasiccd = Firm.Firmnumber and Branchhoadd.BOID=drparamsetupmain.BOID and branchhoadd.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and clidtl.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.boid = drparamsetupmain.boid and drparamsetup.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.product_code = drparamsetupmain.product_code ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 4:
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";

                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain drparamsetupmain,Sborser LEFT JOIN Firmconadd Firmconadd ON ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Scripcd = Firmconadd.Firmnumber,Curbask PLEFT left JOIN (Relamaster relamaster right JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id  Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Deleted<>'*' and Clibasic.Deleted<>'*' and Clibasic.Clibasiccd=Clibasic.Firmnumber and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetup.Brparid=0 and drparamsetup.Deleted='' and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' ";
                                    lcSqlcmd = lcSqlcmd + "and curbask.effectiveto='31/dec/2099' and (case when clicont.drcr='Dr'  Then 1 = case when clicont.Balcashareg=0 then 1 else 2 end And  'Dr'<> Case When clicont.drcr = 'Dr' and Clicont.Balcashareg <> 0 Then 'Dr' Else '' End else 1 = 1 end) ";
                                    lcSqlcmd = lcSqlcmd + "and Clicont.Clicd = Clibasic.Clibasiccd and Clibasic.Clibasiccd = Firm.Firmnumber and Branchhoadd.BOID=drparamsetupmain.BOID and branchhoadd.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and clidtl.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.boid = drparamsetupmain.boid and drparamsetup.company_slno = drparamsetupmain.company_slno ";
                                    lcSqlcmd = lcSqlcmd + "and drparamsetup.product_code = drparamsetupmain.product_code ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The other shape wraps the whole union in an outer SELECT so the
                            // final ORDER BY can sort the combined rows by their output aliases.
                            lcSqlcmd = lcSqlcmd + "Select * From (";
                            lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                            lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                            lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";
                            lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";
                            lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                            // Rows in this first part are tagged Calculationtype 2, which the
                            // recalculation loop does not touch.
                            lcSqlcmd = lcSqlcmd + "2 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                            lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                            lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,Drparamsetupmain drparamsetupmain,";
                            lcSqlcmd = lcSqlcmd + "Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                            lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                            lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                            lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                            lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                            lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                            // This first part has no deleted, effectiveto, zero-balance or segment
                            // filters, unlike the first part of the angle-1 shape.
                            lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' and Clicont.Clicd = Clibasic.Clibasiccd ";
                            // Same security binds as the angle-1 shape. Each call adds new
                            // parameter names after those already used by the filter fragments.
                            if (loLdcommon.glEnablesecurity)
                            {
                                lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id ";
                                lcSqlcmd = lcSqlcmd + "and drparamsetupmain.Firmname = " + BindText(loCmd, loLdcommon.gcFirmnumber);
                                lcSqlcmd = lcSqlcmd + " and drparamsetupmain.ent_by = " + BindText(loCmd, loLdcommon.gcUserid);
                                lcSqlcmd = lcSqlcmd + " ";
                            }
                            lcSqlcmd = lcSqlcmd + "and clidtl.Firmname = " + BindText(loCmd, loLdcommon.gcFirmnumber);
                            // This shape uses the Hosubbranch2-based fragment rather than the
                            // Code-based one, followed by the same sub-branch fragment.
                            lcSqlcmd = lcSqlcmd + " And Firm.Firmnumber in (" + lcStrtercloginsubbranchcode + lcSubbranchho;
                            lcSqlcmd = lcSqlcmd + ") And Clicont.Vchdate Between " + "'" + tdStartTransactiondate.ToString("dd/MMM/yyyy") + "'";
                            lcSqlcmd = lcSqlcmd + " and " + "'" + tdEndTransactiondate.ToString("dd/MMM/yyyy") + "'";

                            // Picks the union part. Case 1 links curbask to the ledger through
                            // C_Ac_code. Case 2 links the client to C_Ac_Code. Case 3 does the
                            // same and also drops deleted service rows. Case 4 does the same and
                            // also drops deleted client rows. None of these parts carries a date
                            // range or firm filter.
                            switch (tnZeroBrokerage)
                            {
                                case 1:
                                    lcSqlcmd = lcSqlcmd + " Union All ";
                                    lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                                    lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";
                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,Drparamsetupmain drparamsetupmain,";
                                    lcSqlcmd = lcSqlcmd + "Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    // Case 1 differs from the others only in matching curbask,
                                    // rather than the client, to the ledger account code.
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' and Curbask.Acno=Clicont.C_Ac_code ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 2:
                                    lcSqlcmd = lcSqlcmd + " Union All ";
                                    lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                                    lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";
                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,Drparamsetupmain drparamsetupmain,";
                                    lcSqlcmd = lcSqlcmd + "Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 3:
                                    lcSqlcmd = lcSqlcmd + " Union All ";
                                    lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                                    lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";
                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,Drparamsetupmain drparamsetupmain,";
                                    lcSqlcmd = lcSqlcmd + "Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd  And Clibasic.Div_Id = Sborser.Div_Id Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    // The extra Sborser.Deleted test makes case 3 narrower than
                                    // case 2.
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' and Sborser.Deleted<>'*' ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                                case 4:
                                    lcSqlcmd = lcSqlcmd + " Union All ";
                                    lcSqlcmd = lcSqlcmd + "Select Firm.Firmnumber Firmnumber,Firm.Shortname CusBranch,Firm.Firmname FamilyName,Firm.Shortname SubFamilyName,Br.Shortname Dealer,";
                                    lcSqlcmd = lcSqlcmd + "Br1.Shortname Introduceby,Relacod.Code RelationshipCode,Relamaster.Name Relationship,";
                                    lcSqlcmd = lcSqlcmd + "Sborser.Stateperadd State,Clicont.Balcashareg Cashreg,Curbask.Proshares Isin,Curbask.Curdes Isindescription,";
                                    lcSqlcmd = lcSqlcmd + "Clicont.Balmarketvalue Buysalemarketvalue,Clicont.Balmarketvalue Holdingmarketvalue,";
                                    lcSqlcmd = lcSqlcmd + "0 Qty ,0 Unsettlementqty,0 Prevorderqty,0 Tradeqty,0 Averageprice,";
                                    lcSqlcmd = lcSqlcmd + "3 Calculationtype ,Drparamsetupmain.Title1id Anglegrpselection,0 Mrate,0 Children,";
                                    lcSqlcmd = lcSqlcmd + "case When Clidtl.Denominativeval=0 Then 1 else Clidtl.Denominativeval End  Denominativeval ";
                                    lcSqlcmd = lcSqlcmd + "from Clicont Clicont,Curbask curbask,Clidtl clidtl,Drparamsetup drparamsetup,Drparamsetupmain drparamsetupmain,";
                                    lcSqlcmd = lcSqlcmd + "Curbask PLEFT left JOIN (Relamaster relamaster right JOIN Relacod Relacod ON Relamaster.Relacode = Relacod.Code) ON PLEFT.Relacod = RELMaster.Relacode, ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic Clibasic LEFT JOIN Firmnamid Firm On Clibasic.Firmnumber=Firm.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Sborser ON Clibasic.Branchcd=Sborser.Branchcd And Clibasic.Div_Id = Sborser.Div_Id  Left JOIN Firmnamid Br On Sborser.Sborcod=Br.Firmnumber LEFT JOIN ";
                                    lcSqlcmd = lcSqlcmd + "Firmnamid Br1 ON Br1.Firmnumber=Sborser.Repbil where Clibasic.bltcode = PLEFT.CA and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno = Clicont.C_Ac_Code and ";
                                    lcSqlcmd = lcSqlcmd + "Clibasic.Acno=Curbask.Cacode and Clibasic.Acno=Clidtl.Drclicd and Clibasic.Bltcode=Clidtl.Bltcode and ";
                                    lcSqlcmd = lcSqlcmd + "Drparamsetup.Type=Clidtl.Type and Drparamsetup.Drcrind=Clidtl.Drcrindval and Drparamsetup.BRparid=Drparamsetupmain.drparid and ";
                                    // The extra Clibasic.Deleted test makes case 4 narrower than
                                    // case 2.
                                    lcSqlcmd = lcSqlcmd + "Drparamsetupmain.Type='CB' and Drparamsetupmain.Authorise='1' and Clicont.Drcr='Dr' and Clibasic.Deleted<>'*' ";
                                    if (loLdcommon.glEnablesecurity)
                                    {
                                        lcSqlcmd = lcSqlcmd + "and drparamsetup.ent_id = drparamsetupmain.ent_id and drparamsetup.ent_by = drparamsetupmain.ent_by ";
                                    }
                                    break;
                            }
                            // Closes the wrapper and sorts by firm number, then by ISIN, across
                            // both union parts.
                            lcSqlcmd = lcSqlcmd + ") Order by Firmnumber,Isin";
                        }
                        // The adapter is stored on the shared object, replacing any earlier one,
                        // and reads through the shared connection. Fill leaves an already open
                        // connection open, so the method closes it next. The caller must reopen it
                        // before calling again.
                        loCmd.Connection = loLdcommon.gcConn;
                        loCmd.CommandText = lcSqlcmd;
                        loLdcommon.moDataadapter = new OracleDataAdapter(loCmd);
                        loLdcommon.moDataadapter.Fill(loDs);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        // Walks rows from the last index down to zero, changing values only. For
                        // an empty table the start index is -1 and the loop does not run.
                        for (i = loDs.Rows.Count - 1; i >= 0; i += -1)
                        {
                            // Compares as trimmed text, so a numeric 1 from the database matches
                            // "1". Rows tagged 2 or 3 keep the values the query returned.
                            if (Convert.ToString(loDs.Rows[i]["Calculationtype"]).Trim() == "1")
                            {
                                string lcTaskname;
                                lcTaskname = Convert.ToString(loDs.Rows[i]["Anglegrpselection"]).Trim();
                                // Dispatches on the Anglegrpselection text. Rows from the first
                                // part of the angle-1 shape carry the literal 1 and take the first
                                // case. Values not listed leave Qty unchanged.
                                switch (lcTaskname)
                                {
                                    case "1":
                                    case "2":
                                    case "3":
                                    case "4":
                                    case "5":
                                    case "6":
                                    case "7":
                                        double lnQty;
                                        string lcIsin;
                                        string lcBranch;
                                        double lnMrate;
                                        double lnUnitqty;
                                        // Qty and Mrate are read as doubles. With the query as
                                        // built they are both zero for these rows.
                                        lnQty = Convert.ToDouble(loDs.Rows[i]["Qty"]);
                                        lcIsin = Convert.ToString(loDs.Rows[i]["Isin"]).Trim();
                                        lcBranch = Convert.ToString(loDs.Rows[i]["Firmnumber"]).Trim();
                                        lnMrate = Convert.ToDouble(loDs.Rows[i]["Mrate"]);
                                        // The session object's conversion takes quantity, ISIN,
                                        // firm number, rate and the selection text, and its return
                                        // value replaces Qty in the row.
                                        lnUnitqty = loLdcommon.Qtytounitconversion(lnQty, lcIsin, lcBranch, lnMrate, Convert.ToString(loDs.Rows[i]["Anglegrpselection"]));
                                        loDs.Rows[i]["Qty"] = lnUnitqty;
                                        break;
                                    case "11":
                                    case "12":
                                        // Trace with Qty 10, Cashreg 2, Averageprice 5, Tradeqty
                                        // 4, Denominativeval 1 and Holdingmarketvalue 50. First
                                        // 10*2=20, then 20*5=100, then 4*1=4, and finally
                                        // 100/(4*50)=0.5 is written to Qty. Double division by
                                        // zero yields infinity or NaN rather than throwing.
                                        double lnMloop1 = Convert.ToDouble(loDs.Rows[i]["Qty"]) * Convert.ToDouble(loDs.Rows[i]["Cashreg"]);
                                        double lnAvg = lnMloop1 * Convert.ToDouble(loDs.Rows[i]["Averageprice"]);
                                        double lnPrice = Convert.ToDouble(loDs.Rows[i]["Tradeqty"]) * Convert.ToDouble(loDs.Rows[i]["Denominativeval"]);
                                        double lnResult = lnAvg / (lnPrice * Convert.ToDouble(loDs.Rows[i]["Holdingmarketvalue"]));
                                        loDs.Rows[i]["Qty"] = lnResult;
                                        break;
                                    case "8":
                                    case "9":
                                    case "10":
                                    case "13":
                                        // Trace with Qty 10, Cashreg 2, Tradeqty 4 and
                                        // Denominativeval 5. The value is 10*2=20, the divisor is
                                        // 4*5=20, and Qty becomes 1. A zero divisor gives infinity
                                        // or NaN, not an exception.
                                        double lnValue = Convert.ToDouble(loDs.Rows[i]["Qty"]) * Convert.ToDouble(loDs.Rows[i]["Cashreg"]);
                                        double lnRatio = lnValue / (Convert.ToDouble(loDs.Rows[i]["Tradeqty"]) * Convert.ToDouble(loDs.Rows[i]["Denominativeval"]));
                                        loDs.Rows[i]["Qty"] = lnRatio;
                                        break;
                                }
                            }
                        }
                        
                        // On success the message field carries the row count, for example "Record
                        // Count : 0" when nothing matched, alongside a non-null table.
                        loLdcommon.gcErrormessage = "Record Count : " + loDs.Rows.Count.ToString();
                        return loDs;
                }
                // Reached only when tnZeroBrokerage is outside 1 to 4, because every path through
                // the case block above returns.
                loLdcommon.gcErrormessage = " Report not Available";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            catch (System.Exception excep)
            {
                // Keeps the stack-trace text starting six characters after the first "line" match.
                // A match at index 0 is ignored, and the trace stays empty when there is no match.
                string trace = String.Empty;
                if (Regex.IsMatch(excep.StackTrace, "line"))
                {
                    if (Regex.Match(excep.StackTrace, "line").Index > 0)
                    {
                        trace = excep.StackTrace.Substring(Regex.Match(excep.StackTrace, "line").Index + 6);
                    }
                }
                // The message carries code -401, the exception text, a line break, this method's
                // name taken by reflection, and the trace tail.
                loLdcommon.gcErrormessage = "-401- " + "," + excep.Message + Environment.NewLine + "Error on " + MethodBase.GetCurrentMethod().Name + "() Method. " + trace;

                // Closes the connection on failure as well, so the caller finds it in the same
                // state as after a successful run.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs under code 433 with the stack trace, the message, the firm number, the user
                // id joined directly to the login IP, and the SQL text as far as it had been
                // built.
                loLdcommon.WriteToErrorLog("433", excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlcmd);
                // Null signals failure. The caller reads the reason from gcErrormessage.
                return null;
            }
        }
    }
}
