/*
 * Builds position export files for one product and transaction date from an Oracle query, and
 * returns the paths of the files written together with the queried rows. Ftmtfposition checks the
 * caller's connection and process bitness, picks an output folder, builds WHERE fragments from the
 * session's branch and filter settings, and runs one SQL statement into a DataTable. It then walks
 * the rows twice. The first pass writes one CSV per run of equal Branchcode values; the second
 * writes a buyer and a seller text file per branch, plus one backup pair when tnIpaddress is 1.
 * Each finished file is reported through setUserImportFilesstat and its path is added to a
 * file-list table. The connection held by loLdcommon is closed before any return that finds it
 * open.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Microsoft.VisualBasic;

namespace Veldevio
{
  public  partial class clientdetail
    {
        /// <summary>
        /// Returns a DataSet whose first table lists every file path created and whose second holds
        /// the queried position rows. On any failure it returns null and leaves the reason in
        /// loLdcommon.gcErrormessage. The caller must hand over an open gcConn, and the method
        /// closes it before returning whenever it is open, so a later call needs it reopened.
        /// tcVersioncontrol decides whether buyer and seller lines are written, and tnIpaddress
        /// adds the backup pair.
        /// </summary>
        public DataSet Ftmtfposition(int tnOptionselected, string tcFilepath, string tcFilename, Ldcommon.ldclasslibrary loLdcommon,
            int tnProductcode, DateTime tdTransactiondate, string tcVersioncontrol, string tcBackend, Ldcommon.ldclasslibrary loAldeRia,
            int tnIgnoreprovider, DateTime tdMarketdate, int tnIpaddress, int tnVarmargin, int tnHasindicator, string tcExchangecode, string tcBooktypecode,
            string tcExchangeoperation,int tnDealermaster,int tnDealerfrontcode)
        {
            // Fails fast without touching the file system when the connection is not open; this is
            // the one failure path that leaves the connection state as it was.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database connection state is closed."; //LD0001
                return null;
            }

            // A 32-bit process on a 64-bit operating system is rejected; a 64-bit process, or any
            // process on a 32-bit operating system, passes this check. The connection is closed
            // before the null return, as on every later failure path.
            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loLdcommon.gcErrormessage = "Unable to make secure connection as system is unable to support SFTP security standards. Please ensure to install 64-bit operating system which meet required SFTP supporting standards to make secure connection."; //LD0205
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }
                return null;
            }

            // The four writers are declared outside the try so that the catch block can close
            // whichever of them were opened before an exception.
            StreamWriter myOriginalwriter = null;
            StreamWriter myWriteBuyer = null;
            StreamWriter myWriteSeller = null;
            StreamWriter myBackupwriter = null;
            // myFilenameo receives one row per file path created; myDatatable holds the query
            // result and is returned as the second table.
            DataSet loPrimarydataset = new DataSet();
            DataTable myDatatable = new DataTable();
            DataTable myFilenameo = new DataTable();
            string lsSQl = string.Empty;
            string lsFilepath = "";
            string lsBranchcode = "";
            string lsTeamleadercode = "";
            int loI;
            string lsOriginalFilename;
            DataRow myNDataRow;
            int liTotalrecord = 0;
            int liNoofrecord;
            int liSeptotalrecord;

            double lnMarkprice = 0;
            double lnOriginalMarkprice = 0;
            string lsOriginalFilename1;
            string lsOriginalFilename2;

            // Separate counters per output file. Buyer and seller counts restart for each branch,
            // while the backup counts run across all branches because each backup file is a single
            // file for the whole run.
            long liNoofrecordbuyer = 0;
            long liNoofrecordseller = 0;
            long liNoofrecordbuyerbackup = 0;
            long liNoofrecordsellerbackup = 0;

            string lsOriginalFilenameAFXBuyer;
            string lsOriginalFilenameAFXSeller;
            string lsBackupFilenameAFXSeller;
            string lsBackupFilenameAFXBuyer;

            // Field numbers written as the second column of buyer and seller lines; their values
            // depend on tcExchangeoperation and are set just before the second pass.
            int liFieldnumberbuyer = 0;
            int liFieldnumberSellerforBackup = 0;

            string lsFromcustaccount = "";
            string lsTocustaccount = "";
            string lsClientname = "";

            try
            {
                // A blank path falls back to the temp folder, whose path from Path.GetTempPath
                // ends with a directory separator. A null tcFilepath throws on Trim and ends in
                // the outer catch, which returns null.
                if (tcFilepath.Trim() == "")
                {
                    lsFilepath = Path.GetTempPath();
                }
                else
                {
                    lsFilepath = tcFilepath.Trim();
                }

                // The if has no braces, so it governs the whole try/catch that follows: directory
                // creation is attempted only when the folder is missing.
                if (Directory.Exists(lsFilepath) == false)
                    try
                        {
                            DirectoryInfo diToBeDeleted = Directory.CreateDirectory(lsFilepath);
                        }

                        catch (System.Exception excep)
                        {
                            string exDetail = string.Empty;
                            if (Regex.IsMatch(excep.StackTrace, "(.cs:line)"))
                            {
                                if (Regex.Match(excep.StackTrace, "(.cs:line)").Index > 0)
                                {
                                    exDetail = Convert.ToString(excep.StackTrace.Substring(excep.StackTrace.IndexOf(".cs:line", 0) + 6));
                                }
                            }
                            // Any failure while creating the folder is reported as the folder not
                            // existing. The log call receives lsSQl, which is still empty here,
                            // and the connection is closed before returning null.
                            loLdcommon.gcErrormessage = "Directory " + lsFilepath + " not exist."; //LD0443002
                            loLdcommon.WriteToErrorLog("Ftmtfposition", excep.StackTrace, loLdcommon.gcErrormessage, "", "", lsSQl);

                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }

                            return null;
                        }

                lsSQl = string.Empty;
                // The condition 1 = 0 returns no rows, so Fill only gives myFilenameo its columns,
                // among them Filename, which the NewRow calls below fill in.
                lsSQl = " Select Branch.Branchcode, subbranch.subbranchcode, Customer.myname, Customer.custaccount, ' ' Filename from Branch, Subbranch, Customer where 1 = 0 "; //LD0537870
                loLdcommon.moDataadapter = new OracleDataAdapter(lsSQl, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(myFilenameo);

                lsBranchcode = string.Empty;
                lsTeamleadercode = string.Empty;

                // Scope filter: only a gcBranchid that starts with B and is not BZ adds
                // conditions; any other id adds none. An empty gcBranchid makes Substring throw,
                // and the outer catch then returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "B")
                {
                    if (loLdcommon.gcBranchid != "BZ")
                    {
                        // With gnSubho at 1, rows are limited to the subbranchho values in
                        // gaSubbranchho, optionally narrowed further by one of the entity filters.
                        // Otherwise a single equality on gcBranchcode is used.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lsBranchcode = "and (";

                            // Builds an OR group. Trace for entries A, B and a blank: A is
                            // written, and the next entry B is non-blank, so 'or ' follows. B is
                            // written, the next entry is blank, so ')' closes the group and the
                            // loop stops. The result is: and (subbranchho = 'A' or subbranchho =
                            // 'B' ). The closing parenthesis is written only when a blank entry
                            // follows a code.
                            for (loI = 0; loI <= loLdcommon.gaSubbranchho.Length - 1; loI++)
                            {
                                lsBranchcode = lsBranchcode + "subbranchho = '" + EscapeSqlvalue(loLdcommon.gaSubbranchho[loI]) + "' ";

                                if (loI + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[loI + 1].Trim() != String.Empty) { lsBranchcode = lsBranchcode + "or "; }
                                    else { lsBranchcode = lsBranchcode + ")"; break; }
                                }
                            }

                            // Any one of these flags set to 1 turns on a second OR group over
                            // gaSubbranchcode; the column it compares against is chosen inside the
                            // loop.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lsTeamleadercode = lsTeamleadercode + "and (";

                                for (loI = 0; loI <= loLdcommon.gaSubbranchcode.Length - 1; loI++)
                                {
                                    // The first flag set in this order wins: family, subfamily,
                                    // dealer, current dealer, team leader, introducer. Family and
                                    // subfamily both compare subbranch.subbranchcode. When none of
                                    // those is set, the outer condition means the relationship
                                    // flag is, so the last branch compares
                                    // Dealerrelationship.custaccount.
                                    if (loLdcommon.gnFamilyfilter == 1) { lsTeamleadercode = lsTeamleadercode + "subbranch.subbranchcode = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else if (loLdcommon.gnSubFamilyfilter == 1) { lsTeamleadercode = lsTeamleadercode + "subbranch.subbranchcode = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else if (loLdcommon.gnDealerfilter == 1) { lsTeamleadercode = lsTeamleadercode + "customer.custaccount = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else if (loLdcommon.gnCurDealerfilter == 1) { lsTeamleadercode = lsTeamleadercode + "Dealermaster.custaccount = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else if (loLdcommon.gnTeamleaderfilter == 1) { lsTeamleadercode = lsTeamleadercode + "Dealerleader.custaccount = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else if (loLdcommon.gnIntroducerfilter == 1) { lsTeamleadercode = lsTeamleadercode + "introduceinfo.Introducer = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }
                                    else { lsTeamleadercode = lsTeamleadercode + "Dealerrelationship.custaccount = '" + EscapeSqlvalue(loLdcommon.gaSubbranchcode[loI]) + "' "; }

                                    // Closed the same way as the subbranchho group: ')' is
                                    // appended only before a blank entry, and the loop then stops.
                                    if (loI + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[loI + 1].Trim() != String.Empty) { lsTeamleadercode = lsTeamleadercode + "or "; }
                                        else { lsTeamleadercode = lsTeamleadercode + ")"; break; }
                                    }
                                }
                            }
                        }

                        else { lsBranchcode = lsBranchcode + "and subbranch.subbranchcode = '" + EscapeSqlvalue(loLdcommon.gcBranchcode) + "' "; }
                    }
                }

                // The statement is assembled by plain concatenation; string values taken from the
                // session filter arrays and branch code pass through EscapeSqlvalue before being
                // placed inside quotes.
                lsSQl = string.Empty;
                lsSQl += "select ftposition.Custref, ftposition.Transactionqty, ftposition.Transactionqty, ";//LD0576254
                lsSQl += "ftposition.Markprice, ftposition.Markprice, ";//LD0576337
                lsSQl += "ftposition.Seqno, ftposition.Productcode, ";//LD0576604
                lsSQl += "ftposition.revreference, ";//LD0132685
                lsSQl += "ftposition.Transactionqty, ftposition.Transactionqty, ";//LD0576921
                lsSQl += "ftposition.Transactiondate, ftposition.Product , ";//LD0577093
                lsSQl += "ftposition.Exchangecode, ftposition.Booktypecode, ";//LD0577166
                lsSQl += "ftposition.Exchangeoperation, Customer.Familycode, ";//LD0577328
                lsSQl += "Customer.Familycode, Customer.Custref, ";//LD0577417
                lsSQl += "Customer.myname, Customer.myname, ";//LD0577476
                // ftposition.Basevalue is read back under the alias VarMargin, the column name
                // both writing passes use.
                lsSQl += "Customer.custaccount, ftposition.Basevalue as VarMargin, ";//LD0577575
                lsSQl += "Customer.custaccount, Family.subbranchcode, ";//LD0577807
                lsSQl += "Customer.custaccount, Dealerleader.custaccount, ";//LD0577904
                lsSQl += "Customer.custaccount , ";//LD0577996
                lsSQl += "Customer.custaccount , ";//LD0578105
                lsSQl += "Dealerrelationship.custaccount, Customer.custaccount";//LD0578206
                lsSQl = lsSQl + " FROM FtPosition Ftposition, Customer, Subbranch family";//LD0578307
                lsSQl = lsSQl + " Dealerleader Dealerleader";//LD0578426
                lsSQl = lsSQl + " WHERE ftposition.firmnumber = " + loLdcommon.gcFirmnumber + " ";//LD0578894
                // The integer product code is compared as a quoted literal.
                lsSQl = lsSQl + "AND ftposition.Productcode = '" + tnProductcode + "' ";//LD0578963
        
                // When tnIgnoreprovider is 0, only rows with Sessionno 0 are kept; any other value
                // drops this condition.
                if (tnIgnoreprovider.Equals(0))
                {
                    lsSQl = lsSQl + "and ftposition.Sessionno = 0 ";
                }

                lsSQl = lsSQl + "AND Ftposition.Firmnumber = Customer.Firmnumber ";//LD0579311
                lsSQl = lsSQl + "AND Ftposition.Branchno = Customer.Branchno ";
                lsSQl = lsSQl + "AND Ftposition.Custref = Customer.Custaccount ";//LD0579449
                // Rows whose exchange operation is EX are excluded, and the two scope fragments
                // built above are inserted here. Each fragment either starts with 'and' or is
                // empty, so the statement still reads correctly when one is absent.
                lsSQl = lsSQl + "and ftposition.exchangeoperation <> 'EX' " + lsBranchcode + lsTeamleadercode; //LD0579518
                // The transaction date is embedded as dd-MMM-yyyy text, with the month
                // abbreviation taken from the current culture.
                lsSQl = lsSQl + "and ftposition.Transactiondate = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                lsSQl = lsSQl + "and Customer.Familycode = Family.Subbranchcode ";//LD0579707
                lsSQl = lsSQl + "and Ftposition.Firmnumber = Dealerrelationship.Firmnumber ";//LD0579900
                lsSQl = lsSQl + "AND Ftposition.Branchno = Dealerrelationship.Bschno ";//LD0579971
                lsSQl = lsSQl + "AND Ftposition.Custaccount = Dealerrelationship.Custacctinfo ";//LD0580042
                // (+) is Oracle's outer-join marker: Dealerleader is the optional side, matched
                // through the relationship's account.
                lsSQl = lsSQl + "AND Dealerleader.Custaccount(+) = Dealerrelationship.Custaccount ";//LD0580111
                lsSQl = lsSQl + "AND Ftposition.Firmnumber = Dealerleader_Retrofinalid.Firmnumber ";//LD0580177
                lsSQl = lsSQl + "AND Ftposition.Branchno = Dealerleader_Retrofinalid.Bschno ";//LD0580208
                lsSQl = lsSQl + "AND Ftposition.Custaccount = Dealerleader_Retrofinalid.Custacctinfo "; //LD0580660
                lsSQl = lsSQl + "and Dealerleader.effectivestartdate <= ftposition.transactiondate ";//LD0580747
                lsSQl = lsSQl + "and Dealerleader.effectiveenddate >= ftposition.transactiondate ";//LD0580820
                lsSQl = lsSQl + "and dealerrelationship.effectivestartdate <= ftposition.transactiondate ";//LD0580895
                lsSQl = lsSQl + "and dealerrelationship.effectiveenddate >= ftposition.transactiondate ";//LD0580958
                lsSQl = lsSQl + "and ftposition.Firmnumber = Dealermaster_Retrofinalid.Firmnumber ";//LD0581049
                lsSQl = lsSQl + "and ftposition.Branchno = Dealermaster_Retrofinalid.bschno ";//LD0581126
                lsSQl = lsSQl + "and ftposition.Custaccount = Dealermaster_Retrofinalid.Custacctinfo ";//LD0581209
                lsSQl = lsSQl + "and Dealermaster_Retrofinalid.Finalid(+) = Dealermaster.Introducingmgr ";//LD0581294

                lsSQl = lsSQl + " subbranch.subbranchho, Customer.Familycode, ";
                lsSQl = lsSQl + " ftposition.Seqno, ftposition.Transactionqty, Ftposition.Transactionqty, "; //LD0684858
                lsSQl = lsSQl + "ftposition.BidQty, ftposition.BidViewqty, ftposition.OfferQty, ftposition.OfferViewqty, ";
                lsSQl = lsSQl + " ftposition.markprice, ftposition.viewMarkprice, ";
                lsSQl = lsSQl + "ThirdpartyInfo.Thirdpartyrefno, ThirdpartyInfo.Thirdpartyinfotype, "; //LD0132685
                lsSQl = lsSQl + " dealermaster.custaccount, "; //LD0576715
                lsSQl = lsSQl + " Dealermaster.Dealername As mydealer, Dealerleader.Custaccount , "; //LD0576836
                lsSQl = lsSQl + " Dealerleader.dealername As myleader, "; //LD0576503
                lsSQl = lsSQl + "introduceinfo.Introducer, introduceinfo.Introducer2, ";
                lsSQl = lsSQl + "ftposition.Firmnumber, ftposition.Branchno, ftposition.Productcode, "; 
                lsSQl = lsSQl + "ftposition.Exchangecode, ftposition.Booktypecode, ftposition.Exchangeoperation, ftposition.Transactiondate, ";
                lsSQl = lsSQl + "ftposition.revreference, ";
                lsSQl = lsSQl + "subbranch.introducersuffix, subbranch.dealersuffix, ";
                lsSQl = lsSQl + "subbranch.transactionsuffix, subbranch.positionsuffix, ";
                lsSQl = lsSQl + "subbranch.weekendsuffix, Dealerrelationship.Custaccount, ";
                lsSQl = lsSQl + "Dealermaster.Introducingsuffix , dealermaster.Dealersuffix "; //LD0587423
                lsSQl = lsSQl + " from Subbranch ";

                // The second table in the FROM list depends on tnIpaddress:
                // ids201.Customeripaddress when it is 1, Dealermaster otherwise.
                if (tnIpaddress == 1) { lsSQl = lsSQl + ", ids201.Customeripaddress "; } else { lsSQl = lsSQl + ", Dealermaster "; }

                lsSQl = lsSQl + ", Customer, ";
                lsSQl = lsSQl + "Dealerleader,"; //LD0587666
                lsSQl = lsSQl + "Dealermaster_Retrofinalid,";//LD0587763
                lsSQl = lsSQl + "Dealerleader_Retrofinalid,";//LD0587868

                lsSQl = lsSQl + "Dealerrelationship, Branch,  ";
                lsSQl = lsSQl + "introduceinfo, ";
                lsSQl = lsSQl + "Ftposition, ";
                lsSQl = lsSQl + "ThirdpartyInfo ";
                // nvl substitutes the earliest and latest sentinel dates for missing effective
                // dates, so a subbranch with no start or end date counts as valid on any
                // transaction date.
                lsSQl = lsSQl + " where nvl(Subbranch.Effectivestartdate,to_date('1900-01-01','YYYY-MM-DD')) <= Ftposition.Transactiondate ";
                lsSQl = lsSQl + "and nvl(Subbranch.Effectiveenddate,to_date('9999-12-31','YYYY-MM-DD')) >= Ftposition.Transactiondate ";

                lsSQl = lsSQl + "and Dealerleader.effectivestartdate <= ftposition.transactiondate "; //LD0587508
                lsSQl = lsSQl + "and Dealerleader.effectiveenddate >= ftposition.transactiondate ";//LD0587619

                // The same open-ended treatment applies to dealer relationships with a missing
                // start or end date.
                lsSQl = lsSQl + "and nvl(Dealerrelationship.effectivestartdate,to_date('1900-01-01','YYYY-MM-DD')) <= Ftposition.Transactiondate ";//LD0587966
                lsSQl = lsSQl + "and nvl(Dealerrelationship.effectiveenddate,to_date('9999-12-31','YYYY-MM-DD')) >= Ftposition.Transactiondate ";
                // ThirdpartyInfo is tied to both ftposition and customer on firm, branch and
                // account.
                lsSQl = lsSQl + "and ftposition.firmnumber = ThirdpartyInfo.firmnumber and customer.firmnumber = ThirdpartyInfo.firmnumber "; //LD0588014
                lsSQl = lsSQl + "and ftposition.Branchno = ThirdpartyInfo.Branchno and customer.Branchno = ThirdpartyInfo.Branchno ";
                lsSQl = lsSQl + "and ftposition.Custref = ThirdpartyInfo.Custaccount and customer.custaccount = ThirdpartyInfo.Custaccount ";

                lsSQl = lsSQl + "and ftposition.Branchno = customer.Branchno ";
                lsSQl = lsSQl + "and ftposition.custref = customer.custaccount ";
                lsSQl = lsSQl + "and customer.Familycode = subbranch.subbranchcode ";
                lsSQl = lsSQl + "and Dealerrelationship.Firmnumber = customer.Firmnumber ";
                lsSQl = lsSQl + "and Dealerrelationship.Branchno = customer.Branchno ";
                lsSQl = lsSQl + "and Dealerrelationship.Custaccount = customer.custaccount ";
                lsSQl = lsSQl + "and customer.Branchno = Branch.Branchno ";
                lsSQl = lsSQl + "and Branch.Firmnumber = customer.Firmnumber ";
                lsSQl = lsSQl + "and introduceinfo.Firmnumber = customer.Firmnumber ";
                lsSQl = lsSQl + "and introduceinfo.Branchno = customer.Branchno ";
                lsSQl = lsSQl + "and introduceinfo.Custaccount = customer.custaccount ";
                lsSQl = lsSQl + "and introduceinfo.Custtype = 0 ";

                // These outer joins keep a relationship row even when its team leader has no
                // Dealerleader match.
                lsSQl = lsSQl + "and Dealerleader.Firmnumber(+) = Dealerrelationship.Firmnumber ";//LD0588034
                lsSQl = lsSQl + "and Dealerleader.Branchno(+) = Dealerrelationship.Branchno ";
                lsSQl = lsSQl + "and Dealerleader.Custaccount(+) = Dealerrelationship.Custaccount ";

                lsSQl = lsSQl + "and Ftposition.Firmnumber = " + loLdcommon.gcFirmnumber + " ";
                // The market date is embedded as text in the same dd-MMM-yyyy form as the
                // transaction date.
                lsSQl = lsSQl + "and ftposition.Marketdate = '" + tdMarketdate.ToString("dd-MMM-yyyy") + "' ";

                // The ids201 conditions require an IP address other than -1, a port other than 0,
                // and Permissions equal to Y.
                if (tnIpaddress == 1)
                {
                    lsSQl = lsSQl + "and ids201.Customeripaddress <> -1 ";
                    lsSQl = lsSQl + "and ids201.Customerport not in(0) "; //LD0368303
                    lsSQl = lsSQl + "and ids201.Permissions = 'Y' "; //LD0480735
                }
                else
                {
                    lsSQl = lsSQl + "and ids201.Customeripaddress <> -1 ";
                    lsSQl = lsSQl + "and ids201.Customerport not in(0) "; //LD0368303
                    lsSQl = lsSQl + "and ids201.Permissions = 'Y' "; //LD0480735
                }

                // The finished statement runs once; every later step works on the rows held in
                // myDatatable.
                loLdcommon.moDataadapter = new OracleDataAdapter(lsSQl, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(myDatatable);

                // No rows means no files are created at all: the message names the transaction
                // date, the connection is closed, and null is returned.
                if (myDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No data found for date - " + tdTransactiondate.ToString("dd-MMM-yyyy");
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null; 
                }

                //Filename sequence start.


                lsOriginalFilename = string.Empty;
                // The first row's Branchcode seeds the current-branch marker, so the first CSV is
                // opened before the loop rather than on a detected change.
                lsOriginalFilename1 = Convert.ToString(myDatatable.Rows[0]["Branchcode"]);
                // CSV path is the folder, '//', the date as yyyyMMdd, the trimmed branch code and
                // tempFOext.CSV; for branch B01 the name ends in yyyyMMdd digits followed by
                // B01tempFOext.CSV. StreamWriter(path) creates the file or overwrites an existing
                // one.
                lsOriginalFilename = lsFilepath.Trim() + "//" + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename1.Trim() + "tempFOext.CSV"; //LD0620431//LD0620448//LD0620457
                myOriginalwriter = new StreamWriter(lsOriginalFilename);
                myNDataRow = myFilenameo.NewRow();
                myNDataRow["Filename"] = lsOriginalFilename;//LD 443436
                myFilenameo.Rows.Add(myNDataRow);
                //Filename Sequence end.

                liNoofrecord = myDatatable.Rows.Count;
                loI = 0;
                liTotalrecord = 0;
                liSeptotalrecord = 0;

                // First pass: one CSV per run of equal Branchcode values. Rows of a branch must be
                // adjacent: a code seen again after a different one opens a new writer on the same
                // path. That overwrites the earlier file and adds a second Filename row for it.
                for (loI = 0; loI <= myDatatable.Rows.Count - 1; loI++)
                {
                    if (lsOriginalFilename1 != Convert.ToString(myDatatable.Rows[loI]["Branchcode"]))
                    {
                        // The finished file is closed before its size and write time are read, so
                        // FileInfo sees the flushed length. Its report carries the name with
                        // '.csv' appended and its own row count, which then restarts at 0.
                        if (myOriginalwriter != null)
                        {
                            myOriginalwriter.Close();
                            loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilename.Trim() + ".csv", "", "", 0, liNoofrecord, liSeptotalrecord, new FileInfo(lsOriginalFilename).Length, File.GetLastWriteTime(lsOriginalFilename));
                            liSeptotalrecord = 0;
                        }

                        lsOriginalFilename1 = Convert.ToString(myDatatable.Rows[loI]["Branchcode"]); //LD0620466//LD0620640

                        lsOriginalFilename = lsFilepath + "//" + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename1.Trim() + "tempFOext.CSV"; //LD0620448//LD0620457
                        myOriginalwriter = new StreamWriter(lsOriginalFilename);

                        myNDataRow = myFilenameo.NewRow();
                        myNDataRow["Filename"] = lsOriginalFilename;//LD0443436
                        myFilenameo.Rows.Add(myNDataRow);
                    }

                    lnMarkprice = 0; lnOriginalMarkprice = 0;

                    lnMarkprice = (tnVarmargin == 1) ? 0 : Convert.ToDouble(myDatatable.Rows[loI]["VarMargin"]);
                    // lnOriginalMarkprice takes the row's Markprice value.
                    lnOriginalMarkprice = (Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]) < Convert.ToDouble(myDatatable.Rows[loI]["Markprice"])) ? Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]) : Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]);

                    // Line layout: Delegatedcode, Custref, Custaccount, quantity, margin, mark
                    // price, then quantity, margin and mark price again. The indicator follows,
                    // written empty when tnHasindicator is 0, then a trailing comma.
                    // Convert.ToString on a DBNull column gives an empty field.
                    myOriginalwriter.WriteLine(Convert.ToString(myDatatable.Rows[loI]["Delegatedcode"]).Trim() + "," +
                        Convert.ToString(myDatatable.Rows[loI]["Custref"]).Trim() + "," +
                        Convert.ToString(myDatatable.Rows[loI]["Custaccount"]).Trim() + "," +
                        Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                        Convert.ToString(lnMarkprice) + "," +
                        Convert.ToString(lnOriginalMarkprice) + "," +
                        Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                        Convert.ToString(lnMarkprice) + "," +
                        Convert.ToString(lnOriginalMarkprice) + "," +
                        ((tnHasindicator == 0) ? "" : tnHasindicator.ToString()) + ","
                        );

                    liSeptotalrecord = liSeptotalrecord + 1;
                    liTotalrecord = liTotalrecord + 1;
                }

                // The last CSV is closed and reported after the loop, because the loop only
                // reports a file when the next branch starts.
                if (myOriginalwriter != null)
                {
                    myOriginalwriter.Close();
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilename.Trim() + ".csv", "", "", 0, liNoofrecord, liSeptotalrecord, new FileInfo(lsOriginalFilename).Length, File.GetLastWriteTime(lsOriginalFilename));
                }

                // Buyer and seller names are: folder, Buyer or Seller, the trimmed exchange
                // operation, yyyyMMdd, the first branch code, then .txt. No separator is inserted
                // after the folder, so the folder path must end in one for the files to land
                // inside it; the temp-folder fallback already does.
                lsOriginalFilenameAFXBuyer = lsFilepath + "Buyer" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + Convert.ToString(myDatatable.Rows[0]["Branchcode"]).Trim() + ".txt";
                lsOriginalFilenameAFXSeller = lsFilepath + "Seller" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + Convert.ToString(myDatatable.Rows[0]["Branchcode"]).Trim() + ".txt";

                myNDataRow = myFilenameo.NewRow();
                myNDataRow["Filename"] = lsOriginalFilenameAFXBuyer;
                myFilenameo.Rows.Add(myNDataRow);

                myNDataRow = myFilenameo.NewRow();
                myNDataRow["Filename"] = lsOriginalFilenameAFXSeller;
                myFilenameo.Rows.Add(myNDataRow);

                lsBackupFilenameAFXSeller = String.Empty;
                lsBackupFilenameAFXBuyer = String.Empty;

                // The backup pair exists only when tnIpaddress is 1. It is named with Backup, a
                // tmp.txt suffix and lsOriginalFilename1, which after the first pass holds the
                // last row's branch code. One pair serves all branches and is never switched in
                // the second pass.
                if (tnIpaddress == 1)
                {
                    lsBackupFilenameAFXBuyer = lsFilepath + "Backup" + "Buyer" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename1.Trim() + "tmp.txt";
                    lsBackupFilenameAFXSeller = lsFilepath + "Backup" + "Seller" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename1.Trim() + "tmp.txt";

                    myNDataRow = myFilenameo.NewRow();
                    myNDataRow["Filename"] = lsBackupFilenameAFXBuyer;
                    myFilenameo.Rows.Add(myNDataRow);

                    myNDataRow = myFilenameo.NewRow();
                    myNDataRow["Filename"] = lsBackupFilenameAFXSeller;
                    myFilenameo.Rows.Add(myNDataRow);

                    // The backup writers stay null when tnIpaddress is not 1; every write to them
                    // below sits under the same test.
                    myWriteBuyer = new StreamWriter(lsBackupFilenameAFXBuyer);
                    myWriteSeller = new StreamWriter(lsBackupFilenameAFXSeller);
                }

                // myOriginalwriter and myBackupwriter are reused here for the buyer and seller
                // files of the first branch; the CSV writer held earlier was already closed.
                myOriginalwriter = new StreamWriter(lsOriginalFilenameAFXBuyer);
                myBackupwriter = new StreamWriter(lsOriginalFilenameAFXSeller);
                loI = 0;

                liNoofrecordbuyer = 0;
                liNoofrecordseller = 0;
                liNoofrecordbuyerbackup = 0;
                liNoofrecordsellerbackup = 0;

                string lsFTAccountID;

                // Field numbers swap with the operation. With DC, buyer lines get 1 and seller
                // lines get 8; with any other operation, buyer lines get 8 and seller lines get 1.
                if (tcExchangeoperation.Trim() == "DC")
                {
                    liFieldnumberbuyer = 1;
                    liFieldnumberSellerforBackup = 8;
                }
                else
                {
                    liFieldnumberbuyer = 8;
                    liFieldnumberSellerforBackup = 1;
                }

                // Cleared only after the backup names above have used it.
                lsOriginalFilename1 = String.Empty;
                lsFromcustaccount = String.Empty;
                lsTocustaccount = String.Empty;
                lsClientname = String.Empty;
                // The second-pass branch marker is again seeded from the first row, so no switch
                // happens on row 0.
                lsOriginalFilename2 = System.Convert.ToString(myDatatable.Rows[0]["Branchcode"]);

                // Second pass over the same rows, sending each row to the buyer or seller file of
                // its branch.
                for (loI = 0; loI <= myDatatable.Rows.Count - 1; loI++)
                {
                    // On a branch change, both files are closed and reported with tcVersioncontrol
                    // and '.csv' appended to their names. Their counters are reset, and a new pair
                    // is opened and listed. The backup pair and its counters carry on unchanged.
                    if (lsOriginalFilename2 != System.Convert.ToString(myDatatable.Rows[loI]["Branchcode"]))
                    {
                        if (myOriginalwriter != null) { myOriginalwriter.Close(); }
                        if (myBackupwriter != null) { myBackupwriter.Close(); }

                        loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilenameAFXBuyer + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordbuyer, new FileInfo(lsOriginalFilenameAFXBuyer).Length, File.GetLastWriteTime(lsOriginalFilenameAFXBuyer));
                        loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilenameAFXSeller + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordseller, new FileInfo(lsOriginalFilenameAFXSeller).Length, File.GetLastWriteTime(lsOriginalFilenameAFXSeller));

                        liNoofrecordseller = 0;
                        liNoofrecordbuyer = 0;

                        lsOriginalFilename2 = Convert.ToString(myDatatable.Rows[loI]["Branchcode"]);

                        lsOriginalFilenameAFXBuyer = lsFilepath + "Buyer" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename2.Trim() + ".txt";
                        lsOriginalFilenameAFXSeller = lsFilepath + "Seller" + tcExchangeoperation.Trim() + tdTransactiondate.ToString("yyyyMMdd") + lsOriginalFilename2.Trim() + ".txt";
                        
                        myOriginalwriter = new StreamWriter(lsOriginalFilenameAFXBuyer);
                        myBackupwriter = new StreamWriter(lsOriginalFilenameAFXSeller);

                        myNDataRow = myFilenameo.NewRow();
                        myNDataRow["Filename"] = lsOriginalFilenameAFXBuyer;
                        myFilenameo.Rows.Add(myNDataRow);

                        myNDataRow = myFilenameo.NewRow();
                        myNDataRow["Filename"] = lsOriginalFilenameAFXSeller;
                        myFilenameo.Rows.Add(myNDataRow);
                    }

                    myDatatable.Rows[loI]["Headoftrader"].ToString();
                    // Custaccount serves as the from account and Custref as the to account; only
                    // the to account is written as its own field.
                    lsFromcustaccount = myDatatable.Rows[loI]["Custaccount"].ToString();
                    lsTocustaccount = myDatatable.Rows[loI]["Custref"].ToString();

                    // The client name is Delegatedcode when present, otherwise the from account; a
                    // DBNull Delegatedcode converts to an empty string and so falls back.
                    if (System.Convert.ToString(myDatatable.Rows[loI]["Delegatedcode"]) != String.Empty) { lsClientname = myDatatable.Rows[loI]["Delegatedcode"].ToString(); }
                    else { lsClientname = lsFromcustaccount; }

                    // In this pass lnMarkprice holds Markprice and lnOriginalMarkprice holds
                    // VarMargin, the reverse of the CSV pass. The written value is their product
                    // with the quantity: quantity 10, mark price 2.5 and margin 4 give 10 times
                    // 2.5 times 4, which is 100.
                    lnMarkprice = (Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]) < Convert.ToDouble(myDatatable.Rows[loI]["Markprice"])) ? Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]) : Convert.ToDouble(myDatatable.Rows[loI]["Markprice"]);
                    lnOriginalMarkprice = Convert.ToDouble(myDatatable.Rows[loI]["VarMargin"]);
                   
                    // Lines are written only for these five version codes. For any other value,
                    // the buyer and seller files are still created, listed and reported, but stay
                    // empty.
                    if (tcVersioncontrol.Trim() == "BOEX" || tcVersioncontrol.Trim() == "AFXN" || tcVersioncontrol.Trim() == "AFXC" || tcVersioncontrol.Trim() == "ALL" || tcVersioncontrol.Trim() == "PERF")
                    {
                        lsFTAccountID = string.Empty;
                        
                        // ALL adds one more empty trailing field, since lsFTAccountID becomes a
                        // comma after the value's own trailing comma.
                        if (tcVersioncontrol.Trim() == "ALL")
                        {
                            lsFTAccountID = ",";
                        }

                        // Routing differs by operation. For DC, a non-blank Headoftrader sends the
                        // row to the buyer file and a blank one to the seller file. For other
                        // operations, a blank Baseoftrader sends it to the buyer file and a
                        // non-blank one to the seller file.
                        if (tcExchangeoperation.Trim() == "DC")
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(myDatatable.Rows[loI]["Headoftrader"]).Trim()))
                            {
                                // Buyer layout: an empty first field, field number, Bookingid, to
                                // account, client name, quantity, Dealingmethod, quantity twice,
                                // the product value, then lsFTAccountID.
                                myOriginalwriter.WriteLine("," + liFieldnumberbuyer.ToString() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                lsTocustaccount.Trim() + "," +
                                lsClientname.Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Dealingmethod"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                lsFTAccountID
                                );

                                liNoofrecordbuyer = liNoofrecordbuyer + 1;

                                // The backup buyer file gets an identical line, counted separately
                                // from the branch's buyer file.
                                if (tnIpaddress == 1)
                                {
                                    myWriteBuyer.WriteLine("," + liFieldnumberbuyer.ToString() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                    lsTocustaccount.Trim() + "," +
                                    lsClientname.Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Dealingmethod"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                    lsFTAccountID
                                    );
                                    
                                    liNoofrecordbuyerbackup = liNoofrecordbuyerbackup + 1;
                                }
                            }
                            else
                            {
                                // Seller layout differs from the buyer one: Baseoftrader replaces
                                // Dealingmethod and the quantity appears only once before the
                                // value, so seller lines have one field fewer.
                                myBackupwriter.WriteLine("," + liFieldnumberSellerforBackup.ToString() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                lsTocustaccount.Trim() + "," +
                                lsClientname.Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Baseoftrader"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                lsFTAccountID
                                );

                                liNoofrecordseller = liNoofrecordseller + 1;

                                // Mirrors the seller line into the backup seller file and counts
                                // it for the backup report.
                                if (tnIpaddress == 1)
                                {
                                    myWriteSeller.WriteLine("," + liFieldnumberSellerforBackup.ToString() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                    lsTocustaccount.Trim() + "," +
                                    lsClientname.Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Baseoftrader"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                    lsFTAccountID
                                    );
                                    
                                    liNoofrecordsellerbackup = liNoofrecordsellerbackup + 1;
                                }
                            }
                        }
                        else
                        {
                            // Same line layouts as the DC branch above; only the routing test
                            // changes, now on Baseoftrader.
                            if (string.IsNullOrEmpty(Convert.ToString(myDatatable.Rows[loI]["Baseoftrader"]).Trim()))
                            {
                                myOriginalwriter.WriteLine("," + liFieldnumberbuyer.ToString() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                lsTocustaccount.Trim() + "," +
                                lsClientname.Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Dealingmethod"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                lsFTAccountID
                                );
                                
                                // The counters feed the per-file reports, so they count lines
                                // written rather than rows read.
                                liNoofrecordbuyer = liNoofrecordbuyer + 1;

                                if (tnIpaddress == 1)
                                {
                                    myWriteBuyer.WriteLine("," + liFieldnumberbuyer.ToString() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                    lsTocustaccount.Trim() + "," +
                                    lsClientname.Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Dealingmethod"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                    lsFTAccountID
                                    );
                                    
                                    liNoofrecordbuyerbackup = liNoofrecordbuyerbackup + 1;
                                }
                            }
                            else
                            {
                                myBackupwriter.WriteLine("," + liFieldnumberSellerforBackup.ToString() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                lsTocustaccount.Trim() + "," +
                                lsClientname.Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Baseoftrader"]).Trim() + "," +
                                Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                lsFTAccountID
                                );
                                
                                liNoofrecordseller = liNoofrecordseller + 1;

                                if (tnIpaddress == 1)
                                {
                                    myWriteSeller.WriteLine("," + liFieldnumberSellerforBackup.ToString() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Bookingid"]) + "," +
                                    lsTocustaccount.Trim() + "," +
                                    lsClientname.Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Baseoftrader"]).Trim() + "," +
                                    Convert.ToString(myDatatable.Rows[loI]["Transactionqty"]) + "," +
                                    (Convert.ToDouble(myDatatable.Rows[loI]["Transactionqty"]) * lnMarkprice * lnOriginalMarkprice).ToString() + "," +
                                    lsFTAccountID
                                    );

                                    liNoofrecordsellerbackup = liNoofrecordsellerbackup + 1;
                                }
                            }
                        }
                    }
                }

                // All four writers are closed before FileInfo reads the sizes below; a writer that
                // is still null was never opened.
                if (myOriginalwriter != null) {
                    myOriginalwriter.Close(); }

                if (myBackupwriter != null) {
                    myBackupwriter.Close(); }

                if (myWriteBuyer != null) {
                    myWriteBuyer.Close(); }

                if (myWriteSeller != null) {
                    myWriteSeller.Close(); }

                // These reports cover only the last branch's buyer and seller pair, since earlier
                // pairs were reported at each branch change. The names carry tcVersioncontrol and
                // .csv appended, as in the loop.
                string loJunki = loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilenameAFXBuyer + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordbuyer, new FileInfo(lsOriginalFilenameAFXBuyer).Length, File.GetLastWriteTime(lsOriginalFilenameAFXBuyer));
                loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsOriginalFilenameAFXSeller + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordseller, new FileInfo(lsOriginalFilenameAFXSeller).Length, File.GetLastWriteTime(lsOriginalFilenameAFXSeller));

                // Backup counts here span every branch, matching the single backup pair.
                if (tnIpaddress == 1)
                {
                    string loJunki2 = loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsBackupFilenameAFXBuyer + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordbuyerbackup, new FileInfo(lsBackupFilenameAFXBuyer).Length, File.GetLastWriteTime(lsBackupFilenameAFXBuyer));
                    string loJunki3 = loLdcommon.setUserImportFilesstat(DateTime.Now, "N", lsBackupFilenameAFXSeller + tcVersioncontrol + ".csv", "", "", 0, liNoofrecord, liNoofrecordsellerbackup, new FileInfo(lsBackupFilenameAFXSeller).Length, File.GetLastWriteTime(lsBackupFilenameAFXSeller));
                }

                // On success gcErrormessage holds a count message rather than an error. The count
                // is the total number of queried rows, including rows that wrote no buyer or
                // seller line.
                loLdcommon.gcErrormessage = "Total records dispalyed: " + myDatatable.Rows.Count.ToString(); //LD0623245

                if (loLdcommon.gcConn.State == ConnectionState.Open) {
                    loLdcommon.gcConn.Close(); }
                // Table order is fixed: index 0 is the file list and index 1 the queried rows.
                loPrimarydataset.Tables.Add(myFilenameo);
                loPrimarydataset.Tables.Add(myDatatable);

                return loPrimarydataset;
            }

            catch (Exception e)
            {
                // The line number is parsed from the digits that follow ".cs:line"; if none can be
                // read it stays 0.
                int liLinenoexd = 0;
                // The '.' in this pattern matches any character, and the line number is sought
                // only when the match is not at the very start of the trace.
                if (Regex.IsMatch(e.StackTrace, "(.cs:line)"))
                {
                    if (Regex.Match(e.StackTrace, "(.cs:line)").Index > 0)
                    {
                        int.TryParse(Regex.Match(e.StackTrace, @"\.cs:line\s*(\d+)").Groups[1].Value, out liLinenoexd);
                    }
                }

                // The message combines the exception text, this method's name from reflection and
                // the parsed line number. The log entry also gets the firm number, user id and the
                // SQL text built so far, which may be empty.
                loLdcommon.gcErrormessage = "Error:- " + e.Message + System.Environment.NewLine + "Source - " + System.Reflection.MethodBase.GetCurrentMethod().Name + ". Line-" + liLinenoexd;
                loLdcommon.WriteToErrorLog("FTN_Export", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lsSQl);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                { loLdcommon.gcConn.Close(); }

                // Writers opened before the failure are closed here; files already written, in
                // full or in part, stay on disk.
                if (myOriginalwriter != null) { myOriginalwriter.Close(); }

                if (myBackupwriter != null) { myBackupwriter.Close(); }

                if (myWriteBuyer != null) { myWriteBuyer.Close(); }

                if (myWriteSeller != null) { myWriteSeller.Close(); }
               
                return null;
            }
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, and turns
        /// null into an empty string: a'b becomes a''b, and null becomes an empty string.
        /// </summary>
        private static string EscapeSqlvalue(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }
    }
}
